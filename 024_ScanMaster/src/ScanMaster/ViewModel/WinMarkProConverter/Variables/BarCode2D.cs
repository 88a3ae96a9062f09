/*
 * Wraps a TwoDBarCodeData record as either a QR code or a Micro QR code shape. It exposes the
 * record's geometry, marking and array settings through the IShape and IBarcodeShape properties.
 * Each constructor first copies the auto-expand flag and the spot or raster hatch settings. It
 * then fills the code size, encoding mode, mask and error-correction level by casting
 * MachineCoreEnum members onto the scan-device enums, so each pair of enums must share numeric
 * values. Most other properties read straight through to the wrapped record on each get, and
 * QRCodeShape can push a device QRCodeBarcodeShape into a caller's collection.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    /// <summary>
    /// Only the derived QR settings are stored in this class; every other property value is read
    /// from the wrapped record when it is requested.
    /// </summary>
    class QRCodeShape : IShape, IBarcodeShape
    {
        #region Private Member

        /// <summary>
        /// Assigned once in the constructor and read by every pass-through property; the
        /// constructor dereferences it at once, so a null record fails there.
        /// </summary>
        private TwoDBarCodeData _InternalShape;

        private bool _Is_Auto_Expand;
        /// <summary>
        /// The constructor never assigns the two direction fields, so they keep the enum's zero
        /// value until a caller sets them.
        /// </summary>
        private BarcodeScanDirection _Hatching_Direction;
        private BarcodeScanDirection _Hatch_Line_Direction;
        private QRCodeSize _QRCode_Size;
        private QRCodeEncodingMode _Encoding_Mode;
        private QRCodeMaskPattern _Mask;
        private QRCodeErrorCorrectionLevel _Error_Correction_Level;


        #endregion


        #region Constructor

        /// <summary>
        /// Settings are derived in a fixed order: auto-expand, hatch pattern, mask, then size,
        /// encoding and error-correction level through InitializeCodeSize.
        /// </summary>
        public QRCodeShape(TwoDBarCodeData shape)
        {
            _InternalShape = shape;

            // The flag is the nonzero test of the matching BarcodeAutoExpandEnable member's value,
            // chosen by whether the fixed-cell-size field equals AutoExpand.
            if (shape.TwoDBarcodeFixedCellSize == (long)MachineCoreEnum.TwoDBarcodeSizeType.AutoExpand)
            {
                Is_Auto_Expand = ((int)MachineCoreEnum.BarcodeAutoExpandEnable.Enable != 0);
            }
            else
            {
                Is_Auto_Expand = ((int)MachineCoreEnum.BarcodeAutoExpandEnable.Disable != 0);
            }

            // Point marking sets only Duration, while raster marking sets direction, line gap and
            // serpentine mode instead. The fields of the group not chosen keep whatever the record
            // already held, and every assignment goes through BarcodeHatchPattern into the object
            // held by the wrapped record.
            if (shape.SpotMarkingStyle == (int)MachineCoreEnum.SpotMarkingStyle.PointMarking)
            {
                this.BarcodeHatchPattern.Duration = shape.SpotMarkDuration;
            }
            else
            {
                if (shape.RasterScanDir == (int)MachineCoreEnum.RasterScanDir.RotateRaster0Degree)
                {
                    // Any RasterScanDir other than RotateRaster0Degree takes the Degree_180
                    // branch; Is_Vertical is the nonzero test of the chosen member's value.
                    this.BarcodeHatchPattern.Is_Vertical = (MachineCoreEnum.ScanDir180.Degree_0 != 0);
                }
                else
                {
                    this.BarcodeHatchPattern.Is_Vertical = (MachineCoreEnum.ScanDir180.Degree_180 != 0);
                }

                // Divides 25.4 (millimetres per inch) by the resolution, so 254 gives 0.1 and 508
                // gives 0.05. The float literal forces floating-point division, so a zero
                // resolution yields positive infinity rather than an exception.
                this.BarcodeHatchPattern.Line_Gap = 25.4f / shape.Resolution;

                // Every BiDirectionalRaster value other than Bidirectional takes the Disable
                // branch.
                if (shape.BiDirectionalRaster == (int)MachineCoreEnum.BidirectionalRaster.Bidirectional)
                {
                    this.BarcodeHatchPattern.IsSerpentine = (MachineCoreEnum.RasterScanLaserControl.Enable != 0);
                }
                else
                {
                    this.BarcodeHatchPattern.IsSerpentine = (MachineCoreEnum.RasterScanLaserControl.Disable != 0);
                }
            }

            // The mask is fixed to Mask0, and no mask value is read from the record.
            Mask = (QRCodeMaskPattern)MachineCoreEnum._2DMaskPattern.Mask0;

            // Must run after _InternalShape is assigned, because it reads DataInputMode and
            // ErrorCorrectionMode from the record.
            InitializeCodeSize();
        }

        void InitializeCodeSize()
        {
            // The size is 21x21 for every QRCodeShape, whatever the record holds.
            QRCode_Size = (QRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S21x21;

            // Manual input selects Numeric encoding, and every other input mode selects Byte.
            if (_InternalShape.DataInputMode == (int)MachineCoreEnum.BarcodeDataInputMode.ManualInput)
            {
                Encoding_Mode = (QRCodeEncodingMode)MachineCoreEnum.BarcodeEncodingMode.Numeric;
            }
            else
            {
                Encoding_Mode = (QRCodeEncodingMode)MachineCoreEnum.BarcodeEncodingMode.Byte;
            }

            // An ErrorCorrectionMode that matches none of the four cases leaves
            // Error_Correction_Level at the enum's zero value, since it was not assigned earlier.
            switch (_InternalShape.ErrorCorrectionMode)
            {
                case (int)MachineCoreEnum.EcLevel.L_7_percent:
                    Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;
                    break;
                case (int)MachineCoreEnum.EcLevel.M_15_percent:
                    Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.M_15_percent;
                    break;
                case (int)MachineCoreEnum.EcLevel.Q_25_percent:
                    Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.Q_25_percent;
                    break;
                case (int)MachineCoreEnum.EcLevel.H_30_percent:
                    Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.H_30_percent;
                    break;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Builds a new LaserPropertySettings on each get, bound to the record's property holder
        /// and the QRCode waveform group, so every read returns a distinct instance.
        /// </summary>
        public LaserPropertySettings LaserProperties
        {
            get { return new LaserPropertySettings(_InternalShape.LaserPropertyHolder, (int)MachineCoreEnum.WaveformGroup.QRCode); }
        }

        public string Shape
        {
            // Returns the same Barcode text that BarcodeShape returns, so this value does not tell
            // QR codes from linear codes.
            get { return MessageText.Barcode; }
        }

        public float Angle
        {
            get { return _InternalShape.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return _InternalShape.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return _InternalShape.Is_Flip_Vertically; }
        }

        public List<float> Location
        {
            get { return _InternalShape.Location; }
        }

        public string Type
        {
            get { return _InternalShape.TwoDBarCodeStyle.ToString(); }
        }

        public string Text
        {
            get { return _InternalShape.Text; }
        }

        public float Height
        {
            get { return _InternalShape.Height; }
        }

        public bool Is_Invert
        {
            get { return _InternalShape.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return _InternalShape.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return _InternalShape.Marking_Order; }
        }

        /// <summary>
        /// Returns the record's own hatch object, which is the one the constructor writes into.
        /// </summary>
        public BarcodeHatchParameters BarcodeHatchPattern
        {
            get { return _InternalShape.BarcodeHatchPattern; }
        }

        public bool Is_Auto_Expand
        {
            get { return _Is_Auto_Expand; }
            set { _Is_Auto_Expand = value; }
        }

        public BarcodeScanDirection Hatching_Direction
        {
            get { return _Hatching_Direction; }
            set { _Hatching_Direction = value; }
        }

        public BarcodeScanDirection Hatch_Line_Direction
        {
            get { return _Hatch_Line_Direction; }
            set { _Hatch_Line_Direction = value; }
        }

        public QRCodeSize QRCode_Size
        {
            get { return _QRCode_Size; }
            set { _QRCode_Size = value; }
        }

        public QRCodeEncodingMode Encoding_Mode
        {
            get { return _Encoding_Mode; }
            set { _Encoding_Mode = value; }
        }

        public QRCodeMaskPattern Mask
        {
            get { return _Mask; }
            set { _Mask = value; }
        }

        public QRCodeErrorCorrectionLevel Error_Correction_Level
        {
            get { return _Error_Correction_Level; }
            set { _Error_Correction_Level = value; }
        }

        public LaserProperties Laser_Properties
        {
            get { return _InternalShape.Laser_Properties; }
        }

        public int RowCount
        {
            get { return _InternalShape.ArrayRows; }
        }

        public int ColumnCount
        {
            get { return _InternalShape.ArrayColumns; }
        }

        /// <summary>
        /// Negates the record's angle and converts radians to degrees: π/2 gives -90 and -π/4 gives
        /// 45.
        /// </summary>
        public float ArrayAngle
        {
            get { return (-_InternalShape.ArrayAngle) * 180.0f / (float)Math.PI; }
        }

        public float ColumnOffset
        {
            get { return _InternalShape.ColumnSpacing; }
        }

        /// <summary>
        /// RowSpacing is returned with its sign flipped while ColumnSpacing is not, so a spacing of
        /// 2 becomes -2.
        /// </summary>
        public float RowOffset
        {
            get { return (-_InternalShape.RowSpacing); }
        }

        /// <summary>
        /// Any value other than No sets the matching bit, and both bits can be set together: show
        /// and mark both nonzero give Shape_Array_show | Shape_Array_mark.
        /// </summary>
        public IxtadorShapeFlags ArrayShapeFlag
        {
            get
            {
                IxtadorShapeFlags flags = IxtadorShapeFlags.None;

                if (_InternalShape.ShowArrayShape != (int)MachineCoreEnum.ShowArrayShape.No)
                {
                    flags |= IxtadorShapeFlags.Shape_Array_show;
                }

                if (_InternalShape.MarkArrayShape != (int)MachineCoreEnum.MarkArrayShape.No)
                {
                    flags |= IxtadorShapeFlags.Shape_Array_mark;
                }

                return flags;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Each call builds a fresh device shape from the current derived and pass-through values,
        /// then adds it to the caller's collection.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            var qrCodeShape = new WelveVex.ScanDevice.QRCodeBarcodeShape();

            qrCodeShape.Angle = Angle;
            qrCodeShape.AutoExpand = Is_Auto_Expand;
            qrCodeShape.CodeSize = QRCode_Size;
            qrCodeShape.EncodingMode = Encoding_Mode;
            qrCodeShape.ErrorCorrectionLevel = Error_Correction_Level;
            qrCodeShape.FlipHorizontally = Is_Flip_Horizontally;
            qrCodeShape.FlipVertically = Is_Flip_Vertically;
            // Height and each coordinate are multiplied by 1000 for the device shape, so a height
            // of 1.5 becomes 1500.
            qrCodeShape.Height = Height * 1000;
            qrCodeShape.InvertImage = Is_Invert;
            // Location must hold at least three values, or the List indexer throws
            // ArgumentOutOfRangeException before anything is added.
            qrCodeShape.Location = new WelveVex.ScanDevice.Base.Point3D(
                    Location[0] * 1000,
                    Location[1] * 1000,
                    Location[2] * 1000);
            qrCodeShape.MarkingOrder = Marking_Order;
            qrCodeShape.MaskPattern = Mask;
            qrCodeShape.QuietZone = Is_Enable_Quiet_Zone;
            qrCodeShape.Text = Text;

            // The shape is added only after every property has been copied, so an exception above
            // leaves the collection unchanged.
            iShapeBase.Add(qrCodeShape);
        }

        #endregion
    }

    /// <summary>
    /// Uses the same TwoDBarCodeData wrapping as QRCodeShape but with Micro QR size and mask enums,
    /// and without Laser_Properties or the hatch-direction properties.
    /// </summary>
    class MicroQRCodeShape : IShape, IBarcodeShape
    {
        #region Private Member

        private TwoDBarCodeData _InternalShape;

        private bool _Is_Auto_Expand;
        private MicroQRCodeSize _QRCode_Size;
        private QRCodeEncodingMode _Encoding_Mode;
        private MicroQRCodeMaskPattern _Mask;
        private QRCodeErrorCorrectionLevel _Error_Correction_Level;


        #endregion


        #region Constructor

        /// <summary>
        /// The auto-expand flag and hatch settings are derived exactly as in the QRCodeShape
        /// constructor, including the writes into the record's hatch object.
        /// </summary>
        public MicroQRCodeShape(TwoDBarCodeData shape)
        {
            _InternalShape = shape;

            if (shape.TwoDBarcodeFixedCellSize == (long)MachineCoreEnum.TwoDBarcodeSizeType.AutoExpand)
            {
                Is_Auto_Expand = ((int)MachineCoreEnum.BarcodeAutoExpandEnable.Enable != 0);
            }
            else
            {
                Is_Auto_Expand = ((int)MachineCoreEnum.BarcodeAutoExpandEnable.Disable != 0);
            }

            if (shape.SpotMarkingStyle == (int)MachineCoreEnum.SpotMarkingStyle.PointMarking)
            {
                this.BarcodeHatchPattern.Duration = shape.SpotMarkDuration;
            }
            else
            {
                if (shape.RasterScanDir == (int)MachineCoreEnum.RasterScanDir.RotateRaster0Degree)
                {
                    this.BarcodeHatchPattern.Is_Vertical = (MachineCoreEnum.ScanDir180.Degree_0 != 0);
                }
                else
                {
                    this.BarcodeHatchPattern.Is_Vertical = (MachineCoreEnum.ScanDir180.Degree_180 != 0);
                }

                this.BarcodeHatchPattern.Line_Gap = 25.4f / shape.Resolution;

                if (shape.BiDirectionalRaster == (int)MachineCoreEnum.BidirectionalRaster.Bidirectional)
                {
                    this.BarcodeHatchPattern.IsSerpentine = (MachineCoreEnum.RasterScanLaserControl.Enable != 0);
                }
                else
                {
                    this.BarcodeHatchPattern.IsSerpentine = (MachineCoreEnum.RasterScanLaserControl.Disable != 0);
                }
            }

            // These defaults of 7x7, Numeric, Mask0 and level L stay in place when
            // ErrorCorrectionMode matches no case in InitializeCodeSize, such as the H level.
            QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S7x7;
            Encoding_Mode = (QRCodeEncodingMode)MachineCoreEnum.BarcodeEncodingMode.Numeric;

            Mask = (MicroQRCodeMaskPattern)MachineCoreEnum._2DMaskPattern.Mask0;
            Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;

            InitializeCodeSize();
        }

        /// <summary>
        /// Maps the record's ErrorCorrectionMode to a symbol size: L gives 7x7, M gives 11x11 and Q
        /// gives 15x15. In every matched case the level stays or becomes L.
        /// </summary>
        void InitializeCodeSize()
        {
            // Manual input also sets Numeric encoding again, while other input modes keep the
            // constructor's Numeric default, so encoding ends up Numeric on every path.
            if (_InternalShape.DataInputMode == (int)MachineCoreEnum.BarcodeDataInputMode.ManualInput)
            {
                switch (_InternalShape.ErrorCorrectionMode)
                {
                    case (int)MachineCoreEnum.EcLevel.L_7_percent:
                        QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S7x7;
                        Encoding_Mode = (QRCodeEncodingMode)MachineCoreEnum.BarcodeEncodingMode.Numeric;
                        Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;
                        break;
                    case (int)MachineCoreEnum.EcLevel.M_15_percent:
                        QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S11x11;
                        Encoding_Mode = (QRCodeEncodingMode)MachineCoreEnum.BarcodeEncodingMode.Numeric;
                        Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;
                        break;
                    case (int)MachineCoreEnum.EcLevel.Q_25_percent:
                        QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S15x15;
                        Encoding_Mode = (QRCodeEncodingMode)MachineCoreEnum.BarcodeEncodingMode.Numeric;
                        Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;
                        break;
                }
            }
            else
            {
                // Example: non-manual input with ErrorCorrectionMode M sets the size to 11x11 and
                // the level to L, and encoding stays Numeric. The L case sets only the size
                // because the constructor already set level L.
                switch (_InternalShape.ErrorCorrectionMode)
                {
                    case (int)MachineCoreEnum.EcLevel.L_7_percent:
                        QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S7x7;
                        break;
                    case (int)MachineCoreEnum.EcLevel.M_15_percent:
                        QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S11x11;
                        Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;
                        break;
                    case (int)MachineCoreEnum.EcLevel.Q_25_percent:
                        QRCode_Size = (MicroQRCodeSize)MachineCoreEnum.BarcodeQRCodeSize.S15x15;
                        Error_Correction_Level = (QRCodeErrorCorrectionLevel)MachineCoreEnum.EcLevel.L_7_percent;
                        break;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Like QRCodeShape, this builds a new instance on every get and uses the QRCode waveform
        /// group.
        /// </summary>
        public LaserPropertySettings LaserProperties
        {
            get { return new LaserPropertySettings(_InternalShape.LaserPropertyHolder, (int)MachineCoreEnum.WaveformGroup.QRCode); }
        }

        public string Shape
        {
            get { return MessageText.Barcode; }
        }

        public float Angle
        {
            get { return _InternalShape.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return _InternalShape.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return _InternalShape.Is_Flip_Vertically; }
        }

        public List<float> Location
        {
            get { return _InternalShape.Location; }
        }

        public string Type
        {
            get { return _InternalShape.TwoDBarCodeStyle.ToString(); }
        }

        public string Text
        {
            get { return _InternalShape.Text; }
        }

        public float Height
        {
            get { return _InternalShape.Height; }
        }

        public bool Is_Invert
        {
            get { return _InternalShape.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return _InternalShape.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return _InternalShape.Marking_Order; }
        }

        public BarcodeHatchParameters BarcodeHatchPattern
        {
            get { return _InternalShape.BarcodeHatchPattern; }
        }

        public bool Is_Auto_Expand
        {
            get { return _Is_Auto_Expand; }
            set { _Is_Auto_Expand = value; }
        }

        public MicroQRCodeSize QRCode_Size
        {
            get { return _QRCode_Size; }
            set { _QRCode_Size = value; }
        }

        public QRCodeEncodingMode Encoding_Mode
        {
            get { return _Encoding_Mode; }
            set { _Encoding_Mode = value; }
        }

        public MicroQRCodeMaskPattern Mask
        {
            get { return _Mask; }
            set { _Mask = value; }
        }

        public QRCodeErrorCorrectionLevel Error_Correction_Level
        {
            get { return _Error_Correction_Level; }
            set { _Error_Correction_Level = value; }
        }

        public int RowCount
        {
            get { return _InternalShape.ArrayRows; }
        }

        public int ColumnCount
        {
            get { return _InternalShape.ArrayColumns; }
        }

        /// <summary>
        /// Uses the same conversion as QRCodeShape: the negated radian angle in degrees, so π/2
        /// gives -90.
        /// </summary>
        public float ArrayAngle
        {
            get { return (-_InternalShape.ArrayAngle) * 180.0f / (float)Math.PI; }
        }

        public float ColumnOffset
        {
            get { return _InternalShape.ColumnSpacing; }
        }

        public float RowOffset
        {
            // RowSpacing is returned with its sign flipped, matching QRCodeShape.
            get { return (-_InternalShape.RowSpacing); }
        }

        /// <summary>
        /// Each nonzero show or mark field adds its bit, and both bits can be set together.
        /// </summary>
        public IxtadorShapeFlags ArrayShapeFlag
        {
            get
            {
                IxtadorShapeFlags flags = IxtadorShapeFlags.None;

                if (_InternalShape.ShowArrayShape != (int)MachineCoreEnum.ShowArrayShape.No)
                {
                    flags |= IxtadorShapeFlags.Shape_Array_show;
                }

                if (_InternalShape.MarkArrayShape != (int)MachineCoreEnum.MarkArrayShape.No)
                {
                    flags |= IxtadorShapeFlags.Shape_Array_mark;
                }

                return flags;
            }
        }

        #endregion

        #region Public Method

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
        }

        #endregion
    }
}
