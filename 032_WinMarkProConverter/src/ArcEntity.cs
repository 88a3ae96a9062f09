/*
 * Turns an archived arc record into an arc description with center, radii, angles, direction,
 * optional fill and laser settings. ReadEntity reads the point list with Y negated, derives the
 * major-axis angle from the first two points, reads the property list, and takes point 1 as the
 * center. SaveProperties fills in radius, minor radius, start and end angles, direction and fill
 * from name/value strings. The public getters then turn these raw values into major and minor
 * lengths, and into start and sweep angles measured from the major axis.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;
using System.Globalization;

namespace WinMarkProConverter
{
    class ArcEntity : BaseMarkEntity, ICommand
    {
        /// <summary>
        /// Targets for the archive reads in ReadEntity; they hold only the last point read.
        /// </summary>
        float xPos, yPos, mSurfacePos;
        /// <summary>
        /// Points in archive order with Y negated; index 1 becomes the center and index 0 sets the
        /// axis direction.
        /// </summary>
        List<Point3D> locationList;
        ICommonProperties iArcProp;

        List<LinePattern> hatchPatternList;
        bool arcClockwise { get; set; }
        /// <summary>
        /// axisAngle ends up in degrees. axisAngleInDegree is updated only in the sloped case and
        /// otherwise keeps its earlier value (0 on a new object); Start_Angle subtracts it.
        /// </summary>
        float axisAngle, axisAngleInDegree;
        List<float> centerPoint;
        /// <summary>
        /// True when the direction from point 1 to point 0 is vertical; Major_Length and
        /// Minor_Length then swap ArcRadius and ArcMinorRadius.
        /// </summary>
        bool isYMajorAxis = false;
        LaserProperties laserProp;

        public ArcEntity()
        {
            locationList = new List<Point3D>();
            laserProp = new LaserProperties();
        }

        /// <summary>
        /// Builds an arc straight from values; only radius, center and laser settings are set, and
        /// every other field keeps its default.
        /// </summary>
        public ArcEntity(float radius, List<float> center, LaserProperties laserProp)
        {
            ArcRadius = radius;
            this.centerPoint = center;
            this.laserProp = laserProp;
        }
        public List<float> Center
        {
            get { return centerPoint; }
            set { centerPoint = value; }
        }
        public float Radius
        {
            get { return ArcRadius; }
            set { ArcRadius = value; }
        }
        public bool Is_Clockwise
        {
            get { return arcClockwise; }
        }
        public float Major_Length
        {
            get { return isYMajorAxis ? ArcMinorRadius : ArcRadius; }
        }
        public float Minor_Length
        {
            get { return isYMajorAxis ? ArcRadius : ArcMinorRadius; }
        }
        public float Major_Axis_Angle
        {
            get { return axisAngle; }
        }
        public float Start_Angle
        {
            // Start is measured from the major axis. C# % keeps the dividend's sign, so with
            // ArcStart 30 and axis 0 the clockwise case gives (30 - 360) % 360 = -330, and the
            // other case gives 30.
            get { return Is_Clockwise ? (ArcStart - axisAngleInDegree - 360) % 360 : (ArcStart - axisAngleInDegree) % 360; }
        }
        public float Sweep_Angle
        {
            // The inner expression brings End - Start into 0..360, and clockwise then subtracts
            // 360 to make it negative. Start 30 and end 300 give 270, or -90 clockwise; start 300
            // and end 30 give 90, or -270. Equal start and end give 0, or -360 clockwise.
            get { return Is_Clockwise ? (((ArcEnd - ArcStart) % 360 + 360) % 360) - 360 : ((ArcEnd - ArcStart) % 360 + 360) % 360; }
        }
        public LaserProperties Laser_Properties
        {
            get { return laserProp; }
        }
        public List<LinePattern> Hatch_Patterns
        {
            get { return hatchPatternList; }
        }
        #region ArcProperties
        float ArcRadius { get; set; }
        float ArcMinorRadius { get; set; }
        float ArcStart { get; set; }
        float ArcEnd { get; set; }
        bool ArcFilled { get; set; }
        float ArcMarkOutline { get; set; }
        float ArcOutlinePower { get; set; }
        #endregion

        /// <summary>
        /// Needs at least three points; otherwise all axis state stays untouched. Horizontal keeps
        /// X as the major axis and vertical marks Y as major, both with angle 0; identical points
        /// fall into the horizontal case. Otherwise Atan gives an angle strictly between -90 and 90
        /// degrees, and isYMajorAxis keeps its earlier value.
        /// </summary>
        void CalculateAxisAngle()
        {
            if (locationList.Count < 3) return;

            float deltaX, deltaY;
            float x0 = locationList[1].X, y0 = locationList[1].Y;
            float x1 = locationList[0].X, y1 = locationList[0].Y;
            deltaX = x1 - x0;
            deltaY = y1 - y0;

            if (deltaY == 0)
            {
                isYMajorAxis = false;
                axisAngle = 0;
            }
            else if (deltaX == 0)
            {
                isYMajorAxis = true;
                axisAngle = 0;
            }
            else
            {
                axisAngle = (float)System.Math.Atan(deltaY / deltaX);
                axisAngleInDegree = (float)(axisAngle * 180 / System.Math.PI);
                axisAngle = axisAngleInDegree;
            }
        }

        /// <summary>
        /// Copies a point into an [X, Y, Z] list, the form Center uses.
        /// </summary>
        List<float> Location(Point3D centerPoint)
        {
            List<float> newLP = new List<float>();
            newLP.Add(centerPoint.X);
            newLP.Add(centerPoint.Y);
            newLP.Add(centerPoint.Z);
            return newLP;
        }

        public MagicNumber CommandType
        {
            get { return MagicNumber.ArcMagicNumber; }
        }

        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            int subVersion = ReadSubVersion(ar, MagicNumber.ArcMagicNumber);
            int location;
            ar.Read(out location);
            // Sub-versions 1 to 3 store X/Y pairs with Z set to 0, and sub-version 4 adds a Z per
            // point. Any other sub-version reads nothing after the count.
            switch (subVersion)
            {
                case 1:
                case 2:
                case 3:
                    for (int i = 0; i < location; i++)
                    {
                        ar.Read(out xPos);
                        ar.Read(out yPos);
                        locationList.Add(new Point3D(xPos, -yPos, 0));
                    }
                    break;

                case 4:
                    for (int i = 0; i < location; i++)
                    {
                        ar.Read(out xPos);
                        ar.Read(out yPos);
                        ar.Read(out mSurfacePos);
                        locationList.Add(new Point3D(xPos, -yPos, mSurfacePos));
                    }
                    break;
            }

            // The axis comes from the points before the property list is read. The center is taken
            // from point 1 afterwards, which needs at least two points.
            CalculateAxisAngle();
            ReadPropertyList(ar, _iCommand, laserProp, ref commonProp);
            centerPoint = Location(locationList[1]);
        }

        public void SaveProperties(string strProp, string strValue)
        {
            iArcProp = laserProp;

            switch (strProp)
            {
                case "ArcRadius":
                    ArcRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "ArcMinorRadius":
                    ArcMinorRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "ArcStart":
                    ArcStart = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "ArcEnd":
                    ArcEnd = float.Parse(strValue, CultureInfo.InvariantCulture);
                    // Only negative end angles are reduced, and % keeps the sign, so -450 becomes
                    // -90 while 450 stays 450.
                    if (ArcEnd < 0)
                    {
                        ArcEnd %= 360;
                    }
                    break;
                case "ArcClockwise":
                    // Only "1" means clockwise; other numbers mean counterclockwise, and
                    // non-numeric text makes Convert throw.
                    arcClockwise = Convert.ToInt16(strValue) == 1 ? true : false;
                    break;
                case "ArcFilled":
                    // A nonzero flag replaces the hatch list with one default LinePattern; zero
                    // leaves the list as it was, which is null if it was never set.
                    if (Convert.ToBoolean(Convert.ToInt16(strValue)))
                    {
                        hatchPatternList = new List<LinePattern>();
                        hatchPatternList.Add(new LinePattern());
                    }
                    break;
                // Outline settings are accepted but not stored, and unknown keys fall through the
                // switch unchanged.
                case "ArcMarkOutline":
                    break;
                case "ArcOutlinePower":
                    break;
            }
        }
        /// <summary>
        /// MemberwiseClone copies field references, so only Center gets its own list; points, laser
        /// settings and the hatch list stay shared with the original. Center must be non-null,
        /// because the List copy constructor throws on null.
        /// </summary>
        public ArcEntity DeepCopy()
        {
            ArcEntity clone = (ArcEntity)this.MemberwiseClone();
            clone.Center = new List<float>(this.Center);
            return clone;
        }
        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }
    }
}
