/*
 * Describes a Bezier path built from control points, with a closed flag and cutter compensation
 * width, direction and extension style. Control points are added one at a time and read back as a
 * read-only snapshot. Clone creates a new shape and passes this one to its inherited Copy, while
 * CopyShape rebuilds each control point as a new Point3D and copies the four settings.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class Degree3BezierShape : ScanShape
    {
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.BezierPath; }
        }

        private List<Point3D> controlPointList;
        /// <summary>
        /// Keeps the control point list hidden from COM clients, while the class itself stays COM
        /// visible.
        /// </summary>
        [ComVisible(false)]
        public ReadOnlyCollection<Point3D> ControlPointList
        {
            // Each read copies the list before wrapping it, so the returned collection does not
            // grow when points are added later; the Point3D objects inside are still the shape's
            // own, so editing them alters the shape.
            get { return new List<Point3D>(controlPointList).AsReadOnly(); }
        }

        public Degree3BezierShape() : base()
        {
            controlPointList = new List<Point3D>();
            ((IScanShape)this).ShapeName = "Degree 3 Bezier";
        }

        [SmapiCppIncluded]
        public void AddControlPoint(Point3D controlPoint)
        {
            // The point is stored by reference without a copy or a null check, so later changes to
            // it show up in the shape.
            controlPointList.Add(controlPoint);
        }

        private bool closed;
        [SmapiCppIncluded]
        public bool Closed
        {
            get { return closed; }
            set { closed = value; }
        }

        private float cutterCompensationWidth;
        [SmapiCppIncluded]
        public float CutterCompensationWidth
        {
            get { return cutterCompensationWidth; }
            set { cutterCompensationWidth = value; }
        }

        private CutterCompensationDirection cutterCompensationDirection;
        [SmapiCppIncluded]
        public CutterCompensationDirection CutterCompensationDirection
        {
            get { return cutterCompensationDirection; }
            set { cutterCompensationDirection = value; }
        }

        private CutterCompensationExtensionStyle cutterCompensationExtensionStyle;
        [SmapiCppIncluded]
        public CutterCompensationExtensionStyle CutterCompensationExtensionStyle
        {
            get { return cutterCompensationExtensionStyle; }
            set { cutterCompensationExtensionStyle = value; }
        }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            Degree3BezierShape returnShape = new Degree3BezierShape();
            returnShape.Copy(this);
            return returnShape;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // The cast throws InvalidCastException when the source is not a Degree3BezierShape.
            Degree3BezierShape source = (Degree3BezierShape)sourceShape;

            //Copy all parameters
            foreach (Point3D point in source.ControlPointList)
            {
                Point3D newPoint = new Point3D();
                newPoint.Copy(point.X, point.Y, point.Z);
                this.controlPointList.Add(newPoint);
            }
            this.Closed = source.Closed;
            this.CutterCompensationDirection = source.CutterCompensationDirection;
            this.CutterCompensationExtensionStyle = source.CutterCompensationExtensionStyle;
            this.CutterCompensationWidth = source.CutterCompensationWidth;
        }
    }
}
