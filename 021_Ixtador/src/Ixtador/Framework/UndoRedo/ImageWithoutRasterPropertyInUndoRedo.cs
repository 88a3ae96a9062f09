using System;
using Ixtador.Framework.Serialize;
using System.IO;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// help class for undo/redoable managing image other than raster properties
    /// </summary>
    public class ImageWithoutRasterPropertyInUndoRedo : IBinarySerializable
    {
        /// <summary>
        /// shape flag
        /// </summary>
        IxtadorShapeFlags shapeFlag;

        /// <summary>
        /// color
        /// </summary>
        int color;

        /// <summary>
        /// thickness
        /// </summary>
        float thickness;

        /// <summary>
        /// shape extender
        /// </summary>
        IPropertyExtender shapeExtender;

        /// <summary>
        /// shape manipulator
        /// </summary>
        IShapeManipulator shapeManipulator;

        /// <summary>
        /// the shape scope of this shape
        /// </summary>
        Func<System.Collections.Generic.IEnumerator<IxtadorShape>> getShapeScope;

        /// <summary>
        /// Reference position style
        /// </summary>
        ReferencePositionStyle referencePosition;

        /// <summary>
        /// x
        /// </summary>
        float x;

        /// <summary>
        /// y
        /// </summary>
        float y;

        /// <summary>
        /// width
        /// </summary>
        float width;

        /// <summary>
        /// location
        /// </summary>
        IxtadorPoint location;

        /// <summary>
        /// height
        /// </summary>
        float height;

        /// <summary>
        /// constructor
        /// </summary>
        public ImageWithoutRasterPropertyInUndoRedo()
        {
            // The location is created here because CopyFromIxtadorImage and Deserialize fill the
            // existing point rather than replacing it.
            location = new IxtadorPoint();
        }

        /// <summary>
        /// The shape flag of this shape.
        /// </summary>
        public IxtadorShapeFlags ShapeFlag { get { return shapeFlag; } set { shapeFlag = value; } }

        /// <summary>
        /// Gets or sets the color of image.
        /// </summary>
        public int Color { get { return color; } set { color = value; } }

        /// <summary>
        /// Gets or sets the thickness of image.
        /// </summary>
        public float Thickness { get { return thickness; } set { thickness = value; } }

        /// <summary>
        /// Gets or sets the shape extender of this shape.
        /// </summary>
        public IPropertyExtender ShapeExtender { get { return shapeExtender; } set { shapeExtender = value; } }

        /// <summary>
        /// Gets or sets the shape manipulator of this shape.
        /// </summary>
        public IShapeManipulator ShapeManipulator { get { return this.shapeManipulator; } set { shapeManipulator = value; } }

        /// <summary>
        /// Gets or sets the shape scope of this shape.
        /// </summary>
        public Func<System.Collections.Generic.IEnumerator<IxtadorShape>> GetShapeScope { get { return this.getShapeScope; } set { getShapeScope = value; } }

        /// <summary>
        /// Gets or sets reference position style of the shape
        /// </summary>
        public ReferencePositionStyle ReferencePosition { get { return this.referencePosition; } set { referencePosition = value; } }

        /// <summary>
        /// copy from image
        /// </summary>
        public virtual void CopyFromIxtadorImage(IxtadorImage sourceImage)
        {
            // The shared shape properties are copied first, then location, size and the two
            // angles.
            CopyIxtadorShapePropertiesOnlyFromIxtadorShape(sourceImage);
            this.location.Assign(sourceImage.Location);
            this.height = sourceImage.Height;
            this.width = sourceImage.Width;
            // x receives ImageAngle and y receives ItalicAngle; CopyToIxtadorImage writes them
            // back the same way.
            this.x = sourceImage.ImageAngle;
            this.y = sourceImage.ItalicAngle;
        }

        /// <summary>
        /// copy to image
        /// </summary>
        /// <param name="destinationImage"></param>
        public virtual void CopyToIxtadorImage(IxtadorImage destinationImage)
        {
            CopyIxtadorShapePropertiesOnlyToIxtadorShape(destinationImage);
            destinationImage.Location.Assign(this.location);
            destinationImage.Width = this.width;
            destinationImage.ImageAngle = x;
            destinationImage.ItalicAngle = y;
            destinationImage.Height = height;
        }

        private void CopyIxtadorShapePropertiesOnlyToIxtadorShape(IxtadorImage destinationImage)
        {
            ImageUndoRedoUtil.CopyIxtadorShapePropertiesOnlyToIxtadorShape(this, destinationImage);
        }

        private void CopyIxtadorShapePropertiesOnlyFromIxtadorShape(IxtadorImage sourceImage)
        {
            ImageUndoRedoUtil.CopyIxtadorShapePropertiesOnlyFromIxtadorShape(sourceImage, this);
        }

        /// <summary>
        /// Serialized only shape properties that can be undone/redone
        /// </summary>
        /// <param name="writer"></param>
        void SerializeIxtadorShapePropertiesOnly(BinaryWriter writer, float serializeVersion)
        {
            ImageUndoRedoUtil.SerializeIxtadorShapePropertiesOnly(this, writer, serializeVersion);
        }

        /// <summary>
        /// Deserialized only shape properties that can be undone/redone
        /// </summary>
        /// <param name="reader"></param>
        void DeserializeIxtadorShapePropertiesOnly(BinaryReader reader, float deserializeVersion)
        {
            ImageUndoRedoUtil.DeserializeIxtadorShapePropertiesOnly(this, reader, deserializeVersion);
        } 

        /// <summary>
        /// Serialize
        /// </summary>
        public virtual void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // The write order is: shared properties, width, y, x, height, then the location flag
            // and data. Deserialize must read in exactly this order.
            this.SerializeIxtadorShapePropertiesOnly(writer, serializeVersion);

            writer.Write(this.width);
            writer.Write(this.y);
            writer.Write(this.x);
            writer.Write(this.height);

            // The boolean tells Deserialize whether point data follows.
            if (this.location != null)
            {
                writer.Write(true);
                this.location.Serialize(writer);
            }
            else
            {
                writer.Write(false);
            }
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.DeserializeIxtadorShapePropertiesOnly(reader, deserializeVersion);

            this.width = reader.ReadSingle();
            this.y = reader.ReadSingle();
            this.x = reader.ReadSingle();
            this.height = reader.ReadSingle();

            if (reader.ReadBoolean())
            {
                // The point data is read into the point created by the constructor, or into the
                // one filled by CopyFromIxtadorImage.
                this.location.Deserialize(reader);
            }
            else
            {
                this.location = null;
            }
        }
    }
}
