/*
 * Reads one raster entity from a WinMark drawing archive. It reads the laser properties first,
 * then an embedded image byte block and its corner points, negating each Y value as it goes. The
 * points give the placement, rotation and size through base-class helpers. The image bytes are
 * written to a numbered .bmp in a "WinMark To SMD\Resources" folder beside the drawing, and its
 * absolute path is kept in Path. SaveProperties keeps only the Resolution entry, as DPI, and
 * DeepCopy expects ReadEntity to have set Location.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WinMarkProConverter.Tools;
using WinMarkProConverter.Variables;
using System.Globalization;

namespace WinMarkProConverter
{
    class BitmapEntity: BaseMarkEntity, ICommand
    {
        /// <summary>
        /// Corner points in file order, with Y negated; ReadEntity indexes entry 3, so a raster
        /// needs at least four points here.
        /// </summary>
        List<Point3D> listPoints;
        List<float> lowerPoint;
        float width;
        float height;

        LaserProperties laserProp;
        /// <summary>
        /// Suffix counter for FindUnusedName; each instance starts at 0 and probes upward past
        /// names already on disk.
        /// </summary>
        int nImage = 0;

        public BitmapEntity()
        {
            listPoints = new List<Point3D>();
            lowerPoint = new List<float>();

            laserProp = new LaserProperties();
            nImage = 0;
        }

        // Public Properties
        public string Shape { get { return "raster"; } }
        /// <summary>
        /// Absolute path of the .bmp written by ReadEntity; stays null when no image bytes are
        /// written.
        /// </summary>
        public string Path { get; private set; }
        public List<float>  Location { get; set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public float Angle { get; private set; }
        /// <summary>
        /// The flip and direction values below are constants that go out with every raster,
        /// whatever the file holds.
        /// </summary>
        public bool Is_Flip_Horizontal { get { return false; } }
        public bool Is_Flip_Vertical { get { return false; } }
        /// <summary>
        /// 1 = On, 0 = Off
        /// </summary>
        public int Scan_Direction { get { return 1; } }
        /// <summary>
        /// 1 = On, 0 = Off
        /// </summary>
        public int Pixlization_Direction { get { return 1; } }
        /// <summary>
        /// It represent dots per inch (DPI)
        /// </summary>
        public List<float> DPI { get; private set; }
        public List<float> Energy_Profile { get; private set; }
        /// <summary>
        /// The array members below satisfy ICommand; nothing in this class assigns them.
        /// </summary>
        public int ArrayRows { get;  set; }
        public int ArrayColumns { get;  set; }
        public float ColumnSpacing { get;  set; }
        public float RowSpacing { get;  set; }
        public float ArrayAngle { get;  set; }
        public bool MarkArray { get;  set; }
        public bool ShowArray { get;  set; }

        public MagicNumber CommandType => MagicNumber.BitMapMagicNumber;

        /// <summary>
        /// The order of reads must match the file: the property list, then image size and bytes,
        /// then the point count and coordinates, and for subversion 4 and up a trailing byte count.
        /// Any unknown subversion reads no image or points, and listPoints stays empty.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            // Read version
            int nSubVersion = ReadSubVersion(ar, MagicNumber.BitMapMagicNumber);

            // Begin reading
            int nWhiteLevel;
            int nByteCount = 0;
            int nPointsCount, i;
            float X, Y, Z;
            Byte[] pLogicalBits = new Byte[0];
            ReadPropertyList(ar, _iCommand, laserProp, ref commonProp);
            switch (nSubVersion)
            {
                default: break;
                case 1: 
                        // Subversion 1 has no white-level field, so the image size comes straight
                        // after the property list.
                        ar.Read(out uint nImageSize);
                        // Validates before the size is cast to int for the byte read.
                        CheckImageSize(nImageSize);
                        ar.Read(out pLogicalBits, (int)nImageSize);

                        // Number of Points
                        ar.Read(out nPointsCount);

                        for (i = 0; i < nPointsCount; i++)
                        {
                            ar.Read(out X);
                            ar.Read(out Y); //-Y
                            listPoints.Add(new Point3D(X, -Y, 0));
                        }
                   
                    break;
                case 2: case 3: case 4: case 5:
                        // The white level is read only to advance the stream; its value is not
                        // kept.
                        ar.Read(out nWhiteLevel);
                        ar.Read(out nImageSize);
                        CheckImageSize(nImageSize);
                        ar.Read(out pLogicalBits, (int)nImageSize);

                        // Number of Points
                        ar.Read(out nPointsCount);

                        for (i = 0; i < nPointsCount; i++)
                        {
                            ar.Read(out X);
                            ar.Read(out Y); //-Y

                            // Only subversion 5 stores a Z per point; earlier ones get Z = 0.
                            if(nSubVersion >= 5)
                            {
                                ar.Read(out Z);
                                listPoints.Add(new Point3D(X, -Y, Z));
                            }
                            else
                            {
                                listPoints.Add(new Point3D(X, -Y, 0));
                            }
                        }

                        // angle is stored with in the lower left 3rd location not in last point
                    if (nSubVersion > 3)
                    {
                        // nByteCount stays 0 for subversions 2 and 3 because this read is skipped,
                        // and that matters for the angle check below.
                        ar.Read(out nByteCount);
                    }
                    break;
            }

            #region Find Lower Left

            // lowerLeft is taken from the point LowestPoint selects, while Location is taken from
            // the fourth stored point; the swap below picks between them.
            int lw = LowestPoint(listPoints);

            //Setup the Location and find angle
            List<float> lowerLeft = new List<float>() { listPoints[lw].X, listPoints[lw].Y, listPoints[lw].Z };
            Location = new List<float>() { listPoints[3].X, listPoints[3].Y, listPoints[3].Z };
            Angle = FindAngle(ref listPoints, out lowerPoint, out width, out height);

            // This checks if the shape is small then fix the angle and do not obtain the right with and height
            if (nSubVersion <= 3 && Angle != 0 && nByteCount == 0)
            {
                // Because nByteCount is only read for subversion 4 and up, this branch effectively
                // applies to subversions 1–3 with a nonzero angle. It swaps width and height,
                // anchors at the lowest point and drops the rotation. For example, a width of 10
                // and a height of 4 become 4 and 10.
                float temp = height;
                height = width;
                width = temp;

                Location = lowerLeft;
                Angle = 0;
            }

            Width = width;
            Height = height;
            
            #endregion

            // Save
            string fileName = FindUnusedName();
            // In the default subversion the array is still the empty one created above, so a
            // zero-length file would be written.
            if (pLogicalBits != null)
            {
                // FileMode.Create overwrites, but FindUnusedName only returns a name that did not
                // exist when it was probed.
                using (BinaryWriter binWriter = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                {
                    binWriter.Write(pLogicalBits);
                }

                // If the path to the bitmap is changed be sure to update the .smd file that is being loaded from the MKH
                Path = FindAbsoluteFilePath(fileName);
            }
        }
        /// <summary>
        /// Rejects a size above int.MaxValue, which would turn negative in the (int) cast. It also
        /// rejects any size larger than the whole drawing file, since the block could not fit
        /// inside it. MKHFullFillName must already be set, as ReadFile does before parsing.
        /// </summary>
        private void CheckImageSize(uint nImageSize)
        {
            long fileLength = new FileInfo(MKHFullFillName).Length;
            if (nImageSize > int.MaxValue || nImageSize > fileLength)
            {
                throw new InvalidDataException("Bitmap size exceeds the drawing file size.");
            }
        }
        /// <summary>
        /// The name is built from the drawing's directory, so it is relative only when the drawing
        /// path was. GetFullPath resolves it against the process's current directory.
        /// </summary>
        private static String FindAbsoluteFilePath(String filePath)
        {
            String absoluteFilePath = filePath; // Assume that it's already an absolute path
            if (!System.IO.Path.IsPathRooted(filePath))
            {
                // turn the relative path into an absolute path: it was written relative to the
                // current directory, as a drawing given by its bare name is read
                absoluteFilePath = System.IO.Path.GetFullPath(filePath);
            }
            return absoluteFilePath;
        }
        /// <summary>
        /// Builds "&lt;drawing dir&gt;\WinMark To SMD\Resources\UntitledN.bmp", creating both
        /// folders if needed. It advances N until no file exists. For example, with Untitled0 and
        /// Untitled1 already present, it returns Untitled2 and leaves nImage at 3.
        /// </summary>
        private string FindUnusedName()
        {
            string picPath = "";
            while (true)
            {
                // Put folder next to where Synrad markpro files are. 
                string workingDir = System.IO.Path.GetDirectoryName(MKHFullFillName);
                string parentFolderName = System.IO.Path.Combine(workingDir, "WinMark To SMD");
                if (!System.IO.Directory.Exists(parentFolderName))
                {
                    System.IO.Directory.CreateDirectory(parentFolderName);
                }
                string otherFileName = System.IO.Path.Combine(parentFolderName, "Resources");
                if (!System.IO.Directory.Exists(otherFileName))
                {
                    System.IO.Directory.CreateDirectory(otherFileName);
                }

                picPath = System.IO.Path.Combine(otherFileName, $"Untitled{nImage++}.bmp");
                if (!System.IO.File.Exists(picPath)) break;
            }
            return picPath;
        }

        /// <summary>
        /// Only Resolution is stored; every other listed key, and any unlisted key, is accepted and
        /// ignored.
        /// </summary>
        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "BitmapInverted": break;
                case "ScanType": break;
                case "MonoConversion": break;
                case "ThresholdLevel": break;
                case "BitmapRadial": break;
                case "PartMovingInput": break;
                case "StepCommandOutput": break;
                case "BitmapTimeout": break;
                // Invariant culture makes "300.5" parse the same in every locale; one value fills
                // both the X and Y DPI.
                case "Resolution": float DPIResolution = float.Parse(strValue, CultureInfo.InvariantCulture);
                    DPI = new List<float>() { DPIResolution, DPIResolution };
                    break;
                case "Randomize": break;
                case "PowerThreshold": break;
                case "RotationalAngle": break;
            }
        }

        /// <summary>
        /// MemberwiseClone shares listPoints, lowerPoint, laserProp, DPI and Energy_Profile with
        /// the original; only Location gets its own list. The List constructor throws if Location
        /// is still null.
        /// </summary>
        public BitmapEntity DeepCopy()
        {
            BitmapEntity other = (BitmapEntity)this.MemberwiseClone();
            other.Location = new List<float>(this.Location);
            return other;
        }
    }
}
