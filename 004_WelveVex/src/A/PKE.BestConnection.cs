/*
 * Searches for the lowest-cost way to join two shapes: a line, polyline or elliptical arc meeting
 * an elliptical arc, or two arcs meeting each other. The result can then be spliced into an
 * existing path. Each search fills an angle list through an unshown PKE.A overload and evaluates
 * an arc at every angle. It keeps only angles whose point gives DHF.A values below tolerance
 * against two chosen points. From each such angle it builds a candidate path of two subpaths and
 * keeps the candidate with the smallest value from the four-shape cost method that also passes the
 * two-arc sweep check. The KKE corner value picks which points are tested and how each candidate
 * is assembled, and B uses it to pick a subpath of a path, then hands that subpath and a line to
 * the line–polyline or line–arc join.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace A
{
    internal sealed partial class PKE
    {
        /// <summary>
        /// Returns the cheapest candidate made of a two-point polyline followed by the arc trimmed
        /// at the chosen angle. The polyline runs from one line end point, FDF.A or HDF.A, to the
        /// arc point. Returns null when no angle passes both tolerance tests, the sweep check and
        /// the cost test, or when corner matches none of the four branches.
        /// </summary>
        private static IxtadorPath A(IxtadorLine line, IxtadorEllipticalArc arc, float tolerance, KKE corner)
        {
            List<float> angles = XNG.A();
            // The unshown PKE.A overload fills angles from the arc and the line; the loop visits
            // each entry, so an empty list returns null at once.
            PKE.A(arc, line, angles);
            float arcEndDistance;
            IxtadorPoint arcEnd;
            IxtadorEllipticalArc trimmedArc;
            // points is one list shared by every iteration. YPG.A is applied to it at the top of
            // each pass, and then a branch hands it two points through NAF.A.
            List<IxtadorPoint> points = AIF.A();
            IxtadorPath candidate = null;
            IxtadorPath best = null;
            // A candidate is kept only if its cost is strictly below this starting value and below
            // every earlier kept cost, so ties keep the earlier angle.
            float bestCost = YME.drl(12128);
            for (int index = YME.A(12132); index < VNG.A(angles); index += YME.A(12212))
            {
                float angle = UNG.A(angles, index);
                IxtadorPoint pointOnArc = PKE.A(arc, angle);
                YPG.A(points);
                // Corner 0 and the YME.A(12152) branch evaluate arcEnd at GEF.A(arc); the other
                // two use GEF.A(arc) plus DEF.A(arc). The 0 and YME.A(12172) branches test
                // pointOnArc against the line's HDF.A point and start the polyline at FDF.A; the
                // other two swap these.
                if (corner == 0)
                {
                    arcEnd = PKE.A(arc, GEF.A(arc));
                    arcEndDistance = DHF.A(pointOnArc, arcEnd);
                    // Both comparisons are strict, so a DHF.A value equal to tolerance rejects the
                    // angle.
                    if (DHF.A(pointOnArc, HDF.A(line)) < tolerance && arcEndDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12136));
                        // The line point handed to NAF.A first is the one not tested against
                        // pointOnArc, and pointOnArc follows it.
                        NAF.A(points, XGF.A(FDF.A(line)));
                        NAF.A(points, XGF.A(pointOnArc));
                        // The point for OEH.A is read back from points at index YME.A(12140), so
                        // this call must come after both NAF.A calls have filled the list.
                        OEH.A(candidate, XGF.A(HAF.A(points, YME.A(12140))));
                        IxtadorPolyline polyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12144));
                        LDH.A(IAF.A(polyline), points);
                        PolylineSubpath polylineSubpath = FFH.A(polyline);
                        // The polyline subpath is added before the arc subpath, so it comes first
                        // in the candidate's subpath list.
                        HEH.A(IEH.A(candidate), polylineSubpath);
                        // trimmedArc comes from the unshown three-argument PKE.A with this angle
                        // and a flag derived from YME.A(12148); each branch uses its own constant
                        // here.
                        trimmedArc = PKE.A(arc, angle, YME.A(12148) != 0);
                        EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                        HEH.A(IEH.A(candidate), arcSubpath);
                        // Cost pairs the original line with the new polyline and the original arc
                        // with trimmedArc.
                        float cost = PKE.A((IxtadorShape)line, (IxtadorShape)arc, (IxtadorShape)polyline, (IxtadorShape)trimmedArc);
                        // && short-circuits, so cost is compared only when the sweep check passes.
                        // best stores WDH.A(candidate), not candidate itself.
                        if (PKE.A(arc, trimmedArc) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
                else if ((int)corner == YME.A(12152))
                {
                    // Same steps as the corner 0 branch, except that the line's FDF.A point is
                    // tested and HDF.A starts the polyline.
                    arcEnd = PKE.A(arc, GEF.A(arc));
                    arcEndDistance = DHF.A(pointOnArc, arcEnd);
                    if (DHF.A(pointOnArc, FDF.A(line)) < tolerance && arcEndDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12156));
                        NAF.A(points, XGF.A(HDF.A(line)));
                        NAF.A(points, XGF.A(pointOnArc));
                        OEH.A(candidate, XGF.A(HAF.A(points, YME.A(12160))));
                        IxtadorPolyline polyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12164));
                        LDH.A(IAF.A(polyline), points);
                        PolylineSubpath polylineSubpath = FFH.A(polyline);
                        HEH.A(IEH.A(candidate), polylineSubpath);
                        trimmedArc = PKE.A(arc, angle, YME.A(12168) != 0);
                        EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                        HEH.A(IEH.A(candidate), arcSubpath);
                        float cost = PKE.A((IxtadorShape)line, (IxtadorShape)arc, (IxtadorShape)polyline, (IxtadorShape)trimmedArc);
                        if (PKE.A(arc, trimmedArc) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
                else if ((int)corner == YME.A(12172))
                {
                    // arcEnd is evaluated at GEF.A plus DEF.A here; for example, GEF.A of 30 and
                    // DEF.A of 90 pass 120.
                    arcEnd = PKE.A(arc, GEF.A(arc) + DEF.A(arc));
                    arcEndDistance = DHF.A(pointOnArc, arcEnd);
                    if (DHF.A(pointOnArc, HDF.A(line)) < tolerance && arcEndDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12176));
                        NAF.A(points, XGF.A(FDF.A(line)));
                        NAF.A(points, XGF.A(pointOnArc));
                        OEH.A(candidate, XGF.A(HAF.A(points, YME.A(12180))));
                        IxtadorPolyline polyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12184));
                        LDH.A(IAF.A(polyline), points);
                        PolylineSubpath polylineSubpath = FFH.A(polyline);
                        HEH.A(IEH.A(candidate), polylineSubpath);
                        trimmedArc = PKE.A(arc, angle, YME.A(12188) != 0);
                        EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                        HEH.A(IEH.A(candidate), arcSubpath);
                        float cost = PKE.A((IxtadorShape)line, (IxtadorShape)arc, (IxtadorShape)polyline, (IxtadorShape)trimmedArc);
                        if (PKE.A(arc, trimmedArc) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
                else if ((int)corner == YME.A(12192))
                {
                    // Combines the GEF.A plus DEF.A arcEnd with the FDF.A test and an HDF.A
                    // polyline start.
                    arcEnd = PKE.A(arc, GEF.A(arc) + DEF.A(arc));
                    arcEndDistance = DHF.A(pointOnArc, arcEnd);
                    if (DHF.A(pointOnArc, FDF.A(line)) < tolerance && arcEndDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12196));
                        NAF.A(points, XGF.A(HDF.A(line)));
                        NAF.A(points, XGF.A(pointOnArc));
                        OEH.A(candidate, XGF.A(HAF.A(points, YME.A(12200))));
                        IxtadorPolyline polyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12204));
                        LDH.A(IAF.A(polyline), points);
                        PolylineSubpath polylineSubpath = FFH.A(polyline);
                        HEH.A(IEH.A(candidate), polylineSubpath);
                        trimmedArc = PKE.A(arc, angle, YME.A(12208) != 0);
                        EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                        HEH.A(IEH.A(candidate), arcSubpath);
                        float cost = PKE.A((IxtadorShape)line, (IxtadorShape)arc, (IxtadorShape)polyline, (IxtadorShape)trimmedArc);
                        if (PKE.A(arc, trimmedArc) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
            }
            // best stays null unless some angle passed both tolerance tests and the sweep check
            // with a cost below the starting bestCost.
            return best;
        }

        /// <summary>
        /// Like the line–arc search, but the join is built on an existing polyline. A two-point
        /// endSegment taken from the polyline's points replaces the line for the angle list and the
        /// tolerance tests. Each candidate polyline is the polyline's points edited by FEH.A, and
        /// by GEH.A in two branches, with the arc point added at the end. Returns null when the
        /// point count is not above YME.A(12216), when no angle qualifies, or when corner matches
        /// no inner branch.
        /// </summary>
        private static IxtadorPath A(IxtadorPolyline polyline, IxtadorEllipticalArc arc, float tolerance, KKE corner)
        {
            // points is read here and copied into workPoints through EEH.A; FEH.A and GEH.A are
            // never given points itself.
            List<IxtadorPoint> points = IAF.A(polyline);
            IxtadorPath candidate = null;
            IxtadorPath best = null;
            // If the count is not above YME.A(12216), null is returned without building anything.
            if (LBF.A(points) > YME.A(12216))
            {
                List<float> angles = XNG.A();
                IxtadorLine endSegment = (IxtadorLine)PAF.A((IxtadorShapeType)YME.A(12220));
                // Corner 0 and YME.A(12224) fill endSegment from fixed indices, while YME.A(12236)
                // and YME.A(12240) count back from LBF.A(points). For any other corner, endSegment
                // keeps what PAF.A gave it and the angle list is still computed from it.
                if (corner == 0 || (int)corner == YME.A(12224))
                {
                    YEH.A(HDF.A(endSegment), HAF.A(points, YME.A(12228)));
                    YEH.A(FDF.A(endSegment), HAF.A(points, YME.A(12232)));
                }
                else if ((int)corner == YME.A(12236) || (int)corner == YME.A(12240))
                {
                    // The indices move with the point count: with LBF.A(points) of 5 they are 5
                    // minus each constant.
                    YEH.A(HDF.A(endSegment), HAF.A(points, LBF.A(points) - YME.A(12244)));
                    YEH.A(FDF.A(endSegment), HAF.A(points, LBF.A(points) - YME.A(12248)));
                }
                PKE.A(arc, endSegment, angles);
                float arcEndDistance;
                IxtadorPoint arcEnd;
                IxtadorEllipticalArc trimmedArc;
                List<IxtadorPoint> workPoints = AIF.A();
                float bestCost = YME.drl(12252);
                for (int index = YME.A(12256); index < VNG.A(angles); index += YME.A(12352))
                {
                    float angle = UNG.A(angles, index);
                    IxtadorPoint pointOnArc = PKE.A(arc, angle);
                    // YPG.A is applied to the previous workPoints before the variable is
                    // reassigned, so each pass works on what EEH.A returns for points, not on the
                    // variable's earlier value.
                    YPG.A(workPoints);
                    workPoints = EEH.A(points);
                    // The 0 and YME.A(12304) branches test pointOnArc against endSegment's HDF.A
                    // point; the other two test against FDF.A. arcEnd is at GEF.A(arc) for 0 and
                    // YME.A(12280), and at GEF.A plus DEF.A otherwise.
                    if (corner == 0)
                    {
                        arcEnd = PKE.A(arc, GEF.A(arc));
                        arcEndDistance = DHF.A(pointOnArc, arcEnd);
                        if (DHF.A(pointOnArc, HDF.A(endSegment)) < tolerance && arcEndDistance < tolerance)
                        {
                            candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12260));
                            // FEH.A at a fixed index and then GEH.A are applied before pointOnArc
                            // goes through NAF.A, so neither edit sees the arc point.
                            FEH.A(workPoints, YME.A(12264));
                            GEH.A(workPoints);
                            NAF.A(workPoints, XGF.A(pointOnArc));
                            // The OEH.A point is read from workPoints after every edit, so it
                            // reflects the edited list, not the input polyline.
                            OEH.A(candidate, XGF.A(HAF.A(workPoints, YME.A(12268))));
                            IxtadorPolyline newPolyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12272));
                            LDH.A(IAF.A(newPolyline), workPoints);
                            PolylineSubpath polylineSubpath = FFH.A(newPolyline);
                            HEH.A(IEH.A(candidate), polylineSubpath);
                            trimmedArc = PKE.A(arc, angle, YME.A(12276) != 0);
                            EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                            HEH.A(IEH.A(candidate), arcSubpath);
                            // Cost pairs the input polyline with newPolyline, so the polyline term
                            // measures how much the edits changed GFH.A.
                            float cost = PKE.A((IxtadorShape)polyline, (IxtadorShape)arc, (IxtadorShape)newPolyline, (IxtadorShape)trimmedArc);
                            if (PKE.A(arc, trimmedArc) && cost < bestCost)
                            {
                                bestCost = cost;
                                best = (IxtadorPath)WDH.A(candidate);
                            }
                        }
                    }
                    else if ((int)corner == YME.A(12280))
                    {
                        arcEnd = PKE.A(arc, GEF.A(arc));
                        arcEndDistance = DHF.A(pointOnArc, arcEnd);
                        if (DHF.A(pointOnArc, FDF.A(endSegment)) < tolerance && arcEndDistance < tolerance)
                        {
                            candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12284));
                            // Here FEH.A takes an index counted back from the current count and
                            // GEH.A is skipped; with LBF.A(workPoints) of 6 the index is 6 minus
                            // YME.A(12288).
                            FEH.A(workPoints, LBF.A(workPoints) - YME.A(12288));
                            NAF.A(workPoints, XGF.A(pointOnArc));
                            OEH.A(candidate, XGF.A(HAF.A(workPoints, YME.A(12292))));
                            IxtadorPolyline newPolyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12296));
                            LDH.A(IAF.A(newPolyline), workPoints);
                            PolylineSubpath polylineSubpath = FFH.A(newPolyline);
                            HEH.A(IEH.A(candidate), polylineSubpath);
                            trimmedArc = PKE.A(arc, angle, YME.A(12300) != 0);
                            EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                            HEH.A(IEH.A(candidate), arcSubpath);
                            float cost = PKE.A((IxtadorShape)polyline, (IxtadorShape)arc, (IxtadorShape)newPolyline, (IxtadorShape)trimmedArc);
                            if (PKE.A(arc, trimmedArc) && cost < bestCost)
                            {
                                bestCost = cost;
                                best = (IxtadorPath)WDH.A(candidate);
                            }
                        }
                    }
                    else if ((int)corner == YME.A(12304))
                    {
                        arcEnd = PKE.A(arc, GEF.A(arc) + DEF.A(arc));
                        arcEndDistance = DHF.A(pointOnArc, arcEnd);
                        if (DHF.A(pointOnArc, HDF.A(endSegment)) < tolerance && arcEndDistance < tolerance)
                        {
                            candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12308));
                            // The edits are the same as in the corner 0 branch; only arcEnd
                            // differs.
                            FEH.A(workPoints, YME.A(12312));
                            GEH.A(workPoints);
                            NAF.A(workPoints, XGF.A(pointOnArc));
                            OEH.A(candidate, XGF.A(HAF.A(workPoints, YME.A(12316))));
                            IxtadorPolyline newPolyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12320));
                            LDH.A(IAF.A(newPolyline), workPoints);
                            PolylineSubpath polylineSubpath = FFH.A(newPolyline);
                            HEH.A(IEH.A(candidate), polylineSubpath);
                            trimmedArc = PKE.A(arc, angle, YME.A(12324) != 0);
                            EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                            HEH.A(IEH.A(candidate), arcSubpath);
                            float cost = PKE.A((IxtadorShape)polyline, (IxtadorShape)arc, (IxtadorShape)newPolyline, (IxtadorShape)trimmedArc);
                            if (PKE.A(arc, trimmedArc) && cost < bestCost)
                            {
                                bestCost = cost;
                                best = (IxtadorPath)WDH.A(candidate);
                            }
                        }
                    }
                    else if ((int)corner == YME.A(12328))
                    {
                        arcEnd = PKE.A(arc, GEF.A(arc) + DEF.A(arc));
                        arcEndDistance = DHF.A(pointOnArc, arcEnd);
                        if (DHF.A(pointOnArc, FDF.A(endSegment)) < tolerance && arcEndDistance < tolerance)
                        {
                            candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12332));
                            // The edits are the same as in the YME.A(12280) branch; only arcEnd
                            // differs.
                            FEH.A(workPoints, LBF.A(workPoints) - YME.A(12336));
                            NAF.A(workPoints, XGF.A(pointOnArc));
                            OEH.A(candidate, XGF.A(HAF.A(workPoints, YME.A(12340))));
                            IxtadorPolyline newPolyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(12344));
                            LDH.A(IAF.A(newPolyline), workPoints);
                            PolylineSubpath polylineSubpath = FFH.A(newPolyline);
                            HEH.A(IEH.A(candidate), polylineSubpath);
                            trimmedArc = PKE.A(arc, angle, YME.A(12348) != 0);
                            EllipticalArcSubpath arcSubpath = UEH.A(trimmedArc);
                            HEH.A(IEH.A(candidate), arcSubpath);
                            float cost = PKE.A((IxtadorShape)polyline, (IxtadorShape)arc, (IxtadorShape)newPolyline, (IxtadorShape)trimmedArc);
                            if (PKE.A(arc, trimmedArc) && cost < bestCost)
                            {
                                bestCost = cost;
                                best = (IxtadorPath)WDH.A(candidate);
                            }
                        }
                    }
                }
            }
            // Null unless the point-count guard passed and some angle produced a candidate that
            // passed the sweep check with a cost below bestCost.
            return best;
        }

        /// <summary>
        /// Searches the angles on first for a join with second. The point on first must give DHF.A
        /// values below tolerance against a chosen point on first and a chosen point on second.
        /// Each candidate is first trimmed and then passed through HVF.A and GVF.A, followed by
        /// second trimmed at the angle PKE.B gives for that point. Both arcs must pass the sweep
        /// check. Returns null if no angle qualifies.
        /// </summary>
        private static IxtadorPath A(IxtadorEllipticalArc first, IxtadorEllipticalArc second, float tolerance, KKE corner)
        {
            List<float> angles = XNG.A();
            PKE.A(first, second, angles);
            float firstDistance;
            IxtadorPoint firstPoint, secondPoint;
            IxtadorEllipticalArc trimmedFirst;
            // Both arcs are built by PAF.A before the loop and replaced inside a branch whenever a
            // candidate is made; these first objects are never added to any candidate.
            IxtadorEllipticalArc reversedFirst = (IxtadorEllipticalArc)PAF.A((IxtadorShapeType)YME.A(12356));
            IxtadorEllipticalArc trimmedSecond = (IxtadorEllipticalArc)PAF.A((IxtadorShapeType)YME.A(12360));
            IxtadorPath candidate = null;
            IxtadorPath best = null;
            float bestCost = YME.drl(12364);
            for (int index = YME.A(12368); index < VNG.A(angles); index += YME.A(12432))
            {
                float angle = UNG.A(angles, index);
                IxtadorPoint pointOnFirst = PKE.A(first, angle);
                // secondAngle is computed for every angle before the corner test, even when no
                // branch goes on to use it.
                float secondAngle = PKE.B(second, pointOnFirst);
                // The four branches differ only in where firstPoint and secondPoint are evaluated:
                // at GEF.A alone or at GEF.A plus DEF.A on each arc, one branch per combination.
                if (corner == 0)
                {
                    firstPoint = PKE.A(first, GEF.A(first));
                    secondPoint = PKE.A(second, GEF.A(second));
                    firstDistance = DHF.A(pointOnFirst, firstPoint);
                    if (DHF.A(pointOnFirst, secondPoint) < tolerance && firstDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12372));
                        trimmedFirst = PKE.A(first, angle, YME.A(12376) != 0);
                        // reversedFirst starts from WDH.A(trimmedFirst). HVF.A then receives the
                        // trimmed arc's GEF.A plus DEF.A, and GVF.A its negated DEF.A; for
                        // example, 30 and 60 give 90 and -60.
                        reversedFirst = (IxtadorEllipticalArc)WDH.A(trimmedFirst);
                        HVF.A(reversedFirst, GEF.A(trimmedFirst) + DEF.A(trimmedFirst));
                        GVF.A(reversedFirst, -DEF.A(trimmedFirst));
                        // This point is reversedFirst evaluated at its own GEF.A, read after HVF.A
                        // and GVF.A have been applied.
                        OEH.A(candidate, XGF.A(PKE.A(reversedFirst, GEF.A(reversedFirst))));
                        EllipticalArcSubpath firstSubpath = UEH.A(reversedFirst);
                        HEH.A(IEH.A(candidate), firstSubpath);
                        trimmedSecond = PKE.A(second, secondAngle, YME.A(12380) != 0);
                        EllipticalArcSubpath secondSubpath = UEH.A(trimmedSecond);
                        HEH.A(IEH.A(candidate), secondSubpath);
                        // Cost pairs first with reversedFirst and second with trimmedSecond.
                        float cost = PKE.A((IxtadorShape)first, (IxtadorShape)second, (IxtadorShape)reversedFirst, (IxtadorShape)trimmedSecond);
                        // These nested ifs behave the same as the single && condition used in the
                        // other three branches.
                        if (PKE.A(first, reversedFirst))
                        {
                            if (PKE.A(second, trimmedSecond) && cost < bestCost)
                            {
                                bestCost = cost;
                                best = (IxtadorPath)WDH.A(candidate);
                            }
                        }
                    }
                }
                else if ((int)corner == YME.A(12384))
                {
                    // firstPoint uses GEF.A plus DEF.A of first, while secondPoint uses GEF.A of
                    // second.
                    firstPoint = PKE.A(first, GEF.A(first) + DEF.A(first));
                    secondPoint = PKE.A(second, GEF.A(second));
                    firstDistance = DHF.A(pointOnFirst, firstPoint);
                    if (DHF.A(pointOnFirst, secondPoint) < tolerance && firstDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12388));
                        trimmedFirst = PKE.A(first, angle, YME.A(12392) != 0);
                        reversedFirst = (IxtadorEllipticalArc)WDH.A(trimmedFirst);
                        HVF.A(reversedFirst, GEF.A(trimmedFirst) + DEF.A(trimmedFirst));
                        GVF.A(reversedFirst, -DEF.A(trimmedFirst));
                        OEH.A(candidate, XGF.A(PKE.A(reversedFirst, GEF.A(reversedFirst))));
                        EllipticalArcSubpath firstSubpath = UEH.A(reversedFirst);
                        HEH.A(IEH.A(candidate), firstSubpath);
                        trimmedSecond = PKE.A(second, secondAngle, YME.A(12396) != 0);
                        EllipticalArcSubpath secondSubpath = UEH.A(trimmedSecond);
                        HEH.A(IEH.A(candidate), secondSubpath);
                        float cost = PKE.A((IxtadorShape)first, (IxtadorShape)second, (IxtadorShape)reversedFirst, (IxtadorShape)trimmedSecond);
                        if (PKE.A(first, reversedFirst) && PKE.A(second, trimmedSecond) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
                else if ((int)corner == YME.A(12400))
                {
                    // firstPoint uses GEF.A of first, while secondPoint uses GEF.A plus DEF.A of
                    // second.
                    firstPoint = PKE.A(first, GEF.A(first));
                    secondPoint = PKE.A(second, GEF.A(second) + DEF.A(second));
                    firstDistance = DHF.A(pointOnFirst, firstPoint);
                    if (DHF.A(pointOnFirst, secondPoint) < tolerance && firstDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12404));
                        trimmedFirst = PKE.A(first, angle, YME.A(12408) != 0);
                        reversedFirst = (IxtadorEllipticalArc)WDH.A(trimmedFirst);
                        HVF.A(reversedFirst, GEF.A(trimmedFirst) + DEF.A(trimmedFirst));
                        GVF.A(reversedFirst, -DEF.A(trimmedFirst));
                        OEH.A(candidate, XGF.A(PKE.A(reversedFirst, GEF.A(reversedFirst))));
                        EllipticalArcSubpath firstSubpath = UEH.A(reversedFirst);
                        HEH.A(IEH.A(candidate), firstSubpath);
                        trimmedSecond = PKE.A(second, secondAngle, YME.A(12412) != 0);
                        EllipticalArcSubpath secondSubpath = UEH.A(trimmedSecond);
                        HEH.A(IEH.A(candidate), secondSubpath);
                        float cost = PKE.A((IxtadorShape)first, (IxtadorShape)second, (IxtadorShape)reversedFirst, (IxtadorShape)trimmedSecond);
                        if (PKE.A(first, reversedFirst) && PKE.A(second, trimmedSecond) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
                else if ((int)corner == YME.A(12416))
                {
                    // Both points use GEF.A plus DEF.A of their own arc.
                    firstPoint = PKE.A(first, GEF.A(first) + DEF.A(first));
                    secondPoint = PKE.A(second, GEF.A(second) + DEF.A(second));
                    firstDistance = DHF.A(pointOnFirst, firstPoint);
                    if (DHF.A(pointOnFirst, secondPoint) < tolerance && firstDistance < tolerance)
                    {
                        candidate = (IxtadorPath)PAF.A((IxtadorShapeType)YME.A(12420));
                        trimmedFirst = PKE.A(first, angle, YME.A(12424) != 0);
                        reversedFirst = (IxtadorEllipticalArc)WDH.A(trimmedFirst);
                        HVF.A(reversedFirst, GEF.A(trimmedFirst) + DEF.A(trimmedFirst));
                        GVF.A(reversedFirst, -DEF.A(trimmedFirst));
                        OEH.A(candidate, XGF.A(PKE.A(reversedFirst, GEF.A(reversedFirst))));
                        EllipticalArcSubpath firstSubpath = UEH.A(reversedFirst);
                        HEH.A(IEH.A(candidate), firstSubpath);
                        trimmedSecond = PKE.A(second, secondAngle, YME.A(12428) != 0);
                        EllipticalArcSubpath secondSubpath = UEH.A(trimmedSecond);
                        HEH.A(IEH.A(candidate), secondSubpath);
                        float cost = PKE.A((IxtadorShape)first, (IxtadorShape)second, (IxtadorShape)reversedFirst, (IxtadorShape)trimmedSecond);
                        if (PKE.A(first, reversedFirst) && PKE.A(second, trimmedSecond) && cost < bestCost)
                        {
                            bestCost = cost;
                            best = (IxtadorPath)WDH.A(candidate);
                        }
                    }
                }
            }
            // Null unless some angle passed both tolerance tests and both sweep checks with a cost
            // below the starting bestCost.
            return best;
        }

        /// <summary>
        /// Gives a candidate its cost as the sum of WRE.A applied to how much each shape's GFH.A
        /// value changed. For example, GFH.A values of 10 and 7 for first and firstResult, and 5
        /// and 4 for second and secondResult, give WRE.A(3) plus WRE.A(1). Every search keeps the
        /// candidate with the smallest value.
        /// </summary>
        private static float A(IxtadorShape first, IxtadorShape second, IxtadorShape firstResult, IxtadorShape secondResult)
        {
            float firstLength = GFH.A(first);
            float firstResultLength = GFH.A(firstResult);
            float secondLength = GFH.A(second);
            float secondResultLength = GFH.A(secondResult);
            return (float)WRE.A(firstLength - firstResultLength) + (float)WRE.A(secondLength - secondResultLength);
        }

        /// <summary>
        /// Every search runs this sweep check before comparing costs. It combines the DEF.A values
        /// of the original and trimmed arcs, and it switches the result from the YME.A(12436) start
        /// value to the YME.A(12468) value when WRE.A of that combination exceeds YME.drm(12460).
        /// </summary>
        private static bool A(IxtadorEllipticalArc original, IxtadorEllipticalArc trimmed)
        {
            bool valid = YME.A(12436) != 0;
            // This start value is always overwritten by one of the two branches below.
            float sweepDifference = YME.drl(12440);
            // && binds tighter than ||, so the test asks whether both DEF.A values fall on the
            // same side of the YME.drl thresholds. If so they are subtracted, otherwise added. For
            // example, 90 and 60 on the same side give 60 - 90 = -30, while 90 and -60 on opposite
            // sides give -60 + 90 = 30.
            if (DEF.A(original) >= YME.drl(12444) && DEF.A(trimmed) >= YME.drl(12448) || DEF.A(original) < YME.drl(12452) && DEF.A(trimmed) < YME.drl(12456))
                sweepDifference = DEF.A(trimmed) - DEF.A(original);
            else
                sweepDifference = DEF.A(trimmed) + DEF.A(original);
            // The comparison is strict, so a value equal to YME.drm(12460) keeps the start value.
            if (WRE.A(sweepDifference) > YME.drm(12460))
                valid = YME.A(12468) != 0;
            return valid;
        }

        /// <summary>
        /// Splices a join with line into path at one of its subpaths. Corner 0 and YME.A(12576)
        /// pick the subpath at a fixed index; YME.A(12524) and YME.A(12628) count back from
        /// MEH.A(subpaths). NEH.A of that subpath chooses either the unshown five-argument PKE.A
        /// taking option or the line–arc search above. Returns null when the subpath count is not
        /// above YME.A(12472), when no branch matches, when a helper returns null, or when the
        /// trimmed polyline has too few points.
        /// </summary>
        private static IxtadorPath B(IxtadorLine line, IxtadorPath path, float tolerance, DKE option, KKE corner)
        {
            IxtadorPath result = null;
            // subpaths is read from the input path and used only for tests, counts and indices;
            // every edit goes to result.
            IList<Subpath> subpaths = IEH.A(path);
            if (MEH.A(subpaths) > YME.A(12472))
            {
                if (corner == 0)
                {
                    if (NEH.A(LEH.A(subpaths, YME.A(12476))) == 0)
                    {
                        IxtadorPolyline polyline = (IxtadorPolyline)dsf(path, YME.A(12480));
                        // The polyline route passes a fixed KKE from YME.A(12484), not the
                        // incoming corner, together with option.
                        IxtadorPolyline trimmed = PKE.A(line, polyline, tolerance, option, (KKE)YME.A(12484));
                        if (trimmed != null)
                        {
                            // A trimmed polyline whose LBF.A count is not above YME.A(12488) is
                            // dropped, and result stays null.
                            if (LBF.A(IAF.A(trimmed)) > YME.A(12488))
                            {
                                // In the fixed-index branches result starts from WDH.A(path).
                                // OEH.A then gets a point of trimmed, and KEH.A receives result's
                                // subpath at YME.A(12496) together with trimmed.
                                result = (IxtadorPath)WDH.A(path);
                                OEH.A(result, XGF.A(HAF.A(IAF.A(trimmed), YME.A(12492))));
                                KEH.A(LEH.A(IEH.A(result), YME.A(12496)), trimmed);
                            }
                        }
                    }
                    else if ((int)NEH.A(LEH.A(subpaths, YME.A(12500))) == YME.A(12504))
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)dsf(path, YME.A(12508));
                        // The arc route calls the line–arc search with a fixed KKE from
                        // YME.A(12512); joined is that search's cheapest path, or null.
                        IxtadorPath joined = PKE.A(line, arc, tolerance, (KKE)YME.A(12512));
                        if (joined != null)
                        {
                            result = (IxtadorPath)WDH.A(path);
                            // IFH.A is applied to result's subpaths before HFH.A receives joined's
                            // subpath list, and OEH.A gets joined's HSG.A point in between.
                            IFH.A(IEH.A(result), YME.A(12516));
                            OEH.A(result, XGF.A(HSG.A(joined)));
                            HFH.A(result, YME.A(12520), IEH.A(joined));
                        }
                    }
                }
                else if ((int)corner == YME.A(12524))
                {
                    if (NEH.A(LEH.A(subpaths, MEH.A(subpaths) - YME.A(12528))) == 0)
                    {
                        IxtadorPolyline polyline = (IxtadorPolyline)dsf(path, MEH.A(subpaths) - YME.A(12532));
                        IxtadorPolyline trimmed = PKE.A(line, polyline, tolerance, option, (KKE)YME.A(12536));
                        if (trimmed != null)
                        {
                            if (LBF.A(IAF.A(trimmed)) > YME.A(12540))
                            {
                                // This branch counts from the end and starts result from
                                // PKE.D(path) instead of WDH.A(path).
                                result = PKE.D(path);
                                OEH.A(result, XGF.A(HAF.A(IAF.A(trimmed), YME.A(12544))));
                                KEH.A(LEH.A(IEH.A(result), YME.A(12548)), trimmed);
                            }
                        }
                    }
                    else if ((int)NEH.A(LEH.A(subpaths, MEH.A(subpaths) - YME.A(12552))) == YME.A(12556))
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)dsf(path, MEH.A(subpaths) - YME.A(12560));
                        IxtadorPath joined = PKE.A(line, arc, tolerance, (KKE)YME.A(12564));
                        if (joined != null)
                        {
                            result = PKE.D(path);
                            // OEH.A runs before IFH.A here, the reverse of the order in the
                            // fixed-index arc branches.
                            OEH.A(result, XGF.A(HSG.A(joined)));
                            IFH.A(IEH.A(result), YME.A(12568));
                            HFH.A(result, YME.A(12572), IEH.A(joined));
                        }
                    }
                }
                else if ((int)corner == YME.A(12576))
                {
                    // Takes the fixed-index route like corner 0, with its own constants for the
                    // subpath index and the KKE passed on.
                    if (NEH.A(LEH.A(subpaths, YME.A(12580))) == 0)
                    {
                        IxtadorPolyline polyline = (IxtadorPolyline)dsf(path, YME.A(12584));
                        IxtadorPolyline trimmed = PKE.A(line, polyline, tolerance, option, (KKE)YME.A(12588));
                        if (trimmed != null)
                        {
                            if (LBF.A(IAF.A(trimmed)) > YME.A(12592))
                            {
                                result = (IxtadorPath)WDH.A(path);
                                OEH.A(result, XGF.A(HAF.A(IAF.A(trimmed), YME.A(12596))));
                                KEH.A(LEH.A(IEH.A(result), YME.A(12600)), trimmed);
                            }
                        }
                    }
                    else if ((int)NEH.A(LEH.A(subpaths, YME.A(12604))) == YME.A(12608))
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)dsf(path, YME.A(12612));
                        IxtadorPath joined = PKE.A(line, arc, tolerance, (KKE)YME.A(12616));
                        if (joined != null)
                        {
                            result = (IxtadorPath)WDH.A(path);
                            IFH.A(IEH.A(result), YME.A(12620));
                            OEH.A(result, XGF.A(HSG.A(joined)));
                            HFH.A(result, YME.A(12624), IEH.A(joined));
                        }
                    }
                }
                else if ((int)corner == YME.A(12628))
                {
                    // Takes the counted-from-end route like the YME.A(12524) branch, with its own
                    // constants.
                    if (NEH.A(LEH.A(subpaths, MEH.A(subpaths) - YME.A(12632))) == 0)
                    {
                        IxtadorPolyline polyline = (IxtadorPolyline)dsf(path, MEH.A(subpaths) - YME.A(12636));
                        IxtadorPolyline trimmed = PKE.A(line, polyline, tolerance, option, (KKE)YME.A(12640));
                        if (trimmed != null)
                        {
                            if (LBF.A(IAF.A(trimmed)) > YME.A(12644))
                            {
                                result = PKE.D(path);
                                OEH.A(result, XGF.A(HAF.A(IAF.A(trimmed), YME.A(12648))));
                                KEH.A(LEH.A(IEH.A(result), YME.A(12652)), trimmed);
                            }
                        }
                    }
                    else if ((int)NEH.A(LEH.A(subpaths, MEH.A(subpaths) - YME.A(12656))) == YME.A(12660))
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)dsf(path, MEH.A(subpaths) - YME.A(12664));
                        IxtadorPath joined = PKE.A(line, arc, tolerance, (KKE)YME.A(12668));
                        if (joined != null)
                        {
                            result = PKE.D(path);
                            OEH.A(result, XGF.A(HSG.A(joined)));
                            IFH.A(IEH.A(result), YME.A(12672));
                            HFH.A(result, YME.A(12676), IEH.A(joined));
                        }
                    }
                }
            }
            // result stays null unless one branch completed every step with a non-null helper
            // result.
            return result;
        }
    }
}
