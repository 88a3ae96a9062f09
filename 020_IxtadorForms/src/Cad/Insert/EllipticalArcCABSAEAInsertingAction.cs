/*
 * Inserts an elliptical arc from five input steps taken in a fixed order: center, major axis,
 * minor axis, start angle and sweep angle. Initialize builds the center getting action. Each
 * result handler then builds the next getting action with the receiver, gives it the following
 * handler and advances step, so control moves from handler to handler rather than through a loop.
 * The getting actions themselves hold the shared state: later handlers and Draw read the center,
 * radii, rotation and angles back from them instead of keeping copies. OnSweepAngleGot builds the
 * arc, adds it inside an undo-redo token and raises ActionCompleted, while Escape in KeyDown and
 * Terminate cancel whichever getting action step points at. The validators are handed to the
 * length and sweep getting actions and mark zero or too-short lengths and a zero sweep as invalid.
 */
namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Initialize must run before any other member, because it sets actionReceiver and the center
    /// getting action that Draw, KeyDown and the handlers all use.
    /// </summary>
    public class EllipticalArcCABSAEAInsertingAction : IAction
    {
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Names the getting action that is live; KeyDown, Terminate and Draw choose their branch
        /// from it, and each handler sets it only after the next getting action has been built.
        /// </summary>
        private Step step;

        /// <summary>
        /// Kept for the whole action: every later handler and Draw read the center back from it, so
        /// replacing it would change the center used by all later steps.
        /// </summary>
        private PointGettingAction centerGettingAction;

        /// <summary>
        /// Supplies both the major radius and the value used as the arc's rotation; a new one is
        /// built whenever a zero major length comes back.
        /// </summary>
        private LengthAndAngleGettingAction majorAxisGettingAction;

        /// <summary>
        /// A new one is built on a zero result; its direction input is the rotation plus a quarter
        /// turn.
        /// </summary>
        private LengthGettingAction minorAxisGettingAction;

        /// <summary>
        /// The start angle is taken relative to the major axis: OnStartAngleGot adds it to the
        /// rotation.
        /// </summary>
        private AngleGettingAction startAngleGettingAction;

        /// <summary>
        /// The sweep is added to the start angle when the end parameter is computed, so it is an
        /// offset and not an absolute angle.
        /// </summary>
        private AngleGettingAction sweepAngleGettingAction;

        /// <summary>
        /// Backing delegate for ActionCompleted. It is raised on success and on cancel, and every
        /// raise first checks it for null.
        /// </summary>
        private System.EventHandler<ActionResultEventArgs> actionCompleted;

        public EllipticalArcCABSAEAInsertingAction()
        {
        }

        private void OnCenterGot(object sender, ActionResultEventArgs args)
        {
            // Every handler begins with the same receiver call on the getting action that has just
            // finished, and only then checks the result.
            global::A.CN.A(actionReceiver, centerGettingAction);
            // When this check on args is true, no next getting action is built and step keeps its
            // value.
            if (!global::A.IO.A(args))
            {
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                majorAxisGettingAction = global::A.EXD.A(actionReceiver);
                global::A.DXD.A(majorAxisGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2504)));
                global::A.AN.A(actionReceiver, majorAxisGettingAction);
                global::A.CXD.A(majorAxisGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(this.OnMajorAxisGot));
                global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs> validator = new global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs>(this.ValidateMajorAxisLength);
                // The center is passed so the major axis is measured from it, and
                // ValidateMajorAxisLength refuses non-positive lengths.
                global::A.BXD.A(majorAxisGettingAction, actionReceiver, center, true, validator);
                step = Step.GettingMajorAxis;
            }
        }

        private void OnMajorAxisGot(object sender, ActionResultEventArgs args)
        {
            global::A.CN.A(actionReceiver, majorAxisGettingAction);
            if (!global::A.IO.A(args))
            {
                // A zero major radius does not advance. The else branch builds a new major-axis
                // action from the same center and stays in GettingMajorAxis.
                if (global::A.CYC.B(majorAxisGettingAction) != 0f)
                {
                    global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                    minorAxisGettingAction = global::A.IXD.A(actionReceiver);
                    global::A.HXD.A(minorAxisGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2585)));
                    global::A.AN.A(actionReceiver, minorAxisGettingAction);
                    global::A.GXD.A(minorAxisGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(OnMinorAxisGot));
                    global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs> validator = new global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs>(this.ValidateMinorAxisLength);
                    // The direction passed for the minor axis is the rotation plus π/2
                    // (1.5707964). For a rotation of 0.5 the minor-axis input is offered at
                    // 2.0708, a quarter turn from the major axis.
                    global::A.FXD.A(minorAxisGettingAction, actionReceiver, center, global::A.BYC.B(majorAxisGettingAction) + 1.5707964f, true, validator);
                    step = Step.GettingMinorAxis;
                }
                else
                {
                    // Repeats the major-axis setup from OnCenterGot so the major axis can be
                    // entered again from the kept center.
                    global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                    majorAxisGettingAction = global::A.EXD.A(actionReceiver);
                    global::A.DXD.A(majorAxisGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2504)));
                    global::A.AN.A(actionReceiver, majorAxisGettingAction);
                    global::A.CXD.A(majorAxisGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(this.OnMajorAxisGot));
                    global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs> validator = new global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs>(this.ValidateMajorAxisLength);
                    global::A.BXD.A(majorAxisGettingAction, actionReceiver, center, true, validator);
                    step = Step.GettingMajorAxis;
                }
            }
        }

        private void OnMinorAxisGot(object sender, ActionResultEventArgs args)
        {
            global::A.CN.A(actionReceiver, minorAxisGettingAction);
            if (!global::A.IO.A(args))
            {
                // A zero minor radius asks for the minor axis again instead of advancing, so a
                // zero minor value is not carried into the angle steps this way.
                if (global::A.MYC.B(minorAxisGettingAction) != 0f)
                {
                    // The start-angle action is built with both the center and the major axis end
                    // point.
                    global::Ixtador.Framework.Shapes.IxtadorPoint axisEnd = global::A.JKC.A(global::A.JXD.A(majorAxisGettingAction));
                    global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                    startAngleGettingAction = global::A.VXD.A(actionReceiver);
                    global::A.TXD.A(startAngleGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(OnStartAngleGot));
                    global::A.UXD.A(startAngleGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2666)));
                    global::A.AN.A(actionReceiver, startAngleGettingAction);
                    global::A.SXD.A(startAngleGettingAction, actionReceiver, center, axisEnd);
                    step = Step.GettingStartAngle;
                }
                else
                {
                    global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                    // Builds the minor-axis action exactly as OnMajorAxisGot does, with the same
                    // validator and quarter-turn direction.
                    minorAxisGettingAction = global::A.IXD.A(actionReceiver);
                    global::A.AN.A(actionReceiver, minorAxisGettingAction);
                    global::A.GXD.A(minorAxisGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(OnMinorAxisGot));
                    global::A.HXD.A(minorAxisGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2585)));
                    global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs> validator = new global::System.EventHandler<global::Ixtador.Forms.Cad.LengthValidationEventArgs>(this.ValidateMinorAxisLength);
                    global::A.FXD.A(minorAxisGettingAction, actionReceiver, center, global::A.BYC.B(majorAxisGettingAction) + 1.5707964f, true, validator);
                    step = Step.GettingMinorAxis;
                }
            }
        }

        private void OnStartAngleGot(object sender, ActionResultEventArgs args)
        {
            global::A.CN.A(actionReceiver, startAngleGettingAction);
            if (!global::A.IO.A(args))
            {
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                global::Ixtador.Framework.Shapes.IxtadorPoint startDirection;
                // startDirection is computed from startAngle + rotation. With a rotation of 0.3
                // and a start of 0.2, the combined angle used is 0.5.
                float startAngle = global::A.AXC.B(startAngleGettingAction);
                float rotation = global::A.BYC.B(majorAxisGettingAction);
                startDirection = global::A.OM.A();
                global::A.IS.A(startDirection, global::A.LK.A(center) + (float)global::A.XL.A(startAngle + rotation));
                global::A.FS.A(startDirection, global::A.KK.A(center) + (float)global::A.WL.A(startAngle + rotation));
                sweepAngleGettingAction = global::A.VXD.A(actionReceiver);
                global::A.TXD.A(sweepAngleGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(OnSweepAngleGot));
                global::A.UXD.A(sweepAngleGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2727)));
                global::A.AN.A(actionReceiver, sweepAngleGettingAction);
                // The sweep action gets the center and the start direction point, and
                // ValidateSweepAngle so that a zero sweep is refused.
                global::A.WXD.A(sweepAngleGettingAction, actionReceiver, center, startDirection, new global::System.EventHandler<global::Ixtador.Forms.Cad.AngleValidationEventArgs>(this.ValidateSweepAngle));
                step = Step.GettingSweepAngle;
            }
        }

        private void OnSweepAngleGot(object sender, ActionResultEventArgs args)
        {
            global::A.CN.A(actionReceiver, sweepAngleGettingAction);
            if (!global::A.IO.A(args))
            {
                // Builds the final arc from the values now held by all five getting actions.
                global::Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (global::Ixtador.Framework.Shapes.IxtadorEllipticalArc)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
                float majorRadius = global::A.CYC.B(majorAxisGettingAction);
                float rotation = global::A.BYC.B(majorAxisGettingAction);
                float minorRadius = global::A.MYC.B(minorAxisGettingAction);
                float startAngle = global::A.AXC.B(startAngleGettingAction);
                float sweepAngle = global::A.AXC.B(sweepAngleGettingAction);
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.JKC.A(global::A.LQB.A(centerGettingAction));
                global::A.WUD.A(arc, rotation);
                global::A.KXD.A(arc, center);
                global::A.YUD.A(arc, majorRadius);
                // The arc is given the raw minor/major ratio. The zero-guarded copy below only
                // feeds the parameter calculation.
                global::A.XUD.A(arc, minorRadius / majorRadius);
                float ratio = minorRadius / majorRadius;
                // With a ratio of 0, the second argument of the parameter calculation would be 0
                // for every angle, so 1 is used instead.
                if (ratio == 0f)
                {
                    ratio = 1f;
                }
                // The start and end angles are each turned into a parameter with the ratio. The
                // sweep stored on the arc is the difference of these two parameters, not
                // sweepAngle itself.
                float startParameter = (float)global::A.PJC.A(global::A.WL.A(startAngle), global::A.XL.A(startAngle) * ratio);
                float endParameter = (float)global::A.PJC.A(global::A.WL.A(sweepAngle + startAngle), global::A.XL.A(sweepAngle + startAngle) * ratio);
                global::A.WSD.A(arc, startParameter);
                // The wrap loops make the parameter span take the sweep's sign. For a positive
                // sweep with start 5.0 and end 1.0, end becomes 7.2832 and the span is 2.2832. For
                // a negative sweep with start 1.0 and end 5.0, end becomes -1.2832 and the span is
                // -2.2832. A sweep of exactly 0 would take the negative branch.
                if (sweepAngle > 0f)
                {
                    while (endParameter < startParameter)
                    {
                        endParameter += 6.2831855f;
                    }
                }
                else
                {
                    while (endParameter > startParameter)
                    {
                        endParameter -= 6.2831855f;
                    }
                }
                global::A.VSD.A(arc, endParameter - startParameter);
                // The insertion is bracketed: an undo-redo token is taken before the arc is handed
                // to the receiver and is handed back once it has been added.
                global::Ixtador.Framework.UndoRedo.ActionToken token = global::A.XW.A(global::A.EQB.A(actionReceiver), global::A.GQB.A(actionReceiver), global::A.VH.A(29527));
                global::A.FQB.A(actionReceiver, arc);
                global::A.VW.A(global::A.EQB.A(actionReceiver), token);
                // Shape layers are invalidated here because a shape was added; the other calls in
                // this class invalidate only ActionLayers.
                global::A.HP.A(actionReceiver, InvalidateViewLevels.ShapeLayers);
                global::A.UW.A(actionReceiver);
                global::A.DQB.A(actionReceiver, arc);
                if (actionCompleted != null)
                {
                    global::A.BQB.A(actionCompleted, this, global::A.CQB.A());
                }
                // Step becomes Completed last, and Draw has no branch for it, so the preview
                // disappears.
                step = Step.Completed;
            }
        }

        /// <summary>
        /// There are two rejection levels. Exactly 0 gets one message. Anything up to a
        /// ten-thousandth of the major radius, negatives included, gets another. With a major
        /// radius of 20 the limit is 0.002, so 0.002 is refused and 0.0021 is accepted.
        /// </summary>
        private void ValidateMinorAxisLength(object sender, LengthValidationEventArgs args)
        {
            if (global::A.NXD.A(args) == 0f)
            {
                global::A.MXD.A(args, global::A.VH.A(29266));
                global::A.LXD.A(args, false);
            }
            else if (global::A.NXD.A(args) <= global::A.CYC.B(majorAxisGettingAction) / 10000f)
            {
                global::A.MXD.A(args, global::A.VH.A(29347));
                global::A.LXD.A(args, false);
            }
            else
            {
                global::A.LXD.A(args, true);
            }
        }

        /// <summary>
        /// Only strictly positive lengths pass; 0 and negative values get the same message.
        /// </summary>
        private void ValidateMajorAxisLength(object sender, LengthValidationEventArgs args)
        {
            if (global::A.NXD.A(args) <= 0f)
            {
                global::A.MXD.A(args, global::A.VH.A(29446));
                global::A.LXD.A(args, false);
            }
            else
            {
                global::A.LXD.A(args, true);
            }
        }

        /// <summary>
        /// Any non-zero sweep of either sign is accepted. Unlike the length validators, no message
        /// is set on rejection.
        /// </summary>
        private void ValidateSweepAngle(object sender, AngleValidationEventArgs args)
        {
            if (global::A.YXD.A(args) == 0f)
            {
                global::A.XXD.A(args, false);
            }
            else
            {
                global::A.XXD.A(args, true);
            }
        }

        public event System.EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Lock-free add: the combined delegate is swapped in only if the field still holds the
            // value that was read. Otherwise the loop retries with the newer value, so subscribers
            // added at the same time are not lost.
            add
            {
                global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> current = actionCompleted;
                global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> previous;
                do
                {
                    previous = current;
                    global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> combined = (global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>)global::A.NL.A(previous, value);
                    current = global::System.Threading.Interlocked.CompareExchange< global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>>(ref actionCompleted, combined, previous);
                }
                while (object.ReferenceEquals(current, previous) == false);
            }
            // Same retry loop as add, swapping in the delegate with value taken out.
            remove
            {
                global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> current = actionCompleted;
                global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> previous;
                do
                {
                    previous = current;
                    global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> remaining = (global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>)global::A.OL.A(previous, value);
                    current = global::System.Threading.Interlocked.CompareExchange< global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>>(ref actionCompleted, remaining, previous);
                }
                while (object.ReferenceEquals(current, previous) == false);
            }
        }

        /// <summary>
        /// Draws a preview for the live step; GettingCenter and Completed draw nothing. The color
        /// is read from the receiver on every call.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            int color = global::A.NQB.A(global::A.CJ.A(actionReceiver));
            // While the major axis is entered, a line from the center to the axis end and a circle
            // of the major radius around the center are drawn.
            if (step == Step.GettingMajorAxis)
            {
                global::A.EM.A(graphics, color);
                float majorRadius = global::A.CYC.B(majorAxisGettingAction);
                global::Ixtador.Framework.Shapes.IxtadorPoint axisEnd = global::A.JXD.A(majorAxisGettingAction);
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.LQB.A(centerGettingAction);
                global::A.ZUD.A(graphics, center, axisEnd);
                global::A.GUD.A(graphics, global::A.LK.A(center), global::A.KK.A(center), majorRadius);
            }
            else if (step == Step.GettingMinorAxis)
            {
                global::A.EM.A(graphics, color);
                global::Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (global::Ixtador.Framework.Shapes.IxtadorEllipticalArc)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
                float majorRadius = global::A.CYC.B(majorAxisGettingAction);
                float rotation = global::A.BYC.B(majorAxisGettingAction);
                float minorRadius = global::A.MYC.B(minorAxisGettingAction);
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.LQB.A(centerGettingAction);
                // The full ellipse (start 0, sweep 2π) is drawn only once both radii are positive,
                // which also keeps a zero major radius out of the division. The line to the minor
                // action's point is drawn either way.
                if (majorRadius > 0 && minorRadius > 0)
                {
                    global::A.WUD.A(arc, rotation);
                    global::A.WSD.A(arc, 0);
                    global::A.VSD.A(arc, 6.2831855f);
                    global::A.KXD.A(arc, center);
                    global::A.YUD.A(arc, majorRadius);
                    global::A.XUD.A(arc, minorRadius / majorRadius);
                    global::A.PXD.A(graphics, arc);
                }
                global::A.ZUD.A(graphics, center, global::A.OXD.A(minorAxisGettingAction));
            }
            else if (step == Step.GettingStartAngle)
            {
                global::A.EM.A(graphics, color);
                global::Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (global::Ixtador.Framework.Shapes.IxtadorEllipticalArc)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
                float majorRadius = global::A.CYC.B(majorAxisGettingAction);
                float rotation = global::A.BYC.B(majorAxisGettingAction);
                float minorRadius = global::A.MYC.B(minorAxisGettingAction);
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.LQB.A(centerGettingAction);
                float startAngle = global::A.AXC.B(startAngleGettingAction);
                // Uses the same zero-ratio substitution as OnSweepAngleGot, so the previewed start
                // matches the arc that will be created.
                float ratio = minorRadius / majorRadius;
                if (ratio == 0f)
                {
                    ratio = 1f;
                }
                float startParameter = (float)global::A.PJC.A(global::A.WL.A(startAngle), global::A.XL.A(startAngle) * ratio);
                global::A.WUD.A(arc, rotation);
                global::A.WSD.A(arc, startParameter);
                // The sweep stays at a full 2π here, so the whole ellipse is previewed, starting
                // at the start parameter.
                global::A.VSD.A(arc, 6.2831855f);
                global::A.KXD.A(arc, center);
                global::A.YUD.A(arc, majorRadius);
                global::A.XUD.A(arc, minorRadius / majorRadius);
                global::A.PXD.A(graphics, arc);
                // Point on the rotated ellipse at startParameter: the major term is scaled by
                // majorRadius and the minor term by minorRadius, and both are combined with
                // rotation. A line from the center to this point marks the start.
                double startX = global::A.LK.A(center) + majorRadius * global::A.XL.A(startParameter) * global::A.XL.A(rotation) - minorRadius * global::A.WL.A(startParameter) * global::A.WL.A(rotation);
                double startY = global::A.KK.A(center) + majorRadius * global::A.XL.A(startParameter) * global::A.WL.A(rotation) + minorRadius * global::A.WL.A(startParameter) * global::A.XL.A(rotation);
                global::A.PM.A(graphics, global::A.LK.A(center), global::A.KK.A(center), (float)startX, (float)startY);
            }
            else if (step == Step.GettingSweepAngle)
            {
                global::A.EM.A(graphics, color);
                global::Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (global::Ixtador.Framework.Shapes.IxtadorEllipticalArc)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
                float majorRadius = global::A.CYC.B(majorAxisGettingAction);
                float rotation = global::A.BYC.B(majorAxisGettingAction);
                float minorRadius = global::A.MYC.B(minorAxisGettingAction);
                global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.LQB.A(centerGettingAction);
                float startAngle = global::A.AXC.B(startAngleGettingAction);
                float sweepAngle = global::A.AXC.B(sweepAngleGettingAction);
                // Repeats the parameter and wrap calculation of OnSweepAngleGot so the preview has
                // the same span as the final arc; a change in one must be made in the other.
                global::A.WUD.A(arc, rotation);
                global::A.KXD.A(arc, center);
                global::A.YUD.A(arc, majorRadius);
                global::A.XUD.A(arc, minorRadius / majorRadius);
                float ratio = minorRadius / majorRadius;
                if (ratio == 0f)
                {
                    ratio = 1f;
                }
                float startParameter = (float)global::A.PJC.A(global::A.WL.A(startAngle), global::A.XL.A(startAngle) * ratio);
                float endParameter = (float)global::A.PJC.A(global::A.WL.A(sweepAngle + startAngle), global::A.XL.A(sweepAngle + startAngle) * ratio);
                global::A.WSD.A(arc, startParameter);
                if (sweepAngle > 0)
                {
                    while (endParameter < startParameter)
                    {
                        endParameter += 6.2831855f;
                    }
                }
                else
                {
                    while (endParameter > startParameter)
                    {
                        endParameter -= 6.2831855f;
                    }
                }
                global::A.VSD.A(arc, endParameter - startParameter);
                global::A.PXD.A(graphics, arc);
                // End point from endParameter, using the same formula as the start-angle preview,
                // joined to the center by a line.
                double endX = global::A.LK.A(center) + majorRadius * global::A.XL.A(endParameter) * global::A.XL.A(rotation) - minorRadius * global::A.WL.A(endParameter) * global::A.WL.A(rotation);
                double endY = global::A.KK.A(center) + majorRadius * global::A.XL.A(endParameter) * global::A.WL.A(rotation) + minorRadius * global::A.WL.A(endParameter) * global::A.XL.A(rotation);
                global::A.PM.A(graphics, global::A.LK.A(center), global::A.KK.A(center), (float)endX, (float)endY);
            }
        }

        public void AppendToContextMenu(System.Collections.Generic.IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                // Fails at once on a null receiver, because every later call goes through it.
                throw global::A.TQB.A(global::A.VH.A(14074));
            }
            actionReceiver = actReceiver;
            // Only the center action is built here; the others are created one at a time by the
            // handlers.
            centerGettingAction = global::A.SQB.A(actionReceiver);
            global::A.QQB.A(centerGettingAction, global::A.RQB.A(actionReceiver, global::A.VH.A(2362)));
            global::A.AN.A(actionReceiver, centerGettingAction);
            global::A.PQB.A(centerGettingAction, new global::System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>(this.OnCenterGot));
            global::A.OQB.A(centerGettingAction, actionReceiver);
            step = Step.GettingCenter;
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(27359));
            }
            // Escape cancels the getting action for the current step, reports a cancel with true
            // and repaints the action layers. Step itself is not changed.
            if (global::A.QZ.A(keyEventArgs) == global::System.Windows.Forms.Keys.Escape)
            {
                if (step == Step.GettingCenter)
                {
                    global::A.WQB.A(centerGettingAction);
                }
                else if (step == Step.GettingMajorAxis)
                {
                    global::A.RXD.A(majorAxisGettingAction);
                }
                else if (step == Step.GettingMinorAxis)
                {
                    global::A.QXD.A(minorAxisGettingAction);
                }
                else if (step == Step.GettingStartAngle)
                {
                    global::A.ZXD.A(startAngleGettingAction);
                }
                else if (step == Step.GettingSweepAngle)
                {
                    global::A.ZXD.A(sweepAngleGettingAction);
                }
                if (actionCompleted != null)
                {
                    global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
                }
                global::A.HP.A(actionReceiver, InvalidateViewLevels.ActionLayers);
                global::A.AYC.A(keyEventArgs, true);
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// No point is read here. Coordinates reach this class only through the getting actions'
        /// results, and only the left button leads to a call on the args.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14097));
            }
            if (global::A.RX.A(mouseEventArgs) == global::System.Windows.Forms.MouseButtons.Left)
            {
                global::A.UQB.A(mouseEventArgs, true);
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14097));
            }
            // Every move invalidates the action layers so Draw repaints the preview for the new
            // pointer position.
            global::A.HP.A(actionReceiver, InvalidateViewLevels.ActionLayers);
            global::A.UQB.A(mouseEventArgs, true);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Same cancel as Escape in KeyDown, with no key to handle. After Completed, no getting
        /// action is cancelled, but ActionCompleted is still raised with true.
        /// </summary>
        public void Terminate()
        {
            if (step == Step.GettingCenter)
            {
                global::A.WQB.A(centerGettingAction);
            }
            else if (step == Step.GettingMajorAxis)
            {
                global::A.RXD.A(majorAxisGettingAction);
            }
            else if (step == Step.GettingMinorAxis)
            {
                global::A.QXD.A(minorAxisGettingAction);
            }
            else if (step == Step.GettingStartAngle)
            {
                global::A.ZXD.A(startAngleGettingAction);
            }
            else if (step == Step.GettingSweepAngle)
            {
                global::A.ZXD.A(sweepAngleGettingAction);
            }
            if (actionCompleted != null)
            {
                global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
            }
            global::A.HP.A(actionReceiver, InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Order of the input steps. KeyDown, Terminate and Draw each branch on the current value.
        /// </summary>
        private enum Step
        {
            GettingCenter,
            GettingMajorAxis,
            GettingMinorAxis,
            GettingStartAngle,
            GettingSweepAngle,
            Completed,
            Canceled
        }
    }
}
