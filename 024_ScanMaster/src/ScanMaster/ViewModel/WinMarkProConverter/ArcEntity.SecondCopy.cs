/*
 * Reads an arc mark entity from a binary archive and from named string properties, and exposes its
 * geometry as major and minor lengths and start and sweep angles. ReadEntity reads a point list
 * whose layout depends on a sub-version and negates each Y. It then derives the major axis angle
 * from the first two points, reads the laser property list, and takes the first point as the
 * center. SaveProperties fills radius, start, end, direction and hatch settings one name per call.
 * The public angle getters combine those values with the axis angle found while reading.
 */
using Archive = WinMarkProConverter.Archive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using A;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    internal class ArcEntity :
        BaseMarkEntity,
        ICommand
    {
        /// <summary>
        /// Scratch fields that ReadEntity reads each coordinate into before building a Point3D, so
        /// after reading they hold the last point's raw values, with Y not yet negated.
        /// </summary>
        private float pointX;
        private float pointY;
        private float pointZ;
        private List<Point3D> points;
        private ICommonProperties commonProperties;
        private List<LCJ> hatchPatterns;
        private float majorAxisAngle;
        /// <summary>
        /// Assigned only on the sloped branch of CalculateMajorAxisAngle. For axis-aligned points
        /// it keeps its previous value, 0 on a new instance, and Start_Angle subtracts it either
        /// way.
        /// </summary>
        private float axisAngleDegrees;
        /// <summary>
        /// Set true by CalculateMajorAxisAngle when the first two points share an X or a Y. Nothing
        /// in this class sets it back to false, and it decides which radius Major_Length and
        /// Minor_Length return.
        /// </summary>
        private bool isAxisAligned;
        private List<float> center;
        private LaserProperties laserProperties;
        private bool clockwise;
        private int arrayRows;
        private int arrayColumns;
        private float columnSpacing;
        private float rowSpacing;
        private float arrayAngle;
        private bool markArray;
        private bool showArray;
        private float arcRadius;
        private float arcMinorRadius;
        private float arcStart;
        private float arcEnd;
        private bool arcFilled;
        private float arcMarkOutline;
        private float arcOutlinePower;

        public ArcEntity()
        {
            this.points = new List<Point3D>();
            this.laserProperties = new LaserProperties();
        }

        /// <summary>
        /// Sets only radius, center and laser properties; the point list is not created here,
        /// unlike in the parameterless constructor.
        /// </summary>
        public ArcEntity(
          float radius,
          List<float> center,
          LaserProperties laserProperties)
        {
            this.ArcRadius = radius;
            this.center = center;
            this.laserProperties = laserProperties;
        }


        private bool arcClockwise
        {
            get
            {
                return this.clockwise;
            }
            set
            {
                this.clockwise = value;
            }
        }

        public List<float> Center
        {
            get
            {
                return this.center;
            }
            set
            {
                this.center = value;
            }
        }

        public float Radius
        {
            get
            {
                return this.ArcRadius;
            }
            set
            {
                this.ArcRadius = value;
            }
        }

        public bool Is_Clockwise
        {
            get
            {
                return this.arcClockwise;
            }
        }

        /// <summary>
        /// When the first two points are not axis-aligned this is ArcRadius; when they are, the two
        /// radii swap roles, so Minor_Length returns ArcRadius instead.
        /// </summary>
        public float Major_Length
        {
            get
            {
                return !this.isAxisAligned ? this.ArcRadius : this.ArcMinorRadius;
            }
        }

        public float Minor_Length
        {
            get
            {
                return !this.isAxisAligned ? this.ArcMinorRadius : this.ArcRadius;
            }
        }

        public float Major_Axis_Angle
        {
            get
            {
                return this.majorAxisAngle;
            }
        }

        public float Start_Angle
        {
            get
            {
                // The start is measured from the major axis. Example: ArcStart 90 and axis 45 give
                // 45 counterclockwise. Clockwise subtracts a further 180 and gives -135, since C#
                // % keeps the sign of the dividend.
                return !this.Is_Clockwise ? (this.ArcStart - this.axisAngleDegrees) % 360f : (this.ArcStart - this.axisAngleDegrees - 180f) % 360f;
            }
        }

        public float Sweep_Angle
        {
            get
            {
                // Adding 360 before % wraps a negative difference. Example: start 300, end 30
                // gives (-270 + 360) % 360 = 90. Start 30, end 300 gives 270 counterclockwise, or
                // 270 - 180 = 90 clockwise.
                return !this.Is_Clockwise ? (this.ArcEnd - this.ArcStart + 360f) % 360f : (this.ArcEnd - this.ArcStart + 360f) % 360f - 180f;
            }
        }

        public LaserProperties Laser_Properties
        {
            get
            {
                return this.laserProperties;
            }
        }

        public List<LCJ> Hatch_Patterns
        {
            get
            {
                return this.hatchPatterns;
            }
        }

        public int ArrayRows
        {
            get
            {
                return this.arrayRows;
            }
            set
            {
                this.arrayRows = value;
            }
        }

        public int ArrayColumns
        {
            get
            {
                return this.arrayColumns;
            }
            set
            {
                this.arrayColumns = value;
            }
        }

        public float ColumnSpacing
        {
            get
            {
                return this.columnSpacing;
            }
            set
            {
                this.columnSpacing = value;
            }
        }

        public float RowSpacing
        {
            get
            {
                return this.rowSpacing;
            }
            set
            {
                this.rowSpacing = value;
            }
        }

        public float ArrayAngle
        {
            get
            {
                return this.arrayAngle;
            }
            set
            {
                this.arrayAngle = value;
            }
        }

        public bool MarkArray
        {
            get
            {
                return this.markArray;
            }
            set
            {
                this.markArray = value;
            }
        }

        public bool ShowArray
        {
            get
            {
                return this.showArray;
            }
            set
            {
                this.showArray = value;
            }
        }

        /// <summary>
        /// Needs at least two points, otherwise it leaves every angle field unchanged. Exact zero
        /// tests pick the horizontal (0) or vertical (90) case; any other slope goes through the
        /// arctangent.
        /// </summary>
        private void CalculateMajorAxisAngle()
        {
            if (this.points.Count < 2)
                return;
            float x1 = this.points[0].X;
            float y1 = this.points[0].Y;
            float x2 = this.points[1].X;
            float y2 = this.points[1].Y;
            float dx = x2 - x1;
            float dy = y2 - y1;
            if (dy == 0.0f)
            {
                this.isAxisAligned = true;
                this.majorAxisAngle = 0.0f;
            }
            else if (dx == 0.0f)
            {
                this.isAxisAligned = true;
                this.majorAxisAngle = 90f;
            }
            else
            {
                // Math.Atan of dy/dx gives radians in (-90°, 90°), so a direction and its reverse
                // give the same angle. Example: (0,0) to (1,1) gives 0.785 rad.
                this.majorAxisAngle = (float)Math.Atan(dy / dx);
                // 57.29578 is 180/π, so 0.785 rad becomes 45 degrees. The same degree value is
                // then stored in both angle fields.
                this.axisAngleDegrees = this.majorAxisAngle * 57.29578f;
                this.majorAxisAngle = this.axisAngleDegrees;
            }
        }

        private List<float> ToList(Point3D point) => new List<float>()
    {
      point.X,
      point.Y,
      point.Z
    };

        private float ArcRadius
        {
            get
            {
                return this.arcRadius;
            }
            set
            {
                this.arcRadius = value;
            }
        }

        private float ArcMinorRadius
        {
            get
            {
                return this.arcMinorRadius;
            }
            set
            {
                this.arcMinorRadius = value;
            }
        }

        private float ArcStart
        {
            get
            {
                return this.arcStart;
            }
            set
            {
                this.arcStart = value;
            }
        }

        private float ArcEnd
        {
            get
            {
                return this.arcEnd;
            }
            set
            {
                this.arcEnd = value;
            }
        }

        private bool ArcFilled
        {
            get
            {
                return this.arcFilled;
            }
            set
            {
                this.arcFilled = value;
            }
        }

        private float ArcMarkOutline
        {
            get
            {
                return this.arcMarkOutline;
            }
            set
            {
                this.arcMarkOutline = value;
            }
        }

        private float ArcOutlinePower
        {
            get
            {
                return this.arcOutlinePower;
            }
            set
            {
                this.arcOutlinePower = value;
            }
        }

        /// <summary>
        /// Always reports MagicNumber.Arc, whatever was read.
        /// </summary>
        public MagicNumber CommandType
        {
            get
            {
                return MagicNumber.Arc;
            }
        }

        public void ReadEntity(
          Archive ar,
          ICommand _iCommand,
          ref GlobalLaserProperties commonProp)
        {
            // The sub-version chooses the point layout: 60002 stores X and Y only, so Z is set to
            // 0, while 60001 also stores Z. Any other value reads no points, yet the point count
            // has already been consumed.
            int subVersion = this.ReadSubVersion(ar, MagicNumber.ArcSubVersion);
            int pointCount;
            ar.Read(out pointCount);
            switch (subVersion)
            {
                case 60002:
                    for (int index = 0; index < pointCount; ++index)
                    {
                        ar.Read(out this.pointX);
                        ar.Read(out this.pointY);
                        // Y is negated as each point is stored, so the axis angle and the center
                        // both use the flipped Y.
                        this.points.Add(new Point3D(this.pointX, -this.pointY, 0.0f));
                    }
                    break;
                case 60001:
                    for (int index = 0; index < pointCount; ++index)
                    {
                        ar.Read(out this.pointX);
                        ar.Read(out this.pointY);
                        ar.Read(out this.pointZ);
                        this.points.Add(new Point3D(this.pointX, -this.pointY, this.pointZ));
                    }
                    break;
            }
            // Must run after the points are read, because it uses the first two. The property list
            // follows the point data in the archive, so this order of reads is required.
            this.CalculateMajorAxisAngle();
            this.ReadPropertyList(ar, _iCommand, this.laserProperties, ref commonProp);
            // Indexes the first point, so it throws ArgumentOutOfRangeException when no points
            // were read. Points from earlier calls stay in the list because it is appended to, not
            // cleared.
            this.center = this.ToList(this.points[0]);
        }

        public void SaveProperties(
          string strProp,
          string strValue)
        {
            // Runs on every call, whatever the property name, so commonProperties always refers to
            // this entity's laser properties afterward.
            this.commonProperties = this.laserProperties;
            switch (strProp)
            {
                case "ArcRadius":
                    // float.Parse uses the invariant culture, so the decimal separator does not
                    // depend on machine settings.
                    this.ArcRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "ArcMinorRadius":
                    this.ArcMinorRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "ArcStart":
                    this.ArcStart = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "ArcEnd":
                    this.ArcEnd = float.Parse(strValue, CultureInfo.InvariantCulture);
                    // Values of 360 or more are kept unchanged. Smaller values pass through % 360,
                    // which leaves 0 to 359.9 as they are and keeps negative values negative, for
                    // example -30 stays -30.
                    if (this.ArcEnd >= 360.0f)
                        break;
                    this.ArcEnd %= 360f;
                    break;
                case "ArcClockwise":
                    // Any non-zero integer means clockwise. Text that is not an integer makes
                    // Convert.ToInt16 throw.
                    this.arcClockwise = Convert.ToInt16(strValue) != 0;
                    break;
                case "ArcHatchPatternCount":
                    // A non-zero count replaces hatchPatterns with a new list holding exactly one
                    // LCJ, whatever the count. Zero leaves any existing list, or null, as it is.
                    // Unknown property names fall through the switch and are ignored.
                    if (Convert.ToBoolean(Convert.ToInt16(strValue)))
                    {
                        this.hatchPatterns = new List<LCJ>();
                        this.hatchPatterns.Add(new LCJ());
                        break;
                    }
                    break;
            }
        }

        public ArcEntity Clone()
        {
            // MemberwiseClone copies fields shallowly: points, laserProperties and hatchPatterns
            // stay shared with the original. Only Center gets a new list, and a null Center makes
            // that copy throw ArgumentNullException.
            ArcEntity copy = (ArcEntity)this.MemberwiseClone();
            copy.Center = new List<float>(this.Center);
            return copy;
        }
    }
}
