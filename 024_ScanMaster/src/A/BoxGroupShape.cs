/*
 * Groups a list of child shapes with an image index into one canvas shape that can be copied and
 * stored in binary form. CopyShape replaces the children with clones of a source group's children.
 * Serialize writes the base data, a child count and then a type code and body for each child.
 * Deserialize reads them back in the same order, creating each child through ShapeFactory. The
 * rotate action casts its selection to this type and clones it for previews.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Factory;

namespace A
{
    internal class BoxGroupShape : IxtadorShape, IBinarySerializable
    {
        public const IxtadorShapeType CustomShapeType = (IxtadorShapeType)1247;

        /// <summary>
        /// May contain null entries, because Serialize and Deserialize both preserve them.
        /// </summary>
        List<IxtadorShape> shapes;

        /// <summary>
        /// Identifies the image that goes with this group. The rotate action passes it to the owner
        /// in each image change.
        /// </summary>
        int imageIndex;

        public BoxGroupShape()
        {
            shapes = new List<IxtadorShape>();
        }

        public int ImageIndex
        {
            get
            {
                try
                {
                    return imageIndex;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw ;
                }
            }
            set
            {
                try
                {
                    imageIndex = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw ;
                }
            }
        }
        /// <summary>
        /// Returns the live list rather than a copy, so callers that add or clear through this
        /// property change the group directly.
        /// </summary>
        public IList<IxtadorShape> Shapes
        {
            get
            {
                try
                {
                    return shapes;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw ;
                }
            }
        }

        public override IxtadorShapeType ShapeType
        {
            get
            {
                try
                {
                    return (IxtadorShapeType)ROK.A(134682);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw ;
                }
            }
        }

        /// <summary>
        /// Clears this group's children first, so copying into an existing group replaces them
        /// rather than appending. Each child is cloned, so the two groups do not share child
        /// objects. A source of any other shape type fails the cast.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            BoxGroupShape source = default(BoxGroupShape);
            int index = default(int);
            IxtadorShape copy = default(IxtadorShape);
            try
            {
                source = (BoxGroupShape)sourceShape;
                Shapes.Clear();

                for (index = ROK.A(134686);
                     index < source.Shapes.Count;
                     index += ROK.A(134690))
                {
                    copy = source.Shapes[index].Clone();
                    Shapes.Add(copy);
                }

                imageIndex = source.imageIndex;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, sourceShape, source, index, copy);
                throw ;
            }
        }

        /// <summary>
        /// Appends to any existing children. A null sequence makes List.AddRange throw
        /// ArgumentNullException.
        /// </summary>
        public void AddShapes(IEnumerable<IxtadorShape> newShapes)
        {
            try
            {
                shapes.AddRange(newShapes);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, newShapes);
                throw ;
            }
        }

        #region IBinarySerializable 메서드

        /// <summary>
        /// Writes the base shape data, then the child count, then each child. A null child gets
        /// only a looked-up marker in place of its type code and no body, and Deserialize must read
        /// in this exact order.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            int index = default(int);
            try
            {   
                base.Serialize(writer, serializeVersion);

                writer.Write(shapes.Count);

                for (index = ROK.A(134694);
                     index < shapes.Count;
                     index += ROK.A(134702))
                {
                    if (shapes[index] == null)
                    {
                        writer.Write(ROK.A(134698));
                    }
                    else
                    {
                        writer.Write((int)shapes[index].ShapeType);
                        shapes[index].Serialize(writer, serializeVersion);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, writer, serializeVersion, index);
                throw ;
            }
        }

        /// <summary>
        /// Reads what Serialize wrote and appends the children to the existing list without
        /// clearing it. The type code read before each child picks the concrete class through
        /// ShapeFactory.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            int count = default(int), index = default(int);
            IxtadorShape shape = default(IxtadorShape);
            try
            {
    	        base.Deserialize(reader, deserializeVersion);

		        count = reader.ReadInt32();


		        for (index = ROK.A(134706);
                     index < count;
                     index += ROK.A(134710))
		        {
			        shape = ShapeFactory.CreateShape((IxtadorShapeType)reader.ReadInt32());
                    // When the factory returns null, no body is read, just as Serialize writes
                    // nothing after a null child's marker, and a null slot keeps the positions in
                    // step.
                    if (shape == null)
			        {
				        shapes.Add(null);
			        }
			        else
			        {
				        shape.Deserialize(reader, deserializeVersion);
				        shapes.Add(shape);
			        }
		        }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, reader, deserializeVersion, count, index, shape);
                throw ;
            }
        }

        #endregion
    }
}
