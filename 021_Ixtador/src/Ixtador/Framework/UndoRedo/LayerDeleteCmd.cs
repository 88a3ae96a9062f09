using System;
using System.Linq;
using Ixtador.Framework.Shapes;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Command for deleting a layer; Undo reinserts the layer at its old index and Redo removes it
    /// again.
    /// </summary>
    [Serializable()]
    public class LayerDeleteCmd : ICommand, ISerializable
    {
        private int layerIndex;

        private IxtadorLayer layer;

        /// <summary>
        /// true while the delete is undone, that is, while the layer is back in the document.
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
        /// <param name="layerDeleted">Layer to be deleted from target document</param>
        /// <param name="layerIndex">The index of the deleted layer</param>
        public LayerDeleteCmd(int undoRedoTargetDocumentId, IxtadorLayer layerDeleted, int layerIndex)
        {
            this.layer = layerDeleted;
            this.layerIndex = layerIndex;
            this.undoRedoTargetId = undoRedoTargetDocumentId;
        }

        #region ISerializable implement
        /// <summary>
        /// using a custome deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LayerDeleteCmd(SerializationInfo info, StreamingContext context)
        {
            layerIndex = info.GetInt32("layerIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetDocumentId");
            // Restores the undone or redone state exactly as it was saved.
            undoExecuted = info.GetBoolean("undoExecuted");

            byte[] cmdStream = new byte[] { };
            cmdStream = (byte[])(info.GetValue("commandStream", typeof(byte[]))); //cmdStream is where the data is saved
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(cmdStream);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(memStream);

            //read the layer
            layer = new IxtadorLayer();
            layer.Deserialize(reader, FileHeader.Version);
            //close all the streams
            reader.Close();
            memStream.Close();

            // Undo reinserts the deserialized layer copy; Redo then rebinds the field to the live
            // layer at the same index.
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
            if (undoExecuted == false)
            {
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                //add the deleted layer to the document at specified index
                doc.Layers.Insert(layerIndex, layer);
                undoExecuted = true;
            }
        }

        /// <summary>
        /// Redo the command
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            //need to find the layer here since the document could be saved and retrieved after undo.
            if (referenceMappingInvalid && undoExecuted == true)
            {
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                this.layer = doc.Layers[layerIndex];
                referenceMappingInvalid = false;
            }

            if (undoExecuted == true)
            {
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                //delete the layer
                doc.Layers.RemoveAt(layerIndex);
                undoExecuted = false;
            }
        }
    }
}
