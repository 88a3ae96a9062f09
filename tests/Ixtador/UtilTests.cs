using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Ixtador.Framework.Barcode;
using Xunit;
using BarcodeHumanReadableData = WelveVex.ScanDevice.Base.BarcodeHumanReadableData;

namespace Tests.Ixtador
{
    public class BarcodeSettingsTests
    {
        [Fact]
        public void LinearSettingsBuildTheGeneratorSpecBlock()
        {
            var settings = new LinearBarcodeSettings
            {
                BarcodeType = BarcodeType.Code39, XDimensionInPixel = 3f, YDimensionInPixel = 2f, CheckDigit = 1,
                HatchPattern = new DotBarcodeHatchPattern(), Foreground = new BarcodeForeground { Logo = "GS One" },
            };
            settings.LinearBarcode.MagnificationFactor = 2f;
            settings.LinearBarcode.Dimension = new SizeF(10f, 40f);
            settings.Foreground.FontProperties.FamilyName = "Arial";

            IntPtr block = settings.ToLinearBarcodeData();
            var spec = Marshal.PtrToStructure<Code39Spec>(block);
            var text = Marshal.PtrToStructure<HumanReadableSettings>(spec.humanReadableSpec);
            Marshal.FreeHGlobal(spec.humanReadableSpec);
            Marshal.FreeHGlobal(block);

            Assert.Equal(6f, spec.horizontalSpacing);
            Assert.Equal(80f, spec.verticalSpacing);
            Assert.Equal(BarcodeHatchStyle.SingleGap, spec.iSHP1GridStyle);
            Assert.Equal(1, spec.fillZerosFlag);
            Assert.Equal(1, (int)spec.checkDigit);
            Assert.Equal("Arial", text.fontName);
            // A standard logo's name stays bare while no Logos folder stands beside the program.
            Assert.Equal("GS One", text.logoPath);
        }

        [Fact]
        public void QRCodeSettingsGuardTheirTypeAndCopyTheirPattern()
        {
            var qr = new QRCodeSettings { Text = "ABC", HatchPattern = new LineBarcodeHatchPattern { StartPoint = true, Spacing = 0.01f } };
            Assert.Throws<ArgumentOutOfRangeException>(() => qr.BarcodeType = BarcodeType.DataMatrix);
            Assert.Throws<NotSupportedException>(() => qr.QuietZoneWidth = 1f);

            var copy = (QRCodeSettings)qr.Clone();
            Assert.NotSame(qr.HatchPattern, copy.HatchPattern);

            var stream = new MemoryStream();
            qr.Serialize(new BinaryWriter(stream), 3.7f);
            stream.Position = 0;
            var back = new QRCodeSettings();
            back.Deserialize(new BinaryReader(stream), 3.7f);
            var line = Assert.IsType<LineBarcodeHatchPattern>(back.HatchPattern);
            Assert.True(line.StartPoint);
            Assert.Equal(3, line.ToGapPoints());
            Assert.Equal("ABC", back.Text);
            Assert.Equal(2, back.Version);
        }

        [Fact]
        public void HumanReadableDataCloneCopiesTheMarginApart()
        {
            var data = new BarcodeHumanReadableData { FontName = "Arial" };
            data.TextMargin.LeftMargin = 0.1f;
            var clone = data.Clone();
            clone.TextMargin.LeftMargin = 0.2f;
            Assert.Equal(0.1f, data.TextMargin.LeftMargin);
            Assert.Equal("Arial", clone.FontName);
        }
    }
}
