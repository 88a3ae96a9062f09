/*
 * Reads a vector-import polyline from an archive. ReadEntity takes version 1 or 2 point records (Y
 * negated, Z only in version 2), calls ReadPropertyList with laserProp, then marks the polyline
 * closed when its first point reappears. SaveProperties stores the array layout settings and
 * ignores its other keys. Points hands out the stored points as [X, Y, Z] float lists.
 */
using System;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using System.Globalization;

namespace WinMarkProConverter
{
    class VectImpEntity : BaseMarkEntity, ICommand
    {

        #region:- Global Variables

        /// <summary>
        /// Points in read order with Y negated; the private constructor stores a caller's list here
        /// without copying.
        /// </summary>
        List<Point3D> point3DList;
        LaserProperties laserProp;
        /// <summary>
        /// Set only by ReadEntity; false until then.
        /// </summary>
        private bool pLineClosed;

        #endregion


        #region:- Constructors

        //Initialize all list
        public VectImpEntity()
        {
            this.point3DList = new List<Point3D>();
            this.laserProp = new LaserProperties();
        }

        private VectImpEntity(List<Point3D> points, LaserProperties laserProp)
        {
            this.point3DList = points;
            this.laserProp = laserProp;

        }

        #endregion


        #region:- Properties Decleration

        /// <summary>
        /// Get the Location of points and convert into List of List format
        /// </summary>
        public List<List<float>> Points
        {
            // Builds new lists on every read, so editing the result does not touch the stored
            // points.
            get { return LocationList(); }
        }

        /// <summary>
        /// Get if the line is closed
        /// </summary>
        public bool Is_closed
        {
            get { return pLineClosed; }
        }
        /// <summary>
        /// To Get and set all the Laser properties.
        /// </summary>
        public LaserProperties Laser_Properties
        {
            get
            {
                return this.laserProp;
            }
        }

        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }
        #endregion


        #region:- Method Implementation
        /// <summary>
        /// Converts all the read points into a 2D float list of all the points
        /// </summary>
        /// <returns></returns>
        private List<List<float>> LocationList()
        {

            List<List<float>> tempList = new List<List<float>>();
            for (int i = 0; i < point3DList.Count; i++)
            {
                List<float> tempLocation = new List<float>();
                tempLocation.Add(point3DList[i].X);
                tempLocation.Add(point3DList[i].Y);
                tempLocation.Add(point3DList[i].Z);
                tempList.Add(tempLocation);
            }

            return tempList;
        }

        private bool CheckClosedPolyline()
        {
            // Compares point 0 with each later point using exact float equality on X, Y and Z, and
            // returns true at the first match, not only at the last point. Example: (0,0), (1,0),
            // (0,0) is closed at j = 2. A list of 0 or 1 points, or a repeat that is 0.0001 off,
            // is not closed.
            int ccounter = 0;
            int i = 0;
            for (int j = 1; j < point3DList.Count; j++)
            {
                if (point3DList[i].X == point3DList[j].X)
                {
                    if (point3DList[i].Y == point3DList[j].Y && point3DList[i].Z == point3DList[j].Z)
                    {
                        i = j + 1;
                        j++;
                        ccounter++;
                        return true;
                    }
                }
            }

            return (ccounter == 0) ? false : true; ;
        }

        public MagicNumber CommandType
        {
            get { return MagicNumber.VectorImportMagicNumber; }
        }

        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            // Reads the sub-version for the vector-import magic number, then the point count;
            // versions other than 1 and 2 read no points.
            int version = ReadSubVersion(ar, MagicNumber.VectorImportMagicNumber);
            int listCount;
            ar.Read(out listCount);



            float X;
            float Y;
            float Z;
            int i;
            switch (version)
            {

                case 1:
                case 2:
                    for (int j = 0; j < listCount; j++)
                    {
                        // Z is reset for each record, so version 1 points get 0.
                        Z = 0.0f;
                        ar.Read(out X);
                        ar.Read(out Y);
                        if (version >= 2)
                        {
                            ar.Read(out Z);
                        }
                        // Each record ends with an int that must be read so the next record starts
                        // in the right place.
                        ar.Read(out i);
                        point3DList.Add(new Point3D(X, -Y, Z));
                    }
                    break;
            }
            ReadPropertyList(ar, _iCommand, laserProp, ref commonProp);
            pLineClosed = CheckClosedPolyline();

        }
        /// <summary>
        /// Set all Global Variable Values of VectorImportEntity.
        /// </summary>
        /// <param name="strProp"></param>
        /// <param name="strValue"></param>
        public void SaveProperties(string strProp, string strValue)
        {
            // Only the array keys set values; the other listed keys and any unknown key are
            // ignored. Spacing and angle use the invariant culture.
            switch (strProp)
            {
                case "MakObject":
                    break;

                case "Resolution":
                    break;

                case "BiDirectionalRaster":
                    break;

                case "RasterScanDir":
                    break;

                case "OffVectorResolution":
                    break;

                case "SpotMarkingStyle":
                    break;

                case "SpotMarkDuration":
                    break;

                case "WobbleStepSize":
                    break;

                case "ArrayRows":
                    // int.Parse uses the current culture and throws on non-numeric text.
                    this.ArrayRows = int.Parse(strValue);
                    break;

                case "ArrayColumns":
                    this.ArrayColumns = int.Parse(strValue);
                    break;

                case "ColumnSpacing":
                    this.ColumnSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "RowSpacing":
                    this.RowSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "MarkArray":
                    // Expects integer text: 0 is false and any other number is true. Text such as
                    // true makes int.Parse throw.
                    this.MarkArray = Convert.ToBoolean(int.Parse(strValue));
                    break;

                case "ShowArray":
                    this.ShowArray = Convert.ToBoolean(int.Parse(strValue));
                    break;

                case "ArrayAngle":
                    this.ArrayAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "VectorImportScale":
                    break;
            }
        }
        #endregion
    }

}
