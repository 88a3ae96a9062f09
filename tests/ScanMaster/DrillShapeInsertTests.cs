using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.DrillFile;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Customize;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using ScanMaster.Project.Marking.Input.Vector.Actions;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Drill points: Shapes.DrillShape inserts a drill file as a drill shape. The insert
    /// comes from the image canvas's insert factory; its file dialog and its clicks on the canvas
    /// (whose undo step's name, EMJ's, is null: the resource gives no text) do not run here, and
    /// 019's DrillFileReader starts in a hidden string, so the file is read by the CSV drill reader
    /// it hands a .csv to, and the action's own steps turn the read document into its drill shapes.
    /// </summary>
    public class DrillShapeInsertTests
    {
        static DrillShapeInsertTests()
        {
            // The 2D type manager registers the project's shape factory, which makes drill shapes.
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
        }

        private static ShapeDocument ReadCsv(string text)
        {
            var document = new ShapeDocument();
            var reader = new CsvDrillFileReader();
            reader.SetErrorInformation(new ErrorInformationEventArgs());
            reader.SetDocument(document);
            reader.SetReader(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text))));
            reader.ReadFile();
            return document;
        }

        private static DrillShapeInsertingAction ActionFor(CustomInsertingType kind, ShapeDocument file)
        {
            var action = (DrillShapeInsertingAction)new A.CustomInsertingActionFactory(null, null).CreateInsertingAction((InsertingAction)kind);
            Set(action, "mShapeDocumentOfDrillFile", file);
            Set(action, "mDataBoundaryLowerLeft", file.DocumentBoundingBox.LowerLeftPoint.Clone2D());
            Set(action, "mDataBoundaryUpperRight", file.DocumentBoundingBox.UpperRightPoint.Clone2D());
            return action;
        }

        private static void Set(object action, string field, object value)
        {
            typeof(DrillShapeInsertingAction).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(action, value);
        }

        private static object Call(object action, string method, params object[] arguments)
        {
            return typeof(DrillShapeInsertingAction).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(action, arguments);
        }

        private static List<DrillShape> Shapes(DrillShapeInsertingAction action, ShapeDocument file)
        {
            var shapes = new List<DrillShape>();
            Assert.Null(Call(action, "GenerateAndGetSplitedLayerList", file, false, shapes));
            return shapes;
        }

        [Fact]
        public void ADrillFileBecomesOneDrillShapeFittedIntoTheDraggedBox()
        {
            ShapeDocument file = ReadCsv("10,20,0.6\n30,20,0.6\n30,30,0.6\nEND\n");
            DrillShapeInsertingAction action = ActionFor(CustomInsertingType.DrillShape, file);
            List<DrillShape> shapes = Shapes(action, file);

            Call(action, "PrepareDrillShape", shapes, 100f, 50f, 140f, 70f, string.Empty);

            DrillShape drill = Assert.Single(shapes);
            Assert.Equal(3, drill.DrillPointList.Count);
            Assert.Equal(30f, drill.DrillPointList[2].X, 3);
            Assert.Equal(100f, drill.Location.X, 3);
            Assert.Equal(50f, drill.Location.Y, 3);
            Assert.Equal(40f, drill.Width, 3);
            Assert.Equal(20f, drill.Height, 3);
            // A shape with no recipe of its name is drilled by one jump-and-drill pass.
            Assert.IsType<JumpAndDrillPattern>(drill.DrillRecipeOfManualMode.DrillPattern);
            Assert.Single(drill.DrillRecipeOfManualMode.PassRecipeList);
        }

        // The marking (VectorDocumentUtil) writes a turned drill shape's points where they lie on
        // the canvas: a quarter turn takes the box's lower right hole above its lower left.
        [Fact]
        public void ATurnedDrillShapeIsMarkedWithItsHolesTurned()
        {
            ShapeDocument file = ReadCsv("10,20,0.6\n30,20,0.6\n30,30,0.6\nEND\n");
            DrillShapeInsertingAction action = ActionFor(CustomInsertingType.DrillShape, file);
            List<DrillShape> shapes = Shapes(action, file);
            Call(action, "PrepareDrillShape", shapes, 100f, 50f, 140f, 70f, string.Empty);
            DrillShape drill = Assert.Single(shapes);
            drill.DrillShapeAngle = (float)System.Math.PI / 2;

            var project = new ScanMaster.Data.Project.ScanProject();
            Unit unit = project.ProjectSettings.DefaultUnit;
            var document = new WelveVex.ScanDevice.ScanDeviceManager().CreateScanDocumentOffline(ScanMaster.AppObject.VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType), true);
            var image = document.CreateVectorImage("Plate", ScanMaster.AppObject.VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType));
            ScanMaster.AppObject.VectorDocumentUtil.UpdateScanImageVectorDocument(new ScanMaster.Data.Laser.LaserSettings(), drill, null, project, image, unit, true);

            var command = image.ScanCommandSets.SelectMany(set => set.ScanCommands).OfType<WelveVex.ScanDevice.ScanInterface.Command.DrillShapeScanCommand>().Single();
            Assert.Equal(new[] { 100f, 90f }, new[] { command.DrillPoints[1].X, command.DrillPoints[1].Y }.Select(v => (float)System.Math.Round(v, 3)));
        }

        [Fact]
        public void TheUnscaledKindKeepsTheFilesMillimetresInTheDocumentsUnit()
        {
            ShapeDocument file = ReadCsv("25.4,50.8,0.6\n76.2,101.6,0.6\nEND\n");
            DrillShapeInsertingAction action = ActionFor(CustomInsertingType.DrillShapeUnScaled, file);
            Set(action, "mAcquiredData", new DrillFileOpeningData(ScanMaster.MyFileOpenType.Drill, Unit.Inches));
            List<DrillShape> shapes = Shapes(action, file);

            Call(action, "PrepareDrillShapeAtOriginalLocation", shapes, string.Empty);

            DrillShape drill = Assert.Single(shapes);
            Assert.True((bool)typeof(DrillShapeInsertingAction).GetField("mAllowSizeRatioChange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(action));
            Assert.Equal(1f, drill.Location.X, 3);
            Assert.Equal(2f, drill.Location.Y, 3);
            Assert.Equal(2f, drill.Width, 3);
            Assert.Equal(2f, drill.Height, 3);
        }

        // With a layer for each drill shape, a layer named "group\u001dname" puts its drill shape
        // in that group's layer; a later layer with no group stays out of it.
        [Fact]
        public void ALayerWithoutAGroupStaysOutOfThePreviousLayersGroup()
        {
            var file = new ShapeDocument();
            file.LayerList.Clear();
            foreach (string name in new[] { "G\u001dA", "B" })
            {
                var layer = new IxtadorLayer { LayerName = name };
                layer.ShapeList.Add(new IxtadorDot { X = 1f, Y = 2f });
                file.LayerList.Add(layer);
            }
            var shapes = new List<DrillShape>();

            var groups = (IList<IxtadorLayer>)Call(null, "GenerateAndGetSplitedLayerList", file, true, shapes);

            Assert.Equal(2, shapes.Count);
            IxtadorLayer group = Assert.Single(groups);
            Assert.Equal("G", group.LayerName);
            Assert.Same(shapes[0], Assert.Single(group.ShapeList));
        }

        // Import: a drill file imported through FileReaderHelper gets 019's DrillFileReader
        // for each extension that reader and the drill file dialog take, with the format its
        // caller sets on the helper (the read then stops in 019's FileReader, a hidden string).
        [Theory]
        [InlineData(".drd")]
        [InlineData(".drl")]
        [InlineData(".tap")]
        [InlineData(".csv")]
        [InlineData(".txt")]
        [InlineData(".sa")]
        public void ADrillFileImportedGetsTheDrillReaderWithItsCallersFormat(string extension)
        {
            using (var helper = new ScanMaster.FileReaderHelper("holes" + extension, true, true, false))
            {
                var format = new DrillFileDataFormatInfo { IntegerPart = 3, DecimalPart = 3 };
                helper.DrillFileDataFormat = format;

                object reader = typeof(ScanMaster.FileReaderHelper).GetField("shapeFileReader", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(helper);
                Assert.Same(format, Assert.IsType<DrillFileReader>(reader).DrillFileDataFormat);
            }
        }
    }
}
