using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using A;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.Automation.Tiling;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Tiling: a grid of 3 columns by 2 rows is laid out from its origin and cell size, its
    // scan order rebuilt, and the cells' centres (where each cell is marked) read back in scan
    // order.
    public class TilingGridTests
    {
        [Fact]
        public void AThreeByTwoGridGivesItsCellCentresInScanOrder()
        {
            var grid = new RectangularCellTilingGrid { CellScanInfo = new CellScanInfo(StartingCell.LowerLeft, CellScanDirection.HorizontalSerpentine) };
            grid.SetDefiningPoints(new IxtadorPoint(10f, 20f), 3, 2, 5f, 4f);
            grid.UpdateScanningOrder();

            Assert.Equal(new[] { 10f, 15f, 20f, 25f }, grid.XPositions);
            Assert.Equal(new[] { 12.5f, 17.5f, 22.5f, 22.5f, 17.5f, 12.5f }, RectangularCellTilingGridHelper.GetColumnCentersInScanOrder(grid));
            Assert.Equal(new[] { 22f, 22f, 22f, 26f, 26f, 26f }, RectangularCellTilingGridHelper.GetRowCentersInScanOrder(grid));
        }

        // The tiling's marking order view joins the cells' centres in the order they are marked,
        // for a rectangular grid and a mosaic; a grid without a scan order has none.
        [Fact]
        public void TheMarkingOrderJoinsTheCellCentresInScanOrder()
        {
            var grid = new RectangularCellTilingGrid { CellScanInfo = new CellScanInfo(StartingCell.LowerLeft, CellScanDirection.HorizontalSerpentine) };
            grid.SetDefiningPoints(new IxtadorPoint(10f, 20f), 3, 2, 5f, 4f);
            Assert.Empty(TilingMarkingOrderOverlay.GetCellCentresInMarkingOrder(grid));
            grid.UpdateScanningOrder();

            var centres = TilingMarkingOrderOverlay.GetCellCentresInMarkingOrder(grid);
            Assert.Equal(RectangularCellTilingGridHelper.GetColumnCentersInScanOrder(grid), centres.Select(centre => centre.X));
            Assert.Equal(RectangularCellTilingGridHelper.GetRowCentersInScanOrder(grid), centres.Select(centre => centre.Y));

            var mosaic = new MosaicCellTilingGrid();
            mosaic.HalfEdgeStructure.GridInitialize(new[] { 0f, 10f, 20f }, new[] { 0f, 4f });
            mosaic.ScanningOrder.Add(1);
            mosaic.ScanningOrder.Add(0);
            Assert.Equal(new[] { 15f, 5f }, TilingMarkingOrderOverlay.GetCellCentresInMarkingOrder(mosaic).Select(centre => centre.X));
        }

        // The join's preview draws the grid's lines across the shapes of all its cells.
        [Fact]
        public void TheCellsShapesSpanFromTheirLowestToTheirHighestCorner()
        {
            var grid = new RectangularCellTilingGrid();
            grid.TilingGridCellList.Add(Cell(Line(12, 2, 18, 8)));
            grid.TilingGridCellList.Add(new ShapeDocument());
            grid.TilingGridCellList.Add(Cell(Line(21, 12, 29, 18)));

            Assert.Equal(12f, grid.GetMinPointFromAllCellDocument().X);
            Assert.Equal(2f, grid.GetMinPointFromAllCellDocument().Y);
            Assert.Equal(29f, grid.GetMaxPointFromAllCellDocument().X);
            Assert.Equal(18f, grid.GetMaxPointFromAllCellDocument().Y);
        }

        // The tiling panel's mosaic grid edit chooses the cell under the point for editing: the
        // cell editor takes that cell's document, the one the tiling made for the cell holding
        // the point, and the tiling tab's cell mode commands then run.
        [Fact]
        public void TheCellUnderAPointIsChosenForEditingAndItsCommandsRun()
        {
            var mosaic = new MosaicCellTilingGrid();
            mosaic.HalfEdgeStructure.GridInitialize(new[] { 0f, 10f, 20f, 30f }, new[] { 0f, 4f, 8f });
            var point = new IxtadorPoint(25f, 6f);
            int expected = CellHolding(TilingCellDocumentBuilder.GetCellPolygons(mosaic), point);

            PartSizeTilingPanelVM panel = Panel(mosaic);
            Assert.True(panel.CanExecuteEditorCommand(EditorCommandType.TilingToolbar, TilingCommand.PathOptimization));
            Assert.False(panel.CanExecuteEditorCommand(EditorCommandType.TilingToolbar, TilingCommand.CellModeExplode));

            ChooseCellAt(panel, point);
            Assert.Equal(expected, panel.CellEditingVM.SelectedCellData.CellIndex);
            Assert.Same(mosaic.TilingGridCellList[expected], panel.CellEditingVM.SelectedCellData.Document);
            Assert.Same(mosaic.TilingGridCellList[expected], panel.CellEditingVM.TilingCellEditorControl.Canvas.Document);
            Assert.True(panel.CanExecuteEditorCommand(EditorCommandType.TilingToolbar, TilingCommand.CellModeExplode));

            // A point outside every cell chooses none.
            panel = Panel(mosaic);
            ChooseCellAt(panel, new IxtadorPoint(35f, 6f));
            Assert.Null(panel.CellEditingVM.SelectedCellData);
        }

        // A plain click chooses one cell for the marking head, a Ctrl click adds or takes out one,
        // Delete chooses none; the tiling's grid and the copy its edit works on keep the cells
        // (face n is the cell its scan order names).
        [Fact]
        public void ClicksChooseTheMarkingHeadsCells()
        {
            var mosaic = new MosaicCellTilingGrid();
            mosaic.HalfEdgeStructure.GridInitialize(new[] { 0f, 10f, 20f }, new[] { 0f, 4f });
            mosaic.ScanningOrder.Add(1);
            mosaic.ScanningOrder.Add(0);
            PartSizeTilingPanelVM panel = Panel(mosaic);
            var edit = (TilingGridEditAction)typeof(PartSizeTilingPanelVM).GetField("gridEditAction", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            MethodInfo click = typeof(TilingGridEditAction).GetMethod("UpdateCellSelection", BindingFlags.NonPublic | BindingFlags.Instance);

            click.Invoke(edit, new object[] { 1, false });
            Assert.Equal(new[] { 1 }, mosaic.MarkingHeadSelectedFaceNumberList);
            click.Invoke(edit, new object[] { 2, true });
            Assert.Equal(new[] { 1, 0 }, mosaic.MarkingHeadSelectedFaceNumberList);
            Assert.Equal(CellSelectionMode.Custom, mosaic.MarkingHeadSelectionMode);
            click.Invoke(edit, new object[] { 1, true });
            Assert.Equal(new[] { 0 }, edit.EditingGrid.MarkingHeadSelectedFaceNumberList);
            click.Invoke(edit, new object[] { 1, false });
            Assert.Equal(new[] { 1 }, edit.EditingGrid.MarkingHeadSelectedFaceNumberList);

            edit.KeyDown(new CanvasKeyEventArgs(System.Windows.Forms.Keys.Delete, false, false, false));
            Assert.Empty(mosaic.MarkingHeadSelectedFaceNumberList);
            Assert.Empty(edit.EditingGrid.MarkingHeadSelectedFaceNumberList);
            Assert.Equal(CellSelectionMode.None, mosaic.MarkingHeadSelectionMode);
        }

        // The tiling panel refreshes its settings as it is activated (PartSizeTilingPanelVM.RaiseAllPropertiesChanged), each read from its
        // tiling as the panel's view binds it: the XY table among the project's, the grid's
        // offsets and lower left, the lengths' limits, the scan images ticked as the tiling takes
        // them; reading them changes nothing.
        [Fact]
        public void ThePanelShowsItsTilingsSettings()
        {
            ScanProject project = Project();
            var grid = Grid();
            grid.XYTableXOffset = 3f;
            ProjectServices services;
            PartSizeTilingPanelVM panel = SettingsPanel(grid, project, out services);
            panel.TilingAutomationObject.XYTableIdentity = new HardwareProfileIdentity { Name = "TABLE", HardwareType = HardwareType.XYTable };
            panel.TilingAutomationObject.ScanImageIds.Add(project.ScanImageList[1].Id);
            panel.TilingAutomationObject.OverlappingLength = 0.5f;
            var values = new Dictionary<string, object>();
            panel.PropertyChanged += (sender, e) => values[e.PropertyName] = typeof(PartSizeTilingPanelVM).GetProperty(e.PropertyName).GetValue(panel);

            panel.RaiseAllPropertiesChanged();

            Assert.Equal(18, values.Count);
            Assert.Equal(new[] { project.Hardware[1] }, values["XYTables"]);
            Assert.Same(project.Hardware[1], values["XYTable"]);
            Assert.Equal(3f, values["XYTableOffsetX"]);
            Assert.Equal(10f, values["LowerLeftX"]);
            Assert.Equal(20f, values["LowerLeftY"]);
            Assert.Equal(0.5f, values["OverlappingLength"]);
            Assert.Equal(-50f, values["MinimumValue"]);
            Assert.Equal(50f, values["MaximumValue"]);
            var images = ((IEnumerable)values["ScanImageItems"]).Cast<ImageTemplateColumnItem>();
            Assert.Equal(new bool?[] { false, true }, images.Select(image => image.IsSelected));
            Assert.False(services.Dirty);
            Assert.Empty(((Canvas)panel.Canvas).UndoRedoStack.UndoHistory);
        }

        // A setting edited in the panel reaches its tiling as an undo step of the panel's canvas
        // (the XY table as a copy of the project's, the lower left moving the grid, a ticked scan
        // image taken); undone, the tiling is as it stood, redone as edited. A value left as it is
        // makes no step.
        [Fact]
        public void ASettingEditedInThePanelIsAnUndoStep()
        {
            ScanProject project = Project();
            var grid = Grid();
            ProjectServices services;
            PartSizeTilingPanelVM panel = SettingsPanel(grid, project, out services);
            TilingAutomationObject tiling = panel.TilingAutomationObject;
            UndoRedoStack stack = ((Canvas)panel.Canvas).UndoRedoStack;

            panel.OverlappingLength = 2f;
            panel.XYTable = project.Hardware[1];
            panel.LowerLeftX = 15f;
            panel.ScanImageItems.Cast<ImageTemplateColumnItem>().First().IsSelected = true;
            panel.OverlappingLength = 2f;

            Assert.True(services.Dirty);
            Assert.Equal(4, stack.UndoHistory.Length);
            Assert.Equal(2f, tiling.OverlappingLength);
            Assert.True(project.Hardware[1].IsEqual(tiling.XYTableIdentity));
            Assert.NotSame(project.Hardware[1], tiling.XYTableIdentity);
            Assert.Equal(new[] { 15f, 20f, 25f, 30f }, ((RectangularCellTilingGrid)tiling.TilingGrid).XPositions);
            Assert.Equal(new[] { project.ScanImageList[0].Id }, tiling.ScanImageIds);

            stack.Undo();
            Assert.Empty(tiling.ScanImageIds);
            stack.Undo();
            Assert.Equal(10f, panel.LowerLeftX);
            stack.Undo();
            Assert.Null(tiling.XYTableIdentity);
            stack.Undo();
            Assert.Equal(0f, tiling.OverlappingLength);
            stack.Redo();
            Assert.Equal(2f, panel.OverlappingLength);
        }

        // A tiling's undo step kept on disk (the stack writes older steps out) reads back the
        // states it wrote: the before and after tiling with their settings.
        [Fact]
        public void ATilingUndoStepWrittenOutReadsBackItsStates()
        {
            var before = new TilingAutomationObject(Project()) { TilingGrid = Grid(), OverlappingLength = 1f, PartGap = 3f };
            var after = new TilingAutomationObject(Project()) { TilingGrid = Grid(), OverlappingLength = 2f, PartGap = 4f };
            var stream = new System.IO.MemoryStream();
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(stream, new ScanMaster.UndoRedo.TilingObjectPropertyChangedCommand(0, after, before));
            stream.Position = 0;

            object read = formatter.Deserialize(stream);

            var readBefore = (TilingAutomationObject)read.GetType().GetField("tilingBeforeState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(read);
            var readAfter = (TilingAutomationObject)read.GetType().GetField("tilingAfterState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(read);
            Assert.Equal(1f, readBefore.OverlappingLength);
            Assert.Equal(3f, readBefore.PartGap);
            Assert.Equal(2f, readAfter.OverlappingLength);
            Assert.Equal(4f, readAfter.PartGap);
        }

        // A tiling without a grid takes its settings as they are edited, with no undo step (the
        // step restores the tiling through its grid); the grid's own values read as none and are
        // not taken.
        [Fact]
        public void ATilingWithoutAGridTakesItsSettingsWithNoUndoStep()
        {
            ProjectServices services;
            PartSizeTilingPanelVM panel = SettingsPanel(null, Project(), out services);

            panel.BeforeCellFunctionName = "BeforeCell";
            panel.IsRecalculateTilingEnabled = true;
            panel.XYTableOffsetX = 4f;
            panel.LowerLeftX = 4f;

            Assert.Equal("BeforeCell", panel.TilingAutomationObject.BeforeCellFunctionName);
            Assert.True(panel.TilingAutomationObject.RecalculateTilingGridNeed);
            Assert.True(services.Dirty);
            Assert.Equal(0f, panel.XYTableOffsetX);
            Assert.Null(panel.LowerLeftX);
            Assert.Empty(((Canvas)panel.Canvas).UndoRedoStack.UndoHistory);
        }

        // The tiling's post-process view (A.PostProcessVM) passes a script path and the auto-generate
        // option set in it on to its tiling; the edit's signal after that reads a hidden constant
        // (ROK) and stops there.
        [Fact]
        public void ThePostProcessViewsSettingsReachTheTiling()
        {
            ProjectServices services;
            PartSizeTilingPanelVM panel = SettingsPanel(Grid(), Project(), out services);
            var view = new PostProcessVM(panel);

            Assert.Contains("ROK", Assert.ThrowsAny<Exception>(() => view.PreCellScriptFilePath = "BeforeCell.py").StackTrace);
            Assert.Contains("ROK", Assert.ThrowsAny<Exception>(() => view.AutoGenerateTilingNCellFunctions = true).StackTrace);

            Assert.Equal("BeforeCell.py", panel.TilingAutomationObject.TilingPostProcessData.PreCellScriptFilePath);
            Assert.True(panel.TilingAutomationObject.TilingPostProcessData.AutoGenerateTilingNCellFunctions);
        }

        // The mosaic grid's scan settings in the tiling panel (A.MosaicGridVM) read back as chosen; the
        // scan order's rebuild after that reads a hidden constant (ROK) and stops there.
        [Fact]
        public void TheMosaicGridsChosenScanSettingsReadBack()
        {
            var mosaic = new MosaicCellTilingGrid();
            mosaic.HalfEdgeStructure.GridInitialize(new[] { 0f, 10f, 20f }, new[] { 0f, 4f });
            ProjectServices services;
            var grid = new MosaicGridVM(SettingsPanel(mosaic, Project(), out services));

            Assert.Contains("ROK", Assert.ThrowsAny<Exception>(() => grid.StartingCell = StartingCell.UpperRight).ToString());
            Assert.Contains("ROK", Assert.ThrowsAny<Exception>(() => grid.CellScanDirection = CellScanDirection.HorizontalSerpentine).ToString());

            Assert.Equal(StartingCell.UpperRight, grid.StartingCell);
            Assert.Equal(CellScanDirection.HorizontalSerpentine, grid.CellScanDirection);
        }

        // A mosaic grid whose scan order was reset (left empty) is saved, and what follows the
        // order in the file reads back.
        [Fact]
        public void AMosaicGridWithAResetScanOrderIsSavedAndReadBack()
        {
            var mosaic = new MosaicCellTilingGrid { InitialRowCount = 3 };
            mosaic.HalfEdgeStructure.GridInitialize(new[] { 0f, 10f, 20f }, new[] { 0f, 4f });
            mosaic.CellFriendlyNames.Add("Left");
            var stream = new System.IO.MemoryStream();
            mosaic.Serialize(new System.IO.BinaryWriter(stream), 41.01f);

            stream.Position = 0;
            var read = new MosaicCellTilingGrid();
            read.Deserialize(new System.IO.BinaryReader(stream), 41.01f);
            Assert.Equal(3, read.InitialRowCount);
            Assert.Equal(new[] { "Left" }, read.CellFriendlyNames);
        }

        /// <summary>The project's services: its project and canvas limit, and whether it was marked changed.</summary>
        private class ProjectServices : RealProxy
        {
            private readonly ScanProject project;
            public bool Dirty;
            public ProjectServices(ScanProject project) : base(typeof(IScanProjectContext)) { this.project = project; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "set_ProjectEditorDirty")
                {
                    Dirty = (bool)call.InArgs[0];
                }
                object result = call.MethodName == "get_ScanProject" ? project : call.MethodName == "get_CanvasMaximumValue" ? (object)50f : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>A project with a scanner and an XY table, and two scan images.</summary>
        private static ScanProject Project()
        {
            var project = new ScanProject();
            project.Hardware.Add(new HardwareProfileIdentity { Name = "Scanner", HardwareType = HardwareType.General });
            project.Hardware.Add(new HardwareProfileIdentity { Name = "Table", HardwareType = HardwareType.XYTable });
            project.ScanImageList.Add(new ScanImage(project.ProjectSettings) { DocumentName = "Front" });
            project.ScanImageList.Add(new ScanImage(project.ProjectSettings) { DocumentName = "Back" });
            return project;
        }

        /// <summary>3 columns by 2 rows of 5 x 4 cells from (10, 20).</summary>
        private static RectangularCellTilingGrid Grid()
        {
            var grid = new RectangularCellTilingGrid { CellScanInfo = new CellScanInfo(StartingCell.LowerLeft, CellScanDirection.HorizontalSerpentine) };
            grid.SetDefiningPoints(new IxtadorPoint(10f, 20f), 3, 2, 5f, 4f);
            grid.UpdateScanningOrder();
            return grid;
        }

        // The panel over a tiling of the grid in the project, with its canvas's undo stack; made
        // without its constructor, as the project view model and the canvases do not load here.
        private static PartSizeTilingPanelVM SettingsPanel(TilingGridBase grid, ScanProject project, out ProjectServices services)
        {
            var tiling = new TilingAutomationObject(project) { TilingGrid = grid };
            var panel = Uninitialized<PartSizeTilingPanelVM>();
            Set(typeof(AutomationObjectVM), panel, "A", tiling);
            Set(typeof(PropertyStoreViewModelBase), panel, "_store", new Dictionary<string, object>());
            services = new ProjectServices(project);
            Set(typeof(EditorVMBase), panel, "scanProjectServices", services.GetTransparentProxy());
            Set(typeof(PartSizeTilingPanelVM), panel, "scanImageItems", new List<ImageTemplateColumnItem>());
            Canvas canvas = Canvas();
            Set(typeof(Canvas), canvas, "undoRedoStack", new UndoRedoStack());
            Set(typeof(PartSizeTilingPanelVM), panel, "panelCanvas", canvas);
            return panel;
        }

        private static int CellHolding(IList<IxtadorPolyline> cells, IxtadorPoint point)
        {
            return Enumerable.Range(0, cells.Count).Single(i => PolylineUtil.IsPointInsidePolyline(cells[i], point));
        }

        // The panel over a tiling of the grid, with a document for each cell as the tiling makes
        // them, and its grid's edit. The panel's and the cell editor's canvases hold WPF colours,
        // which Mono does not load, so they and the panel are made without their constructors.
        private static PartSizeTilingPanelVM Panel(TilingGridBase grid)
        {
            var tiling = new TilingAutomationObject(new ScanProject()) { TilingGrid = grid };
            var panel = Uninitialized<PartSizeTilingPanelVM>();
            Set(typeof(AutomationObjectVM), panel, "A", tiling);
            var cellEditor = Uninitialized<TilingCellEditorControl>();
            Set(typeof(TilingCellEditorControl), cellEditor, "<Canvas>k__BackingField", Canvas());
            var cellEditing = Uninitialized<TilingCellEditingVM>();
            Set(typeof(TilingCellEditingVM), cellEditing, "<TilingCellEditorControl>k__BackingField", cellEditor);
            Set(typeof(PartSizeTilingPanelVM), panel, "<CellEditingVM>k__BackingField", cellEditing);
            Set(typeof(PartSizeTilingPanelVM), panel, "panelCanvas", Canvas());
            var edit = new TilingGridEditAction(panel, null, panel.Canvas, 0);
            Set(typeof(PartSizeTilingPanelVM), panel, "gridEditAction", edit);
            for (int i = 0; i < TilingCellDocumentBuilder.GetCellPolygons(tiling.TilingGrid).Count; i++)
            {
                tiling.TilingGrid.TilingGridCellList.Add(new ShapeDocument());
            }
            return panel;
        }

        private static void ChooseCellAt(PartSizeTilingPanelVM panel, IxtadorPoint point)
        {
            var edit = (TilingGridEditAction)typeof(PartSizeTilingPanelVM).GetField("gridEditAction", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            Set(typeof(TilingGridEditAction), edit, "clickLocation", point);
            edit.A();
        }

        private static Canvas Canvas()
        {
            var canvas = Uninitialized<Canvas>();
            System.GC.SuppressFinalize(canvas);
            foreach (FieldInfo field in typeof(Canvas).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(canvas, Activator.CreateInstance(field.FieldType));
                }
            }
            return canvas;
        }

        private static T Uninitialized<T>()
        {
            return (T)FormatterServices.GetUninitializedObject(typeof(T));
        }

        private static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        private static ShapeDocument Cell(IxtadorShape shape)
        {
            var cell = new ShapeDocument();
            cell.LayerList.Add(new IxtadorLayer());
            cell.LayerList[0].AddShapes(new[] { shape });
            return cell;
        }

        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }
    }
}
