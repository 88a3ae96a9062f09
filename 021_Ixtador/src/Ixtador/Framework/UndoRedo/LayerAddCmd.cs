using System;
using System.Linq;
using Ixtador.Framework.Shapes;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Command for adding a layer to a document
    /// </summary>
    [Serializable]
    public class LayerAddCmd : ICommand, ISerializable
    {
        /// <summary>
        /// The layer added; after deserialization it is a detached copy until Undo rebinds it.
        /// </summary>
        private IxtadorLayer layer;

        private int layerIndex;

        /// <summary>
        /// true while the add is undone, that is, while the layer is removed; the flag makes
        /// repeated Undo or Redo calls no-ops.
        /// </summary>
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
        /// <param name="undoRedoTargetDocumentId">Target Document to invoke the UndoRedo change</param>
        /// <param name="layerAdded">Created layer</param>
        /// <param name="layerIndex">The index where the layer is located</param>
        public LayerAddCmd(int undoRedoTargetDocumentId, IxtadorLayer layerAdded, int layerIndex)
        {
            this.layer = layerAdded;
            this.layerIndex = layerIndex;
            this.undoRedoTargetId = undoRedoTargetDocumentId;
        }

        #region ISerializable implement
        /// <summary>
        /// using a custome deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LayerAddCmd(SerializationInfo info, StreamingContext context)
        {
            layerIndex = info.GetInt32("layerIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetDocumentId");
            // undoExecuted is saved so a reopened stack resumes in the same undone or redone
            // state.
            undoExecuted = info.GetBoolean("undoExecuted");

            byte[] cmdStream = new byte[] { };
            cmdStream = (byte[])(info.GetValue("commandStream", typeof(byte[]))); //cmdStream is where the data is saved
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(cmdStream));

            //read the layer
            layer = new IxtadorLayer();
            layer.Deserialize(reader, FileHeader.Version);
            referenceMappingInvalid = true;
        }

        /// <summary>
        /// Get object data for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("layerIndex", layerIndex);
            info.AddValue("undoRedoTargetDocumentId", undoRedoTargetId);
            info.AddValue("undoExecuted", undoExecuted);

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

            layer.Serialize(writer, FileHeader.Version);

            writer.Flush();
            byte[] streamBytes = stream.ToArray();
            info.AddValue("commandStream", streamBytes, typeof(byte[]));
            //close all the streams
            writer.Close();
            stream.Close();
        }
        #endregion

        /// <summary>
        /// Execution of the command 
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {

        }

        /// <summary>
        /// Undo the command 
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // When the layer is still present, the live instance is fetched by index so that a
            // later Redo reinserts that same object.
            if (referenceMappingInvalid && undoExecuted == false)
            {
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                this.layer = doc.Layers[layerIndex];
                referenceMappingInvalid = false;
            }
            if (undoExecuted == false)
            {
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                //delete the layer
                doc.Layers.RemoveAt(layerIndex);
                undoExecuted = true;
            }
        }

        /// <summary>
        /// Redo the command 
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (undoExecuted == true)
            {
                // The layer re-added is the one captured in Undo, or the deserialized copy if Redo
                // runs without a prior Undo after reopening.
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                //add the deleted layer to the document at specified index
                doc.Layers.Insert(layerIndex, layer);

                undoExecuted = false;
            }
        }
    }
}
