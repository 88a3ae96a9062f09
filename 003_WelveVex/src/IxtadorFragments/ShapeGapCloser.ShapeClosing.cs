/*
 * Checks whether a path, an elliptical arc or a Bezier path has ends that lie within tolerance
 * and, if so, builds a changed closing shape; otherwise the method returns null. ClosePath picks a
 * route by subpath count and option, calling ExtendOrTrimOfPathClosing or ShiftOneEndOfPathClosing
 * and falling back to a copy with only its flag set. ExtendOrTrimOfPathClosing tries trimming the
 * first and last subpaths at their crossings, and for pairs involving arcs it keeps the candidate
 * with the smallest ChangedLengthOfShapes value; AddSubpathListToGivenPAath assembles each
 * candidate path. CloseEllipticalArc and CloseBezierPath apply the same end-gap test to single
 * shapes, and ExtractNonAddedShape pulls the next unmarked shape from a tree enumerator. Every
 * method hands the exception and its locals to QJ before rethrowing.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace IxtadorFragments
{
    internal sealed partial class ShapeGapCloser
    {
        /// <summary>
        /// Closes a path whose start point and the end of a subpath counted back from its end lie
        /// closer than tolerance. A multi-subpath path first tries ExtendOrTrimOfPathClosing (trim at an intersection) or ShiftOneEndOfPathClosing
        /// (extend), depending on option. A path with exactly the other subpath count tries FindPolylineShapeOfLinePolylineExtendTrimOption's
        /// extension of its first polyline. Both can fall back to a plain copy that is only marked
        /// closed. Returns null when no rule applies.
        /// </summary>
        private static IxtadorShape ClosePath(IxtadorPath path, float tolerance, ClosingOption option, QC context)
        {
            // All locals are declared and defaulted before the try so the catch block can still
            // read them and pass whatever values they held when the exception was thrown.
            IList<Subpath> subpaths = null;
            IxtadorPath ixtadorPath = null;
            IxtadorPoint startPoint = default(IxtadorPoint), endPoint = default(IxtadorPoint), lastEndPoint = default(IxtadorPoint);
            IxtadorShape firstShape = null;
            IxtadorPolyline ixtadorPolyline = null, extendedPolyline = null;
            IxtadorPoint closingPoint = default(IxtadorPoint);
            Subpath subpath = null;
            IxtadorPoint gapEndPoint = default(IxtadorPoint);
            try
            {
                subpaths = XMD.A(path);
                ixtadorPath = null;
                startPoint = GND.A(path);
                // endPoint is the end of a subpath counted back from the end by a looked-up
                // offset; it is read before the subpath count is checked and is used only by the
                // multi-subpath branch below.
                endPoint = FND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(25920)));
                // The route depends only on the subpath count: above a looked-up threshold takes
                // this branch, equal to another looked-up count takes the else-if, and any other
                // count skips both and returns null.
                if (BND.A(subpaths) > RI.A(25924))
                {
                    // Only this branch tests the end gap up front; the single-subpath extension
                    // route below runs without any gap test and relies on tolerance being passed
                    // on to FindPolylineShapeOfLinePolylineExtendTrimOption.
                    if (ACB.A(startPoint, endPoint) < tolerance)
                    {
                        // The option is compared as an int against looked-up values, so which
                        // ClosingOption member reaches each branch depends on those values and not
                        // on the member names.
                        if ((int)option == RI.A(25928))
                        {
                            // ExtendOrTrimOfPathClosing may return null when no crossing passes
                            // its checks, which is what lets the fallback below run.
                            ixtadorPath = ExtendOrTrimOfPathClosing(path, tolerance);
                        }
                        else if ((int)option == RI.A(25932))
                        {
                            // ShiftOneEndOfPathClosing returns null when neither end subpath is of
                            // a kind it handles, or when a Bezier end has too few points.
                            ixtadorPath = ShiftOneEndOfPathClosing(path);
                        }
                        // Fallback: for the option tested first it always runs, and for the two
                        // others only when ExtendOrTrimOfPathClosing or ShiftOneEndOfPathClosing returned null. The ends are then checked again
                        // and the path is copied unchanged apart from the closed flag.
                        if ((int)option == RI.A(25936) || (object)ixtadorPath == null && ((int)option == RI.A(25940) || (int)option == RI.A(25944)))
                        {
                            IxtadorPoint firstPoint = GND.A(path);
                            // This end point uses its own looked-up offset, so the fallback's gap
                            // test stands on its own and does not reuse endPoint from the outer
                            // check.
                            lastEndPoint = FND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(25948)));
                            if (ACB.A(firstPoint, lastEndPoint) < tolerance)
                            {
                                // The fallback result is MMD.A applied to path, cast back to
                                // IxtadorPath; its subpaths are not changed, only the flag set on
                                // the next line.
                                ixtadorPath = (IxtadorPath)MMD.A(path);
                                // Every bool argument in this file is built by comparing a
                                // looked-up value with zero, so the flag value passed here depends
                                // on that lookup.
                                XOD.A(ixtadorPath, RI.A(25952) != 0);
                            }
                        }
                    }
                }
                else if (BND.A(subpaths) == RI.A(25956))
                {
                    if ((int)option == RI.A(25960))
                    {
                        // firstShape is taken by emm from path at a looked-up index, and the type
                        // test on the next line guards the cast to IxtadorPolyline.
                        firstShape = emm(path, RI.A(25964));
                        // Any other shape type skips the extension, leaving ixtadorPath null for
                        // the fallback check below.
                        if ((int)XAB.A(firstShape) == RI.A(25968))
                        {
                            ixtadorPolyline = (IxtadorPolyline)MMD.A(firstShape);
                            // The polyline needs more points than a looked-up minimum, because the
                            // line below reads two points counted back from its end.
                            if (IX.A(LW.A(ixtadorPolyline)) > RI.A(25972))
                            {
                                // SW.A builds a new shape from a looked-up shape type; the cast to
                                // IxtadorLine holds only if that value names a line.
                                IxtadorLine ixtadorLine = (IxtadorLine)SW.A((IxtadorShapeType)RI.A(25976));
                                // ixtadorLine takes its two end points from positions counted back
                                // from the polyline's end. These are copied before VND.A changes
                                // the polyline, so the values read are the ones before that
                                // change.
                                PND.A(MZ.A(ixtadorLine), KW.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - RI.A(25980)));
                                PND.A(KZ.A(ixtadorLine), KW.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - RI.A(25984)));
                                VND.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - RI.A(25988), RI.A(25992));
                                // FindPolylineShapeOfLinePolylineExtendTrimOption returns null when it cannot extend; the null check below is
                                // what lets the fallback step in.
                                extendedPolyline = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(ixtadorLine, ixtadorPolyline, tolerance, context, (GapClosingTypeOfLineArc)RI.A(25996));
                                if ((object)extendedPolyline != null)
                                {
                                    // The extended polyline must have more points than a looked-up
                                    // count before a point is read from it and one is removed.
                                    if (IX.A(LW.A(extendedPolyline)) > RI.A(26000))
                                    {
                                        // closingPoint is taken before UMD.A removes a point on
                                        // the line after next, so the removal cannot shift which
                                        // point is read.
                                        closingPoint = WBB.A(KW.A(LW.A(extendedPolyline), RI.A(26004)));
                                        OW.A(extendedPolyline, RI.A(26008) != 0);
                                        UMD.A(LW.A(extendedPolyline), IX.A(LW.A(extendedPolyline)) - RI.A(26012));
                                        // The changed polyline is wrapped by WND.A and becomes the
                                        // only subpath added to a new path built from a looked-up
                                        // shape type.
                                        subpath = WND.A(extendedPolyline);
                                        ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26016));
                                        WMD.A(XMD.A(ixtadorPath), subpath);
                                        // DND.A receives closingPoint, the point read before the
                                        // removal, not the polyline's first point after it.
                                        DND.A(ixtadorPath, closingPoint);
                                        XOD.A(ixtadorPath, RI.A(26020) != 0);
                                    }
                                }
                            }
                        }
                    }
                    // Same fallback for the single-subpath case. For the first two options it runs
                    // even when the extension above already set ixtadorPath, and replaces that result.
                    if ((int)option == RI.A(26024) || (int)option == RI.A(26028) || (object)ixtadorPath == null && (int)option == RI.A(26032))
                    {
                        // The start point is read again rather than reusing startPoint, which this
                        // branch never sets.
                        IxtadorPoint firstPoint = GND.A(path);
                        // gapEndPoint comes from a subpath counted back by its own looked-up
                        // offset, separate from the offsets used in the other branch.
                        gapEndPoint = FND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(26036)));
                        if (ACB.A(firstPoint, gapEndPoint) < tolerance)
                        {
                            // Unlike the multi-subpath fallback, which applies MMD.A to path, this
                            // fallback builds a new path with SW.A and fills it from path through
                            // YOD.A.
                            ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26040));
                            YOD.A(ixtadorPath, path);
                            XOD.A(ixtadorPath, RI.A(26044) != 0);
                        }
                    }
                }
                // ixtadorPath stays null when the subpath count matches neither branch, the gap is
                // too wide, or every route and fallback declines.
                return ixtadorPath;
            }
            catch (Exception ex)
            {
                // The array size and every slot index are looked-up values; the catch only fills
                // the array and passes it to QJ.A.
                object[] state = new object[RI.A(26048)];
                state[RI.A(26052)] = path;
                state[RI.A(26056)] = tolerance;
                state[RI.A(26060)] = option;
                state[RI.A(26064)] = context;
                state[RI.A(26068)] = subpaths;
                state[RI.A(26072)] = ixtadorPath;
                state[RI.A(26076)] = startPoint;
                state[RI.A(26080)] = endPoint;
                state[RI.A(26084)] = lastEndPoint;
                state[RI.A(26088)] = firstShape;
                state[RI.A(26092)] = ixtadorPolyline;
                state[RI.A(26096)] = extendedPolyline;
                state[RI.A(26100)] = closingPoint;
                state[RI.A(26104)] = subpath;
                state[RI.A(26108)] = gapEndPoint;
                QJ.A(ex, state);
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers still see the failure after QJ.A has been given the state.
                throw;
            }
        }

        /// <summary>
        /// Moves one end of the path onto the other, checking in a fixed order: first subpath as
        /// polyline, last subpath as polyline, first as the other kind, last as the other kind. The
        /// first match decides, so a polyline at either end is handled before any Bezier end.
        /// Returns null when none match or a Bezier end has too few points.
        /// </summary>
        private static IxtadorPath ShiftOneEndOfPathClosing(IxtadorPath path)
        {
            IxtadorPath ixtadorPath = null;
            IList<Subpath> subpaths = null;
            IxtadorPolyline ixtadorPolyline = null, ixtadorPolyline2 = null;
            IxtadorBezierPath ixtadorBezierPath = null;
            IxtadorPoint point = default(IxtadorPoint);
            IxtadorBezierPath ixtadorBezierPath2 = null;
            try
            {
                ixtadorPath = null;
                subpaths = XMD.A(path);
                // default(SubpathType) is the kind whose shape is read as a IxtadorPolyline.
                if (CND.A(AND.A(subpaths, RI.A(26112))) == default(SubpathType))
                {
                    // emm reads the polyline from path, while the subpath it replaces belongs to
                    // the result built from path by MMD.A, so path itself is not handed to ZMD.A.
                    ixtadorPolyline = (IxtadorPolyline)emm(path, RI.A(26116));
                    // With more than a looked-up count of points, one point is removed and the
                    // polyline replaces the first subpath; otherwise the whole first subpath is
                    // removed.
                    if (IX.A(LW.A(ixtadorPolyline)) > RI.A(26120))
                    {
                        ixtadorPath = (IxtadorPath)MMD.A(path);
                        UMD.A(LW.A(ixtadorPolyline), RI.A(26124));
                        ZMD.A(AND.A(XMD.A(ixtadorPath), RI.A(26128)), ixtadorPolyline);
                        // DND.A takes a point of the changed polyline at a looked-up index, read
                        // after the removal above.
                        DND.A(ixtadorPath, WBB.A(KW.A(LW.A(ixtadorPolyline), RI.A(26132))));
                        XOD.A(ixtadorPath, RI.A(26136) != 0);
                    }
                    else
                    {
                        ixtadorPath = (IxtadorPath)MMD.A(path);
                        // DND.A reads the end of the first subpath before ZND.A removes that
                        // subpath on the next line; swapping the two lines would read a different
                        // subpath.
                        DND.A(ixtadorPath, WBB.A(FND.A(AND.A(XMD.A(ixtadorPath), RI.A(26140)))));
                        ZND.A(XMD.A(ixtadorPath), RI.A(26144));
                        XOD.A(ixtadorPath, RI.A(26148) != 0);
                    }
                }
                else if (CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26152))) == default(SubpathType))
                {
                    // This is the mirror case for the last subpath, indexed by counting back from
                    // the end of subpaths.
                    ixtadorPolyline2 = (IxtadorPolyline)emm(path, BND.A(subpaths) - RI.A(26156));
                    if (IX.A(LW.A(ixtadorPolyline2)) > RI.A(26160))
                    {
                        ixtadorPath = (IxtadorPath)MMD.A(path);
                        // The point removed is counted back from the polyline's end, and unlike
                        // the first-subpath case no DND.A call follows, so the path's start is
                        // left as it was.
                        UMD.A(LW.A(ixtadorPolyline2), IX.A(LW.A(ixtadorPolyline2)) - RI.A(26164));
                        ZMD.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(26168)), ixtadorPolyline2);
                        XOD.A(ixtadorPath, RI.A(26172) != 0);
                    }
                    else
                    {
                        ixtadorPath = (IxtadorPath)MMD.A(path);
                        // The last subpath is removed outright when its polyline has too few
                        // points to shorten.
                        ZND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(26176));
                        XOD.A(ixtadorPath, RI.A(26180) != 0);
                    }
                }
                else if ((int)CND.A(AND.A(subpaths, RI.A(26184))) == RI.A(26188))
                {
                    ixtadorBezierPath = (IxtadorBezierPath)emm(path, RI.A(26192));
                    // The Bezier path needs at least a looked-up number of points before one is
                    // overwritten at a looked-up index.
                    if (YBB.A(OO.A(ixtadorBezierPath)) >= RI.A(26196))
                    {
                        ixtadorPath = (IxtadorPath)MMD.A(path);
                        // point is the end of a subpath counted back from the end; it overwrites a
                        // Bezier point and also becomes the path's DND.A value.
                        point = WBB.A(FND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26200))));
                        PND.A(XBB.A(OO.A(ixtadorBezierPath), RI.A(26204)), point);
                        ZMD.A(AND.A(XMD.A(ixtadorPath), RI.A(26208)), ixtadorBezierPath);
                        DND.A(ixtadorPath, WBB.A(point));
                    }
                }
                else if ((int)CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26212))) == RI.A(26216))
                {
                    ixtadorBezierPath2 = (IxtadorBezierPath)emm(path, BND.A(subpaths) - RI.A(26220));
                    if (YBB.A(OO.A(ixtadorBezierPath2)) >= RI.A(26224))
                    {
                        ixtadorPath = (IxtadorPath)MMD.A(path);
                        // A point counted back from the end of the last Bezier path is set to the
                        // path's start point from GND.A, so the tail is moved onto the head.
                        PND.A(XBB.A(OO.A(ixtadorBezierPath2), YBB.A(OO.A(ixtadorBezierPath2)) - RI.A(26228)), GND.A(path));
                        // The Bezier branches return the result without the XOD.A call that each
                        // polyline branch makes.
                        ZMD.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(26232)), ixtadorBezierPath2);
                    }
                }
                // ixtadorPath is null when the ends match none of the four kinds or a Bezier end
                // fails its point-count test.
                return ixtadorPath;
            }
            catch (Exception ex)
            {
                QJ.G(ex, path, ixtadorPath, subpaths, ixtadorPolyline, ixtadorPolyline2, ixtadorBezierPath, point, ixtadorBezierPath2);
                throw;
            }
        }

        /// <summary>
        /// Tries to trim the first and last subpaths at a crossing for four pairings: polyline and
        /// polyline, polyline first with arc last, arc first with polyline last, and arc with arc.
        /// The polyline pair yields at most one result; the three arc pairings loop over crossing
        /// parameters and keep the candidate whose ChangedLengthOfShapes value is smallest and
        /// below bestDistance.
        /// </summary>
        private static IxtadorPath ExtendOrTrimOfPathClosing(IxtadorPath path, float tolerance)
        {
            IxtadorPath ixtadorPath = null;
            IList<Subpath> subpaths = null;
            float bestDistance = 0f;
            IxtadorPath candidate = null;
            IxtadorPolyline lastPolyline = null, firstPolyline = null;
            IxtadorPoint intersection = default(IxtadorPoint);
            float lastDeviation = 0f;
            IxtadorEllipticalArc lastArc = null;
            IxtadorPolyline startPolyline = null, trimmedStartPolyline = null;
            IxtadorLine startLine = null;
            List<float> startParameters = null;
            float startGap = 0f;
            IxtadorPoint lastArcEnd = default(IxtadorPoint);
            IxtadorEllipticalArc trimmedLastArc = null;
            int i = 0;
            float startParameter = 0f;
            IxtadorPoint startCrossing = default(IxtadorPoint);
            IxtadorEllipticalArc reversedLastArc = null;
            float startDistance = 0f;
            IxtadorEllipticalArc firstArc = null;
            IxtadorPolyline endPolyline = null, trimmedEndPolyline = null;
            IxtadorLine endLine = null;
            List<float> endParameters = null;
            float endGap = 0f;
            IxtadorPoint firstArcStart = default(IxtadorPoint);
            IxtadorEllipticalArc trimmedFirstArc = null;
            int j = 0;
            float endParameter = 0f;
            IxtadorPoint endCrossing = default(IxtadorPoint);
            float endDistance = 0f;
            IxtadorEllipticalArc headArc = null, tailArc = null;
            List<float> arcParameters = null;
            float arcGap = 0f;
            IxtadorPoint headArcStart = default(IxtadorPoint), tailArcEnd = default(IxtadorPoint);
            int k = 0;
            float headParameter = 0f;
            IxtadorPoint arcCrossing = default(IxtadorPoint);
            float tailParameter = 0f;
            IxtadorEllipticalArc trimmedHeadArc = null, trimmedTailArc = null, reversedTailArc = null;
            float arcDistance = 0f;
            try
            {
                ixtadorPath = null;
                // subpaths comes from MMD.A applied to path, and ZMD.A is applied to entries of
                // this same list in every branch and loop pass before AddSubpathListToGivenPAath
                // adds those entries to a candidate.
                subpaths = XMD.A((IxtadorPath)MMD.A(path));
                // bestDistance starts at a looked-up float, so a candidate is kept only if its
                // changed length is below that value and below every earlier kept candidate.
                bestDistance = RI.eiu(26236);
                if (CND.A(AND.A(subpaths, RI.A(26240))) == default(SubpathType))
                {
                    if (CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26244))) == default(SubpathType))
                    {
                        lastPolyline = (IxtadorPolyline)emm(path, BND.A(subpaths) - RI.A(26248));
                        firstPolyline = (IxtadorPolyline)emm(path, RI.A(26252));
                        // intersection is created by RW.A and passed to TOD.A with the first two
                        // points of firstPolyline and the last two of lastPolyline; it is then
                        // read as the crossing point.
                        intersection = RW.A();
                        // A result equal to default(IntersectionTypes) is treated as no crossing
                        // and leaves ixtadorPath null.
                        if (TOD.A(KW.A(LW.A(firstPolyline), RI.A(26256)), KW.A(LW.A(firstPolyline), RI.A(26260)), KW.A(LW.A(lastPolyline), IX.A(LW.A(lastPolyline)) - RI.A(26264)), KW.A(LW.A(lastPolyline), IX.A(LW.A(lastPolyline)) - RI.A(26268)), intersection) != default(IntersectionTypes))
                        {
                            // The crossing must lie within tolerance of a point of the first
                            // polyline and, on the next test, of a point counted back from the end
                            // of the last polyline.
                            if (ACB.A(intersection, KW.A(LW.A(firstPolyline), RI.A(26272))) < tolerance)
                            {
                                if (ACB.A(intersection, KW.A(LW.A(lastPolyline), IX.A(LW.A(lastPolyline)) - RI.A(26276))) < tolerance)
                                {
                                    // SOD.A scores the crossing against each end segment, and both
                                    // scores must stay below looked-up float limits before either
                                    // polyline is changed.
                                    float firstDeviation = SOD.A(intersection, KW.A(LW.A(firstPolyline), RI.A(26280)), KW.A(LW.A(firstPolyline), RI.A(26284)));
                                    lastDeviation = SOD.A(intersection, KW.A(LW.A(lastPolyline), IX.A(LW.A(lastPolyline)) - RI.A(26288)), KW.A(LW.A(lastPolyline), IX.A(LW.A(lastPolyline)) - RI.A(26292)));
                                    if (firstDeviation < RI.eiu(26296))
                                    {
                                        if (lastDeviation < RI.eiu(26300))
                                        {
                                            // The first polyline loses a point at a looked-up
                                            // index and the crossing is inserted at another
                                            // looked-up index.
                                            UMD.A(LW.A(firstPolyline), RI.A(26304));
                                            NND.A(LW.A(firstPolyline), RI.A(26308), intersection);
                                            ZMD.A(AND.A(subpaths, RI.A(26312)), firstPolyline);
                                            // The last polyline loses a point counted back from
                                            // its end, and the crossing is then passed to QW.A on
                                            // its point list.
                                            UMD.A(LW.A(lastPolyline), IX.A(LW.A(lastPolyline)) - RI.A(26316));
                                            QW.A(LW.A(lastPolyline), intersection);
                                            ZMD.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26320)), lastPolyline);
                                            // This branch builds its result directly; it calls
                                            // neither ChangedLengthOfShapes nor
                                            // EllipticalArcModificationCanBeAccepted.
                                            ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26324));
                                            ShapeGapCloser.AddSubpathListToGivenPAath(ixtadorPath, subpaths);
                                            DND.A(ixtadorPath, WBB.A(intersection));
                                            XOD.A(ixtadorPath, RI.A(26328) != 0);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if ((int)CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26332))) == RI.A(26336))
                    {
                        lastArc = (IxtadorEllipticalArc)emm(path, BND.A(subpaths) - RI.A(26340));
                        startPolyline = (IxtadorPolyline)emm(path, RI.A(26344));
                        // The polyline is changed through trimmedStartPolyline, the MMD.A result,
                        // so startPolyline stays available for ChangedLengthOfShapes to compare
                        // against.
                        trimmedStartPolyline = (IxtadorPolyline)MMD.A(startPolyline);
                        // XZ.A of the arc must differ from a looked-up float before any crossing
                        // is searched.
                        if (XZ.A(lastArc) != RI.eiu(26348))
                        {
                            if (IX.A(LW.A(trimmedStartPolyline)) > RI.A(26352))
                            {
                                // startLine spans two points of the start polyline at looked-up
                                // indices, and it is the line the arc is crossed with.
                                startLine = (IxtadorLine)SW.A((IxtadorShapeType)RI.A(26356));
                                PND.A(MZ.A(startLine), KW.A(LW.A(trimmedStartPolyline), RI.A(26360)));
                                PND.A(KZ.A(startLine), KW.A(LW.A(trimmedStartPolyline), RI.A(26364)));
                                // startParameters starts from NAD.A and is passed to
                                // ShapeGapCloser.A with the arc and line; the loop then evaluates
                                // each entry on lastArc as a crossing.
                                startParameters = NAD.A();
                                ShapeGapCloser.A(lastArc, startLine, startParameters);
                                for (i = RI.A(26368); i < KAD.A(startParameters); i += RI.A(26408))
                                {
                                    startParameter = JAD.A(startParameters, i);
                                    startCrossing = ShapeGapCloser.GetPointOfEllipticalArc(lastArc, startParameter);
                                    // lastArcEnd is evaluated at ZZ.A plus XZ.A of lastArc; it
                                    // does not depend on the loop index.
                                    lastArcEnd = ShapeGapCloser.GetPointOfEllipticalArc(lastArc, ZZ.A(lastArc) + XZ.A(lastArc));
                                    startGap = ACB.A(startCrossing, lastArcEnd);
                                    // A crossing qualifies only when it lies within tolerance of
                                    // the polyline point and of lastArcEnd.
                                    if (ACB.A(startCrossing, KW.A(LW.A(trimmedStartPolyline), RI.A(26372))) < tolerance && startGap < tolerance)
                                    {
                                        // SOD.A scores the crossing against startLine's two end
                                        // points and must stay below a looked-up float limit.
                                        if (SOD.A(startCrossing, MZ.A(startLine), KZ.A(startLine)) < RI.eiu(26376))
                                        {
                                            UMD.A(LW.A(trimmedStartPolyline), RI.A(26380));
                                            NND.A(LW.A(trimmedStartPolyline), RI.A(26384), startCrossing);
                                            ZMD.A(AND.A(subpaths, RI.A(26388)), trimmedStartPolyline);
                                            // The arc is cut at the crossing's parameter, and
                                            // ShapeGapCloser.A's result on the cut arc becomes the last
                                            // subpath.
                                            trimmedLastArc = ShapeGapCloser.A(lastArc, startParameter, RI.A(26392) != 0);
                                            reversedLastArc = ShapeGapCloser.A(trimmedLastArc);
                                            ZMD.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26396)), reversedLastArc);
                                            candidate = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26400));
                                            ShapeGapCloser.AddSubpathListToGivenPAath(candidate, subpaths);
                                            DND.A(candidate, WBB.A(startCrossing));
                                            XOD.A(candidate, RI.A(26404) != 0);
                                            // ChangedLengthOfShapes compares the original pair
                                            // with the trimmed pair, and its value ranks the
                                            // candidate.
                                            startDistance = ShapeGapCloser.ChangedLengthOfShapes((IxtadorShape)startPolyline, (IxtadorShape)lastArc, (IxtadorShape)trimmedStartPolyline, (IxtadorShape)trimmedLastArc);
                                            // Besides a smaller distance, ShapeGapCloser.A must accept the
                                            // trimmed arc against the original.
                                            if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(lastArc, trimmedLastArc) && startDistance < bestDistance)
                                            {
                                                bestDistance = startDistance;
                                                // The kept result is MMD.A applied to candidate, not
                                                // candidate itself.
                                                ixtadorPath = (IxtadorPath)MMD.A(candidate);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((int)CND.A(AND.A(subpaths, RI.A(26412))) == RI.A(26416))
                {
                    if (CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26420))) == default(SubpathType))
                    {
                        firstArc = (IxtadorEllipticalArc)emm(path, RI.A(26424));
                        endPolyline = (IxtadorPolyline)emm(path, BND.A(subpaths) - RI.A(26428));
                        // endPolyline stays as read by emm, and trimmedEndPolyline, the MMD.A
                        // result, is the one changed below.
                        trimmedEndPolyline = (IxtadorPolyline)MMD.A(endPolyline);
                        if (XZ.A(firstArc) != RI.eiu(26432))
                        {
                            if (IX.A(LW.A(trimmedEndPolyline)) > RI.A(26436))
                            {
                                endLine = (IxtadorLine)SW.A((IxtadorShapeType)RI.A(26440));
                                // endLine spans two points counted back from the end of the
                                // polyline, the mirror of startLine.
                                PND.A(MZ.A(endLine), KW.A(LW.A(trimmedEndPolyline), IX.A(LW.A(trimmedEndPolyline)) - RI.A(26444)));
                                PND.A(KZ.A(endLine), KW.A(LW.A(trimmedEndPolyline), IX.A(LW.A(trimmedEndPolyline)) - RI.A(26448)));
                                endParameters = NAD.A();
                                ShapeGapCloser.A(firstArc, endLine, endParameters);
                                for (j = RI.A(26452); j < KAD.A(endParameters); j += RI.A(26488))
                                {
                                    endParameter = JAD.A(endParameters, j);
                                    endCrossing = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, endParameter);
                                    // firstArcStart is evaluated at ZZ.A of firstArc alone, the
                                    // counterpart of lastArcEnd above.
                                    firstArcStart = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, ZZ.A(firstArc));
                                    endGap = ACB.A(endCrossing, firstArcStart);
                                    // A crossing qualifies only when it lies within tolerance of
                                    // the polyline's point counted back from the end and of
                                    // firstArcStart.
                                    if (ACB.A(endCrossing, KW.A(LW.A(trimmedEndPolyline), IX.A(LW.A(trimmedEndPolyline)) - RI.A(26456))) < tolerance && endGap < tolerance)
                                    {
                                        if (SOD.A(endCrossing, MZ.A(endLine), KZ.A(endLine)) < RI.eiu(26460))
                                        {
                                            UMD.A(LW.A(trimmedEndPolyline), IX.A(LW.A(trimmedEndPolyline)) - RI.A(26464));
                                            QW.A(LW.A(trimmedEndPolyline), endCrossing);
                                            ZMD.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26468)), trimmedEndPolyline);
                                            // The cut first arc replaces the first subpath
                                            // directly, without the extra ShapeGapCloser.A call
                                            // the cut last arc goes through.
                                            trimmedFirstArc = ShapeGapCloser.A(firstArc, endParameter, RI.A(26472) != 0);
                                            ZMD.A(AND.A(subpaths, RI.A(26476)), trimmedFirstArc);
                                            candidate = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26480));
                                            ShapeGapCloser.AddSubpathListToGivenPAath(candidate, subpaths);
                                            DND.A(candidate, WBB.A(endCrossing));
                                            XOD.A(candidate, RI.A(26484) != 0);
                                            // The same ranking rule as the other arc pairings
                                            // applies: ChangedLengthOfShapes on originals and cut
                                            // shapes, below bestDistance.
                                            endDistance = ShapeGapCloser.ChangedLengthOfShapes((IxtadorShape)endPolyline, (IxtadorShape)firstArc, (IxtadorShape)trimmedEndPolyline, (IxtadorShape)trimmedFirstArc);
                                            if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(firstArc, trimmedFirstArc) && endDistance < bestDistance)
                                            {
                                                bestDistance = endDistance;
                                                ixtadorPath = (IxtadorPath)MMD.A(candidate);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if ((int)CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26492))) == RI.A(26496))
                    {
                        // Both arcs are read from path by emm, and the cut versions below are made
                        // from these originals on every loop pass.
                        headArc = (IxtadorEllipticalArc)emm(path, RI.A(26500));
                        tailArc = (IxtadorEllipticalArc)emm(path, BND.A(subpaths) - RI.A(26504));
                        arcParameters = NAD.A();
                        // Fills arcParameters with the head arc's parameters at its intersections
                        // with the tail arc. An empty list skips the loop and leaves ixtadorPath null.
                        ShapeGapCloser.A(headArc, tailArc, arcParameters);
                        for (k = RI.A(26508); k < KAD.A(arcParameters); k += RI.A(26552))
                        {
                            headParameter = JAD.A(arcParameters, k);
                            arcCrossing = ShapeGapCloser.GetPointOfEllipticalArc(headArc, headParameter);
                            // tailParameter is found by ShapeGapCloser.B from the crossing point,
                            // so the tail arc is cut at the same point as the head arc.
                            tailParameter = ShapeGapCloser.B(tailArc, arcCrossing);
                            headArcStart = ShapeGapCloser.GetPointOfEllipticalArc(headArc, ZZ.A(headArc));
                            tailArcEnd = ShapeGapCloser.GetPointOfEllipticalArc(tailArc, ZZ.A(tailArc) + XZ.A(tailArc));
                            arcGap = ACB.A(arcCrossing, headArcStart);
                            // The crossing must lie within tolerance of tailArcEnd and of
                            // headArcStart.
                            if (ACB.A(arcCrossing, tailArcEnd) < tolerance && arcGap < tolerance)
                            {
                                // The sign test on XZ.A(headArc) picks the comparison: at or above
                                // a looked-up float, BOD.A(headParameter) must be less than BOD.A
                                // of ZZ.A plus XZ.A; below it, greater. When the two BOD.A values
                                // are equal, neither clause holds and this parameter is skipped.
                                if (!((XZ.A(headArc) >= RI.eiu(26512) && BOD.A(headParameter) < BOD.A(ZZ.A(headArc) + XZ.A(headArc)))
                                    || (XZ.A(headArc) < RI.eiu(26516) && BOD.A(headParameter) > BOD.A(ZZ.A(headArc) + XZ.A(headArc)))))
                                {
                                    continue;
                                }
                                // The tail arc uses the same sign-dependent comparison, but
                                // against BOD.A of ZZ.A(tailArc) alone.
                                if (!((XZ.A(tailArc) >= RI.eiu(26520) && BOD.A(tailParameter) < BOD.A(ZZ.A(tailArc)))
                                    || (XZ.A(tailArc) < RI.eiu(26524) && BOD.A(tailParameter) > BOD.A(ZZ.A(tailArc)))))
                                {
                                    continue;
                                }
                                // The cut head arc replaces the first subpath, and the cut tail
                                // arc goes through one more ShapeGapCloser.A call before replacing
                                // the last subpath.
                                trimmedHeadArc = ShapeGapCloser.A(headArc, headParameter, RI.A(26528) != 0);
                                ZMD.A(AND.A(subpaths, RI.A(26532)), trimmedHeadArc);
                                trimmedTailArc = ShapeGapCloser.A(tailArc, tailParameter, RI.A(26536) != 0);
                                reversedTailArc = ShapeGapCloser.A(trimmedTailArc);
                                ZMD.A(AND.A(subpaths, BND.A(subpaths) - RI.A(26540)), reversedTailArc);
                                candidate = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26544));
                                ShapeGapCloser.AddSubpathListToGivenPAath(candidate, subpaths);
                                DND.A(candidate, WBB.A(arcCrossing));
                                XOD.A(candidate, RI.A(26548) != 0);
                                // ChangedLengthOfShapes compares both original arcs with both cut
                                // arcs.
                                arcDistance = ShapeGapCloser.ChangedLengthOfShapes((IxtadorShape)headArc, (IxtadorShape)tailArc, (IxtadorShape)trimmedHeadArc, (IxtadorShape)trimmedTailArc);
                                // A candidate counts only when ShapeGapCloser.A accepts both trimmed arcs
                                // against their originals and its distance beats the best so far.
                                if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(headArc, trimmedHeadArc))
                                {
                                    if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(tailArc, trimmedTailArc) && arcDistance < bestDistance)
                                    {
                                        bestDistance = arcDistance;
                                        ixtadorPath = (IxtadorPath)MMD.A(candidate);
                                    }
                                }
                            }
                        }
                    }
                }
                // ixtadorPath is null when the end kinds match no pairing or when no crossing
                // passes every test.
                return ixtadorPath;
            }
            catch (Exception ex)
            {
                // The array size and slot indices are looked-up values, and every local is stored
                // so QJ.A receives the loop state at the moment of failure.
                object[] state = new object[RI.A(26556)];
                state[RI.A(26560)] = path;
                state[RI.A(26564)] = tolerance;
                state[RI.A(26568)] = ixtadorPath;
                state[RI.A(26572)] = subpaths;
                state[RI.A(26576)] = bestDistance;
                state[RI.A(26580)] = candidate;
                state[RI.A(26584)] = lastPolyline;
                state[RI.A(26588)] = firstPolyline;
                state[RI.A(26592)] = intersection;
                state[RI.A(26596)] = lastDeviation;
                state[RI.A(26600)] = lastArc;
                state[RI.A(26604)] = startPolyline;
                state[RI.A(26608)] = trimmedStartPolyline;
                state[RI.A(26612)] = startLine;
                state[RI.A(26616)] = startParameters;
                state[RI.A(26620)] = startGap;
                state[RI.A(26624)] = lastArcEnd;
                state[RI.A(26628)] = trimmedLastArc;
                state[RI.A(26632)] = i;
                state[RI.A(26636)] = startParameter;
                state[RI.A(26640)] = startCrossing;
                state[RI.A(26644)] = reversedLastArc;
                state[RI.A(26648)] = startDistance;
                state[RI.A(26652)] = firstArc;
                state[RI.A(26656)] = endPolyline;
                state[RI.A(26660)] = trimmedEndPolyline;
                state[RI.A(26664)] = endLine;
                state[RI.A(26668)] = endParameters;
                state[RI.A(26672)] = endGap;
                state[RI.A(26676)] = firstArcStart;
                state[RI.A(26680)] = trimmedFirstArc;
                state[RI.A(26684)] = j;
                state[RI.A(26688)] = endParameter;
                state[RI.A(26692)] = endCrossing;
                state[RI.A(26696)] = endDistance;
                state[RI.A(26700)] = headArc;
                state[RI.A(26704)] = tailArc;
                state[RI.A(26708)] = arcParameters;
                state[RI.A(26712)] = arcGap;
                state[RI.A(26716)] = headArcStart;
                state[RI.A(26720)] = tailArcEnd;
                state[RI.A(26724)] = k;
                state[RI.A(26728)] = headParameter;
                state[RI.A(26732)] = arcCrossing;
                state[RI.A(26736)] = tailParameter;
                state[RI.A(26740)] = trimmedHeadArc;
                state[RI.A(26744)] = trimmedTailArc;
                state[RI.A(26748)] = reversedTailArc;
                state[RI.A(26752)] = arcDistance;
                QJ.A(ex, state);
                throw;
            }
        }

        /// <summary>
        /// Adds each entry of subpaths to the path through WMD.A in list order; an empty list adds
        /// nothing.
        /// </summary>
        private static void AddSubpathListToGivenPAath(IxtadorPath path, IList<Subpath> subpaths)
        {
            int i = 0;
            try
            {
                // The loop's start and step are looked-up values, and the bound is the list count
                // from BND.A.
                for (i = RI.A(26756); i < BND.A(subpaths); i += RI.A(26760))
                {
                    WMD.A(XMD.A(path), AND.A(subpaths, i));
                }
            }
            catch (Exception ex)
            {
                // QJ.B receives the index reached, so a failure can be traced to the entry being
                // added.
                QJ.B(ex, path, subpaths, i);
                throw;
            }
        }

        /// <summary>
        /// Returns a changed copy of the arc, a path wrapping a copy of the arc, or null when the
        /// arc fails the XZ.A test, the gap test, or no option branch matches.
        /// </summary>
        private static IxtadorShape CloseEllipticalArc(IxtadorEllipticalArc arc, float tolerance, ClosingOption option, QC context)
        {
            IxtadorPoint startPoint = default(IxtadorPoint), endPoint = default(IxtadorPoint);
            EllipticalArcSubpath ellipticalArcSubpath = null;
            try
            {
                // Start and end are evaluated at ZZ.A and at ZZ.A plus XZ.A of the arc, the same
                // parameters ExtendOrTrimOfPathClosing uses.
                startPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
                endPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));
                // ZN.A of XZ.A must exceed a looked-up float before the gap is tested.
                if (ZN.A(XZ.A(arc)) > RI.eiu(26764))
                {
                    if (ACB.A(startPoint, endPoint) < tolerance)
                    {
                        // Two option values take the manipulator route below; a third takes the
                        // path route; any other option falls through to null.
                        if ((int)option == RI.A(26768) || (int)option == RI.A(26772))
                        {
                            // The manipulator route splits on GLB.A of HLB.A(arc); when that value
                            // matches neither looked-up value, the path route is not tried and the
                            // method returns null.
                            if ((int)GLB.A(HLB.A(arc)) == RI.A(26776))
                            {
                                IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)MMD.A(arc);
                                // Each branch applies JOB.A with a KOB.A manipulator of a
                                // looked-up type, then COB.A and BPB.A with looked-up floats, to
                                // the MMD.A copy rather than to arc.
                                JOB.A(ixtadorEllipticalArc, KOB.A((IxtadorManipulatorType)RI.A(26780)));
                                COB.A(ixtadorEllipticalArc, RI.eiu(26784));
                                BPB.A(ixtadorEllipticalArc, RI.eiu(26788));
                                return ixtadorEllipticalArc;
                            }
                            if ((int)GLB.A(HLB.A(arc)) == RI.A(26792))
                            {
                                IxtadorEllipticalArc ixtadorEllipticalArc2 = (IxtadorEllipticalArc)MMD.A(arc);
                                JOB.A(ixtadorEllipticalArc2, KOB.A((IxtadorManipulatorType)RI.A(26796)));
                                COB.A(ixtadorEllipticalArc2, RI.eiu(26800));
                                BPB.A(ixtadorEllipticalArc2, RI.eiu(26804));
                                return ixtadorEllipticalArc2;
                            }
                        }
                        else if ((int)option == RI.A(26808))
                        {
                            // startPoint is evaluated again at the same parameter as before the
                            // gap test.
                            startPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
                            IxtadorPath ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26812));
                            // LND.A wraps the MMD.A result of arc as the path's single subpath.
                            ellipticalArcSubpath = LND.A((IxtadorEllipticalArc)MMD.A(arc));
                            WMD.A(XMD.A(ixtadorPath), ellipticalArcSubpath);
                            DND.A(ixtadorPath, WBB.A(startPoint));
                            XOD.A(ixtadorPath, RI.A(26816) != 0);
                            return ixtadorPath;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                QJ.D(ex, arc, tolerance, option, context, startPoint, endPoint, ellipticalArcSubpath);
                throw;
            }
        }

        /// <summary>
        /// Returns a path rebuilt from the Bezier points, a Bezier path with its last point moved,
        /// or null when there are too few points, the gap is too wide, or no option matches.
        /// </summary>
        private static IxtadorShape CloseBezierPath(IxtadorBezierPath bezierPath, float tolerance, ClosingOption option, QC context)
        {
            IxtadorPoint lastPoint = default(IxtadorPoint);
            List<Subpath> subpaths = null;
            IxtadorBezierPath ixtadorBezierPath = null;
            try
            {
                // At least a looked-up number of points is required before the point at a
                // looked-up index and a point counted back from the end are read.
                if (YBB.A(OO.A(bezierPath)) >= RI.A(26820))
                {
                    IxtadorPoint ixtadorPoint = XBB.A(OO.A(bezierPath), RI.A(26824));
                    lastPoint = XBB.A(OO.A(bezierPath), YBB.A(OO.A(bezierPath)) - RI.A(26828));
                    if (ACB.A(ixtadorPoint, lastPoint) < tolerance)
                    {
                        // Two option values build a new path whose subpaths come from
                        // ShapeGapCloser.A applied to the MMD.A result of bezierPath.
                        if ((int)option == RI.A(26832) || (int)option == RI.A(26836))
                        {
                            IxtadorPath ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(26840));
                            subpaths = ShapeGapCloser.A((IxtadorBezierPath)MMD.A(bezierPath));
                            JND.A(ixtadorPath, subpaths);
                            // DND.A takes the Bezier point at a looked-up index, read from
                            // bezierPath itself rather than from the converted subpaths.
                            DND.A(ixtadorPath, WBB.A(XBB.A(OO.A(bezierPath), RI.A(26844))));
                            XOD.A(ixtadorPath, RI.A(26848) != 0);
                            return ixtadorPath;
                        }
                        if ((int)option == RI.A(26852))
                        {
                            // The gap is tested again with indices looked up separately from the
                            // first test.
                            if (ACB.A(XBB.A(OO.A(bezierPath), RI.A(26856)), XBB.A(OO.A(bezierPath), YBB.A(OO.A(bezierPath)) - RI.A(26860))) < tolerance)
                            {
                                ixtadorBezierPath = (IxtadorBezierPath)MMD.A(bezierPath);
                                // The point counted back from the end is overwritten with the
                                // point at a looked-up index, and this route returns an
                                // IxtadorBezierPath instead of an IxtadorPath.
                                PND.A(XBB.A(OO.A(ixtadorBezierPath), YBB.A(OO.A(ixtadorBezierPath)) - RI.A(26864)), XBB.A(OO.A(ixtadorBezierPath), RI.A(26868)));
                                return ixtadorBezierPath;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                QJ.D(ex, bezierPath, tolerance, option, context, lastPoint, subpaths, ixtadorBezierPath);
                throw;
            }
        }

        /// <summary>
        /// Walks the enumerator, skipping elements for which EPD.A is true, and takes DPD.A of the
        /// first other element after applying APD.A to it and to its BPD.A. When KM.A reports the
        /// end and restarted is false, ZOD.A is called and the walk continues; when restarted is
        /// already true, the method returns null.
        /// </summary>
        private static IxtadorShape ExtractNonAddedShape(IEnumerator<ITwoDTreeElement> elements)
        {
            bool restarted = false;
            IxtadorShape ixtadorShape = null;
            try
            {
                // restarted starts from a looked-up value, which decides whether the first end of
                // the sequence returns null at once or leads to ZOD.A.
                restarted = RI.A(26872) != 0;
                while (true)
                {
                    // Every element is cast to TreeElement from CPD.A, so an element of any other
                    // type throws InvalidCastException.
                    if (KM.A(elements))
                    {
                        if (EPD.A((TreeElement)CPD.A(elements)))
                        {
                            // continue goes back to KM.A, so skipped elements are passed over
                            // without leaving the loop.
                            continue;
                        }
                        ixtadorShape = DPD.A((TreeElement)CPD.A(elements));
                        // APD.A is applied to the element and then to its BPD.A before the break,
                        // both with a bool built from a looked-up value.
                        APD.A((TreeElement)CPD.A(elements), RI.A(26876) != 0);
                        APD.A(BPD.A((TreeElement)CPD.A(elements)), RI.A(26880) != 0);
                        break;
                    }
                    if (restarted)
                    {
                        ixtadorShape = null;
                        break;
                    }
                    ZOD.A(elements);
                    // restarted is set from a looked-up value after ZOD.A, and that value decides
                    // whether the next end of the sequence ends the walk.
                    restarted = RI.A(26884) != 0;
                }
                return ixtadorShape;
            }
            catch (Exception ex)
            {
                QJ.B(ex, elements, restarted, ixtadorShape);
                throw;
            }
        }
    }
}
