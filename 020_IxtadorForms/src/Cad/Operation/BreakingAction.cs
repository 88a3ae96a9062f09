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


namespace Ixtador.Forms.Cad.Operation
{
    public class BreakingAction : IAction
    {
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

        private enum ActionState
        {
            ShapeGettingState,
            FirstPointGettingState,
            FirstPointGotState,
            SecondPointGettingState,
            SecondPointGotState,
            CompletedState
        }

        private ActionState actionState;

        private IAction preDraggingAction;

        bool canDegist;
        public BreakingAction()
        {

        }

        /// <summary>
        /// The flag named abort is set only when the picked shape is accepted. Otherwise a new
        /// selection sub-action is started, so the user stays in shape picking until a valid shape
        /// is chosen or picking is cancelled.
        /// </summary>
        void shapeGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(shapeGettingAction);
            bool abort = false;
            if (!e.Canceled)
            {
                List<IxtadorShape> selectedShapes = shapeGettingAction.GetShapes();
                if (selectedShapes != null && selectedShapes.Count > 0)
                {
                    // A shape for which IsEffectedLayer returns true is rejected, as are types
                    // other than line, polyline and elliptical arc.
                    if (!selectedShapes[0].IsEffectedLayer(actionReceiver.GetProject()))
                    {
                        if (selectedShapes[0].Type == IxtadorShapeType.ELLIPTICALARC
                            || selectedShapes[0].Type == IxtadorShapeType.POLYLINE
                            || selectedShapes[0].Type == IxtadorShapeType.LINE)
                        {
                            abort = true;
                            actionState = ActionState.FirstPointGettingState;
                            firstPointGettingAction = actionReceiver.CreatePointGetter();
                            firstPointGettingAction.PointGetCompleted += new EventHandler<ActionResultEventArgs>(firstPointGettingAction_PointGetCompleted);
                            firstPointGettingAction.Name = Res.Localize(actionReceiver, MsgKeys.seletcConnect);
                            actionReceiver.AddAction(firstPointGettingAction);
                            firstPointGettingAction.SetEndlessState(actionReceiver);
                            // The dragging helper is drawn each frame in Draw while points are
                            // being picked.
                            this.preDraggingAction = DraggingManipAction.Create(actionReceiver.GetModel(), selectedShapes);
                            if (preDraggingAction != null)
                            {
                                preDraggingAction.Initialize(actionReceiver);
                            }
                        }
                    }
                }
                if (!abort)
                {
                    actionState = ActionState.ShapeGettingState;
                    shapeGettingAction = new ShapeGettingAction(actionReceiver);
                    EventHandler<ShapeValidationEventArgs> shapeValidChecker = new EventHandler<ShapeValidationEventArgs>(target_ShapeValidChecker);
                    shapeGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(shapeGettingAction_ActionCompleted);
                    shapeGettingAction.ShapeGetOption = SelectionType.ShapesOnly;
                    shapeGettingAction.SelectionMethods = SelectionMethods.ClickOnTheShape | SelectionMethods.CrossingWindow;
                    shapeGettingAction.MultiSelectable = false;
                    shapeGettingAction.Name = Res.Localize(actionReceiver, MsgKeys.Str_Entity_Handling);
                    actionReceiver.AddAction(shapeGettingAction);
                    shapeGettingAction.EnableShapeSelecting(actionReceiver, shapeValidChecker);
                }
            }
        }

        /// <summary>
        /// Called while the user selects. Clearing the list rejects the candidates; otherwise
        /// everything after the first shape is dropped, so only one shape is ever passed on.
        /// </summary>
        void target_ShapeValidChecker(object sender, ShapeValidationEventArgs e)
        {
            IList<IxtadorShape> selectedShape = e.Shapes;
            bool able = false;
            if (selectedShape != null && selectedShape.Count > 0)
            {
                if (!selectedShape[0].IsEffectedLayer(actionReceiver.GetProject()))
                {
                    if (selectedShape[0].Type == IxtadorShapeType.ELLIPTICALARC
                        || selectedShape[0].Type == IxtadorShapeType.POLYLINE
                        || selectedShape[0].Type == IxtadorShapeType.LINE)
                    {
                        able = true;
                    }
                }
                if (!able)
                {
                    selectedShape.Clear();
                    return;
                }
                // Counting down removes from the end, so the indexes still to visit stay valid.
                for (int i = selectedShape.Count - 1; i > 0; i--)
                {
                    selectedShape.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The clicked point decides the mode. A hit on the shape splits it right away. A miss
        /// (Undetermined) keeps the clicked point as the start of a cutting line and asks for its
        /// end. AllOut ends the command with no change.
        /// </summary>
        void firstPointGettingAction_PointGetCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(firstPointGettingAction);
            if (!e.Canceled)
            {
                List<IxtadorShape> pickedShapes = shapeGettingAction.GetShapes();
                if (pickedShapes.Count > 0)
                {
                    IxtadorShape pickedShape = pickedShapes[0];
                    IxtadorPoint breakingPoint = firstPointGettingAction.GetResult();
                    List<IxtadorShape> splitShapes = IxtadorShapeFactory.CreateShapeCollection();
                    IntersectResult result = SplitShapeAtPoint(pickedShape, breakingPoint, splitShapes);
                    if (result == IntersectResult.Undetermined)
                    {
                        actionState = ActionState.SecondPointGettingState;
                        this.dragBoxReferencePoint = IxtadorShapeFactory.CreatePoint();
                        secondPointGettingAction = actionReceiver.CreatePointGetter();
                        secondPointGettingAction.PointGetCompleted += new EventHandler<ActionResultEventArgs>(secondPointGettingAction_PointGetCompleted);
                        secondPointGettingAction.Name = Res.Localize(actionReceiver, MsgKeys.Str_Entity_SelectBreakingPoint);
                        actionReceiver.AddAction(secondPointGettingAction);
                        secondPointGettingAction.SetEndlessState(actionReceiver);
                        return;
                    }
                    if (result == IntersectResult.PartialOut)
                    {
                        actionState = ActionState.CompletedState;
                        // The undo token is opened before the snapshot and the shape changes and
                        // is completed after ActionCompleted is raised. Everything in between,
                        // removing the original and adding the pieces, forms one undoable step.
                        var actToken = Act.CreateActionToken(Act.GetProject(actionReceiver),
                                actionReceiver.GetModel(), MsgKeys.Str_Edit_Entity_Breaking);
                        ActionSnapshot.AddActionSnapshot(actionReceiver, splitShapes);
                        // The picked shape goes out before the pieces are added, and the selection
                        // is cleared so it no longer refers to the removed shape.
                        actionReceiver.ReplaceShape(pickedShape);
                        Act.ClearSelection(actionReceiver);
                        actionReceiver.UpdateShapes(splitShapes);
                        actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs(true, true));
                        }
                        Act.CompleteActionCollection(Act.GetProject(actionReceiver), actToken);
                        return;
                    }
                    if (result == IntersectResult.AllOut)
                    {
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
        /// The click must be within the active layer's tolerance of the shape. The distance is
        /// converted to screen length first, so the tolerance stays the same on screen at any zoom
        /// level. A click farther away returns Undetermined, which makes the caller switch to
        /// cutting-line mode.
        /// </summary>
        private IntersectResult SplitShapeAtPoint(IxtadorShape shape, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result = IntersectResult.Undetermined;
            float distance = shape.DistanceTo(breakingPoint);
            float screenDistance = actionReceiver.ToScreenLength(distance);

            if (shape.Type == IxtadorShapeType.LINE)
            {
                if (AutoMathHelper.EqualF(screenDistance, 0f, Act.GetActiveLayer(actionReceiver).Tolerance))
                {
                    result = SplitLineAtPoint((IxtadorLine)shape, breakingPoint, resultShapes);
                }
                else
                {
                    result = IntersectResult.Undetermined;
                }
            }
            if (shape.Type == IxtadorShapeType.POLYLINE)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;
                if (polyline.IsClosed)
                {
                    if (AutoMathHelper.EqualF(screenDistance, 0f, Act.GetActiveLayer(actionReceiver).Tolerance))
                    {
                        result = SplitClosedPolylineAtPoint(polyline, breakingPoint, resultShapes);
                    }
                    else
                    {
                        result = IntersectResult.Undetermined;
                    }
                }
                else if (AutoMathHelper.EqualF(screenDistance, 0f, Act.GetActiveLayer(actionReceiver).Tolerance))
                {
                    result = SplitOpenPolylineAtPoint(polyline, breakingPoint, resultShapes);
                }
                else
                {
                    result = IntersectResult.Undetermined;
                }
            }
            if (shape.Type == IxtadorShapeType.ELLIPTICALARC)
            {
                if (AutoMathHelper.EqualF(screenDistance, 0f, Act.GetActiveLayer(actionReceiver).Tolerance))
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
        /// The click is projected onto the line. The ratio of the foot point is 0 at FirstPoint and
        /// 1 at LastPoint; outside [0, 1] the line is left whole (AllOut). The clones keep every
        /// other property of the original line.
        /// </summary>
        private static IntersectResult SplitLineAtPoint(IxtadorLine container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result;
            float angle = MathHelper.GetAngle(container.FirstPoint, container.LastPoint);
            IxtadorPoint footPoint = MathHelper.GetFootPoint(container.FirstPoint, angle, breakingPoint);
            float ratio = MathHelper.GetPointRatio(footPoint, container.FirstPoint, container.LastPoint);
            if (ratio >= 0f && ratio <= 1f)
            {
                result = IntersectResult.PartialOut;
                IxtadorLine newLine1 = (IxtadorLine)container.Clone();
                IxtadorLine newLine2 = (IxtadorLine)container.Clone();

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
        /// Splits at the foot point on the nearest segment. Points up to the segment start go to
        /// the first piece, and points from the segment end go to the second. The foot point ends
        /// one piece and begins the other.
        /// </summary>
        private static IntersectResult SplitOpenPolylineAtPoint(IxtadorPolyline container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result;
            List<IxtadorPoint> containerPoints = container.Points;
            int index = SearchSubPolylineIndex(container, breakingPoint);
            float angle = MathHelper.GetAngle(containerPoints[index], containerPoints[index + 1]);
            IxtadorPoint footPoint = MathHelper.GetFootPoint(containerPoints[index], angle, breakingPoint);
            float ratio = MathHelper.GetPointRatio(footPoint, containerPoints[index], containerPoints[index + 1]);
            if (ratio >= 0f && ratio <= 1f)
            {
                result = IntersectResult.PartialOut;
                IxtadorPolyline firstPolyline = (IxtadorPolyline)container.Clone();
                IxtadorPolyline secondPolyline = (IxtadorPolyline)container.Clone();
                List<IxtadorPoint> firstPoints = IxtadorShapeFactory.CreatePointCollection();
                List<IxtadorPoint> secondPoints = IxtadorShapeFactory.CreatePointCollection();
                for (int i = 0; i <= index; i++)
                {
                    firstPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[i]));
                }
                firstPoints.Add(IxtadorShapeFactory.CreatePoint(footPoint));
                secondPoints.Add(IxtadorShapeFactory.CreatePoint(footPoint));
                for (int i = index + 1; i < containerPoints.Count; i++)
                {
                    secondPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[i]));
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
        /// The closing segment wraps with % Count. A hit is passed on as one split entry (segment,
        /// ratio), which opens the ring at that place.
        /// </summary>
        private static IntersectResult SplitClosedPolylineAtPoint(IxtadorPolyline container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            IntersectResult result;
            List<IxtadorPoint> containerPoints = container.Points;
            int index = SearchSubPolylineIndex(container, breakingPoint);
            float angle = MathHelper.GetAngle(containerPoints[index], containerPoints[(index + 1) % containerPoints.Count]);
            float ratio = MathHelper.GetPointRatio(
                MathHelper.GetFootPoint(containerPoints[index], angle, breakingPoint),
                containerPoints[index],
                containerPoints[(index + 1) % containerPoints.Count]);
            if (ratio >= 0f && ratio <= 1f)
            {
                result = IntersectResult.PartialOut;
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
        /// Both the Middle/MiddleMinor case and the Begin/End case get the clicked angle as their
        /// single cut. Other major types and angles off the arc leave the result AllOut.
        /// </summary>
        private static IntersectResult SplitArcAtPoint(IxtadorEllipticalArc container, IxtadorPoint breakingPoint, List<IxtadorShape> resultShapes)
        {
            float radian = GetArcRadian(container, breakingPoint);
            List<float> aldT = new List<float>();
            SortUtil(radian, container.StartRadian, container.ChunkRadian, aldT);
            IntersectResult result = IntersectResult.AllOut;
            if (aldT.Count > 0)
            {
                if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.MiddleMinor)
                    || container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Middle))
                {
                    result = SplitArcFromMultiMid(container, resultShapes, aldT);
                }
                else if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Begin)
                    || container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.End))
                {
                    result = SplitArcFromEnd(container, resultShapes, aldT);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a point to the ellipse's parametric angle. The point is rotated into the
        /// ellipse's axis frame, and x is scaled by SFactorCalc, so atan2(y, x·s) equals atan2(y/n,
        /// x/m) with n = s·m.
        /// </summary>
        private static float GetArcRadian(IxtadorEllipticalArc elliArc, IxtadorPoint point)
        {
            float sinR = (float)Math.Sin(elliArc.RotationAngle);
            float cosR = (float)Math.Cos(elliArc.RotationAngle);
            float rotatedY = -(point.X - elliArc.CenterPoint.X) * sinR + (point.Y - elliArc.CenterPoint.Y) * cosR;
            float rotatedX = (point.X - elliArc.CenterPoint.X) * cosR + (point.Y - elliArc.CenterPoint.Y) * sinR;
            return (float)Math.Atan2(rotatedY, rotatedX * elliArc.SFactorCalc);
        }

        /// <summary>
        /// The first click is the start of the cutting line and this click is its end. If nothing
        /// is split, the command still completes, with no change.
        /// </summary>
        private void secondPointGettingAction_PointGetCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(secondPointGettingAction);
            if (!e.Canceled)
            {
                IxtadorPoint referPoint = firstPointGettingAction.GetResult();
                IxtadorPoint finalPoint = secondPointGettingAction.GetResult();
                List<IxtadorShape> intersectShapes = IxtadorShapeFactory.CreateShapeCollection();

                List<IxtadorShape> pickedShapes = shapeGettingAction.GetShapes();
                if (pickedShapes.Count > 0)
                {
                    IxtadorShape pickedShape = pickedShapes[0];
                    if (DetectShapeInAreaAndSplit(pickedShape, referPoint, finalPoint, intersectShapes) == IntersectResult.PartialOut)
                    {
                        actionState = ActionState.CompletedState;
                        var actToken = Act.CreateActionToken(Act.GetProject(actionReceiver),
                                actionReceiver.GetModel(), MsgKeys.Str_Edit_Entity_Breaking);
                        ActionSnapshot.AddActionSnapshot(actionReceiver, intersectShapes);
                        actionReceiver.ReplaceShape(pickedShape);
                        Act.ClearSelection(actionReceiver);
                        actionReceiver.UpdateShapes(
                                                    intersectShapes);
                        actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs(true, true));
                        }
                        Act.CompleteActionCollection(Act.GetProject(actionReceiver), actToken);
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
        /// The cutting line is a temporary line built from the two clicks. Shape types other than
        /// the three supported ones give AllOut.
        /// </summary>
        private static IntersectResult DetectShapeInAreaAndSplit(IxtadorShape shape, IxtadorPoint referPoint, IxtadorPoint finalPoint, List<IxtadorShape> intersectShapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            IxtadorLine tryLine = (IxtadorLine)IxtadorShapeFactory.CreateShape(IxtadorShapeType.LINE);
            tryLine.FirstPoint = referPoint;
            tryLine.LastPoint = finalPoint;

            if (shape.Type == IxtadorShapeType.LINE)
            {
                result = DetectLineInAreaAndSplit((IxtadorLine)shape, tryLine, intersectShapes);
            }
            else if (shape.Type == IxtadorShapeType.POLYLINE)
            {
                result = DetectPolylineInAreaAndSplit((IxtadorPolyline)shape, tryLine, intersectShapes);
            }
            else if (shape.Type == IxtadorShapeType.ELLIPTICALARC)
            {
                result = DetectArcInAreaAndSplit((IxtadorEllipticalArc)shape, tryLine, intersectShapes);
            }
            return result;
        }

        private enum IntersectResult
        {
            PartialOut,
            Undetermined,
            AllOut
        }

        private enum LineIntersectResult
        {
            Intersect,
            IntersectOnContainer,
            IntersectOnLine,
            Apart
        }

        private static IntersectResult DetectLineInAreaAndSplit(
            IxtadorLine container, IxtadorLine line, List<IxtadorShape> resultShapes)
        {
            IntersectResult result = IntersectResult.AllOut;

            LineIntersectResult intersectResult;
            float ua;

            intersectResult = DetectLinesIntersect(container, line, out ua);

            // A line is split even when the hit lies only on the extension of the cutting line
            // (IntersectOnContainer), as long as it falls within the line itself.
            if (intersectResult == LineIntersectResult.Intersect
                || intersectResult == LineIntersectResult.IntersectOnContainer)
            {
                result = IntersectResult.PartialOut;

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

        private static IntersectResult DetectPolylineInAreaAndSplit(
            IxtadorPolyline container, IxtadorLine line, List<IxtadorShape> resultShapes)
        {

            IntersectResult result = IntersectResult.AllOut;

            List<IxtadorPoint> containerPoints = container.Points;

            IxtadorLine tryLine = (IxtadorLine)IxtadorShapeFactory.CreateShape(IxtadorShapeType.LINE);
            List<EachSplitData> allSplits = new List<EachSplitData>();
            // Check for redundancies. 
            // Maybe, a polyline has some points overlapped with each other
            float ua1 = 0f;
            // Zero-length segments (repeated points) are skipped so they yield no hits. Only
            // Intersect counts for polylines: the hit must lie within both the segment and the
            // cutting line.
            if (container.IsClosed)
            {
                // For a closed polyline i runs up to Count, so i % Count wraps to 0 and the
                // closing segment from the last point back to the first is tested too.
                for (int i = 1; i <= containerPoints.Count; i++)
                {
                    if (!AutoMathHelper.IsSamePoint(containerPoints[i % containerPoints.Count],
                                     containerPoints[i - 1]))
                    {
                        tryLine.FirstPoint = IxtadorShapeFactory.CreatePoint(containerPoints[i - 1]);
                        tryLine.LastPoint = IxtadorShapeFactory.CreatePoint(containerPoints[i % containerPoints.Count]);
                        if (DetectLinesIntersect(tryLine, line, out ua1) == LineIntersectResult.Intersect)
                        {
                            EachSplitData current = new EachSplitData();
                            // index is the start point of the segment that was hit and cmd is the
                            // fraction along it. At most one entry is made per segment, in
                            // ascending order of index.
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
                for (int i = 1; i < containerPoints.Count; i++)
                {
                    if (!AutoMathHelper.IsSamePoint(containerPoints[i % containerPoints.Count],
                                     containerPoints[i - 1]))
                    {
                        tryLine.FirstPoint = IxtadorShapeFactory.CreatePoint(containerPoints[i - 1]);
                        tryLine.LastPoint = IxtadorShapeFactory.CreatePoint(containerPoints[i % containerPoints.Count]);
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
        /// Cut angles are limited to the drawn cutting segment. Major types other than the four
        /// handled give AllOut.
        /// </summary>
        private static IntersectResult DetectArcInAreaAndSplit(
                                                          IxtadorEllipticalArc container, IxtadorLine line, List<IxtadorShape> resultShapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            List<float> aldT = new List<float>();
            bool limitToLine = false;

            if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.MiddleMinor)
                || container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Middle))
            {
                limitToLine = true;
                ArcLineIntersect(container, line, aldT, limitToLine);
                result = SplitArcFromMultiMid(container, resultShapes, aldT);
            }
            else if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Begin)
                || container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.End))
            {
                limitToLine = true;
                ArcLineIntersect(container, line, aldT, limitToLine);
                result = SplitArcFromEnd(container, resultShapes, aldT);
            }
            return result;
        }

        static private
        IntersectResult SplitArcFromMultiMid(IxtadorEllipticalArc container, List<IxtadorShape> resoutShapes, List<float> shapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            // Cut angles must follow the sweep direction. Ascending order fits a positive sweep; a
            // negative sweep needs descending order, so the list is reversed.
            shapes.Sort();
            if (container.ChunkRadian < 0)
            {
                shapes.Reverse();
            }
            // n cut angles give n + 1 consecutive arcs that together cover the original sweep.
            // Example: start 0, sweep 3, cuts {1, 2} give arcs (start 0, sweep 1), (1, 1) and (2,
            // 1).
            if (shapes.Count > 0)
            {
                for (int i = 0; i <= shapes.Count; i++)
                {
                    var arc = (IxtadorEllipticalArc)container.Clone();
                    if (i == 0)
                    {
                        arc.StartRadian = container.StartRadian;
                        arc.ChunkRadian = shapes[0] - arc.StartRadian;
                    }
                    else if (i == shapes.Count)
                    {
                        arc.StartRadian = shapes[i - 1];
                        // The last piece ends where the original arc ended: start + sweep.
                        arc.ChunkRadian = container.StartRadian + container.ChunkRadian - arc.StartRadian;
                    }
                    else
                    {
                        arc.StartRadian = shapes[i - 1];
                        arc.ChunkRadian = shapes[i] - arc.StartRadian;
                    }
                    resoutShapes.Add(arc);
                }
                result = IntersectResult.PartialOut;
            }
            return result;
        }

        static private
        IntersectResult SplitArcFromEnd(IxtadorEllipticalArc container, List<IxtadorShape> resoutShapes, List<float> shapes)
        {
            IntersectResult result = IntersectResult.AllOut;
            shapes.Sort();
            if (container.ChunkRadian < 0)
            {
                shapes.Reverse();
            }
            // With a single cut, the result is one arc that starts at the cut and keeps the full
            // original sweep, so the shape is reopened at that angle rather than divided.
            if (shapes.Count == 1)
            {
                var arc2 = (IxtadorEllipticalArc)container.Clone();
                // Begin maps to MiddleMinor and End maps to Middle for the resulting pieces.
                if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Begin))
                {
                    arc2.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.MiddleMinor);
                }
                else if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.End))
                {
                    arc2.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Middle);
                }
                arc2.StartRadian = shapes[0];
                arc2.ChunkRadian = container.ChunkRadian;
                resoutShapes.Add(arc2);
                result = IntersectResult.PartialOut;
            }
            else if (shapes.Count > 1)
            {
                var arc1 = (IxtadorEllipticalArc)container.Clone();
                if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Begin))
                {
                    arc1.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.MiddleMinor);
                }
                else if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.End))
                {
                    arc1.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Middle);
                }
                arc1.StartRadian = shapes[0];
                arc1.ChunkRadian = shapes[1] - arc1.StartRadian;
                resoutShapes.Add(arc1);

                /*---------------------divider--------------------*/
                var arc2 = (IxtadorEllipticalArc)container.Clone();
                if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Begin))
                {
                    arc2.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.MiddleMinor);
                }
                else if (container.MajorType == ManipulatorFactory.GetManipulator(IxtadorManipulatorType.End))
                {
                    arc2.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Middle);
                }
                arc2.StartRadian = shapes[1];
                // shapes[0] is moved forward or back by whole turns until it lies past shapes[1]
                // in the sweep direction, so arc2 spans the remaining part of the turn. Example
                // with a positive sweep and cuts 1 and 2: shapes[0] becomes 1 + 2π ≈ 7.283, so
                // arc2 starts at 2 with a sweep of ≈ 5.283.
                if (container.ChunkRadian > 0)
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
                arc2.ChunkRadian = shapes[0] - arc2.StartRadian;
                resoutShapes.Add(arc2);
                result = IntersectResult.PartialOut;
            }
            return result;
        }

        static private
              void SplitOpenPolylineFromMid(IxtadorPolyline container, List<EachSplitData> resoutShapes,
                                                      List<IxtadorShape> resultShapes)
        {


            List<IxtadorPoint> containerPoints = container.Points;
            // k cuts on an open polyline give k + 1 pieces. Piece 0 runs from the first point to
            // cut 0, the last piece runs from the last cut to the final point, and each middle
            // piece lies between two neighbouring cuts. Cuts must be in ascending segment order,
            // which the caller's loop provides.
            for (int i = 0; i <= resoutShapes.Count; i++)
            {
                List<IxtadorPoint> currentPoints = IxtadorShapeFactory.CreatePointCollection();
                IxtadorPolyline resultPolyLine = (IxtadorPolyline)container.Clone();
                if (i == 0)
                {
                    //get first half
                    int end = resoutShapes[i].index;
                    // The cut point is interpolated on the segment that starts at the stored
                    // index, so index + 1 is always a valid point for an open polyline.
                    IxtadorPoint borderPoint = CalculatePointBetweenPoints(resoutShapes[i].cmd, containerPoints[end], containerPoints[end + 1]);
                    for (var j = 0; j <= end; j++)
                    {
                        currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                    }
                    currentPoints.Add(borderPoint);
                }
                else if (i == resoutShapes.Count)
                {
                    //get second half
                    int start = resoutShapes[i - 1].index;
                    int end = containerPoints.Count - 1;
                    IxtadorPoint borderPoint = CalculatePointBetweenPoints(resoutShapes[i - 1].cmd, containerPoints[start], containerPoints[start + 1]);
                    currentPoints.Add(borderPoint);

                    for (var j = start + 1; j <= end; j++)
                    {
                        currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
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
                        currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                    }
                    currentPoints.Add(endPoint);
                }
                resultPolyLine.Points = currentPoints;
                resultShapes.Add(resultPolyLine);
            }
        }
        static private void SplitClosedPolylineFromMid(IxtadorPolyline container,
                                                                List<EachSplitData> resoutShapes, List<IxtadorShape> resultShapes)
        {

            List<IxtadorPoint> containerPoints = container.Points;

            bool haveCombined = false;
            // One cut on a closed polyline opens it without dividing it, so it yields one piece
            // rather than two.
            if (resoutShapes.Count == 1)
            {
                SplitPolylineFromMid(container, resoutShapes[0], resultShapes);
                haveCombined = true;
            }
            else if (resoutShapes.Count == 2)
            {
                // Sorting uses EachSplitData.CompareTo, by segment index and then by ratio, so the
                // two hits follow the order of the points.
                resoutShapes.Sort();

                // Two hits with ratio 1 on a segment and ratio 0 on the next are the same shared
                // vertex, found once per adjacent segment. They are treated as a single cut, so no
                // zero-length piece is made.
                if ((resoutShapes[0].cmd == 1) && (resoutShapes[1].cmd == 0))
                {
                    if ((resoutShapes[0].index + 1) == resoutShapes[1].index)
                    {
                        SplitPolylineFromMid(container, resoutShapes[0], resultShapes);
                        haveCombined = true;
                    }
                }
            }

            // With k distinct cuts a closed ring gives exactly k pieces, one between each pair of
            // neighbouring cuts. The last piece wraps from the last cut through index 0 to the
            // first cut. This branch relies on resoutShapes being in point order.
            // DetectPolylineInAreaAndSplit builds it by ascending segment index with at most one
            // hit per segment.
            if ((resoutShapes.Count > 1) && !haveCombined)
            {
                for (int i = 1; i <= resoutShapes.Count; i++)
                {
                    List<IxtadorPoint> currentPoints = IxtadorShapeFactory.CreatePointCollection();
                    var resultPolyLine = (IxtadorPolyline)container.Clone();

                    resultPolyLine.IsClosed = false;
                    resultPolyLine.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Single);
                    // Wrap-around piece: points after the last cut's segment to the end of the
                    // list, then index 0 up to the first cut's segment start, closed off by the
                    // first cut point.
                    if (i == resoutShapes.Count)
                    {
                        int start = resoutShapes[i - 1].index;
                        int end = resoutShapes[0].index;
                        IxtadorPoint startPoint = CalculatePointBetweenPoints(resoutShapes[i - 1].cmd, containerPoints[start], containerPoints[(start + 1) % containerPoints.Count]);
                        IxtadorPoint endPoint = CalculatePointBetweenPoints(resoutShapes[0].cmd, containerPoints[end], containerPoints[end + 1]);

                        currentPoints.Add(startPoint);
                        for (var j = start + 1; j < containerPoints.Count; j++)
                        {
                            currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                        }
                        for (var j = 0; j <= end; j++)
                        {
                            currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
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
                            currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                        }
                        currentPoints.Add(endPoint);
                    }

                    resultPolyLine.Points = currentPoints;
                    resultShapes.Add(resultPolyLine);
                }
            }
        }
        static private
        void SplitPolylineFromMid(IxtadorPolyline container, EachSplitData resoutShapes,
                                        List<IxtadorShape> resultShapes)
        {
            // Ratios within 0.001 of 0 or 1 count as hitting a vertex, so the polyline is opened
            // at that vertex instead of gaining a near-duplicate point.
            float tolerance = 0.001f;

            List<IxtadorPoint> containerPoints = container.Points;
            List<IxtadorPoint> currentPoints = IxtadorShapeFactory.CreatePointCollection();
            var resultPolyLine = (IxtadorPolyline)container.Clone();

            // A closed polyline cut once becomes one open polyline, so the closed flag is cleared
            // and the major type is reset to Single.
            resultPolyLine.IsClosed = false;
            resultPolyLine.MajorType = ManipulatorFactory.GetManipulator(IxtadorManipulatorType.Single);

            int start = 0;
            float mid = resoutShapes.cmd;

            // Vertex case: the walk runs from the vertex to the end of the list and then from
            // index 0 back to the vertex, so that vertex is both the first and the last point of
            // the opened polyline. With four points and ratio 1 on segment 1, start is 2 and the
            // result is p2, p3, p0, p1, p2.
            if (AutoMathHelper.EqualF(mid, 0, tolerance) || AutoMathHelper.EqualF(mid, 1, tolerance))
            {
                if (AutoMathHelper.EqualF(mid, 0, tolerance))
                {
                    start = resoutShapes.index;
                }
                else if (AutoMathHelper.EqualF(mid, 1, tolerance))
                {
                    start = (resoutShapes.index + 1) % containerPoints.Count;
                }
                for (int j = start; j < containerPoints.Count; j++)
                {
                    currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                }
                for (int j = 0; j <= start; j++)
                {
                    currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                }
            }
            else
            {
                start = resoutShapes.index;
                IxtadorPoint removedJointPoint = CalculatePointBetweenPoints(
                                                                mid,
                                                                containerPoints[start],
                                                                containerPoints[(start + 1) % containerPoints.Count]);
                currentPoints.Add(IxtadorShapeFactory.CreatePoint(removedJointPoint));
                for (int j = start + 1; j < containerPoints.Count; j++)
                {
                    currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                }

                for (int j = 0; j <= start; j++)
                {
                    currentPoints.Add(IxtadorShapeFactory.CreatePoint(containerPoints[j]));
                }

                currentPoints.Add(IxtadorShapeFactory.CreatePoint(removedJointPoint));

            }
            resultPolyLine.Points = currentPoints;
            resultShapes.Add(resultPolyLine);
        }

        /// <summary>
        /// Returns the start index of the segment closest to the point; needs at least two points.
        /// For a closed polyline the closing segment is included, so the result can be Count − 1,
        /// and callers must then wrap index + 1 with % Count. Ties keep the earlier segment.
        /// </summary>
        static private
        int SearchSubPolylineIndex(IxtadorPolyline shape, IxtadorPoint intersectPoint)
        {
            List<IxtadorPoint> polylinePoints = shape.Points;

            float minDistance = MathHelper.PointDistance(intersectPoint, polylinePoints[0], polylinePoints[1]);
            int minIndex = 0;

            int listSize = shape.IsClosed ? polylinePoints.Count + 1 : polylinePoints.Count;

            for (int i = 2; i < listSize; i++)
            {
                float distance = MathHelper.PointDistance(intersectPoint, polylinePoints[(i - 1) % polylinePoints.Count], polylinePoints[i % polylinePoints.Count]);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    minIndex = (i - 1);
                }
            }

            return minIndex;
        }

        /// <summary>
        /// Parametric intersection of two infinite lines. ua is the fraction along container (0 at
        /// FirstPoint, 1 at LastPoint) and ub is the fraction along line. Example: container
        /// (0,0)–(10,0) and line (4,−1)–(4,1) give ua = 0.4 and ub = 0.5, so the result is
        /// Intersect.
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

            // Intersect means both fractions lie in [0, 1]. IntersectOnContainer means only ua
            // does, so the crossing is on the container but beyond the line's ends.
            // IntersectOnLine is the reverse. ua is set in every case.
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
        /// Intersects an elliptical arc with a line given as FirstPoint + t·(LastPoint −
        /// FirstPoint). Both are rotated by −RotationAngle so the ellipse axes are aligned with x
        /// and y. m is the major radius and n = SFactorCalc·m is the other radius.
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

            var originCopyOfLine = (IxtadorLine)line.Clone();
            AutoMathHelper.TransformIxtadorShape(originCopyOfLine, -elliArc.RotationAngle);
            var originCopyOfArc = (IxtadorEllipticalArc)elliArc.Clone();
            AutoMathHelper.TransformIxtadorShape(originCopyOfArc, -elliArc.RotationAngle);

            //Δ:disparity
            m = originCopyOfArc.MajorRadius;
            n = originCopyOfArc.SFactorCalc * m;

            deltaX = originCopyOfLine.LastPoint.X - originCopyOfLine.FirstPoint.X;
            deltaY = originCopyOfLine.LastPoint.Y - originCopyOfLine.FirstPoint.Y;
            //	x-O.x:OffSet
            double offSetX = originCopyOfLine.FirstPoint.X - originCopyOfArc.CenterPoint.X;
            double offSetY = originCopyOfLine.FirstPoint.Y - originCopyOfArc.CenterPoint.Y;

            //	Δx^2/a^2+Δy^2/b^2=1
            //	(x0+Δx*t-h)^2/a^2+(y0+Δy*t-k)^2/b^2=1
            //	Eliminate the denominator
            a = n * n * deltaX * deltaX + m * m * deltaY * deltaY;
            b = n * n * 2.0 * deltaX * offSetX + m * m * 2.0 * deltaY * offSetY;
            c = n * n * offSetX * offSetX + m * m * offSetY * offSetY - m * m * n * n;

            // a and b are both zero only when the line has zero length; there is no equation to
            // solve then.
            if (!(a == 0 && b == 0))
            {
                var rts = AutoMathHelper.QuadraticEquationOfOneUnknown(new float[] { (float)a, (float)b, (float)c });
                foreach (var ct in rts)
                {
                    if (ct.Imaginary == 0)
                    {
                        float t = (float)ct.Real;
                        // With limitToLine, only roots with t in [0, 1] count, so the intersection
                        // must lie on the drawn segment and not on its extension.
                        if (((t >= 0 && t <= 1) && limitToLine) || !limitToLine)
                        {
                            // Parametric angle of the hit, since x = m·cos θ and y = n·sin θ in
                            // the aligned frame. This matches GetArcRadian.
                            double x = (t * deltaX + offSetX) / m;
                            float radian = (float)Math.Atan2((t * deltaY + offSetY) / n, x);

                            // The on-arc test uses the rotated copy's start angle, but the angle
                            // is stored against the original arc's start and sweep.
                            if (AutoMathHelper.IsPointInArc(radian
                                                        , originCopyOfArc.StartRadian
                                                        , originCopyOfArc.ChunkRadian
                                                        )
                            )
                            {
                                SortUtil(radian, elliArc.StartRadian, elliArc.ChunkRadian, aldT);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the angle only if it lies on the arc. The angle is first shifted by whole turns
        /// into the arc's own turn, so sorting the list orders cuts along the sweep. For a positive
        /// sweep the result lies in [start, start + 2π). Example: start 1.0, angle −5.0 becomes
        /// −5.0 + 2π ≈ 1.283.
        /// </summary>
        static private void SortUtil(float radian, float arcAngle, float arcHudu, List<float> aldT)
        {
            if (AutoMathHelper.IsPointInArc(radian, arcAngle, arcHudu))
            {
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
        /// Linear interpolation: u = 0 gives startPoint and u = 1 gives endPoint. Example: u = 0.25
        /// between (0,0) and (8,4) gives (2,1).
        /// </summary>
        static private
        IxtadorPoint CalculatePointBetweenPoints(float u, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorPoint result = IxtadorShapeFactory.CreatePoint();

            result.X = (float)(u * (endPoint.X - startPoint.X) + startPoint.X);
            result.Y = (float)(u * (endPoint.Y - startPoint.Y) + startPoint.Y);
            return result;
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// While the first point is picked, the chosen shape's end points are shown. While the
        /// second point is picked, a rubber line runs from the first click to the cursor position
        /// kept by MouseMove.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (preDraggingAction != null)
            {
                preDraggingAction.Draw(graphics);
            }

            if (actionState == ActionState.FirstPointGettingState)
            {
                List<IxtadorShape> selectedShapes = shapeGettingAction.GetShapes();
                if (selectedShapes.Count > 0)
                {
                    graphics.SetColor(Act.GetActiveLayer(actionReceiver).Color);
                    graphics.DrawEndPoints(selectedShapes[0]);
                }
            }
            if (actionState == ActionState.SecondPointGettingState)
            {
                IxtadorPoint intersectPoint = firstPointGettingAction.GetResult();
                graphics.DrawDraggingLine(intersectPoint, dragBoxReferencePoint);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {

        }


        /// <summary>
        /// The receiver is required, because every handler uses it. The command always starts in
        /// shape-picking mode with single, shapes-only selection.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            actionReceiver = actReceiver;

            actionState = ActionState.ShapeGettingState;
            shapeGettingAction = new ShapeGettingAction(actionReceiver);
            EventHandler<ShapeValidationEventArgs> shapeValidChecker = new EventHandler<ShapeValidationEventArgs>(target_ShapeValidChecker);
            shapeGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(shapeGettingAction_ActionCompleted);
            shapeGettingAction.ShapeGetOption = SelectionType.ShapesOnly;
            shapeGettingAction.SelectionMethods = SelectionMethods.ClickOnTheShape | SelectionMethods.CrossingWindow;
            shapeGettingAction.MultiSelectable = false;
            shapeGettingAction.Name = Res.Localize(actionReceiver, MsgKeys.Str_Entity_Handling);
            actionReceiver.AddAction(shapeGettingAction);
            shapeGettingAction.EnableShapeSelecting(actionReceiver, shapeValidChecker);
        }


        /// <summary>
        /// Escape cancels whichever sub-action is active for the current state. It then reports the
        /// command as finished and redraws the shape layers.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            if (keyEventArgs.KeyEvent == Keys.Escape)
            {
                switch (actionState)
                {
                    case ActionState.ShapeGettingState:
                        shapeGettingAction.GiveUpShapeGetting();
                        break;
                    case ActionState.FirstPointGettingState:
                        firstPointGettingAction.GiveUpPointGetting();
                        break;
                    case ActionState.SecondPointGettingState:
                        secondPointGettingAction.GiveUpPointGetting();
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

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            mouseEventArgs.KeepShapeSelectStatus = true;
        }

        /// <summary>
        /// In second-point mode the rubber-line end follows the cursor. In shape mode the cursor
        /// shows whether the hovered shape is one that IsEffectedLayer reports.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (actionState == ActionState.SecondPointGettingState)
            {
                dragBoxReferencePoint.X = mouseEventArgs.X;
                dragBoxReferencePoint.Y = mouseEventArgs.Y;
            }

            if (actionState == ActionState.ShapeGettingState)
            {
                List<IxtadorShape> overedShapes = shapeGettingAction.GetShapes();
                canDegist = false;
                if (overedShapes != null)
                {
                    if (overedShapes.Count > 0)
                    {
                        if (overedShapes[0].IsEffectedLayer(actionReceiver.GetProject()))
                        {
                            canDegist = true;
                            actionReceiver.SetActionCursor(Cad3D.Cursor.GetActionCursor(CanvasCursorType.ClosedHand));
                        }
                    }
                }
                if (!canDegist)
                    actionReceiver.SetActionCursor(Cad3D.Cursor.GetActionCursor(CanvasCursorType.Selecting));
            }

            // Once a shape is chosen, mouse moves must not change the selection.
            if (actionState != ActionState.ShapeGettingState)
            {
                mouseEventArgs.KeepShapeSelectStatus = true;
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {

        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {

        }


        /// <summary>
        /// Cancels the sub-action for the current state. ActionCompleted is then raised with the
        /// same arguments as a failed split.
        /// </summary>
        public void Terminate()
        {
            switch (actionState)
            {
                case ActionState.ShapeGettingState:
                    shapeGettingAction.GiveUpShapeGetting();
                    break;
                case ActionState.FirstPointGettingState:
                    firstPointGettingAction.GiveUpPointGetting();
                    break;
                case ActionState.SecondPointGettingState:
                    secondPointGettingAction.GiveUpPointGetting();
                    break;
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// One cut on a polyline. The order from CompareTo is by segment index, then by ratio along
        /// that segment.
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
            public override String ToString()
            {
                return String.Concat(this.index.ToString(), ":", this.cmd.ToString());
            }
        }
    }
}
