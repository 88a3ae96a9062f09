using System;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// command to generate Pdf Barcode object
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class PdfBarcodeShape : ScanShape
    {
        /// <summary>
        /// define ShapeType as Pdf Barcode object
        /// </summary>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            // Fixed per class; distinguishes this shape from the Micro QR barcode, which has its
            // own value.
            get { return ScanShapeType.PdfBarcode; }
        }

        #region Fields
        /// <summary>
        /// Defaults to 1 in the constructor, together with Width.
        /// </summary>
        float height;
        string text;
        BarcodeHatchPattern hatchPattern;
        float angle;
        bool invertImage;
        Point3D location;
        /// <summary>
        /// Marked obsolete in its summary, but it is still defaulted to true and copied by
        /// CopyShape.
        /// </summary>
        bool autoExpand;
        bool flipHorizontally;
        bool flipVertically;
        bool quietZone;
        MarkingOrder markingOrder;
        Pdf417CompactionMode compactMode;
        Pdf417ErrorCorrectionLevel errorCorrectionLevel;
        BarcodeScanDirection hatchLineDirection;
        BarcodeScanDirection hatchingDirection;
        #endregion
        #region Properties

        /// <summary>
        /// Get/set Location
        /// </summary>
        [SmapiCppIncluded]
        public Point3D Location
        {
            // The reference is stored as given, so the caller and this shape share one Point3D.
            // CopyShape builds a new one for the copy.
            get { return location; }
            set { location = value; }
        }
        /// <summary>
        /// Get/set height
        /// </summary>
        [SmapiCppIncluded]
        public float Height
        {
            get { return height; }
            set { height = value; }
        }
        /// <summary>
        /// Get/set barcode text
        /// </summary>
        [SmapiCppIncluded]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// Get/set hatching pattern
        /// </summary>
        public BarcodeHatchPattern HatchPattern
        {
            get { return hatchPattern; }
            set { hatchPattern = value; }
        }

        /// <summary>
        /// Get/set angle
        /// </summary>
        [SmapiCppIncluded]
        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }
        /// <summary>
        /// Get/set invertImage. If "true", black & white of barcode is inverted
        /// </summary>
        [SmapiCppIncluded]
        public bool InvertImage
        {
            get { return invertImage; }
            set { invertImage = value; }
        }
        /// <summary>
        /// Get/set quietZone. If "true" quiet zone is added to the barcode.
        /// </summary>
        [SmapiCppIncluded]
        public bool QuietZone
        {
            get { return quietZone; }
            set { quietZone = value; }
        }
        /// <summary>
        /// Obsolete
        /// </summary>
        public bool AutoExpand
        {
            get { return autoExpand; }
            set { autoExpand = value; }
        }
        /// <summary>
        /// Get/set FlipHorizontally.
        /// </summary>
        [SmapiCppIncluded]
        public bool FlipHorizontally
        {
            get { return flipHorizontally; }
            set { flipHorizontally = value; }
        }
        /// <summary>
        /// Get/set FlipVertically.
        /// </summary>
        [SmapiCppIncluded]
        public bool FlipVertically
        {
            get { return flipVertically; }
            set { flipVertically = value; }
        }
        /// <summary>
        /// Get/set marking order
        /// </summary>
        [SmapiCppIncluded]
        public MarkingOrder MarkingOrder
        {
            get { return markingOrder; }
            set { markingOrder = value; }
        }
        /// <summary>
        /// Defines the compacting mode of the text data in PDF417 barcode, this affects the retrieved barcode text when reading the image barcode
        /// </summary>
        [SmapiCppIncluded]
        public Pdf417CompactionMode CompactMode
        {
            get { return compactMode; }
            set { compactMode = value; }
        }
        /// <summary>
        /// Get/set PDF417 error correction level
        /// </summary>
        [SmapiCppIncluded]
        public Pdf417ErrorCorrectionLevel ErrorCorrectionLevel
        {
            get { return errorCorrectionLevel; }
            set { errorCorrectionLevel = value; }
        }
        /// <summary>
        /// Unit X: Barcode width.
        /// </summary>
        [SmapiCppIncluded]
        public float Width
        {
            get;
            set;
        }
        /// <summary>
        /// Number of rows.
        /// </summary>
        [SmapiCppIncluded]
        public int NumberOfRows
        {
            get;
            set;
        }
        /// <summary>
        /// Number of columns.
        /// </summary>
        [SmapiCppIncluded]
        public int NumberOfColumns
        {
            get;
            set;
        }
        /// <summary>
        /// Get/set hatch line direction
        /// </summary>
        [SmapiCppIncluded]
        public BarcodeScanDirection HatchLineDirection
        {
            get { return hatchLineDirection; }
            set { hatchLineDirection = value; }
        }
        /// <summary>
        /// Get/set barcode hatching direction
        /// </summary>
        [SmapiCppIncluded]
        public BarcodeScanDirection HatchingDirection
        {
            get { return hatchingDirection; }
            set { hatchingDirection = value; }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Constructor for Pdf Barcode Class
        /// </summary>
        public PdfBarcodeShape()
        {
            this.location = new Point3D();
            this.hatchPattern = new DotBarcodeHatchPattern();
            // Level 0 is set explicitly, although it may also be the enum's zero value.
            errorCorrectionLevel = Pdf417ErrorCorrectionLevel.Level0;
            this.Text = string.Empty;
            this.height = 1;
            this.Width = 1;
            // Default grid is 6 rows by 8 columns, with Width and Height both 1.
            this.NumberOfRows = 6;
            this.NumberOfColumns = 8;
            ((IScanShape)this).ShapeName = "Pdf Barcode";
            // The only boolean that starts true; the other flags start false.
            this.autoExpand = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// clone an new instance of barcode shape
        /// </summary>
        /// <returns>cloned shape object</returns>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            // Starts from a default instance so that fields CopyShape does not touch keep
            // constructor values.
            PdfBarcodeShape returnValue = new PdfBarcodeShape();
            returnValue.Copy(this);
            return returnValue;
        }

        /// <summary>
        /// copy the property value of the source shape
        /// </summary>
        /// <param name="sourceShape">source shape</param>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // Direct cast: a source that is not a PdfBarcodeShape throws InvalidCastException.
            PdfBarcodeShape pdfBarcode = (PdfBarcodeShape)sourceShape;

            // A fresh Point3D, so the copy does not share its location with the source.
            Location = new Point3D(pdfBarcode.Location.X, pdfBarcode.Location.Y, pdfBarcode.Location.Z);
            Text = pdfBarcode.Text;
            
            Angle = pdfBarcode.Angle;
            AutoExpand = pdfBarcode.AutoExpand;
            FlipHorizontally = pdfBarcode.FlipHorizontally;
            FlipVertically = pdfBarcode.FlipVertically;
            HatchingDirection = pdfBarcode.HatchingDirection;
            HatchLineDirection = pdfBarcode.HatchLineDirection;
            Height = pdfBarcode.Height;
            InvertImage = pdfBarcode.InvertImage;
            MarkingOrder = pdfBarcode.MarkingOrder;
            QuietZone = pdfBarcode.QuietZone;
            // Deep-copied so hatch edits stay per shape. A null source pattern throws here.
            HatchPattern = pdfBarcode.HatchPattern.Clone();
            // The auto-properties Width, NumberOfRows and NumberOfColumns are copied explicitly,
            // because they have no backing field to share.
            Width = pdfBarcode.Width;
            NumberOfRows = pdfBarcode.NumberOfRows;
            NumberOfColumns = pdfBarcode.NumberOfColumns;
            ErrorCorrectionLevel = pdfBarcode.ErrorCorrectionLevel;
            CompactMode = pdfBarcode.CompactMode;
        }

        #endregion
    }
}
