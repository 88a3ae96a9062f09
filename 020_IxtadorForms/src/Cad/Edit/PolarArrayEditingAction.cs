using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Ixtador;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad.Dialog;
namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Edits one polar array on the canvas. _editingArray is the live shape; _array is a cloned
    /// preview that mouse moves change, so the real shape changes only when an edit completes and
    /// is recorded for undo.
    /// </summary>
    public class PolarArrayEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// The array being edited. It must be set before Initialize, which clones it and reads its
        /// clipping rectangle.
        /// </summary>
        private IxtadorPolarArray _editingArray;
        private IxtadorPoint _mouseDownPoint;
        private IxtadorPoint _mouseUpPoint;
        private float _lastAngle;
        /// <summary>
        /// Preview copy of the array. Drag feedback offsets or rotates this clone, never
        /// _editingArray.
        /// </summary>
        private IxtadorPolarArray _array;
        private IxtadorRectangle _clippingRect;
        /// <summary>
        /// Current interaction state. Completed suppresses the next left press in MouseDown once,
        /// then goes back to Normal.
        /// </summary>
        private ME _editingMode;
        /// <summary>
        /// Size in point units of the rotation handle's offset to the right of the start point. It
        /// is turned into a canvas length with PointSizeToScaleLength each time it is used, so the
        /// handle keeps its on-screen size at any zoom.
        /// </summary>
        private float _smallDistance;
        private PointGettingAction _centerGettingAction;
        private LengthAndAngleGettingAction _startPointGettingAction;
        private AngleGettingAction _rotationAngleGettingAction;
        private IPolarArrayEditingDialog _arrayEditingDialog;
        /// <summary>
        /// Angle already applied to the rotation preview, so DrawRotation can apply only the change
        /// since the last frame.
        /// </summary>
        private float _currentRotationAngle;
        private enum ME
        {
            Normal,
            ChangingCenter,
            ChangingRotationAngle,
            ChangingStartPoint,
            Reserved,
            Moving,
            Completed,
            DialogEditing,
            Rotating,
        }
        public PolarArrayEditingAction()
        {
            _smallDistance = 30f;
        }
        public IxtadorPolarArray EditingArray
        {
            get
            {
                return _editingArray;
            }
            set
            {
                _editingArray = value;
            }
        }
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                return _editingArray.BoundingRectangle.GetCenterPoint();
            }
        }
        public override IxtadorPoint RotationPoint
        {
            get
            {
                return _editingArray.BoundingRectangle.GetCenterPoint();
            }
        }
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Completion handler for a centre drag. The getting action is always removed and the mode
        /// set to Completed. An undo entry is added only when the drag was not cancelled and the
        /// mode was still ChangingCenter.
        /// </summary>
        private void CenterGettingCompleted(object sender, ActionResultEventArgs e)
        {
            ActionReceiver.DeleteAction(_centerGettingAction);
            // Snapshot taken before any change so the undo command can restore the earlier state.
            IxtadorShape oldShape = _editingArray.CloneS();
            if(!e.Cancel)
            {
                if(_editingMode == ME.ChangingCenter)
                {
                    ActionToken act = new ActionToken(ActionReceiver.Client, ActionReceiver.ExecutingCommand, R.S(35424));
                    // The whole array is offset by the centre's displacement, so the pattern moves
                    // with its centre. For example, a centre going from (10,10) to (25,4) moves
                    // every part by (15,-6).
                    float dx = _centerGettingAction.GetCenter.X - _editingArray.CenterPoint.X;
                    float dy = _centerGettingAction.GetCenter.Y - _editingArray.CenterPoint.Y;
                    _editingArray.OffsetPoint(dx, dy);
                    this.ResetGhostShape();
                    ActionReceiver.SetLastShape(_editingArray);
                    ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
                    UbUndoRedoManager.AddAction(act, cmd);
                    ActionReceiver.Client.AddActionToken(act);
                }
            }
            _editingMode = ME.Completed;
        }
        /// <summary>
        /// Completion handler for a start point drag. Only the base shapes and the start point are
        /// offset; the centre stays put, so the radius and the phase around the circle change.
        /// </summary>
        private void StartPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            ActionReceiver.DeleteAction(_startPointGettingAction);
            IxtadorShape oldShape = _editingArray.CloneS();
            if(!e.Cancel)
            {
                if(_editingMode == ME.ChangingStartPoint)
                {
                    ActionToken act = new ActionToken(ActionReceiver.Client, ActionReceiver.ExecutingCommand, R.S(35424));
                    float dx = _startPointGettingAction.EndPoint.X - _editingArray.StartPoint.X;
                    float dy = _startPointGettingAction.EndPoint.Y - _editingArray.StartPoint.Y;
                    // The base shapes and the start point are offset by the same amount so the
                    // shapes stay attached to the start point.
                    _editingArray.BaseShapes.OffsetPoint(dx, dy);
                    _editingArray.StartPoint.OffsetPoint(dx, dy);
                    this.ResetGhostShape();
                    ActionReceiver.SetLastShape(_editingArray);
                    ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
                    UbUndoRedoManager.AddAction(act, cmd);
                    ActionReceiver.Client.AddActionToken(act);
                }
            }
            _editingMode = ME.Completed;
        }
        /// <summary>
        /// Completion handler for the rotation handle. The base shapes turn about the start point
        /// by the angle taken from the handle, which was measured from a horizontal reference.
        /// </summary>
        private void RotationAngleGettingCompleted(object sender, ActionResultEventArgs e)
        {
            ActionReceiver.DeleteAction(_rotationAngleGettingAction);
            IxtadorShape oldShape = _editingArray.CloneS();
            if(!e.Cancel)
            {
                if(_editingMode == ME.ChangingRotationAngle)
                {
                    ActionToken act = new ActionToken(ActionReceiver.Client, ActionReceiver.ExecutingCommand, R.S(35424));
                    _editingArray.BaseShapes.Rotate(_rotationAngleGettingAction.Angle, _editingArray.StartPoint);
                    this.ResetGhostShape();
                    ActionReceiver.SetLastShape(_editingArray);
                    ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
                    UbUndoRedoManager.AddAction(act, cmd);
                    ActionReceiver.Client.AddActionToken(act);
                }
            }
            _editingMode = ME.Completed;
        }
        /// <summary>
        /// Refreshes the preview clone from the given array. A null argument leaves the existing
        /// preview unchanged.
        /// </summary>
        private void SetEditingArray(IxtadorPolarArray array)
        {
            if(array != null)
            {
                // Snapping points of the old preview are reset before it is replaced by a new
                // clone.
                DrawGhostArray(_array);
                _array = (IxtadorPolarArray)array.CloneS();
            }
        }
        private void DrawGhostArray(IxtadorPolarArray array)
        {
            if(array != null)
            {
                array.ResetSnappingPoints();
            }
        }
        private void ResetGhostShape()
        {
            DrawGhostArray(_array);
            this.MakeActionLayerInvalid();
        }
        private void ResetShapeLayer(ActionResultEventArgs e)
        {
            DrawGhostArray(_array);
            this.MakeShapeLayerInvalid(e);
        }
        /// <summary>
        /// Draws the edit guides: the circle through the start point, the radius line, the rotation
        /// handle stub, and the three handles. In the dragging modes it also draws the preview and
        /// enlarges the handle being dragged.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            int r = ActionReceiver.CanvasData.HotspotRedius;
            int r2 = ActionReceiver.CanvasData.ActiveHotspotRedius;
            float itemHotspotRadius = ActionReceiver.PointSizeToScaleLength(ActionReceiver.CanvasData.ItemHotspotRadius);
            // The handle offset is recomputed from point size on each draw, so drawing and hit
            // testing use the same scale.
            float smallDistance = ActionReceiver.PointSizeToScaleLength(_smallDistance);
            // While rotating, only the rotation preview is drawn.
            if(_editingMode == ME.Rotating)
            {
                this.DrawRotation(graphics, true);
                return;
            }
            graphics.BrushColor = ActionReceiver.CanvasData.BackColor;
            graphics.BrushStart();
            // The guide circle radius is the distance from the centre to the start point.
            float radius = ShapeUtil.Distance(_editingArray.CenterPoint, _editingArray.StartPoint);
            IxtadorUtil.DrawEllipse(graphics, _editingArray.CenterPoint.X, _editingArray.CenterPoint.Y, radius);
            IxtadorUtil.DrawLine(graphics, _editingArray.CenterPoint, _editingArray.StartPoint);
            IxtadorManager.DrawLine(graphics, _editingArray.StartPoint.X, _editingArray.StartPoint.Y, _editingArray.StartPoint.X + smallDistance, _editingArray.StartPoint.Y);
            graphics.BrushEnd();
            IxtadorRenderer.DrawHotspot(graphics, _editingArray.CenterPoint, itemHotspotRadius, r);
            IxtadorRenderer.DrawHotspot(graphics, _editingArray.StartPoint, itemHotspotRadius, r);
            IxtadorRenderer.DrawHotspot(graphics, _editingArray.StartPoint.X + smallDistance, _editingArray.StartPoint.Y, itemHotspotRadius, r);
            graphics.BrushColor = ActionReceiver.CanvasData.ItemHotspotColor;
            // Snapping points, the rotation gizmo and the menu appear only when no drag is in
            // progress.
            if(_editingMode == ME.Normal || _editingMode == ME.Completed)
            {
                IxtadorRenderer.DrawSnappingPoints(graphics, _editingArray.SnappingPoints);
                this.DrawRotation(graphics, false);
                this.DrawMenu(graphics, _editingArray);
            }
            else
            {
                if(_editingMode == ME.Moving || _editingMode == ME.ChangingStartPoint || _editingMode == ME.ChangingRotationAngle || _editingMode == ME.ChangingCenter)
                {
                    graphics.BrushColor = ActionReceiver.CanvasData.ItemHotspotColor;
                    IxtadorUtil.DrawPolarArray(graphics, _array);
                    if(_editingMode == ME.ChangingStartPoint)
                    {
                        IxtadorRenderer.DrawHotspot(graphics, _editingArray.StartPoint, itemHotspotRadius, r2);
                    }
                    else
                    {
                        if(_editingMode == ME.ChangingRotationAngle)
                        {
                            IxtadorRenderer.DrawHotspot(graphics, _editingArray.StartPoint.X + smallDistance, _editingArray.StartPoint.Y, itemHotspotRadius, r2);
                        }
                        else
                        {
                            if(_editingMode == ME.ChangingCenter)
                            {
                                IxtadorRenderer.DrawHotspot(graphics, _editingArray.CenterPoint, itemHotspotRadius, r2);
                            }
                        }
                    }
                }
            }
        }
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            this.AppendDisplayAndLockMenu(menus);
        }
        /// <summary>
        /// Binds the action to the receiver. The preview clone is made here, so EditingArray has to
        /// be assigned first.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            if(actReceiver == null)
            {
                throw new ArgumentNullException(R.S(14074));
            }
            this.InitializeAction(actReceiver);
            this.SetEditingArray(_editingArray);
            _clippingRect = IxtadorManager.CreateRectangle();
            bool flag = _editingArray.GetClippingRectangle(_clippingRect);
        }
        /// <summary>
        /// Escape cancels whatever sub-action the current mode owns, closes the dialog if one is
        /// open, and returns to Normal. Nothing is recorded for undo. Other keys go to the shared
        /// editing key handling.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if(keyEventArgs == null)
            {
                throw new ArgumentNullException(R.S(27359));
            }
            if(keyEventArgs.KeyCode == Keys.Escape)
            {
                if(_editingMode != ME.Normal)
                {
                    if(_editingMode == ME.ChangingCenter)
                    {
                        _centerGettingAction.CancelAction();
                    }
                    if(_editingMode == ME.ChangingStartPoint)
                    {
                        _startPointGettingAction.CancelAction();
                    }
                    if(_editingMode == ME.ChangingRotationAngle)
                    {
                        _rotationAngleGettingAction.CancelAction();
                    }
                    if(_editingMode == ME.DialogEditing)
                    {
                        _arrayEditingDialog.Close();
                    }
                    _editingMode = ME.Normal;
                    // The shape layer is reset with a cancelled result, so the preview is rebuilt
                    // from the unchanged shape.
                    this.ResetShapeLayer(new ActionResultEventArgs(true));
                    // The getting actions are dropped so that later mouse moves in Normal mode do
                    // not read from them.
                    _centerGettingAction = null;
                    _startPointGettingAction = null;
                    _rotationAngleGettingAction = null;
                    ActionReceiver.Cursor = CanvasCursorType.Selecting;
                    ActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                bool flag = this.EditingKeyDown(keyEventArgs, _editingArray);
            }
        }
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }
        /// <summary>
        /// Hit tests in priority order: rotation gizmo, centre handle, start point handle, rotation
        /// angle handle, then the shape body. The first match sets the mode. With Shift held, the
        /// body is not picked, so the press is left to other handling.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if(mouseEventArgs == null)
            {
                throw new ArgumentNullException(R.S(14097));
            }
            if(mouseEventArgs.Button == MouseButtons.Left && this.IsDiaplayShape(_editingArray))
            {
                if(_editingMode == ME.Normal)
                {
                    // The rotation handle sits this many canvas units to the right of the start
                    // point, matching where Draw places it.
                    float rad = ActionReceiver.PointSizeToScaleLength(_smallDistance);
                    if(this.PointOnRotationHotspot(mouseEventArgs))
                    {
                        _editingMode = ME.Rotating;
                        mouseEventArgs.Handled = true;
                    }
                    else
                    {
                        if(this.IsInsideCircle(mouseEventArgs.X, mouseEventArgs.Y, _editingArray.CenterPoint))
                        {
                            ActionReceiver.StartSnapping(_editingArray.CenterPoint.X, _editingArray.CenterPoint.Y);
                            _editingMode = ME.ChangingCenter;
                            _centerGettingAction = ActionReceiver.CreatePointGettingAction();
                            _centerGettingAction.Completed += new EventHandler<ActionResultEventArgs>(CenterGettingCompleted);
                            ActionReceiver.AddAction(_centerGettingAction);
                            _centerGettingAction.StartAction(ActionReceiver, _editingArray.CenterPoint.ToPointF());
                            mouseEventArgs.Handled = true;
                        }
                        else
                        {
                            if(this.IsInsideCircle(mouseEventArgs.X, mouseEventArgs.Y, _editingArray.StartPoint))
                            {
                                ActionReceiver.StartSnapping(_editingArray.StartPoint.X, _editingArray.StartPoint.Y);
                                _editingMode = ME.ChangingStartPoint;
                                _startPointGettingAction = ActionReceiver.CreateLengthAndAngleGettingAction();
                                _startPointGettingAction.Completed += new EventHandler<ActionResultEventArgs>(StartPointGettingCompleted);
                                ActionReceiver.AddAction(_startPointGettingAction);
                                // The length and angle are measured from the centre, so the new
                                // start point is taken relative to the array's centre.
                                _startPointGettingAction.StartAction(ActionReceiver, _editingArray.CenterPoint);
                                mouseEventArgs.Handled = true;
                            }
                            else
                            {
                                if(this.IsInsideEllipse(mouseEventArgs.X, mouseEventArgs.Y, _editingArray.StartPoint.X + rad, _editingArray.StartPoint.Y))
                                {
                                    ActionReceiver.StartSnapping(_editingArray.StartPoint.X + rad, _editingArray.StartPoint.Y);
                                    _editingMode = ME.ChangingRotationAngle;
                                    _rotationAngleGettingAction = ActionReceiver.CreateAngleGettingAction();
                                    _rotationAngleGettingAction.Completed += new EventHandler<ActionResultEventArgs>(RotationAngleGettingCompleted);
                                    ActionReceiver.AddAction(_rotationAngleGettingAction);
                                    // The reference point is one unit to the right of the start
                                    // point, so the angle is measured from the positive X axis
                                    // about the start point.
                                    IxtadorPoint p = _editingArray.StartPoint.CloneP();
                                    p.OffsetPoint(1f, 0f);
                                    _rotationAngleGettingAction.StartAction(ActionReceiver, _editingArray.StartPoint, p);
                                    // The preview rotation is applied step by step in MouseMove,
                                    // so the accumulated angle starts at zero.
                                    _lastAngle = 0f;
                                    mouseEventArgs.Handled = true;
                                }
                                else
                                {
                                    if((Control.ModifierKeys & Keys.Shift) == Keys.None)
                                    {
                                        if(this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                                        {
                                            // On a double click the properties dialog opens and
                                            // blocks until it closes. Only OK changes the shape
                                            // and adds one undo entry for all the dialog fields
                                            // together.
                                            if(mouseEventArgs.Clicks > 1)
                                            {
                                                IxtadorShape oldShape = _editingArray.CloneS();
                                                _arrayEditingDialog = (IPolarArrayEditingDialog)ActionReceiver.CanvasDialogs.CreateCanvasDialog(CanvasDialogType.PolarArrayEditing);
                                                _arrayEditingDialog.LoadData(ActionReceiver, _editingArray);
                                                _editingMode = ME.DialogEditing;
                                                if(_arrayEditingDialog.Show() == DialogResult.OK)
                                                {
                                                    _editingMode = ME.Normal;
                                                    ActionToken act = new ActionToken(ActionReceiver.Client, ActionReceiver.ExecutingCommand, R.S(35424));
                                                    _editingArray.LayerIndex = _arrayEditingDialog.LayerIndex;
                                                    _editingArray.LineTypeIndex = _arrayEditingDialog.LineTypeIndex;
                                                    _editingArray.StartPoint.LineThick = _arrayEditingDialog.LineThick;
                                                    _editingArray.StartPoint.Color = _arrayEditingDialog.Color;
                                                    _editingArray.Ndraw = _arrayEditingDialog.Ndraw;
                                                    _editingArray.CenterPoint.SetInitialValues(_arrayEditingDialog.CenterX, _arrayEditingDialog.CenterY);
                                                    this.ResetShapeLayer(new ActionResultEventArgs(false, true));
                                                    ActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                                                    ActionReceiver.SetLastShape(_editingArray);
                                                    ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
                                                    UbUndoRedoManager.AddAction(act, cmd);
                                                    ActionReceiver.Client.AddActionToken(act);
                                                }
                                                else
                                                {
                                                    _editingMode = ME.Normal;
                                                }
                                                mouseEventArgs.Handled = true;
                                            }
                                            else
                                            {
                                                _editingMode = ME.Moving;
                                                // The press point fixes the total offset applied on
                                                // release. _mouseUpPoint follows the mouse so the
                                                // preview can move step by step.
                                                _mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                                _mouseUpPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                                mouseEventArgs.Handled = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A left press inside the handled branch is consumed only if a mode other than
                // Normal was entered.
                mouseEventArgs.Handled = (_editingMode != ME.Normal);
            }
            else if(_editingMode == ME.Completed)
            {
                _editingMode = ME.Normal;
                mouseEventArgs.Handled = true;
            }
            this.MouseDownForRotation(mouseEventArgs);
        }
        /// <summary>
        /// Keeps the preview in step with the drag. The centre and start point modes set absolute
        /// positions by offsetting the difference from the preview's current point. The rotation
        /// mode applies only the change in angle. The move mode applies the change since the last
        /// mouse position.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if(_editingMode == ME.ChangingCenter)
            {
                float dx = _centerGettingAction.GetCenter.X - _array.CenterPoint.X;
                float dy = _centerGettingAction.GetCenter.Y - _array.CenterPoint.Y;
                _array.OffsetPoint(dx, dy);
            }
            else
            {
                if(_editingMode == ME.ChangingStartPoint)
                {
                    float dx = _startPointGettingAction.EndPoint.X - _array.StartPoint.X;
                    float dy = _startPointGettingAction.EndPoint.Y - _array.StartPoint.Y;
                    _array.BaseShapes.OffsetPoint(dx, dy);
                    _array.StartPoint.OffsetPoint(dx, dy);
                }
                else
                {
                    if(_editingMode == ME.ChangingRotationAngle)
                    {
                        // Rotate is relative, so only the change since the last move is applied.
                        // For example, angles of 10 and then 25 apply 10 and then 15.
                        _array.BaseShapes.Rotate(_rotationAngleGettingAction.Angle - _lastAngle, _array.StartPoint);
                        _lastAngle = _rotationAngleGettingAction.Angle;
                    }
                    else
                    {
                        if(_editingMode == ME.Moving)
                        {
                            _array.OffsetPoint(mouseEventArgs.X - _mouseUpPoint.X, mouseEventArgs.Y - _mouseUpPoint.Y);
                            _mouseUpPoint.SetInitialValues(mouseEventArgs.X, mouseEventArgs.Y);
                        }
                    }
                }
            }
            // The move cursor shows while dragging, or in Normal mode when the pointer is over the
            // shape body but not over the menu.
            if(_editingMode == ME.Moving || (_editingMode == ME.Normal && !this.PointOnMenu(mouseEventArgs.X, mouseEventArgs.Y) && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y)))
            {
                ActionReceiver.Cursor = CanvasCursorType.Moving;
            }
            else
            {
                ActionReceiver.Cursor = CanvasCursorType.Selecting;
            }
            mouseEventArgs.Handled = true;
            ActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
        /// <summary>
        /// Ends a body move. The real shape is offset by the total displacement from the press
        /// point. A release at the same point adds no undo entry.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if(mouseEventArgs == null)
            {
                throw new ArgumentNullException(R.S(14097));
            }
            if(_editingMode == ME.Moving)
            {
                _editingMode = ME.Normal;
                float dx = mouseEventArgs.X - _mouseDownPoint.X;
                float dy = mouseEventArgs.Y - _mouseDownPoint.Y;
                if(dx != 0f || dy != 0f)
                {
                    IxtadorShape oldShape = _editingArray.CloneS();
                    ActionToken act = new ActionToken(ActionReceiver.Client, ActionReceiver.ExecutingCommand, R.S(35479));
                    _editingArray.OffsetPoint(dx, dy);
                    ActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    this.ResetGhostShape();
                    ActionReceiver.SetLastShape(_editingArray);
                    ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
                    UbUndoRedoManager.AddAction(act, cmd);
                    ActionReceiver.Client.AddActionToken(act);
                }
            }
        }
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }
        /// <summary>
        /// Cancels any pending sub-action, closes the dialog if open, and resets the preview.
        /// Nothing is recorded for undo.
        /// </summary>
        public override void Terminate()
        {
            if(_editingMode == ME.ChangingCenter)
            {
                _centerGettingAction.CancelAction();
            }
            if(_editingMode == ME.ChangingStartPoint)
            {
                _startPointGettingAction.CancelAction();
            }
            if(_editingMode == ME.ChangingRotationAngle)
            {
                _rotationAngleGettingAction.CancelAction();
            }
            if(_editingMode == ME.DialogEditing)
            {
                _arrayEditingDialog.Close();
            }
            _editingMode = ME.Normal;
            _centerGettingAction = null;
            _startPointGettingAction = null;
            _rotationAngleGettingAction = null;
            ActionReceiver.Cursor = CanvasCursorType.Selecting;
            this.ResetShapeLayer(new ActionResultEventArgs(true, false));
            ActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            return false;
        }
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            return false;
        }
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }
        /// <summary>
        /// The body is hit when the pointer is within half of the minimum shape distance, converted
        /// to canvas units, from the array.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            if(_editingArray.PointDistance(new IxtadorPoint(x, y)) <= ActionReceiver.PointSizeToScaleLength(ActionReceiver.CanvasData.MinimumDistanceForShape) / 2f)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reports a hit on any of the three handles, using the same positions MouseDown tests.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool bl = false;
            float rad = ActionReceiver.PointSizeToScaleLength(_smallDistance);
            if(this.IsInsideCircle(x, y, _editingArray.CenterPoint))
            {
                bl = true;
            }
            else
            {
                if(this.IsInsideCircle(x, y, _editingArray.StartPoint))
                {
                    bl = true;
                }
                else
                {
                    if(this.IsInsideEllipse(x, y, _editingArray.StartPoint.X + rad, _editingArray.StartPoint.Y))
                    {
                        bl = true;
                    }
                }
            }
            return bl;
        }
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if(this.IsDiaplayShape(_editingArray))
            {
                _editingArray.OffsetPoint(dx, dy);
            }
        }
        /// <summary>
        /// Makes a fresh clone of the live array for each frame and offsets it by the full drag, so
        /// the offsets do not build up across frames.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if(this.IsDiaplayShape(_editingArray))
            {
                this.SetEditingArray(_editingArray);
                _array.OffsetPoint(dx, dy);
                graphics.BrushColor = ActionReceiver.CanvasData.ItemHotspotColor;
                IxtadorRenderer.DrawSnappingPoints(graphics, _array.SnappingPoints);
            }
        }
        /// <summary>
        /// Applies the final gizmo rotation about the rotation point to the real shape and records
        /// one undo entry. The mode becomes Completed, so the next press is swallowed.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            _editingMode = ME.Completed;
            ActionToken act = new ActionToken(ActionReceiver.Client, ActionReceiver.ExecutingCommand, R.S(32205));
        
            IxtadorShape oldShape = _editingArray.CloneS();
            _editingArray.PolarRotate(rotationAngle, this.GetRotationPoint());
            ActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            this.ResetGhostShape();
            ActionReceiver.SetLastShape(_editingArray);
            ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
            UbUndoRedoManager.AddAction(act, cmd);
            ActionReceiver.Client.AddActionToken(act);
        }
        /// <summary>
        /// Preview rotation applies only the change since the last call, because PolarRotate acts
        /// on the preview's current state.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int color = ActionReceiver.CanvasData.ItemHotspotColor;
            _array.PolarRotate(rotationAngle - _currentRotationAngle, rotationRefPoint);
            graphics.BrushColor = color;
            IxtadorUtil.DrawPolarArray(graphics, _array);
            _currentRotationAngle = rotationAngle;
        }
        /// <summary>
        /// Used for group rotation. The undo command goes into the caller's list instead of being
        /// added to the undo manager here.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if(this.IsDiaplayShape(_editingArray))
            {
                if(this.ShapeRotatable)
                {
                    IxtadorShape oldShape = _editingArray.CloneS();
                    _editingArray.PolarRotate(rotationAngle, rotationRefPoint);
                    ICommand cmd = new ShapeEditingCommand(this, oldShape, _editingArray);
                    undoCommands.Add(cmd);
                }
            }
        }
    }
}
