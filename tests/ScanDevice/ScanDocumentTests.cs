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

        [Fact]
        public void CycleTimeCountsTheDelaysOfALaserVariable()
        {
            var cut = new LaserParameters { Name = "Cut", MarkingSpeed = 100, JumpSpeed = 1000, MarkDelay = 100000, JumpDelay = 0, RepeatCount = 1 };
            var layer = new ScanLayer { LaserParameters = cut };
            layer.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(20, 0, 0) });
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            document.AddLaserPropertyVariable(cut);
            document.CreateVectorImage("Line", new List<ScanLayer> { layer }, DistanceUnit.Millimeters);

            // A 10 mm jump at 1000 mm/s, a 10 mm mark at 100 mm/s and the variable's 0.1 s mark delay.
            Assert.Equal(0.21f, document.GetEstimatedCycleTime(), 4);
        }

        private static float CycleTime(params ScanLayer[] layers)
        {
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            document.CreateVectorImage("Plate", layers.ToList(), DistanceUnit.Millimeters);
            return document.GetEstimatedCycleTime();
        }

        [Fact]
        public void CycleTimeRepeatsAnArcItsRepeatCountTimes()
        {
            var layers = new[] { 1, 3 }.Select(repeat => new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, RepeatCount = repeat } }).ToList();
            layers.ForEach(layer => layer.AddToShapeList(new ArcShape { CenterPoint = new Point3D(5, 5, 0), Radius = 2, SweepAngle = (float)Math.PI }));
            Assert.Equal(3 * CycleTime(layers[0]), CycleTime(layers[1]), 4);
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

        private static GroupShape Group(params ScanShape[] shapes)
        {
            var group = new GroupShape();
            foreach (ScanShape shape in shapes)
                group.AddShape(shape);
            return group;
        }

        [Fact]
        public void AGroupAwayFromTheOriginIsBoundedByItsMembersOnly()
        {
            var box = new BoundingBox();
            Assert.True(BoundaryHelper.Boundary(Group(new LineShape { StartPoint = new Point3D(10, 10, 0), EndPoint = new Point3D(20, 30, 0) }), box));
            Assert.Equal(new[] { 10f, 10f, 20f, 30f }, new[] { box.LowerLeftPoint.X, box.LowerLeftPoint.Y, box.UpperRightPoint.X, box.UpperRightPoint.Y });
        }

        [Fact]
        public void DrillLaserParametersKeepTheirStoredUnits()
        {
            var stream = new MemoryStream();
            var source = new LaserParameters(DistanceUnit.Inches, AngleUnit.Degrees, TimeUnit.Seconds) { MarkingSpeed = 4 };
            CommnadSerializationHelper.SerializeLaserParameters(source, new BinaryWriter(stream));
            stream.Position = 0;

            LaserParameters read = CommnadSerializationHelper.DeserializeLaserParameters(new BinaryReader(stream), 40.04f);
            Assert.Equal(DistanceUnit.Inches, read.DistanceUnit);
            Assert.Equal(AngleUnit.Degrees, read.AngleUnit);
            Assert.Equal(TimeUnit.Seconds, read.TimeUnit);
            Assert.Equal(4f, read.MarkingSpeed);
            Assert.Equal(stream.Length, stream.Position);
        }

        private static DrillShapeScanCommand ReadBack(DrillShapeScanCommand command, out MemoryStream stream)
        {
            stream = new MemoryStream();
            command.Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new DrillShapeScanCommand();
            read.Deserialize(new BinaryReader(stream), 40.04f);
            return read;
        }

        [Fact]
        public void ADrillCommandReadsThePatternAfterAShotWithoutBursts()
        {
            var shot = new PointAndShootDrillShapePattern(0.5f, new LaserParameters());
            var spiral = new SpiralDrillShapePattern(0.1f, 0.4f, 0.05f, 2, 3, true, true, false, 0, new LaserParameters());
            var command = new DrillShapeScanCommand(new List<DrillPoint> { new DrillPoint { X = 1, Y = 2, Radius = 0.3f } }, new DrillPattern[] { shot, spiral });

            DrillShapeScanCommand read = ReadBack(command, out MemoryStream stream);
            Assert.Equal(0.4f, Assert.IsType<SpiralDrillShapePattern>(read.Patterns[1]).OuterRadius);
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void ADrillCommandKeepsItsSpiralRotations()
        {
            var spiral = new SpiralDrillShapePattern(0.1f, 0.4f, 0.05f, 2, 3, true, true, false, 0, new LaserParameters());
            var command = new DrillShapeScanCommand(new List<DrillPoint> { new DrillPoint { X = 1, Y = 2 } }, new DrillPattern[] { spiral });

            var read = Assert.IsType<SpiralDrillShapePattern>(Assert.Single(ReadBack(command, out _).Patterns));
            Assert.Equal(2f, read.InnerRotations);
            Assert.Equal(3f, read.OuterRotations);
        }

        [Fact]
        public void DynamicTextCommandWithNoMatrixSavesTheIdentity()
        {
            // A newly built command has no matrix.
            var command = new DynamicTextScanCommand { Location = new Point3D(1, 2, 0), DefaultText = "A" };
            var stream = new MemoryStream();
            command.Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new DynamicTextScanCommand();
            read.Deserialize(new BinaryReader(stream), 40.04f);
            Assert.True(read.TransformationMatrix.IsIdentity);
        }

        [Fact]
        public void DynamicArcTextCommandWithNoMatrixSavesTheIdentity()
        {
            // A newly built command has no matrix.
            var command = new DynamicArcTextScanCommand { Center = new Point3D(1, 2, 0), DefaultText = "A" };
            var stream = new MemoryStream();
            command.Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new DynamicArcTextScanCommand();
            read.Deserialize(new BinaryReader(stream), 40.04f);
            Assert.True(read.TransformationMatrix.IsIdentity);
        }

        [Fact]
        public void AStoredLayerKeepsItsDotCircleBarcodeDotDuration()
        {
            var layer = new ScanLayer();
            layer.AddToShapeList(new DataMatrixBarcodeShape { Text = "A", HatchPattern = WelveVex.ScanDevice.BarcodeHatchPattern.CreateDotCircleHatchPattern(0.2f, 12, 40) });
            var stream = new MemoryStream();
            layer.Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new ScanLayer();
            read.Deserialize(new BinaryReader(stream));
            var pattern = (WelveVex.ScanDevice.DotCircleBarcodeHatchPattern)((DataMatrixBarcodeShape)Assert.Single(read.ShapeList)).HatchPattern;
            Assert.Equal(40, pattern.DotDuration);
        }

        [Fact]
        public void ADotCircleScanHatchPatternKeepsItsDotDuration()
        {
            var stream = new MemoryStream();
            SciBarcodeHatchPattern.CreateDotCircleHatchPattern(0.2f, 12, 40).Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new SciDotCircleBarcodeHatchPattern();
            read.Deserialize(new BinaryReader(stream), ScanningInformation.LatestVersion);
            Assert.Equal(40, read.DotDuration);
        }

        [Fact]
        public void LaserVariablePipelineDelayKeepsItsFractionInSeconds()
        {
            var variable = new LaserVariable(new LaserParameters { PipelineDelay = 250 });
            variable.SetTimeUnit(TimeUnit.Seconds);
            Assert.Equal(0.00025f, variable.PipelineDelay, 6);
        }

        [Fact]
        public void LaserParametersPipelineDelayKeepsItsFractionInSeconds()
        {
            var parameters = new LaserParameters { PipelineDelay = 250 };
            parameters.SetTimeUnit(TimeUnit.Seconds);
            Assert.Equal(0.00025f, parameters.PipelineDelay, 6);
        }

        [Fact]
        public void ADynamicTextCloneKeepsItsTagEvaluationTextBoxAndAlignment()
        {
            var text = new DynamicTextShape { EvaluateVariableTags = true, TextBoxWidth = 30, TextBoxLocation = new Point3D(1, 2, 0), TextVerticalAlign = TextVerticalAlign.Bottom };
            var clone = (DynamicTextShape)text.Clone();
            Assert.True(clone.EvaluateVariableTags);
            Assert.Equal(30f, clone.TextBoxWidth);
            Assert.Equal(2f, clone.TextBoxLocation.Y);
            Assert.Equal(TextVerticalAlign.Bottom, clone.TextVerticalAlign);
        }

        [Fact]
        public void ADynamicArcTextCloneKeepsItsTagEvaluation()
        {
            Assert.True(((DynamicArcTextShape)new DynamicArcTextShape { EvaluateVariableTags = true }.Clone()).EvaluateVariableTags);
        }

        [Fact]
        public void AnEllipseClonesBeforeItsRatioIsSet()
        {
            Assert.Equal(0f, ((EllipseShape)new EllipseShape().Clone()).RatioMinorMajor);
        }

        [Fact]
        public void AnEllipticalArcClonesBeforeItsRatioIsSet()
        {
            Assert.Equal(0f, ((EllipticalArcShape)new EllipticalArcShape().Clone()).RatioMinorMajor);
        }

        [Fact]
        public void ARasterImageCloneKeepsItsPulsePeriodAndLeads()
        {
            var raster = (RasterImageShape)new RasterImageShape { PulsePeriod = 20, LeadIn = 1.5f, LeadOut = 2.5f, RasterLineOffsetX = 0.25f }.Clone();
            Assert.Equal(new[] { 20f, 1.5f, 2.5f, 0.25f }, new[] { raster.PulsePeriod, raster.LeadIn, raster.LeadOut, raster.RasterLineOffsetX });
        }

        private static ScanDocument Reloaded(ScanDocument document)
        {
            var stream = new MemoryStream();
            document.StoreScanDocument(stream);
            byte[] data = stream.ToArray();
            var holder = ScanDocument.DeserializeScanShapesAndScanInformation(data);
            ScanDocument reloaded = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            var reader = new BinaryReader(new MemoryStream(data));
            reader.BaseStream.Seek(holder.ScanDocumentDataStartIndex, SeekOrigin.Begin);
            reloaded.Deserialize(reader);
            return reloaded;
        }

        [Fact]
        public void AStoredRasterImageKeepsItsLeadPixelsColor()
        {
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            VectorImage image = document.CreateVectorImage("Raster", DistanceUnit.Millimeters);
            image.SetLaserProperties(new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000 });
            var raster = new RasterImageShape { RawImageData = Enumerable.Repeat((byte)128, 8).ToArray(), Width = 2, Height = 2, DotsPerUnitLengthHorizontal = 1, DotsPerUnitLengthVertical = 1, PixelModulation = PixelModulation.JumpAndFire, LeadPixelsColor = 7 };
            image.AddRasterImage(raster);
            ScanDocument reloaded = Reloaded(document);
            Assert.Equal(7, raster.LeadPixelsColor);
            var stored = (RasterImageShape)Assert.Single(reloaded.GetVectorImages()).LayerList.SelectMany(l => l.ShapeList).Single();
            Assert.Equal(7, stored.LeadPixelsColor);
        }

        [Fact]
        public void ASpiralClonesBeforeItsOuterRadiusIsSet()
        {
            Assert.Equal(0f, ((SpiralShape)new SpiralShape().Clone()).OuterRadius);
        }

        [Fact]
        public void AHatchMapHandedBackToItsTextShapeIsKept()
        {
            var text = new TextShape();
            text.AddToMapCharHatchToLaserParams(new Dictionary<int, LaserParameters> { { 1, new LaserParameters { MarkingSpeed = 300 } } });
            text.AddToMapCharHatchToLaserParams(text.GetMapCharHatchToLaserParams());
            Assert.Equal(300f, text.GetMapCharHatchToLaserParams()[1].MarkingSpeed);
        }

        [Fact]
        public void ALayersGroupIsMarkedAndAGroupInsideAGroupIsRecordedOnce()
        {
            var layer = new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000 } };
            layer.AddToShapeList(Group(new LineShape { StartPoint = new Point3D(0, 0, 0), EndPoint = new Point3D(10, 0, 0) }));
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            VectorImage image = document.CreateVectorImage("Group", new List<ScanLayer> { layer }, DistanceUnit.Millimeters);
            Assert.Equal(ScanCommandType.Line, Assert.Single(Commands(image.ScanCommandSets)).ScanCommandType);

            VectorImage nested = document.CreateVectorImage("Nested", DistanceUnit.Millimeters);
            nested.AddGroup(Group(Group(new LineShape { EndPoint = new Point3D(5, 0, 0) }), new LineShape { EndPoint = new Point3D(0, 5, 0) }));
            Assert.Single(nested.LayerList.SelectMany(l => l.ShapeList));
            Assert.Equal(2, Commands(nested.ScanCommandSets).Count());
        }

        [Fact]
        public void AnEmptyImageHasNoCycleTime()
        {
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            document.CreateVectorImage("Empty", DistanceUnit.Millimeters);
            Assert.Equal(0f, document.GetEstimatedCycleTime());
        }

        [Fact]
        public void AReloadedDocumentCountsItsGroupsInTheCycleTime()
        {
            var cycleTimes = new List<float>();
            foreach (bool grouped in new[] { false, true })
            {
                ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
                VectorImage image = document.CreateVectorImage("Line", DistanceUnit.Millimeters);
                var line = new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(20, 0, 0) };
                if (grouped)
                    image.AddGroup(Group(line));
                else
                    image.AddLine(line);
                cycleTimes.Add(Reloaded(document).GetEstimatedCycleTime());
            }

            Assert.True(cycleTimes[0] > 0);
            Assert.Equal(cycleTimes[0], cycleTimes[1], 4);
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
