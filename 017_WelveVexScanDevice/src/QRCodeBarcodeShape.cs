using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// AutoDual generates a class interface from the public members, so COM clients binding to it
    /// depend on the member layout.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class QRCodeBarcodeShape : ScanShape
    {
        #region -- Members --
        float height;
        string text;
        BarcodeHatchPattern hatchPattern;
        float angle;
        bool invertImage;
        Point3D location;
        QRCodeErrorCorrectionLevel errorCorrectionLevel;
        QRCodeSize codeSize;
        QRCodeEncodingMode encodingMode;
        QRCodeMaskPattern maskPattern;
        bool flipHorizontally;
        bool flipVertically;
        bool quietZone;
        bool autoExpand;
        MarkingOrder markingOrder;
        BarcodeScanDirection hatchLineDirection;
        BarcodeScanDirection hatchingDirection;
        #endregion

        #region -- Properties --
        /// <summary>
        /// A constant, so the shape type tag always matches this class; it is marked ignored for
        /// the Smapi C++ side, and HatchPattern carries neither Smapi attribute.
        /// </summary>
        [SmapiCppIgnored()]
        public override ScanShapeType ShapeType { get { return ScanShapeType.QRBarcode; } }

        [SmapiCppIncluded()]
        public Point3D Location { get { return location; } set { location = value; } }

        [SmapiCppIncluded()]
        public float Height { get { return height; } set { height = value; } }

        [SmapiCppIncluded()]
        public string Text { get { return text; } set { text = value; } }

        public BarcodeHatchPattern HatchPattern { get { return hatchPattern; } set { hatchPattern = value; } }

        [SmapiCppIncluded()]
        public float Angle { get { return angle; } set { angle = value; } }

        [SmapiCppIncluded()]
        public bool InvertImage { get { return invertImage; } set { invertImage = value; } }

        [SmapiCppIncluded()]
        public bool QuietZone { get { return quietZone; } set { quietZone = value; } }

        [SmapiCppIncluded()]
        public bool FlipHorizontally { get { return flipHorizontally; } set { flipHorizontally = value; } }

        [SmapiCppIncluded()]
        public bool FlipVertically { get { return flipVertically; } set { flipVertically = value; } }

        [SmapiCppIncluded()]
        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel { get { return errorCorrectionLevel; } set { errorCorrectionLevel = value; } }

        [SmapiCppIncluded()]
        public QRCodeSize CodeSize { get { return codeSize; } set { codeSize = value; } }

        [SmapiCppIncluded()]
        public QRCodeEncodingMode EncodingMode { get { return encodingMode; } set { encodingMode = value; } }

        [SmapiCppIncluded()]
        public QRCodeMaskPattern MaskPattern { get { return maskPattern; } set { maskPattern = value; } }

        [SmapiCppIncluded()]
        public bool AutoExpand { get { return autoExpand; } set { autoExpand = value; } }

        [SmapiCppIncluded()]
        public MarkingOrder MarkingOrder { get { return markingOrder; } set { markingOrder = value; } }

        [SmapiCppIncluded()]
        public BarcodeScanDirection HatchLineDirection { get { return hatchLineDirection; } set { hatchLineDirection = value; } }

        [SmapiCppIncluded()]
        public BarcodeScanDirection HatchingDirection { get { return hatchingDirection; } set { hatchingDirection = value; } }
        #endregion

        /// <summary>
        /// Text starts empty rather than null and height at 1. The hatch is a dot pattern. Fields
        /// not set here keep the language defaults: zero, false, or the enum value 0.
        /// </summary>
        public QRCodeBarcodeShape()
        {
            location = new Point3D();
            hatchPattern = new DotBarcodeHatchPattern();
            Text = string.Empty;
            height = 1F;
            ((IScanShape)this).ShapeName = "QR Barcode";
        }


        [SmapiCppIncluded()]
        public override ScanShape Clone()
        {
            // A new instance already carries the constructor defaults, and Copy then overwrites
            // them from this shape.
            QRCodeBarcodeShape qrbcs = new QRCodeBarcodeShape();
            qrbcs.Copy(this);
            return qrbcs;
        }

        [SmapiCppIncluded()]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // The cast throws InvalidCastException when the source is another shape type, and a
            // null source fails on the next line.
            QRCodeBarcodeShape qrbcs = (QRCodeBarcodeShape)sourceShape;
            // Rebuilds the location from its X, Y and Z instead of assigning the source's object.
            Location = new Point3D(qrbcs.Location.X, qrbcs.Location.Y, qrbcs.Location.Z);
            Text = qrbcs.Text;
            Angle = qrbcs.Angle;
            AutoExpand = qrbcs.AutoExpand;
            FlipHorizontally = qrbcs.FlipHorizontally;
            FlipVertically = qrbcs.FlipVertically;
            HatchingDirection = qrbcs.HatchingDirection;
            HatchLineDirection = qrbcs.HatchLineDirection;
            Height = qrbcs.Height;
            InvertImage = qrbcs.InvertImage;
            MarkingOrder = qrbcs.MarkingOrder;
            QuietZone = qrbcs.QuietZone;
            // Cloning keeps the copy from sharing the source's hatch pattern object, and a null
            // pattern on the source throws here.
            HatchPattern = qrbcs.HatchPattern.Clone();
            EncodingMode = qrbcs.EncodingMode;
            ErrorCorrectionLevel = qrbcs.ErrorCorrectionLevel;
            MaskPattern = qrbcs.MaskPattern;
            CodeSize = qrbcs.CodeSize;
        }
    }
}
