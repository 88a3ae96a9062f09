/*
 * Holds one DXF block definition while it is read: a name, a base point, the shapes added to it
 * and an optional group of shapes. Shapes are appended through AddShape, and the group is handed
 * out through Clone rather than as the stored object.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class Block
    {
        private string name;
        private string layerName;
        private int type;
        private IxtadorPoint basePoint;
        private IList<LorderiaDxfShape> shapeList;
        private IxtadorGroup shapeGroup;

        /// <summary>
        /// The shape list and base point are created here and never reassigned, so ShapeList and
        /// BasePoint are never null; BasePoint has no setter, so its coordinates are changed in
        /// place.
        /// </summary>
        public Block()
        {
            shapeList = new List<LorderiaDxfShape>();
            basePoint = new IxtadorPoint();
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string LayerName
        {
            set { layerName = value; }
        }
        public int BlockType
        {
            set { type = value; }
        }
        public IxtadorPoint BasePoint
        {
            get { return basePoint; }
        }
        public IList<LorderiaDxfShape> ShapeList
        {
            get { return shapeList; }
        }
        public IxtadorGroup GroupOfShapes
        {
            // Each read returns what Clone gives for the stored group, not the stored object
            // itself, and null when no group was set.
            get { return shapeGroup == null ? null : (IxtadorGroup)shapeGroup.Clone(); }
            set { shapeGroup = value; }
        }
        public void AddShape(LorderiaDxfShape shape)
        {
            // Null shapes are dropped, so AddShape never adds a null entry.
            if (shape != null)
            {
                shapeList.Add(shape);
            }
        }
    }
}
