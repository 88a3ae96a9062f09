using System;
using System.Runtime.Serialization;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.Tiling;
using Ixtador.Framework;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Shapes;
using System.Security.Permissions;
using System.IO;
using ScanMaster.Data.Project;

namespace ScanMaster.UndoRedo
{
    /// <summary>
    /// A Tiling Object property changed command. Used in undo-redo support for tiling object objects.
    /// </summary>
    [Serializable]
    class TilingObjectPropertyChangedCommand : ICommand, ISerializable
    {
        #region Data Members
        /// <summary>
        /// The before state is the caller's snapshot and is stored as given, so the caller must not
        /// change it after constructing this command.
        /// </summary>
        private TilingAutomationObject tilingBeforeState;
        private TilingAutomationObject tilingAfterState;
        int undoRedoTargetId;

        #endregion

        #region Constructors

        /// <summary>
        /// Takes a snapshot of the tiling object before the change.
        /// </summary>
        /// <param name="undoRedoId"> The undo redo id of the target containing this tiling object.</param>
        /// <param name="changedTiling">The tiling object that is changed.</param>
        /// <param name="snapshotOfShapeBeforeChange"> A snapshot of the tiling object that was changed.
        /// This object contains state information before the change</param>
        public TilingObjectPropertyChangedCommand(int undoRedoId, TilingAutomationObject changedTiling, TilingAutomationObject snapshotOfShapeBeforeChange)
        {
            this.undoRedoTargetId = undoRedoId;
            this.tilingBeforeState = snapshotOfShapeBeforeChange;
            // The after state is cloned so that later edits to the live tiling object do not alter
            // what Redo restores.
            this.tilingAfterState = (TilingAutomationObject)(changedTiling).Clone();
        }

        /// <summary>
        /// This constructor is used for de-serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TilingObjectPropertyChangedCommand(SerializationInfo info,
            StreamingContext context)
        {
            undoRedoTargetId = info.GetInt32("undoRedoId");
            byte[] data = new byte[0];
            // The before and after states travel as one byte array, written in that order by
            // GetObjectData.
            data = (byte[])(info.GetValue("stateInfo", data.GetType()));
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            tilingBeforeState = new TilingAutomationObject();
            // Read order must match write order: before state first, then after state, from the
            // same reader.
            tilingBeforeState.Deserialize(reader, ScanProject.LatestVersion);
            tilingAfterState = new TilingAutomationObject();
            tilingAfterState.Deserialize(reader, ScanProject.LatestVersion);
        }
        #endregion Constructors

        #region ICommand members
        /// <summary>
        /// This is called when user asks for Undo
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.PartSizeTilingPanelVM iterHole = null;
            
            try
            {
                iterHole = (A.PartSizeTilingPanelVM)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                // The target is looked up by id on every call rather than held, so the command
                // keeps working after the target is reloaded. A target that is not an
                // A.PartSizeTilingPanelVM throws InvalidCastException, which is logged and rethrown.
                CopyTilingObject(tilingBeforeState, iterHole.TilingAutomationObject);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, undoRedoInfoProvider, iterHole);
                throw;
            }
        }

        /// <summary>
        /// This is called when the user asks for a redo.
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.PartSizeTilingPanelVM iterHole = null;

            try
            {
                iterHole = (A.PartSizeTilingPanelVM)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                CopyTilingObject( tilingAfterState, iterHole.TilingAutomationObject);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, undoRedoInfoProvider, iterHole);
                throw;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // All the changes of the property are already executed.
            // Nothing to do here.
        }

        /// <summary>
        /// This will add values of additional member fields to the serialization info.
        /// </summary>
        /// <param name="info">Serialization info object.</param>
        /// <param name="context">Streaming context.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            BinaryWriter writer = null;
            byte[] undoMemory = null;
            try
            {
                info.AddValue("undoRedoId", undoRedoTargetId);
                MemoryStream ms = new MemoryStream();
                writer = new BinaryWriter(ms);
                // The before state must be written first because the deserialization constructor
                // reads it first.
                tilingBeforeState.Serialize(writer, IxtadorVersion.LatestVersion);
                tilingAfterState.Serialize(writer, IxtadorVersion.LatestVersion);
                writer.Flush();
                undoMemory = ms.ToArray();
                info.AddValue("stateInfo", undoMemory, undoMemory.GetType());
                writer.Close();
                ms.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, info, context, writer, undoMemory);
                throw;
            }
        }

        /// <summary>
        /// This copies the tiling object. If the grid types match, the whole tiling object is copied;
        /// otherwise the tiling grid of the source is cloned into the destination.
        /// </summary>
        /// <param name="source">Tiling object to be copied from.</param>
        /// <param name="destination">Tiling object to be copied to.</param>
        static private void CopyTilingObject(TilingAutomationObject source, TilingAutomationObject destination)
        {
            try
            {
                // When the grid type is the same, Copy restores every property in place; when it
                // differs, only the grid is replaced, so other tiling settings keep their current
                // values.
                if (destination.TilingGrid.TilingGridType == source.TilingGrid.TilingGridType)
                {
                    destination.Copy(source);
                }
                else
                {
                    // The grid is cloned so the stored snapshot never becomes shared with the live
                    // object and stays reusable for further undo and redo.
                    destination.TilingGrid = source.TilingGrid.Clone();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, source, destination);
                throw;
            }
        }
        #endregion
    }
}
