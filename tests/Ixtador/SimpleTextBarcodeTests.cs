using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Xunit;

namespace Tests.Ixtador
{
    public class SimpleTextBarcodeTests
    {
        private static byte[] Save(IxtadorSimpleText text, float version)
        {
            var stream = new MemoryStream();
            text.Serialize(new BinaryWriter(stream), version);
            return stream.ToArray();
        }

        private static IxtadorSimpleText Load(byte[] record, float version)
        {
            var text = (IxtadorSimpleText)ShapeFactory.CreateShape(IxtadorShapeType.SimpleText);
            text.Deserialize(new BinaryReader(new MemoryStream(record)), version);
            return text;
        }

        private static IxtadorSimpleText Text()
        {
            var text = (IxtadorSimpleText)ShapeFactory.CreateShape(IxtadorShapeType.SimpleText);
            text.TextString = "AB12";
            text.FontFaceName = "Courier New";
            text.TextHeight = 2.5f;
            text.ScaleX = 3f;
            return text;
        }

        [Fact]
        public void SimpleTextSavedInADocumentLoadsBack()
        {
            var loaded = Load(Save(Text(), FileHeader.Version), FileHeader.Version);

            Assert.Equal("AB12", loaded.TextString);
            Assert.Equal("Courier New", loaded.FontFaceName);
            Assert.Equal(2.5f, loaded.TextHeight);
            Assert.Equal(3f, loaded.ScaleX);
        }

        [Fact]
        public void FirstVersionRecordHasNoScales()
        {
            byte[] first = Save(Text(), IxtadorVersions.FIRST);

            Assert.Equal(Save(Text(), IxtadorVersions.TEXT_STRING).Length - 8, first.Length);
            var loaded = Load(first, IxtadorVersions.FIRST);
            Assert.Equal("AB12", loaded.TextString);
            Assert.Equal(1f, loaded.ScaleX);
        }

        [Fact]
        public void SimpleTextExplodesIntoItsGlyphLinesPlacedAsItsManipulatorPlacesIt()
        {
            var text = Text();
            // The font engine's codes for one glyph stroke: a move to (1, 0), draws to (3, 0) and
            // (3, 1).
            typeof(IxtadorSimpleText).GetField("loadedData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(text, new[] { 0x28, 1, 0, 0x29, 2, 0, 0x29, 0, 1, XYCode.XYCode_EOT });
            typeof(IxtadorSimpleText).GetField("invalidateDataDeserialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(text, false);
            text.Width = 2f;
            text.Height = 3f;
            text.Pivot = new IxtadorPoint(10f, 5f);

            IList<IxtadorShape> lines = ShapeExploder.ExplodeShapes(text, ExplodeOption.DotsAndLines, false, 0.01f).ResultShapes;

            Assert.Equal(new[] { "12,5 16,5", "16,5 16,8" }, lines.Select(line => string.Format(CultureInfo.InvariantCulture, "{0},{1} {2},{3}",
                ((IxtadorLine)line).StartPoint.X, ((IxtadorLine)line).StartPoint.Y, ((IxtadorLine)line).EndPoint.X, ((IxtadorLine)line).EndPoint.Y)));
        }

        [Fact]
        public void LinearBarcodeBarsAreOutlinedAndHatchedAlongTheirDirection()
        {
            var data = new BarcodeData { ModuleRectFloats = new[] { 0f, 0f, 1f, 5f } };
            var settings = new LinearBarcodeSettings { HatchSpacing = 0.5f, LineDirection = BarcodeScanDirection.BottomToTop };

            Assert.Equal(new[] { 0f, 0f, 1f, 0f, 1f, 0f, 1f, 5f, 1f, 5f, 0f, 5f, 0f, 5f, 0f, 0f },
                BarcodeUtil.GetBarlineOutlineData(data, settings));
            Assert.Equal(new[] { 0f, 0f, 0f, 5f, 0.5f, 0f, 0.5f, 5f, 1f, 0f, 1f, 5f },
                BarcodeUtil.GetBarlineFilledData(data, settings));
            settings.LineDirection = BarcodeScanDirection.RightToLeft;
            settings.HatchSpacing = 0f;
            Assert.Equal(new[] { 1f, 2.5f, 0f, 2.5f }, BarcodeUtil.GetBarlineFilledData(data, settings));
        }

        [Fact]
        public void BarcodeWithoutBarsGivesNothingAndTwoDimensionalCodesKeepTheEngineRectangles()
        {
            var data = new BarcodeData { ModuleRectFloats = new[] { 0f, 0f, 1f, 1f } };

            Assert.Empty(BarcodeUtil.GetBarlineFilledData(new BarcodeData(), new LinearBarcodeSettings { HatchSpacing = 1f }));
            Assert.Equal(new[] { 0f, 0f, 1f, 1f }, BarcodeUtil.GetBarlineFilledData(data, new QRCodeSettings()));
            Assert.Equal(16, BarcodeUtil.GetBarlineOutlineData(data, new QRCodeSettings()).Count);
        }
    }
}
