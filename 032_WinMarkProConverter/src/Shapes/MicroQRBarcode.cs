/*
 * Adapts a TwoDBarcodeEntity into Micro QR settings. The constructor sets defaults, and Initialize
 * then overrides size, encoding and error-correction level from the entity's DataInputMode and
 * ErrorCorrectionMode. The other getters pass entity values through for JSON output.
 * AddShapeFromExtentionDLL adds nothing to the collection.
 */
using System;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.BarcodeHatchPattern;

namespace WinMarkProConverter.Shapes
{
    class MicroQRBarcode : IShape
    {
        TwoDBarcodeEntity twoDBarcodeE;
        public MicroQRBarcode(TwoDBarcodeEntity twoDBarcodeE)
        {
            this.twoDBarcodeE = twoDBarcodeE;
            Is_Auto_Expand = false;
            Hatching_Direction = BarcodeScanDirection.AlongXAxis;
            Hatch_Line_Direction = BarcodeScanDirection.LeftToRight;
            QRCode_Size = MicroQRCodeSize.S13x13;
            Encoding_Mode = QRCodeEncodingMode.DefaultEncodingMode;
            Mask = MicroQRCodeMaskPattern.Default;
            Error_Correction_Level = QRCodeErrorCorrectionLevel.M;
            // Must run after the defaults above. Initialize overwrites only some of them, and
            // values it does not match keep the defaults.
            Initialize();
        }
        private void Initialize()
        {
            // DataInputMode 0 switches encoding to Numeric in each matched case. Any other
            // DataInputMode leaves encoding at DefaultEncodingMode.
            if (twoDBarcodeE.DataInputMode == 0)
            {
                // Error-correction modes 0, 1 and 2 give 13x13/L, 13x13/M and 17x17/Q. Any other
                // mode leaves 13x13, default encoding and level M.
                switch (twoDBarcodeE.ErrorCorrectionMode)
                {
                    case 0:
                        {
                            QRCode_Size = MicroQRCodeSize.S13x13;
                            Encoding_Mode = QRCodeEncodingMode.Numeric;
                            Error_Correction_Level = QRCodeErrorCorrectionLevel.L;
                            break;
                        }
                    case 1:
                        {
                            QRCode_Size = MicroQRCodeSize.S13x13;
                            Encoding_Mode = QRCodeEncodingMode.Numeric;
                            Error_Correction_Level = QRCodeErrorCorrectionLevel.M;
                            break;
                        }
                    case 2:
                        {
                            QRCode_Size = MicroQRCodeSize.S17x17;
                            Encoding_Mode = QRCodeEncodingMode.Numeric;
                            Error_Correction_Level = QRCodeErrorCorrectionLevel.Q;
                            break;
                        }
                }
            }
            else
            {
                // Mode 0 only shrinks the size to 11x11 and keeps level M, while modes 1 and 2
                // give 13x13/M and 17x17/Q. Example: DataInputMode 1 with mode 2 gives 17x17,
                // level Q and default encoding.
                switch (twoDBarcodeE.ErrorCorrectionMode)
                {
                    case 0:
                        {
                            QRCode_Size = MicroQRCodeSize.S11x11;
                            break;
                        }
                    case 1:
                        {
                            QRCode_Size = MicroQRCodeSize.S13x13;
                            Error_Correction_Level = QRCodeErrorCorrectionLevel.M;
                            break;
                        }
                    case 2:
                        {
                            QRCode_Size = MicroQRCodeSize.S17x17;
                            Error_Correction_Level = QRCodeErrorCorrectionLevel.Q;
                            break;
                        }
                }
            }

        }
        public string Shape
        {
            get { return "Barcode"; }
        }
        public float Angle
        {
            get { return twoDBarcodeE.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return twoDBarcodeE.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return twoDBarcodeE.Is_Flip_Vertically; }
        }
        public List<float> Location
        {
            get { return twoDBarcodeE.Location; }
        }
        public string Type
        {
            get { return twoDBarcodeE.TwoDBarCodeStyle.ToString(); }
        }
        public string Text
        {
            get { return twoDBarcodeE.Text; }
        }
        public float Height
        {
            get { return twoDBarcodeE.Height; }
        }

        public bool Is_Invert
        {
            get { return twoDBarcodeE.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return twoDBarcodeE.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return twoDBarcodeE.Marking_Order; }
        }

        public IBarcodeHatchPattern Hatch_Pattern
        {
            get { return twoDBarcodeE.Hatch_Pattern; }
        }

        public bool Is_Auto_Expand { get; set; }

        public BarcodeScanDirection Hatching_Direction { get; set; }

        public BarcodeScanDirection Hatch_Line_Direction { get; set; }

        /// <summary>
        /// Set by Initialize from the entity. It stays settable, so a caller can override it after
        /// construction.
        /// </summary>
        public MicroQRCodeSize QRCode_Size { get; set; }

        public QRCodeEncodingMode Encoding_Mode { get; set; }

        public MicroQRCodeMaskPattern Mask { get; set; }

        public QRCodeErrorCorrectionLevel Error_Correction_Level { get; set; }

        /// <summary>
        /// Leaves the collection unchanged; no Micro QR shape is produced here.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
        }
    }
}
