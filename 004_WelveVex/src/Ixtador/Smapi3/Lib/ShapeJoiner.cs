/*
 * Builds one joined shape from an elliptical arc and another shape, picking which endpoints meet
 * through ArcJoinEnds and how the gap is closed through ClosingOption. The dispatcher routes lines
 * and polylines to overloads that take the arc second, and routes arcs, Bezier paths and general
 * paths to the arc-specific joins here. Those joins find the arc's endpoints with PointOnArc and
 * then either return a result from Intersect or Extend, or assemble a new IxtadorPath: the arc,
 * possibly reversed, a two-point polyline connector across the gap, and the other shape's
 * segments. The polyline Connect overloads build a single polyline through ConnectSegments and
 * Finish, and reduce the polyline-to-polyline case to the line-to-polyline case. A null result
 * means no branch produced a shape.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Smapi3.Lib
{
    /// <summary>Joins an elliptical arc with other shapes.</summary>
    internal sealed partial class ShapeJoiner
    {
        /// <summary>
        /// Dispatches on the other shape's ShapeType. Line and polyline joins take the arc as their
        /// second argument and use JoinEnds, so the arc-oriented ends value is converted with
        /// ToJoinEnds before the call. The Bezier overload takes no tolerance. Any other shape type
        /// gives null.
        /// </summary>
        private static IxtadorShape Join(IxtadorEllipticalArc arc, IxtadorShape shape, ArcJoinEnds ends, float tolerance, ClosingOption option, JoinSettings settings)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return Join((IxtadorLine)shape, arc, ToJoinEnds(ends), tolerance, option, settings);
                case IxtadorShapeType.Polyline:
                    return Join((IxtadorPolyline)shape, arc, ToJoinEnds(ends), tolerance, option, settings);
                case IxtadorShapeType.EllipticalArc:
                    return JoinArcs(arc, (IxtadorEllipticalArc)shape, ends, tolerance, option, settings);
                case IxtadorShapeType.BezierPath:
                    return Join(arc, (IxtadorBezierPath)shape, ends, option, settings);
                case IxtadorShapeType.Path:
                    return Join(arc, (IxtadorPath)shape, ends, tolerance, option, settings);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when the path has no subpaths. It also returns null when option is neither
        /// Line, IntersectOrLine nor ExtendOrLine, because only those options reach a branch that
        /// assigns result. IntersectOrLine does not try an intersection here and goes straight to
        /// the connecting-line construction.
        /// </summary>
        private static IxtadorShape Join(IxtadorEllipticalArc arc, IxtadorPath path, ArcJoinEnds ends, float tolerance, ClosingOption option, JoinSettings settings)
        {
            // The arc's endpoints are its parametric points at StartAngle and at StartAngle +
            // SweepAngle. Every branch below builds its connector from these two points.
            IxtadorPoint arcStart = PointOnArc(arc, arc.StartAngle);
            IxtadorPoint arcEnd = PointOnArc(arc, arc.StartAngle + arc.SweepAngle);
            IxtadorPath result = null;
            List<IxtadorPoint> connector = new List<IxtadorPoint>();
            if (path.Subpaths.Count > 0)
            {
                IxtadorEllipticalArc reversed;
                EllipticalArcSubpath arcSubpath;
                // The path's start is its StartPoint, and its end is the EndPoint of its last
                // subpath. The connector uses these when the touching subpath is not a polyline.
                IxtadorPoint pathStart = path.StartPoint;
                IxtadorPoint pathEnd = path.Subpaths[path.Subpaths.Count - 1].EndPoint;
                // The result is assembled in a new list of cloned subpaths rather than in
                // path.Subpaths itself, so the inserts and the polyline replacement below change
                // only this list.
                List<Subpath> subpaths = new List<Subpath>();
                for (int i = 0; i < path.Subpaths.Count; i++)
                {
                    subpaths.Add(path.Subpaths[i].Clone());
                }
                // The arc's start meets the path's start. The arc is reversed and placed first, so
                // the result runs from arcEnd back to arcStart and then into the path. That is why
                // StartPoint is set to arcEnd.
                if (ends == ArcJoinEnds.StartToStart)
                {
                    if (option == ClosingOption.ExtendOrLine)
                    {
                        // Extend is tried only for ExtendOrLine. A non-null result skips the line
                        // construction because the condition below requires result to be null for
                        // that option.
                        result = Extend(arc, path, tolerance, JoinEnds.StartToStart);
                    }
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || (result == null && option == ClosingOption.ExtendOrLine))
                    {
                        result = new IxtadorPath();
                        reversed = Reversed(arc);
                        arcSubpath = new EllipticalArcSubpath(reversed);
                        // When the path begins with a polyline, arcStart is prepended to that
                        // polyline's points instead of adding a separate connector, so the gap
                        // becomes the polyline's first segment. The rebuilt polyline replaces the
                        // one in the cloned first subpath.
                        if (path.Subpaths[0] is PolylineSubpath)
                        {
                            IxtadorPolyline polyline = SubpathToPolyline(path, 0);
                            polyline.Points.Insert(0, new IxtadorPoint(arcStart));
                            ((PolylineSubpath)subpaths[0]).Polyline = polyline;
                            subpaths.Insert(0, arcSubpath);
                        }
                        else
                        {
                            // Otherwise a two-point connector from arcStart to pathStart fills the
                            // gap. Inserting the connector and then the arc at index 0 leaves the
                            // order arc, connector, path.
                            connector.Add(new IxtadorPoint(arcStart));
                            connector.Add(new IxtadorPoint(pathStart));
                            PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                            subpaths.Insert(0, connectorSubpath);
                            subpaths.Insert(0, arcSubpath);
                        }
                        result.StartPoint = new IxtadorPoint(arcEnd);
                        result.Subpaths = subpaths;
                    }
                }
                else if (ends == ArcJoinEnds.StartToEnd)
                {
                    if (option == ClosingOption.ExtendOrLine)
                    {
                        result = Extend(arc, path, tolerance, JoinEnds.StartToEnd);
                    }
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || (result == null && option == ClosingOption.ExtendOrLine))
                    {
                        result = new IxtadorPath();
                        arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                        // A trailing polyline is extended with arcStart as its new last point, so
                        // no separate connector subpath is needed before the arc.
                        if (path.Subpaths[path.Subpaths.Count - 1] is PolylineSubpath)
                        {
                            IxtadorPolyline polyline = SubpathToPolyline(path, path.Subpaths.Count - 1);
                            polyline.Points.Add(new IxtadorPoint(arcStart));
                            ((PolylineSubpath)subpaths[subpaths.Count - 1]).Polyline = polyline;
                            subpaths.Add(arcSubpath);
                        }
                        else
                        {
                            // The connector runs from the path's end to the arc's start, matching
                            // the order in which the subpaths are appended.
                            connector.Add(new IxtadorPoint(pathEnd));
                            connector.Add(new IxtadorPoint(arcStart));
                            PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                            subpaths.Add(connectorSubpath);
                            subpaths.Add(arcSubpath);
                        }
                        result.StartPoint = new IxtadorPoint(pathStart);
                        result.Subpaths = subpaths;
                    }
                }
                else if (ends == ArcJoinEnds.EndToStart)
                {
                    if (option == ClosingOption.ExtendOrLine)
                    {
                        result = Extend(arc, path, tolerance, JoinEnds.EndToStart);
                    }
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || (result == null && option == ClosingOption.ExtendOrLine))
                    {
                        result = new IxtadorPath();
                        arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                        if (path.Subpaths[0] is PolylineSubpath)
                        {
                            IxtadorPolyline polyline = SubpathToPolyline(path, 0);
                            // arcEnd becomes the first vertex of the path's leading polyline,
                            // which turns the gap into that polyline's first segment.
                            polyline.Points.Insert(0, new IxtadorPoint(arcEnd));
                            ((PolylineSubpath)subpaths[0]).Polyline = polyline;
                            subpaths.Insert(0, arcSubpath);
                        }
                        else
                        {
                            connector.Add(new IxtadorPoint(arcEnd));
                            connector.Add(new IxtadorPoint(pathStart));
                            PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                            subpaths.Insert(0, connectorSubpath);
                            subpaths.Insert(0, arcSubpath);
                        }
                        result.StartPoint = new IxtadorPoint(arcStart);
                        result.Subpaths = subpaths;
                    }
                }
                else if (ends == ArcJoinEnds.EndToEnd)
                {
                    if (option == ClosingOption.ExtendOrLine)
                    {
                        result = Extend(arc, path, tolerance, JoinEnds.EndToEnd);
                    }
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || (result == null && option == ClosingOption.ExtendOrLine))
                    {
                        result = new IxtadorPath();
                        reversed = Reversed(arc);
                        arcSubpath = new EllipticalArcSubpath(reversed);
                        if (path.Subpaths[path.Subpaths.Count - 1] is PolylineSubpath)
                        {
                            IxtadorPolyline polyline = SubpathToPolyline(path, path.Subpaths.Count - 1);
                            // The trailing polyline gains arcEnd, the point where the reversed arc
                            // begins.
                            polyline.Points.Add(new IxtadorPoint(arcEnd));
                            ((PolylineSubpath)subpaths[subpaths.Count - 1]).Polyline = polyline;
                            subpaths.Add(arcSubpath);
                        }
                        else
                        {
                            connector.Add(new IxtadorPoint(pathEnd));
                            connector.Add(new IxtadorPoint(arcEnd));
                            PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                            subpaths.Add(connectorSubpath);
                            subpaths.Add(arcSubpath);
                        }
                        result.StartPoint = new IxtadorPoint(pathStart);
                        result.Subpaths = subpaths;
                    }
                }
            }
            // Null unless one of the four end cases built or extended a result.
            return result;
        }

        /// <summary>
        /// Needs more than three points, which is at least one cubic segment. Points are read in
        /// groups of four that advance by three, so neighbouring segments share an endpoint. For
        /// example, 7 points give segments 0–3 and 3–6, and trailing points that do not complete a
        /// group are not used. The three fallback options all produce a straight connector here,
        /// while Intersect or Extend alone give null.
        /// </summary>
        private static IxtadorShape Join(IxtadorEllipticalArc arc, IxtadorBezierPath bezier, ArcJoinEnds ends, ClosingOption option, JoinSettings settings)
        {
            IxtadorPath result = null;
            IList<IxtadorPoint> bezierPoints = bezier.Points;
            List<IxtadorPoint> points;
            IxtadorPoint arcStart = PointOnArc(arc, arc.StartAngle);
            IxtadorPoint arcEnd = PointOnArc(arc, arc.StartAngle + arc.SweepAngle);
            if (bezierPoints.Count > 3)
            {
                IxtadorPoint p0, p1, p2, p3;
                List<IxtadorPoint> connector = new List<IxtadorPoint>();
                // The Bezier's start meets the arc's start. The point list is reversed so the
                // curve runs toward its original first point, which is then connected to arcStart
                // before the arc in its forward direction.
                if (ends == ArcJoinEnds.StartToStart)
                {
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || option == ClosingOption.ExtendOrLine)
                    {
                        result = new IxtadorPath();
                        points = new List<IxtadorPoint>(bezierPoints);
                        points.Reverse();
                        PolylineSubpath connectorSubpath;
                        EllipticalArcSubpath arcSubpath;
                        for (int i = 0; i < points.Count - 3; i += 3)
                        {
                            p0 = points[i];
                            p1 = points[i + 1];
                            p2 = points[i + 2];
                            p3 = points[i + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(p0, p1, p2, p3);
                            result.Subpaths.Add(bezierSubpath);
                        }
                        // After the reversal, points[0] is the Bezier's original last point and
                        // points[Count - 1] is its original first point.
                        result.StartPoint = new IxtadorPoint(points[0]);
                        connector.Add(new IxtadorPoint(points[points.Count - 1]));
                        connector.Add(new IxtadorPoint(arcStart));
                        connectorSubpath = new PolylineSubpath(connector);
                        result.Subpaths.Add(connectorSubpath);
                        arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                        result.Subpaths.Add(arcSubpath);
                    }
                }
                else if (ends == ArcJoinEnds.StartToEnd)
                {
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || option == ClosingOption.ExtendOrLine)
                    {
                        result = new IxtadorPath();
                        points = new List<IxtadorPoint>(bezierPoints);
                        PolylineSubpath connectorSubpath;
                        EllipticalArcSubpath arcSubpath;
                        for (int i = 0; i < points.Count - 3; i += 3)
                        {
                            p0 = points[i];
                            p1 = points[i + 1];
                            p2 = points[i + 2];
                            p3 = points[i + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(p0, p1, p2, p3);
                            result.Subpaths.Add(bezierSubpath);
                        }
                        result.StartPoint = new IxtadorPoint(points[0]);
                        connector.Add(new IxtadorPoint(points[points.Count - 1]));
                        connector.Add(new IxtadorPoint(arcStart));
                        connectorSubpath = new PolylineSubpath(connector);
                        result.Subpaths.Add(connectorSubpath);
                        arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                        result.Subpaths.Add(arcSubpath);
                    }
                }
                else if (ends == ArcJoinEnds.EndToStart)
                {
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || option == ClosingOption.ExtendOrLine)
                    {
                        result = new IxtadorPath();
                        result.StartPoint = new IxtadorPoint(arcStart);
                        EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                        result.Subpaths.Add(arcSubpath);
                        points = new List<IxtadorPoint>(bezierPoints);
                        connector.Add(new IxtadorPoint(arcEnd));
                        connector.Add(new IxtadorPoint(points[0]));
                        PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                        result.Subpaths.Add(connectorSubpath);
                        for (int i = 0; i < points.Count - 3; i += 3)
                        {
                            p0 = points[i];
                            p1 = points[i + 1];
                            p2 = points[i + 2];
                            p3 = points[i + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(p0, p1, p2, p3);
                            result.Subpaths.Add(bezierSubpath);
                        }
                    }
                }
                else if (ends == ArcJoinEnds.EndToEnd)
                {
                    if (option == ClosingOption.Line || option == ClosingOption.IntersectOrLine || option == ClosingOption.ExtendOrLine)
                    {
                        result = new IxtadorPath();
                        result.StartPoint = new IxtadorPoint(arcStart);
                        EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                        result.Subpaths.Add(arcSubpath);
                        points = new List<IxtadorPoint>(bezierPoints);
                        points.Reverse();
                        connector.Add(new IxtadorPoint(arcEnd));
                        connector.Add(new IxtadorPoint(points[0]));
                        PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                        result.Subpaths.Add(connectorSubpath);
                        for (int i = 0; i < points.Count - 3; i += 3)
                        {
                            p0 = points[i];
                            p1 = points[i + 1];
                            p2 = points[i + 2];
                            p3 = points[i + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(p0, p1, p2, p3);
                            result.Subpaths.Add(bezierSubpath);
                        }
                    }
                }
            }
            // Null when there are three or fewer points or when option is not one of the three
            // fallback options.
            return result;
        }

        /// <summary>
        /// Tries the closing strategies in a fixed order. Intersect runs first for Intersect and
        /// IntersectOrLine. Extend runs next for Extend and ExtendOrLine, and only while nothing
        /// has been joined. The connecting-line path is built for Line, or for an OrLine option
        /// when both earlier attempts gave null. For example, IntersectOrLine with a failed
        /// intersection yields the connector path, while Extend alone with a failed extension
        /// yields null.
        /// </summary>
        private static IxtadorShape JoinArcs(IxtadorEllipticalArc first, IxtadorEllipticalArc second, ArcJoinEnds ends, float tolerance, ClosingOption option, JoinSettings settings)
        {
            IxtadorShape joined = null;
            IxtadorPath path = null;
            IxtadorPoint firstStart = PointOnArc(first, first.StartAngle);
            IxtadorPoint firstEnd = PointOnArc(first, first.StartAngle + first.SweepAngle);
            IxtadorPoint secondStart = PointOnArc(second, second.StartAngle);
            IxtadorPoint secondEnd = PointOnArc(second, second.StartAngle + second.SweepAngle);
            List<IxtadorPoint> connector = new List<IxtadorPoint>();
            List<Subpath> subpaths = new List<Subpath>();
            // Both arcs' starts meet. The first arc is reversed and placed first, so the path
            // starts at firstEnd and crosses from firstStart to secondStart before tracing the
            // second arc forward.
            if (ends == ArcJoinEnds.StartToStart)
            {
                if (option == ClosingOption.Intersect || option == ClosingOption.IntersectOrLine)
                {
                    joined = Intersect(first, second, tolerance, JoinEnds.StartToStart);
                }
                if ((option == ClosingOption.Extend || option == ClosingOption.ExtendOrLine) && joined == null)
                {
                    joined = Extend(first, second, tolerance, JoinEnds.StartToStart);
                }
                if (option == ClosingOption.Line || ((option == ClosingOption.ExtendOrLine || option == ClosingOption.IntersectOrLine) && joined == null))
                {
                    path = new IxtadorPath();
                    path.StartPoint = new IxtadorPoint(firstEnd);
                    // The reversal moves the start angle to the old end and negates the sweep. For
                    // example, a start of 0 and a sweep of π/2 become a start of π/2 and a sweep
                    // of -π/2, which traces the same points in the opposite direction.
                    IxtadorEllipticalArc reversed = (IxtadorEllipticalArc)first.Clone();
                    reversed.StartAngle = first.StartAngle + first.SweepAngle;
                    reversed.SweepAngle = -first.SweepAngle;
                    EllipticalArcSubpath firstSubpath = new EllipticalArcSubpath(reversed);
                    subpaths.Add(firstSubpath);
                    connector.Add(new IxtadorPoint(firstStart));
                    connector.Add(new IxtadorPoint(secondStart));
                    PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                    subpaths.Add(connectorSubpath);
                    EllipticalArcSubpath secondSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)second.Clone());
                    subpaths.Add(secondSubpath);
                    path.Subpaths = subpaths;
                }
            }
            else if (ends == ArcJoinEnds.StartToEnd)
            {
                if (option == ClosingOption.Intersect || option == ClosingOption.IntersectOrLine)
                {
                    joined = Intersect(first, second, tolerance, JoinEnds.StartToEnd);
                }
                if ((option == ClosingOption.Extend || option == ClosingOption.ExtendOrLine) && joined == null)
                {
                    joined = Extend(first, second, tolerance, JoinEnds.StartToEnd);
                }
                if (option == ClosingOption.Line || ((option == ClosingOption.ExtendOrLine || option == ClosingOption.IntersectOrLine) && joined == null))
                {
                    path = new IxtadorPath();
                    path.StartPoint = new IxtadorPoint(secondStart);
                    EllipticalArcSubpath secondSubpath = new EllipticalArcSubpath(second);
                    subpaths.Add(secondSubpath);
                    connector.Add(new IxtadorPoint(secondEnd));
                    connector.Add(new IxtadorPoint(firstStart));
                    PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                    subpaths.Add(connectorSubpath);
                    EllipticalArcSubpath firstSubpath = new EllipticalArcSubpath(first);
                    subpaths.Add(firstSubpath);
                    path.Subpaths = subpaths;
                }
            }
            else if (ends == ArcJoinEnds.EndToStart)
            {
                if (option == ClosingOption.Intersect || option == ClosingOption.IntersectOrLine)
                {
                    joined = Intersect(first, second, tolerance, JoinEnds.EndToStart);
                }
                if ((option == ClosingOption.Extend || option == ClosingOption.ExtendOrLine) && joined == null)
                {
                    joined = Extend(first, second, tolerance, JoinEnds.EndToStart);
                }
                if (option == ClosingOption.Line || ((option == ClosingOption.ExtendOrLine || option == ClosingOption.IntersectOrLine) && joined == null))
                {
                    path = new IxtadorPath();
                    path.StartPoint = new IxtadorPoint(firstStart);
                    EllipticalArcSubpath firstSubpath = new EllipticalArcSubpath(first);
                    subpaths.Add(firstSubpath);
                    connector.Add(new IxtadorPoint(firstEnd));
                    connector.Add(new IxtadorPoint(secondStart));
                    PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                    subpaths.Add(connectorSubpath);
                    EllipticalArcSubpath secondSubpath = new EllipticalArcSubpath(second);
                    subpaths.Add(secondSubpath);
                    path.Subpaths = subpaths;
                }
            }
            else if (ends == ArcJoinEnds.EndToEnd)
            {
                if (option == ClosingOption.Intersect || option == ClosingOption.IntersectOrLine)
                {
                    joined = Intersect(first, second, tolerance, JoinEnds.EndToEnd);
                }
                if ((option == ClosingOption.Extend || option == ClosingOption.ExtendOrLine) && joined == null)
                {
                    joined = Extend(first, second, tolerance, JoinEnds.EndToEnd);
                }
                if (option == ClosingOption.Line || ((option == ClosingOption.ExtendOrLine || option == ClosingOption.IntersectOrLine) && joined == null))
                {
                    path = new IxtadorPath();
                    path.StartPoint = new IxtadorPoint(firstStart);
                    EllipticalArcSubpath firstSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)first.Clone());
                    subpaths.Add(firstSubpath);
                    connector.Add(new IxtadorPoint(firstEnd));
                    connector.Add(new IxtadorPoint(secondEnd));
                    PolylineSubpath connectorSubpath = new PolylineSubpath(connector);
                    subpaths.Add(connectorSubpath);
                    IxtadorEllipticalArc reversed = (IxtadorEllipticalArc)second.Clone();
                    reversed.StartAngle = second.StartAngle + second.SweepAngle;
                    reversed.SweepAngle = -second.SweepAngle;
                    EllipticalArcSubpath secondSubpath = new EllipticalArcSubpath(reversed);
                    subpaths.Add(secondSubpath);
                    path.Subpaths = subpaths;
                }
            }
            // A result from Intersect or Extend takes precedence. Otherwise the connector path is
            // returned, which is null when option is not covered by the conditions above.
            if (joined == null)
            {
                joined = path;
            }
            return joined;
        }

        /// <summary>
        /// Evaluates the parametric ellipse in radians, as Math.Cos and Math.Sin expect. The
        /// semi-axis along the rotated direction is Radius, the other semi-axis is Ratio times
        /// Radius, and the result is rotated by Rotation about Center. For example, with Rotation
        /// 0, angle 0 gives (Center.X + Radius, Center.Y) and angle π/2 gives (Center.X, Center.Y +
        /// Ratio·Radius). Z is copied from the centre, so the arc lies in a plane parallel to XY.
        /// </summary>
        private static IxtadorPoint PointOnArc(IxtadorEllipticalArc arc, float angle)
        {
            IxtadorPoint point = new IxtadorPoint();
            float radius = arc.Radius;
            float minorRadius = arc.Ratio * radius;
            point.X = (float)(arc.Center.X + radius * Math.Cos(angle) * Math.Cos(arc.Rotation) - minorRadius * Math.Sin(angle) * Math.Sin(arc.Rotation));
            point.Y = (float)(arc.Center.Y + radius * Math.Cos(angle) * Math.Sin(arc.Rotation) + minorRadius * Math.Sin(angle) * Math.Cos(arc.Rotation));
            point.Z = arc.Center.Z;
            return point;
        }

        /// <summary>
        /// The result always starts with the line's endpoint at the join. ConnectSegments fills in
        /// the rest through its ref argument. It receives the line segment ordered so that the
        /// second point is the joining end, the polyline's end segment ordered from the joining
        /// vertex toward its neighbour, and the polyline's points ordered from the join. The
        /// polyline needs at least two points for the indexes used.
        /// </summary>
        private static IxtadorPolyline Connect(IxtadorLine line, IxtadorPolyline polyline, float tolerance, JoinSettings settings, JoinEnds ends)
        {
            IxtadorPolyline result = null;
            if (ends == JoinEnds.EndToStart)
            {
                result = new IxtadorPolyline();
                result.Points.Add(new IxtadorPoint(line.EndPoint));
                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                ConnectSegments(line.StartPoint, line.EndPoint, polyline.Points[0], polyline.Points[1], points, tolerance, settings, ref result);
            }
            else if (ends == JoinEnds.EndToEnd)
            {
                result = new IxtadorPolyline();
                result.Points.Add(new IxtadorPoint(line.EndPoint));
                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                // For joins at the polyline's end, the copied points are reversed so the polyline
                // is walked from the join. The segment passed in is the polyline's last vertex and
                // then its second-to-last vertex.
                points.Reverse();
                ConnectSegments(line.StartPoint, line.EndPoint, polyline.Points[polyline.Points.Count - 1], polyline.Points[polyline.Points.Count - 2], points, tolerance, settings, ref result);
            }
            else if (ends == JoinEnds.StartToStart)
            {
                result = new IxtadorPolyline();
                result.Points.Add(new IxtadorPoint(line.StartPoint));
                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                ConnectSegments(line.EndPoint, line.StartPoint, polyline.Points[0], polyline.Points[1], points, tolerance, settings, ref result);
            }
            else if (ends == JoinEnds.StartToEnd)
            {
                result = new IxtadorPolyline();
                result.Points.Add(new IxtadorPoint(line.StartPoint));
                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                points.Reverse();
                ConnectSegments(line.EndPoint, line.StartPoint, polyline.Points[polyline.Points.Count - 1], polyline.Points[polyline.Points.Count - 2], points, tolerance, settings, ref result);
            }
            // Finish runs after every branch, with the same ends and settings, and receives null
            // when ends matched no case.
            Finish(result, ends, settings);
            return result;
        }

        /// <summary>
        /// Needs at least two points in each polyline, otherwise returns null. The first polyline's
        /// segment at the join becomes a line whose EndPoint is the joining vertex, so the
        /// line-to-polyline Connect can always use its EndTo cases. The first polyline's other
        /// points are then put in front of the result, which begins with that joining vertex.
        /// </summary>
        private static IxtadorPolyline Connect(IxtadorPolyline first, IxtadorPolyline second, float tolerance, JoinSettings settings, JoinEnds ends)
        {
            IxtadorLine line = new IxtadorLine();
            IxtadorPolyline result = null;
            List<IxtadorPoint> points = new List<IxtadorPoint>(first.Points);
            if (points.Count > 1 && second.Points.Count > 1)
            {
                if (ends == JoinEnds.StartToStart)
                {
                    // For a join at the first polyline's start with points [A, B, C], the line
                    // runs from B to A. The result begins at A. Removing A leaves [B, C],
                    // reversing gives [C, B], and prepending gives C, B, A, and then the rest of
                    // the join.
                    line.StartPoint.CopyFrom(points[1]);
                    line.EndPoint.CopyFrom(points[0]);
                    result = Connect(line, second, tolerance, settings, JoinEnds.EndToStart);
                    if (result != null && points.Count > 1)
                    {
                        points.RemoveRange(0, 1);
                        points.Reverse();
                        result.Points.InsertRange(0, points);
                    }
                }
                else if (ends == JoinEnds.StartToEnd)
                {
                    line.StartPoint.CopyFrom(points[1]);
                    line.EndPoint.CopyFrom(points[0]);
                    result = Connect(line, second, tolerance, settings, JoinEnds.EndToEnd);
                    if (result != null && points.Count > 1)
                    {
                        points.RemoveRange(0, 1);
                        points.Reverse();
                        result.Points.InsertRange(0, points);
                    }
                }
                else if (ends == JoinEnds.EndToStart)
                {
                    // For a join at the first polyline's end with points [A, B, C], the line runs
                    // from B to C. Removing C leaves [A, B], and prepending gives A, B, C, and
                    // then the rest of the join, with no reversal needed.
                    line.StartPoint.CopyFrom(points[points.Count - 2]);
                    line.EndPoint.CopyFrom(points[points.Count - 1]);
                    result = Connect(line, second, tolerance, settings, JoinEnds.EndToStart);
                    if (result != null && points.Count > 1)
                    {
                        points.RemoveRange(points.Count - 1, 1);
                        result.Points.InsertRange(0, points);
                    }
                }
                else if (ends == JoinEnds.EndToEnd)
                {
                    line.StartPoint.CopyFrom(points[points.Count - 2]);
                    line.EndPoint.CopyFrom(points[points.Count - 1]);
                    result = Connect(line, second, tolerance, settings, JoinEnds.EndToEnd);
                    if (result != null && points.Count > 1)
                    {
                        points.RemoveRange(points.Count - 1, 1);
                        result.Points.InsertRange(0, points);
                    }
                }
            }
            // Null if either polyline has fewer than two points, if ends matched no case, or if
            // the inner Connect returned null.
            return result;
        }
    }
}
