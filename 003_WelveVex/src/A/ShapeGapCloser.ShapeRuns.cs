/*
 * Joins open shapes end to end across small gaps, and separately turns native line and dot
 * callbacks into transformed shapes. JoinShapes drives the joining. BuildEndpointTree splits the
 * input between a TwoDTree of endpoint elements and a list of the rest. A chain walk then asks
 * FindClosestShape for the nearest qualifying endpoint at each end of the current shape, hands the
 * pair to JoinTwoShapes or else tries ShapeGapCloser.A, and carries one QC state object through
 * the helpers that read and update laser information. NativeTextShapeCollector accumulates Line
 * and Dot shapes, keeps the unmanaged font buffers it loads, and frees them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using A;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
namespace A
{
    internal sealed partial class ShapeGapCloser
    {
        /// <summary>
        /// Returns a TwoDTree holding a start element and an end element for each shape whose
        /// elements were inserted, and appends every input shape to exactly one of otherShapes or
        /// treeShapes. Elements are built only for shapes that IsJoinable accepts and for which
        /// IPD.A returns true. Which list a shape goes to depends on addedToTree, which is reset
        /// from a constant at the top of each iteration and set again only after that shape's two
        /// elements are inserted.
        /// </summary>
        private static TwoDTree BuildEndpointTree(IEnumerable<IxtadorShape> shapes, IList<IxtadorShape> otherShapes, IList<IxtadorShape> treeShapes)
        {
            TwoDTree tree = default;
            // Both points are allocated once and passed to IPD.A for every shape. Elements built
            // from them do not alias them, because TreeElement copies DM.A and CM.A of the point
            // into its own float fields when constructed.
            IxtadorPoint startPoint = default, endPoint = default;
            bool addedToTree = default;
            IEnumerator<IxtadorShape> enumerator = default;
            IxtadorShape shape = default;
            TreeElement startElement = default, endElement = default;
            try
            {
                tree = JPD.A();
                startPoint = RW.A();
                endPoint = RW.A();
                enumerator = YX.A(shapes);
                try
                {
                    while (KM.A(enumerator))
                    {
                        shape = XX.A(enumerator);
                        // Resetting here keeps the previous shape's value of addedToTree from
                        // deciding where this shape is routed.
                        addedToTree = RI.A(26888) != 0;
                        if (IsJoinable(shape))
                        {
                            if (IPD.A(shape, startPoint, endPoint))
                            {
                                // HPD.A is called with the two elements in both orders before
                                // either is inserted, so by the time GPD.A adds them to the tree
                                // each already refers to the other.
                                startElement = new TreeElement(startPoint, shape, (PointType)RI.A(26892));
                                endElement = new TreeElement(endPoint, shape, (PointType)RI.A(26896));
                                HPD.A(startElement, endElement);
                                HPD.A(endElement, startElement);
                                GPD.A(tree, startElement);
                                GPD.A(tree, endElement);
                                addedToTree = RI.A(26900) != 0;
                            }
                        }
                        // Routing happens after the joinability check, so a shape rejected there
                        // still lands in one of the two lists rather than being dropped.
                        if (!addedToTree)
                        {
                            FPD.A(otherShapes, shape);
                        }
                        else
                        {
                            FPD.A(treeShapes, shape);
                        }
                    }
                }
                finally
                {
                    // The finally block runs whether or not the loop throws, and passes the
                    // enumerator to JM.A only when YX.A actually produced one.
                    if (enumerator != null)
                    {
                        JM.A(enumerator);
                    }
                }
                return tree;
            }
            catch (Exception ex)
            {
                // On failure every argument and local is gathered into one array for QJ.A. The
                // bare throw then rethrows the same exception with its original stack trace, so
                // callers see the failure unchanged.
                object[] state = new object[RI.A(26904)];
                state[RI.A(26908)] = shapes;
                state[RI.A(26912)] = otherShapes;
                state[RI.A(26916)] = treeShapes;
                state[RI.A(26920)] = tree;
                state[RI.A(26924)] = startPoint;
                state[RI.A(26928)] = endPoint;
                state[RI.A(26932)] = addedToTree;
                state[RI.A(26936)] = enumerator;
                state[RI.A(26940)] = shape;
                state[RI.A(26944)] = startElement;
                state[RI.A(26948)] = endElement;
                QJ.A(ex, state);
                throw;
            }
        }
        /// <summary>
        /// Decides from the shape's type whether it may enter the endpoint tree. The type from
        /// XAB.A is shifted by a constant and switched on. Offsets 0, 1, 2, 4 and 5 each compute
        /// their own answer, while any other offset, such as 3, keeps the initial value of result.
        /// </summary>
        private static bool IsJoinable(IxtadorShape shape)
        {
            bool result = default;
            IxtadorEllipticalArc arc = default;
            IxtadorShapeType type = default;
            try
            {
                result = RI.A(26952) != 0;
                type = XAB.A(shape);
                switch ((int)type - RI.A(26956))
                {
                    case 2:
                        result = RI.A(26960) != 0;
                        break;
                    case 0:
                        // Polylines, Bezier paths and paths share one pattern: a boolean query on
                        // the cast shape is turned into 0 or 1 and compared with a constant. The
                        // direct casts throw InvalidCastException if the type tag and the runtime
                        // type disagree.
                        result = (HZ.A((IxtadorPolyline)shape) ? 1 : 0) == RI.A(26964);
                        break;
                    case 1:
                        // This case uses as rather than a direct cast, so arc becomes null instead
                        // of an exception being raised when the object is not an
                        // IxtadorEllipticalArc.
                        arc = shape as IxtadorEllipticalArc;
                        int arcResult;
                        // Two comparisons of the same GLB.A(HLB.A(arc)) value choose the outcome.
                        // Matching the first constant takes the constant in the else branch;
                        // otherwise the value must equal a second constant to produce 1.
                        if ((int)GLB.A(HLB.A(arc)) != RI.A(26968))
                        {
                            arcResult = (int)GLB.A(HLB.A(arc)) == RI.A(26972) ? 1 : 0;
                        }
                        else
                        {
                            arcResult = RI.A(26976);
                        }
                        result = arcResult != 0;
                        break;
                    case 5:
                        result = (KO.A((IxtadorBezierPath)shape) ? 1 : 0) == RI.A(26980);
                        break;
                    case 4:
                        result = (KPD.A((IxtadorPath)shape) ? 1 : 0) == RI.A(26984);
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                QJ.E(ex, shape, result, arc, type);
                throw;
            }
        }
        /// <summary>
        /// Finds the tree element nearest to point that EPD.A does not exclude, within maxDistance,
        /// and describes how it connects to shape. PPD.A supplies candidates around the point's
        /// DM.A and CM.A coordinates with maxDistance as the range. Each candidate is measured with
        /// MPD.A against its OPD.A and NPD.A values. Only a strictly smaller distance replaces the
        /// current best, so among equal distances the earliest candidate is kept.
        /// </summary>
        private static ClosestShapeDetail FindClosestShape(TwoDTree tree, IxtadorShape shape, IxtadorPoint point, PointType pointType, float maxDistance)
        {
            ClosestShapeDetail result = default;
            IxtadorShape closestShape = default;
            TreeElement closestElement = default;
            float distance = default, closestDistance = default;
            ITwoDTreeElement[] candidates = default;
            int index = default;
            TreeElement candidate = default;
            ShapesClosestType connectionType = default;
            try
            {
                result = default(ClosestShapeDetail);
                closestShape = null;
                closestElement = null;
                // The running minimum starts from RI.eiu(26988) rather than from maxDistance, so
                // the loop accepts any candidate below that start value. The range is enforced by
                // the check after the loop.
                closestDistance = RI.eiu(26988);
                candidates = PPD.A(tree, DM.A(point), CM.A(point), maxDistance);
                index = RI.A(26992);
                for (; index < candidates.Length; index += RI.A(26996))
                {
                    // The cast relies on the tree holding TreeElement instances, which is what
                    // BuildEndpointTree inserts.
                    candidate = (TreeElement)candidates[index];
                    if (!EPD.A(candidate))
                    {
                        distance = MPD.A(point, OPD.A(candidate), NPD.A(candidate));
                        if (distance < closestDistance)
                        {
                            closestElement = candidate;
                            closestShape = DPD.A(candidate);
                            closestDistance = distance;
                        }
                    }
                }
                // This second bound drops a candidate lying exactly at maxDistance, which the
                // radius query may still return. With no candidate at all, the default ClosestShapeDetail is
                // returned.
                if (closestShape != null && closestDistance < maxDistance)
                {
                    // connectionType starts from a default constant and is replaced only when this
                    // endpoint's pointType and the found element's LPD.A value form one of four
                    // combinations. PointType.A is compared directly and the other side through
                    // constants. For example, searching from a PointType.A endpoint and finding an
                    // element whose LPD.A is 0 takes the first branch.
                    connectionType = (ShapesClosestType)RI.A(27000);
                    if (pointType == PointType.A && (int)LPD.A(closestElement) == 0)
                    {
                        connectionType = (ShapesClosestType)RI.A(27004);
                    }
                    else if (pointType == PointType.A && (int)LPD.A(closestElement) == RI.A(27008))
                    {
                        connectionType = (ShapesClosestType)RI.A(27012);
                    }
                    else if ((int)pointType == RI.A(27016) && (int)LPD.A(closestElement) == 0)
                    {
                        connectionType = (ShapesClosestType)RI.A(27020);
                    }
                    else if ((int)pointType == RI.A(27024) && (int)LPD.A(closestElement) == RI.A(27028))
                    {
                        connectionType = (ShapesClosestType)RI.A(27032);
                    }
                    // Shape1 is the shape searched from and Shape2 is the shape owning the found
                    // element. The element itself and the winning distance are stored alongside
                    // them.
                    result = new ClosestShapeDetail(shape, closestShape, closestElement, connectionType, closestDistance, RI.A(27036) != 0);
                }
                return result;
            }
            catch (Exception ex)
            {
                object[] state = new object[RI.A(27040)];
                state[RI.A(27044)] = tree;
                state[RI.A(27048)] = shape;
                state[RI.A(27052)] = point;
                state[RI.A(27056)] = pointType;
                state[RI.A(27060)] = maxDistance;
                state[RI.A(27064)] = result;
                state[RI.A(27068)] = closestShape;
                state[RI.A(27072)] = closestElement;
                state[RI.A(27076)] = distance;
                state[RI.A(27080)] = closestDistance;
                state[RI.A(27084)] = candidates;
                state[RI.A(27088)] = index;
                state[RI.A(27092)] = candidate;
                state[RI.A(27096)] = connectionType;
                QJ.A(ex, state);
                throw;
            }
        }
        /// <summary>
        /// Applies APD.A with the same constant-derived flag to the element and to the element
        /// BPD.A returns for it, so the two are updated in one step. JoinShapes repeats these two
        /// calls inline for the very first chain start.
        /// </summary>
        private static void MarkPairAdded(TreeElement element)
        {
            try
            {
                APD.A(element, RI.A(27100) != 0);
                APD.A(BPD.A(element), RI.A(27104) != 0);
            }
            catch (Exception ex)
            {
                QJ.A(ex, element);
                throw;
            }
        }
        /// <summary>
        /// Returns the LaserParameters stored in the shape's KX.A container under key
        /// global::A.E.bs. It returns null when the container is missing or MX.A returns false for
        /// that key, and applies no fallback of its own.
        /// </summary>
        private static LaserParameters GetShapeLaserParameters(IxtadorShape shape)
        {
            LaserParameters parameters = default;
            try
            {
                parameters = null;
                if (KX.A(shape) != null)
                {
                    if (MX.A(KX.A(shape), global::A.E.bs))
                    {
                        parameters = KX.A(shape).GetProperty<LaserParameters>(global::A.E.bs);
                    }
                }
                return parameters;
            }
            catch (Exception ex)
            {
                QJ.D(ex, shape, parameters);
                throw;
            }
        }
        /// <summary>
        /// Resolves parameters in up to two steps: the shape's own stored value first and, only if
        /// that is null, the layer found through context. The layer route needs NLD.A(context) to
        /// be true, HLD.A(context) to be non-null and OMD.A to return a non-null CompositeIndex;
        /// failing any of these returns null. Once the layer route is taken,
        /// GetLayerLaserProperties can still fall back to a value derived from HLD.A(context).
        /// </summary>
        private static LaserParameters GetLaserParameters(IxtadorShape shape, OC context)
        {
            LaserParameters parameters = default;
            CompositeIndex index = default;
            try
            {
                parameters = GetShapeLaserParameters(shape);
                if (parameters == null)
                {
                    if (NLD.A(context))
                    {
                        if (HLD.A(context) != null)
                        {
                            // The CompositeIndex picks the layer: NMD.A of it is passed to EY.A
                            // together with SNC.A of the same QMD.A(HLD.A(context)) value.
                            index = OMD.A(PMD.A(QMD.A(HLD.A(context))), shape);
                            if (index != null)
                            {
                                parameters = ShapeGapCloser.GetLayerLaserProperties(EY.A(SNC.A(QMD.A(HLD.A(context))), NMD.A(index)), HLD.A(context));
                            }
                        }
                    }
                }
                return parameters;
            }
            catch (Exception ex)
            {
                QJ.E(ex, shape, context, parameters, index);
                throw;
            }
        }
        /// <summary>
        /// Checks the layer's PX.A container for key global::A.E.bs in the same way a shape's
        /// container is checked. When no value is found there, QPD.A(defaults) supplies one, so
        /// null comes back only if that call returns null.
        /// </summary>
        public static LaserParameters GetLayerLaserProperties(IxtadorLayer layer, NC defaults)
        {
            LaserParameters parameters = default;
            try
            {
                parameters = null;
                if (PX.A(layer) != null)
                {
                    if (MX.A(PX.A(layer), global::A.E.bs))
                    {
                        parameters = PX.A(layer).GetProperty<LaserParameters>(global::A.E.bs);
                    }
                }
                if (parameters == null)
                {
                    parameters = QPD.A(defaults);
                }
                return parameters;
            }
            catch (Exception ex)
            {
                QJ.B(ex, layer, defaults, parameters);
                throw;
            }
        }
        /// <summary>
        /// Stores parameters on the shape under key global::A.E.bs, and does nothing when apply is
        /// false or parameters is null. A missing container is first created by OX.A and attached
        /// with NX.A. LX.A is then used when MX.A finds the key and JX.A otherwise, each given
        /// RX.A(parameters) rather than the object itself.
        /// </summary>
        private static void SetShapeLaserParameters(IxtadorShape shape, LaserParameters parameters, bool apply)
        {
            try
            {
                if (apply && parameters != null)
                {
                    if (KX.A(shape) == null)
                    {
                        NX.A(shape, OX.A());
                    }
                    if (MX.A(KX.A(shape), global::A.E.bs))
                    {
                        LX.A(KX.A(shape), global::A.E.bs, RX.A(parameters));
                        // Returning here keeps JX.A from also running for a key that already
                        // exists.
                        return;
                    }
                    JX.A(KX.A(shape), global::A.E.bs, RX.A(parameters));
                }
            }
            catch (Exception ex)
            {
                QJ.B(ex, shape, parameters, apply);
                throw;
            }
        }
        /// <summary>
        /// Copies the parameters resolved for source onto target when target is non-null and apply
        /// is true; the &amp; operator evaluates both operands. If source resolves to null, BY.A()
        /// supplies a value, so target receives parameters on this path whenever BY.A returns
        /// non-null.
        /// </summary>
        private static void CopyLaserParameters(IxtadorShape target, IxtadorShape source, OC context, bool apply)
        {
            LaserParameters parameters = default;
            try
            {
                if (target != null & apply)
                {
                    parameters = GetLaserParameters(source, context);
                    if (parameters == null)
                    {
                        parameters = BY.A();
                    }
                    SetShapeLaserParameters(target, parameters, apply);
                }
            }
            catch (Exception ex)
            {
                QJ.C(ex, target, source, context, apply, parameters);
                throw;
            }
        }
        /// <summary>
        /// Joins shapes into chains and returns an RC. result.B receives every shape that
        /// BuildEndpointTree put in otherShapes, plus chain-start shapes that ended up with no
        /// join. result.A receives a chain's first shape and each paired shape, along with whatever
        /// AddResultedData adds. The walk takes a start shape and searches both of its ends. It
        /// joins toward the chosen neighbour and continues from the shape JoinTwoShapes returns.
        /// When no join is made, it picks a new start from the paired shape or from the shared tree
        /// enumerator.
        /// </summary>
        public static RC JoinShapes(IEnumerable<IxtadorShape> shapes, float maxDistance, ClosingOption closingOption, QC options)
        {
            RC result = default;
            IxtadorPoint startPoint = default, endPoint = default;
            IList<IxtadorShape> otherShapes = default, treeShapes = default;
            TwoDTree tree = default;
            IEnumerator<ITwoDTreeElement> treeEnumerator = default;
            IxtadorShape nextStart = default;
            bool isChainStart = default, firstFlag = default, secondFlag = default;
            QC state = default;
            bool applyParameters = default;
            IEnumerator<IxtadorShape> otherEnumerator = default;
            IxtadorShape otherShape = default, nextShape = default, pairedShape = default, shape = default;
            ClosestShapeDetail closestToStart = default, closestToEnd = default;
            JoinStatus direction = default;
            ShapesClosestType connectionType = default;
            try
            {
                result = new RC();
                startPoint = RW.A();
                endPoint = RW.A();
                otherShapes = DX.A();
                treeShapes = DX.A();
                // After this call only treeShapes is consulted again, when applyParameters is
                // computed.
                tree = BuildEndpointTree(shapes, otherShapes, treeShapes);
                otherEnumerator = YX.A(otherShapes);
                try
                {
                    while (KM.A(otherEnumerator))
                    {
                        otherShape = XX.A(otherEnumerator);
                        // Shapes that never entered the tree are copied into result.B before any
                        // joining takes place.
                        FPD.A(result.B, otherShape);
                    }
                }
                finally
                {
                    if (otherEnumerator != null)
                    {
                        JM.A(otherEnumerator);
                    }
                }
                // treeEnumerator lives for the whole method. This loop stops at the first element
                // EPD.A does not reject, and ExtractNonAddedShape later receives the same
                // enumerator, so it continues from wherever this loop left off.
                treeEnumerator = XPD.A(tree);
                while (KM.A(treeEnumerator))
                {
                    // CPD.A(treeEnumerator) is read several times for the same position, and each
                    // read is cast to TreeElement.
                    if (EPD.A((TreeElement)CPD.A(treeEnumerator)))
                    {
                        continue;
                    }
                    nextStart = DPD.A((TreeElement)CPD.A(treeEnumerator));
                    // The first start's element and its BPD.A counterpart get the same APD.A
                    // treatment that MarkPairAdded applies, before any search runs.
                    APD.A((TreeElement)CPD.A(treeEnumerator), RI.A(27108) != 0);
                    APD.A(BPD.A((TreeElement)CPD.A(treeEnumerator)), RI.A(27112) != 0);
                    break;
                }
                // With no usable tree element, as when the input is empty, result is returned
                // holding only what was copied into result.B.
                if (nextStart == null)
                {
                    return result;
                }
                isChainStart = RI.A(27116) != 0;
                firstFlag = RI.A(27120) != 0;
                secondFlag = RI.A(27124) != 0;
                // UpdateCurrentShapeElevationAndLaserInfo fills the fresh QC from options first;
                // applyParameters is then computed from treeShapes and ILD.A of the updated state.
                state = new QC();
                ShapeGapCloser.UpdateCurrentShapeElevationAndLaserInfo(state, options);
                applyParameters = ShapeGapCloser.IsNeedToConsiderLaserProperties(treeShapes, ILD.A(state));
                // Each pass handles one shape, and the loop ends when nextStart becomes null.
                while (nextStart != null)
                {
                    nextShape = null;
                    pairedShape = null;
                    shape = nextStart;
                    // Per-shape conflict data in state is reset at the top of each pass, so
                    // information from the previous shape does not carry into this one.
                    ShapeGapCloser.ResetCurrentConflictDataInfo(state);
                    // When IPD.A returns false for the shape, no neighbour search runs and the
                    // final else branch takes over.
                    if (IPD.A(shape, startPoint, endPoint))
                    {
                        // Both ends are searched with the same maxDistance, each tagged with its
                        // own PointType constant, which FindClosestShape uses to pick the
                        // connection type.
                        closestToStart = FindClosestShape(tree, shape, startPoint, (PointType)RI.A(27128), maxDistance);
                        closestToEnd = FindClosestShape(tree, shape, endPoint, (PointType)RI.A(27132), maxDistance);
                        // When VPD.A reports a match on both sides, the side with the smaller
                        // WPD.A value takes the first branch, and a tie falls to the else branch.
                        // When only one side matches, that side is used. When neither matches,
                        // nextShape is cleared.
                        if (VPD.A(ref closestToStart) && VPD.A(ref closestToEnd))
                        {
                            if (WPD.A(ref closestToStart) < WPD.A(ref closestToEnd))
                            {
                                direction = (JoinStatus)RI.A(27136);
                            }
                            else
                            {
                                direction = (JoinStatus)RI.A(27140);
                            }
                        }
                        else if (VPD.A(ref closestToStart))
                        {
                            direction = (JoinStatus)RI.A(27144);
                        }
                        else if (VPD.A(ref closestToEnd))
                        {
                            direction = (JoinStatus)RI.A(27148);
                        }
                        else
                        {
                            direction = (JoinStatus)RI.A(27152);
                            nextShape = null;
                        }
                        // connectionType is preset from the start-side result so it holds a value
                        // even if neither join branch runs. Each branch reloads it from the chosen
                        // side and passes it by ref, so JoinTwoShapes can change the value that
                        // UpdateConflictedLaserInfo later reads.
                        connectionType = TPD.A(ref closestToStart);
                        if ((int)direction == RI.A(27156))
                        {
                            shape = SPD.A(ref closestToStart);
                            pairedShape = RPD.A(ref closestToStart);
                            // MarkPairAdded runs on the chosen result's element before
                            // JoinTwoShapes, whatever the join then returns.
                            MarkPairAdded(UPD.A(ref closestToStart));
                            connectionType = TPD.A(ref closestToStart);
                            nextShape = ShapeGapCloser.JoinTwoShapes(SPD.A(ref closestToStart), RPD.A(ref closestToStart), isChainStart, ref connectionType, maxDistance, closingOption, state);
                        }
                        else if ((int)direction == RI.A(27160))
                        {
                            shape = SPD.A(ref closestToEnd);
                            pairedShape = RPD.A(ref closestToEnd);
                            MarkPairAdded(UPD.A(ref closestToEnd));
                            connectionType = TPD.A(ref closestToEnd);
                            nextShape = ShapeGapCloser.JoinTwoShapes(SPD.A(ref closestToEnd), RPD.A(ref closestToEnd), isChainStart, ref connectionType, maxDistance, closingOption, state);
                        }
                        // A non-null nextShape continues the chain from the joined result. The
                        // shape is added to result.A only while isChainStart is set, and the
                        // paired shape is added whenever there is one. Laser bookkeeping runs only
                        // when applyParameters is true.
                        if (nextShape != null)
                        {
                            if (isChainStart && shape != null)
                            {
                                FPD.A(result.A, shape);
                                isChainStart = RI.A(27164) != 0;
                            }
                            if (pairedShape != null)
                            {
                                FPD.A(result.A, pairedShape);
                            }
                            nextStart = nextShape;
                            if (applyParameters)
                            {
                                ShapeGapCloser.UpdateCurrentJoiningInfo(shape, pairedShape, isChainStart, state);
                                ShapeGapCloser.UpdateConflictedLaserInfo(nextShape, state, connectionType, applyParameters);
                            }
                            ShapeGapCloser.UpdateResultedData(state, ref firstFlag, ref secondFlag, options);
                        }
                        else
                        {
                            // When no neighbour join produced a shape, ShapeGapCloser.A is tried
                            // on the shape alone with the same distance, option, state and
                            // applyParameters. A shape it returns is passed to AddResultedData
                            // together with both flags.
                            nextShape = ShapeGapCloser.A(shape, maxDistance, closingOption, state, applyParameters);
                            if (nextShape != null)
                            {
                                if (isChainStart)
                                {
                                    FPD.A(result.A, shape);
                                    isChainStart = RI.A(27168) != 0;
                                }
                                if (applyParameters)
                                {
                                    ShapeGapCloser.UpdateCurrentJoiningInfoForSelfJoin(shape, isChainStart, closingOption, state);
                                    ShapeGapCloser.UpdateConflictedLaserInfo(nextShape, state, (ShapesClosestType)RI.A(27172), applyParameters);
                                }
                                ShapeGapCloser.UpdateResultedData(state, ref firstFlag, ref secondFlag, options);
                                ShapeGapCloser.AddResultedData(nextShape, ref firstFlag, ref secondFlag, result.A);
                            }
                            else if (isChainStart)
                            {
                                // A chain-start shape that nothing could join goes to result.B; a
                                // shape reached later in a chain is handed to AddResultedData
                                // instead.
                                FPD.A(result.B, shape);
                            }
                            else
                            {
                                ShapeGapCloser.AddResultedData(shape, ref firstFlag, ref secondFlag, result.A);
                            }
                            // If a neighbour was picked but JoinTwoShapes returned null, that
                            // neighbour becomes the next start. Otherwise ExtractNonAddedShape
                            // supplies it from the shared tree enumerator, and a null from it ends
                            // the walk.
                            if (pairedShape != null)
                            {
                                nextStart = pairedShape;
                            }
                            else
                            {
                                nextStart = ShapeGapCloser.ExtractNonAddedShape(treeEnumerator);
                            }
                            // Both paths through this branch end the current chain: isChainStart
                            // is reassigned, and state and both flags go by ref to
                            // ResetResultJoiningInfo before the next start is processed.
                            isChainStart = RI.A(27176) != 0;
                            ShapeGapCloser.ResetResultJoiningInfo(state, ref firstFlag, ref secondFlag);
                        }
                    }
                    else
                    {
                        // The same placement rule as above applies to a shape for which IPD.A
                        // returned false.
                        if (isChainStart)
                        {
                            FPD.A(result.B, shape);
                        }
                        else
                        {
                            ShapeGapCloser.AddResultedData(shape, ref firstFlag, ref secondFlag, result.A);
                        }
                        nextStart = ShapeGapCloser.ExtractNonAddedShape(treeEnumerator);
                        isChainStart = RI.A(27180) != 0;
                        ShapeGapCloser.ResetResultJoiningInfo(state, ref firstFlag, ref secondFlag);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // As in the other methods, every argument and local is boxed into the array given
                // to QJ.A before the rethrow, including both enumerators and both
                // ClosestShapeDetail values.
                object[] values = new object[RI.A(27184)];
                values[RI.A(27188)] = shapes;
                values[RI.A(27192)] = maxDistance;
                values[RI.A(27196)] = closingOption;
                values[RI.A(27200)] = options;
                values[RI.A(27204)] = result;
                values[RI.A(27208)] = startPoint;
                values[RI.A(27212)] = endPoint;
                values[RI.A(27216)] = otherShapes;
                values[RI.A(27220)] = treeShapes;
                values[RI.A(27224)] = tree;
                values[RI.A(27228)] = treeEnumerator;
                values[RI.A(27232)] = nextStart;
                values[RI.A(27236)] = isChainStart;
                values[RI.A(27240)] = firstFlag;
                values[RI.A(27244)] = secondFlag;
                values[RI.A(27248)] = state;
                values[RI.A(27252)] = applyParameters;
                values[RI.A(27256)] = otherEnumerator;
                values[RI.A(27260)] = otherShape;
                values[RI.A(27264)] = nextShape;
                values[RI.A(27268)] = pairedShape;
                values[RI.A(27272)] = shape;
                values[RI.A(27276)] = closestToStart;
                values[RI.A(27280)] = closestToEnd;
                values[RI.A(27284)] = direction;
                values[RI.A(27288)] = connectionType;
                QJ.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// A tree entry for one endpoint of a shape. The coordinates, owning shape and PointType
        /// are fixed at construction, while Pair and ShapeAdded can change later. X and Y return
        /// the copied floats, so later changes to the source point do not move an element already
        /// in the tree.
        /// </summary>
        private class TreeElement : ITwoDTreeElement
        {
            /// <summary>
            /// pair starts null and is changed only through the Pair setter.
            /// </summary>
            private TreeElement pair;
            private readonly IxtadorShape shape;
            private readonly PointType pointType;
            /// <summary>
            /// shapeAdded starts false and is changed only through the ShapeAdded setter.
            /// </summary>
            private bool shapeAdded;
            private readonly float x;
            private readonly float y;
            public TreeElement(IxtadorPoint point, IxtadorShape shape, PointType pointType)
            {
                x = DM.A(point);
                y = CM.A(point);
                this.shape = shape;
                this.pointType = pointType;
            }

            /// <summary>
            /// Every accessor in this class wraps a plain field read or write in the same catch
            /// block, which passes the element, and for setters the new value, to QJ before
            /// rethrowing.
            /// </summary>
            public TreeElement Pair
            {
                get
                {
                    try
                    {
                        return pair;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        pair = value;
                    }
                    catch (Exception ex)
                    {
                        QJ.D(ex, this, value);
                        throw;
                    }
                }
            }
            public IxtadorShape Shape
            {
                get
                {
                    try
                    {
                        return shape;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public PointType PointType
            {
                get
                {
                    try
                    {
                        return pointType;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public bool ShapeAdded
            {
                get
                {
                    try
                    {
                        return shapeAdded;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        shapeAdded = value;
                    }
                    catch (Exception ex)
                    {
                        QJ.D(ex, this, value);
                        throw;
                    }
                }
            }
            public float X
            {
                get
                {
                    try
                    {
                        return x;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public float Y
            {
                get
                {
                    try
                    {
                        return y;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Outcome of one neighbour search. default(ClosestShapeDetail) has every field null, zero or false, and
        /// that is what a search with no match returns.
        /// </summary>
        private struct ClosestShapeDetail
        {
            private readonly IxtadorShape shape1;
            private readonly IxtadorShape shape2;
            private readonly ShapesClosestType closestType;
            private readonly bool closestShapeFound;
            private readonly float closestDistance;
            private readonly TreeElement treeElement;
            public ClosestShapeDetail(IxtadorShape shape1, IxtadorShape shape2, TreeElement treeElement, ShapesClosestType closestType, float closestDistance, bool closestShapeFound)
            {
                this.shape1 = shape1;
                this.shape2 = shape2;
                this.closestType = closestType;
                this.closestShapeFound = closestShapeFound;
                this.closestDistance = closestDistance;
                this.treeElement = treeElement;
            }

            /// <summary>
            /// Each accessor returns its field unchanged; reading from a default instance yields
            /// null, zero or false as the summary describes.
            /// </summary>
            public IxtadorShape Shape1
            {
                get
                {
                    try
                    {
                        return shape1;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public IxtadorShape Shape2
            {
                get
                {
                    try
                    {
                        return shape2;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            /// <summary>
            /// For results built by FindClosestShape this holds the constant chosen from the
            /// combination of the two endpoint types.
            /// </summary>
            public ShapesClosestType Shape1ToShape2ClosestType
            {
                get
                {
                    try
                    {
                        return closestType;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public bool ClosestShapeFound
            {
                get
                {
                    try
                    {
                        return closestShapeFound;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public float ClosestDistanceBetweenShapes
            {
                get
                {
                    try
                    {
                        return closestDistance;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
            public TreeElement TreeElementOfShape2
            {
                get
                {
                    try
                    {
                        return treeElement;
                    }
                    catch (Exception ex)
                    {
                        QJ.A(ex, this);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// JoinStatus values are produced by casting constants in JoinShapes and are compared back
        /// as integers there.
        /// </summary>
        private enum JoinStatus
        {
            A, B, C
        }

        private enum GapClosingTypeOfLineArc
        {
            A, B, C, D
        }

        private enum ShapesClosestType
        {
            A, B, C, D
        }

        /// <summary>
        /// BuildEndpointTree tags start and end elements with values cast from constants, and
        /// FindClosestShape compares these against the found element's LPD.A value.
        /// </summary>
        private enum PointType
        {
            A, B
        }
    }

    /// <summary>
    /// Receives geometry from native code through the two Cdecl callback types, maps each point
    /// through the current transform, and accumulates the results in shapes. Font data prepared for
    /// native use is held in unmanaged buffers recorded in fontHandles until Dispose frees them.
    /// </summary>
    internal class NativeTextShapeCollector : IDisposable
    {
        /// <summary>
        /// UnmanagedFunctionPointer with Cdecl lets instances of these delegates be marshalled as
        /// function pointers for native callers. While native code holds such a pointer, the
        /// delegate must stay referenced from managed code, or the garbage collector may reclaim
        /// it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int LineCallback(float x0, float y0, float x1, float y1);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DotCallback(float x0, float y0, int dotDuration);
        private readonly List<ShapeBase> shapes;
        private readonly List<IntPtr> fontHandles;
        /// <summary>
        /// AddLine and AddDot read transform on every callback, so it must be non-null before
        /// native code calls them; Dispose disposes it and sets it to null.
        /// </summary>
        private System.Drawing.Drawing2D.Matrix transform;

        public NativeTextShapeCollector()
        {
            shapes = new List<ShapeBase> ();
            fontHandles = new List<IntPtr> ();
        }

        /// <summary>
        /// Each endpoint is mapped as x' = x*e1 + y*e2 + ZPD.A(transform) and y' = x*e3 + y*e4 +
        /// YPD.A(transform), where the e values are entries of QTB.A(transform) picked by constant
        /// indices. The start point goes into CAC.A(line) and the end point into BAC.A(line).
        /// </summary>
        private int AddLine(float x0, float y0, float x1, float y1)
        {
            Line line = default;
            try
            {
                line = DAC.A();
                GK.A(CAC.A(line), x0 * QTB.A(transform)[RI.A(27292)] + y0 * QTB.A(transform)[RI.A(27296)] + ZPD.A(transform));
                CK.A(CAC.A(line), x0 * QTB.A(transform)[RI.A(27300)] + y0 * QTB.A(transform)[RI.A(27304)] + YPD.A(transform));
                GK.A(BAC.A(line), x1 * QTB.A(transform)[RI.A(27308)] + y1 * QTB.A(transform)[RI.A(27312)] + ZPD.A(transform));
                CK.A(BAC.A(line), x1 * QTB.A(transform)[RI.A(27316)] + y1 * QTB.A(transform)[RI.A(27320)] + YPD.A(transform));
                ZSB.A(shapes, line);
                // The returned int goes back to the native caller as the callback's return value.
                return RI.A(27324);
            }
            catch (Exception ex)
            {
                QJ.F(ex, this, x0, y0, x1, y1, line);
                throw;
            }
        }

        /// <summary>
        /// Applies the same mapping as AddLine to a single point, written through IYB.B and GYB.B.
        /// dot is assigned only after both coordinates are set, so the catch sees null if setting
        /// them fails.
        /// </summary>
        private int AddDot(float x0, float y0, int dotDuration)
        {
            Dot dot = default;
            try
            {
                Dot created = KYB.A();
                IYB.B(created, x0 * QTB.A(transform)[RI.A(27328)] + y0 * QTB.A(transform)[RI.A(27332)] + ZPD.A(transform));
                GYB.B(created, x0 * QTB.A(transform)[RI.A(27336)] + y0 * QTB.A(transform)[RI.A(27340)] + YPD.A(transform));
                dot = created;
                ZSB.A(shapes, dot);
                return RI.A(27344);
            }
            catch (Exception ex)
            {
                QJ.C(ex, this, x0, y0, dotDuration, dot);
                throw;
            }
        }

        /// <summary>
        /// Prepares font data for the native handle from the characters that occur in text. Each
        /// character becomes a one-character UnicodeRange, so a repeated character yields repeated
        /// ranges. ExpandRanges then flattens these into a list and drops neighbouring equal
        /// entries.
        /// </summary>
        private void LoadFont(IntPtr handle, string fontName, string text)
        {
            List<UnicodeRange> ranges = default;
            IList<char> characters = default;
            byte[] fontData = default;
            IntPtr buffer = default;
            string source = default;
            int index = default;
            char character = default;
            try
            {
                ranges = VQD.A();
                source = text;
                index = RI.A(27536);
                for (; index < KHC.A(source); index += RI.A(27540))
                {
                    character = QHC.A(source, index);
                    TQD.A(ranges, UQD.A(character, character));
                }
                characters = ExpandRanges(ranges);
                // ZK.A(fontName) is compared with QI.A(3026) using a StringComparison taken from a
                // constant. A match loads bytes through D.eic and SQD.A, while any other name
                // builds stroke-font data for the collected characters.
                if (RK.A(ZK.A(fontName), QI.A(3026), (StringComparison)RI.A(27544)) == 0)
                {
                    fontData = SQD.A(D.eic(fontName));
                }
                else
                {
                    StrokeFontImageBuilder generator = new StrokeFontImageBuilder();
                    fontData = generator.Build(fontName, (System.Drawing.FontStyle)RI.A(27548), characters);
                }
                // The bytes go into a buffer of exactly fontData.Length bytes, which is handed to
                // DD.A with the handle. buffer is passed by ref, so fontHandles records the value
                // it holds after DD.A returns. Dispose releases each recorded pointer with
                // Marshal.FreeHGlobal, so the buffer must come from a compatible allocation.
                buffer = JQD.A(fontData.Length);
                RQD.A(fontData, RI.A(27552), buffer, fontData.Length);
                DD.A(handle, ref buffer, RI.A(27556));
                QQD.A(fontHandles, buffer);
            }
            catch (Exception ex)
            {
                object[] state = new object[RI.A(27560)];
                state[RI.A(27564)] = this;
                state[RI.A(27568)] = handle;
                state[RI.A(27572)] = fontName;
                state[RI.A(27576)] = text;
                state[RI.A(27580)] = ranges;
                state[RI.A(27584)] = characters;
                state[RI.A(27588)] = fontData;
                state[RI.A(27592)] = buffer;
                state[RI.A(27596)] = source;
                state[RI.A(27600)] = index;
                state[RI.A(27604)] = character;
                QJ.A(ex, state);
                throw;
            }
        }

        /// <summary>
        /// Expands each range from its CRD.A start through its ARD.A end inclusive, one char at a
        /// time, into a single list. It then runs ZQD.A on the list and removes each entry that
        /// XQD.A finds equal to a neighbouring entry.
        /// </summary>
        private static IList<char> ExpandRanges(IEnumerable<UnicodeRange> ranges)
        {
            List<char> characters = default;
            IEnumerator<UnicodeRange> enumerator = default;
            UnicodeRange range = default;
            char character = default;
            int index = default;
            try
            {
                characters = FRD.A();
                enumerator = ERD.A(ranges);
                try
                {
                    while (KM.A(enumerator))
                    {
                        range = DRD.A(enumerator);
                        character = CRD.A(range);
                        for (; character <= ARD.A(range); character = (char)(character + RI.A(27608)))
                        {
                            BRD.A(characters, character);
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        JM.A(enumerator);
                    }
                }
                ZQD.A(characters);
                index = YQD.A(characters) - RI.A(27612);
                // The walk runs from the back, so removing an entry at index shifts only entries
                // that have already been compared.
                for (; index > RI.A(27624); index -= RI.A(27620))
                {
                    if (XQD.A(characters, index) == XQD.A(characters, index - RI.A(27616)))
                    {
                        WQD.A(characters, index);
                    }
                }
                return characters;
            }
            catch (Exception ex)
            {
                QJ.F(ex, ranges, characters, enumerator, range, character, index);
                throw;
            }
        }

        /// <summary>
        /// Maps four ArcTextAlign values to XD values through constants. Any other value, including
        /// one outside the enum's declared members, takes the default case rather than throwing.
        /// </summary>
        internal static XD B(ArcTextAlign align)
        {
            try
            {
                switch (align)
                {
                    case (ArcTextAlign)1: return (XD)RI.A(27628);
                    case (ArcTextAlign)0: return (XD)RI.A(27632);
                    case (ArcTextAlign)3: return (XD)RI.A(27636);
                    case (ArcTextAlign)2: return (XD)RI.A(27640);
                    default: return (XD)RI.A(27644);
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, align);
                throw;
            }
        }

        /// <summary>
        /// Calls Dispose with a constant-derived flag and then passes this to GBD.A; a failure in
        /// either call is reported with only this attached.
        /// </summary>
        public void Dispose()
        {

            try
            {
                Dispose(RI.A(27648) != 0);
                GBD.A(this);
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Releases resources in two parts: transform is disposed through OXB.A only when disposing
        /// is true, while the unmanaged font buffers are freed either way. Setting transform to
        /// null and clearing fontHandles afterwards makes a repeated call skip both parts, so no
        /// buffer is freed twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            try
            {
                if (disposing)
                {
                    if (transform != null)
                    {
                        OXB.A(transform);
                    }
                }
                transform = null;
                foreach (IntPtr fontHandle in fontHandles)
                {
                    Marshal.FreeHGlobal(fontHandle);
                }
                fontHandles.Clear();
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, disposing);
                throw;
            }
        }

    }


}
