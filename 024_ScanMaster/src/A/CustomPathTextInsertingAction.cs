using System;
using System.Collections.Generic;

using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

using ScanMaster.Data.Util;

using static Ixtador.Framework.Factory.ShapeFactory;
using static Ixtador.Framework.Util.EllipseUtil;
using static Ixtador.Framework.Util.MathUtil;
using static Ixtador.Framework.Util.PathTextUtil;
using static Ixtador.Framework.Util.PointUtil;

namespace A
{
    /// <summary>
    ///   The action enabling the user the insert the custom path text repeatedly
    /// along the specified path shape with the specified text string without
    /// entering the parameters one by one.
    /// </summary>
    internal class CustomPathTextInsertingAction : IAction
    {
        /// <summary>
        /// The enumeration representing the current state of the action.
        /// </summary>
        private enum ActionState
        {
            /// <summary>
            /// The action ready to select a path shape to put some text along it.
            /// </summary>
            SelectingPath = 0,

            /// <summary>
            /// The action acquiring a start position of the text, and the passed path
            /// designates the baseline of the acquired text. The position how the
            /// text will be laid along the path is applied for the entire text;
            /// hence the leading character from the left is placed on the position
            /// acquired, then the second and the others will follow accordingly.
            /// </summary>
            AcquiringStartPoint = 1,

            /// <summary>
            /// The action acquiring a drawing direction along the path where the
            /// the text and the characters within it are draw along.
            /// </summary>
            AcquiringDirection = 2,

            /// <summary>
            /// The action showing the dialog accepting a character string to insert
            /// into the path.
            /// </summary>
            ShowingDialog = 3,

            /// <summary>
            /// The action nothing to perform any more.
            /// </summary>
            Finished = 4
        }

        /// <summary>
        /// The receiver supporting this action.
        /// </summary>
        private IActionReceiver receiver;

        /// <summary>
        /// An action acquiring a start position of the text, and the passed path
        /// designates the baseline of the acquired text.
        /// The position how the text will be laid along the path is applied for
        /// the entire text; hence the leading character from the left is placed
        /// on the position acquired, then the second and the others will follow
        /// accordingly.
        /// </summary>
        private PointGettingAction startPointAction;

        /// <summary>
        /// An action acquiring a drawing direction.
        /// </summary>
        private PointGettingAction directionAction;

        /// <summary>
        /// The enum value representing the progress of this action.
        /// </summary>
        private ActionState state;

        /// <summary>
        /// The action acquiring a single shape.
        /// </summary>
        private ShapeGettingAction shapeAction;

        /// <summary>
        /// The shape instance representing the base line along which the text
        /// will be laid.
        /// </summary>
        private IxtadorShape pathShape;

        /// <summary>
        /// This shape is prepared to store the line or the polyline
        /// when the selected shape exploded from a path.
        /// </summary>
        private IxtadorShape explodedShape;

        /// <summary>
        /// The point on the path we acquired one.
        /// </summary>
        private IxtadorPoint pathPoint;

        /// <summary>
        /// The list containing all the candidate points and headings
        /// to lay the text.
        /// </summary>
        private List<PathTextPlacement> candidates;

        /// <summary>
        /// The integer indicating the currently selected item from <see cref="candidates"/>.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// The form dialog instance to cram the text to put.
        /// </summary>
        private VEK textDialog;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomPathTextInsertingAction() =>
            candidates = new List<PathTextPlacement>();

        /// <summary>
        /// Acquires the point along the path that is closest to the given point.
        /// In other words a point on the path is acquired that is the closest
        /// to the point specified.
        /// </summary>
        /// <param name="reference">The reference point.</param>
        private void UpdatePathPoint(IxtadorPoint reference)
        {
            // Any failure is passed to QPK.D together with this action and the reference point,
            // then rethrown, so callers still see the original exception.
            try
            {
                // Each supported shape type has its own closest-point routine. The type test
                // decides which cast is made, so a type and its cast must stay paired.
                if ((int)pathShape.ShapeType == ROK.A(83511))
                {
                    pathPoint = ClosestPointOnEllipticalArc((IxtadorEllipticalArc)pathShape, reference);
                    return;
                }

                if ((int)pathShape.ShapeType == ROK.A(83515))
                {
                    pathPoint = ClosestPointOnBezierPath((IxtadorBezierPath)pathShape, reference);
                    return;
                }

                if ((int)pathShape.ShapeType == ROK.A(83519))
                {
                    pathPoint = ClosestPointOnPath((IxtadorPath)pathShape, reference);
                    return;
                }

                if ((int)pathShape.ShapeType == ROK.A(83523))
                {
                    pathPoint = ClosestPointOnPolyline((IxtadorPolyline)pathShape, reference);
                    return;
                }

                if ((int)pathShape.ShapeType == ROK.A(83527))
                {
                    pathPoint = ClosestPointOnLine((IxtadorLine)pathShape, reference);
                    return;
                }

                // More or less this action is prepared to select one piece
                // after exploding the shape. So this section will execute
                // when the shape acquired was exploded one.
                if ((int)pathShape.ShapeType == ROK.A(83531))
                {
                    pathPoint = ClosestPointOnPolyline((IxtadorPolyline)explodedShape, reference);
                    return;
                }

                // Any other shape type falls back to the shape's own ClosestPointTo.
                pathPoint = pathShape.ClosestPointTo(reference);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, reference);
                throw;
            }
        }

        /// <summary>
        /// Acquires the point on the given line that is closest to the given point
        /// in the perpendicular direction.
        /// </summary>
        /// <param name="line">The reference line.</param>
        /// <param name="point">The reference point.</param>
        /// <returns>
        /// The projected point drop down perpendicularly from the specified point.
        /// The point on the line CLOSEST to the point given.
        /// </returns>
        private static IxtadorPoint ClosestPointOnLine(IxtadorLine line, IxtadorPoint point)
        {
            float angle = default;
            IxtadorPoint projected = default;
            float t = default;

            try
            {
                // The foot of the perpendicular is found on the infinite line through the start
                // point. It is then expressed as a parameter t along StartPoint to EndPoint, so
                // that it can be clamped.
                angle = line.StartPoint.DirectionAngleTo(line.EndPoint);
                projected = ProjectedPointOnGivenLine(line.StartPoint, angle, point);
                t = FindParametricTOfAPointOnLine(projected, line.StartPoint, line.EndPoint);
                // If the projection falls beyond either end of the line, the result is clamped to
                // that endpoint. The returned point therefore always lies on the segment. The
                // endpoints are cloned so the caller can never change the line itself through the
                // result.
                if (t < ROK.esw(83535))
                {
                    projected = line.StartPoint.Clone();
                }
                else if (t > ROK.esw(83539))
                {
                    projected = line.EndPoint.Clone();
                }
                return projected;
            }
            catch (Exception ex)
            {
                QPK.C(ex, line, point, angle, projected, t);
                throw;
            }
        }

        /// <summary>
        /// Acquires the point on the given polyline that is closest to the given
        /// point in respect to perpendicular direction.
        /// </summary>
        /// <param name="polyline">The reference polyline.</param>
        /// <param name="point">The reference point.</param>
        /// <returns>
        /// The projected point drop down perpendicularly from the specified point.
        /// The point on the line CLOSEST to the point given.
        /// </returns>
        private static IxtadorPoint ClosestPointOnPolyline(IxtadorPolyline polyline, IxtadorPoint point)
        {
            int segment = default;
            IList<IxtadorPoint> vertices = default;
            float angle = default;
            IxtadorPoint projected = default;
            float t = default;

            try
            {
                // Only the segment chosen by FindProjectedPointSegment is used. The projection is
                // then clamped to that one segment, just as on a single line.
                segment = FindProjectedPointSegment(polyline, point);
                vertices = polyline.Vertices;
                // The modulo wraps the following vertex back to the start of the list. This makes
                // the closing edge of a closed polyline reachable. With a vertex count of 4 and
                // segment 3, the next index wraps to the first vertex.
                angle = vertices[segment % vertices.Count].DirectionAngleTo(
                        vertices[(segment + ROK.A(83543)) % vertices.Count]);
                projected = ProjectedPointOnGivenLine(vertices[segment % vertices.Count], angle, point);
                t = FindParametricTOfAPointOnLine(projected, vertices[segment % vertices.Count],
                        vertices[(segment + ROK.A(83547)) % vertices.Count]);
                // The projection is clamped to the ends of the segment. A clone is returned so the
                // polyline's vertices are never shared with the caller.
                if (t < ROK.esw(83551))
                {
                    projected = vertices[segment % vertices.Count].Clone();
                }
                else if (t > ROK.esw(83555))
                {
                    projected = vertices[(segment + ROK.A(83559)) % vertices.Count].Clone();
                }
                return projected;
            }
            catch (Exception ex)
            {
                QPK.D(ex, polyline, point, segment, vertices, angle, projected, t);
                throw;
            }
        }

        /// <summary>
        /// Acquires the point on the given ellipticalarc that is closest to
        /// the given point in respect to perpendicular direction.
        /// </summary>
        /// <param name="arc">The reference ellipticalarc.</param>
        /// <param name="point">The reference point.</param>
        /// <returns>
        /// The projected point drop down perpendicularly from the specified point.
        /// The point on the line CLOSEST to the point given.
        /// </returns>
        private static IxtadorPoint ClosestPointOnEllipticalArc(IxtadorEllipticalArc arc,
                IxtadorPoint point)
        {
            IxtadorPoint result = default;
            float startX = default;
            float startY = default;
            float endX = default;
            float endY = default;
            float endDistance = default;

            try
            {
                // The projection onto the full ellipse may land on the part of the ellipse that
                // lies outside the arc's sweep. That case is corrected below.
                result = ClosestProjectedPointOnEllipse(arc, point);

                // We test the type of the shape in order to check whether
                // this circular arc manages itself with enough care
                // when it comes to the basic calculation about parametric
                // functions derived from the given angle and radii of an ellipse.
                if (((IxtadorShape)arc).Manipulator ==
                        GetManipulator((Manipulator.IxtadorManipulatorType)ROK.A(83563)) ||
                    ((IxtadorShape)arc).Manipulator ==
                        GetManipulator((Manipulator.IxtadorManipulatorType)ROK.A(83567)))
                {
                    // The point is rotated by minus the axis angle around the centre and then
                    // moved so the centre becomes the origin. This puts it in the ellipse's own
                    // frame, which the parametric-angle helper works in.
                    IxtadorPoint localPoint = point.Clone();
                    localPoint.Rotate(-arc.AxisAngle, arc.CenterPoint);
                    localPoint.Move(-arc.CenterPoint.X, -arc.CenterPoint.Y);
                    // If the parametric angle of the point is outside
                    // StartAngle..StartAngle+SweepAngle, the nearer of the two arc endpoints is
                    // used instead. The result is then always a point on the arc.
                    if (!AngleOnOrInsideRange((float)
                            ParametricAngleOfPointOnEllipticalArc(
                            localPoint, arc.MajorLength,
                            arc.MajorLength * arc.RatioMinorMajor), arc.StartAngle,
                                arc.SweepAngle))
                    {
                        startX = EllipseX(arc, arc.StartAngle);
                        startY = EllipseY(arc, arc.StartAngle);
                        endX = EllipseX(arc, arc.StartAngle + arc.SweepAngle);
                        endY = EllipseY(arc, arc.StartAngle + arc.SweepAngle);
                        float startDistance = point.DistanceTo(startX, startY);
                        endDistance = point.DistanceTo(endX, endY);
                        // On equal distances the end point is chosen.
                        if (startDistance < endDistance)
                        {
                            // Copy overwrites the coordinates of result in place. It relies on
                            // result being a fresh point returned by
                            // ClosestProjectedPointOnEllipse.
                            result.Copy(startX, startY);
                        }
                        else
                        {
                            result.Copy(endX, endY);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.G(ex, arc, point, result, startX, startY, endX, endY, endDistance);
                throw;
            }
        }

        /// <summary>
        /// Acquires the closest point on the given path from the given point.
        /// </summary>
        /// <param name="path">The reference path.</param>
        /// <param name="point">The reference point.</param>
        /// <returns>The point integrating subpathes to the closest.</returns>
        private static IxtadorPoint ClosestPointOnPath(IxtadorPath path, IxtadorPoint point)
        {
            int index = default;

            try
            {
                // This wrapper drops the subpath index. Callers that need to know which piece was
                // hit use the overload with the out parameter.
                return ClosestPointOnPath(path, point, out index);
            }
            catch (Exception ex)
            {
                QPK.B(ex, path, point, index);
                throw;
            }
        }

        /// <summary>
        /// Acquires the closest point on the given path from the given point.
        /// </summary>
        /// <param name="path">The reference path.</param>
        /// <param name="point">The reference point where we want to find the closest.
        /// </param>
        /// <param name="index">The index of the subpath holding the closest point.</param>
        /// <returns>The point integrating subpathes to the closest.</returns>
        private static IxtadorPoint ClosestPointOnPath(IxtadorPath path, IxtadorPoint point,
                out int index)
        {
            IxtadorPoint result = default;
            List<IxtadorShape> shapes = default;
            IxtadorPoint candidate = default;
            float distance = default;
            float minDistance = default;
            int i = default;
            IxtadorShapeType shapeType = default;

            index = default;
            try
            {
                // The result stays null when no piece produces a candidate, for example on an
                // empty subpath list or on piece types other than the three tested.
                // UpdatePathPoint can then store a null pathPoint, and OnStartPointAcquired
                // finishes the action in that case.
                result = null;
                // Acquires the list of shapes composing the path.
                shapes = GetSubpathShapes(path);

                distance = ROK.esw(83571);
                minDistance = ROK.esw(83575);
                index = ROK.A(83579);

                i = ROK.A(83583);
                while (i < shapes.Count)
                {
                    candidate = null;
                    shapeType = shapes[i].ShapeType;
                    if ((int)shapeType == ROK.A(83587)) candidate = shapes[i].ClosestPointTo(point);
                    else if ((int)shapeType == ROK.A(83591)) candidate = ClosestPointOnEllipticalArc((IxtadorEllipticalArc)shapes[i], point);
                    else if ((int)shapeType == ROK.A(83595)) candidate = ClosestPointOnBezierPath((IxtadorBezierPath)shapes[i], point);

                    if (candidate != null)
                    {
                        distance = point.DistanceTo(candidate);
                        // The comparison is strict, so on a tie the first piece found keeps the
                        // index.
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            index = i;
                            // The candidate is cloned so that the stored result is independent of
                            // the piece it came from.
                            result = candidate.Clone();
                        }
                    }
                    i += ROK.A(83599);
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.H(ex, path, point, index, result, shapes, candidate, distance, minDistance, i, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Acquires the point on the given path that is closest to the given point.
        /// </summary>
        /// <param name="bezier">The bezier path to examine.</param>
        /// <param name="point">The reference point where we want to draw the perpendicular
        /// line from. </param>
        /// <returns>The projected point dropped from the given point.</returns>
        private static IxtadorPoint ClosestPointOnBezierPath(IxtadorBezierPath bezier, IxtadorPoint point)
        {
            int segment = default;
            float parameter = default;

            try
            {
                segment = ROK.A(83603);
                parameter = ROK.esw(83607);
                // Only the point is returned. The segment and parameter produced by the inner
                // search are discarded here.
                return ClosestPointOnBezierPath(bezier, point, out segment, out parameter);
            }
            catch (Exception ex)
            {
                QPK.E(ex, bezier, point, segment, parameter);
                throw;
            }
        }

        /// <summary>
        /// Acquires the point on the given path that is closest to the given point.
        /// </summary>
        /// <param name="bezier">The bezier path to examine.</param>
        /// <param name="point">The reference point where we want to draw the perpendicular
        /// line from. </param>
        /// <param name="segment">The index of the leading control point.</param>
        /// <param name="parameter">The curve parameter of the found position on the curve.
        /// </param>
        /// <returns>The projected point dropped from the given point.</returns>
        private static IxtadorPoint ClosestPointOnBezierPath(IxtadorBezierPath bezier, IxtadorPoint point,
                out int segment, out float parameter)
        {
            IxtadorPoint result = default;
            IList<IxtadorPoint> controls = default;
            float minDistance = default, segmentParameter = default;
            IxtadorPoint p0 = default, p1 = default, p2 = default, p3 = default;
            float t = default;
            int i = default;
            float distance = default;

            segment = default;
            parameter = default;
            try
            {
                // We view this bezier path as subpaths, and examines
                // the minimal length from each subpath to the reference point.
                result = point.Clone();
                controls = bezier.ControlPoints;
                minDistance = ROK.esw(83611);
                segmentParameter = ROK.esw(83615);
                segment = ROK.A(83619);
                parameter = ROK.esw(83623);
                // The control points are walked one segment at a time. Adjacent segments share
                // their end and start control points, so each step reads four consecutive points.
                for (i = ROK.A(83627); i < controls.Count - ROK.A(83647); i += ROK.A(83643))
                {
                    distance = DistanceToBezierSegment(controls[i], controls[i + ROK.A(83631)],
                            controls[i + ROK.A(83635)], controls[i + ROK.A(83639)], point,
                            out segmentParameter);
                    // The strict comparison keeps the earliest segment on a tie. If no segment
                    // improves on the start value, segment and parameter keep their initial values
                    // and control points are read from there.
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        segment = i;
                        parameter = segmentParameter;
                    }
                }
                p0 = controls[segment];
                p1 = controls[segment + ROK.A(83651)];
                p2 = controls[segment + ROK.A(83655)];
                p3 = controls[segment + ROK.A(83659)];
                t = parameter;
                // The chosen segment is evaluated at the best parameter as a weighted sum of its
                // four control points. The same expression is used in DistanceToBezierSegment, so
                // the returned point matches the sampled minimum.
                result.X = (ROK.esw(83663) - t) * (ROK.esw(83667) - t)
                        * (ROK.esw(83671) - t) * p0.X
                        + ROK.esw(83675) * t * (ROK.esw(83679) - t)
                         * (ROK.esw(83683) - t) * p1.X
                        + ROK.esw(83687) * t * t * (ROK.esw(83691) - t) * p2.X
                        + t * t * t * p3.X;
                result.Y = (ROK.esw(83695) - t) * (ROK.esw(83699) - t)
                        * (ROK.esw(83703) - t) * p0.Y
                        + ROK.esw(83707) * t * (ROK.esw(83711) - t)
                         * (ROK.esw(83715) - t) * p1.Y
                        + ROK.esw(83719) * t * t * (ROK.esw(83723) - t) * p2.Y
                        + t * t * t * p3.Y;
                return result;
            }
            catch (Exception ex)
            {
                QPK.A(ex, bezier, point, segment, parameter, result, controls, minDistance,
                        segmentParameter, p0, p1, p2, p3, t, i, distance);
                throw;
            }
        }

        /// <summary>
        /// Finds the distance from the given point to the bezier segment
        /// from the start point to the end point with two control points.
        /// </summary>
        /// <param name="start">The start point.</param>
        /// <param name="control1">The first control point.</param>
        /// <param name="control2">The second control point.</param>
        /// <param name="end">The end point.</param>
        /// <param name="point">The point from which we find the closest point on
        /// this bezier segment.</param>
        /// <param name="parameter">The curve parameter where the closest point was found.</param>
        /// <returns>the distance from the given point to the bezier segment.</returns>
        private static float DistanceToBezierSegment(IxtadorPoint start, IxtadorPoint control1, IxtadorPoint control2,
                IxtadorPoint end, IxtadorPoint point, out float parameter)
        {
            float x = default, y = default, step = default, t = default, distance = default, minDistance = default;

            parameter = default;
            try
            {
                // The closest point is found by sampling at a fixed step, not solved exactly.
                // Accuracy is limited to the step, and a smaller step costs proportionally more
                // evaluations per segment on every mouse move.
                step = ROK.esw(83791);
                minDistance = ROK.esw(83795);
                parameter = ROK.esw(83799);

                t = ROK.esw(83803);
                while (t < ROK.esw(83871))
                {
                    x = (ROK.esw(83807) - t) * (ROK.esw(83811) - t) * (ROK.esw(83815) - t) * start.X
                            + ROK.esw(83819) * t * (ROK.esw(83823) - t) * (ROK.esw(83827) - t) * control1.X
                            + ROK.esw(83831) * t * t * (ROK.esw(83835) - t) * control2.X
                            + t * t * t * end.X;
                    y = (ROK.esw(83839) - t) * (ROK.esw(83843) - t) * (ROK.esw(83847) - t) * start.Y
                            + ROK.esw(83851) * t * (ROK.esw(83855) - t) * (ROK.esw(83859) - t) * control1.Y
                            + ROK.esw(83863) * t * t * (ROK.esw(83867) - t) * control2.Y
                            + t * t * t * end.Y;
                    // Only the parameter of the best sample is reported, not its coordinates.
                    // Callers re-evaluate the curve at that parameter.
                    distance = point.DistanceTo(x, y);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        parameter = t;
                    }
                    t += step;
                }
                return minDistance;
            }
            catch (Exception ex)
            {
                QPK.A(ex, start, control1, control2, end, point, parameter, x, y, step, t, distance, minDistance);
                throw;
            }
        }

        /// <summary>
        /// Acquires a point that is closest to the given point from the list
        /// of points in <see cref="candidates"/> (all the candidate points of this action.)
        /// </summary>
        /// <param name="point">The point for which we want to find the closest one from
        /// the candidate list.</param>
        private void SelectNearestCandidate(IxtadorPoint point)
        {
            float distance = default;
            float minDistance = default;
            int i = default;

            try
            {
                // With an empty candidate list, selectedIndex is left unchanged. Callers that
                // index candidates with it must make sure the list is not empty.
                if (candidates.Count > ROK.A(83927))
                {
                    // Set to the first one by default
                    selectedIndex = ROK.A(83931);
                    // The first candidate seeds the minimum, and the loop keeps the earliest
                    // candidate on ties.
                    minDistance = point.DistanceTo(candidates[ROK.A(83935)].A, candidates[ROK.A(83939)].B);

                    for (i = ROK.A(83943); i < candidates.Count; i += ROK.A(83947))
                    {
                        distance = point.DistanceTo(candidates[i].A, candidates[i].B);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            selectedIndex = i;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, point, distance, minDistance, i);
                throw;
            }
        }

        /// <summary>
        /// Fills the points along the given shape at the positions calculated
        /// by this function. Along with the points, headings parallel to the
        /// basic shape at the points generated should be prepared to draw a text
        /// along the shape iteratively.
        /// </summary>
        /// <param name="shape">The shape to examine.</param>
        /// <param name="point">The mouse point to acquire the positions of the text.
        /// </param>
        private void FillCandidates(IxtadorShape shape, IxtadorPoint point)
        {
            float hotspotSize = default;
            float gap = default;
            IxtadorShapeType shapeType = default;

            try
            {
                // The list is rebuilt from scratch on every call. Draw calls this for every
                // repaint while a direction is being picked.
                candidates.Clear();

                // The gap is a multiple of the hotspot size converted from pixels to drawing
                // units. The arrows therefore keep the same on-screen offset at any zoom level.
                hotspotSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
                gap = ROK.esw(83951) * hotspotSize;

                shapeType = shape.ShapeType;
                // The switch works on shape-type values relative to a base. The case numbers must
                // stay aligned with IxtadorShapeType. Types without a case leave the list empty.
                switch ((int)shapeType - ROK.A(83955))
                {
                    case 0:
                        AddPolylineCandidates((IxtadorPolyline)shape, candidates, point, gap);
                        break;

                    case 1:
                        AddEllipticalArcCandidates((IxtadorEllipticalArc)shape, candidates, point, gap);
                        break;

                    case 2:
                        AddLineCandidates((IxtadorLine)shape, candidates, point, gap);
                        break;

                    case 4:
                        AddPathCandidates((IxtadorPath)shape, candidates, point, gap);
                        break;

                    case 5:
                        AddBezierPathCandidates((IxtadorBezierPath)shape, candidates, point, gap);
                        break;

                    // The exploded case reads explodedShape, in the same way as UpdatePathPoint.
                    case 10:
                        AddPolylineCandidates((IxtadorPolyline)explodedShape, candidates, point, gap);
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, shape, point, hotspotSize, gap, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given shape.
        /// </summary>
        /// <param name="line">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by
        /// this function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and the point
        /// where the shape might be laid.</param>
        private static void AddLineCandidates(IxtadorLine line, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            float angle = default;
            PathTextPlacement candidate = default;
            float y = default;

            try
            {
                // At an endpoint of the line the text can only run inward, so exactly one
                // candidate is produced. OnStartPointAcquired then skips the direction step.
                if (point.EqualXY(line.StartPoint))
                {
                    angle = line.StartPoint.DirectionAngleTo(line.EndPoint);
                    // The arrow is placed one gap away from the point, along the heading. Example:
                    // a start point of (0,0), an angle of 0 and a gap of 3 give an arrow at (3,0).
                    float startX = line.StartPoint.X + (float)(gap * Math.Cos(angle));
                    y = line.StartPoint.Y + (float)(gap * Math.Sin(angle));
                    candidate = new PathTextPlacement(startX, y, angle, (PathTextDirection)ROK.A(83959));
                    list.Add(candidate);
                    return;
                }

                if (point.EqualXY(line.EndPoint))
                {
                    angle = line.EndPoint.DirectionAngleTo(line.StartPoint);
                    float endX = line.EndPoint.X + (float)(gap * Math.Cos(angle));
                    y = line.EndPoint.Y + (float)(gap * Math.Sin(angle));
                    candidate = new PathTextPlacement(endX, y, angle, (PathTextDirection)ROK.A(83963));
                    list.Add(candidate);
                    return;
                }

                // General case
                // Text laid over the line picking with starting from
                // the start point
                angle = point.DirectionAngleTo(line.StartPoint);
                float towardStartX = point.X + (float)(gap * Math.Cos(angle));
                y = point.Y + (float)(gap * Math.Sin(angle));
                candidate = new PathTextPlacement(towardStartX, y, angle, (PathTextDirection)ROK.A(83967));
                list.Add(candidate);

                // Text laid over the line picking with starting from
                // the end point
                angle = point.DirectionAngleTo(line.EndPoint);
                float towardEndX = point.X + (float)(gap * Math.Cos(angle));
                y = point.Y + (float)(gap * Math.Sin(angle));
                candidate = new PathTextPlacement(towardEndX, y, angle, (PathTextDirection)ROK.A(83971));
                list.Add(candidate);
            }
            catch (Exception ex)
            {
                QPK.D(ex, line, list, point, gap, angle, candidate, y);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given shape.
        /// </summary>
        /// <param name="polyline">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by
        /// this function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and the point
        /// where the shape might be laid.</param>
        private static void AddPolylineCandidates(IxtadorPolyline polyline, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            float angle = default;
            PathTextPlacement candidate = default;
            float y = default;
            bool found = default;
            IList<IxtadorPoint> vertices = default;
            int i = default;
            float minDistance = default;
            int nearestSegment = default, segmentCount = default, j = default;
            float segmentAngle = default, distance = default;

            try
            {
                // found starts cleared and is set once an endpoint or a vertex match has produced
                // candidates. It stops the later, more general searches from adding more.
                found = ROK.A(83975) != 0;

                if (polyline.Vertices.Count > ROK.A(83979))
                {
                    vertices = polyline.Vertices;
                    // Only an open polyline has real ends, where a single inward candidate
                    // applies. A closed polyline treats every vertex like an interior vertex.
                    if (!polyline.Closed)
                    {
                        if (point.EqualXY(polyline.Vertices[ROK.A(83983)]))
                        {
                            angle = vertices[ROK.A(83987)].DirectionAngleTo(vertices[ROK.A(83991)]);
                            float firstX = point.X + (float)(gap * Math.Cos(angle));
                            y = point.Y + (float)(gap * Math.Sin(angle));
                            candidate = new PathTextPlacement(firstX, y, angle, (PathTextDirection)ROK.A(83995));
                            list.Add(candidate);
                            found = ROK.A(83999) != 0;
                        }
                        else if (point.EqualXY(polyline.Vertices[polyline.Vertices.Count - ROK.A(84003)]))
                        {
                            // At the last vertex the heading points back toward the previous
                            // vertex, which runs along the polyline inward.
                            angle = vertices[vertices.Count - ROK.A(84007)].DirectionAngleTo(vertices[vertices.Count - ROK.A(84011)]);
                            float lastX = point.X + (float)(gap * Math.Cos(angle));
                            y = point.Y + (float)(gap * Math.Sin(angle));
                            candidate = new PathTextPlacement(lastX, y, angle, (PathTextDirection)ROK.A(84015));
                            list.Add(candidate);
                            found = ROK.A(84019) != 0;
                        }
                    }

                    if (!found)
                    {
                        // The loop runs up to and including Count, and the modulo maps the last
                        // pass back to the first vertex. On the first vertex the back neighbour
                        // wraps to the last vertex, because Count is added before the modulo.
                        for (i = ROK.A(84023); i <= polyline.Vertices.Count; i += ROK.A(84047))
                        {
                            if (point.EqualXY(polyline.Vertices[i % vertices.Count]))
                            {
                                found = ROK.A(84027) != 0;

                                // At a vertex the two candidates point toward the previous and the
                                // next vertex. The text can then follow either adjacent edge.
                                angle = point.DirectionAngleTo(vertices[(i - ROK.A(84031) + vertices.Count) % vertices.Count]);
                                float backX = point.X + (float)(gap * Math.Cos(angle));
                                y = point.Y + (float)(gap * Math.Sin(angle));
                                candidate = new PathTextPlacement(backX, y, angle, (PathTextDirection)ROK.A(84035));
                                list.Add(candidate);

                                angle = point.DirectionAngleTo(vertices[(i + ROK.A(84039)) % vertices.Count]);
                                float forwardX = point.X + (float)(gap * Math.Cos(angle));
                                y = point.Y + (float)(gap * Math.Sin(angle));
                                candidate = new PathTextPlacement(forwardX, y, angle, (PathTextDirection)ROK.A(84043));
                                list.Add(candidate);
                                // Only the first matching vertex is used, so duplicate vertices
                                // cannot add extra candidates.
                                break;
                            }
                        }

                        if (!found)
                        {
                            minDistance = ROK.esw(84051);
                            nearestSegment = ROK.A(84055);
                            // A closed polyline has one more segment, the closing edge. The modulo
                            // below reaches the first vertex for it.
                            segmentCount = polyline.Closed ? vertices.Count : vertices.Count - ROK.A(84059);

                            for (j = ROK.A(84063); j < segmentCount; j += ROK.A(84071))
                            {
                                segmentAngle = vertices[j % vertices.Count].DirectionAngleTo(vertices[(j + ROK.A(84067)) % vertices.Count]);
                                // The distance is to the perpendicular foot on the infinite line
                                // through the segment, without clamping. A segment whose extension
                                // passes near the point can win over the segment that is actually
                                // closest.
                                distance = ProjectedPointOnGivenLine(vertices[j], segmentAngle, point).DistanceTo(point);
                                if (distance < minDistance)
                                {
                                    minDistance = distance;
                                    nearestSegment = j;
                                }
                            }

                            // nearestSegment keeps its initial value when no segment is closer
                            // than the start value. In that case no candidates are added.
                            if (nearestSegment >= ROK.A(84075))
                            {
                                angle = point.DirectionAngleTo(vertices[nearestSegment % vertices.Count]);
                                float segmentStartX = point.X + (float)(gap * Math.Cos(angle));
                                y = point.Y + (float)(gap * Math.Sin(angle));
                                candidate = new PathTextPlacement(segmentStartX, y, angle, (PathTextDirection)ROK.A(84079));
                                list.Add(candidate);

                                angle = point.DirectionAngleTo(vertices[(nearestSegment + ROK.A(84083)) % vertices.Count]);
                                float segmentEndX = point.X + (float)(gap * Math.Cos(angle));
                                y = point.Y + (float)(gap * Math.Sin(angle));
                                candidate = new PathTextPlacement(segmentEndX, y, angle, (PathTextDirection)ROK.A(84087));
                                list.Add(candidate);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, polyline, list, point, gap, angle, candidate, y, found, vertices, i,
                        minDistance, nearestSegment, segmentCount, j, segmentAngle, distance);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given shape.
        /// </summary>
        /// <param name="arc">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by
        /// this function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and the point
        /// where the shape might be laid.</param>
        private static void AddEllipticalArcCandidates(IxtadorEllipticalArc arc, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            try
            {
                // The sign of SweepAngle chooses the clockwise or counter-clockwise variant. An
                // arc whose sweep matches neither test produces no candidates.
                if (arc.SweepAngle > ROK.esw(84159))
                {
                    // Counter clockwise
                    AddCounterClockwiseArcCandidates(arc, list, point, gap);
                    return;
                }

                if (arc.SweepAngle < ROK.esw(84163))
                {
                    AddClockwiseArcCandidates(arc, list, point, gap);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, arc, list, point, gap);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given
        /// clockwise elliptical arc.
        /// </summary>
        /// <param name="arc">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by this
        /// function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and the point
        /// where the shape might be laid.</param>
        private static void AddClockwiseArcCandidates(IxtadorEllipticalArc arc, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            float step = default;
            float heading = default;
            PathTextPlacement candidate = default;
            float candidateY = default;
            float axisAngle = default;
            IxtadorPoint center = default;
            float majorRadius = default, minorRadius = default, startX = default, startY = default, endX = default;
            float endY = default, startParameter = default, endParameter = default, parameter = default;

            try
            {
                // The gap is converted into a parametric-angle step by dividing by the major
                // radius. Example: a gap of 2 on a major radius of 40 gives a step of 0.05. On the
                // minor axis the real distance is shorter.
                step = gap / arc.MajorLength;
                axisAngle = arc.AxisAngle;
                center = arc.CenterPoint;
                majorRadius = arc.MajorLength;
                minorRadius = arc.RatioMinorMajor * majorRadius;
                startX = EllipseX(arc, arc.StartAngle);
                startY = EllipseY(arc, arc.StartAngle);
                endX = EllipseX(arc, arc.StartAngle + arc.SweepAngle);
                endY = EllipseY(arc, arc.StartAngle + arc.SweepAngle);

                // This repeats the check made by the caller, so the method also stays correct if
                // it is called directly.
                if (arc.SweepAngle < ROK.esw(84167))
                {
                    // Clockwise
                    // The reference point is compared with the extremities of
                    // the elliptical arc first.
                    if (point.EqualXY(startX, startY))
                    {
                        startParameter = arc.StartAngle;
                        // Atan2 of the derivative of the parametric ellipse gives the tangent
                        // direction in the ellipse's own frame. The axis angle is added when the
                        // candidate is built, which turns the heading into world orientation.
                        heading = (float)(Math.Atan2(minorRadius * Math.Cos(startParameter), -majorRadius * Math.Sin(startParameter))
                                + ROK.esx(84171));
                        // At the start of a clockwise arc the inward side lies at a smaller
                        // parameter, so the arrow is placed one step before StartAngle.
                        float atStartX = EllipseX(arc, arc.StartAngle - step);
                        candidateY = EllipseY(arc, arc.StartAngle - step);
                        candidate = new PathTextPlacement(atStartX, candidateY, heading + axisAngle, (PathTextDirection)ROK.A(84179));
                        list.Add(candidate);
                        return;
                    }

                    if (point.EqualXY(endX, endY))
                    {
                        endParameter = arc.StartAngle + arc.SweepAngle;
                        heading = (float)Math.Atan2(minorRadius
                                * Math.Cos(endParameter),
                                -majorRadius
                                * Math.Sin(endParameter));
                        // At the end the arrow is placed one step past the end parameter, on the
                        // side that points back into a clockwise arc.
                        float atEndX = EllipseX(arc, arc.StartAngle
                                + arc.SweepAngle + step);
                        candidateY = EllipseY(arc, arc.StartAngle
                                + arc.SweepAngle + step);
                        candidate = new PathTextPlacement(atEndX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84183));
                        list.Add(candidate);
                        return;
                    }

                    // Object coordinates system shift where we can take a
                    // more mathematical easy approach to find some of the
                    // positions we are in pursuit of.
                    IxtadorPoint localPoint = point.Clone();
                    // The point is moved into the ellipse's own frame before its parametric angle
                    // is computed, the same way as in ClosestPointOnEllipticalArc.
                    localPoint.Rotate(-axisAngle, center);
                    localPoint.Move(-center.X, -center.Y);
                    parameter = (float)ParametricAngleOfPointOnEllipticalArc(
                            localPoint, majorRadius, minorRadius);
                    // Points whose parametric angle lies outside the sweep produce no candidates.
                    if (AngleOnOrInsideRange(parameter, arc.StartAngle, arc.SweepAngle))
                    {
                        heading = (float)Math.Atan2(minorRadius * Math.Cos(parameter),
                                -majorRadius * Math.Sin(parameter));
                        float forwardX = EllipseX(arc, parameter + step);
                        candidateY = EllipseY(arc, parameter + step);
                        candidate = new PathTextPlacement(forwardX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84187));
                        list.Add(candidate);
                        // The second candidate points the opposite way to the first. It uses the
                        // same tangent plus a constant offset and sits one step behind.
                        heading = (float)(Math.Atan2(minorRadius
                                * Math.Cos(parameter),
                                -majorRadius
                                * Math.Sin(parameter))
                                + ROK.esx(84191));
                        float backwardX = EllipseX(arc, parameter - step);
                        candidateY = EllipseY(arc, parameter - step);
                        candidate = new PathTextPlacement(backwardX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84199));
                        list.Add(candidate);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex,
                        arc, list, point, gap, step, heading, candidate, candidateY, axisAngle, center,
                        majorRadius, minorRadius, startX, startY, endX, endY, startParameter, endParameter, parameter);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given
        /// counterclockwise elliptical arc.
        /// </summary>
        /// <param name="arc">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by this
        /// function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and the point
        /// where the shape might be laid.</param>
        private static void AddCounterClockwiseArcCandidates(IxtadorEllipticalArc arc, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            float step = default;
            float heading = default;
            PathTextPlacement candidate = default;
            float candidateY = default;
            float axisAngle = default;
            IxtadorPoint center = default;
            float majorRadius = default, minorRadius = default, startX = default, startY = default, endX = default;
            float endY = default, startParameter = default, endParameter = default, parameter = default;

            try
            {
                // The step is derived from the gap in the same way as in the clockwise variant.
                step = gap / arc.MajorLength;
                axisAngle = arc.AxisAngle;
                center = arc.CenterPoint;
                majorRadius = arc.MajorLength;
                minorRadius = arc.RatioMinorMajor * majorRadius;
                startX = EllipseX(arc, arc.StartAngle);
                startY = EllipseY(arc, arc.StartAngle);
                endX = EllipseX(arc, arc.StartAngle + arc.SweepAngle);
                endY = EllipseY(arc, arc.StartAngle + arc.SweepAngle);

                if (arc.SweepAngle > ROK.esw(84283))
                {
                    // Counterclockwise
                    if (point.EqualXY(startX, startY))
                    {
                        // The reference point is placed on the start point
                        // of the elliptical arc.
                        startParameter = arc.StartAngle;
                        heading = (float)Math.Atan2(minorRadius * Math.Cos(startParameter),
                                -majorRadius * Math.Sin(startParameter));
                        // For a counter-clockwise arc the inward side at the start lies at a
                        // larger parameter. This is the mirror of the clockwise case.
                        float atStartX = EllipseX(arc, arc.StartAngle + step);
                        candidateY = EllipseY(arc, arc.StartAngle + step);
                        candidate = new PathTextPlacement(atStartX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84287));
                        list.Add(candidate);
                        return;
                    }
                    if (point.EqualXY(endX, endY))
                    {
                        endParameter = arc.StartAngle + arc.SweepAngle;
                        heading = (float)(Math.Atan2(minorRadius
                                * Math.Cos(endParameter),
                                -majorRadius * Math.Sin(endParameter))
                                + ROK.esx(84291));
                        // At the end the arrow is placed one step back from the end parameter,
                        // with the tangent offset so that it points inward.
                        float atEndX = EllipseX(arc, arc.StartAngle
                                + arc.SweepAngle - step);
                        candidateY = EllipseY(arc, arc.StartAngle
                                + arc.SweepAngle - step);
                        candidate = new PathTextPlacement(atEndX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84299));
                        list.Add(candidate);
                        return;
                    }

                    // Object coordinates shift where we can take a more
                    // mathematical easy approach to find the positions we are
                    // in pursuit of.
                    IxtadorPoint localPoint = point.Clone();
                    localPoint.Rotate(-axisAngle, center);
                    localPoint.Move(-center.X, -center.Y);
                    parameter = (float)ParametricAngleOfPointOnEllipticalArc(
                            localPoint, majorRadius, minorRadius);
                    // As in the clockwise case, a point outside the sweep gives no candidates.
                    if (AngleOnOrInsideRange(parameter, arc.StartAngle, arc.SweepAngle))
                    {
                        heading = (float)(Math.Atan2(minorRadius * Math.Cos(parameter),
                                -majorRadius * Math.Sin(parameter))
                                + ROK.esx(84303));
                        float backwardX = EllipseX(arc, parameter - step);
                        candidateY = EllipseY(arc, parameter - step);
                        candidate = new PathTextPlacement(backwardX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84311));
                        list.Add(candidate);

                        heading = (float)Math.Atan2(minorRadius
                                * Math.Cos(parameter),
                                -majorRadius * Math.Sin(parameter));
                        float forwardX = EllipseX(arc, parameter + step);
                        candidateY = EllipseY(arc, parameter + step);
                        candidate = new PathTextPlacement(forwardX, candidateY,
                                heading + axisAngle, (PathTextDirection)ROK.A(84315));
                        list.Add(candidate);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex,
                        arc, list, point, gap, step, heading, candidate, candidateY, axisAngle, center,
                        majorRadius, minorRadius, startX, startY, endX, endY, startParameter, endParameter, parameter);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given shape.
        /// </summary>
        /// <param name="bezier">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by
        /// this function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and
        /// the point where the shape might be laid.</param>
        private static void AddBezierPathCandidates(IxtadorBezierPath bezier, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            int segment = default;
            float parameter = default;
            IxtadorPoint p0 = default;
            IxtadorPoint p1 = default;
            IxtadorPoint p2 = default;
            IxtadorPoint p3 = default;
            float t = default;
            float dx0 = default;
            float dx1 = default;
            float dx2 = default;
            float dx3 = default;
            float dy1 = default;
            float dy2 = default;
            float dy3 = default;
            float heading = default;
            float candidateY = default;
            PathTextPlacement candidate = default;
            try
            {
                segment = ROK.A(84399);
                parameter = ROK.esw(84403);
                // Only the segment and parameter are used here. The point the call returns is
                // discarded.
                ClosestPointOnBezierPath(bezier, point, out segment, out parameter);

                IList<IxtadorPoint> controls = bezier.ControlPoints;
                p0 = controls[segment];
                p1 = controls[segment + ROK.A(84407)];
                p2 = controls[segment + ROK.A(84411)];
                p3 = controls[segment + ROK.A(84415)];

                //LEADING CALCULATION.
                t = parameter + gap / ROK.esw(84419);
                // The parameter is clamped so that evaluation stays within this segment and never
                // reads the neighbouring segment's control points.
                if (t > ROK.esw(84423))
                {
                    t = ROK.esw(84427);
                }

                // These terms are the derivative of the segment's weighted sum. Their Atan2 gives
                // the tangent heading at t, in world coordinates, because control points are
                // already in world space.
                dx0 = ROK.esw(84431) * (ROK.esw(84435) - t)
                        * (ROK.esw(84439) - t) * p0.X;
                dx1 = (ROK.esw(84443) * (ROK.esw(84447) - t)
                        * (ROK.esw(84451) - t) - ROK.esw(84455) * t
                        * (ROK.esw(84459) - t)) * p1.X;
                dx2 = (ROK.esw(84463) * t
                        * (ROK.esw(84467) - t) - ROK.esw(84471) * t
                        * t) * p2.X;
                dx3 = ROK.esw(84475) * t * t * p3.X;
                float leadingDy0 = ROK.esw(84479) * (ROK.esw(84483) - t)
                        * (ROK.esw(84487) - t) * p0.Y;
                dy1 = (ROK.esw(84491) * (ROK.esw(84495) - t)
                        * (ROK.esw(84499) - t) - ROK.esw(84503) * t
                        * (ROK.esw(84507) - t)) * p1.Y;
                dy2 = (ROK.esw(84511) * t
                        * (ROK.esw(84515) - t) - ROK.esw(84519) * t
                        * t) * p2.Y;
                dy3 = ROK.esw(84523) * t * t * p3.Y;

                heading = (float)Math.Atan2(
                        leadingDy0 + dy1 + dy2 + dy3,
                        dx0 + dx1 + dx2 + dx3);
                float leadingX = (ROK.esw(84527) - t) * (ROK.esw(84531) - t)
                        * (ROK.esw(84535) - t) * p0.X
                        + ROK.esw(84539) * t * (ROK.esw(84543) - t)
                         * (ROK.esw(84547) - t) * p1.X
                        + ROK.esw(84551) * t * t * (ROK.esw(84555) - t) * p2.X
                        + t * t * t * p3.X;
                candidateY = (ROK.esw(84559) - t) * (ROK.esw(84563) - t)
                        * (ROK.esw(84567) - t) * p0.Y
                        + ROK.esw(84571) * t * (ROK.esw(84575) - t)
                         * (ROK.esw(84579) - t) * p1.Y
                        + ROK.esw(84583) * t * t * (ROK.esw(84587) - t) * p2.Y
                        + t * t * t * p3.Y;
                candidate = new PathTextPlacement(leadingX, candidateY,
                        heading, (PathTextDirection)ROK.A(84591));
                list.Add(candidate);

                //TRAILING CALCULATION.
                t = parameter - gap / ROK.esw(84595);
                // The parameter is clamped to the lower bound, just as the leading one is clamped
                // to the upper bound.
                if (t < ROK.esw(84599))
                {
                    t = ROK.esw(84603);
                }

                dx0 = ROK.esw(84607) * (ROK.esw(84611) - t)
                        * (ROK.esw(84615) - t) * p0.X;
                dx1 = (ROK.esw(84619) * (ROK.esw(84623) - t)
                        * (ROK.esw(84627) - t) - ROK.esw(84631) * t
                        * (ROK.esw(84635) - t)) * p1.X;
                dx2 = (ROK.esw(84639) * t
                        * (ROK.esw(84643) - t) - ROK.esw(84647) * t
                        * t) * p2.X;
                dx3 = ROK.esw(84651) * t * t * p3.X;
                float trailingDy0 = ROK.esw(84655) * (ROK.esw(84659) - t)
                        * (ROK.esw(84663) - t) * p0.Y;
                dy1 = (ROK.esw(84667) * (ROK.esw(84671) - t)
                        * (ROK.esw(84675) - t) - ROK.esw(84679) * t
                        * (ROK.esw(84683) - t)) * p1.Y;
                dy2 = (ROK.esw(84687) * t
                        * (ROK.esw(84691) - t) - ROK.esw(84695) * t
                        * t) * p2.Y;
                dy3 = ROK.esw(84699) * t * t * p3.Y;

                heading = (float)((float)Math.Atan2(
                        trailingDy0 + dy1 + dy2 + dy3,
                        dx0 + dx1 + dx2 + dx3)
                        + ROK.esx(84703));
                float trailingX = (ROK.esw(84711) - t) * (ROK.esw(84715) - t)
                        * (ROK.esw(84719) - t) * p0.X
                        + ROK.esw(84723) * t * (ROK.esw(84727) - t)
                         * (ROK.esw(84731) - t) * p1.X
                        + ROK.esw(84735) * t * t * (ROK.esw(84739) - t) * p2.X
                        + t * t * t * p3.X;
                candidateY = (ROK.esw(84743) - t) * (ROK.esw(84747) - t)
                        * (ROK.esw(84751) - t) * p0.Y
                        + ROK.esw(84755) * t * (ROK.esw(84759) - t)
                         * (ROK.esw(84763) - t) * p1.Y
                        + ROK.esw(84767) * t * t * (ROK.esw(84771) - t) * p2.Y
                        + t * t * t * p3.Y;
                candidate = new PathTextPlacement(trailingX, candidateY,
                        heading, (PathTextDirection)ROK.A(84775));
                list.Add(candidate);
            }
            catch (Exception ex)
            {
                QPK.A(ex, bezier, list, point, gap, segment, parameter, p0, p1, p2, p3, t,
                        dx0, dx1, dx2, dx3, dy1, dy2, dy3, heading, candidateY, candidate);
                throw;
            }
        }

        /// <summary>
        /// Acquires the headings how the shape will be laid along the given shape.
        /// </summary>
        /// <param name="path">The basic shape to examine</param>
        /// <param name="list">The list to store the positions calculated by this
        /// function.</param>
        /// <param name="point">The mouse position to acquire the proper headings.</param>
        /// <param name="gap">The minimal gap between the mouse point and the
        /// point where the shape might be laid.</param>
        private static void AddPathCandidates(IxtadorPath path, List<PathTextPlacement> list, IxtadorPoint point,
                float gap)
        {
            int index = default;
            int count = default;
            IxtadorShape subShape = default;
            IxtadorShapeType shapeType = default;

            try
            {
                // Only the index of the closest piece is used. Candidates then come from that
                // single piece, with the same rules as for a stand-alone shape of its type.
                ClosestPointOnPath(path, point, out index);
                count = GetSubpathShapes(path).Count;

                if (index >= ROK.A(84867))
                {
                    // index equals count only when no piece matched. Valid indices, including the
                    // closing polyline of a closed path, stay below count.
                    if (index < count)
                    {
                        subShape = GetSubpathShape(path, index);
                        shapeType = subShape.ShapeType;
                        // Piece types other than these three add no candidates. The path is then
                        // finished without text.
                        if ((int)shapeType == ROK.A(84871))
                        {
                            AddPolylineCandidates((IxtadorPolyline)subShape, list, point, gap);
                            return;
                        }
                        else if ((int)shapeType == ROK.A(84875))
                        {
                            AddEllipticalArcCandidates((IxtadorEllipticalArc)subShape, list, point, gap);
                            return;
                        }
                        else if ((int)shapeType == ROK.A(84879))
                        {
                            AddBezierPathCandidates((IxtadorBezierPath)subShape, list, point, gap);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.G(ex, path, list, point, gap, index, count, subShape, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Calculates the X-coordinate of a elliptical arc corresponding
        /// to the parametric angle passed.
        /// </summary>
        /// <param name="arc">The elliptical arc to examine.</param>
        /// <param name="angle">The parametric angle used to draw a elliptical
        /// arc.</param>
        /// <returns>The coordinate corresponding to the parametric angle passed.
        /// </returns>
        private static float EllipseX(IxtadorEllipticalArc arc, float angle)
        {
            float axisAngle = default, majorRadius = default, minorRadius = default;

            try
            {
                axisAngle = arc.AxisAngle;
                IxtadorPoint center = arc.CenterPoint;
                majorRadius = arc.MajorLength;
                minorRadius = arc.RatioMinorMajor * majorRadius;
                // This is the parametric ellipse rotated by the axis angle around its centre.
                // Example: centre (10,0), a major radius of 4, a ratio of 0.5, an axis angle of 0
                // and an angle of π/2 give x 10 and, from EllipseY, y 2.
                return (float)(center.X
                        + majorRadius * Math.Cos(angle) * Math.Cos(axisAngle)
                        - minorRadius * Math.Sin(angle) * Math.Sin(axisAngle));
            }
            catch (Exception ex)
            {
                QPK.C(ex, arc, angle, axisAngle, majorRadius, minorRadius);
                throw;
            }
        }

        /// <summary>
        /// Calculates the Y-coordinate of a elliptical arc corresponding
        /// to the parametric angle passed.
        /// </summary>
        /// <param name="arc">The elliptical arc to examine.</param>
        /// <param name="angle">The parametric angle used to draw a elliptical
        /// arc.</param>
        /// <returns>The coordinate corresponding to the parametric angle passed.
        /// </returns>
        private static float EllipseY(IxtadorEllipticalArc arc, float angle)
        {
            float axisAngle = default, majorRadius = default, minorRadius = default;

            try
            {
                axisAngle = arc.AxisAngle;
                IxtadorPoint center = arc.CenterPoint;
                majorRadius = arc.MajorLength;
                minorRadius = arc.RatioMinorMajor * majorRadius;
                return (float)(center.Y
                        + majorRadius * Math.Cos(angle) * Math.Sin(axisAngle)
                        + minorRadius * Math.Sin(angle) * Math.Cos(axisAngle));
            }
            catch (Exception ex)
            {
                QPK.C(ex, arc, angle, axisAngle, majorRadius, minorRadius);
                throw;
            }
        }

        /// <summary>
        /// Acquires the individual base paths according to the shape of the path.
        /// </summary>
        /// <param name="path">The IxtadorPath instance to explore its subpaths.</param>
        /// <returns>List containing all the subpaths.</returns>
        private static List<IxtadorShape> GetSubpathShapes(IxtadorPath path)
        {
            List<IxtadorShape> shapes = default;
            int i = default;
            IxtadorShape shape = default;
            IxtadorPolyline closing = default;

            try
            {
                // One shape is built per subpath, each starting where the previous one ended.
                shapes = new List<IxtadorShape>();
                for (i = ROK.A(84883); i < path.SubpathList.Count;
                        i += ROK.A(84887))
                {
                    shape = GetSubpathShape(path, i);
                    shapes.Add(shape);
                }

                // A closed path gets an extra straight piece from the last subpath end back to the
                // path start. Indices into this list can therefore reach SubpathList.Count.
                if (path.Closed)
                {
                    // Cloned points keep the synthetic closing polyline independent of the path's
                    // own points.
                    closing = (IxtadorPolyline)(CreateShape(
                           (IxtadorShapeType)ROK.A(84891)));
                    closing.Vertices.Add(path.SubpathList[path.SubpathList.Count - ROK.A(84895)]
                            .SubpathEndPoint.Clone());
                    closing.Vertices.Add(path.StartPointOfPath.Clone());
                    shapes.Add(closing);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                QPK.C(ex, path, shapes, i, shape, closing);
                throw;
            }
        }

        /// <summary>
        /// Acquires a single subpath along with its corresponding shape from
        /// a multiple path shape.
        /// </summary>
        /// <param name="path">Master path shape.</param>
        /// <param name="index">Index indicating the basis of a subpath.</param>
        /// <returns>Individual subpath with its basic shape.</returns>
        private static IxtadorShape GetSubpathShape(IxtadorPath path, int index)
        {
            IList<Subpath> subpaths = default;
            IxtadorPoint start = default;
            IxtadorShape shape = default;

            try
            {
                // Gets a single subpath
                subpaths = path.SubpathList;
                // The start point is looked up before the bounds test. This is why
                // GetSubpathStartPoint must also accept index == Count, which it does by reading
                // the end of the last subpath.
                start = GetSubpathStartPoint(path, index);
                shape = null;
                // Obtains a shape from the subpath.
                if (index < subpaths.Count)
                {
                    shape = subpaths[index].GetShape(start);
                }
                else if (index == subpaths.Count)
                {
                    if (path.Closed)
                    {
                        IxtadorPolyline closing = (IxtadorPolyline)(CreateShape(
                                (IxtadorShapeType)ROK.A(84899)));
                        closing.Vertices.Add(path.SubpathList[path.SubpathList.Count
                                - ROK.A(84903)].SubpathEndPoint.Clone());
                        closing.Vertices.Add(path.StartPointOfPath.Clone());
                        shape = closing;
                    }
                }
                return shape;
            }
            catch (Exception ex)
            {
                QPK.C(ex, path, index, subpaths, start, shape);
                throw;
            }
        }

        /// <summary>
        /// Acquires the start point of the subpath at the given index.
        /// </summary>
        /// <param name="path">Master path shape.</param>
        /// <param name="index">Index of the subpath.</param>
        /// <returns>A copy of the point where the subpath starts.</returns>
        private static IxtadorPoint GetSubpathStartPoint(IxtadorPath path,
                int index)
        {
            IxtadorPoint start = default;

            try
            {
                start = new IxtadorPoint();
                // A subpath stores only its end point. Its start is the end of the previous
                // subpath, or the path's start point for the first one.
                if (index == 0)
                {
                    start.Copy(path.StartPointOfPath);
                }
                else
                {
                    start.Copy(path.SubpathList[index - ROK.A(84907)].SubpathEndPoint);
                }
                return start;
            }
            catch (Exception ex)
            {
                QPK.B(ex, path, index, start);
                throw;
            }
        }

        /// <summary>
        /// Passes the shape to draw along with text and checks whether the shape
        /// selected can be a path or not.
        /// </summary>
        /// <param name="shape">The shape selected.</param>
        /// <returns>Boolean value where true indicates the shape passed is a
        /// valid path and false otherwise.</returns>
        private bool AcceptPathShape(IxtadorShape shape)
        {
            ShapeExplodeResult result = default;

            try
            {
                // Shapes that can be used directly are accepted and stored as pathShape.
                if ((int)shape.ShapeType == ROK.A(84911) ||
                    (int)shape.ShapeType == ROK.A(84915) ||
                    (int)shape.ShapeType == ROK.A(84919) ||
                    (int)shape.ShapeType == ROK.A(84923) ||
                    (int)shape.ShapeType == ROK.A(84927))
                {
                    pathShape = shape;
                    return ROK.A(84931) != 0;
                }

                // Shapes of this type are exploded, and only the first resulting piece is kept in
                // explodedShape. The shape itself is still the one the caller stores as pathShape.
                if ((int)shape.ShapeType == ROK.A(84935))
                {
                    // Explodes the selected shape according to the basic units
                    // possible while its boundaries are kept in valid form to
                    // select a path along which to align the text given later.
                    result = ShapeExploder.ExplodeShapes(shape,
                            (ExplodeOption)ROK.A(84939), ROK.A(84943) != 0, ROK.esw(84947));
                    // An explosion that yields no pieces throws here. The exception is logged and
                    // rethrown.
                    explodedShape = result.ResultShapes[ROK.A(84951)];
                    return ROK.A(84955) != 0;
                }
                return ROK.A(84959) != 0;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, result);
                throw;
            }
        }

        /// <summary>
        /// Callback function invoked when the action for shape selecting is terminated.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event activated.</param>
        private void OnShapeAcquired(object sender, ActionResultEventArgs e)
        {
            IList<IxtadorShape> shapes = default;

            try
            {
                // The selection sub-action is removed first, whatever the outcome, so that it
                // stops receiving input.
                receiver.RemoveAction(shapeAction);
                if (!e.TerminationOccurred)
                {
                    // Acquires the shape accessed first.
                    pathShape = null;
                    shapes = shapeAction.AcquiredShapes;
                    if (shapes.Count > ROK.A(84963))
                    {
                        // Only the first acquired shape is considered, even though the selection
                        // may return more.
                        if (AcceptPathShape(shapes[ROK.A(84967)]))
                        {
                            pathShape = shapes[ROK.A(84971)];

                            startPointAction = receiver.CreatePointGettingAction();
                            state = (ActionState)ROK.A(84975);
                            startPointAction.ActionCompleted += OnStartPointAcquired;

                            receiver.PushAction(startPointAction);
                            // The click that picked the shape is reused as the first start point.
                            // The marker can then appear on the path without further mouse
                            // movement.
                            startPointAction.AcquiredPoint = shapeAction.ClickedPoint;

                            startPointAction.Initialize(receiver);
                            startPointAction.Tooltip = MJJ.CustomPathTextInsertingAction_StartPoint;

                            // pathPoint must be set before the next Draw, which marks it in the
                            // start-point state.
                            UpdatePathPoint(startPointAction.AcquiredPoint);
                        }
                        else
                        {
                            // An unusable shape restarts the selection sub-action with the same
                            // settings, instead of ending the action.
                            shapeAction = receiver.CreateShapeGettingAction();
                            state = (ActionState)ROK.A(84979);
                            shapeAction.ActionCompleted += OnShapeAcquired;

                            receiver.PushAction(shapeAction);
                            shapeAction.HighlightShapesAtMouseMove = ROK.A(84983) != 0;
                            shapeAction.MultipleSelectionEnabled = ROK.A(84987) != 0;
                            shapeAction.Initialize(receiver, (SelectionMethods)ROK.A(84991));
                            shapeAction.Tooltip = MJJ.CustomPathTextInsertingAction_SelectShape;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, sender, e, shapes);
                throw;
            }
        }

        /// <summary>
        /// Callback function invoked when the action for a point acquiring is terminated.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event activated.</param>
        private void OnStartPointAcquired(object sender, ActionResultEventArgs e)
        {
            try
            {
                receiver.RemoveAction(startPointAction);
                if (!e.TerminationOccurred)
                {
                    UpdatePathPoint(startPointAction.AcquiredPoint);

                    if (pathPoint != null)
                    {
                        // Candidates are computed from the point projected onto the path, not from
                        // the raw click. The endpoint tests in the candidate builders rely on
                        // exact coordinate equality.
                        FillCandidates(pathShape, pathPoint);

                        // With exactly one candidate there is no choice to make, so the direction
                        // step is skipped.
                        if (candidates.Count == ROK.A(84995))
                        {
                            //An index to acquire a heading
                            selectedIndex = ROK.A(84999);
                            ShowTextDialog();
                        }
                        else if (candidates.Count == ROK.A(85003))
                        {
                            directionAction = receiver.CreatePointGettingAction();
                            state = (ActionState)ROK.A(85007);
                            directionAction.ActionCompleted += OnDirectionAcquired;

                            receiver.PushAction(directionAction);
                            // The direction pick starts at the first candidate's arrow, so an
                            // immediate click selects it.
                            directionAction.AcquiredPoint = new IxtadorPoint(candidates[ROK.A(85011)].A,
                                    candidates[ROK.A(85015)].B);

                            directionAction.Initialize(receiver);
                            directionAction.Tooltip = MJJ.CustomPathTextInsertingAction_Direction;

                            SelectNearestCandidate(directionAction.AcquiredPoint);
                        }
                        else
                        {
                            // No candidates at all, for example on an unsupported piece or a point
                            // outside an arc, ends the action without inserting anything.
                            if (ActionCompleted != null)
                            {
                                ActionCompleted(this, new ActionResultEventArgs());
                            }
                        }
                    }
                    else
                    {
                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Callback function invoked when the action for a direction acquiring is terminated.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event activated.</param>
        private void OnDirectionAcquired(object sender, ActionResultEventArgs e)
        {
            try
            {
                receiver.RemoveAction(directionAction);
                if (!e.TerminationOccurred)
                {
                    // Acquires the nearest heading from the list
                    SelectNearestCandidate(directionAction.AcquiredPoint);
                    // Shows the dialog to cram the the text
                    ShowTextDialog();
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Shows the dialog accepting the text.
        /// </summary>
        private void ShowTextDialog()
        {
            ITextEditingDialog dialog = default;
            float left = default;
            float top = default;
            float right = default;
            float bottom = default;
            bool reverseSupported = default;
            ActionToken token = default;
            IxtadorPathText pathText = default;
            float elevation = default;
            IShapeAssociationHandler association = default;

            try
            {
                dialog = (ITextEditingDialog)(receiver.CanvasDialogFactory.CreateDialog(
                        (CanvasDialogType)ROK.A(85019)));

                // The dialog size is a fixed offset from pathPoint, so only the width and height
                // below take effect.
                left = pathPoint.X;
                top = pathPoint.Y;
                right = pathPoint.X + ROK.esw(85023);
                bottom = pathPoint.Y + ROK.esw(85027);

                textDialog = (VEK)dialog;
                // Put the shape and coordinates just preliminarily so the dialog
                // has to show a visual target board where the text given will be
                // lay down.
                textDialog.A(FindOffsetOfTheGivenPointOnTheShapeAlongDirectionGiven(
                        pathShape, candidates[selectedIndex].A, new IxtadorPoint(pathPoint.X, pathPoint.Y)),
                        candidates[selectedIndex].A, pathShape);

                dialog.Initialize(receiver);
                dialog.SetWidthAndHeight(right - left, bottom - top);
                dialog.EnableMultilineSupport = ROK.A(85031) != 0;

                state = (ActionState)ROK.A(85035);
                reverseSupported = ROK.A(85039) != 0;
                // Text reversal is offered or not depending on the path type and its manipulator.
                if ((int)pathShape.ShapeType == ROK.A(85043))
                {
                    if ((int)pathShape.Manipulator.ManipulatorType == ROK.A(85047))
                    {
                        reverseSupported = ROK.A(85051) != 0;
                    }
                }

                if (reverseSupported)
                {
                    dialog.EnableTextReverseSupport = ROK.A(85055) != 0;
                }
                else
                {
                    dialog.EnableTextReverseSupport = ROK.A(85059) != 0;
                }

                // Shows the form to get the text to insert.
                if ((int)dialog.ShowFormModal() == ROK.A(85063) &&
                        pathShape != null)
                {
                    state = (ActionState)ROK.A(85067);
                    // Action starts to perform the work requested. Here we should specify
                    // the unit of undo/redo even though this action does not involve
                    // mandatory editing items including relocation, resizing, text
                    // modifiction and deletion, all of which imply the use of specifying
                    // the undo/redo unit burdensome as time passes. Because we can predict
                    // that this action will be considered as a small action that has
                    // no side effect. Hence specify the undo/redo-able unit here for
                    // this action counts.
                    token = receiver.UndoRedoStack.IssueNewToken(receiver.CanvasId,
                            EMJ.UndoRedoToken_CustomPathTextInsertngAction_PathTextInsert);

                    // Prepares the text to insert
                    pathText = (IxtadorPathText)(CreateShape((IxtadorShapeType)ROK.A(85071)));
                    // The path must be set before textDialog.B fills in the text, which may depend
                    // on it.
                    pathText.Path = pathShape;
                    textDialog.B(pathText);
                    pathText.Associativity = ROK.A(85075) != 0;

                    // The elevation is stored in the extender, so an extender must exist first.
                    if (((IxtadorShape)pathText).Extender == null)
                    {
                        ((IxtadorShape)pathText).Extender = new PropertyExtender();
                    }

                    // The text takes the path's elevation. The property is registered if it is new
                    // and updated if it already exists, so that it is never registered twice.
                    elevation = ShapeSupportiveExtensions.GetElevation(pathShape);
                    if (!((IxtadorShape)pathText).Extender.IsPropertyRegistered(QOK.A(82505)))
                    {
                        ((IxtadorShape)pathText).Extender.RegisterProperty(QOK.A(82505), elevation);
                    }
                    else
                    {
                        ((IxtadorShape)pathText).Extender.SetProperty(QOK.A(82505), elevation);
                    }

                    // The shape is added to the document before the association that links it to
                    // the path is created and registered.
                    receiver.AddNewShapes(pathText);

                    // Joins them
                    association = GetAssociationHandler(
                            (IxtadorAssociationHandlerType)ROK.A(85079),
                            receiver.Document);

                    association.Initialize(pathText, pathShape);

                    // Registers the association handler onto the document
                    receiver.AddShapeAssociation(pathShape, association);

                    // Causes the result drawn
                    receiver.AddToSelectedShapes(pathText);
                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(85083));
                    receiver.UndoRedoStack.ReturnToken(token);

                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }
                }
                else
                {
                    // On cancel, the action is finished unless the state has already gone back to
                    // selection.
                    if (state != ActionState.SelectingPath)
                    {
                        // Dialog is canceled.
                        state = (ActionState)ROK.A(85087);
                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this, dialog, left, top, right, bottom, reverseSupported, token, pathText,
                        elevation, association);
                throw;
            }
        }

        /// <summary>
        ///   Event called when the action has finished.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        ///   Draws some preliminary shape.
        /// </summary>
        /// <param name="graphics">
        ///   The graphics instance for drawings.
        /// </param>
        public void Draw(IShapeDraw graphics)
        {
            int color = default, selectedColor = default;
            float hotspotSize = default;
            float markSize = default;
            PathTextPlacement candidate = default;
            int i = default;
            try
            {
                color = receiver.Environment.EditableHotspotColor;
                selectedColor = receiver.Environment.EditingSelectedHotspotColor;
                hotspotSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);

                // While a shape is being selected, the shape under the cursor is highlighted at a
                // thicker line width. Afterwards the width is restored so that later drawing is
                // not affected.
                if ((int)state == ROK.A(85139))
                {
                    // Mark the shape picked up when the cursor is placed on the shape
                    if (receiver.Environment.HighlightTheShapesSelecting && pathShape != null)
                    {
                        graphics.SetDrawingColor(receiver.Environment.
                                ShapeHighlightingColor);
                        graphics.SetLineThickness(receiver.
                                DistanceToReal(ROK.esw(85143)));
                        graphics.DrawShapes(pathShape);
                        graphics.SetLineThickness(receiver.
                                DistanceToReal(ROK.esw(85147)));
                    }
                }
                else if ((int)state == ROK.A(85151) || (int)state == ROK.A(85155))
                {
                    // Mark the shape picked up.
                    graphics.SetDrawingColor(IxtadorColor.Red);
                    graphics.DrawShapes(pathShape);

                    // Marks the point acquired on the path.
                    if ((int)state == ROK.A(85159) && pathPoint != null)
                    {
                        graphics.SetDrawingColor(receiver.Environment.
                                InsertingShapeColor);
                        markSize = receiver.DistanceToReal(ROK.esw(85163));
                        graphics.SetLineThickness(receiver.
                                DistanceToReal(ROK.esw(85167)));
                        // The start-point marker is a square with a fixed pixel size, converted to
                        // drawing units so it does not scale with zoom.
                        graphics.DrawRectangle(pathPoint.X, pathPoint.Y,
                                pathPoint.X + markSize, pathPoint.Y + markSize);
                        graphics.SetLineThickness(receiver.
                                DistanceToReal(ROK.esw(85171)));
                    }
                }

                // Marks the position from which a certain string will be
                // laid day.
                if ((int)state == ROK.A(85175))
                {
                    // Mark the way the text will be drawn with its status
                    // re-calculated.
                    FillCandidates(pathShape, pathPoint);
                    for (i = ROK.A(85179); i < candidates.Count; i += ROK.A(85183))
                    {
                        candidate = candidates[i];
                        graphics.DrawHotspotArrow(candidate.A, candidate.B,
                                candidate.C, hotspotSize, color);
                    }

                    // The selected arrow is drawn last, in the selected colour, over its normal
                    // copy.
                    candidate = candidates[selectedIndex];
                    graphics.DrawHotspotArrow(candidate.A, candidate.B,
                            candidate.C, hotspotSize, selectedColor);
                }
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, graphics, color, selectedColor, hotspotSize, markSize, candidate, i);
                throw;
            }
        }

        /// <summary>
        ///   Event raised when the menu will be shown.
        /// </summary>
        /// <param name="menus">
        ///   Items for a context menu shown.
        /// </param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
                // NOTE: NOT USED TO THIS MOMENT
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, menus);
                throw;
            }
        }

        /// <summary>
        ///   Initializes this action object.
        /// </summary>
        /// <param name="actReceiver">
        ///   The receiver supporting actions.
        /// </param>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                receiver = actReceiver;
                shapeAction = receiver.CreateShapeGettingAction();
                state = (ActionState)ROK.A(85187);
                shapeAction.ActionCompleted += OnShapeAcquired;
                receiver.PushAction(shapeAction);

                shapeAction.HighlightShapesAtMouseMove = ROK.A(85191) != 0;
                shapeAction.MultipleSelectionEnabled = ROK.A(85195) != 0;
                shapeAction.Tooltip = MJJ.CustomPathTextInsertingAction_SelectShape;
                shapeAction.Initialize(receiver, (SelectionMethods)ROK.A(85199));
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, actReceiver);
                throw;
            }
        }

        /// <summary>
        ///   Responds on key-down event.
        /// </summary>
        /// <param name="keyEventArgs">
        ///   The information about the event.
        /// </param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                // The state of the active sub-action decides which one is terminated, or whether
                // the dialog is closed, before completion is reported with the flags given here.
                if ((int)keyEventArgs.KeyCode == ROK.A(85203))
                {
                    if ((int)state == ROK.A(85207))
                    {
                        shapeAction.Terminate();
                    }

                    if ((int)state == ROK.A(85211))
                    {
                        startPointAction.Terminate();
                    }

                    if ((int)state == ROK.A(85215))
                    {
                        textDialog.CloseForm();
                    }

                    state = (ActionState)ROK.A(85219);
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs(
                                ROK.A(85223) != 0, ROK.A(85227) != 0));
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, keyEventArgs);
                throw;
            }
        }

        /// <summary>
        ///   Responds on key-up event.
        /// </summary>
        /// <param name="keyEventArgs">
        ///   The information about the event.
        /// </param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, keyEventArgs);
                throw;
            }
        }

        /// <summary>
        ///   Responds on mouse button-down event.
        /// </summary>
        /// <param name="mouseEventArgs">
        ///   The information about the event.
        /// </param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if ((int)mouseEventArgs.Button == ROK.A(85231))
                {
                    mouseEventArgs.Handled = ROK.A(85235) != 0;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        ///   Responds on mouse move event.
        /// </summary>
        /// <param name="mouseEventArgs">
        ///   The information about the event.
        /// </param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            IList<IxtadorShape> shapes = default;
            try
            {
                if ((int)state == ROK.A(85239))
                {
                    // While selecting, the highlight follows the shape under the cursor. Each move
                    // clears it first, so that leaving a shape removes the highlight.
                    pathShape = null;
                    shapes = shapeAction.AcquiredShapes;
                    if (shapes.Count > ROK.A(85243))
                    {
                        if (AcceptPathShape(shapes[ROK.A(85247)]))
                        {
                            pathShape = shapes[ROK.A(85251)];
                        }
                    }

                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(85255));
                    mouseEventArgs.Handled = ROK.A(85259) != 0;
                }
                else
                {
                    if ((int)state == ROK.A(85263))
                    {
                        // The path point and the chosen candidate follow the mouse so that Draw
                        // can show live feedback.
                        UpdatePathPoint(startPointAction.AcquiredPoint);
                    }
                    else
                    {
                        if ((int)state == ROK.A(85267))
                        {
                            SelectNearestCandidate(directionAction.AcquiredPoint);
                        }
                    }
                }

                if ((int)state == ROK.A(85271))
                {
                    receiver.CanvasCursor = CanvasCursors.GetCursor(
                            (CanvasCursorType)ROK.A(85275));
                }
                else
                {
                    receiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(85279));
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, mouseEventArgs, shapes);
                throw;
            }
        }

        /// <summary>
        ///   Responds on mouse button-up event.
        /// </summary>
        /// <param name="mouseEventArgs">
        ///   The argument object.
        /// </param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        ///   Responds on mouse wheel event.
        /// </summary>
        /// <param name="mouseEventArgs">
        ///   The information about the event.
        /// </param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        ///   Terminates this action.
        /// </summary>
        public void Terminate()
        {
            try
            {
                // The cleanup here is the same as for the key handler: end the sub-action or
                // dialog for the current state, mark the action finished, then notify.
                if ((int)state == ROK.A(85283))
                {
                    shapeAction.Terminate();
                }
                if ((int)state == ROK.A(85287))
                {
                    startPointAction.Terminate();
                }
                if ((int)state == ROK.A(85291))
                {
                    textDialog.CloseForm();
                }
                state = (ActionState)ROK.A(85295);
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(
                            ROK.A(85299) != 0, ROK.A(85303) != 0));
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
    }
}
