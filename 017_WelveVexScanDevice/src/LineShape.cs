using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// A straight line from StartPoint to EndPoint.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class LineShape : ScanShape
    {
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.Line; }
        }

        public LineShape() : base()
        {
            StartPoint = new Point3D();
            EndPoint = new Point3D();
            ((IScanShape)this).ShapeName = "Line";
        }

        [SmapiCppIncluded]
        public Point3D StartPoint { get; set; }

        [SmapiCppIncluded]
        public Point3D EndPoint { get; set; }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            LineShape returnShape = new LineShape();
            returnShape.Copy(this);
            return returnShape;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            LineShape source = (LineShape)sourceShape;
            StartPoint = new Point3D(source.StartPoint.X, source.StartPoint.Y, source.StartPoint.Z);
            EndPoint = new Point3D(source.EndPoint.X, source.EndPoint.Y, source.EndPoint.Z);
        }
    }
}
