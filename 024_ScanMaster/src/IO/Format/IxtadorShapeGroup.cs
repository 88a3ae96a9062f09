/*
 * A shape that holds an ordered list of child shapes, which may contain null slots, plus a Count
 * value carried along on copy. Copying clones each child, so the copy owns its own children. The
 * binary format is the base shape data, then the child count, then for each child its type code
 * followed by that child's own data. Deserialize reads the format back, rebuilding each child
 * through the shape factory from its type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;

using Ixtador.Framework.Shapes;

namespace IO.Format
{
    class IxtadorShapeGroup : IxtadorShape, Ixtador.Framework.Serialize.IBinarySerializable
    {
        public const IxtadorShapeType ShapeGroupType = (IxtadorShapeType)1245;

        List<IxtadorShape> shapes;
        public IList<IxtadorShape> ShapeList { get { return shapes; } }

        public IxtadorShapeGroup()
        {
            shapes = new List<IxtadorShape>();
        }

        int count;
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public override IxtadorShapeType ShapeType
        {
            get { return (IxtadorShapeType)1231; }
        }

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast throws InvalidCastException if the source is another shape class.
            IxtadorShapeGroup ixtadorShapeGroup = (IxtadorShapeGroup)sourceShape;

            // Clearing first makes the copy replace, rather than append to, any existing children.
            this.ShapeList.Clear();
            for (int i = 0; i < ixtadorShapeGroup.ShapeList.Count; i++)
            {
                // Null slots are kept, so child indexes line up with the source.
                IxtadorShape shape = ixtadorShapeGroup.ShapeList[i] == null ? null : ixtadorShapeGroup.ShapeList[i].Clone();
                this.ShapeList.Add(shape);
            }

            count = ixtadorShapeGroup.count;
        }

        public void AddRange(IEnumerable<IxtadorShape> ixtadorShapeList)
        {
            shapes.AddRange(ixtadorShapeList);
        }

        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            writer.Write(shapes.Count);

            for (int i = 0; i < shapes.Count; i++)
            {
                if (shapes[i] == null)
                {
                    // A null child is written as a bare zero type code with no payload after it.
                    writer.Write((Int32)0);
                }
                else
                {
                    writer.Write((Int32)shapes[i].ShapeType);
                    shapes[i].Serialize(writer, serializeVersion);
                }
            }
        }

        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            Int32 shapeCount = reader.ReadInt32();

            // Children are appended to the existing list in file order.
            for (int index = 0; index < shapeCount; index++)
            {
                IxtadorShape shape = Ixtador.Framework.Factory.ShapeFactory.CreateShape(
                                        (IxtadorShapeType)reader.ReadInt32());

                // A null from the factory keeps a null slot and reads no payload, which matches
                // how Serialize writes null slots.
                if (shape == null)
                {
                    shapes.Add(null);
                    continue;
                }

                shape.Deserialize(reader, deserializeVersion);

                shapes.Add(shape);
            }

            return;
        }
    }
}
