/*
 * Builds combined shapes that connect an elliptical arc to a path, to a Bezier path or to a second
 * arc, and joins a line or a polyline onto a polyline. Each joiner branches on an LKE side value,
 * which decides which ends meet and whether the arc comes before or after the other shape. It also
 * branches on a ClosingOption, which chooses between helper joins elsewhere in PKE and a fallback
 * that assembles a new path by hand. The fallback sets the path's start point with OEH.A and fills
 * its subpath list, bridging a gap with a two-point polyline link. Arc end points come from the
 * ellipse-point helper here, and the polyline–polyline join makes a line from two vertices of the
 * first polyline and passes it to the line–polyline join.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace A
{
    internal sealed partial class PKE
    {
        /// <summary>
        /// Joins an arc to a multi-subpath path and returns the joined path. It returns null when
        /// the path has too few subpaths or no side and closing combination matches. Subpaths go
        /// into a new list first. For the chosen side the method either keeps the helper join's
        /// result or rebuilds by hand. The arc is inserted by index for side 0 and the third side
        /// value, and appended after the path's subpaths for the other two.
        /// </summary>
        private static IxtadorShape A(IxtadorEllipticalArc arc, IxtadorPath path, LKE side, float tolerance, ClosingOption closing, DKE options)
        {
            // arcStart and arcEnd are the points at angle GEF.A(arc) and at that angle plus
            // DEF.A(arc). For example, 30 and 90 give points at angles 30 and 120, and a negative
            // DEF.A would put arcEnd at a smaller angle.
            IxtadorPoint arcStart = PKE.A(arc, GEF.A(arc));
            IxtadorPoint arcEnd = PKE.A(arc, GEF.A(arc) + DEF.A(arc));
            IxtadorPath result = null;
            // One link list serves every branch; only one side branch runs per call, so it holds
            // at most the two points of one link.
            List<IxtadorPoint> linkPoints = AIF.A();
            // When the subpath count is not above this threshold, nothing is built and null is
            // returned.
            if (MEH.A(IEH.A(path)) > YME.A(11356))
            {
                EllipticalArcSubpath arcSubpath;
                IxtadorPoint pathStart = HSG.A(path);
                // pathEnd comes from a subpath counted back from the end of the list; the two
                // appending branches start their link there.
                IxtadorPoint pathEnd = QEH.A(LEH.A(IEH.A(path), MEH.A(IEH.A(path)) - YME.A(11360)));
                // Subpaths from the starting offset onward pass through DFH.A into a new list. The
                // fallback edits this list with inserts, appends and replacements before SEH.A
                // attaches it.
                List<Subpath> subpaths = VEH.A();
                int index = YME.A(11364);
                while (index < MEH.A(IEH.A(path)))
                {
                    TEH.A(subpaths, DFH.A(LEH.A(IEH.A(path), index)));
                    index += YME.A(11368);
                }
                if ((int)side == 0)
                {
                    if ((int)closing == YME.A(11372))
                    {
                        result = PKE.A(arc, path, tolerance, (KKE)YME.A(11376));
                    }
                    // && binds tighter than ||, so the first two closing values always rebuild by
                    // hand, while the third does so only when the helper join above returned null.
                    if ((int)closing == YME.A(11380) || (int)closing == YME.A(11384) || (object)result == null && (int)closing == YME.A(11388))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11392));
                        arcSubpath = UEH.A(PKE.A(arc));
                        // When NEH.A reports 0 for the subpath read here, that subpath is reworked
                        // as a polyline that takes arcStart as an extra vertex, so no separate
                        // link is needed. Otherwise a two-point link from arcStart to pathStart is
                        // inserted.
                        if (NEH.A(LEH.A(IEH.A(path), YME.A(11396))) == 0)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)(object)dsf(path, YME.A(11400));
                            // The vertex goes into the polyline's points by index. The reworked
                            // polyline is stored back on the matching entry of subpaths, and the
                            // arc subpath is then placed by index with CFH.A rather than appended.
                            UZF.A(IAF.A(polyline), YME.A(11404), XGF.A(arcStart));
                            KEH.A(ZEH.A(subpaths, YME.A(11408)), polyline);
                            CFH.A(subpaths, YME.A(11412), arcSubpath);
                        }
                        else
                        {
                            NAF.A(linkPoints, XGF.A(arcStart));
                            NAF.A(linkPoints, XGF.A(pathStart));
                            PolylineSubpath link = JEH.A(linkPoints);
                            CFH.A(subpaths, YME.A(11416), link);
                            CFH.A(subpaths, YME.A(11420), arcSubpath);
                        }
                        // The result starts at arcEnd, so the arc subpath placed first has to lead
                        // from arcEnd to arcStart, where the polyline vertex or the link picks up.
                        OEH.A(result, XGF.A(arcEnd));
                        // SEH.A receives the list only after every insert, so the new path gets
                        // the subpaths in their final order.
                        SEH.A(result, subpaths);
                    }
                }
                else if ((int)side == YME.A(11424))
                {
                    // Mirror of side 0 at the far end of the path: subpaths are appended, the
                    // path's own start stays the start, and the WDH.A copy of the arc follows a
                    // connection from pathEnd to arcStart.
                    if ((int)closing == YME.A(11428))
                    {
                        result = PKE.A(arc, path, tolerance, (KKE)YME.A(11432));
                    }
                    if ((int)closing == YME.A(11436) || (int)closing == YME.A(11440) || (object)result == null && (int)closing == YME.A(11444))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11448));
                        arcSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(arc));
                        // Here the test and the polyline rework use the subpath counted back from
                        // the end, and AFH.A(subpaths) minus an offset finds the same entry in the
                        // new list. arcStart is appended to that polyline with NAF.A.
                        if (NEH.A(LEH.A(IEH.A(path), MEH.A(IEH.A(path)) - YME.A(11452))) == 0)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)(object)dsf(path, MEH.A(IEH.A(path)) - YME.A(11456));
                            NAF.A(IAF.A(polyline), XGF.A(arcStart));
                            KEH.A(ZEH.A(subpaths, AFH.A(subpaths) - YME.A(11460)), polyline);
                            TEH.A(subpaths, arcSubpath);
                        }
                        else
                        {
                            NAF.A(linkPoints, XGF.A(pathEnd));
                            NAF.A(linkPoints, XGF.A(arcStart));
                            PolylineSubpath link = JEH.A(linkPoints);
                            TEH.A(subpaths, link);
                            TEH.A(subpaths, arcSubpath);
                        }
                        // pathStart is the start because the path's subpaths come first and the
                        // arc is last.
                        OEH.A(result, XGF.A(pathStart));
                        SEH.A(result, subpaths);
                    }
                }
                else if ((int)side == YME.A(11464))
                {
                    // Same layout as side 0, but the arc is the WDH.A copy and its ends swap
                    // roles: the result starts at arcStart, and arcEnd is the point joined to
                    // pathStart or added to the polyline.
                    if ((int)closing == YME.A(11468))
                    {
                        result = PKE.A(arc, path, tolerance, (KKE)YME.A(11472));
                    }
                    if ((int)closing == YME.A(11476) || (int)closing == YME.A(11480) || (object)result == null && (int)closing == YME.A(11484))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11488));
                        arcSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(arc));
                        if (NEH.A(LEH.A(IEH.A(path), YME.A(11492))) == 0)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)(object)dsf(path, YME.A(11496));
                            UZF.A(IAF.A(polyline), YME.A(11500), XGF.A(arcEnd));
                            KEH.A(ZEH.A(subpaths, YME.A(11504)), polyline);
                            CFH.A(subpaths, YME.A(11508), arcSubpath);
                        }
                        else
                        {
                            NAF.A(linkPoints, XGF.A(arcEnd));
                            NAF.A(linkPoints, XGF.A(pathStart));
                            PolylineSubpath link = JEH.A(linkPoints);
                            CFH.A(subpaths, YME.A(11512), link);
                            CFH.A(subpaths, YME.A(11516), arcSubpath);
                        }
                        OEH.A(result, XGF.A(arcStart));
                        SEH.A(result, subpaths);
                    }
                }
                else if ((int)side == YME.A(11520))
                {
                    // Same layout as side 2, but the arc comes from PKE.A(arc) as in side 0, and
                    // the connection from pathEnd leads to arcEnd instead of arcStart.
                    if ((int)closing == YME.A(11524))
                    {
                        result = PKE.A(arc, path, tolerance, (KKE)YME.A(11528));
                    }
                    if ((int)closing == YME.A(11532) || (int)closing == YME.A(11536) || (object)result == null && (int)closing == YME.A(11540))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11544));
                        arcSubpath = UEH.A(PKE.A(arc));
                        if (NEH.A(LEH.A(IEH.A(path), MEH.A(IEH.A(path)) - YME.A(11548))) == 0)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)(object)dsf(path, MEH.A(IEH.A(path)) - YME.A(11552));
                            NAF.A(IAF.A(polyline), XGF.A(arcEnd));
                            KEH.A(ZEH.A(subpaths, AFH.A(subpaths) - YME.A(11556)), polyline);
                            TEH.A(subpaths, arcSubpath);
                        }
                        else
                        {
                            NAF.A(linkPoints, XGF.A(pathEnd));
                            NAF.A(linkPoints, XGF.A(arcEnd));
                            PolylineSubpath link = JEH.A(linkPoints);
                            TEH.A(subpaths, link);
                            TEH.A(subpaths, arcSubpath);
                        }
                        OEH.A(result, XGF.A(pathStart));
                        SEH.A(result, subpaths);
                    }
                }
            }
            // Null when the threshold or the side and closing combination excluded every branch.
            // Otherwise this is either the helper's join or the hand-built path.
            return result;
        }
        /// <summary>
        /// Joins an arc to a Bezier path by rebuilding it from the flat point list LSE.A returns,
        /// read as cubic segments. Any of the three listed closing values builds the result; no
        /// helper join is tried here. Other closing values, or too few points, give null.
        /// </summary>
        private static IxtadorShape A(IxtadorEllipticalArc arc, IxtadorBezierPath bezier, LKE side, ClosingOption closing, DKE options)
        {
            IxtadorPath result = null;
            // curvePoints is not changed; each branch reads a new list from EEH.A.
            IList<IxtadorPoint> curvePoints = LSE.A(bezier);
            List<IxtadorPoint> points;
            IxtadorPoint arcStart = PKE.A(arc, GEF.A(arc));
            IxtadorPoint arcEnd = PKE.A(arc, GEF.A(arc) + DEF.A(arc));
            if (BHF.A(curvePoints) > YME.A(11560))
            {
                IxtadorPoint control1;
                IxtadorPoint control2;
                IxtadorPoint endPoint;
                List<IxtadorPoint> linkPoints = AIF.A();
                if ((int)side == 0)
                {
                    if ((int)closing == YME.A(11564) || (int)closing == YME.A(11568) || (int)closing == YME.A(11572))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11576));
                        // This side passes the list through GEH.A before reading segments and side
                        // 1 does not; otherwise the two branches match, so point order is the only
                        // thing that separates them.
                        points = EEH.A(curvePoints);
                        GEH.A(points);
                        // Each pass reads four points at fixed offsets from index as start, two
                        // controls and end, then advances by the stride. The loop bound is the
                        // list length minus an offset, so the segment reads stay inside the list.
                        for (int index = YME.A(11580); index < LBF.A(points) - YME.A(11600); index += YME.A(11596))
                        {
                            IxtadorPoint startPoint = HAF.A(points, index);
                            control1 = HAF.A(points, index + YME.A(11584));
                            control2 = HAF.A(points, index + YME.A(11588));
                            endPoint = HAF.A(points, index + YME.A(11592));
                            BezierSubpath segment = REH.A(startPoint, control1, control2, endPoint);
                            HEH.A(IEH.A(result), segment);
                        }
                        // The start point is set after the segments are added. The link then runs
                        // from a point counted back from the list's end to arcStart, and the WDH.A
                        // copy of the arc closes the shape, so the result ends on the arc.
                        OEH.A(result, XGF.A(HAF.A(points, YME.A(11604))));
                        NAF.A(linkPoints, XGF.A(HAF.A(points, LBF.A(points) - YME.A(11608))));
                        NAF.A(linkPoints, XGF.A(arcStart));
                        PolylineSubpath link = JEH.A(linkPoints);
                        HEH.A(IEH.A(result), link);
                        EllipticalArcSubpath arcSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(arc));
                        HEH.A(IEH.A(result), arcSubpath);
                    }
                }
                else if ((int)side == YME.A(11612))
                {
                    if ((int)closing == YME.A(11616) || (int)closing == YME.A(11620) || (int)closing == YME.A(11624))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11628));
                        points = EEH.A(curvePoints);
                        // Same steps as side 0 on the list as EEH.A returns it.
                        for (int index = YME.A(11632); index < LBF.A(points) - YME.A(11652); index += YME.A(11648))
                        {
                            IxtadorPoint startPoint = HAF.A(points, index);
                            control1 = HAF.A(points, index + YME.A(11636));
                            control2 = HAF.A(points, index + YME.A(11640));
                            endPoint = HAF.A(points, index + YME.A(11644));
                            BezierSubpath segment = REH.A(startPoint, control1, control2, endPoint);
                            HEH.A(IEH.A(result), segment);
                        }
                        OEH.A(result, XGF.A(HAF.A(points, YME.A(11656))));
                        NAF.A(linkPoints, XGF.A(HAF.A(points, LBF.A(points) - YME.A(11660))));
                        NAF.A(linkPoints, XGF.A(arcStart));
                        PolylineSubpath link = JEH.A(linkPoints);
                        HEH.A(IEH.A(result), link);
                        EllipticalArcSubpath arcSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(arc));
                        HEH.A(IEH.A(result), arcSubpath);
                    }
                }
                else if ((int)side == YME.A(11664))
                {
                    // Arc-first order: the path starts at arcStart, runs the WDH.A copy of the
                    // arc, links arcEnd to a curve point read at a fixed index, then adds the
                    // Bezier segments after the link.
                    if ((int)closing == YME.A(11668) || (int)closing == YME.A(11672) || (int)closing == YME.A(11676))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11680));
                        OEH.A(result, XGF.A(arcStart));
                        EllipticalArcSubpath arcSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(arc));
                        HEH.A(IEH.A(result), arcSubpath);
                        points = EEH.A(curvePoints);
                        NAF.A(linkPoints, XGF.A(arcEnd));
                        NAF.A(linkPoints, XGF.A(HAF.A(points, YME.A(11684))));
                        PolylineSubpath link = JEH.A(linkPoints);
                        HEH.A(IEH.A(result), link);
                        for (int index = YME.A(11688); index < LBF.A(points) - YME.A(11708); index += YME.A(11704))
                        {
                            IxtadorPoint startPoint = HAF.A(points, index);
                            control1 = HAF.A(points, index + YME.A(11692));
                            control2 = HAF.A(points, index + YME.A(11696));
                            endPoint = HAF.A(points, index + YME.A(11700));
                            BezierSubpath segment = REH.A(startPoint, control1, control2, endPoint);
                            HEH.A(IEH.A(result), segment);
                        }
                    }
                }
                else if ((int)side == YME.A(11712))
                {
                    if ((int)closing == YME.A(11716) || (int)closing == YME.A(11720) || (int)closing == YME.A(11724))
                    {
                        result = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11728));
                        OEH.A(result, XGF.A(arcStart));
                        EllipticalArcSubpath arcSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(arc));
                        HEH.A(IEH.A(result), arcSubpath);
                        points = EEH.A(curvePoints);
                        // Only this arc-first side applies GEH.A, before the link's target point
                        // is read, so the link reaches whichever point GEH.A leaves at that index.
                        GEH.A(points);
                        NAF.A(linkPoints, XGF.A(arcEnd));
                        NAF.A(linkPoints, XGF.A(HAF.A(points, YME.A(11732))));
                        PolylineSubpath link = JEH.A(linkPoints);
                        HEH.A(IEH.A(result), link);
                        for (int index = YME.A(11736); index < LBF.A(points) - YME.A(11756); index += YME.A(11752))
                        {
                            IxtadorPoint startPoint = HAF.A(points, index);
                            control1 = HAF.A(points, index + YME.A(11740));
                            control2 = HAF.A(points, index + YME.A(11744));
                            endPoint = HAF.A(points, index + YME.A(11748));
                            BezierSubpath segment = REH.A(startPoint, control1, control2, endPoint);
                            HEH.A(IEH.A(result), segment);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Joins two arcs. For each side, depending on closing, it tries PKE.B and then PKE.A with
        /// a KKE end value, and it can build a fallback path of arc, link and arc. A helper result
        /// wins over the fallback when both exist.
        /// </summary>
        private static IxtadorShape D(IxtadorEllipticalArc first, IxtadorEllipticalArc second, LKE side, float tolerance, ClosingOption closing, DKE options)
        {
            IxtadorShape result = null;
            IxtadorPath path = null;
            // All four arc end points are computed first; each side branch links a different pair.
            IxtadorPoint firstStart = PKE.A(first, GEF.A(first));
            IxtadorPoint firstEnd = PKE.A(first, GEF.A(first) + DEF.A(first));
            IxtadorPoint secondStart = PKE.A(second, GEF.A(second));
            IxtadorPoint secondEnd = PKE.A(second, GEF.A(second) + DEF.A(second));
            List<IxtadorPoint> linkPoints = AIF.A();
            List<Subpath> subpaths = VEH.A();
            if ((int)side == 0)
            {
                if ((int)closing == YME.A(11760) || (int)closing == YME.A(11764))
                {
                    result = PKE.B(first, second, tolerance, (KKE)YME.A(11768));
                }
                // The second helper runs only when the first gave nothing or was not tried for
                // this closing value.
                if ((int)closing == YME.A(11772) || (int)closing == YME.A(11776))
                {
                    if ((object)result == null)
                    {
                        result = PKE.A(first, second, tolerance, (KKE)YME.A(11780));
                    }
                }
                // Because && binds tighter than ||, the first closing value always builds the
                // fallback, while the other two build it only when both helpers left result null.
                if ((int)closing == YME.A(11784) || ((int)closing == YME.A(11788) || (int)closing == YME.A(11792)) && (object)result == null)
                {
                    path = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11796));
                    OEH.A(path, XGF.A(firstEnd));
                    // A WDH.A copy of first gets the old end angle through HVF.A and the negated
                    // sweep through GVF.A. With GEF.A 30 and DEF.A 90, the copy gets 120 and -90.
                    // This matches a path that starts at firstEnd and a link that leaves from
                    // firstStart.
                    IxtadorEllipticalArc reversedArc = (IxtadorEllipticalArc)(object)WDH.A(first);
                    HVF.A(reversedArc, GEF.A(first) + DEF.A(first));
                    GVF.A(reversedArc, -DEF.A(first));
                    EllipticalArcSubpath firstSubpath = UEH.A(reversedArc);
                    TEH.A(subpaths, firstSubpath);
                    NAF.A(linkPoints, XGF.A(firstStart));
                    NAF.A(linkPoints, XGF.A(secondStart));
                    PolylineSubpath link = JEH.A(linkPoints);
                    TEH.A(subpaths, link);
                    EllipticalArcSubpath secondSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(second));
                    TEH.A(subpaths, secondSubpath);
                    SEH.A(path, subpaths);
                }
            }
            else if ((int)side == YME.A(11800))
            {
                if ((int)closing == YME.A(11804) || (int)closing == YME.A(11808))
                {
                    result = PKE.B(first, second, tolerance, (KKE)YME.A(11812));
                }
                if ((int)closing == YME.A(11816) || (int)closing == YME.A(11820))
                {
                    if ((object)result == null)
                    {
                        result = PKE.A(first, second, tolerance, (KKE)YME.A(11824));
                    }
                }
                if ((int)closing == YME.A(11828) || ((int)closing == YME.A(11832) || (int)closing == YME.A(11836)) && (object)result == null)
                {
                    path = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11840));
                    // Side 1 puts second first: second from its start, a link from secondEnd to
                    // firstStart, then first. Neither arc goes through WDH.A here.
                    OEH.A(path, XGF.A(secondStart));
                    EllipticalArcSubpath secondSubpath = UEH.A(second);
                    TEH.A(subpaths, secondSubpath);
                    NAF.A(linkPoints, XGF.A(secondEnd));
                    NAF.A(linkPoints, XGF.A(firstStart));
                    PolylineSubpath link = JEH.A(linkPoints);
                    TEH.A(subpaths, link);
                    EllipticalArcSubpath firstSubpath = UEH.A(first);
                    TEH.A(subpaths, firstSubpath);
                    SEH.A(path, subpaths);
                }
            }
            else if ((int)side == YME.A(11844))
            {
                if ((int)closing == YME.A(11848) || (int)closing == YME.A(11852))
                {
                    result = PKE.B(first, second, tolerance, (KKE)YME.A(11856));
                }
                if ((int)closing == YME.A(11860) || (int)closing == YME.A(11864))
                {
                    if ((object)result == null)
                    {
                        result = PKE.A(first, second, tolerance, (KKE)YME.A(11868));
                    }
                }
                if ((int)closing == YME.A(11872) || ((int)closing == YME.A(11876) || (int)closing == YME.A(11880)) && (object)result == null)
                {
                    path = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11884));
                    // Both arcs keep their direction: first from its start, a link from firstEnd
                    // to secondStart, then second.
                    OEH.A(path, XGF.A(firstStart));
                    EllipticalArcSubpath firstSubpath = UEH.A(first);
                    TEH.A(subpaths, firstSubpath);
                    NAF.A(linkPoints, XGF.A(firstEnd));
                    NAF.A(linkPoints, XGF.A(secondStart));
                    PolylineSubpath link = JEH.A(linkPoints);
                    TEH.A(subpaths, link);
                    EllipticalArcSubpath secondSubpath = UEH.A(second);
                    TEH.A(subpaths, secondSubpath);
                    SEH.A(path, subpaths);
                }
            }
            else if ((int)side == YME.A(11888))
            {
                if ((int)closing == YME.A(11892) || (int)closing == YME.A(11896))
                {
                    result = PKE.B(first, second, tolerance, (KKE)YME.A(11900));
                }
                if ((int)closing == YME.A(11904) || (int)closing == YME.A(11908))
                {
                    if ((object)result == null)
                    {
                        result = PKE.A(first, second, tolerance, (KKE)YME.A(11912));
                    }
                }
                if ((int)closing == YME.A(11916) || ((int)closing == YME.A(11920) || (int)closing == YME.A(11924)) && (object)result == null)
                {
                    path = (IxtadorPath)(object)PAF.A((IxtadorShapeType)YME.A(11928));
                    // Side 3 mirrors side 0 at the other end: first runs as a WDH.A copy, the link
                    // joins the two end points, and second is turned around the same way first is
                    // in side 0.
                    OEH.A(path, XGF.A(firstStart));
                    EllipticalArcSubpath firstSubpath = UEH.A((IxtadorEllipticalArc)(object)WDH.A(first));
                    TEH.A(subpaths, firstSubpath);
                    NAF.A(linkPoints, XGF.A(firstEnd));
                    NAF.A(linkPoints, XGF.A(secondEnd));
                    PolylineSubpath link = JEH.A(linkPoints);
                    TEH.A(subpaths, link);
                    IxtadorEllipticalArc reversedArc = (IxtadorEllipticalArc)(object)WDH.A(second);
                    HVF.A(reversedArc, GEF.A(second) + DEF.A(second));
                    GVF.A(reversedArc, -DEF.A(second));
                    EllipticalArcSubpath secondSubpath = UEH.A(reversedArc);
                    TEH.A(subpaths, secondSubpath);
                    SEH.A(path, subpaths);
                }
            }
            // The hand-built path is returned only when no helper gave a shape. path stays null
            // when no fallback ran, so the method can still return null.
            if ((object)result == null)
            {
                result = path;
            }
            return result;
        }
        /// <summary>
        /// Point on the arc's ellipse at the given angle. KEF.A gives one radius, IEF.A scales it
        /// to the other, MEF.A gives the center and BEF.A the rotation. If ZGF.A and YGF.A are
        /// cosine and sine, the terms match x = cx + a·cos t·cos φ − b·sin t·sin φ and y = cy +
        /// a·cos t·sin φ + b·sin t·cos φ.
        /// </summary>
        private static IxtadorPoint A(IxtadorEllipticalArc arc, float angle)
        {
            IxtadorPoint point = OAF.A();
            float radius = KEF.A(arc);
            // For example, a radius of 10 and an IEF.A value of 0.5 give a second radius of 5.
            float minorRadius = IEF.A(arc) * radius;
            JBF.A(point, (float)(TPE.A(MEF.A(arc)) + radius * ZGF.A(angle) * ZGF.A(BEF.A(arc)) - minorRadius * YGF.A(angle) * YGF.A(BEF.A(arc))));
            HBF.A(point, (float)(SPE.A(MEF.A(arc)) + radius * ZGF.A(angle) * YGF.A(BEF.A(arc)) + minorRadius * YGF.A(angle) * ZGF.A(BEF.A(arc))));
            // The third coordinate is copied from the center, so every point of the arc shares the
            // center's value.
            WQF.A(point, QPE.A(MEF.A(arc)));
            return point;
        }
        /// <summary>
        /// Joins a line to one end of a polyline and returns a new polyline that starts at one of
        /// the line's ends. The KKE end value picks which line end opens the result and which
        /// polyline end is used. The eight-argument PKE.A helper gets the line's ends in the chosen
        /// order, two polyline points from that end, the point list, and result by ref to extend.
        /// PKE.A(result, end, options) then finishes it.
        /// </summary>
        private static IxtadorPolyline A(IxtadorLine line, IxtadorPolyline polyline, float tolerance, DKE options, KKE end)
        {
            IxtadorPolyline result = null;
            // End 0 and the second value start at FDF.A(line); the last two values start at
            // HDF.A(line) and pass the line's ends to the helper in swapped order.
            if ((int)end == 0)
            {
                result = (IxtadorPolyline)(object)PAF.A((IxtadorShapeType)YME.A(11932));
                NAF.A(IAF.A(result), XGF.A(FDF.A(line)));
                List<IxtadorPoint> points = EEH.A(IAF.A(polyline));
                // The first and third branches read two polyline points at fixed indices and pass
                // the list unchanged. The second and fourth read two points counted back from
                // LBF.A and put the list through GEH.A first.
                PKE.A(HDF.A(line), FDF.A(line), HAF.A(IAF.A(polyline), YME.A(11936)), HAF.A(IAF.A(polyline), YME.A(11940)), points, tolerance, options, ref result);
            }
            else if ((int)end == YME.A(11944))
            {
                result = (IxtadorPolyline)(object)PAF.A((IxtadorShapeType)YME.A(11948));
                NAF.A(IAF.A(result), XGF.A(FDF.A(line)));
                List<IxtadorPoint> points = EEH.A(IAF.A(polyline));
                GEH.A(points);
                PKE.A(HDF.A(line), FDF.A(line), HAF.A(IAF.A(polyline), LBF.A(IAF.A(polyline)) - YME.A(11952)), HAF.A(IAF.A(polyline), LBF.A(IAF.A(polyline)) - YME.A(11956)), points, tolerance, options, ref result);
            }
            else if ((int)end == YME.A(11960))
            {
                result = (IxtadorPolyline)(object)PAF.A((IxtadorShapeType)YME.A(11964));
                NAF.A(IAF.A(result), XGF.A(HDF.A(line)));
                List<IxtadorPoint> points = EEH.A(IAF.A(polyline));
                PKE.A(FDF.A(line), HDF.A(line), HAF.A(IAF.A(polyline), YME.A(11968)), HAF.A(IAF.A(polyline), YME.A(11972)), points, tolerance, options, ref result);
            }
            else if ((int)end == YME.A(11976))
            {
                result = (IxtadorPolyline)(object)PAF.A((IxtadorShapeType)YME.A(11980));
                NAF.A(IAF.A(result), XGF.A(HDF.A(line)));
                List<IxtadorPoint> points = EEH.A(IAF.A(polyline));
                GEH.A(points);
                PKE.A(FDF.A(line), HDF.A(line), HAF.A(IAF.A(polyline), LBF.A(IAF.A(polyline)) - YME.A(11984)), HAF.A(IAF.A(polyline), LBF.A(IAF.A(polyline)) - YME.A(11988)), points, tolerance, options, ref result);
            }
            // Finishing runs for every end value, after whichever branch filled result.
            PKE.A(result, end, options);
            return result;
        }
        /// <summary>
        /// Joins two polylines by treating two vertices of first as a line and running the
        /// line–polyline join against second. It then splices the rest of first's vertices back
        /// into the result. Both polylines need more points than their thresholds, or null is
        /// returned.
        /// </summary>
        private static IxtadorPolyline A(IxtadorPolyline first, IxtadorPolyline second, float tolerance, DKE options, KKE end)
        {
            // line is a scratch shape; each branch overwrites its two end points from vertices of
            // first through YEH.A.
            IxtadorLine line = (IxtadorLine)(object)PAF.A((IxtadorShapeType)YME.A(11992));
            IxtadorPolyline result = null;
            List<IxtadorPoint> points = EEH.A(IAF.A(first));
            if (LBF.A(points) > YME.A(11996))
            {
                if (LBF.A(IAF.A(second)) > YME.A(12000))
                {
                    if ((int)end == 0)
                    {
                        // The first two branches take the line from fixed leading indices of
                        // first; the last two take it from points counted back from its end.
                        YEH.A(HDF.A(line), HAF.A(points, YME.A(12004)));
                        YEH.A(FDF.A(line), HAF.A(points, YME.A(12008)));
                        result = PKE.A(line, second, tolerance, options, (KKE)YME.A(12012));
                        // If the line join fails, result stays null and nothing is spliced.
                        if ((object)result != null)
                        {
                            // When first has more points than this threshold, EFH.A removes a
                            // range from the list and GEH.A is applied. DEH.A then inserts the
                            // remaining points into result's points at a fixed index, so the
                            // joined polyline carries the rest of first.
                            if (LBF.A(points) > YME.A(12016))
                            {
                                EFH.A(points, YME.A(12020), YME.A(12024));
                                GEH.A(points);
                                DEH.A(IAF.A(result), YME.A(12028), points);
                            }
                        }
                    }
                    else if ((int)end == YME.A(12032))
                    {
                        YEH.A(HDF.A(line), HAF.A(points, YME.A(12036)));
                        YEH.A(FDF.A(line), HAF.A(points, YME.A(12040)));
                        result = PKE.A(line, second, tolerance, options, (KKE)YME.A(12044));
                        if ((object)result != null)
                        {
                            if (LBF.A(points) > YME.A(12048))
                            {
                                EFH.A(points, YME.A(12052), YME.A(12056));
                                GEH.A(points);
                                DEH.A(IAF.A(result), YME.A(12060), points);
                            }
                        }
                    }
                    else if ((int)end == YME.A(12064))
                    {
                        YEH.A(HDF.A(line), HAF.A(points, LBF.A(points) - YME.A(12068)));
                        YEH.A(FDF.A(line), HAF.A(points, LBF.A(points) - YME.A(12072)));
                        result = PKE.A(line, second, tolerance, options, (KKE)YME.A(12076));
                        if ((object)result != null)
                        {
                            if (LBF.A(points) > YME.A(12080))
                            {
                                // At this end the removed range starts at an offset counted back
                                // from LBF.A, and the remaining points are inserted without
                                // passing through GEH.A.
                                EFH.A(points, LBF.A(points) - YME.A(12084), YME.A(12088));
                                DEH.A(IAF.A(result), YME.A(12092), points);
                            }
                        }
                    }
                    else if ((int)end == YME.A(12096))
                    {
                        YEH.A(HDF.A(line), HAF.A(points, LBF.A(points) - YME.A(12100)));
                        YEH.A(FDF.A(line), HAF.A(points, LBF.A(points) - YME.A(12104)));
                        result = PKE.A(line, second, tolerance, options, (KKE)YME.A(12108));
                        if ((object)result != null)
                        {
                            if (LBF.A(points) > YME.A(12112))
                            {
                                EFH.A(points, LBF.A(points) - YME.A(12116), YME.A(12120));
                                DEH.A(IAF.A(result), YME.A(12124), points);
                            }
                        }
                    }
                }
            }
            // Null when either polyline is too short, when end matches no branch, or when the line
            // join returned null.
            return result;
        }
    }
}
