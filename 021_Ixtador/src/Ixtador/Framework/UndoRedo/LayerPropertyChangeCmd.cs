using System;
using System.Linq;

using Ixtador.Framework.Shapes;
using System.Security.Permissions;
namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Command for layer property change
    /// </summary>
    [Serializable]
    public class LayerPropertyChangeCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        private IxtadorLayer changedLayer;

        /// <summary>
        /// The caller supplies this snapshot, taken before the change was made.
        /// </summary>
        private IxtadorLayer layerBeforeState;

        /// <summary>
        /// Captured from the layer as it is at construction, so the change must already be applied
        /// when this command is created.
        /// </summary>
        private IxtadorLayer layerAfterState;

        private int layerIndex;

        private bool undoExecuted;
        /// <summary>
        /// Id of the UndoRedo target document
        /// </summary>
        private int undoRedoTargetId;
        /// <summary>
        /// Indicate whether the reference mapping(the IxtadorLayer and IxtadorShape's reference to the document's corresponding variable) is valid for the executing target document. 
        /// Document is serializable. If the undo/redo stack of a document(only the executed document contains the reference mapping in the document) is serialized and 
        /// recovered after a time, the original reference mapping is not valid anymore. 
        /// This variable is to indicate this situation(and will construct the reference mapping when needed if is true).
        /// </summary>
        private bool referenceMappingInvalid;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="undoRedoTargetDocumentId"></param>
        /// <param name="changedLayer">The sender(i.e layer whose property is changed)</param>
        /// <param name="snapshotOfLayerBeforeChange">A serializable record before this change event</param>
        /// <param name="layerIndex">The index of the layer</param>
        public LayerPropertyChangeCmd(int undoRedoTargetDocumentId, IxtadorLayer changedLayer, IxtadorLayer snapshotOfLayerBeforeChange, 
                                        int layerIndex)
        {
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.changedLayer = changedLayer;
            this.layerBeforeState = snapshotOfLayerBeforeChange;
            // The after state is a property copy, not a reference, so later edits to the layer do
            // not alter what Redo restores.
            this.layerAfterState = new IxtadorLayer();
            this.layerAfterState.Copy(changedLayer);
        }

        #region ISerializable implement
        /// <summary>
        /// using a custome deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LayerPropertyChangeCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            layerIndex = info.GetInt32("layerIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetDocumentId");
            undoExecuted = info.GetBoolean("undoExecuted");

            byte[] cmdStream = new byte[] { };
            cmdStream = (byte[])(info.GetValue("commandStream", typeof(byte[]))); //cmdStream is where the data is saved
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(cmdStream));

            //read the layer before state
            layerBeforeState = new IxtadorLayer();
            // The before state is read before the after state, matching the write order in
            // GetObjectData.
            layerBeforeState.Deserialize(reader, FileHeader.Version);

            //read the layer after state
            layerAfterState = new IxtadorLayer();
            layerAfterState.Deserialize(reader, FileHeader.Version);
            reader.Close();
            // changedLayer is not serialized; it is looked up by index on the first Undo or Redo.
            referenceMappingInvalid = true;
        }

        #endregion
        /// <summary>
        /// Execution of the command
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            //not implemented
        }

        /// <summary>
        /// Undo the command 
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Rebinds to the live layer at layerIndex in the reopened document.
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                this.changedLayer = doc.Layers[layerIndex];
                referenceMappingInvalid = false;
            }

            if (undoExecuted == false)
            {
                //change the layer back
                this.undoExecuted = true;
                // Only properties are copied, so the layer object itself and its position are
                // unchanged.
                this.changedLayer.Copy(layerBeforeState);
            }
        }

        /// <summary>
        /// Redo the command
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                this.changedLayer = doc.Layers[layerIndex];
                referenceMappingInvalid = false;
            }

            //apply the changed state again
            if (undoExecuted == true)
            {
                this.undoExecuted = false;
                // The after state is reapplied onto the same live layer object.
                this.changedLayer.Copy(layerAfterState);
            }
        }

        /// <summary>
        /// Get object data for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("layerIndex", layerIndex);
            info.AddValue("undoRedoTargetDocumentId", undoRedoTargetId);
            info.AddValue("undoExecuted", undoExecuted);

            //add a stream to record all the complicated info of the command
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

            // The changed layer itself is not saved; only the two snapshots are.
            layerBeforeState.Serialize(writer, FileHeader.Version);
            layerAfterState.Serialize(writer, FileHeader.Version);

            writer.Flush();
            byte[] streamBytes = stream.ToArray();
            info.AddValue("commandStream", streamBytes, typeof(byte[]));
            //close all the streams
            writer.Close();
            stream.Close();
        }
    }
}
