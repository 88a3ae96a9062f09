/*
 * Builds the shape that closes a gap between a line and a second shape, which is another line, a
 * polyline or a path, with one static method for each pairing. Each method chooses one of up to
 * four branches from the ClosureKind value. That branch fixes which of the line's two points, read
 * through global::A.GK.A and global::A.FK.A, goes where and in what order points are laid down.
 * The method then acts on the ClosingOption value: it hands off to an overload that takes a
 * GapCloser.ConnectionSide, adds points as a new segment, or changes an existing segment. The
 * methods keep no fields and build each result only from their arguments and locals.
 */
using System.Collections.Generic;

using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    public sealed partial class GapCloser
    {

        /// <summary>
        /// Joins a line to a polyline and returns a new polyline, or null. The branch's float
        /// decides the path: if it differs from a reference value, the full option handling runs;
        /// if it equals it, the shorter case runs, the one the comment calls the selected points
        /// meeting. The != test is exact on floats, so any difference at all, even one from
        /// rounding, takes the option path.
        /// </summary>
        private static IxtadorShape ProcessGsipolylineGap(IxtadorLine line, IxtadorPolyline polyline, ClosureKind qc, float gapWidth, ClosingOption clOption, GapCloserElevationInfo outputElevInfo)
        {
            // Stays null unless a branch assigns it, so a failed guard, an unmatched ClosureKind
            // or an unmatched ClosingOption all make the method return null.
            IxtadorPolyline out_polyline = null;
            // Guard: a value read from the polyline through global::A.JI.A and global::A.BI.A must
            // exceed a fixed threshold. The lookups below subtract constants from that same value,
            // so this check comes before any of them.
            if (global::A.BI.A(global::A.JI.A(polyline)) > global::A.ID.A(54248))
            {
                // Second guard: when global::A.SJ.A returns true for the polyline, nothing is
                // built and null is returned.
                if (!global::A.SJ.A(polyline))
                {
                    // All four floats are computed up front, but each ClosureKind branch compares
                    // only one of them, in declaration order. FIRST uses this one, the next branch
                    // the one below it, and so on.
                    float startP1AndEndP2Distance = global::A.WL.A(global::A.GK.A(line), global::A.EI.A(global::A.JI.A(polyline), global::A.ID.A(54252)));
                    // Uses the same point of the line as the float above, but the polyline point
                    // is chosen by subtracting a constant from the global::A.BI.A value instead of
                    // passing a fixed constant.
                    float startP1AndEndP1Distance = global::A.WL.A(global::A.GK.A(line), global::A.EI.A(global::A.JI.A(polyline), global::A.BI.A(global::A.JI.A(polyline)) - global::A.ID.A(54256)));

                    // These two repeat the pattern of the pair above with global::A.FK.A(line) in
                    // place of global::A.GK.A(line).
                    float endP2AndStartP2Distance = global::A.WL.A(global::A.FK.A(line), global::A.EI.A(global::A.JI.A(polyline), global::A.ID.A(54260)));
                    float endP2AndEndP1Distance = global::A.WL.A(global::A.FK.A(line), global::A.EI.A(global::A.JI.A(polyline), global::A.BI.A(global::A.JI.A(polyline)) - global::A.ID.A(54264)));

                    // FIRST is matched on the enum member directly. The other three branches cast
                    // qc to int and compare it with values from global::A.ID.A, so a qc that
                    // matches none of them leaves out_polyline null.
                    if (qc == ClosureKind.FIRST)
                    {
                        if (startP1AndEndP2Distance != global::A.ID.goc(54268))
                        {
                            if ((int)clOption == global::A.ID.A(54272))
                            {  // make cubic
                                // Calls the five-argument overload, not this method: it takes a
                                // GapCloser.ConnectionSide in place of qc and clOption. Its
                                // result, which may be null, decides whether the fallback test
                                // below fires.
                                out_polyline = ProcessGsipolylineGap(line, polyline, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54276));
                            }
                            // Runs for its own option value, or through the second test when
                            // out_polyline is still null and clOption has the other value. Only
                            // the cubic call above can have set out_polyline, so that second test
                            // catches a skipped cubic call or a null cubic result.
                            if ((int)clOption == global::A.ID.A(54280) || (out_polyline == null && (int)clOption == global::A.ID.A(54284)))
                            {  // add new segment (it will not have elevation information)
                                // A fresh shape comes from global::A.BQ.A. The explicit cast
                                // throws InvalidCastException if that shape is not an
                                // IxtadorPolyline.
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54288)));
                                // Order matters: global::A.FK.A(line) goes in first,
                                // global::A.GK.A(line) second, and only then the polyline's
                                // points, so the line's points lead the output in this branch.
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                                // pts is read from the input polyline through global::A.GW.A and
                                // added after the line's points in one call.
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                            // The option checks are separate if statements, not else-if. If this
                            // block's value also matched an earlier test, it replaces whatever
                            // out_polyline already held.
                            if ((int)clOption == global::A.ID.A(54292))
                            {  // modify the existing segment
                                // Unlike the block above, only global::A.FK.A(line) goes in before
                                // the polyline's points; global::A.GK.A(line) is left out.
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54296)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                        }
                        else
                        {  // selected 1st points meet each other
                            // Here the compared float equals the reference value, so clOption is
                            // ignored. The output is global::A.FK.A(line) followed by the
                            // polyline's points, with no cubic attempt.
                            out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54300)));
                            List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                            global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                            global::A.II.A(global::A.JI.A(out_polyline), pts);
                        }
                    }
                    else if ((int)qc == global::A.ID.A(54304))
                    {
                        // Same layout as the FIRST branch, with two differences: the compared
                        // float is startP1AndEndP1Distance, and pts passes through global::A.QW.A
                        // before it is added.
                        if (startP1AndEndP1Distance != global::A.ID.goc(54308))
                        {
                            if ((int)clOption == global::A.ID.A(54312))
                            {  // make cubic
                                out_polyline = ProcessGsipolylineGap(line, polyline, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54316));
                            }
                            if ((int)clOption == global::A.ID.A(54320) || (out_polyline == null && (int)clOption == global::A.ID.A(54324)))
                            {  // add new segment (it will not have elevation information)
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54328)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                // global::A.QW.A is applied to pts here but not in the FIRST
                                // branch; the line's points are still added before pts.
                                global::A.QW.A(pts);
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                            if ((int)clOption == global::A.ID.A(54332))
                            {  // modify the existing segment
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54336)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                // As in the new-segment block of this branch, pts goes through
                                // global::A.QW.A before it is added after global::A.FK.A(line).
                                global::A.QW.A(pts);
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                        }
                        else
                        {  // selected 2nd points meet each other
                            // The order flips compared with the FIRST meet case: the polyline's
                            // points go in first and global::A.FK.A(line) is appended after them.
                            // global::A.QW.A is not called here.
                            out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54340)));
                            List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                            global::A.II.A(global::A.JI.A(out_polyline), pts);
                            global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                        }
                    }
                    else if ((int)qc == global::A.ID.A(54344))
                    {
                        // Third branch: the new-segment block adds global::A.GK.A(line) before
                        // global::A.FK.A(line), the reverse of the first two branches, and pts
                        // does not go through global::A.QW.A.
                        if (endP2AndStartP2Distance != global::A.ID.goc(54348))
                        {
                            if ((int)clOption == global::A.ID.A(54352))
                            {  // make cubic
                                out_polyline = ProcessGsipolylineGap(line, polyline, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54356));
                            }
                            if ((int)clOption == global::A.ID.A(54360) || (out_polyline == null && (int)clOption == global::A.ID.A(54364)))
                            {  // add new segment (it will not have elevation information)
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54368)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                            if ((int)clOption == global::A.ID.A(54372))
                            {  // modify the existing segment
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54376)));
                                // Only global::A.GK.A(line) precedes the polyline's points, the
                                // mirror of the FIRST branch's modify block.
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                        }
                        else
                        {  // selected start points meet each other
                            // Meet case for this branch: global::A.GK.A(line), then the polyline's
                            // points.
                            out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54380)));
                            List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                            global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                            global::A.II.A(global::A.JI.A(out_polyline), pts);
                        }
                    }
                    else if ((int)qc == global::A.ID.A(54384))
                    {
                        // The fourth branch combines the third branch's point order with the
                        // second branch's call to global::A.QW.A.
                        if (endP2AndEndP1Distance != global::A.ID.goc(54388))
                        {
                            if ((int)clOption == global::A.ID.A(54392))
                            {  // make cubic
                                out_polyline = ProcessGsipolylineGap(line, polyline, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54396));
                            }
                            if ((int)clOption == global::A.ID.A(54400) || (out_polyline == null && (int)clOption == global::A.ID.A(54404)))
                            {  // add new segment (it will not have elevation information)
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54408)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                global::A.QW.A(pts);
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                            if ((int)clOption == global::A.ID.A(54412))
                            {  // modify the existing segment
                                out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54416)));
                                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                                List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                                global::A.QW.A(pts);
                                global::A.II.A(global::A.JI.A(out_polyline), pts);
                            }
                        }
                        else
                        {  // selected end points meet each other
                            // Meet case: the polyline's points first, then global::A.GK.A(line),
                            // mirroring the second branch's meet case.
                            out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54420)));
                            List<IxtadorPoint> pts = global::A.GW.A(global::A.JI.A(polyline));
                            global::A.II.A(global::A.JI.A(out_polyline), pts);
                            global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line)));
                        }
                    }
                }
            }
            return out_polyline;
        }

        /// <summary>
        /// Joins two lines into one new polyline: first line_1's two points in an order set by the
        /// branch, then, if the option allows, a bridge to line_2, then one point of line_2 last.
        /// In every branch, ConnectTwoPoints gets its arguments in one pattern: the line_1 point
        /// added last, the other line_1 point, the line_2 point not appended at the end, and the
        /// line_2 point that is. gapWidth and outputElevInfo are used only by ConnectTwoPoints.
        /// </summary>
        private static IxtadorShape ConnectLineAndLine(IxtadorLine line_1, IxtadorLine line_2, ClosureKind qc, float gapWidth, ClosingOption clOption, GapCloserElevationInfo outputElevInfo)
        {
            // As in the polyline method, all four floats are computed, but each branch compares
            // only one of them, in declaration order.
            float startP1AndpStartP2Distance = global::A.WL.A(global::A.GK.A(line_1), global::A.GK.A(line_2));
            float startP1AndEndP2Distance = global::A.WL.A(global::A.GK.A(line_1), global::A.FK.A(line_2));

            float endP2AndStartP2Distance = global::A.WL.A(global::A.FK.A(line_1), global::A.GK.A(line_2));
            float endP2AndEndP2Distance = global::A.WL.A(global::A.FK.A(line_1), global::A.FK.A(line_2));

            // The output shape is created before any branch, so this method never returns null by
            // its own logic. If qc matches no branch, the returned polyline has had nothing added
            // here.
            IxtadorPolyline out_polyline = (IxtadorPolyline)(global::A.BQ.A((IxtadorShapeType)global::A.ID.A(54424)));
            if (qc == ClosureKind.FIRST)
            {
                // FIRST adds global::A.FK.A(line_1), then global::A.GK.A(line_1); the float tested
                // next compares global::A.GK.A of both lines.
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_1)));
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_1)));

                // If the float equals the reference value, the middle step is skipped and
                // global::A.GK.A(line_2) is never appended; only the final point follows line_1's
                // two points.
                if (startP1AndpStartP2Distance != global::A.ID.goc(54428))
                {
                    if ((int)clOption == global::A.ID.A(54432))
                    {  // if the start points P1 and P2  are not the same, make cubic polyline
                        // ConnectTwoPoints receives out_polyline as its last argument while it
                        // holds only line_1's two points. The final line_2 point is appended after
                        // the call returns.
                        ConnectTwoPoints(global::A.GK.A(line_1), global::A.FK.A(line_1), global::A.GK.A(line_2), global::A.FK.A(line_2), gapWidth, outputElevInfo, out_polyline);
                    }
                    else if ((int)clOption == global::A.ID.A(54436))
                    {
                        // Plain option: global::A.GK.A(line_2) is appended directly. If clOption
                        // matches neither value, nothing is added here and the output goes
                        // straight from line_1 to the last line_2 point.
                        global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_2)));
                    }
                }
                // Appended in every case of this branch, including when the middle step was
                // skipped.
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_2)));
            }
            else if ((int)qc == global::A.ID.A(54440))
            {
                // Second branch: line_1 goes in the same order as in FIRST, but line_2's points
                // swap roles: global::A.FK.A(line_2) is used in the middle step and
                // global::A.GK.A(line_2) comes last.
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_1)));
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_1)));
                if (startP1AndEndP2Distance != global::A.ID.goc(54444))
                {
                    if ((int)clOption == global::A.ID.A(54448))
                    {  // if the start point of P1 and end point of P2 are not the same
                        ConnectTwoPoints(global::A.GK.A(line_1), global::A.FK.A(line_1), global::A.FK.A(line_2), global::A.GK.A(line_2), gapWidth, outputElevInfo, out_polyline);
                    }
                    else if ((int)clOption == global::A.ID.A(54452))
                    {
                        global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_2)));
                    }
                }
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_2)));
            }
            else if ((int)qc == global::A.ID.A(54456))
            {
                // Third branch: line_1 goes in as global::A.GK.A then global::A.FK.A, and line_2
                // is used as in the FIRST branch.
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_1)));
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_1)));
                if (endP2AndStartP2Distance != global::A.ID.goc(54460))
                {
                    if ((int)clOption == global::A.ID.A(54464))
                    {  // if the end point of P1 and start point of P2 are not the same
                        ConnectTwoPoints(global::A.FK.A(line_1), global::A.GK.A(line_1), global::A.GK.A(line_2), global::A.FK.A(line_2), gapWidth, outputElevInfo, out_polyline);
                    }
                    else if ((int)clOption == global::A.ID.A(54468))
                    {
                        global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_2)));
                    }
                }
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_2)));
            }
            else if ((int)qc == global::A.ID.A(54472))
            {
                // Fourth branch: line_1 is ordered as in the third branch and line_2 as in the
                // second.
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_1)));
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_1)));
                if (endP2AndEndP2Distance != global::A.ID.goc(54476))
                {
                    if ((int)clOption == global::A.ID.A(54480))
                    {  // if the end point of P2 and end point of P1 are not the same
                        ConnectTwoPoints(global::A.FK.A(line_1), global::A.GK.A(line_1), global::A.FK.A(line_2), global::A.GK.A(line_2), gapWidth, outputElevInfo, out_polyline);
                    }
                    else if ((int)clOption == global::A.ID.A(54484))
                    {
                        global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.FK.A(line_2)));
                    }
                }
                global::A.CR.A(global::A.JI.A(out_polyline), global::A.QL.A(global::A.GK.A(line_2)));
            }
            return out_polyline;
        }

        /// <summary>
        /// Joins a line to a path and returns the shape from global::A.AL.A(path) with the line's
        /// points written in, or null. The branches pair up. FIRST and the third branch edit the
        /// element at a constant position and then pass a point to global::A.JBB.A. The second and
        /// fourth branches edit the element at a position computed from global::A.KT.A, or append a
        /// new subpath through global::A.UX.A, and never call global::A.JBB.A.
        /// </summary>
        private static IxtadorShape ProcessLinePathGap(IxtadorLine line, IxtadorPath path, ClosureKind qc, float gapWidth, ClosingOption clOption, GapCloserElevationInfo outputElevInfo)
        {
            // Stays null when the guard fails, qc matches no branch, or clOption matches no
            // option.
            IxtadorPath out_gsipath = null;

            // One list is shared by every block below. If two option blocks run in the same call,
            // the second one appends to the points the first already added.
            List<IxtadorPoint> points = global::A.MI.A();

            // Guard on a value read from the path; the lookup for lastIxtadorPoint subtracts a
            // constant from that same value.
            if (global::A.KT.A(global::A.MT.A(path)) > global::A.ID.A(54488))
            {
                // Both points are read from the input path before any branch. They are used only
                // in the cases that build a new subpath.
                IxtadorPoint firstIxtadorPoint = global::A.MW.A(path);
                IxtadorPoint lastIxtadorPoint = global::A.LW.A(global::A.DU.A(global::A.MT.A(path), global::A.KT.A(global::A.MT.A(path)) - global::A.ID.A(54492)));

                if (qc == ClosureKind.FIRST)
                {
                    if ((int)clOption == global::A.ID.A(54496))
                    {  // Make cubic
                        // Five-argument overload taking a GapCloser.ConnectionSide; a null result
                        // lets the fallback test below run.
                        out_gsipath = ProcessLinePathGap(line, path, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54500));
                    }
                    // The second test fires only when the cubic call was skipped or returned null.
                    if ((int)clOption == global::A.ID.A(54504) || (out_gsipath == null && (int)clOption == global::A.ID.A(54508)))
                    {  // extend linear segment
                        // All edits go to the shape returned by global::A.AL.A(path), not to path
                        // itself. The cast throws if that shape is not an IxtadorPath.
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        // A global::A.CU.A result of 0 at this constant position selects the
                        // polyline-segment case; any other value builds a new subpath instead.
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54512))) == 0)
                        {  // polyline segment
                            // gpm fetches the element at the constant position just tested.
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.ID.A(54516));
                            // global::A.FK.A(line) is written at one fixed position.
                            // global::A.GK.A(line) is written at another only when global::A.OZE.A
                            // returns false for it against the point at a third constant position.
                            global::A.SW.A(global::A.JI.A(p_plyline), global::A.ID.A(54520), global::A.QL.A(global::A.FK.A(line)));
                            if (!global::A.OZE.A(global::A.GK.A(line), global::A.EI.A(global::A.JI.A(p_plyline), global::A.ID.A(54524))))
                                global::A.SW.A(global::A.JI.A(p_plyline), global::A.ID.A(54528), global::A.QL.A(global::A.GK.A(line)));
                            // The edited polyline is handed back to the path element at the same
                            // position through global::A.OPD.A. Then global::A.JBB.A receives
                            // global::A.QL.A of one of its points.
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54532)), p_plyline);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(global::A.JI.A(p_plyline), global::A.ID.A(54536))));
                        }
                        else
                        {
                            // The new list is global::A.FK.A(line), then global::A.GK.A(line),
                            // then firstIxtadorPoint. firstIxtadorPoint is left out when
                            // global::A.OZE.A returns true for it and global::A.GK.A(line).
                            points.Add(global::A.QL.A(global::A.FK.A(line)));
                            points.Add(global::A.QL.A(global::A.GK.A(line)));
                            if (!global::A.OZE.A(global::A.GK.A(line), firstIxtadorPoint))
                                points.Add(global::A.QL.A(firstIxtadorPoint));

                            PolylineSubpath subpath = global::A.ZX.A(points);
                            // The subpath goes in at a constant position through global::A.NZE.A,
                            // and global::A.JBB.A takes a point from the list just built.
                            global::A.NZE.A(global::A.MT.A(out_gsipath), global::A.ID.A(54540), subpath);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(points, global::A.ID.A(54544))));
                        }
                    }
                    // Modify variant: only global::A.FK.A(line) is written, with no
                    // global::A.OZE.A check, and the new-subpath case holds just that point and
                    // firstIxtadorPoint.
                    if ((int)clOption == global::A.ID.A(54548))
                    {  // modify the existing segment
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54552))) == 0)
                        { // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.ID.A(54556));
                            global::A.SW.A(global::A.JI.A(p_plyline), global::A.ID.A(54560), global::A.QL.A(global::A.FK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54564)), p_plyline);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(global::A.JI.A(p_plyline), global::A.ID.A(54568))));
                        }
                        else
                        {
                            points.Add(global::A.QL.A(global::A.FK.A(line)));
                            points.Add(global::A.QL.A(firstIxtadorPoint));
                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.NZE.A(global::A.MT.A(out_gsipath), global::A.ID.A(54572), subpath);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(points, global::A.ID.A(54576))));
                        }
                    }
                }
                else if ((int)qc == global::A.ID.A(54580))
                {
                    // The second branch works at a position computed as global::A.KT.A of
                    // out_gsipath minus a constant, where FIRST uses a fixed one.
                    if ((int)clOption == global::A.ID.A(54584))
                    {  // Make cubic
                        out_gsipath = ProcessLinePathGap(line, path, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54588));
                    }
                    if ((int)clOption == global::A.ID.A(54592) || (out_gsipath == null && (int)clOption == global::A.ID.A(54596)))
                    {  // extend linear segment
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54600))) == 0)
                        {  // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54604));

                            // global::A.GK.A(line) is appended only when global::A.OZE.A returns
                            // false for it against the point located from global::A.BI.A.
                            // global::A.FK.A(line) is appended after it in every case, so it ends
                            // the sequence.
                            if (!global::A.OZE.A(global::A.GK.A(line), global::A.EI.A(global::A.JI.A(p_plyline), global::A.BI.A(global::A.JI.A(p_plyline)) - global::A.ID.A(54608))))
                                global::A.CR.A(global::A.JI.A(p_plyline), global::A.QL.A(global::A.GK.A(line)));

                            global::A.CR.A(global::A.JI.A(p_plyline), global::A.QL.A(global::A.FK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54612)), p_plyline);
                        }
                        else
                        {
                            // The list starts at lastIxtadorPoint, may add global::A.GK.A(line),
                            // and ends with global::A.FK.A(line). global::A.UX.A takes the subpath
                            // with no position argument.
                            points.Add(global::A.QL.A(lastIxtadorPoint));

                            if (!global::A.OZE.A(global::A.GK.A(line), lastIxtadorPoint))
                                points.Add(global::A.QL.A(global::A.GK.A(line)));

                            points.Add(global::A.QL.A(global::A.FK.A(line)));
                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.UX.A(global::A.MT.A(out_gsipath), subpath);
                        }
                    }
                    // Modify variant: only global::A.FK.A(line) is appended, with no
                    // global::A.OZE.A check.
                    if ((int)clOption == global::A.ID.A(54616))
                    {  // modify the existing segment
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54620))) == 0)
                        { // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54624));
                            global::A.CR.A(global::A.JI.A(p_plyline), global::A.QL.A(global::A.FK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54628)), p_plyline);
                        }
                        else
                        {
                            points.Add(global::A.QL.A(lastIxtadorPoint));
                            points.Add(global::A.QL.A(global::A.FK.A(line)));
                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.UX.A(global::A.MT.A(out_gsipath), subpath);
                        }
                    }
                }
                else if ((int)qc == global::A.ID.A(54632))
                {
                    // The third branch mirrors FIRST with the line's two points swapped:
                    // global::A.GK.A(line) is written first and global::A.FK.A(line) is the
                    // conditional one.
                    if ((int)clOption == global::A.ID.A(54636))
                    {  // Make cubic
                        out_gsipath = ProcessLinePathGap(line, path, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54640));
                    }
                    if ((int)clOption == global::A.ID.A(54644) || (out_gsipath == null && (int)clOption == global::A.ID.A(54648)))
                    {  // extend linear segment
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54652))) == 0)
                        {  // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.ID.A(54656));
                            global::A.SW.A(global::A.JI.A(p_plyline), global::A.ID.A(54660), global::A.QL.A(global::A.GK.A(line)));
                            if (!global::A.OZE.A(global::A.FK.A(line), global::A.EI.A(global::A.JI.A(p_plyline), global::A.ID.A(54664))))
                                global::A.SW.A(global::A.JI.A(p_plyline), global::A.ID.A(54668), global::A.QL.A(global::A.FK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54672)), p_plyline);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(global::A.JI.A(p_plyline), global::A.ID.A(54676))));
                        }
                        else
                        {
                            points.Add(global::A.QL.A(global::A.GK.A(line)));
                            points.Add(global::A.QL.A(global::A.FK.A(line)));

                            if (!global::A.OZE.A(global::A.FK.A(line), firstIxtadorPoint))
                                points.Add(global::A.QL.A(firstIxtadorPoint));

                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.NZE.A(global::A.MT.A(out_gsipath), global::A.ID.A(54680), subpath);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(points, global::A.ID.A(54684))));
                        }
                    }
                    if ((int)clOption == global::A.ID.A(54688))
                    {  // modify the existing segment
                        // Modify variant of the third branch: only global::A.GK.A(line) is
                        // written, and the new-subpath case pairs it with firstIxtadorPoint.
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54692))) == 0)
                        { // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.ID.A(54696));
                            global::A.SW.A(global::A.JI.A(p_plyline), global::A.ID.A(54700), global::A.QL.A(global::A.GK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.ID.A(54704)), p_plyline);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(global::A.JI.A(p_plyline), global::A.ID.A(54708))));
                        }
                        else
                        {
                            points.Add(global::A.QL.A(global::A.GK.A(line)));
                            points.Add(global::A.QL.A(firstIxtadorPoint));
                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.NZE.A(global::A.MT.A(out_gsipath), global::A.ID.A(54712), subpath);
                            global::A.JBB.A(out_gsipath, global::A.QL.A(global::A.EI.A(points, global::A.ID.A(54716))));
                        }
                    }
                }
                else if ((int)qc == global::A.ID.A(54720))
                {
                    // The fourth branch mirrors the second with the line's points swapped:
                    // global::A.FK.A(line) is the conditional point and global::A.GK.A(line) ends
                    // the sequence.
                    if ((int)clOption == global::A.ID.A(54724))
                    {  // Make cubic
                        out_gsipath = ProcessLinePathGap(line, path, gapWidth, outputElevInfo, (GapCloser.ConnectionSide)global::A.ID.A(54728));
                    }
                    if ((int)clOption == global::A.ID.A(54732) || (out_gsipath == null && (int)clOption == global::A.ID.A(54736)))
                    {  // extend linear segment
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54740))) == 0)
                        {  // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54744));

                            if (!global::A.OZE.A(global::A.FK.A(line), global::A.EI.A(global::A.JI.A(p_plyline), global::A.BI.A(global::A.JI.A(p_plyline)) - global::A.ID.A(54748))))
                                global::A.CR.A(global::A.JI.A(p_plyline), global::A.QL.A(global::A.FK.A(line)));

                            global::A.CR.A(global::A.JI.A(p_plyline), global::A.QL.A(global::A.GK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54752)), p_plyline);
                        }
                        else
                        {
                            points.Add(global::A.QL.A(lastIxtadorPoint));

                            if (!global::A.OZE.A(global::A.FK.A(line), lastIxtadorPoint))
                                points.Add(global::A.QL.A(global::A.FK.A(line)));

                            points.Add(global::A.QL.A(global::A.GK.A(line)));
                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.UX.A(global::A.MT.A(out_gsipath), subpath);
                        }
                    }
                    if ((int)clOption == global::A.ID.A(54756))
                    {  // modify the existing segment
                        // Modify variant: only global::A.GK.A(line) is appended after the existing
                        // points.
                        out_gsipath = (IxtadorPath)(global::A.AL.A(path));
                        if ((int)global::A.CU.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54760))) == 0)
                        { // polyline segment
                            IxtadorPolyline p_plyline = (IxtadorPolyline)gpm(out_gsipath, global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54764));
                            global::A.CR.A(global::A.JI.A(p_plyline), global::A.QL.A(global::A.GK.A(line)));
                            global::A.OPD.A(global::A.DU.A(global::A.MT.A(out_gsipath), global::A.KT.A(global::A.MT.A(out_gsipath)) - global::A.ID.A(54768)), p_plyline);
                        }
                        else
                        {
                            points.Add(global::A.QL.A(lastIxtadorPoint));
                            points.Add(global::A.QL.A(global::A.GK.A(line)));
                            PolylineSubpath subpath = global::A.ZX.A(points);
                            global::A.UX.A(global::A.MT.A(out_gsipath), subpath);
                        }
                    }
                }
            }
            // Returns an IxtadorPath typed as IxtadorShape, so callers that need path members must
            // cast.
            return out_gsipath;
        }
    }
}
