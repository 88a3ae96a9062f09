/*
 * Breaks one line, polyline or elliptical arc on the canvas into pieces. It runs as a small state
 * machine that chains sub-actions supplied by the IActionReceiver host. Initialize starts a
 * shape-picking sub-action, and its completion handler starts a point-picking sub-action. That
 * point either splits the shape where it lies or, when it lies off the shape, starts a second
 * point pick whose two points form a cutting segment. A successful split is committed under an
 * undo/redo token by inserting the pieces, deleting the picked shape and raising ActionCompleted;
 * the handlers share the sub-action fields and actionState and re-read the picked shape from
 * shapeGettingAction.AcquiredShapes at each step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms;
using Ixtador.Forms.Cad.Operation;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;


namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Implements IAction so the host can forward drawing, keyboard and mouse events to it; the
    /// geometric split helpers are static and use no instance state, while the event handlers carry
    /// the state of the running command.
    /// </summary>
    public class BreakingAction : IAction
    {
        /// <summary>
        /// Host canvas stored by Initialize; the handlers and SplitShapeAtPoint dereference it, so
        /// Initialize has to run before events reach this action.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Sub-action for shape selection.
        /// </summary>
        private ShapeGettingAction shapeGettingAction;

        /// <summary>
        /// Sub-action for point selection.
        /// </summary>
        private PointGettingAction firstPointGettingAction;

        /// <summary>
        /// Sub-action for point selection.
        /// </summary>
        private PointGettingAction secondPointGettingAction;

        /// <summary>
        /// Reference point for the dynamic rubber band drag-box
        /// </summary>
        private IxtadorPoint dragBoxReferencePoint;

        /// <summary>
        /// Steps of the command: Initialize and a rejected shape pick set ShapeGettingState, an
        /// accepted shape sets FirstPointGettingState, an off-shape first point sets
        /// SecondPointGettingState, and a committed split or a no-change outcome sets
        /// CompletedState. Draw, MouseMove, KeyDown and Terminate branch on it.
        /// </summary>
        private enum ActionState
        {
            ShapeGettingState,
            FirstPointGettingState,
            FirstPointGotState,
            SecondPointGettingState,
            SecondPointGotState,
            CompletedState
        }

        /// <summary>
        /// Current step; it decides which sub-action Escape or Terminate shuts down and what Draw
        /// and MouseMove render.
        /// </summary>
        private ActionState actionState;

        /// <summary>
        /// Draw delegates to it first whenever it is set.
        /// </summary>
        private IAction preDraggingAction;

        /// <summary>
        /// Scratch flag for MouseMove: true when the reported shape is locked or sits in a locked
        /// layer, which selects the ClosedHand cursor over the Selecting one.
        /// </summary>
        bool canDegist;
        /// <summary>
        /// Does no work; the action stays inert until Initialize receives the host.
        /// </summary>
        public BreakingAction()
        {

        }

        /// <summary>
        /// Handles the end of shape picking. The finished sub-action is removed from the host
        /// first. When the pick is not canceled and the first acquired shape is unlocked and of an
        /// accepted type, the flow moves to first-point picking. Otherwise a fresh shape-picking
        /// sub-action is built with the same settings as in Initialize, so the user is asked again.
        /// A canceled pick only removes the sub-action and leaves actionState unchanged.
        /// </summary>
        void shapeGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(shapeGettingAction);
            // Set to true once the shape is accepted and the point step has started, which
            // suppresses the re-pick block below; it does not end the command.
            bool abort = false;
            if (!e.Canceled)
            {
                List<IxtadorShape> selectedShapes = shapeGettingAction.AcquiredShapes;
                // A null or empty list skips the acceptance test and falls through to the re-pick.
                if (selectedShapes != null && selectedShapes.Count > 0)
                {
                    // A shape that is locked or in a locked layer is rejected, as are types
                    // other than line, polyline and elliptical arc.
                    if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(selectedShapes[0], actionReceiver.Document))
                    {
                        if (selectedShapes[0].Type == IxtadorShapeType.EllipticalArc
                            || selectedShapes[0].Type == IxtadorShapeType.Polyline
                            || selectedShapes[0].Type == IxtadorShapeType.Line)
                        {
                            abort = true;
                            actionState = ActionState.FirstPointGettingState;
                            // A new point sub-action is built for each run of this step; its
                            // completion handler is wired before AddAction and Initialize, the
                            // same order used for every sub-action in this class.
                            firstPointGettingAction = actionReceiver.CreatePointGettingAction();
                            firstPointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(firstPointGettingAction_PointGetCompleted);
                            firstPointGettingAction.Tooltip = actionReceiver.GetLocalizeString(MsgKeys.seletcConnect);
                            actionReceiver.AddAction(firstPointGettingAction);
                            firstPointGettingAction.Initialize(actionReceiver);
                        }
                    }
                }
                if (!abort)
                {
                    actionState = ActionState.ShapeGettingState;
                    // Replaces shapeGettingAction, so the later handlers, Draw and MouseMove read
                    // AcquiredShapes from this new pick.
                    shapeGettingAction = actionReceiver.CreateShapeGettingAction();
                    EventHandler<ShapeValidationEventArgs> shapeValidChecker = new EventHandler<ShapeValidationEventArgs>(target_ShapeValidChecker);
                    shapeGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(shapeGettingAction_ActionCompleted);
                    shapeGettingAction.SelectionTypesEnabled = SelectionType.ShapesOnly;
                    // Click or crossing window with multiple selection off;
                    // target_ShapeValidChecker further trims whatever comes back.
                    shapeGettingAction.ValidSelectionMethod = SelectionMethods.ClickOnTheShape | SelectionMethods.CrossingWindow;
                    shapeGettingAction.MultipleSelectionEnabled = false;
                    shapeGettingAction.Tooltip = actionReceiver.GetLocalizeString(MsgKeys.Str_Entity_Handling);
                    actionReceiver.AddAction(shapeGettingAction);
                    shapeGettingAction.Initialize(actionReceiver, shapeValidChecker);
                }
            }
        }

        /// <summary>
        /// Validator handed to the shape-picking sub-action. It applies the same lock and type test
        /// as shapeGettingAction_ActionCompleted to the first candidate. A rejected candidate
        /// empties the list; an accepted one is kept and every later candidate is removed, leaving
        /// at most one shape. A null or empty list is left untouched.
        /// </summary>
        void target_ShapeValidChecker(object sender, ShapeValidationEventArgs e)
        {
            IList<IxtadorShape> selectedShape = e.SelectedShapeList;
            bool able = false;
            if (selectedShape != null && selectedShape.Count > 0)
            {
                if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(selectedShape[0], actionReceiver.Document))
                {
                    if (selectedShape[0].Type == IxtadorShapeType.EllipticalArc
                        || selectedShape[0].Type == IxtadorShapeType.Polyline
                        || selectedShape[0].Type == IxtadorShapeType.Line)
                    {
                        able = true;
                    }
                }
                if (!able)
                {
                    selectedShape.Clear();
                    return;
                }
                // Walks backward down to index 1 so each RemoveAt leaves lower indices in place;
                // with three candidates it removes index 2, then 1, keeping index 0.
                for (int i = selectedShape.Count - 1; i > 0; i--)
                {
                    selectedShape.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Handles the first picked point, with SplitShapeAtPoint deciding the outcome.
        /// Undetermined (the point is farther from the shape than the selection tolerance) starts a
        /// second point pick for a cutting segment. PartialOut commits the pieces. AllOut (the
        /// point is near the shape but outside its extent) ends the command with no change. A
        /// canceled pick, or an empty AcquiredShapes list, only removes the sub-action.
        /// </summary>
        void firstPointGettingAction_PointGetCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(firstPointGettingAction);
            if (!e.Canceled)
            {
                List<IxtadorShape> pickedShapes = shapeGettingAction.AcquiredShapes;
                if (pickedShapes.Count > 0)
                {
                    IxtadorShape pickedShape = pickedShapes[0];
                    IxtadorPoint breakingPoint = firstPointGettingAction.AcquiredPoint;
                    List<IxtadorShape> splitShapes = new List<IxtadorShape>();
                    // splitShapes is filled only when the result is PartialOut; for the other
                    // results it stays empty.
                    IntersectResult result = SplitShapeAtPoint(pickedShape, breakingPoint, splitShapes);
                    if (result == IntersectResult.Undetermined)
                    {
                        actionState = ActionState.SecondPointGettingState;
                        // Fresh point that MouseMove overwrites with the cursor position and Draw
                        // uses as the free end of the rubber line from the first point.
                        this.dragBoxReferencePoint = new IxtadorPoint();
                        secondPointGettingAction = actionReceiver.CreatePointGettingAction();
                        secondPointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(secondPointGettingAction_PointGetCompleted);
                        secondPointGettingAction.Tooltip = actionReceiver.GetLocalizeString(MsgKeys.Str_Entity_SelectBreakingPoint);
                        actionReceiver.AddAction(secondPointGettingAction);
                        secondPointGettingAction.Initialize(actionReceiver);
                        return;
                    }
                    if (result == IntersectResult.PartialOut)
                    {
                        actionState = ActionState.CompletedState;
                        // The token groups the insertion and deletion into one undo step labelled
                        // with the localized breaking text; it is returned only after
                        // ActionCompleted is raised, so listeners run while the token is still
                        // open.
                        var actToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId,
                                actionReceiver.GetLocalizeString(MsgKeys.Str_Edit_Entity_Breaking));
                        // The picked shape is passed to InsertShapes together with the pieces, so
                        // insertion runs before DeleteShapes removes it.
                        actionReceiver.InsertShapes(pickedShape, splitShapes);
                        actionReceiver.DeleteShapes(pickedShape);
                        actionReceiver.ClearSelectedShapes();
                        actionReceiver.ShapePropertyChanged(splitShapes);
                        actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs(true, true));
                        }
                        actionReceiver.UndoRedoStack.ReturnToken(actToken);
                        return;
                    }
                    if (result == IntersectResult.AllOut)
                    {
                        // Nothing is changed here; ActionCompleted carries false as its second
                        // argument, unlike the true sent after a commit.
                        actionState = ActionState.CompletedState;
                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs(true, false));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Measures the shape-to-point distance in document units and converts it to pixels. The
        /// point counts as on the shape when that pixel distance is within
        /// Environment.SelectionPixelDistance of zero, and the matching type-specific splitter then
        /// fills resultShapes. A point beyond the tolerance, or a shape of another type, yields
        /// Undetermined. For example, with a tolerance of 4 pixels, a point 3 pixels from a line
        /// splits it there, while one 10 pixels away leads to the cutting-segment step.
        /// </summary>
        private IntersectResult SplitShapeAtPoint(IxtadorShape shape, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result = IntersectResult.Undetermined;
            float distance = shape.ShortestDistanceFromPoint(breakingPoint);
            float screenDistance = actionReceiver.DistanceToPixel(distance);

            // The type tests are separate ifs rather than else-if, but a shape has a single Type,
            // so at most one branch assigns result.
            if (shape.Type == IxtadorShapeType.Line)
            {
                if (MathUtil.FloatEq(screenDistance, 0f, actionReceiver.Environment.SelectionPixelDistance))
                {
                    result = SplitLineAtPoint((IxtadorLine)shape, breakingPoint, resultShapes);
                }
                else
                {
                    result = IntersectResult.Undetermined;
                }
            }
            if (shape.Type == IxtadorShapeType.Polyline)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;
                // Closed and open polylines use the same tolerance test but different splitters:
                // opening a ring at one position gives one piece, while an open polyline gives
                // two.
                if (polyline.IsClosed)
                {
                    if (MathUtil.FloatEq(screenDistance, 0f, actionReceiver.Environment.SelectionPixelDistance))
                    {
                        result = SplitClosedPolylineAtPoint(polyline, breakingPoint, resultShapes);
                    }
                    else
                    {
                        result = IntersectResult.Undetermined;
                    }
                }
                else if (MathUtil.FloatEq(screenDistance, 0f, actionReceiver.Environment.SelectionPixelDistance))
                {
                    result = SplitOpenPolylineAtPoint(polyline, breakingPoint, resultShapes);
                }
                else
                {
                    result = IntersectResult.Undetermined;
                }
            }
            if (shape.Type == IxtadorShapeType.EllipticalArc)
            {
                if (MathUtil.FloatEq(screenDistance, 0f, actionReceiver.Environment.SelectionPixelDistance))
                {
                    result = SplitArcAtPoint((IxtadorEllipticalArc)shape, breakingPoint, resultShapes);
                }
                else
                {
                    result = IntersectResult.Undetermined;
                }
            }
            return result;
        }

        /// <summary>
        /// Projects the point onto the infinite line through the end points and takes the foot's
        /// parameter between them. When that parameter lies in 0..1 inclusive, the result is two
        /// clones of the line joined at the foot. Example: for (0,0)-(10,0) and the point (4,2) the
        /// foot is (4,0), giving (0,0)-(4,0) and (4,0)-(10,0). A parameter of exactly 0 or 1 still
        /// splits, producing one zero-length piece. Outside the range the result is AllOut and
        /// resultShapes is untouched.
        /// </summary>
        private static IntersectResult SplitLineAtPoint(IxtadorLine container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result;
            float angle = container.FirstPoint.AngleTo(container.LastPoint);
            IxtadorPoint footPoint = PointUtil.ProjectedPointOnGivenLine(container.FirstPoint, angle, breakingPoint);
            float ratio = footPoint.GetParameter(container.FirstPoint, container.LastPoint);
            if (ratio >= 0f && ratio <= 1f)
            {
                result = IntersectResult.PartialOut;
                IxtadorLine newLine1 = (IxtadorLine)container.Clone();
                IxtadorLine newLine2 = (IxtadorLine)container.Clone();

                // Both end points of each clone are moved explicitly, so the geometry of the
                // pieces comes only from the source line's end points and the foot.
                newLine1.FirstPoint.MoveTo(container.FirstPoint);
                newLine1.LastPoint.MoveTo(footPoint);

                newLine2.FirstPoint.MoveTo(footPoint);
                newLine2.LastPoint.MoveTo(container.LastPoint);

                resultShapes.Add(newLine1);
                resultShapes.Add(newLine2);
            }
            else
            {
                result = IntersectResult.AllOut;
            }
            return result;
        }

        /// <summary>
        /// Picks the nearest segment with SearchSubPolylineIndex, projects onto it as
        /// SplitLineAtPoint does, and splits the vertex list there. Example: vertices P0..P3 with
        /// the foot F on segment 1 give P0,P1,F and F,P2,P3. The foot appears in both lists so the
        /// pieces meet, and every vertex is a new point object, so the pieces share no point
        /// instances.
        /// </summary>
        private static IntersectResult SplitOpenPolylineAtPoint(IxtadorPolyline container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result;
            List<IxtadorPoint> containerPoints = container.Points;
            int index = SearchSubPolylineIndex(container, breakingPoint);
            // index + 1 stays in range because, for an open polyline, SearchSubPolylineIndex
            // returns at most Count - 2.
            float angle = containerPoints[index].AngleTo(containerPoints[index + 1]);
            IxtadorPoint footPoint = PointUtil.ProjectedPointOnGivenLine(containerPoints[index], angle, breakingPoint);
            float ratio = footPoint.GetParameter(containerPoints[index], containerPoints[index + 1]);
            if (ratio >= 0f && ratio <= 1f)
            {
                result = IntersectResult.PartialOut;
                IxtadorPolyline firstPolyline = (IxtadorPolyline)container.Clone();
                IxtadorPolyline secondPolyline = (IxtadorPolyline)container.Clone();
                List<IxtadorPoint> firstPoints = new List<IxtadorPoint>();
                List<IxtadorPoint> secondPoints = new List<IxtadorPoint>();
                // Vertices up to and including the segment's start vertex go to the first piece;
                // those from index + 1 onward go to the second.
                for (int i = 0; i <= index; i++)
                {
                    firstPoints.Add(new IxtadorPoint(containerPoints[i]));
                }
                firstPoints.Add(new IxtadorPoint(footPoint));
                secondPoints.Add(new IxtadorPoint(footPoint));
                for (int i = index + 1; i < containerPoints.Count; i++)
                {
                    secondPoints.Add(new IxtadorPoint(containerPoints[i]));
                }
                firstPolyline.Points = firstPoints;
                secondPolyline.Points = secondPoints;
                resultShapes.Add(firstPolyline);
                resultShapes.Add(secondPolyline);
            }
            else
            {
                result = IntersectResult.AllOut;
            }
            return result;
        }

        /// <summary>
        /// Finds the nearest segment, which may be the closing segment from the last vertex back to
        /// the first, and checks the projection parameter on it. A hit is handed to
        /// SplitPolylineFromMid, which opens the ring at that position into one open polyline.
        /// Example: with four vertices, index 3 tests the segment from P3 to P0.
        /// </summary>
        private static IntersectResult SplitClosedPolylineAtPoint(IxtadorPolyline container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result;
            List<IxtadorPoint> containerPoints = container.Points;
            int index = SearchSubPolylineIndex(container, breakingPoint);
            float angle = containerPoints[index].AngleTo(containerPoints[(index + 1) % containerPoints.Count]);
            float ratio = PointUtil.ProjectedPointOnGivenLine(containerPoints[index], angle, breakingPoint).GetParameter(
                containerPoints[index],
                containerPoints[(index + 1) % containerPoints.Count]);
            if (ratio >= 0f && ratio <= 1f)
            {
                result = IntersectResult.PartialOut;
                // Packs the segment index and parameter in the same form
                // DetectPolylineInAreaAndSplit produces, so the single-cut opener serves both the
                // point path and the cutting-segment path.
                EachSplitData splitData = new EachSplitData();
                splitData.cmd = ratio;
                splitData.index = index;
                SplitPolylineFromMid(container, splitData, resultShapes);
            }
            else
            {
                result = IntersectResult.AllOut;
            }
            return result;
        }

        /// <summary>
        /// Converts the point into the arc's parametric angle and keeps it only if SortUtil finds
        /// it on or inside the arc's range, shifted onto the same turn as StartAngle. A partial
        /// elliptical or circular arc is then cut into two arcs; a full ellipse or circle is
        /// reopened at that angle into a single arc. An angle outside the range, or any other
        /// manipulator type, gives AllOut.
        /// </summary>
        private static IntersectResult SplitArcAtPoint(IxtadorEllipticalArc container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            float radian = GetArcRadian(container, breakingPoint);
            List<float> aldT = new List<float>();
            SortUtil(radian, container.StartAngle, container.SweepAngle, aldT);
            IntersectResult result = IntersectResult.AllOut;
            if (aldT.Count > 0)
            {
                if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc
                    || container.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                {
                    result = SplitArcFromMultiMid(container, resultShapes, aldT);
                }
                else if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse
                    || container.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
                {
                    result = SplitArcFromEnd(container, resultShapes, aldT);
                }
            }
            return result;
        }

        /// <summary>
        /// Rotates the point by minus RotationAngle about the center into the ellipse's own axes,
        /// then returns atan2(y, x * RatioMinorMajor). This recovers the eccentric angle θ of a
        /// point (a cos θ, b sin θ): multiplying x by b/a gives b cos θ, and atan2(b sin θ, b cos
        /// θ) = θ. The result lies in -π..π; SortUtil shifts it onto the arc's turn.
        /// </summary>
        private static float GetArcRadian(IxtadorEllipticalArc elliArc, IxtadorPoint point)
        {
            float sinR = (float)Math.Sin(elliArc.RotationAngle);
            float cosR = (float)Math.Cos(elliArc.RotationAngle);
            float rotatedY = -(point.X - elliArc.CenterPoint.X) * sinR + (point.Y - elliArc.CenterPoint.Y) * cosR;
            float rotatedX = (point.X - elliArc.CenterPoint.X) * cosR + (point.Y - elliArc.CenterPoint.Y) * sinR;
            return (float)Math.Atan2(rotatedY, rotatedX * elliArc.RatioMinorMajor);
        }

        /// <summary>
        /// Handles the second point. The first and second points form a cutting segment that
        /// DetectShapeInAreaAndSplit intersects with the picked shape. PartialOut commits the
        /// pieces the same way the single-point path does; any other outcome completes with no
        /// change. A canceled pick or an empty AcquiredShapes list only removes the sub-action.
        /// </summary>
        private void secondPointGettingAction_PointGetCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(secondPointGettingAction);
            if (!e.Canceled)
            {
                IxtadorPoint referPoint = firstPointGettingAction.AcquiredPoint;
                IxtadorPoint finalPoint = secondPointGettingAction.AcquiredPoint;
                List<IxtadorShape> intersectShapes = new List<IxtadorShape>();

                List<IxtadorShape> pickedShapes = shapeGettingAction.AcquiredShapes;
                if (pickedShapes.Count > 0)
                {
                    IxtadorShape pickedShape = pickedShapes[0];
                    // Both points are read from the point sub-actions, which stay referenced by
                    // their fields after being removed from the host.
                    if (DetectShapeInAreaAndSplit(pickedShape, referPoint, finalPoint, intersectShapes) == IntersectResult.PartialOut)
                    {
                        actionState = ActionState.CompletedState;
                        var actToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId,
                                actionReceiver.GetLocalizeString(MsgKeys.Str_Edit_Entity_Breaking));
                        actionReceiver.InsertShapes(pickedShape, intersectShapes);
                        actionReceiver.DeleteShapes(pickedShape);
                        actionReceiver.ClearSelectedShapes();
                        actionReceiver.ShapePropertyChanged(
                                                    intersectShapes);
                        actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs(true, true));
                        }
                        actionReceiver.UndoRedoStack.ReturnToken(actToken);
                        return;
                    }
                    actionState = ActionState.CompletedState;
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs(true, false));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a temporary line from the two picked points and dispatches on the shape type; a
        /// shape of another type returns AllOut.
        /// </summary>
        private static IntersectResult DetectShapeInAreaAndSplit(IxtadorShape shape, IxtadorPoint referPoint, IxtadorPoint finalPoint, List<IxtadorShape> intersectShapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            IxtadorLine tryLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            tryLine.FirstPoint = referPoint;
            tryLine.LastPoint = finalPoint;

            if (shape.Type == IxtadorShapeType.Line)
            {
                result = DetectLineInAreaAndSplit((IxtadorLine)shape, tryLine, intersectShapes);
            }
            else if (shape.Type == IxtadorShapeType.Polyline)
            {
                result = DetectPolylineInAreaAndSplit((IxtadorPolyline)shape, tryLine, intersectShapes);
            }
            else if (shape.Type == IxtadorShapeType.EllipticalArc)
            {
                result = DetectArcInAreaAndSplit((IxtadorEllipticalArc)shape, tryLine, intersectShapes);
            }
            return result;
        }

        /// <summary>
        /// Outcome of a split attempt: PartialOut means resultShapes received the pieces and AllOut
        /// means no split. Undetermined is produced only by SplitShapeAtPoint, when the point is
        /// too far from the shape to count as on it.
        /// </summary>
        private enum IntersectResult
        {
            PartialOut,
            Undetermined,
            AllOut
        }

        /// <summary>
        /// Says which of the two segments contains the crossing of their infinite lines: both, only
        /// the first argument (container), only the second (line), or neither; parallel lines end
        /// up Apart.
        /// </summary>
        private enum LineIntersectResult
        {
            Intersect,
            IntersectOnContainer,
            IntersectOnLine,
            Apart
        }

        /// <summary>
        /// Splits a line where the cutting segment's line crosses it. Both Intersect and
        /// IntersectOnContainer are accepted, so the crossing has to lie within the shape but may
        /// lie beyond the ends of the drawn cutting segment; the polyline path accepts Intersect
        /// alone. The pieces are two clones joined at the crossing.
        /// </summary>
        private static IntersectResult DetectLineInAreaAndSplit(
            IxtadorLine container, IxtadorLine line, List<IxtadorShape> resultShapes)
        {
            IntersectResult result = IntersectResult.AllOut;

            LineIntersectResult intersectResult;
            float ua;

            intersectResult = DetectLinesIntersect(container, line, out ua);

            if (intersectResult == LineIntersectResult.Intersect
                || intersectResult == LineIntersectResult.IntersectOnContainer)
            {
                result = IntersectResult.PartialOut;

                // ua is the crossing's position along the shape, so interpolating between its end
                // points yields the crossing point itself.
                IxtadorPoint intersectPoint = CalculatePointBetweenPoints(ua, container.FirstPoint, container.LastPoint);
                IxtadorLine newLine1 = (IxtadorLine)container.Clone();
                IxtadorLine newLine2 = (IxtadorLine)container.Clone();

                newLine1.FirstPoint.MoveTo(container.FirstPoint);
                newLine1.LastPoint.MoveTo(intersectPoint);

                newLine2.FirstPoint.MoveTo(intersectPoint);
                newLine2.LastPoint.MoveTo(container.LastPoint);

                resultShapes.Add(newLine1);
                resultShapes.Add(newLine2);
            }
            else
            {
                result = IntersectResult.AllOut;
            }

            return result;
        }

        /// <summary>
        /// Tests each non-degenerate segment against the cutting segment and records every proper
        /// crossing (both parameters in 0..1) as a segment index plus ua. Any hit makes the result
        /// PartialOut and hands the list to the open or closed splitter. Segments are visited in
        /// ascending index, so the list comes out ordered by segment. A straight cut crosses a
        /// straight segment at most once, since collinear segments come out Apart.
        /// </summary>
        private static IntersectResult DetectPolylineInAreaAndSplit(
            IxtadorPolyline container, IxtadorLine line, List<IxtadorShape> resultShapes)
        {

            IntersectResult result = IntersectResult.AllOut;

            List<IxtadorPoint> containerPoints = container.Points;

            // Reused for every segment; its end points are replaced with fresh copies before each
            // test.
            IxtadorLine tryLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            List<EachSplitData> allSplits = new List<EachSplitData>();
            // Check for redundancies. 
            // Maybe, a polyline has some points overlapped with each other
            float ua1 = 0f;
            // A closed polyline has Count segments, so i runs to Count and the last test, with i %
            // Count = 0, covers the closing segment. Example: with four vertices, i = 4 tests P3
            // to P0 and records index 3.
            if (container.IsClosed)
            {
                for (int i = 1; i <= containerPoints.Count; i++)
                {
                    // Consecutive equal vertices would form a zero-length segment with a zero
                    // denominator in the intersection formula; such segments are skipped.
                    if (!containerPoints[i % containerPoints.Count].Equals(containerPoints[i - 1]))
                    {
                        tryLine.FirstPoint = new IxtadorPoint(containerPoints[i - 1]);
                        tryLine.LastPoint = new IxtadorPoint(containerPoints[i % containerPoints.Count]);
                        if (DetectLinesIntersect(tryLine, line, out ua1) == LineIntersectResult.Intersect)
                        {
                            EachSplitData current = new EachSplitData();
                            current.index = i - 1;
                            current.cmd = ua1;
                            allSplits.Add(current);
                        }
                    }
                }
                if (allSplits.Count > 0)
                {
                    result = IntersectResult.PartialOut;
                    SplitClosedPolylineFromMid(container, allSplits, resultShapes);
                }
            }
            else
            {
                // An open polyline has Count - 1 segments, so i stops below Count and i % Count
                // equals i here.
                for (int i = 1; i < containerPoints.Count; i++)
                {
                    if (!containerPoints[i % containerPoints.Count].Equals(containerPoints[i - 1]))
                    {
                        tryLine.FirstPoint = new IxtadorPoint(containerPoints[i - 1]);
                        tryLine.LastPoint = new IxtadorPoint(containerPoints[i % containerPoints.Count]);
                        if (DetectLinesIntersect(tryLine, line, out ua1) == LineIntersectResult.Intersect)
                        {
                            EachSplitData current = new EachSplitData();
                            current.index = i - 1;
                            current.cmd = ua1;
                            allSplits.Add(current);
                        }
                    }
                }
                if (allSplits.Count > 0)
                {
                    result = IntersectResult.PartialOut;
                    SplitOpenPolylineFromMid(container, allSplits, resultShapes);
                }
            }
            return result;
        }

        /// <summary>
        /// Finds where the cutting segment crosses the ellipse, keeps the crossings that fall on
        /// the arc, and splits. limitToLine is set to true in both branches, so only crossings
        /// between the two picked points count. Partial arcs go through SplitArcFromMultiMid, full
        /// ellipses and circles through SplitArcFromEnd; other manipulator types leave the result
        /// AllOut.
        /// </summary>
        private static IntersectResult DetectArcInAreaAndSplit(
                                                          IxtadorEllipticalArc container, IxtadorLine line, List<IxtadorShape> resultShapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            List<float> aldT = new List<float>();
            bool limitToLine = false;

            if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc
                || container.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
            {
                limitToLine = true;
                ArcLineIntersect(container, line, aldT, limitToLine);
                result = SplitArcFromMultiMid(container, resultShapes, aldT);
            }
            else if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse
                || container.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
            {
                limitToLine = true;
                ArcLineIntersect(container, line, aldT, limitToLine);
                result = SplitArcFromEnd(container, resultShapes, aldT);
            }
            return result;
        }

        /// <summary>
        /// Cuts a partial arc at the given angles into Count + 1 arcs: start to first cut, between
        /// consecutive cuts, and last cut to the arc's end. SortUtil has already placed each angle
        /// on the same turn as StartAngle, so each difference is a valid partial sweep. Example:
        /// start 0, sweep π and cuts at π/3 and 2π/3 give three arcs, each with sweep π/3. An empty
        /// list yields AllOut, and the list parameter is reordered in place.
        /// </summary>
        static private
        IntersectResult SplitArcFromMultiMid(IxtadorEllipticalArc container, List<IxtadorShape> resoutShapes, List<float> shapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            // Angles are sorted ascending, then reversed for a negative sweep so they follow the
            // arc's direction of travel from StartAngle.
            shapes.Sort();
            if (container.SweepAngle < 0)
            {
                shapes.Reverse();
            }
            if (shapes.Count > 0)
            {
                // i runs to Count inclusive to emit the trailing piece after the last cut.
                for (int i = 0; i <= shapes.Count; i++)
                {
                    var arc = (IxtadorEllipticalArc)container.Clone();
                    if (i == 0)
                    {
                        arc.StartAngle = container.StartAngle;
                        arc.SweepAngle = shapes[0] - arc.StartAngle;
                    }
                    else if (i == shapes.Count)
                    {
                        arc.StartAngle = shapes[i - 1];
                        arc.SweepAngle = container.StartAngle + container.SweepAngle - arc.StartAngle;
                    }
                    else
                    {
                        arc.StartAngle = shapes[i - 1];
                        arc.SweepAngle = shapes[i] - arc.StartAngle;
                    }
                    resoutShapes.Add(arc);
                }
                result = IntersectResult.PartialOut;
            }
            return result;
        }

        /// <summary>
        /// Reopens a full ellipse or circle. One cut gives one arc that starts at the cut and keeps
        /// the full sweep. Two or more cuts give two arcs built from the first two angles: one
        /// between them and one wrapping round from the second back to the first. Each piece gets
        /// the arc manipulator that matches the source shape's Ellipse or Circle type.
        /// </summary>
        static private
        IntersectResult SplitArcFromEnd(IxtadorEllipticalArc container, List<IxtadorShape> resoutShapes, List<float> shapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            shapes.Sort();
            if (container.SweepAngle < 0)
            {
                shapes.Reverse();
            }
            if (shapes.Count == 1)
            {
                var arc2 = (IxtadorEllipticalArc)container.Clone();
                if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                {
                    arc2.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }
                else if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
                {
                    arc2.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                }
                arc2.StartAngle = shapes[0];
                arc2.SweepAngle = container.SweepAngle;
                resoutShapes.Add(arc2);
                result = IntersectResult.PartialOut;
            }
            else if (shapes.Count > 1)
            {
                var arc1 = (IxtadorEllipticalArc)container.Clone();
                if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                {
                    arc1.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }
                else if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
                {
                    arc1.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                }
                arc1.StartAngle = shapes[0];
                arc1.SweepAngle = shapes[1] - arc1.StartAngle;
                resoutShapes.Add(arc1);

                /*---------------------divider--------------------*/
                var arc2 = (IxtadorEllipticalArc)container.Clone();
                if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                {
                    arc2.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }
                else if (container.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
                {
                    arc2.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                }
                arc2.StartAngle = shapes[1];
                // The first angle is moved by whole turns past the second, in the sweep direction,
                // so the wrap-around piece spans the remaining part of the turn. Example: cuts at
                // π/2 and 3π/2 on a positive circle give arc1 starting at π/2 with sweep π.
                // shapes[0] then becomes 5π/2, so arc2 starts at 3π/2 with sweep π. This changes
                // the caller's list.
                if (container.SweepAngle > 0)
                {
                    while (shapes[0] < shapes[1])
                    {
                        shapes[0] += (float)(2 * Math.PI);
                    }
                }
                else
                {
                    while (shapes[0] > shapes[1])
                    {
                        shapes[0] -= (float)(2 * Math.PI);
                    }
                }
                arc2.SweepAngle = shapes[0] - arc2.StartAngle;
                resoutShapes.Add(arc2);
                result = IntersectResult.PartialOut;
            }
            return result;
        }

        /// <summary>
        /// Cuts an open polyline at a list of crossings ordered by segment (resoutShapes), adding
        /// Count + 1 pieces to resultShapes. Example: vertices P0..P3 with crossings A on segment 0
        /// and B on segment 2 give P0,A then A,P1,P2,B then B,P3. Each border point is recomputed
        /// for each piece, so adjacent pieces hold separate point objects at the same position. The
        /// list has to be non-empty because the first branch reads resoutShapes[0].
        /// </summary>
        static private
              void SplitOpenPolylineFromMid(IxtadorPolyline container, List<EachSplitData> resoutShapes,
                                                      List<IxtadorShape> resultShapes)
        {


            List<IxtadorPoint> containerPoints = container.Points;
            for (int i = 0; i <= resoutShapes.Count; i++)
            {
                List<IxtadorPoint> currentPoints = new List<IxtadorPoint>();
                IxtadorPolyline resultPolyLine = (IxtadorPolyline)container.Clone();
                if (i == 0)
                {
                    //get first half
                    int end = resoutShapes[i].index;
                    IxtadorPoint borderPoint = CalculatePointBetweenPoints(resoutShapes[i].cmd, containerPoints[end], containerPoints[end + 1]);
                    // j runs to end inclusive so the segment's start vertex comes before the
                    // crossing point.
                    for (var j = 0; j <= end; j++)
                    {
                        currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                    }
                    currentPoints.Add(borderPoint);
                }
                else if (i == resoutShapes.Count)
                {
                    //get second half
                    int start = resoutShapes[i - 1].index;
                    // The last piece runs from the last crossing to the final vertex, taking every
                    // vertex after the crossing's segment.
                    int end = containerPoints.Count - 1;
                    IxtadorPoint borderPoint = CalculatePointBetweenPoints(resoutShapes[i - 1].cmd, containerPoints[start], containerPoints[start + 1]);
                    currentPoints.Add(borderPoint);

                    for (var j = start + 1; j <= end; j++)
                    {
                        currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                    }

                }
                else
                {
                    int start = resoutShapes[i - 1].index;
                    int end = resoutShapes[i].index;
                    IxtadorPoint startPoint = CalculatePointBetweenPoints(resoutShapes[i - 1].cmd, containerPoints[start], containerPoints[start + 1]);
                    IxtadorPoint endPoint = CalculatePointBetweenPoints(resoutShapes[i].cmd, containerPoints[end], containerPoints[end + 1]);

                    currentPoints.Add(startPoint);
                    for (var j = start + 1; j <= end; j++)
                    {
                        currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                    }
                    currentPoints.Add(endPoint);
                }
                resultPolyLine.Points = currentPoints;
                resultShapes.Add(resultPolyLine);
            }
        }
        /// <summary>
        /// Cuts a closed polyline at several crossings into open polylines. One crossing reopens
        /// the ring through SplitPolylineFromMid. Two crossings at parameter 1 of one segment and
        /// parameter 0 of the next are the same vertex reported twice, so they count as one cut.
        /// Otherwise Count crossings give Count pieces, the last wrapping from the final crossing
        /// round to the first. Example: a closed square P0..P3 cut at A on segment 0 and B on
        /// segment 2 gives A,P1,P2,B and B,P3,P0,A.
        /// </summary>
        static private void SplitClosedPolylineFromMid(IxtadorPolyline container,
                                                                List<EachSplitData> resoutShapes, List<IxtadorShape> resultShapes)
        {

            List<IxtadorPoint> containerPoints = container.Points;

            bool haveCombined = false;
            if (resoutShapes.Count == 1)
            {
                SplitPolylineFromMid(container, resoutShapes[0], resultShapes);
                haveCombined = true;
            }
            else if (resoutShapes.Count == 2)
            {
                // Sorting uses EachSplitData.CompareTo, by segment index and then by parameter.
                // Lists of more than two crossings are used in the order
                // DetectPolylineInAreaAndSplit built them, which is already by segment.
                resoutShapes.Sort();

                // The comparison is exact, so only ua values of exactly 1 and exactly 0 are merged
                // here.
                if ((resoutShapes[0].cmd == 1) && (resoutShapes[1].cmd == 0))
                {
                    if ((resoutShapes[0].index + 1) == resoutShapes[1].index)
                    {
                        SplitPolylineFromMid(container, resoutShapes[0], resultShapes);
                        haveCombined = true;
                    }
                }
            }

            // haveCombined keeps this pass from running after a single-cut reopening; a single
            // crossing also fails the Count > 1 test.
            if ((resoutShapes.Count > 1) && !haveCombined)
            {
                for (int i = 1; i <= resoutShapes.Count; i++)
                {
                    List<IxtadorPoint> currentPoints = new List<IxtadorPoint>();
                    var resultPolyLine = (IxtadorPolyline)container.Clone();

                    // Pieces cut from a ring are open, so each clone gets IsClosed false and a
                    // Polyline manipulator.
                    resultPolyLine.IsClosed = false;
                    resultPolyLine.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    if (i == resoutShapes.Count)
                    {
                        int start = resoutShapes[i - 1].index;
                        int end = resoutShapes[0].index;
                        // start + 1 is wrapped because the last crossing may sit on the closing
                        // segment.
                        IxtadorPoint startPoint = CalculatePointBetweenPoints(resoutShapes[i - 1].cmd, containerPoints[start], containerPoints[(start + 1) % containerPoints.Count]);
                        IxtadorPoint endPoint = CalculatePointBetweenPoints(resoutShapes[0].cmd, containerPoints[end], containerPoints[end + 1]);

                        currentPoints.Add(startPoint);
                        for (var j = start + 1; j < containerPoints.Count; j++)
                        {
                            currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                        }
                        for (var j = 0; j <= end; j++)
                        {
                            currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                        }
                        currentPoints.Add(endPoint);
                    }
                    else
                    {
                        int start = resoutShapes[i - 1].index;
                        int end = resoutShapes[i].index;
                        IxtadorPoint startPoint = CalculatePointBetweenPoints(resoutShapes[i - 1].cmd, containerPoints[start], containerPoints[start + 1]);
                        IxtadorPoint endPoint = CalculatePointBetweenPoints(resoutShapes[i].cmd, containerPoints[end], containerPoints[(end + 1) % containerPoints.Count]);

                        currentPoints.Add(startPoint);
                        for (int j = start + 1; j <= end; j++)
                        {
                            currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                        }
                        currentPoints.Add(endPoint);
                    }

                    resultPolyLine.Points = currentPoints;
                    resultShapes.Add(resultPolyLine);
                }
            }
        }
        /// <summary>
        /// Opens a closed polyline at one position into a single open polyline whose first and last
        /// points coincide. A parameter within 0.001 of 0 or 1 is treated as a vertex: the list
        /// runs from that vertex to the end and round to it again. For example, a cut at vertex 2
        /// of four gives P2,P3,P0,P1,P2. Otherwise the crossing X is interpolated on the segment
        /// and placed at both ends, so a cut halfway along segment 1 gives X,P2,P3,P0,P1,X.
        /// </summary>
        static private
        void SplitPolylineFromMid(IxtadorPolyline container, EachSplitData resoutShapes,
                                        List<IxtadorShape> resultShapes)
        {
            float tolerance = 0.001f;

            List<IxtadorPoint> containerPoints = container.Points;
            List<IxtadorPoint> currentPoints = new List<IxtadorPoint>();
            var resultPolyLine = (IxtadorPolyline)container.Clone();

            resultPolyLine.IsClosed = false;
            resultPolyLine.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

            int start = 0;
            float mid = resoutShapes.cmd;

            if (MathUtil.FloatEq(mid, 0, tolerance) || MathUtil.FloatEq(mid, 1, tolerance))
            {
                if (MathUtil.FloatEq(mid, 0, tolerance))
                {
                    start = resoutShapes.index;
                }
                else if (MathUtil.FloatEq(mid, 1, tolerance))
                {
                    // Parameter 1 puts the cut at the segment's end vertex, and the modulo maps
                    // the closing segment's end back to vertex 0. A cut at parameter 1 on segment
                    // 3 of four therefore gives P0,P1,P2,P3,P0.
                    start = (resoutShapes.index + 1) % containerPoints.Count;
                }
                for (int j = start; j < containerPoints.Count; j++)
                {
                    currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                }
                for (int j = 0; j <= start; j++)
                {
                    currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                }
            }
            else
            {
                // The interpolated point is copied at the start and again at the end, so the two
                // ends do not share one point object.
                start = resoutShapes.index;
                IxtadorPoint removedJointPoint = CalculatePointBetweenPoints(
                                                                mid,
                                                                containerPoints[start],
                                                                containerPoints[(start + 1) % containerPoints.Count]);
                currentPoints.Add(new IxtadorPoint(removedJointPoint));
                for (int j = start + 1; j < containerPoints.Count; j++)
                {
                    currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                }

                for (int j = 0; j <= start; j++)
                {
                    currentPoints.Add(new IxtadorPoint(containerPoints[j]));
                }

                currentPoints.Add(new IxtadorPoint(removedJointPoint));

            }
            resultPolyLine.Points = currentPoints;
            resultShapes.Add(resultPolyLine);
        }

        /// <summary>
        /// Returns the index of the segment nearest to the point, meaning the segment from vertex
        /// index to index + 1. Segment 0 seeds the minimum, and for a closed polyline the loop runs
        /// one step further so the closing segment, index Count - 1, is tested too. Ties keep the
        /// lower index because only a strictly smaller distance replaces the minimum. The polyline
        /// needs at least two vertices.
        /// </summary>
        static private
        int SearchSubPolylineIndex(IxtadorPolyline shape, IxtadorPoint intersectPoint)
        {
            List<IxtadorPoint> polylinePoints = shape.Points;

            float minDistance = intersectPoint.DistanceToSegment(polylinePoints[0], polylinePoints[1]);
            int minIndex = 0;

            // Example: four closed vertices give listSize 5, so i = 2, 3, 4 tests segments 1, 2
            // and 3, the last being P3 to P0.
            int listSize = shape.IsClosed ? polylinePoints.Count + 1 : polylinePoints.Count;

            for (int i = 2; i < listSize; i++)
            {
                float distance = intersectPoint.DistanceToSegment(polylinePoints[(i - 1) % polylinePoints.Count], polylinePoints[i % polylinePoints.Count]);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    minIndex = (i - 1);
                }
            }

            return minIndex;
        }

        /// <summary>
        /// Parametric intersection of the two segments' infinite lines. ua is the crossing's
        /// position along container (0 at FirstPoint, 1 at LastPoint) and ub its position along
        /// line; the result says which of them fall in 0..1. Example: container (0,0)-(10,0) and
        /// line (4,-2)-(4,2) give ua = 16 / 40 = 0.4 and ub = -20 / -40 = 0.5, so Intersect.
        /// Parallel lines make the denominator zero, and the resulting infinity or NaN fails every
        /// range test, returning Apart.
        /// </summary>
        static private
        LineIntersectResult
        DetectLinesIntersect(IxtadorLine container, IxtadorLine line, out float ua)
        {
            LineIntersectResult result = LineIntersectResult.Apart;

            double numerator1 = (container.FirstPoint.Y - line.FirstPoint.Y) * (line.LastPoint.X - line.FirstPoint.X);
            double numerator2 = (container.FirstPoint.X - line.FirstPoint.X) * (line.LastPoint.Y - line.FirstPoint.Y);
            double denominator1 = (container.LastPoint.X - container.FirstPoint.X) * (line.LastPoint.Y - line.FirstPoint.Y);
            double denominator2 = (container.LastPoint.Y - container.FirstPoint.Y) * (line.LastPoint.X - line.FirstPoint.X);

            ua = (float)((numerator1 - numerator2) / (denominator1 - denominator2));

            numerator1 = (line.FirstPoint.Y - container.FirstPoint.Y) * (container.LastPoint.X - container.FirstPoint.X);
            numerator2 = (line.FirstPoint.X - container.FirstPoint.X) * (container.LastPoint.Y - container.FirstPoint.Y);
            denominator1 = (line.LastPoint.X - line.FirstPoint.X) * (container.LastPoint.Y - container.FirstPoint.Y);
            denominator2 = (line.LastPoint.Y - line.FirstPoint.Y) * (container.LastPoint.X - container.FirstPoint.X);

            double ub = (numerator1 - numerator2) / (denominator1 - denominator2);

            if (ua >= 0 && ua <= 1)
            {
                if (ub >= 0 && ub <= 1)
                {
                    result = LineIntersectResult.Intersect;
                }
                else
                {
                    result = LineIntersectResult.IntersectOnContainer;
                }
            }
            else if (ub >= 0 && ub <= 1)
            {
                result = LineIntersectResult.IntersectOnLine;
            }
            else
            {
                result = LineIntersectResult.Apart;
            }
            return result;
        }

        /// <summary>
        /// Intersects a line with the ellipse underlying elliArc and adds the hits that fall on the
        /// arc to aldT as normalized angles. The line is parametrized as start + t·delta and
        /// substituted into x²/m² + y²/n² = 1; multiplying through by m²n² gives the quadratic a t²
        /// + b t + c = 0. Real roots, restricted to t in 0..1 when limitToLine is set, give points
        /// whose eccentric angle atan2(y/n, x/m) is kept if it lies on the arc.
        /// </summary>
        static private
            void ArcLineIntersect(IxtadorEllipticalArc elliArc,
                                   IxtadorLine line,
                                   List<float> aldT
                                , bool limitToLine
                                 )
        {
            double deltaX = 0, deltaY = 0, m = 0, n = 0;
            double a, b, c;

            // Copies of the line and arc are rotated about the center by minus RotationAngle so
            // the ellipse is axis-aligned; the caller's shapes are not moved.
            var originCopyOfLine = (IxtadorLine)line.Clone();
            originCopyOfLine.Rotate(-elliArc.RotationAngle, elliArc.CenterPoint);
            var originCopyOfArc = (IxtadorEllipticalArc)elliArc.Clone();
            originCopyOfArc.Rotate(-elliArc.RotationAngle, elliArc.CenterPoint);

            //Δ:disparity
            m = originCopyOfArc.MajorRadius;
            // m is the major and n the minor semi-axis length of the axis-aligned ellipse.
            n = originCopyOfArc.RatioMinorMajor * m;

            deltaX = originCopyOfLine.LastPoint.X - originCopyOfLine.FirstPoint.X;
            deltaY = originCopyOfLine.LastPoint.Y - originCopyOfLine.FirstPoint.Y;
            //	x-O.x:OffSet
            double offSetX = originCopyOfLine.FirstPoint.X - originCopyOfArc.CenterPoint.X;
            double offSetY = originCopyOfLine.FirstPoint.Y - originCopyOfArc.CenterPoint.Y;

            //	Δx^2/a^2+Δy^2/b^2=1
            //	(x0+Δx*t-h)^2/a^2+(y0+Δy*t-k)^2/b^2=1
            //	Eliminate the denominator
            a = n * n * deltaX * deltaX + m * m * deltaY * deltaY;
            // b and c expand the cross and constant terms of (offSet + delta·t)² for each axis,
            // with c also subtracting m²n² from the right-hand side.
            b = n * n * 2.0 * deltaX * offSetX + m * m * 2.0 * deltaY * offSetY;
            c = n * n * offSetX * offSetX + m * m * offSetY * offSetY - m * m * n * n;

            // A zero-length line makes a and b both zero and leaves no equation to solve, so aldT
            // stays unchanged.
            if (!(a == 0 && b == 0))
            {
                // Example: a circle of radius 5 at the origin and the line (-10,0)-(10,0) give a =
                // 10000, b = -10000 and c = 1875. The roots t = 0.25 and 0.75 are the points
                // (-5,0) and (5,0), at angles π and 0.
                var rts = MathUtil.FindRoot(new float[] { (float)a, (float)b, (float)c });
                foreach (var ct in rts)
                {
                    if (ct.ImaginaryNumber == 0)
                    {
                        float t = (float)ct.RealNumber;
                        // When limitToLine is false every real root is used, which treats the line
                        // as infinite.
                        if (((t >= 0 && t <= 1) && limitToLine) || !limitToLine)
                        {
                            double x = (t * deltaX + offSetX) / m;
                            float radian = (float)Math.Atan2((t * deltaY + offSetY) / n, x);

                            // The hit is tested against the rotated copy's range, then normalized
                            // against elliArc's own StartAngle and SweepAngle, which are the
                            // angles the split arcs are built from.
                            if (MathUtil.AngleOnOrInsideRange(radian
                                                        , originCopyOfArc.StartAngle
                                                        , originCopyOfArc.SweepAngle
                                                        )
                            )
                            {
                                SortUtil(radian, elliArc.StartAngle, elliArc.SweepAngle, aldT);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends radian to aldT when it lies on or inside the arc, after shifting it by whole
        /// turns onto the turn of the start angle arcAngle. For a positive sweep arcHudu that turn
        /// is arcAngle..arcAngle + 2π; for a negative one it is arcAngle - 2π..arcAngle. Example:
        /// start 3π/2 with sweep π and an atan2 result of π/4 becomes π/4 + 2π ≈ 7.07, which sorts
        /// after the start at ≈ 4.71. An angle outside the range is dropped.
        /// </summary>
        static private void SortUtil(float radian, float arcAngle, float arcHudu, List<float> aldT)
        {
            if (MathUtil.AngleOnOrInsideRange(radian, arcAngle, arcHudu))
            {
                // The first loop brings the angle to or below the start and the second lifts it
                // back up, leaving the lowest equivalent angle not below the start; the negative
                // branch mirrors this downward.
                if (arcHudu > 0)
                {
                    //ensure that it is the first angle 
                    while (radian > arcAngle) radian -= (float)(2 * Math.PI);
                    while (radian < arcAngle) radian += (float)(2 * Math.PI);
                }
                else
                {
                    while (radian < arcAngle) radian += (float)(2 * Math.PI);
                    while (radian > arcAngle) radian -= (float)(2 * Math.PI);
                }
                aldT.Add(radian);

            }
        }

        /// <summary>
        /// Linear interpolation: u = 0 gives startPoint, u = 1 gives endPoint and u = 0.5 the
        /// midpoint, while u outside 0..1 extrapolates along the line. Each call returns a new
        /// point.
        /// </summary>
        static private
        IxtadorPoint CalculatePointBetweenPoints(float u, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorPoint result = new IxtadorPoint();

            result.X = (float)(u * (endPoint.X - startPoint.X) + startPoint.X);
            result.Y = (float)(u * (endPoint.Y - startPoint.Y) + startPoint.Y);
            return result;
        }

        /// <summary>
        /// Raised when the command ends. It carries (true, true) after a committed split, (true,
        /// false) when nothing was split or on Terminate, and the single-argument form on Escape.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Renders the action layer: the picked shape in the editing color while waiting for the
        /// first point, and the rubber line from the first point to the cursor while waiting for
        /// the second.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (preDraggingAction != null)
            {
                preDraggingAction.Draw(graphics);
            }

            // Reads the shape list from shapeGettingAction, which is the most recent pick since
            // the re-pick path replaces that field.
            if (actionState == ActionState.FirstPointGettingState)
            {
                List<IxtadorShape> selectedShapes = shapeGettingAction.AcquiredShapes;
                if (selectedShapes.Count > 0)
                {
                    graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(selectedShapes[0]);
                }
            }
            // dragBoxReferencePoint holds the last cursor position written by MouseMove.
            if (actionState == ActionState.SecondPointGettingState)
            {
                IxtadorPoint intersectPoint = firstPointGettingAction.AcquiredPoint;
                graphics.DrawLine(intersectPoint, dragBoxReferencePoint);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {

        }


        /// <summary>
        /// Throws on a null host, then stores it and starts the shape-picking step.
        /// shapeGettingAction_ActionCompleted repeats the same sub-action setup when a pick is
        /// rejected, so selection settings have to be changed in both places.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            actionReceiver = actReceiver;

            actionState = ActionState.ShapeGettingState;
            shapeGettingAction = actionReceiver.CreateShapeGettingAction();
            EventHandler<ShapeValidationEventArgs> shapeValidChecker = new EventHandler<ShapeValidationEventArgs>(target_ShapeValidChecker);
            shapeGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(shapeGettingAction_ActionCompleted);
            shapeGettingAction.SelectionTypesEnabled = SelectionType.ShapesOnly;
            shapeGettingAction.ValidSelectionMethod = SelectionMethods.ClickOnTheShape | SelectionMethods.CrossingWindow;
            shapeGettingAction.MultipleSelectionEnabled = false;
            shapeGettingAction.Tooltip = actionReceiver.GetLocalizeString(MsgKeys.Str_Entity_Handling);
            actionReceiver.AddAction(shapeGettingAction);
            shapeGettingAction.Initialize(actionReceiver, shapeValidChecker);
        }


        /// <summary>
        /// Escape terminates the sub-action that matches the current step, marks the key as
        /// handled, raises ActionCompleted and repaints the shape layers; other keys are ignored.
        /// In CompletedState no sub-action is terminated, but the event is still raised.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                switch (actionState)
                {
                    case ActionState.ShapeGettingState:
                        shapeGettingAction.Terminate();
                        break;
                    case ActionState.FirstPointGettingState:
                        firstPointGettingAction.Terminate();
                        break;
                    case ActionState.SecondPointGettingState:
                        secondPointGettingAction.Terminate();
                        break;
                }
                keyEventArgs.Handled = true;
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(true));
                }
                actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Only validates the argument; shapes and points are acquired through the sub-actions.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
        }

        /// <summary>
        /// In second-point mode the rubber-line end follows the cursor. In shape mode the cursor
        /// shows whether the hovered shape is locked or in a locked layer.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // dragBoxReferencePoint is created in the same handler that enters this state, so it
            // is non-null here.
            if (actionState == ActionState.SecondPointGettingState)
            {
                dragBoxReferencePoint.X = mouseEventArgs.X;
                dragBoxReferencePoint.Y = mouseEventArgs.Y;
            }

            // Reads the shape-picking sub-action's current list and sets the cursor: ClosedHand
            // over a locked shape or a shape in a locked layer, Selecting otherwise.
            if (actionState == ActionState.ShapeGettingState)
            {
                List<IxtadorShape> overedShapes = shapeGettingAction.AcquiredShapes;
                canDegist = false;
                if (overedShapes != null)
                {
                    if (overedShapes.Count > 0)
                    {
                        if (CanvasUtil.IsShapeIsLockedOrInLockedLayer(overedShapes[0], actionReceiver.Document))
                        {
                            canDegist = true;
                            actionReceiver.CanvasCursor = (CanvasCursors.GetCursor(CanvasCursorType.ClosedHand));
                        }
                    }
                }
                if (!canDegist)
                    actionReceiver.CanvasCursor = (CanvasCursors.GetCursor(CanvasCursorType.Selecting));
            }

            // Action layers are repainted on each move so the rubber line follows the cursor.
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {

        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {

        }


        /// <summary>
        /// Shuts down the current sub-action the same way Escape does, but raises ActionCompleted
        /// with (true, false) and repaints only the action layers.
        /// </summary>
        public void Terminate()
        {
            switch (actionState)
            {
                case ActionState.ShapeGettingState:
                    shapeGettingAction.Terminate();
                    break;
                case ActionState.FirstPointGettingState:
                    firstPointGettingAction.Terminate();
                    break;
                case ActionState.SecondPointGettingState:
                    secondPointGettingAction.Terminate();
                    break;
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// One crossing on a polyline, as used by the polyline splitters. As a struct, each list
        /// entry is a copy, and CompareTo orders the entries along the polyline so List.Sort puts
        /// crossings in walking order.
        /// </summary>
        private struct EachSplitData : IComparable<EachSplitData>
        {
            /// <summary>
            /// 段编号
            /// </summary>
            public Int32 index;

            /// <summary>
            /// 在段上的位置比例
            /// </summary>
            public float cmd;

            /// <summary>
            /// Orders by index, then by cmd within the same segment, and equal pairs compare as 0.
            /// Example: 1:0.8 sorts before 2:0.1, and 2:0.1 before 2:0.6.
            /// </summary>
            public int CompareTo(EachSplitData other)
            {
                int iResult = 0;
                if (other.index == this.index)
                {
                    if (cmd == other.cmd)
                    {
                        iResult = 0;
                    }
                    else if (cmd < other.cmd)
                    {
                        iResult = -1;
                    }
                    else
                    {
                        iResult = 1;
                    }
                }
                else if (this.index < other.index)
                {
                    iResult = -1;
                }
                else
                {
                    iResult = 1;
                }
                return iResult;
            }
            /// <summary>
            /// Formats the entry as index, colon, cmd, for example 2:0.5, using each number's
            /// default ToString.
            /// </summary>
            public override String ToString()
            {
                return String.Concat(this.index.ToString(), ":", this.cmd.ToString());
            }
        }
    }
}
