/*
 * Edits several selected shapes together on a canvas by creating one per-shape editing action for
 * each shape in EditingShapeList and routing mouse, key and drawing calls to them. Mouse and key
 * handlers drive a small state machine: a left drag from a selected hotspot moves marks through a
 * point-getting sub-action, a drag inside a shape moves whole shapes, a press on the rotation
 * handle starts a rotation sub-action, and arrow keys nudge shapes. Each committed change collects
 * commands from all per-shape actions into one undo token, tells the receiver that shape
 * properties changed, terminates the per-shape actions and raises ActionCompleted. Shapes must be
 * placed in EditingShapeList before Initialize, which also decides whether rotation is offered;
 * Draw then renders a preview that matches the current state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Implements IAction so the receiver can host it alongside the point-getting and rotation
    /// sub-actions that it adds to and removes from the same receiver.
    /// </summary>
    public class MultipleEditingAction : IAction
    {
        /// <summary>
        /// Tracks which gesture is in progress; Draw, MouseDown, MouseUp, MouseMove and
        /// TerminateSubAction all branch on it, and MarkSelected means at least one hotspot across
        /// the per-shape actions is selected but not being dragged.
        /// </summary>
        private enum EditingState
        {
            None = 0,
            MovingMark = 1,
            MarkSelected = 2,
            MovingShapes = 4,
            Rotated = 5,
            Rotating = 6
        }
        private EditingState editingState;

        private IActionReceiver actionReceiver;
        /// <summary>
        /// Shapes to edit, filled by callers through EditingShapeList; Initialize removes shapes
        /// for which the factory gives no editing action, so afterwards index i here matches index
        /// i in editingActions.
        /// </summary>
        private List<IxtadorShape> editingShapes;
        /// <summary>
        /// Per-shape editing actions, typed as IAction but cast to ShapeEditingAction everywhere
        /// they are used, so only that type may be placed here.
        /// </summary>
        private List<IAction> editingActions;

        /// <summary>
        /// Sub-action that follows the cursor while selected hotspots are dragged; MouseDown
        /// creates a new one for each such drag.
        /// </summary>
        private PointGettingAction pointGettingAction;
        /// <summary>
        /// Position of the left press that started a mark or shape drag; every move vector is
        /// measured from it.
        /// </summary>
        private IxtadorPoint mouseDownPoint;

        /// <summary>
        /// Latest cursor position during a shape drag, written by MouseMove and read by Draw for
        /// the preview offset.
        /// </summary>
        private IxtadorPoint currentPoint;

        private RotationEditingAction rotationAction;
        /// <summary>
        /// Pivot used both for the rotation preview and for the committed rotation; Initialize sets
        /// it to the centre of the rotatable shapes' boundary.
        /// </summary>
        private IxtadorPoint rotationCenter;
        /// <summary>
        /// Anchor of the rotation handle; the clickable arrow sits two hotspot sizes to its right.
        /// </summary>
        private IxtadorPoint rotationMarkCenter;
        private IxtadorRectangle boundary;
        /// <summary>
        /// True only when Initialize found at least one rotatable shape whose boundary has non-zero
        /// width or height; gates drawing the handle, its hit test and Rotate.
        /// </summary>
        private bool rotationEnabled;
        /// <summary>
        /// Copied into every completion raised through RaiseActionCompleted, and checked in
        /// MouseDown together with the receiver's current mode to claim left presses.
        /// </summary>
        private bool specificEditingActionStartForcefully;
        private bool boundaryEditingActionStartForcefully;
        /// <summary>
        /// Style handed to the factory for each per-shape action; it also picks the context-menu
        /// text and which flag OnSwitchEditingStyle sets.
        /// </summary>
        private ShapeEditingStyle editingStyle;
        private EventHandler<ActionResultEventArgs> actionCompleted;
        /// <summary>
        /// The accessors update the backing delegate with a compare-and-swap loop: if another
        /// thread changed it between the read and the exchange, the loop retries with the newer
        /// value, so concurrent subscriptions are not lost.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> eventHandler = actionCompleted;
                EventHandler<ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref actionCompleted, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<ActionResultEventArgs> eventHandler = actionCompleted;
                EventHandler<ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref actionCompleted, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }
        /// <summary>
        /// Returns the live list rather than a copy; shapes added after Initialize get no editing
        /// action.
        /// </summary>
        public List<IxtadorShape> EditingShapeList
        {
            get
            {
                return editingShapes;
            }
        }
        /// <summary>
        /// Only stores options and empty state; no per-shape action exists until Initialize runs
        /// with a receiver.
        /// </summary>
        public MultipleEditingAction(bool specificEditingActionStartForcefully, bool boundaryEditingActionStartForcefully, ShapeEditingStyle editingStyle)
        {
            this.specificEditingActionStartForcefully = specificEditingActionStartForcefully;
            this.boundaryEditingActionStartForcefully = boundaryEditingActionStartForcefully;
            this.editingStyle = editingStyle;
            editingShapes = new List<IxtadorShape>();
            editingActions = new List<IAction>();
            currentPoint = new IxtadorPoint();
            editingState = EditingState.None;
            rotationCenter = new IxtadorPoint();
            rotationMarkCenter = new IxtadorPoint();
            boundary = new IxtadorRectangle();
        }
        /// <summary>
        /// Ends whichever sub-gesture is active and reports whether one was; MovingShapes has no
        /// sub-action object, so it only counts as active, while None, MarkSelected and Rotated
        /// return false. editingState itself is left unchanged.
        /// </summary>
        private bool TerminateSubAction()
        {
            bool result = false;
            if (editingState == EditingState.MovingMark)
            {
                pointGettingAction.Terminate();
                result = true;
            }
            else if (editingState == EditingState.MovingShapes)
            {
                result = true;
            }
            else if (editingState == EditingState.Rotating)
            {
                rotationAction.Terminate();
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Handles a Shift-press: every per-shape action toggles the hotspots under the point (the
        /// call sits left of ||, so none is skipped), and the summed SelectedHotspotCount chooses
        /// between MarkSelected and None. Returns true if any action reported a toggle.
        /// </summary>
        private bool ActivateSelecting(CanvasMouseEventArgs mouseEventArgs)
        {
            bool flag = false;
            int num = 0;
            int num2 = 0;
            while (num2 < editingActions.Count)
            {
                ShapeEditingAction shapeEditingAction = (ShapeEditingAction)editingActions[num2];
                flag = (shapeEditingAction.ToggleHotspotsSelections(mouseEventArgs.X, mouseEventArgs.Y) || flag);
                num += shapeEditingAction.SelectedHotspotCount;
                num2++;
            }
            if (num > 0)
            {
                editingState = EditingState.MarkSelected;
            }
            else
            {
                editingState = EditingState.None;
            }
            return flag;
        }
        /// <summary>
        /// Returns true as soon as one per-shape action reports the point on its shape; later
        /// actions are not asked.
        /// </summary>
        private bool IsInShapes(CanvasMouseEventArgs mouseEventArgs)
        {
            bool result = false;
            int num = 0;
            while (num < editingActions.Count)
            {
                if (((ShapeEditingAction)editingActions[num]).OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                {
                    result = true;
                    break;
                }
                num++;
            }
            return result;
        }
        /// <summary>
        /// Same early-exit search as IsInShapes but against hotspots; MouseMove uses it so a
        /// hotspot under the cursor keeps the selecting cursor instead of the moving one.
        /// </summary>
        private bool HitSelectingMark(CanvasMouseEventArgs mouseEventArgs)
        {
            bool result = false;
            int i = 0;
            while (i < editingActions.Count)
            {
                if (((ShapeEditingAction)editingActions[i]).OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                {
                    result = true;
                    break;
                }
                i++;
            }
            return result;
        }
        /// <summary>
        /// Asks every action to add the hotspots under the press to its selection; a true result is
        /// what MouseDown treats as the start of a mark drag.
        /// </summary>
        private bool KeepSelectingMark(CanvasMouseEventArgs mouseEventArgs)
        {
            bool result = false;
            int num = 0;
            while (num < editingActions.Count)
            {
                result = (((ShapeEditingAction)editingActions[num]).AddHotspotsSelections(mouseEventArgs) || result);
                num++;
            }
            return result;
        }
        /// <summary>
        /// Commits a mark drag when the point-getting sub-action finishes. The sub-action is always
        /// removed from the receiver, but the move is applied only if it was not canceled and the
        /// state is still MovingMark.
        /// </summary>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(pointGettingAction);
            if (!e.IsCanceled)
            {
                if (editingState == EditingState.MovingMark)
                {
                    // Move vector from the press to the acquired point; a press at (10, 10) and an
                    // acquired point at (13, 7) give (3, -3) for the selected hotspots of every
                    // action.
                    float num = pointGettingAction.AcquiredPoint.X - mouseDownPoint.X;
                    float num2 = pointGettingAction.AcquiredPoint.Y - mouseDownPoint.Y;
                    // All actions append to one command list under a single token, so the whole
                    // multi-shape move undoes as one step.
                    ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, StringTable.Get(37206));
                    List<ICommand> list = new List<ICommand>();
                    int num3 = 0;
                    while (num3 < editingActions.Count)
                    {
                        ((ShapeEditingAction)editingActions[num3]).MoveSelectedHotspots(num, num2, list);
                        num3++;
                    }
                    TerminateEditingActions();
                    RaiseActionCompleted();
                    actionReceiver.ShapePropertyChanged(editingShapes);
                    actionToken.AddCommand(list);
                    // A token with no commands is disposed instead of returned, so a move that
                    // changed nothing leaves no undo entry.
                    if (!actionToken.IsEmpty())
                    {
                        actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                    }
                    else
                    {
                        actionReceiver.UndoRedoStack.DisposeToken(actionToken);
                    }
                }
            }
        }
        /// <summary>
        /// Clears hotspot selections on every action; used when a left press abandons a mark drag
        /// or starts a shape drag, so stale selections are neither drawn nor moved.
        /// </summary>
        private void UpdateShapes()
        {
            int num = 0;
            while (num < editingActions.Count)
            {
                ((ShapeEditingAction)editingActions[num]).ClearHotspotsSelections();
                num++;
            }
        }
        /// <summary>
        /// Raises completion only when there are subscribers, with new arguments that carry the two
        /// constructor flags.
        /// </summary>
        private void RaiseActionCompleted()
        {
            if (actionCompleted != null)
            {
                ActionResultEventArgs args = new ActionResultEventArgs();
                args.SpecificEditingActionStartForcefully = specificEditingActionStartForcefully;
                args.BoundaryEditingActionStartForcefully = boundaryEditingActionStartForcefully;
                actionCompleted(this, args);
            }
        }
        /// <summary>
        /// Overwrites the two flags in the given arguments with the constructor values before
        /// raising, so callers of this overload cannot change them.
        /// </summary>
        private void RaiseActionCompleted(ActionResultEventArgs args)
        {
            args.SpecificEditingActionStartForcefully = specificEditingActionStartForcefully;
            args.BoundaryEditingActionStartForcefully = boundaryEditingActionStartForcefully;
            if (actionCompleted != null)
            {
                actionCompleted(this, args);
            }
        }
        /// <summary>
        /// Nudge step in real units: the environment's pixel distance, times 8 with Ctrl or divided
        /// by 4 with Shift, with Ctrl checked first. For a nudge of 4 pixels, Ctrl gives 32 and
        /// Shift gives 1 before DistanceToReal converts it.
        /// </summary>
        private float GetKeyMoveDistance()
        {
            float val = actionReceiver.Environment.NudgeDistanceInPixels;
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                val *= 8f;
            }
            else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                val /= 4f;
            }
            return actionReceiver.DistanceToReal(val);
        }
        /// <summary>
        /// Moves every shape by one nudge for an arrow key and commits it as one undo step, then
        /// ends the per-shape actions and raises completion. Other keys, or editing not allowed,
        /// return false with nothing changed.
        /// </summary>
        private bool MoveByKey(CanvasKeyEventArgs keyEventArgs)
        {
            float num = 0f;
            float num2 = 0f;
            float num3 = 0f;
            bool result = false;
            ActionToken actionToken = null;
            num = GetKeyMoveDistance();
            if (actionReceiver.Environment.AllowEditing)
            {
                if (keyEventArgs.KeyCode == Keys.Left)
                {
                    num2 = 0f - num;
                    result = true;
                }
                else if (keyEventArgs.KeyCode == Keys.Right)
                {
                    num2 = num;
                    result = true;
                }
                else if (keyEventArgs.KeyCode == Keys.Up)
                {
                    num3 = num;
                    result = true;
                }
                else if (keyEventArgs.KeyCode == Keys.Down)
                {
                    num3 = 0f - num;
                    result = true;
                }
                if (result)
                {
                    actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, StringTable.Get(25113));
                    List<ICommand> list = new List<ICommand>();
                    int num4 = 0;
                    while (num4 < editingActions.Count)
                    {
                        ((ShapeEditingAction)editingActions[num4]).MoveShape(num2, num3, list);
                        num4++;
                    }
                    actionReceiver.ShapePropertyChanged(editingShapes);
                    actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    actionToken.AddCommand(list);
                    TerminateEditingActions();
                    RaiseActionCompleted(new ActionResultEventArgs(false, true));
                    actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.ShapePropertyChanged(editingShapes);
                    if (!actionToken.IsEmpty())
                    {
                        actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                    }
                    else
                    {
                        actionReceiver.UndoRedoStack.DisposeToken(actionToken);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Ends every per-shape action from last to first, clearing MultipleEditingEnabled before
        /// each Terminate; the list itself is kept, so later Draw calls still iterate the same
        /// actions.
        /// </summary>
        private void TerminateEditingActions()
        {
            for (int num = editingActions.Count - 1; num >= 0; num--)
            {
                IAction action = editingActions[num];
                ((ShapeEditingAction)action).MultipleEditingEnabled = false;
                action.Terminate();
            }
        }
        /// <summary>
        /// Starts a rotation when the press lands within the selection distance of the handle's
        /// arrow, two hotspot sizes right of rotationMarkCenter, which is the same point
        /// DrawRotationMark draws it at. With a hotspot size of 8 pixels the target is 16 pixels to
        /// the right, converted to real units. The new sub-action is registered with the receiver
        /// and reports back through OnRotationCompleted.
        /// </summary>
        private bool StartRotation(CanvasMouseEventArgs mouseEventArgs)
        {
            bool result = false;
            if (rotationEnabled)
            {
                float num = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
                float num2 = 2f * num;
                float x = rotationMarkCenter.X + num2;
                float y = rotationMarkCenter.Y;
                float num3 = actionReceiver.DistanceToReal(actionReceiver.Environment.SelectionPixelDistance);
                if (new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y).Distance(x, y) <= num3)
                {
                    rotationAction = new RotationEditingAction(rotationCenter.ConvergeToPoint(), rotationMarkCenter.ConvergeToPoint());
                    rotationAction.PreviewRequested += OnRotationAngleChanged;
                    rotationAction.ActionCompleted += OnRotationCompleted;
                    actionReceiver.AddAction(rotationAction);
                    rotationAction.Initialize(actionReceiver);
                    result = true;
                }
            }
            return result;
        }
        private void OnRotationAngleChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Draws the handle only when rotation is enabled: a small circle at the mark, an arc
        /// around it and an arrow at the point StartRotation hit-tests. While rotating it uses the
        /// selected colour, marks the pivot with two circles and previews the shapes at the
        /// sub-action's current angle.
        /// </summary>
        private void DrawRotationMark(IShapeDraw graphics, bool rotating)
        {
            if (rotationEnabled)
            {
                int num = actionReceiver.Environment.EditableHotspotColor;
                int num2 = actionReceiver.Environment.EditingSelectedHotspotColor;
                float num3 = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
                int num4 = actionReceiver.Environment.EditingShapeColor;
                int num5 = rotating ? num2 : num;
                float num6 = (float)Math.PI;
                float num7 = 2f * num3;
                graphics.SetDrawingColor(num4);
                graphics.SetDrawingColor(num5);
                graphics.DrawCircle(rotationMarkCenter.X, rotationMarkCenter.Y, num3 / 2);
                graphics.SetDrawingColor(num4);
                graphics.DrawEllipticalArc(rotationMarkCenter.X, rotationMarkCenter.Y, num7, 1f, 0f, 0f - (float)Math.PI * 3f / 8f, (float)Math.PI * 3f / 8f);
                float start = num6 / 2;
                float x = rotationMarkCenter.X + num7;
                float y = rotationMarkCenter.Y;
                graphics.DrawHotspotArrow(x, y, start, 3f * num3 / 4, num5);
                if (rotating && rotationAction != null)
                {
                    float radius = num3 / 2;
                    graphics.SetDrawingColor(num2);
                    graphics.DrawCircle(rotationCenter.X, rotationCenter.Y, radius / 5f);
                    graphics.DrawCircle(rotationCenter.X, rotationCenter.Y, radius);
                    DrawRotatingShapes(graphics, rotationAction.RotationAngle);
                }
            }
        }
        /// <summary>
        /// Removes the rotation sub-action from the receiver and, unless it was canceled, commits
        /// its final angle through Rotate.
        /// </summary>
        private void OnRotationCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(rotationAction);
            if (!e.IsCanceled)
            {
                Rotate(rotationAction.RotationAngle);
            }
        }
        /// <summary>
        /// Preview only: actions that are rotatable in multiple editing draw themselves turned by
        /// angle about rotationCenter; others are not drawn here.
        /// </summary>
        private void DrawRotatingShapes(IShapeDraw graphics, float angle)
        {
            int num = actionReceiver.Environment.EditingShapeColor;
            graphics.SetDrawingColor(num);
            if (rotationEnabled)
            {
                int i = 0;
                while (i < editingActions.Count)
                {
                    ShapeEditingAction shapeEditingAction = (ShapeEditingAction)editingActions[i];
                    if (shapeEditingAction.ShapeRotatableInMultipleEditing)
                    {
                        shapeEditingAction.DrawRotation(graphics, angle, rotationCenter);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Commits a rotation about rotationCenter for rotatable actions only, as one undo step,
        /// then ends all per-shape actions and raises completion. The state becomes Rotated even
        /// when rotation is disabled and nothing else happens.
        /// </summary>
        private void Rotate(float angle)
        {
            editingState = EditingState.Rotated;
            if (rotationEnabled)
            {
                ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, StringTable.Get(32205));
                List<ICommand> list = new List<ICommand>();
                int num = 0;
                while (num < editingActions.Count)
                {
                    ShapeEditingAction shapeEditingAction = (ShapeEditingAction)editingActions[num];
                    if (shapeEditingAction.ShapeRotatableInMultipleEditing)
                    {
                        shapeEditingAction.RotateShape(angle, rotationCenter, list);
                    }
                    num++;
                }
                actionToken.AddCommand(list);
                actionReceiver.ShapePropertyChanged(editingShapes);
                actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                TerminateEditingActions();
                RaiseActionCompleted();
                if (!actionToken.IsEmpty())
                {
                    actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
                else
                {
                    actionReceiver.UndoRedoStack.DisposeToken(actionToken);
                }
            }
        }
        /// <summary>
        /// Context-menu handler: ends any rotation sub-action and all per-shape actions, resets the
        /// state and raises a completion directly, so the constructor flags are not applied. From
        /// bounding-box style it sets the boundary flag and clears the specific one; from any other
        /// style it does the reverse.
        /// </summary>
        private void OnSwitchEditingStyle(object sender, EventArgs e)
        {
            if (rotationAction != null)
            {
                rotationAction.Terminate();
            }
            TerminateEditingActions();
            editingState = EditingState.None;
            actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            ActionResultEventArgs actionResultEventArgs = new ActionResultEventArgs(true, true);
            if (editingStyle == ShapeEditingStyle.BoundingBoxEditing)
            {
                actionResultEventArgs.SpecificEditingActionStartForcefully = false;
                actionResultEventArgs.BoundaryEditingActionStartForcefully = true;
            }
            else
            {
                actionResultEventArgs.SpecificEditingActionStartForcefully = true;
                actionResultEventArgs.BoundaryEditingActionStartForcefully = false;
            }
            if (actionCompleted != null)
            {
                actionCompleted(this, actionResultEventArgs);
            }
        }
        /// <summary>
        /// Ends the active sub-gesture and all per-shape actions, then raises a completion; unlike
        /// Escape it does not remove itself from the receiver.
        /// </summary>
        public void Terminate()
        {
            TerminateSubAction();
            TerminateEditingActions();
            RaiseActionCompleted(new ActionResultEventArgs(true, false));
        }
        /// <summary>
        /// Renders by state: a mark drag shows shapes offset by press-to-acquired-point plus the
        /// selected hotspots, a shape drag shows shapes offset by press-to-cursor, and rotating
        /// shows only the handle with the rotated preview. Any other state draws each action
        /// normally with the idle handle, and MarkSelected then overlays the selected hotspots.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (editingState == EditingState.MovingMark)
            {
                float moveVectorX = pointGettingAction.AcquiredPoint.X - mouseDownPoint.X;
                float moveVectorY = pointGettingAction.AcquiredPoint.Y - mouseDownPoint.Y;
                for (int i = 0; i < editingActions.Count; i++)
                {
                    ShapeEditingAction shapeEditingAction = (ShapeEditingAction)editingActions[i];
                    shapeEditingAction.DrawMultipleEditing(graphics, moveVectorX, moveVectorY);
                    shapeEditingAction.DrawMultipleSelectedHotspots(graphics);
                }
            }
            else if (editingState == EditingState.MovingShapes)
            {
                float moveVectorX = currentPoint.X - mouseDownPoint.X;
                float moveVectorY = currentPoint.Y - mouseDownPoint.Y;
                for (int num = 0; num < editingActions.Count; num++)
                {
                    ((ShapeEditingAction)editingActions[num]).DrawMovingShapes(graphics, moveVectorX, moveVectorY);
                }
            }
            else if (editingState == EditingState.Rotating)
            {
                DrawRotationMark(graphics, true);
            }
            else
            {
                for (int j = 0; j < editingActions.Count; j++)
                {
                    ((ShapeEditingAction)editingActions[j]).Draw(graphics);
                }
                DrawRotationMark(graphics, false);
            }
            if (editingState == EditingState.MarkSelected)
            {
                for (int k = 0; k < editingActions.Count; k++)
                {
                    ((ShapeEditingAction)editingActions[k]).DrawMultipleSelectedHotspots(graphics);
                }
            }
        }
        /// <summary>
        /// Adds one style-switch entry when editing is allowed; the style chooses its second text,
        /// and either entry calls OnSwitchEditingStyle. A null list throws.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException(StringTable.Get(27424));
            }
            if (actionReceiver.Environment.AllowEditing)
            {
                if (editingStyle == ShapeEditingStyle.BoundingBoxEditing)
                {
                    ContextMenuItemInfo item = new ContextMenuItemInfo(StringTable.Get(36523), StringTable.Get(36586), OnSwitchEditingStyle);
                    menus.Add(item);
                }
                else
                {
                    ContextMenuItemInfo item2 = new ContextMenuItemInfo(StringTable.Get(36523), StringTable.Get(36237), OnSwitchEditingStyle);
                    menus.Add(item2);
                }
            }
        }
        /// <summary>
        /// Requires a receiver. Builds one action per listed shape through the factory using the
        /// current style and enables multiple editing on each. A shape with no action is removed
        /// and i stepped back, so with shapes [A, B, C] and no action for B, C moves to index 1 and
        /// is still visited. Rotatable shapes feed the boundary that places the pivot and handle.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(StringTable.Get(14074));
            }
            actionReceiver = actReceiver;
            List<IxtadorShape> list = new List<IxtadorShape>();
            int i = 0;
            while (i < editingShapes.Count)
            {
                IxtadorShape ixtadorShape = editingShapes[i];
                ShapeEditingAction shapeEditingAction = actionReceiver.EditingActionFactory.CreateEditingAction(ixtadorShape, editingStyle);
                if (shapeEditingAction != null)
                {
                    shapeEditingAction.Initialize(actReceiver);
                    shapeEditingAction.MultipleEditingEnabled = true;
                    editingActions.Add(shapeEditingAction);
                    if (shapeEditingAction.ShapeRotatableInMultipleEditing)
                    {
                        list.Add(ixtadorShape);
                    }
                }
                else
                {
                    editingShapes.RemoveAt(i);
                    i--;
                }
                i++;
            }
            if (list.Count > 0)
            {
                if (ShapeUtil.Boundary(list, boundary))
                {
                    // A boundary of zero size on both sides, as for a single point, leaves
                    // rotation disabled; one non-zero side is enough.
                    if (boundary.Width > 0f || boundary.Height > 0f)
                    {
                        rotationEnabled = true;
                        rotationCenter.Assign(boundary.Center);
                        rotationMarkCenter.Assign(boundary.Center);
                    }
                }
            }
        }

        /// <summary>
        /// Escape ends the per-shape actions and then any active sub-gesture. If one was active,
        /// completion is raised and this action stays with the receiver; if none was, it also
        /// removes itself. Any other key goes to MoveByKey.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                TerminateEditingActions();
                if (TerminateSubAction())
                {
                    RaiseActionCompleted(new ActionResultEventArgs(true, true));
                }
                else
                {
                    RaiseActionCompleted(new ActionResultEventArgs(true, false));
                    actionReceiver.RemoveAction(this);
                }
                keyEventArgs.Handled = true;
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            else
            {
                bool flag = MoveByKey(keyEventArgs);
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Acts on left presses only when CanEdit allows it: from None a hit on the handle enters
        /// Rotating; during a mark drag a press resets the state and clears selections; otherwise
        /// Shift toggles hotspot selection, a press on a hotspot starts a mark drag and a press
        /// inside a shape starts a shape drag.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (CanEdit())
            {
                // StartRotation runs only for a left press in None, since && stops at the first
                // false operand; once Rotating, the state is neither None nor MarkSelected, so the
                // branches below are skipped.
                if (mouseEventArgs.Button == MouseButtons.Left && editingState == EditingState.None && StartRotation(mouseEventArgs) && rotationEnabled)
                {
                    editingState = EditingState.Rotating;
                }
                if (mouseEventArgs.Button == MouseButtons.Left && editingState == EditingState.MovingMark)
                {
                    editingState = EditingState.None;
                    mouseEventArgs.Handled = true;
                    UpdateShapes();
                    actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }
                else if (mouseEventArgs.Button == MouseButtons.Left && (editingState == EditingState.None || editingState == EditingState.MarkSelected))
                {
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        if (ActivateSelecting(mouseEventArgs))
                        {
                            actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                            mouseEventArgs.Handled = true;
                        }
                    }
                    else if (KeepSelectingMark(mouseEventArgs))
                    {
                        editingState = EditingState.MovingMark;
                        // The sub-action is added and initialized before its completion handler is
                        // attached, and its acquired point is seeded with the press so the first
                        // preview has a zero offset.
                        pointGettingAction = actionReceiver.CreatePointGettingAction();
                        actionReceiver.AddAction(pointGettingAction);
                        pointGettingAction.Initialize(actionReceiver);
                        pointGettingAction.ActionCompleted += OnPointGettingCompleted;
                        mouseEventArgs.Handled = true;
                        mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        pointGettingAction.AcquiredPoint.Assign(mouseDownPoint);
                        actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    }
                    else if (IsInShapes(mouseEventArgs))
                    {
                        editingState = EditingState.MovingShapes;
                        UpdateShapes();
                        mouseEventArgs.Handled = true;
                        mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        currentPoint.Assign(mouseDownPoint);
                    }
                }
                // Any gesture in progress claims the press so it is marked handled.
                if (editingState != EditingState.None)
                {
                    mouseEventArgs.Handled = true;
                }
            }
            // Runs even when CanEdit is false: if a forced flag matches the receiver's current
            // mode, every left press is marked handled regardless of the steps above.
            if ((specificEditingActionStartForcefully && actionReceiver.ShapeEditingMode == ShapeEditingStyle.SpecificShapeEditing) || (boundaryEditingActionStartForcefully && actionReceiver.ShapeEditingMode == ShapeEditingStyle.BoundingBoxEditing))
            {
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    mouseEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Refreshes action layers during a drag and tracks the cursor for shape drags only, since
        /// mark drags read the point-getting sub-action instead. The event is always marked
        /// handled.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (editingState == EditingState.MovingShapes || editingState == EditingState.MovingMark)
            {
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                if (editingState == EditingState.MovingShapes)
                {
                    currentPoint.X = mouseEventArgs.X;
                    currentPoint.Y = mouseEventArgs.Y;
                }
            }
            // && binds tighter than ||, so the moving cursor shows either when editing is allowed,
            // the cursor is on a shape but not on a hotspot and nothing is in progress, or
            // whenever a shape drag is active.
            if (actionReceiver.Environment.AllowEditing && IsInShapes(mouseEventArgs) && !HitSelectingMark(mouseEventArgs) && editingState == EditingState.None || editingState == EditingState.MovingShapes)
            {
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Commits a shape drag using the release position rather than currentPoint: a press at (5,
        /// 5) and release at (9, 2) move every shape by (4, -3) in one undo step. Releases in other
        /// states do nothing.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (editingState == EditingState.MovingShapes)
            {
                float num = mouseEventArgs.X - mouseDownPoint.X;
                float num2 = mouseEventArgs.Y - mouseDownPoint.Y;
                ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, StringTable.Get(37253));
                List<ICommand> list = new List<ICommand>();
                for (int i = 0; i < editingActions.Count; i++)
                {
                    ((ShapeEditingAction)editingActions[i]).MoveShape(num, num2, list);
                }
                actionReceiver.ShapePropertyChanged(editingShapes);
                actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                editingState = EditingState.None;
                TerminateEditingActions();
                RaiseActionCompleted();
                actionToken.AddCommand(list);
                if (!actionToken.IsEmpty())
                {
                    actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
                else
                {
                    actionReceiver.UndoRedoStack.DisposeToken(actionToken);
                }
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }
        /// <summary>
        /// Returns false if editing is disallowed, or if any shape has the bit with value 4 set in
        /// ShapeFlag or lies in a layer with that bit set in LayerFlag; the layer scan repeats for
        /// each shape. With no shapes the loop never runs and the result is true.
        /// </summary>
        private bool CanEdit()
        {
            using (List<IxtadorShape>.Enumerator enumerator = editingShapes.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IxtadorShape current = enumerator.Current;
                    if (!actionReceiver.Environment.AllowEditing || ((int)current.ShapeFlag & 4) > 0)
                    {
                        return false;
                    }
                    using (IEnumerator<IxtadorLayer> enumerator2 = actionReceiver.Document.Layers.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            IxtadorLayer current2 = enumerator2.Current;
                            if (((int)current2.LayerFlag & 4) <= 0)
                            {
                                continue;
                            }
                            if (current2.Shapes.Contains(current))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
}
