/*
 * Cuts a gap into Bézier curves along two parallel lines and rejoins the cut ends with straight
 * two-point bridges, returning the pieces as new path shapes. CreateBridge is the entry point. A
 * curve bridged to itself goes through CutSingleBezierPath, its crossing search and the strip
 * builders. Any other shape goes through CutAcrossShapes, which finds crossings on both shapes and
 * hands them to the matching bridge helper or to this class's curve-to-curve and curve-to-path
 * cutters. Every cutter reads the point list as cubic segments, where segment n uses points 3n to
 * 3n+3, splits the end segments with SplitHalfEndingAtT, and chains whole segments, split halves
 * and bridges into each piece. Pieces are only appended to the caller's result list.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Holds no fields, so every call works only on its arguments, its locals and the caller's
    /// result list.
    /// </summary>
    internal sealed class BezierPathBridge
    {
        /// <summary>
        /// The private constructor is the only constructor, so no instances can be created and
        /// every member is reached through the class name.
        /// </summary>
        private BezierPathBridge()
        {
        }

        /// <summary>
        /// Returns the flag from whichever cutter it calls and appends pieces to result without
        /// clearing it. A true return does not by itself promise that a piece was added.
        /// </summary>
        public static bool CreateBridge(IxtadorBezierPath bezierPath, IxtadorShape otherShape, IxtadorPoint startPoint, IxtadorPoint endPoint, float offset, List<IxtadorShape> result)
        {
            bool cut = false;
            // This is a reference comparison. Only the very same object takes the single-curve
            // path; an equal but separate shape goes through CutAcrossShapes.
            if (bezierPath == otherShape)
            {
                cut = BezierPathBridge.CutSingleBezierPath(bezierPath, startPoint, endPoint, offset, result);
            }
            else
            {
                cut = BezierPathBridge.CutAcrossShapes(bezierPath, otherShape, startPoint, endPoint, offset, result);
            }
            return cut;
        }

        private static bool CutAcrossShapes(IxtadorBezierPath bezierPath, IxtadorShape otherShape, IxtadorPoint startPoint, IxtadorPoint endPoint, float offset, List<IxtadorShape> result)
        {
            bool cut = false;
            // Both parallels come from the same start and end points with offsets of opposite
            // sign. Every crossing search below uses this one pair, so the curve and the other
            // shape are cut along identical lines.
            LineEquation leftParallel = LIF.A(startPoint, endPoint, offset);
            LineEquation rightParallel = LIF.A(startPoint, endPoint, -offset);
            BezierParameter leftCrossing;
            BezierParameter rightCrossing;
            // The curve's crossings are looked for near startPoint, and the other shape's near
            // endPoint in each branch below. If the curve yields none, no branch runs and false is
            // returned.
            if (BezierPathBridge.TryGetBridgeParameters(bezierPath, startPoint, leftParallel, rightParallel, out leftCrossing, out rightCrossing))
            {
                // Each branch compares XR.A(otherShape) with one IxtadorShapeType value. A value
                // not listed here, or a failed lookup on the other shape, leaves cut false and
                // result untouched.
                if (XR.A(otherShape) == IxtadorShapeType.Line)
                {
                    IxtadorLine line = (IxtadorLine) otherShape;
                    float lineStart;
                    float lineEnd;
                    if (LineBridge.TryGetBridgeValues(line, leftParallel, rightParallel, out lineStart, out lineEnd))
                    {
                        // The curve's left and right crossings are passed together with the line's
                        // pair in the same left-then-right order, so the bridge ends match up
                        // across the two shapes.
                        cut = LineBridge.CopyWithBezier(line, bezierPath, lineStart, lineEnd, leftCrossing, rightCrossing, result);
                    }
                }
                else if (XR.A(otherShape) == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline polyline = (IxtadorPolyline) otherShape;
                    PolylineParameter polylineStart;
                    PolylineParameter polylineEnd;
                    // The polyline's crossing parameters are looked for near endPoint, mirroring
                    // the curve's lookup near startPoint above.
                    if (PolylineBridge.TryGetBridgeParameters(polyline, endPoint, leftParallel, rightParallel, out polylineStart, out polylineEnd))
                    {
                        cut = PolylineBridge.CopyWithBezier(polyline, bezierPath, polylineStart, polylineEnd, leftCrossing, rightCrossing, result);
                    }
                }
                else if (XR.A(otherShape) == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc) otherShape;
                    float arcStart;
                    float arcEnd;
                    // For an elliptical arc the crossing values come out as two floats, which the
                    // arc helper takes as its own bridge ends.
                    if (EllipticalArcBridge.TryGetBridgeAngles(arc, endPoint, leftParallel, rightParallel, out arcStart, out arcEnd))
                    {
                        cut = EllipticalArcBridge.BridgeArcToBezier(arc, bezierPath, arcStart, arcEnd, leftCrossing, rightCrossing, result);
                    }
                }
                else if (XR.A(otherShape) == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath otherBezierPath = (IxtadorBezierPath) otherShape;
                    BezierParameter otherStart;
                    BezierParameter otherEnd;
                    // The second curve reuses this class's own TryGetBridgeParameters, this time
                    // around endPoint.
                    if (BezierPathBridge.TryGetBridgeParameters(otherBezierPath, endPoint, leftParallel, rightParallel, out otherStart, out otherEnd))
                    {
                        // Both curves go to CutAcrossBezierPaths, which also handles the cases
                        // where either curve or both are closed.
                        cut = BezierPathBridge.CutAcrossBezierPaths(bezierPath, otherBezierPath, leftCrossing, rightCrossing, otherStart, otherEnd, result);
                    }
                }
                else if (XR.A(otherShape) == IxtadorShapeType.Path)
                {
                    IxtadorPath path = (IxtadorPath) otherShape;
                    PathParameter pathStart;
                    PathParameter pathEnd;
                    if (PathBridge.TryGetBridgeParameters(path, endPoint, leftParallel, rightParallel, out pathStart, out pathEnd))
                    {
                        // Path targets go through the public CutAcrossPath, which may swap both
                        // crossing pairs before it cuts.
                        cut = BezierPathBridge.CutAcrossPath(bezierPath, path, leftCrossing, rightCrossing, pathStart, pathEnd, result);
                    }
                }
            }
            return cut;
        }

        /// <summary>
        /// Joins two curves cut by the same pair of parallels. firstStart and firstEnd lie on the
        /// first curve, and secondStart and secondEnd on the second. A closed curve goes to
        /// CutAcrossClosedBezierPath, which builds one piece; two open curves produce two pieces.
        /// </summary>
        private static bool CutAcrossBezierPaths(IxtadorBezierPath first, IxtadorBezierPath second, BezierParameter firstStart, BezierParameter firstEnd, BezierParameter secondStart, BezierParameter secondEnd, List<IxtadorShape> result)
        {
            bool cut = false;
            bool firstForward = false;
            // A non-positive QIF.A result for start against end sets the forward flag. The flag
            // then picks which end of the curve each piece begins from and which way the sub-walks
            // run.
            if (QIF.A(ref firstStart, firstEnd) <= 0)
            {
                firstForward = true;
            }
            bool secondForward = false;
            if (QIF.A(ref secondStart, secondEnd) <= 0)
            {
                secondForward = true;
            }
            // DSD.A is checked on each curve. When it holds for both, the pair is passed
            // unchanged, and only this branch may apply MHE.A(…, true) afterwards, when
            // ON.A(result) is 1 and MN.A(result, 0) has type Path.
            if (DSD.A(first) && DSD.A(second))
            {
                cut = BezierPathBridge.CutAcrossClosedBezierPath(first, second, firstStart, firstEnd, secondStart, secondEnd, result);
                if (ON.A(result) == 1)
                {
                    if (XR.A(MN.A(result, 0)) == IxtadorShapeType.Path)
                    {
                        MHE.A((IxtadorPath) MN.A(result, 0), true);
                    }
                }
            }
            else if (DSD.A(first))
            {
                // CutAcrossClosedBezierPath takes the DSD.A curve as its second argument, so here
                // the curves are swapped and their parameter pairs are swapped with them to keep
                // each pair with its own curve.
                cut = BezierPathBridge.CutAcrossClosedBezierPath(second, first, secondStart, secondEnd, firstStart, firstEnd, result);
            }
            else if (DSD.A(second))
            {
                cut = BezierPathBridge.CutAcrossClosedBezierPath(first, second, firstStart, firstEnd, secondStart, secondEnd, result);
            }
            else
            {
                // Two open curves give two pieces. The first runs from an end of the first curve,
                // across the start bridge, and along the second curve. The second runs from an end
                // of the second curve, across the end bridge, and along the first curve.
                cut = true;
                IxtadorPath firstPiece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                IxtadorPoint startPoint = null;
                // The piece starts at the first point when forward and at the last point
                // otherwise. This is the end that GetSubpathsToParameter walks away from, so the
                // origin and the first subpath join.
                if (firstForward)
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(first), 0));
                }
                else
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(first), YJC.A(AKC.A(first)) - 1));
                }
                CAE.A(firstPiece, BPC.A(startPoint));
                // This is the part of the first curve leading up to firstStart, walked in the
                // direction given by firstForward.
                List<BezierSubpath> firstLeading = BezierPathBridge.GetSubpathsToParameter(firstStart, firstForward, first);
                for (int i = 0; i < MIF.A(firstLeading); i++)
                {
                    NIF.A(UKC.A(firstPiece), OIF.A(firstLeading, i));
                }
                // Each bridge is a two-point polyline. Its first point is on the curve being left,
                // and its second point is on the curve being joined.
                List<IxtadorPoint> startBridge = CPC.A();
                IxtadorPoint firstStartPoint = PIF.A(firstStart, first);
                APC.A(startBridge, firstStartPoint);
                IxtadorPoint secondStartPoint = PIF.A(secondStart, second);
                APC.A(startBridge, secondStartPoint);
                NIF.A(UKC.A(firstPiece), XZD.A(startBridge));
                // This continues along the second curve from secondStart, which is where the start
                // bridge ended.
                List<BezierSubpath> secondLeading = BezierPathBridge.GetSubpathsFromParameter(secondStart, secondForward, second);
                for (int i = 0; i < MIF.A(secondLeading); i++)
                {
                    NIF.A(UKC.A(firstPiece), OIF.A(secondLeading, i));
                }
                IxtadorPath secondPiece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                // The condition is inverted compared with the first piece, because the second
                // piece walks the second curve with !secondForward.
                if (!secondForward)
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(second), 0));
                }
                else
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(second), YJC.A(AKC.A(second)) - 1));
                }
                CAE.A(secondPiece, BPC.A(startPoint));
                // This runs along the second curve up to secondEnd, ending where the end bridge
                // begins.
                List<BezierSubpath> secondTrailing = BezierPathBridge.GetSubpathsToParameter(secondEnd, !secondForward, second);
                for (int i = 0; i < MIF.A(secondTrailing); i++)
                {
                    NIF.A(UKC.A(secondPiece), OIF.A(secondTrailing, i));
                }
                List<IxtadorPoint> endBridge = CPC.A();
                IxtadorPoint secondEndPoint = PIF.A(secondEnd, second);
                APC.A(endBridge, secondEndPoint);
                IxtadorPoint firstEndPoint = PIF.A(firstEnd, first);
                APC.A(endBridge, firstEndPoint);
                NIF.A(UKC.A(secondPiece), XZD.A(endBridge));
                // This leaves the first curve at firstEnd, with the direction flipped so the walk
                // heads away from the gap between the crossings.
                List<BezierSubpath> firstTrailing = BezierPathBridge.GetSubpathsFromParameter(firstEnd, !firstForward, first);
                for (int i = 0; i < MIF.A(firstTrailing); i++)
                {
                    NIF.A(UKC.A(secondPiece), OIF.A(firstTrailing, i));
                }
                // The pieces are appended in this order, after any entries result already holds.
                ES.A(result, firstPiece);
                ES.A(result, secondPiece);
            }
            return cut;
        }

        /// <summary>
        /// Cuts a closed curve, passed as second, together with another curve into one piece. The
        /// piece runs along the other curve to firstStart, crosses to secondStart, follows the
        /// closed curve to secondEnd, crosses back to firstEnd, and continues along the other
        /// curve. It returns true on every path through the body, even when a split check skips a
        /// half.
        /// </summary>
        private static bool CutAcrossClosedBezierPath(IxtadorBezierPath first, IxtadorBezierPath second, BezierParameter firstStart, BezierParameter firstEnd, BezierParameter secondStart, BezierParameter secondEnd, List<IxtadorShape> result)
        {
            bool firstForward = false;
            if (QIF.A(ref firstStart, firstEnd) <= 0)
            {
                firstForward = true;
            }
            IxtadorPoint startPoint = null;
            if (firstForward)
            {
                startPoint = BPC.A(ZJC.A(AKC.A(first), 0));
            }
            else
            {
                startPoint = BPC.A(ZJC.A(AKC.A(first), YJC.A(AKC.A(first)) - 1));
            }
            bool secondForward = false;
            if (QIF.A(ref secondStart, secondEnd) <= 0)
            {
                secondForward = true;
            }
            // This is the index of the last cubic segment. With 10 from YJC.A it is 10 / 3 − 1 =
            // 2, so the segments use points 0–3, 3–6 and 6–9.
            int lastSegment = YJC.A(AKC.A(second)) / 3 - 1;
            IList<IxtadorPoint> points = AKC.A(second);
            // The first special case is a start crossing in segment 0 and an end crossing in the
            // last segment. The closed curve is then walked from the start split through the inner
            // segments to the end split.
            if (NJC.A(ref secondStart) == 0 && NJC.A(ref secondEnd) == lastSegment)
            {
                IxtadorPath piece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                CAE.A(piece, BPC.A(startPoint));
                List<BezierSubpath> leading = BezierPathBridge.GetSubpathsToParameter(firstStart, firstForward, first);
                for (int i = 0; i < MIF.A(leading); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(leading, i));
                }
                List<IxtadorPoint> startBridge = CPC.A();
                APC.A(startBridge, PIF.A(firstStart, first));
                APC.A(startBridge, PIF.A(secondStart, second));
                NIF.A(UKC.A(piece), XZD.A(startBridge));
                // Segment n begins at point 3n. The four points copied below are that segment's
                // end and control points.
                int index = NJC.A(ref secondStart) * 3;
                List<IxtadorPoint> segment = CPC.A();
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                // With firstHalf false the result runs from the segment's end back to the split
                // point.
                List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref secondStart), false);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                // This adds only the inner segments. With 10 points and index 0, j starts at 3 and
                // 3 < 4 adds points 3–6; j = 6 stops, leaving the last segment to the split below.
                for (int j = index + 3; j < YJC.A(points) - 6; j += 3)
                {
                    NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, j), ZJC.A(points, j + 1), ZJC.A(points, j + 2), ZJC.A(points, j + 3)));
                }
                index = NJC.A(ref secondEnd) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                // Here the last segment is cut with firstHalf true, giving its part from its first
                // point up to secondEnd.
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref secondEnd), true);
                if (ZIC.A(split) == 4)
                {
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                // The end bridge is the reverse of the start bridge: from the closed curve back to
                // the other curve.
                List<IxtadorPoint> endBridge = CPC.A();
                APC.A(endBridge, PIF.A(secondEnd, second));
                APC.A(endBridge, PIF.A(firstEnd, first));
                NIF.A(UKC.A(piece), XZD.A(endBridge));
                List<BezierSubpath> trailing = BezierPathBridge.GetSubpathsFromParameter(firstEnd, !firstForward, first);
                for (int i = 0; i < MIF.A(trailing); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(trailing, i));
                }
                ES.A(result, piece);
            }
            else if (NJC.A(ref secondStart) == lastSegment && NJC.A(ref secondEnd) == 0)
            {
                // The second special case is a start crossing in the last segment and an end
                // crossing in segment 0. The inner segments are then walked backwards.
                IxtadorPath piece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                CAE.A(piece, BPC.A(startPoint));
                List<BezierSubpath> leading = BezierPathBridge.GetSubpathsToParameter(firstStart, firstForward, first);
                for (int i = 0; i < MIF.A(leading); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(leading, i));
                }
                List<IxtadorPoint> startBridge = CPC.A();
                APC.A(startBridge, PIF.A(firstStart, first));
                APC.A(startBridge, PIF.A(secondStart, second));
                NIF.A(UKC.A(piece), XZD.A(startBridge));
                int index = NJC.A(ref secondStart) * 3;
                List<IxtadorPoint> segment = CPC.A();
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                // The last segment is cut with firstHalf true here, which is the opposite of the
                // first special case.
                List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref secondStart), true);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                // The points are read in descending order. With 10 points the index is 6, so j = 6
                // adds points 6, 5, 4, 3 and j = 3 stops before segment 0, which is split below.
                for (int j = index; j >= 6; j -= 3)
                {
                    NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, j), ZJC.A(points, j - 1), ZJC.A(points, j - 2), ZJC.A(points, j - 3)));
                }
                index = NJC.A(ref secondEnd) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                // Segment 0 is cut with firstHalf false, giving its part from its last point back
                // to secondEnd.
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref secondEnd), false);
                if (ZIC.A(split) == 4)
                {
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                List<IxtadorPoint> endBridge = CPC.A();
                APC.A(endBridge, PIF.A(secondEnd, second));
                APC.A(endBridge, PIF.A(firstEnd, first));
                NIF.A(UKC.A(piece), XZD.A(endBridge));
                List<BezierSubpath> trailing = BezierPathBridge.GetSubpathsFromParameter(firstEnd, !firstForward, first);
                for (int i = 0; i < MIF.A(trailing); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(trailing, i));
                }
                ES.A(result, piece);
            }
            else
            {
                // In every other case the closed curve is walked by the general helpers: from
                // secondStart in the direction secondForward, then up to secondEnd in the opposite
                // direction.
                IxtadorPath piece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                CAE.A(piece, BPC.A(startPoint));
                List<BezierSubpath> leading = BezierPathBridge.GetSubpathsToParameter(firstStart, firstForward, first);
                for (int i = 0; i < MIF.A(leading); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(leading, i));
                }
                List<IxtadorPoint> startBridge = CPC.A();
                APC.A(startBridge, PIF.A(firstStart, first));
                APC.A(startBridge, PIF.A(secondStart, second));
                NIF.A(UKC.A(piece), XZD.A(startBridge));
                List<BezierSubpath> around = BezierPathBridge.GetSubpathsFromParameter(secondStart, secondForward, second);
                for (int i = 0; i < MIF.A(around); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(around, i));
                }
                List<BezierSubpath> back = BezierPathBridge.GetSubpathsToParameter(secondEnd, !secondForward, second);
                for (int i = 0; i < MIF.A(back); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(back, i));
                }
                List<IxtadorPoint> endBridge = CPC.A();
                APC.A(endBridge, PIF.A(secondEnd, second));
                APC.A(endBridge, PIF.A(firstEnd, first));
                NIF.A(UKC.A(piece), XZD.A(endBridge));
                List<BezierSubpath> trailing = BezierPathBridge.GetSubpathsFromParameter(firstEnd, !firstForward, first);
                for (int i = 0; i < MIF.A(trailing); i++)
                {
                    NIF.A(UKC.A(piece), OIF.A(trailing, i));
                }
                ES.A(result, piece);
            }
            // This method has no failing branch, so callers always get true back.
            return true;
        }

        /// <summary>
        /// Cuts a curve against a closed path. When DSD.A holds for the curve, the piece starts
        /// where the closed-curve walk ends, crosses to pathEnd, follows the path round to
        /// pathStart, and MHE.A is applied with true. Otherwise an open curve is walked from its
        /// far end to bezierEnd, joined to the path round to pathStart, and bridged back onto the
        /// curve at bezierStart.
        /// </summary>
        private static bool CutBezierAcrossClosedPath(IxtadorBezierPath bezierPath, IxtadorPath path, BezierParameter bezierStart, BezierParameter bezierEnd, PathParameter pathStart, PathParameter pathEnd, bool forward, List<IxtadorShape> result)
        {
            bool cut = false;
            if (DSD.A(bezierPath))
            {
                cut = true;
                IxtadorPoint currentPoint = OM.A();
                IxtadorPoint startPoint = OM.A();
                List<Subpath> subpaths = GAE.A();
                // CollectClosedBezierSubpaths also writes currentPoint through its ref argument,
                // and that value is copied into startPoint on the next line.
                RIF.A(subpaths, BezierPathBridge.CollectClosedBezierSubpaths(bezierPath, bezierStart, bezierEnd, forward, ref currentPoint));
                MM.A(startPoint, currentPoint);
                List<IxtadorPoint> endBridge = CPC.A();
                APC.A(endBridge, PIF.A(bezierEnd, bezierPath));
                APC.A(endBridge, SIF.A(path, pathEnd));
                // The end bridge goes from the curve at bezierEnd to the path at pathEnd.
                TZD.A(subpaths, XZD.A(endBridge));
                // The path walk passes currentPoint by ref, so each PathBridge call continues from
                // the point where the previous one left it.
                RIF.A(subpaths, PathBridge.GetSubpathsFromParameter(pathEnd, false, path, ref currentPoint));
                // The subpath held in closing is placed between the walk past pathEnd and the walk
                // up to pathStart, joining the two ends of the closed path.
                Subpath closing = TIF.A(RKC.A(path, SKC.A(UKC.A(path))));
                TZD.A(subpaths, closing);
                RIF.A(subpaths, PathBridge.GetSubpathsToParameter(pathStart, true, path, ref currentPoint));
                if (WZD.A(subpaths) > 0 && startPoint != null)
                {
                    // The piece is built from the path with LKC.A, not created through KS.A. Its
                    // origin is set from startPoint, and IHE.A is called on its subpath list
                    // before the new subpaths are added.
                    IxtadorPath piece = (IxtadorPath) LKC.A(path);
                    MM.A(VOC.A(piece), startPoint);
                    IHE.A(UKC.A(piece));
                    MHE.A(piece, true);
                    for (int i = 0; i < WZD.A(subpaths); i++)
                    {
                        NIF.A(UKC.A(piece), VZD.A(subpaths, i));
                    }
                    ES.A(result, piece);
                }
            }
            else
            {
                cut = true;
                IxtadorPoint currentPoint = OM.A();
                List<Subpath> subpaths = GAE.A();
                IxtadorPoint startPoint = OM.A();
                // When forward, the piece starts at the curve's last point; otherwise it starts at
                // the first point. This matches the walk toward bezierEnd that uses !forward.
                if (forward)
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(bezierPath), YJC.A(AKC.A(bezierPath)) - 1));
                }
                else
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(bezierPath), 0));
                }
                // This walks from the chosen end of the curve up to bezierEnd, so the first
                // subpath begins at startPoint.
                RIF.A(subpaths, BezierPathBridge.GetSubpathsToParameter(bezierEnd, !forward, bezierPath));
                List<IxtadorPoint> endBridge = CPC.A();
                APC.A(endBridge, PIF.A(bezierEnd, bezierPath));
                APC.A(endBridge, SIF.A(path, pathEnd));
                TZD.A(subpaths, XZD.A(endBridge));
                RIF.A(subpaths, PathBridge.GetSubpathsFromParameter(pathEnd, false, path, ref currentPoint));
                Subpath closing = TIF.A(RKC.A(path, SKC.A(UKC.A(path))));
                TZD.A(subpaths, closing);
                RIF.A(subpaths, PathBridge.GetSubpathsToParameter(pathStart, true, path, ref currentPoint));
                // The start bridge leaves the path at pathStart and rejoins the curve at
                // bezierStart, closing the loop back onto the curve.
                List<IxtadorPoint> startBridge = CPC.A();
                APC.A(startBridge, SIF.A(path, pathStart));
                APC.A(startBridge, PIF.A(bezierStart, bezierPath));
                TZD.A(subpaths, XZD.A(startBridge));
                // This continues along the curve from bezierStart, in the same direction as
                // forward.
                RIF.A(subpaths, BezierPathBridge.GetSubpathsFromParameter(bezierStart, forward, bezierPath));
                if (WZD.A(subpaths) > 0 && startPoint != null)
                {
                    IxtadorPath piece = (IxtadorPath) LKC.A(path);
                    MM.A(VOC.A(piece), startPoint);
                    IHE.A(UKC.A(piece));
                    MHE.A(piece, false);
                    for (int i = 0; i < WZD.A(subpaths); i++)
                    {
                        NIF.A(UKC.A(piece), VZD.A(subpaths, i));
                    }
                    ES.A(result, piece);
                }
            }
            return cut;
        }

        /// <summary>
        /// Cuts a closed curve against an open path into one piece. The piece runs along the path
        /// to pathStart, bridges to bezierStart, follows the closed curve to bezierEnd, bridges to
        /// pathEnd, and continues along the rest of the path. cut starts as true and is never
        /// changed.
        /// </summary>
        private static bool CutClosedBezierAcrossPath(IxtadorBezierPath bezierPath, IxtadorPath path, BezierParameter bezierStart, BezierParameter bezierEnd, PathParameter pathStart, PathParameter pathEnd, bool forward, List<IxtadorShape> result)
        {
            bool cut = true;
            IxtadorPoint currentPoint = OM.A();
            IxtadorPoint startPoint = OM.A();
            List<Subpath> subpaths = GAE.A();
            // The path walk comes first, so currentPoint after this call becomes the start point
            // of the piece.
            RIF.A(subpaths, PathBridge.GetSubpathsToParameter(pathStart, true, path, ref currentPoint));
            MM.A(startPoint, currentPoint);
            List<IxtadorPoint> startBridge = CPC.A();
            APC.A(startBridge, SIF.A(path, pathStart));
            APC.A(startBridge, PIF.A(bezierStart, bezierPath));
            TZD.A(subpaths, XZD.A(startBridge));
            // The curve walk continues from the same currentPoint, which
            // CollectClosedBezierSubpaths updates through ref.
            RIF.A(subpaths, BezierPathBridge.CollectClosedBezierSubpaths(bezierPath, bezierStart, bezierEnd, forward, ref currentPoint));
            List<IxtadorPoint> endBridge = CPC.A();
            APC.A(endBridge, PIF.A(bezierEnd, bezierPath));
            APC.A(endBridge, SIF.A(path, pathEnd));
            TZD.A(subpaths, XZD.A(endBridge));
            RIF.A(subpaths, PathBridge.GetSubpathsFromParameter(pathEnd, false, path, ref currentPoint));
            // If no subpaths were gathered, nothing is appended, but true is still returned.
            if (WZD.A(subpaths) > 0 && startPoint != null)
            {
                IxtadorPath piece = (IxtadorPath) LKC.A(path);
                MM.A(VOC.A(piece), startPoint);
                IHE.A(UKC.A(piece));
                MHE.A(piece, false);
                for (int i = 0; i < WZD.A(subpaths); i++)
                {
                    NIF.A(UKC.A(piece), VZD.A(subpaths, i));
                }
                ES.A(result, piece);
            }
            return cut;
        }

        /// <summary>
        /// Builds the closed curve's segments between start and end with BuildClosedBezierSegments,
        /// then passes them to SubpathChainReverser.Reverse. Callers get the chain Reverse returns,
        /// not the list in build order.
        /// </summary>
        private static IList<Subpath> CollectClosedBezierSubpaths(IxtadorBezierPath bezierPath, BezierParameter start, BezierParameter end, bool forward, ref IxtadorPoint startPoint)
        {
            IxtadorPoint endPoint = OM.A();
            List<Subpath> subpaths = GAE.A();
            // BuildClosedBezierSegments sets startPoint through ref to the first point of the
            // split it builds first.
            RIF.A(subpaths, BezierPathBridge.BuildClosedBezierSegments(bezierPath, start, end, forward, ref startPoint));
            IList<Subpath> joined = SubpathChainReverser.Reverse(subpaths, startPoint, ref endPoint);
            // After Reverse, startPoint is loaded from endPoint, so the caller's ref value
            // reflects the reversed chain.
            MM.A(startPoint, endPoint);
            return joined;
        }

        /// <summary>
        /// Collects the curve from the end crossing round to the start crossing. Two special cases
        /// handle crossings in segment 0 and the last segment. The general cases walk forward or
        /// backward and wrap past the ends of the point list.
        /// </summary>
        private static List<BezierSubpath> BuildClosedBezierSegments(IxtadorBezierPath bezierPath, BezierParameter start, BezierParameter end, bool forward, ref IxtadorPoint startPoint)
        {
            int lastSegment = YJC.A(AKC.A(bezierPath)) / 3 - 1;
            IList<IxtadorPoint> points = AKC.A(bezierPath);
            // samePoints is read from the same AKC.A call as points; both names are used
            // interchangeably below.
            IList<IxtadorPoint> samePoints = AKC.A(bezierPath);
            List<BezierSubpath> segments = WIF.A();
            // The first special case is start in segment 0 and end in the last segment. The walk
            // begins in the last segment and runs backwards to segment 0.
            if (NJC.A(ref start) == 0 && NJC.A(ref end) == lastSegment)
            {
                int index = NJC.A(ref end) * 3;
                List<IxtadorPoint> segment = CPC.A();
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                // The first half of the end segment is taken, and its first entry becomes
                // startPoint.
                List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref end), true);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                    MM.A(startPoint, DKC.A(split, 0));
                }
                // With 10 points, j = 6 adds points 6, 5, 4, 3; j = 3 fails the condition j > 3,
                // so segment 0 is left to the split below.
                for (int j = YJC.A(samePoints) - 4; j > 3; j -= 3)
                {
                    BezierSubpath subpath = IAE.A(ZJC.A(samePoints, j), ZJC.A(samePoints, j - 1), ZJC.A(samePoints, j - 2), ZJC.A(samePoints, j - 3));
                    VIF.A(segments, subpath);
                }
                index = NJC.A(ref start) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(samePoints, index));
                APC.A(segment, ZJC.A(samePoints, index + 1));
                APC.A(segment, ZJC.A(samePoints, index + 2));
                APC.A(segment, ZJC.A(samePoints, index + 3));
                // Segment 0 is cut with firstHalf false, giving its part from its last point back
                // to the start crossing.
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref start), false);
                if (ZIC.A(split) == 4)
                {
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                }
            }
            else if (NJC.A(ref start) == lastSegment && NJC.A(ref end) == 0)
            {
                // The second special case is start in the last segment and end in segment 0. The
                // walk begins in segment 0 and runs forward to the last segment.
                int index = NJC.A(ref end) * 3;
                List<IxtadorPoint> segment = CPC.A();
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref end), false);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                    MM.A(startPoint, DKC.A(split, 0));
                }
                // With 10 points, j = 3 < 4 adds points 3–6, and j = 6 stops, so only the inner
                // segment is added between the two splits.
                for (int j = 3; j < YJC.A(samePoints) - 6; j += 3)
                {
                    BezierSubpath subpath = IAE.A(ZJC.A(samePoints, j), ZJC.A(samePoints, j + 1), ZJC.A(samePoints, j + 2), ZJC.A(samePoints, j + 3));
                    VIF.A(segments, subpath);
                }
                index = NJC.A(ref start) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(samePoints, index));
                APC.A(segment, ZJC.A(samePoints, index + 1));
                APC.A(segment, ZJC.A(samePoints, index + 2));
                APC.A(segment, ZJC.A(samePoints, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref start), true);
                if (ZIC.A(split) == 4)
                {
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                }
            }
            else if (forward)
            {
                // In the general forward case the walk goes from the end crossing to the last
                // point, wraps to point 0, and continues up to the start crossing. With 13 points,
                // start in segment 1 and end in segment 2, it gives the second half of segment 2,
                // then segment 3, segment 0, and the first half of segment 1.
                int index = NJC.A(ref end) * 3;
                List<IxtadorPoint> segment = CPC.A();
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref end), false);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                    MM.A(startPoint, DKC.A(split, 0));
                }
                // j stays below the point count minus 3, so the last segment, from points count −
                // 4 to count − 1, is the final one added.
                for (int j = index + 3; j < YJC.A(samePoints) - 3; j += 3)
                {
                    BezierSubpath subpath = IAE.A(ZJC.A(samePoints, j), ZJC.A(samePoints, j + 1), ZJC.A(samePoints, j + 2), ZJC.A(samePoints, j + 3));
                    VIF.A(segments, subpath);
                }
                index = NJC.A(ref start) * 3;
                // After wrapping, every whole segment before the start segment is added in forward
                // order.
                for (int k = 0; k < index; k += 3)
                {
                    BezierSubpath subpath = IAE.A(ZJC.A(samePoints, k), ZJC.A(samePoints, k + 1), ZJC.A(samePoints, k + 2), ZJC.A(samePoints, k + 3));
                    VIF.A(segments, subpath);
                }
                index = NJC.A(ref start) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(samePoints, index));
                APC.A(segment, ZJC.A(samePoints, index + 1));
                APC.A(segment, ZJC.A(samePoints, index + 2));
                APC.A(segment, ZJC.A(samePoints, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref start), true);
                if (ZIC.A(split) == 4)
                {
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                }
            }
            else
            {
                // In the general backward case the walk goes from the end crossing down to point
                // 0, wraps to the last point, and continues down to the start crossing. With 13
                // points, start in segment 2 and end in segment 1, it gives segment 1's first
                // half, segment 0, segment 3, and segment 2's second half.
                int index = NJC.A(ref end) * 3;
                List<IxtadorPoint> segment = CPC.A();
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref end), true);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                    MM.A(startPoint, DKC.A(split, 0));
                }
                // With an index of 3, i = 3 adds points 3, 2, 1, 0, and the loop stops at 0.
                for (int i = index; i > 0; i -= 3)
                {
                    BezierSubpath subpath = IAE.A(ZJC.A(samePoints, i), ZJC.A(samePoints, i - 1), ZJC.A(samePoints, i - 2), ZJC.A(samePoints, i - 3));
                    VIF.A(segments, subpath);
                }
                index = NJC.A(ref start) * 3;
                // With 13 points and a start index of 6, j = 12 adds points 12, 11, 10, 9; j = 9
                // stops, since 9 is not greater than 6 + 3.
                for (int j = YJC.A(samePoints) - 1; j > index + 3; j -= 3)
                {
                    BezierSubpath subpath = IAE.A(ZJC.A(samePoints, j), ZJC.A(samePoints, j - 1), ZJC.A(samePoints, j - 2), ZJC.A(samePoints, j - 3));
                    VIF.A(segments, subpath);
                }
                WTD.A(segment);
                APC.A(segment, ZJC.A(samePoints, index));
                APC.A(segment, ZJC.A(samePoints, index + 1));
                APC.A(segment, ZJC.A(samePoints, index + 2));
                APC.A(segment, ZJC.A(samePoints, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref start), false);
                if (ZIC.A(split) == 4)
                {
                    BezierSubpath subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                    VIF.A(segments, subpath);
                }
            }
            return segments;
        }

        /// <summary>
        /// Splits one cubic at t with de Casteljau and returns seven points. The first four are the
        /// part from 0 to t, and the last four, which share the middle point, are the part from t
        /// to 1.
        /// </summary>
        private static List<IxtadorPoint> SplitAt(List<IxtadorPoint> controlPoints, float t)
        {
            IxtadorPoint[][] levels = new IxtadorPoint[4][];
            int i;
            // levels[0] is created on the first pass, so the later passes can fill its entries 1
            // to 3 in the same loop.
            for (i = 0; i < levels.Length; i++)
            {
                levels[i] = new IxtadorPoint[4 - i];
                levels[0][i] = JKC.A(DKC.A(controlPoints, i));
            }
            // Each level blends neighbouring entries of the level above with weights 1 − t and t.
            // Level 3 has a single entry, the point at t.
            for (i = 1; i < 4; i++)
            {
                for (int j = 0; j < 4 - i; j++)
                {
                    levels[i][j] = OM.A();
                    float x = LK.A(levels[i - 1][j]) * (1f - t) + LK.A(levels[i - 1][j + 1]) * t;
                    float y = KK.A(levels[i - 1][j]) * (1f - t) + KK.A(levels[i - 1][j + 1]) * t;
                    JM.A(levels[i][j], x, y);
                }
            }
            // The output lists the left edge of the triangle going down, then the right edge going
            // up: levels[0][0] to levels[3][0], then levels[2][1], levels[1][2] and levels[0][3].
            List<IxtadorPoint> split = CPC.A();
            APC.A(split, levels[0][0]);
            APC.A(split, levels[1][0]);
            APC.A(split, levels[2][0]);
            APC.A(split, levels[3][0]);
            APC.A(split, levels[2][1]);
            APC.A(split, levels[1][2]);
            APC.A(split, levels[0][3]);
            return split;
        }

        /// <summary>
        /// Cuts a single curve along both parallels. Both startPoint and endPoint must yield bridge
        /// parameters; those out values serve only as a gate here. The crossing pairs found between
        /// them then decide the pieces.
        /// </summary>
        private static bool CutSingleBezierPath(IxtadorBezierPath bezierPath, IxtadorPoint startPoint, IxtadorPoint endPoint, float offset, List<IxtadorShape> result)
        {
            bool cut = false;
            LineEquation leftParallel = LIF.A(startPoint, endPoint, offset);
            LineEquation rightParallel = LIF.A(startPoint, endPoint, -offset);
            BezierParameter startLeft;
            BezierParameter startRight;
            if (BezierPathBridge.TryGetBridgeParameters(bezierPath, startPoint, leftParallel, rightParallel, out startLeft, out startRight))
            {
                BezierParameter endLeft;
                BezierParameter endRight;
                if (BezierPathBridge.TryGetBridgeParameters(bezierPath, endPoint, leftParallel, rightParallel, out endLeft, out endRight))
                {
                    List<BezierParameter> leftCrossings = MLC.A();
                    List<BezierParameter> rightCrossings = MLC.A();
                    // The crossing lists start empty and are filled only by
                    // FindCrossingParameters. BuildCutPieces runs only when that call reports two
                    // crossings on each line.
                    if (BezierPathBridge.FindCrossingParameters(bezierPath, startPoint, endPoint, leftParallel, rightParallel, leftCrossings, rightCrossings))
                    {
                        cut = BezierPathBridge.BuildCutPieces(bezierPath, leftCrossings, rightCrossings, result);
                    }
                }
            }
            return cut;
        }

        /// <summary>
        /// Reports whether each parallel has a bounding pair of crossings around the stretch
        /// between the two points. Both points must map to a segment index no greater than the last
        /// point index, with LJC.A values between 0 and 1 inclusive, and the two segment indices
        /// must differ.
        /// </summary>
        private static bool FindCrossingParameters(IxtadorBezierPath bezierPath, IxtadorPoint startPoint, IxtadorPoint endPoint, LineEquation leftParallel, LineEquation rightParallel, List<BezierParameter> leftCrossings, List<BezierParameter> rightCrossings)
        {
            bool found = false;
            int lastIndex = YJC.A(AKC.A(bezierPath)) - 1;
            BezierParameter startParameter = XIF.A(startPoint, bezierPath);
            BezierParameter endParameter = XIF.A(endPoint, bezierPath);
            BezierParameter upper = default(BezierParameter);
            BezierParameter lower = default(BezierParameter);
            if (NJC.A(ref startParameter) <= lastIndex && LJC.A(ref startParameter) >= 0.0 && LJC.A(ref startParameter) <= 1.0 && NJC.A(ref endParameter) <= lastIndex && LJC.A(ref endParameter) >= 0.0 && LJC.A(ref endParameter) <= 1.0 && NJC.A(ref startParameter) != NJC.A(ref endParameter))
            {
                // A zero result gives up. A negative result makes startParameter the lower bound
                // and endParameter the upper bound; a positive one swaps them.
                int order = QIF.A(ref startParameter, endParameter);
                if (order == 0)
                {
                    found = false;
                }
                else if (order < 0)
                {
                    found = true;
                    upper = endParameter;
                    lower = startParameter;
                }
                else
                {
                    found = true;
                    upper = startParameter;
                    lower = endParameter;
                }
                if (found)
                {
                    // FindBoundingCrossings adds either nothing or exactly two parameters, so
                    // checking for a count of 2 on each list means both lines produced a pair.
                    BezierPathBridge.FindBoundingCrossings(bezierPath, leftParallel, lower, upper, leftCrossings);
                    BezierPathBridge.FindBoundingCrossings(bezierPath, rightParallel, lower, upper, rightCrossings);
                    if (JLC.A(leftCrossings) == 2 && JLC.A(rightCrossings) == 2)
                    {
                        found = true;
                    }
                    else
                    {
                        found = false;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Slides a two-entry window along the curve's crossings with the line. Crossings at or
        /// before lower, or in lower's segment, push the window forward. Past lower, only the
        /// second entry advances, until a crossing lies beyond upper outside upper's segment. The
        /// window is added to crossings only when at least two crossings exist.
        /// </summary>
        private static void FindBoundingCrossings(IxtadorBezierPath bezierPath, LineEquation line, BezierParameter lower, BezierParameter upper, List<BezierParameter> crossings)
        {
            List<BezierParameter> all = MLC.A();
            AJF.A(line, bezierPath, true, all);
            ZIF.A(all);
            BezierParameter previous = default(BezierParameter);
            BezierParameter current = default(BezierParameter);
            bool hasCurrent = false;
            bool hasPrevious = false;
            // For sorted crossings c0 < c1 < lower < c2 < c3 < upper < c4 in separate segments: c0
            // and c1 fill the window; c1 ≤ lower shifts it to c1 and c2; c2 > lower and c3 ≤ upper
            // make the second entry c3; c4 > upper breaks. The result is c1 and c3.
            for (int i = 0; i < JLC.A(all); i++)
            {
                if (!hasPrevious)
                {
                    hasPrevious = true;
                    previous = KLC.A(all, i);
                }
                else if (!hasCurrent)
                {
                    hasCurrent = true;
                    current = KLC.A(all, i);
                }
                else
                {
                    int toLower = QIF.A(ref current, lower);
                    BezierParameter next = KLC.A(all, i);
                    int toUpper = QIF.A(ref next, upper);
                    // A crossing in lower's segment keeps sliding the window even when it lies
                    // after lower.
                    if (toLower <= 0 || NJC.A(ref current) == NJC.A(ref lower))
                    {
                        previous = current;
                        current = KLC.A(all, i);
                    }
                    else
                    {
                        // A crossing past upper that is still in upper's segment does not stop the
                        // walk; it becomes the new second entry.
                        if (toUpper > 0)
                        {
                            next = KLC.A(all, i);
                            if (NJC.A(ref next) != NJC.A(ref upper))
                            {
                                break;
                            }
                        }
                        current = KLC.A(all, i);
                    }
                }
            }
            if (hasPrevious && hasCurrent)
            {
                YIF.A(crossings, previous);
                YIF.A(crossings, current);
            }
        }

        /// <summary>
        /// ZIF.A is applied to both lists, and each must hold at least two entries. The list whose
        /// first entry orders first under QIF.A is passed to BuildOrderedCutPieces as first. This
        /// is the right list when the left one does not come strictly first.
        /// </summary>
        private static bool BuildCutPieces(IxtadorBezierPath bezierPath, List<BezierParameter> leftCrossings, List<BezierParameter> rightCrossings, List<IxtadorShape> result)
        {
            bool built = false;
            ZIF.A(leftCrossings);
            ZIF.A(rightCrossings);
            if (JLC.A(leftCrossings) >= 2 && JLC.A(rightCrossings) >= 2)
            {
                built = true;
                BezierParameter firstLeft = KLC.A(leftCrossings, 0);
                if (QIF.A(ref firstLeft, KLC.A(rightCrossings, 0)) < 0)
                {
                    BezierPathBridge.BuildOrderedCutPieces(bezierPath, leftCrossings, rightCrossings, result);
                }
                else
                {
                    BezierPathBridge.BuildOrderedCutPieces(bezierPath, rightCrossings, leftCrossings, result);
                }
            }
            return built;
        }

        /// <summary>
        /// Decides the pieces from how the two crossing pairs overlap along the curve. If first[1]
        /// comes before second[0], the pairs are apart and each gives its own strip. If first[1]
        /// comes before second[1], the pairs interleave. Otherwise second lies within first.
        /// segment and split are reused lists, and WTD.A is called on segment before each refill.
        /// </summary>
        private static void BuildOrderedCutPieces(IxtadorBezierPath bezierPath, List<BezierParameter> first, List<BezierParameter> second, List<IxtadorShape> result)
        {
            IList<IxtadorPoint> points = AKC.A(bezierPath);
            List<IxtadorPoint> segment = CPC.A();
            List<IxtadorPoint> split = CPC.A();
            BezierParameter parameter = KLC.A(first, 1);
            int toSecondStart = QIF.A(ref parameter, KLC.A(second, 0));
            parameter = KLC.A(first, 1);
            int toSecondEnd = QIF.A(ref parameter, KLC.A(second, 1));
            // For apart pairs, the two strips are added and the method returns at once, so the
            // code below runs only for overlapping pairs.
            if (toSecondStart < 0)
            {
                BezierPathBridge.AddCutStrip(bezierPath, first, result);
                BezierPathBridge.AddCutStrip(bezierPath, second, result);
                return;
            }
            if (toSecondEnd < 0)
            {
                // For interleaved pairs on a curve where DSD.A holds, one piece starts at
                // second[0], bridges to second[1], runs along the curve to the last point,
                // continues from point 0 up to first[0], and bridges to first[1].
                if (DSD.A(bezierPath))
                {
                    IxtadorPath piece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                    IxtadorPoint startPoint = PIF.A(KLC.A(second, 0), bezierPath);
                    CAE.A(piece, BPC.A(startPoint));
                    List<IxtadorPoint> secondBridge = CPC.A();
                    APC.A(secondBridge, PIF.A(KLC.A(second, 0), bezierPath));
                    APC.A(secondBridge, PIF.A(KLC.A(second, 1), bezierPath));
                    NIF.A(UKC.A(piece), XZD.A(secondBridge));
                    // From second[1] the rest of its segment is taken, and the loop below adds
                    // every later whole segment up to the last point.
                    parameter = KLC.A(second, 1);
                    int index = NJC.A(ref parameter) * 3;
                    WTD.A(segment);
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), false);
                    if (ZIC.A(split) == 4)
                    {
                        IHF.A(split);
                        NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                    }
                    for (int j = index + 3; j < YJC.A(points) - 3; j += 3)
                    {
                        NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, j), ZJC.A(points, j + 1), ZJC.A(points, j + 2), ZJC.A(points, j + 3)));
                    }
                    // After the wrap, the loop adds every whole segment from point 0 up to
                    // first[0]'s segment, and the first half of that segment ends at first[0].
                    parameter = KLC.A(first, 0);
                    index = NJC.A(ref parameter) * 3;
                    for (int k = 0; k < index; k += 3)
                    {
                        NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, k), ZJC.A(points, k + 1), ZJC.A(points, k + 2), ZJC.A(points, k + 3)));
                    }
                    WTD.A(segment);
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), true);
                    if (ZIC.A(split) == 4)
                    {
                        NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                    }
                    List<IxtadorPoint> firstBridge = CPC.A();
                    APC.A(firstBridge, PIF.A(KLC.A(first, 0), bezierPath));
                    APC.A(firstBridge, PIF.A(KLC.A(first, 1), bezierPath));
                    NIF.A(UKC.A(piece), XZD.A(firstBridge));
                    ES.A(result, piece);
                }
                else
                {
                    // On a curve where DSD.A does not hold, the same stretch becomes two pieces.
                    // One runs from second[0] across its bridge to the last point; the other runs
                    // from point 0 up to first[0] and then across its bridge to first[1].
                    IxtadorPath endPiece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                    IxtadorPoint startPoint = PIF.A(KLC.A(second, 0), bezierPath);
                    CAE.A(endPiece, BPC.A(startPoint));
                    List<IxtadorPoint> secondBridge = CPC.A();
                    APC.A(secondBridge, PIF.A(KLC.A(second, 0), bezierPath));
                    APC.A(secondBridge, PIF.A(KLC.A(second, 1), bezierPath));
                    NIF.A(UKC.A(endPiece), XZD.A(secondBridge));
                    parameter = KLC.A(second, 1);
                    int index = NJC.A(ref parameter) * 3;
                    WTD.A(segment);
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), false);
                    if (ZIC.A(split) == 4)
                    {
                        IHF.A(split);
                        NIF.A(UKC.A(endPiece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                    }
                    for (int i = index + 3; i < YJC.A(points) - 3; i += 3)
                    {
                        NIF.A(UKC.A(endPiece), IAE.A(ZJC.A(points, i), ZJC.A(points, i + 1), ZJC.A(points, i + 2), ZJC.A(points, i + 3)));
                    }
                    // The second piece begins at the curve's point 0.
                    IxtadorPath startPiece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                    startPoint = BPC.A(ZJC.A(points, 0));
                    CAE.A(startPiece, BPC.A(startPoint));
                    parameter = KLC.A(first, 0);
                    index = NJC.A(ref parameter) * 3;
                    for (int j = 0; j < index; j += 3)
                    {
                        NIF.A(UKC.A(startPiece), IAE.A(ZJC.A(points, j), ZJC.A(points, j + 1), ZJC.A(points, j + 2), ZJC.A(points, j + 3)));
                    }
                    WTD.A(segment);
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), true);
                    if (ZIC.A(split) == 4)
                    {
                        NIF.A(UKC.A(startPiece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                    }
                    List<IxtadorPoint> firstBridge = CPC.A();
                    APC.A(firstBridge, PIF.A(KLC.A(first, 0), bezierPath));
                    APC.A(firstBridge, PIF.A(KLC.A(first, 1), bezierPath));
                    NIF.A(UKC.A(startPiece), XZD.A(firstBridge));
                    // The piece ending at the last point is appended before the piece beginning at
                    // point 0.
                    ES.A(result, endPiece);
                    ES.A(result, startPiece);
                }
            }
            else
            {
                // When second lies within first, second's own strip is added first, followed by
                // one piece built from the curve up to second[0] and from second[1] on to the last
                // point.
                BezierPathBridge.AddCutStrip(bezierPath, second, result);
                IxtadorPath piece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
                IxtadorPoint startPoint = PIF.A(KLC.A(second, 0), bezierPath);
                CAE.A(piece, BPC.A(startPoint));
                parameter = KLC.A(second, 0);
                int index = NJC.A(ref parameter) * 3;
                for (int i = 0; i < index; i += 3)
                {
                    NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, i), ZJC.A(points, i + 1), ZJC.A(points, i + 2), ZJC.A(points, i + 3)));
                }
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), true);
                if (ZIC.A(split) == 4)
                {
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                parameter = KLC.A(second, 1);
                index = NJC.A(ref parameter) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), false);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                for (int i = index + 3; i < YJC.A(points) - 3; i += 3)
                {
                    NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, i), ZJC.A(points, i + 1), ZJC.A(points, i + 2), ZJC.A(points, i + 3)));
                }
                ES.A(result, piece);
            }
        }

        /// <summary>
        /// Builds one piece covering the curve between crossings[0] and crossings[1]. It assumes at
        /// least two entries, with the first at or before the second along the curve. MHE.A is
        /// applied with true before the piece is appended.
        /// </summary>
        private static void AddCutStrip(IxtadorBezierPath bezierPath, List<BezierParameter> crossings, List<IxtadorShape> result)
        {
            IxtadorPath piece = (IxtadorPath) KS.A(IxtadorShapeType.Path);
            IxtadorPoint startPoint = PIF.A(KLC.A(crossings, 0), bezierPath);
            CAE.A(piece, BPC.A(startPoint));
            IList<IxtadorPoint> points = AKC.A(bezierPath);
            List<IxtadorPoint> segment = CPC.A();
            List<IxtadorPoint> split = CPC.A();
            BezierParameter start = KLC.A(crossings, 0);
            BezierParameter end = KLC.A(crossings, 1);
            // When both crossings are in one segment, the segment is split twice: first at the
            // start parameter, then again inside the remaining half. The second split maps the
            // end parameter onto that remaining half before splitting it.
            if (NJC.A(ref start) == NJC.A(ref end))
            {
                int index = NJC.A(ref start) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref start), false);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    WTD.A(segment);
                    APC.A(segment, DKC.A(split, 0));
                    APC.A(segment, DKC.A(split, 1));
                    APC.A(segment, DKC.A(split, 2));
                    APC.A(segment, DKC.A(split, 3));
                    double startT = LJC.A(ref start);
                    // The end's parameter is rescaled to the remaining half. For a start of 0.2
                    // and an end of 0.6, the value is (0.6 − 0.2) / (1 − 0.2) = 0.5. A start value
                    // of 1 or more maps to 0, which avoids dividing by zero.
                    double localEnd = startT < 1.0 ? (LJC.A(ref end) - startT) / (1.0 - startT) : 0.0;
                    split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) localEnd, true);
                    if (ZIC.A(split) == 4)
                    {
                        NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                    }
                }
            }
            else
            {
                // When the crossings are in different segments, the piece is the tail of the start
                // segment, every whole segment between them, and the head of the end segment.
                int index = NJC.A(ref start) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref start), false);
                if (ZIC.A(split) == 4)
                {
                    IHF.A(split);
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
                // With the start in segment 1 and the end in segment 3, i = 6 adds points 6–9 and
                // i = 9 stops, so only segment 2 is added whole.
                for (int i = index + 3; i < NJC.A(ref end) * 3; i += 3)
                {
                    NIF.A(UKC.A(piece), IAE.A(ZJC.A(points, i), ZJC.A(points, i + 1), ZJC.A(points, i + 2), ZJC.A(points, i + 3)));
                }
                index = NJC.A(ref end) * 3;
                WTD.A(segment);
                APC.A(segment, ZJC.A(points, index));
                APC.A(segment, ZJC.A(points, index + 1));
                APC.A(segment, ZJC.A(points, index + 2));
                APC.A(segment, ZJC.A(points, index + 3));
                split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref end), true);
                if (ZIC.A(split) == 4)
                {
                    NIF.A(UKC.A(piece), IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3)));
                }
            }
            MHE.A(piece, true);
            ES.A(result, piece);
        }

        /// <summary>
        /// Collects the curve beyond the parameter's split point. With towardStart it goes back
        /// toward point 0; otherwise it goes on toward the last point. The list is empty when the
        /// segment index has no four points available.
        /// </summary>
        public static List<BezierSubpath> GetSubpathsFromParameter(BezierParameter parameter, bool towardStart, IxtadorBezierPath bezierPath)
        {
            List<BezierSubpath> subpaths = WIF.A();
            IList<IxtadorPoint> points = AKC.A(bezierPath);
            BezierSubpath subpath;
            int index = 3 * NJC.A(ref parameter);
            // With 10 points, segments 0 to 2 pass (index + 3 up to 9); segment 3 gives index + 3
            // = 12 and returns an empty list.
            if (index + 3 < YJC.A(points))
            {
                if (towardStart)
                {
                    List<IxtadorPoint> segment = CPC.A();
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), towardStart);
                    if (ZIC.A(split) == 4)
                    {
                        IHF.A(split);
                        subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                        VIF.A(subpaths, subpath);
                    }
                    // With 10 points and segment 1, i = 3 adds points 3, 2, 1, 0 after the split
                    // half; i = 0 stops.
                    for (int i = index; i >= 3; i -= 3)
                    {
                        subpath = IAE.A(ZJC.A(points, i), ZJC.A(points, i - 1), ZJC.A(points, i - 2), ZJC.A(points, i - 3));
                        VIF.A(subpaths, subpath);
                    }
                }
                else
                {
                    List<IxtadorPoint> segment = CPC.A();
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), towardStart);
                    if (ZIC.A(split) == 4)
                    {
                        IHF.A(split);
                        subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                        VIF.A(subpaths, subpath);
                    }
                    // With 10 points and segment 1, i = 6 adds points 6–9 after the split half; i
                    // = 9 stops.
                    for (int i = index + 3; i < YJC.A(points) - 3; i += 3)
                    {
                        subpath = IAE.A(ZJC.A(points, i), ZJC.A(points, i + 1), ZJC.A(points, i + 2), ZJC.A(points, i + 3));
                        VIF.A(subpaths, subpath);
                    }
                }
            }
            return subpaths;
        }

        /// <summary>
        /// This is the complement of GetSubpathsFromParameter: it collects the part of the curve that ends at the
        /// parameter. With towardStart, it runs from the first point forward to the split point.
        /// Otherwise it runs from the last point backward to the split point. As there, the list is
        /// empty when the segment index is out of range.
        /// </summary>
        public static List<BezierSubpath> GetSubpathsToParameter(BezierParameter parameter, bool towardStart, IxtadorBezierPath bezierPath)
        {
            List<BezierSubpath> subpaths = WIF.A();
            IList<IxtadorPoint> points = AKC.A(bezierPath);
            BezierSubpath subpath;
            int index = 3 * NJC.A(ref parameter);
            if (index + 3 < YJC.A(points))
            {
                if (towardStart)
                {
                    // With segment 2 this adds points 0–3 and 3–6; with segment 0 the loop adds
                    // nothing and only the split half is added.
                    for (int i = 0; i <= index - 3; i += 3)
                    {
                        subpath = IAE.A(ZJC.A(points, i), ZJC.A(points, i + 1), ZJC.A(points, i + 2), ZJC.A(points, i + 3));
                        VIF.A(subpaths, subpath);
                    }
                    List<IxtadorPoint> segment = CPC.A();
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), towardStart);
                    if (ZIC.A(split) == 4)
                    {
                        subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                        VIF.A(subpaths, subpath);
                    }
                }
                else
                {
                    // With 10 points and segment 1, i = 9 adds points 9, 8, 7, 6; i = 6 stops, so
                    // the walk ends with the half of segment 1 from its end to the split point.
                    for (int i = YJC.A(points) - 1; i > index + 3; i -= 3)
                    {
                        subpath = IAE.A(ZJC.A(points, i), ZJC.A(points, i - 1), ZJC.A(points, i - 2), ZJC.A(points, i - 3));
                        VIF.A(subpaths, subpath);
                    }
                    List<IxtadorPoint> segment = CPC.A();
                    APC.A(segment, ZJC.A(points, index));
                    APC.A(segment, ZJC.A(points, index + 1));
                    APC.A(segment, ZJC.A(points, index + 2));
                    APC.A(segment, ZJC.A(points, index + 3));
                    List<IxtadorPoint> split = BezierPathBridge.SplitHalfEndingAtT(segment, (float) LJC.A(ref parameter), towardStart);
                    if (ZIC.A(split) == 4)
                    {
                        subpath = IAE.A(DKC.A(split, 0), DKC.A(split, 1), DKC.A(split, 2), DKC.A(split, 3));
                        VIF.A(subpaths, subpath);
                    }
                }
            }
            return subpaths;
        }

        /// <summary>
        /// Returns one de Casteljau half of a cubic, and either half ends at the split point. With
        /// firstHalf the points run from the first control point to the split point. Otherwise they
        /// run from the last control point back to the split point.
        /// </summary>
        public static List<IxtadorPoint> SplitHalfEndingAtT(List<IxtadorPoint> controlPoints, float t, bool firstHalf)
        {
            IxtadorPoint[][] levels = new IxtadorPoint[4][];
            List<IxtadorPoint> half;
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = new IxtadorPoint[4 - i];
                levels[0][i] = JKC.A(DKC.A(controlPoints, i));
            }
            // For one coordinate with values 0, 0, 3, 3 at t = 0.5, the levels are 0, 1.5, 3, then
            // 0.75, 2.25, then 1.5. The first half is 0, 0, 0.75, 1.5, and the other half is 3, 3,
            // 2.25, 1.5.
            for (int i = 1; i < 4; i++)
            {
                for (int j = 0; j < 4 - i; j++)
                {
                    levels[i][j] = OM.A();
                    float x = LK.A(levels[i - 1][j]) * (1f - t) + LK.A(levels[i - 1][j + 1]) * t;
                    float y = KK.A(levels[i - 1][j]) * (1f - t) + KK.A(levels[i - 1][j + 1]) * t;
                    JM.A(levels[i][j], x, y);
                }
            }
            half = CPC.A();
            if (firstHalf)
            {
                APC.A(half, levels[0][0]);
                APC.A(half, levels[1][0]);
                APC.A(half, levels[2][0]);
                APC.A(half, levels[3][0]);
            }
            else
            {
                APC.A(half, levels[0][3]);
                APC.A(half, levels[1][2]);
                APC.A(half, levels[2][1]);
                APC.A(half, levels[3][0]);
            }
            return half;
        }

        /// <summary>
        /// Cuts a curve against a path. A path for which TKC.A holds goes to
        /// CutBezierAcrossClosedPath, and a curve for which DSD.A holds goes to
        /// CutClosedBezierAcrossPath. Otherwise two pieces are built: the curve up to bezierEnd
        /// joined to the path beyond pathEnd, and the path up to pathStart joined to the curve
        /// beyond bezierStart.
        /// </summary>
        public static bool CutAcrossPath(IxtadorBezierPath bezierPath, IxtadorPath path, BezierParameter bezierStart, BezierParameter bezierEnd, PathParameter pathStart, PathParameter pathEnd, List<IxtadorShape> result)
        {
            bool cut = false;
            bool forward = false;
            // When BJF.A orders the path crossings the other way round, both pairs are swapped
            // together, so each path crossing stays paired with its curve crossing.
            if (BJF.A(ref pathStart, pathEnd) > 0)
            {
                PathParameter pathParameter = pathStart;
                pathStart = pathEnd;
                pathEnd = pathParameter;
                BezierParameter bezierParameter = bezierStart;
                bezierStart = bezierEnd;
                bezierEnd = bezierParameter;
            }
            // forward is computed after any swap, so it reflects the order the curve crossings are
            // used in below.
            if (QIF.A(ref bezierStart, bezierEnd) <= 0)
            {
                forward = true;
            }
            if (TKC.A(path))
            {
                cut = BezierPathBridge.CutBezierAcrossClosedPath(bezierPath, path, bezierStart, bezierEnd, pathStart, pathEnd, forward, result);
            }
            else if (DSD.A(bezierPath))
            {
                cut = BezierPathBridge.CutClosedBezierAcrossPath(bezierPath, path, bezierStart, bezierEnd, pathStart, pathEnd, forward, result);
            }
            else
            {
                cut = true;
                IxtadorPoint currentPoint = OM.A();
                List<Subpath> endSubpaths = GAE.A();
                IxtadorPoint startPoint = OM.A();
                if (forward)
                {
                    // When forward, the end piece starts at the curve's last point; otherwise it
                    // starts at the first point. This matches the direction in which GetSubpathsToParameter walks
                    // toward bezierEnd.
                    startPoint = BPC.A(ZJC.A(AKC.A(bezierPath), YJC.A(AKC.A(bezierPath)) - 1));
                }
                else
                {
                    startPoint = BPC.A(ZJC.A(AKC.A(bezierPath), 0));
                }
                // This walks from the chosen end of the curve to bezierEnd, so the piece begins at
                // startPoint.
                RIF.A(endSubpaths, BezierPathBridge.GetSubpathsToParameter(bezierEnd, !forward, bezierPath));
                List<IxtadorPoint> endBridge = CPC.A();
                IxtadorPoint bezierEndPoint = PIF.A(bezierEnd, bezierPath);
                APC.A(endBridge, bezierEndPoint);
                IxtadorPoint pathEndPoint = SIF.A(path, pathEnd);
                APC.A(endBridge, pathEndPoint);
                PolylineSubpath endBridgeSubpath = XZD.A(endBridge);
                TZD.A(endSubpaths, endBridgeSubpath);
                // currentPoint is shared by the two path walks below; this first walk leaves it in
                // the state the second walk starts from.
                RIF.A(endSubpaths, PathBridge.GetSubpathsFromParameter(pathEnd, false, path, ref currentPoint));
                if (WZD.A(endSubpaths) > 0 && startPoint != null)
                {
                    IxtadorPath endPiece = (IxtadorPath) LKC.A(path);
                    // The end piece reads startPoint before the MM.A call below loads currentPoint
                    // into it for the start piece.
                    MM.A(VOC.A(endPiece), startPoint);
                    IHE.A(UKC.A(endPiece));
                    MHE.A(endPiece, false);
                    for (int i = 0; i < WZD.A(endSubpaths); i++)
                    {
                        NIF.A(UKC.A(endPiece), VZD.A(endSubpaths, i));
                    }
                    ES.A(result, endPiece);
                }
                List<Subpath> startSubpaths = GAE.A();
                // This walks the path from its beginning to pathStart, and currentPoint then gives
                // the start piece its origin.
                RIF.A(startSubpaths, PathBridge.GetSubpathsToParameter(pathStart, true, path, ref currentPoint));
                MM.A(startPoint, currentPoint);
                List<IxtadorPoint> startBridge = CPC.A();
                IxtadorPoint pathStartPoint = SIF.A(path, pathStart);
                APC.A(startBridge, pathStartPoint);
                IxtadorPoint bezierStartPoint = PIF.A(bezierStart, bezierPath);
                APC.A(startBridge, bezierStartPoint);
                PolylineSubpath startBridgeSubpath = XZD.A(startBridge);
                TZD.A(startSubpaths, startBridgeSubpath);
                // The start piece ends by following the curve from bezierStart, in the direction
                // given by forward.
                RIF.A(startSubpaths, BezierPathBridge.GetSubpathsFromParameter(bezierStart, forward, bezierPath));
                if (WZD.A(startSubpaths) > 0 && startPoint != null)
                {
                    IxtadorPath startPiece = (IxtadorPath) LKC.A(path);
                    MM.A(VOC.A(startPiece), startPoint);
                    IHE.A(UKC.A(startPiece));
                    MHE.A(startPiece, false);
                    for (int i = 0; i < WZD.A(startSubpaths); i++)
                    {
                        NIF.A(UKC.A(startPiece), VZD.A(startSubpaths, i));
                    }
                    ES.A(result, startPiece);
                }
            }
            return cut;
        }

        /// <summary>
        /// Splits the cubic through p0 to p3 at t with SplitAt, then has CJF.A trim the seven-point
        /// result. The first half is trimmed with (4, 3), and the other half with (0, 3).
        /// </summary>
        public static List<IxtadorPoint> SplitHalfInPathOrder(float t, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, bool firstHalf)
        {
            List<IxtadorPoint> controlPoints = CPC.A();
            APC.A(controlPoints, p0);
            APC.A(controlPoints, p1);
            APC.A(controlPoints, p2);
            APC.A(controlPoints, p3);
            List<IxtadorPoint> split = BezierPathBridge.SplitAt(controlPoints, t);
            if (firstHalf)
            {
                // The seven points hold the first half at entries 0–3 and the second half at
                // entries 3–6. The calls below take one block of three off the list, depending on
                // firstHalf.
                CJF.A(split, 4, 3);
            }
            else
            {
                CJF.A(split, 0, 3);
            }
            return split;
        }

        /// <summary>
        /// Finds the crossing of each parallel that lies nearest to point along the curve. It
        /// returns false when point does not map to a usable parameter, or when either line has no
        /// crossing the selection rule accepts.
        /// </summary>
        public static bool TryGetBridgeParameters(IxtadorBezierPath bezierPath, IxtadorPoint point, LineEquation leftParallel, LineEquation rightParallel, out BezierParameter leftCrossing, out BezierParameter rightCrossing)
        {
            leftCrossing = default(BezierParameter);
            rightCrossing = default(BezierParameter);
            bool found = false;
            // The segment index found for point may be at most YJC.A of the points minus 4, and
            // its LJC.A value must lie between 0 and 1 inclusive.
            int lastIndex = YJC.A(AKC.A(bezierPath)) - 4;
            BezierParameter pointParameter = XIF.A(point, bezierPath);
            if (NJC.A(ref pointParameter) <= lastIndex && LJC.A(ref pointParameter) >= 0.0 && LJC.A(ref pointParameter) <= 1.0)
            {
                List<BezierParameter> leftCrossings = MLC.A();
                List<BezierParameter> rightCrossings = MLC.A();
                AJF.A(leftParallel, bezierPath, true, leftCrossings);
                AJF.A(rightParallel, bezierPath, true, rightCrossings);
                bool sameSegmentFound = false;
                ZIF.A(leftCrossings);
                int leftIndex = -1;
                double nearest = 0.0;
                double distance = 0.0;
                // The rule is the nearest crossing in point's own segment, else the last crossing
                // in an earlier segment, else the first crossing in a later segment. For crossings
                // in segments 0, 1 and 3 with point in segment 2, the pick is the one in segment
                // 1.
                for (int i = 0; i < JLC.A(leftCrossings); i++)
                {
                    BezierParameter crossing = KLC.A(leftCrossings, i);
                    if (NJC.A(ref crossing) < NJC.A(ref pointParameter))
                    {
                        leftIndex = i;
                        continue;
                    }
                    crossing = KLC.A(leftCrossings, i);
                    // The first crossing in point's segment replaces any earlier-segment pick.
                    // Later crossings in that segment replace it only when DIB.A of their t
                    // difference from point is smaller.
                    if (NJC.A(ref crossing) == NJC.A(ref pointParameter))
                    {
                        if (!sameSegmentFound)
                        {
                            sameSegmentFound = true;
                            leftIndex = i;
                            crossing = KLC.A(leftCrossings, leftIndex);
                            nearest = DIB.A(LJC.A(ref crossing) - LJC.A(ref pointParameter));
                        }
                        else
                        {
                            crossing = KLC.A(leftCrossings, i);
                            distance = DIB.A(LJC.A(ref crossing) - LJC.A(ref pointParameter));
                            if (distance < nearest)
                            {
                                leftIndex = i;
                                nearest = distance;
                            }
                        }
                    }
                    else
                    {
                        // The first crossing past point's segment is taken only when nothing has
                        // been picked yet; otherwise the loop stops with the pick it has.
                        if (leftIndex >= 0)
                        {
                            break;
                        }
                        leftIndex = i;
                        break;
                    }
                }
                // The right line uses the same rule. sameSegmentFound is reset here, and nearest
                // is set again on the first match in the segment.
                sameSegmentFound = false;
                ZIF.A(rightCrossings);
                int rightIndex = -1;
                for (int i = 0; i < JLC.A(rightCrossings); i++)
                {
                    BezierParameter crossing = KLC.A(rightCrossings, i);
                    if (NJC.A(ref crossing) < NJC.A(ref pointParameter))
                    {
                        rightIndex = i;
                        continue;
                    }
                    crossing = KLC.A(rightCrossings, i);
                    if (NJC.A(ref crossing) == NJC.A(ref pointParameter))
                    {
                        if (!sameSegmentFound)
                        {
                            sameSegmentFound = true;
                            rightIndex = i;
                            crossing = KLC.A(rightCrossings, rightIndex);
                            nearest = DIB.A(LJC.A(ref crossing) - LJC.A(ref pointParameter));
                        }
                        else
                        {
                            crossing = KLC.A(rightCrossings, i);
                            distance = DIB.A(LJC.A(ref crossing) - LJC.A(ref pointParameter));
                            if (distance < nearest)
                            {
                                rightIndex = i;
                                nearest = distance;
                            }
                        }
                    }
                    else
                    {
                        if (rightIndex >= 0)
                        {
                            break;
                        }
                        rightIndex = i;
                        break;
                    }
                }
                // Both lines must yield a pick; otherwise the out values stay at their defaults
                // and false is returned.
                if (leftIndex >= 0 && rightIndex >= 0)
                {
                    leftCrossing = KLC.A(leftCrossings, leftIndex);
                    rightCrossing = KLC.A(rightCrossings, rightIndex);
                    found = true;
                }
            }
            return found;
        }
    }
}
