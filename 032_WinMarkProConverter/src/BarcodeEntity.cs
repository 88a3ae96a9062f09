/*
 * Turns an archived linear barcode record into a barcode description. Corner points, rotation and
 * mirror flags come from the archive. Text, style, height, print ratio, line gap, inversion and
 * human-readable text settings come from name/value strings passed to SaveProperties. ReadEntity
 * reads the corners with Y negated, picks width, location and bounding-box height according to
 * whether rotation / 90 is odd, reads the property list, sets Angle to the negated rotation, and
 * finally sizes the human-readable text margins. CalculateMargins reads Text, Width, whereTestIs
 * and humanText, so it measures whatever values were set before it runs.
 */
using System;
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WinMarkProConverter.BarcodeHatchPattern;
using WinMarkProConverter.Tools;
using WinMarkProConverter.Variables;
using System.Globalization;

namespace WinMarkProConverter
{
    class BarcodeEntity : BaseMarkEntity, ICommand
    {
        /// <summary>
        /// Raw archive integers; the mirror wrappers below count any nonzero value as true.
        /// </summary>
        int _m_nRotation;
        int _m_bMirroredX;
        int _m_bMirroredY;
        List<Point3D> listPoint3D;
        /// <summary>
        /// Stays null unless BarcodeShowText is 1; the font, size and margin steps all skip when it
        /// is null.
        /// </summary>
        HumanReadableTextInfo humanText;
        BarcodeLineHatchPattern barcodeLineHatchPattern;
        /// <summary>
        /// Text position code from BarcodeTextWhere; CalculateMargins handles only codes 0 to 6.
        /// </summary>
        int whereTestIs;
        LaserProperties laserProp;

        public BarcodeEntity()
        {
            Is_Flip_Horizontally = false;
            Is_Enable_Quiet_Zone = false;
            Is_Flip_Vertically = false;
            Is_Invert = false;
            listPoint3D = new List<Point3D>();
            barcodeLineHatchPattern = new BarcodeLineHatchPattern();
            laserProp = new LaserProperties();
        }

        public float Angle { get; private set; }
        public bool Is_Flip_Horizontally { get; private set; }
        public bool Is_Flip_Vertically { get; private set; }
        public List<float> Location { get; set; }
        public string Text { get; private set; }
        public float Height { get; private set; }
        public bool Is_Invert { get; private set; }
        public bool Is_Enable_Quiet_Zone { get; private set; }
        public MarkingOrder Marking_Order { get; private set; }

        public IBarcodeHatchPattern Hatch_Pattern
        {
            get { return barcodeLineHatchPattern; }
        }

        public float Width { get; private set; }
        public float Print_Ratio { get; private set; }
        public HumanReadableTextInfo Human_Readable_Text
        {
            get { return humanText; }
        }
        public LinearBarcodeWMType BarcodeStyle { get; private set; }
        public LaserProperties Laser_Properties
        {
            get { return laserProp; }
        }
        public float HeightOfBoundingBox { get; private set; }

        public MagicNumber CommandType
        {
            get { return MagicNumber.BarcodeMagicNumber; }
        }

        private int m_nRotation { get { return _m_nRotation; } }
        private bool m_bMirroredX { get { return Convert.ToBoolean(_m_bMirroredX); } }
        private bool m_bMirroredY { get { return Convert.ToBoolean(_m_bMirroredY); } }

        /// <summary>
        /// Measures Text in the chosen font on a 1x1 bitmap and puts the leftover width (Width
        /// minus text width) on one side. Codes 0 and 1 put it in the second slot, code 3 in the
        /// first, and codes 2, 4, 5 and 6 use none. With Width 40 and a text width of 25, code 0
        /// gives {0, 15, 0.05, 0.05}. Other codes leave Margins unchanged.
        /// </summary>
        void CalculateMargins()
        {
            if (humanText == null)
                return;
            Font fn = new Font(humanText.Font_Name, humanText.Height);
            Image image = new Bitmap(1, 1);
            Graphics drawing = Graphics.FromImage(image);
            SizeF stringSize = drawing.MeasureString(Text, fn);
            switch (whereTestIs)
            {
                case 0:
                case 1:
                    humanText.Margins = new List<float>() { 0, (Width - stringSize.Width), 0.05f, 0.05f };
                    break;
                case 3:
                    humanText.Margins = new List<float>() { (Width - stringSize.Width), 0, 0.05f, 0.05f };
                    break;
                case 2: case 4:
                case 5: case 6:
                    humanText.Margins = new List<float>() { 0, 0, 0.05f, 0.05f };
                    break;
            }
        }

        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "BarcodeNumber":
                    Text = strValue;
                    break;
                case "BarcodeThinWidth":
                    break;
                case "BarcodeChecksum":
                    break;
                case "BarcodeShowText":
                    // Only 1 creates the text info and reports that it is not shown on the canvas.
                    // BarcodeTextFont and BarcodeTextSize take effect only after this has
                    // happened.
                    if (Convert.ToInt16(strValue) == 1)
                    {
                        humanText = new HumanReadableTextInfo();
                        base.OnMessageReceived("Human Readable Text is not available on canvas!");
                    }
                    break;
                case "BarcodeStyle":
                    BarcodeStyle = (LinearBarcodeWMType)Convert.ToInt16(strValue);
                    break;
                case "BarcodeHeight":
                    Height = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "BarcodeTextWhere":
                    whereTestIs = Convert.ToInt16(strValue);
                    break;
                case "BarcodeThickToThin":
                    // Maps 0, 1 and 2 to ratios 2.0, 2.5 and 3.0; any other code leaves
                    // Print_Ratio as it was.
                    switch (Convert.ToInt16(strValue))
                    {
                        case 0:
                            Print_Ratio = 2.0f;
                            break;
                        case 1:
                            Print_Ratio = 2.5f;
                            break;
                        case 2:
                            Print_Ratio = 3.0f;
                            break;
                    }
                    break;
                case "BarcodeTextFont":
                    if (humanText != null)
                    {
                        humanText.Font_Name = strValue;
                    }
                    break;
                case "BarcodeTextSize":
                    if (humanText != null)
                    {
                        // The stored size is 67% of the given value, so 12 becomes 8.04.
                        humanText.Height = (float.Parse(strValue, CultureInfo.InvariantCulture)) * (67f/100);
                    }
                    break;
                case "BarcodeResolution":
                    // Dividing by 25.4 and multiplying back cancels out, so Line_Gap becomes 1 /
                    // value: 10 gives 0.1, and 0 gives float infinity rather than an exception.
                    float temp = float.Parse(strValue, CultureInfo.InvariantCulture) / 25.4f;
                    barcodeLineHatchPattern.Line_Gap = 1 / (temp * 25.4f);
                    break;
                case "BarcodeInverted":
                    Is_Invert = Convert.ToBoolean(Convert.ToInt16(strValue));
                    break;
                // Quiet zone size and the PDF417 and Micro options are accepted but not stored.
                case "BarcodeQuietZoneSize":
                    break;
                case "BarcodePDF417_XYRatio":
                    break;
                case "BarcodePDF417Security":
                    break;
                case "BarcodePDF417_Truncate":
                    break;
                case "BarcodeMicro_ReaderInit":
                    break;
                case "BarcodeMicro_Mode":
                    break;
                case "BarcodeMicro_Code128":
                    break;
                case "BarcodeMicro_DisableMacro":
                    break;
                default: break;
            }
        }

        public void ReadEntity(Archive ar, ICommand iC, ref GlobalLaserProperties commonProp)
        {
            int subVersion = ReadSubVersion(ar, MagicNumber.BarcodeMagicNumber);
            int size;
            ar.Read(out size);

            // Sub-versions 1 and 2 store X/Y pairs and 3 adds Z. Other sub-versions read nothing
            // after the count and leave Width, Location and the bounding height unset.
            switch (subVersion)
            {
                case 1:
                case 2:
                case 3:
                    float x, y, z;
                    for (int j = 0; j < size; j++)
                    {
                        ar.Read(out x);
                        ar.Read(out y);
                        if (subVersion >= 3)
                        {
                            ar.Read(out z);
                        }
                        else
                            z = 0;
                        listPoint3D.Add(new Point3D(x, -y, z));
                    }
                    ar.Read(out _m_nRotation);
                    ar.Read(out _m_bMirroredX);
                    ar.Read(out _m_bMirroredY);
                    // Integer division decides the branch. Rotation 0, 45 or 180 gives an even
                    // quotient, taking width from points 0 and 1 and the location from point 3.
                    // Rotation 90, 270 or -90 gives an odd quotient (-1 % 2 is -1), taking width
                    // from points 1 and 2 and the location from point 1. The even branch reads
                    // point 3, so it needs four points.
                    if ((_m_nRotation / 90 % 2) == 0)
                    {
                        Width = (float)System.Math.Abs(listPoint3D[0].X - listPoint3D[1].X);
                        Location = new List<float>() { listPoint3D[3].X, listPoint3D[3].Y, listPoint3D[3].Z };
                        HeightOfBoundingBox = (float)System.Math.Abs(listPoint3D[0].Y - listPoint3D[3].Y);
                    }
                    else
                    {
                        Width = (float)System.Math.Abs(listPoint3D[1].Y - listPoint3D[2].Y);
                        Location = new List<float>() { listPoint3D[1].X, listPoint3D[1].Y, listPoint3D[1].Z };
                        HeightOfBoundingBox = (float)System.Math.Abs(listPoint3D[0].X - listPoint3D[1].X);
                    }
                    break;
                default: break;
            }
            ReadPropertyList(ar, iC, laserProp, ref commonProp);
            // Angle is the negated archive rotation, the same sign flip the point reads apply to
            // Y: rotation 90 becomes -90.
            Angle = -_m_nRotation;
            // Runs last, once Width and the property list are known.
            CalculateMargins();
        }

        /// <summary>
        /// Only Location gets a new list; the human-readable text, points and laser settings stay
        /// shared. Location is null when the sub-version was not 1 to 3, and the List copy
        /// constructor throws on null.
        /// </summary>
        public BarcodeEntity DeepCopy()
        {
            BarcodeEntity clone = (BarcodeEntity)this.MemberwiseClone();
            clone.Location = new List<float>(this.Location);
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
