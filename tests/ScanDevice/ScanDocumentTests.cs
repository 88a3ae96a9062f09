using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanDevice
{
    // Text (static, dynamic or on an arc) and static barcodes are laid out by native engines that
    // are not here (Ixtador.Ttf.dll, Ixtador.Barcode.dll): the document takes its barcode as a
    // dynamic one, which the controller draws.
    public class ScanDocumentTests
    {
        private static ScanDocument CreateDocument(DistanceUnit unit, out VectorImage image)
        {
            var marking = new ScanLayer { LayerName = "Marking", LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, MarkDelay = 0, JumpDelay = 0, PolyDelay = 0, RepeatCount = 1 } };
            marking.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(20, 0, 0) });
            marking.AddToShapeList(new ArcShape { CenterPoint = new Point3D(5, 5, 0), Radius = 2, SweepAngle = (float)Math.PI });
            var outline = new ScanLayer { LayerName = "Outline" };
            var polyline = new PolylineShape();
            polyline.AddVertex(new Point3D(0, 0, 0));
            polyline.AddVertex(new Point3D(1, 1, 0));
            polyline.AddVertex(new Point3D(2, 0, 0));
            outline.AddToShapeList(polyline);

            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(unit, true);
            image = document.CreateVectorImage("Plate", new List<ScanLayer> { marking, outline }, unit);
            var barcode = new LinearBarcodeShape { Text = "12345", Location = new Point3D(0, 30, 0), Height = 5, Width = 20 };
            barcode.HumanReadableData.FontName = "Arial";
            image.AddDynamicBarcode(barcode, "Serial");
            return document;
        }

        private static IEnumerable<ScanCommand> Commands(IEnumerable<ScanCommandSet> sets) => sets.SelectMany(set => set.ScanCommands);

        [Fact]
        public void OfflineDocumentBuildsItsLayersIntoScanCommands()
        {
            CreateDocument(DistanceUnit.Inches, out VectorImage image);

            Assert.Equal(DistanceUnit.Inches, image.DistanceUnit);
            var commands = Commands(image.ScanCommandSets).ToList();
            Assert.Equal(new ScanCommandType[] { ScanCommandType.Line, ScanCommandType.EllipticalArc, ScanCommandType.Polyline, ScanCommandType.LinearBarcode }, commands.Select(c => c.ScanCommandType).ToArray());
            var line = (LineScanCommand)commands[0];
            Assert.Equal(20f, line.Endpoint.X);
            Assert.Equal(2f, ((EllipticalArcScanCommand)commands[1]).MajorAxisLength);
            Assert.Equal(3, ((PolylineScanCommand)commands[2]).Vertices.Count);
            var barcode = (LinearBarcodeScanCommand)commands[3];
            Assert.Equal("Serial", barcode.VariableName);
            Assert.Equal("12345", barcode.Text);
        }

        [Fact]
        public void StoredDocumentReadsBackItsImageAndCommands()
        {
            ScanDocument document = CreateDocument(DistanceUnit.Millimeters, out VectorImage image);
            var stream = new MemoryStream();
            document.StoreScanDocument(stream);
            byte[] data = stream.ToArray();

            // The steps ScanDeviceManager.CreateScanDocument(device, data) takes once a device is
            // there: the scanning information first, then the document's own block.
            var holder = ScanDocument.DeserializeScanShapesAndScanInformation(data);
            Assert.Equal(ScanningInformationDeserializingStatus.Success, holder.Status);
            ScanningImage stored = Assert.Single(holder.ScanInformationData.ScanningImages);
            Assert.Equal("Plate", stored.Name);
            Assert.Equal(Commands(image.ScanCommandSets).Select(c => c.ScanCommandType), Commands(stored.ScanCommandSets).Select(c => c.ScanCommandType));

            ScanDocument reloaded = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            var reader = new BinaryReader(new MemoryStream(data));
            reader.BaseStream.Seek(holder.ScanDocumentDataStartIndex, SeekOrigin.Begin);
            reloaded.Deserialize(reader);
            VectorImage reloadedImage = Assert.Single(reloaded.GetVectorImages());
            Assert.Equal("Plate", reloadedImage.Name);
            Assert.Equal(new[] { "Marking", "Outline" }, reloadedImage.LayerList.Select(layer => layer.LayerName));
            Assert.Equal(20f, ((LineShape)reloadedImage.LayerList[0].ShapeList[0]).EndPoint.X);
        }

        [Fact]
        public void CycleTimeAddsJumpAndMarkOfTheLayerSpeeds()
        {
            var layer = new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, MarkDelay = 0, JumpDelay = 0, RepeatCount = 2 } };
            layer.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(20, 0, 0) });
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            document.CreateVectorImage("Line", new List<ScanLayer> { layer }, DistanceUnit.Millimeters);

            // A 10 mm jump from the origin at 1000 mm/s and a 10 mm mark at 100 mm/s, twice.
            Assert.Equal(0.22f, document.GetEstimatedCycleTime(), 4);
        }

        private static float CycleTime(params ScanLayer[] layers)
        {
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            document.CreateVectorImage("Plate", layers.ToList(), DistanceUnit.Millimeters);
            return document.GetEstimatedCycleTime();
        }

        [Fact]
        public void CycleTimeMarksAnArcOpenAndJumpsOnFromItsEnd()
        {
            var fast = new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 800, JumpSpeed = 2500 } };
            fast.AddToShapeList(new LineShape { StartPoint = new Point3D(5, 5, 0), EndPoint = new Point3D(65, 5, 0) });
            var polyline = new PolylineShape();
            polyline.AddVertex(new Point3D(65, 5, 0));
            polyline.AddVertex(new Point3D(65, 35, 0));
            polyline.AddVertex(new Point3D(5, 35, 0));
            fast.AddToShapeList(polyline);
            var slow = new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 250, JumpSpeed = 2500 } };
            slow.AddToShapeList(new ArcShape { CenterPoint = new Point3D(35, 20, 0), Radius = 12, SweepAngle = (float)(Math.PI / 2) });
            slow.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 10, 0), EndPoint = new Point3D(10, 30, 0) });
            Assert.InRange(CycleTime(fast, slow), 0.3801f, 0.3811f);

            // No delays: a 10 mm jump to (10, 0) at 1000 mm/s, a half circle of radius 10 and then,
            // from its end (-10, 0) with no jump, a 10 mm line, both marked at 100 mm/s.
            var half = new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, JumpDelay = 0, MarkDelay = 0, PolyDelay = 0 } };
            half.AddToShapeList(new ArcShape { CenterPoint = new Point3D(0, 0, 0), Radius = 10, SweepAngle = (float)Math.PI });
            half.AddToShapeList(new LineShape { StartPoint = new Point3D(-10, 0, 0), EndPoint = new Point3D(-10, 10, 0) });
            Assert.Equal(0.01f + (float)Math.PI * 0.1f + 0.1f, CycleTime(half), 3);
        }

        [Fact]
        public void ConfigurationWithNoDeviceEnabledIsRefused()
        {
            var error = Assert.Throws<ConfigurationLoadingException>(() => new ScanDeviceManager().LoadConfiguration(new StringReader("<Configuration><EnableEC1000>false</EnableEC1000></Configuration>")));
            Assert.Equal(LocalizingResources.ErrorMsg_ScanDeviceManager_NoHardwareManagersFound, error.Message);
        }

        [Fact]
        public void EnabledDeviceWhoseGatewayIsMissingFailsToLoadAndListsNoDevice()
        {
            // Listing devices needs a gateway (the EC1000 and LightningII drivers, 007/008).
            var manager = new ScanDeviceManager();
            var error = Assert.Throws<ScanDeviceGatewayLoadingException>(() => manager.LoadConfiguration(new StringReader("<Configuration><EnableEC1000>true</EnableEC1000></Configuration>")));
            Assert.Contains("WelveVex.ScanDevice.EC1000", error.Message);
            Assert.Empty(manager.GetDeviceList());
            Assert.Throws<InvalidOperationException>(() => manager.InitializeHardware());
        }
    }
}
