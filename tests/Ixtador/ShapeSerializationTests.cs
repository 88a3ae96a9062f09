using System.IO;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.Ixtador
{
    /// <summary>
    /// Shapes written at a document version read back at that version, as a document's reader
    /// hands its stored version down to its shapes.
    /// </summary>
    public class ShapeSerializationTests
    {
        private static T Reopened<T>(T shape, float version) where T : IxtadorShape
        {
            var stream = new MemoryStream();
            shape.Serialize(new BinaryWriter(stream), version);
            var reopened = (T)ShapeFactory.CreateShape(shape.ShapeType);
            reopened.Deserialize(new BinaryReader(new MemoryStream(stream.ToArray())), version);
            return reopened;
        }

        [Fact]
        public void DataMatrixBarcodeOfAVersionBefore3ReadsBackAsDataMatrix()
        {
            var barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
            barcode.BarcodeSettings = new DataMatrixSettings { Text = "AB12", Size = 12, DataFormat = 2 };

            var settings = Assert.IsType<DataMatrixSettings>(Reopened(barcode, 2.5f).BarcodeSettings);
            Assert.Equal(new[] { 12, 2 }, new[] { settings.Size, settings.DataFormat });
        }

        [Fact]
        public void SemiAndMacroPdf417BarcodesKeepTheirKindWhenReopenedOrDuplicated()
        {
            var semi = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
            semi.BarcodeSettings = new SEMI_T7_0516Settings { Text = "AB12", Size = 12 };
            var macro = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
            macro.BarcodeSettings = new MacroPDF417BarcodeSetting { Text = "AB12", FileName = "plate" };

            Assert.Equal(12, Assert.IsType<SEMI_T7_0516Settings>(Reopened(semi, FileHeader.Version).BarcodeSettings).Size);
            Assert.Equal("plate", Assert.IsType<MacroPDF417BarcodeSetting>(Reopened(macro, FileHeader.Version).BarcodeSettings).FileName);
            Assert.IsType<SEMI_T7_0516Settings>(((IxtadorBarcode)semi.Clone()).BarcodeSettings);
            Assert.IsType<MacroPDF417BarcodeSetting>(((IxtadorBarcode)macro.Clone()).BarcodeSettings);
        }

        [Fact]
        public void LineOfAVersionBefore2Point3ReadsBackItsEnds()
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint = new IxtadorPoint(3f, 4f);

            var reopened = Reopened(line, 2.0f);
            Assert.Equal(new[] { 0f, 0f, 3f, 4f }, new[] { reopened.StartPoint.X, reopened.StartPoint.Y, reopened.EndPoint.X, reopened.EndPoint.Y });
        }

        [Fact]
        public void PathTextOfAVersionBefore15Point4ReadsBackItsLayout()
        {
            var text = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
            text.Text = "AB";
            text.PathTextDeform = true;
            text.PathTextSpace = 0.5f;
            text.StartOffset = 0.25f;

            var reopened = Reopened(text, IxtadorVersion.Version1000);
            Assert.True(reopened.PathTextDeform);
            Assert.Equal(new[] { 0.5f, 0.25f }, new[] { reopened.PathTextSpace, reopened.StartOffset });
        }
    }
}
