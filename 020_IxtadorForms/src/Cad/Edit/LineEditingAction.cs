/*
 * Lets the user edit a single line shape on the canvas. It shows three hotspots (start, end and
 * midpoint) and supports re-placing an endpoint, moving the line by its midpoint or by dragging
 * its body, rotating it about its midpoint, and nudging it with keys. The _action field records
 * the current interaction, and MouseDown, Draw, KeyDown and Terminate all branch on it. For point
 * input, the line hands off to a PointGettingAction that comes from IActionReceiver; its
 * ActionCompleted event arrives in ActionResponded, which applies the point and pushes its own
 * undo token. The multi-selection methods instead append before/after commands to a list the
 * caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Each edit clones the line first and then passes the clone and the changed line to
    /// CreateShapePropertyChangedCmd, so undo can restore the earlier geometry.
    /// </summary>
    public class LineEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// The line being edited. Nearly every member dereferences it, so it must be set before the
        /// action receives input or draw calls.
        /// </summary>
        IxtadorLine _editingLine;
        /// <summary>
        /// Current interaction state. Start, End and Line mean a point sub-action is live.
        /// LineMovingDragging means a body drag is in progress. Response follows a committed edit
        /// and is drawn the same way as None.
        /// </summary>
        Actions _action;
        /// <summary>
        /// The point sub-action created by StartPointInput. It is only in use while _action is
        /// Start, End or Line, and Escape sets it to null.
        /// </summary>
        PointGettingAction _subAction;
        /// <summary>
        /// Mouse position at the press that began a body drag. MouseUp measures the total move from
        /// this point.
        /// </summary>
        IxtadorPoint _startPoint;
        /// <summary>
        /// Despite its name, this holds the latest mouse position during a body drag. MouseMove
        /// updates it, and Draw uses its offset from _startPoint for the live preview.
        /// </summary>
        IxtadorPoint _mouseDownPoint;

        /// <summary>
        /// Start, Line and End are distinct bits, so selected hotspot ids can be ORed together and
        /// tested with masks. The other values only ever appear as _action states.
        /// </summary>
        enum Actions
        {
            None = 0,
            Start = 1,
            Line = 2,
            End = 4,
            Response = 8,
            LineMovingDragging = 9,
            HotspotsDragging = 10
        }

        /// <summary>
        /// Leaves _editingLine null, so EditingLine must be assigned before use.
        /// </summary>
        public LineEditingAction()
        {
            _action = Actions.None;
        }

        public LineEditingAction(IxtadorLine line) : this()
        {
            _editingLine = line;
        }

        public IxtadorLine EditingLine
        {
            get { return _editingLine; }
            set { _editingLine = value; }
        }

        protected override IxtadorPoint RotationRefPoint
        {
            // Rotation completed through the rotation hotspots pivots about the midpoint. Rotating
            // a line about its own midpoint leaves that midpoint where it was.
            get { return PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint); }
        }

        /// <summary>
        /// Reports the same midpoint as RotationRefPoint.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get { return PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint); }
        }

        public override bool ShapeRotatable
        {
            // Always true, so the ShapeRotatable check in RotateShape always passes for lines.
            get { return true; }
        }

        /// <summary>
        /// Returns null for any non-dash pattern. It also returns null when the stroke settings are
        /// not a DashStrokeSettings, because the as cast yields null; DrawLine then falls back to a
        /// solid line.
        /// </summary>
        DashStrokeSettings EditingLineDashSettings
        {
            get
            {
                DashStrokeSettings dashStroke = null;
                if (EditingLine.PatternType == StrokePatternType.Dash)
                {
                    dashStroke = _editingLine.LineStrokeSettings as DashStrokeSettings;
                }
                return dashStroke;
            }
        }

        /// <summary>
        /// Runs when the point sub-action finishes. The sub-action is removed from the receiver
        /// first, whatever the outcome. A cancelled result does nothing more and leaves _action
        /// unchanged.
        /// </summary>
        void ActionResponded(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(_subAction);

            IxtadorShape oldValue = _editingLine.Clone();

            if (!e.Cancel)
            {
                ActionToken token = null;

                bool isModified = false;
                if (_action == Actions.Start)
                {
                    // Placing the start exactly on the end point would collapse the line. In that
                    // case nothing is modified and no token is issued, so control falls to the
                    // else branch below, which restarts point input in the same Start state.
                    if (!_subAction.Point.Equals(_editingLine.EndPoint))
                    {
                        token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Strings.MovePointOfShape);
                        isModified = true;
                        _editingLine.StartPoint.Set(_subAction.Point);
                        _editingLine.InvalidateShape();
                        IActionReceiver.ShapePropertyChanged(_editingLine);
                    }
                }
                else if (_action == Actions.End)
                {
                    // Mirror of the Start case: an end point equal to the start is refused and
                    // input is restarted.
                    if (!_subAction.Point.Equals(_editingLine.StartPoint))
                    {
                        token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Strings.MovePointOfShape);
                        isModified = true;
                        _editingLine.EndPoint.Set(_subAction.Point);
                        _editingLine.InvalidateShape();
                        IActionReceiver.ShapePropertyChanged(_editingLine);
                    }
                }
                else if (_action == Actions.Line)
                {
                    // A midpoint move always counts as a change, even when the picked point equals
                    // the current midpoint.
                    token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Strings.MovePointOfShape);
                    isModified = true;

                    // Translates the whole line so its midpoint lands on the picked point. For
                    // example, with start (0,0) and end (4,2) the midpoint is (2,1); picking (5,5)
                    // gives dx=3 and dy=4, and the line becomes (3,4)-(7,6).
                    IxtadorPoint mid = PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint);
                    float dx = _subAction.Point.X - mid.X;
                    float dy = _subAction.Point.Y - mid.Y;
                    _editingLine.Move(dx, dy);
                    _editingLine.InvalidateShape();
                    IActionReceiver.ShapePropertyChanged(_editingLine);
                }
                // The undo command is added to the token before the token is returned to the
                // stack, so the whole edit is one undoable step. Switching to Response ends point
                // input.
                if (isModified && token != null)
                {
                    ICommand command = CreateShapePropertyChangedCmd(oldValue, _editingLine);
                    token.AddCommand(command);
                    IActionReceiver.UndoRedoStack.ReturnToken(token);
                    _action = Actions.Response;
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
                else
                {
                    // Only reached after a refused endpoint. A new sub-action is created while
                    // _action still names the same endpoint, so the user simply picks again.
                    StartPointInput();
                }
            }
        }

        private void StartPointInput()
        {
            // Each input gets a new PointGettingAction from the receiver. The
            // candidate points it receives are the start, the end and the midpoint, in that order.
            _subAction = IActionReceiver.CreatePointGettingAction();
            // ActionResponded is attached to each newly created sub-action, and it removes that
            // sub-action from the receiver when the result arrives.
            _subAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(ActionResponded);
            IActionReceiver.PushAction(_subAction);
            List<IxtadorPoint> points = new List<IxtadorPoint>();
            points.Add(EditingLine.StartPoint.Clone());
            points.Add(EditingLine.EndPoint.Clone());
            IxtadorPoint mid = new IxtadorPoint((EditingLine.StartPoint.X + EditingLine.EndPoint.X) / 2, (EditingLine.StartPoint.Y + EditingLine.EndPoint.Y) / 2);
            points.Add(mid);
            // Initialize runs after the handler is attached and the sub-action is pushed, and
            // receives the three candidate points.
            _subAction.Initialize(IActionReceiver, points);
        }

        /// <summary>
        /// The central drawing path for previews. It honours the line's dash spacing when
        /// EditingLineDashSettings is not null and draws a plain line otherwise.
        /// </summary>
        void DrawLine(float x1, float y1, float x2, float y2, IShapeDraw graphics)
        {
            if (EditingLineDashSettings == null)
            {
                graphics.DrawLine(x1, y1, x2, y2);
            }
            else
            {
                graphics.DrawDashLine(x1, y1, x2, y2, EditingLineDashSettings.SpaceDistance, EditingLineDashSettings.DashDistance);
            }
        }

        /// <summary>
        /// Applies a multi-selection hotspot drag by (dx, dy). A selected midpoint (Line) moves
        /// both ends, so the whole line is translated. Start and End move only their own endpoint.
        /// Duplicate or combined ids still move each endpoint at most once, because they only set
        /// flags. A command is added to undoCommands even when no hotspot matched.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(_editingLine))
            {
                bool modifyStart = false;
                bool modifyEnd = false;
                IxtadorShape oldValue = _editingLine.Clone();
                for (int i = 0; i < SelectedHotspots.Count; i++)
                {
                    switch ((Actions)SelectedHotspots[i].HotspotId)
                    {
                        case Actions.Start:
                            modifyStart = true;
                            break;
                        case Actions.End:
                            modifyEnd = true;
                            break;
                        case Actions.Line:
                            modifyStart = true;
                            modifyEnd = true;
                            break;
                    }
                }

                if (modifyStart)
                {
                    _editingLine.StartPoint.Move(dx, dy);
                }

                if (modifyEnd)
                {
                    _editingLine.EndPoint.Move(dx, dy);
                }

                ICommand command = CreateShapePropertyChangedCmd(oldValue, _editingLine);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// The three hotspots are tested independently, so on a very short line a single click can
        /// toggle several of them at once. The return value tells the caller whether a redraw is
        /// needed.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool updateNeeded = false;
            if (IsShapeEditable(_editingLine))
            {
                if (OnHotspot(x, y, _editingLine.StartPoint))
                {
                    ToggleHotspot((int)Actions.Start);
                    updateNeeded = true;
                }

                if (OnHotspot(x, y, _editingLine.EndPoint))
                {
                    ToggleHotspot((int)Actions.End);
                    updateNeeded = true;
                }

                IxtadorPoint mid = PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint);
                if (OnHotspot(x, y, mid))
                {
                    ToggleHotspot((int)Actions.Line);
                    updateNeeded = true;
                }
            }
            return updateNeeded;
        }

        /// <summary>
        /// Adds, rather than toggles, every hotspot under the mouse. The tooltip is anchored on the
        /// last match in the order start, end, midpoint, so the midpoint wins when the hotspots
        /// overlap. The cursor is set to the mouse position whenever the line is editable, even if
        /// nothing is hit.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.InputParameterCannotBeNull);
            }

            bool updateNeeded = false;
            if (IsShapeEditable(_editingLine))
            {
                if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingLine.StartPoint))
                {
                    mouseEventArgs.ToolTipLocationX = _editingLine.StartPoint.X;
                    mouseEventArgs.ToolTipLocationY = _editingLine.StartPoint.Y;
                    AddHotspot((int)Actions.Start);
                    updateNeeded = true;
                }

                if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingLine.EndPoint))
                {
                    AddHotspot((int)Actions.End);
                    updateNeeded = true;
                    mouseEventArgs.ToolTipLocationX = _editingLine.EndPoint.X;
                    mouseEventArgs.ToolTipLocationY = _editingLine.EndPoint.Y;
                }

                IxtadorPoint mid = PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint);
                if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, mid))
                {
                    AddHotspot((int)Actions.Line);
                    mouseEventArgs.ToolTipLocationX = (_editingLine.StartPoint.X + _editingLine.EndPoint.X) / 2;
                    mouseEventArgs.ToolTipLocationY = (_editingLine.StartPoint.Y + _editingLine.EndPoint.Y) / 2;
                    updateNeeded = true;
                }
                IActionReceiver.SetCursorPosition(mouseEventArgs.X, mouseEventArgs.Y);
            }
            return updateNeeded;
        }

        /// <summary>
        /// Marks selected hotspots in the selection colour. Their ids are ORed into one mask,
        /// starting from the zero value None.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int penColor = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float size = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);

            Actions actions = new Actions();
            for (int i = 0; i < SelectedHotspots.Count; i++)
            {
                actions |= (Actions)SelectedHotspots[i].HotspotId;
            }

            // Each flag is tested separately, so any mix of start, end and midpoint can be marked.
            if ((actions & Actions.Line) > 0)
            {
                graphics.DrawEditableHotspot((_editingLine.StartPoint.X + _editingLine.EndPoint.X) / 2, (_editingLine.StartPoint.Y + _editingLine.EndPoint.Y) / 2, size, penColor);
            }

            if ((actions & Actions.Start) > 0)
            {
                graphics.DrawEditableHotspot(_editingLine.StartPoint.X, _editingLine.StartPoint.Y, size, penColor);
            }

            if ((actions & Actions.End) > 0)
            {
                graphics.DrawEditableHotspot(_editingLine.EndPoint.X, _editingLine.EndPoint.Y, size, penColor);
            }
        }

        /// <summary>
        /// Preview for a multi-selection drag by (dx, dy). The line is drawn at its offset
        /// position, while the hotspots stay at the shape's current coordinates.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int penColor = IActionReceiver.Environment.EditableHotspotColor;
            float size = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            float startX = _editingLine.StartPoint.X;
            float startY = _editingLine.StartPoint.Y;
            float endX = _editingLine.EndPoint.X;
            float endY = _editingLine.EndPoint.Y;

            Actions actions = new Actions();
            for (int i = 0; i < SelectedHotspots.Count; i++)
            {
                actions |= (Actions)SelectedHotspots[i].HotspotId;
            }

            // With no hotspot selected, this draws the unmoved line and all three hotspots,
            // ignoring dx and dy.
            if (actions == Actions.None)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                DrawLine(startX, startY, endX, endY, graphics);
                graphics.DrawEditableHotspot(startX, startY, size, penColor);
                graphics.DrawEditableHotspot(endX, endY, size, penColor);
                graphics.DrawEditableHotspot((startX + endX) / 2, (startY + endY) / 2, size, penColor);
            }
            else
            {
                // A selected midpoint overrides the endpoint flags, so both ends shift exactly
                // once rather than being offset twice when Start or End is also selected.
                if ((actions & Actions.Line) > 0)
                {
                    startX += dx;
                    startY += dy;
                    endX += dx;
                    endY += dy;
                }
                else
                {
                    if ((actions & Actions.Start) > 0)
                    {
                        startX += dx;
                        startY += dy;
                    }

                    if ((actions & Actions.End) > 0)
                    {
                        endX += dx;
                        endY += dy;
                    }
                }

                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                DrawLine(startX, startY, endX, endY, graphics);
                graphics.DrawEditableHotspot(_editingLine.StartPoint.X, _editingLine.StartPoint.Y, size, penColor);
                graphics.DrawEditableHotspot(_editingLine.EndPoint.X, _editingLine.EndPoint.Y, size, penColor);
                graphics.DrawEditableHotspot((_editingLine.StartPoint.X + _editingLine.EndPoint.X) / 2, (_editingLine.StartPoint.Y + _editingLine.EndPoint.Y) / 2, size, penColor);
            }
        }

        /// <summary>
        /// Hit-test on the line body. It accepts points within half the selection distance,
        /// converted from pixels to world units. For example, a 10-pixel selection distance accepts
        /// points up to the world length of 5 pixels from the line.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            float mindis = _editingLine.ShortestDistanceFromPoint(new IxtadorPoint(x, y));
            if (mindis <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance) / 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the point is on any of the three hotspots. Unlike the selection methods, it
        /// does not check whether the line is editable.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool onHotspots = false;
            if (OnHotspot(x, y, _editingLine.StartPoint))
            {
                onHotspots = true;
            }

            if (OnHotspot(x, y, _editingLine.EndPoint))
            {
                onHotspots = true;
            }

            IxtadorPoint mid = PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint);
            if (OnHotspot(x, y, mid))
            {
                onHotspots = true;
            }

            return onHotspots;
        }

        /// <summary>
        /// Multi-selection move. It only changes geometry and records the undo command in the
        /// caller's list; redraw and token handling are left to the caller.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(_editingLine))
            {
                IxtadorShape oldValue = _editingLine.Clone();
                _editingLine.Move(dx, dy);
                ICommand command = CreateShapePropertyChangedCmd(oldValue, _editingLine);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// Preview of a pending move, offset by (dx, dy). Nothing is drawn for a line that is not
        /// editable.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(_editingLine))
            {
                float x1 = _editingLine.StartPoint.X + dx;
                float y1 = _editingLine.StartPoint.Y + dy;
                float x2 = _editingLine.EndPoint.X + dx;
                float y2 = _editingLine.EndPoint.Y + dy;

                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                DrawLine(x1, y1, x2, y2, graphics);
            }
        }

        /// <summary>
        /// Commits a rotation made through the rotation hotspots. It pivots about RotationRefPoint,
        /// records one undo command under its own token, and sets Response so Draw shows the
        /// settled shape.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            _action = Actions.Response;

            //push an undo command
            ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Strings.RotateShape);
            IxtadorShape oldValue = _editingLine.Clone();
            _editingLine.Rotate(rotationAngle, RotationRefPoint);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            _editingLine.InvalidateShape();
            IActionReceiver.ShapePropertyChanged(_editingLine);

            ICommand command = CreateShapePropertyChangedCmd(oldValue, _editingLine);

            token.AddCommand(command);

            IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Draws the rotation preview without changing the line. Each endpoint is rotated about
        /// rotationRefPoint by the angle in radians, as Math.Cos and Math.Sin expect.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int penColor = IActionReceiver.Environment.EditingShapeColor;
            float cos = (float)Math.Cos(rotationAngle);
            float sin = (float)Math.Sin(rotationAngle);
            float startX = _editingLine.StartPoint.X;
            float startY = _editingLine.StartPoint.Y;
            float endX = _editingLine.EndPoint.X;
            float endY = _editingLine.EndPoint.Y;

            // This is the expanded form of x' = cx + (x-cx)cos - (y-cy)sin and y' = cy + (x-cx)sin
            // + (y-cy)cos. For example, at an angle of π/2 about (0,0), cos is 0 and sin is 1, so
            // the point (1,0) maps to (0,1).
            float firX = startX * cos - startY * sin + rotationRefPoint.X * (1 - cos) + rotationRefPoint.Y * sin;
            float firY = startY * cos + startX * sin + rotationRefPoint.Y * (1 - cos) - rotationRefPoint.X * sin;
            float secX = endX * cos - endY * sin + rotationRefPoint.X * (1 - cos) + rotationRefPoint.Y * sin;
            float secY = endY * cos + endX * sin + rotationRefPoint.Y * (1 - cos) - rotationRefPoint.X * sin;

            graphics.SetDrawingColor(penColor);
            // This calls graphics.DrawLine directly rather than the local DrawLine helper, so the
            // rotation preview is drawn solid.
            graphics.DrawLine(firX, firY, secX, secY);
        }

        /// <summary>
        /// Multi-selection rotation about a pivot supplied by the caller, which need not be the
        /// midpoint. Like MoveShape, it leaves redraw and token handling to the caller.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(_editingLine))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape oldValue = _editingLine.Clone();
                    _editingLine.Rotate(rotationAngle, rotationRefPoint);
                    ICommand command = CreateShapePropertyChangedCmd(oldValue, _editingLine);
                    undoCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// Renders according to _action. Each point-input or drag state replaces the endpoint
        /// coordinates with preview values, and the common code at the end draws the line at those
        /// values.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            int selectColor = IActionReceiver.Environment.EditingSelectedHotspotColor;
            int penColor = IActionReceiver.Environment.EditableHotspotColor;
            float size = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);

            float startX = _editingLine.StartPoint.X;
            float startY = _editingLine.StartPoint.Y;
            float endX = _editingLine.EndPoint.X;
            float endY = _editingLine.EndPoint.Y;

            // In the idle and just-committed states, this draws the stored shape itself, the three
            // hotspots, the rotation handles and the editing boundary, then returns early.
            if (_action == Actions.None || _action == Actions.Response)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShape(_editingLine);
                graphics.DrawEditableHotspot(startX, startY, size, penColor);
                graphics.DrawEditableHotspot(endX, endY, size, penColor);
                graphics.DrawEditableHotspot((startX + endX) / 2, (startY + endY) / 2, size, penColor);
                DrawRotationSupportedHotspots(graphics, false);
                DrawEditingShapeBoundary(graphics, _editingLine);
                return;
            }
            else if (_action == Actions.HotspotsDragging)
            {
                DrawRotationSupportedHotspots(graphics, true);
                return;
            }
            else if (_action == Actions.Start)
            {
                graphics.DrawEditableHotspot(_editingLine.StartPoint.X, _editingLine.StartPoint.Y, size, selectColor);
                graphics.DrawEditableHotspot(_editingLine.EndPoint.X, _editingLine.EndPoint.Y, size, penColor);
                graphics.DrawEditableHotspot((_editingLine.StartPoint.X + _editingLine.EndPoint.X) / 2, (_editingLine.StartPoint.Y + _editingLine.EndPoint.Y) / 2, size, penColor);

                startX = _subAction.Point.X;
                startY = _subAction.Point.Y;
            }
            else if (_action == Actions.End)
            {
                graphics.DrawEditableHotspot(_editingLine.StartPoint.X, _editingLine.StartPoint.Y, size, penColor);
                graphics.DrawEditableHotspot(_editingLine.EndPoint.X, _editingLine.EndPoint.Y, size, penColor);
                graphics.DrawEditableHotspot((_editingLine.StartPoint.X + _editingLine.EndPoint.X) / 2, (_editingLine.StartPoint.Y + _editingLine.EndPoint.Y) / 2, size, penColor);

                endX = _subAction.Point.X;
                endY = _subAction.Point.Y;
            }
            else if (_action == Actions.Line)
            {
                graphics.DrawEditableHotspot(_editingLine.StartPoint.X, _editingLine.StartPoint.Y, size, penColor);
                graphics.DrawEditableHotspot(_editingLine.EndPoint.X, _editingLine.EndPoint.Y, size, penColor);
                graphics.DrawEditableHotspot((_editingLine.StartPoint.X + _editingLine.EndPoint.X) / 2, (_editingLine.StartPoint.Y + _editingLine.EndPoint.Y) / 2, size, penColor);

                IxtadorPoint mid = PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint);
                float dx = _subAction.Point.X - mid.X;
                float dy = _subAction.Point.Y - mid.Y;

                startX += dx;
                startY += dy;
                endX += dx;
                endY += dy;
            }
            else if (_action == Actions.LineMovingDragging)
            {
                float dx = _mouseDownPoint.X - _startPoint.X;
                float dy = _mouseDownPoint.Y - _startPoint.Y;

                startX += dx;
                startY += dy;
                endX += dx;
                endY += dy;
            }

            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            DrawLine(startX, startY, endX, endY, graphics);
        }

        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Adds no entries of its own beyond those of the base class.
            base.AppendToContextMenu(menus);
        }

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if(keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.InputParameterCannotBeNull);
            }

            // Escape cancels whatever interaction is under way. Only the point-input states own a
            // live sub-action, so only they terminate it before the state is reset.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_action != Actions.None)
                {
                    if (_action == Actions.Start || _action == Actions.End || _action == Actions.Line)
                    {
                        _subAction.Terminate();
                    }

                    // Completion is reported before the state is cleared and the view is redrawn.
                    PerformActionCompleted(new ActionResultEventArgs(true));
                    _action = Actions.None;
                    _subAction = null;
                    IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                // Any other key is passed to Nudge, whatever the current state.
                Nudge(keyEventArgs, _editingLine);
            }
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Only a left press on an editable line while idle can start an interaction. A press in
        /// any other state makes no state change here, and base.MouseDown always runs afterwards.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.InputParameterCannotBeNull);
            }

            if (IsShapeEditable(_editingLine) && mouseEventArgs.Button == MouseButtons.Left)
            {
                if (_action == Actions.None)
                {
                    // Hotspot hits are tested before the line body, so a press on an endpoint or
                    // midpoint never starts a whole-line drag.
                    if (AddHotspotsSelections(mouseEventArgs))
                    {
                        _action = Actions.HotspotsDragging;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingLine.StartPoint))
                    {
                        // The cursor is snapped onto the hotspot, so point input starts from the
                        // exact current position.
                        IActionReceiver.SetCursorPosition(_editingLine.StartPoint.X, _editingLine.StartPoint.Y);
                        _action = Actions.Start;
                        StartPointInput();
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingLine.EndPoint))
                    {
                        IActionReceiver.SetCursorPosition(_editingLine.EndPoint.X, _editingLine.EndPoint.Y);
                        _action = Actions.End;
                        StartPointInput();
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint)))
                    {
                        IxtadorPoint mid = PointUtil.MidPoint(_editingLine.StartPoint, _editingLine.EndPoint);
                        IActionReceiver.SetCursorPosition(mid.X, mid.Y);
                        _action = Actions.Line;
                        StartPointInput();
                    }
                    else if (((Control.ModifierKeys & Keys.Shift) == 0) && OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        _action = Actions.LineMovingDragging;
                        // Both points start equal, so a press without movement gives a zero offset
                        // and nothing is committed.
                        _startPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        _mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                    }
                    else
                    {
                        _action = Actions.None;
                    }
                }

                // The event is marked handled only when an interaction actually started.
                mouseEventArgs.Handled = _action != Actions.None;
            }
            else
            {
                // After a committed edit, a non-left click (or a click on a non-editable line)
                // returns the state to idle and consumes the click.
                if (_action == Actions.Response)
                {
                    _action = Actions.None;
                    mouseEventArgs.Handled = true;
                }
            }

            base.MouseDown(mouseEventArgs);
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.InputParameterCannotBeNull);
            }

            // Tracks the drag position for Draw's preview. The move itself is only applied in
            // MouseUp.
            if (_action == Actions.LineMovingDragging)
            {
                _mouseDownPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
            }

            // Shows the move cursor during a drag, or when hovering over the body but not on a
            // hotspot while editing is allowed.
            if (_action == Actions.LineMovingDragging || (IActionReceiver.Environment.AllowEditing && OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)))
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            mouseEventArgs.Handled = true;
            // Only the action layers are redrawn on each move, because previews change but the
            // stored shape does not.
            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.InputParameterCannotBeNull);
            }

            // The state is reset before the move is applied. The total delta is measured from the
            // press point; for example, a press at (10,10) and release at (13,6) moves the line by
            // (3,-4).
            if (_action == Actions.LineMovingDragging)
            {
                _action = Actions.None;
                float dx = mouseEventArgs.X - _startPoint.X;
                float dy = mouseEventArgs.Y - _startPoint.Y;

                // A click without movement creates no undo entry.
                if (dx != 0 || dy != 0)
                {
                    ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Strings.MoveShape);
                    IxtadorShape oldValue = _editingLine.Clone();
                    _editingLine.Move(dx, dy);
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    _editingLine.InvalidateShape();
                    IActionReceiver.ShapePropertyChanged(_editingLine);

                    ICommand command = CreateShapePropertyChangedCmd(oldValue, _editingLine);

                    token.AddCommand(command);

                    IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Like Escape, this stops a live point sub-action, returns to idle and restores the
        /// selecting cursor. It differs in reporting completion with (true, false) and in not
        /// redrawing.
        /// </summary>
        public override void Terminate()
        {
            if (_action == Actions.Start || _action == Actions.End || _action == Actions.Line)
            {
                _subAction.Terminate();
            }
            _action = Actions.None;
            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

            PerformActionCompleted(new ActionResultEventArgs(true, false));
        }
    }
}
