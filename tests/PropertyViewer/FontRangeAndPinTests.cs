using System;
using System.IO;
using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.PropertyViewer
{
    public class FontRangeAndPinTests
    {
        [Fact]
        public void AVectorFontsCodesFormRunsAndAHersheyFontCoversItsLines()
        {
            string name = "t" + Guid.NewGuid().ToString("N");
            string ovf = Path.Combine(ApplicationFolders.Fonts, name + ".ovf");
            string hof = Path.Combine(ApplicationFolders.Fonts, name + ".hof");
            try
            {
                // The character count, then one 12-byte record a code; the last int points at the records.
                using (var writer = new BinaryWriter(File.Create(ovf)))
                {
                    int[] codes = { 0x41, 0x42, 0x43, 0x50, 0x51 };
                    writer.Write(codes.Length);
                    foreach (int code in codes)
                    {
                        writer.Write(code);
                        writer.Write(0L);
                    }
                    writer.Write(4);
                }
                var ranges = UnicodeRangeUtilityFunctions.GetUnicodeRanges(name + ".ovf");
                Assert.Equal(new[] { "65-67", "80-81" }, ranges.Select(r => r.Low + "-" + r.High));
                Assert.False(UnicodeRangeUtilityFunctions.FontHasUnicodeRange(name + ".ovf", 0x44, 0x4F));
                Assert.True(UnicodeRangeUtilityFunctions.FontHasUnicodeRange(name + ".ovf", 0x43, 0x44));

                File.WriteAllLines(hof, new[] { "a", "b", "c" });
                var hershey = UnicodeRangeUtilityFunctions.GetUnicodeRanges(name + ".hof").Single();
                Assert.Equal(0, hershey.Low);
                Assert.Equal(3, hershey.High);
            }
            finally
            {
                File.Delete(ovf);
                File.Delete(hof);
            }
        }

        [Fact]
        public void AVectorFontsLastCodeAfterAGapIsARunOfItsOwn()
        {
            string name = "t" + Guid.NewGuid().ToString("N");
            string ovf = Path.Combine(ApplicationFolders.Fonts, name + ".ovf");
            try
            {
                using (var writer = new BinaryWriter(File.Create(ovf)))
                {
                    int[] codes = { 0x41, 0x42, 0x43, 0x50 };
                    writer.Write(codes.Length);
                    foreach (int code in codes)
                    {
                        writer.Write(code);
                        writer.Write(0L);
                    }
                    writer.Write(4);
                }
                var ranges = UnicodeRangeUtilityFunctions.GetUnicodeRanges(name + ".ovf");
                Assert.Equal(new[] { "65-67", "80-80" }, ranges.Select(r => r.Low + "-" + r.High));
                Assert.False(UnicodeRangeUtilityFunctions.FontHasUnicodeRange(name + ".ovf", 0x44, 0x4F));
            }
            finally
            {
                File.Delete(ovf);
            }
        }

        [Fact]
        public void APinsNewStatusIsReportedWithItsPin()
        {
            // WPF registers the pack: scheme of the status images when it loads; it does not run here.
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
            var pin = new WritePortStatusPageVM(3, "Pin 3", WritePinStatus.Clear, false);
            Assert.False(pin.StatusItems.ContainsKey(WritePinStatus.NoMode));
            Assert.True(new WritePortStatusPageVM(0, "Pin 0", WritePinStatus.NoMode, true).StatusItems.ContainsKey(WritePinStatus.NoMode));

            PinStatusArgs reported = null;
            pin.PinStatusChanged += (sender, e) => reported = e;
            pin.SelectedStatus = WritePinStatus.Set;
            Assert.Equal(3, reported.PinNumber);
            Assert.Equal(WritePinStatus.Set, reported.PinStatus);
        }
    }
}
