/*
 * Drives the interactive insertion of an elliptical arc as a chain of five input steps: the axis
 * start point, the axis end (length and angle), the minor length, the start angle and the sweep
 * angle. Each step is a sub-action created by the receiver. Its completion handler removes it and
 * reads its result. Unless the step was cancelled, the handler then creates the next sub-action
 * and moves ActionState forward. Earlier sub-actions stay referenced because every later step and
 * the preview in Draw recompute the centre, radius and ratio from their acquired values. The last
 * handler builds the arc, adds it under one undo token, selects it and raises ActionCompleted,
 * while Escape or Terminate stops whichever step is current and raises ActionCompleted with a true
 * flag. Initialize must run first, because the handlers, Draw, MouseMove and Terminate all use the
 * receiver and sub-actions it sets up.
 */
namespace Ixtador.Forms.Cad.Insert
{
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Factory;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class EllipticalArcABSAEAInsertingAction : IAction
    {
        /// <summary>
        /// Set only in Initialize; it also supplies the sub-action factories, localized tooltips,
        /// the undo stack, the environment colour and view invalidation.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Chooses which sub-action Escape and Terminate stop and which preview Draw paints;
        /// Completed is set after the arc has been added and the event raised.
        /// </summary>
        private ActionState state;
        /// <summary>
        /// The five step sub-actions are kept after being removed from the receiver, since later
        /// steps read the start point, axis end, lengths and angles from them.
        /// </summary>
        private PointGettingAction axisStartAction;
        private LengthAndAngleGettingAction axisAction;
        private LengthGettingAction minorAxisAction;
        private AngleGettingAction startAngleAction;
        private AngleGettingAction sweepAngleAction;
        /// <summary>
        /// Backing delegate for ActionCompleted; it is raised on success and again on Escape or
        /// Terminate.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// Leaves every field unset; Initialize must be called before any input or drawing.
        /// </summary>
        public EllipticalArcABSAEAInsertingAction()
        {
        }

        /// <summary>
        /// Runs when the first point is picked and anchors the axis step at that point with
        /// ValidateAxisLength attached, so only positive lengths pass.
        /// </summary>
        private void OnAxisStartCompleted(object sender, ActionResultEventArgs e)
        {
            // The sub-action is removed in every case, cancel included; on cancel nothing else
            // happens, so the state stays WaitingAxisStart and no event is raised here.
            this.actionReceiver.RemoveAction(this.axisStartAction);
            if (!e.Cancelled)
            {
                IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisStartAction.Point);
                this.axisAction = this.actionReceiver.CreateLengthAndAngleGettingAction();
                this.axisAction.LengthAndAngleTooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2504));
                this.axisAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnAxisCompleted);
                EventHandler<LengthValidationEventArgs> eventHandler = new EventHandler<LengthValidationEventArgs>(this.ValidateAxisLength);
                this.actionReceiver.AddAction(this.axisAction);
                this.axisAction.Initialize(this.actionReceiver, ixtadorPoint, true, eventHandler);
                this.state = ActionState.WaitingAxisEnd;
            }
        }

        /// <summary>
        /// Runs when the axis end is picked. A non-zero length moves on to the minor step; a zero
        /// length replaces the axis step with a fresh one from the same start point, so the user
        /// repeats that step.
        /// </summary>
        private void OnAxisCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.axisAction);
            if (!e.Cancelled)
            {
                if (this.axisAction.AcquiredLength != 0f)
                {
                    float value = this.axisAction.AcquiredAngle;
                    IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisStartAction.Point);
                    IxtadorPoint ixtadorPoint2 = new IxtadorPoint(this.axisAction.AcquiredPoint);
                    // The ellipse centre is the axis midpoint, e.g. start (0,0) and end (10,0)
                    // give (5,0).
                    IxtadorPoint ixtadorPoint3 = IxtadorPoint.MidPoint(ixtadorPoint, ixtadorPoint2);
                    this.minorAxisAction = this.actionReceiver.CreateLengthGettingAction();
                    this.minorAxisAction.EndPointTooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2585));
                    this.minorAxisAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnMinorAxisCompleted);
                    this.actionReceiver.AddAction(this.minorAxisAction);
                    EventHandler<LengthValidationEventArgs> eventHandler = new EventHandler<LengthValidationEventArgs>(this.ValidateMinorAxisLength);
                    // The minor length is taken along the perpendicular to the axis: the axis
                    // angle plus π/2, so an axis at 0 rad gives a direction of about 1.5708 rad.
                    this.minorAxisAction.Initialize(this.actionReceiver, ixtadorPoint3, value + 1.57079637f, true, eventHandler);
                    this.state = ActionState.WaitingMinorAxis;
                }
                else
                {
                    // Rebuilds the axis step exactly as OnAxisStartCompleted does, overwriting the
                    // field with the new sub-action.
                    IxtadorPoint ixtadorPoint4 = new IxtadorPoint(this.axisStartAction.Point);
                    this.axisAction = this.actionReceiver.CreateLengthAndAngleGettingAction();
                    this.axisAction.LengthAndAngleTooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2504));
                    this.axisAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnAxisCompleted);
                    EventHandler<LengthValidationEventArgs> eventHandler = new EventHandler<LengthValidationEventArgs>(this.ValidateAxisLength);
                    this.actionReceiver.AddAction(this.axisAction);
                    this.axisAction.Initialize(this.actionReceiver, ixtadorPoint4, true, eventHandler);
                    this.state = ActionState.WaitingAxisEnd;
                }
            }
        }

        /// <summary>
        /// Runs when the minor length is given. A non-zero length goes on to the start-angle step;
        /// zero rebuilds the minor step with the same centre and perpendicular direction.
        /// </summary>
        private void OnMinorAxisCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.minorAxisAction);
            if (!e.Cancelled)
            {
                if (this.minorAxisAction.AcquiredLength != 0f)
                {
                    IxtadorPoint value5 = new IxtadorPoint(this.axisStartAction.Point);
                    IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisAction.AcquiredPoint);
                    IxtadorPoint value6 = IxtadorPoint.MidPoint(value5, ixtadorPoint);
                    this.startAngleAction = this.actionReceiver.CreateAngleGettingAction();
                    this.startAngleAction.AngleTooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2666));
                    this.startAngleAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnStartAngleCompleted);
                    this.actionReceiver.AddAction(this.startAngleAction);
                    // The start angle is picked around the centre with the axis end as reference;
                    // the later steps treat it as relative to the axis and add the axis angle
                    // wherever an absolute direction is needed.
                    this.startAngleAction.Initialize(this.actionReceiver, value6, ixtadorPoint);
                    this.state = ActionState.WaitingStartAngle;
                }
                else
                {
                    float value7 = this.axisAction.AcquiredAngle;
                    IxtadorPoint value8 = new IxtadorPoint(this.axisStartAction.Point);
                    IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisAction.AcquiredPoint);
                    IxtadorPoint ixtadorPoint2 = IxtadorPoint.MidPoint(value8, ixtadorPoint);
                    this.minorAxisAction = this.actionReceiver.CreateLengthGettingAction();
                    this.minorAxisAction.EndPointTooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2585));
                    this.minorAxisAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnMinorAxisCompleted);
                    this.actionReceiver.AddAction(this.minorAxisAction);
                    EventHandler<LengthValidationEventArgs> eventHandler = new EventHandler<LengthValidationEventArgs>(this.ValidateMinorAxisLength);
                    this.minorAxisAction.Initialize(this.actionReceiver, ixtadorPoint2, value7 + 1.57079637f, true, eventHandler);
                    this.state = ActionState.WaitingMinorAxis;
                }
            }
        }

        /// <summary>
        /// Runs when the start angle is given and sets up the sweep step, whose reference point
        /// lies one unit from the centre in the absolute start direction, so the sweep is picked
        /// from the start direction.
        /// </summary>
        private void OnStartAngleCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.startAngleAction);
            if (!e.Cancelled)
            {
                IxtadorPoint value7 = new IxtadorPoint(this.axisStartAction.Point);
                IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisAction.AcquiredPoint);
                IxtadorPoint ixtadorPoint2 = IxtadorPoint.MidPoint(value7, ixtadorPoint);
                float value9 = this.startAngleAction.AcquiredAngle;
                float value10 = this.axisAction.AcquiredAngle;
                IxtadorPoint ixtadorPoint3 = new IxtadorPoint();
                // For centre (5,0), start π/2 and axis angle 0, the reference point is (5,1).
                ixtadorPoint3.X = ixtadorPoint2.X + (float)Math.Cos((double)(value9 + value10));
                ixtadorPoint3.Y = ixtadorPoint2.Y + (float)Math.Sin((double)(value9 + value10));
                this.sweepAngleAction = this.actionReceiver.CreateAngleGettingAction();
                this.sweepAngleAction.AngleTooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2727));
                this.sweepAngleAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnSweepAngleCompleted);
                this.actionReceiver.AddAction(this.sweepAngleAction);
                // ValidateSweepAngle is attached here, so a zero sweep is refused by the sweep
                // step.
                this.sweepAngleAction.Initialize(this.actionReceiver, ixtadorPoint2, ixtadorPoint3, new EventHandler<AngleValidationEventArgs>(this.ValidateSweepAngle));
                this.state = ActionState.WaitingSweepAngle;
            }
        }

        /// <summary>
        /// Builds the final arc from all five steps; on cancel it only removes the sweep sub-action
        /// and leaves the state as WaitingSweepAngle.
        /// </summary>
        private void OnSweepAngleCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.sweepAngleAction);
            if (!e.Cancelled)
            {
                // A fresh elliptical arc from the factory; every geometry field is set below
                // before it is added.
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                IxtadorPoint ixtadorPoint5 = new IxtadorPoint(this.axisStartAction.Point);
                IxtadorPoint ixtadorPoint7 = new IxtadorPoint(this.axisAction.AcquiredPoint);
                // The picked axis spans the whole ellipse, so the radius is half of it. The minor
                // length is taken as-is because it is measured from the centre. For example, an
                // axis of 10 and a minor length of 2 give radius 5 and RatioMinorMajor 0.4.
                float num = this.axisAction.AcquiredLength / 2f;
                float num2 = this.axisAction.AcquiredAngle;
                float num3 = this.minorAxisAction.AcquiredLength;
                float num4 = this.startAngleAction.AcquiredAngle;
                float num5 = this.sweepAngleAction.AcquiredAngle;
                IxtadorPoint ixtadorPoint = IxtadorPoint.MidPoint(ixtadorPoint5, ixtadorPoint7);
                arc.AxisAngle = num2;
                arc.CenterPoint = ixtadorPoint;
                arc.MajorLength = num;
                // RatioMinorMajor is the ratio of the minor length to the radius. The shape has no
                // separate minor-radius field.
                arc.RatioMinorMajor = num3 / num;
                // A second copy of the ratio feeds the angle conversion. If it is 0 it becomes 1,
                // because with ratio 0 nearly every angle would collapse to ±π/2, while 1 leaves
                // the angles unchanged.
                float num7 = num3 / num;
                if (num7 == 0f)
                {
                    num7 = 1f;
                }
                // Turns the picked direction angle φ into the ellipse parameter t with tan t = tan
                // φ / ratio, which is the parameter the point formula in Draw uses. With ratio
                // 0.5, φ = 45° gives t ≈ 63.4°, where (a·cos t, b·sin t) lies on the 45° ray.
                float value = (float)Math.Atan2(Math.Sin((double)num4), Math.Cos((double)num4) * (double)num7);
                // The end is converted the same way from start plus sweep, both measured from the
                // axis direction.
                float endAngle = (float)Math.Atan2(Math.Sin((double)(num5 + num4)), Math.Cos((double)(num5 + num4)) * (double)num7);
                arc.StartAngle = value;
                // Atan2 returns values in (-π, π], so the converted end can land on the wrong side
                // of the start. For example, start 170° and sweep +30° give an end of -160°. One
                // added turn makes it 200°, so SweepAngle is +30°. The sign of SweepAngle always follows
                // the sign of the sweep.
                if (num5 > 0f)
                {
                    while (endAngle < value)
                    {
                        endAngle += 6.28318548f;
                    }
                }
                else
                {
                    // A negative sweep is unwrapped downward, so SweepAngle comes out negative,
                    // meaning clockwise. The sweep validator rejects exactly 0, but a sweep of a
                    // full turn or more still collapses to less than one turn here.
                    while (endAngle > value)
                    {
                        endAngle -= 6.28318548f;
                    }
                }
                // SweepAngle is the signed extent from StartAngle, not an absolute end angle.
                arc.SweepAngle = endAngle - value;
                // The shape is added between issuing and returning the token, so the addition is
                // recorded on the undo stack under that token and its label.
                ActionToken actionToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, StringTable.Get(29527));
                this.actionReceiver.AddNewShapes(arc);
                this.actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                // Only the shape layers are redrawn here, which makes the new arc visible.
                this.actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                // The new arc becomes the only selected shape.
                this.actionReceiver.ClearSelectedShapes();
                this.actionReceiver.AddToSelectedShapes(arc);
                // Subscribers run before the state becomes Completed.
                if (this.actionCompleted != null)
                {
                    this.actionCompleted(this, new ActionResultEventArgs());
                }
                this.state = ActionState.Completed;
            }
        }

        /// <summary>
        /// Used by every minor step. It rejects 0 with one message and any length up to a
        /// ten-thousandth of the full axis, negatives included, with another. For an axis of 10 the
        /// length must exceed 0.001, which keeps RatioMinorMajor above 0.0002.
        /// </summary>
        private void ValidateMinorAxisLength(object sender, LengthValidationEventArgs e)
        {
            if (e.Length == 0f)
            {
                e.ErrorMessage = StringTable.Get(29266);
                e.LengthIsValid = false;
            }
            else if (e.Length <= this.axisAction.AcquiredLength / 10000f)
            {
                e.ErrorMessage = StringTable.Get(29347);
                e.LengthIsValid = false;
            }
            else
            {
                e.LengthIsValid = true;
            }
        }

        /// <summary>
        /// Used by every axis step. It rejects zero and negative lengths, which keeps the radius
        /// that later divides the minor length positive.
        /// </summary>
        private void ValidateAxisLength(object sender, LengthValidationEventArgs e)
        {
            if (e.Length <= 0f)
            {
                e.ErrorMessage = StringTable.Get(29446);
                e.LengthIsValid = false;
            }
            else
            {
                e.LengthIsValid = true;
            }
        }

        /// <summary>
        /// Only an exact 0 is rejected, and no ErrorMessage is set for it; any other value passes,
        /// including values beyond a full turn.
        /// </summary>
        private void ValidateSweepAngle(object sender, AngleValidationEventArgs e)
        {
            if (e.Angle == 0f)
            {
                e.AngleIsValid = false;
            }
            else
            {
                e.AngleIsValid = true;
            }
        }

        /// <summary>
        /// Lock-free add and remove. Each loop reads the delegate, builds the combined or reduced
        /// list and publishes it with CompareExchange, retrying if another thread changed the field
        /// in between, so no concurrent subscription is lost.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> b;
                do
                {
                    b = eventHandler;
                    EventHandler<ActionResultEventArgs> combined = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(b, value);
                    eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, combined, b);
                }
                while ((object)eventHandler != (object)b);
            }
            remove
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> b;
                do
                {
                    b = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(b, value);
                    eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, value2, b);
                }
                while ((object)eventHandler != (object)b);
            }
        }

        /// <summary>
        /// Paints the preview for the current step in the inserting-shape colour; WaitingAxisStart,
        /// Completed and Canceled match no branch and draw nothing.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            int iElemColor = this.actionReceiver.Environment.InsertingShapeColor;
            if (this.state == ActionState.WaitingAxisEnd)
            {
                graphics.SetDrawingColor(iElemColor);
                IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisStartAction.Point);
                IxtadorPoint value = new IxtadorPoint(this.axisAction.AcquiredPoint);
                // Before a minor length exists, the ellipse is previewed as a circle whose
                // diameter is the picked axis; an axis of 10 gives radius 5 around the midpoint.
                float value2 = this.axisAction.AcquiredLength / 2f;
                IxtadorPoint value3 = IxtadorPoint.MidPoint(ixtadorPoint, value);
                graphics.DrawLine(ixtadorPoint, value);
                graphics.DrawCircle(value3.X, value3.Y, value2);
                return;
            }
            if (this.state == ActionState.WaitingMinorAxis)
            {
                graphics.SetDrawingColor(iElemColor);
                IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisStartAction.Point);
                IxtadorPoint value = new IxtadorPoint(this.axisAction.AcquiredPoint);
                float num = this.axisAction.AcquiredLength / 2f;
                float rotate = this.axisAction.AcquiredAngle;
                float num2 = this.minorAxisAction.AcquiredLength;
                IxtadorPoint value3 = IxtadorPoint.MidPoint(ixtadorPoint, value);
                // This skips the ellipse while either length is zero, because RatioMinorMajor would divide
                // by zero or collapse. The guide line from the centre to the cursor is still
                // drawn.
                if (num > 0f && num2 > 0f)
                {
                    ixtadorEllipticalArc.AxisAngle = rotate;
                    ixtadorEllipticalArc.StartAngle = 0f;
                    // A full turn, so the whole ellipse shows while the minor length is dragged.
                    ixtadorEllipticalArc.SweepAngle = 6.28318548f;
                    ixtadorEllipticalArc.CenterPoint = value3;
                    ixtadorEllipticalArc.MajorLength = num;
                    ixtadorEllipticalArc.RatioMinorMajor = num2 / num;
                    graphics.DrawShape(ixtadorEllipticalArc);
                }
                // Guide line from the centre to the minor step's current end point.
                graphics.DrawLine(value3, this.minorAxisAction.EndPoint);
            }
            else
            {
                if (this.state == ActionState.WaitingStartAngle)
                {
                    graphics.SetDrawingColor(iElemColor);
                    IxtadorEllipticalArc ixtadorEllipticalArc2 = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisStartAction.Point);
                    IxtadorPoint value = new IxtadorPoint(this.axisAction.AcquiredPoint);
                    float num = this.axisAction.AcquiredLength / 2f;
                    float rotate = this.axisAction.AcquiredAngle;
                    float num2 = this.minorAxisAction.AcquiredLength;
                    IxtadorPoint value3 = IxtadorPoint.MidPoint(ixtadorPoint, value);
                    float value4 = this.startAngleAction.AcquiredAngle;
                    // The radius is positive here because the axis step only accepts positive
                    // lengths; the zero fallback matches the one in OnSweepAngleCompleted.
                    float value5 = num2 / num;
                    if (value5 == 0f)
                    {
                        value5 = 1f;
                    }
                    float value6 = (float)Math.Atan2(Math.Sin((double)value4), Math.Cos((double)value4) * (double)value5);
                    ixtadorEllipticalArc2.AxisAngle = rotate;
                    ixtadorEllipticalArc2.StartAngle = value6;
                    // The whole ellipse is still drawn; only the guide line below shows the chosen
                    // start.
                    ixtadorEllipticalArc2.SweepAngle = 6.28318548f;
                    ixtadorEllipticalArc2.CenterPoint = value3;
                    ixtadorEllipticalArc2.MajorLength = num;
                    ixtadorEllipticalArc2.RatioMinorMajor = num2 / num;
                    graphics.DrawShape(ixtadorEllipticalArc2);
                    // Parametric point on the rotated ellipse: centre + a·cos t·(cos r, sin r) +
                    // b·sin t·(−sin r, cos r). For a=5, b=2, r=0 and t=π/2 it is the centre plus
                    // (0,2), the end of the minor axis.
                    double num3 = value3.X + num * Math.Cos(value6) * Math.Cos(rotate) - num2 * Math.Sin(value6) * Math.Sin(rotate);
                    double num4 = value3.Y + num * Math.Cos(value6) * Math.Sin(rotate) + num2 * Math.Sin(value6) * Math.Cos(rotate);
                    graphics.DrawLine(value3.X, value3.Y, (float)num3, (float)num4);
                    return;
                }
                // Uses the same ratio fallback, conversion and unwrapping as
                // OnSweepAngleCompleted, so the preview matches the arc that will be added.
                if (this.state == ActionState.WaitingSweepAngle)
                {
                    graphics.SetDrawingColor(iElemColor);
                    IxtadorEllipticalArc ixtadorEllipticalArc3 = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    IxtadorPoint ixtadorPoint = new IxtadorPoint(this.axisStartAction.Point);
                    IxtadorPoint value = new IxtadorPoint(this.axisAction.AcquiredPoint);
                    float num = this.axisAction.AcquiredLength / 2f;
                    float rotate = this.axisAction.AcquiredAngle;
                    float num2 = this.minorAxisAction.AcquiredLength;
                    float num5 = this.startAngleAction.AcquiredAngle;
                    float num6 = this.sweepAngleAction.AcquiredAngle;
                    IxtadorPoint value3 = IxtadorPoint.MidPoint(ixtadorPoint, value);
                    ixtadorEllipticalArc3.AxisAngle = rotate;
                    ixtadorEllipticalArc3.CenterPoint = value3;
                    ixtadorEllipticalArc3.MajorLength = num;
                    ixtadorEllipticalArc3.RatioMinorMajor = num2 / num;
                    float value7 = num2 / num;
                    if (value7 == 0f)
                    {
                        value7 = 1f;
                    }
                    float value8 = (float)Math.Atan2(Math.Sin((double)num5), Math.Cos((double)num5) * (double)value7);
                    float num7 = (float)Math.Atan2(Math.Sin((double)(num6 + num5)), Math.Cos((double)(num6 + num5)) * (double)value7);
                    ixtadorEllipticalArc3.StartAngle = value8;
                    if (num6 > 0f)
                    {
                        while (num7 < value8)
                        {
                            num7 += 6.28318548f;
                        }
                    }
                    else
                    {
                        while (num7 > value8)
                        {
                            num7 -= 6.28318548f;
                        }
                    }
                    ixtadorEllipticalArc3.SweepAngle = num7 - value8;
                    graphics.DrawShape(ixtadorEllipticalArc3);
                    // Line from the centre to the arc's end point; the unwrapped end parameter
                    // gives the same point, since adding whole turns does not move it.
                    double num8 = value3.X + num * Math.Cos(num7) * Math.Cos(rotate) - num2 * Math.Sin(num7) * Math.Sin(rotate);
                    double num9 = value3.Y + num * Math.Cos(num7) * Math.Sin(rotate) + num2 * Math.Sin(num7) * Math.Cos(rotate);
                    graphics.DrawLine(value3.X, value3.Y, (float)num8, (float)num9);
                }
            }
        }

        /// <summary>
        /// This action adds no context-menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Starts the chain: it creates the point step, hooks its completion, registers it and sets
        /// WaitingAxisStart. A null receiver throws ArgumentNullException before any field is set.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(StringTable.Get(14074));
            }
            this.actionReceiver = actReceiver;
            this.axisStartAction = this.actionReceiver.CreatePointGettingAction();
            this.axisStartAction.Tooltip = this.actionReceiver.GetLocalizeString(StringTable.Get(2425));
            this.axisStartAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnAxisStartCompleted);
            this.actionReceiver.AddAction(this.axisStartAction);
            this.axisStartAction.Initialize(this.actionReceiver);
            this.state = ActionState.WaitingAxisStart;
        }

        /// <summary>
        /// Only Escape is handled: the sub-action for the current state is terminated and
        /// ActionCompleted is raised with true, where the success path uses the parameterless
        /// constructor. The action layers are then redrawn to clear the preview and the key is
        /// marked handled. In Completed or Canceled no sub-action is terminated, but the event is
        /// still raised.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.state == ActionState.WaitingAxisStart)
                {
                    this.axisStartAction.Terminate();
                }
                else if (this.state == ActionState.WaitingAxisEnd)
                {
                    this.axisAction.Terminate();
                }
                else if (this.state == ActionState.WaitingMinorAxis)
                {
                    this.minorAxisAction.Terminate();
                }
                else if (this.state == ActionState.WaitingStartAngle)
                {
                    this.startAngleAction.Terminate();
                }
                else if (this.state == ActionState.WaitingSweepAngle)
                {
                    this.sweepAngleAction.Terminate();
                }
                if (this.actionCompleted != null)
                {
                    this.actionCompleted(this, new ActionResultEventArgs(true));
                }
                this.actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Only marks left-button presses as handled; it records nothing itself, since each step's
        /// value comes from its own sub-action.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Every move invalidates the action layers so Draw can repaint the preview from the
        /// sub-actions' latest values.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            this.actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// The same teardown as Escape, without a key event or marking anything handled.
        /// </summary>
        public void Terminate()
        {
            if (this.state == ActionState.WaitingAxisStart)
            {
                this.axisStartAction.Terminate();
            }
            else if (this.state == ActionState.WaitingAxisEnd)
            {
                this.axisAction.Terminate();
            }
            else if (this.state == ActionState.WaitingMinorAxis)
            {
                this.minorAxisAction.Terminate();
            }
            else if (this.state == ActionState.WaitingStartAngle)
            {
                this.startAngleAction.Terminate();
            }
            else if (this.state == ActionState.WaitingSweepAngle)
            {
                this.sweepAngleAction.Terminate();
            }
            if (this.actionCompleted != null)
            {
                this.actionCompleted(this, new ActionResultEventArgs(true));
            }
            this.actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// WaitingAxisStart through WaitingSweepAngle match the five sub-actions one to one, in the
        /// order the handlers advance through them.
        /// </summary>
        private enum ActionState : int
        {
            WaitingAxisStart = 0,
            WaitingAxisEnd = 1,
            WaitingMinorAxis = 2,
            WaitingStartAngle = 3,
            WaitingSweepAngle = 4,
            Completed = 5,
            Canceled = 6,
        }
    }
}
