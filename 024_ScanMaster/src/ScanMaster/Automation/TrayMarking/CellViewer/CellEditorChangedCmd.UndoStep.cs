/*
 * Undo/redo command holding a document id and an image index. Undo and Redo resolve the id through
 * the provider, cast the result to global::A.ITrayCellEditor and call its image-edit undo or redo
 * for that index. Both fields are carried through ISerializable: GetObjectData writes them under
 * two keys and the protected constructor reads the same keys back.
 */
namespace ScanMaster.Automation.TrayMarking.CellViewer
{
    using Ixtador.Framework.UndoRedo;
    using System;
    using System.Security.Permissions;
    using System.Runtime.Serialization;
    using ScanMaster.Automation.TrayMarking;
    using ScanMaster.Automation.TrayMarking.CellViewer;

    [Serializable]
    internal class CellEditorChangedCmd : ICommand, ISerializable
    {
        /// <summary>
        /// Resolved on every Undo or Redo through GetTargetById, so only the id is stored, not the
        /// target object.
        /// </summary>
        private int undoRedoTargetDocumentId;
        private int imageIndex;

        public CellEditorChangedCmd(int undoRedoTargetDocumentId, int imageIndex)
        {
            this.undoRedoTargetDocumentId = undoRedoTargetDocumentId;
            this.imageIndex = imageIndex;
        }

        #region Constructors

        /// <summary>
        /// Keys must match GetObjectData exactly, including the differing capitalisation; a missing
        /// key makes GetInt32 throw SerializationException.
        /// </summary>
        protected CellEditorChangedCmd(SerializationInfo info, StreamingContext context)
        {
            this.imageIndex = info.GetInt32("imageIndex");
            this.undoRedoTargetDocumentId = info.GetInt32("UndoRedoTargetDocumentId");
        }

        #endregion //Constructors

        #region ICommand Members

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // A target not implementing global::A.ITrayCellEditor throws InvalidCastException; a
            // null target passes the cast and fails on the call with NullReferenceException.
            try
            {
                //get the document...
                global::A.ITrayCellEditor document = (global::A.ITrayCellEditor)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetDocumentId);

                //revert to the undo buffer
                document.UndoImageEdit(imageIndex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.TopExceptionHandler(ex, this, undoRedoInfoProvider);
                // throw; rethrows the same exception after the handler sees it, keeping its stack
                // trace.
                throw;
            }
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                //get the document...
                global::A.ITrayCellEditor document = (global::A.ITrayCellEditor)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetDocumentId);

                //reapply the redo buffer
                document.RedoImageEdit(imageIndex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.TopExceptionHandler(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionHandler.TopExceptionHandler(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// LinkDemand checks only the immediate caller for the serialization-formatter permission,
        /// under .NET Framework code access security.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                info.AddValue("imageIndex", imageIndex);
                info.AddValue("UndoRedoTargetDocumentId", undoRedoTargetDocumentId);
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.TopExceptionHandler(ex, this, info, context);
                throw;
            }
        }

        #endregion //ISerializable
    }
}
