/*
 * Inserts text that follows a drawn shape. The user first clicks a line, polyline, elliptical arc,
 * Bezier path or compound path; then picks a point on it, which is snapped to the nearest spot on
 * that shape; then, if needed, picks one of two arrow hotspots that set which way the text runs;
 * and last types the text in a modal dialog. Each step is a child action registered with the
 * receiver, and its completion handler starts the next step. The state field records the current
 * step, so Draw, MouseMove, KeyDown and Terminate act on the right child action. The direction
 * point list is rebuilt from the base shape and base point whenever directions are needed,
 * including on every repaint while a direction is being chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Implements IAction as a small state machine: GettingShape, then GettingPoint, then
    /// optionally GettingDirection, then EditingText. It raises ActionCompleted once the text is
    /// inserted, or when the user cancels or the chosen point offers no usable direction.
    /// </summary>
    public class PathTextInsertingAction : IAction
    {
        /// <summary>
        /// Set only by Initialize. Every other member dereferences it, so Initialize must run
        /// before any other call.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Child action for the point on the shape. Its AcquiredPoint is read on each mouse move
        /// and snapped into basePoint.
        /// </summary>
        private PointGettingAction pointGettingAction;
        /// <summary>
        /// A second point-getting action, used only when two directions exist. Its AcquiredPoint
        /// picks the nearest arrow.
        /// </summary>
        private PointGettingAction directionGettingAction;
        /// <summary>
        /// Current step. It selects which child action Escape or Terminate stops, and what Draw
        /// paints.
        /// </summary>
        private ActionState state;
        /// <summary>
        /// Replaced with a fresh instance when the user picks an unsupported shape, so the field
        /// always refers to the live selection step.
        /// </summary>
        private ShapeGettingAction shapeGettingAction;
        /// <summary>
        /// The shape the text will follow. It stays null when the picked shape is unsupported.
        /// </summary>
        private IxtadorShape baseShape;
        /// <summary>
        /// The user's point snapped onto baseShape. The direction arrows, the dialog position and
        /// the text's start offset all derive from it.
        /// </summary>
        private IxtadorPoint basePoint;
        /// <summary>
        /// Holds zero, one or two candidate directions, each with an arrow position, an angle and
        /// the text direction it stands for.
        /// </summary>
        private List<DirectionPoint> directionPoints;
        /// <summary>
        /// Index into directionPoints. It is only updated when the list is non-empty.
        /// </summary>
        private int selectedDirectionIndex;
        /// <summary>
        /// Kept in a field so Escape or Terminate can close the modal dialog while the state is
        /// EditingText.
        /// </summary>
        private ITextEditingDialog textDialog;

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// The steps of the interaction, in the order they are visited. None marks a finished
        /// action, so a late Escape or Terminate does nothing extra.
        /// </summary>
        private enum ActionState
        {
            None,
            GettingPoint,
            GettingShape,
            GettingDirection,
            EditingText
        }

        /// <summary>
        /// The list is created here so that UpdateDirectionPoints can always Clear it, even on its
        /// first call.
        /// </summary>
        public PathTextInsertingAction()
        {
            this.directionPoints = new List<DirectionPoint>();
        }

        /// <summary>
        /// Snaps a free point onto baseShape by dispatching on the shape type to the matching
        /// closest-point routine. Other types fall back to the general GeometryMethod routine.
        /// baseShape must be set before this is called.
        /// </summary>
        private void UpdateBasePoint(IxtadorPoint point)
        {
            if (this.baseShape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                this.basePoint = PathTextInsertingAction.GetClosestPoint((IxtadorEllipticalArc)this.baseShape, point);
                return;
            }
            if (this.baseShape.ShapeType == IxtadorShapeType.BezierPath)
            {
                this.basePoint = PathTextInsertingAction.GetClosestPoint((IxtadorBezierPath)this.baseShape, point);
                return;
            }
            if (this.baseShape.ShapeType == IxtadorShapeType.Path)
            {
                this.basePoint = PathTextInsertingAction.GetClosestPoint((IxtadorPath)this.baseShape, point);
                return;
            }
            if (this.baseShape.ShapeType == IxtadorShapeType.Polyline)
            {
                this.basePoint = PathTextInsertingAction.GetClosestPoint((IxtadorPolyline)this.baseShape, point);
                return;
            }
            if (this.baseShape.ShapeType == IxtadorShapeType.Line)
            {
                this.basePoint = PathTextInsertingAction.GetClosestPoint((IxtadorLine)this.baseShape, point);
                return;
            }
            this.basePoint = GeometryMethod.GetClosestPoint(this.baseShape, point);
        }

        /// <summary>
        /// Projects the point onto the infinite line through Start and End, then clamps to the
        /// nearer end if the projection falls outside the segment. Example: for a line from (0,0)
        /// to (10,0) and a point (-3,2), the projection is (-3,0) with t = -0.3, so the result is a
        /// copy of Start.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorLine line, IxtadorPoint point)
        {
            float angle = line.Start.AngleTo(line.End);
            IxtadorPoint closestPoint = IxtadorMath.ProjectOnAxis(line.Start, angle, point);
            float parameter = PointUtil.FindParametricTOfAPointOnLine(closestPoint, line.Start, line.End);
            if (parameter < 0f)
            {
                closestPoint = line.Start.Copy();
            }
            else if (parameter > 1f)
            {
                closestPoint = line.End.Copy();
            }
            return closestPoint;
        }

        /// <summary>
        /// Same projection and clamping as for a line, but on the segment chosen by PathTextUtil.
        /// The modulo indexing pairs the last vertex with the first, so an index of Count-1
        /// addresses the closing segment and does not run past the list.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorPolyline polyline, IxtadorPoint point)
        {
            int segmentIndex = PathTextUtil.FindProjectedPointSegment(polyline, point);
            List<IxtadorPoint> points = polyline.Points;
            float angle = points[segmentIndex % points.Count].AngleTo(points[(segmentIndex + 1) % points.Count]);
            IxtadorPoint closestPoint = IxtadorMath.ProjectOnAxis(points[segmentIndex % points.Count], angle, point);
            float parameter = PointUtil.FindParametricTOfAPointOnLine(closestPoint, points[segmentIndex % points.Count], points[(segmentIndex + 1) % points.Count]);
            if (parameter < 0f)
            {
                closestPoint = points[segmentIndex % points.Count].Copy();
            }
            else if (parameter > 1f)
            {
                closestPoint = points[(segmentIndex + 1) % points.Count].Copy();
            }
            return closestPoint;
        }

        /// <summary>
        /// Starts from the projection of the point onto the full ellipse. Only while the arc's
        /// manipulator is the StartMoving or EndMoving instance is that projection checked against
        /// the arc's angular range.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorEllipticalArc arc, IxtadorPoint point)
        {
            IxtadorPoint result = EllipseUtil.ClosestProjectedPointOnEllipse(arc, point);
            if (arc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.StartMoving) || arc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.EndMoving))
            {
                // Moves the point into the ellipse's own frame, unrotated and centred at the
                // origin, so its parametric angle can be compared with StartAngle and SweepAngle.
                IxtadorPoint localPoint = point.Copy();
                localPoint.Rotate(-arc.AxisAngle, arc.Center);
                localPoint.Offset(-arc.Center.X, -arc.Center.Y);
                if (!MathUtil.AngleOnOrInsideRange((float)EllipseUtil.ParametricAngleOfPointOnEllipticalArc(localPoint, arc.MajorRadius, arc.MajorRadius * arc.AxisRatio), arc.StartAngle, arc.SweepAngle))
                {
                    float startX = PathTextInsertingAction.GetArcX(arc, arc.StartAngle);
                    float startY = PathTextInsertingAction.GetArcY(arc, arc.StartAngle);
                    float endX = PathTextInsertingAction.GetArcX(arc, arc.StartAngle + arc.SweepAngle);
                    float endY = PathTextInsertingAction.GetArcY(arc, arc.StartAngle + arc.SweepAngle);
                    float startDistance = point.Distance(startX, startY);
                    float endDistance = point.Distance(endX, endY);
                    // The projection lies on the part of the ellipse outside the arc, so the
                    // nearer end point is used instead. When both ends are equally far, the end
                    // point wins because the comparison is strict.
                    if (startDistance < endDistance)
                    {
                        result.SetLocation(startX, startY);
                    }
                    else
                    {
                        result.SetLocation(endX, endY);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Convenience overload that drops the index of the nearest segment.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorPath path, IxtadorPoint point)
        {
            int segmentIndex;
            return PathTextInsertingAction.GetClosestPoint(path, point, out segmentIndex);
        }

        /// <summary>
        /// Splits the path into standalone segment shapes, including a closing line when the path
        /// is closed. It keeps the closest point from whichever segment is nearest. Segment types
        /// other than the three handled give no candidate and are skipped. With no candidates, it
        /// returns null and segmentIndex stays -1.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorPath path, IxtadorPoint point, out int segmentIndex)
        {
            IxtadorPoint closestPoint = null;
            List<IxtadorShape> segments = PathTextInsertingAction.GetSegments(path);
            segmentIndex = -1;
            float distance = 0f;
            float minDistance = float.MaxValue;
            for (int i = 0; i < segments.Count; i++)
            {
                IxtadorPoint segmentPoint = null;
                switch (segments[i].ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        // Polyline segments go through the general GeometryMethod routine, not
                        // through this class's polyline overload.
                        segmentPoint = GeometryMethod.GetClosestPoint(segments[i], point);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        segmentPoint = PathTextInsertingAction.GetClosestPoint((IxtadorEllipticalArc)segments[i], point);
                        break;
                    case IxtadorShapeType.BezierPath:
                        segmentPoint = PathTextInsertingAction.GetClosestPoint((IxtadorBezierPath)segments[i], point);
                        break;
                }
                if (segmentPoint != null)
                {
                    distance = point.DistanceTo(segmentPoint);
                    // The strict comparison keeps the first segment when two are equally close.
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        segmentIndex = i;
                        closestPoint = segmentPoint.Copy();
                    }
                }
            }
            return closestPoint;
        }

        /// <summary>
        /// Convenience overload that drops the segment index and local parameter.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorBezierPath bezierPath, IxtadorPoint point)
        {
            int segmentIndex = 0;
            float parameter = 0f;
            return PathTextInsertingAction.GetClosestPoint(bezierPath, point, out segmentIndex, out parameter);
        }

        /// <summary>
        /// Treats the control points as a chain of cubic Bezier segments that share their end
        /// points: points 0 to 3, then 3 to 6, and so on. Each segment is sampled, and the best
        /// segment start index and its parameter t are returned. Example: with 7 points the loop
        /// checks i = 0 and i = 3.
        /// </summary>
        private static IxtadorPoint GetClosestPoint(IxtadorBezierPath bezierPath, IxtadorPoint point, out int segmentIndex, out float segmentParameter)
        {
            IxtadorPoint result = point.Copy();
            IList<IxtadorPoint> points = bezierPath.Points;
            float minDistance = float.MaxValue;
            float parameter = 0f;
            segmentIndex = 0;
            segmentParameter = 0f;
            for (int i = 0; i < points.Count - 3; i += 3)
            {
                float distance = PathTextInsertingAction.FindClosestParameter(points[i], points[i + 1], points[i + 2], points[i + 3], point, out parameter);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    segmentIndex = i;
                    segmentParameter = parameter;
                }
            }
            IxtadorPoint p0 = points[segmentIndex];
            IxtadorPoint p1 = points[segmentIndex + 1];
            IxtadorPoint p2 = points[segmentIndex + 2];
            IxtadorPoint p3 = points[segmentIndex + 3];
            float t = segmentParameter;
            // Evaluates the cubic Bernstein form at the best t: (1-t)^3 P0 + 3t(1-t)^2 P1 +
            // 3t^2(1-t) P2 + t^3 P3. The result is a new point; the input point is not changed.
            result.X = (1f - t) * (1f - t) * (1f - t) * p0.X + 3f * t * (1f - t) * (1f - t) * p1.X + 3f * t * t * (1f - t) * p2.X + t * t * t * p3.X;
            result.Y = (1f - t) * (1f - t) * (1f - t) * p0.Y + 3f * t * (1f - t) * (1f - t) * p1.Y + 3f * t * t * (1f - t) * p2.Y + t * t * t * p3.Y;
            return result;
        }

        /// <summary>
        /// Brute-force search for the nearest point on one cubic segment. It samples t = 0, 0.0005,
        /// 0.001 and so on while t &lt; 1, which is about 2000 evaluations per segment. It returns
        /// the smallest distance found and outputs the t where it occurred.
        /// </summary>
        private static float FindClosestParameter(IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IxtadorPoint point, out float parameter)
        {
            float step = 0.0005f;
            float x;
            float y;
            float minDistance = float.MaxValue;
            parameter = 0f;
            for (float t = 0f; t < 1f; t += step)
            {
                x = (1f - t) * (1f - t) * (1f - t) * p0.X + 3f * t * (1f - t) * (1f - t) * p1.X + 3f * t * t * (1f - t) * p2.X + t * t * t * p3.X;
                y = (1f - t) * (1f - t) * (1f - t) * p0.Y + 3f * t * (1f - t) * (1f - t) * p1.Y + 3f * t * t * (1f - t) * p2.Y + t * t * t * p3.Y;
                float distance = point.Distance(x, y);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    parameter = t;
                }
            }
            return minDistance;
        }

        /// <summary>
        /// Picks the direction arrow nearest to the given point. With an empty list the previous
        /// index is left as it was.
        /// </summary>
        private void UpdateSelectedDirection(IxtadorPoint point)
        {
            if (this.directionPoints.Count > 0)
            {
                this.selectedDirectionIndex = 0;
                float minDistance = point.Distance(this.directionPoints[0].PointX, this.directionPoints[0].PointY);
                for (int i = 1; i < this.directionPoints.Count; i++)
                {
                    float distance = point.Distance(this.directionPoints[i].PointX, this.directionPoints[i].PointY);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        this.selectedDirectionIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the candidate direction arrows for a point on the shape. The arrows sit twice
        /// the selection aperture away from the point, which is the selection pixel distance passed
        /// through DistanceToReal. Region and unhandled types leave the list empty.
        /// </summary>
        private void UpdateDirectionPoints(IxtadorShape shape, IxtadorPoint point)
        {
            // Clearing first matters because Draw calls this method on every repaint while a
            // direction is being chosen. Without it the arrows would pile up.
            this.directionPoints.Clear();
            float apertureLength = this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.SelectionPixelDistance);
            float distance = 2f * apertureLength;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    PathTextInsertingAction.AddDirectionPoints((IxtadorLine)shape, this.directionPoints, point, distance);
                    return;
                case IxtadorShapeType.Polyline:
                    PathTextInsertingAction.AddDirectionPoints((IxtadorPolyline)shape, this.directionPoints, point, distance);
                    return;
                case IxtadorShapeType.EllipticalArc:
                    PathTextInsertingAction.AddDirectionPoints((IxtadorEllipticalArc)shape, this.directionPoints, point, distance);
                    return;
                case IxtadorShapeType.Path:
                    PathTextInsertingAction.AddDirectionPoints((IxtadorPath)shape, this.directionPoints, point, distance);
                    return;
                case IxtadorShapeType.Region:
                    return;
                case IxtadorShapeType.BezierPath:
                    PathTextInsertingAction.AddDirectionPoints((IxtadorBezierPath)shape, this.directionPoints, point, distance);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// At an end point only one direction runs along the line, so a single arrow is added. At
        /// an interior point there are two arrows. Example: for a line from (0,0) to (10,0), a
        /// point (4,0) and a distance of 2, the arrows are (2,0) at angle π marked EndToStart and
        /// (6,0) at angle 0 marked StartToEnd.
        /// </summary>
        private static void AddDirectionPoints(IxtadorLine line, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            if (point.EqualXY(line.Start))
            {
                float angle = line.Start.AngleTo(line.End);
                float x = line.Start.X + (float)(distance * Math.Cos(angle));
                float y = line.Start.Y + (float)(distance * Math.Sin(angle));
                DirectionPoint item = new DirectionPoint(x, y, angle, PathTextDirection.StartToEnd);
                directionPoints.Add(item);
                return;
            }
            if (point.EqualXY(line.End))
            {
                float angle = line.End.AngleTo(line.Start);
                float x = line.End.X + (float)(distance * Math.Cos(angle));
                float y = line.End.Y + (float)(distance * Math.Sin(angle));
                DirectionPoint item = new DirectionPoint(x, y, angle, PathTextDirection.EndToStart);
                directionPoints.Add(item);
                return;
            }
            float startAngle = point.AngleTo(line.Start);
            float startX = point.X + (float)(distance * Math.Cos(startAngle));
            float startY = point.Y + (float)(distance * Math.Sin(startAngle));
            DirectionPoint startItem = new DirectionPoint(startX, startY, startAngle, PathTextDirection.EndToStart);
            directionPoints.Add(startItem);
            float endAngle = point.AngleTo(line.End);
            float endX = point.X + (float)(distance * Math.Cos(endAngle));
            float endY = point.Y + (float)(distance * Math.Sin(endAngle));
            DirectionPoint endItem = new DirectionPoint(endX, endY, endAngle, PathTextDirection.StartToEnd);
            directionPoints.Add(endItem);
        }

        /// <summary>
        /// Adds the arrows for a polyline in three tiers: an end vertex of an open polyline gets
        /// one arrow; any other vertex gets two, toward its neighbours; a point inside a segment
        /// gets two, toward that segment's vertices. A polyline with fewer than two points gets no
        /// arrows.
        /// </summary>
        private static void AddDirectionPoints(IxtadorPolyline polyline, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            bool added = false;
            if (polyline.Points.Count > 1)
            {
                List<IxtadorPoint> points = polyline.Points;
                if (!polyline.IsClosed)
                {
                    // On an open polyline the first vertex can only run forward, so the single
                    // arrow points along the first segment.
                    if (point.EqualXY(polyline.Points[0]))
                    {
                        float angle = points[0].AngleTo(points[1]);
                        float x = point.X + (float)(distance * Math.Cos(angle));
                        float y = point.Y + (float)(distance * Math.Sin(angle));
                        DirectionPoint item = new DirectionPoint(x, y, angle, PathTextDirection.StartToEnd);
                        directionPoints.Add(item);
                        added = true;
                    }
                    else if (point.EqualXY(polyline.Points[polyline.Points.Count - 1]))
                    {
                        float angle = points[points.Count - 1].AngleTo(points[points.Count - 2]);
                        float x = point.X + (float)(distance * Math.Cos(angle));
                        float y = point.Y + (float)(distance * Math.Sin(angle));
                        DirectionPoint item = new DirectionPoint(x, y, angle, PathTextDirection.EndToStart);
                        directionPoints.Add(item);
                        added = true;
                    }
                }
                if (!added)
                {
                    // The loop runs i from 1 to Count, so i = Count wraps to vertex 0. On a closed
                    // polyline this gives the first vertex the last vertex as its predecessor. On
                    // an open one, vertex 0 was already handled above.
                    for (int i = 1; i <= polyline.Points.Count; i++)
                    {
                        // Matching here is by coordinates only, so a point that coincides with a
                        // vertex is treated as that vertex and not as a point on either adjoining
                        // segment.
                        if (point.EqualXY(polyline.Points[i % points.Count]))
                        {
                            added = true;
                            float angle = point.AngleTo(points[(i - 1) % points.Count]);
                            float x = point.X + (float)(distance * Math.Cos(angle));
                            float y = point.Y + (float)(distance * Math.Sin(angle));
                            DirectionPoint previousItem = new DirectionPoint(x, y, angle, PathTextDirection.EndToStart);
                            directionPoints.Add(previousItem);
                            angle = point.AngleTo(points[(i + 1) % points.Count]);
                            x = point.X + (float)(distance * Math.Cos(angle));
                            y = point.Y + (float)(distance * Math.Sin(angle));
                            DirectionPoint nextItem = new DirectionPoint(x, y, angle, PathTextDirection.StartToEnd);
                            directionPoints.Add(nextItem);
                            break;
                        }
                    }
                    if (!added)
                    {
                        float minDistance = float.MaxValue;
                        int closestIndex = -1;
                        // A closed polyline has one extra segment, from the last vertex back to
                        // the first.
                        int segmentCount = polyline.IsClosed ? points.Count : (points.Count - 1);
                        for (int j = 0; j < segmentCount; j++)
                        {
                            float segmentAngle = points[j % points.Count].AngleTo(points[(j + 1) % points.Count]);
                            // Measures the distance to each segment's infinite line, not to the
                            // clamped segment. The segment with the smallest perpendicular
                            // distance supplies the two arrows.
                            float segmentDistance = (IxtadorMath.ProjectOnAxis(points[j], segmentAngle, point)).DistanceTo(point);
                            if (segmentDistance < minDistance)
                            {
                                minDistance = segmentDistance;
                                closestIndex = j;
                            }
                        }
                        if (closestIndex >= 0)
                        {
                            float angle = point.AngleTo(points[closestIndex % points.Count]);
                            float x = point.X + (float)(distance * Math.Cos(angle));
                            float y = point.Y + (float)(distance * Math.Sin(angle));
                            DirectionPoint previousItem = new DirectionPoint(x, y, angle, PathTextDirection.EndToStart);
                            directionPoints.Add(previousItem);
                            angle = point.AngleTo(points[(closestIndex + 1) % points.Count]);
                            x = point.X + (float)(distance * Math.Cos(angle));
                            y = point.Y + (float)(distance * Math.Sin(angle));
                            DirectionPoint nextItem = new DirectionPoint(x, y, angle, PathTextDirection.StartToEnd);
                            directionPoints.Add(nextItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the routine by the sign of SweepAngle, since the parameter runs the opposite way
        /// for a negative sweep. A zero sweep adds no arrows.
        /// </summary>
        private static void AddDirectionPoints(IxtadorEllipticalArc arc, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            if (arc.SweepAngle > 0f)
            {
                PathTextInsertingAction.AddPositiveArcDirectionPoints(arc, directionPoints, point, distance);
                return;
            }
            if (arc.SweepAngle < 0f)
            {
                PathTextInsertingAction.AddNegativeArcDirectionPoints(arc, directionPoints, point, distance);
            }
        }

        /// <summary>
        /// Mirror of the positive-sweep case. Moving from start to end decreases the parameter, so
        /// forward arrows step by -angleStep and use the reversed (+π) tangent.
        /// </summary>
        private static void AddNegativeArcDirectionPoints(IxtadorEllipticalArc arc, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            // Approximates an arc-length step as an angle on a circle of the major radius.
            // Example: a distance of 2 on a major radius of 50 gives 0.04 rad.
            float angleStep = distance / arc.MajorRadius;
            float rotatedAngle = arc.AxisAngle;
            IxtadorPoint center = arc.Center;
            float radiusX = arc.MajorRadius;
            float radiusY = arc.AxisRatio * radiusX;
            float startX = PathTextInsertingAction.GetArcX(arc, arc.StartAngle);
            float startY = PathTextInsertingAction.GetArcY(arc, arc.StartAngle);
            float endX = PathTextInsertingAction.GetArcX(arc, arc.StartAngle + arc.SweepAngle);
            float endY = PathTextInsertingAction.GetArcY(arc, arc.StartAngle + arc.SweepAngle);
            if (arc.SweepAngle < 0f)
            {
                if (point.EqualXY(startX, startY))
                {
                    float parameter = arc.StartAngle;
                    // Atan2(b·cosθ, -a·sinθ) is the direction of the ellipse's derivative
                    // (-a·sinθ, b·cosθ), so it points the way the parameter increases. Adding π
                    // reverses it to the start-to-end direction of this arc. The axis angle added
                    // below turns it into world coordinates.
                    float angle = (float)(Math.Atan2(radiusY * Math.Cos(parameter), -radiusX * Math.Sin(parameter)) + Math.PI);
                    float x = PathTextInsertingAction.GetArcX(arc, arc.StartAngle - angleStep);
                    float y = PathTextInsertingAction.GetArcY(arc, arc.StartAngle - angleStep);
                    DirectionPoint item = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.StartToEnd);
                    directionPoints.Add(item);
                    return;
                }
                if (point.EqualXY(endX, endY))
                {
                    float parameter = arc.StartAngle + arc.SweepAngle;
                    float angle = (float)Math.Atan2(radiusY * Math.Cos(parameter), -radiusX * Math.Sin(parameter));
                    float x = PathTextInsertingAction.GetArcX(arc, arc.StartAngle + arc.SweepAngle + angleStep);
                    float y = PathTextInsertingAction.GetArcY(arc, arc.StartAngle + arc.SweepAngle + angleStep);
                    DirectionPoint item = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.EndToStart);
                    directionPoints.Add(item);
                    return;
                }
                // The point is neither end, so its parametric angle is found in the ellipse's
                // local frame. It gets two arrows only if that angle lies within the arc's range.
                // Otherwise the list stays empty.
                IxtadorPoint localPoint = point.Copy();
                localPoint.Rotate(-rotatedAngle, center);
                localPoint.Offset(-center.X, -center.Y);
                float pointParameter = (float)EllipseUtil.ParametricAngleOfPointOnEllipticalArc(localPoint, radiusX, radiusY);
                if (MathUtil.AngleOnOrInsideRange(pointParameter, arc.StartAngle, arc.SweepAngle))
                {
                    float angle = (float)Math.Atan2(radiusY * Math.Cos(pointParameter), -radiusX * Math.Sin(pointParameter));
                    float x = PathTextInsertingAction.GetArcX(arc, pointParameter + angleStep);
                    float y = PathTextInsertingAction.GetArcY(arc, pointParameter + angleStep);
                    DirectionPoint forwardItem = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.EndToStart);
                    directionPoints.Add(forwardItem);
                    angle = (float)(Math.Atan2(radiusY * Math.Cos(pointParameter), -radiusX * Math.Sin(pointParameter)) + Math.PI);
                    x = PathTextInsertingAction.GetArcX(arc, pointParameter - angleStep);
                    y = PathTextInsertingAction.GetArcY(arc, pointParameter - angleStep);
                    DirectionPoint backwardItem = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.StartToEnd);
                    directionPoints.Add(backwardItem);
                }
            }
        }

        /// <summary>
        /// For a positive sweep the parameter grows from start to end. The start end therefore gets
        /// a single forward arrow, the far end a single backward arrow, and an interior point one
        /// of each.
        /// </summary>
        private static void AddPositiveArcDirectionPoints(IxtadorEllipticalArc arc, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            float angleStep = distance / arc.MajorRadius;
            float rotatedAngle = arc.AxisAngle;
            IxtadorPoint center = arc.Center;
            float radiusX = arc.MajorRadius;
            float radiusY = arc.AxisRatio * radiusX;
            float startX = PathTextInsertingAction.GetArcX(arc, arc.StartAngle);
            float startY = PathTextInsertingAction.GetArcY(arc, arc.StartAngle);
            float endX = PathTextInsertingAction.GetArcX(arc, arc.StartAngle + arc.SweepAngle);
            float endY = PathTextInsertingAction.GetArcY(arc, arc.StartAngle + arc.SweepAngle);
            if (arc.SweepAngle > 0f)
            {
                if (point.EqualXY(startX, startY))
                {
                    float parameter = arc.StartAngle;
                    // Plain tangent direction, matching increasing parameter, which here is start
                    // toward end.
                    float angle = (float)Math.Atan2(radiusY * Math.Cos(parameter), -radiusX * Math.Sin(parameter));
                    float x = PathTextInsertingAction.GetArcX(arc, arc.StartAngle + angleStep);
                    float y = PathTextInsertingAction.GetArcY(arc, arc.StartAngle + angleStep);
                    DirectionPoint item = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.StartToEnd);
                    directionPoints.Add(item);
                    return;
                }
                if (point.EqualXY(endX, endY))
                {
                    float parameter = arc.StartAngle + arc.SweepAngle;
                    // The tangent at the end is reversed by π so the arrow points back along the
                    // arc, toward the start.
                    float angle = (float)(Math.Atan2(radiusY * Math.Cos(parameter), -radiusX * Math.Sin(parameter)) + Math.PI);
                    float x = PathTextInsertingAction.GetArcX(arc, arc.StartAngle + arc.SweepAngle - angleStep);
                    float y = PathTextInsertingAction.GetArcY(arc, arc.StartAngle + arc.SweepAngle - angleStep);
                    DirectionPoint item = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.EndToStart);
                    directionPoints.Add(item);
                    return;
                }
                IxtadorPoint localPoint = point.Copy();
                localPoint.Rotate(-rotatedAngle, center);
                localPoint.Offset(-center.X, -center.Y);
                float pointParameter = (float)EllipseUtil.ParametricAngleOfPointOnEllipticalArc(localPoint, radiusX, radiusY);
                // Arrows are added only when the point's parametric angle lies within the arc's
                // range. Otherwise no arrow is added, and the caller treats that as nothing to
                // choose.
                if (MathUtil.AngleOnOrInsideRange(pointParameter, arc.StartAngle, arc.SweepAngle))
                {
                    float angle = (float)(Math.Atan2(radiusY * Math.Cos(pointParameter), -radiusX * Math.Sin(pointParameter)) + Math.PI);
                    float x = PathTextInsertingAction.GetArcX(arc, pointParameter - angleStep);
                    float y = PathTextInsertingAction.GetArcY(arc, pointParameter - angleStep);
                    DirectionPoint backwardItem = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.EndToStart);
                    directionPoints.Add(backwardItem);
                    angle = (float)Math.Atan2(radiusY * Math.Cos(pointParameter), -radiusX * Math.Sin(pointParameter));
                    x = PathTextInsertingAction.GetArcX(arc, pointParameter + angleStep);
                    y = PathTextInsertingAction.GetArcY(arc, pointParameter + angleStep);
                    DirectionPoint forwardItem = new DirectionPoint(x, y, angle + rotatedAngle, PathTextDirection.StartToEnd);
                    directionPoints.Add(forwardItem);
                }
            }
        }

        /// <summary>
        /// Locates the point's Bezier segment and parameter t. It then places a forward arrow at t
        /// + distance/10 and a backward arrow at t - distance/10, each clamped to the segment's
        /// range [0,1], and aims each along the curve's derivative at that t, the backward one
        /// turned by π. Example: for t = 0.3 and a distance of 4, the forward t is 0.7 and the
        /// backward t clamps to 0.
        /// </summary>
        private static void AddDirectionPoints(IxtadorBezierPath bezierPath, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            int segmentIndex = 0;
            float parameter = 0f;
            PathTextInsertingAction.GetClosestPoint(bezierPath, point, out segmentIndex, out parameter);
            IList<IxtadorPoint> points = bezierPath.Points;
            IxtadorPoint p0 = points[segmentIndex];
            IxtadorPoint p1 = points[segmentIndex + 1];
            IxtadorPoint p2 = points[segmentIndex + 2];
            IxtadorPoint p3 = points[segmentIndex + 3];
            float t = parameter + distance / 10f;
            if (t > 1f)
            {
                t = 1f;
            }
            // These terms are the cubic Bezier derivative: -3(1-t)^2 P0 + (3(1-t)^2 - 6t(1-t)) P1
            // + (6t(1-t) - 3t^2) P2 + 3t^2 P3. The X and Y sums feed Atan2 as the tangent
            // direction.
            float dx0 = -3f * (1f - t) * (1f - t) * p0.X;
            float dx1 = (3f * (1f - t) * (1f - t) - 6f * t * (1f - t)) * p1.X;
            float dx2 = (6f * t * (1f - t) - 3f * t * t) * p2.X;
            float dx3 = 3f * t * t * p3.X;
            float dy0 = -3f * (1f - t) * (1f - t) * p0.Y;
            float dy1 = (3f * (1f - t) * (1f - t) - 6f * t * (1f - t)) * p1.Y;
            float dy2 = (6f * t * (1f - t) - 3f * t * t) * p2.Y;
            float dy3 = 3f * t * t * p3.Y;
            float angle = (float)Math.Atan2(dy0 + dy1 + dy2 + dy3, dx0 + dx1 + dx2 + dx3);
            float x = (1f - t) * (1f - t) * (1f - t) * p0.X + 3f * t * (1f - t) * (1f - t) * p1.X + 3f * t * t * (1f - t) * p2.X + t * t * t * p3.X;
            float y = (1f - t) * (1f - t) * (1f - t) * p0.Y + 3f * t * (1f - t) * (1f - t) * p1.Y + 3f * t * t * (1f - t) * p2.Y + t * t * t * p3.Y;
            DirectionPoint forwardItem = new DirectionPoint(x, y, angle, PathTextDirection.StartToEnd);
            directionPoints.Add(forwardItem);
            t = parameter - distance / 10f;
            if (t < 0f)
            {
                t = 0f;
            }
            dx0 = -3f * (1f - t) * (1f - t) * p0.X;
            dx1 = (3f * (1f - t) * (1f - t) - 6f * t * (1f - t)) * p1.X;
            dx2 = (6f * t * (1f - t) - 3f * t * t) * p2.X;
            dx3 = 3f * t * t * p3.X;
            dy0 = -3f * (1f - t) * (1f - t) * p0.Y;
            dy1 = (3f * (1f - t) * (1f - t) - 6f * t * (1f - t)) * p1.Y;
            dy2 = (6f * t * (1f - t) - 3f * t * t) * p2.Y;
            dy3 = 3f * t * t * p3.Y;
            angle = (float)((float)Math.Atan2(dy0 + dy1 + dy2 + dy3, dx0 + dx1 + dx2 + dx3) + Math.PI);
            x = (1f - t) * (1f - t) * (1f - t) * p0.X + 3f * t * (1f - t) * (1f - t) * p1.X + 3f * t * t * (1f - t) * p2.X + t * t * t * p3.X;
            y = (1f - t) * (1f - t) * (1f - t) * p0.Y + 3f * t * (1f - t) * (1f - t) * p1.Y + 3f * t * t * (1f - t) * p2.Y + t * t * t * p3.Y;
            DirectionPoint backwardItem = new DirectionPoint(x, y, angle, PathTextDirection.EndToStart);
            directionPoints.Add(backwardItem);
        }

        /// <summary>
        /// Finds the path segment nearest the point and delegates to that segment type's arrow
        /// routine. When no segment gives a closest point, the index is -1 and no arrows are added.
        /// </summary>
        private static void AddDirectionPoints(IxtadorPath path, List<DirectionPoint> directionPoints, IxtadorPoint point, float distance)
        {
            int segmentIndex;
            PathTextInsertingAction.GetClosestPoint(path, point, out segmentIndex);
            int segmentCount = PathTextInsertingAction.GetSegments(path).Count;
            if (segmentIndex >= 0 && segmentIndex < segmentCount)
            {
                // The segment is rebuilt from the path, because GetClosestPoint only reports its
                // index.
                IxtadorShape segment = PathTextInsertingAction.GetSegment(path, segmentIndex);
                switch (segment.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        PathTextInsertingAction.AddDirectionPoints((IxtadorPolyline)segment, directionPoints, point, distance);
                        return;
                    case IxtadorShapeType.EllipticalArc:
                        PathTextInsertingAction.AddDirectionPoints((IxtadorEllipticalArc)segment, directionPoints, point, distance);
                        return;
                    case IxtadorShapeType.BezierPath:
                        PathTextInsertingAction.AddDirectionPoints((IxtadorBezierPath)segment, directionPoints, point, distance);
                        return;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// X coordinate of a rotated ellipse at parameter θ: cx + a·cosθ·cosφ - b·sinθ·sinφ, where
        /// φ is the axis angle and b = a·AxisRatio. Example: centre (0,0), a = 10, ratio 0.5, φ = 0
        /// and θ = π/2 give x = 0.
        /// </summary>
        private static float GetArcX(IxtadorEllipticalArc arc, float parameter)
        {
            float rotatedAngle = arc.AxisAngle;
            IxtadorPoint center = arc.Center;
            float radiusX = arc.MajorRadius;
            float radiusY = arc.AxisRatio * radiusX;
            return (float)(center.X + radiusX * Math.Cos(parameter) * Math.Cos(rotatedAngle) - radiusY * Math.Sin(parameter) * Math.Sin(rotatedAngle));
        }

        /// <summary>
        /// Y coordinate of the same ellipse: cy + a·cosθ·sinφ + b·sinθ·cosφ. With the example
        /// above, y = 5.
        /// </summary>
        private static float GetArcY(IxtadorEllipticalArc arc, float parameter)
        {
            float rotatedAngle = arc.AxisAngle;
            IxtadorPoint center = arc.Center;
            float radiusX = arc.MajorRadius;
            float radiusY = arc.AxisRatio * radiusX;
            return (float)(center.Y + radiusX * Math.Cos(parameter) * Math.Sin(rotatedAngle) + radiusY * Math.Sin(parameter) * Math.Cos(rotatedAngle));
        }

        /// <summary>
        /// Expands a path into one shape per subpath, in order. A closed path gets an extra
        /// polyline from the last subpath's end back to the path's start point, so indices from
        /// this list line up with GetSegment.
        /// </summary>
        private static List<IxtadorShape> GetSegments(IxtadorPath path)
        {
            List<IxtadorShape> segments = new List<IxtadorShape>();
            for (int i = 0; i < path.Subpaths.Count; i++)
            {
                IxtadorShape segment = PathTextInsertingAction.GetSegment(path, i);
                segments.Add(segment);
            }
            if (path.IsClosed)
            {
                IxtadorPolyline closingLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                closingLine.Points.Add(path.Subpaths[path.Subpaths.Count - 1].SubpathEndPoint.Copy());
                closingLine.Points.Add(path.StartPoint.Copy());
                segments.Add(closingLine);
            }
            return segments;
        }

        /// <summary>
        /// Builds segment number index. Subpaths only store their end, so each one is turned into a
        /// shape using the previous end, or the path start for index 0, as its start point. Index
        /// Subpaths.Count yields the closing line for a closed path; any other out-of-range index
        /// returns null.
        /// </summary>
        private static IxtadorShape GetSegment(IxtadorPath path, int index)
        {
            IList<Subpath> subpaths = path.Subpaths;
            IxtadorPoint startPoint = PathTextInsertingAction.GetSegmentStartPoint(path, index);
            IxtadorShape result = null;
            if (index < subpaths.Count)
            {
                result = subpaths[index].GetShape(startPoint);
            }
            else if (index == subpaths.Count && path.IsClosed)
            {
                IxtadorPolyline closingLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                closingLine.Points.Add(path.Subpaths[path.Subpaths.Count - 1].SubpathEndPoint.Copy());
                closingLine.Points.Add(path.StartPoint.Copy());
                result = closingLine;
            }
            return result;
        }

        /// <summary>
        /// Returns a fresh point, so callers can change it without altering the path.
        /// </summary>
        private static IxtadorPoint GetSegmentStartPoint(IxtadorPath path, int index)
        {
            IxtadorPoint startPoint = new IxtadorPoint();
            if (index == 0)
            {
                startPoint.CopyFrom(path.StartPoint);
            }
            else
            {
                startPoint.CopyFrom(path.Subpaths[index - 1].SubpathEndPoint);
            }
            return startPoint;
        }

        /// <summary>
        /// The shape types this action can place text along. Both the validation handler and the
        /// completion handler check against this list.
        /// </summary>
        private static bool IsSupportedShape(IxtadorShape shape)
        {
            return shape.ShapeType == IxtadorShapeType.Line || shape.ShapeType == IxtadorShapeType.Polyline || shape.ShapeType == IxtadorShapeType.EllipticalArc || shape.ShapeType == IxtadorShapeType.BezierPath || shape.ShapeType == IxtadorShapeType.Path;
        }

        /// <summary>
        /// Handles the end of the shape selection step. The child is removed first so it stops
        /// receiving canvas input. A cancelled selection, or one that returned no shapes, starts no
        /// further step and does not raise ActionCompleted.
        /// </summary>
        private void OnShapeGettingCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.shapeGettingAction);
            if (!e.Cancelled)
            {
                this.baseShape = null;
                List<IxtadorShape> shapes = this.shapeGettingAction.AcquiredShapes;
                if (shapes.Count > 0)
                {
                    if (PathTextInsertingAction.IsSupportedShape(shapes[0]))
                    {
                        this.baseShape = shapes[0];
                        // Starts the point step. The handler is subscribed and the child
                        // registered before Initialize runs, so no completion is missed.
                        this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
                        this.pointGettingAction.Tooltip = StringTable.Get(4583);
                        this.state = ActionState.GettingPoint;
                        this.pointGettingAction.ActionCompleted += this.OnPointGettingCompleted;
                        this.actionReceiver.AddAction(this.pointGettingAction);
                        // Seeding with the click that chose the shape lets the snapped base point
                        // start where the user clicked, before the mouse moves.
                        this.pointGettingAction.AcquiredPoint = this.shapeGettingAction.ClickedPoint;
                        this.pointGettingAction.Initialize(this.actionReceiver);
                        this.UpdateBasePoint(this.pointGettingAction.AcquiredPoint);
                        return;
                    }
                    // The picked shape is unsupported, so a new shape selection starts with the
                    // same tooltip and validator, and the state goes back to GettingShape.
                    this.shapeGettingAction = this.actionReceiver.CreateShapeGettingAction();
                    this.shapeGettingAction.Tooltip = StringTable.Get(4534);
                    EventHandler<ShapeValidationEventArgs> validationHandler = new EventHandler<ShapeValidationEventArgs>(this.OnShapeValidating);
                    this.state = ActionState.GettingShape;
                    this.shapeGettingAction.ActionCompleted += this.OnShapeGettingCompleted;
                    this.actionReceiver.AddAction(this.shapeGettingAction);
                    this.shapeGettingAction.Initialize(this.actionReceiver, SelectionMethods.ClickOnTheShape, validationHandler);
                }
            }
        }

        /// <summary>
        /// Filters a pending selection in place: if the first shape is supported, only that shape
        /// is kept; if not, the whole list is cleared. A null or empty list is left alone.
        /// </summary>
        private void OnShapeValidating(object sender, ShapeValidationEventArgs e)
        {
            IList<IxtadorShape> shapes = e.SelectedShapeList;
            bool isValid = false;
            if (shapes != null)
            {
                if (shapes.Count > 0)
                {
                    if (PathTextInsertingAction.IsSupportedShape(shapes[0]))
                    {
                        isValid = true;
                    }
                    if (!isValid)
                    {
                        shapes.Clear();
                        return;
                    }
                    // Removes from the end backwards so the indices still to be visited stay
                    // valid, leaving only index 0.
                    for (int i = shapes.Count - 1; i > 0; i--)
                    {
                        shapes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the end of the point step. It snaps the final point and builds the arrows. With
        /// one direction the choice is made for the user and the dialog opens at once. With two, a
        /// direction step starts. With none, or when no base point could be found, the action
        /// completes without inserting anything.
        /// </summary>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.pointGettingAction);
            if (!e.Cancelled)
            {
                this.UpdateBasePoint(this.pointGettingAction.AcquiredPoint);
                if (this.basePoint != null)
                {
                    this.UpdateDirectionPoints(this.baseShape, this.basePoint);
                    if (this.directionPoints.Count == 1)
                    {
                        this.selectedDirectionIndex = 0;
                        this.ShowTextDialog();
                        return;
                    }
                    if (this.directionPoints.Count == 2)
                    {
                        this.directionGettingAction = this.actionReceiver.CreatePointGettingAction();
                        this.directionGettingAction.Tooltip = StringTable.Get(4475);
                        this.state = ActionState.GettingDirection;
                        this.directionGettingAction.ActionCompleted += this.OnDirectionGettingCompleted;
                        this.actionReceiver.AddAction(this.directionGettingAction);
                        // The direction pointer starts on the first arrow, so the first arrow is
                        // the one selected until the mouse moves.
                        this.directionGettingAction.AcquiredPoint = new IxtadorPoint(this.directionPoints[0].PointX, this.directionPoints[0].PointY);
                        this.directionGettingAction.Initialize(this.actionReceiver);
                        this.UpdateSelectedDirection(this.directionGettingAction.AcquiredPoint);
                        return;
                    }
                    if (this.ActionCompleted != null)
                    {
                        // These completion paths pass default-constructed arguments, unlike the
                        // (true, false) used by Escape and Terminate.
                        this.ActionCompleted(this, new ActionResultEventArgs());
                        return;
                    }
                }
                else if (this.ActionCompleted != null)
                {
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Handles the end of the direction step. The final pointer position picks the arrow, then
        /// the text dialog opens. If cancelled, nothing further happens here.
        /// </summary>
        private void OnDirectionGettingCompleted(object sender, ActionResultEventArgs e)
        {
            this.actionReceiver.RemoveAction(this.directionGettingAction);
            if (!e.Cancelled)
            {
                this.state = ActionState.EditingText;
                this.UpdateSelectedDirection(this.directionGettingAction.AcquiredPoint);
                this.ShowTextDialog();
            }
        }

        /// <summary>
        /// Opens the path text editor as a modal dialog with single-line input. The size passed is
        /// 1 by 1, derived from the base point. If OK is pressed and a base shape exists, it
        /// creates the text shape and links it to the base shape.
        /// </summary>
        private void ShowTextDialog()
        {
            this.textDialog = (ITextEditingDialog)this.actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.PathTextEditing);
            float left = this.basePoint.X;
            float top = this.basePoint.Y;
            float right = this.basePoint.X + 1f;
            float bottom = this.basePoint.Y + 1f;
            this.textDialog.Initialize(this.actionReceiver);
            this.textDialog.SetWidthAndHeight(right - left, bottom - top);
            this.textDialog.EnableMultilineSupport = false;
            this.state = ActionState.EditingText;
            if (this.textDialog.ShowFormModal() == DialogResult.OK)
            {
                if (this.baseShape != null)
                {
                    this.state = ActionState.None;
                    // The undo token is issued before the shape is added and the association
                    // registered, and returned after both, so the two changes are bracketed by one
                    // token.
                    ActionToken actionToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, StringTable.Get(31136));
                    IxtadorPathText pathText = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
                    pathText.Text = this.textDialog.GenerateRtf();
                    pathText.Path = this.baseShape;
                    pathText.TextDirection = this.directionPoints[this.selectedDirectionIndex].TextDirection;
                    // The start offset is the distance along the base shape to the base point,
                    // measured in the chosen text direction, so the text starts where the user
                    // clicked.
                    pathText.StartOffset = PathTextUtil.FindOffsetOfTheGivenPointOnTheShapeAlongDirectionGiven(this.baseShape, pathText.TextDirection, new IxtadorPoint(this.basePoint.X, this.basePoint.Y));
                    this.actionReceiver.AddNewShapes(pathText);
                    // The association handler ties the new text to its base shape, and it is
                    // registered under the base shape.
                    IShapeAssociationHandler shapeAssociationHandler = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.PathTextAndShape, this.actionReceiver.Document);
                    shapeAssociationHandler.Initialize(pathText, this.baseShape);
                    this.actionReceiver.AddShapeAssociation(this.baseShape, shapeAssociationHandler);
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                    if (this.ActionCompleted != null)
                    {
                        this.ActionCompleted(this, new ActionResultEventArgs());
                        return;
                    }
                }
            }
            // Reached when the dialog was not confirmed or no base shape exists. The state check
            // ensures completion is raised only once, because the success path sets None before
            // raising its own completion.
            if (this.state != ActionState.None)
            {
                this.state = ActionState.None;
                if (this.ActionCompleted != null)
                {
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Paints the feedback for the current step. In the point and direction steps the base
        /// shape is highlighted. In the point step the snapped point is marked with a circle. In
        /// the direction step every arrow is drawn in the tracking colour, then the selected arrow
        /// is drawn again in the selected-hotspot colour on top.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            int trackingColor = this.actionReceiver.Environment.ShapeHighlightingColor;
            int selectedColor = this.actionReceiver.Environment.EditingSelectedHotspotColor;
            float apertureLength = this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.SelectionPixelDistance);
            if (this.state == ActionState.GettingPoint || this.state == ActionState.GettingDirection)
            {
                graphics.SetDrawingColor(trackingColor);
                graphics.DrawShape(this.baseShape);
                if (this.state == ActionState.GettingPoint && this.basePoint != null)
                {
                    graphics.SetDrawingColor(this.actionReceiver.Environment.EditableHotspotColor);
                    // The marker size and line widths are fixed pixel amounts passed through
                    // DistanceToReal, so they look the same at any zoom.
                    float markerSize = this.actionReceiver.DistanceToReal(10f);
                    graphics.SetLineThickness(this.actionReceiver.DistanceToReal(2f));
                    graphics.DrawCircle(this.basePoint.X + markerSize / 2f, this.basePoint.Y + markerSize / 2f, markerSize / 2f);
                    graphics.SetLineThickness(this.actionReceiver.DistanceToReal(1f));
                }
            }
            if (this.state == ActionState.GettingDirection)
            {
                // The arrows are rebuilt on every repaint from the current base shape and point,
                // and their aperture-based spacing is recomputed each time.
                this.UpdateDirectionPoints(this.baseShape, this.basePoint);
                for (int i = 0; i < this.directionPoints.Count; i++)
                {
                    DirectionPoint directionPoint = this.directionPoints[i];
                    graphics.DrawHotspotArrow(directionPoint.PointX, directionPoint.PointY, directionPoint.Direction, apertureLength, trackingColor);
                }
                DirectionPoint selectedPoint = this.directionPoints[this.selectedDirectionIndex];
                graphics.DrawHotspotArrow(selectedPoint.PointX, selectedPoint.PointY, selectedPoint.Direction, apertureLength, selectedColor);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Starts the action by registering a shape-selection child that clicks on a shape and uses
        /// OnShapeValidating as its filter. A null receiver throws ArgumentNullException.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException();
            }
            this.actionReceiver = actReceiver;
            this.shapeGettingAction = this.actionReceiver.CreateShapeGettingAction();
            EventHandler<ShapeValidationEventArgs> validationHandler = new EventHandler<ShapeValidationEventArgs>(this.OnShapeValidating);
            this.state = ActionState.GettingShape;
            this.shapeGettingAction.ActionCompleted += this.OnShapeGettingCompleted;
            this.shapeGettingAction.Tooltip = StringTable.Get(4534);
            this.actionReceiver.AddAction(this.shapeGettingAction);
            this.shapeGettingAction.Initialize(this.actionReceiver, SelectionMethods.ClickOnTheShape, validationHandler);
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Each state stops its own sub-action here before the state reset and completion
                // event below apply.
                if (this.state == ActionState.GettingDirection)
                {
                    this.directionGettingAction.Terminate();
                }
                if (this.state == ActionState.GettingShape)
                {
                    this.shapeGettingAction.Terminate();
                }
                if (this.state == ActionState.GettingPoint)
                {
                    this.pointGettingAction.Terminate();
                }
                if (this.state == ActionState.EditingText)
                {
                    this.textDialog.CloseForm();
                }
                // Escape ends the whole action in every step, reporting completion with (true,
                // false) arguments even when the state was already None.
                this.state = ActionState.None;
                if (this.ActionCompleted != null)
                {
                    this.ActionCompleted(this, new ActionResultEventArgs(true, false));
                }
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Left-button presses are marked handled so they do not reach other canvas handlers. The
        /// child actions do the actual point picking.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Keeps the live feedback current. While selecting a shape it only triggers a repaint of
        /// the action layers. In the point step it re-snaps the base point to the child's current
        /// point. In the direction step it re-picks the nearest arrow. The cursor shows selecting
        /// while choosing a shape and inserting in every other state.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException();
            }
            if (this.state == ActionState.GettingShape)
            {
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                mouseEventArgs.Handled = true;
            }
            else if (this.state == ActionState.GettingPoint)
            {
                this.UpdateBasePoint(this.pointGettingAction.AcquiredPoint);
            }
            else if (this.state == ActionState.GettingDirection)
            {
                this.UpdateSelectedDirection(this.directionGettingAction.AcquiredPoint);
            }
            if (this.state == ActionState.GettingShape)
            {
                this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                return;
            }
            this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Same teardown as Escape, stopping the active child or dialog for the current state, but
        /// it also repaints the shape layers before raising completion with (true, false).
        /// </summary>
        public void Terminate()
        {
            if (this.state == ActionState.GettingDirection)
            {
                this.directionGettingAction.Terminate();
            }
            if (this.state == ActionState.GettingShape)
            {
                this.shapeGettingAction.Terminate();
            }
            if (this.state == ActionState.GettingPoint)
            {
                this.pointGettingAction.Terminate();
            }
            if (this.state == ActionState.EditingText)
            {
                this.textDialog.CloseForm();
            }
            this.state = ActionState.None;
            this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
        }
    }
}
