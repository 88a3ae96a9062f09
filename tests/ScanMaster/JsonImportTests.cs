using System;
using System.IO;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanMasterPart
{
    // The designer's JSON drawing read by JsonReader (FileReaderHelper's reader of
    // .json files) and marked through ScanDeviceShapeConverter: a quarter arc, and an elliptical
    // arc whose axes are equal, are marked as those arcs, not as whole circles; circles and
    // ellipses as whole ones.
    public class JsonImportTests
    {
        [Fact]
        public void ArcsAreMarkedAsArcs()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, "{\"Unit\":\"mm\",\"LayerList\":[{\"Name\":\"Plate\",\"Shapes\":["
                + "{\"ShapeType\":\"IxtadorArc\",\"Point\":[20.0,10.0,0.0],\"Radius\":5.0,\"StartAngle\":0.0,\"SweepAngle\":90.0},"
                + "{\"ShapeType\":\"IxtadorEllipticalArc\",\"Point\":[0.0,0.0,0.0],\"MajorLength\":4.0,\"StartAngle\":90.0,\"SweepAngle\":-90.0}]}]}");
            var laserProperties = new LaserProperties();
            ShapeDocument drawing = new JsonReader().Read(path, new Unit(UnitType.Pixel), ref laserProperties);
            File.Delete(path);

            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            VectorImage image = document.CreateVectorImage("Plate", DistanceUnit.Millimeters);
            foreach (IxtadorShape shape in drawing.LayerList[0].ShapeList)
            {
                ScanDeviceShapeConverter.AddShape(image, (IxtadorEllipticalArc)shape, 0f, 0.01f);
            }

            var commands = image.ScanCommandSets.SelectMany(set => set.ScanCommands).Cast<EllipticalArcScanCommand>().ToList();
            Assert.Equal(new[] { 20f, 10f, 5f }, new[] { commands[0].CenterPoint.X, commands[0].CenterPoint.Y, commands[0].MajorAxisLength });
            Assert.Equal((float)Math.PI / 2, commands[0].SweepAngle, 4);
            Assert.Equal(new[] { (float)Math.PI / 2, -(float)Math.PI / 2 }, new[] { commands[1].StartAngle, commands[1].SweepAngle });
        }

        // A circle and a clockwise ellipse are read as one turn (2π, as the shapes' angles are in
        // radians), the ellipse with the ellipse manipulator, and marked as a whole circle and a
        // whole ellipse turning their way.
        [Fact]
        public void CirclesAndEllipsesAreReadAndMarkedAsOneTurn()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, "{\"Unit\":\"mm\",\"LayerList\":[{\"Name\":\"Plate\",\"Shapes\":["
                + "{\"ShapeType\":\"IxtadorCircle\",\"Point\":[0.0,0.0,0.0],\"Radius\":5.0},"
                + "{\"ShapeType\":\"IxtadorEllipse\",\"Point\":[20.0,0.0,0.0],\"MajorLength\":10.0,\"MinorLength\":4.0,\"AxisAngle\":30.0,\"Clockwise\":true}]}]}");
            var laserProperties = new LaserProperties();
            ShapeDocument drawing = new JsonReader().Read(path, new Unit(UnitType.Pixel), ref laserProperties);
            File.Delete(path);

            var circle = (IxtadorEllipticalArc)drawing.LayerList[0].ShapeList[0];
            var ellipse = (IxtadorEllipticalArc)drawing.LayerList[0].ShapeList[1];
            Assert.Equal(2 * Math.PI, circle.SweepAngle, 5);
            Assert.Equal(-2 * Math.PI, ellipse.SweepAngle, 5);
            Assert.Equal(IxtadorManipulatorType.Ellipse, ellipse.Manipulator.ManipulatorType);

            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            VectorImage image = document.CreateVectorImage("Plate", DistanceUnit.Millimeters);
            ScanDeviceShapeConverter.AddShape(image, circle, 0f, 0.01f);
            ScanDeviceShapeConverter.AddShape(image, ellipse, 0f, 0.01f);

            var commands = image.ScanCommandSets.SelectMany(set => set.ScanCommands).Cast<EllipticalArcScanCommand>().ToList();
            Assert.Equal(new[] { 5f, 1f, (float)(2 * Math.PI) }, new[] { commands[0].MajorAxisLength, commands[0].RatioMinorMajor, commands[0].SweepAngle });
            Assert.Equal(new[] { 10f, 0.4f, (float)(-2 * Math.PI) }, new[] { commands[1].MajorAxisLength, commands[1].RatioMinorMajor, commands[1].SweepAngle });
            Assert.Equal(Math.PI / 6, commands[1].AxisAngle, 5);
        }

        // A polyline whose vertices are written as whole numbers (JSON integers) is read with
        // those coordinates; the reader took each coordinate as a boxed float and threw.
        [Fact]
        public void APolylineWithWholeNumberVerticesIsRead()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, "{\"Unit\":\"mm\",\"LayerList\":[{\"Name\":\"Plate\",\"Shapes\":["
                + "{\"ShapeType\":\"IxtadorPolyline\",\"Vertices\":[[0,0,0],[10,0,0],[10,5,0]],\"Closed\":true}]}]}");
            var laserProperties = new LaserProperties();
            ShapeDocument drawing = new JsonReader().Read(path, new Unit(UnitType.Pixel), ref laserProperties);
            File.Delete(path);

            var polyline = (IxtadorPolyline)drawing.LayerList[0].ShapeList[0];
            Assert.Equal(new[] { 0f, 10f, 10f, 0f, 0f, 5f }, polyline.Vertices.Select(v => v.X).Concat(polyline.Vertices.Select(v => v.Y)).ToArray());
            Assert.True(polyline.Closed);
        }

        // The project editor (TwoDScanProjectEditorVM.ImportNewDrawingData) hands the reader the image's defaults of
        // the project's laser type (LaserPropertyUtil.GetLaserProperties) and gives the new image
        // what the reader leaves in them: the drawing's image laser properties (its wobble) over
        // those defaults. TwoDScanProjectEditorVM (a WPF view's editor) does not load here, and FileReaderHelper
        // names the read layers through hidden strings, so the reader is run as it hands on.
        [Fact]
        public void TheDrawingsImageLaserPropertiesComeOverTheImagesDefaults()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, "{\"Unit\":\"mm\",\"LaserProperties\":{\"Type\":\"constantfluencecircular\",\"WobbleThickness\":0.5,\"WobbleOverlapPercentage\":20.0},"
                + "\"LayerList\":[{\"Name\":\"Plate\",\"Shapes\":[{\"ShapeType\":\"IxtadorCircle\",\"Point\":[0.0,0.0,0.0],\"Radius\":5.0}]}]}");
            var settings = new LaserSettings();
            settings.Config.Default.ModulationFrequencyDefault = 30000;
            LaserProperties laserProperties = LaserPropertyUtil.GetLaserProperties(settings, new Unit(UnitType.Millimeter));
            new JsonReader().Read(path, new Unit(UnitType.Pixel), ref laserProperties);
            File.Delete(path);

            Assert.Equal(30000f, laserProperties.ModulationFrequency);
            Assert.Equal(new[] { 0.5f, 20f }, new[] { laserProperties.WobbleThickness, laserProperties.WobbleOverlapPercentage });
            Assert.IsType<ConstantFluenceCircularWobblePattern>(laserProperties.WobblePattern);
        }
    }
}
