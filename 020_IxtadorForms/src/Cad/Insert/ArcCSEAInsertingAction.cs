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
    /// This class provides method to generate drawing action, center-start-end-arc.
    /// </summary>
    public class ArcCSEAInsertingAction : IAction
    {
        /// <summary>
        /// Stages of the center, start point and sweep input. The radius is not asked for
        /// separately; it is the distance from the center to the start point.
        /// </summary>
        private enum InsertState
        {
            /// <summary>
            /// Idle state.
            /// </summary>
            Idle,
            /// <summary>
            /// Getting the center point of the arc.
            /// </summary>
            Center,
            /// <summary>
            /// Getting the start point of the arc.
            /// </summary>
            StartPoint,
            /// <summary>
            /// Getting the sweep angle of the arc.
            /// </summary>
            SweepAngle,
        }

        private PointGettingAction centerAction = null;
        private PointGettingAction startPointAction = null;
        private AngleGettingAction sweepAngleAction = null;
        /// <summary>
        /// This is cached when the start point is accepted and used to place the sweep rubber-band
        /// end.
        /// </summary>
        private Single radius = 0;
        private InsertState state = InsertState.Idle;

        private IActionReceiver receiver;

        public ArcCSEAInsertingAction()
        {
            this.state = InsertState.Idle;
        }

        private void OnCenterCompleted(Object sender, ActionResultEventArgs e)
        {
            this.receiver.RemoveAction(this.centerAction);

            if (!e.Cancelled)
            {
                this.startPointAction = this.receiver.CreatePointGettingAction();
                this.startPointAction.Tooltip = this.receiver.GetLocalizeString(StringTable.Get(304));
                this.receiver.PushAction(this.startPointAction);
                this.startPointAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnStartPointCompleted);
                this.startPointAction.Initialize(this.receiver);

                // The start-point preview line begins at zero length, from the center to itself.
                this.startPointAction.Point.CopyFrom(this.centerAction.Point);
                this.state = InsertState.StartPoint;
            }
        }

        private void OnStartPointCompleted(Object sender, ActionResultEventArgs e)
        {
            this.receiver.RemoveAction(this.startPointAction);

            if (!e.Cancelled)
            {
                IxtadorPoint center = this.centerAction.Point.Copy();
                IxtadorPoint startPoint = this.startPointAction.Point.Copy();

                // For example, a center of (0,0) and a start point of (3,4) give a radius of 5.
                this.radius = center.DistanceTo(startPoint);

                // A start point on the center gives no circle, so the start point is asked for
                // again until it differs from the center.
                if (this.radius != 0)
                {
                    this.sweepAngleAction = this.receiver.CreateAngleGettingAction();

                    this.sweepAngleAction.AngleTooltip = this.receiver.GetLocalizeString(StringTable.Get(345));
                    // The sweep is measured relative to the start point, so it begins at 0 rather
                    // than at an absolute angle.
                    this.sweepAngleAction.AcquiredAngle = 0;
                    this.receiver.PushAction(this.sweepAngleAction);
                    this.sweepAngleAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnSweepAngleCompleted);

                    // The start point is the angle reference, so the returned Angle is the sweep
                    // itself. The validator rejects a zero sweep, and the wide limits allow sweeps
                    // larger than one turn.
                    this.sweepAngleAction.Initialize(this.receiver, center, startPoint, new EventHandler<AngleValidationEventArgs>(this.OnValidateAngle), -3.6E+07f, 3.6E+07f);
                    this.state = InsertState.SweepAngle;
                }
                else
                {
                    this.startPointAction = this.receiver.CreatePointGettingAction();

                    this.startPointAction.Tooltip = this.receiver.GetLocalizeString(StringTable.Get(304));
                    this.receiver.PushAction(this.startPointAction);

                    this.startPointAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnStartPointCompleted);
                    this.startPointAction.Initialize(this.receiver);

                    this.startPointAction.Point.CopyFrom(this.centerAction.Point);
                    this.state = InsertState.StartPoint;
                }
            }
        }

        private void OnSweepAngleCompleted(Object sender, ActionResultEventArgs e)
        {
            this.receiver.RemoveAction(this.sweepAngleAction);

            if (!e.Cancelled)
            {
                // The state is reset before the shape is added, so a redraw during insertion drops
                // the sweep rubber band.
                this.state = InsertState.Idle;

                IxtadorPoint center = this.centerAction.Point;
                IxtadorPoint startPoint = this.startPointAction.Point;

                float sweep = this.sweepAngleAction.AcquiredAngle;

                // Ctrl swaps the arc for its complement in the opposite direction: a sweep of π/2
                // becomes -3π/2.
                if ((Control.ModifierKeys & Keys.Control) > 0)
                {
                    if (sweep >= 0)
                        sweep -= (float)(2 * Math.PI);
                    else
                        sweep += (float)(2 * Math.PI);
                }

                // The start angle is computed from the two points, with Atan2 giving a value in
                // (-π, π]. For example, a start point at (0, 5) from the origin gives π/2.
                float start = (float)Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

                arc.Center.CopyFrom(center);
                arc.Ratio = 1;
                arc.RotationAngle = 0;
                arc.StartAngle = start;
                arc.SweepAngle = sweep;
                // Recomputed from the points, so it equals the cached radius.
                arc.Radius = center.DistanceTo(startPoint);
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

                // The insertion forms a single undoable step.
                ActionToken token = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, StringTable.Get(31476));
                this.receiver.AddNewShapes(arc);
                this.receiver.UndoRedoStack.ReturnToken(token);
                this.receiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                this.receiver.ClearSelectedShapes();

                this.receiver.AddToSelectedShapes(arc);
                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// A zero sweep would produce an empty arc, so it is refused while the user is picking the
        /// angle.
        /// </summary>
        private void OnValidateAngle(Object sender, AngleValidationEventArgs e)
        {
            if (e.Angle == 0)
            {
                e.AngleIsValid = false;
            }
            else
            {
                e.AngleIsValid = true;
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
            graphics.SetDrawingColor(this.receiver.Environment.InsertingShapeColor);

            if (this.state == InsertState.StartPoint)
            {
                IxtadorPoint center = this.centerAction.Point;
                IxtadorPoint startPoint = this.startPointAction.Point;

                graphics.DrawLine(center.X, center.Y, startPoint.X, startPoint.Y);
            }
            else if (this.state == InsertState.SweepAngle)
            {
                IxtadorPoint center = this.centerAction.Point;
                // The rubber band points at the start angle plus the current sweep, which is where
                // the arc will end.
                float angle = center.AngleTo(this.startPointAction.Point) + this.sweepAngleAction.AcquiredAngle;
                float x = center.X + (float)(this.radius * Math.Cos(angle));
                float y = center.Y + (float)(this.radius * Math.Sin(angle));

                graphics.DrawLine(center.X, center.Y, x, y);
            }

            // The arc is previewed only once a sweep action exists. Its start angle and radius
            // come from the points directly, so they match what is committed.
            if (this.sweepAngleAction != null)
            {
                IxtadorPoint center = this.centerAction.Point;
                IxtadorPoint startPoint = this.startPointAction.Point;
                float sweep = this.sweepAngleAction.AcquiredAngle;

                float start = (float)Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);

                // This is the same Ctrl flip as on commit, read live, so the preview switches as
                // soon as Ctrl is pressed or released.
                if ((Control.ModifierKeys & Keys.Control) > 0)
                {
                    if (sweep >= 0)
                        sweep -= (float)(2 * Math.PI);
                    else
                        sweep += (float)(2 * Math.PI);
                }

                graphics.DrawEllipticalArc(center.X, center.Y, center.DistanceTo(startPoint), 1, 0, start, sweep);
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
            // A null receiver is rejected, because every stage dereferences it.
            if (actReceiver == null)
                throw new ArgumentNullException(StringTable.Get(14074));

            this.receiver = actReceiver;
            this.centerAction = this.receiver.CreatePointGettingAction();

            this.centerAction.Tooltip = this.receiver.GetLocalizeString(StringTable.Get(52));
            this.receiver.PushAction(this.centerAction);

            this.centerAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnCenterCompleted);
            // The center action is subscribed before it starts, so its completion reaches
            // OnCenterCompleted.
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

            // Escape stops only the child for the current stage, then reports a cancel to the
            // owner.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.state == InsertState.Center)
                {
                    this.centerAction.Terminate();
                }
                else if (this.state == InsertState.StartPoint)
                {
                    this.startPointAction.Terminate();
                }
                else if (this.state == InsertState.SweepAngle)
                {
                    this.sweepAngleAction.Terminate();
                }

                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs(true));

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

            // Left presses are marked handled so the canvas takes no default action; the point and
            // angle children collect the input.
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

            // Each mouse move refreshes the preview layer so the rubber band and the arc track the
            // cursor.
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
            // Termination follows the same dispatch as Escape and always raises a cancelled
            // completion.
            if (this.state == InsertState.Center)
            {
                this.centerAction.Terminate();
            }
            else if (this.state == InsertState.StartPoint)
            {
                this.startPointAction.Terminate();
            }
            else if (this.state == InsertState.SweepAngle)
            {
                this.sweepAngleAction.Terminate();
            }

            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true));

            this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
    }
}
