namespace A
{
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using ThreeDCore;

    /// <summary>
    /// The 3D shapes copied to the clipboard: the model's unit, then each shape's type and its
    /// own stored form, as one block under the 3D shape's format.
    /// </summary>
    internal static class Shape3DClipboard
    {
        private static readonly string Shape3DFormat = DataFormats.GetFormat(typeof(Shape3D).FullName).Name;

        /// <summary>
        /// Puts the shapes on the clipboard with the unit of their model.
        /// </summary>
        public static void Copy(List<Shape3D> shapes, Unit unit)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write((int)unit);
                writer.Write(shapes.Count);
                foreach (Shape3D shape in shapes)
                {
                    writer.Write((int)shape.ShapeType);
                    shape.Serialize(writer);
                }
                writer.Flush();
                DataObject dataObject = new DataObject();
                dataObject.SetData(Shape3DFormat, stream.ToArray());
                Clipboard.SetDataObject(dataObject, true);
            }
        }

        /// <summary>
        /// Adds the shapes on the clipboard to the list; their unit (the first unit when the
        /// clipboard holds no 3D shapes).
        /// </summary>
        public static Unit Paste(List<Shape3D> shapes)
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            byte[] data = dataObject == null ? null : dataObject.GetData(Shape3DFormat) as byte[];
            if (data == null)
            {
                return default(Unit);
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                BinaryReader reader = new BinaryReader(stream);
                Unit unit = (Unit)reader.ReadInt32();
                int count = reader.ReadInt32();
                for (int index = 0; index < count; index++)
                {
                    Shape3D shape = Shape3D.CreateShapeInstanceFromType((ShapeType)reader.ReadInt32());
                    shape.Deserialize(reader);
                    shapes.Add(shape);
                }
                return unit;
            }
        }
    }
}
