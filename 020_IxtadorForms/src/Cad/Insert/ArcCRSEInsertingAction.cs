using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using Ixtador.Forms;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// This class provides method to generate drawing action, center-radius-start-end arc.
    /// </summary>
    public class ArcCRSEInsertingAction : IAction
    {
        /// <summary>
        /// Stages of the center-radius-start-end input; each non-idle value names the child action
        /// that is currently collecting input.
        /// </summary>
        private enum InsertState
        {
            /// <summary>
            /// Idle state.
            /// </summary>
            Idle,
            /// <summary>
            /// Getting the center of the arc.
            /// </summary>
            Center,
            /// <summary>
            /// Getting the radius of the arc.
            /// </summary>
            Radius,
            /// <summary>
            /// Getting the start angle of the arc.
            /// </summary>
            StartAngle,
            /// <summary>
            /// Getting the end angle of the arc.
            /// </summary>
            EndAngle,
        }

        /// <summary>
        /// Each child action is created only when its stage begins, so a field stays null until the
        /// input sequence reaches that stage.
        /// </summary>
        private PointGettingAction centerAction = null;
        private LengthGettingAction radiusAction = null;
        private AngleGettingAction startAngleAction = null;
        private AngleGettingAction endAngleAction = null;
        private InsertState state = InsertState.Idle;

        private IActionReceiver receiver;

        /// <summary>
        /// The state stays Idle until Initialize attaches a receiver and starts collecting the
        /// center.
        /// </summary>
        public ArcCRSEInsertingAction()
        {
            this.state = InsertState.Idle;
        }

        private void OnCenterCompleted(Object sender, ActionResultEventArgs e)
        {
            // The child is detached before the result is read, so whether it completed or was
            // cancelled, it no longer receives canvas input.
            this.receiver.RemoveAction(this.centerAction);

            if (!e.Cancelled)
            {
                // The center is copied so the length action measures from a value that later edits
                // to the center action's point cannot move.
                IxtadorPoint center = this.centerAction.Point.Copy();
                this.radiusAction = this.receiver.CreateLengthGettingAction();

                this.radiusAction.EndPointTooltip = this.receiver.GetLocalizeString(StringTable.Get(132));
                this.receiver.PushAction(this.radiusAction);
                this.radiusAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnRadiusCompleted);

                this.radiusAction.Initialize(this.receiver, center);

                // The rubber-band point starts on the center, so the first preview line has zero
                // length rather than running from a stale position.
                this.radiusAction.EndPoint.CopyFrom(this.centerAction.Point);

                this.state = InsertState.Radius;
            }
        }

        private void OnRadiusCompleted(Object sender, ActionResultEventArgs e)
        {
            this.receiver.RemoveAction(this.radiusAction);

            if (!e.Cancelled)
            {
                // A zero radius would give a degenerate arc, so the radius is asked for again
                // instead of moving on to the angles.
                if (this.radiusAction.AcquiredLength != 0)
                {
                    IxtadorPoint center = this.centerAction.Point.Copy();
                    this.startAngleAction = this.receiver.CreateAngleGettingAction();

                    this.startAngleAction.AngleTooltip = this.receiver.GetLocalizeString(StringTable.Get(208));
                    this.receiver.PushAction(this.startAngleAction);
                    this.startAngleAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnStartAngleCompleted);

                    // The reference point one unit along +X makes angles measured from the
                    // positive X axis, which matches the StartAngle convention the arc uses.
                    this.startAngleAction.Initialize(this.receiver, center, new IxtadorPoint(center.X + 1, center.Y));
                    this.state = InsertState.StartAngle;
                    return;
                }

                // This retry path repeats the radius setup from OnCenterCompleted and hooks a new
                // length action to this same handler, so it loops until a non-zero length is given
                // or the input is cancelled.
                IxtadorPoint basePoint = this.centerAction.Point.Copy();
                this.radiusAction = this.receiver.CreateLengthGettingAction();

                this.radiusAction.EndPointTooltip = this.receiver.GetLocalizeString(StringTable.Get(132));
                this.receiver.PushAction(this.radiusAction);
                this.radiusAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnRadiusCompleted);

                this.radiusAction.Initialize(this.receiver, basePoint);

                this.radiusAction.EndPoint.CopyFrom(this.centerAction.Point);

                this.state = InsertState.Radius;
            }
        }

        private void OnStartAngleCompleted(Object sender, ActionResultEventArgs e)
        {
            this.receiver.RemoveAction(this.startAngleAction);

            if (!e.Cancelled)
            {
                IxtadorPoint center = this.centerAction.Point.Copy();
                this.endAngleAction = this.receiver.CreateAngleGettingAction();

                this.endAngleAction.AngleTooltip = this.receiver.GetLocalizeString(StringTable.Get(345));
                // The end angle starts at the start angle, so the first preview shows an arc of
                // zero sweep.
                this.endAngleAction.AcquiredAngle = this.startAngleAction.AcquiredAngle;
                this.receiver.PushAction(this.endAngleAction);
                this.endAngleAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnEndAngleCompleted);

                // The limits of plus or minus 3.6E+07 leave the end angle effectively unbounded,
                // so the end angle may lie more than one turn away from the start.
                this.endAngleAction.Initialize(this.receiver, center, new IxtadorPoint(center.X + 1, center.Y), -3.6E+07f, 3.6E+07f);
                this.state = InsertState.EndAngle;
            }
        }

        private void OnEndAngleCompleted(Object sender, ActionResultEventArgs e)
        {
            this.receiver.RemoveAction(this.endAngleAction);
            if (!e.Cancelled)
            {
                // The state is reset before the shape is added, so a redraw triggered by AddShape
                // no longer draws the end-angle rubber-band line.
                this.state = InsertState.Idle;

                IxtadorPoint center = this.centerAction.Point;

                float start = this.startAngleAction.AcquiredAngle;
                float end = this.endAngleAction.AcquiredAngle;

                // Both angles are mapped into [0, 2π) as the preview maps them, so the arc saved is
                // the arc shown: a start of 3.0 and an end of -3.0 give a sweep of about 0.28.
                start = (start < 0) ? (float)(2 * Math.PI + start) : start;
                end = (end < 0) ? (float)(2 * Math.PI + end) : end;

                // The sweep is the signed difference between the end and start angles. For
                // example, a start of 0.5 and an end of 2.0 give a sweep of 1.5, counter-clockwise
                // in math orientation.
                float sweep = end - start;

                // Holding Ctrl gives the complementary arc in the other direction, with the same
                // endpoints: a sweep of 1.5 becomes 1.5 - 2π ≈ -4.78, and a sweep of -1.0 becomes
                // -1.0 + 2π ≈ 5.28.
                if ((Control.ModifierKeys & Keys.Control) > 0)
                {
                    if (sweep >= 0)
                        sweep -= (float)(2 * Math.PI);
                    else
                        sweep += (float)(2 * Math.PI);
                }

                // A circle arc is stored as an elliptical arc with axis ratio 1 and no rotation.
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

                arc.Center.CopyFrom(center);
                arc.Ratio = 1;
                arc.RotationAngle = 0;
                arc.StartAngle = start;
                arc.SweepAngle = sweep;
                arc.Radius = this.radiusAction.AcquiredLength;
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

                // Wrapping AddShape in Begin/EndAction records the insertion as a single undo
                // step.
                ActionToken token = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, StringTable.Get(31476));
                this.receiver.AddNewShapes(arc);
                this.receiver.UndoRedoStack.ReturnToken(token);
                this.receiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                this.receiver.ClearSelectedShapes();

                this.receiver.AddToSelectedShapes(arc);
                // A successful result carries no cancel flag; the cancel paths pass true instead.
                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// Generate when the action has completed. There are 2 possible results, success and error. If success, ActionResultEventArgs.UserDatum is use for return the generate object of the action; otherwise, the generate object is null.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Draw the action shapes according to the current action state.
        /// </summary>
        /// <param name="graphics">Specifies which device content will be drawn.</param>
        public void Draw(IShapeDraw graphics)
        {
            // Every preview line and arc is drawn with the view's mouse-trace pen.
            graphics.SetDrawingColor(this.receiver.Environment.InsertingShapeColor);

            if (this.state == InsertState.Radius)
            {
                IxtadorPoint center = this.centerAction.Point;
                IxtadorPoint radiusPoint = this.radiusAction.EndPoint;

                graphics.DrawLine(center.X, center.Y, radiusPoint.X, radiusPoint.Y);
            }
            else if (this.state == InsertState.StartAngle)
            {
                IxtadorPoint center = this.centerAction.Point;
                float angle = this.startAngleAction.AcquiredAngle;
                float radius = this.radiusAction.AcquiredLength;
                // The rubber-band point lies on the circle at the current angle: a radius of 10 at
                // angle π/2 puts it at (cx, cy + 10).
                float x = center.X + (float)(radius * Math.Cos(angle));
                float y = center.Y + (float)(radius * Math.Sin(angle));

                graphics.DrawLine(center.X, center.Y, x, y);
            }
            else if (this.state == InsertState.EndAngle)
            {
                IxtadorPoint center = this.centerAction.Point;
                float angle = this.endAngleAction.AcquiredAngle;
                float radius = this.radiusAction.AcquiredLength;
                float x = center.X + (float)(radius * Math.Cos(angle));
                float y = center.Y + (float)(radius * Math.Sin(angle));

                graphics.DrawLine(center.X, center.Y, x, y);
            }

            // The arc preview appears only once an end-angle action exists. The check is on nulls
            // rather than on state, so after completion the last arc may still draw until the
            // action is discarded.
            if ((this.startAngleAction != null) && (this.endAngleAction != null))
            {
                IxtadorPoint center = this.centerAction.Point;
                float start = this.startAngleAction.AcquiredAngle;
                float end = this.endAngleAction.AcquiredAngle;

                // Both angles are mapped into [0, 2π), as on commit, so the preview shows the
                // sweep that is saved.
                start = (start < 0) ? (float)(2 * Math.PI + start) : start;
                end = (end < 0) ? (float)(2 * Math.PI + end) : end;

                float sweep = end - start;

                // The same Ctrl flip as on commit, read live, so pressing or releasing Ctrl
                // changes the preview on the next redraw.
                if ((Control.ModifierKeys & Keys.Control) > 0)
                {
                    if (sweep >= 0)
                        sweep -= (float)(2 * Math.PI);
                    else
                        sweep += (float)(2 * Math.PI);
                }

                graphics.DrawEllipticalArc(center.X, center.Y, this.radiusAction.AcquiredLength, 1, 0, start, sweep);
            }
        }

        /// <summary>
        /// When the action is used in cad tool, this method is invocked to display seleted menu of the action.
        /// </summary>
        /// <param name="menus">The menu items.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Start the drawing tools action, this is where the job should be begin.
        /// </summary>
        /// <param name="actReceiver">Specifies an action which uses a drawing approach automation to receive drawing input from a user.</param>
        /// Thrown if actReceiver parameter is null.
        public void Initialize(IActionReceiver actReceiver)
        {
            // A null receiver is rejected before any child action is built, since every later
            // stage dereferences it.
            if (actReceiver == null)
                throw new ArgumentNullException(StringTable.Get(14074));

            this.receiver = actReceiver;
            this.centerAction = this.receiver.CreatePointGettingAction();

            this.centerAction.Tooltip = this.receiver.GetLocalizeString(StringTable.Get(52));
            this.receiver.PushAction(this.centerAction);

            this.centerAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnCenterCompleted);
            // The center action is subscribed before it starts, so a completion raised during
            // StartInsertPoint is not missed.
            this.centerAction.Initialize(this.receiver);

            this.state = InsertState.Center;
        }

        /// <summary>
        /// Called when a key is pressed.
        /// </summary>
        /// <param name="keyEventArgs">The CanvasKeyEventArgs object to pass along for this KeyDown() event.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new ArgumentNullException(StringTable.Get(27359));

            // Only the child for the current stage is terminated. The Idle state terminates
            // nothing but still reports a cancel.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.state == InsertState.Center)
                {
                    this.centerAction.Terminate();
                }
                else if (this.state == InsertState.Radius)
                {
                    this.radiusAction.Terminate();
                }
                else if (this.state == InsertState.StartAngle)
                {
                    this.startAngleAction.Terminate();
                }
                else if (this.state == InsertState.EndAngle)
                {
                    this.endAngleAction.Terminate();
                }

                // Cancellation is reported to the owner even if the child's own Terminate already
                // raised a completion.
                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs(true));

                // Only the action layers are redrawn, because Escape removes preview graphics and
                // never changes shapes.
                this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Called when a key is released.
        /// </summary>
        /// <param name="keyEventArgs">The CanvasKeyEventArgs object to pass along for this KeyUp() event.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {

        }

        /// <summary>
        /// Called when a mouse button has been pressed.
        /// </summary>
        /// <param name="mouseEventArgs">The MouseEventArgs object to pass along for this MouseDown() event.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException(StringTable.Get(14097));

            // Left presses are consumed so the canvas does not also handle them; the child actions
            // do the actual point picking.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Called when the mouse is moved.
        /// </summary>
        /// <param name="mouseEventArgs">The MouseEventArgs object to pass along for this MouseMove() event.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException(StringTable.Get(14097));

            // Every move redraws the preview layer, because the rubber band and arc follow the
            // live child-action values.
            this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Called when a mouse button has been released.
        /// </summary>
        /// <param name="mouseEventArgs">The MouseEventArgs object to pass along for this MouseUp() event.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Called when the mouse wheel is being rotated.
        /// </summary>
        /// <param name="mouseEventArgs">The CanvasMouseEventArgs object to pass along for this MouseWheel() event.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Finish the drawing tools action, this is where the closed job should be done, for example, closing the action and releasing the reference to cad view.
        /// </summary>
        public void Terminate()
        {
            // Termination follows the same stage dispatch as Escape, and the owner is always told
            // the action was cancelled.
            if (this.state == InsertState.Center)
            {
                this.centerAction.Terminate();
            }
            else if (this.state == InsertState.Radius)
            {
                this.radiusAction.Terminate();
            }
            else if (this.state == InsertState.StartAngle)
            {
                this.startAngleAction.Terminate();
            }
            else if (this.state == InsertState.EndAngle)
            {
                this.endAngleAction.Terminate();
            }

            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true));

            this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
    }
}
