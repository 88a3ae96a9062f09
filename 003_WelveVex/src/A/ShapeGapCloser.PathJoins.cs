/*
 * Joins two shapes across a gap into one IxtadorPath: a line with an elliptical arc, a path or
 * Bezier path with another shape, two paths, and a Bezier path with a path. JoinPathWithShape and
 * JoinBezierpathWithShape switch on the XAB.A type of the second shape and hand the pair to a
 * matching join method. In each builder, the ShapesClosestType side sets which ends meet and the
 * order of points and subpaths, and the ClosingOption sets how the gap is closed. Some options
 * first try a call that returns the whole path, then build the path by hand when that call gives
 * null. Every method returns null when no case applies, and on an exception it passes its
 * arguments and locals to a QJ method before rethrowing.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace A
{
    internal sealed partial class ShapeGapCloser
    {
        /// <summary>
        /// Builds an IxtadorPath from one polyline subpath and one subpath made by LND.A from
        /// MMD.A(arc), in the order the side requires; for one option per side it first asks
        /// FindPathShapeOfLineEllipticalArcExtendTrimOption for the whole path. The side blocks are
        /// separate if statements, not an else-if chain, and result is reset only once before them,
        /// so null comes back when no side or option value matches. context is not used to build
        /// anything, only recorded on failure.
        /// </summary>
        private static IxtadorShape JoinLineWithEllipticalArc(IxtadorLine line, IxtadorEllipticalArc arc, ShapeGapCloser.ShapesClosestType side, float distance, ClosingOption closingOption, QC context)
        {
            // Every local is declared and set to null or default before the try so the catch block
            // can read it. Each branch fills its own pair of subpath variables, so after a failure
            // state shows which branch ran and which of its two subpaths had been made.
            IxtadorPoint arcStart = default(IxtadorPoint);
            IxtadorPoint arcEnd = default(IxtadorPoint);
            IxtadorPath result = null;
            List<IxtadorPoint> points = null;
            List<Subpath> subpaths = null;
            PolylineSubpath polylineSubpath1 = null;
            EllipticalArcSubpath arcSubpath1 = null;
            PolylineSubpath polylineSubpath2 = null;
            EllipticalArcSubpath arcSubpath2 = null;
            EllipticalArcSubpath arcSubpath3 = null;
            PolylineSubpath polylineSubpath3 = null;
            EllipticalArcSubpath arcSubpath4 = null;
            PolylineSubpath polylineSubpath4 = null;
            EllipticalArcSubpath arcSubpath5 = null;
            PolylineSubpath polylineSubpath5 = null;
            EllipticalArcSubpath arcSubpath6 = null;
            PolylineSubpath polylineSubpath6 = null;
            PolylineSubpath polylineSubpath7 = null;
            EllipticalArcSubpath arcSubpath7 = null;
            PolylineSubpath polylineSubpath8 = null;
            EllipticalArcSubpath arcSubpath8 = null;

            try
            {
                // arcStart is the arc's point at parameter ZZ.A(arc) and arcEnd the point at
                // ZZ.A(arc) + XZ.A(arc), both from GetPointOfEllipticalArc; the first and last
                // sides use only arcStart.
                arcStart = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
                arcEnd = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));
                result = null;
                // points collects the polyline's vertices in the order added, and subpaths
                // collects the subpaths in the order they will take in result.
                points = HND.A();
                subpaths = MND.A();
                // The first side is tested against the literal 0, and the other sides against RI.A
                // values.
                if ((int)side == 0)
                {
                    // This option hands the work to the ShapeGapCloser.A overload that takes distance and a
                    // ShapeGapCloser.GapClosingTypeOfLineArc, and that call may return null.
                    if ((int)closingOption == RI.A(21012))
                    {
                        // The GapClosingTypeOfLineArc argument comes from a separate RI.A call in
                        // each side block.
                        result = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, arc, distance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21016));
                    }
                    // This test runs after the one-step call. Its first alternative builds the
                    // polyline for its own option in any case, and the second builds it only when
                    // result is still null, so a non-null path from
                    // FindPathShapeOfLineEllipticalArcExtendTrimOption is kept unless the first
                    // alternative matches.
                    if ((int)closingOption == RI.A(21020) || (result == null && (int)closingOption == RI.A(21024)))
                    {
                        // The new path is made by SW.A from an RI.A shape type and cast to
                        // IxtadorPath, so the cast throws if SW.A returns another shape type.
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21028));
                        // DND.A gets the same point that opens the polyline, KZ.A(line).
                        DND.A(result, WBB.A(KZ.A(line)));
                        // Three vertices in this order: KZ.A(line), MZ.A(line), arcStart, so the
                        // polyline ends at arcStart.
                        QW.A(points, WBB.A(KZ.A(line)));
                        QW.A(points, WBB.A(MZ.A(line)));
                        QW.A(points, WBB.A(arcStart));
                        polylineSubpath1 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath1);
                        // The arc subpath is made from MMD.A(arc), not from arc directly, and is
                        // added after the polyline.
                        arcSubpath1 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath1);
                        // JND.A receives the list only after both subpaths are in it.
                        JND.A(result, subpaths);
                    }
                    else if ((int)closingOption == RI.A(21032))
                    {
                        // This option drops MZ.A(line), so the polyline has two vertices,
                        // KZ.A(line) then arcStart, in place of three.
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21036));
                        DND.A(result, WBB.A(KZ.A(line)));
                        QW.A(points, WBB.A(KZ.A(line)));
                        QW.A(points, WBB.A(arcStart));
                        polylineSubpath2 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath2);
                        arcSubpath2 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath2);
                        JND.A(result, subpaths);
                    }
                }
                // On this side the arc comes first: DND.A gets arcStart, the arc subpath is added,
                // then the polyline starts from arcEnd.
                if ((int)side == RI.A(21040))
                {
                    if ((int)closingOption == RI.A(21044))
                    {
                        result = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, arc, distance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21048));
                    }
                    if ((int)closingOption == RI.A(21052) || (result == null && (int)closingOption == RI.A(21056)))
                    {
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21060));
                        DND.A(result, WBB.A(arcStart));
                        arcSubpath3 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath3);
                        // Vertices arcEnd, KZ.A(line), MZ.A(line): the polyline leaves at arcEnd
                        // and passes through both line points.
                        QW.A(points, WBB.A(arcEnd));
                        QW.A(points, WBB.A(KZ.A(line)));
                        QW.A(points, WBB.A(MZ.A(line)));
                        polylineSubpath3 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath3);
                        JND.A(result, subpaths);
                    }
                    else if ((int)closingOption == RI.A(21064))
                    {
                        // Two vertices this time, arcEnd then MZ.A(line), leaving out KZ.A(line).
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21068));
                        DND.A(result, WBB.A(arcStart));
                        arcSubpath4 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath4);
                        QW.A(points, WBB.A(arcEnd));
                        QW.A(points, WBB.A(MZ.A(line)));
                        polylineSubpath4 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath4);
                        JND.A(result, subpaths);
                    }
                }
                // Same arc-first layout as the previous side, but the line points are visited in
                // the other order.
                if ((int)side == RI.A(21072))
                {
                    if ((int)closingOption == RI.A(21076))
                    {
                        result = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, arc, distance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21080));
                    }
                    if ((int)closingOption == RI.A(21084) || (result == null && (int)closingOption == RI.A(21088)))
                    {
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21092));
                        DND.A(result, WBB.A(arcStart));
                        arcSubpath5 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath5);
                        // Vertices arcEnd, MZ.A(line), KZ.A(line), the reverse of the previous
                        // side's line order.
                        QW.A(points, WBB.A(arcEnd));
                        QW.A(points, WBB.A(MZ.A(line)));
                        QW.A(points, WBB.A(KZ.A(line)));
                        polylineSubpath5 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath5);
                        JND.A(result, subpaths);
                    }
                    else if ((int)closingOption == RI.A(21096))
                    {
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21100));
                        DND.A(result, WBB.A(arcStart));
                        arcSubpath6 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath6);
                        // Two vertices: arcEnd then KZ.A(line).
                        QW.A(points, WBB.A(arcEnd));
                        QW.A(points, WBB.A(KZ.A(line)));
                        polylineSubpath6 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath6);
                        JND.A(result, subpaths);
                    }
                }
                // As on the first side, the polyline comes before the arc, but it starts from
                // MZ.A(line), which is also what DND.A receives.
                if ((int)side == RI.A(21104))
                {
                    if ((int)closingOption == RI.A(21108))
                    {
                        result = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, arc, distance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21112));
                    }
                    if ((int)closingOption == RI.A(21116) || (result == null && (int)closingOption == RI.A(21120)))
                    {
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21124));
                        DND.A(result, WBB.A(MZ.A(line)));
                        // Vertices MZ.A(line), KZ.A(line), arcStart.
                        QW.A(points, WBB.A(MZ.A(line)));
                        QW.A(points, WBB.A(KZ.A(line)));
                        QW.A(points, WBB.A(arcStart));
                        polylineSubpath7 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath7);
                        arcSubpath7 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath7);
                        JND.A(result, subpaths);
                    }
                    else if ((int)closingOption == RI.A(21128))
                    {
                        result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21132));
                        DND.A(result, WBB.A(MZ.A(line)));
                        // Two vertices: MZ.A(line) then arcStart.
                        QW.A(points, WBB.A(MZ.A(line)));
                        QW.A(points, WBB.A(arcStart));
                        polylineSubpath8 = YMD.A(points);
                        KND.A(subpaths, polylineSubpath8);
                        arcSubpath8 = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                        KND.A(subpaths, arcSubpath8);
                        JND.A(result, subpaths);
                    }
                }
                // result is null here when side or closingOption matched no branch, or when only
                // the one-step call ran and returned null.
                return result;
            }
            catch (Exception ex)
            {
                // The state array gets all six arguments and every local, including all sixteen
                // subpath variables, whether set or still null, before QJ.A is called.
                object[] state = new object[RI.A(21136)];
                state[RI.A(21140)] = line;
                state[RI.A(21144)] = arc;
                state[RI.A(21148)] = side;
                state[RI.A(21152)] = distance;
                state[RI.A(21156)] = closingOption;
                state[RI.A(21160)] = context;
                state[RI.A(21164)] = arcStart;
                state[RI.A(21168)] = arcEnd;
                state[RI.A(21172)] = result;
                state[RI.A(21176)] = points;
                state[RI.A(21180)] = subpaths;
                state[RI.A(21184)] = polylineSubpath1;
                state[RI.A(21188)] = arcSubpath1;
                state[RI.A(21192)] = polylineSubpath2;
                state[RI.A(21196)] = arcSubpath2;
                state[RI.A(21200)] = arcSubpath3;
                state[RI.A(21204)] = polylineSubpath3;
                state[RI.A(21208)] = arcSubpath4;
                state[RI.A(21212)] = polylineSubpath4;
                state[RI.A(21216)] = arcSubpath5;
                state[RI.A(21220)] = polylineSubpath5;
                state[RI.A(21224)] = arcSubpath6;
                state[RI.A(21228)] = polylineSubpath6;
                state[RI.A(21232)] = polylineSubpath7;
                state[RI.A(21236)] = arcSubpath7;
                state[RI.A(21240)] = polylineSubpath8;
                state[RI.A(21244)] = arcSubpath8;
                QJ.A(ex, state);
                // A bare throw rethrows ex with its original stack trace, so the caller still sees
                // the failure after QJ.A has been given the state.
                throw;
            }
        }

        /// <summary>
        /// Chooses the join for path and shape by subtracting RI.A(21248) from XAB.A(shape). The
        /// casts show what each case expects: 2 an IxtadorLine, 0 an IxtadorPolyline, 1 an
        /// IxtadorEllipticalArc, 4 an IxtadorPath and 5 an IxtadorBezierPath. If shape is not of
        /// that type, the cast throws, and the catch block records the failure and rethrows.
        /// </summary>
        private static IxtadorShape JoinPathWithShape(IxtadorPath path, IxtadorShape shape, ShapeGapCloser.ShapesClosestType side, float distance, ClosingOption closingOption, QC context)
        {
            // shapeType is declared outside the try so QJ.D can report it; if XAB.A throws, it is
            // still default(IxtadorShapeType).
            IxtadorShapeType shapeType = default(IxtadorShapeType);

            try
            {
                shapeType = XAB.A(shape);
                switch ((int)shapeType - RI.A(21248))
                {
                    case 2:
                        // For a line, polyline, arc or Bezier shape, the shape is passed first and
                        // this path second, and side goes through ShapeGapCloser.E. The Bezier overload takes
                        // no distance.
                        return ShapeGapCloser.JoinLineWithPath((IxtadorLine)shape, path, ShapeGapCloser.E(side), distance, closingOption, context);
                    case 0:
                        return ShapeGapCloser.JoinPolylineWithPath((IxtadorPolyline)shape, path, ShapeGapCloser.E(side), distance, closingOption, context);
                    case 1:
                        return ShapeGapCloser.JoinEllipticalArcWithPath((IxtadorEllipticalArc)shape, path, ShapeGapCloser.E(side), distance, closingOption, context);
                    case 5:
                        return ShapeGapCloser.JoinBezierPathWithPath((IxtadorBezierPath)shape, path, ShapeGapCloser.E(side), closingOption, context);
                    case 4:
                        // For another path, the order path then shape is kept, side is passed
                        // unchanged, and distance is passed on.
                        return ShapeGapCloser.JoinPathWithPath(path, (IxtadorPath)shape, side, distance, closingOption, context);
                    // Any other case value, 3 among them, gives null without calling anything.
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // QJ.D gets the exception, all six arguments and shapeType, and the throw that
                // follows rethrows the original exception.
                QJ.D(ex, path, shape, side, distance, closingOption, context, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Joins two paths for the given side. Nothing is tried unless both paths have more
        /// subpaths, counted by BND.A of XMD.A, than their RI.A thresholds; otherwise null is
        /// returned. In each side, one option calls the ShapeGapCloser.A overload that takes
        /// distance, context and a GapClosingTypeOfLineArc, and three alternatives call the
        /// overload that takes two paths and closingOption; the last alternative applies only when
        /// the first call gave null.
        /// </summary>
        private static IxtadorShape JoinPathWithPath(IxtadorPath sourcePath, IxtadorPath targetPath, ShapeGapCloser.ShapesClosestType side, float distance, ClosingOption closingOption, QC context)
        {
            // These four locals sit outside the try so QJ.H can record them; sourceSubpaths is
            // declared inside the try and does not reach the catch block.
            IxtadorPath result = null;
            IList<Subpath> targetSubpaths = null;
            IxtadorPath sourceCopy = null;
            IxtadorPath targetCopy = null;

            try
            {
                result = null;
                IList<Subpath> sourceSubpaths = XMD.A(sourcePath);
                targetSubpaths = XMD.A(targetPath);
                if (BND.A(sourceSubpaths) > RI.A(21252))
                {
                    if (BND.A(targetSubpaths) > RI.A(21256))
                    {
                        // Unlike JoinLineWithEllipticalArc, the sides here form an else-if chain,
                        // so at most one side block runs per call.
                        if ((int)side == 0)
                        {
                            if ((int)closingOption == RI.A(21260))
                            {
                                // The distance-based overload gets the original paths; only the
                                // fallback below works on results of ShapeGapCloser.D or MMD.A.
                                result = ShapeGapCloser.A(sourcePath, targetPath, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21264));
                            }
                            if ((int)closingOption == RI.A(21268) || (int)closingOption == RI.A(21272) || (result == null && (int)closingOption == RI.A(21276)))
                            {
                                // On the first side the source goes through ShapeGapCloser.D and the target
                                // through MMD.A. The last side does the opposite, and the two
                                // middle sides use MMD.A for both.
                                sourceCopy = ShapeGapCloser.D(sourcePath);
                                targetCopy = (IxtadorPath)MMD.A(targetPath);
                                // Argument order follows the side: copy of source then copy of
                                // target here, the other way round on the next side.
                                result = ShapeGapCloser.A(sourceCopy, targetCopy, closingOption);
                            }
                        }
                        else if ((int)side == RI.A(21280))
                        {
                            if ((int)closingOption == RI.A(21284))
                            {
                                result = ShapeGapCloser.A(sourcePath, targetPath, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21288));
                            }
                            if ((int)closingOption == RI.A(21292) || (int)closingOption == RI.A(21296) || (result == null && (int)closingOption == RI.A(21300)))
                            {
                                sourceCopy = (IxtadorPath)MMD.A(sourcePath);
                                targetCopy = (IxtadorPath)MMD.A(targetPath);
                                // This is the only side that passes targetCopy before sourceCopy.
                                result = ShapeGapCloser.A(targetCopy, sourceCopy, closingOption);
                            }
                        }
                        else if ((int)side == RI.A(21304))
                        {
                            if ((int)closingOption == RI.A(21308))
                            {
                                result = ShapeGapCloser.A(sourcePath, targetPath, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21312));
                            }
                            if ((int)closingOption == RI.A(21316) || (int)closingOption == RI.A(21320) || (result == null && (int)closingOption == RI.A(21324)))
                            {
                                sourceCopy = (IxtadorPath)MMD.A(sourcePath);
                                targetCopy = (IxtadorPath)MMD.A(targetPath);
                                // Same argument order as the first side, but both paths come from
                                // MMD.A.
                                result = ShapeGapCloser.A(sourceCopy, targetCopy, closingOption);
                            }
                        }
                        else if ((int)side == RI.A(21328))
                        {
                            if ((int)closingOption == RI.A(21332))
                            {
                                result = ShapeGapCloser.A(sourcePath, targetPath, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21336));
                            }
                            if ((int)closingOption == RI.A(21340) || (int)closingOption == RI.A(21344) || (result == null && (int)closingOption == RI.A(21348)))
                            {
                                sourceCopy = (IxtadorPath)MMD.A(sourcePath);
                                targetCopy = ShapeGapCloser.D(targetPath);
                                result = ShapeGapCloser.A(sourceCopy, targetCopy, closingOption);
                            }
                        }
                    }
                }
                // null means a path had too few subpaths, side or closingOption matched nothing,
                // or the distance-based call returned null and the fallback test did not pass.
                return result;
            }
            catch (Exception ex)
            {
                // QJ.H gets the arguments and the locals declared outside the try; sourceCopy and
                // targetCopy stay null unless a fallback branch reached them.
                QJ.H(ex, sourcePath, targetPath, side, distance, closingOption, context, result, targetSubpaths, sourceCopy, targetCopy);
                throw;
            }
        }

        /// <summary>
        /// Same dispatch as JoinPathWithShape, but for a Bezier path and with no distance. The case
        /// number is XAB.A(shape) minus RI.A(21352), and the casts show 2 expects IxtadorLine, 0
        /// IxtadorPolyline, 1 IxtadorEllipticalArc, 4 IxtadorPath and 5 IxtadorBezierPath. A wrong
        /// type makes the cast throw, and any other case value returns null.
        /// </summary>
        private static IxtadorShape JoinBezierpathWithShape(IxtadorBezierPath bezierPath, IxtadorShape shape, ShapeGapCloser.ShapesClosestType side, ClosingOption closingOption, QC context)
        {
            IxtadorShapeType shapeType = default(IxtadorShapeType);

            try
            {
                shapeType = XAB.A(shape);
                switch ((int)shapeType - RI.A(21352))
                {
                    case 2:
                        // For a line, polyline or arc shape, the shape is passed first and side
                        // goes through ShapeGapCloser.E.
                        return ShapeGapCloser.JoinLineWithBezierPath((IxtadorLine)shape, bezierPath, ShapeGapCloser.E(side), closingOption, context);
                    case 0:
                        return ShapeGapCloser.JoinPolylineWithBezierPath((IxtadorPolyline)shape, bezierPath, ShapeGapCloser.E(side), closingOption, context);
                    case 1:
                        return ShapeGapCloser.JoinEllipticalArcWithBezierPath((IxtadorEllipticalArc)shape, bezierPath, ShapeGapCloser.E(side), closingOption, context);
                    // For a path or another Bezier path, bezierPath stays first and side is passed
                    // without going through ShapeGapCloser.E.
                    case 4:
                        return ShapeGapCloser.JoinBezierPathWithPath(bezierPath, (IxtadorPath)shape, side, closingOption, context);
                    case 5:
                        return ShapeGapCloser.JoinBezierPathWithBezierpath(bezierPath, (IxtadorBezierPath)shape, side, closingOption, context);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // QJ.F gets the exception, all five arguments and shapeType, which is still
                // default if XAB.A threw.
                QJ.F(ex, bezierPath, shape, side, closingOption, context, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Builds one IxtadorPath from a rebuilt list of path's subpaths plus the subpaths that
        /// ShapeGapCloser.A makes from a copy of bezierPath; the side decides which Bezier end
        /// meets which path end. The first two options either add a Bezier point to the polyline
        /// that emm returns for the subpath at the joining end, when CND.A of that subpath is 0, or
        /// make a new two-point polyline subpath. The third option makes no polyline and passes a
        /// Bezier point with pathStart or pathEnd to PND.A.
        /// </summary>
        private static IxtadorShape JoinBezierPathWithPath(IxtadorBezierPath bezierPath, IxtadorPath path, ShapeGapCloser.ShapesClosestType side, ClosingOption closingOption, QC context)
        {
            // Every local starts as null, default or 0 before the try so the catch block can put
            // all of them in state; polylinePoints is one list used by whichever branch builds a
            // two-point polyline.
            IList<IxtadorPoint> points = null;
            IxtadorPath result = null;
            List<IxtadorPoint> polylinePoints = null;
            IxtadorBezierPath bezierCopy = null;
            List<Subpath> bezierSubpaths = null;
            IxtadorPoint firstPoint = default(IxtadorPoint);
            IxtadorPoint lastPoint = default(IxtadorPoint);
            IxtadorPoint pathStart = default(IxtadorPoint);
            IxtadorPoint pathEnd = default(IxtadorPoint);
            List<Subpath> subpaths = null;
            int index = 0;
            IxtadorPolyline polyline1 = null;
            PolylineSubpath polylineSubpath1 = null;
            IxtadorPolyline polyline2 = null;
            PolylineSubpath polylineSubpath2 = null;
            IxtadorPolyline polyline3 = null;
            PolylineSubpath polylineSubpath3 = null;
            IxtadorPolyline polyline4 = null;
            PolylineSubpath polylineSubpath4 = null;

            try
            {
                // firstPoint and lastPoint are read from points by index, so they are taken only
                // after the point-count guard passes.
                points = OO.A(bezierPath);
                result = null;
                polylinePoints = HND.A();
                // Both guards must pass or result stays null: path needs more subpaths than
                // RI.A(21356), and points more entries than RI.A(21360).
                if (BND.A(XMD.A(path)) > RI.A(21356))
                {
                    if (YBB.A(points) > RI.A(21360))
                    {
                        firstPoint = XBB.A(points, RI.A(21364));
                        lastPoint = XBB.A(points, YBB.A(points) - RI.A(21368));
                        // pathStart comes from GND.A on the whole path, while pathEnd comes from
                        // FND.A on the subpath at BND.A(XMD.A(path)) minus RI.A(21372).
                        pathStart = GND.A(path);
                        pathEnd = FND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(21372)));
                        subpaths = MND.A();
                        // subpaths is filled with UND.A of each subpath of path, starting at index
                        // RI.A(21376) and stepping by RI.A(21380) while below the count. The
                        // branches below edit this list, and this list is what JND.A later
                        // receives, not path's own.
                        index = RI.A(21376);
                        while (index < BND.A(XMD.A(path)))
                        {
                            KND.A(subpaths, UND.A(AND.A(XMD.A(path), index)));
                            index += RI.A(21380);
                        }
                        // On this side firstPoint is joined to pathStart, and DND.A later gets
                        // lastPoint.
                        if ((int)side == 0)
                        {
                            if ((int)closingOption == RI.A(21384) || (int)closingOption == RI.A(21388))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21392));
                                // On this side bezierCopy comes from ShapeGapCloser.B, and
                                // ShapeGapCloser.A turns it into bezierSubpaths.
                                bezierCopy = ShapeGapCloser.B(bezierPath);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                // The test is CND.A of the subpath at RI.A(21396): when it is 0,
                                // the polyline there gets firstPoint; otherwise a new polyline
                                // subpath is made.
                                if (CND.A(AND.A(XMD.A(path), RI.A(21396))) == 0)
                                {
                                    // The cast throws if emm does not return an IxtadorPolyline.
                                    // NND.A puts firstPoint into LW.A(polyline1) at RI.A(21404),
                                    // then ZMD.A gets the subpaths entry at RI.A(21408) and the
                                    // updated polyline.
                                    polyline1 = (IxtadorPolyline)emm(path, RI.A(21400));
                                    NND.A(LW.A(polyline1), RI.A(21404), WBB.A(firstPoint));
                                    ZMD.A(QND.A(subpaths, RI.A(21408)), polyline1);
                                    SND.A(subpaths, RI.A(21412), bezierSubpaths);
                                }
                                else
                                {
                                    // The new polyline has two vertices, firstPoint then
                                    // pathStart; TND.A places it at RI.A(21416), then SND.A adds
                                    // the Bezier subpaths at RI.A(21420).
                                    QW.A(polylinePoints, WBB.A(firstPoint));
                                    QW.A(polylinePoints, WBB.A(pathStart));
                                    polylineSubpath1 = YMD.A(polylinePoints);
                                    TND.A(subpaths, RI.A(21416), polylineSubpath1);
                                    SND.A(subpaths, RI.A(21420), bezierSubpaths);
                                }
                                // Here DND.A is called only after subpaths is complete, and it
                                // gets lastPoint, the Bezier end not joined to the path.
                                DND.A(result, WBB.A(lastPoint));
                                JND.A(result, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21424))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21428));
                                bezierCopy = ShapeGapCloser.B(bezierPath);
                                // This option adds no connector. Instead, the last point of the
                                // Bezier copy is passed to PND.A with pathStart before ShapeGapCloser.A turns
                                // the copy into subpaths.
                                PND.A(XBB.A(OO.A(bezierCopy), YBB.A(OO.A(bezierCopy)) - RI.A(21432)), pathStart);
                                // On this side PND.A runs before ShapeGapCloser.A builds
                                // bezierSubpaths; on the third side these two calls come in the
                                // reverse order.
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                SND.A(subpaths, RI.A(21436), bezierSubpaths);
                                DND.A(result, WBB.A(lastPoint));
                                JND.A(result, subpaths);
                            }
                        }
                        else if ((int)side == RI.A(21440))
                        {
                            // On this side firstPoint is joined to pathEnd, the Bezier subpaths go
                            // through OND.A, and DND.A gets pathStart.
                            if ((int)closingOption == RI.A(21444) || (int)closingOption == RI.A(21448))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21452));
                                // The middle sides copy with MMD.A; the first and last sides use
                                // ShapeGapCloser.B.
                                bezierCopy = (IxtadorBezierPath)MMD.A(bezierPath);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                // Here CND.A looks at the subpath at BND.A(XMD.A(path)) minus
                                // RI.A(21456), and the matching subpaths entry is found by
                                // RND.A(subpaths) minus RI.A(21464).
                                if (CND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(21456))) == 0)
                                {
                                    polyline2 = (IxtadorPolyline)emm(path, BND.A(XMD.A(path)) - RI.A(21460));
                                    // QW.A adds firstPoint to LW.A(polyline2) without an index,
                                    // whereas the NND.A call on the first side takes one.
                                    QW.A(LW.A(polyline2), WBB.A(firstPoint));
                                    ZMD.A(QND.A(subpaths, RND.A(subpaths) - RI.A(21464)), polyline2);
                                    OND.A(subpaths, bezierSubpaths);
                                }
                                else
                                {
                                    // Two vertices, pathEnd then firstPoint, added with KND.A
                                    // before OND.A adds the Bezier subpaths.
                                    QW.A(polylinePoints, WBB.A(pathEnd));
                                    QW.A(polylinePoints, WBB.A(firstPoint));
                                    polylineSubpath2 = YMD.A(polylinePoints);
                                    KND.A(subpaths, polylineSubpath2);
                                    OND.A(subpaths, bezierSubpaths);
                                }
                                DND.A(result, WBB.A(pathStart));
                                JND.A(result, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21468))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21472));
                                bezierCopy = (IxtadorBezierPath)MMD.A(bezierPath);
                                // PND.A gets the copy's point at RI.A(21476) and pathEnd, before
                                // ShapeGapCloser.A runs on the copy.
                                PND.A(XBB.A(OO.A(bezierCopy), RI.A(21476)), pathEnd);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                OND.A(subpaths, bezierSubpaths);
                                DND.A(result, WBB.A(pathStart));
                                JND.A(result, subpaths);
                            }
                        }
                        else if ((int)side == RI.A(21480))
                        {
                            // This side reverses the first: lastPoint is joined to pathStart, and
                            // DND.A gets firstPoint.
                            if ((int)closingOption == RI.A(21484) || (int)closingOption == RI.A(21488))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21492));
                                bezierCopy = (IxtadorBezierPath)MMD.A(bezierPath);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                // Same CND.A test on the subpath at RI.A(21496); when it is 0,
                                // lastPoint goes into LW.A(polyline3) at RI.A(21504).
                                if (CND.A(AND.A(XMD.A(path), RI.A(21496))) == 0)
                                {
                                    polyline3 = (IxtadorPolyline)emm(path, RI.A(21500));
                                    NND.A(LW.A(polyline3), RI.A(21504), WBB.A(lastPoint));
                                    ZMD.A(QND.A(subpaths, RI.A(21508)), polyline3);
                                    SND.A(subpaths, RI.A(21512), bezierSubpaths);
                                }
                                else
                                {
                                    // Two vertices: lastPoint then pathStart.
                                    QW.A(polylinePoints, WBB.A(lastPoint));
                                    QW.A(polylinePoints, WBB.A(pathStart));
                                    polylineSubpath3 = YMD.A(polylinePoints);
                                    TND.A(subpaths, RI.A(21516), polylineSubpath3);
                                    SND.A(subpaths, RI.A(21520), bezierSubpaths);
                                }
                                DND.A(result, WBB.A(firstPoint));
                                JND.A(result, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21524))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21528));
                                bezierCopy = (IxtadorBezierPath)MMD.A(bezierPath);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                // Here PND.A comes after ShapeGapCloser.A and gets the copy's
                                // point at its count minus RI.A(21532), together with pathStart.
                                PND.A(XBB.A(OO.A(bezierCopy), YBB.A(OO.A(bezierCopy)) - RI.A(21532)), pathStart);
                                SND.A(subpaths, RI.A(21536), bezierSubpaths);
                                DND.A(result, WBB.A(firstPoint));
                                JND.A(result, subpaths);
                            }
                        }
                        else if ((int)side == RI.A(21540))
                        {
                            // This side reverses the second: lastPoint is joined to pathEnd, and
                            // the copy comes from ShapeGapCloser.B.
                            if ((int)closingOption == RI.A(21544) || (int)closingOption == RI.A(21548))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21552));
                                bezierCopy = ShapeGapCloser.B(bezierPath);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                if (CND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(21556))) == 0)
                                {
                                    polyline4 = (IxtadorPolyline)emm(path, BND.A(XMD.A(path)) - RI.A(21560));
                                    // QW.A adds lastPoint to LW.A(polyline4); ZMD.A then gets the
                                    // entry at RND.A(subpaths) minus RI.A(21564) and the updated
                                    // polyline.
                                    QW.A(LW.A(polyline4), WBB.A(lastPoint));
                                    ZMD.A(QND.A(subpaths, RND.A(subpaths) - RI.A(21564)), polyline4);
                                    OND.A(subpaths, bezierSubpaths);
                                }
                                else
                                {
                                    // Two vertices: pathEnd then lastPoint.
                                    QW.A(polylinePoints, WBB.A(pathEnd));
                                    QW.A(polylinePoints, WBB.A(lastPoint));
                                    polylineSubpath4 = YMD.A(polylinePoints);
                                    KND.A(subpaths, polylineSubpath4);
                                    OND.A(subpaths, bezierSubpaths);
                                }
                                DND.A(result, WBB.A(pathStart));
                                JND.A(result, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21568))
                            {
                                result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(21572));
                                bezierCopy = ShapeGapCloser.B(bezierPath);
                                bezierSubpaths = ShapeGapCloser.A(bezierCopy);
                                // PND.A comes after ShapeGapCloser.A and gets the copy's point at
                                // RI.A(21576), together with pathEnd.
                                PND.A(XBB.A(OO.A(bezierCopy), RI.A(21576)), pathEnd);
                                OND.A(subpaths, bezierSubpaths);
                                DND.A(result, WBB.A(pathStart));
                                JND.A(result, subpaths);
                            }
                        }
                    }
                }
                // null here when a guard failed or side and closingOption matched no branch.
                return result;
            }
            catch (Exception ex)
            {
                // All five arguments and every local, index and the four polyline pairs among
                // them, go into state for QJ.A, and the throw that follows rethrows the original
                // exception.
                object[] state = new object[RI.A(21580)];
                state[RI.A(21584)] = bezierPath;
                state[RI.A(21588)] = path;
                state[RI.A(21592)] = side;
                state[RI.A(21596)] = closingOption;
                state[RI.A(21600)] = context;
                state[RI.A(21604)] = points;
                state[RI.A(21608)] = result;
                state[RI.A(21612)] = polylinePoints;
                state[RI.A(21616)] = bezierCopy;
                state[RI.A(21620)] = bezierSubpaths;
                state[RI.A(21624)] = firstPoint;
                state[RI.A(21628)] = lastPoint;
                state[RI.A(21632)] = pathStart;
                state[RI.A(21636)] = pathEnd;
                state[RI.A(21640)] = subpaths;
                state[RI.A(21644)] = index;
                state[RI.A(21648)] = polyline1;
                state[RI.A(21652)] = polylineSubpath1;
                state[RI.A(21656)] = polyline2;
                state[RI.A(21660)] = polylineSubpath2;
                state[RI.A(21664)] = polyline3;
                state[RI.A(21668)] = polylineSubpath3;
                state[RI.A(21672)] = polyline4;
                state[RI.A(21676)] = polylineSubpath4;
                QJ.A(ex, state);
                throw;
            }
        }
    }
}
