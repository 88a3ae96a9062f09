/*
 * Adapts a TwoDBarcodeEntity into a Data Matrix barcode. Most getters pass the entity's values
 * through for JSON output, while size, scan directions and auto-expand are settable properties the
 * constructor gives fixed starting values. AddShapeFromExtentionDLL copies the values into a
 * scan-device DataMatrixBarcodeShape. On that path the height and location are scaled by 25.4, and
 * the angle is passed as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelveVex.ScanDevice;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter.BarcodeHatchPattern;

namespace WinMarkProConverter.Shapes
{
    class DataMatrixBarcode : IShape
    {
        TwoDBarcodeEntity barCode2D;
        /// <summary>
        /// Starts with size 10x10, scan along the X axis and left to right, and auto-expand on.
        /// These are settable, so a caller can change them before AddShapeFromExtentionDLL reads
        /// them.
        /// </summary>
        public DataMatrixBarcode(TwoDBarcodeEntity twoDBarcode)
        {
            barCode2D = twoDBarcode;
            DataMatrix_Size = DataMatrixSize.S10x10;
            Hatching_Direction = BarcodeScanDirection.AlongXAxis;
            Hatch_Line_Direction = BarcodeScanDirection.LeftToRight;
            Is_Auto_Expand = true;
        }

        public string Shape
        {
            get { return "Barcode"; }
        }
        public float Angle
        {
            get { return barCode2D.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return barCode2D.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return barCode2D.Is_Flip_Vertically; }
        }
        public List<float> Location
        {
            get { return barCode2D.Location; }
        }
        public string Type
        {
            get { return barCode2D.TwoDBarCodeStyle.ToString(); }
        }
        public string Text
        {
            get {
                    // Any lowercase letter makes the whole text uppercase, so "ab1" becomes "AB1".
                    // Text with no lowercase letter is returned as is. A null Text would throw
                    // here.
                    if (barCode2D.Text.Any(char.IsLower))
                        return barCode2D.Text.ToUpper();
                    else return barCode2D.Text;
                }
        }
        public float Height
        {
            get { return barCode2D.Height; }
        }

        public bool Is_Invert
        {
            get { return barCode2D.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return barCode2D.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return barCode2D.Marking_Order; }
        }

        public bool Is_Auto_Expand { get; set; }


        public BarcodeScanDirection Hatching_Direction { get; set; }

        public BarcodeScanDirection Hatch_Line_Direction { get; set; }

        public IBarcodeHatchPattern Hatch_Pattern
        {
            get { return barCode2D.Hatch_Pattern; }
        }

        public DataMatrixSize DataMatrix_Size { get; set; }

        /// <summary>
        /// Always returns DataMatrixFormat.Default; it does not read the entity.
        /// </summary>
        public DataMatrixFormat DataTrix_Format
        {
            get { return DataMatrixFormat.Default; }
        }

        public LaserProperties Laser_Properties
        {
            get { return barCode2D.Laser_Properties; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            DataMatrixBarcodeShape iDM = new DataMatrixBarcodeShape();
            iDM.Text = this.Text;
            // The angle is copied with no unit conversion.
            iDM.Angle = (float)this.Angle;

            iDM.AutoExpand = this.Is_Auto_Expand;
            iDM.DataMatrixFormat = this.DataTrix_Format;
            iDM.DataMatrixSize = this.DataMatrix_Size;
            iDM.FlipHorizontally = this.Is_Flip_Horizontally;
            iDM.FlipVertically = this.Is_Flip_Vertically;
            // Height is a length, so it is scaled: 0.5 becomes 12.7.
            iDM.Height = (float)this.Height * 25.4f;
            iDM.InvertImage = this.Is_Invert;

            // Location must hold three values, each multiplied by 25.4; for example (1, 1, 0)
            // becomes (25.4, 25.4, 0).
            iDM.Location = new Point3D( (float)this.Location[0] * 25.4f ,  (float)this.Location[1] * 25.4f,  (float)this.Location[2] * 25.4f);
            iDM.MarkingOrder = this.Marking_Order;
            iDM.QuietZone = this.Is_Enable_Quiet_Zone;

            iShapeBase.Add(iDM);
        }
    }
}
