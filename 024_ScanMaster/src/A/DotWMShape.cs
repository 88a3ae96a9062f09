/*
 * Presents a dot, stored as a vertex-shape entity, through IShape members that read the entity on
 * each access. LocationPoint derives a single point from the first three vertices. The array and
 * flag members apply the same conversions as the other wrappers. AddShapeFromExtentionDLL adds
 * nothing, so this type supplies data only through its properties.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;

namespace A
{
    class DotWMShape : IShape
    {
        private ScanMaster.ViewModel.WinMarkProConverter.Classes.VertexShapeEntity line;
        public DotWMShape(ScanMaster.ViewModel.WinMarkProConverter.Classes.VertexShapeEntity line)
        {
            this.line = line;
        }
        #region IShape Members

        public LaserMarkParameters LaserProperties
        {
            // Power here comes from the property holder itself rather than from a separate
            // outline-power field.
            get { return new LaserMarkParameters(line.LaserPropertyHolder, line.LaserPropertyHolder.Power); }
        }

        public IxtadorPoint LocationPoint
        {
            get
            {
                IxtadorPoint ixtadorPoint = new IxtadorPoint();
                // A null list, or one with fewer than three vertices, leaves the point as
                // IxtadorPoint's parameterless constructor made it.
                if (line.VertexList != null)
                {
                    if (line.VertexList.Count > 2)
                    {
                        Point3D point1 = line.VertexList[0];
                        Point3D point2 = line.VertexList[1];
                        Point3D point3 = line.VertexList[2];

                        // X averages vertices 0 and 1, Y averages vertices 0 and 2 and is then
                        // negated, and Z comes from vertex 0 alone. For example, (0,0,5), (10,0,5)
                        // and (0,4,5) give (5, -2, 5).
                        float x = (point1.X + point2.X) / 2;
                        float y = (point1.Y + point3.Y) / 2;
                        float z = point1.Z;

                        ixtadorPoint.Copy(x, -y, z);
                    }
                }
                return ixtadorPoint;
            }
        }

        public int DotDuration
        {
            get { return (int)line.SpotLaseDuration; }
        }

        public float Resolution
        {
            get { return line.Resolution; }
        }

        private bool IsBiDirectionalRaster
        {
            get { return line.BiDirectionalRaster == Global.BIDIRECTIONAL ? true : false; }
        }

        public int RowCount
        {
            get { return line.ArrayRows; }
        }

        public int ColumnCount
        {
            get { return line.ArrayColumns; }
        }

        public float ArrayAngle
        {
            // Converts the raw angle to degrees and negates it, so 16384 becomes about -90.0.
            get { return -(float)line.ArrayAngle * 360 / 65535; }
        }

        public float ColumnOffset
        {
            get { return line.ColumnSpacing; }
        }

        public float RowOffset
        {
            get { return -line.RowSpacing; }
        }

        public IxtadorShapeFlags ArrayShapeFlag
        {
            get
            {
                IxtadorShapeFlags arrayShapeFlag = Global.NO_FLAG;

                if (line.ShowArrayShape != Global.DO_NOT_SHOW)
                    arrayShapeFlag |= IxtadorShapeFlags.ShowArrayShape;

                if (line.MarkArrayShape != Global.DO_NOT_MARK)
                    arrayShapeFlag |= IxtadorShapeFlags.MarkArrayShape;

                return arrayShapeFlag;
            }
        }

        public IxtadorShapeFlags ShapeFlag
        {
            get
            {
                IxtadorShapeFlags shapeFlag = Global.NO_FLAG;

                // MarkObject follows the entity's mark setting alone, with no hatch check here.
                if (line.MarkObject != Global.DO_NOT_MARK)
                    shapeFlag |= IxtadorShapeFlags.MarkObject;

                return shapeFlag;
            }
        }

        public string Shape
        {
            get { return "Line"; }
        }

        #endregion


        /// <summary>
        /// The body is empty, so the collection is left unchanged for dot entities.
        /// </summary>
        public void AddShapeFromExtentionDLL(System.Collections.Generic.ICollection<ScanShape> iShapeBase)
        {

        }
    }
}
