using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Forms.Cad.Operation;
using Ixtador.Forms.Cad.Rulers;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Xunit;

namespace Tests.IxtadorForms
{
    /// <summary>
    /// Jobs on the canvas itself, driven by its own mouse handlers: inserting, dragging and panning
    /// with the canvas's cursors, and hatching a rectangle.
    /// </summary>
    public class CanvasEditingTests
    {
        private static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        // The canvas's environment holds WPF colours, which Mono does not load, so the canvas gets
        // its control's constructor and its own fields' first values here, and an environment with
        // the defaults its constructor gives for selecting and editing. The canvas is 200 x 200
        // pixels, drawing point (0, 0) at its middle.
        internal static Canvas NewCanvas()
        {
            var canvas = (Canvas)FormatterServices.GetUninitializedObject(typeof(Canvas));
            typeof(UserControl).GetConstructor(Type.EmptyTypes).Invoke(canvas, null);
            var environment = (CanvasEnvironmentVariables)FormatterServices.GetUninitializedObject(typeof(CanvasEnvironmentVariables));
            var values = new Dictionary<string, object>
            {
                { "snapInfo", new SnapInfo() }, { "gridInfo", new GridInfo() }, { "rulerInfo", new RulerInfo() },
                { "canvasTooltipInfo", new CanvasTooltipInfo() }, { "allowSelection", true }, { "allowEditing", true },
                { "selectionMethod", CanvasSelectionMethods.ClickOnTheShape | CanvasSelectionMethods.CrossingWindow | CanvasSelectionMethods.ShiftToRemove | CanvasSelectionMethods.ClearSelectionWhenNothingSelected },
            };
            foreach (var value in values)
                Set(typeof(CanvasEnvironmentVariables), environment, value.Key, value.Value);
            Set(typeof(Canvas), canvas, "environment", environment);
            foreach (string field in new[] { "selectedShapes", "maskedShapes", "customShapes", "actions", "rulers", "dialogFactory", "operationActionFactory", "editingActionFactory", "insertingActionFactory", "currentMousePoint" })
                Set(typeof(Canvas), canvas, field, Activator.CreateInstance(typeof(Canvas).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            Set(typeof(Canvas), canvas, "zoomFactor", 1f);
            Set(typeof(Canvas), canvas, "fixedZoomFactor", 1f);
            canvas.Size = new System.Drawing.Size(200, 200);
            canvas.UndoRedoStack = new UndoRedoStack();
            canvas.Document = new ShapeDocument();
            return canvas;
        }

        internal static void Mouse(Canvas canvas, string what, MouseButtons button, int x, int y)
        {
            typeof(Canvas).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, new object[] { new MouseEventArgs(button, 1, 100 + x, 100 - y, 0) });
        }

        internal static void Click(Canvas canvas, int x, int y)
        {
            Mouse(canvas, "Move", MouseButtons.None, x, y);
            Mouse(canvas, "Down", MouseButtons.Left, x, y);
            Mouse(canvas, "Up", MouseButtons.Left, x, y);
        }

        private static IEnumerable<IxtadorShape> Shapes(Canvas canvas)
        {
            return canvas.Document.Layers.SelectMany(layer => layer.ShapeList);
        }

        [Fact]
        public void InsertDragAndPan_ShowTheirCursors()
        {
            Canvas canvas = NewCanvas();

            // A polyline through three clicks, ended from the context menu.
            canvas.StartInsertingNewShape(InsertingAction.PolylinePoints);
            Assert.True(CanvasCursors.GetCursor(CanvasCursorType.Inserting) == canvas.Cursor);
            Click(canvas, 0, 0);
            Click(canvas, 30, 0);
            Click(canvas, 30, 20);
            IList<ContextMenuItemInfo> menu = null;
            canvas.ContextMenuRequested += (sender, e) => menu = e.Menus;
            Mouse(canvas, "Down", MouseButtons.Right, 30, 20);
            menu.Single(item => item.Key == "PolylineEnd").PerformClick();
            var polyline = (IxtadorPolyline)Shapes(canvas).Single();
            Assert.Equal("0,0 30,0 30,20", string.Join(" ", polyline.Vertices.Select(p => Math.Round(p.X) + "," + Math.Round(p.Y))));

            // A line picked, then dragged by its body (away from its hotspots).
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(-40, -30);
            line.EndPoint = new IxtadorPoint(40, -30);
            canvas.AddNewShapes(line);
            Click(canvas, 20, -30);
            Assert.Equal(new IxtadorShape[] { line }, canvas.SelectedShapes);
            Mouse(canvas, "Move", MouseButtons.None, 20, -30);
            Assert.True(CanvasCursors.GetCursor(CanvasCursorType.Moving) == canvas.Cursor);
            Mouse(canvas, "Down", MouseButtons.Left, 20, -30);
            Mouse(canvas, "Move", MouseButtons.Left, 25, -20);
            Mouse(canvas, "Up", MouseButtons.Left, 25, -20);
            Assert.Equal(-35f, line.StartPoint.X, 3);
            Assert.Equal(-20f, line.StartPoint.Y, 3);

            // Panning: the open hand, the closed one while dragging, the view following the drag.
            canvas.StartOperation(CanvasOperation.Pan);
            Assert.True(CanvasCursors.GetCursor(CanvasCursorType.OpenHand) == canvas.Cursor);
            Mouse(canvas, "Down", MouseButtons.Left, 0, 0);
            Assert.True(CanvasCursors.GetCursor(CanvasCursorType.ClosedHand) == canvas.Cursor);
            Mouse(canvas, "Move", MouseButtons.Left, 30, 0);
            Assert.Equal(-30f, canvas.ViewOriginX, 3);
        }

        [Fact]
        public void AClickInsideAShapeOnAHiddenLayerPicksNothing()
        {
            Canvas canvas = NewCanvas();
            var square = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            foreach (var p in new[] { new IxtadorPoint(-20, -20), new IxtadorPoint(20, -20), new IxtadorPoint(20, 20), new IxtadorPoint(-20, 20) })
                square.Vertices.Add(p);
            square.Closed = true;
            canvas.AddNewShapes(square);
            ShapeGettingAction picking = canvas.CreateShapeGettingAction();
            picking.Initialize(canvas, SelectionMethods.ClickInsideTheShape);
            picking.MouseDown(new CanvasMouseEventArgs(MouseButtons.Left, 1, 0, new IxtadorPoint(0, 0), Keys.None));
            Assert.Equal(new IxtadorShape[] { square }, picking.AcquiredShapes);

            canvas.Document.Layers.Single(layer => layer.ShapeList.Contains(square)).LayerFlag = IxtadorLayerFlags.Hidden;
            picking.MouseDown(new CanvasMouseEventArgs(MouseButtons.Left, 1, 0, new IxtadorPoint(0, 0), Keys.None));
            Assert.Empty(picking.AcquiredShapes);
        }

        // A picked rectangular array of a line (0, 0)-(2, 1), 2 rows 10 apart along X and 4 columns
        // 5 apart down (copies to x = 12, y = -15), its hotspots a unit round: the outline starts at
        // the line's box's upper left (0, 1), the X spacing handle one X spacing along X from there,
        // the Y spacing handle one Y spacing down; the outline's far corners reach the copies' ends,
        // and the count arrow 6 units beside each, dropped two spacings past the last copy along its
        // own axis, sets 6 columns, 4 rows. So too turned 30 degrees (the layout turns clockwise),
        // at the rounded places. With the Y spacing then turned negative the 6 columns and the
        // outline run up, to y = 26. Pressed, the X handle starts the X spacing's edit.
        [Fact]
        public void ARectangularArraysHandlesAndCountArrowsFollowItsLayout()
        {
            Canvas canvas = NewCanvas();
            canvas.Environment.HotspotPixelSize = 2;
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint = new IxtadorPoint(2, 1);
            var array = (IxtadorRectangularArray)ShapeFactory.CreateShape(IxtadorShapeType.RectangularArray);
            array.BasicShapeList.Add(line);
            array.XSpacing = 10;
            array.YSpacing = 5;
            canvas.AddNewShapes(array);
            RectangularArrayEditingAction editing = null;
            // The turn in degrees; the X and Y spacing handles; the outline's corners down -Y and
            // along X; the column arrow and its drop; the row arrow and its drop.
            foreach (int[] c in new[] { new[] { 30, 9, -3, -2, -2, -8, -13, 11, -4, -13, -16, -13, -21, 8, 1, 28, -14 }, new[] { 0, 10, 1, 0, -4, 0, -15, 12, 1, -6, -15, -6, -25, 12, 7, 32, 7 } })
            {
                array.Rotation = (float)(c[0] * Math.PI / 180);
                array.RowCount = 2;
                array.ColumnCount = 4;
                Click(canvas, 0, 0);
                editing = (RectangularArrayEditingAction)typeof(Canvas).GetProperty("TopAction", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(canvas);
                for (int i = 1; i < 9; i += 2)
                    Assert.True(editing.OnHotspots(c[i], c[i + 1]), c[0] + " degrees: " + c[i] + ", " + c[i + 1]);
                Mouse(canvas, "Down", MouseButtons.Left, c[9], c[10]);
                Click(canvas, c[11], c[12]);
                Click(canvas, 0, 0);
                Mouse(canvas, "Down", MouseButtons.Left, c[13], c[14]);
                Click(canvas, c[15], c[16]);
                Assert.Equal(new[] { c[0], 4, 6 }, new[] { c[0], array.RowCount, array.ColumnCount });
            }
            Assert.False(editing.OnHotspots(5, 1));
            array.YSpacing = -5;
            Click(canvas, 0, 0);
            editing = (RectangularArrayEditingAction)typeof(Canvas).GetProperty("TopAction", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(canvas);
            Assert.True(editing.OnHotspots(0, 26));
            Mouse(canvas, "Down", MouseButtons.Left, 10, 0);
            Assert.Equal("EditingXSpacing", typeof(RectangularArrayEditingAction).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editing).ToString());
        }

        // An ellipse being edited, major radius 20 along X: its major handle pressed and 30 typed
        // in the canvas's length box sets the radius; the handle, pressed again, starts the next
        // edit.
        [Fact]
        public void AnEllipsesHandleStartsAnotherEditAfterAnEdit()
        {
            Canvas canvas = NewCanvas();
            canvas.Environment.HotspotPixelSize = 2;
            var ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipse.Manipulator = ShapeFactory.GetManipulator(global::Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse);
            ellipse.MajorRadius = 20;
            ellipse.MinorRadius = 0.5f;
            ellipse.SweepAngle = (float)(2 * Math.PI);
            canvas.AddNewShapes(ellipse);
            var editing = new EllipseEditingAction(ellipse);
            typeof(Canvas).GetMethod("StartRootAction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, new object[] { editing });
            Mouse(canvas, "Down", MouseButtons.Left, 20, 0);
            object length = typeof(EllipseEditingAction).GetField("_lengthGettingAction", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editing);
            var box = (NumericTextBox)typeof(LengthGettingAction).GetField("m_textBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(length);
            box.Text = "30";
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new System.ComponentModel.CancelEventArgs() });
            Mouse(canvas, "Down", MouseButtons.Left, 30, 0);
            Assert.Equal(30f, ellipse.MajorRadius, 3);
            Assert.Equal("MajorRadiusPositive", typeof(EllipseEditingAction).GetField("_radiumEditingState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editing).ToString());
        }

        // A length picked from (0, 0), as a circle's radius is, with the value boxes shown, the
        // mouse moved to (25, 0), then (30, 0): the end point and the length follow each move,
        // not only the first. The canvas hands a move to its top action, the length's end point
        // pick; the length pick is handed it here.
        [Fact]
        public void ALengthPickFollowsEachMouseMove()
        {
            Canvas canvas = NewCanvas();
            canvas.Environment.ShowOnscreenValueBoxes = true;
            LengthGettingAction length = canvas.CreateLengthGettingAction();
            canvas.PushAction(length);
            length.Initialize(canvas, new IxtadorPoint(0, 0));
            foreach (int x in new[] { 25, 30 })
            {
                Mouse(canvas, "Move", MouseButtons.None, x, 0);
                length.MouseMove(new CanvasMouseEventArgs(MouseButtons.None, 0, 0, new IxtadorPoint(x, 0), Keys.None));
            }
            Assert.Equal(30f, length.Length, 3);
        }

        // Three clicks of a polyline end as an open polyline by Enter, by Escape and by its end
        // menu (the keys reach it past its vertex pick), and as a closed one by its close menu;
        // Escape after one vertex makes none.
        [Fact]
        public void APolylineEndsOpenByItsKeysAndEndMenuAndClosedByItsCloseMenu()
        {
            Canvas canvas = NewCanvas();
            IList<ContextMenuItemInfo> menu = null;
            canvas.ContextMenuRequested += (sender, e) => menu = e.Menus;
            Action<Keys> key = code => typeof(Canvas).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, new object[] { new KeyEventArgs(code) });
            Func<object, IxtadorPolyline> draw = end =>
            {
                canvas.StartInsertingNewShape(InsertingAction.PolylinePoints);
                Click(canvas, 0, 0);
                Click(canvas, 30, 0);
                Click(canvas, 30, 20);
                if (end is Keys)
                {
                    key((Keys)end);
                }
                else
                {
                    Mouse(canvas, "Down", MouseButtons.Right, 30, 20);
                    menu.Single(item => item.Key == (string)end).PerformClick();
                }
                return (IxtadorPolyline)Shapes(canvas).Last();
            };

            Assert.Equal(new[] { false, false, false, true }, new object[] { Keys.Enter, Keys.Escape, "PolylineEnd", "PolylineUndo" }.Select(end => draw(end).Closed));
            Assert.Equal(new[] { 3, 3, 3, 3 }, Shapes(canvas).Cast<IxtadorPolyline>().Select(polyline => polyline.Vertices.Count));
            Assert.StartsWith("闭合折线", menu.Single(item => item.Key == "PolylineUndo").Text);
            canvas.StartInsertingNewShape(InsertingAction.PolylinePoints);
            Click(canvas, 0, 0);
            key(Keys.Escape);
            Assert.Equal(4, Shapes(canvas).Count());
        }

        // A line reversed twice in the sequence editor (its first layer and shape picked as it
        // opens) and accepted runs as it did; one undo leaves it so.
        [Fact]
        public void AShapeReversedTwiceInTheSequenceEditorIsUndoneToItsOwnDirection()
        {
            Canvas canvas = NewCanvas();
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint = new IxtadorPoint(10, 0);
            canvas.AddNewShapes(line);
            typeof(Canvas).GetMethod("StartRootAction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, new object[] { new SequenceEditingAction() });
            var dialog = Application.OpenForms.OfType<SequenceEditorDialog>().Single();
            Func<string, Button> button = text => dialog.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == text);
            button("Reverse").PerformClick();
            button("Reverse").PerformClick();
            button("OK").PerformClick();
            canvas.UndoRedoStack.Undo();
            var shape = (IxtadorLine)Shapes(canvas).Single();
            Assert.Equal("0,0 10,0", shape.StartPoint.X + "," + shape.StartPoint.Y + " " + shape.EndPoint.X + "," + shape.EndPoint.Y);
        }

        // The pattern dialog as the program's hatch dialog hands back: its patterns entered as soon
        // as it is shown (here none: a pattern's constructor reads 021's hidden constants).
        private class PatternDialog : IHatchInsertingDialog
        {
            public event EventHandler ValuesEntered;
            public event EventHandler Terminated;
            public event EventHandler DialogClosed;
            public CanvasDialogType DialogType => CanvasDialogType.HatchingInserting;
            public List<HatchPattern> PatternList { get; } = new List<HatchPattern>();
            public void Initialize(IList<HatchPattern> defaultHatchPatternList, IActionReceiver actReceiver) { }
            public void ShowForm() => ValuesEntered(this, EventArgs.Empty);
            public void CloseForm() { }
            public void LoadInitialPattern(HatchingStyle hatchStyle) { }
            public void HideForm() { }
        }

        private class PatternDialogFactory : CanvasDialogFactory
        {
            protected override ICanvasDialog CreateCustomDialog(CanvasDialogType dialogType)
            {
                return dialogType == CanvasDialogType.HatchingInserting ? new PatternDialog() : null;
            }
        }

        [Fact]
        public void ARectangleIsHatched()
        {
            Canvas canvas = NewCanvas();
            canvas.SetDialogFactory(new PatternDialogFactory());
            ApplicationInformation.ShowInitializeHatchWindow = true;
            canvas.StartInsertingNewShape(InsertingAction.Rectangle2Pt);
            Click(canvas, -20, -10);
            Click(canvas, 20, 10);
            var rectangle = (IxtadorPolyline)Shapes(canvas).Single();
            Assert.True(rectangle.Closed);
            Click(canvas, 20, 0);
            Assert.Equal(new IxtadorShape[] { rectangle }, canvas.SelectedShapes);

            // A refused selection shows a message box; the timer closes it, so the test fails
            // instead of waiting.
            using (var timer = new Timer { Interval = 2000 })
            {
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
                timer.Start();
                canvas.StartOperation(CanvasOperation.HatchLine);
            }

            var hatch = Shapes(canvas).OfType<IxtadorHatch>().Single();
            Assert.Equal(new IxtadorShape[] { rectangle }, hatch.BoundaryShapeList);
        }

        // A picked line's boundary box edit, ended by Escape, leaves the canvas picking with
        // nothing selected.
        [Fact]
        public void ABoundaryBoxEditEndsByEscape()
        {
            Canvas canvas = NewCanvas();
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint = new IxtadorPoint(40, 0);
            canvas.AddNewShapes(line);
            Click(canvas, 20, 0);
            canvas.StartOperation(CanvasOperation.ShapeBoundaryBoxEdit);
            typeof(Canvas).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, new object[] { new KeyEventArgs(Keys.Escape) });
            Assert.Empty(canvas.SelectedShapes);
            Assert.IsType<ShapeGettingAction>(typeof(Canvas).GetProperty("TopAction", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(canvas));
        }

        [Fact]
        public void ARectanglesRotationPreviewLeavesItsCornersWhereTheyAre()
        {
            var rectangle = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            rectangle.Vertices.AddRange(new[] { new IxtadorPoint(0, 0), new IxtadorPoint(20, 0), new IxtadorPoint(20, 10), new IxtadorPoint(0, 10) });
            rectangle.Closed = true;
            var action = new RectangleEditingAction(rectangle);
            Canvas canvas = NewCanvas();
            action.Initialize(canvas);
            using (var bitmap = new System.Drawing.Bitmap(40, 40))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                // Two frames of the preview of a quarter turn about the origin.
                action.DrawRotation(new CanvasGraphics(canvas, graphics), (float)(Math.PI / 2), new IxtadorPoint(0, 0));
                action.DrawRotation(new CanvasGraphics(canvas, graphics), (float)(Math.PI / 2), new IxtadorPoint(0, 0));
            }
            Assert.Equal("0,0 20,0 20,10 0,10", string.Join(" ", rectangle.Points.Select(p => Math.Round(p.X, 3) + "," + Math.Round(p.Y, 3))));
        }
    }
}
