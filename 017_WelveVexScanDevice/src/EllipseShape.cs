using System;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// An ellipse shape with or without hole
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class EllipseShape : ScanShape
    {
        #region Fields
        private Point3D centerPoint;
        private float majorAxisAngle;
        private float majorAxisLength;
        private float ratioMinorMajor;
        private bool clockwise;
        private float startAngle;
        private float maximumSegmentationError;
        private float cutterCompensationWidth;
        private CutterCompensationDirection cutterCompensationDirection;
        #endregion

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <returns> The type of the shape. </returns>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.Ellipse; }
        }

        #region Properties
        /// <summary>
        /// Gets or sets the coordinates for the center of the arc. Using this value with the radius and angle
        /// properties to put the arc on the page.
        /// </summary>
        [SmapiCppIncluded]
        public Point3D CenterPoint
        {
            get { return this.centerPoint; }
            set { this.centerPoint = value; }
        }

        /// <summary>
        /// Gets or sets the angle of the major axis, in degrees from the X axis.
        /// </summary>
        [SmapiCppIncluded]
        public float MajorAxisAngle
        {
            get { return this.majorAxisAngle; }
            set { this.majorAxisAngle = value; }
        }

        /// <summary>
        /// Gets or sets the length of the major axis.
        /// </summary>
        [SmapiCppIncluded]
        public float MajorLength
        {
            get { return this.majorAxisLength; }
            set { this.majorAxisLength = value; }
        }

        /// <summary>
        /// Gets or sets ratio of the minor axis to the major axis.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException"> <paramref name="value"/> is not greater than zero. </exception>
        [SmapiCppIncluded]
        public float RatioMinorMajor
        {
            get { return this.ratioMinorMajor; }

            set
            {
                // A ratio of zero or less is refused. A ratio of 0.5 gives a minor axis half as
                // long as the major axis, for example a major length of 10 with a minor length of
                // 5.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Elliptical arc RatioMinorMajor should always be greater than zero.");
                }

                this.ratioMinorMajor = value;
            }
        }

        /// <summary>
        /// Gets or sets the direction around the ellipse, true meaning clockwise.
        /// </summary>
        [SmapiCppIncluded]
        public bool Clockwise
        {
            get { return this.clockwise; }
            set { this.clockwise = value; }
        }

        /// <summary>
        /// Gets or sets the start angle of the arc in degrees from the major axis.
        /// </summary>
        [SmapiCppIncluded]
        public float StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        /// <summary>
        /// Gets or sets the cutter compensation width.
        /// </summary>
        [SmapiCppIncluded]
        public float CutterCompensationWidth
        {
            get { return this.cutterCompensationWidth; }
            set { this.cutterCompensationWidth = value; }
        }

        /// <summary>
        /// Gets or sets the cutter compensation direction.
        /// </summary>
        [SmapiCppIncluded]
        public CutterCompensationDirection CutterCompensationDirection
        {
            get { return this.cutterCompensationDirection; }
            set { this.cutterCompensationDirection = value; }
        }

        /// <summary>
        /// Gets or sets the maximum segmentation error.
        /// </summary>
        [SmapiCppIncluded]
        public float MaximumSegmentationError
        {
            get { return this.maximumSegmentationError; }
            set { this.maximumSegmentationError = value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the EllipseShape class.
        /// </summary>
        public EllipseShape()
        {
            // Only the center is given a value here, so RatioMinorMajor starts at 0 even though
            // its setter never accepts 0.
            centerPoint = new Point3D();

            ((IScanShape)this).ShapeName = "Ellipse";
        }

        /// <summary>
        /// Crates a new EllipseShape instance that is an exact copy of this EllipseShape instance.
        /// </summary>
        /// <returns>An ScanShape that is a clone of this EllipseShape instance.</returns>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            EllipseShape shape = new EllipseShape();
            shape.Copy(this);
            return shape;
        }

        /// <summary>
        /// Copies the values of Ellipse shape specific properties from the specified source Ellipse shape.
        /// </summary>
        /// <param name="sourceShape">The source ellipse shape.</param>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // This is a direct cast, so a source of any other shape type throws
            // InvalidCastException.
            EllipseShape sourceEllipseShape = (EllipseShape)sourceShape;

            // The coordinates are copied into this shape's own Point3D, so the two ellipses do not
            // share a center instance.
            this.CenterPoint.Copy(sourceEllipseShape.CenterPoint.X,
                                  sourceEllipseShape.CenterPoint.Y,
                                  sourceEllipseShape.CenterPoint.Z);
            this.MajorLength = sourceEllipseShape.MajorLength;
            // The field is copied directly, so a source whose ratio was never set (still 0)
            // is copied as it is.
            this.ratioMinorMajor = sourceEllipseShape.ratioMinorMajor;
            this.MajorAxisAngle = sourceEllipseShape.MajorAxisAngle;
            this.StartAngle = sourceEllipseShape.StartAngle;

            this.CutterCompensationDirection = sourceEllipseShape.CutterCompensationDirection;
            this.CutterCompensationWidth = sourceEllipseShape.CutterCompensationWidth;

            this.MaximumSegmentationError = sourceEllipseShape.MaximumSegmentationError;
            this.Clockwise = sourceEllipseShape.Clockwise;
        }
    }
}
