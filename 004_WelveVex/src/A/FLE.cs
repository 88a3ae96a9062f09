/*
 * Merges pairs of vector shapes into one shape and moves settings between TKE records around that
 * merge. The A(lhs, rhs, ...) entry point returns LHF.A of whichever shape is present when the
 * other is null. Otherwise it dispatches on the IxtadorShapeType of lhs to a per-type handler, and
 * the polyline handler dispatches again on the type of the other shape. Joining two polylines
 * builds a new polyline from lhs points followed by rhs points, while joining a polyline to a path
 * starts from LHF.A of the path and either grows an existing polyline subpath or inserts a new
 * PolylineSubpath. lineType selects which endpoint pair is tested and which list operations run,
 * and ClosingOption selects between a helper join and the direct list merge. Two bool flags passed
 * by ref are shared by the entry-recording helpers and are reset through C after each use.
 */
namespace A;

using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

internal sealed partial class FLE
{
    /// <summary>
    /// The private constructor keeps FLE from being instantiated; every member shown here is
    /// static.
    /// </summary>
    private FLE()
    {
    }

    /// <summary>
    /// Each call reads one value from a sub-object of source and writes it to the matching
    /// sub-object of target, two through LHH and four through DHH; the GHH value is passed through
    /// HOE.A before GGH.B stores it.
    /// </summary>
    private static void A(TKE target, TKE source)
    {
        MHH.A(LHH.A(target), NHH.A(LHH.A(source)));
        JHH.A(LHH.A(target), KHH.A(LHH.A(source)));
        HHH.A(DHH.A(target), IHH.A(DHH.A(source)));
        GGH.B(DHH.A(target), HOE.A(GHH.A(DHH.A(source))));
        EHH.A(DHH.A(target), FHH.A(DHH.A(source)));
        BHH.A(DHH.A(target), CHH.A(DHH.A(source)));
    }

    /// <summary>
    /// Applies one call each to field's UHH part, its THH part, the RHH part under LHH, and the PHH
    /// part under DHH, in that order; it reads no flags and returns nothing.
    /// </summary>
    private static void A(TKE field)
    {
        JRG.A(UHH.A(field));
        SHH.A(THH.A(field));
        QHH.A(RHH.A(LHH.A(field)));
        OHH.A(PHH.A(DHH.A(field)));
    }

    /// <summary>
    /// Records shape as a new VKE entry that carries the current flag pair and YHH.A of extender.
    /// Order matters here: the entry must take the flags before C resets them, and XBF.A must read
    /// extender before the caller's variable is set to null, so the next entry starts from the
    /// reset values.
    /// </summary>
    private static void A(IxtadorShape shape, ref IPropertyExtender extender, ref bool firstFlag, ref bool secondFlag, IList<VKE> results)
    {
        VKE entry = new VKE(shape);
        XBF.A(shape, YHH.A(extender));
        XHH.A(entry, firstFlag);
        WHH.A(entry, secondFlag);
        VHH.A(results, entry);
        FLE.C(ref firstFlag, ref secondFlag);
        extender = null;
    }

    /// <summary>
    /// Sets the two flags from source and copies values into target only where target's matching
    /// value equals a JNE.A value. The first block tests CIH of source's LHH/RHH part and the
    /// second tests BIH of its DHH/PHH part; each block sets its own flag independently of the
    /// other.
    /// </summary>
    private static void B(TKE source, ref bool firstFlag, ref bool secondFlag, TKE target)
    {
        if (CIH.A(RHH.A(LHH.A(source))) > JNE.A(10560))
        {
            // firstFlag takes a JNE.A value rather than the comparison result, so every source
            // that passes the test gives it the same value.
            firstFlag = JNE.A(10564) != 0;
            if (CIH.A(RHH.A(LHH.A(target))) == JNE.A(10568))
            {
                // Target's CIH value is overwritten only when it equals the JNE.A value, so a
                // target already holding another value keeps it.
                FIH.A(RHH.A(LHH.A(target)), GIH.A(RHH.A(LHH.A(source)), JNE.A(10572)));
            }
        }

        if (BIH.A(PHH.A(DHH.A(source))) > JNE.A(10576))
        {
            // Mirrors the first block for the DHH/PHH side, with its own JNE.A keys.
            secondFlag = JNE.A(10580) != 0;
            if (BIH.A(PHH.A(DHH.A(target))) == JNE.A(10584))
            {
                DIH.A(PHH.A(DHH.A(target)), EIH.A(PHH.A(DHH.A(source)), JNE.A(10588)));
            }
        }

        // When the CIH test holds, the outcome is the JNE.A value for its key; otherwise the BIH
        // test alone decides whether the THH and UHH parts are copied from source to target.
        if ((byte)(CIH.A(RHH.A(LHH.A(source))) > JNE.A(10592) ? JNE.A(10600) : BIH.A(PHH.A(DHH.A(source))) > JNE.A(10596) ? 1 : 0) != 0)
        {
            AIH.A(THH.A(target), THH.A(source));
            ZHH.A(UHH.A(target), UHH.A(source));
        }
    }

    /// <summary>
    /// Resets both flags to JNE.A values. A(shape, ref extender, ...) and B(field, ...) call this
    /// after their own work.
    /// </summary>
    private static void C(ref bool firstFlag, ref bool secondFlag)
    {
        firstFlag = JNE.A(10604) != 0;
        secondFlag = JNE.A(10608) != 0;
    }

    /// <summary>
    /// Sets the HIH flag on field's IIH part, then resets the shared flag pair through C.
    /// </summary>
    private static void B(TKE field, ref bool firstFlag, ref bool secondFlag)
    {
        HIH.A(IIH.A(field), JNE.A(10612) != 0);
        FLE.C(ref firstFlag, ref secondFlag);
    }

    /// <summary>
    /// Sets up field's IIH part for lineType and passes shape with the chosen LaserParameters to
    /// FLE.A(shape, parameters, inFlag); a null shape does nothing. Each of four lineType values
    /// sets the HIH flag and copies AHH/ZGH values of the WGH and VGH parts into IIH in a different
    /// crossing, and any other lineType leaves first and second null.
    /// </summary>
    private static void A(IxtadorShape shape, TKE field, FLE.BLE lineType, bool inFlag)
    {
        if ((object)shape != null)
        {
            LaserParameters first = null;
            LaserParameters second = null;
            if ((int)lineType == JNE.A(10616))
            {
                // IIH takes ZGH of both WGH and VGH, while first and second come from the AHH side
                // of each, so the assignment and the parameter reads use opposite halves.
                HIH.A(IIH.A(field), JNE.A(10620) != 0);
                AHH.A(IIH.A(field)).A(ZGH.A(WGH.A(JIH.A(field))));
                ZGH.A(IIH.A(field)).A(ZGH.A(VGH.A(JIH.A(field))));
                first = QGH.A(AHH.A(WGH.A(JIH.A(field))));
                second = QGH.A(AHH.A(VGH.A(JIH.A(field))));
            }
            else if ((int)lineType == JNE.A(10624))
            {
                // Same as the branch above, except that IIH's ZGH takes AHH of VGH and second
                // comes from ZGH of VGH.
                HIH.A(IIH.A(field), JNE.A(10628) != 0);
                AHH.A(IIH.A(field)).A(ZGH.A(WGH.A(JIH.A(field))));
                ZGH.A(IIH.A(field)).A(AHH.A(VGH.A(JIH.A(field))));
                first = QGH.A(AHH.A(WGH.A(JIH.A(field))));
                second = QGH.A(ZGH.A(VGH.A(JIH.A(field))));
            }
            else if ((int)lineType == JNE.A(10632))
            {
                // Here IIH's AHH takes AHH of WGH and first comes from ZGH of WGH, while the VGH
                // side matches the first branch.
                HIH.A(IIH.A(field), JNE.A(10636) != 0);
                AHH.A(IIH.A(field)).A(AHH.A(WGH.A(JIH.A(field))));
                ZGH.A(IIH.A(field)).A(ZGH.A(VGH.A(JIH.A(field))));
                first = QGH.A(ZGH.A(WGH.A(JIH.A(field))));
                second = QGH.A(AHH.A(VGH.A(JIH.A(field))));
            }
            else if ((int)lineType == JNE.A(10640))
            {
                // Both IIH values come from the AHH sides, and both parameter sets come from the
                // ZGH sides.
                HIH.A(IIH.A(field), JNE.A(10644) != 0);
                AHH.A(IIH.A(field)).A(AHH.A(WGH.A(JIH.A(field))));
                ZGH.A(IIH.A(field)).A(AHH.A(VGH.A(JIH.A(field))));
                first = QGH.A(ZGH.A(WGH.A(JIH.A(field))));
                second = QGH.A(ZGH.A(VGH.A(JIH.A(field))));
            }

            RKE record = DHH.A(field);
            // same starts from a JNE.A value, and GJE.dtb replaces it only when first and second
            // are both non-null; when first is null the condition rests on another JNE.A value.
            bool same = JNE.A(10648) != 0;
            if ((byte)((object)first == null ? JNE.A(10652) : (object)second != null ? 1 : 0) != 0)
            {
                same = GJE.dtb(first, second);
            }

            // parameters is always first; second is used only in the GJE.dtb comparison.
            LaserParameters parameters = first;
            if ((same ? 1 : 0) == JNE.A(10656))
            {
                if ((object)parameters != null)
                {
                    // The record's PHH value is written only when it currently equals the JNE.A
                    // value, so a value that is already set is not overwritten.
                    if (BIH.A(PHH.A(record)) == JNE.A(10660))
                    {
                        DIH.A(PHH.A(record), HOE.A(parameters));
                    }
                }
            }

            // Reached for every non-null shape, including when lineType matched no branch and
            // parameters is null.
            FLE.A(shape, parameters, inFlag);
        }
    }

    /// <summary>
    /// Combines lhs and rhs into one shape or returns null; lineType is passed by ref because the
    /// polyline path can change it for the caller.
    /// </summary>
    private static IxtadorShape A(IxtadorShape lhs, IxtadorShape rhs, bool inFlag, ref FLE.BLE lineType, float space, ClosingOption option, TKE operation)
    {
        // When lhs is null this test is just whether rhs is null, so two null shapes give null;
        // when lhs is set, the outcome rests on a JNE.A value.
        if ((byte)((object)lhs != null ? JNE.A(10664) : (object)rhs == null ? 1 : 0) != 0)
        {
            return null;
        }
        else
        {
            IxtadorShape result;
            // With exactly one shape present, LHF.A of that shape is returned and lineType, space
            // and option are not used.
            if ((object)lhs == null)
            {
                IxtadorShape rhsCopy = LHF.A(rhs);
                return rhsCopy;
            }
            else if ((object)rhs == null)
            {
                IxtadorShape lhsCopy = LHF.A(lhs);
                return lhsCopy;
            }
            else
            {
                result = null;
                IxtadorShapeType shapeType;
                IxtadorShapeType lhsType = VFF.A(lhs);
                shapeType = lhsType;
                // The case number is the shape type minus a JNE.A base. For example, a type whose
                // int value is base + 2 goes to the IxtadorLine handler and base + 5 to the Bezier
                // handler; 3 or any value outside 0 to 5 matches no case and returns null.
                switch ((int)shapeType - JNE.A(10668))
                {
                    case 2:
                        result = FLE.A((IxtadorLine)(object)lhs, rhs, lineType, space, option, operation);
                        break;
                    case 0:
                        // Only the polyline handler takes lineType by ref, so it alone can change
                        // the caller's lineType.
                        result = FLE.A((IxtadorPolyline)(object)lhs, rhs, ref lineType, space, option, operation);
                        break;
                    case 1:
                        result = FLE.A((IxtadorEllipticalArc)(object)lhs, rhs, lineType, space, option, operation);
                        break;
                    case 5:
                        result = FLE.A((IxtadorBezierPath)(object)lhs, rhs, lineType, option, operation);
                        break;
                    case 4:
                        result = FLE.A((IxtadorPath)(object)lhs, rhs, lineType, space, option, operation);
                        break;
                }

                return result;
            }
        }
    }

    /// <summary>
    /// Checks a list of shapes against the composite index of the first shape. If FCF.A does not
    /// exceed its threshold, or the searcher finds no index for the first shape, the JNE.A default
    /// is returned unchanged.
    /// </summary>
    private static bool A(IList<IxtadorShape> shapes, RKE record)
    {
        bool result = JNE.A(10672) != 0;
        if (FCF.A(shapes) > JNE.A(10676))
        {
            IxtadorShape first = ECF.A(shapes, JNE.A(10680));
            if ((FLE.A(first) ? 1 : 0) == JNE.A(10684))
            {
                // One searcher, built from the record's CHH, NIH and MIH chain, serves every
                // lookup in the loop.
                ShapeCompositeIndexSearcher searcher = MIH.A(NIH.A(CHH.A(record)));
                CompositeIndex index = LIH.A(searcher, first);
                if ((object)index != null)
                {
                    int indexValue = KIH.A(index);
                    // The loop starts at the first shape again, so first is compared with itself
                    // once. A shape with no index is skipped and does not end the loop.
                    IEnumerator<IxtadorShape> enumerator = WOE.A(shapes);
                    try
                    {
                        while (BOE.A(enumerator))
                        {
                            IxtadorShape shape = VOE.A(enumerator);
                            if ((FLE.A(shape) ? 1 : 0) == JNE.A(10688))
                            {
                                CompositeIndex shapeIndex = LIH.A(searcher, shape);
                                if ((object)shapeIndex != null)
                                {
                                    int shapeIndexValue = KIH.A(shapeIndex);
                                    // The loop stops at the first shape whose equality test
                                    // against the first index matches the JNE.A value, or at the
                                    // first shape failing the FLE.A test, and result takes a JNE.A
                                    // value in both cases.
                                    if ((indexValue == shapeIndexValue ? 1 : 0) == JNE.A(10692))
                                    {
                                        result = JNE.A(10696) != 0;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                result = JNE.A(10700) != 0;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // AOE.A releases the enumerator even when a break or an exception leaves
                        // the loop.
                        if (enumerator != null) AOE.A(enumerator);
                    }
                }
            }
            else
            {
                result = JNE.A(10704) != 0;
            }
        }

        return result;
    }

    /// <summary>
    /// Swaps the WGH and VGH parts of field's JIH part through a temporary YKE: temp takes WGH, WGH
    /// takes VGH, then VGH takes temp. The steps must run in this order, or one value is lost.
    /// </summary>
    private static void C(TKE field)
    {
        YKE temp = new YKE();
        temp.A(WGH.A(JIH.A(field)));
        WGH.A(JIH.A(field)).A(VGH.A(JIH.A(field)));
        VGH.A(JIH.A(field)).A(temp);
    }

    /// <summary>
    /// Second dispatch for a polyline lhs on the type of other, with the same base-offset cases as
    /// the first dispatch; a case outside 0, 1, 2, 4 and 5 returns null.
    /// </summary>
    private static IxtadorShape A(IxtadorPolyline polyline, IxtadorShape other, ref FLE.BLE lineType, float space, ClosingOption option, TKE operation)
    {
        IxtadorShapeType shapeType;
        IxtadorShapeType otherType = VFF.A(other);
        shapeType = otherType;
        switch ((int)shapeType - JNE.A(10780))
        {
            case 2:
                // A line is passed first, which reverses the pair, so C swaps the operation's WGH
                // and VGH parts and E remaps lineType before the call; the new lineType also
                // reaches the caller through ref.
                FLE.C(operation);
                lineType = FLE.E(lineType);
                return FLE.A((IxtadorLine)(object)other, polyline, lineType, space, option, operation);
            case 0:
                return FLE.A(polyline, (IxtadorPolyline)(object)other, lineType, space, option, operation);
            case 1:
                return FLE.A(polyline, (IxtadorEllipticalArc)(object)other, lineType, space, option, operation);
            case 5:
                return FLE.A(polyline, (IxtadorBezierPath)(object)other, lineType, option, operation);
            case 4:
                return FLE.A(polyline, (IxtadorPath)(object)other, lineType, space, option, operation);
            default:
                return null;
        }
    }

    /// <summary>
    /// Joins two polylines into a new polyline made of lhs points followed by rhs points. Each of
    /// four lineType values works with one of the four BKF.A endpoint values, and an unmatched
    /// lineType or option leaves result null.
    /// </summary>
    private static IxtadorShape A(IxtadorPolyline lhs, IxtadorPolyline rhs, FLE.BLE lineType, float space, ClosingOption option, TKE operation)
    {
        int joinable;
        // Joining needs lhs and rhs to pass their point-count checks and both MDF tests. Otherwise
        // null is returned and no points are read.
        if (UBF.A(QAF.A(lhs)) > JNE.A(10784) && UBF.A(QAF.A(rhs)) > JNE.A(10788) && !MDF.A(lhs)) joinable = (MDF.A(rhs) ? 1 : 0) == JNE.A(10792) ? 1 : 0; else joinable = JNE.A(10796);
        if ((byte)joinable != 0)
        {
            // PAF.A reads each endpoint at a fixed JNE.A index or at UBF.A of the list minus a
            // JNE.A value, and the four BKF.A values pair each lhs endpoint with each rhs
            // endpoint.
            IxtadorPoint lhsStart = PAF.A(QAF.A(lhs), JNE.A(10800));
            IxtadorPoint lhsEnd = PAF.A(QAF.A(lhs), UBF.A(QAF.A(lhs)) - JNE.A(10804));
            IxtadorPoint rhsStart = PAF.A(QAF.A(rhs), JNE.A(10808));
            IxtadorPoint rhsEnd = PAF.A(QAF.A(rhs), UBF.A(QAF.A(rhs)) - JNE.A(10812));
            float startToStart = BKF.A(lhsStart, rhsStart);
            float startToEnd = BKF.A(lhsStart, rhsEnd);
            float endToStart = BKF.A(lhsEnd, rhsStart);
            float endToEnd = BKF.A(lhsEnd, rhsEnd);
            IxtadorPolyline result = null;
            // This branch reads only startToStart; the later branches read startToEnd, endToStart
            // and endToEnd, in that order.
            if ((int)lineType == JNE.A(10816))
            {
                if ((int)option == JNE.A(10820))
                {
                    // For this option value the join goes to FLE.A with an ALE mode, but the block
                    // below can still replace that result.
                    result = FLE.A(lhs, rhs, space, operation, (FLE.ALE)JNE.A(10824));
                }

                // When option matches the first key the test is a JNE.A value; otherwise a
                // non-null helper result steers it through another JNE.A value, and only a null
                // result lets option alone decide.
                if ((byte)((int)option == JNE.A(10828) ? JNE.A(10840) : (object)result != null ? JNE.A(10836) : (int)option == JNE.A(10832) ? 1 : 0) != 0)
                {
                    // XAF.A makes a new polyline, which is filled with the QIH.A list of lhs and
                    // passed through SIH.A before the rhs points are added.
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(10844));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    SIH.A(QAF.A(result));
                    // RIH.A acts on the last index of result only when startToStart equals the
                    // JNE.dtf value; otherwise it is skipped.
                    if (startToStart == JNE.dtf(10848))
                    {
                        RIH.A(QAF.A(result), UBF.A(QAF.A(result)) - JNE.A(10852));
                    }

                    ZHH.A(QAF.A(result), QIH.A(QAF.A(rhs)));
                }
                else if ((int)option == JNE.A(10856))
                {
                    // This option variant calls RIH.A on the last index without testing the BKF.A
                    // value.
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(10860));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    SIH.A(QAF.A(result));
                    RIH.A(QAF.A(result), UBF.A(QAF.A(result)) - JNE.A(10864));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(rhs)));
                }
            }
            else if ((int)lineType == JNE.A(10868))
            {
                if ((int)option == JNE.A(10872))
                {
                    result = FLE.A(lhs, rhs, space, operation, (FLE.ALE)JNE.A(10876));
                }

                if ((byte)((int)option == JNE.A(10880) ? JNE.A(10892) : (object)result != null ? JNE.A(10888) : (int)option == JNE.A(10884) ? 1 : 0) != 0)
                {
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(10896));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    SIH.A(QAF.A(result));
                    if (startToEnd == JNE.dtf(10900))
                    {
                        RIH.A(QAF.A(result), UBF.A(QAF.A(result)) - JNE.A(10904));
                    }

                    // Here the rhs list from QIH.A also goes through SIH.A before it is added,
                    // which the startToStart branch does not do.
                    List<IxtadorPoint> rhsPoints = QIH.A(QAF.A(rhs));
                    SIH.A(rhsPoints);
                    ZHH.A(QAF.A(result), rhsPoints);
                }
                else if ((int)option == JNE.A(10908))
                {
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(10912));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    SIH.A(QAF.A(result));
                    RIH.A(QAF.A(result), UBF.A(QAF.A(result)) - JNE.A(10916));
                    List<IxtadorPoint> rhsPoints = QIH.A(QAF.A(rhs));
                    SIH.A(rhsPoints);
                    ZHH.A(QAF.A(result), rhsPoints);
                }
            }
            else if ((int)lineType == JNE.A(10920))
            {
                if ((int)option == JNE.A(10924))
                {
                    result = FLE.A(lhs, rhs, space, operation, (FLE.ALE)JNE.A(10928));
                }

                if ((byte)((int)option == JNE.A(10932) ? JNE.A(10944) : (object)result != null ? JNE.A(10940) : (int)option == JNE.A(10936) ? 1 : 0) != 0)
                {
                    // In the endToStart branch neither list goes through SIH.A; lhs points are
                    // added as they come, then rhs points.
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(10948));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    if (endToStart == JNE.dtf(10952))
                    {
                        RIH.A(QAF.A(result), UBF.A(QAF.A(result)) - JNE.A(10956));
                    }

                    ZHH.A(QAF.A(result), QIH.A(QAF.A(rhs)));
                }
                else if ((int)option == JNE.A(10960))
                {
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(10964));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    RIH.A(QAF.A(result), UBF.A(QAF.A(result)) - JNE.A(10968));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(rhs)));
                }
            }
            else if ((int)lineType == JNE.A(10972))
            {
                if ((int)option == JNE.A(10976))
                {
                    result = FLE.A(lhs, rhs, space, operation, (FLE.ALE)JNE.A(10980));
                }

                if ((byte)((int)option == JNE.A(10984) ? JNE.A(10996) : (object)result != null ? JNE.A(10992) : (int)option == JNE.A(10988) ? 1 : 0) != 0)
                {
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(11000));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    SIH.A(QAF.A(result));
                    // The endToEnd branch calls RIH.A at a fixed JNE.A index instead of the last
                    // one, and rhs points go in through PIH.A at a fixed index rather than through
                    // ZHH.A.
                    if (endToEnd == JNE.dtf(11004))
                    {
                        RIH.A(QAF.A(result), JNE.A(11008));
                    }

                    PIH.A(QAF.A(result), JNE.A(11012), QIH.A(QAF.A(rhs)));
                }
                else if ((int)option == JNE.A(11016))
                {
                    result = (IxtadorPolyline)(object)XAF.A((IxtadorShapeType)JNE.A(11020));
                    ZHH.A(QAF.A(result), QIH.A(QAF.A(lhs)));
                    SIH.A(QAF.A(result));
                    RIH.A(QAF.A(result), JNE.A(11024));
                    PIH.A(QAF.A(result), JNE.A(11028), QIH.A(QAF.A(rhs)));
                }
            }

            // Null here means lineType matched none of the four values, or option matched none of
            // the tests in its branch.
            return result;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Joins a polyline onto a path. Result starts as LHF.A of the path, and the polyline points
    /// from QIH.A are merged either at a fixed JNE.A subpath index or at the last subpath,
    /// depending on lineType; if the gate fails or lineType matches no branch, null is returned.
    /// </summary>
    private static IxtadorShape A(IxtadorPolyline polyline, IxtadorPath path, FLE.BLE lineType, float space, ClosingOption option, TKE operation)
    {
        List<IxtadorPoint> points = QAF.A(polyline);
        List<IxtadorPoint> copied;
        IxtadorPath result = null;
        // subpathPoints is filled only on the branches that build a new PolylineSubpath; elsewhere
        // it stays empty.
        List<IxtadorPoint> subpathPoints = SHF.A();
        // When YIH.A of the subpath list is at or below its threshold, a JNE.A value decides;
        // otherwise the polyline must have more points than its threshold.
        if ((byte)(YIH.A(UIH.A(path)) <= JNE.A(11032) ? JNE.A(11040) : UBF.A(points) > JNE.A(11036) ? 1 : 0) != 0)
        {
            // pathStart and lastStart are read before any branch; lastStart comes from CJH.A of
            // the subpath at YIH.A minus a JNE.A value.
            IxtadorPoint pathStart = KTG.A(path);
            IxtadorPoint lastStart = CJH.A(XIH.A(UIH.A(path), YIH.A(UIH.A(path)) - JNE.A(11044)));
            if ((int)lineType == JNE.A(11048))
            {
                if ((int)option == JNE.A(11052))
                {
                    // For this option value the join goes to FLE.B with an ALE mode, and none of
                    // the list work below runs, because the following tests are else-if.
                    result = FLE.B(polyline, path, space, operation, (FLE.ALE)JNE.A(11056));
                }
                else if ((byte)((int)option == JNE.A(11060) ? JNE.A(11072) : (object)result != null ? JNE.A(11068) : (int)option == JNE.A(11064) ? 1 : 0) != 0)
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    // If the subpath at the fixed index has the ZIH.A type matching the JNE.A
                    // value, dud gives it as an IxtadorPolyline. The points pass through SIH.A and
                    // go in through PIH.A at a fixed index, WIH.A writes the segment back, and
                    // AJH.A updates result from the segment's point at a fixed index.
                    if ((int)ZIH.A(XIH.A(UIH.A(result), JNE.A(11076))) == JNE.A(11080))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, JNE.A(11084));
                        SIH.A(copied);
                        PIH.A(QAF.A(segment), JNE.A(11088), copied);
                        WIH.A(XIH.A(UIH.A(result), JNE.A(11092)), segment);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(segment), JNE.A(11096))));
                    }
                    else
                    {
                        // Otherwise a new PolylineSubpath is built from the points followed by
                        // VJF.A of pathStart. BJH.A inserts it at a fixed index, and AJH.A takes
                        // VJF.A of subpathPoints at a fixed index.
                        SIH.A(copied);
                        ZHH.A(subpathPoints, copied);
                        VAF.A(subpathPoints, VJF.A(pathStart));
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        BJH.A(UIH.A(result), JNE.A(11100), subpath);
                        AJH.A(result, VJF.A(PAF.A(subpathPoints, JNE.A(11104))));
                    }
                }
                else if ((int)option == JNE.A(11108))
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    if ((int)ZIH.A(XIH.A(UIH.A(result), JNE.A(11112))) == JNE.A(11116))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, JNE.A(11120));
                        // This option variant first calls RIH.A on the points at a fixed index,
                        // then follows the same steps as the option above.
                        RIH.A(copied, JNE.A(11124));
                        SIH.A(copied);
                        PIH.A(QAF.A(segment), JNE.A(11128), copied);
                        WIH.A(XIH.A(UIH.A(result), JNE.A(11132)), segment);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(segment), JNE.A(11136))));
                    }
                    else
                    {
                        RIH.A(copied, JNE.A(11140));
                        SIH.A(copied);
                        ZHH.A(subpathPoints, copied);
                        VAF.A(subpathPoints, VJF.A(pathStart));
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        BJH.A(UIH.A(result), JNE.A(11144), subpath);
                        AJH.A(result, VJF.A(PAF.A(subpathPoints, JNE.A(11148))));
                    }
                }
            }
            else if ((int)lineType == JNE.A(11152))
            {
                if ((int)option == JNE.A(11156))
                {
                    result = FLE.B(polyline, path, space, operation, (FLE.ALE)JNE.A(11160));
                }
                else if ((byte)((int)option == JNE.A(11164) ? JNE.A(11176) : (object)result != null ? JNE.A(11172) : (int)option == JNE.A(11168) ? 1 : 0) != 0)
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    // This lineType works on the last subpath, at YIH.A minus a JNE.A value. It
                    // adds the points with ZHH.A, skips SIH.A and makes no AJH.A call.
                    if ((int)ZIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11180))) == JNE.A(11184))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, YIH.A(UIH.A(result)) - JNE.A(11188));
                        ZHH.A(QAF.A(segment), copied);
                        WIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11192)), segment);
                    }
                    else
                    {
                        // A new subpath here starts with VJF.A of lastStart, takes the points
                        // after it, and is added with TIH.A instead of being inserted with BJH.A
                        // at an index.
                        VAF.A(subpathPoints, VJF.A(lastStart));
                        ZHH.A(subpathPoints, copied);
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        TIH.A(UIH.A(result), subpath);
                    }
                }
                else if ((int)option == JNE.A(11196))
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    if ((int)ZIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11200))) == JNE.A(11204))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, YIH.A(UIH.A(result)) - JNE.A(11208));
                        // RIH.A runs on the points at a fixed index before they are added to the
                        // segment.
                        RIH.A(copied, JNE.A(11212));
                        ZHH.A(QAF.A(segment), copied);
                        WIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11216)), segment);
                    }
                    else
                    {
                        VAF.A(subpathPoints, VJF.A(lastStart));
                        RIH.A(copied, JNE.A(11220));
                        ZHH.A(subpathPoints, copied);
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        TIH.A(UIH.A(result), subpath);
                    }
                }
            }
            else if ((int)lineType == JNE.A(11224))
            {
                if ((int)option == JNE.A(11228))
                {
                    result = FLE.B(polyline, path, space, operation, (FLE.ALE)JNE.A(11232));
                }
                else if ((byte)((int)option == JNE.A(11236) ? JNE.A(11248) : (object)result != null ? JNE.A(11244) : (int)option == JNE.A(11240) ? 1 : 0) != 0)
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    // Same layout as the first lineType branch, but the points do not go through
                    // SIH.A.
                    if ((int)ZIH.A(XIH.A(UIH.A(result), JNE.A(11252))) == JNE.A(11256))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, JNE.A(11260));
                        PIH.A(QAF.A(segment), JNE.A(11264), copied);
                        WIH.A(XIH.A(UIH.A(result), JNE.A(11268)), segment);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(segment), JNE.A(11272))));
                    }
                    else
                    {
                        ZHH.A(subpathPoints, copied);
                        VAF.A(subpathPoints, VJF.A(pathStart));
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        BJH.A(UIH.A(result), JNE.A(11276), subpath);
                        AJH.A(result, VJF.A(PAF.A(subpathPoints, JNE.A(11280))));
                    }
                }
                else if ((int)option == JNE.A(11284))
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    if ((int)ZIH.A(XIH.A(UIH.A(result), JNE.A(11288))) == JNE.A(11292))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, JNE.A(11296));
                        // Here RIH.A acts on the points at UBF.A minus a JNE.A value, not at a
                        // fixed index.
                        RIH.A(copied, UBF.A(copied) - JNE.A(11300));
                        PIH.A(QAF.A(segment), JNE.A(11304), copied);
                        WIH.A(XIH.A(UIH.A(result), JNE.A(11308)), segment);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(segment), JNE.A(11312))));
                    }
                    else
                    {
                        RIH.A(copied, UBF.A(copied) - JNE.A(11316));
                        ZHH.A(subpathPoints, copied);
                        VAF.A(subpathPoints, VJF.A(pathStart));
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        BJH.A(UIH.A(result), JNE.A(11320), subpath);
                        AJH.A(result, VJF.A(PAF.A(subpathPoints, JNE.A(11324))));
                    }
                }
            }
            else if ((int)lineType == JNE.A(11328))
            {
                if ((int)option == JNE.A(11332))
                {
                    result = FLE.B(polyline, path, space, operation, (FLE.ALE)JNE.A(11336));
                }
                else if ((byte)((int)option == JNE.A(11340) ? JNE.A(11352) : (object)result != null ? JNE.A(11348) : (int)option == JNE.A(11344) ? 1 : 0) != 0)
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    // Same layout as the second lineType branch, but the points go through SIH.A
                    // before they are added.
                    if ((int)ZIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11356))) == JNE.A(11360))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, YIH.A(UIH.A(result)) - JNE.A(11364));
                        SIH.A(copied);
                        ZHH.A(QAF.A(segment), copied);
                        WIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11368)), segment);
                    }
                    else
                    {
                        VAF.A(subpathPoints, VJF.A(lastStart));
                        SIH.A(copied);
                        ZHH.A(subpathPoints, copied);
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        TIH.A(UIH.A(result), subpath);
                    }
                }
                else if ((int)option == JNE.A(11372))
                {
                    result = (IxtadorPath)(object)LHF.A(path);
                    copied = QIH.A(points);
                    if ((int)ZIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11376))) == JNE.A(11380))
                    {
                        IxtadorPolyline segment = (IxtadorPolyline)(object)dud(result, YIH.A(UIH.A(result)) - JNE.A(11384));
                        // RIH.A runs at UBF.A minus a JNE.A value, and SIH.A is applied only after
                        // it.
                        RIH.A(copied, UBF.A(copied) - JNE.A(11388));
                        SIH.A(copied);
                        ZHH.A(QAF.A(segment), copied);
                        WIH.A(XIH.A(UIH.A(result), YIH.A(UIH.A(result)) - JNE.A(11392)), segment);
                    }
                    else
                    {
                        VAF.A(subpathPoints, VJF.A(lastStart));
                        RIH.A(copied, UBF.A(copied) - JNE.A(11396));
                        SIH.A(copied);
                        ZHH.A(subpathPoints, copied);
                        PolylineSubpath subpath = VIH.A(subpathPoints);
                        TIH.A(UIH.A(result), subpath);
                    }
                }
            }
        }

        // Null here means the gate failed, lineType matched no branch, or option matched none of
        // the three tests in its branch.
        return result;
    }
}
