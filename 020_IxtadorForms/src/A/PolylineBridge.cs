/*
 * Joins a polyline to a second shape, or to itself, across a strip bounded by two lines built from
 * the from and to points with offset and with its negation, and appends the new polylines or paths
 * to copiedShapes. CreateBridge sends a self-bridge to CopySelf, which gathers a parameter pair
 * from each line between the two points and lets ClipSelf and CopySelfSections cut the polyline
 * into sections. Any other target goes through CopyWithOtherShape, which finds a parameter pair on
 * each shape and hands both pairs to the CopyWith method for the target's shape type. Those
 * methods stitch pieces of both outlines, largely from GetPointsToParameter and
 * GetPointsFromParameter, whose direction flags come from comparing each parameter pair. The class
 * keeps no state between calls, and every result flows out through the copiedShapes list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Util;

namespace A {
    /// <summary>
    /// Has only static members and a private constructor, so no instance can be created from
    /// outside and all work goes through the static methods.
    /// </summary>
    sealed class PolylineBridge {
        /// <summary>
        /// Pi and TwoPi in single precision; CopyWithArc compares a sweep against Pi and shifts it
        /// by TwoPi.
        /// </summary>
        private const float Pi = (float)Math.PI;
        private const float TwoPi = (float)(Math.PI * 2);

        private PolylineBridge() { }

        #region Copy Functions

        /// <summary>
        /// Returns true only when three things hold: a parameter pair is found on the polyline near
        /// fromPoint, a pair is found on the target near toPoint, and the chosen CopyWith method
        /// reports a change. The polyline side is always looked up at fromPoint and the target side
        /// at toPoint, so swapping the two points changes which shape each point is matched
        /// against.
        /// </summary>
        private static bool CopyWithOtherShape(IxtadorPolyline polyline, IxtadorShape target, IxtadorPoint fromPoint, IxtadorPoint toPoint, float offset, List<IxtadorShape> copiedShapes) {
            var modified = false;

            // Create the parallel lines
            var pLineI = LIF.A(fromPoint, toPoint, offset);
            var pLineL = LIF.A(fromPoint, toPoint, -offset);

            // Clip against selected shape
            PolylineParameter selStart, selEnd;
            // selStart and selEnd are the parameters that TryGetBridgeParameters picks for pLineI
            // and pLineL on the polyline; if it fails, the method returns false and copiedShapes
            // is left as it was.
            if (PolylineBridge.TryGetBridgeParameters(polyline, fromPoint, pLineI, pLineL, out selStart, out selEnd)) {
                // Determine how the other shapes will be clipped
                float rangeStartI, rangeEndI;
                float rangeStartL, rangeEndL;

                // Each case first asks the target's own bridge helper for its pair of values near
                // toPoint and breaks with modified still false if that fails; a shape type with no
                // case here also ends in false.
                switch (XR.A(target)) {
                    case IxtadorShapeType.Line:
                        if (LineBridge.TryGetBridgeValues((IxtadorLine)target, pLineI, pLineL, out rangeStartI, out rangeEndI) == false) break;
                        // The line case hands off to LineBridge with the line as first argument
                        // and the polyline second, so the line's values come before the polyline
                        // parameters in that call.
                        modified = LineBridge.CopyWithPolyline((IxtadorLine)target, polyline, rangeStartI, rangeEndI, selStart, selEnd, copiedShapes);
                        break;

                    case IxtadorShapeType.Polyline:
                        PolylineParameter polyStart, polyEnd;
                        if (PolylineBridge.TryGetBridgeParameters((IxtadorPolyline)target, toPoint, pLineI, pLineL, out polyStart, out polyEnd) == false) break;
                        modified = CopyWithPolyline(polyline, (IxtadorPolyline)target, selStart, selEnd, polyStart, polyEnd, copiedShapes);
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        // For arcs the pair is two angles, read into rangeStartL and rangeEndL;
                        // rangeStartI and rangeEndI serve only the line case.
                        if (EllipticalArcBridge.TryGetBridgeAngles((IxtadorEllipticalArc)target, toPoint, pLineI, pLineL, out rangeStartL, out rangeEndL) == false) break;
                        modified = PolylineBridge.CopyWithArc(polyline, (IxtadorEllipticalArc)target, selStart, selEnd, rangeStartL, rangeEndL, copiedShapes);
                        break;

                    case IxtadorShapeType.BezierPath:
                        BezierParameter bezierStart, bezierEnd;
                        if (BezierPathBridge.TryGetBridgeParameters((IxtadorBezierPath)target, toPoint, pLineI, pLineL, out bezierStart, out bezierEnd) == false) break;
                        modified = PolylineBridge.CopyWithBezier(polyline, (IxtadorBezierPath)target, selStart, selEnd, bezierStart, bezierEnd, copiedShapes);
                        break;

                    case IxtadorShapeType.Path:
                        var path = ((IxtadorPath)target);
                        PathParameter rangeStart, rangeEnd;
                        // Paths follow the same pattern, and the path pair is passed to
                        // CopyWithPath after the polyline pair.
                        if (PathBridge.TryGetBridgeParameters(path, toPoint, pLineI, pLineL, out rangeStart, out rangeEnd)) {
                            modified = PolylineBridge.CopyWithPath(polyline, path, selStart, selEnd, rangeStart, rangeEnd, copiedShapes);
                        }
                        break;
                }
            }

            return modified;
        }

        /// <summary>
        /// Builds the joined outline of two polylines from the parameter pair on each. The method
        /// always returns true and always adds at least one polyline. Each piece comes from
        /// GetPointsToParameter or GetPointsFromParameter. A shape's start parameter uses that
        /// shape's flag, and its end parameter uses the negated flag, so the two pieces of one
        /// shape come from opposite ends of its vertex list.
        /// </summary>
        internal static bool CopyWithPolyline(IxtadorPolyline polyline, IxtadorPolyline target, PolylineParameter polyStart, PolylineParameter polyEnd, PolylineParameter targetStart, PolylineParameter targetEnd, List<IxtadorShape> copiedShapes) {
            bool forceBegin = false;
            // forceBegin is true when KJF.A gives zero or less for the polyline pair, and forceEnd
            // likewise for the target pair; polyStart and targetStart are passed by ref, so the
            // later piece calls use whatever value they hold afterwards.
            if (KJF.A(ref polyStart, polyEnd) <= 0) forceBegin = true;
            bool forceEnd = false;
            if (KJF.A(ref targetStart, targetEnd) <= 0) forceEnd = true;
            // Both closed: one closed polyline. It runs the polyline up to polyStart, then the
            // target from targetStart, then the target up to targetEnd, then the polyline from
            // polyEnd, in that order.
            if (polyline.IsClosed) {
                if (target.IsClosed) {
                    var pl = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var q1 = GetPointsToParameter(polyStart, forceBegin, polyline);
                    DUD.A(pl.Points, q1);

                    var q2 = GetPointsFromParameter(targetStart, forceEnd, target);
                    DUD.A(pl.Points, q2);

                    var q3 = GetPointsToParameter(targetEnd, !forceEnd, target);
                    DUD.A(pl.Points, q3);

                    var q4 = GetPointsFromParameter(polyEnd, !forceBegin, polyline);
                    DUD.A(pl.Points, q4);

                    pl.IsClosed = true;

                    copiedShapes.Add(pl);
                } else {
                    // Only the source polyline closed: a single open polyline. It starts with the
                    // target's piece up to targetStart, runs through both polyline pieces, and
                    // ends with the target piece from targetEnd.
                    var pl2 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var q5 = GetPointsToParameter(targetStart, forceEnd, target);
                    DUD.A(pl2.Points, q5);
                    var q6 = GetPointsFromParameter(polyStart, forceBegin, polyline);
                    DUD.A(pl2.Points, q6);
                    var q7 = GetPointsToParameter(polyEnd, !forceBegin, polyline);
                    DUD.A(pl2.Points, q7);
                    var q8 = GetPointsFromParameter(targetEnd, !forceEnd, target);
                    DUD.A(pl2.Points, q8);
                    copiedShapes.Add(pl2);
                }
            } else {
                if (target.IsClosed) {
                    // Only the target closed: the same four-piece order as the both-closed case,
                    // but IsClosed is not set, so the result stays open.
                    var pl3 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var q9 = GetPointsToParameter(polyStart, forceBegin, polyline);
                    DUD.A(pl3.Points, q9);
                    var q10 = GetPointsFromParameter(targetStart, forceEnd, target);
                    DUD.A(pl3.Points, q10);
                    var q11 = GetPointsToParameter(targetEnd, !forceEnd, target);
                    DUD.A(pl3.Points, q11);
                    var q12 = GetPointsFromParameter(polyEnd, !forceBegin, polyline);
                    DUD.A(pl3.Points, q12);
                    copiedShapes.Add(pl3);
                } else {
                    // Both open: two separate polylines. s joins the polyline's piece up to
                    // polyStart with the target's piece from targetStart, and pl5 joins the
                    // target's piece up to targetEnd with the polyline's piece from polyEnd.
                    var s = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var q13 = GetPointsToParameter(polyStart, forceBegin, polyline);
                    DUD.A(s.Points, q13);
                    var q14 = GetPointsFromParameter(targetStart, forceEnd, target);
                    DUD.A(s.Points, q14);

                    var pl5 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var q15 = GetPointsToParameter(targetEnd, !forceEnd, target);
                    DUD.A(pl5.Points, q15);
                    var q16 = GetPointsFromParameter(polyEnd, !forceBegin, polyline);
                    DUD.A(pl5.Points, q16);
                    copiedShapes.Add(s);
                    copiedShapes.Add(pl5);
                }
            }

            // Reached in every branch, so callers never see false from this method.
            return true;
        }

        /// <summary>
        /// Joins an open polyline to a closed Bézier path in one IxtadorPath. The path starts at
        /// the polyline vertex where the piece up to polyStart begins, runs that piece, then the
        /// Bézier between the two parameters, then the polyline piece from polyEnd. When the
        /// parameters lie on the first and last segments, the curve is split segment by segment
        /// here; any other pair uses the BezierPathBridge subpath helpers. Always returns true.
        /// </summary>
        private static bool CopyWithClosedBezier(IxtadorPolyline polyline, IxtadorBezierPath bezier, PolylineParameter polyStart, PolylineParameter polyEnd, BezierParameter bezierStart, BezierParameter bezierEnd, List<IxtadorShape> copiedShapes) {
            bool forceBegin = false;
            if (KJF.A(ref polyStart, polyEnd) <= 0) forceBegin = true;
            IxtadorPoint firstPoint = null;
            // With forceBegin the first polyline piece starts at vertex 0, otherwise at the last
            // vertex, so firstPoint matches the first point of that piece.
            if (forceBegin) {
                firstPoint = BPC.A(polyline.Points[0]);
            } else {
                firstPoint = BPC.A(polyline.Points[polyline.Points.Count - 1]);
            }

            bool forceEnd = false;
            if (QIF.A(ref bezierStart, bezierEnd) <= 0) forceEnd = true;

            // Index of the last segment. The code reads segment k from raw points 3k to 3k+3, so
            // 10 raw points give 10 / 3 - 1 = 2, the third segment, whose points are 6 to 9.
            int lastRawIndex = (bezier.Points.Count / 3) - 1;

            var rawPoints = bezier.Points;

            // Start parameter on the first segment and end on the last: the kept curve runs
            // forward from the start segment, through every middle segment, to the end segment.
            if (bezierStart.PointIndex == 0 && bezierEnd.PointIndex == lastRawIndex) {
                var path = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                path.StartPoint = BPC.A(firstPoint);

                var firstHalf = GetPointsToParameter(polyStart, forceBegin, polyline);
                // The Bézier point at bezierStart closes the first polyline piece, so the line
                // subpath ends where the curve pieces begin.
                var last = PIF.A(bezierStart, bezier);
                firstHalf.Add(last);

                path.Subpaths.Add(XZD.A(firstHalf));

                // Raw index of the first point of the start segment; rawIndex + 3 must stay inside
                // the raw point list.
                var rawIndex = bezierStart.PointIndex * 3;

                var knots = new List<IxtadorPoint>();
                knots.Add(rawPoints[rawIndex]);
                knots.Add(rawPoints[rawIndex + 1]);
                knots.Add(rawPoints[rawIndex + 2]);
                knots.Add(rawPoints[rawIndex + 3]);

                // The start segment is split with the flag false and the end segment below with
                // true; the mirrored case uses the flags the other way round.
                var pbps = BezierPathBridge.SplitHalfEndingAtT(knots, (float)bezierStart.Proportion, false);

                // A split result without exactly four points adds no curve for that segment.
                if (pbps.Count == 4) {
                    IHF.A(pbps);
                    var sub = IAE.A(pbps[0], pbps[1], pbps[2], pbps[3]);
                    path.Subpaths.Add(sub);
                }

                // Adds whole middle segments in forward order. With 10 raw points and rawIndex 0,
                // the loop runs once: i = 3 adds points 3 to 6. Then i = 6 fails 6 < 10 - 6,
                // leaving the last segment for the split below.
                for (int i = rawIndex + 3; i < rawPoints.Count - 6; i = i + 3) {
                    var sub = IAE.A(rawPoints[i], rawPoints[i + 1], rawPoints[i + 2], rawPoints[i + 3]);
                    path.Subpaths.Add(sub);
                }

                // rawIndex is reused for the end segment, which must be a different segment from
                // the start one in this case.
                rawIndex = bezierEnd.PointIndex * 3;

                knots.Clear();
                knots.Add(rawPoints[rawIndex]);
                knots.Add(rawPoints[rawIndex + 1]);
                knots.Add(rawPoints[rawIndex + 2]);
                knots.Add(rawPoints[rawIndex + 3]);

                pbps = BezierPathBridge.SplitHalfEndingAtT(knots, (float)bezierEnd.Proportion, true);

                if (pbps.Count == 4) {
                    var sub = IAE.A(pbps[0], pbps[1], pbps[2], pbps[3]);
                    path.Subpaths.Add(sub);
                }

                // The point at bezierEnd is put in front of the second polyline piece, so that
                // piece starts where the last curve piece ends.
                var secondHalf = GetPointsFromParameter(polyEnd, !forceBegin, polyline);
                var center = PIF.A(bezierEnd, bezier);
                secondHalf.Insert(0, center);
                path.Subpaths.Add(XZD.A(secondHalf));

                copiedShapes.Add(path);

            } else if (bezierStart.PointIndex == lastRawIndex && bezierEnd.PointIndex == 0) {
                // Mirror case: start parameter on the last segment and end on the first, so the
                // middle segments are walked backwards.
                var path = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                path.StartPoint = BPC.A(firstPoint);

                var firstHalf = GetPointsToParameter(polyStart, forceBegin, polyline);
                var last = PIF.A(bezierStart, bezier);
                firstHalf.Add(last);

                path.Subpaths.Add(XZD.A(firstHalf));

                var rawIndex = bezierStart.PointIndex * 3;

                var knots = new List<IxtadorPoint>();
                knots.Add(rawPoints[rawIndex]);
                knots.Add(rawPoints[rawIndex + 1]);
                knots.Add(rawPoints[rawIndex + 2]);
                knots.Add(rawPoints[rawIndex + 3]);

                var pbps = BezierPathBridge.SplitHalfEndingAtT(knots, (float)bezierStart.Proportion, true);

                if (pbps.Count == 4) {
                    IHF.A(pbps);
                    var sub = IAE.A(pbps[0], pbps[1], pbps[2], pbps[3]);
                    path.Subpaths.Add(sub);
                }

                // Adds middle segments in reverse, each with its four points in reverse order.
                // With 10 raw points and the start on segment 2, rawIndex is 6. Then i = 6 adds
                // points 6, 5, 4 and 3, and i = 3 ends the loop, leaving segment 0 for the split
                // below.
                for (int i = rawIndex; i >= 6; i = i - 3) {
                    var sub = IAE.A(rawPoints[i], rawPoints[i - 1], rawPoints[i - 2], rawPoints[i - 3]);
                    path.Subpaths.Add(sub);
                }

                rawIndex = bezierEnd.PointIndex * 3;

                knots.Clear();
                knots.Add(rawPoints[rawIndex]);
                knots.Add(rawPoints[rawIndex + 1]);
                knots.Add(rawPoints[rawIndex + 2]);
                knots.Add(rawPoints[rawIndex + 3]);

                pbps = BezierPathBridge.SplitHalfEndingAtT(knots, (float)bezierEnd.Proportion, false);

                if (pbps.Count == 4) {
                    var sub = IAE.A(pbps[0], pbps[1], pbps[2], pbps[3]);
                    path.Subpaths.Add(sub);
                }

                var secondHalf = GetPointsFromParameter(polyEnd, !forceBegin, polyline);
                var center = PIF.A(bezierEnd, bezier);
                secondHalf.Insert(0, center);
                path.Subpaths.Add(XZD.A(secondHalf));

                copiedShapes.Add(path);

            } else {

                // The crossings do not span the seam, so the curve pieces come from the GetSubpathsFromParameter and
                // GetSubpathsToParameter split helpers with opposite direction flags.
                IxtadorPath p2;
                var ps = GetPointsToParameter(polyStart, forceBegin, polyline);
                var q1 = PIF.A(bezierStart, bezier);
                ps.Add(q1);

                p2 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                p2.StartPoint = BPC.A(firstPoint);

                p2.Subpaths.Add(XZD.A(ps));

                var firstSubpaths = BezierPathBridge.GetSubpathsFromParameter(bezierStart, forceEnd, bezier);
                for (int i = 0; i < firstSubpaths.Count; i++) {
                    p2.Subpaths.Add(firstSubpaths[i]);
                }

                // The end half uses !forceEnd, so it is taken from the opposite flag setting to
                // the start half.
                var secondSubpaths = BezierPathBridge.GetSubpathsToParameter(bezierEnd, !forceEnd, bezier);
                for (int i = 0; i < secondSubpaths.Count; i++) {
                    p2.Subpaths.Add(secondSubpaths[i]);
                }

                var pm = GetPointsFromParameter(polyEnd, !forceBegin, polyline);
                var ce = PIF.A(bezierEnd, bezier);
                pm.Insert(0, ce);

                p2.Subpaths.Add(XZD.A(pm));

                copiedShapes.Add(p2);
            }
            return true;
        }

        /// <summary>
        /// Lists the point MKF.A gives for range, then the vertices leading away from it. With
        /// forceBeginning it walks from range.PointIndex down to 0; otherwise it walks from
        /// PointIndex + 1 to the last vertex. For 5 vertices and PointIndex 2 the result is [ip,
        /// v2, v1, v0] or [ip, v3, v4]. Vertices are added as the objects held in shape.Points, and
        /// PointIndex must lie within that list.
        /// </summary>
        private static List<IxtadorPoint> GetPointsFromParameter(PolylineParameter range, bool forceBeginning, IxtadorPolyline shape) {
            var points = new List<IxtadorPoint>();
            var ip = MKF.A(shape, range);
            points.Add(ip);

            if (forceBeginning) {
                for (int i = range.PointIndex; i >= 0; i--)
                    points.Add(shape.Points[i]);
            } else {
                for (int i = range.PointIndex + 1; i < shape.Points.Count; i++)
                    points.Add(shape.Points[i]);
            }
            return points;
        }

        /// <summary>
        /// Mirror of GetPointsFromParameter: the vertices run toward range and the MKF.A point
        /// comes last. For 5 vertices and PointIndex 2, forceBeginning gives [v0, v1, v2, ip] and
        /// otherwise [v4, v3, ip]. Calling this with flag f and GetPointsFromParameter with !f
        /// yields the two outer ends of a polyline. With f true they cover 0 to start and end + 1
        /// to last; with f false, last down to start + 1 and end down to 0.
        /// </summary>
        private static List<IxtadorPoint> GetPointsToParameter(PolylineParameter range, bool forceBeginning, IxtadorPolyline shape) {
            var points = new List<IxtadorPoint>();

            if (forceBeginning) {
                for (int i = 0; i <= range.PointIndex; i++)
                    points.Add(shape.Points[i]);
            } else {
                for (int i = shape.Points.Count - 1; i > range.PointIndex; i--)
                    points.Add(shape.Points[i]);
            }
            var ip = MKF.A(shape, range);
            points.Add(ip);
            return points;

        }

        /// <summary>
        /// Builds the closed polyline's run between its two parameters, framed by the path points
        /// SIF.A gives for pathStart and pathEnd. The order is: path point, polyline point at
        /// polyStart, vertices across the seam, polyline point at polyEnd, path point. For an open
        /// polyline it returns an empty list.
        /// </summary>
        private static List<IxtadorPoint> GetClosedPolylinePoints(IxtadorPolyline polyline, IxtadorPath path, PolylineParameter polyStart, PolylineParameter polyEnd,
            bool forceBeginning, PathParameter pathStart, PathParameter pathEnd) {
            var polylinePoints = polyline.Points;
            var points = new List<IxtadorPoint>();

            if (polyline.IsClosed) {
                if (forceBeginning) {
                    var spStart = SIF.A(path, pathStart);
                    points.Add(spStart);
                    var ip1 = MKF.A(polyline, polyStart);
                    points.Add(ip1);

                    // With forceBeginning the walk goes backward across the seam: for 6 vertices,
                    // polyStart on 1 and polyEnd on 3, it adds v1, v0, v5, v4.
                    for (int i = polyStart.PointIndex; i >= 0; i--) {
                        points.Add(BPC.A(polylinePoints[i]));
                    }
                    for (int i = polylinePoints.Count - 1; i > polyEnd.PointIndex; i--) {
                        points.Add(BPC.A(polylinePoints[i]));
                    }

                    var ip2 = MKF.A(polyline, polyEnd);
                    points.Add(ip2);
                    var spEnd = SIF.A(path, pathEnd);
                    points.Add(spEnd);
                } else {
                    var spStart = SIF.A(path, pathStart);
                    points.Add(spStart);
                    var ip1 = MKF.A(polyline, polyStart);
                    points.Add(ip1);

                    // Otherwise the walk goes forward across the seam: for 6 vertices, polyStart
                    // on 4 and polyEnd on 1, it adds v5, v0, v1.
                    for (int i = polyStart.PointIndex + 1; i < polylinePoints.Count; i++) {
                        points.Add(BPC.A(polylinePoints[i]));
                    }
                    for (int i = 0; i <= polyEnd.PointIndex; i++) {
                        points.Add(BPC.A(polylinePoints[i]));
                    }

                    var ip2 = MKF.A(polyline, polyEnd);
                    points.Add(ip2);
                    var spEnd = SIF.A(path, pathEnd);
                    points.Add(spEnd);
                }
            }
            return points;
        }

        /// <summary>
        /// Builds one path from a closed IxtadorPath and a polyline. It keeps the path's subpaths
        /// outside the strip, then adds either a polyline subpath between the parameters or, for an
        /// open polyline, two polyline halves at the front and back. The result is built from
        /// LKC.A's result with its subpaths replaced, and it is marked closed only when the
        /// polyline is closed. Returns true even when nothing is added.
        /// </summary>
        private static bool CopyWithClosedPath(IxtadorPolyline polyline, IxtadorPath path, PolylineParameter polyStart, PolylineParameter polyEnd,
            bool forceBeginning, PathParameter pathStart, PathParameter pathEnd, List<IxtadorShape> copiedShapes) {
            var polylinePoints = polyline.Points;
            var paths = path.Subpaths;
            var subpaths = new List<Subpath>();

            // firstPoint, taken from the path's own start, is used when the result's start point
            // is set at the end; secondPoint is passed by ref to each PathBridge helper in turn.
            IxtadorPoint firstPoint = BPC.A(path.StartPoint);
            // secondPoint collects the end point reported by the PathBridge helpers and is passed by ref
            // to each one.
            IxtadorPoint secondPoint = OM.A();

            // Computed before the branch; it is an empty list unless the polyline is closed, and
            // it is only used when it is.
            var intersectionPointsCopiedShape = GetClosedPolylinePoints(polyline, path, polyStart, polyEnd, forceBeginning, pathStart, pathEnd);

            // pathStart on index 0 and pathEnd on index paths.Count select the layout that runs
            // from pathStart through the following subpaths to the SplitSubpath piece at pathEnd.
            // Any other pair goes to the else branch, which starts at pathEnd and wraps through
            // TIF.A(RKC.A(path, paths.Count)) and then through subpaths 0 to pathStart.PointIndex
            // - 1.
            if (pathStart.PointIndex == 0 &&
                pathEnd.PointIndex == paths.Count) {
                subpaths = PathBridge.GetSubpathsFromParameter(pathStart, false, path, ref secondPoint);
                MM.A(firstPoint, secondPoint);

                RIF.A(subpaths, PathBridge.SplitSubpath(pathEnd, pathEnd.PointIndex, path, ref secondPoint, true));

                if (polyline.IsClosed) {
                    // IHF.A is applied to the section points in this branch only; the else branch
                    // uses them as built.
                    IHF.A(intersectionPointsCopiedShape);
                    var polyPath = XZD.A(intersectionPointsCopiedShape);
                    subpaths.Add(polyPath);
                } else {
                    var halfPoints = new List<IxtadorPoint>();

                    // Open polyline: one half is inserted at index 0 so the result begins with the
                    // polyline, and the other half is appended so it ends with it. forceBeginning
                    // decides which half runs from vertex 0 and which from the last vertex.
                    if (forceBeginning) {
                        for (int i = 0; i <= polyStart.PointIndex; i++) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ip1 = MKF.A(polyline, polyStart);
                        halfPoints.Add(ip1);

                        var spStart = SIF.A(path, pathStart);
                        halfPoints.Add(spStart);

                        var ps1 = XZD.A(halfPoints);
                        subpaths.Insert(0, ps1);

                        halfPoints.Clear();

                        var spEnd = SIF.A(path, pathEnd);
                        halfPoints.Add(spEnd);

                        var ip = MKF.A(polyline, polyEnd);
                        halfPoints.Add(ip);

                        for (int i = polyEnd.PointIndex + 1; i < polylinePoints.Count; i++) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ps = XZD.A(halfPoints);
                        subpaths.Add(ps);
                    } else {
                        for (int i = polylinePoints.Count - 1; i > polyStart.PointIndex; i--) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ip = MKF.A(polyline, polyStart);
                        halfPoints.Add(ip);

                        var spStart = SIF.A(path, pathStart);
                        halfPoints.Add(spStart);

                        var ps1 = XZD.A(halfPoints);
                        subpaths.Insert(0, ps1);

                        halfPoints.Clear();

                        var spEnd = SIF.A(path, pathEnd);
                        halfPoints.Add(spEnd);

                        var ip2 = MKF.A(polyline, polyEnd);
                        halfPoints.Add(ip2);

                        for (int i = polyEnd.PointIndex; i >= 0; i--) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ps = XZD.A(halfPoints);
                        subpaths.Add(ps);
                    }
                }
            } else {

                // Starts from pathEnd instead of pathStart, so the kept subpaths run around the
                // end of the subpath list.
                subpaths = PathBridge.GetSubpathsFromParameter(pathEnd, false, path, ref secondPoint);
                MM.A(firstPoint, secondPoint);
                subpaths.Add(TIF.A(RKC.A(path, paths.Count)));

                // Subpaths before pathStart's index are reused as they are, and the SplitSubpath
                // piece for pathStart follows them.
                for (int i = 0; i < pathStart.PointIndex; i++) {
                    subpaths.Add(paths[i]);
                }

                RIF.A(subpaths, PathBridge.SplitSubpath(pathStart, pathStart.PointIndex, path, ref secondPoint, true));

                // The closed-polyline section is added last, after all path pieces.
                if (polyline.IsClosed) {
                    var polyPath = XZD.A(intersectionPointsCopiedShape);
                    subpaths.Add(polyPath);
                } else {
                    var halfPoints = new List<IxtadorPoint>();

                    if (!forceBeginning) {
                        for (int i = 0; i <= polyStart.PointIndex; i++) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ip1 = MKF.A(polyline, polyEnd);
                        halfPoints.Add(ip1);

                        var spEnd = SIF.A(path, pathEnd);
                        halfPoints.Add(spEnd);

                        var ps1 = XZD.A(halfPoints);
                        subpaths.Insert(0, ps1);

                        halfPoints.Clear();

                        var spStart = SIF.A(path, pathStart);
                        halfPoints.Add(spStart);

                        var ip = MKF.A(polyline, polyStart);
                        halfPoints.Add(ip);

                        for (int i = polyEnd.PointIndex + 1; i < polylinePoints.Count; i++) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ps = XZD.A(halfPoints);
                        subpaths.Add(ps);
                    } else {
                        for (int i = polylinePoints.Count - 1; i > polyStart.PointIndex; i--) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ip = MKF.A(polyline, polyEnd);
                        halfPoints.Add(ip);

                        var spEnd = SIF.A(path, pathEnd);
                        halfPoints.Add(spEnd);

                        var ps1 = XZD.A(halfPoints);
                        subpaths.Insert(0, ps1);

                        halfPoints.Clear();

                        var spStart = SIF.A(path, pathStart);
                        halfPoints.Add(spStart);

                        var ip2 = MKF.A(polyline, polyStart);
                        halfPoints.Add(ip2);

                        for (int i = polyEnd.PointIndex; i >= 0; i--) {
                            halfPoints.Add(polylinePoints[i]);
                        }

                        var ps = XZD.A(halfPoints);
                        subpaths.Add(ps);
                    }

                }

            }

            // Nothing is added when no subpath was collected or firstPoint is null.
            if (subpaths.Count > 0 && firstPoint != null) {
                var path0 = (IxtadorPath)LKC.A(path);
                MM.A(path0.StartPoint, firstPoint);
                path0.Subpaths.Clear();

                for (int i = 0; i < subpaths.Count; i++) {
                    path0.Subpaths.Add(subpaths[i]);
                }

                if (polyline.IsClosed) {
                    path0.Closed = true;
                }

                copiedShapes.Add(path0);
            }

            // The result does not reflect whether a path was added.
            return true;
        }

        /// <summary>
        /// Self-bridge. Both fromPoint and toPoint must give parameters on the polyline through
        /// TryGetBridgeParameters, but those results only act as a gate: FindSelfIntersections
        /// builds its own lists and ClipSelf cuts the sections. Returns false at the first step
        /// that fails.
        /// </summary>
        private static bool CopySelf(IxtadorPolyline polyline, IxtadorPoint fromPoint, IxtadorPoint toPoint, float offset, List<IxtadorShape> copiedShapes) {
            bool clipped = false;

            // Create the parallel lines
            var pLineI = LIF.A(fromPoint, toPoint, offset);
            var pLineL = LIF.A(fromPoint, toPoint, -offset);

            // Clip against selected shape
            PolylineParameter iprStart, iprEnd;
            if (PolylineBridge.TryGetBridgeParameters(polyline, fromPoint, pLineI, pLineL, out iprStart, out iprEnd)) {
                PolylineParameter cpStart, cpEnd;
                if (PolylineBridge.TryGetBridgeParameters(polyline, toPoint, pLineI, pLineL, out cpStart, out cpEnd)) {
                    var forwardPointsList = new List<PolylineParameter>();
                    var backwardPointsList = new List<PolylineParameter>();
                    // The two lists start empty here, which FindSelfIntersections relies on when
                    // it checks their counts.
                    if (FindSelfIntersections(polyline,
                        fromPoint, toPoint,
                        pLineI, pLineL,
                        forwardPointsList,
                        backwardPointsList)) {
                        clipped = ClipSelf(polyline, forwardPointsList, backwardPointsList, copiedShapes);
                    }
                }
            }

            return clipped;
        }

        /// <summary>
        /// Cuts the polyline using two parameter pairs, and only entries 0 and 1 of each list are
        /// read. The sign of KJF.A for forward[1] against backward[0], and then against
        /// backward[1], picks one of three layouts.
        /// </summary>
        private static void CopySelfSections(IxtadorPolyline polyline, List<PolylineParameter> forwardParameterList, List<PolylineParameter> backwardParameterList, List<IxtadorShape> copiedShapes) {
            var forwardEnd = forwardParameterList[1];
            int double_forward = KJF.A(ref forwardEnd, backwardParameterList[0]);
            // forwardEnd is reloaded before the second comparison because KJF.A takes it by ref,
            // so both comparisons start from the list value.
            forwardEnd = forwardParameterList[1];
            int double_forward_i_next = KJF.A(ref forwardEnd, backwardParameterList[1]);

            // First layout: two closed polylines, one from each pair. Each consists of the first
            // parameter's point, the vertices from its PointIndex + 1 up to the second's
            // PointIndex, and the second parameter's point.
            if (double_forward < 0) {
                var p_0 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                var fstartpoint = MKF.A(polyline, forwardParameterList[0]);
                var lendpoint = MKF.A(polyline, forwardParameterList[1]);
                p_0.Points.Add(fstartpoint);
                for (int i = forwardParameterList[0].PointIndex + 1; i <= forwardParameterList[1].PointIndex; ++i) {
                    p_0.Points.Add(BPC.A(polyline.Points[i]));
                }
                p_0.Points.Add(lendpoint);
                p_0.IsClosed = true;
                copiedShapes.Add(p_0);

                var p_1 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                fstartpoint = MKF.A(polyline, backwardParameterList[0]);
                lendpoint = MKF.A(polyline, backwardParameterList[1]);
                p_1.Points.Add(fstartpoint);
                for (int i = backwardParameterList[0].PointIndex + 1; i <= backwardParameterList[1].PointIndex; ++i) {
                    p_1.Points.Add(BPC.A(polyline.Points[i]));
                }
                p_1.Points.Add(lendpoint);
                p_1.IsClosed = true;
                copiedShapes.Add(p_1);
            } else if (double_forward_i_next < 0) {
                // Second layout, closed source: one polyline. It starts with the backward pair's
                // two points, runs to the last vertex, wraps to vertex 0, continues to
                // forward[0]'s vertex, and ends with the forward pair's two points. IsClosed is
                // not set on it.
                if (polyline.IsClosed) {
                    var p_0 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var fstartpoint = MKF.A(polyline, backwardParameterList[0]);
                    var lendpoint = MKF.A(polyline, backwardParameterList[1]);
                    p_0.Points.Add(fstartpoint);
                    p_0.Points.Add(lendpoint);
                    for (int i = backwardParameterList[1].PointIndex + 1; i < polyline.Points.Count; ++i) {
                        p_0.Points.Add(BPC.A(polyline.Points[i]));
                    }
                    fstartpoint = MKF.A(polyline, forwardParameterList[0]);
                    lendpoint = MKF.A(polyline, forwardParameterList[1]);
                    for (int i = 0; i <= forwardParameterList[0].PointIndex; ++i) {
                        p_0.Points.Add(BPC.A(polyline.Points[i]));
                    }
                    p_0.Points.Add(fstartpoint);
                    p_0.Points.Add(lendpoint);
                    copiedShapes.Add(p_0);
                } else {
                    // Open source: the same run split into two polylines at the seam, the first
                    // from the backward pair to the last vertex, the second from vertex 0 to the
                    // forward pair.
                    var p_0 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var fstartpoint = MKF.A(polyline, backwardParameterList[0]);
                    var lendpoint = MKF.A(polyline, backwardParameterList[1]);
                    p_0.Points.Add(fstartpoint);
                    p_0.Points.Add(lendpoint);
                    for (int i = backwardParameterList[1].PointIndex + 1; i < polyline.Points.Count; ++i) {
                        p_0.Points.Add(BPC.A(polyline.Points[i]));
                    }
                    copiedShapes.Add(p_0);

                    p_0 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    fstartpoint = MKF.A(polyline, forwardParameterList[0]);
                    lendpoint = MKF.A(polyline, forwardParameterList[1]);
                    for (int i = 0; i <= forwardParameterList[0].PointIndex; ++i) {
                        p_0.Points.Add(BPC.A(polyline.Points[i]));
                    }
                    p_0.Points.Add(fstartpoint);
                    p_0.Points.Add(lendpoint);
                    copiedShapes.Add(p_0);
                }
            } else {
                // Third layout: a closed polyline from the backward pair alone, plus the rest of
                // the outline. The rest runs vertices 0 to forward[0]'s index, both forward
                // points, then the vertices after forward[1]'s index, and is closed only when the
                // source is.
                var p_0 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                var fstartpoint = MKF.A(polyline, backwardParameterList[0]);
                var lendpoint = MKF.A(polyline, backwardParameterList[1]);
                p_0.Points.Add(fstartpoint);
                for (int i = backwardParameterList[0].PointIndex + 1; i <= backwardParameterList[1].PointIndex; ++i) {
                    p_0.Points.Add(BPC.A(polyline.Points[i]));
                }
                p_0.Points.Add(lendpoint);
                p_0.IsClosed = true;
                copiedShapes.Add(p_0);

                p_0 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                fstartpoint = MKF.A(polyline, forwardParameterList[0]);
                lendpoint = MKF.A(polyline, forwardParameterList[1]);
                for (int i = 0; i <= forwardParameterList[0].PointIndex; ++i) {
                    p_0.Points.Add(BPC.A(polyline.Points[i]));
                }
                p_0.Points.Add(fstartpoint);
                p_0.Points.Add(lendpoint);
                for (int i = forwardParameterList[1].PointIndex + 1; i < polyline.Points.Count; ++i) {
                    p_0.Points.Add(BPC.A(polyline.Points[i]));
                }
                if (polyline.IsClosed) {
                    p_0.IsClosed = true;
                }

                copiedShapes.Add(p_0);
            }
        }

        /// <summary>
        /// Sorts the intersections with both parallel lines and splits the polyline along them
        /// </summary>
        private static bool ClipSelf(IxtadorPolyline polyline, List<PolylineParameter> forwardPointsList, List<PolylineParameter> backwardPointsList, List<IxtadorShape> copiedShapes) {
            // Returns true whenever both lists have at least two entries, whichever layout
            // CopySelfSections then picks.
            bool clipped = false;
            MJF.A(forwardPointsList);
            MJF.A(backwardPointsList);

            if (forwardPointsList.Count >= 2) {
                if (backwardPointsList.Count >= 2) {
                    clipped = true;

                    // When KJF.A of the forward list's first entry against the backward list's
                    // first entry is negative, the lists are passed as they are; otherwise they
                    // are swapped.
                    var firstForward = forwardPointsList[0];
                    if (KJF.A(ref firstForward, backwardPointsList[0]) < 0) {
                        CopySelfSections(polyline, forwardPointsList, backwardPointsList, copiedShapes);
                    } else {
                        CopySelfSections(polyline, backwardPointsList, forwardPointsList, copiedShapes);
                    }
                }
            }

            return clipped;
        }

        /// <summary>
        /// Finds where both parallel lines cross the polyline between the two points
        /// </summary>
        private static bool FindSelfIntersections(IxtadorPolyline polyline, IxtadorPoint fromPoint, IxtadorPoint toPoint, LineEquation pLineI, LineEquation pLineL, List<PolylineParameter> forwardPointsList, List<PolylineParameter> backwardPointsList) {
            bool clipped = false;

            // Highest segment index, counting the closing segment of a closed polyline. With 5
            // vertices, an open polyline gives 3 and a closed one gives 4.
            int max = polyline.IsClosed ? polyline.Points.Count - 1 : polyline.Points.Count - 2;

            var iprStart = THE.A(polyline, fromPoint);
            var iprEnd = THE.A(polyline, toPoint);

            PolylineParameter ipForward = default(PolylineParameter),
                ipBackward = default(PolylineParameter);

            // Each THE.A result must have a segment index up to max and a proportion within 0 to
            // 1; otherwise nothing is searched and false is returned.
            if (iprStart.PointIndex <= max) {
                if (iprStart.Proportion >= 0 && iprStart.Proportion <= 1) {
                    if (iprEnd.PointIndex <= max) {
                        if (iprEnd.Proportion >= 0 && iprEnd.Proportion <= 1) {
                            // Both points on the same segment leave clipped false.
                            if (iprStart.PointIndex != iprEnd.PointIndex) {
                                // The sign decides which parameter bounds the search as ipBackward
                                // and which as ipForward; zero means no bridge.
                                int direction = KJF.A(ref iprStart, iprEnd);
                                if (direction == 0) {
                                    clipped = false;
                                } else if (direction < 0) {
                                    clipped = true;
                                    ipForward = iprEnd;
                                    ipBackward = iprStart;
                                } else {
                                    clipped = true;
                                    ipForward = iprStart;
                                    ipBackward = iprEnd;
                                }

                                if (clipped) {
                                    FindParallelIntersections(polyline, pLineI, ipBackward, ipForward, forwardPointsList);
                                    FindParallelIntersections(polyline, pLineL, ipBackward, ipForward, backwardPointsList);
                                    
                                    // FindParallelIntersections adds either nothing or exactly two
                                    // entries, and CopySelf passes fresh lists, so this check
                                    // requires a pair from each line.
                                    if (forwardPointsList.Count == 2 && backwardPointsList.Count == 2) {
                                        clipped = true;
                                    }
                                    else {
                                        clipped = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return clipped;
        }

        /// <summary>
        /// Generates the list of intersections between a parallel line and a polyline
        /// </summary>
        private static void FindParallelIntersections(IxtadorPolyline polyline, LineEquation parallel, PolylineParameter ipBackward, PolylineParameter ipForward, List<PolylineParameter> intersectionList) {
            // Get line intersections
            var intersectionsInLine = new List<PolylineParameter>();
            NKF.A(parallel, polyline, true, intersectionsInLine);

            // Sort resulted intersection
            MJF.A(intersectionsInLine);

            // The found flags, not the default values, decide whether a pair is reported.
            PolylineParameter firstIntersection = default(PolylineParameter),
                secondIntersection = default(PolylineParameter);
            bool foundFirstIntersection = false, foundSecondIntersection = false;
            for (int i = 0; i < intersectionsInLine.Count; i++) {
                if (!foundFirstIntersection) {
                    // We're still looking for the first intersection
                    foundFirstIntersection = true;
                    firstIntersection = intersectionsInLine[i];
                } else if (!foundSecondIntersection) {
                    // First is found looking for second intersection
                    foundSecondIntersection = true;
                    secondIntersection = intersectionsInLine[i];
                } else {
                    // Both intersections found, check if we should replace second one.
                    var currentOrder = KJF.A(ref secondIntersection, ipBackward);
                    var candidate = intersectionsInLine[i];
                    var candidateOrder = KJF.A(ref candidate, ipForward);

                    // Example with entries a, b and c. If b compares zero or less against
                    // ipBackward, or lies on ipBackward's segment, the pair becomes (b, c).
                    // Otherwise, if c compares above zero against ipForward and lies on a
                    // different segment, the loop stops with (a, b). Otherwise the pair becomes
                    // (a, c).
                    if (currentOrder <= 0 ||
                        secondIntersection.PointIndex == ipBackward.PointIndex) {
                        // We got a better guess
                        firstIntersection = secondIntersection;
                        secondIntersection = intersectionsInLine[i];
                    } else if (candidateOrder > 0 &&
                        candidate.PointIndex != ipForward.PointIndex) {
                        break;
                    } else {
                        secondIntersection = intersectionsInLine[i];
                    }
                }
            }

            // A single entry, or none, adds nothing to intersectionList.
            if (foundFirstIntersection && foundSecondIntersection) {
                intersectionList.Add(firstIntersection);
                intersectionList.Add(secondIntersection);
            }
        }

        #endregion

        /// <summary>
        /// The self-bridge is chosen only when target is the very same instance as polyline, not
        /// merely an equal shape. Returns the chosen method's result; false means that method added
        /// nothing.
        /// </summary>
        public static bool CreateBridge(IxtadorPolyline polyline, IxtadorShape target, IxtadorPoint fromPoint, IxtadorPoint toPoint, float offset, List<IxtadorShape> copiedShapes) {
            bool modified = false;
            if (ReferenceEquals(polyline, target)) {
                modified = CopySelf(polyline, fromPoint, toPoint, offset, copiedShapes);
            } else {
                modified = CopyWithOtherShape(polyline, target, fromPoint, toPoint, offset, copiedShapes);
            }

            return modified;
        }

        /// <summary>
        /// Chooses one entry for each line among those NKF.A gives for the polyline, relative to
        /// the segment THE.A gives for ip. It takes the last entry whose PointIndex is at or before
        /// that segment or, if there is none, the first entry after it. Both outs stay default and
        /// false is returned when ip maps outside the segment range or proportion 0 to 1, or when
        /// either line yields no entry.
        /// </summary>
        public static bool TryGetBridgeParameters(IxtadorPolyline polyline, IxtadorPoint ip, LineEquation parallel, LineEquation secondParallel, out PolylineParameter forwardParameter, out PolylineParameter backwardParameter) {
            forwardParameter = default(PolylineParameter);
            backwardParameter = default(PolylineParameter);
            bool clipped = false;

            // Same highest segment index as in FindSelfIntersections.
            int max = polyline.IsClosed ? polyline.Points.Count - 1 : polyline.Points.Count - 2;
            var pointRange = THE.A(polyline, ip);
            if (pointRange.PointIndex <= max) {
                if (pointRange.Proportion >= 0 && pointRange.Proportion <= 1) {
                    // Parallel intersections
                    var forwardParallelIntersections = new List<PolylineParameter>();
                    var backwardParallelIntersections = new List<PolylineParameter>();
                    NKF.A(parallel, polyline, true, forwardParallelIntersections);
                    NKF.A(secondParallel, polyline, true, backwardParallelIntersections);

                    MJF.A(forwardParallelIntersections);
                    // Example: with ip on segment 3, entries on segments 1, 3 and 5 give index 1
                    // (segment 3); entries on 5 and 7 give index 0 (segment 5); an empty list
                    // leaves -1. The early break only yields the nearest entry if the list is
                    // ordered by PointIndex after MJF.A.
                    int currentBestForwardIndex = -1;
                    for (int i = 0; i < forwardParallelIntersections.Count; i++) {
                        var r = forwardParallelIntersections[i];
                        if (r.PointIndex <= pointRange.PointIndex) {
                            currentBestForwardIndex = i;
                        } else {
                            if (currentBestForwardIndex >= 0) {
                                break;
                            }
                            currentBestForwardIndex = i;
                            break;
                        }
                    }

                    // Same choice for the second line, made independently of the first.
                    MJF.A(backwardParallelIntersections);
                    int currentBestBackwardIndex = -1;
                    for (int i = 0; i < backwardParallelIntersections.Count; i++) {
                        var r = backwardParallelIntersections[i];
                        if (r.PointIndex <= pointRange.PointIndex) {
                            currentBestBackwardIndex = i;
                        } else {
                            if (currentBestBackwardIndex >= 0) {
                                break;
                            }
                            currentBestBackwardIndex = i;
                            break;
                        }
                    }

                    // Success needs an entry from both lines; forwardParameter always comes from
                    // parallel and backwardParameter from secondParallel.
                    if (currentBestForwardIndex >= 0 && currentBestBackwardIndex >= 0) {
                        forwardParameter = forwardParallelIntersections[currentBestForwardIndex];
                        backwardParameter = backwardParallelIntersections[currentBestBackwardIndex];

                        clipped = true;
                    }
                }
            }

            return clipped;
        }

        /// <summary>
        /// Joins a polyline and a Bézier path, with three layouts. A closed polyline gives one
        /// path, with Bézier pieces at both ends and the polyline run between them. An open
        /// polyline with a closed Bézier goes to CopyWithClosedBezier. When both are open, two
        /// paths are built, each pairing one polyline end piece with one Bézier end piece. Returns
        /// true in every branch.
        /// </summary>
        public static bool CopyWithBezier(IxtadorPolyline polyline, IxtadorBezierPath bezier, PolylineParameter polyStart, PolylineParameter polyEnd,
            BezierParameter bezierStart, BezierParameter bezierEnd, List<IxtadorShape> copiedShapes) {
            bool modified = false;

            bool forceBeginning = false;
            if (KJF.A(ref polyStart, polyEnd) <= 0) forceBeginning = true;

            bool forceEnding = false;
            if (QIF.A(ref bezierStart, bezierEnd) <= 0) forceEnding = true;

            if (polyline.IsClosed) {
                IxtadorPath newPath = (IxtadorPath)KS.A(IxtadorShapeType.Path);

                IxtadorPoint firstPoint = null;
                // The start point is taken from whichever Bézier end the GetSubpathsToParameter piece begins at,
                // decided by the Bézier crossing order.
                if (forceEnding) {
                    firstPoint = BPC.A(bezier.Points[0]);
                } else {
                    firstPoint = BPC.A(bezier.Points[bezier.Points.Count - 1]);
                }

                newPath.StartPoint = firstPoint;

                // The Bézier piece ending at bezierStart comes first, then the polyline run, then
                // the Bézier piece from bezierEnd with the opposite flag.
                var subpaths = BezierPathBridge.GetSubpathsToParameter(bezierStart, forceEnding, bezier);
                for (int i = 0; i < subpaths.Count; i++) {
                    newPath.Subpaths.Add(subpaths[i]);
                }

                // The run starts and ends with the Bézier points at bezierStart and bezierEnd and
                // walks the polyline across its seam. With forceBeginning it goes backward from
                // polyStart through vertex 0 and then down from the last vertex; otherwise it goes
                // forward. The points then pass through KMF.A to become one subpath.
                if (forceBeginning) {
                    var part1 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var startPointBezier = PIF.A(bezierStart, bezier);
                    part1.Points.Add(startPointBezier);

                    var startPointParameter = MKF.A(polyline, polyStart);
                    part1.Points.Add(startPointParameter);

                    for (int c = polyStart.PointIndex; c >= 0; c--) {
                        part1.Points.Add(BPC.A(polyline.Points[c]));
                    }

                    for (int c = polyline.Points.Count - 1; c > polyEnd.PointIndex; c--) {
                        part1.Points.Add(BPC.A(polyline.Points[c]));
                    }

                    var endPointParameter = MKF.A(polyline, polyEnd);

                    part1.Points.Add(endPointParameter);

                    var endPointBezier = PIF.A(bezierEnd, bezier);

                    part1.Points.Add(endPointBezier);

                    newPath.Subpaths.Add(KMF.A(part1));
                } else {

                    var part1 = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
                    var startPointBezier = PIF.A(bezierStart, bezier);
                    part1.Points.Add(startPointBezier);

                    var startPointParameter = MKF.A(polyline, polyStart);
                    part1.Points.Add(startPointParameter);

                    for (int c = polyStart.PointIndex + 1; c < polyline.Points.Count; c++) {
                        part1.Points.Add(BPC.A(polyline.Points[c]));
                    }
                    for (int c = 0; c <= polyEnd.PointIndex; c++) {
                        part1.Points.Add(BPC.A(polyline.Points[c]));
                    }

                    var endPointParameter = MKF.A(polyline, polyEnd);

                    part1.Points.Add(endPointParameter);

                    var endPointBezier = PIF.A(bezierEnd, bezier);

                    part1.Points.Add(endPointBezier);

                    newPath.Subpaths.Add(KMF.A(part1));
                }
                var subpaths2 = BezierPathBridge.GetSubpathsFromParameter(bezierEnd, !forceEnding, bezier);
                for (int i = 0; i < subpaths2.Count; i++) {
                    newPath.Subpaths.Add(subpaths2[i]);
                }
                // The result is closed only when BezierUtil reports the Bézier as closed; the
                // polyline being closed does not set it.
                if (BezierUtil.IsBezierClosed(bezier)) {
                    newPath.Closed = true;
                }
                copiedShapes.Add(newPath);

                modified = true;

            } else if (BezierUtil.IsBezierClosed(bezier)) {
                modified = CopyWithClosedBezier(polyline, bezier, polyStart, polyEnd, bezierStart, bezierEnd, copiedShapes);
            } else {
                // Both open: the first path starts at the polyline vertex where its piece up to
                // polyStart begins, adds the Bézier point at bezierStart, and then continues with
                // the Bézier from bezierStart.
                IxtadorPath newPath = (IxtadorPath)KS.A(IxtadorShapeType.Path);

                IxtadorPoint firstPoint = null;
                if (forceBeginning) {
                    firstPoint = BPC.A(polyline.Points[0]);
                } else {
                    firstPoint = BPC.A(polyline.Points[polyline.Points.Count - 1]);
                }
                newPath.StartPoint = BPC.A(firstPoint);

                var part1 = GetPointsToParameter(polyStart, forceBeginning, polyline);
                var lastPointBezier = PIF.A(bezierStart, bezier);
                part1.Add(lastPointBezier);
                newPath.Subpaths.Add(XZD.A(part1));

                var subpaths = BezierPathBridge.GetSubpathsFromParameter(bezierStart, forceEnding, bezier);
                for (int i = 0; i < subpaths.Count; i++) {
                    newPath.Subpaths.Add(subpaths[i]);
                }
                copiedShapes.Add(newPath);

                var myNewPath = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                // The second path starts at the Bézier raw point chosen with the opposite flag,
                // runs the Bézier up to bezierEnd, and ends with the polyline piece from polyEnd,
                // prefixed by the Bézier point there.
                if (!forceEnding) {
                    firstPoint = BPC.A(bezier.Points[0]);
                } else {
                    firstPoint = BPC.A(bezier.Points[bezier.Points.Count - 1]);
                }
                myNewPath.StartPoint = BPC.A(firstPoint);

                var subpaths2 = BezierPathBridge.GetSubpathsToParameter(bezierEnd, !forceEnding, bezier);
                for (int i = 0; i < subpaths2.Count; i++) {
                    myNewPath.Subpaths.Add(subpaths2[i]);
                }

                var part2 = GetPointsFromParameter(polyEnd, !forceBeginning, polyline);
                var firstPointBezier = PIF.A(bezierEnd, bezier);
                part2.Insert(0, firstPointBezier);
                myNewPath.Subpaths.Add(XZD.A(part2));

                copiedShapes.Add(myNewPath);

                modified = true;
            }

            return modified;
        }

        /// <summary>
        /// Joins a polyline with an elliptical arc, given the two arc angles. For circles and
        /// ellipses, the arc piece comes from UZD.A with a computed sweep; other arcs use the
        /// EllipticalArcBridge arc helpers. A closed polyline gives one path, and an open polyline
        /// gives one path for circles and ellipses and two otherwise. Always returns true.
        /// </summary>
        public static bool CopyWithArc(IxtadorPolyline polyline, IxtadorEllipticalArc arc, PolylineParameter polyStart, PolylineParameter polyEnd,
           float arcStart, float arcEnd, List<IxtadorShape> copiedShapes) {
            bool forceBeginning = false;
            if (KJF.A(ref polyStart, polyEnd) <= 0) forceBeginning = true;

            // Circles and ellipses take the sweep branch; any other manipulator type uses the
            // arc-section helpers.
            if (HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Circle ||
                HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Ellipse) {
                if (polyline.IsClosed) {
                    IxtadorPath newPath = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                    // The KFE.A point for arcStart is both the path's start and, further down, the
                    // last point of the polyline subpath, so the path comes back to where the arc
                    // begins.
                    var startPoint = KFE.A(arcStart, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                    newPath.StartPoint = startPoint;

                    var arcPortion = arcStart;

                    // Sweep from arcStart to arcEnd: when TIB.A of the difference is below Pi, the
                    // difference is moved by a full turn against its sign. Example: arcStart 0.5
                    // and arcEnd 1.5 give 1.0, which becomes 1.0 - 6.283 = -5.283 when TIB.A(1.0)
                    // is below Pi; a difference of -1.0 would become 5.283.
                    float al = arcEnd - arcStart;
                    if (TIB.A(al) < Pi) {
                        if (al > 0) {
                            al = al - TwoPi;
                        } else {
                            al = al + TwoPi;
                        }
                    }

                    newPath.Subpaths.Add(UZD.A(arcPortion, al, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc)));

                    // now do the polyline part
                    var ls = new List<IxtadorPoint>();
                    // After the arc, the polyline subpath starts at the arcEnd point and then
                    // takes the piece from polyEnd and the piece up to polyStart. The two pieces
                    // use opposite flags, so together they cover the outer ends of the vertex
                    // list.
                    ls.Add(KFE.A(arcEnd, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc)));

                    var part2 = GetPointsFromParameter(polyEnd, !forceBeginning, polyline);
                    DUD.A(ls, part2);

                    var part3 = GetPointsToParameter(polyStart, forceBeginning, polyline);
                    DUD.A(ls, part3);

                    ls.Add(startPoint);
                    newPath.Subpaths.Add(XZD.A(ls));

                    copiedShapes.Add(newPath);
                } else {
                    IxtadorPath newPath = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                    // Open polyline: the path starts at the vertex where GetPointsToParameter
                    // begins, vertex 0 with forceBeginning and the last vertex otherwise.
                    var pathStart = polyline.Points[0];
                    if (!forceBeginning) {
                        pathStart = polyline.Points[polyline.Points.Count - 1];
                    }
                    newPath.StartPoint = pathStart;

                    var firstPart = new List<IxtadorPoint>();
                    var part1 = GetPointsToParameter(polyStart, forceBeginning, polyline);
                    DUD.A(firstPart, part1);
                    firstPart.Add(KFE.A(arcStart, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc)));
                    newPath.Subpaths.Add(XZD.A(firstPart));

                    var arcPortion = arcStart;

                    // Same sweep adjustment as in the closed-polyline branch.
                    float al = arcEnd - arcStart;
                    if (TIB.A(al) < Pi) {
                        if (al > 0) {
                            al = al - TwoPi;
                        } else {
                            al = al + TwoPi;
                        }
                    }

                    newPath.Subpaths.Add(UZD.A(arcPortion, al, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc)));

                    // now do the polyline part
                    var ls = new List<IxtadorPoint>();
                    // The path ends at the polyline's other end, reached through the piece from
                    // polyEnd.
                    ls.Add(KFE.A(arcEnd, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc)));
                    var part2 = GetPointsFromParameter(polyEnd, !forceBeginning, polyline);
                    DUD.A(ls, part2);
                    newPath.Subpaths.Add(XZD.A(ls));

                    copiedShapes.Add(newPath);
                }
            }
            else {
                // The IsInArcOrder result picks which side of the arc is kept; it decides the start angle
                // and is passed on, negated or as is, to the piece builders.
                var arc_section = EllipticalArcBridge.IsInArcOrder(arcStart, arcEnd, arc);

                IxtadorPath p_1 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                IxtadorPoint arc_portion = null;
                // arc_section picks the start angle FJC.A + CHC.A or FJC.A; the first arc piece
                // takes !arc_section and the closing piece takes arc_section, so the two pieces
                // get opposite flags.
                if (arc_section) {
                    arc_portion = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                } else {
                    arc_portion = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                }

                p_1.StartPoint = arc_portion;
                var s = EllipticalArcBridge.CreateArcToAngle(arcEnd, !arc_section, arc);
                p_1.Subpaths.Add(s);

                // Closed polyline: one path made of the arc piece to arcEnd, the polyline from the
                // arcEnd point around to the arcStart point, and the arc piece from arcStart.
                if (polyline.IsClosed) {
                    var ls = new List<IxtadorPoint>();

                    arc_portion = KFE.A(arcEnd, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                    ls.Add(arc_portion);

                    var pointsFromEnd = GetPointsFromParameter(polyEnd, !forceBeginning, polyline);
                    DUD.A(ls, pointsFromEnd);

                    var pointsToStart = GetPointsToParameter(polyStart, forceBeginning, polyline);
                    DUD.A(ls, pointsToStart);

                    arc_portion = KFE.A(arcStart, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                    ls.Add(arc_portion);

                    p_1.Subpaths.Add(XZD.A(ls));

                    var closingArc = EllipticalArcBridge.CreateArcFromAngle(arcStart, arc_section, arc);
                    p_1.Subpaths.Add(closingArc);

                    copiedShapes.Add(p_1);
                } else {
                    // Open polyline: p_1 keeps the arc piece and the polyline from polyEnd, while
                    // pip starts at the polyline vertex where the piece up to polyStart begins and
                    // ends with the arc piece from arcStart. Both are added, p_1 first.
                    var ls = new List<IxtadorPoint>();
                    arc_portion = KFE.A(arcEnd, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                    ls.Add(arc_portion);

                    var pointsFromEnd = GetPointsFromParameter(polyEnd, !forceBeginning, polyline);
                    DUD.A(ls, pointsFromEnd);

                    p_1.Subpaths.Add(XZD.A(ls));

                    var pip = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                    arc_portion = polyline.Points[0];
                    if (!forceBeginning) {
                        arc_portion = polyline.Points[polyline.Points.Count - 1];
                    }
                    pip.StartPoint = arc_portion;

                    var p1 = new List<IxtadorPoint>();
                    var pointsToStart = GetPointsToParameter(polyStart, forceBeginning, polyline);
                    DUD.A(p1, pointsToStart);

                    arc_portion = KFE.A(arcStart, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                    p1.Add(arc_portion);

                    pip.Subpaths.Add(XZD.A(p1));

                    var closingArc = EllipticalArcBridge.CreateArcFromAngle(arcStart, arc_section, arc);
                    pip.Subpaths.Add(closingArc);

                    copiedShapes.Add(p_1);
                    copiedShapes.Add(pip);
                }
            }

            return true;
        }

        /// <summary>
        /// Joins a polyline with an IxtadorPath. The path parameters are put in order first, with
        /// the polyline parameters swapped alongside them. Closed paths then go to
        /// CopyWithClosedPath, whose result is not used; open paths are handled here. Always
        /// returns true, including when nothing is added.
        /// </summary>
        public static bool CopyWithPath(IxtadorPolyline polyline, IxtadorPath aPath, PolylineParameter polyStart, PolylineParameter polyEnd,
            PathParameter pathStart, PathParameter pathEnd, List<IxtadorShape> copiedShapes) {
            var subpathList = new List<Subpath>();

            bool forceBeginning = false;
            // When BJF.A for the path pair is above zero, both pairs are swapped together so
            // pathStart stays matched with polyStart; forceBeginning is then taken from the
            // swapped polyline pair.
            if (BJF.A(ref pathStart, pathEnd) > 0) {
                PathParameter d = pathStart;
                pathStart = pathEnd;
                pathEnd = d;

                PolylineParameter temp = polyStart;
                polyStart = polyEnd;
                polyEnd = temp;
            }

            if (KJF.A(ref polyStart, polyEnd) <= 0) {
                forceBeginning = true;
            }

            if (aPath.IsClosed) {
                CopyWithClosedPath(polyline, aPath, polyStart, polyEnd, forceBeginning, pathStart, pathEnd, copiedShapes);
            } else {

                // lastEndPoint supplies the start point of the built paths; endPoint is passed by
                // ref to each PathBridge helper.
                IxtadorPoint lastEndPoint = OM.A();

                IxtadorPoint endPoint = OM.A();
                // The first part is the open path up to pathStart, requested with the flag true.
                RIF.A(subpathList, PathBridge.GetSubpathsToParameter(pathStart, true, aPath, ref endPoint));
                MM.A(lastEndPoint, endPoint);

                // Closed polyline: one path made of the path part up to pathStart, the polyline
                // run from GetClosedPolylinePoints, and the path part from pathEnd.
                if (polyline.IsClosed) {
                    var polyPath = XZD.A(GetClosedPolylinePoints(polyline, aPath, polyStart, polyEnd, forceBeginning, pathStart, pathEnd));

                    subpathList.Add(polyPath);

                    RIF.A(subpathList, PathBridge.GetSubpathsFromParameter(pathEnd, false, aPath, ref endPoint));

                    if (subpathList.Count > 0 && lastEndPoint != null) {

                        var path0 = (IxtadorPath)LKC.A(aPath);

                        path0.StartPoint = lastEndPoint;
                        path0.Subpaths.Clear();

                        for (var i = 0; i < subpathList.Count; i++) {
                            path0.Subpaths.Add(subpathList[i]);
                        }
                        copiedShapes.Add(path0);
                    }
                } else {
                    // Open polyline: two paths, or none when the vertex list is empty. The first
                    // is the path up to pathStart, followed by the polyline from the pathStart
                    // point to one polyline end. The second begins at the other end, reaches the
                    // pathEnd point, and continues with the path from pathEnd.
                    var multiSegmentPolyline = polyline.Points;
                    if (multiSegmentPolyline.Count > 0) {
                        // With forceBeginning the first half walks down to vertex 0 and the second
                        // half starts at the last vertex; the else branch reverses both.
                        if (forceBeginning) {
                            var firstHalf = new List<IxtadorPoint>();
                            var spStart = SIF.A(aPath, pathStart);
                            firstHalf.Add(spStart);

                            var ip1 = MKF.A(polyline, polyStart);
                            firstHalf.Add(ip1);

                            for (var i = polyStart.PointIndex; i >= 0; i--) {
                                firstHalf.Add(BPC.A(multiSegmentPolyline[i]));
                            }

                            var ps1 = XZD.A(firstHalf);
                            subpathList.Add(ps1);

                            var path0 = (IxtadorPath)LKC.A(aPath);
                            path0.Subpaths.Clear();

                            for (var i = 0; i < subpathList.Count; i++) {
                                path0.Subpaths.Add(subpathList[i]);
                            }

                            MM.A(path0.StartPoint, lastEndPoint);

                            copiedShapes.Add(path0);

                            var secondHalf = new List<IxtadorPoint>();

                            for (var i = multiSegmentPolyline.Count - 1; i > polyEnd.PointIndex; i--) {
                                secondHalf.Add(BPC.A(multiSegmentPolyline[i]));
                            }

                            var ip2 = MKF.A(polyline, polyEnd);
                            secondHalf.Add(ip2);

                            var spEnd = SIF.A(aPath, pathEnd);
                            secondHalf.Add(spEnd);

                            var secondSubpathList = new List<Subpath>();
                            var ps = XZD.A(secondHalf);
                            secondSubpathList.Add(ps);

                            RIF.A(secondSubpathList, PathBridge.GetSubpathsFromParameter(pathEnd, false, aPath, ref endPoint));

                            // lastEndPoint is set to the last vertex, where secondHalf begins,
                            // before it is used for the second path's start.
                            lastEndPoint = BPC.A(multiSegmentPolyline[multiSegmentPolyline.Count - 1]);
                            var path1 = (IxtadorPath)LKC.A(aPath);
                            path1.Subpaths.Clear();

                            for (var i = 0; i < secondSubpathList.Count; i++) {
                                path1.Subpaths.Add(secondSubpathList[i]);
                            }

                            MM.A(path1.StartPoint, lastEndPoint);

                            copiedShapes.Add(path1);
                        } else {
                            var firstHalf = new List<IxtadorPoint>();
                            var s_start_point = SIF.A(aPath, pathStart);
                            firstHalf.Add(s_start_point);

                            var ip = MKF.A(polyline, polyStart);
                            firstHalf.Add(ip);

                            for (var i = polyStart.PointIndex + 1; i < multiSegmentPolyline.Count; i++) {
                                firstHalf.Add(BPC.A(multiSegmentPolyline[i]));
                            }

                            var ps1 = XZD.A(firstHalf);
                            subpathList.Add(ps1);

                            var path0 = (IxtadorPath)LKC.A(aPath);
                            path0.Subpaths.Clear();

                            for (var i = 0; i < subpathList.Count; i++) {
                                path0.Subpaths.Add(subpathList[i]);
                            }
                            MM.A(path0.StartPoint, lastEndPoint);
                            copiedShapes.Add(path0);

                            var secondHalf = new List<IxtadorPoint>();
                            for (var i = 0; i <= polyEnd.PointIndex; i++) {
                                secondHalf.Add(BPC.A(multiSegmentPolyline[i]));
                            }

                            var ip1 = MKF.A(polyline, polyEnd);
                            secondHalf.Add(ip1);

                            var e_end_point = SIF.A(aPath, pathEnd);
                            secondHalf.Add(e_end_point);

                            var secondSubpathList = new List<Subpath>();
                            var ps = XZD.A(secondHalf);
                            secondSubpathList.Add(ps);

                            RIF.A(secondSubpathList, PathBridge.GetSubpathsFromParameter(pathEnd, false, aPath, ref endPoint));

                            // Here secondHalf begins at vertex 0, so that vertex supplies the
                            // second path's start.
                            lastEndPoint = BPC.A(multiSegmentPolyline[0]);

                            var path1 = (IxtadorPath)LKC.A(aPath);
                            path1.Subpaths.Clear();

                            for (var i = 0; i < secondSubpathList.Count; i++) {
                                path1.Subpaths.Add(secondSubpathList[i]);
                            }
                            MM.A(path1.StartPoint, lastEndPoint);

                            copiedShapes.Add(path1);
                        }
                    }
                }

            }
            return true;
        }
    }
}
