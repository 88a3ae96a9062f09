using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using System.Runtime.Serialization;
using Ixtador.Framework.Algorithms;
using System.IO;
namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Records that a shape was added. Undo removes it from its layer and redo puts it back at the
    /// same index, so the layer must hold the same shape order between the two.
    /// </summary>
    [Serializable]
    public class ShapeAddCmd : ICommand, ISerializable
    {
        /// <summary>
        /// Shape and layer are live document objects. Only their indices travel with the serialized
        /// command, and they are resolved again on first undo or redo after loading.
        /// </summary>
        [NonSerialized]
        private IxtadorShape shapeAdded;
        [NonSerialized]
        private IxtadorLayer layer;
        private int shapeIndex;
        private int layerIndex;
        private bool undoExecuted;
        /// <summary>
        /// Identifies the target document through the provider; layer and shape are looked up in
        /// that document after loading.
        /// </summary>
        private int undoRedoTargetId;
        // for deserialization
        private bool referenceMappingInvalid = false;
        private const int StreamBlockSize = 1000;

        public ShapeAddCmd(int undoRedoTargetDocumentId, IxtadorShape shapeAdded, IxtadorLayer layer, int shapeIndex, int layerIndex)
        {
            this.shapeAdded = shapeAdded;
            this.layer = layer;
            this.shapeIndex = shapeIndex;
            this.layerIndex = layerIndex;
            this.undoRedoTargetId = undoRedoTargetDocumentId;
        }
        /// <summary>
        /// The shape bytes arrive split into blocks that must be concatenated in index order before
        /// reading. Block N is stored under "SerializedShape" plus N, counted by
        /// "SerializationBlockCount".
        /// </summary>
        protected ShapeAddCmd(SerializationInfo info, StreamingContext context)
        {
            this.shapeIndex = info.GetInt32("ShapeIndex");
            this.layerIndex = info.GetInt32("LayerIndex");
            this.undoRedoTargetId = info.GetInt32("UndoRedoTargetId");
            this.undoExecuted = info.GetBoolean("UndoExecuted");
            PagedMemoryStream stream = new PagedMemoryStream();

            int blockCount = info.GetInt32("SerializationBlockCount");
            for (int blockIndex = 0; blockIndex < blockCount; blockIndex += 1)
            {
                byte[] block = (byte[])info.GetValue("SerializedShape" + blockIndex.ToString(), typeof(byte[]));
                stream.Write(block, 0, block.Length);
            }
            // Rewinds to the start so the reader sees the shape type first, then the shape data.
            long newStreamActualSize = stream.Seek(0L, SeekOrigin.Begin);

            // create a new reader that is able to read from the extended stream
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

            // create the shape to be deserialized
            IxtadorShapeType shapeType = (IxtadorShapeType)ShapeSerialization.ReadShapeType(reader);
            this.shapeAdded = ShapeFactory.CreateShape(shapeType);
            this.shapeAdded.Deserialize(reader, ShapeSerialization.GetSerializationData());
            // The deserialized shape is only a detached copy. This flag makes undo fetch the
            // actual shape from the target document.
            this.referenceMappingInvalid = true;

        }


        #region ICommand Members

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // do nothing
        }
        /// <summary>
        /// Idempotent: a second undo without a redo in between does nothing because of
        /// undoExecuted.
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // we need to update the shape references, because the provided document instance might differ from the one on which the command was originally executed
            if (referenceMappingInvalid && !undoExecuted)
            {
                var targetDocument = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                layer = targetDocument.Layers[layerIndex];
                // After loading, the shape is taken from the document at its recorded index, so
                // the document must already contain it at that position.
                shapeAdded = layer.ShapeList[shapeIndex];
                referenceMappingInvalid = false;
            }

            if (!undoExecuted)
            {
                undoExecuted = true;
                layer.ShapeList.RemoveAt(shapeIndex);
            }
        }
        /// <summary>
        /// Redo needs only the layer, because the command keeps the shape removed by undo and
        /// reinserts that same instance.
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // we need to update the shape references, because the associated document instance might differ from that on which the command was originally executed
            if (referenceMappingInvalid)
            {
                var targetDocument = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                layer = targetDocument.Layers[layerIndex];
                referenceMappingInvalid = false;
            }

            if (undoExecuted)
            {
                undoExecuted = false;
                // Reinserts at the original index, which relies on later commands having been
                // undone first so that the index is still valid.
                layer.ShapeList.Insert(shapeIndex, shapeAdded);
            }
        }

        /// <summary>
        /// Writes indices and state flags plus the shape bytes. The constructor must read back the
        /// same keys and the same block layout.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ShapeIndex", this.shapeIndex);
            info.AddValue("LayerIndex", this.layerIndex);
            info.AddValue("UndoRedoTargetId", this.undoRedoTargetId);
            info.AddValue("UndoExecuted", this.undoExecuted);
            // serialize the shape using a custom stream necessary because the shape serializer uses default temp streams which are too small
            PagedMemoryStream extendedStream = PagedMemoryStreamPool.GetExtendedStreamInstance();
           System.IO.BinaryWriter writer = new System.IO.BinaryWriter(extendedStream);
            // The shape type is written first so the reader can create the right shape class
            // before reading its data.
            ShapeSerialization.WriteShapeType(writer, (int)this.shapeAdded.ShapeType);
            this.shapeAdded.Serialize(writer, ShapeSerialization.GetSerializationData());
            ShapeSerialization.FlushStream(writer);

            //read the serialized shape and write each block individually to the info object
            var streamAsArray = extendedStream.GetDataChunks();
            // The block count and the "SerializedShape" keys written in the loop must match, or
            // deserialization reads the wrong number of blocks.
            info.AddValue("SerializationBlockCount", streamAsArray.Count);
            for (int i = 0; i < streamAsArray.Count; i += 1)
            {
                info.AddValue("SerializedShape" + i, streamAsArray[i], typeof(byte[]));
            }
            ShapeSerialization.CloseStream(writer);
            // The stream goes back to the pool only after every block has been added to info.
            PagedMemoryStreamPool.Return(extendedStream);
        }

        #endregion
    }

}
