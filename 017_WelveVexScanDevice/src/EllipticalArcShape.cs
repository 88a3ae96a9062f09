using System;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// An arc-shaped object with or without hole
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class EllipticalArcShape : ScanShape
    {
        #region Fields
        private Point3D centerPoint;
        private float majorAxisAngle;
        private float majorAxisLength;
        private float ratioMinorMajor;
        private bool clockwise;
        private float startAngle;
        private float sweepAngle;
        private float maximumSegmentationError;
        private float cutterCompensationWidth;
        private CutterCompensationDirection cutterCompensationDirection;
        private CutterCompensationExtensionStyle cutterCompensationExtensionStyle;
        #endregion

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <returns> The type of the shape. </returns>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.EllipticalArc; }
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
                // A ratio of zero or less is refused. A ratio of 0.5 with a major length of 8
                // gives a minor length of 4.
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
        /// Gets or sets the end angle of the arc in degrees from the major axis.
        /// </summary>
        [SmapiCppIncluded]
        public float SweepAngle
        {
            get { return this.sweepAngle; }
            set { this.sweepAngle = value; }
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

        /// <summary>
        /// Gets or sets the Cutter Compensation Extension Style
        /// </summary>
        [SmapiCppIncluded]
        public CutterCompensationExtensionStyle CutterCompensationExtensionStyle
        {
            get { return this.cutterCompensationExtensionStyle; }
            set { this.cutterCompensationExtensionStyle = value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the EllipticalArcShape class.
        /// </summary>
        public EllipticalArcShape()
        {
            // Only the center is given a value here, so RatioMinorMajor starts at 0.
            centerPoint = new Point3D();

            ((IScanShape)this).ShapeName = "Elliptical Arc";
        }

        #region Clone & Copy
        /// <summary>
        /// Crates a new EllipticalArcShape instance that is an exact copy of this EllipticalArcShape instance.
        /// </summary>
        /// <returns>An ScanShape that is a clone of this EllipticalArcShape instance.</returns>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            EllipticalArcShape shape = new EllipticalArcShape();
            shape.Copy(this);
            return shape;
        }

        /// <summary>
        /// Copies the values of ElllipticalArc shape specific properties from the specified source ElliaipticalArc shape.
        /// </summary>
        /// <param name="sourceShape">The source elliticalArcShape.</param>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // This is a direct cast, so a source of any other shape type throws
            // InvalidCastException.
            EllipticalArcShape sourceEllipticalArcShape = (EllipticalArcShape)sourceShape;

            // The coordinates are copied into this shape's own Point3D rather than sharing the
            // source's point.
            this.CenterPoint.Copy(sourceEllipticalArcShape.CenterPoint.X,
                                  sourceEllipticalArcShape.CenterPoint.Y,
                                  sourceEllipticalArcShape.CenterPoint.Z);
            this.MajorLength = sourceEllipticalArcShape.MajorLength;
            // The field is copied directly, so a source whose ratio is still the default 0
            // is copied without going through the validating setter.
            this.ratioMinorMajor = sourceEllipticalArcShape.ratioMinorMajor;
            this.MajorAxisAngle = sourceEllipticalArcShape.MajorAxisAngle;
            this.StartAngle = sourceEllipticalArcShape.StartAngle;
            // This reads the source's private field directly. The result is the same as reading
            // the property, because the SweepAngle getter returns that field unchanged.
            this.SweepAngle = sourceEllipticalArcShape.sweepAngle;

            this.CutterCompensationDirection = sourceEllipticalArcShape.CutterCompensationDirection;
            this.CutterCompensationWidth = sourceEllipticalArcShape.CutterCompensationWidth;

            this.MaximumSegmentationError = sourceEllipticalArcShape.MaximumSegmentationError;
            this.Clockwise = sourceEllipticalArcShape.Clockwise;
            this.CutterCompensationExtensionStyle = sourceEllipticalArcShape.CutterCompensationExtensionStyle;
        } 
        #endregion
    }
}
