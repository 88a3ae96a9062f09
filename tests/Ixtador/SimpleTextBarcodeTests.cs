using System.IO;
using Ixtador.Framework;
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
