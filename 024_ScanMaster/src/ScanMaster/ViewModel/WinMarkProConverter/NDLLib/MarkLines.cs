/*
 * Reads a lines entity from a WinMarkPro archive and keeps its geometry as lists of 3D points,
 * along with laser and array-marking settings. ReadEntity reads the sub-version and a record
 * count. It then splits the incoming records into separate point lists each time a record's
 * integer flag is zero, and collects those lists in ListOf3DPointList. After the records, it
 * passes laser_Properties to ReadPropertyList. SaveProperties parses name/value string pairs into
 * the array-marking properties, and Points flattens the current point list into [X, Y, Z] float
 * lists on each read.
 */
using Archive = WinMarkProConverter.Archive;
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace ScanMaster.ViewModel.WinMarkProConverter.NDLLib
{
    class MarkLines : BaseMarkEntity, ICommand
    {
        #region Variable Declaration

        /// <summary>
        /// The point list being built; ReadEntity replaces it with a new list at each segment
        /// start, so after reading it holds only the last segment.
        /// </summary>
        List<Point3D> list3DPoint;
        /// <summary>
        /// Finished segments. Lists are added by reference, so points appended to list3DPoint
        /// afterwards also show up in a segment already stored here.
        /// </summary>
        List<List<Point3D>> array_3DPointList = new List<List<Point3D>>();
        LaserProperties laser_Properties;
        bool is_closed;
        int arrayRows;
        int arrayColumns;
        float columnSpacing;
        float rowSpacing;
        float arrayAngle;
        bool markArray;
        bool showArray;

        #endregion Variable Declaration

        #region Constructor

        public MarkLines()
        {
            list3DPoint = new List<Point3D>();
            laser_Properties = new LaserProperties();
        }

        /// <summary>
        /// Takes the given list and properties as they are; array_3DPointList still gets its field
        /// initializer, an empty list.
        /// </summary>
        private MarkLines(List<Point3D> list3DPoint, LaserProperties laser_Properties)
        {
            this.list3DPoint = list3DPoint;
            this.laser_Properties = laser_Properties;
        }

        #endregion Constructor

        public List<List<float>> Points
        {
            get
            {
                return GetPoints();
            }
        }

        public List<List<Point3D>> ListOf3DPointList
        {
            get { return array_3DPointList; }
        }

        public bool Is_closed
        {
            get { return is_closed; }
        }

        public LaserProperties Laser_Properties
        {
            get { return laser_Properties; }
        }

        #region Array Markings
        public int ArrayRows
        {
            get { return arrayRows; }
            set { arrayRows = value; }
        }

        public int ArrayColumns
        {
            get { return arrayColumns; }
            set { arrayColumns = value; }
        }

        public float ColumnSpacing
        {
            get { return columnSpacing; }
            set { columnSpacing = value; }
        }

        public float RowSpacing
        {
            get { return rowSpacing; }
            set { rowSpacing = value; }
        }

        public float ArrayAngle
        {
            get { return arrayAngle; }
            set { arrayAngle = value; }
        }

        public bool MarkArray
        {
            get { return markArray; }
            set { markArray = value; }
        }

        public bool ShowArray
        {
            get { return showArray; }
            set { showArray = value; }
        }

        #endregion Array Markings

        /// <summary>
        /// Builds a new result on every call: one three-element [X, Y, Z] list per point in
        /// list3DPoint, in order. An empty point list gives an empty result.
        /// </summary>
        private List<List<float>> GetPoints()
        {
            List<List<float>> points = new List<List<float>>();
            List<float> point = null;
            for (int i = 0; i < list3DPoint.Count; i++)
            {
                point = new List<float>();
                point.Add(list3DPoint[i].X);
                point.Add(list3DPoint[i].Y);
                point.Add(list3DPoint[i].Z);
                points.Add(point);
            }
            return points;
        }

        #region Function to check is polygon closed or not
        private bool GetIs_closed()
        {
            int flag = 0, startingPoint = 0;
            for (int i = 1; i < list3DPoint.Count; i++)
            {
                if ((list3DPoint[startingPoint].X == list3DPoint[i].X) &&
                    (list3DPoint[startingPoint].Y == list3DPoint[i].Y) &&
                    (list3DPoint[startingPoint].Z == list3DPoint[i].Z))
                {
                    // For Multiple lines in the same polygon
                    startingPoint = i + 1;
                    i = i + 1;
                    flag = flag + 1;
                    return false;
                }
            }

            if (flag == 0)
                return true;
            else
                return false;
        }
        #endregion

        #region ICommand Members

        public MagicNumber CommandType
        {
            get { return MagicNumber.Lines; }
        }

        /// <summary>
        /// Point records are parsed only for sub-versions 1 to 4. For any other sub-version, the
        /// count is read but no records are read before the property list.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            int subVersion = this.ReadSubVersion(ar, MagicNumber.Lines);

            int iSize; 
            ar.Read(out iSize);

            // Lines
            if (subVersion >= 1 && subVersion <= 4)
            {
                // Each record is x, y, an optional D (sub-version 4 and up) and an int z. D stays
                // 0 for older sub-versions and becomes the point's Z coordinate.
                for (int lIndex = 0; lIndex < iSize; lIndex++)
                {
                    float x, y, D;
                    int z;
                    D = 0.0f;

                        ar.Read(out x);                 
                        ar.Read(out y);
                        if (subVersion >= 4) 
                            ar.Read(out D);
                        ar.Read(out z);
                        Console.WriteLine("x=" + z.ToString());
                        // A zero z starts a new segment. The current list is stored only if it
                        // holds more than two points, so a two-point list is dropped, and a fresh
                        // list takes its place.
                        if (z == 0) //new line prim begum
                        {
                            if (list3DPoint != null)
                            {
                                if (list3DPoint.Count > 2 )
                                array_3DPointList.Add(list3DPoint);
                            }

                            list3DPoint = new List<Point3D>(); 

                        }

                    // The point is appended after any reset, so the record whose z is zero becomes
                    // the first point of the new segment.
                    list3DPoint.Add(new Point3D(x, y, D));

                    // At the second-to-last record, the current point is added twice and the
                    // segment is stored. With iSize 5 this happens at lIndex 3, and the record at
                    // lIndex 4 then lands in that same stored list. With iSize 1 the condition
                    // never matches, so the single point is never stored.
                    if (lIndex == iSize - 2)
                    {
                        list3DPoint.Add(new Point3D(x, y, D)); // the former exclunded Max point 
                        array_3DPointList.Add(list3DPoint);
                    }
                }
            }

            // Runs for every sub-version, after any point records, with this entity's laser
            // properties and the shared commonProp passed by reference.
            ReadPropertyList(ar, _iCommand, this.laser_Properties, ref commonProp);

        }

        /// <summary>
        /// Unknown names are ignored. Known values go through int.Parse or float.Parse, so
        /// non-numeric text throws FormatException, and float.Parse follows the current culture's
        /// decimal separator. The two flags are parsed as integers, so "0" gives false and any
        /// non-zero value, such as "1" or "2", gives true.
        /// </summary>
        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "Array_Rows":
                    ArrayRows = int.Parse(strValue);
                    break;
                case "Array_Columns":
                    ArrayColumns = int.Parse(strValue);
                    break;
                case "Array_Angle":
                    ArrayAngle = float.Parse(strValue);
                    break;
                case "Column_Spacing":
                    ColumnSpacing = float.Parse(strValue);
                    break;
                case "Row_Spacing":
                    RowSpacing = float.Parse(strValue);
                    break;
                case "Mark_Array":
                    MarkArray = Convert.ToBoolean(int.Parse(strValue));
                    break;
                case "Show_Array":
                    ShowArray = Convert.ToBoolean(int.Parse(strValue));
                    break;
            }
        }

        #endregion
    }
}
