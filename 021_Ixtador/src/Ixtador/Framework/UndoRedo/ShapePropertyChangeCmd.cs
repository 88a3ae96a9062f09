using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using System.Runtime.Serialization;
using Ixtador.Framework.Algorithms;
using System.IO;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Records an edit of one shape as full before and after snapshots. Undo and redo copy a
    /// snapshot into the live shape rather than replacing it, so other references to the shape stay
    /// valid.
    /// </summary>
    [Serializable]
    public class ShapePropertyChangeCmd : ICommand, ISerializable
    {
        /// <summary>
        /// This is the live shape in the document. It is not restored on deserialization and is
        /// looked up again through the indices.
        /// </summary>
        private IxtadorShape changedShape;
        private IxtadorShape shapeBeforeState;
        private IxtadorShape shapeAfterState;
        private int shapeIndex;
        private int layerIndex;
        private bool undoExecuted;
        private int undoRedoTargetId;
        // for deserialization
        private bool referenceMappingInvalid = false;

        public ShapePropertyChangeCmd(int undoRedoTargetDocumentId, IxtadorShape changedShape, IxtadorShape snapshotOfShapeBeforeChange, int shapeIndex, int layerIndex)
        {
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;
            this.changedShape = changedShape;
            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // The after state is cloned at construction, so the command must be created only once
            // the change has been applied.
            this.shapeAfterState = changedShape.Clone();
        }
        /// <summary>
        /// Both snapshots share one stream and one shape type. The before state is read first, then
        /// the after state, matching the write order.
        /// </summary>
        protected ShapePropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            this.shapeIndex = info.GetInt32("ShapeIndex");
            this.layerIndex = info.GetInt32("LayerIndex");
            this.undoRedoTargetId = info.GetInt32("UndoRedoTargetId");
            this.undoExecuted = info.GetBoolean("UndoExecuted");
            PagedMemoryStream stream = new PagedMemoryStream();

            // deserialize the blocks containing the shape
            int blockCount = info.GetInt32("SerializationBlockCount");
            for (int blockIndex = 0; blockIndex < blockCount; blockIndex += 1)
            {
                byte[] block = (byte[])info.GetValue("SerializedShape" + blockIndex.ToString(), typeof(byte[]));
                stream.Write(block, 0, block.Length);
            }
            long newStreamActualSize = stream.Seek(0L, SeekOrigin.Begin);

            // create a new reader that is able to read from the extended stream
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

            // create the shape before the change and deserialize the data
            IxtadorShapeType shapeType = (IxtadorShapeType)ShapeSerialization.ReadShapeType(reader);
            this.shapeBeforeState = ShapeFactory.CreateShape(shapeType);
            this.shapeBeforeState.Deserialize(reader, ShapeSerialization.GetSerializationData());

            // create the shape after the change and deserialize the data
            this.shapeAfterState = ShapeFactory.CreateShape(shapeType);
            // Reading continues where the before state ended, so the two snapshots must be written
            // back to back with nothing between them.
            this.shapeAfterState.Deserialize(reader, ShapeSerialization.GetSerializationData());

            this.referenceMappingInvalid = true;
            ShapeSerialization.CloseStream(reader);
            // Returns this stream to the pool after reading it.
            PagedMemoryStreamPool.Return(stream);
        }

        #region ICommand Members

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // we need to update the shape references, because the provided document instance might differ from the one on which the command was originally executed
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                var targetDocument = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                var targetLayer = targetDocument.Layers[layerIndex];
                changedShape = targetLayer.ShapeList[shapeIndex];
                referenceMappingInvalid = false;
            }

            if (!undoExecuted)
            {
                undoExecuted = true;
                // Copies data into the existing shape instead of swapping instances, so references
                // held by other commands stay valid.
                changedShape.Copy(shapeBeforeState);
            }
        }
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // we need to update the shape references, because the provided document instance might differ from the one on which the command was originally executed
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                var targetDocument = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                var targetLayer = targetDocument.Layers[layerIndex];
                changedShape = targetLayer.ShapeList[shapeIndex];
                referenceMappingInvalid = false;
            }

            if (undoExecuted)
            {
                undoExecuted = false;
                // Reapplies the state recorded at construction, overwriting any unrecorded edits
                // made since.
                changedShape.Copy(shapeAfterState);
            }

        }
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // do nothing
        }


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
            // Only one type is written, which assumes an edit never changes a shape's type.
            ShapeSerialization.WriteShapeType(writer, (int)shapeBeforeState.ShapeType);
            this.shapeBeforeState.Serialize(writer, ShapeSerialization.GetSerializationData());
            // The after state must follow directly after the before state; the constructor reads
            // them in this order.
            this.shapeAfterState.Serialize(writer, ShapeSerialization.GetSerializationData());
            ShapeSerialization.FlushStream(writer);

            //read the serialized shape and write each block individually to the info object
            var streamAsArray = extendedStream.GetDataChunks();
            info.AddValue("SerializationBlockCount", streamAsArray.Count);
            for (int i = 0; i < streamAsArray.Count; i += 1)
            {
                info.AddValue("SerializedShape" + i, streamAsArray[i], typeof(byte[]));
            }
            ShapeSerialization.CloseStream(writer);
            PagedMemoryStreamPool.Return(extendedStream);
        }

        #endregion
    }

}
