/*
 * Lets the user reshape, move and rotate one elliptical arc on a canvas through seven hotspots:
 * the centre, both ends of each axis, and the arc's start and end points, all derived from centre,
 * major radius, ratio, rotation, start angle and sweep. A left press in the idle state hit-tests
 * those hotspots and sets the shared state field, then pushes a length, angle or point getting
 * action. That action's completion handler applies the value, wraps a before/after shape command
 * in an undo token and sets state to Done. Pressing on the curve itself starts a drag that MouseUp
 * commits as a move. Draw reads state and the live sub-action's acquired value to preview the
 * pending edit, while the multi-selection methods apply or preview a drag delta on the single
 * selected hotspot.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Each instance edits the one arc held in editingArc; members used here but not declared here,
    /// such as IActionReceiver, SelectedHotspots, OnHotspot, ToggleHotspot, AddHotspot, CanRotate
    /// and CreateShapePropertyChangedCmd, come from ShapeEditingAction, and every method leans on
    /// them.
    /// </summary>
    public class EllipticalArcEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Center through EndAngle double as hotspot indices: the selection methods store 1 for the
        /// centre up to 7 for the end point, and MoveHotspots and the multi-selection drawing cast
        /// those stored indices straight back to this enum, so renumbering those members breaks the
        /// mapping.
        /// </summary>
        private enum EditState
        {
            None = 0,
            Center = 1,
            MajorAxisEnd = 2,
            MinorAxisEnd = 3,
            MajorAxisStart = 4,
            MinorAxisStart = 5,
            StartAngle = 6,
            EndAngle = 7,
            /// <summary>
            /// Set after a sub-action commits or a rotation completes; Draw treats it like None,
            /// but MouseDown only turns it back into None on a press that is not a left press on an
            /// editable arc.
            /// </summary>
            Done = 8,
            /// <summary>
            /// A body drag started on the curve: MouseMove tracks the pointer, Draw previews the
            /// offset and MouseUp applies it.
            /// </summary>
            MovingShape = 9,
            /// <summary>
            /// Entered when CanRotate accepts a press; Draw then paints only the rotation hotspots
            /// and RotationCompleted finishes it.
            /// </summary>
            Rotating = 10
        }

        /// <summary>
        /// Every other member reads this without a null check, so it must be assigned before the
        /// action draws or receives input.
        /// </summary>
        private IxtadorEllipticalArc editingArc;

        /// <summary>
        /// The one edit state shared by all handlers; it decides which sub-action field is live,
        /// what Draw previews, which hotspot DrawHotspots highlights and what Escape or Terminate
        /// must shut down.
        /// </summary>
        private EditState state;

        /// <summary>
        /// Live only in the four axis states; replaced on every new prompt, and Draw, KeyDown and
        /// Terminate dereference it whenever state is one of those four.
        /// </summary>
        private LengthGettingAction lengthAction;

        /// <summary>
        /// Live in StartAngle and EndAngle; Draw reads its AcquiredAngle on every repaint to
        /// preview the new start or end before the prompt completes.
        /// </summary>
        private AngleGettingAction angleAction;

        /// <summary>
        /// Live in the Center state; when it completes, its Point becomes the arc's new centre.
        /// </summary>
        private PointGettingAction pointAction;

        /// <summary>
        /// Press position for a body or centre drag, in the same coordinates as the mouse events;
        /// Draw and MouseUp subtract it from the current or release position to get the offset.
        /// </summary>
        private IxtadorPoint moveStartPoint;

        /// <summary>
        /// Updated by MouseMove while dragging the body or the centre; Draw shifts the preview arc
        /// by its offset from moveStartPoint.
        /// </summary>
        private IxtadorPoint moveCurrentPoint;

        /// <summary>
        /// The arc's end point captured before a start-angle edit; AdjustStartAngle measures the
        /// end direction from it so the end stays still while the start moves. MouseDown and the
        /// start-angle drag paths refresh it from the current geometry.
        /// </summary>
        private IxtadorPoint referenceEndPoint;

        /// <summary>
        /// Lets the owner attach or swap the arc after construction; swapping mid-edit leaves state
        /// and any open sub-action pointing at the old edit.
        /// </summary>
        public IxtadorEllipticalArc EditingEllipticalArc
        {
            get
            {
                return editingArc;
            }
            set
            {
                editingArc = value;
            }
        }

        /// <summary>
        /// Pivot for RotationCompleted, recomputed on every read from the rectangle
        /// editingArc.Boundary fills, so it follows the arc's current extent rather than its Center
        /// property.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                IxtadorRectangle bounds = new IxtadorRectangle();
                editingArc.Boundary(bounds);
                return bounds.Center.Clone();
            }
        }

        /// <summary>
        /// Same bounding-rectangle centre as RotationRefPoint, offered publicly; each read returns
        /// a fresh clone.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                IxtadorRectangle bounds = new IxtadorRectangle();
                editingArc.Boundary(bounds);
                return bounds.Center.Clone();
            }
        }

        /// <summary>
        /// Always true, so RotateShape's guard comes down to whether the arc is editable.
        /// </summary>
        public override bool ShapeRotatable => true;

        /// <summary>
        /// Starts idle; the arc must still be supplied through EditingEllipticalArc before use.
        /// </summary>
        public EllipticalArcEditingAction()
        {
            state = EditState.None;
        }

        /// <summary>
        /// Chains to the parameterless constructor so state starts at None, then binds the arc.
        /// </summary>
        public EllipticalArcEditingAction(IxtadorEllipticalArc arc) : this()
        {
            editingArc = arc;
        }

        /// <summary>
        /// Completion handler for the axis length prompts pushed by MouseDown or by its own retry.
        /// It pops the prompt first, then, unless cancelled, turns the acquired length into a new
        /// major radius or ratio according to which axis hotspot set state, and commits it as one
        /// undo step. An accepted value that yields no valid change re-prompts along the same axis;
        /// a cancelled prompt leaves state as it was and pushes nothing.
        /// </summary>
        private void OnLengthActionCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(lengthAction);
            // Snapshot taken before any property changes; it becomes the before-state of the undo
            // command.
            IxtadorShape original = editingArc.Clone();
            if (!e.Cancelled)
            {
                ActionToken token = null;
                // The minor radius is derived rather than stored, since the arc keeps MajorRadius
                // and Ratio.
                float minorRadius = editingArc.Ratio * editingArc.MajorRadius;
                bool changed = false;
                float majorRadius = 0f;
                float ratio = 0f;
                switch (state)
                {
                    // Major-axis edits keep the minor length fixed by recomputing the ratio.
                    // Example: major 10 and ratio 0.5 give minor 5; an acquired length of 20
                    // yields ratio 5 / 20 = 0.25, so the minor stays 5. A zero length fails the
                    // majorRadius check, and a negative length or a zero minor fails ratio > 0.
                    case EditState.MajorAxisEnd:
                        majorRadius = lengthAction.AcquiredLength;
                        ratio = minorRadius / lengthAction.AcquiredLength;
                        if (majorRadius != 0f && ratio > 0f)
                        {
                            changed = true;
                            // The token is issued before the arc is mutated and is only filled and
                            // returned after the switch, so the undo step wraps exactly this
                            // change.
                            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                            editingArc.MajorRadius = majorRadius;
                            editingArc.Ratio = ratio;
                            IActionReceiver.ShapePropertyChanged(editingArc);
                        }
                        break;
                    // Minor-axis edits change only the ratio. Example: major 10 and an acquired
                    // length of 4 give ratio 0.4, that is a minor radius of 4; a zero or negative
                    // length fails ratio > 0 and re-prompts.
                    case EditState.MinorAxisEnd:
                        ratio = lengthAction.AcquiredLength / editingArc.MajorRadius;
                        if (ratio > 0f)
                        {
                            changed = true;
                            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                            editingArc.Ratio = ratio;
                            IActionReceiver.ShapePropertyChanged(editingArc);
                        }
                        break;
                    // Same arithmetic as the major end; the two major hotspots differ only in the
                    // direction the prompt measures along.
                    case EditState.MajorAxisStart:
                        majorRadius = lengthAction.AcquiredLength;
                        ratio = minorRadius / lengthAction.AcquiredLength;
                        if (majorRadius != 0f && ratio > 0f)
                        {
                            changed = true;
                            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                            editingArc.MajorRadius = majorRadius;
                            editingArc.Ratio = ratio;
                            IActionReceiver.ShapePropertyChanged(editingArc);
                        }
                        break;
                    // Same arithmetic as the minor end, measured towards the opposite side of the
                    // centre.
                    case EditState.MinorAxisStart:
                        ratio = lengthAction.AcquiredLength / editingArc.MajorRadius;
                        if (ratio > 0f)
                        {
                            changed = true;
                            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                            editingArc.Ratio = ratio;
                            IActionReceiver.ShapePropertyChanged(editingArc);
                        }
                        break;
                }
                // Commit path: the command pairs the pre-edit clone with the edited arc, the token
                // carries it onto the undo stack, and state becomes Done so MouseDown stops
                // treating the arc as mid-edit.
                if (changed && token != null)
                {
                    state = EditState.Done;
                    editingArc.InvalidateShape();
                    IActionReceiver.ShapePropertyChanged(editingArc);
                    ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
                    token.AddCommand(command);
                    IActionReceiver.UndoRedoStack.ReturnToken(token);
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    return;
                }
                // Retry path, reached when the value was accepted but produced no valid change: a
                // fresh prompt replaces lengthAction, subscribes this handler again, and is pushed
                // before Initialize, the same order MouseDown uses.
                float rotationAngle = editingArc.RotationAngle;
                lengthAction = IActionReceiver.CreateLengthGettingAction();
                lengthAction.ActionCompleted += OnLengthActionCompleted;
                EventHandler<LengthValidationEventArgs> validationRoutine = ValidateLength;
                IActionReceiver.PushAction(lengthAction);
                // Directions match the hotspot positions: the rotation angle, plus π/2, plus π and
                // plus 3π/2 for the major end, minor end, major start and minor start.
                if (state == EditState.MajorAxisEnd)
                {
                    lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle, true, validationRoutine);
                }
                else if (state == EditState.MinorAxisEnd)
                {
                    lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle + (float)System.Math.PI / 2f, true, validationRoutine);
                }
                else if (state == EditState.MajorAxisStart)
                {
                    lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle + (float)System.Math.PI, true, validationRoutine);
                }
                else if (state == EditState.MinorAxisStart)
                {
                    lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle + (float)System.Math.PI * 3f / 2f, true, validationRoutine);
                }
            }
        }

        /// <summary>
        /// Completion handler for the start and end angle prompts. The acquired angle is treated as
        /// an absolute direction from the centre; the Adjust helpers turn it into start and sweep
        /// relative to the major axis, and the atan2 step then converts those polar angles into the
        /// parametric angles the arc stores. A change commits as one undo step and sets Done;
        /// otherwise the prompt is pushed again.
        /// </summary>
        private void OnAngleActionCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(angleAction);
            IxtadorShape original = editingArc.Clone();
            if (!e.Cancelled)
            {
                ActionToken token = null;
                float startAngle = editingArc.StartAngle;
                float sweepAngle = editingArc.SweepAngle;
                float rotationAngle = editingArc.RotationAngle;
                bool changed = false;
                if (state == EditState.StartAngle)
                {
                    // AdjustStartAngle keeps the end at referenceEndPoint and moves only the
                    // start; when the resulting sweep would be zero it returns false and leaves
                    // the three locals untouched.
                    changed = AdjustStartAngle(angleAction.AcquiredAngle, ref startAngle, ref sweepAngle, ref rotationAngle);
                    if (changed)
                    {
                        float ratio = editingArc.Ratio;
                        // A zero ratio would make atan2(sin θ, 0) return ±π/2 for almost every θ,
                        // so 1 is used instead, for which atan2(sin θ, cos θ) returns θ itself.
                        if (ratio == 0f)
                        {
                            ratio = 1f;
                        }
                        // Converts a polar angle θ from the major axis into the parametric angle
                        // t, because the point (a cos t, b sin t) lies at direction θ when tan t =
                        // tan θ / ratio. Example: ratio 0.5 and θ = π/4 give t ≈ 1.107; with a =
                        // 10 and b = 5 that point is (4.47, 4.47), which is indeed at 45°.
                        float newStart = (float)System.Math.Atan2(System.Math.Sin(startAngle), System.Math.Cos(startAngle) * ratio);
                        float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                        // Atan2 returns values in (−π, π], so a single 2π shift at most puts the
                        // end on the side of the start that matches the sweep's sign; for a
                        // positive sweep the difference ends up in [0, 2π).
                        if (sweepAngle > 0f)
                        {
                            while (newEnd < newStart)
                            {
                                newEnd += (float)System.Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (newEnd > newStart)
                            {
                                newEnd -= (float)System.Math.PI * 2f;
                            }
                        }
                        // The test compares the converted end against the adjusted start from
                        // AdjustStartAngle; a zero difference sets changed to false and falls
                        // through to the re-prompt below.
                        if (newEnd - startAngle != 0f)
                        {
                            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                            changed = true;
                            editingArc.StartAngle = newStart;
                            editingArc.SweepAngle = newEnd - newStart;
                        }
                        else
                        {
                            changed = false;
                        }
                    }
                }
                else
                {
                    // This branch serves the end-angle prompt, the only other state that opens
                    // angleAction. startAngle is passed by value, so AdjustEndAngle returns just a
                    // new sweep and the stored start is kept.
                    changed = AdjustEndAngle(angleAction.AcquiredAngle, startAngle, ref sweepAngle, ref rotationAngle);
                    if (changed)
                    {
                        float ratio = editingArc.Ratio;
                        if (ratio == 0f)
                        {
                            ratio = 1f;
                        }
                        // Here sweepAngle + startAngle is the cursor direction relative to the
                        // major axis, converted to a parametric angle the same way as the start
                        // above.
                        float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                        // The wrap is measured against the stored start, which is already
                        // parametric, so the new sweep keeps its original sign; a zero result
                        // re-prompts instead of committing.
                        if (sweepAngle > 0f)
                        {
                            while (newEnd < startAngle)
                            {
                                newEnd += (float)System.Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (newEnd > startAngle)
                            {
                                newEnd -= (float)System.Math.PI * 2f;
                            }
                        }
                        float newSweep = newEnd - startAngle;
                        if (newSweep != 0f)
                        {
                            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                            changed = true;
                            editingArc.StartAngle = startAngle;
                            editingArc.SweepAngle = newSweep;
                        }
                        else
                        {
                            changed = false;
                        }
                    }
                }
                if (changed && token != null)
                {
                    editingArc.InvalidateShape();
                    IActionReceiver.ShapePropertyChanged(editingArc);
                    ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
                    token.AddCommand(command);
                    IActionReceiver.UndoRedoStack.ReturnToken(token);
                    state = EditState.Done;
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    return;
                }
                // Retry: a new prompt anchored at the centre, with its reference point one unit
                // along +x, the same setup MouseDown uses for both angle hotspots.
                IxtadorPoint center = editingArc.Center;
                angleAction = IActionReceiver.CreateAngleGettingAction();
                angleAction.ActionCompleted += OnAngleActionCompleted;
                IActionReceiver.PushAction(angleAction);
                angleAction.Initialize(IActionReceiver, center, new IxtadorPoint(center.X + 1f, center.Y));
            }
        }

        /// <summary>
        /// Completion handler for the centre prompt. An accepted point replaces the centre as one
        /// undo step; unlike the length and angle handlers it sets Done even when cancelled and
        /// never re-prompts.
        /// </summary>
        private void OnPointActionCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(pointAction);
            IxtadorShape original = editingArc.Clone();
            if (!e.Cancelled)
            {
                ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33092));
                // Radii, ratio, rotation and angles are untouched, so the whole arc shifts to the
                // new centre with its shape unchanged.
                editingArc.Center = pointAction.Point;
                editingArc.InvalidateShape();
                IActionReceiver.ShapePropertyChanged(editingArc);
                ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
                token.AddCommand(command);
                IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
            // Runs for accepted and cancelled prompts alike, so the centre edit always ends here.
            state = EditState.Done;
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Moves the arc's start to direction angle while holding the end at referenceEndPoint,
        /// working in polar angles relative to the major axis. Example with rotation 0, end at π/2
        /// and a positive sweep: a new angle of −π/6 gives sweep 2π/3; a new angle of 2π/3 is moved
        /// to −4π/3, giving sweep 11π/6. Only startAngle and sweepAngle are written, and only for a
        /// non-zero sweep; rotationAngle is read but never written.
        /// </summary>
        private bool AdjustStartAngle(float angle, ref float startAngle, ref float sweepAngle, ref float rotationAngle)
        {
            bool result = false;
            float start = startAngle;
            float sweep = sweepAngle;
            // The end is measured from the live centre to the saved point, so it reflects the end
            // as it was when the edit began; referenceEndPoint must be set before this runs.
            float endAngle = IxtadorMath.Angle(editingArc.Center, referenceEndPoint);
            // Only an upper bound of π is enforced for the end direction, while the new angle is
            // folded into [−π, π] from both sides.
            while (endAngle > System.Math.PI)
            {
                endAngle = (float)(endAngle - System.Math.PI * 2.0);
            }
            while (angle > System.Math.PI)
            {
                angle = (float)(angle - System.Math.PI * 2.0);
            }
            while (angle < -System.Math.PI)
            {
                angle = (float)(angle + System.Math.PI * 2.0);
            }
            // Both angles lose the rotation so they are measured from the major axis; for a
            // non-negative sweep the start is lowered by whole turns until it is not past the end,
            // so the sweep comes out ≥ 0.
            if (sweep >= 0f)
            {
                start = angle - rotationAngle;
                endAngle -= rotationAngle;
                while (start > endAngle)
                {
                    start -= (float)System.Math.PI * 2f;
                }
                sweep = endAngle - start;
            }
            else
            {
                start = angle - rotationAngle;
                endAngle -= rotationAngle;
                while (start < endAngle)
                {
                    start += (float)System.Math.PI * 2f;
                }
                sweep = endAngle - start;
            }
            // A zero sweep is refused and the caller's values are left as they were, which callers
            // read through the returned flag.
            if (sweep != 0f)
            {
                result = true;
                startAngle = start;
                sweepAngle = sweep;
            }
            return result;
        }

        /// <summary>
        /// Computes the sweep that puts the arc's end in direction angle while the start stays put.
        /// The stored start is moved into the same absolute frame as angle by adding the rotation
        /// and normalized, then angle is shifted by whole turns to the correct side of it. Example:
        /// start 0, rotation π/2, positive sweep and cursor at π give start π/2 and sweep π/2. It
        /// is static because it reads no instance state, unlike AdjustStartAngle.
        /// </summary>
        private static bool AdjustEndAngle(float angle, float startAngle, ref float sweepAngle, ref float rotationAngle)
        {
            bool result = false;
            float start = startAngle;
            float sweep = sweepAngle;
            while (angle > System.Math.PI)
            {
                angle = (float)(angle - System.Math.PI * 2.0);
            }
            while (angle < -System.Math.PI)
            {
                angle = (float)(angle + System.Math.PI * 2.0);
            }
            // After this shift, sweep plus the caller's unrotated start equals the cursor
            // direction minus the rotation, up to whole turns, which is what the callers feed into
            // their atan2 conversion.
            start += rotationAngle;
            start = IxtadorMath.NormalizeAngle(start);
            // For a non-negative sweep the cursor angle is raised by whole turns until it is not
            // below the start, so the new sweep is ≥ 0; the other branch lowers it for a negative
            // sweep.
            if (sweep >= 0f)
            {
                while (angle < start)
                {
                    angle += (float)System.Math.PI * 2f;
                }
                sweep = angle - start;
            }
            else
            {
                while (angle > start)
                {
                    angle -= (float)System.Math.PI * 2f;
                }
                sweep = angle - start;
            }
            // The startAngle assignment below only changes this method's copy, because that
            // parameter is passed by value; callers receive the sweep alone.
            if (sweep != 0f)
            {
                result = true;
                startAngle = start;
                sweepAngle = sweep;
            }
            return result;
        }

        /// <summary>
        /// Draws all seven hotspots from the arc's stored geometry, highlighting the one whose enum
        /// value equals state. The centre and the four axis ends use DrawHotspot; the start and end
        /// points get DrawHotspotArrow pointing along the ellipse tangent.
        /// </summary>
        private void DrawHotspots(IShapeDraw graphics)
        {
            int color;
            int selectedColor = IActionReceiver.Environment.EditingSelectedHotspotColor;
            int normalColor = IActionReceiver.Environment.EditableHotspotColor;
            // HotspotPixelSize is passed through DistanceToReal, turning a size given in pixels
            // into a drawing distance for the calls below.
            float sizeInPixel = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            float angle = 0f;
            float startAngle = editingArc.StartAngle;
            float sweepAngle = editingArc.SweepAngle;
            float rotationAngle = editingArc.RotationAngle;
            IxtadorPoint center = editingArc.Center;
            float majorRadius = editingArc.MajorRadius;
            float minorRadius = editingArc.Ratio * majorRadius;
            // Axis ends: the major axis runs along (cos r, sin r) and the minor along (−sin r, cos
            // r), each scaled by its radius, with the Start variants on the opposite side.
            // Example: centre (0,0), major 10, ratio 0.5 and r = 0 give (10,0), (0,5), (−10,0) and
            // (0,−5).
            IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
            IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
            // Start and end use the rotated parametric form, (a cos t, b sin t) rotated by r and
            // shifted to the centre. With the numbers above, start 0 and sweep π/2, the start is
            // (10,0) and the end (0,5), coinciding with the major-end and minor-end hotspots.
            double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
            double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
            double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
            double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
            IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
            IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
            // Each hotspot is highlighted only while state equals its own enum value, so it shows
            // which prompt is open.
            color = (state == EditState.MajorAxisEnd) ? selectedColor : normalColor;
            graphics.DrawHotspot(majorEnd, sizeInPixel, color);
            color = (state == EditState.MinorAxisEnd) ? selectedColor : normalColor;
            graphics.DrawHotspot(minorEnd, sizeInPixel, color);
            color = (state == EditState.MajorAxisStart) ? selectedColor : normalColor;
            graphics.DrawHotspot(majorStart, sizeInPixel, color);
            color = (state == EditState.MinorAxisStart) ? selectedColor : normalColor;
            graphics.DrawHotspot(minorStart, sizeInPixel, color);
            color = (state == EditState.Center) ? selectedColor : normalColor;
            graphics.DrawHotspot(center, sizeInPixel, color);
            // The derivative of (a cos t, b sin t) is (−a sin t, b cos t), so the atan2 gives the
            // tangent heading towards increasing t. For a positive sweep the start arrow is turned
            // by π and the end arrow is not, so both point along the tangent away from the arc;
            // the branch below swaps which one is turned. Example: a = 10, b = 5 and start 0 give
            // atan2(5, −0) = π/2, turned to 3π/2 for the start arrow.
            if (editingArc.SweepAngle > 0f)
            {
                angle = (float)(System.Math.Atan2(minorRadius * System.Math.Cos(editingArc.StartAngle), -majorRadius * System.Math.Sin(editingArc.StartAngle)) + System.Math.PI);
                color = (state == EditState.StartAngle) ? selectedColor : normalColor;
                graphics.DrawHotspotArrow(startPoint, angle + rotationAngle, sizeInPixel, color);
                angle = (float)System.Math.Atan2(minorRadius * System.Math.Cos(editingArc.StartAngle + editingArc.SweepAngle), -majorRadius * System.Math.Sin(editingArc.StartAngle + editingArc.SweepAngle));
                color = (state == EditState.EndAngle) ? selectedColor : normalColor;
                graphics.DrawHotspotArrow(endPoint, angle + rotationAngle, sizeInPixel, color);
                return;
            }
            angle = (float)System.Math.Atan2(minorRadius * System.Math.Cos(editingArc.StartAngle), -majorRadius * System.Math.Sin(editingArc.StartAngle));
            color = (state == EditState.StartAngle) ? selectedColor : normalColor;
            graphics.DrawHotspotArrow(startPoint, angle + rotationAngle, sizeInPixel, color);
            angle = (float)(System.Math.Atan2(minorRadius * System.Math.Cos(editingArc.StartAngle + editingArc.SweepAngle), -majorRadius * System.Math.Sin(editingArc.StartAngle + editingArc.SweepAngle)) + System.Math.PI);
            color = (state == EditState.EndAngle) ? selectedColor : normalColor;
            graphics.DrawHotspotArrow(endPoint, angle + rotationAngle, sizeInPixel, color);
        }

        /// <summary>
        /// Validation hook handed to every length prompt: lengths up to one thousandth of the
        /// current major radius are rejected with a string-table message. Example: with major
        /// radius 50, 0.05 is refused and 0.051 accepted. The threshold uses the major radius even
        /// while the minor axis is being edited.
        /// </summary>
        private void ValidateLength(object sender, LengthValidationEventArgs e)
        {
            float majorRadius = editingArc.MajorRadius;
            if (e.Length <= majorRadius / 1000f)
            {
                e.LengthIsValid = false;
                e.ErrorMessage = StringTable.Get(33153);
            }
            else
            {
                e.LengthIsValid = true;
            }
        }

        /// <summary>
        /// Applies a drag of (dx, dy) to the selected hotspot directly on the arc, with no undo
        /// token; the public MoveSelectedHotspots overloads wrap it. It returns false only when the
        /// arc is not editable, so with nothing selected it still returns true and changes nothing.
        /// </summary>
        private bool MoveHotspots(float dx, float dy)
        {
            bool result = false;
            if (IsShapeEditable(editingArc))
            {
                float startAngle = editingArc.StartAngle;
                float sweepAngle = editingArc.SweepAngle;
                float rotationAngle = editingArc.RotationAngle;
                IxtadorPoint center = editingArc.Center;
                float majorRadius = editingArc.MajorRadius;
                float minorRadius = editingArc.Ratio * majorRadius;
                float centerX = center.X;
                float centerY = center.Y;
                EditState selection = EditState.None;
                // OR-ing the stored indices yields the matching enum value when exactly one
                // hotspot is selected, which the selection methods keep by trimming the list to
                // one.
                for (int i = 0; i < SelectedHotspots.Count; i++)
                {
                    selection = (EditState)((int)selection | SelectedHotspots[i].Index);
                }
                // A centre drag writes into the existing Center object's X and Y rather than
                // assigning a new point, and leaves every other property as it was.
                if (selection == EditState.Center)
                {
                    centerX += dx;
                    centerY += dy;
                    editingArc.Center.X = centerX;
                    editingArc.Center.Y = centerY;
                }
                else
                {
                    IxtadorPoint movedPoint = new IxtadorPoint();
                    IxtadorPoint projected = new IxtadorPoint();
                    IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
                    IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
                    IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
                    IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
                    double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
                    double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
                    double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
                    double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
                    IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
                    IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
                    // Axis drags move the hotspot by the delta, take the point
                    // IxtadorMath.ProjectOnAxis returns for the axis through the centre, and use
                    // its distance from the centre as the new radius. For the major axis the ratio
                    // is recomputed so the minor length stays: when the projected point is (12,0),
                    // major 10 and minor 5 become major 12 and ratio 5 / 12 ≈ 0.417.
                    if (selection == EditState.MajorAxisEnd)
                    {
                        movedPoint.SetLocation(majorEnd.X + dx, majorEnd.Y + dy);
                        projected = IxtadorMath.ProjectOnAxis(center, rotationAngle, movedPoint);
                        editingArc.MajorRadius = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected));
                        editingArc.Ratio = minorRadius / editingArc.MajorRadius;
                    }
                    else if (selection == EditState.MinorAxisEnd)
                    {
                        movedPoint.SetLocation(minorEnd.X + dx, minorEnd.Y + dy);
                        projected = IxtadorMath.ProjectOnAxis(center, (float)System.Math.PI / 2f + rotationAngle, movedPoint);
                        editingArc.Ratio = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected)) / editingArc.MajorRadius;
                    }
                    else if (selection == EditState.MajorAxisStart)
                    {
                        movedPoint.SetLocation(majorStart.X + dx, majorStart.Y + dy);
                        projected = IxtadorMath.ProjectOnAxis(center, (float)System.Math.PI + rotationAngle, movedPoint);
                        editingArc.MajorRadius = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected));
                        editingArc.Ratio = minorRadius / editingArc.MajorRadius;
                    }
                    else if (selection == EditState.MinorAxisStart)
                    {
                        movedPoint.SetLocation(minorStart.X + dx, minorStart.Y + dy);
                        projected = IxtadorMath.ProjectOnAxis(center, (float)System.Math.PI * 3f / 2f + rotationAngle, movedPoint);
                        editingArc.Ratio = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected)) / editingArc.MajorRadius;
                    }
                    else if (selection == EditState.StartAngle)
                    {
                        startPoint.Offset(dx, dy);
                        float angle = IxtadorMath.Angle(center, startPoint);
                        referenceEndPoint = new IxtadorPoint();
                        referenceEndPoint.Assign(endPoint);
                        // The returned flag is not checked here, unlike in OnAngleActionCompleted,
                        // so the conversion below runs whether or not the adjustment was accepted.
                        AdjustStartAngle(angle, ref startAngle, ref sweepAngle, ref rotationAngle);
                        float ratio = editingArc.Ratio;
                        if (ratio == 0f)
                        {
                            ratio = 1f;
                        }
                        float newStart = (float)System.Math.Atan2(System.Math.Sin(startAngle), System.Math.Cos(startAngle) * ratio);
                        float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                        if (sweepAngle > 0f)
                        {
                            while (newEnd < newStart)
                            {
                                newEnd += (float)System.Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (newEnd > newStart)
                            {
                                newEnd -= (float)System.Math.PI * 2f;
                            }
                        }
                        editingArc.StartAngle = newStart;
                        editingArc.SweepAngle = newEnd - newStart;
                    }
                    else if (selection == EditState.EndAngle)
                    {
                        endPoint.Offset(dx, dy);
                        AdjustEndAngle(IxtadorMath.Angle(center, endPoint), startAngle, ref sweepAngle, ref rotationAngle);
                        float ratio = editingArc.Ratio;
                        if (ratio == 0f)
                        {
                            ratio = 1f;
                        }
                        float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                        if (sweepAngle > 0f)
                        {
                            while (newEnd < startAngle)
                            {
                                newEnd += (float)System.Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (newEnd > startAngle)
                            {
                                newEnd -= (float)System.Math.PI * 2f;
                            }
                        }
                        editingArc.SweepAngle = newEnd - startAngle;
                    }
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Undo-recording variant: clones the arc before the drag and appends a before/after
        /// command to the caller's list only when MoveHotspots reports an editable arc.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape original = editingArc.Clone();
            if (MoveHotspots(dx, dy))
            {
                ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// Applies the same drag as the overload above but records no undo command anywhere.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            MoveHotspots(dx, dy);
        }

        /// <summary>
        /// Toggles every hotspot OnHotspot reports under (x, y), then trims SelectedHotspots from
        /// the end until at most one remains, keeping the OR decoding in MoveHotspots valid.
        /// Hotspots can overlap: with start angle 0 the start point equals the major end, so one
        /// click toggles both 2 and 6 before the trim. The indices passed match the EditState
        /// values.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool result = false;
            if (IsShapeEditable(editingArc))
            {
                float startAngle = editingArc.StartAngle;
                float sweepAngle = editingArc.SweepAngle;
                float rotationAngle = editingArc.RotationAngle;
                IxtadorPoint center = editingArc.Center;
                float majorRadius = editingArc.MajorRadius;
                float minorRadius = editingArc.Ratio * majorRadius;
                IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
                IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
                IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
                IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
                double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
                double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
                double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
                double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
                IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
                IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
                if (OnHotspot(x, y, majorEnd))
                {
                    ToggleHotspot(2);
                    result = true;
                }
                if (OnHotspot(x, y, minorEnd))
                {
                    ToggleHotspot(3);
                    result = true;
                }
                if (OnHotspot(x, y, majorStart))
                {
                    ToggleHotspot(4);
                    result = true;
                }
                if (OnHotspot(x, y, minorStart))
                {
                    ToggleHotspot(5);
                    result = true;
                }
                if (OnHotspot(x, y, center))
                {
                    ToggleHotspot(1);
                    result = true;
                }
                if (OnHotspot(x, y, startPoint))
                {
                    ToggleHotspot(6);
                    result = true;
                }
                if (OnHotspot(x, y, endPoint))
                {
                    ToggleHotspot(7);
                    result = true;
                }
                // Trimming removes the most recently listed entries, so which of several toggled
                // hotspots survives depends on the order ToggleHotspot leaves them in.
                while (SelectedHotspotCount > 1)
                {
                    SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                }
            }
            return result;
        }

        /// <summary>
        /// Press selection: with nothing selected it adds the first hotspot under the pointer in
        /// the order centre, major end, minor end, major start, minor start, start, end; with one
        /// selected it only reports whether the pointer is on that same hotspot. With two or more
        /// selected it returns false and changes nothing.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            bool result = false;
            if (IsShapeEditable(editingArc))
            {
                float startAngle = editingArc.StartAngle;
                float sweepAngle = editingArc.SweepAngle;
                float rotationAngle = editingArc.RotationAngle;
                IxtadorPoint center = editingArc.Center;
                float majorRadius = editingArc.MajorRadius;
                float minorRadius = editingArc.Ratio * majorRadius;
                IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
                IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
                IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
                IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
                double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
                double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
                double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
                double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
                IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
                IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
                // The else-if chain adds at most one index, so overlapping hotspots resolve by
                // this order: a start point lying on the major end is selected as the major end.
                if (SelectedHotspots.Count == 0)
                {
                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, center))
                    {
                        AddHotspot(1);
                        result = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, majorEnd))
                    {
                        AddHotspot(2);
                        result = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, minorEnd))
                    {
                        AddHotspot(3);
                        result = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, majorStart))
                    {
                        AddHotspot(4);
                        result = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, minorStart))
                    {
                        AddHotspot(5);
                        result = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, startPoint))
                    {
                        AddHotspot(6);
                        result = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, endPoint))
                    {
                        AddHotspot(7);
                        result = true;
                    }
                    while (SelectedHotspotCount > 1)
                    {
                        SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                    }
                }
                else if (SelectedHotspots.Count == 1)
                {
                    // The same priority order decides which hotspot a press means, so only the
                    // first hit is compared. Example: with the start point on the major end and
                    // index 6 selected, a press there matches the major end first and returns
                    // false.
                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, center))
                    {
                        if (SelectedHotspots[0].Index == 1)
                        {
                            result = true;
                        }
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, majorEnd))
                    {
                        if (SelectedHotspots[0].Index == 2)
                        {
                            result = true;
                        }
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, minorEnd))
                    {
                        if (SelectedHotspots[0].Index == 3)
                        {
                            result = true;
                        }
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, majorStart))
                    {
                        if (SelectedHotspots[0].Index == 4)
                        {
                            result = true;
                        }
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, minorStart))
                    {
                        if (SelectedHotspots[0].Index == 5)
                        {
                            result = true;
                        }
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, startPoint))
                    {
                        if (SelectedHotspots[0].Index == 6)
                        {
                            result = true;
                        }
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, endPoint))
                    {
                        if (SelectedHotspots[0].Index == 7)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Draws only the selected hotspot in the selected-hotspot colour, decoding the selection
        /// the same way as MoveHotspots; with nothing selected, or an OR that matches no case,
        /// nothing is drawn. Both arrows use the orientation DrawHotspots gives a positive sweep,
        /// whatever the sweep's sign.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int color = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float sizeInPixel = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            float startAngle = editingArc.StartAngle;
            float sweepAngle = editingArc.SweepAngle;
            float rotationAngle = editingArc.RotationAngle;
            IxtadorPoint center = editingArc.Center;
            float majorRadius = editingArc.MajorRadius;
            float minorRadius = editingArc.Ratio * majorRadius;
            IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
            IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
            float angle;
            double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
            double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
            double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
            double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
            IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
            IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
            EditState selection = EditState.None;
            for (int i = 0; i < SelectedHotspots.Count; i++)
            {
                selection = (EditState)((int)selection | SelectedHotspots[i].Index);
            }
            if (selection == EditState.Center)
            {
                graphics.DrawHotspot(center, sizeInPixel, color);
            }
            if (selection == EditState.MajorAxisEnd)
            {
                graphics.DrawHotspot(majorEnd, sizeInPixel, color);
            }
            if (selection == EditState.MinorAxisEnd)
            {
                graphics.DrawHotspot(minorEnd, sizeInPixel, color);
            }
            if (selection == EditState.MajorAxisStart)
            {
                graphics.DrawHotspot(majorStart, sizeInPixel, color);
            }
            if (selection == EditState.MinorAxisStart)
            {
                graphics.DrawHotspot(minorStart, sizeInPixel, color);
            }
            if (selection == EditState.StartAngle)
            {
                angle = (float)(System.Math.Atan2(minorRadius * System.Math.Cos(editingArc.StartAngle), -majorRadius * System.Math.Sin(editingArc.StartAngle)) + System.Math.PI);
                graphics.DrawHotspotArrow(startPoint, angle + rotationAngle, sizeInPixel, color);
            }
            if (selection == EditState.EndAngle)
            {
                angle = (float)System.Math.Atan2(minorRadius * System.Math.Cos(editingArc.StartAngle + editingArc.SweepAngle), -majorRadius * System.Math.Sin(editingArc.StartAngle + editingArc.SweepAngle));
                graphics.DrawHotspotArrow(endPoint, angle + rotationAngle, sizeInPixel, color);
            }
        }

        /// <summary>
        /// Previews a drag of (dx, dy) on the selected hotspot without touching the arc: the
        /// branches mirror MoveHotspots but change local copies of centre, radii and angles, and
        /// the final arc is drawn from those copies.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int color = IActionReceiver.Environment.EditableHotspotColor;
            float sizeInPixel = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            float rotationAngle = editingArc.RotationAngle;
            IxtadorPoint center = editingArc.Center;
            float majorRadius = editingArc.MajorRadius;
            float minorRadius = editingArc.Ratio * majorRadius;
            float startAngle = editingArc.StartAngle;
            float sweepAngle = editingArc.SweepAngle;
            float centerX = center.X;
            float centerY = center.Y;
            IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
            IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
            double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
            double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
            double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
            double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
            IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
            IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
            EditState selection = EditState.None;
            for (int i = 0; i < SelectedHotspots.Count; i++)
            {
                selection = (EditState)((int)selection | SelectedHotspots[i].Index);
            }
            // With nothing selected the arc is drawn as stored, with the centre and four axis
            // hotspots but no angle arrows, and the method returns early.
            if (selection == EditState.None)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawEllipticalArc(centerX, centerY, majorRadius, minorRadius / majorRadius, rotationAngle, startAngle, sweepAngle);
                graphics.DrawHotspot(center, sizeInPixel, color);
                graphics.DrawHotspot(majorEnd, sizeInPixel, color);
                graphics.DrawHotspot(minorEnd, sizeInPixel, color);
                graphics.DrawHotspot(majorStart, sizeInPixel, color);
                graphics.DrawHotspot(minorStart, sizeInPixel, color);
                return;
            }
            IxtadorPoint movedPoint = new IxtadorPoint();
            IxtadorPoint projected = new IxtadorPoint();
            if (selection == EditState.Center)
            {
                centerX += dx;
                centerY += dy;
            }
            else if (selection == EditState.MajorAxisEnd)
            {
                movedPoint.SetLocation(majorEnd.X + dx, majorEnd.Y + dy);
                projected = IxtadorMath.ProjectOnAxis(center, rotationAngle, movedPoint);
                majorRadius = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected));
            }
            else if (selection == EditState.MinorAxisEnd)
            {
                movedPoint.SetLocation(minorEnd.X + dx, minorEnd.Y + dy);
                projected = IxtadorMath.ProjectOnAxis(center, (float)System.Math.PI / 2f + rotationAngle, movedPoint);
                minorRadius = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected));
            }
            else if (selection == EditState.MajorAxisStart)
            {
                movedPoint.SetLocation(majorStart.X + dx, majorStart.Y + dy);
                projected = IxtadorMath.ProjectOnAxis(center, (float)System.Math.PI + rotationAngle, movedPoint);
                majorRadius = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected));
            }
            else if (selection == EditState.MinorAxisStart)
            {
                movedPoint.SetLocation(minorStart.X + dx, minorStart.Y + dy);
                projected = IxtadorMath.ProjectOnAxis(center, (float)System.Math.PI * 3f / 2f + rotationAngle, movedPoint);
                minorRadius = System.Math.Abs(IxtadorMath.Distance(editingArc.Center, projected));
            }
            else if (selection == EditState.StartAngle)
            {
                // This preview also overwrites the referenceEndPoint field, the same one
                // AdjustStartAngle reads, with the end point as currently stored.
                startPoint.Offset(dx, dy);
                float angle = IxtadorMath.Angle(center, startPoint);
                referenceEndPoint = new IxtadorPoint();
                referenceEndPoint.Assign(endPoint);
                AdjustStartAngle(angle, ref startAngle, ref sweepAngle, ref rotationAngle);
                float ratio = editingArc.Ratio;
                if (ratio == 0f)
                {
                    ratio = 1f;
                }
                float newStart = (float)System.Math.Atan2(System.Math.Sin(startAngle), System.Math.Cos(startAngle) * ratio);
                float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                if (sweepAngle > 0f)
                {
                    while (newEnd < newStart)
                    {
                        newEnd += (float)System.Math.PI * 2f;
                    }
                }
                else
                {
                    while (newEnd > newStart)
                    {
                        newEnd -= (float)System.Math.PI * 2f;
                    }
                }
                startAngle = newStart;
                sweepAngle = newEnd - newStart;
                // A radius line from the centre to the new start point marks the angle being set;
                // centerX and centerY are unmoved in this branch.
                double lineEndX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
                double lineEndY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawLine(centerX, centerY, (float)lineEndX, (float)lineEndY);
            }
            else if (selection == EditState.EndAngle)
            {
                // The end preview keeps the stored start and recomputes only the sweep, then draws
                // a radius line to the new end point.
                endPoint.Offset(dx, dy);
                AdjustEndAngle(IxtadorMath.Angle(center, endPoint), startAngle, ref sweepAngle, ref rotationAngle);
                float ratio = editingArc.Ratio;
                if (ratio == 0f)
                {
                    ratio = 1f;
                }
                float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                if (sweepAngle > 0f)
                {
                    while (newEnd < startAngle)
                    {
                        newEnd += (float)System.Math.PI * 2f;
                    }
                }
                else
                {
                    while (newEnd > startAngle)
                    {
                        newEnd -= (float)System.Math.PI * 2f;
                    }
                }
                sweepAngle = newEnd - startAngle;
                double lineEndX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
                double lineEndY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawLine(centerX, centerY, (float)lineEndX, (float)lineEndY);
            }
            // The preview arc is drawn from the local copies, so any of the branches above is
            // reflected in this one call.
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawEllipticalArc(centerX, centerY, majorRadius, minorRadius / majorRadius, rotationAngle, startAngle, sweepAngle);
            // DrawHotspots reads the stored arc, so the hotspots stay at their pre-drag positions
            // while the preview arc moves.
            DrawHotspots(graphics);
        }

        /// <summary>
        /// Hit test for the curve: true when the nearest arc point is within half the selection
        /// distance, converted from pixels to drawing units. Example: a selection distance of 10
        /// pixels tolerates 5 pixels of pixel-equivalent distance.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            if (editingArc.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance / 2f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any of the seven hotspots is under (x, y); every hotspot is checked with no
        /// early exit, and the result ignores selection and state.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool result = false;
            float rotationAngle = editingArc.RotationAngle;
            float startAngle = editingArc.StartAngle;
            float sweepAngle = editingArc.SweepAngle;
            IxtadorPoint center = editingArc.Center;
            float majorRadius = editingArc.MajorRadius;
            float minorRadius = editingArc.Ratio * majorRadius;
            IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
            IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
            IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
            double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
            double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
            double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
            double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
            IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
            IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
            if (OnHotspot(x, y, majorEnd))
            {
                result = true;
            }
            if (OnHotspot(x, y, minorEnd))
            {
                result = true;
            }
            if (OnHotspot(x, y, majorStart))
            {
                result = true;
            }
            if (OnHotspot(x, y, minorStart))
            {
                result = true;
            }
            if (OnHotspot(x, y, startPoint))
            {
                result = true;
            }
            if (OnHotspot(x, y, endPoint))
            {
                result = true;
            }
            if (OnHotspot(x, y, center))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Moves the whole arc by (dx, dy) and appends the before/after command to the caller's
        /// list; a non-editable arc is left alone and nothing is added.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(editingArc))
            {
                IxtadorShape original = editingArc.Clone();
                editingArc.Move(dx, dy);
                ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// Preview for a whole-shape move: the arc as stored but with its centre shifted by the
        /// offset; nothing is drawn for a non-editable arc.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(editingArc))
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawEllipticalArc(editingArc.Center.X + dx, editingArc.Center.Y + dy, editingArc.MajorRadius, editingArc.Ratio, editingArc.RotationAngle, editingArc.StartAngle, editingArc.SweepAngle);
            }
        }

        /// <summary>
        /// Applies a finished interactive rotation around RotationRefPoint as one undo step and
        /// sets Done. The clone is taken after the token is issued but before Rotate, so the
        /// command still holds the pre-rotation arc.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            state = EditState.Done;
            ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(32205));
            IxtadorShape original = editingArc.Clone();
            editingArc.Rotate(rotationAngle, RotationRefPoint);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            editingArc.InvalidateShape();
            IActionReceiver.ShapePropertyChanged(editingArc);
            ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
            actionToken.AddCommand(command);
            IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        /// <summary>
        /// Previews a rotation by turning only the centre about rotationRefPoint and adding the
        /// angle to the arc's own rotation; start and sweep are relative to the major axis, so they
        /// stay as stored. Example: centre (10,0), reference (0,0) and angle π/2 give centre
        /// (0,10).
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int lineColor = IActionReceiver.Environment.EditingShapeColor;
            float cos = (float)System.Math.Cos(rotationAngle);
            float sin = (float)System.Math.Sin(rotationAngle);
            float centerX = editingArc.Center.X;
            float centerY = editingArc.Center.Y;
            // Expanded form of ref + R(angle)(p − ref): x cos − y sin plus ref.X (1 − cos) + ref.Y
            // sin, and the matching expression for y.
            float rotatedX = centerX * cos - centerY * sin + rotationRefPoint.X * (1f - cos) + rotationRefPoint.Y * sin;
            float rotatedY = centerY * cos + centerX * sin + rotationRefPoint.Y * (1f - cos) - rotationRefPoint.X * sin;
            graphics.SetDrawingColor(lineColor);
            graphics.DrawEllipticalArc(rotatedX, rotatedY, editingArc.MajorRadius, editingArc.Ratio, editingArc.RotationAngle + rotationAngle, editingArc.StartAngle, editingArc.SweepAngle);
        }

        /// <summary>
        /// Rotation inside a multi-shape operation: the arc is rotated about the caller's reference
        /// point and the before/after command goes into the caller's list instead of a token of its
        /// own.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (!IsShapeEditable(editingArc) || !ShapeRotatable)
            {
                return;
            }
            IxtadorShape original = editingArc.Clone();
            editingArc.Rotate(rotationAngle, rotationRefPoint);
            ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
            undoCommands.Add(command);
        }

        /// <summary>
        /// Paints the action layer for the current state. Idle and Done show the stored arc, a
        /// dashed full ellipse, every hotspot, the rotation hotspots and the boundary; Rotating
        /// shows only the rotation hotspots; every other state previews the pending edit and then
        /// draws the preview arc, its dashed full ellipse and the hotspots.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            float startAngle = editingArc.StartAngle;
            float sweepAngle = editingArc.SweepAngle;
            float rotationAngle = editingArc.RotationAngle;
            IxtadorPoint center = editingArc.Center;
            float majorRadius = editingArc.MajorRadius;
            float minorRadius = editingArc.Ratio * majorRadius;
            float centerX = center.X;
            float centerY = center.Y;
            if (state == EditState.None || state == EditState.Done)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(editingArc);
                graphics.EnableDashMode();
                // The dashed outline is the complete ellipse from 0 to 2π, so the part the arc
                // leaves out stays visible as a guide.
                graphics.DrawEllipticalArc(centerX, centerY, majorRadius, editingArc.Ratio, rotationAngle, 0f, (float)System.Math.PI * 2f);
                graphics.DisableDashMode();
                DrawHotspots(graphics);
                DrawRotationSupportedHotspots(graphics, false);
                DrawEditingShapeBoundary(graphics, editingArc);
                return;
            }
            if (state == EditState.Rotating)
            {
                DrawRotationSupportedHotspots(graphics, true);
                return;
            }
            // Previews mirror the commit paths: a major-axis length replaces the major radius
            // while the minor radius is kept, a minor-axis length replaces the minor radius, and
            // angles go through the same Adjust and atan2 steps as OnAngleActionCompleted, applied
            // to the live AcquiredAngle.
            switch (state)
            {
                case EditState.MajorAxisEnd:
                    majorRadius = lengthAction.AcquiredLength;
                    break;
                case EditState.MinorAxisEnd:
                    minorRadius = lengthAction.AcquiredLength;
                    break;
                case EditState.MajorAxisStart:
                    majorRadius = lengthAction.AcquiredLength;
                    break;
                case EditState.MinorAxisStart:
                    minorRadius = lengthAction.AcquiredLength;
                    break;
                case EditState.StartAngle:
                    {
                        // Uses whatever referenceEndPoint holds; MouseDown set it to the end point
                        // when the prompt began and does not reset it while an angle prompt is
                        // open.
                        AdjustStartAngle(angleAction.AcquiredAngle, ref startAngle, ref sweepAngle, ref rotationAngle);
                        float ratio = editingArc.Ratio;
                        if (ratio == 0f)
                        {
                            ratio = 1f;
                        }
                        float newStart = (float)System.Math.Atan2(System.Math.Sin(startAngle), System.Math.Cos(startAngle) * ratio);
                        float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                        if (sweepAngle > 0f)
                        {
                            while (newEnd < newStart)
                            {
                                newEnd += (float)System.Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (newEnd > newStart)
                            {
                                newEnd -= (float)System.Math.PI * 2f;
                            }
                        }
                        startAngle = newStart;
                        sweepAngle = newEnd - newStart;
                        double lineEndX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
                        double lineEndY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
                        graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                        graphics.DrawLine(centerX, centerY, (float)lineEndX, (float)lineEndY);
                        break;
                    }
                case EditState.EndAngle:
                    {
                        AdjustEndAngle(angleAction.AcquiredAngle, startAngle, ref sweepAngle, ref rotationAngle);
                        float ratio = editingArc.Ratio;
                        if (ratio == 0f)
                        {
                            ratio = 1f;
                        }
                        float newEnd = (float)System.Math.Atan2(System.Math.Sin(sweepAngle + startAngle), System.Math.Cos(sweepAngle + startAngle) * ratio);
                        if (sweepAngle > 0f)
                        {
                            while (newEnd < startAngle)
                            {
                                newEnd += (float)System.Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (newEnd > startAngle)
                            {
                                newEnd -= (float)System.Math.PI * 2f;
                            }
                        }
                        sweepAngle = newEnd - startAngle;
                        double lineEndX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
                        double lineEndY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
                        graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                        graphics.DrawLine(centerX, centerY, (float)lineEndX, (float)lineEndY);
                        break;
                    }
                // Centre and body drags share this preview: both shift the centre by the pointer's
                // travel since the press, as tracked by MouseMove.
                case EditState.MovingShape:
                case EditState.Center:
                    {
                        float offsetX = moveCurrentPoint.X - moveStartPoint.X;
                        float offsetY = moveCurrentPoint.Y - moveStartPoint.Y;
                        centerX += offsetX;
                        centerY += offsetY;
                        break;
                    }
            }
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            // The ratio is rebuilt from the possibly changed radii: a major of 20 with a minor of
            // 5 draws ratio 0.25, matching what the major-axis commit would store.
            graphics.DrawEllipticalArc(centerX, centerY, majorRadius, minorRadius / majorRadius, rotationAngle, startAngle, sweepAngle);
            graphics.EnableDashMode();
            graphics.DrawEllipticalArc(centerX, centerY, majorRadius, minorRadius / majorRadius, rotationAngle, 0f, (float)System.Math.PI * 2f);
            graphics.DisableDashMode();
            DrawHotspots(graphics);
        }

        /// <summary>
        /// Escape cancels any non-idle state: it terminates the sub-action that state says is open,
        /// returns to None, restores the selecting cursor, repaints the action layer and raises
        /// completion. Escape while idle is left unhandled; any other key goes to Nudge with the
        /// arc.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (state != EditState.None)
                {
                    // Rotating, MovingShape and Done have no open sub-action, so for them Escape
                    // only resets the state and cursor.
                    if (state == EditState.MajorAxisEnd || state == EditState.MinorAxisEnd || state == EditState.MajorAxisStart || state == EditState.MinorAxisStart)
                    {
                        lengthAction.Terminate();
                    }
                    else if (state == EditState.Center)
                    {
                        pointAction.Terminate();
                    }
                    else if (state == EditState.StartAngle || state == EditState.EndAngle)
                    {
                        angleAction.Terminate();
                    }
                    state = EditState.None;
                    IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    PerformActionCompleted(new ActionResultEventArgs(true));
                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                Nudge(keyEventArgs, editingArc);
            }
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Starts an edit from a press. While an angle prompt is open the press is only marked
        /// handled. On a left press over an editable, idle arc it hit-tests in priority order:
        /// rotation, start, end, major end, minor end, major start, minor start, centre, then the
        /// curve itself; the first hit sets state and, for hotspots, snaps the cursor there and
        /// opens the matching sub-action. base.MouseDown runs on every path.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            // Reset on mouse-down unless an angle prompt is active. The idle branch below replaces
            // it with the current end point, which start-angle edits use.
            if (state != EditState.StartAngle && state != EditState.EndAngle)
            {
                referenceEndPoint = new IxtadorPoint();
            }
            // During an angle prompt the press is claimed here and nothing else in this method
            // changes.
            if (state == EditState.StartAngle || state == EditState.EndAngle)
            {
                mouseEventArgs.Handled = true;
            }
            else if (IsShapeEditable(editingArc) && mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (state == EditState.None)
                {
                    float startAngle = editingArc.StartAngle;
                    float sweepAngle = editingArc.SweepAngle;
                    float rotationAngle = editingArc.RotationAngle;
                    IxtadorPoint center = editingArc.Center;
                    float majorRadius = editingArc.MajorRadius;
                    float minorRadius = editingArc.Ratio * majorRadius;
                    IxtadorPoint majorEnd = new IxtadorPoint((float)(center.X + majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y + majorRadius * System.Math.Sin(rotationAngle)));
                    IxtadorPoint minorEnd = new IxtadorPoint((float)(center.X - minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y + minorRadius * System.Math.Cos(rotationAngle)));
                    IxtadorPoint majorStart = new IxtadorPoint((float)(center.X - majorRadius * System.Math.Cos(rotationAngle)), (float)(center.Y - majorRadius * System.Math.Sin(rotationAngle)));
                    IxtadorPoint minorStart = new IxtadorPoint((float)(center.X + minorRadius * System.Math.Sin(rotationAngle)), (float)(center.Y - minorRadius * System.Math.Cos(rotationAngle)));
                    double startX = center.X + majorRadius * System.Math.Cos(startAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle) * System.Math.Sin(rotationAngle);
                    double startY = center.Y + majorRadius * System.Math.Cos(startAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle) * System.Math.Cos(rotationAngle);
                    double endX = center.X + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Cos(rotationAngle) - minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Sin(rotationAngle);
                    double endY = center.Y + majorRadius * System.Math.Cos(startAngle + sweepAngle) * System.Math.Sin(rotationAngle) + minorRadius * System.Math.Sin(startAngle + sweepAngle) * System.Math.Cos(rotationAngle);
                    IxtadorPoint startPoint = new IxtadorPoint((float)startX, (float)startY);
                    IxtadorPoint endPoint = new IxtadorPoint((float)endX, (float)endY);
                    // Saved for AdjustStartAngle, so a start-angle edit begun by this press keeps
                    // this end fixed.
                    referenceEndPoint = endPoint;
                    // Rotation is tried first, so a press CanRotate accepts never reaches the
                    // hotspot tests below.
                    if (CanRotate(mouseEventArgs))
                    {
                        state = EditState.Rotating;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, startPoint))
                    {
                        IActionReceiver.SetCursorPosition(startPoint.X, startPoint.Y);
                        state = EditState.StartAngle;
                        // The handler is subscribed and the prompt pushed before Initialize; it is
                        // anchored at the centre with a reference point one unit along +x.
                        angleAction = IActionReceiver.CreateAngleGettingAction();
                        angleAction.ActionCompleted += OnAngleActionCompleted;
                        IActionReceiver.PushAction(angleAction);
                        angleAction.Initialize(IActionReceiver, center, new IxtadorPoint(center.X + 1f, center.Y));
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, endPoint))
                    {
                        IActionReceiver.SetCursorPosition(endPoint.X, endPoint.Y);
                        state = EditState.EndAngle;
                        angleAction = IActionReceiver.CreateAngleGettingAction();
                        angleAction.ActionCompleted += OnAngleActionCompleted;
                        IActionReceiver.PushAction(angleAction);
                        angleAction.Initialize(IActionReceiver, center, new IxtadorPoint(center.X + 1f, center.Y));
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, majorEnd))
                    {
                        IActionReceiver.SetCursorPosition(majorEnd.X, majorEnd.Y);
                        state = EditState.MajorAxisEnd;
                        lengthAction = IActionReceiver.CreateLengthGettingAction();
                        lengthAction.ActionCompleted += OnLengthActionCompleted;
                        EventHandler<LengthValidationEventArgs> validationRoutine = ValidateLength;
                        IActionReceiver.PushAction(lengthAction);
                        // The prompt measures from the centre in the direction of the clicked axis
                        // end, and ValidateLength rejects lengths that are tiny relative to the
                        // major radius.
                        lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle, true, validationRoutine);
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, minorEnd))
                    {
                        IActionReceiver.SetCursorPosition(minorEnd.X, minorEnd.Y);
                        state = EditState.MinorAxisEnd;
                        lengthAction = IActionReceiver.CreateLengthGettingAction();
                        lengthAction.ActionCompleted += OnLengthActionCompleted;
                        EventHandler<LengthValidationEventArgs> validationRoutine2 = ValidateLength;
                        IActionReceiver.PushAction(lengthAction);
                        lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle + (float)System.Math.PI / 2f, true, validationRoutine2);
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, majorStart))
                    {
                        IActionReceiver.SetCursorPosition(majorStart.X, majorStart.Y);
                        state = EditState.MajorAxisStart;
                        lengthAction = IActionReceiver.CreateLengthGettingAction();
                        lengthAction.ActionCompleted += OnLengthActionCompleted;
                        EventHandler<LengthValidationEventArgs> validationRoutine3 = ValidateLength;
                        IActionReceiver.PushAction(lengthAction);
                        lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle + (float)System.Math.PI, true, validationRoutine3);
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, minorStart))
                    {
                        IActionReceiver.SetCursorPosition(minorStart.X, minorStart.Y);
                        state = EditState.MinorAxisStart;
                        lengthAction = IActionReceiver.CreateLengthGettingAction();
                        lengthAction.ActionCompleted += OnLengthActionCompleted;
                        EventHandler<LengthValidationEventArgs> validationRoutine4 = ValidateLength;
                        IActionReceiver.PushAction(lengthAction);
                        lengthAction.Initialize(IActionReceiver, editingArc.Center, rotationAngle + (float)System.Math.PI * 3f / 2f, true, validationRoutine4);
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, center))
                    {
                        // A centre press records press points for Draw's drag preview, while the
                        // committed value comes from pointAction when it completes.
                        moveStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        moveCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        IActionReceiver.SetCursorPosition(center.X, center.Y);
                        state = EditState.Center;
                        pointAction = IActionReceiver.CreatePointGettingAction();
                        pointAction.ActionCompleted += OnPointActionCompleted;
                        IActionReceiver.PushAction(pointAction);
                        // The prompt gets a clone, so the arc's own Center object is not handed to
                        // it.
                        pointAction.Initialize(IActionReceiver, editingArc.Center.Clone());
                    }
                    else
                    {
                        // Shift held, or a press away from the curve, leaves the state idle so the
                        // press is not claimed.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == 0 && OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            state = EditState.MovingShape;
                            moveStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            moveCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        }
                        else
                        {
                            state = EditState.None;
                        }
                    }
                }
                // Claimed only if a mode started; in a non-idle state such as Done, a left press
                // on an editable arc skips hit-testing and is simply marked handled.
                mouseEventArgs.Handled = state != EditState.None;
            }
            else if (state == EditState.Done)
            {
                // Reached for a press that is not a left press on an editable arc; it clears Done
                // so a later left press can hit-test again.
                state = EditState.None;
                mouseEventArgs.Handled = true;
            }
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Tracks drags for Draw's preview, picks the cursor, marks the event handled and repaints
        /// the action layer on every move.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            // Only the body and centre drags track the pointer; the other states take their values
            // from their sub-actions.
            if (state == EditState.MovingShape || state == EditState.Center)
            {
                moveCurrentPoint.SetLocation(mouseEventArgs.X, mouseEventArgs.Y);
            }
            // && binds tighter than ||, so the move cursor shows when idle over the curve but off
            // every hotspot, or at any time during a body drag.
            if (OnShape(mouseEventArgs.X, mouseEventArgs.Y) && (!OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) && state == EditState.None) || state == EditState.MovingShape)
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            mouseEventArgs.Handled = true;
            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Commits a body drag only; every other state, including a centre drag, is left to its
        /// sub-action or ignored. The offset is the release point minus the press point, so a press
        /// at (5,5) and a release at (8,9) move the arc by (3,4); a zero offset records nothing.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (state != EditState.MovingShape)
            {
                return;
            }
            // State returns to None before the commit, so the drag ends even when the offset is
            // zero.
            state = EditState.None;
            float offsetX = mouseEventArgs.X - moveStartPoint.X;
            float offsetY = mouseEventArgs.Y - moveStartPoint.Y;
            if (!(offsetX == 0f) || !(offsetY == 0f))
            {
                // Cloned before Move so the undo command holds the pre-move arc.
                IxtadorShape original = editingArc.Clone();
                ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, StringTable.Get(33240));
                editingArc.Move(offsetX, offsetY);
                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                editingArc.InvalidateShape();
                IActionReceiver.ShapePropertyChanged(editingArc);
                ICommand command = CreateShapePropertyChangedCmd(original, editingArc);
                actionToken.AddCommand(command);
                IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Shuts the action down from outside: ends the open sub-action as Escape does, resets to
        /// None and the selecting cursor, and raises completion with a second false flag. Unlike
        /// Escape it runs in every state, including None, and does not repaint.
        /// </summary>
        public override void Terminate()
        {
            if (state == EditState.MajorAxisEnd || state == EditState.MinorAxisEnd || state == EditState.MajorAxisStart || state == EditState.MinorAxisStart)
            {
                lengthAction.Terminate();
            }
            else if (state == EditState.Center)
            {
                pointAction.Terminate();
            }
            else if (state == EditState.StartAngle || state == EditState.EndAngle)
            {
                angleAction.Terminate();
            }
            state = EditState.None;
            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            PerformActionCompleted(new ActionResultEventArgs(true, false));
        }
    }
}
