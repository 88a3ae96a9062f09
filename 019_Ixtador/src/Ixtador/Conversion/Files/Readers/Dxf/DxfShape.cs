/*
 * Holds the fields of a DXF shape entity. The constructor tags it as DxfShapeType.Shape and
 * creates the insertion point, which callers fill through the InsertionPoint reference. The other
 * fields are write-only from outside.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfShape : LorderiaDxfShape
    {
        // location (3-dimensional)
        private IxtadorPoint insertionPoint;
        private double size;
        private double rotationAngle;
        private double scaleFactorX;
        private double obliqueAngle;

        private string shapeName;

        /// <summary>
        /// Returns the same instance each time, so callers set coordinates on it directly.
        /// </summary>
        public IxtadorPoint InsertionPoint => insertionPoint;

        public double Size
        {
            set { size = value; }
        }

        public double RotationAngle
        {
            set { rotationAngle = value; }
        }

        public double ScaleFactorX
        {
            set { scaleFactorX = value; }
        }

        public double ObliqueAngle
        {
            set { obliqueAngle = value; }
        }

        public string ShapeName
        {
            set { shapeName = value; }
        }

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DxfShape()
        {
            SetShapeType(DxfShapeType.Shape);
            insertionPoint = new IxtadorPoint();
        }

        #endregion
    }
}
