/*
 * Undo/redo command that records a document id and an image index. On Undo or Redo it looks the
 * document up through the supplied provider and calls its cell-edit undo or redo for that index.
 * It implements ISerializable so a stored command keeps both values, and the serialization
 * constructor reads back exactly the keys GetObjectData writes.
 */
using Ixtador.Framework.UndoRedo;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ScanMaster.Automation.TrayMarking.CellViewer {
    [Serializable()]
    internal class CellEditorChangedCmd : ICommand, ISerializable {
        /// <summary>
        /// Resolved through IUndoRedoInfoProvider.GetTargetById each time, so the command holds no
        /// reference to the document itself.
        /// </summary>
        private int undoRedoTargetDocumentId;
        private int imageIndex;
        public CellEditorChangedCmd(int undoRedoTargetDocumentId, int imageIndex) {
            this.undoRedoTargetDocumentId = undoRedoTargetDocumentId;
            this.imageIndex = imageIndex;
        }

        #region Constructors
        /// <summary>
        /// Key strings must match those in GetObjectData, including their differing capitalisation;
        /// a missing key makes GetInt32 throw a SerializationException.
        /// </summary>
        protected CellEditorChangedCmd(SerializationInfo info, StreamingContext context) {
            this.imageIndex = info.GetInt32("imageIndex");
            this.undoRedoTargetDocumentId = info.GetInt32("UndoRedoTargetDocumentId");
        }
        #endregion //Constructors
        #region ICommand Members
        // Methods
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            try {
                info.AddValue("imageIndex", this.imageIndex);
                info.AddValue("UndoRedoTargetDocumentId", this.undoRedoTargetDocumentId);
            } catch(Exception ex) {
                ExceptionHandler.TopExceptionHandler(ex, this, info, context);
                throw;
            }
        }

        /// <summary>
        /// A target that is not a CellViewerDocument throws InvalidCastException at the cast; a
        /// null target passes the cast and fails with NullReferenceException on the call. Either is
        /// reported, then rethrown.
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider) {
            try {
                //get the document...
                CellViewerDocument document = ((CellViewerDocument) undoRedoInfoProvider.GetTargetById(this.undoRedoTargetDocumentId));
                //revert to the undo buffer
                document.UndoCellEdits(imageIndex);
            } catch(Exception ex) {
                ExceptionHandler.TopExceptionHandler(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider) {
            try {
                //get the document...
                CellViewerDocument document = ((CellViewerDocument) undoRedoInfoProvider.GetTargetById(this.undoRedoTargetDocumentId));
                //reapply the redo buffer
                document.RedoCellEdits(imageIndex);
            } catch(Exception ex) {
                ExceptionHandler.TopExceptionHandler(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider) {
            try {
            } catch(Exception ex) {
                ExceptionHandler.TopExceptionHandler(ex, this, undoRedoInfoProvider);
                throw;
            }
        }
        #endregion
    }
}
