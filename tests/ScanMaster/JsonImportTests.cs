using System;
using System.IO;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster;
using ScanMaster.Data.Laser;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Jobs 5 and 9: the designer's JSON drawing read by JsonReader (FileReaderHelper's reader of
    // .json files) and marked through ScanDeviceShapeConverter: a quarter arc, and an elliptical
    // arc whose axes are equal, are marked as those arcs, not as whole circles.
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
    }
}
