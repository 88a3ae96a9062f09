using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.AppObject;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.EditorPreferences;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Tiling: a project's image laid out on a 3 x 2 grid of 10 x 10 cells gives each cell a
    // document holding the shapes whose middle it holds; a shape outside the grid is left out.
    public class TilingOfAProjectTests
    {
        /// <summary>The project's services, of which the tiling step reads the project.</summary>
        private class ProjectServices : RealProxy
        {
            private readonly ScanProject project;
            public ProjectServices(ScanProject project) : base(typeof(IScanProjectContext)) { this.project = project; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(call.MethodName == "get_ScanProject" ? project : null, null, 0, call.LogicalCallContext, call);
            }
        }

        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }

        [Fact]
        public void EachCellGetsTheShapesWhoseMiddleItHolds()
        {
            var project = new ScanProject();
            var image = new ScanImage(project.ProjectSettings);
            image.ShapeDocument.LayerList[0].AddShapes(new IxtadorShape[] { Line(12, 2, 18, 8), Line(21, 12, 29, 18), Line(23, 11, 27, 19), Line(100, 100, 110, 100) });
            project.ScanImageList.Add(image);
            var grid = new RectangularCellTilingGrid();
            grid.SetDefiningPoints(new IxtadorPoint(0, 0), 3, 2, 10, 10);
            var tiling = new TilingAutomationObject(project) { TilingGrid = grid };
            tiling.ScanImageIds.Add(image.Id);

            var documents = TilingCellDocumentBuilder.CreateCellDocuments(TilingCellDocumentBuilder.SectionShapesIntoCells(tiling, project, null, false), project, null);

            Assert.Equal(6, documents.Count);
            var middles = documents.Select(document => string.Join(" ", document.LayerList[0].ShapeList.Cast<IxtadorLine>()
                .Select(line => (line.StartPoint.X + line.EndPoint.X) / 2 + "," + (line.StartPoint.Y + line.EndPoint.Y) / 2)));
            Assert.Equal(new[] { "", "", "", "", "15,5", "25,15 25,15" }, middles.OrderBy(text => text.Length).ThenBy(text => text));
        }

        // A tiling added to a new project (as TwoDScanProjectEditorVM.AddAutomationObject adds it) takes the tiling
        // preference's initial grid on the project's canvas (here 200 x 100 inches about the
        // origin): 4 x 2 cells filling it, each with its document, so its panel's commands are
        // enabled and the marking writes the tiling's script with each cell. A linear initial
        // grid with cells of a given size (in the application's unit) gives a linear grid of
        // them. (A mosaic's scan order reads hidden constants, so that one stops here.)
        [Fact]
        public void ANewTilingTakesThePreferencesInitialGridOnTheCanvas()
        {
            var project = new ScanProject();
            project.ProjectSettings.DefaultUnit = Unit.Inches;
            project.ProjectSettings.XFactor = 327.68f;
            project.ProjectSettings.YFactor = 655.36f;
            var preference = (ApplicationPreference)Activator.CreateInstance(typeof(ApplicationPreference), true);
            preference.TilingPreferences = (TilingPreference)FormatterServices.GetUninitializedObject(typeof(TilingPreference));
            preference.TilingPreferences.TilingGrid = new RectangularCellTilingGrid();
            preference.TilingPreferences.TilingGrid.CellGridInfo.Columns = 4;
            preference.TilingPreferences.TilingGrid.CellGridInfo.Rows = 2;
            var context = (IScanProjectContext)new ProjectServices(project).GetTransparentProxy();
            var tiling = (TilingAutomationObject)AutomationBase.CreateAutomationObject(AutomationObjectType.Tiling, project);
            tiling.VariableName = "Plate";
            var panel = (PartSizeTilingPanelVM)FormatterServices.GetUninitializedObject(typeof(PartSizeTilingPanelVM));
            typeof(AutomationObjectVM).GetField("A", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(panel, tiling);
            Assert.False(panel.CanExecuteEditorCommand(EditorCommandType.TilingToolbar, TilingCommand.PathOptimization));

            TilingCellDocumentBuilder.TakeInitialGrid(tiling, preference, context);

            var grid = Assert.IsType<RectangularCellTilingGrid>(tiling.TilingGrid);
            Assert.Equal(new[] { -100f, -50f, 0f, 50f, 100f }, grid.XPositions);
            Assert.Equal(new[] { -50f, 0f, 50f }, grid.YPositions);
            Assert.Equal(8, grid.TilingGridCellList.Count);
            Assert.True(panel.CanExecuteEditorCommand(EditorCommandType.TilingToolbar, TilingCommand.PathOptimization));
            ScanDocument scanDocument = new ScanDeviceManager().CreateScanDocumentOffline(VectorDocumentUtil.ConvertSourceUnitType(UnitType.Inch), true);
            TilingCellDocumentBuilder.WriteToScanDocument(tiling, context, null, new LaserSettings(), scanDocument);
            Assert.Equal(8, scanDocument.GetVectorImages().Count);
            var script = scanDocument.Scripts.Single();
            var suffix = script.Name.Substring("hostJobProperties.scriptPlate".Length);
            Assert.Contains("float Plate" + suffix + "_MiddleX[] = { -75,-75,-25,-25,25,25,75,75, };", script.Script);
            Assert.Contains("float Plate" + suffix + "_MiddleY[] = { -25,25,-25,25,-25,25,-25,25, };", script.Script);

            preference.TilingPreferences.TilingGrid = new LinearCellTilingGrid();
            preference.TilingPreferences.TilingGrid.CellGridInfo.Mode = TilingMode.Value;
            preference.TilingPreferences.TilingGrid.CellGridInfo.CellWidthValue = 254f;
            preference.TilingPreferences.TilingGrid.CellGridInfo.CellHeightValue = 508f;
            preference.TilingPreferences.TilingGrid.CellGridInfo.Columns = 4;
            TilingCellDocumentBuilder.TakeInitialGrid(tiling, preference, context);

            var linear = Assert.IsType<LinearCellTilingGrid>(tiling.TilingGrid);
            Assert.Equal(new[] { -20f, -10f, 0f, 10f, 20f }, linear.XPositions);
            Assert.Equal(new[] { -10f, 10f }, linear.YPositions);
        }
    
        // Two 3 x 5 tilings of an empty image saved in their project and opened: the file keeps
        // the cells only of the one with PreservePathOrderingNParamEdits (with a shape the user
        // added to a cell). The marking (ScanDocumentBuilder) rebuilds a tiling's cells first when due (its
        // panel's IsRecalculationDue, then RecalculateNow): the other tiling's cells are built again and each is written as
        // an image; the kept cells stay as they were saved. (The image's shapes would be marked
        // with laser properties, whose constants are hidden.)
        [Fact]
        public void AnOpenedTilingHasItsCellsRebuiltUnlessItsFileKeptThem()
        {
            var project = new ScanProject();
            var image = new ScanImage(project.ProjectSettings);
            project.ScanImageList.Add(image);
            foreach (bool preserve in new[] { false, true })
            {
                var grid = new RectangularCellTilingGrid { PreservePathOrderingNParamEdits = preserve };
                grid.SetDefiningPoints(new IxtadorPoint(0, 0), 3, 5, 10, 10);
                grid.UpdateScanningOrder();
                var tiling = new TilingAutomationObject(project) { TilingGrid = grid, VariableName = preserve ? "Kept" : "Plate" };
                tiling.ScanImageIds.Add(image.Id);
                grid.TilingGridCellList = TilingCellDocumentBuilder.CreateCellDocuments(TilingCellDocumentBuilder.SectionShapesIntoCells(tiling, project, null, false), project, null);
                project.AutomationObjects.Add(tiling);
            }
            project.AutomationObjects.OfType<TilingAutomationObject>().Last().TilingGrid.TilingGridCellList[0].LayerList[0].AddShapes(new IxtadorShape[] { Line(1, 1, 2, 2) });
            string path = System.IO.Path.GetTempFileName();
            Assert.True(new ProjectFileSaver(project, true, null).Save(path));
            PropertyFactory.AddCustomPropertyFactoryInstance(new ScanMaster.Customize.ExtendedPropertyFactory());
            var opened = new ScanProject();
            using (var reader = new System.IO.BinaryReader(System.IO.File.Open(path, System.IO.FileMode.Open)))
            {
                opened.Deserialize(reader, null, null);
            }
            var context = (IScanProjectContext)new ProjectServices(opened).GetTransparentProxy();

            var counts = opened.AutomationObjects.OfType<TilingAutomationObject>().Select(tiling =>
            {
                int saved = tiling.TilingGrid.TilingGridCellList.Count;
                var panel = (PartSizeTilingPanelVM)FormatterServices.GetUninitializedObject(typeof(PartSizeTilingPanelVM));
                Set(typeof(AutomationObjectVM), panel, "A", tiling);
                Set(typeof(EditorVMBase), panel, "scanProjectServices", context);
                var canvas = (global::Ixtador.Forms.Canvas)FormatterServices.GetUninitializedObject(typeof(global::Ixtador.Forms.Canvas));
                System.GC.SuppressFinalize(canvas);
                Set(typeof(PartSizeTilingPanelVM), panel, "panelCanvas", canvas);
                Set(typeof(PartSizeTilingPanelVM), panel, "<TilingCacheDataHolder>k__BackingField", new TilingCacheDataHolder(panel));
                if (panel.IsRecalculationDue())
                {
                    panel.RecalculateNow();
                }
                ScanDocument scanDocument = new ScanDeviceManager().CreateScanDocumentOffline(VectorDocumentUtil.ConvertSourceUnitType(opened.ProjectSettings.DefaultUnit.UnitType), true);
                TilingCellDocumentBuilder.WriteToScanDocument(tiling, context, null, new LaserSettings(), scanDocument);
                return saved + " " + scanDocument.GetVectorImages().Count + " " + tiling.TilingGrid.TilingGridCellList.Sum(cell => cell.LayerList.Sum(layer => layer.ShapeList.Count));
            });

            Assert.Equal(new[] { "0 15 0", "15 15 1" }, counts);
        }

        private static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        // The marking's tiling step writes an image per cell document, its shapes moved to the
        // middle of its cell (a polygon the grid's lines make), then the tiling script from its
        // template, with the cells' middles; the comment on the cycle times is MJJ's text, which
        // its resource doesn't give (null, an empty comment). The shapes carry no laser
        // properties, whose constants are hidden.
        [Fact]
        public void TheMarkingWritesEachCellsImageAroundTheCellsMiddle()
        {
            var project = new ScanProject();
            var grid = new RectangularCellTilingGrid();
            grid.SetDefiningPoints(new IxtadorPoint(0, 0), 2, 1, 10, 10);
            var tiling = new TilingAutomationObject(project) { TilingGrid = grid, VariableName = "Plate" };
            grid.TilingGridCellList.Add(new ShapeDocument());
            grid.TilingGridCellList.Add(new ShapeDocument());
            grid.TilingGridCellList[1].LayerList[0].AddShapes(new IxtadorShape[] { Line(12, 2, 18, 8) });
            var unit = VectorDocumentUtil.ConvertSourceUnitType(project.ProjectSettings.DefaultUnit.UnitType);
            ScanDocument scanDocument = new ScanDeviceManager().CreateScanDocumentOffline(unit, true);

            TilingCellDocumentBuilder.WriteToScanDocument(tiling, (IScanProjectContext)new ProjectServices(project).GetTransparentProxy(), null, new LaserSettings(), scanDocument);

            var images = scanDocument.GetVectorImages();
            Assert.Equal(2, images.Count);
            var line = (LineScanCommand)images[1].ScanCommandSets.SelectMany(set => set.ScanCommands).Last();
            Assert.Equal(new[] { 3f, 3f }, new[] { line.Endpoint.X, line.Endpoint.Y });
            var script = scanDocument.Scripts.Single();
            var suffix = script.Name.Substring("hostJobProperties.scriptPlate".Length);
            Assert.Equal("Plate_1_" + suffix, images[1].Name);
            Assert.Contains("float Plate" + suffix + "_MiddleX[] = { 5,15, };", script.Script);
        }
    }
}
