/*
 * Adapts a BarcodeEntity into a one-dimensional barcode. The getters pass entity values through
 * for JSON output. AddShapeFromExtentionDLL maps the style name to a BarcodeType, carries over a
 * line hatch pattern and scales lengths by 25.4. It also turns the angle into radians and shifts Y
 * when human-readable text exists, then adds one LinearBarcodeShape.
 */
using System;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter.BarcodeHatchPattern;
using WinMarkProConverter.Tools;
namespace WinMarkProConverter.Shapes
{
    class LinearBarcodeWM : IShape
    {
        BarcodeEntity barcodeE=null;
        public LinearBarcodeWM(BarcodeEntity barcodeE)
        {
            this.barcodeE = barcodeE;
        }
        /// <summary>
        /// Lowercase "barcode" here, while the two-dimensional barcode wrappers return "Barcode";
        /// JSON readers matching this tag see the two spellings as different.
        /// </summary>
        public string Shape
        {
            get { return "barcode"; }
        }
        public string Name
        {
            get { return "LinearBarcode"; }
        }
        public List<float> Location
        {
            get { return barcodeE.Location; }
        }
        public float Angle
        {
            get { return barcodeE.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return barcodeE.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return barcodeE.Is_Flip_Vertically; }
        }
        public float Width
        {
            get { return barcodeE.Width; }
        }
        public float Print_Ratio
        {
            get { return barcodeE.Print_Ratio; }
        }

        public HumanReadableTextInfo Human_Readable_Text
        {
            get { return barcodeE.Human_Readable_Text; }
        }
        public string Type
        {
            get { return barcodeE.BarcodeStyle.ToString(); }
        }
        public string Text
        {
            get { return barcodeE.Text; }
        }
        public float Height
        {
            get { return barcodeE.Height; }
        }

        public bool Is_Invert
        {
            get { return barcodeE.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return barcodeE.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return barcodeE.Marking_Order; }
        }

        public IBarcodeHatchPattern Hatch_Pattern
        {
            get { return barcodeE.Hatch_Pattern; }
        }

        public LaserProperties Laser_Properties
        {
            get { return barcodeE.Laser_Properties; }
        }

        /// <summary>
        /// Compares lowercased names against every BarcodeType member and returns the first match,
        /// so names that differ only in letter case still match. A name with no match gives
        /// BarcodeType.Unknown, not an exception.
        /// </summary>
        private BarcodeType SearchBarcodeType(string strBarcodeType)
        {
            foreach (BarcodeType itemBarcodeType in Enum.GetValues(typeof(BarcodeType)))
            {
                if (((itemBarcodeType.ToString()).ToLower()) == (strBarcodeType.ToLower()))
                {
                    return itemBarcodeType;
                }
            }
            return BarcodeType.Unknown;
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            float convert1 =25.4f;
            LinearBarcodeShape iLBS = new LinearBarcodeShape();
            // Converts degrees to radians, so 45 becomes about 0.7854.
            iLBS.Angle = Angle * (float)Math.PI / 180;
            iLBS.BarcodeType = SearchBarcodeType(barcodeE.BarcodeStyle.ToString());

            iLBS.FlipHorizontally = Is_Flip_Horizontally;
            iLBS.FlipVertically = Is_Flip_Vertically;
            // The pattern's gap, vertical flag and serpentine flag go into a line hatch pattern
            // made by the device library. With no pattern, HatchPattern is left as the shape's own
            // default.
            if (Hatch_Pattern !=null)
            {
                BarcodeLineHatchPattern HatchPattern = Hatch_Pattern as BarcodeLineHatchPattern;
                iLBS.HatchPattern = WelveVex.ScanDevice.BarcodeHatchPattern.CreateLineHatchPattern(HatchPattern.Line_Gap, HatchPattern.Is_Vertical, HatchPattern.Is_Serpentine);
            }

            iLBS.Height = (float)Height * convert1;
            iLBS.InvertImage = Is_Invert;
            // With human-readable text, Y is raised by the scaled difference between bounding-box
            // height and bar height. Example: box 0.6 and bars 0.5 add 0.1 × 25.4 = 2.54. Without
            // text the offset stays 0.
            float YLocationCorrection = 0;
            if (Human_Readable_Text !=null)
            {
                YLocationCorrection = (float)((barcodeE.HeightOfBoundingBox - Height) * convert1);
            }
            // Location needs three entries; the offset is added after Y is scaled.
            iLBS.Location = new Point3D((float)Location[0] * convert1, (float)Location[1] * convert1 + YLocationCorrection, (float)Location[2] * convert1);
            iLBS.MarkingOrder = Marking_Order;
            // Print ratio is passed through unscaled, while width, a length, is multiplied by 25.4
            // below.
            iLBS.PrintRatio = Print_Ratio;
            iLBS.QuietZone = Is_Enable_Quiet_Zone;
            iLBS.Text = Text;
            iLBS.Width = Width * convert1;

            iShapeBase.Add(iLBS);
        }
    }
}
