/*
 * Adapts a legacy barcode entity into a WelveVex.ScanDevice.LinearBarcodeShape. Construction
 * writes scan direction, line gap and serpentine mode into the entity's own hatch pattern object,
 * and the properties then read straight through to the entity on every access.
 * AddShapeFromExtentionDLL gathers those values, scales lengths by 1000, converts the angle to
 * degrees and appends one shape to the given collection.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using ScanMasterDesigner.Framework;

namespace WinmarkProConvert.WM_Shape
{
    internal class LinearBarcodeWMShape : IShape, ScanMaster.ViewModel.WinMarkProConverter.Variables.IBarcodeShape {
        private global::A.BarcodeEntity Barcode;
        public LinearBarcodeWMShape(global::A.BarcodeEntity barcode) {
            this.Barcode = barcode;
            // The hatch pattern is changed in place through a cast, so the entity's
            // BarcodeHatchPattern must be a BarcodeLineHatchPatternWM. A RasterScanDir of 0 means
            // vertical lines and any other value horizontal; the line gap is 20 divided by the
            // resolution, so a resolution of 40 gives 0.5.
            if (barcode.RasterScanDir == 0) {
                ((BarcodeLineHatchPatternWM)BarcodeHatchPattern).Is_Vertical = true;
            }
            else {
                ((BarcodeLineHatchPatternWM)BarcodeHatchPattern).Is_Vertical = false;
            }
            ((BarcodeLineHatchPatternWM)BarcodeHatchPattern).Line_Gap = 20 / barcode.Resolution;
            // Zero disables serpentine marking and returns early; any non-zero value enables it.
            if (barcode.BiDirectionalRaster == 0) {
                ((BarcodeLineHatchPatternWM)BarcodeHatchPattern).IsSerpentine = false;
                return;
            }
            ((BarcodeLineHatchPatternWM)BarcodeHatchPattern).IsSerpentine = true;
        }

        public global::A.LaserMarkParameters LaserProperties => new global::A.LaserMarkParameters(Barcode.LaserPropertyHolder, -1);
        public string Shape => "";
        public string Name => "";

        public List<float> Location => Barcode.Location;
        public float Angle => Barcode.Angle;
        public bool Is_Flip_Horizontally => Barcode.Is_Flip_Horizontally;
        public bool Is_Flip_Vertically => Barcode.Is_Flip_Vertically;
        public float Width => Barcode.Width;
        public float Print_Ratio => Barcode.Print_Ratio;
        public WinMarkProConverter.Tools.HumanReadableTextInfo Human_Readable_Text => Barcode.Human_Readable_Text;
        public string Type => Barcode.BarcodeStyle.ToString();
        public string Text => Barcode.Text;
        public float Height => Barcode.Height;
        public bool Is_Invert => Barcode.Is_Invert;
        public bool Is_Enable_Quiet_Zone => Barcode.Is_Enable_Quiet_Zone;
        public MarkingOrder Marking_Order => Barcode.Marking_Order;
        public global::A.INamedBarcodeHatchPattern BarcodeHatchPattern => Barcode.BarcodeHatchPattern;
        public LaserProperties Laser_Properties => Barcode.Laser_Properties;

        public int RowCount => Barcode.ArrayRows;
        public int ColumnCount => Barcode.ArrayColumns;
        /// <summary>
        /// Converted by multiplying by 360/16000 and flipping the sign, so 4000 gives -90;
        /// RowOffset below is negated the same way.
        /// </summary>
        public float ArrayAngle => -Barcode.ArrayAngle * 360 / 16000;
        public float ColumnOffset => Barcode.ColumnSpacing;
        public float RowOffset => -Barcode.RowSpacing;

        /// <summary>
        /// Each non-zero source switch adds its flag independently, so both can be set at once;
        /// zero for both yields an empty flag value.
        /// </summary>
        public IxtadorShapeFlags ArrayShapeFlag {
            get {
                IxtadorShapeFlags result = (IxtadorShapeFlags)0;

                if (Barcode.ShowArrayShape != 0) result = result | DATs.ARRAY_SHAPE;
                if (Barcode.MarkArrayShape != 0) result = result | DATs.ARRAY_MARK;

                return result;
            }
        }

        /// <summary>
        /// Picks the enum member whose name equals the given text ignoring case, and falls back to
        /// default(BarcodeType) when no name matches.
        /// </summary>
        private BarcodeType GetBarcodeType(string typeName) {
            foreach (BarcodeType barcodeType in Enum.GetValues(typeof(BarcodeType))) {
                if (barcodeType.ToString().ToLower() == typeName.ToLower()) {
                    return barcodeType;
                }
            }
            return default(BarcodeType);
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase) {
            float Mm = 1000;
            LinearBarcodeShape barcodeShape = new LinearBarcodeShape();
            // Angle is held in radians and converted to degrees here, so π/2 becomes 90.
            barcodeShape.Angle = Angle * 180 / (float)Math.PI;
            barcodeShape.BarcodeType = GetBarcodeType(Barcode.BarcodeStyle.ToString());
            barcodeShape.FlipHorizontally = Is_Flip_Horizontally;
            barcodeShape.FlipVertically = Is_Flip_Vertically;
            if (BarcodeHatchPattern != null) {
                BarcodeLineHatchPatternWM linePattern = BarcodeHatchPattern as BarcodeLineHatchPatternWM;
                barcodeShape.HatchPattern = WelveVex.ScanDevice.BarcodeHatchPattern.CreateLineHatchPattern(linePattern.Line_Gap, linePattern.Is_Vertical, linePattern.IsSerpentine);
            }
            barcodeShape.Height = Height * Mm;
            barcodeShape.InvertImage = Is_Invert;
            float textOffset = 0;
            // With human-readable text present, the location's Y is shifted by the difference
            // between bounding-box height and bar height, so 0.012 and 0.010 give an offset of 2
            // after scaling.
            if (Human_Readable_Text != null) {
                textOffset = (Barcode.HeightOfBoundingBox - Height) * Mm;
            }
            barcodeShape.Location = new Point3D(Location[0] * Mm, Location[1] * Mm + textOffset, Location[2] * Mm);
            barcodeShape.MarkingOrder = Marking_Order;
            // PrintRatio is passed through without scaling, unlike the lengths around it.
            barcodeShape.PrintRatio = Print_Ratio;
            barcodeShape.QuietZone = Is_Enable_Quiet_Zone;
            barcodeShape.Text = Text;
            barcodeShape.Width = Width * Mm;
            iShapeBase.Add(barcodeShape);
        }
    }
}
