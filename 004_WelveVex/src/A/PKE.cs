/*
 * Joins two shapes into one result shape, choosing the join overload first by the kind of the
 * first shape and then by the kind of the second. It also moves LaserParameters values between two
 * per-end slots, ICH.A(VDH.A(context)) and HCH.A(VDH.A(context)), and a working object,
 * UDH.A(context), all reached through one shared DKE context. The mode value says which ends meet,
 * and the overload that swaps its arguments also swaps the two slots and remaps the mode, so each
 * slot stays tied to its shape. Flag pairs passed by ref are reset through C after each use.
 * Shapes and layers are tested against the same XME.A(3005) key to decide whether shapes in
 * different composite indexes may still be joined.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace A
{
    internal sealed partial class PKE
    {
        /// <summary>
        /// The private constructor stops callers from creating instances, so the class is used only
        /// through its static members.
        /// </summary>
        private PKE()
        {
        }

        /// <summary>
        /// Moves six values from source into target: two under XCH.A and four under PCH.A, each
        /// read from the source sub-object and written to the matching target sub-object. The SCH
        /// value is the only one passed through WNE.A before it is stored.
        /// </summary>
        private static void A(DKE target, DKE source)
        {
            YCH.A(XCH.A(target), ZCH.A(XCH.A(source)));
            VCH.A(XCH.A(target), WCH.A(XCH.A(source)));
            TCH.A(PCH.A(target), UCH.A(PCH.A(source)));
            SBH.B(PCH.A(target), WNE.A(SCH.A(PCH.A(source))));
            QCH.A(PCH.A(target), RCH.A(PCH.A(source)));
            NCH.A(PCH.A(target), OCH.A(PCH.A(source)));
        }

        /// <summary>
        /// Makes one call on each of the four sub-objects that B(source, ..., target) compares and
        /// fills: GDH.A, FDH.A, DDH.A under XCH.A, and BDH.A under PCH.A.
        /// </summary>
        private static void A(DKE context)
        {
            YPG.A(GDH.A(context));
            EDH.A(FDH.A(context));
            CDH.A(DDH.A(XCH.A(context)));
            ADH.A(BDH.A(PCH.A(context)));
        }

        /// <summary>
        /// Wraps the shape in a new FKE entry, stamps the current flag pair on it and appends it to
        /// entries. The flags are read into the entry before C resets them; swapping those steps
        /// would store the reset values. Clearing extender afterwards means the caller's next entry
        /// starts with no extender.
        /// </summary>
        private static void A(IxtadorShape shape, ref IPropertyExtender extender, ref bool firstFlag, ref bool secondFlag, IList<FKE> entries)
        {
            FKE entry = new FKE(shape);
            OBF.A(shape, KDH.A(extender));
            JDH.A(entry, firstFlag);
            IDH.A(entry, secondFlag);
            HDH.A(entries, entry);
            C(ref firstFlag, ref secondFlag);
            extender = null;
        }

        /// <summary>
        /// Fills target from source in two independent halves, the DDH value under XCH and the BDH
        /// value under PCH. Each half whose source value passes its YME threshold raises its ref
        /// flag. It copies into target only while the target value is still 0, so a value the
        /// target already holds is never overwritten.
        /// </summary>
        private static void B(DKE source, ref bool hasFirst, ref bool hasSecond, DKE target)
        {
            if (ODH.A(DDH.A(XCH.A(source))) > YME.A(8636))
            {
                hasFirst = YME.A(8640) != 0;
                // Example: if the source DDH value passes the threshold but the target's is
                // already nonzero, hasFirst is still set and the target keeps its own value.
                if (ODH.A(DDH.A(XCH.A(target))) == 0L)
                {
                    RDH.A(DDH.A(XCH.A(target)), SDH.A(DDH.A(XCH.A(source)), YME.A(8644)));
                }
            }
            if (NDH.A(BDH.A(PCH.A(source))) > YME.A(8648))
            {
                hasSecond = YME.A(8652) != 0;
                if (NDH.A(BDH.A(PCH.A(target))) == 0L)
                {
                    PDH.A(BDH.A(PCH.A(target)), QDH.A(BDH.A(PCH.A(source)), YME.A(8656)));
                }
            }
            // The FDH and GDH parts are copied when either half passes its threshold. These
            // thresholds come from their own YME entries, so this test can differ from the two
            // above.
            if (ODH.A(DDH.A(XCH.A(source))) > YME.A(8660) || NDH.A(BDH.A(PCH.A(source))) > YME.A(8664))
            {
                MDH.A(FDH.A(target), FDH.A(source));
                LDH.A(GDH.A(target), GDH.A(source));
            }
        }

        /// <summary>
        /// Shared reset for a flag pair: both flags are set from fixed YME entries. It is used
        /// after an entry is recorded and after the context flag is set.
        /// </summary>
        private static void C(ref bool firstFlag, ref bool secondFlag)
        {
            firstFlag = YME.A(8668) != 0;
            secondFlag = YME.A(8672) != 0;
        }

        /// <summary>
        /// Sets the TDH flag on the context's UDH object and then resets the caller's flag pair.
        /// </summary>
        private static void B(DKE context, ref bool firstFlag, ref bool secondFlag)
        {
            TDH.A(UDH.A(context), YME.A(8676) != 0);
            C(ref firstFlag, ref secondFlag);
        }

        /// <summary>
        /// A null shape returns at once and leaves the context untouched. Otherwise each mode
        /// branch loads one value from each end slot into the UDH object and takes the other value
        /// of the same slot as a LaserParameters candidate. Example: in the first branch, UDH's M
        /// gets ICH's L and UDH's L gets HCH's L, while the candidates are ICH's M and HCH's M. In
        /// every branch the pair stored and the pair taken are complementary within each slot.
        /// </summary>
        private static void A(IxtadorShape shape, DKE context, LKE mode, bool keepState)
        {
            if (shape == null)
            {
                return;
            }
            // Both candidates start as null, so a mode that matches no branch leaves them null.
            // That skips the comparison and the store below and passes null on to the
            // three-argument overload.
            LaserParameters laserParameters = null;
            LaserParameters laserParameters2 = null;
            if (mode == 0)
            {
                TDH.A(UDH.A(context), YME.A(8680) != 0);
                MCH.A(UDH.A(context)).A(LCH.A(ICH.A(VDH.A(context))));
                LCH.A(UDH.A(context)).A(LCH.A(HCH.A(VDH.A(context))));
                laserParameters = CCH.A(MCH.A(ICH.A(VDH.A(context))));
                laserParameters2 = CCH.A(MCH.A(HCH.A(VDH.A(context))));
            }
            else if ((int)mode == YME.A(8684))
            {
                TDH.A(UDH.A(context), YME.A(8688) != 0);
                MCH.A(UDH.A(context)).A(LCH.A(ICH.A(VDH.A(context))));
                LCH.A(UDH.A(context)).A(MCH.A(HCH.A(VDH.A(context))));
                laserParameters = CCH.A(MCH.A(ICH.A(VDH.A(context))));
                laserParameters2 = CCH.A(LCH.A(HCH.A(VDH.A(context))));
            }
            else if ((int)mode == YME.A(8692))
            {
                TDH.A(UDH.A(context), YME.A(8696) != 0);
                MCH.A(UDH.A(context)).A(MCH.A(ICH.A(VDH.A(context))));
                LCH.A(UDH.A(context)).A(LCH.A(HCH.A(VDH.A(context))));
                laserParameters = CCH.A(LCH.A(ICH.A(VDH.A(context))));
                laserParameters2 = CCH.A(MCH.A(HCH.A(VDH.A(context))));
            }
            else if ((int)mode == YME.A(8700))
            {
                TDH.A(UDH.A(context), YME.A(8704) != 0);
                MCH.A(UDH.A(context)).A(MCH.A(ICH.A(VDH.A(context))));
                LCH.A(UDH.A(context)).A(MCH.A(HCH.A(VDH.A(context))));
                laserParameters = CCH.A(LCH.A(ICH.A(VDH.A(context))));
                laserParameters2 = CCH.A(LCH.A(HCH.A(VDH.A(context))));
            }
            // When both candidates exist, BJE.drg decides the flag; otherwise the flag keeps its
            // YME default.
            var point = PCH.A(context);
            bool flag = YME.A(8708) != 0;
            if (laserParameters != null && laserParameters2 != null)
            {
                flag = BJE.drg(laserParameters, laserParameters2);
            }
            LaserParameters laserParameters3 = laserParameters;
            // The first candidate is written into the PCH point's BDH value only when the flag is
            // false and that value is still 0, so an existing value is kept.
            if (!flag && laserParameters3 != null && NDH.A(BDH.A(point)) == 0L)
            {
                PDH.A(BDH.A(point), WNE.A(laserParameters3));
            }
            // Whichever branch ran, the first candidate (possibly null) and keepState go to the
            // three-argument overload.
            A(shape, laserParameters3, keepState);
        }

        /// <summary>
        /// Join entry point. If both shapes are null the result is null. If only one is null, WDH.A
        /// of the other is returned, so a single shape yields a result without any join logic. The
        /// third parameter is not read.
        /// </summary>
        private static IxtadorShape A(IxtadorShape first, IxtadorShape second, bool unused, ref LKE mode, float tolerance, ClosingOption closing, DKE context)
        {
            if (first == null && second == null)
            {
                return null;
            }
            if (first == null)
            {
                return WDH.A(second);
            }
            if (second == null)
            {
                return WDH.A(first);
            }
            IxtadorShape result = null;

            // VAF.A(first) minus a YME offset gives the case number that picks the first shape's
            // type. A kind with no case, such as offset 3, falls through and returns null.
            switch ((int)VAF.A(first) - YME.A(8712))
            {
                case 2:
                    result = A((IxtadorLine) first, second, mode, tolerance, closing, context);
                    break;
                case 0:
                    // Only the polyline overload takes mode by ref, because it can remap the mode
                    // when it swaps arguments, and the caller must see that change.
                    result = A((IxtadorPolyline) first, second, ref mode, tolerance, closing, context);
                    break;
                case 1:
                    result = A((IxtadorEllipticalArc) first, second, mode, tolerance, closing, context);
                    break;
                case 5:
                    result = A((IxtadorBezierPath) first, second, mode, closing, context);
                    break;
                case 4:
                    result = A((IxtadorPath) first, second, mode, tolerance, closing, context);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Checks a shape list against the composite index of one reference element, taken at the
        /// YME index. Lists not longer than the YME threshold return the default result. A
        /// reference that passes the shape test gets its own fixed result, and a reference with no
        /// composite index keeps the default.
        /// </summary>
        private static bool A(IList<IxtadorShape> shapes, BKE context)
        {
            bool result = YME.A(8716) != 0;
            if (WBF.A(shapes) > YME.A(8720))
            {
                IxtadorShape ixtadorShape = VBF.A(shapes, YME.A(8724));
                if (!A(ixtadorShape))
                {
                    ShapeCompositeIndexSearcher ixtadorElementCompositeIndexSearcher = ZDH.A(AEH.A(OCH.A(context)));
                    CompositeIndex compositeIndex = YDH.A(ixtadorElementCompositeIndexSearcher, ixtadorShape);
                    if (compositeIndex != null)
                    {
                        int x = XDH.A(compositeIndex);
                        // Inside the non-passing branch every path ends in continue or break, so
                        // the assignment after it runs only for the first item that passes the
                        // shape test. Items with no index, or with the same index as the
                        // reference, are skipped. The first item with a different index sets the
                        // result and stops the loop.
                        foreach (IxtadorShape item in shapes)
                        {
                            if (!A(item))
                            {
                                CompositeIndex compositeIndex2 = YDH.A(ixtadorElementCompositeIndexSearcher, item);
                                if (compositeIndex2 == null)
                                {
                                    continue;
                                }
                                int y = XDH.A(compositeIndex2);
                                if (x == y)
                                {
                                    continue;
                                }
                                result = YME.A(8728) != 0;
                                break;
                            }
                            result = YME.A(8732) != 0;
                            break;
                        }
                    }
                }
                else
                {
                    result = YME.A(8736) != 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the ref found flag. Once found is true it stays true, so callers can call this
        /// over many pairs and keep the first hit.
        /// </summary>
        private static void A(ref bool found, IxtadorShape first, IxtadorShape second, BKE context)
        {
            if (found)
            {
                return;
            }
            // If either shape passes the shape test, found is set at once without any index
            // lookup.
            if (!A(first) && !A(second))
            {
                // Without the UCH.A condition or a non-null OCH.A(context), the index lookups
                // below are skipped and found is left as it is.
                if (!UCH.A(context) || OCH.A(context) == null)
                {
                    return;
                }
                CompositeIndex compositeIndex = YDH.A(ZDH.A(AEH.A(OCH.A(context))), first);
                CompositeIndex compositeIndex2 = YDH.A(ZDH.A(AEH.A(OCH.A(context))), second);
                if (compositeIndex == null || compositeIndex2 == null)
                {
                    return;
                }
                // Shapes with the same composite index, or a shape with no index, never set found
                // here. Only a pair in different indexes where at least one layer passes the layer
                // test does.
                if (XDH.A(compositeIndex) == XDH.A(compositeIndex2))
                {
                    return;
                }
                if (A(XDH.A(compositeIndex), context) || A(XDH.A(compositeIndex2), context))
                {
                    found = YME.A(8740) != 0;
                }
            }
            else
            {
                found = YME.A(8744) != 0;
            }
        }

        /// <summary>
        /// Shape test: true only when the shape's CBF.A value exists and DBF.A matches it against
        /// XME.A(3005). The layer test below uses the same key, so shapes and layers are judged by
        /// one rule.
        /// </summary>
        private static bool A(IxtadorShape shape)
        {
            if (CBF.A(shape) != null && DBF.A(CBF.A(shape), XME.A(3005)))
            {
                return YME.A(8748) != 0;
            }
            return YME.A(8752) != 0;
        }

        /// <summary>
        /// Looks up the layer by index through ACF.A and applies the same XME.A(3005) test to
        /// QBF.A(layer). The caller A(ref found, ...) checks OCH.A(context) for null before
        /// calling.
        /// </summary>
        private static bool A(int layerIndex, BKE context)
        {
            IxtadorLayer ixtadorLayer = ACF.A(BEH.A(AEH.A(OCH.A(context))), layerIndex);
            if (QBF.A(ixtadorLayer) != null && DBF.A(QBF.A(ixtadorLayer), XME.A(3005)))
            {
                return YME.A(8756) != 0;
            }
            return YME.A(8760) != 0;
        }

        /// <summary>
        /// Fills the two end slots for a two-shape join. Unless recompute is set and CEH.A finds
        /// the UDH object usable, the ICH slot is loaded from UDH. Otherwise it is computed from
        /// the first shape, with the same value written to both its M and L parts.
        /// </summary>
        private static void A(IxtadorShape first, IxtadorShape second, bool recompute, DKE context)
        {

            if (!recompute && CEH.A(UDH.A(context)))
            {
                ICH.A(VDH.A(context)).A(UDH.A(context));
            }
            else
            {
                LaserParameters point = WNE.A(A(first, PCH.A(context)));
                BCH.B(MCH.A(ICH.A(VDH.A(context))), point);
                BCH.B(LCH.A(ICH.A(VDH.A(context))), point);
            }
            // The HCH slot is always recomputed from the second shape, whatever recompute says.
            LaserParameters point2 = WNE.A(A(second, PCH.A(context)));
            BCH.B(MCH.A(HCH.A(VDH.A(context))), point2);
            BCH.B(LCH.A(HCH.A(VDH.A(context))), point2);
        }

        /// <summary>
        /// Single-shape version. Only for the one ClosingOption picked by the YME entry are both
        /// slots filled, either reused from UDH or recomputed from the shape. Every other option
        /// writes null into all four parts.
        /// </summary>
        private static void A(IxtadorShape shape, bool recompute, ClosingOption closing, DKE context)
        {

            if ((int)closing == YME.A(8764))
            {
                if (!recompute && CEH.A(UDH.A(context)))
                {
                    ICH.A(VDH.A(context)).A(UDH.A(context));
                    HCH.A(VDH.A(context)).A(UDH.A(context));
                }
                else
                {
                    LaserParameters point = WNE.A(A(shape, PCH.A(context)));
                    BCH.B(MCH.A(ICH.A(VDH.A(context))), point);
                    BCH.B(LCH.A(ICH.A(VDH.A(context))), point);
                    BCH.B(MCH.A(HCH.A(VDH.A(context))), point);
                    BCH.B(LCH.A(HCH.A(VDH.A(context))), point);
                }
            }
            else
            {
                BCH.B(MCH.A(ICH.A(VDH.A(context))), null);
                BCH.B(LCH.A(ICH.A(VDH.A(context))), null);
                BCH.B(MCH.A(HCH.A(VDH.A(context))), null);
                BCH.B(LCH.A(HCH.A(VDH.A(context))), null);
            }
        }

        /// <summary>
        /// Swaps the contents of the two end slots through a temporary IKE. ICH must be copied out
        /// before HCH overwrites it, or both slots would end up holding HCH's data. Contents are
        /// copied with A rather than swapping the slot objects themselves.
        /// </summary>
        private static void C(DKE context)
        {
            IKE swap = new IKE();
            swap.A(ICH.A(VDH.A(context)));
            ICH.A(VDH.A(context)).A(HCH.A(VDH.A(context)));
            HCH.A(VDH.A(context)).A(swap);
        }

        /// <summary>
        /// Polyline-first dispatch on the second shape's kind. For a line, the arguments are
        /// reversed so the line overload can handle the pair; the slots are swapped and the mode is
        /// remapped through E first, so they describe the reversed order. Kinds with no case return
        /// null.
        /// </summary>
        private static IxtadorShape A(IxtadorPolyline polyline, IxtadorShape other, ref LKE mode, float tolerance, ClosingOption closing, DKE context)
        {
            switch ((int)VAF.A(other) - YME.A(8768))
            {
                default:
                    return null;
                case 2:
                    C(context);
                    mode = E(mode);
                    return A((IxtadorLine) other, polyline, mode, tolerance, closing, context);
                case 0:
                    return A(polyline, (IxtadorPolyline) other, mode, tolerance, closing, context);
                case 1:
                    return A(polyline, (IxtadorEllipticalArc) other, mode, tolerance, closing, context);
                case 5:
                    return A(polyline, (IxtadorBezierPath) other, mode, closing, context);
                case 4:
                    return A(polyline, (IxtadorPath) other, mode, tolerance, closing, context);
            }
        }

        /// <summary>
        /// Joins two polylines. It needs the first polyline's point count above both YME limits and
        /// CDF.A false for both shapes; otherwise it returns null.
        /// </summary>
        private static IxtadorShape A(IxtadorPolyline first, IxtadorPolyline second, LKE mode, float tolerance, ClosingOption closing, DKE context)
        {
            if (LBF.A(IAF.A(first)) > YME.A(8772) && LBF.A(IAF.A(first)) > YME.A(8776) && !CDF.A(first) && !CDF.A(second))
            {
                // The four endpoints are the first and last points of each list, and num to num4
                // hold their distances: start-start, start-end, end-start and end-end. Each mode
                // branch checks only the distance for the pair of ends it joins.
                IxtadorPoint ixtadorPoint = HAF.A(IAF.A(first), YME.A(8780));
                IxtadorPoint ixtadorPoint2 = HAF.A(IAF.A(first), LBF.A(IAF.A(first)) - YME.A(8784));
                IxtadorPoint ixtadorPoint3 = HAF.A(IAF.A(second), YME.A(8788));
                IxtadorPoint ixtadorPoint4 = HAF.A(IAF.A(second), LBF.A(IAF.A(second)) - YME.A(8792));
                float num = DHF.A(ixtadorPoint, ixtadorPoint3);
                float num2 = DHF.A(ixtadorPoint, ixtadorPoint4);
                float num3 = DHF.A(ixtadorPoint2, ixtadorPoint3);
                float num4 = DHF.A(ixtadorPoint2, ixtadorPoint4);
                IxtadorPolyline ixtadorPolyline = null;
                // Each mode repeats one closing pattern. One option tries the five-argument
                // overload with a KKE value. A second option, or a third option when that attempt
                // returned null, builds a new polyline by concatenation. A fourth option
                // concatenates too, but always applies FEH.A at the seam.
                if (mode == 0)
                {
                    if ((int)closing == YME.A(8796))
                    {
                        ixtadorPolyline = A(first, second, tolerance, context, (KKE)YME.A(8800));
                    }
                    if ((int)closing == YME.A(8804) || (ixtadorPolyline == null && (int)closing == YME.A(8808)))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8812));
                        // Mode 0 reverses the first polyline's points through GEH and appends the
                        // second's points, so the two start points meet.
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        GEH.A(IAF.A(ixtadorPolyline));
                        // FEH.A is applied at the last index of the reversed first list only when
                        // the start-start distance equals the YME.drl value.
                        if (num == YME.drl(8816))
                        {
                            FEH.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - YME.A(8820));
                        }
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(second)));
                    }
                    else if ((int)closing == YME.A(8824))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8828));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        GEH.A(IAF.A(ixtadorPolyline));
                        FEH.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - YME.A(8832));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(second)));
                    }
                }
                else if ((int)mode == YME.A(8836))
                {
                    // This mode reverses both point lists before appending, so the first's start
                    // meets the second's end, and the start-end distance num2 is the one tested.
                    if ((int)closing == YME.A(8840))
                    {
                        ixtadorPolyline = A(first, second, tolerance, context, (KKE)YME.A(8844));
                    }
                    if ((int)closing == YME.A(8848) || (ixtadorPolyline == null && (int)closing == YME.A(8852)))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8856));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        GEH.A(IAF.A(ixtadorPolyline));
                        if (num2 == YME.drl(8860))
                        {
                            FEH.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - YME.A(8864));
                        }
                        // The second list is reversed as its own list before it is appended, after
                        // any FEH.A at the seam.
                        List<IxtadorPoint> list = EEH.A(IAF.A(second));
                        GEH.A(list);
                        LDH.A(IAF.A(ixtadorPolyline), list);
                    }
                    else if ((int)closing == YME.A(8868))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8872));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        GEH.A(IAF.A(ixtadorPolyline));
                        FEH.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - YME.A(8876));
                        List<IxtadorPoint> list2 = EEH.A(IAF.A(second));
                        GEH.A(list2);
                        LDH.A(IAF.A(ixtadorPolyline), list2);
                    }
                }
                else if ((int)mode == YME.A(8880))
                {
                    // This mode keeps both lists in order, so the first's end meets the second's
                    // start and num3 is tested. No reversal takes place here.
                    if ((int)closing == YME.A(8884))
                    {
                        ixtadorPolyline = A(first, second, tolerance, context, (KKE)YME.A(8888));
                    }
                    if ((int)closing == YME.A(8892) || (ixtadorPolyline == null && (int)closing == YME.A(8896)))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8900));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        if (num3 == YME.drl(8904))
                        {
                            FEH.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - YME.A(8908));
                        }
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(second)));
                    }
                    else if ((int)closing == YME.A(8912))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8916));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        FEH.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - YME.A(8920));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(second)));
                    }
                }
                else if ((int)mode == YME.A(8924))
                {
                    // This mode reverses the first list and inserts the second list's points at
                    // the YME index instead of appending them, and tests the end-end distance
                    // num4.
                    if ((int)closing == YME.A(8928))
                    {
                        ixtadorPolyline = A(first, second, tolerance, context, (KKE)YME.A(8932));
                    }
                    if ((int)closing == YME.A(8936) || (ixtadorPolyline == null && (int)closing == YME.A(8940)))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8944));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        GEH.A(IAF.A(ixtadorPolyline));
                        // Here FEH.A takes the fixed YME index rather than the last index,
                        // matching the insert position below.
                        if (num4 == YME.drl(8948))
                        {
                            FEH.A(IAF.A(ixtadorPolyline), YME.A(8952));
                        }
                        DEH.A(IAF.A(ixtadorPolyline), YME.A(8956), EEH.A(IAF.A(second)));
                    }
                    else if ((int)closing == YME.A(8960))
                    {
                        ixtadorPolyline = (IxtadorPolyline) PAF.A((IxtadorShapeType)YME.A(8964));
                        LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(first)));
                        GEH.A(IAF.A(ixtadorPolyline));
                        FEH.A(IAF.A(ixtadorPolyline), YME.A(8968));
                        DEH.A(IAF.A(ixtadorPolyline), YME.A(8972), EEH.A(IAF.A(second)));
                    }
                }
                // Null reaches the caller here when the mode or closing option matches no branch,
                // or when the five-argument attempt failed for an option with no fallback.
                return ixtadorPolyline;
            }
            return null;
        }

        /// <summary>
        /// Joins a polyline into a copy of the path. It requires the path's subpath count and the
        /// polyline's point count to be above their YME limits; otherwise it returns null and the
        /// path is not copied.
        /// </summary>
        private static IxtadorShape A(IxtadorPolyline polyline, IxtadorPath path, LKE mode, float tolerance, ClosingOption closing, DKE context)
        {
            List<IxtadorPoint> list = IAF.A(polyline);
            IxtadorPath ixtadorPath = null;
            // list2 is a scratch list for building a new subpath, and at most one branch fills it
            // per call.
            List<IxtadorPoint> list2 = AIF.A();
            if (MEH.A(IEH.A(path)) > YME.A(8976) && LBF.A(list) > YME.A(8980))
            {
                // ixtadorPoint comes from HSG.A(path) and ixtadorPoint2 from QEH.A of the last
                // subpath. The front-joining modes use the first point and the end-joining modes
                // use the second, as the bridge point of a new subpath.
                IxtadorPoint ixtadorPoint = HSG.A(path);
                IxtadorPoint ixtadorPoint2 = QEH.A(LEH.A(IEH.A(path), MEH.A(IEH.A(path)) - YME.A(8984)));
                if (mode == 0)
                {
                    // The B attempt and the concatenation are separate else-if branches here, so a
                    // null from B is returned unchanged. In the next condition the null test is
                    // true whenever it is reached.
                    if ((int)closing == YME.A(8988))
                    {
                        ixtadorPath = B(polyline, path, tolerance, context, (KKE)YME.A(8992));
                    }
                    else if ((int)closing == YME.A(8996) || (ixtadorPath == null && (int)closing == YME.A(9000)))
                    {
                        // WDH.A(path) is assigned as the result, so the changes below go to that
                        // path.
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list3 = EEH.A(list);
                        // When the front subpath's NEH value is 0, the reversed polyline points
                        // are merged into that subpath and written back with KEH. Otherwise a new
                        // subpath is built from the reversed points followed by ixtadorPoint and
                        // inserted at the front. In both cases OEH.A resets the path to the first
                        // point of the changed points.
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9004))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline) dsf(ixtadorPath, YME.A(9008));
                            GEH.A(list3);
                            DEH.A(IAF.A(ixtadorPolyline), YME.A(9012), list3);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9016)), ixtadorPolyline);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline), YME.A(9020))));
                        }
                        else
                        {
                            GEH.A(list3);
                            LDH.A(list2, list3);
                            NAF.A(list2, XGF.A(ixtadorPoint));
                            PolylineSubpath item = JEH.A(list2);
                            PEH.A(IEH.A(ixtadorPath), YME.A(9024), item);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(list2, YME.A(9028))));
                        }
                    }
                    else if ((int)closing == YME.A(9032))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        // Same as the branch above, except that FEH.A is applied at a fixed YME
                        // index of the copied points before they are reversed.
                        List<IxtadorPoint> list4 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9036))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline2 = (IxtadorPolyline) dsf(ixtadorPath, YME.A(9040));
                            FEH.A(list4, YME.A(9044));
                            GEH.A(list4);
                            DEH.A(IAF.A(ixtadorPolyline2), YME.A(9048), list4);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9052)), ixtadorPolyline2);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline2), YME.A(9056))));
                        }
                        else
                        {
                            FEH.A(list4, YME.A(9060));
                            GEH.A(list4);
                            LDH.A(list2, list4);
                            NAF.A(list2, XGF.A(ixtadorPoint));
                            PolylineSubpath item2 = JEH.A(list2);
                            PEH.A(IEH.A(ixtadorPath), YME.A(9064), item2);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(list2, YME.A(9068))));
                        }
                    }
                }
                else if ((int)mode == YME.A(9072))
                {
                    // This mode joins at the path's end. The last subpath is found as count minus
                    // a YME offset. The points are either appended in order to that subpath, or
                    // placed after ixtadorPoint2 in a new subpath added with HEH. The start point
                    // is left unchanged.
                    if ((int)closing == YME.A(9076))
                    {
                        ixtadorPath = B(polyline, path, tolerance, context, (KKE)YME.A(9080));
                    }
                    else if ((int)closing == YME.A(9084) || (ixtadorPath == null && (int)closing == YME.A(9088)))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list5 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9092))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline3 = (IxtadorPolyline) dsf(ixtadorPath, MEH.A(IEH.A(ixtadorPath)) - YME.A(9096));
                            LDH.A(IAF.A(ixtadorPolyline3), list5);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9100)), ixtadorPolyline3);
                        }
                        else
                        {
                            NAF.A(list2, XGF.A(ixtadorPoint2));
                            LDH.A(list2, list5);
                            PolylineSubpath item3 = JEH.A(list2);
                            HEH.A(IEH.A(ixtadorPath), item3);
                        }
                    }
                    else if ((int)closing == YME.A(9104))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list6 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9108))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline4 = (IxtadorPolyline) dsf(ixtadorPath, MEH.A(IEH.A(ixtadorPath)) - YME.A(9112));
                            FEH.A(list6, YME.A(9116));
                            LDH.A(IAF.A(ixtadorPolyline4), list6);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9120)), ixtadorPolyline4);
                        }
                        else
                        {
                            NAF.A(list2, XGF.A(ixtadorPoint2));
                            // FEH.A is applied to the points before they are appended, and
                            // ixtadorPoint2 is already the first item of list2.
                            FEH.A(list6, YME.A(9124));
                            LDH.A(list2, list6);
                            PolylineSubpath item4 = JEH.A(list2);
                            HEH.A(IEH.A(ixtadorPath), item4);
                        }
                    }
                }
                else if ((int)mode == YME.A(9128))
                {
                    // This mode joins at the front like mode 0, but without reversing the polyline
                    // points, so the polyline is added in its own order.
                    if ((int)closing == YME.A(9132))
                    {
                        ixtadorPath = B(polyline, path, tolerance, context, (KKE)YME.A(9136));
                    }
                    else if ((int)closing == YME.A(9140) || (ixtadorPath == null && (int)closing == YME.A(9144)))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list7 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9148))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline5 = (IxtadorPolyline) dsf(ixtadorPath, YME.A(9152));
                            DEH.A(IAF.A(ixtadorPolyline5), YME.A(9156), list7);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9160)), ixtadorPolyline5);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline5), YME.A(9164))));
                        }
                        else
                        {
                            LDH.A(list2, list7);
                            NAF.A(list2, XGF.A(ixtadorPoint));
                            PolylineSubpath item5 = JEH.A(list2);
                            PEH.A(IEH.A(ixtadorPath), YME.A(9168), item5);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(list2, YME.A(9172))));
                        }
                    }
                    else if ((int)closing == YME.A(9176))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list8 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9180))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline6 = (IxtadorPolyline) dsf(ixtadorPath, YME.A(9184));
                            // FEH.A takes the last index of the copied points here, before they
                            // are inserted at the front.
                            FEH.A(list8, LBF.A(list8) - YME.A(9188));
                            DEH.A(IAF.A(ixtadorPolyline6), YME.A(9192), list8);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(9196)), ixtadorPolyline6);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline6), YME.A(9200))));
                        }
                        else
                        {
                            FEH.A(list8, LBF.A(list8) - YME.A(9204));
                            LDH.A(list2, list8);
                            NAF.A(list2, XGF.A(ixtadorPoint));
                            PolylineSubpath item6 = JEH.A(list2);
                            PEH.A(IEH.A(ixtadorPath), YME.A(9208), item6);
                            OEH.A(ixtadorPath, XGF.A(HAF.A(list2, YME.A(9212))));
                        }
                    }
                }
                else if ((int)mode == YME.A(9216))
                {
                    // This mode joins at the path's end like the earlier end mode, but reverses
                    // the polyline points first through GEH.
                    if ((int)closing == YME.A(9220))
                    {
                        ixtadorPath = B(polyline, path, tolerance, context, (KKE)YME.A(9224));
                    }
                    else if ((int)closing == YME.A(9228) || (ixtadorPath == null && (int)closing == YME.A(9232)))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list9 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9236))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline7 = (IxtadorPolyline) dsf(ixtadorPath, MEH.A(IEH.A(ixtadorPath)) - YME.A(9240));
                            GEH.A(list9);
                            LDH.A(IAF.A(ixtadorPolyline7), list9);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9244)), ixtadorPolyline7);
                        }
                        else
                        {
                            NAF.A(list2, XGF.A(ixtadorPoint2));
                            GEH.A(list9);
                            LDH.A(list2, list9);
                            PolylineSubpath item7 = JEH.A(list2);
                            HEH.A(IEH.A(ixtadorPath), item7);
                        }
                    }
                    else if ((int)closing == YME.A(9248))
                    {
                        ixtadorPath = (IxtadorPath) WDH.A(path);
                        List<IxtadorPoint> list10 = EEH.A(list);
                        if (NEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9252))) == 0)
                        {
                            IxtadorPolyline ixtadorPolyline8 = (IxtadorPolyline) dsf(ixtadorPath, MEH.A(IEH.A(ixtadorPath)) - YME.A(9256));
                            // The last index gets FEH.A before the reversal, so it acts on the
                            // polyline's original last point.
                            FEH.A(list10, LBF.A(list10) - YME.A(9260));
                            GEH.A(list10);
                            LDH.A(IAF.A(ixtadorPolyline8), list10);
                            KEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - YME.A(9264)), ixtadorPolyline8);
                        }
                        else
                        {
                            NAF.A(list2, XGF.A(ixtadorPoint2));
                            FEH.A(list10, LBF.A(list10) - YME.A(9268));
                            GEH.A(list10);
                            LDH.A(list2, list10);
                            PolylineSubpath item8 = JEH.A(list2);
                            HEH.A(IEH.A(ixtadorPath), item8);
                        }
                    }
                }
            }
            // Null is returned when the size checks fail, when no mode or closing branch matches,
            // or when B returned null.
            return ixtadorPath;
        }
    }
}
