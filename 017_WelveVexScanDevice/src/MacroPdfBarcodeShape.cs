using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// command to generate Macro Pdf Barcode object
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class MacroPdfBarcodeShape : ScanShape
    {
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.MacroPDFBarcode; }
        }

        [SmapiCppIncluded]
        public Point3D Location { get; set; }

        [SmapiCppIncluded]
        public float Height { get; set; }

        /// <summary>
        /// Unit X: Barcode width.
        /// </summary>
        [SmapiCppIncluded]
        public float Width { get; set; }

        [SmapiCppIncluded]
        public string Text { get; set; }

        public BarcodeHatchPattern HatchPattern { get; set; }

        [SmapiCppIncluded]
        public float Angle { get; set; }

        [SmapiCppIncluded]
        public bool InvertImage { get; set; }

        [SmapiCppIncluded]
        public bool QuietZone { get; set; }

        /// <summary>
        /// Obsolete
        /// </summary>
        public bool AutoExpand { get; set; }

        [SmapiCppIncluded]
        public bool FlipHorizontally { get; set; }

        [SmapiCppIncluded]
        public bool FlipVertically { get; set; }

        [SmapiCppIncluded]
        public MarkingOrder MarkingOrder { get; set; }

        [SmapiCppIncluded]
        public MacroPdf417CompactionMode CompactMode { get; set; }

        [SmapiCppIncluded]
        public MacroPdf417ErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        [SmapiCppIncluded]
        public int NumberOfRows { get; set; }

        [SmapiCppIncluded]
        public int NumberOfColumns { get; set; }

        [SmapiCppIncluded]
        public BarcodeScanDirection HatchLineDirection { get; set; }

        [SmapiCppIncluded]
        public BarcodeScanDirection HatchingDirection { get; set; }

        public MacroPdfBarcodeShape()
        {
            Location = new Point3D();
            HatchPattern = new DotBarcodeHatchPattern();
            Text = string.Empty;
            Height = 1;
            Width = 1;
            NumberOfRows = 6;
            NumberOfColumns = 8;
            AutoExpand = true;
            ((IScanShape)this).ShapeName = "Macro Pdf Barcode";
        }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            MacroPdfBarcodeShape returnValue = new MacroPdfBarcodeShape();
            returnValue.Copy(this);
            return returnValue;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            MacroPdfBarcodeShape source = (MacroPdfBarcodeShape)sourceShape;
            Location = new Point3D(source.Location.X, source.Location.Y, source.Location.Z);
            Text = source.Text;
            Angle = source.Angle;
            AutoExpand = source.AutoExpand;
            FlipHorizontally = source.FlipHorizontally;
            FlipVertically = source.FlipVertically;
            HatchingDirection = source.HatchingDirection;
            HatchLineDirection = source.HatchLineDirection;
            Height = source.Height;
            Width = source.Width;
            InvertImage = source.InvertImage;
            MarkingOrder = source.MarkingOrder;
            QuietZone = source.QuietZone;
            HatchPattern = source.HatchPattern.Clone();
            NumberOfRows = source.NumberOfRows;
            NumberOfColumns = source.NumberOfColumns;
            ErrorCorrectionLevel = source.ErrorCorrectionLevel;
            CompactMode = source.CompactMode;
        }
    }
}
