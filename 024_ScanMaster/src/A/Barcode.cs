/*
 * Models a 2D barcode mark entity that is loaded from a binary archive and then from named string
 * properties. ReadEntity reads outline points, a raw type value and sizes from the stream. It
 * derives the barcode height and anchor location from those points, then hands the remaining
 * stream to ReadPropertyList. SaveProperties and LoadShapeSpecificProperties parse each named
 * value into a typed property and pass unrecognised names on to TextAndBarcodeProperties.
 * LoadShapeSpecificProperties handles more names than SaveProperties, including array, raster and
 * spot settings, and can replace the hatch pattern. Clone returns a shallow copy.
 */
using Archive = WinMarkProConverter.Archive;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace A
{
    /// <summary>
    /// Acts both as a mark entity, through its base class, and as a command whose CommandType is
    /// the raw 2D barcode magic number.
    /// </summary>
    class Barcode : ScanMaster.ViewModel.WinMarkProConverter.BaseMarkEntity, ScanMaster.ViewModel.WinMarkProConverter.ICommand
    {
        /// <summary>
        /// Read from the archive by ReadEntity; it picks the anchor point and, negated, becomes
        /// Angle.
        /// </summary>
        private int rawType;
        private int subcommand;
        private int m_TextDataSize;
        /// <summary>
        /// Outline points in archive order, with Y negated. Only ReadEntity fills the list and no
        /// shown code clears it, so a second ReadEntity call appends to the earlier points.
        /// </summary>
        private List<Point3D> m_Coord;
        private ScanMaster.ViewModel.WinMarkProConverter.Variables.LaserProperties m_laserProp;
        /// <summary>
        /// Starts as a vector pattern. It is replaced only when LoadShapeSpecificProperties sees
        /// the spot marking style, and no shown code switches it back.
        /// </summary>
        private HatchPattern m_barcodeHatchPattern;

        public Barcode()
        {
            m_Coord = new List<WelveVex.ScanDevice.Base.Point3D>();
            Angle = 0xc20;
            Is_Flip_Horizontally = false;
            Is_Flip_Vertically = false;
            Is_Enable_Quiet_Zone = false;
            Is_Invert = false;
            m_laserProp = new ScanMaster.ViewModel.WinMarkProConverter.Variables.LaserProperties();
            m_barcodeHatchPattern = new VectorHatchPattern();
        }

        public string Shape { get { return "BARCODE"; } }
        public float Angle { get; private set; }
        public bool Is_Flip_Horizontally { get; private set; }
        public bool Is_Flip_Vertically { get; private set; }

        public List<float> Location { get; set; }
        public string Text { get; private set; }
        public float Height { get; private set; }
        public bool Is_Invert { get; private set; }
        public bool Is_Enable_Quiet_Zone { get; private set; }
        public WelveVex.ScanDevice.Base.MarkingOrder Marking_Order { get; private set; }

        public HatchPattern BarcodeHatchPattern { get { return m_barcodeHatchPattern; } }
        public int ErrorCorrectionMode { get; private set; }
        public int DataInputMode { get; private set; }
        public ScanMaster.ViewModel.WinMarkProConverter.Variables.TwoDBarCode TwoDBarCodeStyle { get; private set; }
        public ScanMaster.ViewModel.WinMarkProConverter.Variables.LaserProperties Laser_Properties { get { return m_laserProp; } }
        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }
        public int ShowArrayShape { get; set; }
        public int MarkArrayShape { get; set; }
        public int RasterScanDir { get; private set; }
        public int BiDirectionalRaster { get; private set; }
        public float Resolution { get; private set; }
        public int SpotMarkingStyle { get; private set; }
        public int SpotMarkDuration { get; private set; }
        public int TwoDBarcodeShape { get; private set; }
        public int TwoDBarcodeFixedCellSize { get; private set; }

        public ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber CommandType { get { return (ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber)Common.RAW_2DBARCODE; } }

        /// <summary>
        /// Reads the sub-version, the point count, the points and the three integer fields in that
        /// fixed order, then the property list. The stream layout must match that order exactly.
        /// </summary>
        public void ReadEntity(Archive ar, ScanMaster.ViewModel.WinMarkProConverter.ICommand _iCommand,
            ref ScanMaster.ViewModel.WinMarkProConverter.Variables.GlobalLaserProperties commonProp)
        {
            int version = 0, count = 0, rotation;
            float x, y, z;

            version = ReadSubVersion(ar, ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber.RAW_2DBARCODE);
            ar.Read(out count);
            // Outside the supported version range, the count is still consumed but no points, raw
            // type or sizes are read. The stream then goes straight to the property list, and
            // Height and Location are left unset.
            if (version >= (int)RAW_2DBARCODE_VERSION.MIN_VERSION && version <= (int)RAW_2DBARCODE_VERSION.MAX_VERSION)
            {
                // Each point accounts for four units of count. A count of 16 reads points at i =
                // 0, 4, 8 and 12, giving four points. A count of 0 reads none and fails the length
                // check below.
                for (int i = 0; i < count; i += 4)
                {
                    ar.Read(out x);
                    ar.Read(out y);
                    // Archives at MIN_VERSION_2 or later store a Z per point; older ones store
                    // only X and Y.
                    if (version >= (int)RAW_2DBARCODE_VERSION.MIN_VERSION_2)
                    {
                        ar.Read(out z);
                        // Y is stored negated, so every later use of the points works with the
                        // flipped Y.
                        m_Coord.Add(new WelveVex.ScanDevice.Base.Point3D(x, -y, z));
                    }
                    else
                    {
                        m_Coord.Add(new WelveVex.ScanDevice.Base.Point3D(x, -y, 0));  //Z value Not available, so assigning Zero
                    }
                }
                ar.Read(out rawType);
                ar.Read(out subcommand);
                ar.Read(out m_TextDataSize);

                // Height uses index 2 and the anchor lookup indexes into the list, so at least
                // three points are required before either step.
                if (m_Coord.Count < 3)
                {
                    throw new System.IO.InvalidDataException("Barcode outline has too few coordinates.");
                }

                // Height is the vertical distance between the first and third points. For example,
                // Y values -2 and -12 give a height of 10.
                this.Height = System.Math.Abs(m_Coord[0].Y - m_Coord[2].Y);
                // A raw type of zero anchors the barcode at the first outline point; any other
                // value selects the anchor by the index computed below.
                if (rawType == 0)
                {
                    this.Location = new List<float>() { m_Coord[0].X, m_Coord[0].Y, m_Coord[0].Z };
                }
                else
                {
                    // Both halves use integer division. For example, rawType 10 and count 16 give
                    // 10/2 - 16/8 = 5 - 2 = 3, which is the fourth of four points.
                    rotation = (rawType / 2) - (count / 8);
                    // Rejects an index that the formula pushes before the first point or past the
                    // last one, instead of failing with an out-of-range access.
                    if (rotation < 0 || rotation >= m_Coord.Count)
                    {
                        throw new System.IO.InvalidDataException("Barcode rotation index is outside the outline coordinates.");
                    }
                    this.Location = new List<float>() { m_Coord[rotation].X, m_Coord[rotation].Y, m_Coord[rotation].Z };
                }
            }

            // Runs whether or not the version check passed, and only after the fixed fields, so
            // the property list must follow them in the stream.
            ReadPropertyList(ar, _iCommand, m_laserProp, ref commonProp);

            //Angle
            Angle = -rawType;
        }

        /// <summary>
        /// Recognises the fixed cell size and 2D shape names but discards their values. Array,
        /// raster and spot names are not handled here and fall through to TextAndBarcodeProperties.
        /// </summary>
        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case Common.BARCODE_ATTRIBUTE.TEXT:
                    {
                        // A null or empty value falls back to Common.BARCODE_TEXT, so Text is
                        // never left empty by this case.
                        if (string.IsNullOrEmpty(strValue))
                            this.Text = Common.BARCODE_TEXT;
                        else
                            this.Text = strValue;
                    }
                    break;
                // These names are accepted and ignored, which keeps them from reaching
                // TextAndBarcodeProperties.
                case TWO_D_BARCODE_PROP.FIXED_CELL_SIZE:
                case Common.BARCODE_ATTRIBUTE.BARCODE_TYPE:
                case Common.BARCODE_ATTRIBUTE.CHECK_DIGIT:
                case Common.BARCODE_ATTRIBUTE.HUMAN_READABLE:
                case TWO_D_BARCODE_PROP.TWO_D_BARCODE_SHAPE:
                    break;
                case Common.BARCODE_ATTRIBUTE.ENABLE_QUIET_ZONE:
                    {
                        // The value is parsed as a 16-bit integer and tested for non-zero: "0"
                        // gives false, and "1" or "2" give true. Non-numeric text throws
                        // FormatException, and a value beyond the Int16 range throws
                        // OverflowException.
                        this.Is_Enable_Quiet_Zone = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.INVERT:
                    {
                        this.Is_Invert = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.TWO_D_BARCODE_STYLE:
                    {
                        // The numeric value is cast straight to the enum, so a number with no
                        // matching member is stored as is.
                        this.TwoDBarCodeStyle = (ScanMaster.ViewModel.WinMarkProConverter.Variables.TwoDBarCode)System.Convert.ToInt16(strValue);
                    }
                    break;
                // Both names write the same property, so whichever arrives last wins.
                case Common.BARCODE_ATTRIBUTE.ERROR_CORRECTION_MODE:
                case Common.BARCODE_ATTRIBUTE.ERROR_CORRECTION_LEVEL:
                    {
                        this.ErrorCorrectionMode = System.Convert.ToInt16(strValue);
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.DATA_INPUT_MODE:
                    {
                        this.DataInputMode = System.Convert.ToInt16(strValue);
                    }
                    break;
                // Any other name is delegated, so misspelled names are not rejected here.
                default:
                    {
                        TextAndBarcodeProperties(strProp, strValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// Base-class hook with the same mapping as SaveProperties for the shared names. It also
        /// stores fixed cell size, 2D shape and the array, raster and spot settings.
        /// </summary>
        protected override void LoadShapeSpecificProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case Common.BARCODE_ATTRIBUTE.TEXT:
                    {
                        if (string.IsNullOrEmpty(strValue))
                            this.Text = Common.BARCODE_TEXT;
                        else
                            this.Text = strValue;
                    }
                    break;
                case TWO_D_BARCODE_PROP.FIXED_CELL_SIZE:
                    {
                        // int.Parse throws on a null value, whereas the Convert.ToInt16 cases in
                        // this method treat null as 0.
                        this.TwoDBarcodeFixedCellSize = int.Parse(strValue);
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.BARCODE_TYPE:
                // Recognised here but discarded, as in SaveProperties.
                case Common.BARCODE_ATTRIBUTE.CHECK_DIGIT:
                case Common.BARCODE_ATTRIBUTE.HUMAN_READABLE:
                    break;
                case Common.BARCODE_ATTRIBUTE.ENABLE_QUIET_ZONE:
                    {
                        this.Is_Enable_Quiet_Zone = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.INVERT:
                    {
                        this.Is_Invert = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.TWO_D_BARCODE_STYLE:
                    {
                        this.TwoDBarCodeStyle = (ScanMaster.ViewModel.WinMarkProConverter.Variables.TwoDBarCode)System.Convert.ToInt16(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.TWO_D_BARCODE_SHAPE:
                    {
                        this.TwoDBarcodeShape = int.Parse(strValue);
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.ERROR_CORRECTION_MODE:
                case Common.BARCODE_ATTRIBUTE.ERROR_CORRECTION_LEVEL:
                    {
                        this.ErrorCorrectionMode = System.Convert.ToInt16(strValue);
                    }
                    break;
                case Common.BARCODE_ATTRIBUTE.DATA_INPUT_MODE:
                    {
                        this.DataInputMode = System.Convert.ToInt16(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.ARRAY_ROWS:
                    {
                        this.ArrayRows = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.ARRAY_COLS:
                    {
                        this.ArrayColumns = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.COLUMN_SPACING:
                    {
                        this.ColumnSpacing = float.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.ROW_SPACING:
                    {
                        this.RowSpacing = float.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.ARRAY_ANGLE:
                    {
                        this.ArrayAngle = float.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.MARK_ARRAY_SHAPE:
                    {
                        this.MarkArrayShape = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.SHOW_ARRAY_SHAPE:
                    {
                        this.ShowArrayShape = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.RASTER_SCAN_DIRECTION:
                    {
                        this.RasterScanDir = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.BI_DIRECTIONAL_RASTER:
                    {
                        this.BiDirectionalRaster = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.BARCODE_RESOLUTION:
                    {
                        // The value is parsed as an integer and then widened to float. So "300"
                        // gives 300f, while "0.5" throws FormatException.
                        this.Resolution = int.Parse(strValue);
                    }
                    break;
                case TWO_D_BARCODE_PROP.SPOT_MARKING_STYLE:
                    {
                        this.SpotMarkingStyle = int.Parse(strValue);
                        // Only the spot style swaps in a spot hatch pattern; any other style keeps
                        // whatever pattern is already set.
                        if (this.SpotMarkingStyle == Common.SPOT_MARKING_STYLE_SPOT)
                        {
                            m_barcodeHatchPattern = new SpotHatchPattern();
                        }
                    }
                    break;
                case TWO_D_BARCODE_PROP.SPOT_MARK_DURATION:
                    {
                        this.SpotMarkDuration = int.Parse(strValue);
                    }
                    break;
                default:
                    {
                        TextAndBarcodeProperties(strProp, strValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields by reference. The coordinate list, laser properties and
        /// hatch pattern are therefore shared between the copy and the original.
        /// </summary>
        public Barcode Clone()
        {
            Barcode temp = null;
            temp = (Barcode)this.MemberwiseClone();
            if (this.Location != null)
                this.Location.CopyTo(temp.Location.ToArray());
            return temp;
        }
    }
}
