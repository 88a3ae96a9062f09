/*
 * Records the deletion of one shape from a layer so it can be undone and redone, and lets that
 * record be serialized and rebuilt later. Execute changes nothing; Undo puts the held shape back
 * at its old position and Redo removes it again. After deserialization the layer reference is
 * lost, so the first Undo or Redo looks the layer up again by target id and layer index before
 * using it.
 */
using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using System.Runtime.Serialization;
using System.IO;

namespace Ixtador.Framework.UndoRedo
{
    [Serializable]
    public class ShapeDeleteCmd : ICommand, ISerializable
    {
        [NonSerialized]
        private IxtadorShape shapeDeleted;
        [NonSerialized]
        private IxtadorLayer layer;
        /// <summary>
        /// Position of the shape in the layer's ShapeList; Undo inserts at it and Redo removes at
        /// it, so it must still match the list when either runs. Example: with index 5, Undo puts
        /// the shape back at slot 5 and moves later shapes up by one.
        /// </summary>
        private int shapeIndexInLayer;
        private int layerIndex;
        /// <summary>
        /// False until the first Undo; the guards in Undo and Redo make the two alternate, so a
        /// second Undo in a row inserts nothing.
        /// </summary>
        private bool undoExecuted;
        /// <summary>
        /// Id passed to GetTargetById to find the ShapeDocument again after deserialization.
        /// </summary>
        private int undoRedoTargetId;
        // for deserialization
        private bool referenceMappingInvalid = false;

        public ShapeDeleteCmd(int undoRedoTargetDocumentId, IxtadorShape deletedShape, IxtadorLayer layer, int shapeIndexWithinLayer, int layerIndex)
        {
            this.shapeDeleted = deletedShape;
            this.layer = layer;
            this.shapeIndexInLayer = shapeIndexWithinLayer;
            this.layerIndex = layerIndex;
            this.undoRedoTargetId = undoRedoTargetDocumentId;
        }
        /// <summary>
        /// Reads back the keys written by GetObjectData. The shape's bytes start with a type tag,
        /// which decides the empty shape ShapeFactory creates before Deserialize fills it; the
        /// layer stays null and is resolved on the first Undo or Redo.
        /// </summary>
        protected ShapeDeleteCmd(SerializationInfo info, StreamingContext context)
        {
            this.shapeIndexInLayer = info.GetInt32("ShapeIndex");
            this.layerIndex = info.GetInt32("LayerIndex");
            this.undoRedoTargetId = info.GetInt32("UndoRedoTargetId");
            this.undoExecuted = info.GetBoolean("UndoExecuted");

            byte[] buffer = new byte[1000];
            buffer = (byte[])info.GetValue("SerializedShape", typeof(byte[]));
            MemoryStream tempStream = new MemoryStream(buffer);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(tempStream);
            IxtadorShapeType shapeType = (IxtadorShapeType)ShapeSerialization.ReadShapeType(reader);
            this.shapeDeleted = ShapeFactory.CreateShape(shapeType);
            this.shapeDeleted.Deserialize(reader, ShapeSerialization.GetSerializationData());
            this.referenceMappingInvalid = true;
        }

        #region ICommand Members

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // do nothing
        }
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // we need to update the shape references, because the associated document instance might differ from that on which the command was originally executed
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                // Only the layer is looked up here; the shape comes from the bytes, since it is
                // not in the document while deleted.
                var targetDocument = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                layer = targetDocument.Layers[layerIndex];
                referenceMappingInvalid = false;
            }

            if (!undoExecuted)
            {
                undoExecuted = true;
                layer.ShapeList.Insert(shapeIndexInLayer, shapeDeleted);
            }
        }
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // we need to update the shape references, because the associated document instance might differ from that on which the command was originally executed
            if (referenceMappingInvalid && undoExecuted)
            {
                // Remapping happens only after an Undo, when the shape is in the document; the
                // document's instance at the saved index replaces the deserialized copy, so a
                // later Undo reinserts that same instance.
                var targetDocument = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                layer = targetDocument.Layers[layerIndex];
                shapeDeleted = layer.ShapeList[shapeIndexInLayer];
                referenceMappingInvalid = false;
            }

            if (undoExecuted)
            {
                undoExecuted = false;
                layer.ShapeList.RemoveAt(shapeIndexInLayer);
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // we need to save the indices instead of the objects, because they would be serialized instead of copied
            info.AddValue("ShapeIndex", this.shapeIndexInLayer);
            info.AddValue("LayerIndex", this.layerIndex);
            info.AddValue("UndoRedoTargetId", this.undoRedoTargetId);
            info.AddValue("UndoExecuted", this.undoExecuted);

            // serialize the shape into a temporary memory stream
            MemoryStream tempStream = new MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(tempStream);
            // The type tag goes before the shape data, the order in which the deserializing
            // constructor reads them back.
            ShapeSerialization.WriteShapeType(writer, (int)this.shapeDeleted.ShapeType);
            this.shapeDeleted.Serialize(writer, ShapeSerialization.GetSerializationData());
            ShapeSerialization.FlushStream(writer);
            byte[] streamBuffer = tempStream.ToArray();
            info.AddValue("SerializedShape", streamBuffer, typeof(byte[]));
            ShapeSerialization.CloseStream(writer);
        }
        #endregion
    }

}
