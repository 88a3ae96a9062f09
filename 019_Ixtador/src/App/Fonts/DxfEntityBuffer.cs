/*
 * Collects the data for one DXF block while it is read: a block name, layer, flags, a base point,
 * a list of DXF shapes and a finished drawing group. Callers fill it through the setters, AddShape
 * and the live base point, and get the group back as a copy.
 */
namespace App.Fonts
{
    using System.Collections.Generic;
    using Ixtador.Conversion.Files.Readers.Dxf;
    using Ixtador.Framework.Shapes;

    internal sealed class DxfEntityBuffer
    {
        private string blockField;
        private string blName;
        private int blFlags;
        private IxtadorPoint blBasePoint;
        private IList<LorderiaDxfShape> dxfShapes;
        private IxtadorGroup block;

        public DxfEntityBuffer()
        {
            this.dxfShapes = new List<LorderiaDxfShape>();
            this.blBasePoint = new IxtadorPoint();
        }

        public string EntityBlock
        {
            get { return this.blockField; }
            set { this.blockField = value; }
        }

        public string Layer
        {
            set { this.blName = value; }
        }

        public int EntityBlockFlag
        {
            set { this.blFlags = value; }
        }

        public IxtadorPoint EntityBlockBasePoint
        {
            // The point is returned live and has no setter, so the base point is filled by writing
            // its coordinates in place.
            get { return this.blBasePoint; }
        }

        public IList<LorderiaDxfShape> BlockDxfShapeList
        {
            get { return this.dxfShapes; }
        }

        public IxtadorGroup DrawingBlock
        {
            get
            {
                // Each read returns a fresh clone, so callers can change the result without
                // touching this buffer; the setter keeps the given reference as is.
                return this.block != null ? (IxtadorGroup)this.block.Clone() : null;
            }

            set
            {
                this.block = value;
            }
        }

        public void AddShape(LorderiaDxfShape shapeToAdd)
        {
            // AddShape drops null shapes silently.
            if (shapeToAdd != null)
            {
                this.dxfShapes.Add(shapeToAdd);
            }
        }
    }
}
