/*
 * Joins an open line or polyline to a neighbouring shape, using the pair of endpoints that lie
 * closest and a closing option. JoinLineWithShape picks a joiner by the target's shape type.
 * JoinLineWithPolyline builds one polyline. JoinPolylineWithEllipticalArc builds a path from a
 * polyline subpath and an arc subpath. For ExtendAndTrim, both joiners here first ask a helper for
 * a trimmed or extended result and use a straight connecting segment when the helper returns null.
 * MakeItContinuous instead drops the endpoint that faces the other shape. Vertices and arcs placed
 * in a result are clones taken with Clone or PointUtil.CreateClone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// Casts the shape to its concrete type and calls the matching joiner. The bezier-path
        /// joiner is the only one here called without the closing tolerance. Any shape type not
        /// listed returns null, so the caller gets no joined shape.
        /// </summary>
        private static IxtadorShape JoinLineWithShape(IxtadorLine line, IxtadorShape shape, ShapesClosestType lineToShapeClosestType, float closingTolerance, Ixtador.Framework.Algorithms.ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return JoinLineWithLine(line, (IxtadorLine)shape, lineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                case IxtadorShapeType.Polyline:
                    return JoinLineWithPolyline(line, (IxtadorPolyline)shape, lineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                case IxtadorShapeType.EllipticalArc:
                    return JoinLineWithEllipticalArc(line, (IxtadorEllipticalArc)shape, lineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                case IxtadorShapeType.BezierPath:
                    return JoinLineWithBezierPath(line, (IxtadorBezierPath)shape, lineToShapeClosestType, option, conflictDataInfo);
                case IxtadorShapeType.Path:
                    return JoinLineWithPath(line, (IxtadorPath)shape, lineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                default:
                    return null;
            }
        }
        /// <summary>
        /// In the closest type, the line's endpoint is named first and the polyline's second.
        /// Vertices are ordered so the line's far endpoint becomes one end of the result, and the
        /// polyline is reversed when its last vertex is the one at the join. Returns null when the
        /// polyline is closed or has fewer than two vertices.
        /// </summary>
        private static IxtadorShape JoinLineWithPolyline(IxtadorLine line, IxtadorPolyline polyline, ShapesClosestType lineToPolylineClosestType, float closingTolerance, Ixtador.Framework.Algorithms.ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            IxtadorPolyline jshp = null;
            // This guard also makes vertices 0, 1, Count-2 and Count-1 valid indices for the
            // conflict-data calls below.
            if (polyline.Vertices.Count > 1 && !polyline.Closed)
            {
                // All four distances are computed, but each branch reads only the one for its own
                // closest type. An exact zero means the two endpoints coincide, so no connecting
                // segment is needed.
                float distanceFromStartPointOfLine2PolylineStartPoint = line.StartPoint.DistanceTo(polyline.Vertices[0]);
                float distanceFromStartPointOfLine2PolylineEndPoint = line.StartPoint.DistanceTo(polyline.Vertices[polyline.Vertices.Count - 1]);
                float distanceFromEndPointOfLine2PolylineStartPoint = line.EndPoint.DistanceTo(polyline.Vertices[0]);
                float distanceFromEndPointOfLine2PolylineEndPoint = line.EndPoint.DistanceTo(polyline.Vertices[polyline.Vertices.Count - 1]);
                // StartStart: the line's start sits next to the polyline's first vertex. The line
                // is therefore laid out reversed, end then start, ahead of the polyline in its own
                // order.
                if (lineToPolylineClosestType == ShapesClosestType.StartStart)
                {
                    if (distanceFromStartPointOfLine2PolylineStartPoint != 0)
                    {
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            // The helper gets the gap type and the shared conflictDataInfo. If it
                            // returns a polyline, the fallback below is skipped and that polyline
                            // is returned.
                            jshp = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartStart);
                        }
                        // ExtendAndTrim falls through to this branch when the trim/extend helper
                        // returns null, so a failed trim still yields a joined polyline with a
                        // straight connecting segment instead of no result.
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                        {

                            // Example: line (5,0)-(0,0) and polyline (6,1),(9,1) give
                            // (0,0),(5,0),(6,1),(9,1), where the new segment (5,0)-(6,1) bridges
                            // the gap.
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.EndPoint.Clone());
                            jshp.Vertices.Add(line.StartPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            jshp.Vertices.AddRange(verticesClone);

                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                        {
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            // With the MakeItContinuous option the line's start point is never added, so the
                            // result runs from the line's far end straight to the polyline's first
                            // vertex. Example: line (0,0)-(5,0) and polyline starting at (6,1)
                            // give vertices (5,0), (6,1), ...
                            jshp.Vertices.Add(line.EndPoint.Clone());

                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            jshp.Vertices.AddRange(verticesClone);
                        }
                    }
                    else
                    {
                        // The line's start equals the polyline's first vertex, so only the line's
                        // end is prepended and the shared point appears once. Example: line
                        // (0,0)-(-3,0) and polyline (0,0),(4,0) give (-3,0),(0,0),(4,0). Every
                        // option gives this same geometry.
                        jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        jshp.Vertices.Add(line.EndPoint.Clone());
                        jshp.Vertices.AddRange(verticesClone);

                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            IxtadorPoint lineStartPoint = line.StartPoint;
                            // Conflict data is recorded only for ExtendAndTrim. It is built from the
                            // line and the first polyline segment, vertices 0 and 1, which exist
                            // because the count check above requires at least two vertices.
                            UpdateConflictData(line.StartPoint, line.EndPoint, polyline.Vertices[0], polyline.Vertices[1], lineStartPoint, null, conflictDataInfo);
                            // The finished polyline and the closest type are passed on together
                            // with the conflict data recorded just above. Other options return
                            // jshp as built.
                            UpdateResultShapeAndJoiningInfo(jshp, lineToPolylineClosestType, conflictDataInfo);
                        }
                    }

                }
                else if (lineToPolylineClosestType == ShapesClosestType.StartEnd)
                {

                    // StartEnd: the line's start sits next to the polyline's last vertex. The
                    // polyline's vertices are reversed so they run away from the join, after the
                    // line laid out end then start.
                    if (distanceFromStartPointOfLine2PolylineEndPoint != 0)
                    {
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            jshp = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartEnd);
                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                        {

                            // Example: line (5,0)-(0,0) and polyline (9,1),(6,1) give
                            // (0,0),(5,0),(6,1),(9,1). The reversal puts (6,1), the vertex nearest
                            // the line, right after the line's start.
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.EndPoint.Clone());
                            jshp.Vertices.Add(line.StartPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            verticesClone.Reverse();
                            jshp.Vertices.AddRange(verticesClone);

                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                        {
                            // The line's start is dropped, so the line's end connects straight to
                            // the polyline's last vertex, followed by the rest of the polyline in
                            // reverse.
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.EndPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            verticesClone.Reverse();
                            jshp.Vertices.AddRange(verticesClone);
                        }
                    }
                    else
                    {
                        // Here the polyline keeps its own order and the line's end is appended.
                        // The shared point already ends the polyline, so no reversal is needed.
                        // Example: polyline (0,0),(4,0) and line (4,0)-(4,3) give
                        // (0,0),(4,0),(4,3).
                        jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        jshp.Vertices.AddRange(verticesClone);
                        jshp.Vertices.Add(line.EndPoint.Clone());

                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            IxtadorPoint lineStartPoint = line.StartPoint;
                            // The polyline's final segment is used, vertices Count-2 and Count-1,
                            // because that segment meets the line's start.
                            UpdateConflictData(line.StartPoint, line.EndPoint, polyline.Vertices[polyline.Vertices.Count - 2], polyline.Vertices[polyline.Vertices.Count - 1], lineStartPoint, null, conflictDataInfo);
                            UpdateResultShapeAndJoiningInfo(jshp, lineToPolylineClosestType, conflictDataInfo);
                        }
                    }


                }
                else if (lineToPolylineClosestType == ShapesClosestType.EndStart)
                {
                    // EndStart: the line's end sits next to the polyline's first vertex. The line
                    // keeps its own direction, start then end, followed by the polyline in order.
                    // This is the one layout that needs no reversal.
                    if (distanceFromEndPointOfLine2PolylineStartPoint != 0)
                    {
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            jshp = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);
                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                        {

                            // Example: line (0,0)-(5,0) and polyline (6,1),(9,1) give
                            // (0,0),(5,0),(6,1),(9,1).
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.StartPoint.Clone());
                            jshp.Vertices.Add(line.EndPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            jshp.Vertices.AddRange(verticesClone);

                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                        {
                            // The line's end is dropped, so a single segment runs from the line's
                            // start to the polyline's first vertex.
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.StartPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            jshp.Vertices.AddRange(verticesClone);
                        }
                    }
                    else
                    {
                        // The line's end equals the polyline's first vertex, so only the line's
                        // start is placed before the cloned vertices.
                        jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);

                        jshp.Vertices.Add(line.StartPoint.Clone());

                        jshp.Vertices.AddRange(verticesClone);

                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            IxtadorPoint lineEndPoint = line.EndPoint;
                            // The line's endpoints are passed end first here, mirroring the
                            // StartStart call, because the end is the line's joining point. The
                            // segment used is the polyline's first one.
                            UpdateConflictData(line.EndPoint, line.StartPoint, polyline.Vertices[0], polyline.Vertices[1], lineEndPoint, null, conflictDataInfo);
                            UpdateResultShapeAndJoiningInfo(jshp, lineToPolylineClosestType, conflictDataInfo);
                        }

                    }

                }
                else if (lineToPolylineClosestType == ShapesClosestType.EndEnd)
                {
                    // EndEnd: the line's end sits next to the polyline's last vertex. The line
                    // keeps its direction and the polyline follows reversed.
                    if (distanceFromEndPointOfLine2PolylineEndPoint != 0)
                    {
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            jshp = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);
                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                        {

                            // Example: line (0,0)-(5,0) and polyline (9,1),(6,1) give
                            // (0,0),(5,0),(6,1),(9,1).
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.StartPoint.Clone());
                            jshp.Vertices.Add(line.EndPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            verticesClone.Reverse();
                            jshp.Vertices.AddRange(verticesClone);
                        }
                        if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                        {
                            // The line's end is dropped, so the line's start connects straight to
                            // the polyline's last vertex, followed by the reversed polyline.
                            jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            jshp.Vertices.Add(line.StartPoint.Clone());
                            List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                            verticesClone.Reverse();
                            jshp.Vertices.AddRange(verticesClone);
                        }

                    }
                    else
                    {
                        // The polyline stays in order and the line's start is appended after the
                        // shared last vertex. The line is therefore walked backward in the result.
                        // Example: polyline (0,0),(4,0) and line (0,3)-(4,0) give
                        // (0,0),(4,0),(0,3).
                        jshp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);

                        jshp.Vertices.AddRange(verticesClone);
                        jshp.Vertices.Add(line.StartPoint.Clone());

                        if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                        {
                            IxtadorPoint lineEndPoint = line.EndPoint;
                            // The polyline's final segment is used, with the line's end as the
                            // joining point.
                            UpdateConflictData(line.EndPoint, line.StartPoint, polyline.Vertices[polyline.Vertices.Count - 2], polyline.Vertices[polyline.Vertices.Count - 1], lineEndPoint, null, conflictDataInfo);
                            UpdateResultShapeAndJoiningInfo(jshp, lineToPolylineClosestType, conflictDataInfo);
                        }
                    }
                }
            }

            // Null when the guard above rejected the polyline.
            return jshp;
        }
        /// <summary>
        /// The arc is cloned and never reversed, so the polyline is ordered either to lead into the
        /// arc's start or to carry on from the arc's end. StartPointOfPath is set to the first
        /// point of whichever subpath comes first. There is no zero-distance check, so
        /// ExtendAndTrim is tried even when the endpoints touch. The fallback and MakeItContinuous
        /// branches add the connecting arc endpoint as a polyline vertex.
        /// </summary>
        private static IxtadorShape JoinPolylineWithEllipticalArc(IxtadorPolyline polyline, IxtadorEllipticalArc ellipticalArc, ShapesClosestType

            polyline1ToBezierPathClosestType, float closingTolerance, Ixtador.Framework.Algorithms.ClosingOption option, JoinConflictDataInfo

            conflictDataInfo)
        {
            IxtadorPath jshp = null;
            // One list serves every branch. At most one branch fills it, because the options
            // exclude each other and the fallback runs only when the ExtendAndTrim helper returned
            // null.
            List<Subpath> subpaths = new List<Subpath>();
            if (polyline.Vertices.Count > 1 && !polyline.Closed)
            {
                // Both arc endpoints are computed from angles: the start angle, and the start
                // angle plus the sweep. These are the two points the polyline can connect to.
                IxtadorPoint startPointOfEclipse = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
                IxtadorPoint endPointOfEclipse = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
                // StartStart: the polyline's first vertex faces the arc's start. The polyline is
                // reversed so it ends there, and the arc follows it.
                if (polyline1ToBezierPathClosestType == ShapesClosestType.StartStart)
                {
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                    {
                        jshp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArc, closingTolerance, GapClosingTypeOfLineArc.StartStart);
                    }
                    // When the ExtendAndTrim helper returns null, the code falls back to a straight
                    // segment between the polyline and the arc, the same result as the MakeItDiscontinuous
                    // option.
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                    {

                        // Example: polyline (0,0),(-4,0),(-4,3) and arc start (1,0) give a path
                        // starting at (-4,3). The polyline subpath is (-4,3),(-4,0),(0,0),(1,0),
                        // and the arc runs from (1,0).
                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        verticesClone.Reverse();

                        jshp.StartPointOfPath = verticesClone[0].Clone();
                        verticesClone.Add(startPointOfEclipse.Clone());
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);

                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(ellipticalArcSubPath);

                        jshp.AddSubpaths(subpaths);

                    }
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                    {

                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        // For the MakeItContinuous option the polyline vertex nearest the arc is dropped before
                        // reversal, so the new last segment runs from the second vertex straight
                        // to the arc start.
                        verticesClone.RemoveAt(0);
                        // With exactly two vertices only one remains after the removal, so the
                        // polyline subpath is a single segment to the arc's start.
                        verticesClone.Reverse();

                        jshp.StartPointOfPath = verticesClone[0].Clone();
                        verticesClone.Add(startPointOfEclipse.Clone());
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);

                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(ellipticalArcSubPath);

                        jshp.AddSubpaths(subpaths);
                    }

                }
                else if (polyline1ToBezierPathClosestType == ShapesClosestType.EndEnd)
                {
                    // EndEnd: the polyline's last vertex faces the arc's end. The arc comes first
                    // and the polyline is walked backward after it.
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                    {
                        jshp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArc, closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                    }
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                    {
                        // Example: polyline (0,5),(0,0) and arc end (1,0). Appending gives
                        // (0,5),(0,0),(1,0), and reversing gives (1,0),(0,0),(0,5), so the path
                        // goes arc, then (1,0), then on to (0,5).
                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        jshp.StartPointOfPath = startPointOfEclipse.Clone();
                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());


                        subpaths.Add(ellipticalArcSubPath);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        verticesClone.Add(endPointOfEclipse.Clone());

                        verticesClone.Reverse();
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);
                        jshp.AddSubpaths(subpaths);

                    }
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                    {
                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        jshp.StartPointOfPath = startPointOfEclipse.Clone();
                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(ellipticalArcSubPath);

                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        // The MakeItContinuous option removes the polyline's last vertex, the one nearest the
                        // arc, so the connection goes from the arc end to the next vertex inward.
                        verticesClone.RemoveAt(verticesClone.Count - 1);
                        // Example: polyline (0,5),(2,2),(0,0) and arc end (1,0). The removal
                        // leaves (0,5),(2,2), the append adds (1,0), and the reversal gives
                        // (1,0),(2,2),(0,5).
                        verticesClone.Add(endPointOfEclipse.Clone());
                        verticesClone.Reverse();
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);
                        jshp.AddSubpaths(subpaths);
                    }
                }
                else if (polyline1ToBezierPathClosestType == ShapesClosestType.StartEnd)
                {

                    // StartEnd: the polyline's first vertex faces the arc's end. The arc comes
                    // first and the polyline follows in its own order, led by the arc's end.
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                    {
                        jshp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArc, closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                    }
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                    {

                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        jshp.StartPointOfPath = startPointOfEclipse.Clone();
                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());


                        subpaths.Add(ellipticalArcSubPath);

                        // The arc's end is put first so the polyline subpath starts exactly where
                        // the arc subpath stops.
                        List<IxtadorPoint> verticesClone = new List<IxtadorPoint>() { endPointOfEclipse.Clone() };
                        verticesClone.AddRange(PointUtil.CreateClone(polyline.Vertices));

                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);
                        jshp.AddSubpaths(subpaths);
                    }
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                    {
                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        jshp.StartPointOfPath = startPointOfEclipse.Clone();
                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());

                        subpaths.Add(ellipticalArcSubPath);

                        List<IxtadorPoint> verticesClone = new List<IxtadorPoint>() { endPointOfEclipse.Clone() };
                        verticesClone.AddRange(PointUtil.CreateClone(polyline.Vertices));
                        // Index 1 holds the polyline's original first vertex, because index 0 is
                        // the arc's end. Removing it joins the arc's end straight to the
                        // polyline's second vertex. Example: arc end (10,0) and polyline
                        // (11,0),(15,0),(15,5) give (10,0),(15,0),(15,5).
                        verticesClone.RemoveAt(1);
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);
                        jshp.AddSubpaths(subpaths);
                    }
                }
                else if (polyline1ToBezierPathClosestType == ShapesClosestType.EndStart)
                {

                    // EndStart: the polyline's last vertex faces the arc's start. The polyline
                    // keeps its order and the arc's start is appended, so this case needs no
                    // reordering.
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
                    {
                        jshp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArc, closingTolerance, GapClosingTypeOfLineArc.EndStart);
                    }

                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (jshp == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
                    {
                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);

                        // The path begins at the polyline's first vertex. Example: polyline
                        // (0,3),(0,0) and arc start (1,0) give (0,3),(0,0),(1,0), followed by the
                        // arc.
                        jshp.StartPointOfPath = verticesClone[0].Clone();
                        verticesClone.Add(startPointOfEclipse.Clone());
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);

                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(ellipticalArcSubPath);

                        jshp.AddSubpaths(subpaths);
                    }
                    if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
                    {
                        jshp = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        List<IxtadorPoint> verticesClone = PointUtil.CreateClone(polyline.Vertices);
                        // The MakeItContinuous option drops the polyline's last vertex before the arc start is
                        // appended, so the polyline bridges from its second-to-last vertex to the
                        // arc.
                        verticesClone.RemoveAt(verticesClone.Count - 1);
                        jshp.StartPointOfPath = verticesClone[0].Clone();
                        verticesClone.Add(startPointOfEclipse.Clone());
                        PolylineSubpath polyine = new PolylineSubpath(verticesClone);
                        subpaths.Add(polyine);

                        EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(ellipticalArcSubPath);

                        jshp.AddSubpaths(subpaths);
                    }
                }
            }
            // Null when the guard rejected the polyline. Otherwise this is the helper's path or
            // one built by a branch above.
            return jshp;
        }
    }
}
