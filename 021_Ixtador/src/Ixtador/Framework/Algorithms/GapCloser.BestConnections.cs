/*
 * Finds the best way to join a line, polyline or elliptical arc to an elliptical arc at a junction
 * point near their ends. Each GetBestConnection overload asks GetParameters for candidate
 * parameters on an arc and turns each one into a point with GetPointOnEllipse. A point is kept
 * only if it lies within dist of both the end of the first shape and the end of the arc that the
 * ConnectionSide value picks. For each kept point the overload builds a path: the first shape,
 * reshaped to end at the point, followed by a sub-arc from GetSubArc. It scores that path with
 * Distance and filters it with Longest. The lowest score under 3500 wins, and a clone of that path
 * is returned, or null if no candidate qualifies.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    public sealed partial class GapCloser
    {
        /// <summary>
        /// Line-to-arc overload. GLTOPA and GLTOMPAC test the line's StartPoint, and LTOPAC and
        /// MLTOPAC test its EndPoint. GLTOPA and LTOPAC test the arc's start angle, and GLTOMPAC
        /// and MLTOPAC test start plus sweep. Any other ConnectionSide value matches no branch, so
        /// nothing is built and null is returned.
        /// </summary>
        static private IxtadorPath GetBestConnection(IxtadorLine linea, IxtadorEllipticalArc arcb, Single dist, ConnectionSide what)
        {
            // GetParameters fills this with candidate parameters on arcb relative to linea; an
            // empty list skips the loop and the method returns null.
            List<Single> parameters = new List<Single>();
            GapCloser.GetParameters(arcb, linea, parameters);

            Single single;
            IxtadorPoint ixtadorPoint;

            // Scratch list reused for each candidate; it is cleared at the top of every pass, so
            // only the current candidate's two points reach the polyline.
            List<IxtadorPoint> Point = new List<IxtadorPoint>();

            IxtadorPath tert = null;
            IxtadorPath bestIxtadorPath = null;

            // Best score so far. Starting at 3500, the first qualifying candidate below that is
            // taken, and a later one must score strictly lower to replace it, so ties keep the
            // earlier candidate.
            Single Dist = 3500.0f;

            for (Int32 Idx = 0; Idx < parameters.Count; Idx++)
            {
                Single parameter = parameters[Idx];
                // Point on arcb for this parameter; if it passes the tests it becomes the junction
                // between the line and the arc.
                IxtadorPoint pointOnArc = GapCloser.GetPointOnEllipse(arcb, parameter);

                Point.Clear();

                if (what == ConnectionSide.GLTOPA)
                {
                    // Reference end of the arc for this side: the point at the arc's start angle.
                    ixtadorPoint = GapCloser.GetPointOnEllipse(arcb, arcb.StartAngle);
                    single = pointOnArc.Distance(ixtadorPoint);
                    // Both tests are strict, so a point exactly dist away from either end is
                    // skipped. Example: with dist 2, a point 1.5 from the line start and 0.8 from
                    // the arc start passes, but one 2.0 from either does not.
                    if ((pointOnArc.Distance(linea.StartPoint) < dist) && (single < dist))
                    {
                        // The path opens at the line end away from the junction, draws a two-point
                        // polyline from there to the arc point, then adds the sub-arc, so the
                        // junction takes the place of the line's near end.
                        tert = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                        Point.Add(new IxtadorPoint(linea.EndPoint));
                        Point.Add(new IxtadorPoint(pointOnArc));

                        // Starting point of the path; the polyline segment added next begins at
                        // this same point.
                        tert.AddPrimitive(new IxtadorPoint(Point[0]));

                        IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                        linet.GetPoints().AddRange(Point);
                        PolylineSubpath po = linet.ToPolylineSubpath();
                        tert.AddSegment(po);

                        // Sub-arc of arcb cut at the candidate parameter; which part is kept is
                        // decided inside GetSubArc.
                        IxtadorEllipticalArc pp = GapCloser.GetSubArc(arcb, parameter);
                        EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                        tert.AddSegment(crc);

                        // The score is the absolute change in axis angle from linea to the new
                        // polyline plus the change from arcb to the sub-arc, in radians; a smaller
                        // score means the joined pieces stay closer to the originals.
                        Single tertN = GapCloser.Distance(linea, arcb, linet, pp);

                        // Longest rejects a sub-arc whose sweep magnitude differs from arcb's by
                        // more than pi. The winning path is stored as a clone, kept apart from the
                        // working path rebuilt on the next pass.
                        if (GapCloser.Longest(arcb, pp) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tert.Clone();
                        }
                    }
                }
                else if (what == ConnectionSide.LTOPAC)
                {
                    // Same construction as GLTOPA, but the line's EndPoint is the near end, so the
                    // polyline runs from StartPoint to the arc point.
                    ixtadorPoint = GapCloser.GetPointOnEllipse(arcb, arcb.StartAngle);
                    single = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(linea.EndPoint) < dist) && (single < dist))
                    {
                        tert = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                        Point.Add(new IxtadorPoint(linea.StartPoint));
                        Point.Add(new IxtadorPoint(pointOnArc));
                        tert.AddPrimitive(new IxtadorPoint(Point[0]));

                        IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                        linet.GetPoints().AddRange(Point);
                        PolylineSubpath po = linet.ToPolylineSubpath();
                        tert.AddSegment(po);

                        IxtadorEllipticalArc pp = GapCloser.GetSubArc(arcb, parameter);
                        EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                        tert.AddSegment(crc);

                        Single tertN = GapCloser.Distance(linea, arcb, linet, pp);

                        if (GapCloser.Longest(arcb, pp) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tert.Clone();
                        }
                    }
                }
                else if (what == ConnectionSide.GLTOMPAC)
                {
                    // The reference end is now the arc's far end, at start angle plus sweep; the
                    // path is otherwise built as in the GLTOPA branch.
                    ixtadorPoint = GapCloser.GetPointOnEllipse(arcb, (arcb.StartAngle + arcb.SweepAngle));
                    single = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(linea.StartPoint) < dist) && (single < dist))
                    {
                        tert = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                        Point.Add(new IxtadorPoint(linea.EndPoint));
                        Point.Add(new IxtadorPoint(pointOnArc));
                        tert.AddPrimitive(new IxtadorPoint(Point[0]));

                        IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                        linet.GetPoints().AddRange(Point);
                        PolylineSubpath po = linet.ToPolylineSubpath();
                        tert.AddSegment(po);

                        IxtadorEllipticalArc pp = GapCloser.GetSubArc(arcb, parameter);
                        EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                        tert.AddSegment(crc);

                        Single tertN = GapCloser.Distance(linea, arcb, linet, pp);

                        if (GapCloser.Longest(arcb, pp) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tert.Clone();
                        }
                    }
                }
                else if (what == ConnectionSide.MLTOPAC)
                {
                    // Far arc end again, with the line's EndPoint as the near end; the path is
                    // otherwise built as in the LTOPAC branch.
                    ixtadorPoint = GapCloser.GetPointOnEllipse(arcb, (arcb.StartAngle + arcb.SweepAngle));
                    single = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(linea.EndPoint) < dist) && (single < dist))
                    {
                        tert = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                        Point.Add(new IxtadorPoint(linea.StartPoint));
                        Point.Add(new IxtadorPoint(pointOnArc));
                        tert.AddPrimitive(new IxtadorPoint(Point[0]));

                        IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                        linet.GetPoints().AddRange(Point);
                        PolylineSubpath po = linet.ToPolylineSubpath();
                        tert.AddSegment(po);

                        IxtadorEllipticalArc pp = GapCloser.GetSubArc(arcb, parameter);
                        EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                        tert.AddSegment(crc);

                        Single tertN = GapCloser.Distance(linea, arcb, linet, pp);

                        if (GapCloser.Longest(arcb, pp) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tert.Clone();
                        }
                    }
                }
            }
            // Null when no candidate passed both distance tests, Longest and the score bound.
            return bestIxtadorPath;
        }

        /// <summary>
        /// Polyline-to-arc overload. Only T1's end segment on the connecting side is used to find
        /// candidates. The junction point replaces the end vertex on that side, and all other
        /// vertices are kept.
        /// </summary>
        static private IxtadorPath GetBestConnection(IxtadorPolyline T1, IxtadorEllipticalArc arc2, Single dist, ConnectionSide what)
        {
            List<IxtadorPoint> lineapoints = T1.GetPoints();
            IxtadorPath bestIxtadorPath = null;
            IxtadorPath tertapIxtador = null;

            // Polylines with three or fewer points return null at once; tertapIxtador is still
            // null here.
            if (lineapoints.Count <= 3)
                return tertapIxtador;
            else
            {
                List<Single> parameters = new List<Single>();
                // Holds T1's end segment on the connecting side, with StartPoint set to the end
                // vertex itself, so every distance test below measures from that vertex.
                IxtadorLine endLine = (IxtadorLine)IxtadorFactory.Create(IxtadorShapeType.LINE);

                // GLTOPA and GLTOMPAC join at the first vertex; LTOPAC and MLTOPAC join at the
                // last.
                if ((what == ConnectionSide.GLTOPA) || (what == ConnectionSide.GLTOMPAC))
                {
                    endLine.StartPoint = lineapoints[0];
                    endLine.EndPoint = lineapoints[1];
                }
                else if ((what == ConnectionSide.LTOPAC) || (what == ConnectionSide.MLTOPAC))
                {
                    // The order is reversed here so that StartPoint is still the end vertex and
                    // EndPoint is its neighbour.
                    endLine.StartPoint = lineapoints[lineapoints.Count - 1];
                    endLine.EndPoint = lineapoints[lineapoints.Count - 2];
                }

                // Candidate parameters come from arc2 against this end segment only, not the whole
                // polyline.
                GapCloser.GetParameters(arc2, endLine, parameters);

                Single single;
                IxtadorPoint ixtadorPoint;

                List<IxtadorPoint> Point = new List<IxtadorPoint>();
                Single Dist = 3500.0f;

                for (Int32 Idx = 0; Idx < parameters.Count; Idx++)
                {
                    Single parameter = parameters[Idx];
                    IxtadorPoint ixtadorPoint11 = GapCloser.GetPointOnEllipse(arc2, parameter);
                    // Each pass starts from a new copy of T1's vertex list, so edits made for one
                    // candidate do not carry into the next; the Clear only empties the previous
                    // pass's list before it is replaced.
                    Point.Clear();
                    Point = new List<IxtadorPoint>(lineapoints);

                    if (what == ConnectionSide.GLTOPA)
                    {
                        ixtadorPoint = GapCloser.GetPointOnEllipse(arc2, arc2.StartAngle);
                        single = ixtadorPoint11.Distance(ixtadorPoint);
                        // The candidate must lie strictly within dist of the first vertex and of
                        // the arc start.
                        if ((ixtadorPoint11.Distance(endLine.StartPoint) < dist) && (single < dist))
                        {
                            tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                            // Drops the first vertex, reverses the rest and appends the arc point.
                            // Example: vertices A,B,C,D become D,C,B and then D,C,B,P, so the
                            // polyline runs from the far end to the junction P, where the sub-arc
                            // begins.
                            Point.RemoveAt(0);
                            Point.Reverse();
                            Point.Add(new IxtadorPoint(ixtadorPoint11));
                            // The path starts at the first point of the rebuilt vertex list.
                            tertapIxtador.AddPrimitive(new IxtadorPoint(Point[0]));

                            IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                            linet.GetPoints().AddRange(Point);
                            PolylineSubpath po = linet.ToPolylineSubpath();
                            tertapIxtador.AddSegment(po);

                            IxtadorEllipticalArc pp = GapCloser.GetSubArc(arc2, parameter);
                            EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                            tertapIxtador.AddSegment(crc);

                            // The score compares T1's axis angle with the rebuilt polyline's, plus
                            // arc2's with the sub-arc's.
                            Single tertN = GapCloser.Distance(T1, arc2, linet, pp);

                            if (GapCloser.Longest(arc2, pp) && (tertN < Dist))
                            {
                                Dist = tertN;
                                bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                            }
                        }
                    }
                    else if (what == ConnectionSide.LTOPAC)
                    {
                        ixtadorPoint = GapCloser.GetPointOnEllipse(arc2, arc2.StartAngle);
                        single = ixtadorPoint11.Distance(ixtadorPoint);
                        // Here endLine.StartPoint is the last vertex, so the candidate must be
                        // near T1's last vertex and the arc start.
                        if ((ixtadorPoint11.Distance(endLine.StartPoint) < dist) && (single < dist))
                        {
                            tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                            // Replaces the last vertex with the arc point and keeps the order:
                            // A,B,C,D become A,B,C,P.
                            Point.RemoveAt(Point.Count - 1);
                            Point.Add(new IxtadorPoint(ixtadorPoint11));
                            tertapIxtador.AddPrimitive(new IxtadorPoint(Point[0]));

                            IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                            linet.GetPoints().AddRange(Point);
                            PolylineSubpath po = linet.ToPolylineSubpath();
                            tertapIxtador.AddSegment(po);

                            IxtadorEllipticalArc pp = GapCloser.GetSubArc(arc2, parameter);
                            EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                            tertapIxtador.AddSegment(crc);

                            Single tertN = GapCloser.Distance(T1, arc2, linet, pp);

                            if (GapCloser.Longest(arc2, pp) && (tertN < Dist))
                            {
                                Dist = tertN;
                                bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                            }
                        }
                    }
                    else if (what == ConnectionSide.GLTOMPAC)
                    {
                        // Same rebuild as GLTOPA, but tested against the arc's far end.
                        ixtadorPoint = GapCloser.GetPointOnEllipse(arc2, (arc2.StartAngle + arc2.SweepAngle));
                        single = ixtadorPoint11.Distance(ixtadorPoint);
                        if ((ixtadorPoint11.Distance(endLine.StartPoint) < dist) && (single < dist))
                        {
                            tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                            Point.RemoveAt(0);
                            Point.Reverse();
                            Point.Add(new IxtadorPoint(ixtadorPoint11));
                            tertapIxtador.AddPrimitive(new IxtadorPoint(Point[0]));

                            IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                            linet.GetPoints().AddRange(Point);
                            PolylineSubpath po = linet.ToPolylineSubpath();
                            tertapIxtador.AddSegment(po);

                            IxtadorEllipticalArc pp = GapCloser.GetSubArc(arc2, parameter);
                            EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                            tertapIxtador.AddSegment(crc);

                            Single tertN = GapCloser.Distance(T1, arc2, linet, pp);

                            if (GapCloser.Longest(arc2, pp) && (tertN < Dist))
                            {
                                Dist = tertN;
                                bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                            }
                        }
                    }
                    else if (what == ConnectionSide.MLTOPAC)
                    {
                        // Same rebuild as LTOPAC, but tested against the arc's far end.
                        ixtadorPoint = GapCloser.GetPointOnEllipse(arc2, (arc2.StartAngle + arc2.SweepAngle));
                        single = ixtadorPoint11.Distance(ixtadorPoint);

                        if ((ixtadorPoint11.Distance(endLine.StartPoint) < dist) && (single < dist))
                        {
                            tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);
                            Point.RemoveAt(Point.Count - 1);
                            Point.Add(new IxtadorPoint(ixtadorPoint11));
                            tertapIxtador.AddPrimitive(new IxtadorPoint(Point[0]));

                            IxtadorPolyline linet = (IxtadorPolyline)IxtadorFactory.Create(IxtadorShapeType.POLYLINE);
                            linet.GetPoints().AddRange(Point);
                            PolylineSubpath po = linet.ToPolylineSubpath();
                            tertapIxtador.AddSegment(po);

                            IxtadorEllipticalArc pp = GapCloser.GetSubArc(arc2, parameter);
                            EllipticalArcSubpath crc = pp.ToEllipticalArcSubpath();
                            tertapIxtador.AddSegment(crc);

                            Single tertN = GapCloser.Distance(T1, arc2, linet, pp);

                            if (GapCloser.Longest(arc2, pp) && (tertN < Dist))
                            {
                                Dist = tertN;
                                bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                            }
                        }
                    }
                }
                // Null when no candidate passed.
                return bestIxtadorPath;
            }
        }

        /// <summary>
        /// Arc-to-arc overload. Each candidate parameter on arc1 is mapped to arc2's own parameter
        /// for the same point, and both arcs are cut there. The path runs along arc1's piece,
        /// reversed, into arc2's piece. Ends tested: GLTOPA uses both starts, LTOPAC arc1's end and
        /// arc2's start, GLTOMPAC arc1's start and arc2's end, and MLTOPAC both ends.
        /// </summary>
        static private IxtadorPath GetBestConnection(IxtadorEllipticalArc arc1, IxtadorEllipticalArc arc2, Single dist, ConnectionSide what)
        {
            List<Single> parameters = new List<Single>();
            GapCloser.GetParameters(arc1, arc2, parameters);

            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)IxtadorFactory.Create(IxtadorShapeType.CIRCLE_ARC);
            IxtadorEllipticalArc ixtadorEllipticalArc1 = (IxtadorEllipticalArc)IxtadorFactory.Create(IxtadorShapeType.CIRCLE_ARC);
            IxtadorPath bestIxtadorPath = null;
            IxtadorPath tertapIxtador = null;

            Single Dist = 3500.0f;

            for (Int32 Idx = 0; Idx < parameters.Count; Idx++)
            {
                Single parameter = parameters[Idx];
                IxtadorPoint pointOnArc = GapCloser.GetPointOnEllipse(arc1, parameter);
                // Parameter on arc2 for the point found on arc1, used to cut arc2 at the same
                // junction.
                Single single = GapCloser.BGetParameterFromPointOnArc(arc2, pointOnArc);

                if (what == ConnectionSide.GLTOPA)
                {
                    // The candidate must lie strictly within dist of arc1's start and of arc2's
                    // start.
                    IxtadorPoint ixtadorPoint = GapCloser.GetPointOnEllipse(arc1, arc1.StartAngle);
                    IxtadorPoint point1 = GapCloser.GetPointOnEllipse(arc2, arc2.StartAngle);

                    Single intersezione = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(point1) < dist) && (intersezione < dist))
                    {
                        tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);


                        // Sub-arc of arc1 at the candidate parameter, with the extra true flag
                        // passed to GetSubArc. It is cloned so that the angle edits below are made
                        // on the clone.
                        ixtadorEllipticalArc = GapCloser.GetSubArc(arc1, parameter, true);
                        ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorEllipticalArc.Clone();
                        // Reverses the sub-arc: moving the start to start plus sweep and negating
                        // the sweep traces the same angles the other way. Example: start 0.5 and
                        // sweep 1.2 become start 1.7 and sweep -1.2, still covering 0.5 to 1.7.
                        ixtadorEllipticalArc.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle;
                        ixtadorEllipticalArc.SweepAngle = -ixtadorEllipticalArc.SweepAngle;
                        // The path starts at the reversed sub-arc's new start angle, which is
                        // where the sub-arc ended before reversal.
                        tertapIxtador.AddPrimitive(new IxtadorPoint(GapCloser.GetPointOnEllipse(ixtadorEllipticalArc, ixtadorEllipticalArc.StartAngle)));
                        EllipticalArcSubpath crc = ixtadorEllipticalArc.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc);

                        // Sub-arc of arc2 at the matched parameter, appended after arc1's piece
                        // without reversal.
                        ixtadorEllipticalArc1 = GapCloser.GetSubArc(arc2, single, true);
                        EllipticalArcSubpath crc1 = ixtadorEllipticalArc1.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc1);

                        // The score sums each arc's change in axis angle against its own sub-arc.
                        Single tertN = GapCloser.Distance(arc1, arc2, ixtadorEllipticalArc, ixtadorEllipticalArc1);

                        // Both sub-arcs must pass Longest against their source arcs before the
                        // score is compared.
                        if (GapCloser.Longest(arc1, ixtadorEllipticalArc) && GapCloser.Longest(arc2, ixtadorEllipticalArc1) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                        }
                    }
                }
                else if (what == ConnectionSide.LTOPAC)
                {
                    // Tests arc1's far end (start plus sweep) and arc2's start.
                    IxtadorPoint ixtadorPoint = GapCloser.GetPointOnEllipse(arc1, (arc1.StartAngle + arc1.SweepAngle));
                    IxtadorPoint ixtadorPoint1 = GapCloser.GetPointOnEllipse(arc2, arc2.StartAngle);


                    Single intersezione = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(ixtadorPoint1) < dist) && (intersezione < dist))
                    {
                        tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);

                        ixtadorEllipticalArc = GapCloser.GetSubArc(arc1, parameter, true);
                        ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorEllipticalArc.Clone();
                        ixtadorEllipticalArc.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle;
                        ixtadorEllipticalArc.SweepAngle = -ixtadorEllipticalArc.SweepAngle;
                        tertapIxtador.AddPrimitive(new IxtadorPoint(GapCloser.GetPointOnEllipse(ixtadorEllipticalArc, ixtadorEllipticalArc.StartAngle)));
                        EllipticalArcSubpath crc = ixtadorEllipticalArc.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc);

                        ixtadorEllipticalArc1 = GapCloser.GetSubArc(arc2, single, true);
                        EllipticalArcSubpath crc1 = ixtadorEllipticalArc1.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc1);

                        Single tertN = GapCloser.Distance(arc1, arc2, ixtadorEllipticalArc, ixtadorEllipticalArc1);

                        if (GapCloser.Longest(arc1, ixtadorEllipticalArc) && GapCloser.Longest(arc2, ixtadorEllipticalArc1) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                        }
                    }
                }
                else if (what == ConnectionSide.GLTOMPAC)
                {
                    // Tests arc1's start and arc2's far end.
                    IxtadorPoint ixtadorPoint = GapCloser.GetPointOnEllipse(arc1, arc1.StartAngle);
                    IxtadorPoint ixtadorPoint1 = GapCloser.GetPointOnEllipse(arc2, (arc2.StartAngle + arc2.SweepAngle));
                    
                    Single intersezione = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(ixtadorPoint1) < dist) && (intersezione < dist))
                    {
                        tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);

                        ixtadorEllipticalArc = GapCloser.GetSubArc(arc1, parameter, true);
                        ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorEllipticalArc.Clone();
                        ixtadorEllipticalArc.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle;
                        ixtadorEllipticalArc.SweepAngle = -ixtadorEllipticalArc.SweepAngle;
                        tertapIxtador.AddPrimitive(new IxtadorPoint(GapCloser.GetPointOnEllipse(ixtadorEllipticalArc, ixtadorEllipticalArc.StartAngle)));
                        EllipticalArcSubpath crc = ixtadorEllipticalArc.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc);

                        ixtadorEllipticalArc1 = GapCloser.GetSubArc(arc2, single, true);
                        EllipticalArcSubpath crc1 = ixtadorEllipticalArc1.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc1);

                        Single tertN = GapCloser.Distance(arc1, arc2, ixtadorEllipticalArc, ixtadorEllipticalArc1);

                        if (GapCloser.Longest(arc1, ixtadorEllipticalArc) && GapCloser.Longest(arc2, ixtadorEllipticalArc1) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                        }
                    }
                }
                else if (what == ConnectionSide.MLTOPAC)
                {
                    // Tests the far ends of both arcs.
                    IxtadorPoint ixtadorPoint = GapCloser.GetPointOnEllipse(arc1, (arc1.StartAngle + arc1.SweepAngle));
                    IxtadorPoint ixtadorPoint1 = GapCloser.GetPointOnEllipse(arc2, (arc2.StartAngle + arc2.SweepAngle));

                    Single intersezione = pointOnArc.Distance(ixtadorPoint);
                    if ((pointOnArc.Distance(ixtadorPoint1) < dist) && (intersezione < dist))
                    {
                        tertapIxtador = (IxtadorPath)IxtadorFactory.Create(IxtadorShapeType.PATH);

                        ixtadorEllipticalArc = GapCloser.GetSubArc(arc1, parameter, true);
                        ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorEllipticalArc.Clone();
                        ixtadorEllipticalArc.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle;
                        ixtadorEllipticalArc.SweepAngle = -ixtadorEllipticalArc.SweepAngle;
                        tertapIxtador.AddPrimitive(new IxtadorPoint(GapCloser.GetPointOnEllipse(ixtadorEllipticalArc, ixtadorEllipticalArc.StartAngle)));
                        EllipticalArcSubpath crc = ixtadorEllipticalArc.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc);

                        ixtadorEllipticalArc1 = GapCloser.GetSubArc(arc2, single, true);
                        EllipticalArcSubpath crc1 = ixtadorEllipticalArc1.ToEllipticalArcSubpath();
                        tertapIxtador.AddSegment(crc1);

                        Single tertN = GapCloser.Distance(arc1, arc2, ixtadorEllipticalArc, ixtadorEllipticalArc1);

                        if (GapCloser.Longest(arc1, ixtadorEllipticalArc) && GapCloser.Longest(arc2, ixtadorEllipticalArc1) && (tertN < Dist))
                        {
                            Dist = tertN;
                            bestIxtadorPath = (IxtadorPath)tertapIxtador.Clone();
                        }
                    }
                }
            }
            // Null when no candidate passed.
            return bestIxtadorPath;
        }

        /// <summary>
        /// Candidate score: the absolute difference between the axis angles of shape1 and shape3,
        /// plus that of shape2 and shape4. Callers pass the two original shapes first and their
        /// replacements after. Example: angles 0.2 and 0.5 for the first pair and 1.0 and 0.9 for
        /// the second give 0.3 + 0.1 = 0.4.
        /// </summary>
        static private Single Distance(IxtadorShape shape1, IxtadorShape shape2, IxtadorShape shape3, IxtadorShape shape4)
        {
            Single angle1 = shape1.AxisAngleRAD;
            Single angle2 = shape3.AxisAngleRAD;
            Single angle3 = shape2.AxisAngleRAD;
            Single angle4 = shape4.AxisAngleRAD;

            return System.Math.Abs((Single)(angle1 - angle2)) + System.Math.Abs((Single)(angle3 - angle4));
        }

        /// <summary>
        /// Returns false when the magnitudes of the two sweeps differ by more than pi radians;
        /// otherwise returns true.
        /// </summary>
        static private Boolean Longest(IxtadorEllipticalArc arc1, IxtadorEllipticalArc arc2)
        {
            Boolean flag = true;
            Single diff = 3500.0f;
            // A zero sweep counts as non-negative. In both branches the absolute value of diff
            // equals the gap between the two sweep magnitudes, since equal signs subtract and
            // opposite signs add. Example: 4.0 and 0.5 give -3.5 and are rejected; 2.0 and -1.5
            // give 0.5 and are accepted.
            if (((arc1.SweepAngle >= 0) && (arc2.SweepAngle >= 0)) || ((arc1.SweepAngle < 0) && (arc2.SweepAngle < 0)))
            {
                diff = arc2.SweepAngle - arc1.SweepAngle;
            }
            else
            {
                diff = arc2.SweepAngle + arc1.SweepAngle;
            }
            // A gap of exactly pi still passes; only a strictly larger gap fails.
            if (System.Math.Abs((Single)diff) > System.Math.PI)
            {
                flag = false;
            }
            return flag;
        }

    }
}
