using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using ScanMasterDesigner.Framework.Wpf;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Barcodes: Shapes.Barcode's insert takes its barcode's settings from the barcode
    /// dialog A.BarcodeDialogVM (GetBarcodeSettings). The dialog's constructor, its family and kind setters and its lists
    /// read the part's hidden constants and texts (not shipped), and its window is WPF, so the
    /// dialog is made here without its constructor, with the picked kind in its store.
    /// </summary>
    public class BarcodeInsertTests
    {
        private static A.BarcodeDialogVM DialogWithKind(BarcodeType kind)
        {
            var dialog = (A.BarcodeDialogVM)FormatterServices.GetUninitializedObject(typeof(A.BarcodeDialogVM));
            var store = new Dictionary<string, object>();
            typeof(PropertyStoreViewModelBase).GetField("_store", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, store);
            store["SelectedBarcodeSubType"] = (BarcodeType?)kind;
            return dialog;
        }

        [Fact]
        public void TheInsertedQRCodeTakesTheSettingsPickedInTheDialog()
        {
            A.BarcodeDialogVM dialog = DialogWithKind(BarcodeType.QRCode);
            dialog.Text = "SN-0042";
            dialog.Height = 5f;
            dialog.Invert = true;
            dialog.HatchStyle = BarcodeHatchPatternType.Helix;
            dialog.HatchLineSpace = 0.1f;
            dialog.MarkingOrder = MarkingOrder.HatchBeforeOutline;
            dialog.QRCodeSize = QRCodeSize.Version03;
            dialog.QRCodeErrorCorrectionLevel = QRCodeErrorCorrectionLevel.H;

            QRCodeSettings settings = Assert.IsType<QRCodeSettings>(dialog.GetBarcodeSettings());

            Assert.Equal(BarcodeType.QRCode, settings.BarcodeType);
            Assert.Equal("SN-0042", settings.Text);
            Assert.Equal(5f, settings.Height);
            // Inverting the image switches the quiet zone on with it.
            Assert.True(settings.InvertImage);
            Assert.True(settings.QuietZone);
            Assert.Equal(MarkingOrder.HatchBeforeOutline, settings.MarkingOrder);
            Assert.Equal(QRCodeSize.Version03, settings.QRCodeSize);
            Assert.Equal(QRCodeErrorCorrectionLevel.H, settings.ErrorCorrectionLevel);
            Assert.Equal(0.1f, Assert.IsType<HelixBarcodeHatchPattern>(settings.HatchPattern).Pitch);
        }

        [Fact]
        public void EachDataMatrixAndPDF417KindGetsItsOwnSettingsAndSize()
        {
            A.BarcodeDialogVM dataMatrix = DialogWithKind(BarcodeType.DataMatrix);
            dataMatrix.DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize.S16x16;
            dataMatrix.HatchStyle = BarcodeHatchPatternType.DotCircle;
            dataMatrix.HatchCircleRadius = 0.2f;
            dataMatrix.DotsPerCircle = 6;
            DataMatrixSettings dataMatrixSettings = Assert.IsType<DataMatrixSettings>(dataMatrix.GetBarcodeSettings());
            Assert.Equal((int)WelveVex.ScanDevice.Base.DataMatrixSize.S16x16, dataMatrixSettings.Size);
            var dots = Assert.IsType<DotCircleBarcodeHatchPattern>(dataMatrixSettings.HatchPattern);
            Assert.Equal(0.2f, dots.CircleRadius);
            Assert.Equal(6, dots.DotsPerCircle);

            // A SEMI T7 mark is a Data Matrix of the one size its standard allows, whatever Data
            // Matrix size the dialog holds.
            A.BarcodeDialogVM semi = DialogWithKind(BarcodeType.SEMI_T7_0516);
            semi.DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize.S16x16;
            semi.SEMI_T7_0516Size = SEMI_T7_0516Size.S8x32;
            DataMatrixSettings semiSettings = Assert.IsType<SEMI_T7_0516Settings>(semi.GetBarcodeSettings());
            Assert.Equal((int)WelveVex.ScanDevice.Base.DataMatrixSize.S8x32, semiSettings.Size);

            A.BarcodeDialogVM macro = DialogWithKind(BarcodeType.MacroPDF417);
            macro.NumberOfRows = 12;
            macro.NumberOfColumns = 4;
            PDF417BarcodeSetting pdf = Assert.IsType<MacroPDF417BarcodeSetting>(macro.GetBarcodeSettings());
            Assert.Equal(12, pdf.Rows);
            Assert.Equal(4, pdf.Columns);
        }

        [Fact]
        public void PDF417RowsOutsideTheStandardAreRefused()
        {
            A.BarcodeDialogVM dialog = DialogWithKind(BarcodeType.PDF417);
            var tooFew = new InputValidationArgs<int> { Value = 2 };
            var enough = new InputValidationArgs<int> { Value = 3 };

            dialog.CustomRowValidationCommand(tooFew);
            Assert.False(tooFew.IsValid);
            Assert.Equal(0, dialog.NumberOfRows);

            dialog.CustomRowValidationCommand(enough);
            Assert.True(enough.IsValid);
            Assert.Equal(3, dialog.NumberOfRows);
        }
    }
}
