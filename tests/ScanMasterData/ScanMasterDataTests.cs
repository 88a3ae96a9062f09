using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using WelveVex.ScanDevice.Base;
using Xunit;
using CellScanDirection = ScanMaster.Data.Automation.Tiling.CellScanDirection;
using TrayCellScanDirection = ScanMaster.Data.Automation.TrayMarking.CellScanDirection;

namespace Tests.ScanMasterData
{
    public class ScanMasterDataTests
    {
        private static ScanProject SaveAndRead(ScanProject project)
        {
            var stream = new MemoryStream();
            project.Serialize(new BinaryWriter(stream), null, false);
            stream.Position = 0;
            var read = new ScanProject();
            read.Deserialize(new BinaryReader(stream), null, null);
            return read;
        }

        private static IxtadorLine Line(float x1, float y1, float x2, float y2)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Copy(x1, y1, 0);
            line.EndPoint.Copy(x2, y2, 0);
            return line;
        }

        private static string Points(IEnumerable<IxtadorPoint> points)
        {
            return string.Join(" ", points.Select(p => Math.Round(p.X, 3) + "," + Math.Round(p.Y, 3)));
        }

        [Fact]
        public void DrillShapeKeepsItsRecipePatternFromTheRecipeFileAndItsPoints()
        {
            var recipe = new DrillingRecipe { DrillingName = "holes", DrillPattern = new CircleDrillPattern { MaxRadius = 2f, MinRadius = 0.5f } };
            recipe.AddPassRecipe(new CirclePassRecipe());
            string file = Path.GetTempFileName();
            Assert.Equal(string.Empty, recipe.SaveDrillRecipe(file));

            var shape = new DrillShape { UseDrillingRecipe = true };
            shape.DrillRecipeOfUseRecipeMode.LoadDrillRecipe(file);
            shape.AddPoint(1, 2, 0, 0.3f);
            shape.AddPoint(new IxtadorPoint(4, 5));
            var stream = new MemoryStream();
            shape.Serialize(new BinaryWriter(stream), 41f);
            stream.Position = 0;
            var read = new DrillShape();
            read.Deserialize(new BinaryReader(stream), 41f);

            Assert.Equal("1,2 4,5", Points(read.DrillPointList));
            Assert.Equal(0.3f, read.DrillPointList[0].Radius);
            DrillingRecipe readRecipe = read.DrillRecipeOfUseRecipeMode;
            var circle = Assert.IsType<CircleDrillPattern>(readRecipe.DrillPattern);
            Assert.Equal(2f, circle.MaxRadius);
            Assert.IsType<CirclePassRecipe>(Assert.Single(readRecipe.PassRecipeList));
            readRecipe.SetDistanceUnit(DistanceUnit.Inches);
            Assert.Equal(2f / 25.4f, circle.MaxRadius, 4);
        }

        [Fact]
        public void LeadInAndOutOfAClosedPathLieOutsideItAtTheMiddleOfItsLongestSide()
        {
            var path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            path.StartPointOfPath = new IxtadorPoint(0, 0);
            path.AddSubpaths(new Subpath[] { new PolylineSubpath(new List<IxtadorPoint> { new IxtadorPoint(0, 0), new IxtadorPoint(20, 0), new IxtadorPoint(20, 10), new IxtadorPoint(0, 10) }) });
            path.Closed = true;
            var properties = new LILOProperties();
            properties.UserInputData.LeadInOutDirectionMode = LILODirectionMode.Outer;
            var lead = (LILOLineInfo)properties.UserInputData.LeadInOutData;
            lead.StartLILOLength = lead.EndLILOLength = 2;
            lead.StartPointAngle = lead.EndPointAngle = (float)(Math.PI / 3);

            Assert.True(LeadInOutUtil.CreateLeadInOut(path, properties, new List<ShapeOffsetHolder>()));
            LeadInOutUtil.GenerateShapeLILOResults(path, properties, out IxtadorShape leadIn, out IxtadorShape leadOut);

            Assert.Equal(0.5f, properties.StartParameter.ParameterValue);
            Assert.Equal("9,-1.732 10,0", Points(new[] { ((IxtadorLine)leadIn).StartPoint, ((IxtadorLine)leadIn).EndPoint }));
            Assert.Equal("10,0 11,-1.732", Points(new[] { ((IxtadorLine)leadOut).StartPoint, ((IxtadorLine)leadOut).EndPoint }));
        }

        [Fact]
        public void ALineLeadInIsPlacedOnAClosedPolylineThatHasNoLeadsYet()
        {
            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Vertices.AddRange(new[] { new IxtadorPoint(0, 0), new IxtadorPoint(20, 0), new IxtadorPoint(20, 10), new IxtadorPoint(0, 10) });
            polyline.Closed = true;
            var properties = new LILOProperties();
            properties.UserInputData.LeadInOutDirectionMode = LILODirectionMode.Outer;
            var lead = (LILOLineInfo)properties.UserInputData.LeadInOutData;
            lead.StartLILOLength = lead.EndLILOLength = 2;
            lead.StartPointAngle = lead.EndPointAngle = (float)(Math.PI / 3);

            Assert.True(LeadInOutUtil.CreateLeadIn(polyline, properties, new IxtadorPoint(10, 0), new List<ShapeOffsetHolder>()));

            Assert.Equal(2f, ((LILOLineInfo)properties.ResultLeadInOutData).StartLILOLength, 3);
        }

        [Fact]
        public void SerialNumberWithDateCodeAndCounterKeepsItsAdvancedCountInTheSavedProject()
        {
            var serial = new SerialNumberVariableSettings { VariableName = "lot" };
            serial.SerializationItemList.Add(new DateSerialItemData { CodeFormat = "yyMMdd", Increment = 1, ModifyStyle = DateCodeModifyStyle.Day });
            var counter = new NumberSerialItemData { StartNumber = 1, CurrentNumber = 1, Increment = 4, IsCurrentNumberEnabled = true };
            serial.SerializationItemList.Add(counter);
            var project = new ScanProject();
            project.VariableList.Add(serial.Clone());
            var saved = (NumberSerialItemData)((SerialNumberVariableSettings)project.VariableList[0]).SerializationItemList[1];
            saved.CurrentNumber += saved.Increment;
            saved.CurrentNumber += saved.Increment;

            var read = (SerialNumberVariableSettings)Assert.Single(SaveAndRead(project).VariableList);

            Assert.Equal("lot", read.VariableName);
            Assert.Equal(new[] { "Date : yyMMdd", "SN : 9" }, read.SerializationItemList.Select(item => item.ItemText));
            Assert.Equal(DateCodeModifyStyle.Day, ((DateSerialItemData)read.SerializationItemList[0]).ModifyStyle);
            Assert.Equal("SN : 1", counter.ItemText);
        }

        [Fact]
        public void TilingGridCellsAreNumberedFromTheStartingCornerAndKeptInTheSavedProject()
        {
            int[][] order = CellScanInfo.GetCellIndexes(3, 2, new CellScanInfo(StartingCell.UpperRight, CellScanDirection.HorizontalSerpentine));
            Assert.Equal(new[] { 3, 4, 5 }, order[0]);
            Assert.Equal(new[] { 2, 1, 0 }, order[1]);

            var grid = (RectangularCellTilingGrid)TilingGridBase.CreateTilingGrid(TilingGridType.RectangularCell);
            grid.SetXPositions(new System.Collections.ObjectModel.Collection<float> { 0, 10, 20, 30 });
            grid.SetYPositions(new System.Collections.ObjectModel.Collection<float> { 0, 10, 20 });
            grid.SetTileScanningOrder(order);
            var project = new ScanProject();
            project.AutomationObjects.Add(new TilingAutomationObject(project) { TilingGrid = grid, OverlappingLength = 0.5f });

            var read = (TilingAutomationObject)Assert.Single(SaveAndRead(project).AutomationObjects);
            var readGrid = (RectangularCellTilingGrid)read.TilingGrid;

            Assert.Equal(new float[] { 0, 10, 20, 30 }, readGrid.XPositions);
            Assert.Equal(new[] { 3, 4, 5, 2, 1, 0 }, readGrid.GetTileScanningOrder().SelectMany(row => row));
            Assert.Equal(new[] { 3, 2, 4, 1, 5, 0 }, CellScanInfo.GetScanningOrderAsList(readGrid.GetTileScanningOrder(), 2, 3));
            Assert.Equal(0.5f, read.OverlappingLength);
        }

        [Fact]
        public void TrayLayoutConvertsToInchesAndIsKeptInTheSavedProject()
        {
            var tray = new Tray { RowCount = 2, ColumnCount = 3, RowGap = 25.4f, MarginX = 12.7f, MarkingCellType = CellType.Rectangular, ScanDirection = TrayCellScanDirection.HorizontalSerpentine };
            for (int i = 0; i < 2; i++)
            {
                tray.RowData.Add(new TrayRow(i, 0, 2.54f));
            }
            for (int i = 0; i < 3; i++)
            {
                tray.ColumnData.Add(new TrayColumn(i, 0, 0));
            }
            for (int i = 0; i < 6; i++)
            {
                tray.CellList.Add(new RectangularCell { CenterPoint = new IxtadorPoint(i % 3 * 25.4f, i / 3 * 25.4f), Marking = i != 4 });
            }
            var automation = new TrayMarkingAutomationObject { MarkingTray = tray, BeforeCellFunctionName = "Before" };
            var project = new ScanProject();
            project.AutomationObjects.Add(automation.Clone());
            tray.ConvertToNewUnits(1 / 25.4f);

            Assert.Equal(1f, tray.RowGap, 5);
            Assert.Equal(0.1f, tray.RowData[1].HorizontalShift, 5);
            Assert.Equal("0,0 1,0 2,0 0,1 1,1 2,1", Points(tray.CellList.Select(cell => cell.CenterPoint)));
            var read = (TrayMarkingAutomationObject)Assert.Single(SaveAndRead(project).AutomationObjects);
            Assert.Equal("Before", read.BeforeCellFunctionName);
            Assert.Equal(25.4f, read.MarkingTray.RowGap);
            Assert.Equal(new[] { true, true, true, true, false, true }, read.MarkingTray.CellList.Select(cell => cell.Marking));
            Assert.Equal(10f, ((RectangularCell)read.MarkingTray.CellList[5]).Width);
        }

        [Fact]
        public void ShapeDocumentOfAProjectIsReadBackAsSaved()
        {
            var project = new ScanProject();
            var image = new ScanImage(project.ProjectSettings) { DocumentName = "plate" };
            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Vertices.AddRange(new[] { new IxtadorPoint(1, 2), new IxtadorPoint(3, 4), new IxtadorPoint(5, 2) });
            polyline.Closed = false;
            image.ShapeDocument.LayerList[0].AddShapes(new IxtadorShape[] { polyline, Line(0, 0, 10, 0) });
            image.LaserProperties.Power = 42;
            project.ScanImageList.Add(image);

            ScanImage read = Assert.Single(SaveAndRead(project).ScanImageList);

            Assert.Equal("plate", read.DocumentName);
            Assert.Equal(image.Id, read.Id);
            Assert.Equal(42f, read.LaserProperties.Power);
            IList<IxtadorShape> shapes = read.ShapeDocument.LayerList[0].ShapeList;
            var readPolyline = Assert.IsType<IxtadorPolyline>(shapes[0]);
            Assert.Equal("1,2 3,4 5,2", Points(readPolyline.Vertices));
            Assert.False(readPolyline.Closed);
            Assert.Equal("0,0 10,0", Points(new[] { ((IxtadorLine)shapes[1]).StartPoint, ((IxtadorLine)shapes[1]).EndPoint }));
        }

        [Fact]
        public void ConstantPeriodWobbleOfLaserPropertiesKeepsItsPeriodThroughXml()
        {
            var properties = new ScanMaster.Data.Laser.LaserProperties { Power = 42, WobblePattern = new ConstantPeriodCircularWobblePattern(0.5f, 0.25f) };
            var text = new StringWriter();
            using (var writer = System.Xml.XmlWriter.Create(text))
            {
                properties.XmlSerialize(writer);
            }

            var read = new ScanMaster.Data.Laser.LaserProperties();
            read.XmlDeserialize(System.Xml.XmlReader.Create(new StringReader(text.ToString())));

            Assert.Equal(42f, read.Power);
            Assert.Equal(0.25f, Assert.IsType<ConstantPeriodCircularWobblePattern>(read.WobblePattern).Period);
        }

        [Fact]
        public void TextPropertiesWithAnEmbedListButEmbedOffAreReadBackAsSaved()
        {
            var properties = new TextProperties { Text = "AB", Embed = false, Elevation = 2.5f };
            properties.SetEmbedList(new[] { 1, 2 });
            var stream = new MemoryStream();
            properties.Serialize(new BinaryWriter(stream), global::Ixtador.Framework.IxtadorVersion.LatestVersion);
            stream.Position = 0;

            var read = new TextProperties();
            read.Deserialize(new BinaryReader(stream), global::Ixtador.Framework.IxtadorVersion.LatestVersion);

            Assert.Equal("AB", read.Text);
            Assert.Equal(2.5f, read.Elevation);
        }

        [Fact]
        public void ThumbnailDrawsEachImagesShapesInItsOwnCell()
        {
            var project = new ScanProject();
            var bent = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            bent.Vertices.AddRange(new[] { new IxtadorPoint(0, 0), new IxtadorPoint(10, 0), new IxtadorPoint(10, 10) });
            bent.Closed = false;
            foreach (IxtadorShape shape in new IxtadorShape[] { bent, Line(0, 0, 10, 0) })
            {
                var image = new ScanImage(project.ProjectSettings);
                image.ShapeDocument.LayerList[0].AddShapes(new[] { shape });
                project.ScanImageList.Add(image);
            }

            var thumbnail = new System.Drawing.Bitmap(new MemoryStream(FileThumbnailViewSupportiveFunctions.SerializeScanProjectThumbnail(project, 100, 100, global::ScanMaster.ThumbnailSavingMode.AllImagesClearView)));
            Func<int, int, bool> inked = (x, y) => thumbnail.GetPixel(x, y).R < 128 || thumbnail.GetPixel(x, y + 1).R < 128 || thumbnail.GetPixel(x + 1, y).R < 128;

            Assert.True(inked(25, 72) && inked(47, 50));
            Assert.False(inked(3, 28) || inked(25, 50));
            Assert.True(inked(75, 49));
            Assert.False(inked(75, 72));
        }

        [Fact]
        public void ReadingATruncatedProjectFileTellsThatItMayBeCorrupted()
        {
            var error = Assert.Throws<InvalidFileFormatException>(() => new ScanProject().Deserialize(new BinaryReader(new MemoryStream(new byte[4])), null, null));
            Assert.Equal("The file may be corrupted.", error.Message);
        }

        [Fact]
        public void JoiningChainsLinesWithinToleranceIntoOneOpenPolyline()
        {
            var shapes = new List<IxtadorShape> { Line(0, 0, 10, 0), Line(10.5f, 0.5f, 10.5f, 10), Line(0, 10, 0, 0.5f), Line(50, 50, 60, 60) };
            var image = new ScanImage(new ProjectSettings());
            image.ShapeDocument.LayerList[0].AddShapes(shapes);
            var conflicts = new JoinConflictDataInfo();
            conflicts.LaserInfo.ScanImage = image;

            JoinResultInfo result = JoiningAlgorithm.JoinShapes(shapes, 1f, ClosingOption.MakeItDiscontinuous, conflicts);

            var joined = Assert.IsType<IxtadorPolyline>(Assert.Single(result.ResultShapeDataList).ResultShape);
            Assert.Equal("10.5,10 10.5,0.5 10,0 0,0 0,0.5 0,10", Points(joined.Vertices));
            Assert.False(joined.Closed);
            Assert.Equal(3, result.JoinedShapes.Count);
            Assert.Same(shapes[3], Assert.Single(result.NonJoinedShapes));
        }

        [Fact]
        public void RealRootsOfAQuadraticAndACubicHaveNoImaginaryPart()
        {
            ComplexNumber[] quadratic = MathUtil.FindRoot(new double[] { 1, -3, 2 });
            ComplexNumber[] cubic = MathUtil.FindRoot(new double[] { 1, -6, 11, -6 });

            Assert.Equal(new[] { 1.0, 2.0 }, quadratic.Select(root => Math.Round(root.RealNumber, 6)).OrderBy(x => x));
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, cubic.Select(root => Math.Round(root.RealNumber, 6)).OrderBy(x => x));
            Assert.All(quadratic.Concat(cubic), root => Assert.Equal(0.0, root.ImaginaryNumber));
        }
    }
}
