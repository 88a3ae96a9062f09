/*
 * Builds offset contours for hatching and groups offset edges into loops. CurveOffsetter splits a
 * HatchContour, offsets each piece with HatchContour.Offset, and keeps only offset pieces that
 * pass a point-count test and an area test. OffsetEdge values are linked through next references
 * and grouped into OffsetLoop objects. OffsetLoopBuilder turns edges into loops, compares each
 * edge against boundary segments within a tolerance by scanning lists sorted on one axis, and
 * turns loops that pass a state test into closed contours. PolyCurveEdge, EdgeIntersection and
 * BoundarySegment hold positions and supply the comparers used for sorting.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using Ixtador.Framework.Hatching;
    /// <summary>
    /// A directed edge of an offset loop. Its bounds are cached in fields, so after StartPoint or
    /// EndPoint changes, RecomputeBounds() must be called to refresh them.
    /// </summary>
    internal class OffsetEdge {
        private HatchPoint startPoint;
        private HatchPoint endPoint;
        private OffsetLoop loop;
        private OffsetEdge nextEdge;
        private OffsetEdgeDirection edgeDirection;
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        public OffsetEdge() { }
        public OffsetEdge(double x1, double y1, double x2, double y2, OffsetEdgeDirection direction) {
            RDD.A(this, direction);
            QDD.A(this, new HatchPoint(x1, y1));
            PDD.A(this, new HatchPoint(x2, y2));
            // ODD and NDD receive the two X arguments in an order chosen by the direction, not by
            // size, so one of them is not guaranteed to hold the smaller value.
            if ((int)direction == ID.A(23368)) {
                ODD.A(this, x2);
                NDD.A(this, x1);
            }
            else {
                ODD.A(this, x1);
                NDD.A(this, x2);
            }
            // MDD receives the smaller Y and LDD the larger. For y1 = 5 and y2 = 2, MDD gets 2 and
            // LDD gets 5; equal values give both the same number.
            if (y1 > y2) {
                MDD.A(this, y2);
                LDD.A(this, y1);
            }
            else {
                MDD.A(this, y1);
                LDD.A(this, y2);
            }
        }
        /// <summary>
        /// 交点來的線的端點座標
        /// </summary>
        public HatchPoint StartPoint {
            get { return this.startPoint; }
            set { this.startPoint = value; }
        }
        /// <summary>
        /// 交點去的線的端點座標
        /// </summary>
        public HatchPoint EndPoint {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }
        public OffsetLoop Loop {
            get { return this.loop; }
            set { this.loop = value; }
        }
        public OffsetEdge NextEdge {
            get { return this.nextEdge; }
            set { this.nextEdge = value; }
        }
        public OffsetEdgeDirection EdgeDirection {
            get { return this.edgeDirection; }
            set { this.edgeDirection = value; }
        }
        public double MinX {
            get { return this.minX; }
            set { this.minX = value; }
        }
        public double MaxX {
            get { return this.maxX; }
            set { this.maxX = value; }
        }
        public double MinY {
            get { return this.minY; }
            set { this.minY = value; }
        }
        public double MaxY {
            get { return this.maxY; }
            set { this.maxY = value; }
        }
        // The names CurveStrategy reads this edge by (there as SweepEdge).
        public HatchPoint Start => this.StartPoint;
        public HatchPoint End => this.EndPoint;
        public OffsetEdgeDirection Direction => this.EdgeDirection;
        public OffsetEdge Next { get => this.NextEdge; set => this.NextEdge = value; }
        public OffsetLoop Chain { get => this.Loop; set => this.Loop = value; }
        public void UpdateBounds() => this.RecomputeBounds();
        public static int Compare(OffsetEdge first, OffsetEdge second) => CompareByBounds(first, second);
        /// <summary>
        /// Applies the constructor's bound logic to the stored endpoints. The X pair is ordered by
        /// the direction read through VBD.B, and the Y pair by size, with the smaller value going
        /// to MDD.
        /// </summary>
        public void RecomputeBounds() {
            if ((int)VBD.B(this) == ID.A(23364)) {
                ODD.A(this, UBD.A(SDD.A(this)));
                NDD.A(this, UBD.A(TDD.A(this)));
            }
            else {
                ODD.A(this, UBD.A(TDD.A(this)));
                NDD.A(this, UBD.A(SDD.A(this)));
            }
            if (TBD.A(TDD.A(this)) > TBD.A(SDD.A(this))) {
                MDD.A(this, TBD.A(SDD.A(this)));
                LDD.A(this, TBD.A(TDD.A(this)));
            }
            else {
                MDD.A(this, TBD.A(TDD.A(this)));
                LDD.A(this, TBD.A(SDD.A(this)));
            }
        }
        /// <summary>
        /// Compares two edges and returns an indication as to which is
        /// less than, equal to, or greater than the other. This comparison is suitable
        /// for passing to the List(Of OffsetEdge).Sort() method. Edges are ordered by their
        /// smallest X value, then by their largest X value, then by their smallest
        /// and largest Y values.
        /// </summary>
        /// <param name="first">Edge A</param>
        /// <param name="second">Edge B</param>
        /// <returns>
        /// A signed number indicating the relative values of A and B.
        /// Less than zero: A is less than B
        /// Zero: A is equal to B
        /// Greater than zero: A is greater than B
        /// </returns>
        public static int CompareByBounds(OffsetEdge first, OffsetEdge second) {
            // The keys are derived from the endpoint coordinates on every call rather than read
            // from MinX or MaxX. The comparison therefore works on edges whose cached bounds were
            // never set, such as CloneEdge copies.
            double firstStartX = UBD.A(TDD.B(first));
            double firstEndX = UBD.A(SDD.B(first));
            double secondStartX = UBD.A(TDD.B(second));
            double secondEndX = UBD.A(SDD.B(second));
            double firstMinX = NCD.A(firstStartX, firstEndX);
            double secondMinX = NCD.A(secondStartX, secondEndX);
            // Each later key is computed only when ON.A returned 0 for every earlier key. The
            // first nonzero result decides the order, and a tie on all four keys returns 0.
            int result = ON.A(ref firstMinX, secondMinX);
            if (result == 0) {
                double firstMaxX = OCD.A(firstStartX, firstEndX);
                double secondMaxX = OCD.A(secondStartX, secondEndX);
                result = ON.A(ref firstMaxX, secondMaxX);
                if (result == 0) {
                    double firstStartY = TBD.A(TDD.B(first));
                    double firstEndY = TBD.A(SDD.B(first));
                    double secondStartY = TBD.A(TDD.B(second));
                    double secondEndY = TBD.A(SDD.B(second));
                    double firstMinY = NCD.A(firstStartY, firstEndY);
                    double secondMinY = NCD.A(secondStartY, secondEndY);
                    result = ON.A(ref firstMinY, secondMinY);
                    if (result == 0) {
                        double firstMaxY = OCD.A(firstStartY, firstEndY);
                        double secondMaxY = OCD.A(secondStartY, secondEndY);
                        result = ON.A(ref firstMaxY, secondMaxY);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Orders edges by the single UDD.A value, which is the same value MarkEdgesNearCurves
        /// widens by the tolerance into low1.
        /// </summary>
        public static int CompareByMinX(OffsetEdge first, OffsetEdge second) {
            double value = UDD.A(first);
            return ON.A(ref value, UDD.A(second));
        }
        /// <summary>
        /// Orders edges by the VDD.A value, which MarkEdgesNearCurves widens into low2.
        /// </summary>
        public static int CompareByMinY(OffsetEdge first, OffsetEdge second) {
            double value = VDD.A(first);
            return ON.A(ref value, VDD.A(second));
        }
        /// <summary>
        /// 複製Edge
        /// </summary>
        /// <returns>複製的Edge</returns>
        internal OffsetEdge CloneEdge() {
            // The copy comes from the parameterless constructor, and no ODD, NDD, MDD or LDD call
            // is made. Callers that need its cached bounds must call RecomputeBounds first.
            OffsetEdge copy = new OffsetEdge();
            // The two points are copied with HatchPoint.Clone. The values read through VBD.B,
            // ZDD.A and XDD.A are passed to the copy directly.
            QDD.B(copy, TDD.A(this).Clone());
            PDD.B(copy, SDD.A(this).Clone());
            RDD.B(copy, VBD.B(this));
            YDD.A(copy, ZDD.A(this));
            WDD.A(copy, XDD.A(this));
            return copy;
        }
        public override string ToString() {
            // The text is DH.A's rendering of the UDD.B value, and the endpoints are not part of
            // it.
            double value = UDD.B(this);
            return DH.A(ref value);
        }
    }
    /// <summary>
    /// Stateless helper. OffsetCurveByPieces splits a contour with SplitCurve, then offsets each
    /// part with OffsetCurve, and every resulting piece is appended to the caller's list.
    /// </summary>
    internal class CurveOffsetter {
        public CurveOffsetter() { }
        private static void SplitCurve(HatchContour curve, System.Collections.Generic.List<HatchContour> result, bool keepOrientation, double tolerance) {
            HatchContour part;
            int start = ID.A(23372);
            System.Collections.Generic.List<HatchContour> parts = SCD.A();
            // When KDD.B is false, Simplify is called on the contour passed in, not on a copy, and
            // SB.A splits it into parts. Otherwise a clone becomes the only part, and the loop
            // starts from ID.A(23380) instead of ID.A(23372).
            if (!KDD.B(curve)) {
                curve.Simplify(tolerance);
                bool split = SB.A(curve, parts, ID.A(23376) != 0, tolerance);
            }
            else {
                start = ID.A(23380);
                QCD.A(parts, curve.Clone());
            }
            // Parts before the start index are not appended to result.
            for (int count = UCD.A(parts), index = start; index < count; index += ID.A(23392)) {
                part = XCD.A(parts, index);
                QCD.A(result, part);
                // With keepOrientation false, AED.A is applied to the JCD.A value of each part
                // whose Area() exceeds the ID.god value. With keepOrientation true, parts are
                // appended without that call.
                if (!keepOrientation) {
                    if (part.Area() > ID.god(23384)) {
                        AED.A(JCD.A(part));
                    }
                }
            }
        }
        private static void OffsetCurve(double distance, System.Collections.Generic.List<HatchContour> result, HatchContour curve, bool alreadySplit, Ixtador.Framework.Hatch.HatchCornerStyle cornerStyle) {
            System.Collections.Generic.List<HatchContour> pieces = SCD.A();
            System.Collections.Generic.List<HatchContour> offsetPieces = SCD.A();
            HatchContour offset, piece;
            // opposite comes from comparing the product of the curve's Area() and distance with an
            // ID.god value. Flipping the sign of either the distance or the area flips the sign of
            // the product.
            bool opposite = curve.Area() * distance < ID.god(23396);
            // The input contour is simplified with distance as the tolerance before splitting.
            // With alreadySplit true, the contour is placed into pieces as its single entry.
            curve.Simplify(distance);
            if (!alreadySplit) {
                SB.A(curve, pieces, opposite, distance);
            }
            else {
                QCD.A(pieces, curve);
            }
            {
                int count = UCD.A(pieces);
                double area, pieceArea;
                int index = ID.A(23404);
                for (; index < count; index += ID.A(23436)) {
                    HatchContour source = XCD.A(pieces, index);
                    area = source.Area();
                    // A source piece whose Area() equals the ID.god value is skipped and never
                    // offset.
                    if (area != ID.god(23408)) {
                        // VCD.A runs on offsetPieces before each source piece is handled. The
                        // pieces read below come from SB.A on that source's offset, and each is
                        // judged against that source's own area.
                        VCD.A(offsetPieces);
                        offset = new HatchContour();
                        // Offset writes into a fresh HatchContour using the same opposite flag and
                        // cornerStyle. The result is simplified with distance before it is split.
                        source.Offset(offset, distance, opposite, cornerStyle);
                        int pieceIndex = ID.A(23416);
                        offset.Simplify(distance);
                        bool split = SB.A(offset, offsetPieces, opposite, distance);
                        while (pieceIndex < UCD.A(offsetPieces)) {
                            piece = XCD.A(offsetPieces, pieceIndex);
                            // A piece is considered only when ICD.A of its JCD.A value exceeds
                            // ID.A(23420).
                            if (ICD.A(JCD.A(piece)) > ID.A(23420)) {
                                pieceArea = piece.Area();
                                // For an opposite offset the piece area's magnitude must exceed the
                                // source's. Otherwise its magnitude must shrink. For example, a
                                // source area of 100 keeps a piece of area 64 and rejects one of
                                // area 120.
                                if (opposite && SP.A(pieceArea) > SP.A(area) || !opposite && SP.A(pieceArea) < SP.A(area)) {
                                    // The product of area and pieceArea is negative exactly when
                                    // the two areas differ in sign. A product below the ID.god
                                    // value triggers AED.A on the piece, and the piece is appended
                                    // to result whether or not that call happens.
                                    if (area * pieceArea < ID.god(23424)) {
                                        AED.A(JCD.A(piece));
                                    }
                                    QCD.A(result, piece);
                                }
                            }
                            pieceIndex += ID.A(23432);
                        }
                    }
                }
            }
        }
        public static void OffsetCurveByPieces(double distance, HatchContour curve, System.Collections.Generic.List<HatchContour> result, Ixtador.Framework.Hatch.HatchCornerStyle cornerStyle, bool keepOrientation) {
            System.Collections.Generic.List<HatchContour> parts = SCD.A();
            HatchContour part;
            // The HCD.A value is read before KCD.A changes it, and the same value is handed back
            // to KCD.A after all parts are offset.
            bool wasClosed = HCD.A(curve);
            KCD.A(curve, ID.A(23440) != 0);
            // distance also serves as the split tolerance. Each part is then offset with the
            // alreadySplit argument built from ID.A(23448), and the pieces from every part
            // accumulate in the same result list.
            CurveOffsetter.SplitCurve(curve, parts, keepOrientation, distance);
            for (int count = UCD.A(parts), index = ID.A(23444); index < count; index += ID.A(23452)) {
                part = XCD.A(parts, index);
                CurveOffsetter.OffsetCurve(distance, result, part, ID.A(23448) != 0, cornerStyle);
            }
            KCD.A(curve, wasClosed);
        }
    }
    /// <summary>
    /// Holds the edges that BuildLoops gathers into one loop, together with a state value. The
    /// constructor passes ID.A(23520), cast to OffsetLoopState, to BED.A.
    /// </summary>
    internal class OffsetLoop {
        private System.Collections.Generic.List<OffsetEdge> offsetEdges;
        private OffsetLoopState loopState;
        public OffsetLoop() {
            CED.A(this, new List<OffsetEdge>());
            BED.A(this, (OffsetLoopState)ID.A(23520));
        }
        /// <summary>
        /// 偏移后的兩條曲線的集合
        /// </summary>
        public List<OffsetEdge> OffsetEdges {
            get { return this.offsetEdges; }
            set { this.offsetEdges = value; }
        }
        public OffsetLoopState LoopState {
            get { return this.loopState; }
            set { this.loopState = value; }
        }
        /// <summary>
        /// Reports whether any two edges of this loop cross. The edges are copied with CloneEdge and
        /// sorted by smallest X, so the loop's own edge list is never reordered. The outer loop
        /// stops at the first crossing found.
        /// </summary>
        public bool HasCrossingEdges() {
            bool scanInner = ID.A(23456) != 0;
            bool scanOuter = ID.A(23460) != 0;
            bool intersects = ID.A(23464) != 0;
            OffsetEdge edge, other;
            List<OffsetEdge> edges = IED.A();
            double minX;
            double maxX;
            double otherMinX;
            double crossX;
            double endX;
            double otherEndX;
            double crossY;
            // The clones are taken from the list read through HED.A. Sorting them with
            // CompareByBounds puts edges with equal leading keys next to each other for the scan
            // below.
            int count = EED.A(HED.A(this));
            int index = ID.A(23468);
            for (; index < count; index += ID.A(23472)) {
                edge = DED.A(HED.A(this), index);
                GED.A(edges, edge.CloneEdge());
            }
            FED.A(edges, new Comparison<OffsetEdge>(OffsetEdge.CompareByBounds));
            int sortedCount = EED.A(edges);
            index = ID.A(23476);
            // scanOuter and scanInner are combined with & in the loop conditions, so an assignment
            // to either one can end its loop at the next test without a break.
            for (; index < sortedCount & scanOuter; index += ID.A(23516)) {
                edge = DED.A(edges, index);
                double startX = UBD.A(TDD.B(edge));
                endX = UBD.A(SDD.B(edge));
                minX = NCD.A(startX, endX);
                maxX = OCD.A(startX, endX);
                scanInner = ID.A(23480) != 0;
                for (int next = index + ID.A(23484); next < sortedCount & scanInner; next += ID.A(23512)) {
                    other = DED.A(edges, next);
                    double otherStartX = UBD.A(TDD.B(other));
                    otherEndX = UBD.A(SDD.B(other));
                    otherMinX = NCD.A(otherStartX, otherEndX);
                    // The product is negative or zero exactly when otherMinX lies between minX and
                    // maxX. For minX 2 and maxX 6, an otherMinX of 4 gives (2)(-2) = -4, while 7
                    // gives (5)(1) = 5. The product is compared with an ID.god value.
                    if ((otherMinX - minX) * (otherMinX - maxX) <= ID.god(23488)) {
                        // GB.A receives both edges' endpoint coordinates and writes crossX and
                        // crossY. Only a result equal to ID.A(23496) counts as a crossing; any
                        // other result moves on to the next candidate.
                        if ((int)GB.A(UBD.A(TDD.B(edge)), TBD.A(TDD.B(edge)), UBD.A(SDD.B(edge)), TBD.A(SDD.B(edge)), UBD.A(TDD.B(other)), TBD.A(TDD.B(other)), UBD.A(SDD.B(other)), TBD.A(SDD.B(other)), out crossX, out crossY) != ID.A(23496)) {
                            continue;
                        }
                        else {
                            intersects = ID.A(23500) != 0;
                            scanOuter = ID.A(23504) != 0;
                            break;
                        }
                    }
                    else {
                        // When otherMinX falls outside the current edge's range, scanInner is
                        // reassigned from ID.A(23508) before the for condition is tested again.
                        scanInner = ID.A(23508) != 0;
                    }
                }
            }
            return intersects;
        }
    }
    /// <summary>
    /// BuildLoopCurves is the entry point. Its private steps run in the order BuildLoops,
    /// MarkEdgesNearCurves, AddLoopCurves, and all of them share the same edges and loops lists.
    /// </summary>
    internal class OffsetLoopBuilder {
        public OffsetLoopBuilder() { }
        private static void AddLoopCurves(List<OffsetLoop> loops, List<HatchContour> result, double tolerance) {
            int loopCount = LED.A(loops), loopIndex = ID.A(23596);
            OffsetLoop loop;
            HatchContour curve;
            List<HatchPoint> points;
            // A loop contour is kept only if SP.A of its Area() is above tolerance squared. For
            // example, a tolerance of 0.2 gives a minArea of 0.04.
            double minArea = tolerance * tolerance;
            {
                List<OffsetEdge> edges;
                int edgeCount;
                for (; loopIndex < loopCount; loopIndex += ID.A(23616)) {
                    loop = KED.A(loops, loopIndex);
                    // A loop becomes a contour only when JED.A reports default(OffsetLoopState).
                    // MarkEdgesNearCurves applies the same test to each edge's ZDD.B value.
                    if (JED.A(loop) == default(OffsetLoopState)) {
                        curve = new HatchContour();
                        KCD.A(curve, ID.A(23600) != 0);
                        points = JCD.A(curve);
                        edges = HED.B(loop);
                        {
                            edgeCount = EED.A(edges);
                            int edgeIndex = ID.A(23604);
                            for (; edgeIndex < edgeCount; edgeIndex += ID.A(23608)) {
                                // Each point is a clone of the edge's TDD.B point, taken in list
                                // order, so the contour follows the order of the loop's edges.
                                LCD.A(points, TDD.B(DED.A(edges, edgeIndex)).Clone());
                            }
                        }
                        if (SP.A(curve.Area()) > minArea) {
                            JDD.A(curve, ID.A(23612) != 0);
                            QCD.A(result, curve);
                        }
                    }
                }
            }
        }
        private static void MarkEdgesNearCurves(List<OffsetEdge> edges, List<HatchContour> curves, double tolerance) {
            // tolerance is rescaled through SP.A and an ID.god factor before use. toleranceSquared
            // is derived from the rescaled value so that the distance tests can compare squares
            // without taking roots.
            tolerance = SP.A(tolerance) * ID.god(23620);
            double toleranceSquared = tolerance * tolerance;
            List<BoundarySegment> segmentsByLow1 = YED.A();
            // Every segment of every boundary curve goes into one list. The second list comes from
            // XED.A, and the two lists are sorted by different keys so that either axis can be
            // scanned.
            OffsetLoopBuilder.CollectSegments(curves, segmentsByLow1);
            List<BoundarySegment> segmentsByLow2 = XED.A(segmentsByLow1);
            int edgeCount = EED.A(edges), segmentCount = WED.A(segmentsByLow1);
            // With no edges or no segments, nothing is marked. This guard also keeps the SED.A
            // reads for firstLow1 and firstLow2 from running on empty lists.
            if (edgeCount != 0 && segmentCount != 0) {
                VED.A(segmentsByLow1, new Comparison<BoundarySegment>(BoundarySegment.CompareByXMin));
                VED.A(segmentsByLow2, new Comparison<BoundarySegment>(BoundarySegment.CompareByYMin));
                OffsetEdge edge;
                BoundarySegment segment;
                int segmentIndex;
                double low1, high1, high2, low2;
                double firstLow1 = PED.A(SED.A(segmentsByLow1, ID.A(23628)));
                double firstLow2 = QED.A(SED.A(segmentsByLow2, ID.A(23632)));
                for (int edgeIndex = ID.A(23636); edgeIndex < edgeCount; edgeIndex += ID.A(23664)) {
                    edge = DED.A(edges, edgeIndex);
                    if (JED.A(ZDD.B(edge)) == default(OffsetLoopState)) {
                        // Each edge's bounds are widened by the tolerance into a search window. An
                        // edge with UDD.A 3, TED.A 7 and a tolerance of 0.5 gets an X window from
                        // 2.5 to 7.5.
                        low2 = VDD.A(edge) - tolerance;
                        high2 = UED.A(edge) + tolerance;
                        low1 = UDD.A(edge) - tolerance;
                        high1 = TED.A(edge) + tolerance;
                        // Scans the sorted list in which the edge's low bound lies closer to that
                        // list's first key.
                        if (low1 - firstLow1 < low2 - firstLow2) {
                            segmentIndex = ID.A(23640);
                            for (; segmentIndex < segmentCount; segmentIndex += ID.A(23648)) {
                                segment = SED.A(segmentsByLow1, segmentIndex);
                                // A segment whose OED.A value is not above low1 is passed over
                                // without ending the scan. The list is sorted by PED.A, so a later
                                // segment can still reach into the window.
                                if (OED.A(segment) > low1) {
                                    // segmentsByLow1 is sorted by PED.A through CompareByXMin.
                                    // Once a segment's PED.A reaches high1, every later segment's
                                    // does too, so the scan stops.
                                    if (high1 <= PED.A(segment)) {
                                        break;
                                    }
                                    if (QED.A(segment) < high2) {
                                        if (RED.A(segment) > low2) {
                                            // On the first close segment, the edge's ZDD.B value
                                            // is passed to BED.B with a state taken from ID.A, and
                                            // the scan for this edge ends.
                                            if (OffsetLoopBuilder.SegmentsAreClose(UBD.A(TDD.B(edge)), TBD.A(TDD.B(edge)), UBD.A(SDD.B(edge)), TBD.A(SDD.B(edge)), UBD.A(NED.A(segment)), TBD.A(NED.A(segment)), UBD.A(MED.A(segment)), TBD.A(MED.A(segment)), tolerance, toleranceSquared)) {
                                                BED.B(ZDD.B(edge), (OffsetLoopState)ID.A(23644));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            segmentIndex = ID.A(23652);
                            for (; segmentIndex < segmentCount; segmentIndex += ID.A(23660)) {
                                segment = SED.A(segmentsByLow2, segmentIndex);
                                if (RED.A(segment) > low2) {
                                    // This branch mirrors the one above on segmentsByLow2, which
                                    // is sorted by QED.A through CompareByYMin. Once QED.A reaches
                                    // high2, no later segment can overlap the window.
                                    if (high2 <= QED.A(segment)) {
                                        break;
                                    }
                                    if (PED.A(segment) < high1) {
                                        if (OED.A(segment) > low1) {
                                            if (OffsetLoopBuilder.SegmentsAreClose(UBD.A(TDD.B(edge)), TBD.A(TDD.B(edge)), UBD.A(SDD.B(edge)), TBD.A(SDD.B(edge)), UBD.A(NED.A(segment)), TBD.A(NED.A(segment)), UBD.A(MED.A(segment)), TBD.A(MED.A(segment)), tolerance, toleranceSquared)) {
                                                BED.B(ZDD.B(edge), (OffsetLoopState)ID.A(23656));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each curve with more than ID.A(23672) points contributes one BoundarySegment per
        /// consecutive pair of points. When HCD.A is true, it also adds one segment from the last
        /// point back to the point at ID.A(23688).
        /// </summary>
        private static void CollectSegments(List<HatchContour> curves, List<BoundarySegment> segments) {
            HatchContour curve;
            List<HatchPoint> points;
            HatchPoint previous, current = null;
            for (int curveCount = UCD.A(curves), curveIndex = ID.A(23668); curveIndex < curveCount; curveIndex += ID.A(23692)) {
                curve = XCD.A(curves, curveIndex);
                points = JCD.A(curve);
                int pointCount = ICD.A(points);
                if (pointCount > ID.A(23672)) {
                    previous = GCD.A(points, ID.A(23676));
                    for (int pointIndex = ID.A(23680); pointIndex < pointCount; pointIndex += ID.A(23684)) {
                        current = GCD.A(points, pointIndex);
                        ZED.A(segments, new BoundarySegment(previous, current));
                        previous = current;
                    }
                    if (HCD.A(curve)) {
                        ZED.A(segments, new BoundarySegment(current, GCD.A(points, ID.A(23688))));
                    }
                }
            }
        }
        /// <summary>
        /// Returns at the first test that succeeds. The tests run in this order: the second
        /// segment's start near the first segment, the first segment's start near the second
        /// segment, then a crossing. x2,y2 and x4,y4 serve only as segment ends, never as test
        /// points.
        /// </summary>
        private static bool SegmentsAreClose(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double tolerance, double toleranceSquared) {
            bool close = OffsetLoopBuilder.IsPointNearSegment(x1, y1, x2, y2, x3, y3, tolerance, toleranceSquared);
            if (!close) {
                close = OffsetLoopBuilder.IsPointNearSegment(x3, y3, x4, y4, x1, y1, tolerance, toleranceSquared);
            }
            if (!close) {
                close = OffsetLoopBuilder.SegmentsCross(x1, y1, x2, y2, x3, y3, x4, y4);
            }
            return close;
        }
        /// <summary>
        /// dot / lengthSquared is the position along the segment of the point's projection. At or
        /// before the start, the distance is measured to the start; when lengthSquared &lt;= dot,
        /// it is measured to the end; otherwise it is measured to the foot of the perpendicular.
        /// Every test compares squared distances.
        /// </summary>
        private static bool IsPointNearSegment(double startX, double startY, double endX, double endY, double pointX, double pointY, double tolerance, double toleranceSquared) {
            double segmentX = endX - startX;
            double segmentY = endY - startY;
            double offsetX = pointX - startX;
            double offsetY = pointY - startY;
            double dot = segmentX * offsetX + segmentY * offsetY;
            if (dot <= ID.god(23696)) {
                return (startX - pointX) * (startX - pointX) + (startY - pointY) * (startY - pointY) < toleranceSquared;
            }
            double lengthSquared = segmentX * segmentX + segmentY * segmentY;
            if (lengthSquared <= dot) {
                return (endX - pointX) * (endX - pointX) + (endY - pointY) * (endY - pointY) < toleranceSquared;
            }
            // Worked example, when the earlier tests fall through: a segment from (0,0) to (10,0)
            // and the point (4,3) give dot 40, lengthSquared 100 and ratio 0.4. The foot of the
            // perpendicular is (4,0), so the squared distance is 9, and the point is near if
            // toleranceSquared exceeds 9.
            double ratio = dot / lengthSquared;
            return (ratio * segmentX + startX - pointX) * (ratio * segmentX + startX - pointX) + (ratio * segmentY + startY - pointY) * (ratio * segmentY + startY - pointY) < toleranceSquared;
        }
        private static bool SegmentsCross(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
            double secondX = x4 - x3;
            double secondY = y4 - y3;
            double startDeltaY, startDeltaX;
            double firstX = x2 - x1;
            double firstY = y2 - y1;
            startDeltaY = y1 - y3;
            startDeltaX = x1 - x3;
            double numeratorFirst, numeratorSecond;
            // denominator is the cross product of the two direction vectors, so it is zero for
            // parallel or zero-length segments. The lines meet at t = numeratorFirst / denominator
            // along the first segment and s = numeratorSecond / denominator along the second; the
            // checks compare the numerators with denominator instead of dividing.
            double denominator = secondY * firstX - secondX * firstY;
            numeratorFirst = secondX * startDeltaY - secondY * startDeltaX;
            numeratorSecond = firstX * startDeltaY - firstY * startDeltaX;
            // Worked example: (0,0)-(2,0) against (1,-1)-(1,1) gives denominator 4 and both
            // numerators 2, so t = s = 0.5. If the checks against the ID.god values pass, the last
            // test returns 2 < 4.
            if (denominator != ID.god(23704)) {
                if (numeratorFirst > ID.god(23712)) {
                    if (numeratorSecond > ID.god(23720) && numeratorFirst < denominator) {
                        return numeratorSecond < denominator;
                    }
                }
                return ID.A(23728) != 0;
            }
            return ID.A(23732) != 0;
        }
        private static void BuildLoops(List<OffsetEdge> edges, List<OffsetLoop> loops) {
            {
                OffsetEdge first, current;
                List<OffsetEdge> loopEdges;
                int edgeCount = EED.A(edges);
                OffsetLoop loop;
                int index = ID.A(23736);
                for (; index < edgeCount; index += ID.A(23740)) {
                    first = DED.A(edges, index);
                    // An edge starts a new loop only when ZDD.B reports null for it.
                    if (ZDD.B(first) == null) {
                        loop = new OffsetLoop();
                        loopEdges = HED.B(loop);
                        current = first;
                        // The walk follows XDD.B from each edge and ends on reaching the starting
                        // edge again or a null link. An open chain still becomes a loop holding
                        // the edges reached so far.
                        do {
                            if (current == null) {
                                break;
                            }
                            GED.A(loopEdges, current);
                            YDD.A(current, loop);
                            current = XDD.B(current);
                        }
                        while (first != current);
                        AFD.A(loops, loop);
                    }
                }
            }
        }
        public static List<HatchContour> BuildLoopCurves(List<HatchContour> result, List<HatchContour> curves, List<HatchContour> boundaries, double tolerance) {
            List<OffsetEdge> edges = IED.A();
            List<OffsetLoop> loops = BFD.A();
            // SB.A receives the curves and the edges list created by IED.A. The edges and loops
            // then pass through the three steps, and the returned list is the result argument
            // itself with new contours appended.
            bool found = SB.A(curves, edges);
            OffsetLoopBuilder.BuildLoops(edges, loops);
            OffsetLoopBuilder.MarkEdgesNearCurves(edges, boundaries, tolerance);
            OffsetLoopBuilder.AddLoopCurves(loops, result, tolerance);
            return result;
        }
    }
    /// <summary>
    /// minX is computed once, in the constructor, from NCD.A of the two endpoint values read
    /// through UBD.A. The StartPoint and EndPoint setters do not update it, so CompareByMinX keeps
    /// using the value from construction.
    /// </summary>
    internal class PolyCurveEdge {
        private int startIndex;
        private HatchPoint startPoint;
        private HatchPoint endPoint;
        private double minX;
        public PolyCurveEdge(HatchPoint start, HatchPoint end, int index) {
            GFD.A(this, start);
            FFD.A(this, end);
            EFD.A(this, index);
            this.minX = NCD.A(UBD.A(DFD.A(this)), UBD.A(CFD.A(this)));
        }
        /// <summary>
        /// 線段時代表在曲線中的開始索引，一般為：-1；
        /// 圓弧時代表圓心索引
        /// </summary>
        public int StartIndex {
            get { return this.startIndex; }
            set { this.startIndex = value; }
        }
        public HatchPoint StartPoint {
            get { return this.startPoint; }
            set { this.startPoint = value; }
        }
        public HatchPoint EndPoint {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }
        public static int CompareByMinX(PolyCurveEdge first, PolyCurveEdge second) {
            return ON.A(ref first.minX, second.minX);
        }
    }
    /// <summary>
    /// A point tagged with an index and the PolyCurveEdge it lies on. CompareAlongEdge orders
    /// intersections first by that index, then by position along the edge.
    /// </summary>
    internal class EdgeIntersection {
        private int index;
        private PolyCurveEdge polyEdge;
        private double x;
        private double y;
        private bool isExists;
        public EdgeIntersection(double x, double y, int index, PolyCurveEdge edge) {
            LFD.A(this, x);
            KFD.A(this, y);
            JFD.A(this, index);
            IFD.A(this, edge);
            HFD.A(this, ID.A(23752) != 0);
        }
        /// <summary>
        /// Unlike the other constructor, this one passes ID.god values to LFD and KFD instead of
        /// taking coordinates from arguments.
        /// </summary>
        public EdgeIntersection(int index, PolyCurveEdge edge) {
            LFD.A(this, ID.god(23756));
            KFD.A(this, ID.god(23764));
            JFD.A(this, index);
            IFD.A(this, edge);
            HFD.A(this, ID.A(23772) != 0);
        }
        /// <summary>
        /// 交點所在線的Index
        /// </summary>
        public int Index {
            get { return this.index; }
            set { this.index = value; }
        }
        public PolyCurveEdge PolyEdge {
            get { return this.polyEdge; }
            set { this.polyEdge = value; }
        }
        public double X {
            get { return this.x; }
            set { this.x = value; }
        }
        public double Y {
            get { return this.y; }
            set { this.y = value; }
        }
        public bool IsExists {
            get { return this.isExists; }
            set { this.isExists = value; }
        }
        public static int CompareAlongEdge(EdgeIntersection first, EdgeIntersection second) {
            double tolerance = ID.god(23744);
            int result;
            int firstIndex = PFD.A(first);
            // NN.A on the two indices decides the order. Positions along the edge are compared
            // only when the indices tie.
            result = NN.A(ref firstIndex, PFD.A(second));
            if (result == 0) {
                // The edge comes from first alone, so when the indices tie, the second argument is
                // taken to lie on the same edge.
                PolyCurveEdge edge = OFD.A(first);
                double value;
                // If JV.A holds for the two endpoint values read through UBD.A with the ID.god
                // tolerance, NFD values are compared; otherwise MFD values are compared.
                if (JV.A(UBD.A(DFD.B(edge)), UBD.A(CFD.B(edge)), tolerance)) {
                    if (TBD.A(DFD.B(edge)) > TBD.A(CFD.B(edge))) {
                        value = NFD.A(first);
                        // Negation reverses the order, so when the DFD.B point's TBD.A value is
                        // above the CFD.B point's, the larger NFD value sorts first.
                        result = -ON.A(ref value, NFD.A(second));
                    }
                    else {
                        value = NFD.A(first);
                        result = ON.A(ref value, NFD.A(second));
                    }
                }
                else if (UBD.A(DFD.B(edge)) > UBD.A(CFD.B(edge))) {
                    value = MFD.A(first);
                    result = -ON.A(ref value, MFD.A(second));
                }
                else {
                    value = MFD.A(first);
                    result = ON.A(ref value, MFD.A(second));
                }
            }
            return result;
        }
    }
    /// <summary>
    /// A straight segment between two HatchPoints with cached bounds. CollectSegments builds these
    /// segments, and MarkEdgesNearCurves sorts and scans them.
    /// </summary>
    internal class BoundarySegment {
        private HatchPoint startPoint;
        private HatchPoint endPoint;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        /// <summary>
        /// The bounds are taken from the endpoints at construction, and the sort comparers
        /// CompareByXMin and CompareByYMin read only those cached minimums.
        /// </summary>
        public BoundarySegment(HatchPoint start, HatchPoint end) {
            VFD.A(this, start);
            UFD.A(this, end);
            // TFD and RFD receive the smaller of each pair, and SFD and QFD the larger. Points
            // with UBD.A values 4 and 2 and TBD.A values 1 and 3 give TFD 2, SFD 4, RFD 1 and QFD
            // 3.
            if (UBD.A(start) > UBD.A(end)) {
                TFD.A(this, UBD.A(end));
                SFD.A(this, UBD.A(start));
            }
            else {
                TFD.A(this, UBD.A(start));
                SFD.A(this, UBD.A(end));
            }
            if (TBD.A(start) > TBD.A(end)) {
                RFD.A(this, TBD.A(end));
                QFD.A(this, TBD.A(start));
            }
            else {
                RFD.A(this, TBD.A(start));
                QFD.A(this, TBD.A(end));
            }
        }
        public HatchPoint StartPoint {
            get { return this.startPoint; }
            set { this.startPoint = value; }
        }
        public HatchPoint EndPoint {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }
        public double XMin {
            get { return this.xMin; }
            set { this.xMin = value; }
        }
        public double XMax {
            get { return this.xMax; }
            set { this.xMax = value; }
        }
        public double YMin {
            get { return this.yMin; }
            set { this.yMin = value; }
        }
        public double YMax {
            get { return this.yMax; }
            set { this.yMax = value; }
        }
        /// <summary>
        /// The early break in MarkEdgesNearCurves depends on segmentsByLow1 being sorted by this
        /// PED.A key.
        /// </summary>
        public static int CompareByXMin(BoundarySegment first, BoundarySegment second) {
            double value = PED.A(first);
            return ON.A(ref value, PED.A(second));
        }
        /// <summary>
        /// Sorting segmentsByLow2 by this QED.A key is what allows the second scan in
        /// MarkEdgesNearCurves to stop early.
        /// </summary>
        public static int CompareByYMin(BoundarySegment first, BoundarySegment second) {
            double value = QED.A(first);
            return ON.A(ref value, QED.A(second));
        }
    }
}
