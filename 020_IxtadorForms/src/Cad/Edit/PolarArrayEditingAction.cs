/*
 * Lets the user edit a polar array shape on a canvas. The array's center, its start point and a
 * small rotation handle are drawn as hotspots that can be dragged; the array body can be dragged
 * to move it, rotated, or double-clicked to open an editing dialog. A private clone (_array)
 * serves as a ghost preview that mouse moves change step by step, while the real shape
 * (_editingArray) changes only when an operation is committed. Each commit clones the old shape,
 * changes the real one, notifies the receiver and records a property-changed command under an undo
 * token that is issued before and returned after. Point, length-and-angle and angle sub-actions
 * are pushed onto the receiver and report back through completion handlers, and _editingMode
 * decides what Draw, the mouse handlers, Escape and Terminate do.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Ixtador;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad.Dialog;
namespace Ixtador.Forms.Cad.Edit
{
    public class PolarArrayEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// The real shape being edited. Every hotspot position is read from it, and every committed
        /// change and undo snapshot goes through it.
        /// </summary>
        private IxtadorPolarArray _editingArray;
        /// <summary>
        /// Pointer position where a move drag began; MouseUp measures the total offset from here.
        /// </summary>
        private IxtadorPoint _mouseDownPoint;
        /// <summary>
        /// Last pointer position seen during a move drag. MouseMove shifts the ghost by the
        /// difference from it and then updates it, so the ghost advances one step at a time.
        /// </summary>
        private IxtadorPoint _mouseUpPoint;
        /// <summary>
        /// Angle already applied to the ghost's item shapes during a rotation-angle drag. It is
        /// reset to 0 when the drag starts, so if the acquired angle reads 30 and then 45, the
        /// ghost is rotated by 30 and then by 15.
        /// </summary>
        private float _lastAngle;
        /// <summary>
        /// Ghost clone of the edited array. Preview drags change it in place, and SetEditingArray
        /// replaces it with a fresh clone.
        /// </summary>
        private IxtadorPolarArray _array;
        /// <summary>
        /// Bounding rectangle of the array, filled in by Initialize.
        /// </summary>
        private IxtadorRectangle _clippingRect;
        /// <summary>
        /// Current interaction state. Draw, the mouse handlers, Escape and Terminate all branch on
        /// it.
        /// </summary>
        private EditingMode _editingMode;
        /// <summary>
        /// Size in point units of the rotation handle's offset to the right of the start point. It
        /// is turned into a canvas length with DistanceToReal each time it is used, so the
        /// handle keeps its on-screen size at any zoom.
        /// </summary>
        private float _smallDistance;
        /// <summary>
        /// Each sub-action is created when its hotspot is pressed and is set back to null on Escape
        /// or Terminate, so it is only valid while its matching mode is active.
        /// </summary>
        private PointGettingAction _centerGettingAction;
        private LengthAndAngleGettingAction _startPointGettingAction;
        private AngleGettingAction _rotationAngleGettingAction;
        /// <summary>
        /// Dialog opened by a double-click on the array; Escape or Terminate closes it if the mode
        /// is still DialogEditing.
        /// </summary>
        private IPolarArrayEditingDialog _arrayEditingDialog;
        /// <summary>
        /// Rotation angle already applied to the ghost by DrawRotation, so each frame rotates the
        /// ghost only by the change since the previous frame.
        /// </summary>
        private float _currentRotationAngle;
        /// <summary>
        /// Normal means idle and waiting for a hotspot or body press. Completed follows a finished
        /// operation, and the next mouse press only returns to Normal.
        /// </summary>
        private enum EditingMode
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
        /// <summary>
        /// Chains to the parameterless constructor so the handle offset is set before the array is
        /// stored.
        /// </summary>
        public PolarArrayEditingAction(IxtadorPolarArray polarArray) : this()
        {
            _editingArray = polarArray;
        }
        /// <summary>
        /// Set this before Initialize, which clones the array for the ghost and reads its boundary.
        /// Assigning a new array afterwards does not rebuild the ghost.
        /// </summary>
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
        /// <summary>
        /// Center of the array's bounding box, computed again on each read so it follows any
        /// earlier move. RotationCompleted rotates about this point.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                IxtadorRectangle boundary = new IxtadorRectangle();
                _editingArray.Boundary(boundary);
                return boundary.Center;
            }
        }
        public override IxtadorPoint RotationPoint
        {
            get
            {
                IxtadorRectangle boundary = new IxtadorRectangle();
                _editingArray.Boundary(boundary);
                return boundary.Center;
            }
        }
        /// <summary>
        /// Always true; RotateShape checks it before rotating.
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Completion handler for the center drag. It removes the sub-action, then, if the drag was
        /// not cancelled and the mode is still ChangingCenter, moves the whole array so its center
        /// lands on the acquired point. For example, center (10,10) and acquired (15,8) give
        /// Move(5,-2). The mode becomes Completed in every case.
        /// </summary>
        private void CenterGettingCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(_centerGettingAction);
            // Snapshot taken before any change so the undo command can restore the previous state.
            IxtadorShape oldShape = _editingArray.Clone();
            if(!e.Cancel)
            {
                if(_editingMode == EditingMode.ChangingCenter)
                {
                    ActionToken act = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(35424));
                    float dx = _centerGettingAction.AcquiredPoint.X - _editingArray.Center.X;
                    float dy = _centerGettingAction.AcquiredPoint.Y - _editingArray.Center.Y;
                    _editingArray.Move(dx, dy);
                    this.ResetGhostShape();
                    IActionReceiver.ShapePropertyChanged(_editingArray);
                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
                    act.AddCommand(cmd);
                    IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
            }
            _editingMode = EditingMode.Completed;
        }
        /// <summary>
        /// Completion handler for the start-point drag. It shifts the item shapes and the base
        /// point by the offset to the acquired point while the center stays put, which changes the
        /// radius and the starting angle. For example, base (20,0) and acquired (25,5) give dx=5
        /// and dy=5.
        /// </summary>
        private void StartPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(_startPointGettingAction);
            IxtadorShape oldShape = _editingArray.Clone();
            if(!e.Cancel)
            {
                if(_editingMode == EditingMode.ChangingStartPoint)
                {
                    ActionToken act = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(35424));
                    float dx = _startPointGettingAction.AcquiredPoint.X - _editingArray.ShapeListBasePoint.X;
                    float dy = _startPointGettingAction.AcquiredPoint.Y - _editingArray.ShapeListBasePoint.Y;
                    ShapeUtil.Move(_editingArray.BasicShapeList, dx, dy);
                    // The base point is offset on its own because ShapeUtil.Move acts only on the
                    // item list; both must shift together or the items and their base point would
                    // drift apart.
                    _editingArray.ShapeListBasePoint.OffsetPoint(dx, dy);
                    this.ResetGhostShape();
                    IActionReceiver.ShapePropertyChanged(_editingArray);
                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
                    act.AddCommand(cmd);
                    IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
            }
            _editingMode = EditingMode.Completed;
        }
        /// <summary>
        /// Completion handler for the rotation-handle drag. If the drag was not cancelled and the
        /// mode still matches, it rotates the item shapes about the base point by the full acquired
        /// angle, because the real array has not been rotated during the drag.
        /// </summary>
        private void RotationAngleGettingCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(_rotationAngleGettingAction);
            IxtadorShape oldShape = _editingArray.Clone();
            if(!e.Cancel)
            {
                if(_editingMode == EditingMode.ChangingRotationAngle)
                {
                    ActionToken act = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(35424));
                    ShapeUtil.Rotate(_editingArray.BasicShapeList, _rotationAngleGettingAction.AcquiredAngle, _editingArray.ShapeListBasePoint);
                    this.ResetGhostShape();
                    IActionReceiver.ShapePropertyChanged(_editingArray);
                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
                    act.AddCommand(cmd);
                    IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
            }
            _editingMode = EditingMode.Completed;
        }
        /// <summary>
        /// Replaces the ghost with a fresh clone of the given array. A null argument leaves the
        /// current ghost as it is. DrawMovingShapes calls this on every frame, so each frame starts
        /// again from the real shape.
        /// </summary>
        private void SetEditingArray(IxtadorPolarArray array)
        {
            if(array != null)
            {
                // Invalidates the previous ghost (_array, not the argument) before it is replaced,
                // so its old on-screen area gets repainted.
                DrawGhostArray(_array);
                _array = (IxtadorPolarArray)array.Clone();
            }
        }
        /// <summary>
        /// Marks the given array's shape invalid so it is redrawn. A null array is ignored.
        /// </summary>
        private void DrawGhostArray(IxtadorPolarArray array)
        {
            if(array != null)
            {
                array.InvalidateShape();
            }
        }
        /// <summary>
        /// Invalidates the ghost and asks the receiver to repaint the action layers.
        /// </summary>
        private void ResetGhostShape()
        {
            DrawGhostArray(_array);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }
        /// <summary>
        /// Invalidates the ghost and then raises this action's completion with the given result.
        /// </summary>
        private void ResetShapeLayer(ActionResultEventArgs e)
        {
            DrawGhostArray(_array);
            this.PerformActionCompleted(e);
        }
        /// <summary>
        /// Draws the dashed guides and the three hotspots, then draws either the real array or the
        /// ghost depending on the mode. The guide circle's radius is the distance from the center
        /// to the base point; for example, center (0,0) and base (3,4) give radius 5.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            int r = IActionReceiver.Environment.EditableHotspotColor;
            int r2 = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float itemHotspotRadius = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            // The handle offset is converted from point units to canvas units on every frame, so
            // the handle keeps its screen size at any zoom.
            float smallDistance = IActionReceiver.DistanceToReal(_smallDistance);
            // While rotating, only the rotation hotspots are drawn here; DrawRotation draws the
            // rotating preview.
            if(_editingMode == EditingMode.Rotating)
            {
                this.DrawRotationSupportedHotspots(graphics, true);
                return;
            }
            graphics.SetDrawingColor(IActionReceiver.Environment.CanvasBackgroundColor);
            graphics.EnableDashMode();
            float radius = _editingArray.Center.Distance(_editingArray.ShapeListBasePoint);
            graphics.DrawCircle(_editingArray.Center.X, _editingArray.Center.Y, radius);
            graphics.DrawLine(_editingArray.Center, _editingArray.ShapeListBasePoint);
            // A short horizontal stub from the base point out to the rotation handle.
            graphics.DrawLine(_editingArray.ShapeListBasePoint.X, _editingArray.ShapeListBasePoint.Y, _editingArray.ShapeListBasePoint.X + smallDistance, _editingArray.ShapeListBasePoint.Y);
            graphics.DisableDashMode();
            graphics.DrawHotspot(_editingArray.Center, itemHotspotRadius, r);
            graphics.DrawHotspot(_editingArray.ShapeListBasePoint, itemHotspotRadius, r);
            graphics.DrawHotspot(_editingArray.ShapeListBasePoint.X + smallDistance, _editingArray.ShapeListBasePoint.Y, itemHotspotRadius, r);
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            // When idle, the real array is drawn together with its rotation hotspots and boundary.
            if(_editingMode == EditingMode.Normal || _editingMode == EditingMode.Completed)
            {
                graphics.DrawShapes(_editingArray);
                this.DrawRotationSupportedHotspots(graphics, false);
                this.DrawEditingShapeBoundary(graphics, _editingArray);
            }
            else
            {
                // During a drag the ghost is drawn instead, and the hotspot being dragged is
                // redrawn in the selected-hotspot color. Other modes, such as DialogEditing, draw
                // only the guides and hotspots.
                if(_editingMode == EditingMode.Moving || _editingMode == EditingMode.ChangingStartPoint || _editingMode == EditingMode.ChangingRotationAngle || _editingMode == EditingMode.ChangingCenter)
                {
                    graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(_array);
                    if(_editingMode == EditingMode.ChangingStartPoint)
                    {
                        graphics.DrawHotspot(_editingArray.ShapeListBasePoint, itemHotspotRadius, r2);
                    }
                    else
                    {
                        if(_editingMode == EditingMode.ChangingRotationAngle)
                        {
                            graphics.DrawHotspot(_editingArray.ShapeListBasePoint.X + smallDistance, _editingArray.ShapeListBasePoint.Y, itemHotspotRadius, r2);
                        }
                        else
                        {
                            if(_editingMode == EditingMode.ChangingCenter)
                            {
                                graphics.DrawHotspot(_editingArray.Center, itemHotspotRadius, r2);
                            }
                        }
                    }
                }
            }
        }
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);
        }
        /// <summary>
        /// Throws on a null receiver. The base class is initialized first so IActionReceiver is
        /// available; then the ghost clone is created and the array's bounds are stored in
        /// _clippingRect.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            if(actReceiver == null)
            {
                throw new ArgumentNullException(StringTable.Get(14074));
            }
            base.Initialize(actReceiver);
            this.SetEditingArray(_editingArray);
            _clippingRect = new IxtadorRectangle();
            bool flag = _editingArray.Boundary(_clippingRect);
        }
        /// <summary>
        /// Escape cancels whatever is in progress: it terminates the active sub-action or closes
        /// the dialog, returns to Normal, reports this action as completed, and restores the
        /// selecting cursor. Escape in Normal mode does nothing and leaves the event unhandled. Any
        /// other key is passed to Nudge with the real array.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if(keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }
            if(keyEventArgs.KeyCode == Keys.Escape)
            {
                if(_editingMode != EditingMode.Normal)
                {
                    if(_editingMode == EditingMode.ChangingCenter)
                    {
                        _centerGettingAction.Terminate();
                    }
                    if(_editingMode == EditingMode.ChangingStartPoint)
                    {
                        _startPointGettingAction.Terminate();
                    }
                    if(_editingMode == EditingMode.ChangingRotationAngle)
                    {
                        _rotationAngleGettingAction.Terminate();
                    }
                    if(_editingMode == EditingMode.DialogEditing)
                    {
                        _arrayEditingDialog.CloseForm();
                    }
                    _editingMode = EditingMode.Normal;
                    this.ResetShapeLayer(new ActionResultEventArgs(true));
                    _centerGettingAction = null;
                    _startPointGettingAction = null;
                    _rotationAngleGettingAction = null;
                    IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    IActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                bool flag = this.Nudge(keyEventArgs, _editingArray);
            }
        }
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }
        /// <summary>
        /// Handles only a left press on an editable array when the mode is not Completed. In Normal
        /// mode it tests, in priority order, the rotation area, the center hotspot, the start-point
        /// hotspot, the rotation handle, and then the body, which is skipped while Shift is held.
        /// In Completed mode any press, whatever the button, just returns to Normal and is
        /// consumed. The base handler runs in every case.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if(mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if(mouseEventArgs.Button == MouseButtons.Left && this.IsShapeEditable(_editingArray) && _editingMode != EditingMode.Completed)
            {
                if(_editingMode == EditingMode.Normal)
                {
                    // Rotation-handle offset in canvas units, used for the hit test below.
                    float rad = IActionReceiver.DistanceToReal(_smallDistance);
                    if(this.CanRotate(mouseEventArgs))
                    {
                        _editingMode = EditingMode.Rotating;
                        mouseEventArgs.Handled = true;
                    }
                    else
                    {
                        if(this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingArray.Center))
                        {
                            // The cursor is snapped onto the hotspot so the sub-action starts from
                            // its exact position.
                            IActionReceiver.SetCursorPosition(_editingArray.Center.X, _editingArray.Center.Y);
                            _editingMode = EditingMode.ChangingCenter;
                            _centerGettingAction = IActionReceiver.CreatePointGettingAction();
                            _centerGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(CenterGettingCompleted);
                            IActionReceiver.PushAction(_centerGettingAction);
                            // The sub-action is pushed onto the receiver and then initialized with
                            // the current center as its starting point.
                            _centerGettingAction.Initialize(IActionReceiver, _editingArray.Center);
                            mouseEventArgs.Handled = true;
                        }
                        else
                        {
                            if(this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingArray.ShapeListBasePoint))
                            {
                                IActionReceiver.SetCursorPosition(_editingArray.ShapeListBasePoint.X, _editingArray.ShapeListBasePoint.Y);
                                _editingMode = EditingMode.ChangingStartPoint;
                                _startPointGettingAction = IActionReceiver.CreateLengthAndAngleGettingAction();
                                _startPointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(StartPointGettingCompleted);
                                IActionReceiver.PushAction(_startPointGettingAction);
                                // Anchored at the center, so the new start point is picked as a
                                // length and an angle relative to it.
                                _startPointGettingAction.Initialize(IActionReceiver, _editingArray.Center);
                                mouseEventArgs.Handled = true;
                            }
                            else
                            {
                                if(this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, _editingArray.ShapeListBasePoint.X + rad, _editingArray.ShapeListBasePoint.Y))
                                {
                                    IActionReceiver.SetCursorPosition(_editingArray.ShapeListBasePoint.X + rad, _editingArray.ShapeListBasePoint.Y);
                                    _editingMode = EditingMode.ChangingRotationAngle;
                                    _rotationAngleGettingAction = IActionReceiver.CreateAngleGettingAction();
                                    _rotationAngleGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(RotationAngleGettingCompleted);
                                    IActionReceiver.PushAction(_rotationAngleGettingAction);
                                    // Reference point one unit to the right of the base point, in
                                    // the same horizontal direction as the drawn handle.
                                    IxtadorPoint p = _editingArray.ShapeListBasePoint.Clone();
                                    p.OffsetPoint(1f, 0f);
                                    _rotationAngleGettingAction.Initialize(IActionReceiver, _editingArray.ShapeListBasePoint, p);
                                    // Reset so the first MouseMove rotates the ghost by the whole
                                    // acquired angle.
                                    _lastAngle = 0f;
                                    mouseEventArgs.Handled = true;
                                }
                                else
                                {
                                    if((Control.ModifierKeys & Keys.Shift) == Keys.None)
                                    {
                                        if(this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                                        {
                                            // A double-click opens the modal dialog. On OK, every
                                            // dialog value is copied onto the real array under a
                                            // single undo token; on any other result the mode
                                            // simply returns to Normal.
                                            if(mouseEventArgs.Clicks > 1)
                                            {
                                                IxtadorShape oldShape = _editingArray.Clone();
                                                _arrayEditingDialog = (IPolarArrayEditingDialog)IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.PolarArrayEditing);
                                                _arrayEditingDialog.Initialize(IActionReceiver, _editingArray);
                                                // Set before the modal call so that Escape or
                                                // Terminate can close the dialog while it is open.
                                                _editingMode = EditingMode.DialogEditing;
                                                if(_arrayEditingDialog.ShowFormModal() == DialogResult.OK)
                                                {
                                                    _editingMode = EditingMode.Normal;
                                                    ActionToken act = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(35424));
                                                    _editingArray.AngleBetweenItems = _arrayEditingDialog.AngleBetweenItems;
                                                    _editingArray.RotateEachItem = _arrayEditingDialog.RotateEachItem;
                                                    _editingArray.ShapeListBasePoint.X = _arrayEditingDialog.BasePointX;
                                                    _editingArray.ShapeListBasePoint.Y = _arrayEditingDialog.BasePointY;
                                                    _editingArray.NumberOfItems = _arrayEditingDialog.NumberOfItems;
                                                    _editingArray.Center.SetInitialValues(_arrayEditingDialog.CenterX, _arrayEditingDialog.CenterY);
                                                    // Besides invalidating the ghost, this raises this
                                                    // action's completion.
                                                    this.ResetShapeLayer(new ActionResultEventArgs(false, true));
                                                    IActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                                                    IActionReceiver.ShapePropertyChanged(_editingArray);
                                                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
                                                    act.AddCommand(cmd);
                                                    IActionReceiver.UndoRedoStack.ReturnToken(act);
                                                }
                                                else
                                                {
                                                    _editingMode = EditingMode.Normal;
                                                }
                                                mouseEventArgs.Handled = true;
                                            }
                                            else
                                            {
                                                // A single click on the body starts a move drag;
                                                // both points record the press position.
                                                _editingMode = EditingMode.Moving;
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
                // Overrides the flags set above: the event counts as handled exactly when the mode
                // has left Normal. Because the dialog path sets the mode back to Normal, that
                // press ends up reported as unhandled.
                mouseEventArgs.Handled = (_editingMode != EditingMode.Normal);
            }
            else if(_editingMode == EditingMode.Completed)
            {
                _editingMode = EditingMode.Normal;
                mouseEventArgs.Handled = true;
            }
            base.MouseDown(mouseEventArgs);
        }
        /// <summary>
        /// Moves the ghost to follow the active sub-action or drag. It works from the ghost's
        /// current state, so each step applies only the remaining difference. For example, with the
        /// ghost center at (10,10), acquired points of (12,10) and then (13,10) move it by 2 and
        /// then by 1. It then picks the cursor, always marks the event handled, and repaints the
        /// action layers.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if(_editingMode == EditingMode.ChangingCenter)
            {
                float dx = _centerGettingAction.AcquiredPoint.X - _array.Center.X;
                float dy = _centerGettingAction.AcquiredPoint.Y - _array.Center.Y;
                _array.Move(dx, dy);
            }
            else
            {
                if(_editingMode == EditingMode.ChangingStartPoint)
                {
                    float dx = _startPointGettingAction.AcquiredPoint.X - _array.ShapeListBasePoint.X;
                    float dy = _startPointGettingAction.AcquiredPoint.Y - _array.ShapeListBasePoint.Y;
                    ShapeUtil.Move(_array.BasicShapeList, dx, dy);
                    _array.ShapeListBasePoint.OffsetPoint(dx, dy);
                }
                else
                {
                    if(_editingMode == EditingMode.ChangingRotationAngle)
                    {
                        // Rotates only by the change since the previous move, then records the new
                        // total.
                        ShapeUtil.Rotate(_array.BasicShapeList, _rotationAngleGettingAction.AcquiredAngle - _lastAngle, _array.ShapeListBasePoint);
                        _lastAngle = _rotationAngleGettingAction.AcquiredAngle;
                    }
                    else
                    {
                        if(_editingMode == EditingMode.Moving)
                        {
                            // Moves the ghost by the step since the previous move event, not by
                            // the total since the press.
                            _array.Move(mouseEventArgs.X - _mouseUpPoint.X, mouseEventArgs.Y - _mouseUpPoint.Y);
                            _mouseUpPoint.SetInitialValues(mouseEventArgs.X, mouseEventArgs.Y);
                        }
                    }
                }
            }
            // The move cursor is shown during a drag, or in Normal mode when the pointer is over
            // the body but off every hotspot.
            if(_editingMode == EditingMode.Moving || (_editingMode == EditingMode.Normal && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y)))
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            mouseEventArgs.Handled = true;
            IActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
        /// <summary>
        /// Ends a move drag by moving the real array by the total offset from the press point. For
        /// example, a press at (5,5) and a release at (8,1) give Move(3,-4). A zero offset changes
        /// nothing and records no undo entry. Other modes are not affected here; sub-action drags
        /// finish through their own completion handlers.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if(mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if(_editingMode == EditingMode.Moving)
            {
                _editingMode = EditingMode.Normal;
                float dx = mouseEventArgs.X - _mouseDownPoint.X;
                float dy = mouseEventArgs.Y - _mouseDownPoint.Y;
                if(dx != 0f || dy != 0f)
                {
                    IxtadorShape oldShape = _editingArray.Clone();
                    ActionToken act = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(35479));
                    _editingArray.Move(dx, dy);
                    IActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    this.ResetGhostShape();
                    IActionReceiver.ShapePropertyChanged(_editingArray);
                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
                    act.AddCommand(cmd);
                    IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
            }
        }
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }
        /// <summary>
        /// Performs the same cleanup as Escape, but without checking the mode first, and reports
        /// completion with a different result argument.
        /// </summary>
        public override void Terminate()
        {
            if(_editingMode == EditingMode.ChangingCenter)
            {
                _centerGettingAction.Terminate();
            }
            if(_editingMode == EditingMode.ChangingStartPoint)
            {
                _startPointGettingAction.Terminate();
            }
            if(_editingMode == EditingMode.ChangingRotationAngle)
            {
                _rotationAngleGettingAction.Terminate();
            }
            if(_editingMode == EditingMode.DialogEditing)
            {
                _arrayEditingDialog.CloseForm();
            }
            _editingMode = EditingMode.Normal;
            _centerGettingAction = null;
            _startPointGettingAction = null;
            _rotationAngleGettingAction = null;
            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.ResetShapeLayer(new ActionResultEventArgs(true, false));
            IActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }
        /// <summary>
        /// This action has no selectable hotspots, so toggling and adding selections always report
        /// false.
        /// </summary>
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
        /// A point hits the body when its shortest distance to the array is at most half the
        /// selection distance, converted from pixels to canvas units. For example, if that distance
        /// converts to 4 units, a point within 2 units counts as a hit.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            if(_editingArray.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance) / 2f)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tests the same three hotspots, in the same order, that MouseDown uses.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool bl = false;
            float rad = IActionReceiver.DistanceToReal(_smallDistance);
            if(this.OnHotspot(x, y, _editingArray.Center))
            {
                bl = true;
            }
            else
            {
                if(this.OnHotspot(x, y, _editingArray.ShapeListBasePoint))
                {
                    bl = true;
                }
                else
                {
                    if(this.OnHotspot(x, y, _editingArray.ShapeListBasePoint.X + rad, _editingArray.ShapeListBasePoint.Y))
                    {
                        bl = true;
                    }
                }
            }
            return bl;
        }
        /// <summary>
        /// Moves the real array in place when it is editable; an array that is not editable is left
        /// unchanged.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if(this.IsShapeEditable(_editingArray))
            {
                _editingArray.Move(dx, dy);
            }
        }
        /// <summary>
        /// Re-clones the ghost from the real array on every frame and then shifts it by the total
        /// dx and dy, so offsets from earlier frames do not add up.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if(this.IsShapeEditable(_editingArray))
            {
                this.SetEditingArray(_editingArray);
                _array.Move(dx, dy);
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(_array);
            }
        }
        /// <summary>
        /// Commits a finished rotation by turning the real array about its bounding-box center
        /// under a new undo token. The mode becomes Completed, so the next click only returns to
        /// Normal.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            _editingMode = EditingMode.Completed;
            ActionToken act = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(32205));
        
            IxtadorShape oldShape = _editingArray.Clone();
            _editingArray.Rotate(rotationAngle, this.RotationRefPoint);
            IActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            this.ResetGhostShape();
            IActionReceiver.ShapePropertyChanged(_editingArray);
            ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
            act.AddCommand(cmd);
            IActionReceiver.UndoRedoStack.ReturnToken(act);
        }
        /// <summary>
        /// Rotates the ghost only by the difference between the new angle and the angle already
        /// applied. For example, angles of 10 and then 25 rotate it by 10 and then by 15.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int color = IActionReceiver.Environment.EditingShapeColor;
            _array.Rotate(rotationAngle - _currentRotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(color);
            graphics.DrawShapes(_array);
            _currentRotationAngle = rotationAngle;
        }
        /// <summary>
        /// Rotates the real array when it is editable and rotatable, and adds the undo command to
        /// the caller's list instead of issuing its own token.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if(this.IsShapeEditable(_editingArray))
            {
                if(this.ShapeRotatable)
                {
                    IxtadorShape oldShape = _editingArray.Clone();
                    _editingArray.Rotate(rotationAngle, rotationRefPoint);
                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldShape, _editingArray);
                    undoCommands.Add(cmd);
                }
            }
        }
    }
}
