using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// command to generate a linear (one-dimensional) barcode object
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class LinearBarcodeShape : ScanShape
    {
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.LinearBarcode; }
        }

        [SmapiCppIncluded]
        public Point3D Location { get; set; }

        [SmapiCppIncluded]
        public string Text { get; set; }

        [SmapiCppIncluded]
        public BarcodeType BarcodeType { get; set; }

        [SmapiCppIncluded]
        public float Height { get; set; }

        [SmapiCppIncluded]
        public float Width { get; set; }

        /// <summary>
        /// Ratio of the wide bars to the narrow bars.
        /// </summary>
        [SmapiCppIncluded]
        public float PrintRatio { get; set; }

        [SmapiCppIncluded]
        public float Angle { get; set; }

        [SmapiCppIncluded]
        public bool InvertImage { get; set; }

        [SmapiCppIncluded]
        public bool QuietZone { get; set; }

        [SmapiCppIncluded]
        public bool FlipHorizontally { get; set; }

        [SmapiCppIncluded]
        public bool FlipVertically { get; set; }

        [SmapiCppIncluded]
        public MarkingOrder MarkingOrder { get; set; }

        public BarcodeHatchPattern HatchPattern { get; set; }

        /// <summary>
        /// The text printed under the bars.
        /// </summary>
        [SmapiCppIncluded]
        public BarcodeHumanReadableData HumanReadableData { get; set; }

        public LinearBarcodeShape()
        {
            Location = new Point3D();
            Text = string.Empty;
            HatchPattern = new DotBarcodeHatchPattern();
            HumanReadableData = new BarcodeHumanReadableData();
            Height = 1;
            Width = 1;
            ((IScanShape)this).ShapeName = "Linear Barcode";
        }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            LinearBarcodeShape returnValue = new LinearBarcodeShape();
            returnValue.Copy(this);
            return returnValue;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            LinearBarcodeShape source = (LinearBarcodeShape)sourceShape;
            Location = new Point3D(source.Location.X, source.Location.Y, source.Location.Z);
            Text = source.Text;
            BarcodeType = source.BarcodeType;
            Height = source.Height;
            Width = source.Width;
            PrintRatio = source.PrintRatio;
            Angle = source.Angle;
            InvertImage = source.InvertImage;
            QuietZone = source.QuietZone;
            FlipHorizontally = source.FlipHorizontally;
            FlipVertically = source.FlipVertically;
            MarkingOrder = source.MarkingOrder;
            HatchPattern = source.HatchPattern.Clone();
            HumanReadableData = source.HumanReadableData.Clone();
        }
    }
}
