/*
 * Merges a polyline with a neighbouring curve (a cubic Bezier path or an elliptical arc) into one
 * new path shape, and routes a straight line to a per-shape join overload. Each join method picks
 * which ends meet from ClosureKind and reads ClosingOption to decide whether the polyline keeps
 * all its points or loses the vertex at the joint. It then orders the polyline and curve pieces so
 * they run head to tail from the path's StartPoint. In every branch built here, the polyline
 * subpath also gets the curve endpoint as an extra vertex, so a straight segment bridges the gap.
 * Short inputs and unmatched options produce null, so callers must expect it.
 */
namespace Ixtador.Framework.Algorithms {
    using Ixtador.Framework.Shapes;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    public sealed partial class GapCloser
    {
        /// <summary>
        /// Builds the path by hand from two pieces: a PolylineSubpath holding the polyline points
        /// plus one curve endpoint, and one BezierSubpath for each cubic segment. For StartToStart
        /// and EndToStart the polyline comes first and ends at ctrlPoints[0]. For StartToEnd and
        /// EndToEnd the Bezier segments come first and the polyline piece starts at the last
        /// control point. c_ConnectLineAndClose and c_EnsureLineClosed build the same result here.
        /// No tolerance is taken.
        /// </summary>
        private static IxtadorShape JoinPolylineWithBezierPath(IxtadorPolyline polyline, IxtadorBezierPath bezierPath, ClosureKind connection, ClosingOption option, GapCloserElevationInfo elevationInfo)
        {
            // Stays null unless a connection and option pair below matches, and null is then the
            // return value.
            IxtadorPath path = null;
            IList<IxtadorPoint> ctrlPoints = bezierPath.CtrlPoints;
            List<IxtadorPoint> linePoints = polyline.Points;
            // A single cubic segment needs 4 control points, so fewer than 4 produces no path.
            if (ctrlPoints.Count > 3)
            {
                // At least 3 polyline points are required, which leaves at least 2 after a delete
                // option removes one endpoint.
                if (linePoints.Count > 2)
                {
                    List<IxtadorPoint> lineCopy;
                    IxtadorPoint ctrlPoint1;
                    IxtadorPoint ctrlPoint2;
                    IxtadorPoint endPoint;
                    // Shared by whichever branch runs; it collects the polyline vertices together
                    // with the bridging curve endpoint.
                    List<IxtadorPoint> points = new List<IxtadorPoint>();
                    switch (connection)
                    {
                        case ClosureKind.StartToStart:
                            if ((option == ClosingOption.c_ConnectLineAndClose) || (option == ClosingOption.c_EnsureLineClosed))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                // Copying into a new list means the Reverse and RemoveAt calls
                                // below reorder or shrink only the copy, never polyline.Points.
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                lineCopy.Reverse();
                                points.AddRange(lineCopy);
                                // Example with polyline P0,P1,P2: the result is P2,P1,P0,C0, so
                                // the last edge runs from the polyline start to the Bezier start
                                // and closes the gap.
                                points.Add(ctrlPoints[0].Clone());
                                // The path begins at the polyline's far end, so the traversal
                                // reads polyline first, then the curve from C0 onward.
                                path.StartPoint = points[0].Clone();
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                                // Control points are read as cubic segments that share endpoints,
                                // so the count is expected to be 3n+1. For 7 points the loop makes
                                // segments (0,1,2,3) and (3,4,5,6) and stops at i=6 because 6 < 6
                                // is false.
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                // Dropping index 0 removes the polyline vertex at the joint. With
                                // P0,P1,P2 this yields P2,P1,C0, so the bridge runs from P1
                                // straight to C0.
                                lineCopy.RemoveAt(0);
                                lineCopy.Reverse();
                                points.AddRange(lineCopy);
                                points.Add(ctrlPoints[0].Clone());
                                path.StartPoint = points[0].Clone();
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                            }
                            break;
                        // Here the Bezier runs first and the polyline is appended after the
                        // curve's last control point, joining the curve end to the polyline start.
                        case ClosureKind.StartToEnd:
                            if ((option == ClosingOption.c_ConnectLineAndClose) || (option == ClosingOption.c_EnsureLineClosed))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                                // StartPoint is the first control point, because the Bezier
                                // segments lead the subpath order.
                                path.StartPoint = ctrlPoints[0].Clone();
                                // For 7 control points and polyline P0,P1,P2 this gives
                                // C6,P0,P1,P2, bridging C6 to P0.
                                points.Add(ctrlPoints[ctrlPoints.Count - 1].Clone());
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                points.AddRange(lineCopy);
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                                path.StartPoint = ctrlPoints[0].Clone();
                                points.Add(ctrlPoints[ctrlPoints.Count - 1].Clone());
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                // Removes P0, the vertex at the joint. C6,P0,P1,P2 becomes
                                // C6,P1,P2.
                                lineCopy.RemoveAt(0);
                                points.AddRange(lineCopy);
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                            }
                            break;
                        // Polyline kept in its own order and then followed by the Bezier: its last
                        // point is joined to C0.
                        case ClosureKind.EndToStart:
                            if ((option == ClosingOption.c_ConnectLineAndClose) || (option == ClosingOption.c_EnsureLineClosed))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                // With P0,P1,P2 the subpath is P0,P1,P2,C0, so the path starts at
                                // the polyline's first point.
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                points.AddRange(lineCopy);
                                points.Add(ctrlPoints[0].Clone());
                                path.StartPoint = points[0].Clone();
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                // Drops the polyline's last vertex, which is the one at the joint.
                                // P0,P1,P2 becomes P0,P1,C0.
                                lineCopy.RemoveAt(lineCopy.Count - 1);
                                points.AddRange(lineCopy);
                                points.Add(ctrlPoints[0].Clone());
                                path.StartPoint = points[0].Clone();
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                            }
                            break;
                        // Bezier first, then the polyline walked backwards from its end, so the
                        // curve's last control point meets the polyline's last point.
                        case ClosureKind.EndToEnd:
                            if ((option == ClosingOption.c_ConnectLineAndClose) || (option == ClosingOption.c_EnsureLineClosed))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                                path.StartPoint = ctrlPoints[0].Clone();
                                points.Add(ctrlPoints[ctrlPoints.Count - 1].Clone());
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                // Reversal makes the subpath read Clast,P2,P1,P0 for a 3-point
                                // polyline.
                                lineCopy.Reverse();
                                points.AddRange(lineCopy);
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                for (int i = 0; i < (ctrlPoints.Count - 1); i += 3)
                                {
                                    IxtadorPoint startPoint = ctrlPoints[i];
                                    ctrlPoint1 = ctrlPoints[i + 1];
                                    ctrlPoint2 = ctrlPoints[i + 2];
                                    endPoint = ctrlPoints[i + 3];
                                    BezierSubpath bezierSubpath = new BezierSubpath(startPoint, ctrlPoint1, ctrlPoint2, endPoint);
                                    path.Subpaths.Add(bezierSubpath);
                                }
                                path.StartPoint = ctrlPoints[0].Clone();
                                points.Add(ctrlPoints[ctrlPoints.Count - 1].Clone());
                                lineCopy = new List<IxtadorPoint>(linePoints);
                                // The last vertex is removed before reversing, so it is the joint
                                // vertex that goes. With P0,P1,P2 and 7 control points the result
                                // is C6,P1,P0.
                                lineCopy.RemoveAt(lineCopy.Count - 1);
                                lineCopy.Reverse();
                                points.AddRange(lineCopy);
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                path.Subpaths.Add(lineSubpath);
                            }
                            break;
                    }
                }
            }
            // Null for fewer than 4 control points, fewer than 3 polyline points, or an option
            // outside the three handled values.
            return path;
        }

        /// <summary>
        /// Same ordering scheme as the Bezier join, but the curve piece is a single
        /// EllipticalArcSubpath wrapping a clone of the arc. The bridging vertex is arcStart or
        /// arcEnd. For c_EnsureLineClosed, a non-null result from the tolerance-taking A call is
        /// returned unchanged. Only a null result falls back to the plain connection.
        /// </summary>
        private static IxtadorShape JoinPolylineWithEllipticalArc(IxtadorPolyline polyline, IxtadorEllipticalArc arc, ClosureKind connection, float tolerance, ClosingOption option, GapCloserElevationInfo elevationInfo)
        {
            IxtadorPath path = null;
            // One list serves whichever branch runs. It is assigned to path.Subpaths only when
            // this method builds the path itself.
            List<Subpath> subpaths = new List<Subpath>();
            if (polyline.Points.Count > 2)
            {
                // Requires at least 3 polyline points that are not all identical; otherwise null
                // is returned.
                if (!polyline.AllPointsAreSame)
                {
                    // arcStart and arcEnd are the points returned for the start angle and for
                    // start plus sweep. They are fetched once and cloned wherever inserted, so no
                    // subpath shares these instances.
                    IxtadorPoint arcStart = GapCloser.A(arc, arc.StartAngle);
                    IxtadorPoint arcEnd = GapCloser.A(arc, arc.StartAngle + arc.SweepAngle);
                    switch (connection)
                    {
                        case ClosureKind.StartToStart:
                            // c_EnsureLineClosed first tries the tolerance-based join with the ConnectionSide
                            // value for this connection. Only a null result falls through to the
                            // plain connection below.
                            if (option == ClosingOption.c_EnsureLineClosed)
                            {
                                path = GapCloser.A(polyline, arc, tolerance, ConnectionSide.P0_35);
                            }
                            // For c_ConnectLineAndClose path is still null here. For
                            // c_EnsureLineClosed this branch runs only after the A call returned
                            // null. A non-null result skips this branch and the else-if, because
                            // the option does not equal c_DeleteLineAndClose.
                            if ((option == ClosingOption.c_ConnectLineAndClose) || ((path == null) && (option == ClosingOption.c_EnsureLineClosed)))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                // The polyline is reversed so its first point is last. With
                                // P0,P1,P2 the subpath becomes P2,P1,P0,arcStart, and then the arc
                                // follows.
                                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                                points.Reverse();
                                path.StartPoint = points[0].Clone();
                                // StartPoint was taken before this append, from the reversed
                                // list's head P2, so adding arcStart at the tail does not change
                                // it.
                                points.Add(arcStart.Clone());
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                path.Subpaths = subpaths;
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                                // Removing index 0 before reversing drops the joint vertex:
                                // P0,P1,P2 becomes P2,P1,arcStart.
                                points.RemoveAt(0);
                                points.Reverse();
                                path.StartPoint = points[0].Clone();
                                points.Add(arcStart.Clone());
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                path.Subpaths = subpaths;
                            }
                            break;

                        case ClosureKind.EndToEnd:
                            // Same fallback pattern as StartToStart, but with the P90_35 side.
                            if (option == ClosingOption.c_EnsureLineClosed)
                            {
                                path = GapCloser.A(polyline, arc, tolerance, ConnectionSide.P90_35);
                            }
                            // Arc first, starting at arcStart. The polyline piece then carries the
                            // path from arcEnd back along the polyline.
                            if ((option == ClosingOption.c_ConnectLineAndClose) || ((path == null) && (option == ClosingOption.c_EnsureLineClosed)))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                path.StartPoint = arcStart.Clone();
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                                // arcEnd is appended before Reverse, so it lands at the front:
                                // P0,P1,P2 plus arcEnd reversed gives arcEnd,P2,P1,P0.
                                points.Add(arcEnd.Clone());
                                points.Reverse();
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                path.Subpaths = subpaths;
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                path.StartPoint = arcStart.Clone();
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                                // The last polyline vertex is removed first, giving arcEnd,P1,P0
                                // after the append and reverse.
                                points.RemoveAt(points.Count - 1);
                                points.Add(arcEnd.Clone());
                                points.Reverse();
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                path.Subpaths = subpaths;
                            }
                            break;

                        // Arc first, then a polyline piece from arcEnd into the polyline's first
                        // point and on in original order.
                        case ClosureKind.StartToEnd:
                            if (option == ClosingOption.c_EnsureLineClosed)
                            {
                                path = GapCloser.A(polyline, arc, tolerance, ConnectionSide.P180_35);
                            }
                            if ((option == ClosingOption.c_ConnectLineAndClose) || ((path == null) && (option == ClosingOption.c_EnsureLineClosed)))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                path.StartPoint = arcStart.Clone();
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                List<IxtadorPoint> points = new List<IxtadorPoint>();
                                points.Add(arcEnd.Clone());
                                // The polyline is copied behind arcEnd, so for P0,P1,P2 the list
                                // is arcEnd,P0,P1,P2.
                                points.AddRange(new List<IxtadorPoint>(polyline.Points));
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                path.Subpaths = subpaths;
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                path.StartPoint = arcStart.Clone();
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                List<IxtadorPoint> points = new List<IxtadorPoint>();
                                points.Add(arcEnd.Clone());
                                points.AddRange(new List<IxtadorPoint>(polyline.Points));
                                // Index 1 rather than 0 because arcEnd now sits at index 0. This
                                // removes P0 and leaves arcEnd,P1,P2.
                                points.RemoveAt(1);
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                path.Subpaths = subpaths;
                            }
                            break;

                        // Polyline in its own order, ending at arcStart, followed by the arc.
                        case ClosureKind.EndToStart:
                            if (option == ClosingOption.c_EnsureLineClosed)
                            {
                                path = GapCloser.A(polyline, arc, tolerance, ConnectionSide.P270_35);
                            }
                            if ((option == ClosingOption.c_ConnectLineAndClose) || ((path == null) && (option == ClosingOption.c_EnsureLineClosed)))
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                                path.StartPoint = points[0].Clone();
                                // For P0,P1,P2 the subpath is P0,P1,P2,arcStart; StartPoint is P0,
                                // read before the append.
                                points.Add(arcStart.Clone());
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                path.Subpaths = subpaths;
                            }
                            else if (option == ClosingOption.c_DeleteLineAndClose)
                            {
                                path = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                                List<IxtadorPoint> points = new List<IxtadorPoint>(polyline.Points);
                                // Drops the joint vertex P2, giving P0,P1,arcStart. StartPoint is
                                // read after the removal, but index 0 is unaffected.
                                points.RemoveAt(points.Count - 1);
                                path.StartPoint = points[0].Clone();
                                points.Add(arcStart.Clone());
                                PolylineSubpath lineSubpath = new PolylineSubpath(points);
                                subpaths.Add(lineSubpath);
                                EllipticalArcSubpath arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.Clone());
                                subpaths.Add(arcSubpath);
                                path.Subpaths = subpaths;
                            }
                            break;
                    }
                }
            }
            // Null when the polyline checks fail, or when no branch matches the connection and
            // option.
            return path;
        }

        /// <summary>
        /// Dispatches on shape.ShapeType and casts shape to the matching class, so the reported
        /// type must agree with the runtime class. Each overload is chosen by argument types. The
        /// Bezier overload receives no tolerance; every other type is passed tolerance, option and
        /// elevationInfo unchanged.
        /// </summary>
        private static IxtadorShape JoinLineWithShape(IxtadorLine line, IxtadorShape shape, ClosureKind connection, float tolerance, ClosingOption option, GapCloserElevationInfo elevationInfo)
        {
            IxtadorShapeType type = shape.ShapeType;
            switch (type)
            {
                case IxtadorShapeType.Line:
                    return GapCloser.C(line, (IxtadorLine)shape, connection, tolerance, option, elevationInfo);

                case IxtadorShapeType.Polyline:
                    return GapCloser.A(line, (IxtadorPolyline)shape, connection, tolerance, option, elevationInfo);

                case IxtadorShapeType.EllipticalArc:
                    return GapCloser.A(line, (IxtadorEllipticalArc)shape, connection, tolerance, option, elevationInfo);

                case IxtadorShapeType.BezierPath:
                    return GapCloser.A(line, (IxtadorBezierPath)shape, connection, option, elevationInfo);

                case IxtadorShapeType.Path:
                    return GapCloser.A(line, (IxtadorPath)shape, connection, tolerance, option, elevationInfo);

                // Any shape type without a case here yields null, the same signal the join methods
                // use for no result.
                default:
                    return null;
            }
        }
    }
}
