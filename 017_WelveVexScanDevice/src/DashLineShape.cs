/*
 * Describes a dashed line by its start and end points plus dash and space lengths. Clone builds a
 * fresh instance and fills it through CopyShape, so the clone keeps its own point objects rather
 * than sharing the source's.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice
{
    public class DashLineShape : ScanShape
    {
        [SmapiCppIncluded]
        public Point3D StartPoint { get; set; }

        [SmapiCppIncluded]
        public Point3D EndPoint { get; set; }

        public float DashLength { get; set; }

        public float SpaceLength { get; set; }

        public DashLineShape()
        {
            // Both points must exist here, because CopyShape copies into the existing StartPoint
            // and EndPoint instead of replacing them.
            StartPoint = new Point3D();
            EndPoint = new Point3D();
            ((IScanShape)this).ShapeName = "Dashline";
        }

        public override ScanShapeType ShapeType
        {
            get
            {
                return ScanShapeType.DashLine;
            }
        }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            DashLineShape newDashLineShape = new DashLineShape();
            newDashLineShape.CopyShape(this);

            return newDashLineShape;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // The cast throws InvalidCastException when the source is not a DashLineShape.
            DashLineShape dashLineShape = (DashLineShape)sourceShape;
            StartPoint.Copy(dashLineShape.StartPoint);
            EndPoint.Copy(dashLineShape.EndPoint);
            DashLength = dashLineShape.DashLength;
            SpaceLength = dashLineShape.SpaceLength;
        }
    }
}
