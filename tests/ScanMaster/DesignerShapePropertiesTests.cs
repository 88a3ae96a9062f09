using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.AppObject;
using ScanMaster.Customize;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;
using LineBarcodeHatchPattern = Ixtador.Framework.Barcode.LineBarcodeHatchPattern;
using RecordingService = Tests.PropertyViewer.ShapeTreeAndPageBaseTests.RecordingService;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// A text, a barcode and an image made by the 2D project's shape factory, as the
    /// type manager registers it (the framework's own factory ignored), carry the designer's
    /// properties: the page factory sorts them by those and the marking reads them (a dynamic
    /// barcode goes into the scan document as such, the image's raster takes its properties' 300
    /// dpi; a dynamic text stops at the native font engine, which measures it).
    /// </summary>
    public class DesignerShapePropertiesTests
    {
        [Fact]
        public void ShapesMadeOnTheCanvasCarryTheDesignersPropertiesToThePagesAndTheMarking()
        {
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
            ShapeFactory.IgnoreDefaultFactory = true;
            try
            {
                var text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
                var barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                barcode.BarcodeSettings.HatchPattern = new LineBarcodeHatchPattern();
                var image = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
                image.ImageWidth = 8;
                image.ImageHeight = 6;

                var factory = new PropertyPageTwoDViewModel { Shape2DPropertyPageService = new RecordingService() };
                factory.SetShapeList(new IxtadorShape[] { text, barcode, image });
                Assert.Equal(new IxtadorShape[] { text, barcode, image }, factory.ShapeLists.Skip(1).Select(list => Assert.Single(list).Shape));
                Assert.IsType<AllShapesPropertyPageVM>(factory.PropertyPageVM);

                text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic = true;
                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                barcodeProperties.IsDynamic = true;
                barcodeProperties.VariableName = "code";
                var project = new ScanProject();
                var unit = new Unit(UnitType.Millimeter);
                ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType), true);
                VectorImage vectorImage = document.CreateVectorImage("Plate", VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType));
                System.Action<IxtadorShape> mark = shape => VectorDocumentUtil.ProcessMarkingAShape(shape, new LaserSettings(), new LaserProperties(), VectorDocumentUtil.GetSerialNumberVariableSettings(shape, project), 0f, vectorImage, project.ProjectSettings, unit, true);
                // The dynamic text is measured by the native font engine, which is not here.
                Assert.Contains("Ixtador.Ttf", Assert.Throws<System.DllNotFoundException>(() => mark(text)).Message);
                mark(barcode);
                Assert.Equal(ScanCommandType.LinearBarcode, vectorImage.ScanCommandSets.SelectMany(set => set.ScanCommands).Single().ScanCommandType);
                // The image's raster shape (its pixels are ImageMagick's, whose native library is
                // not loaded beside Mono's GDI+ here).
                Assert.Equal(300f / 25.4f, A.ShapeImageUtil.GetRasterImageShape(image, new LaserProperties(), 0f, unit, true).DotsPerUnitLengthHorizontal, 3);
            }
            finally
            {
                ShapeFactory.IgnoreDefaultFactory = false;
            }
        }

        /// <summary>
        /// A mirrored image's raster starts at the corner that is lower left after the mirror,
        /// since the raster spans its absolute width and height up and right from there.
        /// </summary>
        [Fact]
        public void AMirroredImagesRasterStartsAtItsLowerLeftCorner()
        {
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
            ShapeFactory.IgnoreDefaultFactory = true;
            try
            {
                var image = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
                image.Location = new IxtadorPoint(10, 20);
                var unit = new Unit(UnitType.Millimeter);

                image.ImageWidth = -8;
                image.ImageHeight = 6;
                var location = A.ShapeImageUtil.GetRasterImageShape(image, new LaserProperties(), 0f, unit, true).Location;
                Assert.Equal(new[] { 2f, 20f }, new[] { location.X, location.Y });

                image.ImageWidth = 8;
                image.ImageHeight = -6;
                location = A.ShapeImageUtil.GetRasterImageShape(image, new LaserProperties(), 0f, unit, true).Location;
                Assert.Equal(new[] { 10f, 14f }, new[] { location.X, location.Y });
            }
            finally
            {
                ShapeFactory.IgnoreDefaultFactory = false;
            }
        }
    }
}
