/*
 * Holds an ordered list of child shapes, which may themselves be groups, and serializes them as a
 * count followed by each child's type code and data. Child invalidation is deferred: AddShapes,
 * ClearShapes and InvalidateShape only set a flag, and the next read of ShapeList invalidates
 * every child and clears that flag. Disposing the group disposes each child that implements
 * IDisposable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;


namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// A group of vector shapes.  Allows nested shape grouping, and grouping
    /// of shapes from any vector shape implementation.
    /// </summary>
    public class IxtadorGroup : IxtadorShape, IBinarySerializable, IDisposable
    {
        #region Fields


        /// <summary>
        /// Entries may be null. Serialize writes a null entry as type -1, and Deserialize adds null
        /// when the factory returns no shape.
        /// </summary>
        List<IxtadorShape> list;
        private bool listIsModified;
        bool disposed;

        #endregion

        #region Constructors

        public IxtadorGroup()
        {
            list = new List<IxtadorShape>();
        }

        #endregion

        #region Properties

        public IList<IxtadorShape> ShapeList
        {
            get
            {
                // This runs once per batch of changes. The flag is cleared before the loop, so
                // later reads return the list without invalidating again until something sets the
                // flag.
                if (listIsModified)
                {
                    listIsModified = false;
                    foreach (IxtadorShape item in list)
                    {
                        item.InvalidateShape();
                    }
                }
                // This returns the live list, not a copy. Adding or removing through it does not
                // set listIsModified.
                return this.list;
            }
        }

        public IList<IxtadorShape> IxtadorShapeList { get { return ShapeList; } }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Group; }
        }

        #endregion

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorGroup group = (IxtadorGroup)sourceShape;
            // This group is emptied first and then filled with each source child's Clone() result,
            // not with the children themselves.
            this.ShapeList.Clear();
            for (int i = 0; i < group.ShapeList.Count; i++)
            {
                IxtadorShape shape = group.ShapeList[i];
                ShapeList.Add(shape.Clone());
            }
            // Setting the flag makes the new children get invalidated on the next ShapeList read.
            InvalidateShape();
        }

        #region Methods

        public void AddShapes(IEnumerable<IxtadorShape> shapes)
        {
            list.AddRange(shapes);
            listIsModified = true;
        }

        public void ClearShapes()
        {
            list.Clear();
            listIsModified = true;
        }

        public override void InvalidateShape()
        {
            // The children are not touched here. They are invalidated later by the ShapeList
            // getter.
            listIsModified = true;
        }

        #endregion

        #region IIxtadorSerialize Members

        public override void Serialize(BinaryWriter writer,
                                                    float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            // The layout is the count, then for each entry a type code followed by that shape's
            // own data. A -1 marks a null entry, with no data after it.
            IxtadorBinaryIO.WriteInt(writer, list.Count);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    IxtadorBinaryIO.WriteInt(writer, -1);
                }
                else
                {
                    IxtadorBinaryIO.WriteInt(writer, (int)list[i].ShapeType);
                    list[i].Serialize(writer, serializeVersion);
                }
            }
        }

        public override void Deserialize(BinaryReader reader,
                                                        float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            int shapeCount = IxtadorBinaryIO.ReadInt(reader);
            for (int i = 0; i < shapeCount; i++)
            {
                // The type code picks the concrete class. If the factory returns null, the entry
                // is stored as null and no shape data is read for it. Shapes are appended to
                // whatever the list already holds.
                IxtadorShape shape =
                    ShapeFactory.CreateShape(
                                    (IxtadorShapeType)IxtadorBinaryIO.ReadInt(reader));
                if (shape == null)
                {
                    list.Add(null);
                }
                else
                {
                    shape.Deserialize(reader, deserializeVersion);
                    list.Add(shape);
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing. The disposing argument is not
            // checked, so every caller takes the same path.
            if (!disposed)
            {
                if (list != null)
                {
                    foreach (object item in list)
                    {
                        IDisposable obj = item as IDisposable;
                        if (obj != null)
                            obj.Dispose();
                    }
                }
                disposed = true;
            }
        }

        #endregion
    }
}
