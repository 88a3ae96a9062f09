using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// command to generate MicroQRCode Barcode object
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class MicroQRCodeBarcodeShape : ScanShape
    {
        /// <summary>
        /// define ShapeType as MicroQRCodeBarcode object
        /// </summary>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            // Fixed per class; callers use it to tell this shape apart from the other barcode
            // shapes without a type check.
            get { return ScanShapeType.MicroQRBarcode; }
        }

        #region Fields
        /// <summary>
        /// Defaults to 1 in the constructor; every other numeric and enum field starts at its zero
        /// value.
        /// </summary>
        float height;
        string text;
        /// <summary>
        /// Never null after construction: the constructor sets a dot pattern. CopyShape calls Clone
        /// on the source's pattern, so a source whose HatchPattern was set to null throws there.
        /// </summary>
        BarcodeHatchPattern hatchPattern;
        float angle;
        bool invertImage;
        /// <summary>
        /// Stored as given by the setter, so a caller that keeps the Point3D it passed in shares it
        /// with this shape. CopyShape avoids this by building a new Point3D.
        /// </summary>
        Point3D location;
        MicroQRCodeErrorCorrectionLevel errorCorrectionLevel;
        MicroQRCodeSize codeSize;
        MicroQRCodeEncodingMode encodingMode;
        MicroQRCodeMaskPattern maskPattern;
        bool flipHorizontally;
        bool flipVertically;
        bool quietZone;
        bool autoExpand;
        MarkingOrder markingOrder;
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
        /// Get/set error correction level
        /// </summary>
        [SmapiCppIncluded]
        public MicroQRCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get { return errorCorrectionLevel; }
            set { errorCorrectionLevel = value; }
        }
        /// <summary>
        /// Get/set MicroQRCode Code size
        /// </summary>
        [SmapiCppIncluded]
        public MicroQRCodeSize CodeSize
        {
            get { return codeSize; }
            set { codeSize = value; }
        }
        /// <summary>
        /// Defines the compacting mode of the text data in Micro QRCode barcode, this affects the retrieved barcode text when reading the image barcode
        /// </summary>
        [SmapiCppIncluded]
        public MicroQRCodeEncodingMode EncodingMode
        {
            get { return encodingMode; }
            set { encodingMode = value; }
        }
        /// <summary>
        /// Defines the compacting mask pattern - Avaialble Auto mask selction from 0 to 3
        /// </summary>
        [SmapiCppIncluded]
        public MicroQRCodeMaskPattern MaskPattern
        {
            get { return maskPattern; }
            set { maskPattern = value; }
        }
        /// <summary>
        /// Get/set AutoExpand. If "true", code size is auto selected by the ML3312 according to the text length.
        /// </summary>
        [SmapiCppIncluded]
        public bool AutoExpand
        {
            get { return autoExpand; }
            set { autoExpand = value; }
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
        /// Constructor for MicroQRCode barcode Class
        /// </summary>
        public MicroQRCodeBarcodeShape()
        {
            // Location and HatchPattern get real objects so that CopyShape and Clone can read them
            // without null checks.
            this.location = new Point3D();
            this.hatchPattern = new DotBarcodeHatchPattern();
            // Text starts empty rather than null, so readers of Text on a new shape never see
            // null.
            this.Text = string.Empty;
            this.height = 1;
            ((IScanShape)this).ShapeName = "Micro QR Barcode";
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
            // Starts from a default instance so that every field has a valid value before the copy
            // overwrites the ones CopyShape sets.
            MicroQRCodeBarcodeShape returnValue = new MicroQRCodeBarcodeShape();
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
            // Direct cast: a source of any other shape type throws InvalidCastException instead of
            // being skipped.
            MicroQRCodeBarcodeShape microQR = (MicroQRCodeBarcodeShape)sourceShape;

            // A new Point3D built from the coordinates, so moving the copy's location never moves
            // the source's.
            Location = new Point3D(microQR.Location.X, microQR.Location.Y, microQR.Location.Z);
            // Strings are immutable, so sharing the reference is enough.
            Text = microQR.Text;

            Angle = microQR.Angle;
            AutoExpand = microQR.AutoExpand;
            FlipHorizontally = microQR.FlipHorizontally;
            FlipVertically = microQR.FlipVertically;
            HatchingDirection = microQR.HatchingDirection;
            HatchLineDirection = microQR.HatchLineDirection;
            Height = microQR.Height;
            InvertImage = microQR.InvertImage;
            MarkingOrder = microQR.MarkingOrder;
            QuietZone = microQR.QuietZone;
            // Cloned, not shared, so changing hatch settings on one shape does not change the
            // other. Throws if the source pattern is null.
            HatchPattern = microQR.HatchPattern.Clone();
            EncodingMode = microQR.EncodingMode;
            ErrorCorrectionLevel = microQR.ErrorCorrectionLevel;
            MaskPattern = microQR.MaskPattern;
            CodeSize = microQR.CodeSize;
        }

        #endregion
    }
}
