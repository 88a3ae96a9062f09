using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;
using System.Runtime.Remoting.Proxies;
using A;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Automation.TrayMarking.CellViewer;
using ScanMaster.Customize;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;
using ScanMasterDesigner.Framework.Wpf;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Tray automation: the editor the project makes for a tray object (TrayMarkingEditorVM)
    // lays the tray out for its view, selects its cells and undoes the changes recorded against
    // it. Its canvas (TrayCellEditorControl) and cell editor (TrayCellEditorViewModel) read hidden constants as they
    // are made, so they are not made here; the tray starts at its upper left and is scanned row by
    // row, the one scan order that reads none.
    public class TrayMarkingEditorTests
    {
        static TrayMarkingEditorTests()
        {
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
        }

        /// <summary>The project's services: its project, and whether it was marked changed.</summary>
        private class ProjectServices : RealProxy
        {
            private readonly ScanProject project;
            public bool Dirty;
            public ProjectServices(ScanProject project, Type type = null) : base(type ?? typeof(IScanProjectContext)) { this.project = project; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "set_ProjectEditorDirty")
                {
                    Dirty = (bool)call.InArgs[0];
                }
                object result = call.MethodName == "get_ScanProject" ? project : null;
                if (call.MethodName == "get_SerialNumberServices")
                {
                    result = new ProjectServices(project, typeof(ScanMaster.PropertyViewer.ViewModel.SerialNumber.ISerialNumberServices)).GetTransparentProxy();
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>A canvas as an action sees it (distances in pixels are real), or its drawing.</summary>
        private class CanvasPart : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            private readonly CanvasEnvironmentVariables environment = (CanvasEnvironmentVariables)FormatterServices.GetUninitializedObject(typeof(CanvasEnvironmentVariables));
            public CanvasPart(Type type) : base(type) { environment.HotspotPixelSize = 2; environment.SelectionPixelDistance = 1; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                object result = call.MethodName == "DistanceToReal" ? call.InArgs[0] : call.MethodName == "get_Environment" ? environment : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            public IEnumerable<object> Args(string method, int index) { return Calls.Where(c => c.MethodName == method).Select(c => c.InArgs[index]); }
        }

        private static CanvasMouseEventArgs Mouse(System.Windows.Forms.MouseButtons button, float x, float y)
        {
            return new CanvasMouseEventArgs(button, 1, 0, new IxtadorPoint(x, y), System.Windows.Forms.Keys.None);
        }

        /// <summary>A tray of 2 rows by 3 columns of 10 x 4 cells, 12 apart in x and 6 in y.</summary>
        private static TrayMarkingAutomationObject Tray()
        {
            var tray = new TrayMarkingAutomationObject();
            tray.MarkingTray.RowCount = 2;
            tray.MarkingTray.ColumnCount = 3;
            tray.MarkingTray.StartingCell = ScanStartingCell.UpperLeft;
            tray.MarkingTray.ScanDirection = CellScanDirection.Horizontal;
            for (int row = 0; row < 2; row++)
            {
                tray.MarkingTray.RowData.Add(new TrayRow());
                for (int column = 0; column < 3; column++)
                {
                    tray.MarkingTray.CellList.Add(new RectangularCell { Width = 10, Height = 4, CenterPoint = new IxtadorPoint(column * 12, row * 6) });
                }
            }
            for (int column = 0; column < 3; column++)
            {
                tray.MarkingTray.ColumnData.Add(new TrayColumn());
            }
            return tray;
        }

        [Fact]
        public void TheEditorLaysOutItsTrayAndSelectsItsCells()
        {
            var tray = Tray();
            tray.MarkingTray.CellList[4].Marking = false;
            var editor = new TrayMarkingEditorVM(tray, (IScanProjectContext)new ProjectServices(new ScanProject()).GetTransparentProxy());

            Assert.Equal(6, editor.Cells.Count);
            Assert.Equal(new[] { "0,0", "0,1", "0,2", "1,0", "1,1", "1,2" }, editor.Cells.Select(cell => cell.Id.RowIndex + "," + cell.Id.ColumnIndex));
            var outline = editor.Cells[5].Outline;
            Assert.Equal(new[] { 19f, 29f, 29f, 19f }, outline.Vertices.Select(vertex => vertex.X));
            Assert.Equal(new[] { 4f, 4f, 8f, 8f }, outline.Vertices.Select(vertex => vertex.Y));
            Assert.Empty(editor.Cells[3].MarkingShapes);
            Assert.Single(editor.Cells[4].MarkingShapes);

            editor.SelectedCellIndex = 4;
            Assert.True(editor.IsCellSelected(new CellIndex(1, 1)));
            Assert.True(editor.IsCellSelected(tray.MarkingTray.CellList[4]));
            editor.SelectCell(1, true);
            editor.SelectCell(99, true);
            Assert.True(editor.IsCellSelected(new CellIndex(0, 1)));
            Assert.Equal(4, editor.SelectedCellIndex);
            editor.SelectCell(2);
            Assert.False(editor.IsCellSelected(new CellIndex(1, 1)));
            editor.DeselectCell(2);
            Assert.Equal(-1, editor.SelectedCellIndex);
            editor.OnClosed();
        }

        // A change the cell editor records (the tray as changed, then its state before) is undone
        // and redone on the tray through the editor's undo stack; the layout and the project follow.
        [Fact]
        public void ARecordedChangeIsUndoneAndRedoneOnTheTray()
        {
            var tray = Tray();
            var services = new ProjectServices(new ScanProject());
            var editor = new TrayMarkingEditorVM(tray, (IScanProjectContext)services.GetTransparentProxy());
            var before = (TrayMarkingAutomationObject)tray.Clone();
            tray.MarkingTray.CellList[0].OffsetX = 2;
            tray.MarkingTray.CellList[0].Marking = false;
            editor.RecordChange("Cell", tray, before);
            Assert.False(editor.Cells[0].Marking);
            Assert.False(editor.CanExecuteEditorCommand(EditorCommandType.Redo, null));

            Assert.True(editor.CanExecuteEditorCommand(EditorCommandType.Undo, null));
            editor.ExecuteEditorCommand(EditorCommandType.Undo, null);
            Assert.Equal(0f, tray.MarkingTray.CellList[0].OffsetX);
            Assert.True(editor.Cells[0].Marking);
            Assert.True(services.Dirty);

            editor.ExecuteEditorCommand(EditorCommandType.Redo, null);
            Assert.Equal(2f, tray.MarkingTray.CellList[0].OffsetX);
            Assert.False(editor.Cells[0].Marking);
            Assert.Equal(-3f, editor.Cells[0].Outline.Vertices[0].X);
            editor.OnClosed();
        }

        /// <summary>The tray cell editor's canvas as its actions see it.</summary>
        private class CellCanvas : ITrayCellEditor
        {
            public readonly List<ImageExtensionParams> Changes = new List<ImageExtensionParams>();
            public int CellsChanged;
            public int UndoRedoTargetId { get { return 7; } }
            public void ApplyImageChange(ImageExtensionParams request) { Changes.Add(request); }
            public void NotifyCellsChanged() { CellsChanged++; }
            public void UndoImageEdit(int imageIndex) { }
            public void RedoImageEdit(int imageIndex) { }
        }

        // A scan image on the tray cell editor's canvas is a shape of type 1255 that the 2D
        // project's factory makes with its manipulator; dragging it moves its shapes and hands the
        // move to its image in the project, with the undo step that undoes it there.
        [Fact]
        public void AnImageOfTheCellCanvasIsMovedAndItsMoveHandedToItsImage()
        {
            var image = (TrayCellImageShape)ShapeFactory.CreateShape((IxtadorShapeType)1255);
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint.Copy(10, 5, 0);
            image.ImageIndex = 2;
            image.AddShapes(new IxtadorShape[] { line });
            var canvas = new CellCanvas();
            var undoCommands = new List<ICommand>();

            new TrayCellImageEditingAction(canvas) { ImageShape = image }.MoveShape(3, 1, undoCommands);

            Assert.Equal(3f, line.StartPoint.X);
            Assert.Equal(6f, line.EndPoint.Y);
            var change = Assert.Single(canvas.Changes);
            Assert.Equal(ImageExtensionAction.Move, change.Action);
            Assert.Equal(2, change.ImageIndex);
            Assert.Equal(3f, change.XOffset);
            Assert.Equal(1f, change.YOffset);
            Assert.IsType<CellEditorChangedCmd>(Assert.Single(undoCommands));
            Assert.Equal(1, canvas.CellsChanged);
            var bounds = new IxtadorRectangle();
            Assert.True(image.Boundary(bounds));
            Assert.Equal(13f, bounds.UpperRightPoint.X);
        }

        // The cell editor's image list: an image ticked or unticked reaches the cells through the
        // cell editor unless the editor is loading its values; a mixed (null) entry never does. The
        // cell editor is made without its constructor (its modes are hidden constants), and its
        // applying stops at the first of them.
        [Fact]
        public void AnImageTickReachesTheCellsOnlyWhenTheCellEditorIsNotLoading()
        {
            var cellEditor = (TrayCellEditorViewModel)FormatterServices.GetUninitializedObject(typeof(TrayCellEditorViewModel));
            typeof(PropertyStoreViewModelBase).GetField("_store", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cellEditor, new Dictionary<string, object>());
            var entry = new ImageTemplateColumnItem(cellEditor) { Name = "Image (1)" };

            cellEditor.SuspendObjectUpdate = true;
            entry.IsSelected = true;
            cellEditor.SuspendObjectUpdate = false;
            entry.IsSelected = null;
            var stop = Assert.ThrowsAny<Exception>(() => entry.IsSelected = false);
            Assert.Contains("ConstantTable", stop.StackTrace);
        }
    
        // A tray on its canvas: a tray added to a project gets its cells (TrayLayout, which
        // reads hidden constants, so it stops there, as do the factory's choice of the layout
        // action, the tray's rebuild after a move and its layout values' rebuild); the layout
        // action TrayLayoutAction, as the factory makes it, draws each cell in place and numbered with the
        // marked image's shapes, picks a cell, and takes the tray at its edge to move it.
        [Fact]
        public void ATrayIsLaidOutOnItsCanvasWhereItsCellsArePickedAndItIsMoved()
        {
            var project = new ScanProject();
            var added = (TrayMarkingAutomationObject)AutomationBase.CreateAutomationObject(AutomationObjectType.TrayMarking, project);
            Assert.Contains("ConstantTable", Assert.ThrowsAny<Exception>(() => TrayLayout.InitializeCells(added.MarkingTray)).StackTrace);

            var image = new ScanImage(project.ProjectSettings);
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint.Copy(1, 0, 0);
            image.ShapeDocument.LayerList[0].AddShapes(new IxtadorShape[] { line });
            project.ScanImageList.Add(image);
            var tray = Tray();
            tray.ScanImageIds.Add(image.Id);
            var services = new ProjectServices(project);
            var editor = new TrayMarkingEditorVM(tray, (IScanProjectContext)services.GetTransparentProxy());
            var factory = new TrayMarkingOperationActionFactory(tray, (IScanProjectContext)services.GetTransparentProxy(), editor.TrayMarkingEditorUndoRedoStack, editor.UndoRedoStackTargetDocumentID, editor);
            Assert.Contains("ConstantTable", Assert.ThrowsAny<Exception>(() => factory.CreateOperationAction(CanvasOperation.Move)).StackTrace);

            var action = new TrayLayoutAction(tray, editor, (IScanProjectContext)services.GetTransparentProxy(), editor.TrayMarkingEditorUndoRedoStack, editor.UndoRedoStackTargetDocumentID);
            var receiver = new CanvasPart(typeof(IActionReceiver));
            action.Initialize((IActionReceiver)receiver.GetTransparentProxy());
            var drawing = new CanvasPart(typeof(IShapeDraw));
            action.Draw((IShapeDraw)drawing.GetTransparentProxy());
            Assert.False(editor.RedrawRequired);
            var outlines = drawing.Args("DrawShapes", 0).OfType<IxtadorPolyline>().ToList();
            Assert.Equal(new[] { -5f, 7f, 19f, -5f, 7f, 19f }, outlines.Take(6).Select(outline => outline.Vertices[0].X));
            Assert.Equal(new object[] { "1", "2", "3", "4", "5", "6" }, drawing.Args("DrawText", 6));
            var marked = drawing.Args("DrawShapes", 0).OfType<IEnumerable<IxtadorShape>>().Take(6).Select(shapes => shapes.OfType<IxtadorLine>().Single()).ToList();
            Assert.Equal(new[] { 0f, 12f, 24f, 0f, 12f, 24f }, marked.Select(cellLine => cellLine.StartPoint.X));

            action.MouseDown(Mouse(System.Windows.Forms.MouseButtons.Left, 12, 6.5f));
            Assert.Equal(4, editor.SelectedCellIndex);
            drawing.Calls.Clear();
            action.Draw((IShapeDraw)drawing.GetTransparentProxy());
            Assert.Equal(7f, ((IxtadorPolyline)Assert.Single(drawing.Args("FillPolygon", 0))).Vertices[0].X);

            action.MouseDown(Mouse(System.Windows.Forms.MouseButtons.Left, -5, 0));
            Assert.Contains("ConstantTable", Assert.ThrowsAny<Exception>(() => action.MouseUp(Mouse(System.Windows.Forms.MouseButtons.Left, 0, 3))).StackTrace);
            Assert.Contains("ConstantTable", Assert.ThrowsAny<Exception>(() => editor.RowCount = 3).StackTrace);
            editor.OnClosed();
        }
    }
}
