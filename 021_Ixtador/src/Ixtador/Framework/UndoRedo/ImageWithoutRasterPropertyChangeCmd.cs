/*
 * Stores an image's non-raster properties from before and after an edit, and copies one set back
 * into the live image on undo or redo. Both states are taken from the image at construction, so
 * they are equal until UpdateCommandAfterImageChanged is called with the edited image. Undo and
 * Redo have no guard against repeats; each call reapplies its stored state. When the command is
 * loaded from a stream, the image is rebuilt from the saved data, then replaced on the first Undo
 * or Redo by the shape found at the stored layer and shape index.
 */
using System;
using System.IO;
using System.Security.Permissions;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Undoable command class for changing image other than raster
    /// </summary>
    [Serializable]
    public class ImageWithoutRasterPropertyChangeCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The changed image object
        /// </summary>
        private IxtadorImage image;

        /// <summary>
        /// The same image but before change
        /// </summary>
        private ImageWithoutRasterPropertyInUndoRedo shapeBeforeState;

        /// <summary>
        /// The same image but after change
        /// </summary>
        private ImageWithoutRasterPropertyInUndoRedo shapeAfterState;

        /// <summary>
        /// The shape index which the image being manipulate is at
        /// </summary>
        private int shapeIndex;

        /// <summary>
        /// The layer index which the image being manipulate is at
        /// </summary>
        private int layerIndex;

        /// <summary>
        /// undo redo target id registered undo redo info provider
        /// </summary>
        private int undoRedoTargetId;

        /// <summary>
        /// indicate whether reference mapping is invalid
        /// </summary>
        private bool referenceMappingInvalid;

        /// <summary>
        /// Constructor for default way
        /// </summary>
        public ImageWithoutRasterPropertyChangeCmd(int undoRedoTargetDocumentId, IxtadorImage image, int shapeIndex, int layerIndex)
        {
            // The indices let the image be found in the document again after deserialization.
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;
            this.image = image;

            // Two separate holders are filled from the same image; only the after holder is
            // refilled later, by UpdateCommandAfterImageChanged.
            shapeBeforeState = new ImageWithoutRasterPropertyInUndoRedo();
            shapeBeforeState.CopyFromIxtadorImage(image);

            // Until that update, Redo reapplies the pre-edit values.
            shapeAfterState = new ImageWithoutRasterPropertyInUndoRedo();
            shapeAfterState.CopyFromIxtadorImage(image);
        }

        /// <summary>
        /// Constructor used to serialization
        /// </summary>
        protected ImageWithoutRasterPropertyChangeCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.shapeIndex = info.GetInt32(U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e);
            this.layerIndex = info.GetInt32(U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8);
            this.undoRedoTargetId = info.GetInt32(U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa);

            byte[] simpleShapeData = new byte[0];
            simpleShapeData = (byte[])info.GetValue(Ud8fd383e7b1d47e09b3864d5ff0ececd.U19e0a1217c344b09a292f71fb62e9900, simpleShapeData.GetType());
            BinaryReader reader = new BinaryReader(new MemoryStream(simpleShapeData));
            // The layout follows GetObjectData: the shape type, the full image data, then the
            // before holder and the after holder.
            IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();
            // This rebuilt image only supplies holder fields here; it is replaced by the
            // document's shape on the first Undo or Redo.
            image = (IxtadorImage)Ixtador.Framework.Factory.ShapeFactory.CreateShape(type);
            image.Deserialize(reader, FileHeader.Version);
            this.shapeBeforeState = new ImageWithoutRasterPropertyInUndoRedo();
            // Copying from the image first fills fields the holder stream does not carry, such as
            // the shape scope delegate and, for versions below 0.95, the reference position.
            // Deserialize then overwrites the rest.
            this.shapeBeforeState.CopyFromIxtadorImage(image);
            this.shapeBeforeState.Deserialize(reader, FileHeader.Version);
            this.shapeAfterState = new ImageWithoutRasterPropertyInUndoRedo();
            this.shapeAfterState.CopyFromIxtadorImage(image);
            this.shapeAfterState.Deserialize(reader, FileHeader.Version);
            // Marks the image reference as stale so Undo and Redo look up the live shape.
            this.referenceMappingInvalid = true;
            return;
        }

        /// <summary>
        /// update command after image changed
        /// </summary>
        public void UpdateCommandAfterImageChanged(IxtadorImage image)
        {
            // Only the after state is replaced; call this once the edit is done so a later Redo
            // applies the edited values.
            shapeAfterState = new ImageWithoutRasterPropertyInUndoRedo();
            shapeAfterState.CopyFromIxtadorImage(image);
        }

        /// <summary>
        /// Undo previous command
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Looks up the live image once after deserialization; later calls reuse the stored
            // reference.
            if (this.referenceMappingInvalid)
            {
                this.referenceMappingInvalid = false;
                ShapeDocument doc = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                IxtadorLayer layer = doc.Layers[this.layerIndex];
                this.image = (IxtadorImage)layer.ShapeList[this.shapeIndex];
                this.referenceMappingInvalid = false;
            }
            // Writes the before values over the image; calling Undo twice simply writes the same
            // values again.
            this.shapeBeforeState.CopyToIxtadorImage(image);
        }

        /// <summary>
        /// Redo previous command
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // This is the same lookup as in Undo, because either call may come first after
            // loading.
            if (this.referenceMappingInvalid)
            {
                this.referenceMappingInvalid = false;
                ShapeDocument doc = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                IxtadorLayer layer = doc.Layers[this.layerIndex];
                this.image = (IxtadorImage)layer.ShapeList[this.shapeIndex];
                this.referenceMappingInvalid = false;
            }
            // Writes the after values, which equal the before values if
            // UpdateCommandAfterImageChanged was never called.
            this.shapeAfterState.CopyToIxtadorImage(image);
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Do nothing
            return;
        }

        /// <summary>
        /// Context pointing to serialization stream destination
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The whole image is saved with its own Serialize, not only the holder fields, so the
            // deserialization constructor has an image to fill holder fields from.
            info.AddValue(U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e, this.shapeIndex);
            info.AddValue(U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8, this.layerIndex);
            info.AddValue(U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa, this.undoRedoTargetId);
            MemoryStream writer = new MemoryStream();
            BinaryWriter Writer = new BinaryWriter(writer);
            // The type comes first so the reader can create the right shape before reading its
            // data; this order must match the deserialization constructor.
            Writer.Write((int)this.image.ShapeType);
            this.image.Serialize(Writer, FileHeader.Version);
            this.shapeBeforeState.Serialize(Writer, FileHeader.Version);
            this.shapeAfterState.Serialize(Writer, FileHeader.Version);
            Writer.Flush();
            byte[] byteData = writer.ToArray();
            info.AddValue(Ud8fd383e7b1d47e09b3864d5ff0ececd.U19e0a1217c344b09a292f71fb62e9900, byteData, byteData.GetType());
            Writer.Close();
            writer.Close();
        }
    }
}
