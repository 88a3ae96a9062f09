/*
 * Reads one polyline entity. It reads the node coordinates first, negating each Y as it goes, then
 * the shared property list. It then derives Start and End from the first two nodes. A node list of
 * exactly four nodes also gets a lower-left corner, width, height and angle from the base-class
 * FindAngle. SaveProperties records the closed, fill, hatch and outline settings, creating one
 * LinePattern when the polyline is filled. DeepCopy duplicates the point and coordinate lists so a
 * copy can be changed independently.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using WinMarkProConverter.Tools;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using System.Globalization;

namespace WinMarkProConverter
{
    class PolylineEntity : BaseMarkEntity, ICommand
    {
        List<WelveVex.ScanDevice.Base.Point3D> locationList;
        /// <summary>
        /// Refreshed to point at laserProp on every SaveProperties call.
        /// </summary>
        ICommonProperties iPolylineProp;
        /// <summary>
        /// Null unless a PolylineFilled value of 1 has been saved.
        /// </summary>
        List<LinePattern> linePatternList;

        LaserProperties laserProp;
        public PolylineEntity()
        {
            locationList = new List<WelveVex.ScanDevice.Base.Point3D>();
            laserProp = new LaserProperties();
        }

        // Public Properties
        public List<List<float>> Points { get { return LocationList(); } }
        public List<WelveVex.ScanDevice.Base.Point3D> ListOfPoint3D { get { return locationList; } set { locationList = value;  } }
        /// <summary>
        /// Convert.ToBoolean treats any nonzero PlineClosed value as closed.
        /// </summary>
        public bool Is_closed { get { return Convert.ToBoolean(PlineClosed); } }
        public LaserProperties Laser_Properties { get { return laserProp; } }
        public List<LinePattern> Hatch_Patterns { get { return linePatternList; } }
        /// <summary>
        /// Null unless the polyline has exactly four nodes, because only then is FindAngle called.
        /// </summary>
        public List<float> Lower_Left { get { return lowerLeft; } set { lowerLeft = value;  } }
        /// <summary>
        /// These stay 0 for any node count other than four.
        /// </summary>
        private float width = 0, height = 0, angle = 0;
        public float Width { get { return width; } }
        public float Height { get { return height; } }
        public float Angle { get { return angle; } }
        public bool Is_Clockwise { get { return false; } }
        public List<float> Start { get;  set; }
        public List<float> End { get;  set; }
        public float LengthOfLine { get; private set; }
        public int NumberOfNode { get { return nNodeCount; } }
        public int PolylineFilled { get; set; }
        public float HatchBaseAngle { get;  set; }
        public float HatchSeparation { get;  set; }
        public float HatchOffset { get;  set; }
        public int HatchNumber { get;  set; }
        public float HatchStepAngle { get;  set; }
        public int PolylineMarkOutline { get;  set; }
        public float PolylineOutlinePower { get; set; }

        private int PlineClosed;
        private int nNodeCount;
        private List<float> lowerLeft;
        public int ArrayRows { get;  set; }
        public int ArrayColumns { get;  set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }

        private List<List<float>> LocationList()
        {
            List<List<float>> listLocation = new List<List<float>>();
            for(int i = 0; i < locationList.Count; i++)
            {
                List<float> location = new List<float>();
                location.Add(locationList[i].X);
                location.Add(locationList[i].Y);
                location.Add(locationList[i].Z);
                listLocation.Add(location);
            }
            return listLocation;
        }

        public MagicNumber CommandType => MagicNumber.PolyMagicNumber;

        /// <summary>
        /// Read the polyline command
        /// </summary>
        /// <param name="ar">Archive</param>
        /// <param name="_iCommand"><see cref="ICommand"/> Icommand</param>
        /// <param name="commonProp"><see cref="GlobalLaserProperties"/> Properties</param>
        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            // Read version
            int nSubVersion = ReadSubVersion(ar, MagicNumber.PolyMagicNumber);

            // Number of nodes
            ar.Read(out nNodeCount);
            // Node array
            float locX, locY, locZ;
            // Subversion 1 nodes are 2D and get Z = 0, and subversion 2 stores X, Y, Z. Any other
            // subversion reads no coordinates after the count.
            switch (nSubVersion)
            {
                case 1:
                    for (int i = 0; i < nNodeCount; i++)
                    {
                        ar.Read(out locX);
                        ar.Read(out locY);
                        locationList.Add(new WelveVex.ScanDevice.Base.Point3D(locX, -locY, 0)); //ScanDriver should handle upperleft logic
                    }
                    break;
                case 2: //v5
                    for (int i = 0; i < nNodeCount; i++)
                    {
                        ar.Read(out locX);
                        ar.Read(out locY);
                        ar.Read(out locZ);
                        locationList.Add(new WelveVex.ScanDevice.Base.Point3D(locX, -locY, locZ));
                    }
                    break;
            }

            #region Read Properties
            // Runs after the nodes because the property list follows the node array in the file.
            ReadPropertyList(ar, _iCommand, laserProp, ref commonProp);

            // Start and End fall back to empty lists when fewer than two nodes were read.
            List<List<float>> points = Points;
            // End is the second node, not the last. For nodes (0,0), (5,0) and (5,5), Start is
            // [0,0,0] and End is [5,0,0].
            Start = points.Count > 0 ? points[0] : new List<float>();
            End = points.Count > 1 ? points[1] : new List<float>();
            #endregion

            #region Find 4 Node Angle
            // Three or five nodes leave the angle, size and Lower_Left at their defaults.
            if (NumberOfNode == 4)
                angle = FindAngle(ref locationList, out lowerLeft, out width, out height);
            #endregion

        }
        public void SaveProperties(string strProp, string strValue)
        {
            // refresh interface
            iPolylineProp = laserProp;

            switch (strProp)
            {
                // For Lines use property grid dialog box                                       
                case "PlineClosed": PlineClosed = int.Parse(strValue);
                    break;
                // Get all hatch settings if yes 
                case "PolylineFilled": PolylineFilled = int.Parse(strValue);

                    if (PolylineFilled == 1)
                    {
                        linePatternList = new List<LinePattern>();
                        linePatternList.Add(new LinePattern());
                    }
                    break;
                // Floats are parsed with invariant culture so a '.' decimal works in every locale.
                // Ints use int.Parse, which throws on non-numeric text.
                case "HatchBaseAngle": HatchBaseAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;   
                case "HatchSeparation": HatchSeparation = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "HatchOffset": HatchOffset = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "HatchNumber": HatchNumber = int.Parse(strValue);
                    break;
                case "HatchStepAngle": HatchStepAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "PolylineMarkOutline": PolylineMarkOutline = int.Parse(strValue);
                    break;
                case "PolylineOutlinePower": PolylineOutlinePower = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
            }
        }

        /// <summary>
        /// Start and End must be non-null, which ReadEntity guarantees. laserProp and
        /// linePatternList stay shared with the original.
        /// </summary>
        public PolylineEntity DeepCopy()
        {
            PolylineEntity other = (PolylineEntity)this.MemberwiseClone();
            other.ListOfPoint3D = new List<WelveVex.ScanDevice.Base.Point3D>(ListOfPoint3D);
            if (Lower_Left != null)
            {
                other.Lower_Left = new List<float>(Lower_Left);
            }
            other.Start = new List<float>(Start);
            other.End = new List<float>(End);
            return other;
        }
    }
}
