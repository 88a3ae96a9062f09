/*
 * Builds a circle from three picked points by chaining three point-getting sub-actions, each
 * created when the one before it completes. Initialize starts the first sub-action. Each
 * completion callback takes the finished sub-action off the receiver, then either asks again for a
 * point that repeats an earlier one or starts the next step. m_State records which sub-action is
 * live, so Draw, Escape and Terminate act on the right one. Once the third point is accepted,
 * Calculate3PointCircleCenter finds the center, and an elliptical arc with equal axes and a full
 * sweep is added to the canvas and selected.
 */
namespace Ixtador.Forms.Cad.Insert
{
    using System.Collections.Generic;
    using A;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Factory;
    using System;
    using System.Windows.Forms;
    using Ixtador.Framework.Shapes.Manipulator;

    public class Circle3PtInsertingAction : IAction
    {
        /// <summary>
        /// First point's sub-action. Its AcquiredPoint is read again by every later step, by Draw,
        /// and for the radius of the finished circle.
        /// </summary>
        private PointGettingAction m_P1PointAction;
        /// <summary>
        /// Second point's sub-action. It is replaced by a new instance whenever the second point
        /// must be asked for again.
        /// </summary>
        private PointGettingAction m_P2PointAction;
        /// <summary>
        /// Third point's sub-action. While it is live, its AcquiredPoint drives the circle preview
        /// in Draw.
        /// </summary>
        private PointGettingAction m_P3PointAction;
        /// <summary>
        /// Set by Initialize and used by nearly every other member, so Initialize has to run before
        /// them.
        /// </summary>
        private IActionReceiver m_Receiver;
        /// <summary>
        /// Tells which point is being gathered. Draw, KeyDown and Terminate branch on it, and it
        /// goes back to Initialized after the third point is handled.
        /// </summary>
        private States m_State;
        /// <summary>
        /// Subscribers of ActionCompleted, maintained by the event's explicit accessors. It is null
        /// when nobody listens, so each raise checks it first.
        /// </summary>
        private EventHandler<ActionResultEventArgs> m_Completed;

        public Circle3PtInsertingAction()
        {
            this.m_State = States.Initialized;
        }

        /// <summary>
        /// Runs when the first sub-action finishes. The sub-action is removed whatever the outcome,
        /// and only an uncancelled result moves on to the second point. The new sub-action is
        /// seeded with a clone of the first point, so the line Draw shows at first has zero length.
        /// On cancel, the state stays P1Getting and nothing is raised from here.
        /// </summary>
        private void _p1PointComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.RemoveAction(this.m_P1PointAction);
            if (!args.Cancelled)
            {
                this.m_P2PointAction = this.m_Receiver.CreatePointGettingAction();
                this.m_P2PointAction.Tooltip = VH.A(1853);
                this.m_Receiver.PushAction(this.m_P2PointAction);
                this.m_P2PointAction.Initialize(this.m_Receiver);
                this.m_P2PointAction.AcquiredPoint = this.m_P1PointAction.AcquiredPoint.Clone();
                EventHandler<ActionResultEventArgs> eventHandler = new EventHandler<ActionResultEventArgs>(this._p2PointComp);
                this.m_P2PointAction.ActionCompleted += eventHandler;
                this.m_State = States.P2Getting;
            }
        }

        /// <summary>
        /// Runs when the second sub-action finishes. A second point with the same X and Y as the
        /// first gives no chord, so the second sub-action is rebuilt just as in _p1PointComp.
        /// Otherwise the third-point sub-action starts.
        /// </summary>
        private void _p2PointComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.RemoveAction(this.m_P2PointAction);
            if (!args.Cancelled)
            {
                // For example, picking (3,4) twice sends the flow through this branch, and the
                // state stays P2Getting.
                if (this.m_P1PointAction.AcquiredPoint.EqualXY(this.m_P2PointAction.AcquiredPoint))
                {
                    this.m_P2PointAction = this.m_Receiver.CreatePointGettingAction();
                    this.m_P2PointAction.Tooltip = VH.A(1853);
                    this.m_Receiver.PushAction(this.m_P2PointAction);
                    this.m_P2PointAction.Initialize(this.m_Receiver);
                    this.m_P2PointAction.AcquiredPoint = this.m_P1PointAction.AcquiredPoint.Clone();
                    EventHandler<ActionResultEventArgs> eventHandler = new EventHandler<ActionResultEventArgs>(this._p2PointComp);
                    this.m_P2PointAction.ActionCompleted += eventHandler;
                    this.m_State = States.P2Getting;
                }
                else
                {
                    this.m_P3PointAction = this.m_Receiver.CreatePointGettingAction();
                    this.m_P3PointAction.Tooltip = VH.A(1965);
                    this.m_Receiver.PushAction(this.m_P3PointAction);
                    this.m_P3PointAction.Initialize(this.m_Receiver);
                    // Because C starts equal to B, Calculate3PointCircleCenter returns null: both
                    // bisector slopes come out equal, or all three Y values match. Draw therefore
                    // first falls back to the A–B line.
                    this.m_P3PointAction.AcquiredPoint = this.m_P2PointAction.AcquiredPoint.Clone();
                    EventHandler<ActionResultEventArgs> eventHandler = new EventHandler<ActionResultEventArgs>(this._p3PointComp);
                    this.m_P3PointAction.ActionCompleted += eventHandler;
                    this.m_State = States.P3Getting;
                }
            }
        }

        /// <summary>
        /// Runs when the third sub-action finishes. A third point that repeats either earlier point
        /// is asked for again. Otherwise the center is computed, and if one exists, the circle is
        /// added and selected. The state reset, the redraw and the ActionCompleted raise happen
        /// even when the center is null, and in that case no shape is added.
        /// </summary>
        private void _p3PointComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.RemoveAction(this.m_P3PointAction);
            if (!args.Cancelled)
            {
                // A match with either point leaves only two distinct points, which do not fix a
                // single circle.
                if (this.m_P3PointAction.AcquiredPoint.EqualXY(this.m_P1PointAction.AcquiredPoint) || this.m_P3PointAction.AcquiredPoint.EqualXY(this.m_P2PointAction.AcquiredPoint))
                {
                    this.m_P3PointAction = this.m_Receiver.CreatePointGettingAction();
                    this.m_Receiver.PushAction(this.m_P3PointAction);
                    this.m_P3PointAction.Initialize(this.m_Receiver);
                    this.m_P3PointAction.AcquiredPoint = this.m_P2PointAction.AcquiredPoint.Clone();
                    EventHandler<ActionResultEventArgs> eventHandler = new EventHandler<ActionResultEventArgs>(this._p3PointComp);
                    this.m_P3PointAction.ActionCompleted += eventHandler;
                    this.m_State = States.P3Getting;
                }
                else
                {
                    IxtadorPoint point = this.m_P1PointAction.AcquiredPoint;
                    IxtadorPoint point2 = this.m_P2PointAction.AcquiredPoint;
                    IxtadorPoint point3 = this.m_P3PointAction.AcquiredPoint;
                    // Null when the three points are collinear (see Calculate3PointCircleCenter).
                    IxtadorPoint point4 = Calculate3PointCircleCenter(point, point2, point3);
                    IxtadorEllipticalArc shape = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    if (point4 != null)
                    {
                        shape.CenterPoint = point4;
                        // The radius is the distance from the first point to the center. The
                        // center is the same distance from all three points, so any of them would
                        // give the same value.
                        shape.MajorLength = point.DistanceTo(point4);
                        // A minor/major ratio of 1 turns the ellipse into a circle, and a sweep of
                        // 6.2831855 radians (2π as a float) from start angle 0 closes it.
                        shape.RatioMinorMajor = 1f;
                        shape.SweepAngle = 6.2831855f;
                        shape.AxisAngle = 0f;
                        shape.StartAngle = 0f;
                        shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                        // The token is issued on the receiver's undo/redo stack for this canvas
                        // before AddNewShapes and returned right after it, so the addition sits
                        // between the two calls.
                        ActionToken operationActionToken = this.m_Receiver.UndoRedoStack.IssueNewToken(this.m_Receiver.CanvasId, VH.A(0x7B0B));
                        this.m_Receiver.AddNewShapes(shape);
                        this.m_Receiver.UndoRedoStack.ReturnToken(operationActionToken);
                        // Clearing first leaves the new circle as the only selected shape.
                        this.m_Receiver.ClearSelectedShapes();
                        this.m_Receiver.AddToSelectedShapes(shape);
                    }
                    // Once back in Initialized, Draw previews nothing, and a later Escape or
                    // Terminate stops no sub-action.
                    this.m_State = States.Initialized;
                    this.m_Receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    if (this.m_Completed != null)
                    {
                        this.m_Completed(this, new ActionResultEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Finds the center of the circle through three points as the crossing of the perpendicular
        /// bisectors of two chords. Each bisector is written as y = m·x + b (num7/num8 for one,
        /// num9/num6 for the other), and null is returned when there is no single crossing. Trace
        /// for A(0,0), B(2,0), C(0,2): AB is horizontal, so chords AC and BC are used, giving num7
        /// = 0, num8 = 1, num9 = 1, num6 = 0. Then x = (0−1)/(0−1) = 1 and y = (0·0−1·1)/(0−1) = 1,
        /// so the center is (1,1).
        /// </summary>
        private static IxtadorPoint Calculate3PointCircleCenter(IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3)
        {
            double xA;
            double yA;
            double xB;
            double yB;
            double xC;
            double yC;
            double num10 = 0d;
            double d = 0d;
            double num6 = 0d;
            double num7 = 0d;
            double num8 = 0d;
            double num9 = 0d;
            xA = p1.X;
            yA = p1.Y;
            xB = p2.X;
            yB = p2.Y;
            xC = p3.X;
            yC = p3.Y;
            // Three points on one horizontal or one vertical line have no circle through them.
            // This test also catches three identical points.
            if (yA == yB && yA == yC || xA == xB && xA == xC)
            {
                return null;
            }
            // A horizontal chord has a vertical bisector, which has no finite slope, so each
            // branch picks two chords that are not horizontal. When A and B share Y, chords AC and
            // BC are used; C must differ in Y here, because the check above already returned.
            if (yB == yA)
            {
                num7 = (-1d * (xC - xA)) / (yC - yA);
                num9 = (-1d * (xB - xC)) / (yB - yC);
                num8 = ((yA + yC) / 2d) - (num7 * ((xA + xC) / 2d));
                num6 = ((yB + yC) / 2d) - (num9 * ((xB + xC) / 2d));
            }
            else if (yB == yC)
            {
                // When B and C share Y, chords AB and AC are used instead.
                num7 = (-1d * (xB - xA)) / (yB - yA);
                num9 = (-1d * (xA - xC)) / (yA - yC);
                num8 = ((yA + yB) / 2d) - (num7 * ((xA + xB) / 2d));
                num6 = ((yA + yC) / 2d) - (num9 * ((xA + xC) / 2d));
            }
            else
            {
                // Neither chord through B is horizontal here, so AB and BC are used, even if AC
                // happens to be horizontal.
                num7 = (-1d * (xB - xA)) / (yB - yA);
                num9 = (-1d * (xB - xC)) / (yB - yC);
                num8 = ((yA + yB) / 2d) - (num7 * ((xA + xB) / 2d));
                num6 = ((yB + yC) / 2d) - (num9 * ((xB + xC) / 2d));
            }
            // Equal slopes mean parallel bisectors, which happens for points on one sloped line.
            // For (0,0), (1,1), (2,2), both num7 and num9 are −1, so null is returned.
            if (num7 != num9)
            {
                // Solves num7·x + num8 = num9·x + num6 for x, and gives y as num7·x + num8
                // rearranged over the same denominator.
                num10 = (num6 - num8) / (num7 - num9);
                d = ((num7 * num6) - (num9 * num8)) / (num7 - num9);
            }
            else
            {
                return null;
            }
            // Computed in double and narrowed to float for the point.
            return new IxtadorPoint((float) num10, (float) d);
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                this.m_Completed = (EventHandler<ActionResultEventArgs>)Delegate.Combine(this.m_Completed, value);
            }
            remove
            {
                this.m_Completed = (EventHandler<ActionResultEventArgs>)Delegate.Remove(this.m_Completed, value);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Shows a preview for the current step. While the second point is sought, it draws a line
        /// from the first point to the second sub-action's point. While the third is sought, it
        /// draws the circle through all three when a center exists, and otherwise the first–second
        /// line. Nothing is drawn in other states.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (this.m_State == States.P2Getting)
            {
                graphics.SetDrawingColor(this.m_Receiver.Environment.InsertingShapeColor);
                graphics.DrawLine(this.m_P1PointAction.AcquiredPoint, this.m_P2PointAction.AcquiredPoint);
            }
            else if (this.m_State == States.P3Getting)
            {
                IxtadorPoint point = this.m_P1PointAction.AcquiredPoint;
                IxtadorPoint point2 = this.m_P2PointAction.AcquiredPoint;
                IxtadorPoint point3 = this.m_P3PointAction.AcquiredPoint;
                IxtadorPoint point4 = Calculate3PointCircleCenter(point, point2, point3);
                if (point4 != null)
                {
                    graphics.SetDrawingColor(this.m_Receiver.Environment.InsertingShapeColor);
                    // Passes the center X and Y, the radius, ratio 1, two zero angles and a full
                    // sweep, the same values given to the shape in _p3PointComp.
                    graphics.DrawEllipticalArc(point4.X, point4.Y, (float) point.DistanceTo(point4), 1f, 0f, 0f, 6.2831855f);
                }
                else
                {
                    graphics.SetDrawingColor(this.m_Receiver.Environment.InsertingShapeColor);
                    graphics.DrawLine(point, point2);
                }
            }
        }

        /// <summary>
        /// Must come before any other member. It throws ArgumentNullException for a null receiver;
        /// otherwise it pushes the first-point sub-action and subscribes to its completion.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(VH.A(0x36FA));
            }
            this.m_Receiver = actReceiver;
            this.m_P1PointAction = this.m_Receiver.CreatePointGettingAction();
            this.m_P1PointAction.Tooltip = VH.A(0x6AA);
            this.m_Receiver.PushAction(this.m_P1PointAction);
            this.m_P1PointAction.Initialize(this.m_Receiver);
            EventHandler<ActionResultEventArgs> eventHandler = new EventHandler<ActionResultEventArgs>(this._p1PointComp);
            this.m_P1PointAction.ActionCompleted += eventHandler;
            this.m_State = States.P1Getting;
        }

        /// <summary>
        /// Escape terminates the sub-action for the current state, raises ActionCompleted with
        /// ActionResultEventArgs(true) rather than the no-argument form used on success, and
        /// redraws the action layers. Other keys are not marked handled.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x6ADF));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.m_State == States.P1Getting)
                {
                    this.m_P1PointAction.Terminate();
                }
                else if (this.m_State == States.P2Getting)
                {
                    this.m_P2PointAction.Terminate();
                }
                else if (this.m_State == States.P3Getting)
                {
                    this.m_P3PointAction.Terminate();
                }
                if (this.m_Completed != null)
                {
                    this.m_Completed(this, new ActionResultEventArgs(true));
                }
                this.m_Receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x6ADF));
            }
            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Only left-button presses are marked handled.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x3711));
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x3711));
            }
            // Redraws the action layers on every move, so the preview from Draw is painted again.
            this.m_Receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x3711));
            }
            mouseEventArgs.Handled = true;
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Does the same teardown as Escape in KeyDown, without a key event. In Initialized no
        /// sub-action is terminated, but ActionCompleted is still raised.
        /// </summary>
        public void Terminate()
        {
            if (this.m_State == States.P1Getting)
            {
                this.m_P1PointAction.Terminate();
            }
            else if (this.m_State == States.P2Getting)
            {
                this.m_P2PointAction.Terminate();
            }
            else if (this.m_State == States.P3Getting)
            {
                this.m_P3PointAction.Terminate();
            }
            if (this.m_Completed != null)
            {
                this.m_Completed(this, new ActionResultEventArgs(true));
            }
            this.m_Receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Initialized holds before Initialize and after the third point is handled; the other
        /// values name the point being gathered.
        /// </summary>
        private enum States
        {
            Initialized,
            P1Getting,
            P2Getting,
            P3Getting
        }
    }
}
