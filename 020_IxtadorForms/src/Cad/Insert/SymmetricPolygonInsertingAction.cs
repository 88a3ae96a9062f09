/*
 * Draws a regular polygon in three steps. A modal dialog picks the number of sides and the fit
 * mode, a point-getting action takes the center, and a second one takes the point that sets both
 * radius and rotation. While the second point is pending, MouseMove rebuilds the vertex list that
 * Draw previews and moves a numeric box onto the radius guide. Typing a length there and
 * validating it builds the polygon from that length instead of the cursor distance. InsertPolygon
 * adds a closed polyline under one undo token and selects it, and insertingState decides what
 * MouseMove, KeyDown, Terminate and the box handlers do.
 */
namespace Ixtador.Forms.Cad.Insert;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

/// <summary>
/// 다각형을 그린다.
/// </summary>
public class SymmetricPolygonInsertingAction : IAction, IDisposable {
    /// <summary>
    /// Gets the center point. It is created in Initialize only after the dialog returns OK, so it
    /// stays null on cancel and Draw, the calculators and the box placement then do nothing.
    /// </summary>
    private PointGettingAction pointGettingAction;
    /// <summary>
    /// Gets the radius point and is replaced by a new instance each time the radius step restarts;
    /// its AcquiredPoint gives both the distance from the center and the polygon's rotation.
    /// </summary>
    private PointGettingAction pointGettingAction2;
    private IActionReceiver actionReceiver;
    /// <summary>
    /// Number of sides from the dialog; the calculators divide a full turn by it to get the angle
    /// between neighbouring vertices.
    /// </summary>
    private Int32 polygonCount;
    /// <summary>
    /// Inverse of the dialog's IsInscribePolygon. When true the picked point becomes a vertex; when
    /// false it becomes the midpoint of an edge.
    /// </summary>
    private Boolean isCircumscribeCirclePolygon;
    private InsertingState insertingState;
    private NumericTextBox distanceInputTextBox;
    /// <summary>
    /// Radius shown by the guide circle and the numeric box. CalculatePolygonPoints sets it to the
    /// cursor distance, the Validating handler sets it to the typed value, and
    /// CalculatePolygonPointsFromLength reads it back.
    /// </summary>
    private Single hypotenuse;
    /// <summary>
    /// Vertices shared by the preview and the inserted polyline, cleared and refilled on each
    /// recalculation; null until Initialize gets OK.
    /// </summary>
    private List<IxtadorPoint> polygonPoints;
    /// <summary>
    /// Gap in pixels between the radius and its parallel guide line, turned into world units with
    /// DistanceToReal on each use so it keeps the same screen size at any zoom.
    /// </summary>
    private static Single labelOffsetPixel = 40.0f;
    /// <summary>
    /// Set when the numeric box loses focus and cleared by its Validating and Leave handlers; while
    /// set, MouseMove stops recomputing vertices and moving the box, so the cursor does not change
    /// the geometry behind a value being entered.
    /// </summary>
    private Boolean isInputPending = false;
    private ISymmetricPolygonInserting symmetricPolygonDialog;
    private EventHandler<ActionResultEventArgs> actionCompleted;
    private Boolean isDisposed;

    /// <summary>
    /// <see cref="SymmetricPolygonInsertingAction"/> 를 생성한다.
    /// </summary>
    public SymmetricPolygonInsertingAction() {
        // Starts idle; Initialize moves the state on.
        this.insertingState = InsertingState.None;
    }

    /// <summary>
    /// Runs when the center step ends. The finished action is removed whether or not it was
    /// canceled, and on cancel nothing else happens, so the state stays GettingCorePoint.
    /// </summary>
    private void OnCorePointCompleted(Object sender, ActionResultEventArgs e) {
        this.actionReceiver.RemoveAction(this.pointGettingAction);
        if (! e.IsCanceled) {
            // The copy only goes into the list handed to the radius action; the calculators and
            // Draw still read pointGettingAction.AcquiredPoint.
            var corePoint = this.pointGettingAction.AcquiredPoint.Clone(); // 기준 좌표
            this.pointGettingAction2 = this.actionReceiver.CreatePointGettingAction();
            this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            this.actionReceiver.AddAction(this.pointGettingAction2);
            var Pts = new List<IxtadorPoint>();
            Pts.Add(corePoint);
            // The radius action gets the center in a list here, whereas the retry in
            // OnRadiusPointCompleted initializes it without one.
            this.pointGettingAction2.Initialize(this.actionReceiver, Pts);
            this.pointGettingAction2.ActionCompleted += this.OnRadiusPointCompleted;
            // From here MouseMove starts rebuilding the vertices and showing the numeric box.
            this.insertingState = InsertingState.GettingRadiusPoint;
        }
    }

    /// <summary>
    /// Runs when the radius step ends. A radius point distinct from the center finishes the polygon
    /// at once; one equal to the center would mean a zero radius, so a fresh radius action is
    /// started and the state stays GettingRadiusPoint. On cancel only the removal happens.
    /// </summary>
    private void OnRadiusPointCompleted(Object sender, ActionResultEventArgs e) {
        this.actionReceiver.RemoveAction(this.pointGettingAction2);
        if (! e.IsCanceled) {
            if (!this.pointGettingAction.AcquiredPoint.IsEqual(this.pointGettingAction2.AcquiredPoint)) {
                // Recomputes from the final point, so the inserted polygon matches where the
                // radius point was confirmed rather than the last mouse move.
                this.CalculatePolygonPoints();
                this.InsertPolygon();
                return;
            }
            this.pointGettingAction2 = this.actionReceiver.CreatePointGettingAction();
            this.actionReceiver.AddAction(this.pointGettingAction2);
            this.pointGettingAction2.Initialize(this.actionReceiver);
            this.pointGettingAction2.ActionCompleted += this.OnRadiusPointCompleted;
            this.insertingState = InsertingState.GettingRadiusPoint;
        }
    }

    /// <summary>
    /// Builds the closed polyline from polygonPoints, records it for undo, makes it the only
    /// selection, removes the numeric box and raises a non-canceled completion.
    /// </summary>
    private void InsertPolygon() {
        var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
        // Vertices keep the computed order, which steps by decreasing angle around the center.
        polyline.Vertices.AddRange(this.polygonPoints);
        polyline.IsClosed = true;
        polyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.SymmetricPolygon);
        // The undo token is created before AddShape, so the captured state comes before the
        // insert. ReturnToken runs only after the shape has been added.
        ActionToken undoToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, StringTable.Get(9100));
        this.actionReceiver.AddNewShapes(polyline);
        this.actionReceiver.UndoRedoStack.ReturnToken(undoToken);
        // Clearing first leaves the new polygon as the sole selected shape.
        this.actionReceiver.ClearSelectedShapes();
        this.actionReceiver.AddToSelectedShapes(polyline);
        // The state is reset before the box is removed. That way, any focus or validation events raised by
        // the box no longer see GettingRadiusPoint.
        this.insertingState = InsertingState.None;
        if (this.distanceInputTextBox != null) {
            this.actionReceiver.RemoveController(this.distanceInputTextBox);
        }
        this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        if (this.actionCompleted != null) {
            this.actionCompleted(this, new ActionResultEventArgs());
        }
    }

    /// <summary>
    /// 새로운 다각형을 만들기 위해 초기화한다.
    /// </summary>
    public void InitializeNewSymmetricPolygon() {
        // Restarts the radius step around the existing center, with the new point placed on the
        // center itself. It reads pointGettingAction, so Initialize must have returned OK and the
        // center must exist before this is called.
        this.pointGettingAction2 = this.actionReceiver.CreatePointGettingAction();
        this.actionReceiver.AddAction(this.pointGettingAction2);
        this.pointGettingAction2.ActionCompleted += this.OnRadiusPointCompleted;
        this.pointGettingAction2.Initialize(this.actionReceiver);
        // Because the point starts on the center, confirming it without moving makes
        // OnRadiusPointCompleted see equal points and start the radius step again.
        this.pointGettingAction2.AcquiredPoint.MoveTo(this.pointGettingAction.AcquiredPoint);
        this.insertingState = InsertingState.GettingRadiusPoint;
    }

    private void CreateInputTextBox() {
        // Creates the radius box starting at 0 and hidden; UpdateInputTextBoxVisibility shows it
        // once the state reaches GettingRadiusPoint.
        this.distanceInputTextBox = new NumericTextBox();
        this.distanceInputTextBox.Tooltip = StringTable.Get(9114);
        this.distanceInputTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.distanceInputTextBox.TabStop = true;
        this.distanceInputTextBox.Enabled = true;
        this.distanceInputTextBox.Value = 0.0f;
        // These three handlers decide whether a typed value is used: LostFocus pauses MouseMove
        // updates, Validating inserts the polygon when the text is valid, and Leave repositions
        // the box and resumes updates.
        this.distanceInputTextBox.LostFocus += this.OnInputTextBoxLostFocus;
        this.distanceInputTextBox.Validating += this.OnInputTextBoxValidating;
        this.distanceInputTextBox.Leave += this.OnInputTextBoxLeave;
        this.actionReceiver.AddController(this.distanceInputTextBox);
        this.distanceInputTextBox.Visible = false;
    }

    private void UpdateInputTextBoxLocation() {
        // Centers the box on the middle of the center-to-cursor segment, pushed sideways by the
        // label offset. Example with center (0,0), radius 10, offset 2: at angle 0 the else branch
        // gives world (5, -2); at angle π/2 the first branch gives (-2, 5).
        if (this.pointGettingAction != null) {
            if (this.pointGettingAction2 != null) {
                var Pt1 = this.pointGettingAction.AcquiredPoint;
                var Pt2 = this.pointGettingAction2.AcquiredPoint;
                var angle = Pt1.AngleTo(Pt2);
                var offset = this.actionReceiver.DistanceToReal(SymmetricPolygonInsertingAction.labelOffsetPixel);
                var length = this.hypotenuse;
                // Writing the radius in on every reposition keeps the box in step with the cursor
                // distance, so any edit starts from the current radius.
                this.distanceInputTextBox.Value = length;
                // The sign of the angle picks the side of the segment, the same test Draw uses, so
                // the box lands on the midpoint of Draw's guide line parallel to the radius.
                if (angle > 0) {
                    var worldX = Pt1.X + length * (Single)Math.Cos(angle) / 2 - offset * (Single)Math.Sin(angle);
                    var worldY = Pt1.Y + length * (Single)Math.Sin(angle) / 2 + offset * (Single)Math.Cos(angle);
                    var location = System.Drawing.Point.Round(this.actionReceiver.ToPixel(worldX, worldY).ToPointF());
                    // Subtracting half the box size puts the box's center, not its top-left
                    // corner, on the computed pixel.
                    location.X = location.X - this.distanceInputTextBox.Width / 2;
                    location.Y = location.Y - this.distanceInputTextBox.Height / 2;
                    this.distanceInputTextBox.Location = location;
                } else {
                    var worldX = Pt1.X + length * (Single)Math.Cos(angle) / 2 + offset * (Single)Math.Sin(angle);
                    var worldY = Pt1.Y + length * (Single)Math.Sin(angle) / 2 - offset * (Single)Math.Cos(angle);
                    var location = System.Drawing.Point.Round(this.actionReceiver.ToPixel(worldX, worldY).ToPointF());
                    location.X = location.X - this.distanceInputTextBox.Width / 2;
                    location.Y = location.Y - this.distanceInputTextBox.Height / 2;
                    this.distanceInputTextBox.Location = location;
                }
            }
        }
    }

    private void UpdateInputTextBoxVisibility() {
        // Shows and focuses the box only on the change from hidden to visible, so repeated
        // MouseMove calls do not pull focus back each time; in every other state the box is
        // hidden.
        if (this.insertingState == InsertingState.GettingRadiusPoint) {
            if (!this.distanceInputTextBox.Visible) {
                this.distanceInputTextBox.Visible = true;
                this.distanceInputTextBox.Focus();
            }
        } else {
            if (this.distanceInputTextBox.Visible) {
                this.distanceInputTextBox.Visible = false;
            }
        }
    }

    private void OnInputTextBoxLostFocus(Object sender, System.EventArgs e) {
        // The flag stays set until Validating or Leave clears it.
        this.isInputPending = true;
    }

    private void OnInputTextBoxValidating(Object sender, CancelEventArgs e) {
        // On valid text the typed value replaces the radius, the vertices are rebuilt in the
        // cursor's direction, the radius action is ended if the state still says it is active, and
        // the polygon is inserted. On invalid text the box is put back in place and shown again.
        if (NumericTextBox.ValidateTextBoxes(new NumericTextBox[] { this.distanceInputTextBox })) {
            this.hypotenuse = this.distanceInputTextBox.Value;
            this.CalculatePolygonPointsFromLength();
            if (this.insertingState == InsertingState.GettingRadiusPoint) {
                this.pointGettingAction2.Terminate();
            }
            this.InsertPolygon();
        } else {
            this.UpdateInputTextBoxLocation();
            this.UpdateInputTextBoxVisibility();
        }
        this.isInputPending = false;
    }

    private void OnInputTextBoxLeave(Object sender, System.EventArgs e) {
        // After an insert the state is None, so this call hides the box instead of showing it.
        this.UpdateInputTextBoxLocation();
        this.UpdateInputTextBoxVisibility();
        this.isInputPending = false;
    }

    /// <summary>
    /// Vertices come from the center and cursor: the distance is the radius and the direction the
    /// rotation. With 4 sides, center (0,0) and cursor (10,0), the step is π/2 and vertex i sits at
    /// angle 0 − (i+1)·π/2, giving (0,−10), (−10,0), (0,10), (10,0), so the cursor is the last
    /// vertex.
    /// </summary>
    private void CalculatePolygonPoints() {
        if (this.pointGettingAction != null) {
            if (this.pointGettingAction2 != null) {
                var Pt1 = this.pointGettingAction.AcquiredPoint;
                var Pt2 = this.pointGettingAction2.AcquiredPoint;
                Double angleRange, angle, pointAngle;
                var Point = IxtadorPoint.CreateIxtadorPoint(0.0f, 0.0f);
                angleRange = 2.0 * Math.PI / this.polygonCount;
                Double length = 0.0;
                angle = 0.0;
                pointAngle = 0.0;
                var pt1X = Pt1.X;
                var pt1Y = Pt1.Y;
                var pt2X = Pt2.X;
                var pt2Y = Pt2.Y;
                length = Math.Sqrt((pt2X - pt1X) * (pt2X - pt1X) + (pt2Y - pt1Y) * (pt2Y - pt1Y));
                angle = Math.Atan2(pt2Y - pt1Y, pt2X - pt1X);
                // Stored before the edge-midpoint adjustment, so the guide circle and the box show
                // the distance actually picked.
                this.hypotenuse = (Single)length;
                // In edge-midpoint mode the picked distance runs to an edge, so the vertex radius
                // is that distance divided by cos(π/n) and the start is turned half a step. In the
                // 4-sided example this gives radius about 14.14 and vertices (10,−10), (−10,−10),
                // (−10,10), (10,10), whose right edge has its midpoint at the cursor.
                if (!this.isCircumscribeCirclePolygon) {
                    length = length / Math.Cos(angleRange / 2);
                    angle = angle + angleRange / 2;
                }
                this.polygonPoints.Clear();
                for (var i = 0; i < this.polygonCount; i++) {
                    pointAngle = angle - (i + 1) * angleRange;
                    Point.X = (Single)(Pt1.X + length * Math.Cos(pointAngle));
                    Point.Y = (Single)(Pt1.Y + length * Math.Sin(pointAngle));
                    // Each vertex is a new point, so the scratch Point reused across the loop
                    // never ends up in the list.
                    this.polygonPoints.Add(IxtadorPoint.CreateIxtadorPoint(Point.X, Point.Y));
                }
            }
        }
    }

    /// <summary>
    /// Same vertex layout as CalculatePolygonPoints, but the radius is the typed hypotenuse and
    /// only the direction comes from the cursor; hypotenuse itself is left unchanged.
    /// </summary>
    private void CalculatePolygonPointsFromLength() {
        if (this.pointGettingAction != null) {
            if (this.pointGettingAction2 != null) {
                var Pt1 = this.pointGettingAction.AcquiredPoint;
                var Pt2 = this.pointGettingAction2.AcquiredPoint;
                Double angleRange, angle, pointAngle;
                var Point = IxtadorPoint.CreateIxtadorPoint(0.0f, 0.0f);
                angleRange = 2.0 * Math.PI / this.polygonCount;
                Double length = 0.0;
                angle = 0.0;
                pointAngle = 0.0;
                var pt1X = Pt1.X;
                var pt1Y = Pt1.Y;
                var pt2X = Pt2.X;
                angle = Math.Atan2(Pt2.Y - pt1Y, pt2X - pt1X);
                length = this.hypotenuse;
                if (!this.isCircumscribeCirclePolygon) {
                    length = length / Math.Cos(angleRange / 2);
                    angle = angle + angleRange / 2;
                }
                this.polygonPoints.Clear();
                for (var i = 0; i < this.polygonCount; i++) {
                    pointAngle = angle - (i + 1) * angleRange;
                    Point.X = (Single)(Pt1.X + length * Math.Cos(pointAngle));
                    Point.Y = (Single)(Pt1.Y + length * Math.Sin(pointAngle));
                    this.polygonPoints.Add(IxtadorPoint.CreateIxtadorPoint(Point.X, Point.Y));
                }
            }
        }
    }
    #region IAction Members

    /// <summary>
    /// 다각형 작성 완료 이벤트.
    /// </summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted {
        add {
            this.actionCompleted = (EventHandler<ActionResultEventArgs>)Delegate.Combine(this.actionCompleted, value);
        }
        remove {
            this.actionCompleted = (EventHandler<ActionResultEventArgs>)Delegate.Remove(this.actionCompleted, value);
        }
    }

    /// <summary>
    /// 다각형 미리보기.
    /// </summary>
    /// <param name="graphics"></param>
    public void Draw(IShapeDraw graphics) {
        // Draws only once both point actions exist: the preview polygon, a guide circle of radius
        // hypotenuse around the center, and a three-segment bracket that leaves the center
        // sideways by the offset, runs parallel to the radius for its length, and returns to the
        // radius end.
        if (this.pointGettingAction != null) {
            if (this.pointGettingAction2 != null) {
                var Pt1 = this.pointGettingAction.AcquiredPoint;
                var Pt2 = this.pointGettingAction2.AcquiredPoint;
                graphics.SetDrawingColor(this.actionReceiver.Environment.InsertingShapeColor);
                graphics.DrawPolyline(this.polygonPoints.ToArray(), true);
                graphics.SetDrawingColor(this.actionReceiver.Environment.ActionGuidesAndTextColor);
                graphics.DrawCircle(Pt1.X, Pt1.Y, this.hypotenuse);
                var angle = Pt1.AngleTo(Pt2);
                var offset = this.actionReceiver.DistanceToReal(SymmetricPolygonInsertingAction.labelOffsetPixel);
                var length = this.hypotenuse;
                // The sideways direction uses the same sign test as UpdateInputTextBoxLocation, so
                // the middle bracket segment's midpoint is where the numeric box is centered.
                if (angle > 0) {
                    Double Pt_FirstX = Pt1.X;
                    Double Pt_FirsttY = Pt1.Y;
                    var Pt_SecondX = Pt1.X - offset * Math.Sin(angle);
                    var Pt_SecondY = Pt1.Y + offset * Math.Cos(angle);
                    var Pt_ThirdX = Pt_SecondX + length * Math.Cos(angle);
                    var Pt_ThirdY = Pt_SecondY + length * Math.Sin(angle);
                    var Pt_FourthX = Pt1.X + length * Math.Cos(angle);
                    var Pt_FourthtY = Pt1.Y + length * Math.Sin(angle);

                    graphics.DrawLine((Single)Pt_FirstX, (Single)Pt_FirsttY, (Single)Pt_SecondX, (Single)Pt_SecondY);
                    graphics.DrawLine((Single)Pt_SecondX, (Single)Pt_SecondY, (Single)Pt_ThirdX, (Single)Pt_ThirdY);
                    graphics.DrawLine((Single)Pt_ThirdX, (Single)Pt_ThirdY, (Single)Pt_FourthX, (Single)Pt_FourthtY);
                } else {
                    Double Pt_FirstX = Pt1.X;
                    Double Pt_FirsttY = Pt1.Y;
                    var Pt_SecondX = Pt1.X + offset * Math.Sin(angle);
                    var Pt_SecondY = Pt1.Y - offset * Math.Cos(angle);
                    var Pt_ThirdX = Pt_SecondX + length * Math.Cos(angle);
                    var Pt_ThirdY = Pt_SecondY + length * Math.Sin(angle);
                    var Pt_FourthX = Pt1.X + length * Math.Cos(angle);
                    var Pt_FourthtY = Pt1.Y + length * Math.Sin(angle);

                    graphics.DrawLine((Single)Pt_FirstX, (Single)Pt_FirsttY, (Single)Pt_SecondX, (Single)Pt_SecondY);
                    graphics.DrawLine((Single)Pt_SecondX, (Single)Pt_SecondY, (Single)Pt_ThirdX, (Single)Pt_ThirdY);
                    graphics.DrawLine((Single)Pt_ThirdX, (Single)Pt_ThirdY, (Single)Pt_FourthX, (Single)Pt_FourthtY);
                }
            }
        }
    }

    /// <summary>
    /// 팝업 메뉴에 맞춤 항목을 추가합니다.
    /// </summary>
    /// <param name="menus"></param>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus) {
    }

    /// <summary>
    /// 다각형 작성 액션 초기화.
    /// </summary>
    /// <param name="actReceiver"></param>
    public void Initialize(IActionReceiver actReceiver) {
        // Opens the dialog modally. On OK it starts the center step with the chosen side count and
        // fit mode; on any other result it raises a canceled completion.
        if (actReceiver == null)
            throw new ArgumentNullException("actReceiver");
        this.actionReceiver = actReceiver;
        this.symmetricPolygonDialog = (ISymmetricPolygonInserting)this.actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.SymmetricPolylineInserting);
        this.insertingState = InsertingState.ShowingDialog;
        // ShowFormModal blocks here. The state is ShowingDialog only while it is open, so Terminate
        // can cancel it.
        if (this.symmetricPolygonDialog.ShowFormModal() == DialogResult.OK) {
            this.insertingState = InsertingState.GettingCorePoint;
            // [1] 코어 포인트 입력.
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.actionReceiver.AddAction(this.pointGettingAction);
            this.pointGettingAction.ActionCompleted += this.OnCorePointCompleted;
            this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            this.pointGettingAction.Initialize(this.actionReceiver);
            this.isCircumscribeCirclePolygon = !this.symmetricPolygonDialog.IsInscribePolygon;
            this.polygonCount = this.symmetricPolygonDialog.NumberOfSides;
            this.CreateInputTextBox(); //입력박스 생성 및 설정.
            // The vertex list exists only from here on, after the dialog has returned OK.
            this.polygonPoints = new List<IxtadorPoint>();
        } else {
            // If Terminate already closed the dialog, it set the state to None and raised the
            // canceled event itself, so this branch skips a second report.
            if (this.insertingState != InsertingState.None) {
                this.insertingState = InsertingState.None;
                this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                if (this.actionCompleted != null) {
                    this.actionCompleted(this, new ActionResultEventArgs(true));
                }
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }
    }

    /// <summary>
    /// 키보드 이벤트를 세션에서 처리하도록 합니다.
    /// </summary>
    /// <param name="keyEventArgs"></param>
    public void KeyDown(CanvasKeyEventArgs keyEventArgs) {
        if (keyEventArgs == null)
            throw new ArgumentNullException("keyEventArgs");
        // Escape cancels through Terminate.
        if (keyEventArgs.KeyCode == Keys.Escape) {
            this.Terminate();
            keyEventArgs.Handled = true;
            return;
        }

        // Enter ends whichever point step is running and finishes as not canceled; no shape is
        // added, because InsertPolygon is not called on this path.
        if (keyEventArgs.KeyCode == Keys.Enter) {
            if (this.insertingState == InsertingState.GettingCorePoint) {
                this.pointGettingAction.Terminate();
            } else {
                if (this.insertingState == InsertingState.GettingRadiusPoint) {
                    this.pointGettingAction2.Terminate();
                }
            }

            if (this.distanceInputTextBox != null) {
                this.actionReceiver.RemoveController(this.distanceInputTextBox);
            }
            this.insertingState = InsertingState.None;
            this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            if (this.actionCompleted != null) {
                this.actionCompleted(this, new ActionResultEventArgs());
            }
            keyEventArgs.Handled = true;
        }
    }

    public void KeyUp(CanvasKeyEventArgs keyEventArgs) {
        if (keyEventArgs == null)
            throw new ArgumentNullException("keyEventArgs");
        // Key releases are marked handled in every state.
        keyEventArgs.Handled = true;
    }

    public void MouseDown(CanvasMouseEventArgs mouseEventArgs) {
        if (mouseEventArgs == null) {
            throw new ArgumentNullException("mouseEventArgs");
        }
        // Only left-button presses are marked handled.
        if (mouseEventArgs.Button == MouseButtons.Left) {
            mouseEventArgs.Handled = true;
        }
    }

    public void MouseMove(CanvasMouseEventArgs mouseEventArgs) {
        if (mouseEventArgs == null) {
            throw new ArgumentNullException("mouseEventArgs");
        }
        // Recalculation runs only during the radius step and is skipped while typed input is
        // pending; the action layers are redrawn on every move either way.
        if ((this.insertingState == InsertingState.GettingRadiusPoint) && (!this.isInputPending)) {
            this.CalculatePolygonPoints();
            this.UpdateInputTextBoxLocation();
            this.UpdateInputTextBoxVisibility();
        }
        this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers); // 임시 도면층 갱신.
        mouseEventArgs.Handled = true;
    }

    public void MouseUp(CanvasMouseEventArgs mouseEventArgs) {
        if (mouseEventArgs == null) {
            throw new ArgumentNullException("mouseEventArgs");
        }
        mouseEventArgs.Handled = true;
    }

    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs) {
    }

    /// <summary>
    /// 액션을 종료합니다
    /// </summary>
    public void Terminate() {
        // Ends whichever sub-step is active (center action, radius action or open dialog), then
        // removes the box, resets the state and raises a canceled completion.
        if (this.insertingState == InsertingState.GettingCorePoint) {
            this.pointGettingAction.Terminate();
        } else {
            if (this.insertingState == InsertingState.GettingRadiusPoint) {
                this.pointGettingAction2.Terminate();
            } else {
                if (this.insertingState == InsertingState.ShowingDialog) {
                    this.symmetricPolygonDialog.CloseForm();
                }
            }
        }

        if (this.distanceInputTextBox != null) {
            this.actionReceiver.RemoveController(this.distanceInputTextBox);
        }
        this.insertingState = InsertingState.None;
        if (this.actionCompleted != null) {
            this.actionCompleted(this, new ActionResultEventArgs(true));
        }
        this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
    }

    /// <summary>
    /// 리소스를 해제합니다.
    /// </summary>
    public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The isDisposed check means only the first call can remove the box.
    /// </summary>
    private void Dispose(Boolean disposing) {
        if (!this.isDisposed) {
            if (disposing) {
                if (this.distanceInputTextBox != null) {
                    this.actionReceiver.RemoveController(this.distanceInputTextBox);
                }
            }
        }
        // This is set even when disposing is false, so the box is removed only on an
        // explicit Dispose.
        this.isDisposed = true;
    }

    /// <summary>
    /// States run None → ShowingDialog → GettingCorePoint → GettingRadiusPoint, and return to None
    /// on insert, Enter, Escape or dialog cancel.
    /// </summary>
    private enum InsertingState {
        None = 0,
        GettingCorePoint = 1,
        GettingRadiusPoint = 2,
        ShowingDialog = 3
    }
    #endregion IAction Members
}
