using System;
using System.Collections.Generic;
using System.Linq;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.DataStructures;

namespace A
{
    /// <summary>
    /// This class is doing all creation methods regarding an equidistant go ahead path-part, which
    /// is done by the lsll-intersection/intersection-creation methods.
    /// </summary>
    internal sealed class PathBridge
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private PathBridge()
        {
        }

        /// <summary>
        /// Creates an equidistant go ahead shape of the passed path and the passed shape.
        /// </summary>
        /// <param name="inPath">       Original path.</param>
        /// <param name="st">           Shape to intersect.</param>
        /// <param name="startPoint">   Start point of the direction.</param>
        /// <param name="endPoint">     End point of the direction.</param>
        /// <param name="offset">       Offset distance.</param>
        /// <param name="creationList"> Shape list used, which is modified</param>
        private static bool CreateForShape(IxtadorPath inPath, IxtadorShape st, IxtadorPoint startPoint, IxtadorPoint endPoint, float offset, List<IxtadorShape> creationList)
        {
            // Stays false when the path parameters are not found, when the shape-side lookup
            // fails, or when XR.A(st) gives a type that no case below handles.
            bool result = false;

            // Equation lines for start and end tangentials
            LineEquation startLe, endLe;
            // Both routes are built from the same two points and differ only in the sign of the
            // offset. With offset 5, startLe uses 5 and endLe uses -5; with offset 0 both get the
            // same arguments.
            startLe = LIF.A(startPoint, endPoint, offset);
            endLe = LIF.A(startPoint, endPoint, -offset);

            #region (1) Intersect the original path with the offset to find the CS and CE

            // Calculates the intersections of the path with the line equations 'start' and 'end'
            // and creates the shape dependent on the type of shape 'st'.
            PathParameter start, end;
            // The path side is looked up with startPoint, but every shape-side lookup below is
            // given endPoint. In every case 'start' pairs with startLe and 'end' pairs with endLe.
            if (PathBridge.TryGetBridgeParameters(inPath, startPoint, startLe, endLe, out start, out end))
            {
                // do calculation dependent on shape type
                switch (XR.A(st))
                {
                    // Each case casts st to its concrete type, asks the matching bridge class for
                    // the shape's own parameters on both routes, and only builds when that
                    // succeeds.
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)(st);
                        // A line gives plain float values for the two routes, not a structured
                        // parameter.
                        if (LineBridge.TryGetBridgeValues(line, startLe, endLe, out float lineStart, out float lineEnd))
                        {
                            // The line piece and the path piece are joined by LineBridge, which
                            // receives both parameter pairs and creationList.
                            result = LineBridge.CopyWithPath(line, inPath, lineStart, lineEnd, start, end, creationList);
                        }
                        break;

                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)(st);
                        // A polyline yields PolylineParameter values, that is, a segment together
                        // with a position on it.
                        if (PolylineBridge.TryGetBridgeParameters(polyline, endPoint, startLe, endLe, out PolylineParameter polylineStart, out PolylineParameter polylineEnd))
                        {
                            result = PolylineBridge.CopyWithPath(polyline, inPath, polylineStart, polylineEnd, start, end, creationList);
                        }
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)st;
                        // An arc is described by two float angles, which
                        // EllipticalArcBridge.BridgeArcToPath then uses with the path parameters.
                        if (EllipticalArcBridge.TryGetBridgeAngles(arc, endPoint, startLe, endLe, out float arcStart, out float arcEnd))
                        {
                            result = EllipticalArcBridge.BridgeArcToPath(arc, inPath, arcStart, arcEnd, start, end, creationList);
                        }
                        break;

                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)(st);
                        // A Bezier path yields BezierParameter values, which
                        // BezierPathBridge.CutAcrossPath combines with the path parameters.
                        if (BezierPathBridge.TryGetBridgeParameters(bezier, endPoint, startLe, endLe, out BezierParameter bezierStart, out BezierParameter bezierEnd))
                        {
                            result = BezierPathBridge.CutAcrossPath(bezier, inPath, bezierStart, bezierEnd, start, end, creationList);
                        }
                        break;

                    case IxtadorShapeType.Path:
                        IxtadorPath path = (IxtadorPath)st;
                        // A second path goes through the same lookup as inPath, but with endPoint,
                        // which gives startS and endS.
                        if (PathBridge.TryGetBridgeParameters(path, endPoint, startLe, endLe, out PathParameter startS, out PathParameter endS))
                        {
                            // inPath takes the positive role (pathP) and st the negative role
                            // (pathN) in CreateForPaths.
                            result = PathBridge.CreateForPaths(inPath, path, start, end, startS, endS, creationList);
                        }
                        break;
                }
            }
            #endregion

            return result;
        }

        /// <summary>
        /// Creates a go ahead shape with the parameters of path 'pathP' and the parameters of
        /// path 'pathN' (sens dependent)
        /// </summary>
        private static bool CreateForPaths(IxtadorPath pathP, IxtadorPath pathN, PathParameter startP, PathParameter endP, PathParameter startN, PathParameter endN, List<IxtadorShape> creationList)
        {
            // Whatever the swap below assigns here is overwritten by each closed/open branch, so
            // the returned value always comes from the branch that runs.
            bool result;
            bool changed = false;
            bool lineReverse = false;

            // restore order
            if (BJF.A(ref startP, endP) > 0)
            {
                // When BJF.A(startP, endP) is positive, both pairs are swapped together, so startN
                // stays matched with startP and endN with endP.
                result = false;
                PathParameter r = startP;
                startP = endP;
                endP = r;
                PathParameter r1 = startN;
                startN = endN;
                endN = r1;
                result = true;
            }
            else
            {
                result = false;
            }

            // lineReverse is taken from the N pair after the P pair may have been swapped. It sets
            // the direction flag used when walking pathN.
            if (BJF.A(ref startN, endN) <= 0)
            {
                lineReverse = true;
            }

            // The region labels name a true TKC.A result "closed". The first branch handles pathP
            // closed, and the else-if handles the case where only pathN is.
            if (TKC.A(pathP))
            {
                if (TKC.A(pathN))
                {
                    #region both pathes are closed, first start than end
                    // Both closed: one path is produced that runs around both loops (see
                    // CreateBothClosed).
                    result = PathBridge.CreateBothClosed(pathP, pathN, startP, endP, startN, endN, lineReverse, creationList);
                    #endregion both pathes are closed, first start than end
                }
                else
                {
                    #region positive path is closed, negative path is open
                    // pathP closed and pathN open: one path is produced that uses two connectors.
                    result = PathBridge.CreatePositiveClosed(pathP, pathN, startP, endP, startN, endN, lineReverse, creationList);
                    #endregion positive path is closed, negative path is open
                }
            }
            else if (TKC.A(pathN))
            {
                #region negative path is closed, positive path is open
                // Only pathN closed: the roles are exchanged so CreatePositiveClosed can be
                // reused. If lineReverse is false, both pairs are swapped and lineReverse ends up
                // true, so lineReverse is true after this block in every case.
                if (!lineReverse)
                {
                    lineReverse = false;
                    PathParameter ds = startP;
                    startP = endP;
                    endP = ds;
                    PathParameter pp = startN;
                    startN = endN;
                    endN = pp;
                    lineReverse = true;
                }

                changed = false;
                // After the possible swap, the P pair's order is measured again. Because pathP
                // becomes the open, negative side of the call below, this flag is passed as its
                // lineReverse.
                if (BJF.A(ref startP, endP) <= 0)
                {
                    changed = true;
                }

                // pathN is passed as the closed positive path and pathP as the open negative one,
                // with the parameter pairs exchanged to match.
                result = PathBridge.CreatePositiveClosed(pathN, pathP, startN, endN, startP, endP, changed, creationList);
                #endregion negative path is closed, positive path is open
            }
            else
            {
                #region both path are open
                // Both open: result is true even when neither of the two parts yields any subpath.
                result = true;

                // endPoint and shapeEnd each start from their own OM.A() result. The GetSubpaths
                // helpers reassign endPoint, while shapeEnd only receives values through MM.A.
                IxtadorPoint endPoint = OM.A();
                // First part: pathN up to endN (the direction flag is !lineReverse), then a
                // connector to pathP at endP, then pathP onward from endP.
                List<Subpath> newShape = GAE.A();
                IxtadorPoint shapeEnd = OM.A();

                // negative direction
                RIF.A(newShape, PathBridge.GetSubpathsToParameter(endN, !lineReverse, pathN, ref endPoint));
                // shapeEnd has to be set here, straight after the first helper call, because the
                // later helper calls replace endPoint. Later it is written into VOC.A of the new
                // path.
                MM.A(shapeEnd, endPoint);

                // linear construction line
                List<IxtadorPoint> linePoints = CPC.A();
                // The connector is a PolylineSubpath from the SIF.A point of pathN at endN to the
                // SIF.A point of pathP at endP, bridging the gap between the two paths.
                IxtadorPoint lineStart = SIF.A(pathN, endN);
                APC.A(linePoints, lineStart);
                IxtadorPoint lineEnd = SIF.A(pathP, endP);
                APC.A(linePoints, lineEnd);
                PolylineSubpath pline = XZD.A(linePoints);
                TZD.A(newShape, pline);

                // positive direction
                RIF.A(newShape, PathBridge.GetSubpathsFromParameter(endP, false, pathP, ref endPoint));

                // A path is produced only when pieces were collected. shapeEnd is the value from
                // OM.A and is not null-checked anywhere else.
                if (WZD.A(newShape) > 0 && shapeEnd != null)
                {
                    // The new path comes from LKC.A(pathP) and gets shapeEnd through VOC.A. Its
                    // subpath list goes through IHE.A and is then refilled from newShape. MHE.A
                    // receives false here, and true in CreateBothClosed and in the second part of
                    // CreateForPathParameters.
                    IxtadorPath gp = (IxtadorPath)LKC.A(pathP);
                    MM.A(VOC.A(gp), shapeEnd);
                    IHE.A(UKC.A(gp));
                    MHE.A(gp, false);
                    // Subpaths are added in collection order, since each piece is expected to
                    // start where the previous one ended.
                    for (int i = 0; i < WZD.A(newShape); i++)
                    {
                        NIF.A(UKC.A(gp), VZD.A(newShape, i));
                    }
                    ES.A(creationList, gp);
                }

                // part two of the shape
                newShape = GAE.A();
                // Second part: pathP up to startP, a connector to pathN at startN, then pathN
                // onward from startN using lineReverse (not its negation), which mirrors the first
                // part.
                RIF.A(newShape, PathBridge.GetSubpathsToParameter(startP, true, pathP, ref endPoint));
                MM.A(shapeEnd, endPoint);

                linePoints = CPC.A();
                lineStart = SIF.A(pathP, startP);
                APC.A(linePoints, lineStart);
                lineEnd = SIF.A(pathN, startN);
                APC.A(linePoints, lineEnd);
                pline = XZD.A(linePoints);
                TZD.A(newShape, pline);

                RIF.A(newShape, PathBridge.GetSubpathsFromParameter(startN, lineReverse, pathN, ref endPoint));

                // Same guard and assembly as the first part. Each of the two parts becomes a
                // separate path, so up to two paths result.
                if (WZD.A(newShape) > 0 && shapeEnd != null)
                {
                    IxtadorPath gp = (IxtadorPath)LKC.A(pathP);
                    MM.A(VOC.A(gp), shapeEnd);
                    IHE.A(UKC.A(gp));
                    MHE.A(gp, false);
                    for (int i = 0; i < WZD.A(newShape); i++)
                    {
                        NIF.A(UKC.A(gp), VZD.A(newShape, i));
                    }
                    ES.A(creationList, gp);
                }
                #endregion both path are open
            }

            return result;
        }

        /// <summary>
        /// Creates a go ahead shape of the closed path 'pathN' and the closed path 'pathP'
        /// </summary>
        private static bool CreateBothClosed(IxtadorPath pathP, IxtadorPath pathN, PathParameter startP, PathParameter endP, PathParameter startN, PathParameter endN, bool lineReverse, List<IxtadorShape> creationList)
        {
            // Always returns true, even when newShape is empty and no path is produced.
            bool result = true;
            IxtadorPoint endPoint = OM.A();
            List<Subpath> newShape = GAE.A();
            IxtadorPoint shapeEnd = OM.A();

            // negative direction, behind the start parameter
            RIF.A(newShape, PathBridge.GetSubpathsFromParameter(startN, lineReverse, pathN, ref endPoint));
            // The first piece is pathN from startN onward. shapeEnd takes its start point before
            // the following calls replace endPoint.
            MM.A(shapeEnd, endPoint);

            // closing segment of the negative path
            if (CKF.A(ref startN) != SKC.A(UKC.A(pathN)))
            {
                // For a closed path, the subpath index equal to the subpath count stands for the
                // closing segment (IntersectRoutes allows that index). The closing segment is
                // added only when neither startN nor endN lies on it.
                if (CKF.A(ref endN) != SKC.A(UKC.A(pathN)))
                {
                    // The closing segment is read from pathN at the index equal to its subpath
                    // count, so it is not one of the listed subpaths.
                    Subpath closing = TIF.A(RKC.A(pathN, SKC.A(UKC.A(pathN))));
                    // closingStart is the WOC.A point of the last listed subpath, or VOC.A(pathN)
                    // when the list is empty. The ">= 0" test guards that empty case.
                    IxtadorPoint closingStart = SKC.A(UKC.A(pathN)) - 1 >= 0 ? WOC.A(XOC.A(UKC.A(pathN), SKC.A(UKC.A(pathN)) - 1)) : VOC.A(pathN);
                    Subpath corrected = closing;
                    // Orient receives the expected start and endPoint and may replace 'corrected'.
                    // If it leaves it unchanged, the closing subpath is used as it is.
                    SubpathOrienter.Orient(closing, closingStart, endPoint, ref corrected);
                    TZD.A(newShape, corrected);
                }
            }

            // negative direction, before the end parameter
            RIF.A(newShape, PathBridge.GetSubpathsToParameter(endN, !lineReverse, pathN, ref endPoint));

            // linear construction line
            List<IxtadorPoint> linePoints = CPC.A();
            // Next comes pathN up to endN (flag !lineReverse), then the connector from pathN at
            // endN across to pathP at endP.
            IxtadorPoint lineStart = SIF.A(pathN, endN);
            APC.A(linePoints, lineStart);
            IxtadorPoint lineEnd = SIF.A(pathP, endP);
            APC.A(linePoints, lineEnd);
            PolylineSubpath pline = XZD.A(linePoints);
            TZD.A(newShape, pline);

            // positive direction
            RIF.A(newShape, PathBridge.GetSubpathsFromParameter(endP, false, pathP, ref endPoint));

            // closing segment of the positive path
            Subpath closingSubpath = TIF.A(RKC.A(pathP, SKC.A(UKC.A(pathP))));
            // After pathP from endP, its closing segment is appended without orientation, and
            // pathP up to startP then follows. The output therefore wraps fully around pathP.
            TZD.A(newShape, closingSubpath);

            // part one of the shape
            RIF.A(newShape, PathBridge.GetSubpathsToParameter(startP, true, pathP, ref endPoint));

            // MHE.A receives true here, the only setting among the path-to-path builders that
            // differs from the open cases.
            if (WZD.A(newShape) > 0 && shapeEnd != null)
            {
                IxtadorPath gp = (IxtadorPath)LKC.A(pathP);
                MM.A(VOC.A(gp), shapeEnd);
                IHE.A(UKC.A(gp));
                MHE.A(gp, true);
                for (int i = 0; i < WZD.A(newShape); i++)
                {
                    NIF.A(UKC.A(gp), VZD.A(newShape, i));
                }
                ES.A(creationList, gp);
            }

            return result;
        }

        /// <summary>
        /// Creates a go ahead shape of the closed path 'pathP' and the open path 'pathN'
        /// </summary>
        private static bool CreatePositiveClosed(IxtadorPath pathP, IxtadorPath pathN, PathParameter startP, PathParameter endP, PathParameter startN, PathParameter endN, bool lineReverse, List<IxtadorShape> creationList)
        {
            // Always true, whether or not a path is produced.
            bool result = true;

            IxtadorPoint endPoint = OM.A();
            List<Subpath> newShape = GAE.A();
            IxtadorPoint shapeEnd = OM.A();

            // negative direction
            RIF.A(newShape, PathBridge.GetSubpathsToParameter(endN, !lineReverse, pathN, ref endPoint));
            // Order of pieces: pathN up to endN, connector to pathP at endP, pathP onward from
            // endP, pathP's closing segment, pathP up to startP, connector back to pathN at
            // startN, pathN from startN. All of them go into one path.
            MM.A(shapeEnd, endPoint);

            // linear construction line
            List<IxtadorPoint> linePoints = CPC.A();
            IxtadorPoint lineStart = SIF.A(pathN, endN);
            APC.A(linePoints, lineStart);
            IxtadorPoint lineEnd = SIF.A(pathP, endP);
            APC.A(linePoints, lineEnd);
            PolylineSubpath pline = XZD.A(linePoints);
            TZD.A(newShape, pline);

            // positive direction
            RIF.A(newShape, PathBridge.GetSubpathsFromParameter(endP, false, pathP, ref endPoint));

            // closing segment of the positive path
            Subpath closingSubpath = TIF.A(RKC.A(pathP, SKC.A(UKC.A(pathP))));
            // pathP's closing segment is appended unconditionally, so the walk on the closed path
            // continues past its last listed subpath back to its start.
            TZD.A(newShape, closingSubpath);

            // part two of the shape
            RIF.A(newShape, PathBridge.GetSubpathsToParameter(startP, true, pathP, ref endPoint));

            // linear construction line
            linePoints = CPC.A();
            // This second connector leads from pathP at startP back to pathN at startN, so the
            // single output path crosses between the two paths twice.
            lineStart = SIF.A(pathP, startP);
            APC.A(linePoints, lineStart);
            lineEnd = SIF.A(pathN, startN);
            APC.A(linePoints, lineEnd);
            pline = XZD.A(linePoints);
            TZD.A(newShape, pline);

            // The final piece uses lineReverse, while the first pathN piece used !lineReverse.
            RIF.A(newShape, PathBridge.GetSubpathsFromParameter(startN, lineReverse, pathN, ref endPoint));

            // Same condition as the combined test in the other builders, written as two nested
            // ifs.
            if (WZD.A(newShape) > 0)
            {
                if (shapeEnd != null)
                {
                    IxtadorPath gp = (IxtadorPath)LKC.A(pathP);
                    MM.A(VOC.A(gp), shapeEnd);
                    IHE.A(UKC.A(gp));
                    MHE.A(gp, false);
                    for (int i = 0; i < WZD.A(newShape); i++)
                    {
                        NIF.A(UKC.A(gp), VZD.A(newShape, i));
                    }
                    ES.A(creationList, gp);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a go ahead shape of the passed path and the direction given by 'startPoint' and 'endPoint'.
        /// </summary>
        private static bool CreateForPath(IxtadorPath inPath, IxtadorPoint startPoint, IxtadorPoint endPoint, float offset, List<IxtadorShape> creationList)
        {
            // Equation lines for start and end tangentials
            LineEquation le, gle;
            // le is built at +offset and gle at -offset from the same two points. Only one of them
            // is passed on as the route for the second part.
            le = LIF.A(startPoint, endPoint, offset);
            gle = LIF.A(startPoint, endPoint, -offset);

            #region (1) Intersect the original path with the offset to find the CS and CE

            PathParameter start, end, start2, end2;
            // line1 and line2 are the DKF.A parameters of startPoint and endPoint on inPath.
            PathParameter line1 = DKF.A(startPoint, inPath);
            // sameSide flips on each swap that exchanges the roles of the two routes. Its final
            // value chooses the route passed on below.
            bool sameSide = true;
            PathParameter line2 = DKF.A(endPoint, inPath);
            // st is always built from the point whose parameter ends up as line2. Without the swap
            // that is endPoint; with the swap it is startPoint.
            IxtadorPoint st = BPC.A(endPoint);
            // When BJF.A(line1, line2) is zero or positive, the two are exchanged so that line1 is
            // the one BJF.A ranks lower.
            if (BJF.A(ref line1, line2) >= 0)
            {
                PathParameter r = line1;
                line1 = line2;
                line2 = r;
                st = BPC.A(startPoint);
            }

            // IntersectRoutes gives start/end (first hits of route le/gle) and start2/end2 (later
            // hits). It fails when the preconditions or the searches fail.
            if (PathBridge.IntersectRoutes(inPath, line1, line2, le, gle, out start, out end, out start2, out end2))
            {
                // Puts the two le hits in BJF.A order. This swap does not change sameSide.
                if (BJF.A(ref start, start2) > 0)
                {
                    PathParameter r = start;
                    start = start2;
                    start2 = r;
                }

                // Swapping the two gle hits flips sameSide.
                if (BJF.A(ref end, end2) > 0)
                {
                    PathParameter r = end;
                    end = end2;
                    end2 = r;
                    sameSide = !sameSide;
                }

                // Exchanges start with end and start2 with end2, so the le and gle roles trade
                // places, and flips sameSide. Example: one flip here and one at the end/end2 swap
                // leave sameSide true.
                if (BJF.A(ref start, end) > 0)
                {
                    PathParameter r = start;
                    start = end;
                    end = r;
                    PathParameter r1 = start2;
                    start2 = end2;
                    end2 = r1;
                    sameSide = !sameSide;
                }

                // Only a positive BJF.A(start2, end2) on a path for which TKC.A is false reaches
                // the builder. Every other case falls through to false.
                if (BJF.A(ref start2, end2) > 0)
                {
                    if (!TKC.A(inPath))
                    {
                        // gle is used when sameSide is still true, meaning an even number of
                        // flips. le is used after an odd number, for example after a single swap
                        // above.
                        LineEquation ls = gle;
                        if (!sameSide)
                        {
                            ls = le;
                        }
                        // start, end, start2 and end2 become start, end, tangentialStart and
                        // tangentialEnd of CreateForPathParameters. st becomes its ps.
                        return PathBridge.CreateForPathParameters(inPath, start, end, start2, end2, st, ls, creationList);
                    }
                }
            }
            #endregion (1) Intersect the original path with the offset to find the CS and CE
            // Reached for failed intersections, a non-positive start2/end2 order, or a path for
            // which TKC.A is true.
            return false;
        }

        /// <summary>
        /// Creates the two parts of the go ahead shape of a single path.
        /// </summary>
        private static bool CreateForPathParameters(IxtadorPath inPath, PathParameter start, PathParameter end, PathParameter tangentialStart, PathParameter tangentialEnd, IxtadorPoint ps, LineEquation route, List<IxtadorShape> creationList)
        {
            // Only the second part sets result. A path handed on from the first part does not
            // change the return value.
            bool result = false;
            IxtadorPoint endPoint = OM.A();
            // subpathList is used only when end and tangentialEnd lie on different subpaths.
            IList<Subpath> subpathList = UKC.A(inPath);
            List<Subpath> newShape = GAE.A();
            IxtadorPoint shapeEnd = OM.A();

            // positive direction
            RIF.A(newShape, PathBridge.GetSubpathsToParameter(start, true, inPath, ref endPoint));
            // Part one is inPath up to start, a connector from the point at start to the point at
            // tangentialStart, then inPath onward from tangentialStart. shapeEnd takes the start
            // of the first piece.
            MM.A(shapeEnd, endPoint);

            // linear construction line
            List<IxtadorPoint> linePoints = CPC.A();
            IxtadorPoint lineStart = SIF.A(inPath, start);
            APC.A(linePoints, lineStart);
            // Both connector points come from inPath, so this line skips the stretch of the path
            // between start and tangentialStart.
            IxtadorPoint lineEnd = SIF.A(inPath, tangentialStart);
            APC.A(linePoints, lineEnd);
            PolylineSubpath pline = XZD.A(linePoints);
            TZD.A(newShape, pline);

            // negative direction
            RIF.A(newShape, PathBridge.GetSubpathsFromParameter(tangentialStart, false, inPath, ref endPoint));

            // Same assembly as the other builders, with MHE.A given false.
            if (WZD.A(newShape) > 0)
            {
                if (shapeEnd != null)
                {
                    IxtadorPath gp = (IxtadorPath)LKC.A(inPath);
                    MM.A(VOC.A(gp), shapeEnd);
                    IHE.A(UKC.A(gp));
                    MHE.A(gp, false);
                    for (int i = 0; i < WZD.A(newShape); i++)
                    {
                        NIF.A(UKC.A(gp), VZD.A(newShape, i));
                    }
                    ES.A(creationList, gp);
                }
            }

            // part two of the shape
            newShape = GAE.A();
            // Part two covers inPath between end and tangentialEnd. If both lie on one subpath,
            // that subpath is cut by its shape type; otherwise the path is split.
            int nextInd;
            if (CKF.A(ref end) == CKF.A(ref tangentialEnd))
            {
                // both parameters lie on the same subpath
                nextInd = CKF.A(ref end);
                // nextInd is the index of the shared subpath, and RKC.A gives it as a shape. Types
                // other than Polyline, EllipticalArc and BezierPath add nothing, which leaves
                // result false.
                IxtadorShape subpathShape = RKC.A(inPath, nextInd);
                switch (XR.A(subpathShape))
                {
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline pl = (IxtadorPolyline)(subpathShape);
                        // Collects the point at end (segment HKF.A, position GKF.A), then the
                        // vertices from HKF.A(end) + 1 through HKF.A(tangentialEnd), then the
                        // point at tangentialEnd. Example: end on segment 1 and tangentialEnd on
                        // segment 3 give the end point, vertices 2 and 3, and the tangentialEnd
                        // point.
                        List<IxtadorPoint> plpoints = GKC.A(pl);
                        List<IxtadorPoint> pp = CPC.A();
                        IxtadorPoint pe = MKF.A(pl, new PolylineParameter(HKF.A(ref end), GKF.A(ref end)));
                        // A null point from MKF.A is skipped rather than added, so the piece may
                        // lack its cut point.
                        if (pe != null)
                        {
                            APC.A(pp, pe);
                        }

                        for (int i = HKF.A(ref end) + 1; i <= HKF.A(ref tangentialEnd); i++)
                        {
                            APC.A(pp, DKC.A(plpoints, i));
                        }

                        pe = MKF.A(pl, new PolylineParameter(HKF.A(ref tangentialEnd), GKF.A(ref tangentialEnd)));
                        if (pe != null)
                        {
                            APC.A(pp, pe);
                        }

                        if (ZIC.A(pp) > 0)
                        {
                            // shapeEnd becomes the first collected point, which is the cut point
                            // at end when that point exists.
                            MM.A(shapeEnd, DKC.A(pp, 0));
                            PolylineSubpath ps1 = XZD.A(pp);
                            TZD.A(newShape, ps1);
                        }
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        {
                            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)(subpathShape);
                            // start1 (from end) and end1 (from tangentialEnd) are both moved in
                            // steps of 6.2831855 (a full turn, 2π) to the same side of the EJC.A
                            // reference. With CHC.A(arc) > 0, each is raised until it is at least
                            // the reference; otherwise each is lowered until it is at most the
                            // reference.
                            float start1 = (float)GKF.A(ref end);
                            float end2 = EJC.A(FJC.A(arc));
                            if (CHC.A(arc) > 0)
                            {
                                // Example: reference 3.0 and start1 0.5 give one step to
                                // 6.7831855. An end1 of 1.0 likewise becomes 7.2831855, so the
                                // sweep below is 0.5.
                                while (start1 < end2)
                                {
                                    start1 += 6.2831855f;
                                }
                            }
                            else
                            {
                                while (start1 > end2)
                                {
                                    start1 -= 6.2831855f;
                                }
                            }
                            float sweep = 0.0f;
                            float end1 = (float)GKF.A(ref tangentialEnd);
                            if (CHC.A(arc) > 0)
                            {
                                while (end1 < end2)
                                {
                                    end1 += 6.2831855f;
                                }
                            }
                            else
                            {
                                while (end1 > end2)
                                {
                                    end1 -= 6.2831855f;
                                }
                            }
                            // sweep is the signed angular distance from the end parameter to the
                            // tangentialEnd parameter after both have been placed on the same
                            // winding.
                            sweep = end1 - start1;
                            // The arc's QJC.A, IKC.A, SJC.A and RJC.A values are reused unchanged,
                            // so the new subpath only differs in start angle and sweep.
                            EllipticalArcSubpath se2s = UZD.A(start1, sweep, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
                            TZD.A(newShape, se2s);
                            // The start point is computed at start1 from the arc's values. The
                            // third argument is SJC.A * RJC.A, as in SplitSubpath.
                            IxtadorPoint nextshapeStart = KFE.A(start1, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                            MM.A(shapeEnd, nextshapeStart);
                        }
                        break;

                    case IxtadorShapeType.BezierPath:
                        // Only the first four control points are used, and nothing is added unless
                        // there are more than three.
                        IxtadorBezierPath b = (IxtadorBezierPath)(subpathShape);
                        IList<IxtadorPoint> controlPoints = AKC.A(b);
                        float startPara = (float)GKF.A(ref end);
                        if (YJC.A(controlPoints) > 3)
                        {
                            List<IxtadorPoint> rem = CPC.A();
                            // The first cut at end's parameter, with the flag false, gives the
                            // remaining part. The second cut below uses the flag true.
                            DUD.A(rem, BezierPathBridge.SplitHalfInPathOrder((float)startPara, ZJC.A(controlPoints, 0), ZJC.A(controlPoints, 1), ZJC.A(controlPoints, 2), ZJC.A(controlPoints, 3), false));
                            if (ZIC.A(rem) == 4)
                            {
                                // bezier of the remaining part
                                IxtadorBezierPath remBezier = (IxtadorBezierPath)KS.A(IxtadorShapeType.BezierPath);
                                // remBezier is a new Bezier shape from KS.A, given a ZLC.A value
                                // and then the four remaining points, so the route can be
                                // intersected with that part alone.
                                APF.A(remBezier, ZLC.A());
                                for (int i = 0; i < ZIC.A(rem); i++)
                                {
                                    FZC.A(AKC.A(remBezier), DKC.A(rem, i));
                                }

                                // intersect the route with the remaining part and take the intersection
                                // nearest to the passed point
                                IList<BezierParameter> bezierParameters = MLC.A();
                                // XIF.A(ps, remBezier) gives a reference parameter for ps. AJF.A
                                // fills bezierParameters with the route's parameters on the
                                // remaining part.
                                BezierParameter pointParameter = XIF.A(ps, remBezier);
                                AJF.A(route, remBezier, true, bezierParameters);
                                int nearest = -1;
                                bool found = false;
                                double distance = float.MaxValue;
                                // Picks the entry whose LJC.A value has the smallest DIB.A
                                // difference from the reference parameter's value. The first entry
                                // always sets nearest to 0, so nearest is -1 only for an empty
                                // list.
                                for (int i = 0; i < KJC.A(bezierParameters); i++)
                                {
                                    BezierParameter current = MJC.A(bezierParameters, i);
                                    if (!found)
                                    {
                                        found = true;
                                        nearest = i;
                                        distance = DIB.A(LJC.A(ref current) - LJC.A(ref pointParameter));
                                    }
                                    else
                                    {
                                        double dist = DIB.A(LJC.A(ref current) - LJC.A(ref pointParameter));
                                        if (dist < distance)
                                        {
                                            nearest = i;
                                            distance = dist;
                                        }
                                    }

                                    if (nearest < 0)
                                    {
                                        nearest = i;
                                    }
                                }

                                // With no route parameter, nothing is added for the Bezier, and
                                // newShape stays empty.
                                if (nearest >= 0)
                                {
                                    BezierParameter nearestParameter = MJC.A(bezierParameters, nearest);
                                    float endPara = (float)LJC.A(ref nearestParameter);
                                    List<IxtadorPoint> part = CPC.A();
                                    // Cuts the remaining part at the chosen parameter with the
                                    // flag true. The four returned points become the new
                                    // BezierSubpath, and the first of them becomes shapeEnd.
                                    DUD.A(part, BezierPathBridge.SplitHalfInPathOrder(endPara, DKC.A(rem, 0), DKC.A(rem, 1), DKC.A(rem, 2), DKC.A(rem, 3), true));
                                    BezierSubpath bse = IAE.A(DKC.A(part, 0), DKC.A(part, 1), DKC.A(part, 2), DKC.A(part, 3));
                                    TZD.A(newShape, bse);
                                    MM.A(shapeEnd, DKC.A(part, 0));
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                // parameters lie on different subpaths
                RIF.A(newShape, PathBridge.SplitSubpath(end, CKF.A(ref end), inPath, ref endPoint, false));
                // On different subpaths: the tail of end's subpath (toParameter false), then every
                // subpath strictly between, then the head of tangentialEnd's subpath. Example: end
                // on 2 and tangentialEnd on 5 give the rest of 2, whole 3 and 4, and the start of
                // 5.
                MM.A(shapeEnd, endPoint);
                // If tangentialEnd's subpath index is not above end's plus one, this loop adds
                // nothing, but both cut pieces are still appended.
                for (nextInd = CKF.A(ref end) + 1; nextInd < CKF.A(ref tangentialEnd); nextInd++)
                {
                    TZD.A(newShape, XOC.A(subpathList, nextInd));
                }
                RIF.A(newShape, PathBridge.SplitSubpath(tangentialEnd, CKF.A(ref tangentialEnd), inPath, ref endPoint, true));
            }

            // negative component
            if (WZD.A(newShape) > 0 && shapeEnd != null)
            {
                // Only here does result become true. MHE.A receives true for this second part,
                // unlike the first part.
                result = true;
                IxtadorPath gp = (IxtadorPath)LKC.A(inPath);
                MM.A(VOC.A(gp), shapeEnd);
                IHE.A(UKC.A(gp));
                MHE.A(gp, true);
                for (int i = 0; i < WZD.A(newShape); i++)
                {
                    NIF.A(UKC.A(gp), VZD.A(newShape, i));
                }
                ES.A(creationList, gp);
            }

            return result;
        }

        /// <summary>
        /// Intersects the path with both routes and finds the intersections belonging to both parameters.
        /// </summary>
        private static bool IntersectRoutes(IxtadorPath inPath, PathParameter line1, PathParameter line2, LineEquation route1, LineEquation route2, out PathParameter start, out PathParameter end, out PathParameter start2, out PathParameter end2)
        {
            // All four outputs are given defaults first, so they are assigned on every false
            // return.
            start = default(PathParameter);
            end = default(PathParameter);
            start2 = default(PathParameter);
            end2 = default(PathParameter);
            bool result = false;
            // For a path with TKC.A true, the highest allowed subpath index is the subpath count,
            // which is the closing segment. Otherwise it is count - 1, the last listed subpath.
            int index = TKC.A(inPath) ? SKC.A(UKC.A(inPath)) : SKC.A(UKC.A(inPath)) - 1;
            // Both reference parameters must pass the same index and subpath-type tests before any
            // route is evaluated.
            if (CKF.A(ref line1) <= index)
            {
                if ((KKF.A(ref line1) == SubpathType.Polyline || KKF.A(ref line1) == SubpathType.Polyline) &&
                    (GKF.A(ref line1) >= 0 && GKF.A(ref line1) <= 1) ||
                    KKF.A(ref line1) == SubpathType.Polyline)
                {
                    if (CKF.A(ref line2) <= index)
                    {
                        if ((KKF.A(ref line2) == SubpathType.Polyline || KKF.A(ref line2) == SubpathType.Polyline) &&
                            (GKF.A(ref line2) >= 0 && GKF.A(ref line2) <= 1) ||
                            KKF.A(ref line2) == SubpathType.Polyline)
                        {
                            // parray1 receives route1's parameters on inPath and parray2 receives
                            // route2's, each filled by IKF.A.
                            List<PathParameter> parray1 = JKF.A();
                            List<PathParameter> parray2 = JKF.A();

                            IKF.A(route1, inPath, true, parray1);
                            IKF.A(route2, inPath, true, parray2);

                            // Both lists are first searched against line1, which gives the route1
                            // and route2 hits that belong to the start reference.
                            int point1 = PathBridge.FindNearestParameterIndex(parray1, line1);
                            int point2 = PathBridge.FindNearestParameterIndex(parray2, line1);
                            if (point1 >= 0 && point2 >= 0)
                            {
                                start = EKF.A(parray1, point1);
                                end = EKF.A(parray2, point2);

                                // clear first part
                                BPF.A(parray1, 0, point1 + 1);
                                // Clearing indices 0 through point1 and point2 means the search
                                // against line2 can only choose entries that came after the ones
                                // taken for start and end.
                                BPF.A(parray2, 0, point2 + 1);

                                // A -1 here happens only when a list is now empty. In that case
                                // the start values are set but result stays false.
                                point1 = PathBridge.FindNearestParameterIndex(parray1, line2);
                                point2 = PathBridge.FindNearestParameterIndex(parray2, line2);
                                if (point1 >= 0 && point2 >= 0)
                                {
                                    start2 = EKF.A(parray1, point1);
                                    end2 = EKF.A(parray2, point2);
                                    // True only when all four parameters were found.
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Method finds go ahead intersection for a incoming path.
        /// </summary>
        public static bool CreateBridge(IxtadorPath path, IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint, float offset, List<IxtadorShape> creationList)
        {
            bool result = false;

            // When path == shape holds, the bridge is built on the path itself; any other shape,
            // including another path, goes through CreateForShape.
            if (path == shape)
            {
                result = PathBridge.CreateForPath(path, startPoint, endPoint, offset, creationList);
            }
            else
            {
                result = PathBridge.CreateForShape(path, shape, startPoint, endPoint, offset, creationList);
            }
            return result;
        }

        /// <summary>
        /// Intersect a segment with a go ahead chart
        /// </summary>
        public static bool TryGetBridgeParameters(IxtadorPath path, IxtadorPoint point, LineEquation startRoute, LineEquation endRoute, out PathParameter start, out PathParameter end)
        {
            // Outputs get defaults first, so they are assigned even when result stays false.
            start = default(PathParameter);
            end = default(PathParameter);
            bool result = false;
            // lastsubpath or lastSubpath - 1
            int index = TKC.A(path) ? SKC.A(UKC.A(path)) : SKC.A(UKC.A(path)) - 1;
            // index is the highest allowed subpath index: the subpath count (its closing segment)
            // when TKC.A is true, count - 1 otherwise. The parameter of point must lie at or below
            // it.
            PathParameter line1 = DKF.A(point, path);
            if (CKF.A(ref line1) <= index)
            {
                if ((KKF.A(ref line1) == SubpathType.Polyline || KKF.A(ref line1) == SubpathType.Polyline) &&
                    (GKF.A(ref line1) >= 0 && GKF.A(ref line1) <= 1) ||
                    KKF.A(ref line1) == SubpathType.Polyline)
                {
                    List<PathParameter> parray1 = JKF.A();
                    List<PathParameter> parray2 = JKF.A();

                    // parray1 receives startRoute's parameters on the path and parray2 receives
                    // endRoute's.
                    IKF.A(startRoute, path, true, parray1);
                    IKF.A(endRoute, path, true, parray2);

                    // Both lists are searched against the same reference parameter. This is the
                    // first half of IntersectRoutes, without the second search.
                    int point1 = PathBridge.FindNearestParameterIndex(parray1, line1);
                    int point2 = PathBridge.FindNearestParameterIndex(parray2, line1);

                    if (point1 >= 0 && point2 >= 0)
                    {
                        start = EKF.A(parray1, point1);
                        end = EKF.A(parray2, point2);
                        // True only when both lists were non-empty, since
                        // FindNearestParameterIndex returns -1 only for an empty list.
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// get the subpaths of the shape at index 'subpathIndex' between the parameter and the start or
        /// the end of the shape
        /// </summary>
        /// <param name="parameter">Parameter on the shape.</param>
        /// <param name="subpathIndex">Index of the shape in the path.</param>
        /// <param name="path">Path holding the shape.</param>
        /// <param name="startPoint">Receives the start point of the created subpaths.</param>
        /// <param name="toParameter">True for the part from the start of the shape to the parameter.</param>
        public static List<Subpath> SplitSubpath(PathParameter parameter, int subpathIndex, IxtadorPath path, ref IxtadorPoint startPoint, bool toParameter)
        {
            // Empty list is returned for shape types not handled below, or when the Bezier cut
            // does not give four points.
            List<Subpath> lsp = GAE.A();
            IxtadorShape sp = RKC.A(path, subpathIndex);
            switch (XR.A(sp))
            {
                case IxtadorShapeType.Line:
                    {
                        IxtadorLine line = (IxtadorLine)(sp);
                        // pl is the OKF.A point at the parameter between JS.A(line) and
                        // GS.A(line).
                        IxtadorPoint pl = OKF.A((float)GKF.A(ref parameter), JS.A(line), GS.A(line));
                        List<IxtadorPoint> c_pp = CPC.A();
                        if (toParameter)
                        {
                            // toParameter gives JS.A(line) then pl, with startPoint set to
                            // JS.A(line). The other branch gives pl then GS.A(line) and sets
                            // startPoint to GS.A(line), the second point of that piece.
                            MM.A(startPoint, JS.A(line));
                            APC.A(c_pp, JS.A(line));
                            APC.A(c_pp, pl);
                        }
                        else
                        {
                            MM.A(startPoint, GS.A(line));
                            APC.A(c_pp, pl);
                            APC.A(c_pp, GS.A(line));
                        }
                        if (ZIC.A(c_pp) > 0)
                        {
                            PolylineSubpath pls = XZD.A(c_pp);
                            TZD.A(lsp, pls);
                        }
                    }
                    break;

                case IxtadorShapeType.Polyline:
                    {
                        IxtadorPolyline polyline = (IxtadorPolyline)(sp);
                        List<IxtadorPoint> ptsP = GKC.A(polyline);
                        // index is the segment of the parameter. toParameter keeps vertices 0
                        // through index and adds the cut point, so index 2 gives vertices 0, 1, 2
                        // and the cut point.
                        int index = HKF.A(ref parameter);
                        List<IxtadorPoint> cp = CPC.A();
                        if (toParameter)
                        {
                            for (int i = 0; i <= index; ++i)
                            {
                                APC.A(cp, DKC.A(ptsP, i));
                            }
                            IxtadorPoint pe = MKF.A(polyline, new PolylineParameter(index, GKF.A(ref parameter)));
                            if (pe != null)
                            {
                                APC.A(cp, pe);
                            }
                            if (ZIC.A(cp) > 0)
                            {
                                // startPoint becomes the first collected point, which is vertex 0
                                // in this branch.
                                MM.A(startPoint, DKC.A(cp, 0));
                                PolylineSubpath ps = XZD.A(cp);
                                TZD.A(lsp, ps);
                            }
                        }
                        else
                        {
                            // This branch starts with the cut point and then adds the vertices
                            // after index. With 5 vertices and index 2, that is the cut point,
                            // then vertices 3 and 4.
                            IxtadorPoint pe = MKF.A(polyline, new PolylineParameter(index, GKF.A(ref parameter)));
                            if (pe != null)
                            {
                                APC.A(cp, pe);
                            }
                            for (int i = index + 1; i < ZIC.A(ptsP); ++i)
                            {
                                APC.A(cp, DKC.A(ptsP, i));
                            }
                            if (ZIC.A(cp) > 0)
                            {
                                // startPoint becomes the cut point when MKF.A returned one,
                                // otherwise vertex index + 1.
                                MM.A(startPoint, DKC.A(cp, 0));
                                PolylineSubpath ps = XZD.A(cp);
                                TZD.A(lsp, ps);
                            }
                        }
                    }
                    break;

                case IxtadorShapeType.EllipticalArc:
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)(sp);
                        // t is moved in steps of 6.2831855 (a full turn, 2π) to the same side of
                        // end1 = EJC.A(FJC.A(arc)) as the loops in CreateForPathParameters.
                        float t = (float)GKF.A(ref parameter);
                        float end1 = EJC.A(FJC.A(arc));
                        if (CHC.A(arc) > 0)
                        {
                            // Example with CHC.A(arc) > 0: end1 1.0 and t 0.4 give t 6.6831855.
                            // toParameter then sweeps 5.6831855 starting from 1.0.
                            while (t < end1)
                            {
                                t += 6.2831855f;
                            }
                        }
                        else
                        {
                            while (t > end1)
                            {
                                t -= 6.2831855f;
                            }
                        }

                        float sweep = 0.0f;
                        float start = 0.0f;
                        if (toParameter)
                        {
                            // toParameter runs from the arc's EJC.A start value up to t.
                            start = end1;
                            sweep = t - end1;
                        }
                        else
                        {
                            start = t;
                            // The other branch runs from t to EJC.A(FJC.A(arc) + CHC.A(arc)),
                            // moved past t in the arc's direction. Example: t 2.0 and that value
                            // 3.0 give a sweep of 1.0.
                            float end2 = EJC.A(FJC.A(arc) + CHC.A(arc));
                            if (CHC.A(arc) > 0)
                            {
                                while (end2 < start)
                                {
                                    end2 += 6.2831855f;
                                }
                            }
                            else
                            {
                                while (end2 > start)
                                {
                                    end2 -= 6.2831855f;
                                }
                            }
                            sweep = end2 - t;
                        }

                        EllipticalArcSubpath se = UZD.A(start, sweep, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
                        TZD.A(lsp, se);

                        // startPoint is computed at the chosen start angle from the arc's values,
                        // in the same argument order as in CreateForPathParameters.
                        IxtadorPoint pe = KFE.A(start, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                        MM.A(startPoint, pe);
                    }
                    break;

                case IxtadorShapeType.BezierPath:
                    {
                        IList<IxtadorPoint> pts = AKC.A((IxtadorBezierPath)(sp));
                        float a = (float)GKF.A(ref parameter);
                        // Only the first four control points are cut, and nothing is added unless
                        // more than three exist. toParameter is passed through to
                        // SplitHalfInPathOrder.
                        if (YJC.A(pts) > 3)
                        {
                            List<IxtadorPoint> temp = CPC.A();
                            DUD.A(temp, BezierPathBridge.SplitHalfInPathOrder((float)a, ZJC.A(pts, 0), ZJC.A(pts, 1), ZJC.A(pts, 2), ZJC.A(pts, 3), toParameter));
                            if (ZIC.A(temp) == 4)
                            {
                                BezierSubpath bs = IAE.A(DKC.A(temp, 0), DKC.A(temp, 1), DKC.A(temp, 2), DKC.A(temp, 3));
                                TZD.A(lsp, bs);
                                // startPoint becomes the first of the four returned points.
                                MM.A(startPoint, DKC.A(temp, 0));
                            }
                        }
                    }
                    break;
            }
            return lsp;
        }

        /// <summary>
        /// get the subpaths of the path between the start of the path and the parameter or between the
        /// parameter and the end of the path, and correct the last point if needed
        /// </summary>
        /// <param name="parameter">Parameter on the path.</param>
        /// <param name="toParameter">True for the part from the start of the path to the parameter.</param>
        /// <param name="path">Path to split.</param>
        /// <param name="startPoint">Receives the start point of the created subpaths.</param>
        public static List<Subpath> GetSubpathsFromParameter(PathParameter parameter, bool toParameter, IxtadorPath path, ref IxtadorPoint startPoint)
        {
            List<Subpath> lsp = GAE.A();
            IList<Subpath> lp = UKC.A(path);
            // startPoint is reassigned, not updated in place, so the caller's variable afterwards
            // refers to the BPC.A result. CorrectPoint is derived from it and passed to the split.
            startPoint = BPC.A(VOC.A(path));
            IxtadorPoint CorrectPoint = BPC.A(startPoint);

            if (toParameter)
            {
                startPoint = BPC.A(VOC.A(path));
                // toParameter keeps every subpath with an index below the parameter's subpath
                // whole, then appends the head of the parameter's own subpath.
                for (int i = 0; i < CKF.A(ref parameter); i++)
                {
                    TZD.A(lsp, XOC.A(lp, i));
                }
                // Only the first part is post-processed through SubpathChainReverser, which can replace the list
                // and the corrected end point. GetSubpathsToParameter applies this step to the second part instead.
                RIF.A(lsp, PathBridge.SplitSubpath(parameter, CKF.A(ref parameter), path, ref CorrectPoint, true));
                IList<Subpath> l2 = SubpathChainReverser.Reverse(lsp, startPoint, ref CorrectPoint);
                SHE.A(lsp);
                RIF.A(lsp, l2);
                // startPoint takes the CorrectPoint that Reverse may have replaced.
                MM.A(startPoint, CorrectPoint);
            }
            else
            {
                // The tail of the parameter's subpath comes first, then every later listed
                // subpath. startPoint takes the start point reported by the split.
                RIF.A(lsp, PathBridge.SplitSubpath(parameter, CKF.A(ref parameter), path, ref CorrectPoint, false));
                MM.A(startPoint, CorrectPoint);
                for (int i = CKF.A(ref parameter) + 1; i < SKC.A(lp); i++)
                {
                    TZD.A(lsp, XOC.A(lp, i));
                }
                MM.A(startPoint, CorrectPoint);
            }
            return lsp;
        }

        /// <summary>
        /// get the subpaths of the path between the start of the path and the parameter or between the
        /// parameter and the end of the path
        /// </summary>
        /// <param name="parameter">Parameter on the path.</param>
        /// <param name="toParameter">True for the part from the start of the path to the parameter.</param>
        /// <param name="path">Path to split.</param>
        /// <param name="startPoint">Receives the start point of the created subpaths.</param>
        public static List<Subpath> GetSubpathsToParameter(PathParameter parameter, bool toParameter, IxtadorPath path, ref IxtadorPoint startPoint)
        {
            // As in GetSubpathsFromParameter, startPoint is reassigned, and CorrectPoint gets its
            // own BPC.A result from VOC.A(path).
            startPoint = BPC.A(VOC.A(path));
            List<Subpath> lsp = GAE.A();
            IList<Subpath> lp = UKC.A(path);
            IxtadorPoint CorrectPoint = BPC.A(VOC.A(path));

            if (toParameter)
            {
                startPoint = BPC.A(VOC.A(path));
                // In this branch startPoint stays at the BPC.A value of VOC.A(path). CorrectPoint
                // from the split is not copied back.
                for (int i = 0; i < CKF.A(ref parameter); i++)
                {
                    TZD.A(lsp, XOC.A(lp, i));
                }
                RIF.A(lsp, PathBridge.SplitSubpath(parameter, CKF.A(ref parameter), path, ref CorrectPoint, true));
            }
            else
            {
                // The tail of the parameter's subpath plus all later subpaths is collected, and
                // startPoint is first set from the split's start point.
                RIF.A(lsp, PathBridge.SplitSubpath(parameter, CKF.A(ref parameter), path, ref CorrectPoint, false));
                MM.A(startPoint, CorrectPoint);
                for (int i = CKF.A(ref parameter) + 1; i < SKC.A(lp); i++)
                {
                    TZD.A(lsp, XOC.A(lp, i));
                }
                // A mirror of GetSubpathsFromParameter: here only the second part, from the parameter to the end, goes
                // through SubpathChainReverser's correction.
                IList<Subpath> l2 = SubpathChainReverser.Reverse(lsp, startPoint, ref CorrectPoint);
                SHE.A(lsp);
                RIF.A(lsp, l2);
                // After Reverse, startPoint takes the corrected point, so callers such as
                // CreateForPaths read the start of the reordered list.
                MM.A(startPoint, CorrectPoint);
            }
            return lsp;
        }

        /// <summary>
        /// Finds the index of the parameter in the list, which lies on a subpath or segment before the
        /// passed parameter, or on the same segment with the smallest distance to it.
        /// </summary>
        /// <param name="parameters">Parameters to search.</param>
        /// <param name="reference">Parameter to compare with.</param>
        /// <returns>Index of the found parameter, -1 if the list is empty.</returns>
        public static int FindNearestParameterIndex(List<PathParameter> parameters, PathParameter reference)
        {
            // On the first item, result is always set, either by a matching case or by the
            // fallback below. It therefore stays -1 only for an empty list.
            int result = -1;
            double distance = float.MaxValue;
            double dist;
            // erstes_mal marks whether a same-segment item has been seen yet, so the first one
            // sets distance and later ones must beat it.
            bool erstes_mal = false;
            for (int i = 0; i < FKF.A(parameters); i++)
            {
                PathParameter item = EKF.A(parameters, i);
                // An item on an earlier subpath, or on the same subpath with an earlier segment,
                // replaces result unconditionally, so the last such item seen wins.
                if (CKF.A(ref item) < CKF.A(ref reference))
                {
                    result = i;
                }
                else if (CKF.A(ref item) == CKF.A(ref reference) && HKF.A(ref item) < HKF.A(ref reference))
                {
                    result = i;
                }
                else if (CKF.A(ref item) == CKF.A(ref reference) && HKF.A(ref item) == HKF.A(ref reference))
                {
                    // On the same subpath and segment, the item with the smallest DIB.A difference
                    // of GKF.A values wins. Example: reference 0.5 with items 0.3 and 0.6 picks
                    // whichever gives the smaller DIB.A value.
                    if (!erstes_mal)
                    {
                        erstes_mal = true;
                        result = i;
                        distance = DIB.A(GKF.A(ref item) - GKF.A(ref reference));
                    }
                    else
                    {
                        dist = DIB.A(GKF.A(ref item) - GKF.A(ref reference));
                        if (dist < distance)
                        {
                            result = i;
                            distance = dist;
                        }
                    }
                }

                // This can only trigger on the first item. If item 0 is neither before the
                // reference nor on its segment, the search stops and returns 0.
                if (result < 0)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
    }
}
