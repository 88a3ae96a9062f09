/*
 * Reads one spot entity: a node count, then coordinates, then the shared property list. Each
 * coordinate read is shifted by a fixed offset, and the point added to locationList uses the
 * values from the final iteration, with Y negated. Location flattens the stored points into one
 * list of X, Y, Z values. SaveProperties keeps the laser duration.
 */
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using System.Globalization;

namespace WinMarkProConverter
{
    class SpotEntity : BaseMarkEntity, ICommand
    {
        List<Point3D> locationList;
        LaserProperties laserProp;

        public SpotEntity()
        {
            locationList = new List<Point3D>();
            laserProp = new LaserProperties();
        }

        /// <summary>
        /// Flattened rather than nested, so one point gives [X, Y, Z], and two give six values.
        /// </summary>
        public List<float> Location { get { return LocationList(); } }
        public List<Point3D> ListOfPoint3D { get { return locationList; } set { locationList = value;  } }
        public float Duration { get; private set; }
        public LaserProperties Laser_Properties { get { return laserProp; } }
        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }

        private List<float> LocationList()
        {
            List<float> listLocation = new List<float>();
            for(int i = 0; i < locationList.Count; i++)
            {
                listLocation.Add(locationList[i].X);
                listLocation.Add(locationList[i].Y);
                listLocation.Add(locationList[i].Z);
            }
            return listLocation;
        }

        public MagicNumber CommandType => MagicNumber.SpotMagicNumber;

        public void ReadEntity(Archive ar, ICommand iC, ref GlobalLaserProperties commonProp)
        {
            // Read version
            int nSubVersion = ReadSubVersion(ar, MagicNumber.SpotMagicNumber);

            // Read nNodeCount
            ar.Read(out int nNodeCount);

            float X = 0, Y = 0, Z = 0;
            // Subversions 1 and 2 store X and Y, and 3 adds Z. Any other subversion reads no
            // coordinates and adds no point.
            switch (nSubVersion)
            {
                default: break;
                case 1: case 2:
                    // Every node is read so the stream reaches the property list. Only one point
                    // is added after the loop, built from the last values read; with a node count
                    // of 0 that point is (0, 0, 0).
                    for (int i = 0; i < nNodeCount; i++)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);

                        // Critical, add tiny offset due to f2 precision
                        X = X + 0.0349999f;
                        Y = Y - 0.0035f * 10f;

                    }
                    locationList.Add(new Point3D(X, -Y, 0));
                    break;
                case 3:
                    for (int i = 0; i < nNodeCount; i++)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);
                        ar.Read(out Z);

                        // Critical, add tiny offset due to f2 precision
                        X = X + 0.0349999f;
                        Y = Y - 0.0035f * 10f;
                    }
                    locationList.Add(new Point3D(X, -Y, Z));
                    break;
            }

            ReadPropertyList(ar, iC, laserProp, ref commonProp);
        }
        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "SpotLaseDuration":
                    // Multiplying by 1000 turns the stored value into milliseconds; for example,
                    // "0.25" becomes 250.
                    Duration = float.Parse(strValue, CultureInfo.InvariantCulture) * 1000; //turn to ms
                    break;
            }
        }

        /// <summary>
        /// laserProp stays shared; only the point list is duplicated.
        /// </summary>
        public SpotEntity DeepCopy()
        {
            SpotEntity other = (SpotEntity)this.MemberwiseClone();
            other.ListOfPoint3D = new List<Point3D>(this.ListOfPoint3D);
            return other;
        }
    }
}
