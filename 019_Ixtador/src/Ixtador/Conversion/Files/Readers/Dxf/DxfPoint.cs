/*
 * Holds a DXF point entity: the constructor tags the shape as DxfShapeType.Point and creates an
 * empty IxtadorPoint, which Location returns for a reader to fill in.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class PointShape : LorderiaDxfShape
    {
        private IxtadorPoint point;

        // location (3-dimensional)
        public IxtadorPoint Location => point;

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public PointShape()
        {
            SetShapeType(DxfShapeType.Point);
            point = new IxtadorPoint();
        }

        #endregion
    }
}
