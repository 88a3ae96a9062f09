/*
 * QR code wrapper that maps a TwoDBarcodeEntity onto a scanner QRCodeBarcodeShape. The constructor
 * fixes defaults for auto-expand, hatch directions and mask. Initialize then sets the code size
 * and derives the encoding mode and error-correction level from the entity's numeric modes. All
 * these settings have public setters, so a caller may override them between construction and
 * AddShapeFromExtentionDLL. The conversion copies the settings and the entity's pass-through
 * values, scaling lengths by 25.4.
 */
using System;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.BarcodeHatchPattern;

namespace WinMarkProConverter.Shapes
{
    class QRCodeCommand : IShape
    {
        /// <summary>
        /// Read by every pass-through getter and by Initialize, so it must not be null.
        /// </summary>
        private TwoDBarcodeEntity twoDBarCodeE;
        // default values
        public bool Is_Auto_Expand { get; set; }
        /// <summary>
        /// Defaults to Serpentine, with hatch lines along the Y axis.
        /// </summary>
        public BarcodeScanDirection Hatching_Direction { get; set; }
        public BarcodeScanDirection Hatch_Line_Direction { get; set; }
        public QRCodeSize QRCode_Size { get; set; }
        public QRCodeEncodingMode Encoding_Mode { get; set; }
        public QRCodeMaskPattern Mask { get; set; }
        public QRCodeErrorCorrectionLevel Error_Correction_Level { get; set; }
        

        /// <summary>
        /// Initialize must run after the entity field is set, because it reads DataInputMode and
        /// ErrorCorrectionMode from it.
        /// </summary>
        public QRCodeCommand(TwoDBarcodeEntity twoDBarcodeE)
        {
            this.twoDBarCodeE = twoDBarcodeE;
            Is_Auto_Expand = false;
            Hatching_Direction = BarcodeScanDirection.Serpentine;
            Hatch_Line_Direction = BarcodeScanDirection.AlongYAxis;
            Mask = QRCodeMaskPattern.DefaultMaskPattern;

            Initialize();
        }
        //initializing some parameters (instead giving them default value)
        private void Initialize()
        {
            // Always S25x25, regardless of the text length or any entity setting.
            QRCode_Size = QRCodeSize.S25x25;
            
            // Only mode 0 selects Numeric. Any other value, such as 1 or 5, selects
            // DefaultEncodingMode.
            if (twoDBarCodeE.DataInputMode == 0)
                Encoding_Mode = QRCodeEncodingMode.Numeric;
            else
                Encoding_Mode = QRCodeEncodingMode.DefaultEncodingMode;

            // Maps 0→L, 1→M, 2→Q and 3→H. For example, ErrorCorrectionMode 2 gives Q. Any other
            // value matches no case, so the property keeps its default, which is the enum's zero
            // value.
            switch (twoDBarCodeE.ErrorCorrectionMode)
            {
                case 0:
                    Error_Correction_Level = QRCodeErrorCorrectionLevel.L;
                    break;
                case 1:
                    Error_Correction_Level = QRCodeErrorCorrectionLevel.M;
                    break;
                case 2:
                    Error_Correction_Level = QRCodeErrorCorrectionLevel.Q;
                    break;
                case 3:
                    Error_Correction_Level = QRCodeErrorCorrectionLevel.H;
                    break;
            }
        }
        #region Get Set methods

        public string Shape
        {
            get
            {
                return "Barcode";
            }
        }
        public float Angle
        {
            get
            {
                return twoDBarCodeE.Angle;
            }
        }
        public bool Is_Flip_Horizontally
        {
            get
            {
                return twoDBarCodeE.Is_Flip_Horizontally;
            }
        }
        public bool Is_Flip_Vertically
        {
            get
            {
                return twoDBarCodeE.Is_Flip_Vertically;
            }
        }
        public List<float> Location
        {
            get
            {
                return twoDBarCodeE.Location;
            }
        }
        public string Type
        {
            get
            {
                // This is the enum name of TwoDBarCodeStyle, such as "QRCode".
                return twoDBarCodeE.TwoDBarCodeStyle.ToString();
            }
        }
        public string Text
        {
            get
            {
                return twoDBarCodeE.Text;
            }
        }
        public float Height
        {
            get
            {
                return twoDBarCodeE.Height;
            }
        }
        public bool Is_Invert
        {
            get
            {
                return twoDBarCodeE.Is_Invert;
            }
        }
        public bool Is_Enable_Quiet_Zone
        {
            get
            {
                return twoDBarCodeE.Is_Enable_Quiet_Zone;
            }
        }
        public MarkingOrder Marking_Order
        {
            get
            {
                return twoDBarCodeE.Marking_Order;
            }
        }
        public IBarcodeHatchPattern Hatch_Pattern
        {
            get
            {
                return twoDBarCodeE.Hatch_Pattern;
            }
        }
        public LaserProperties Laser_Properties
        {
            get
            {
                return twoDBarCodeE.Laser_Properties;
            }
        }

        #endregion

        #region IShape Members

        /// <summary>
        /// Angle is copied unchanged, with no degree-to-radian step like the one TextWM applies.
        /// Height and each Location coordinate are multiplied by 25.4, so Location needs at least
        /// three elements. For example, Height 0.5 becomes 12.7, and Location [1, 2, 0] becomes
        /// (25.4, 50.8, 0).
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            QRCodeBarcodeShape qrcode = new QRCodeBarcodeShape();
            qrcode.Angle = this.Angle;
            qrcode.AutoExpand = this.Is_Auto_Expand;
            qrcode.CodeSize = this.QRCode_Size;
            qrcode.EncodingMode = this.Encoding_Mode;
            qrcode.ErrorCorrectionLevel = this.Error_Correction_Level;
            qrcode.FlipHorizontally = this.Is_Flip_Horizontally;
            qrcode.FlipVertically = this.Is_Flip_Vertically;
            qrcode.Height = this.Height*25.4f;
            qrcode.InvertImage = this.Is_Invert;
            qrcode.Location = new Point3D(this.Location[0]*25.4f, this.Location[1]*25.4f, this.Location[2]*25.4f);
            qrcode.MarkingOrder = this.Marking_Order;
            qrcode.MaskPattern = this.Mask;
            qrcode.QuietZone = this.Is_Enable_Quiet_Zone;

            qrcode.Text = this.Text;

            iShapeBase.Add(qrcode);
        }

        #endregion
    }
}
