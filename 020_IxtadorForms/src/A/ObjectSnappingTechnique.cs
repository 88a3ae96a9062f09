/*
 * Computes object snap points and tracking points for a CAD cursor. Snap runs once per mouse
 * event. The first call only records a start point, and later calls return false until a BUD test
 * against that point fails. After that, polar tracks, extension tracks and the nearest object snap
 * candidate are appended to the caller's list. FindSnapPoint rebuilds the candidates on each call
 * from the shapes Reset loads, the extra points and any points a handler supplies, all limited to
 * a square around the cursor. The caller's acquiredPoints list, grown by AcquirePoint, feeds
 * intersections, polar origins and extension tracks. Initialize, through Reset, loads the shapes
 * Snap searches, so it must run before Snap.
 */
using System;

namespace A
{
    /// <summary>
    /// Implements ISnappingTechnique. The public surface is the two constructors,
    /// SetExtraSnapPoints, the two Initialize overloads, EndSnapping and Snap. Everything else is
    /// private helpers plus four nested data types.
    /// </summary>
    internal class ObjectSnappingTechnique : Ixtador.Forms.Cad.Snap.ISnappingTechnique
    {
        /// <summary>
        /// Passed to CM whenever Snap or a tracking method sizes its aperture. Reset reads shapes
        /// from it, and it is handed to every snap point Snap builds.
        /// </summary>
        private Ixtador.Forms.Cad.IActionReceiver actionReceiver;

        /// <summary>
        /// Set by Snap to the nearest candidate just before that candidate is wrapped for the
        /// caller. Reset puts it back to null.
        /// </summary>
        private Ixtador.Forms.Cad.Snap.ObjectSnapPoint currentSnapPoint;

        /// <summary>
        /// List owned by the caller and shared by reference. AcquirePoint changes it through UTD,
        /// TTD and STD, and Reset and EndSnapping pass it to XTD. Its points seed the intersection
        /// search, the polar origins and the extension tracks.
        /// </summary>
        private System.Collections.Generic.IList<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> acquiredPoints;

        /// <summary>
        /// Holds the cursor position from the first Snap call after Reset. While it is null, the
        /// next Snap call only records the position and returns false.
        /// </summary>
        private Ixtador.Forms.Cad.Snap.ObjectSnapPoint startPoint;

        /// <summary>
        /// False until BUD reports that the cursor has left the half aperture around startPoint.
        /// While it is false, Snap returns false without snapping. Once set, it stays true until
        /// Reset.
        /// </summary>
        private bool hasMoved;

        /// <summary>
        /// The most recent point passed to AcquirePoint. Snap re-arms canAcquire only after BUD
        /// finds the cursor outside the half aperture around this point, so resting on one point
        /// acquires it a single time.
        /// </summary>
        private Ixtador.Forms.Cad.Snap.ObjectSnapPoint lastAcquiredPoint;

        /// <summary>
        /// Gate for AcquirePoint. It is set true when the cursor is away from lastAcquiredPoint. It
        /// is cleared after any pass in which BUD accepts the nearest candidate at two thirds of
        /// the half aperture, whether or not that pass acquired anything.
        /// </summary>
        private bool canAcquire;

        /// <summary>
        /// Bit mask read as an int. Value 1 gates endpoints, 2 midpoints (and direction points as
        /// polar origins), 4 centers, 8 quadrants, 16 dot nodes, 32 intersections, 64 extension
        /// tracks and 128 polar tracks. Text nodes are added whatever the mask holds.
        /// </summary>
        private Ixtador.Forms.Cad.Snap.SnappingEnableInformation settings;

        /// <summary>
        /// Shape list fetched in Reset. FindSnapPoint visits every entry in list order on each
        /// call.
        /// </summary>
        private System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> shapes;

        /// <summary>
        /// Scratch list refilled on each FindSnapPoint call. AddCandidate and the extra-point and
        /// handler loops append to it, and FindNearestCandidate reads it.
        /// </summary>
        private System.Collections.Generic.List<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> candidates;

        /// <summary>
        /// Points considered on every FindSnapPoint call in addition to the shape points. It starts
        /// as an empty list and is replaced by SetExtraSnapPoints and by EndSnapping.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> extraSnapPoints;

        /// <summary>
        /// Polar track origins, used when values 128 and 2 are both set in the mask. The Initialize
        /// overload that takes direction points fills it.
        /// </summary>
        private System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> directionPoints = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
        private System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> secondaryDirectionPoints = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
        /// <summary>
        /// Slack of 1e-6, set by both constructors. It widens the parameter range tests for closing
        /// segments in IntersectPolylinePolyline and the root range in IntersectPolylineArc.
        /// </summary>
        private float tolerance;

        /// <summary>
        /// Optional callback raised once per FindSnapPoint call. Only the four-argument constructor
        /// sets it.
        /// </summary>
        private System.EventHandler<Ixtador.Forms.Cad.Snap.ObjectSnappingEventArgs> snappingHandler;

        /// <summary>
        /// Leaves snappingHandler null, so FindSnapPoint never raises the event. The shapes field
        /// stays unset until Initialize runs Reset.
        /// </summary>
        public ObjectSnappingTechnique(Ixtador.Forms.Cad.IActionReceiver receiver, Ixtador.Forms.Cad.Snap.SnappingEnableInformation snapSettings, System.Collections.Generic.IList<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> trackedPoints)
        {
            actionReceiver = receiver;
            settings = snapSettings;
            acquiredPoints = trackedPoints;
            candidates = new System.Collections.Generic.List<Ixtador.Forms.Cad.Snap.ObjectSnapPoint>();
            tolerance = 1E-06f;
            extraSnapPoints = new System.Collections.Generic.List<Ixtador.Forms.Cad.Snap.ObjectSnapPoint>();
        }

        /// <summary>
        /// Same as the three-argument form, plus a handler whose event args can supply more
        /// candidate points on every FindSnapPoint call.
        /// </summary>
        public ObjectSnappingTechnique(Ixtador.Forms.Cad.IActionReceiver receiver, Ixtador.Forms.Cad.Snap.SnappingEnableInformation snapSettings, System.Collections.Generic.IList<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> trackedPoints, System.EventHandler<Ixtador.Forms.Cad.Snap.ObjectSnappingEventArgs> handler)
        {
            actionReceiver = receiver;
            settings = snapSettings;
            acquiredPoints = trackedPoints;
            candidates = new System.Collections.Generic.List<Ixtador.Forms.Cad.Snap.ObjectSnapPoint>();
            tolerance = 1E-06f;
            snappingHandler = handler;
            extraSnapPoints = new System.Collections.Generic.List<Ixtador.Forms.Cad.Snap.ObjectSnapPoint>();
        }

        /// <summary>
        /// Builds the candidate list for a square of side size centred on (x, y) and returns the
        /// nearest candidate, or null when none falls inside. Candidates are added in this order:
        /// intersections among acquired shapes (value 32), every loaded shape, the extra points,
        /// then the handler's points. The order matters for ties, which FindNearestCandidate
        /// settles in favour of the earliest entry.
        /// </summary>
        private Ixtador.Forms.Cad.Snap.ObjectSnapPoint FindSnapPoint(float x, float y, float size)
        {
            // The half size is the offset on each side. For example, size 10 at (100, 50) passes
            // 95, 105, 45 and 55 to AX.
            size /= 2f;
            Ixtador.Framework.Shapes.IxtadorRectangle area = AX.A(x - size, x + size, y - size, y + size);
            ZRD.A(candidates);
            // Intersections come only from the shapes attached to acquired points, not from all
            // loaded shapes. AddIntersections also limits how many of those shapes it pairs.
            if (((int)settings.ObjectSnappingTypesEnabled & 32) > 0)
            {
                this.AddTrackedShapeIntersections(area);
            }

            System.Collections.Generic.IEnumerator<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> enumerator;
            int i = 0;

            // Each loaded shape offers its own points according to its type. Shapes are visited in
            // list order, which decides who wins a tie in FindNearestCandidate.
            while (i < ON.A(shapes))
            {
                this.AddShapeSnapPoints(MN.A(shapes, i), area);
                i++;
            }

            // Extra points bypass AddCandidate. UL tests them against area using their own NRD and
            // MRD values, and they are added as they are, keeping whatever shapes and type they
            // already carry.
            enumerator = YRD.A(extraSnapPoints);

            while (FN.A(enumerator))
            {
                Ixtador.Forms.Cad.Snap.ObjectSnapPoint point = XRD.A(enumerator);
                if (UL.A(area, NRD.A(point), MRD.A(point)))
                {
                    SRD.A(candidates, point);
                }
            }

            // Fresh args are built and the handler runs synchronously on each call. The points
            // read back from the args through URD are area-filtered the same way as the extra
            // points.
            if (snappingHandler != null)
            {
                Ixtador.Forms.Cad.Snap.ObjectSnappingEventArgs args = WRD.A();
                VRD.A(snappingHandler, this, args);
                System.Collections.Generic.IList<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> suppliedPoints = URD.A(args);
                if (extraSnapPoints != null)
                {
                    int k = 0;

                    while (k < RRD.A(suppliedPoints))
                    {
                        if (UL.A(area, NRD.A(TRD.A(suppliedPoints, k)), MRD.A(TRD.A(suppliedPoints, k))))
                        {
                            SRD.A(candidates, TRD.A(suppliedPoints, k));
                        }

                        k++;
                    }
                }
            }

            return this.FindNearestCandidate(x, y);
        }

        /// <summary>
        /// Pools the shapes of every acquired point (read through ASD) into one list and hands it
        /// to AddIntersections, so intersections appear only where shapes of acquired points cross.
        /// ZR is applied to the enumerator in a finally block, so it runs even when the loop
        /// throws.
        /// </summary>
        private void AddTrackedShapeIntersections(Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> trackedShapes = LS.A();
            System.Collections.Generic.IEnumerator<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> enumerator = YRD.A(acquiredPoints);
            try
            {
                while (FN.A(enumerator))
                {
                    Ixtador.Forms.Cad.Snap.ObjectSnapPoint point = XRD.A(enumerator);
                    XPB.A(trackedShapes, ASD.A(point));
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    ZR.A(enumerator);
                }
            }

            this.AddIntersections(area, trackedShapes);
        }

        /// <summary>
        /// Picks the candidate with the smallest sum of squared differences from (x, y), so no root
        /// is taken. Returns null for a null or empty list. A later candidate replaces the current
        /// one only when strictly nearer. On an exact tie, the current one keeps its place and
        /// gains the tied candidate's first shape, so one point can report several shapes.
        /// </summary>
        private Ixtador.Forms.Cad.Snap.ObjectSnapPoint FindNearestCandidate(float x, float y)
        {
            float dy;
            float distance;
            float nearestDistance;
            Ixtador.Forms.Cad.Snap.ObjectSnapPoint nearest = null;
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> mergedShapes = LS.A();
            if (candidates != null)
            {
                if (BSD.A(candidates) != 0)
                {
                    // Seeds the search with the first candidate. For example, NRD and MRD values
                    // of (3, 4) against (0, 0) give 9 + 16 = 25.
                    float dx = (NRD.A(CSD.A(candidates, 0)) - x) * (NRD.A(CSD.A(candidates, 0)) - x);
                    dy = (MRD.A(CSD.A(candidates, 0)) - y) * (MRD.A(CSD.A(candidates, 0)) - y);
                    nearestDistance = dx + dy;
                    nearest = CSD.A(candidates, 0);
                    int i = 1;

                    // Strictly nearer candidates replace nearest, equal ones merge their shapes
                    // into it, and farther ones are ignored.
                    while (i < BSD.A(candidates))
                    {
                        float dx1 = (NRD.A(CSD.A(candidates, i)) - x) * (NRD.A(CSD.A(candidates, i)) - x);
                        dy = (MRD.A(CSD.A(candidates, i)) - y) * (MRD.A(CSD.A(candidates, i)) - y);
                        distance = dx1 + dy;
                        if (nearestDistance >= distance)
                        {
                            // A tie needs equal float sums, as when two lines share an end and
                            // both offer it. The merged list is a fresh list holding all of
                            // nearest's shapes plus the tied candidate's first shape, and it is
                            // given back to nearest through LRD.B.
                            if (nearestDistance == distance)
                            {
                                mergedShapes = LS.A();
                                int m = 0;
                                while (m < ON.A(ASD.A(nearest)))
                                {
                                    ES.A(mergedShapes, MN.A(ASD.A(nearest), m));
                                    m++;
                                }

                                ES.A(mergedShapes, MN.A(ASD.A(CSD.A(candidates, i)), 0));
                                LRD.B(nearest, mergedShapes);
                            }
                            else
                            {
                                nearest = CSD.A(candidates, i);
                                nearestDistance = distance;
                            }
                        }

                        i++;
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// Dispatches on the type XR reports. Any type not listed here adds no candidates. Paths
        /// come back through this method once for each of their subpaths.
        /// </summary>
        private void AddShapeSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            switch (XR.A(shape))
            {
                case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
                    this.AddLineSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
                    this.AddArcSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                    this.AddPolylineSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.Dot:
                    this.AddDotSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.Path:
                    this.AddPathSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.BezierPath:
                    this.AddBezierSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.Spiral:
                    this.AddSpiralSnapPoints(shape, area);
                    break;
                case Ixtador.Framework.Shapes.IxtadorShapeType.Text:
                    this.AddTextSnapPoints(shape, area);
                    break;
            }
        }

        /// <summary>
        /// A dot offers a single Node candidate built from its MPC and LPC values, and only when
        /// value 16 is set.
        /// </summary>
        private void AddDotSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorDot dot = (Ixtador.Framework.Shapes.IxtadorDot)shape;
            if (((int)settings.ObjectSnappingTypesEnabled & 16) > 0)
            {
                this.AddCandidate(area, GM.A(MPC.A(dot), LPC.A(dot)), dot, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
            }
        }

        /// <summary>
        /// Offers both ends as EndPoint candidates (value 1) and their mean as a MidPoint candidate
        /// (value 2). For example, if JS and GS give the LK, KK pairs (0, 0) and (4, 2), mid is (2,
        /// 1). mid is computed even when value 2 is clear.
        /// </summary>
        private void AddLineSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorPoint mid;
            Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)shape;
            mid = GM.A((LK.A(JS.A(line)) + LK.A(GS.A(line))) / 2f, (KK.A(JS.A(line)) + KK.A(GS.A(line))) / 2f);
            if (((int)settings.ObjectSnappingTypesEnabled & 1) > 0)
            {
                this.AddCandidate(area, JS.A(line), line, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                this.AddCandidate(area, GS.A(line), line, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 2) > 0)
            {
                this.AddCandidate(area, mid, line, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.MidPoint);
            }
        }

        /// <summary>
        /// Offers EndPoint candidates at both ends of the spiral and the IRC point as Center. The
        /// inner end is (x, y) offset by IRC. The outer end sits at radius MRC times turns, at
        /// angle 2π·turns plus theta. theta is the PJC angle of the inner end less 2π·startRatio.
        /// The outer end is offered only when KRC is positive.
        /// </summary>
        private void AddSpiralSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorSpiral spiral = (Ixtador.Framework.Shapes.IxtadorSpiral)shape;
            // turns and startRatio are KRC and HRC expressed in units of MRC. For example, with
            // MRC 2, KRC 6 and HRC 1, turns is 3 and startRatio is 0.5.
            float turns = KRC.A(spiral) / MRC.A(spiral);
            float startRatio = HRC.A(spiral) / MRC.A(spiral);
            // direction multiplies every y offset, so the spiral is mirrored when QRC is true.
            float direction = QRC.A(spiral) ? -1f : 1f;
            float x = HRC.A(spiral) * (float)XL.A(PRC.A(spiral));
            float y = direction * HRC.A(spiral) * (float)WL.A(PRC.A(spiral));
            float theta = (float)(PJC.A(y / MRC.A(spiral) / startRatio, x / MRC.A(spiral) / startRatio) - 2 * Math.PI * startRatio);
            if (((int)settings.ObjectSnappingTypesEnabled & 1) > 0)
            {
                if (KRC.A(spiral) > 0)
                {
                    float endX = MRC.A(spiral) * turns * (float)XL.A(2 * Math.PI * turns + theta) + LK.
                        A(IRC.A(spiral));
                    float endY = direction * MRC.A(spiral) * turns * (float)WL.A(2 * Math.PI * turns + theta) +
                                 KK.A(IRC.A(spiral));
                    this.AddCandidate(area, GM.A(endX, endY),
                        spiral, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                }

                this.AddCandidate(area, GM.A(x + LK.A(IRC.A(spiral)), y + KK.A(IRC.A(spiral))),
                    spiral, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 4) > 0)
            {
                this.AddCandidate(area, IRC.A(spiral), spiral, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Center);
            }
        }

        /// <summary>
        /// Splits a path into subpaths, turns each into a shape with YOC and feeds it back through
        /// AddShapeSnapPoints, so each subpath offers the points its own type allows. Subpath 0 is
        /// built with VOC of the path, and each later subpath with WOC of the subpath before it. A
        /// null VOC or an empty subpath list adds nothing.
        /// </summary>
        private void AddPathSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorPath path = (Ixtador.Framework.Shapes.IxtadorPath)shape;
            System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> subpaths = UKC.A(path);
            if (VOC.A(path) != null)
            {
                if (SKC.A(subpaths) > 0)
                {
                    int i = 0;
                    while (i < SKC.A(subpaths))
                    {
                        Ixtador.Framework.Shapes.IxtadorShape subShape;
                        if (i == 0)
                        {
                            subShape = YOC.A(XOC.A(subpaths, i), VOC.A(path));
                        }
                        else
                        {
                            subShape = YOC.A(XOC.A(subpaths, i),
                                WOC.A(XOC.A(subpaths, i - 1)));
                        }

                        // YOC can give null for a subpath, and that subpath is skipped. The next
                        // subpath still gets its input from WOC of the skipped raw subpath, so the
                        // chain is not broken.
                        if (subShape != null)
                        {
                            this.AddShapeSnapPoints(subShape, area);
                        }

                        i++;
                    }

                    // When TKC holds, ZXC of VOC and the last subpath's WOC is offered as a
                    // MidPoint under value 2. It is tagged with the whole path rather than with a
                    // subpath.
                    if (TKC.A(path))
                    {
                        Ixtador.Framework.Shapes.IxtadorPoint mid = ZXC.A(VOC.A(path),
                            WOC.A(XOC.A(subpaths, SKC.A(subpaths) - 1)));
                        if (((int)settings.ObjectSnappingTypesEnabled & 2) > 0)
                        {
                            this.AddCandidate(area, mid, path,
                                Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.MidPoint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Under value 1, offers every third AKC entry from index 0 as an EndPoint. When DSD is
        /// true, the limit drops three entries. For example, with 7 entries, DSD false visits 0, 3
        /// and 6, while DSD true stops at 4 and visits only 0 and 3.
        /// </summary>
        private void AddBezierSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorBezierPath bezierPath = (Ixtador.Framework.Shapes.IxtadorBezierPath)shape;
            if (((int)settings.ObjectSnappingTypesEnabled & 1) > 0)
            {
                int lastIndex =
                    DSD.A(bezierPath) ? YJC.A(AKC.A(bezierPath)) - 3 : YJC.A(AKC.A(bezierPath));
                int i = 0;
                while (i < lastIndex)
                {
                    this.AddCandidate(area, ZJC.A(AKC.A(bezierPath), i), bezierPath,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                    i += 3;
                }
            }
        }

        /// <summary>
        /// Open arcs (circular and elliptical arc manipulators) offer both ends and only the quadrants that fall inside
        /// their sweep. All other arcs offer just the start point and all four quadrants, whatever
        /// their sweep.
        /// </summary>
        private void AddArcSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape;
            if (((int)settings.ObjectSnappingTypesEnabled & 4) > 0)
            {
                this.AddCandidate(area, QJC.A(arc), arc,
                    Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Center);
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 1) > 0)
            {
                // Start and end come from GetEllipsePoint at angles FJC and FJC + CHC. The
                // arguments are SJC as radiusX, SJC times RJC as radiusY and IKC as rotation, the
                // same pattern used for every point on this arc.
                if (HOD.A(IOD.A(shape)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc ||
                    HOD.A(IOD.A(shape)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint startPointOnArc = GetEllipsePoint(FJC.A(arc), QJC.A(arc),
                        SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                    Ixtador.Framework.Shapes.IxtadorPoint endPointOnArc = GetEllipsePoint(FJC.A(arc) + CHC.A(arc),
                        QJC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                    this.AddCandidate(area, startPointOnArc, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                    this.AddCandidate(area, endPointOnArc, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                }
                else
                {
                    // For any other manipulator type, only the point at FJC is offered, whatever
                    // CHC is.
                    Ixtador.Framework.Shapes.IxtadorPoint startPointOnArc =
                        GetEllipsePoint(FJC.A(arc), QJC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc),
                            IKC.A(arc));
                    this.AddCandidate(area, startPointOnArc, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                }
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 8) > 0)
            {
                // Quadrants are the points at parametric angles 0, π/2, π and 3π/2.
                // GetEllipsePoint applies IKC, so on a rotated ellipse these points turn with its
                // axes.
                Ixtador.Framework.Shapes.IxtadorPoint quadrant180 = GetEllipsePoint((float)Math.PI, QJC.A(arc), SJC.A(arc),
                    SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                Ixtador.Framework.Shapes.IxtadorPoint quadrant0 = GetEllipsePoint(0, QJC.A(arc), SJC.A(arc),
                    SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                Ixtador.Framework.Shapes.IxtadorPoint quadrant90 = GetEllipsePoint((float)(Math.PI / 2), QJC.A(arc),
                    SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                Ixtador.Framework.Shapes.IxtadorPoint quadrant270 = GetEllipsePoint((float)(3 * Math.PI / 2), QJC.A(arc),
                    SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                if (HOD.A(IOD.A(shape)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc ||
                    HOD.A(IOD.A(shape)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
                {
                    // Both the quadrant angle and the start angle are offset by IKC before ESD
                    // checks the quadrant against the start and the sweep CHC. Adding the same
                    // offset to both keeps the test relative to the start.
                    if (ESD.A(0 + IKC.A(arc), FJC.A(arc) + IKC.A(arc), CHC.A(arc)))
                    {
                        this.AddCandidate(area, quadrant0, arc,
                            Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    }

                    if (ESD.A((float)(Math.PI / 2 + IKC.A(arc)), FJC.A(arc) + IKC.A(arc),
                            CHC.A(arc)))
                    {
                        this.AddCandidate(area, quadrant90, arc,
                            Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    }

                    if (ESD.A((float)(Math.PI + IKC.A(arc)), FJC.A(arc) + IKC.A(arc), CHC.A(arc)))
                    {
                        this.AddCandidate(area, quadrant180, arc,
                            Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    }

                    if (ESD.A((float)(3 * Math.PI / 2 + IKC.A(arc)), FJC.A(arc) + IKC.A(arc),
                            CHC.A(arc)))
                    {
                        this.AddCandidate(area, quadrant270, arc,
                            Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    }
                }
                else
                {
                    this.AddCandidate(area, quadrant0, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    this.AddCandidate(area, quadrant90, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    this.AddCandidate(area, quadrant180, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                    this.AddCandidate(area, quadrant270, arc,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Quadrant);
                }
            }
        }

        /// <summary>
        /// Offers every vertex as an EndPoint (value 1) and the mean of each consecutive vertex
        /// pair as a MidPoint (value 2). Ground manipulators also offer the vertex average as
        /// Center (value 4). For example, the LK, KK vertices (0, 0), (2, 0), (2, 2) give midpoints
        /// (1, 0) and (2, 1), plus (1, 1) when closed.
        /// </summary>
        private void AddPolylineSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorPoint mid;
            Ixtador.Framework.Shapes.IxtadorPolyline polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)shape;
            if (((int)settings.ObjectSnappingTypesEnabled & 1) > 0)
            {
                int i = 0;

                while (i < ZIC.A(GKC.A(polyline)))
                {
                    this.AddCandidate(area, DKC.A(GKC.A(polyline), i), polyline,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.EndPoint);
                    i++;
                }
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 2) > 0)
            {
                int k = 1;

                while (k < ZIC.A(GKC.A(polyline)))
                {
                    mid = GM.A((LK.A(DKC.A(GKC.A(polyline), k - 1)) +
                                LK.A(DKC.A(GKC.A(polyline), k))) / 2f,
                        (KK.A(DKC.A(GKC.A(polyline), k - 1)) + KK.A(DKC.A(GKC.A(polyline), k))) / 2f);
                    this.AddCandidate(area, mid, polyline,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.MidPoint);
                    k++;
                }

                // The closing midpoint joins the last vertex to vertex 0 and is added only when
                // FKC is true.
                if (FKC.A(polyline))
                {
                    mid = GM.A((LK.A(DKC.A(GKC.A(polyline), ZIC.A(GKC.A(polyline)) - 1)) +
                                LK.A(DKC.A(GKC.A(polyline), 0))) / 2f,
                        (KK.A(DKC.A(GKC.A(polyline), ZIC.A(GKC.A(polyline)) - 1)) +
                         KK.A(DKC.A(GKC.A(polyline), 0))) / 2f);
                    this.AddCandidate(area, mid, polyline,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.MidPoint);
                }
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 4) > 0)
            {
                if (HOD.A(IOD.A(polyline)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.GroundManipulator)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint centroid = GetCentroid(polyline);
                    this.AddCandidate(area, centroid, polyline,
                        Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Center);
                }
            }
        }

        /// <summary>
        /// Offers Node candidates for a text box: its four corners, the mean of each adjacent
        /// corner pair (0-1, 1-2, 2-3, 3-0), and three points per text line. The per-line points
        /// take LK from corners[0], from the corner 0-1 mean and from corners[1], and KK from three
        /// consecutive GetTextLinePoints entries. A null array or one with fewer than four corners
        /// adds nothing.
        /// </summary>
        private void AddTextSnapPoints(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorRectangle area)
        {
            Ixtador.Framework.Shapes.IxtadorText text = (Ixtador.Framework.Shapes.IxtadorText)shape;
            Ixtador.Framework.Shapes.IxtadorPoint[] corners = GetTextCorners(text);
            if (corners != null)
            {
                if (corners.Length > 3)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint corner0 = corners[0];
                    Ixtador.Framework.Shapes.IxtadorPoint corner1 = corners[1];
                    Ixtador.Framework.Shapes.IxtadorPoint corner2 = corners[2];
                    Ixtador.Framework.Shapes.IxtadorPoint corner3 = corners[3];
                    this.AddCandidate(area, corner0, text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, corner1, text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, corner2, text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, corner3, text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, GM.A((LK.A(corner0) + LK.A(corner1)) / 2f, (KK.A(corner0) + KK.A(corner1)) / 2f),
                        text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, GM.A((LK.A(corner1) + LK.A(corner2)) / 2f, (KK.A(corner1) + KK.A(corner2)) / 2f),
                        text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, GM.A((LK.A(corner2) + LK.A(corner3)) / 2f, (KK.A(corner2) + KK.A(corner3)) / 2f),
                        text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    this.AddCandidate(area, GM.A((LK.A(corner3) + LK.A(corner0)) / 2f, (KK.A(corner3) + KK.A(corner0)) / 2f),
                        text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                    System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> linePoints = GetTextLinePoints(text);
                    int i = 0;
                    // Reads the line points in triples, and the bound of count minus 2 skips a
                    // trailing incomplete group. For example, 7 entries visit i = 0 and i = 3
                    // only.
                    while (i < ZIC.A(linePoints) - 2)
                    {
                        this.AddCandidate(area, GM.A(LK.A(corners[0]), KK.A(DKC.A(linePoints, i))),
                            text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                        this.AddCandidate(area, GM.A((LK.A(corners[0]) + LK.A(corners[1])) / 2f,
                                KK.A(DKC.A(linePoints, i + 1))),
                            text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                        this.AddCandidate(area, GM.A(LK.A(corners[1]), KK.A(DKC.A(linePoints, i + 2))),
                            text, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Node);
                        i += 3;
                    }
                }
            }
        }

        /// <summary>
        /// Returns four points built from the HSD and GSD points. Corners 0 and 2 come from ISD of
        /// those two points, while corners 1 and 3 pair URC of one with SRC of the other. The array
        /// goes with UPC's matrix to FSD before it is returned. Returns null when either source
        /// point is null.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint[] GetTextCorners(Ixtador.Framework.Shapes.IxtadorText text)
        {
            if (HSD.A(text) != null)
            {
                if (GSD.A(text) != null)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint[] corners = new Ixtador.Framework.Shapes.IxtadorPoint[4];
                    System.Drawing.Drawing2D.Matrix matrix = UPC.A(text);
                    corners[0] = ISD.A(HSD.A(text));
                    corners[1] = GM.A(URC.A(GSD.A(text)), SRC.A(HSD.A(text)));
                    corners[2] = ISD.A(GSD.A(text));
                    corners[3] = GM.A(URC.A(HSD.A(text)), SRC.A(GSD.A(text)));
                    FSD.A(matrix, corners);
                    RPC.A(matrix);
                    return corners;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds three points per text line from the cursor positions: the line start, a point at
        /// the mean ECD of start and end using the start's UED, and the line end. A line begins
        /// wherever VED is true, which closes the previous line using the position just before. The
        /// last position closes the final line only when VED is false for it. Every point then goes
        /// through KSD with UPC's matrix.
        /// </summary>
        private static System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>
            GetTextLinePoints(Ixtador.Framework.Shapes.IxtadorText text)
        {
            Ixtador.Framework.Util.CursorPosition[] cursorPositions = NSD.A(text);
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = CPC.A();
            Ixtador.Framework.Util.CursorPosition lineStart;
            lineStart = new Ixtador.Framework.Util.CursorPosition();
            Ixtador.Framework.Util.CursorPosition previous;
            for (int i = 0; i < cursorPositions.Length; i++)
            {
                Ixtador.Framework.Util.CursorPosition current = cursorPositions[i];
                if (VED.A(ref current))
                {
                    // Position 0 has no line before it, so it only opens the first line.
                    if (i != 0)
                    {
                        previous = cursorPositions[i - 1];
                        APC.A(points,
                            GM.A((ECD.A(ref lineStart) + ECD.A(ref previous)) / 2f,
                                UED.A(ref lineStart)));
                        APC.A(points, GM.A(ECD.A(ref previous), UED.A(ref previous)));
                    }

                    lineStart = current;
                    APC.A(points, GM.A(ECD.A(ref current), UED.A(ref current)));
                }
                else if (i == cursorPositions.Length - 1)
                {
                    Ixtador.Framework.Util.CursorPosition last = cursorPositions[i];
                    APC.A(points,
                        GM.A((ECD.A(ref lineStart) + ECD.A(ref last)) / 2f,
                            UED.A(ref lineStart)));
                    APC.A(points, GM.A(ECD.A(ref last), UED.A(ref last)));
                }
            }

            System.Drawing.Drawing2D.Matrix matrix = UPC.A(text);
            // List<T>.Enumerator is a struct, so it is passed by ref. Every call then works on
            // this one instance instead of a copy, and it is disposed in finally.
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator enumerator = MSD.A(points);
            try
            {
                while (JSD.A(ref enumerator))
                {
                    KSD.A(LSD.A(ref enumerator), matrix);
                }
            }
            finally
            {
                enumerator.Dispose();
            }

            RPC.A(matrix);
            return points;
        }

        /// <summary>
        /// Collects one entry per distinct shape among the acquired points, skipping circular and elliptical arc
        /// shapes. WKC decides whether a shape is already present. A shape counts only if the
        /// acquired point lies on one of its ends, which is the only case where extension is
        /// meaningful.
        /// </summary>
        private System.Collections.Generic.List<TrackedShape> GetTrackedShapes()
        {
            System.Collections.Generic.List<TrackedShape> trackedShapes = SSD.A();
            bool found = false;
            {
                Ixtador.Framework.Shapes.IxtadorPoint point;
                int i = 0;
                for (; i < RRD.A(acquiredPoints); i++)
                {
                    Ixtador.Forms.Cad.Snap.ObjectSnapPoint acquired = TRD.A(acquiredPoints, i);
                    if (ASD.A(acquired) != null)
                    {
                        int j = 0;

                        while (j < ON.A(ASD.A(acquired)))
                        {
                            Ixtador.Framework.Shapes.IxtadorShape shape = MN.A(ASD.A(acquired), j);
                            if (IOD.A(shape) != RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc) &&
                                IOD.A(shape) != RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc))
                            {
                                // found is reset for each shape, because the break below can leave
                                // it true from the previous shape.
                                found = false;

                                // Duplicates are judged by equal WKC values, so the first acquired
                                // point that qualifies a shape decides the point stored with it. A
                                // shape rejected by HasEndPointAt for one acquired point can still
                                // qualify through a later one.
                                for (int k = 0; k < PSD.A(trackedShapes); k++)
                                {
                                    if (WKC.A(shape) == WKC.A(QSD.A(trackedShapes, k).Shape))
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    point = GM.A(NRD.A(TRD.A(acquiredPoints, i)), MRD.A(TRD.A(acquiredPoints, i)));
                                    if (HasEndPointAt(shape, point))
                                    {
                                        TrackedShape tracked = new TrackedShape();
                                        tracked.Point = point;
                                        tracked.Shape = MN.A(ASD.A(acquired), j);
                                        OSD.A(trackedShapes, tracked);
                                    }
                                }
                            }

                            j++;
                        }
                    }
                }
            }

            return trackedShapes;
        }

        /// <summary>
        /// Reports whether EKC matches point with an end of the shape. Lines test JS and GS.
        /// Polylines test both ends of every segment, including the closing one when FKC holds, so
        /// any vertex matches. For example, 3 open vertices check segments 0-1 and 1-2, and a
        /// closed polyline adds 2-0. Elliptical arcs test the points at FJC and FJC + CHC. Any
        /// other type gives false.
        /// </summary>
        private static bool HasEndPointAt(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            bool found = false;
            if (XR.A(shape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
            {
                Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)shape;
                if (EKC.A(JS.A(line), point) || EKC.A(GS.A(line), point))
                {
                    found = true;
                }
            }
            else if (XR.A(shape) == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
            {
                Ixtador.Framework.Shapes.IxtadorPolyline polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)shape;
                // One scratch line from KS is reused for every segment, and MM resets its ends on
                // each pass.
                Ixtador.Framework.Shapes.IxtadorLine segment =
                    (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
                System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
                int end = FKC.A(polyline) ? ZIC.A(points) : ZIC.A(points) - 1;
                int k = 1;
                while (k <= end)
                {
                    MM.A(JS.A(segment), DKC.A(points, k - 1));
                    MM.A(GS.A(segment), DKC.A(points, k % ZIC.A(points)));
                    if (!EKC.A(JS.A(segment), point))
                    {
                        if (!EKC.A(GS.A(segment), point))
                        {
                            k++;
                            continue;
                        }
                    }

                    found = true;
                    break;
                }
            }
            else if (XR.A(shape) == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc)
            {
                Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape;
                Ixtador.Framework.Shapes.IxtadorPoint arcStart = GetEllipsePoint(FJC.A(arc), QJC.A(arc), SJC.A(arc),
                    SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                Ixtador.Framework.Shapes.IxtadorPoint arcEnd = GetEllipsePoint(FJC.A(arc) + CHC.A(arc), QJC.A(arc),
                    SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                if (EKC.A(arcStart, point) || EKC.A(arcEnd, point))
                {
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Collects an extension track for each tracked shape whose extension comes within the
        /// aperture of cursor. Lines project onto the infinite line through their ends, polylines
        /// onto the segment touching the tracked vertex, and arcs through ZSD. Each track spans
        /// from the tracked point to the projection, and its Point is a BPC of the projection.
        /// Returns true when tracks holds any entry afterwards.
        /// </summary>
        private bool FindExtensionTracks(Ixtador.Framework.Shapes.IxtadorPoint cursor, System.Collections.Generic.List<Track> tracks)
        {
            bool found = false;
            Ixtador.Forms.Cad.Snap.ObjectSnapPoint snapped = null;
            // Unlike the aperture in Snap, this one is not halved.
            float aperture = CM.A(actionReceiver, XZB.A(VZB.A(CJ.A(actionReceiver))));
            System.Collections.Generic.List<TrackedShape> trackedShapes = this.GetTrackedShapes();
            int i = 0;

            while (i < PSD.A(trackedShapes))
            {
                Ixtador.Framework.Shapes.IxtadorPoint trackedPoint = QSD.A(trackedShapes, i).Point;
                switch (XR.A(QSD.A(trackedShapes, i).Shape))
                {
                    case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
                        Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)
                            QSD.A(trackedShapes, i).Shape;
                        snapped = ProjectOnArc(LK.A(cursor), KK.A(cursor), arc, aperture);
                        if (snapped != null)
                        {
                            Ixtador.Framework.Shapes.IxtadorPoint snappedPoint = GM.A(NRD.A(snapped), MRD.A(snapped));
                            Track track = new Track();
                            Ixtador.Framework.Shapes.IxtadorEllipticalArc extendedArc =
                                ExtendArc(arc, trackedPoint, snappedPoint);
                            track.Shape = extendedArc;
                            track.Point = BPC.A(snappedPoint);
                            USD.A(tracks, track);
                        }

                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
                        Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)QSD.A(trackedShapes, i).Shape;
                        snapped = ProjectOnLine(LK.A(cursor), KK.A(cursor), line, aperture);
                        if (snapped != null)
                        {
                            Ixtador.Framework.Shapes.IxtadorPoint snappedPoint = GM.A(NRD.A(snapped), MRD.A(snapped));
                            Track track = new Track();
                            // The track is an LKC of the line with JS moved to the projection and
                            // GS to the tracked point, so it runs from the shape's end to where
                            // the cursor projects.
                            Ixtador.Framework.Shapes.IxtadorLine extendedLine =
                                (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
                            MM.A(JS.A(extendedLine), snappedPoint);
                            MM.A(GS.A(extendedLine), trackedPoint);
                            track.Shape = extendedLine;
                            track.Point = BPC.A(snappedPoint);
                            USD.A(tracks, track);
                        }

                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                        Ixtador.Framework.Shapes.IxtadorPolyline polyline =
                            (Ixtador.Framework.Shapes.IxtadorPolyline)QSD.A(trackedShapes, i).Shape;
                        snapped = ProjectOnPolyline(LK.A(cursor), KK.A(cursor), polyline, trackedPoint, aperture);
                        if (snapped != null)
                        {
                            Ixtador.Framework.Shapes.IxtadorPoint snappedPoint = GM.A(NRD.A(snapped), MRD.A(snapped));
                            Track track = new Track();
                            // The track is a fresh KS line from the projection back to the tracked
                            // vertex, not a polyline.
                            Ixtador.Framework.Shapes.IxtadorLine trackLine =
                                (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
                            MM.A(JS.A(trackLine), snappedPoint);
                            MM.A(GS.A(trackLine), trackedPoint);
                            track.Shape = trackLine;
                            track.Point = BPC.A(snappedPoint);
                            USD.A(tracks, track);
                        }

                        break;
                }

                i++;
            }

            if (TSD.A(tracks) > 0)
            {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Returns an arc from the tracked end to the target's angle. If XKC rejects trackedAngle
        /// against FJC at tolerance 0.001, the arc is reversed first, so the start is the tracked
        /// end. A target inside the arc gets sweep end minus start. A target beyond it has 2π taken
        /// off, so the arc grows backwards past the start. For example, start 0 and sweep π/2 give
        /// sweep −π/2 for a target at 3π/2 and π/4 for a target at π/4.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorEllipticalArc ExtendArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            Ixtador.Framework.Shapes.IxtadorPoint trackedPoint, Ixtador.Framework.Shapes.IxtadorPoint target)
        {
            float angleTolerance = 0.001f;
            float trackedAngle = GetArcAngle(arc, trackedPoint);
            float sweep;
            Ixtador.Framework.Shapes.IxtadorEllipticalArc result =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            if (!XKC.A(trackedAngle, FJC.A(result), angleTolerance))
            {
                result = ReverseArc(arc);
            }

            float end = GetArcAngle(result, target);
            if (CHC.A(result) > 0)
            {
                // The two loops first step end down to at most FJC, then up to at least FJC,
                // leaving it in [FJC, FJC + 2π). 6.2831855 is 2π in float.
                while (end > FJC.A(result))
                {
                    end -= 6.2831855f;
                }

                while (end < FJC.A(result))
                {
                    end += 6.2831855f;
                }

                sweep = end > FJC.A(result) + CHC.A(result)
                    ? (float)(end - FJC.A(result) - 2 * Math.PI)
                    : end - FJC.A(result);
            }
            else
            {
                // Mirror of the positive case. end lands in (FJC − 2π, FJC], and a target past the
                // arc's end gets 2π added, so the arc grows forward past its start.
                while (end < FJC.A(result))
                {
                    end += 6.2831855f;
                }

                while (end > FJC.A(result))
                {
                    end -= 6.2831855f;
                }

                sweep = end < FJC.A(result) + CHC.A(result)
                    ? (float)(end - FJC.A(result) + 2 * Math.PI)
                    : end - FJC.A(result);
            }

            VSD.A(result, sweep);
            return result;
        }

        /// <summary>
        /// Gives the same points traversed the other way. For example, start 0.5 and sweep 1 become
        /// start 1.5 and sweep −1, handed to WSD and VSD on an LKC of the arc.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorEllipticalArc ReverseArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc)
        {
            Ixtador.Framework.Shapes.IxtadorEllipticalArc reversed =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            WSD.A(reversed, FJC.A(arc) + CHC.A(arc));
            VSD.A(reversed, -CHC.A(arc));
            return reversed;
        }

        /// <summary>
        /// Gives the angle of point about QJC in the arc's own frame. The offset is combined with
        /// the sine and cosine locals in the pattern of a rotation by −IKC. localY is divided by
        /// RJC, the factor that turns SJC into radiusY in GetEllipsePoint calls, so the result is
        /// comparable with FJC.
        /// </summary>
        private static float GetArcAngle(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            float sine = (float)WL.A(IKC.A(arc));
            float cosine = (float)XL.A(IKC.A(arc));
            float localY = -(LK.A(point) - LK.A(QJC.A(arc))) * sine + (KK.A(point) - KK.A(QJC.A(arc))) * cosine;
            float localX = (LK.A(point) - LK.A(QJC.A(arc))) * cosine + (KK.A(point) - KK.A(QJC.A(arc))) * sine;
            return (float)PJC.A(localY / RJC.A(arc), localX);
        }

        /// <summary>
        /// Projects onto the infinite line through JS and GS, not just the segment, because
        /// ProjectOnSegment does not clamp its parameter.
        /// </summary>
        private static Ixtador.Forms.Cad.Snap.ObjectSnapPoint ProjectOnLine(float x, float y, Ixtador.Framework.Shapes.IxtadorLine line,
            float maxDistance)
        {
            return ProjectOnSegment(x, y, LK.A(JS.A(line)), KK.A(JS.A(line)), LK.A(GS.A(line)), KK.A(GS.A(line)), maxDistance);
        }

        /// <summary>
        /// Projects (x, y) onto the line through the two given points. It returns an XSD point
        /// there when YSD against the cursor is below maxDistance, and null otherwise. t is dot
        /// over length squared and is not clamped, so points past either end project onto the
        /// extension. For example, ends (0, 0) and (10, 0) with cursor (4, 3) give dot 40, length
        /// squared 100, t 0.4 and projection (4, 0).
        /// </summary>
        private static Ixtador.Forms.Cad.Snap.ObjectSnapPoint ProjectOnSegment(float x, float y, float startX, float startY, float endX,
            float endY, float maxDistance)
        {
            float dx = endX - startX;
            float dy = endY - startY;
            float px = x - startX;
            float py = y - startY;
            float dot = dx * px + dy * py;
            float lengthSquared = dx * dx + dy * dy;
            // A zero-length segment has no direction, and returning here avoids dividing by zero.
            if (lengthSquared == 0)
            {
                return null;
            }

            float t = dot / lengthSquared;
            return YSD.A(x, y, t * dx + startX, t * dy + startY) < maxDistance
                ? XSD.A(t * dx + startX, t * dy + startY)
                : null;
        }

        /// <summary>
        /// Returns an XSD point at ZSD's result when YXC of that point and the cursor is below
        /// maxDistance. Returns null when ZSD gives null or the point is too far.
        /// </summary>
        private static Ixtador.Forms.Cad.Snap.ObjectSnapPoint ProjectOnArc(float x, float y,
            Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, float maxDistance)
        {
            Ixtador.Forms.Cad.Snap.ObjectSnapPoint snapped = null;
            Ixtador.Framework.Shapes.IxtadorPoint cursor = GM.A(x, y);
            Ixtador.Framework.Shapes.IxtadorPoint nearest = ZSD.A(arc, cursor);
            if (nearest != null)
            {
                if (YXC.A(nearest, cursor) < maxDistance)
                {
                    snapped = XSD.A(LK.A(nearest), KK.A(nearest));
                }
            }

            return snapped;
        }

        /// <summary>
        /// Finds the vertex that EKC matches with trackedPoint and projects onto the segment
        /// touching it. That is the first segment for vertex 0, the last segment for the final
        /// vertex, and for an interior vertex the segment before it, then the one after if that
        /// found nothing. The scan stops at the first successful projection.
        /// </summary>
        private static Ixtador.Forms.Cad.Snap.ObjectSnapPoint ProjectOnPolyline(float x, float y, Ixtador.Framework.Shapes.IxtadorPolyline polyline,
            Ixtador.Framework.Shapes.IxtadorPoint trackedPoint, float maxDistance)
        {
            Ixtador.Forms.Cad.Snap.ObjectSnapPoint snapped = null;
            int i = 0;
            while (i < ZIC.A(GKC.A(polyline)))
            {
                if (EKC.A(trackedPoint, DKC.A(GKC.A(polyline), i)))
                {
                    if (i == 0)
                    {
                        snapped = ProjectOnSegment(x, y, LK.A(DKC.A(GKC.A(polyline), i)),
                            KK.A(DKC.A(GKC.A(polyline), i)), LK.A(DKC.A(GKC.A(polyline), i + 1)),
                            KK.A(DKC.A(GKC.A(polyline), i + 1)), maxDistance);
                    }
                    else if (i == ZIC.A(GKC.A(polyline)) - 1)
                    {
                        snapped = ProjectOnSegment(x, y, LK.A(DKC.A(GKC.A(polyline), i - 1)),
                            KK.A(DKC.A(GKC.A(polyline), i - 1)), LK.A(DKC.A(GKC.A(polyline), i)),
                            KK.A(DKC.A(GKC.A(polyline), i)), maxDistance);
                    }
                    else
                    {
                        snapped = ProjectOnSegment(x, y, LK.A(DKC.A(GKC.A(polyline), i - 1)),
                            KK.A(DKC.A(GKC.A(polyline), i - 1)), LK.A(DKC.A(GKC.A(polyline), i)),
                            KK.A(DKC.A(GKC.A(polyline), i)), maxDistance);
                        if (snapped == null)
                        {
                            snapped = ProjectOnSegment(x, y, LK.A(DKC.A(GKC.A(polyline), i)), KK.A(DKC.A(GKC.A(polyline), i)),
                                LK.A(DKC.A(GKC.A(polyline), i + 1)),
                                KK.A(DKC.A(GKC.A(polyline), i + 1)), maxDistance);
                        }
                    }

                    if (snapped != null)
                    {
                        break;
                    }
                }

                i++;
            }

            // For a closed polyline with no hit yet, the closing segment from the last vertex to
            // vertex 0 is tried when the tracked point is at either of those vertices.
            if (FKC.A(polyline) && snapped == null)
            {
                if (EKC.A(trackedPoint, DKC.A(GKC.A(polyline), 0)) ||
                    EKC.A(trackedPoint, DKC.A(GKC.A(polyline), ZIC.A(GKC.A(polyline)) - 1)))
                {
                    snapped = ProjectOnSegment(x, y, LK.A(DKC.A(GKC.A(polyline), ZIC.A(GKC.A(polyline)) - 1)),
                        KK.A(DKC.A(GKC.A(polyline), ZIC.A(GKC.A(polyline)) - 1)), LK.A(DKC.A(GKC.A(polyline), 0)),
                        KK.A(DKC.A(GKC.A(polyline), 0)), maxDistance);
                }
            }

            return snapped;
        }

        /// <summary>
        /// The angle step 0.7853982 is π/4, which gives eight directions per origin. With no
        /// origins, it returns false without computing the aperture.
        /// </summary>
        private bool FindPolarTracks(Ixtador.Framework.Shapes.IxtadorPoint cursor, System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> origins,
            System.Collections.Generic.List<Track> tracks)
        {
            bool found = false;
            float angleStep = 0.7853982f;
            if (ZIC.A(origins) > 0)
            {
                float aperture = CM.A(actionReceiver, XZB.A(VZB.A(CJ.A(actionReceiver))));
                found = AddPolarTracks(origins, cursor, angleStep, aperture, tracks);
            }

            return found;
        }

        /// <summary>
        /// For each origin, tries the angles j·angleStep from j = 0 and keeps the first PYC
        /// projection of cursor whose YXC value is below maxDistance. The break means each origin
        /// gives at most one track. steps is 2π / angleStep rounded, so π/4 gives 8. Each track is
        /// a line from the origin to the projection. Returns true if any origin produced a track.
        /// </summary>
        private static bool AddPolarTracks(System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> origins,
            Ixtador.Framework.Shapes.IxtadorPoint cursor, float angleStep, float maxDistance, System.Collections.Generic.List<Track> tracks)
        {
            bool found = false;
            int steps = (int)Math.Round(2 * Math.PI / angleStep);
            int i = 0;
            while (i < ZIC.A(origins))
            {
                for (int j = 0; j < steps; j++)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint projected = PYC.A(DKC.A(origins, i), j * angleStep, cursor);
                    if (projected != null)
                    {
                        if (YXC.A(projected, cursor) < maxDistance)
                        {
                            Track track = new Track();
                            Ixtador.Framework.Shapes.IxtadorLine line =
                                (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
                            MM.A(JS.A(line), DKC.A(origins, i));
                            MM.A(GS.A(line), projected);
                            track.Shape = line;
                            track.Point = BPC.A(projected);
                            USD.A(tracks, track);
                            found = true;
                            break;
                        }
                    }
                }

                i++;
            }

            return found;
        }

        /// <summary>
        /// Pairs each shape with the shapes after it in the list, so every pair is examined once,
        /// by its earlier member. Only the first count shapes take part, with count taken from JJB
        /// over the list size and 50. others is the ATD slice starting at i + 1 with count − i − 1
        /// shapes. Types other than lines, arcs and polylines neither start pairs nor match as
        /// partners.
        /// </summary>
        private void AddIntersections(Ixtador.Framework.Shapes.IxtadorRectangle area,
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> shapeList)
        {
            int count = JJB.A(ON.A(shapeList), 50);
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> others = LS.A();
            for (int i = 0; i < count; i++)
            {
                Ixtador.Framework.Shapes.IxtadorShape shape = MN.A(shapeList, i);
                IZC.A(others);
                others = ATD.A(shapeList, i + 1, count - i - 1);
                switch (XR.A(shape))
                {
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Path:
                        continue;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
                        this.AddLineIntersections(area, (Ixtador.Framework.Shapes.IxtadorLine)shape, others);
                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
                        // An arc with zero CHC starts no pairs. Partner arcs with zero sweep are
                        // likewise skipped inside AddArcIntersections and
                        // AddPolylineIntersections.
                        if (CHC.A((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape) == 0)
                        {
                            continue;
                        }

                        this.AddArcIntersections(area, (Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape, others);
                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                        this.AddPolylineIntersections(area, (Ixtador.Framework.Shapes.IxtadorPolyline)shape, others);
                        break;
                }
            }
        }

        /// <summary>
        /// Collects parameters in [0, 1] along this line where others cross it, then turns each
        /// into a point with Interpolate between JS and GS. The Intersection candidates carry only
        /// this line, not the partner shape.
        /// </summary>
        private void AddLineIntersections(Ixtador.Framework.Shapes.IxtadorRectangle area, Ixtador.Framework.Shapes.IxtadorLine line,
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> others)
        {
            System.Collections.Generic.List<float> parameters = UM.A();
            int i = 0;
            while (i < ON.A(others))
            {
                Ixtador.Framework.Shapes.IxtadorShape shape = MN.A(others, i);
                switch (XR.A(shape))
                {
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
                        IntersectLineLine(line, (Ixtador.Framework.Shapes.IxtadorLine)shape, parameters);
                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
                        IntersectLineArc(line, (Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape, parameters);
                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                        IntersectLinePolyline(line, (Ixtador.Framework.Shapes.IxtadorPolyline)shape, parameters);
                        break;
                }

                i++;
            }

            int k = 0;
            while (k < RM.A(parameters))
            {
                Ixtador.Framework.Shapes.IxtadorPoint point = Interpolate(QM.A(parameters, k), JS.A(line), GS.A(line));
                this.AddCandidate(area, point, line,
                    Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Intersection);
                k++;
            }
        }

        /// <summary>
        /// Skips the same instance and finds where the two infinite lines cross. The parameter
        /// along line is added only when BKC places the crossing between 0 and 1 on other.
        /// AddParameter then limits line's own parameter to [0, 1].
        /// </summary>
        private static void IntersectLineLine(Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorLine other,
            System.Collections.Generic.List<float> parameters)
        {
            if (line != other)
            {
                Ixtador.Framework.Shapes.IxtadorPoint intersection = IntersectLines(line, other);
                float lineParameter = 0;
                float otherParameter = 0;
                if (intersection != null)
                {
                    lineParameter = BKC.A(intersection, JS.A(line), GS.A(line));
                    otherParameter = BKC.A(intersection, JS.A(other), GS.A(other));
                    if (otherParameter >= 0 && otherParameter <= 1)
                    {
                        AddParameter(lineParameter, parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Intersects the line with each segment of the polyline, using modulo to include the
        /// closing segment when FKC holds. For example, 3 closed vertices give i = 1, 2, 3, which
        /// are segments 0-1, 1-2 and 2-0. Segments whose ends EKC finds equal are skipped. Fewer
        /// than two vertices add nothing.
        /// </summary>
        private static void IntersectLinePolyline(Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPolyline polyline,
            System.Collections.Generic.List<float> parameters)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
            if (ZIC.A(points) > 1)
            {
                int end = FKC.A(polyline) ? ZIC.A(points) + 1 : ZIC.A(points);
                for (int i = 1; i < end; i++)
                {
                    if (!EKC.A(DKC.A(points, i % ZIC.A(points)),
                            DKC.A(points, (i - 1) % ZIC.A(points))))
                    {
                        Ixtador.Framework.Shapes.IxtadorLine segment =
                            (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
                        MM.A(JS.A(segment), DKC.A(points, (i - 1) % ZIC.A(points)));
                        MM.A(GS.A(segment), DKC.A(points, i % ZIC.A(points)));
                        Ixtador.Framework.Shapes.IxtadorPoint intersection = IntersectLines(line, segment);
                        float lineParameter = 0;
                        float segmentParameter = 0;
                        if (intersection != null)
                        {
                            lineParameter = BKC.A(intersection, JS.A(line), GS.A(line));
                            segmentParameter = BKC.A(intersection, JS.A(segment), GS.A(segment));
                            if (segmentParameter >= 0 && segmentParameter <= 1)
                            {
                                AddParameter(lineParameter, parameters);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies of line and arc both go through KKC with −IKC. The method then forms quadratic,
        /// linear and constant coefficients in the line parameter, the same equation
        /// IntersectArcLine builds from plain products. Here the center is a JKC of QJC passed
        /// through ZL with −IKC. Each root whose WJC part is zero goes to AddLineArcParameter,
        /// which checks the sweep and the [0, 1] range.
        /// </summary>
        private static void IntersectLineArc(Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            System.Collections.Generic.List<float> parameters)
        {
            Ixtador.Framework.Shapes.IxtadorLine rotatedLine =
                (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
            KKC.A(rotatedLine, -IKC.A(arc));
            Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            KKC.A(rotatedArc, -IKC.A(arc));
            float radiusX = SJC.A(rotatedArc);
            float radiusY = RJC.A(rotatedArc) * radiusX;
            Ixtador.Framework.Shapes.IxtadorPoint center = JKC.A(QJC.A(rotatedArc));
            ZL.A(center, -IKC.A(rotatedArc));
            double squaredY = 0;
            double squaredX = 0;
            double linearY = 0;
            double linearX = 0;
            double radiiSquared = 0;
            double offsetY = 0;
            double quadratic = 0;
            double linear = 0;
            double constant = 0;
            squaredY = JZ.A(radiusX * (KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine))), 2);
            squaredX = JZ.A(radiusY * (LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine))), 2);
            linearY = 2 * JZ.A(radiusX, 2) * (KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine))) *
                      (KK.A(JS.A(rotatedLine)) - KK.A(center));
            linearX = 2 * JZ.A(radiusY, 2) * (LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine))) *
                      (LK.A(JS.A(rotatedLine)) - LK.A(center));
            radiiSquared = JZ.A(radiusY, 2) * JZ.A(radiusX, 2);
            double offsetX = JZ.A(radiusY * (LK.A(JS.A(rotatedLine)) - LK.A(center)), 2);
            offsetY = JZ.A(radiusX * (KK.A(JS.A(rotatedLine)) - KK.A(center)), 2);
            quadratic = squaredY + squaredX;
            linear = linearY + linearX;
            constant = offsetX + offsetY - radiiSquared;
            float[] coefficients =
            {
                (float)quadratic,
                (float)linear,
                (float)constant
            };
            Ixtador.Framework.Util.ComplexNumber[] roots = null;
            // When quadratic and linear are both zero there is no parameter to solve for, so HKC
            // is not called.
            if (quadratic != 0 || linear != 0)
            {
                roots = HKC.A(coefficients);
                for (int i = 0; i < roots.Length; i++)
                {
                    if (WJC.A(ref roots[i]) == 0)
                    {
                        float root = (float)VJC.A(ref roots[i]);
                        AddLineArcParameter(parameters, rotatedLine, rotatedArc, root);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the angles on this arc where others cross it, then turns each into a point with
        /// GetEllipsePoint using the arc's own QJC, SJC, RJC and IKC. The helpers measure these
        /// angles on copies passed through KKC with −IKC. Zero-length lines and zero-sweep arcs are
        /// skipped as partners.
        /// </summary>
        private void AddArcIntersections(Ixtador.Framework.Shapes.IxtadorRectangle area, Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> others)
        {
            System.Collections.Generic.List<float> angles = UM.A();
            int i = 0;
            while (i < ON.A(others))
            {
                switch (XR.A(MN.A(others, i)))
                {
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
                        Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)MN.A(others, i);
                        if (!EKC.A(JS.A(line), GS.A(line)))
                        {
                            IntersectArcLine(arc, line, angles);
                        }

                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
                        Ixtador.Framework.Shapes.IxtadorEllipticalArc otherArc =
                            (Ixtador.Framework.Shapes.IxtadorEllipticalArc)MN.A(others, i);
                        if (CHC.A(otherArc) != 0)
                        {
                            IntersectArcArc(arc, otherArc, angles);
                        }

                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                        Ixtador.Framework.Shapes.IxtadorPolyline polyline =
                            (Ixtador.Framework.Shapes.IxtadorPolyline)MN.A(others, i);
                        IntersectArcPolyline(arc, polyline, angles);
                        break;
                }

                i++;
            }

            int k = 0;
            while (k < RM.A(angles))
            {
                Ixtador.Framework.Shapes.IxtadorPoint point = GetEllipsePoint(QM.A(angles, k), QJC.A(arc), SJC.A(arc),
                    RJC.A(arc) * SJC.A(arc), IKC.A(arc));
                this.AddCandidate(area, point, arc,
                    Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Intersection);
                k++;
            }
        }

        /// <summary>
        /// Solves for where segment JS→GS meets the arc after both copies go through KKC with −IKC.
        /// With the start offsets ox, oy from the center and the steps dx, dy, the coefficients
        /// expand radiusY²(ox + t·dx)² + radiusX²(oy + t·dy)² − radiusX²·radiusY² = 0. For example,
        /// radius 1 at the origin with segment (−2, 0)→(2, 0) gives 16t² − 16t + 3 = 0, roots 0.25
        /// and 0.75, and points (−1, 0) and (1, 0).
        /// </summary>
        private static void IntersectArcLine(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line,
            System.Collections.Generic.List<float> angles)
        {
            double dx = 0;
            double dy = 0;
            double offsetX = 0;
            double offsetY = 0;
            double quadratic = 0;
            double linear = 0;
            double constant = 0;
            double radiusX = 0;
            double radiusY = 0;
            float angleTolerance = 0;
            Ixtador.Framework.Shapes.IxtadorLine rotatedLine =
                (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
            KKC.A(rotatedLine, -IKC.A(arc));
            Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            KKC.A(rotatedArc, -IKC.A(arc));
            radiusX = SJC.A(rotatedArc);
            radiusY = RJC.A(rotatedArc) * radiusX;
            dx = LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine));
            dy = KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine));
            offsetX = LK.A(JS.A(rotatedLine)) - LK.A(QJC.A(rotatedArc));
            offsetY = KK.A(JS.A(rotatedLine)) - KK.A(QJC.A(rotatedArc));
            quadratic = radiusY * radiusY * dx * dx + radiusX * radiusX * dy * dy;
            linear = radiusY * radiusY * 2 * dx * offsetX + radiusX * radiusX * 2 * dy * offsetY;
            constant = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY -
                       radiusX * radiusX * radiusY * radiusY;
            double[] coefficients =
            {
                quadratic,
                linear,
                constant
            };
            if (quadratic != 0 || linear != 0)
            {
                Ixtador.Framework.Util.ComplexNumber[] roots = XJC.A(coefficients);
                for (int i = 0; i < roots.Length; i++)
                {
                    if (WJC.A(ref roots[i]) == 0)
                    {
                        double root = VJC.A(ref roots[i]);
                        // Roots outside [0, 1] lie off the segment and are dropped.
                        if (root >= 0 && root <= 1)
                        {
                            // cosine and the first PJC argument are the crossing's offsets divided
                            // by each radius, which gives the angle in the same terms as FJC.
                            double cosine = (root * dx + offsetX) / radiusX;
                            double angle = PJC.A((root * dy + offsetY) / radiusY, cosine);
                            if (OJC.A((float)angle, FJC.A(rotatedArc), CHC.A(rotatedArc), angleTolerance))
                            {
                                AddAngle((float)angle, angles, FJC.A(rotatedArc), CHC.A(rotatedArc));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the angles on arc where it meets other. Both copies go through KKC with −IKC of
        /// arc, and the second copy's own IKC supplies cosine and sine. Five coefficients form a
        /// degree-four equation. Each root whose WJC part is zero becomes angle 2·CLC(root), with
        /// angle + π as a second reading. A reading counts only when the points rebuilt on both
        /// ellipses agree by VIC and both sweeps contain it.
        /// </summary>
        private static void IntersectArcArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            Ixtador.Framework.Shapes.IxtadorEllipticalArc other, System.Collections.Generic.List<float> angles)
        {
            float angleTolerance = 1E-06f;
            if (arc != other)
            {
                Ixtador.Framework.Shapes.IxtadorEllipticalArc second =
                    (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(other);
                KKC.A(second, -IKC.A(arc));
                Ixtador.Framework.Shapes.IxtadorEllipticalArc first =
                    (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
                KKC.A(first, -IKC.A(arc));
                float radiusX1 = SJC.A(first);
                float radiusY1 = RJC.A(first) * radiusX1;
                float radiusX2 = SJC.A(second);
                float radiusY2 = RJC.A(second) * radiusX2;
                double cosine = XL.A(IKC.A(second));
                double sine = WL.A(IKC.A(second));
                double centerX1 = LK.A(QJC.A(first));
                double centerY1 = KK.A(QJC.A(first));
                double centerX2 = LK.A(QJC.A(second));
                double centerY2 = KK.A(QJC.A(second));
                double radiiTerm = radiusX2 * radiusX2 * radiusY2 * radiusY2 * (cosine * cosine + sine * sine) *
                                   (cosine * cosine + sine * sine);
                double crossTerm = 2 * cosine * sine * (radiusY2 * radiusY2 - radiusX2 * radiusX2);
                double centerDx = centerX1 - centerX2;
                double centerDy = centerY1 - centerY2;
                double termX = radiusY2 * radiusY2 * cosine * cosine + radiusX2 * radiusX2 * sine * sine;
                double termY = radiusY2 * radiusY2 * sine * sine + radiusX2 * radiusX2 * cosine * cosine;
                double cosSquared = termX * radiusX1 * radiusX1;
                double sinSquared = termY * radiusY1 * radiusY1;
                double cosLinear = 2 * centerDx * termX * radiusX1 + crossTerm * centerDy * radiusX1;
                double sinLinear = 2 * centerDy * termY * radiusY1 + crossTerm * centerDx * radiusY1;
                double mixed = crossTerm * radiusX1 * radiusY1;
                double constant = termX * centerDx * centerDx + termY * centerDy * centerDy +
                                  crossTerm * centerDx * centerDy - radiiTerm;
                double coefficient0 = cosSquared + constant - cosLinear;
                double coefficient1 = 2 * sinLinear - 2 * mixed;
                double coefficient2 = 4 * sinSquared + 2 * constant - 2 * cosSquared;
                double coefficient3 = 2 * sinLinear + 2 * mixed;
                double coefficient4 = cosSquared + constant + cosLinear;
                float[] coefficients =
                {
                    (float)coefficient0,
                    (float)coefficient1,
                    (float)coefficient2,
                    (float)coefficient3,
                    (float)coefficient4
                };
                // The solve runs unless the first four coefficients are all zero. coefficient4
                // alone is not checked.
                if (coefficient0 != 0 || coefficient1 != 0 || coefficient2 != 0 || coefficient3 != 0)
                {
                    Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
                    for (int i = 0; i < roots.Length; i++)
                    {
                        if (WJC.A(ref roots[i]) == 0)
                        {
                            double angle = 2 * CLC.A(VJC.A(ref roots[i]));
                            double opposite = angle + Math.PI;
                            angle = EJC.A((float)angle);
                            opposite = EJC.A((float)opposite);
                            Ixtador.Framework.Shapes.IxtadorPoint pointOnFirst = OM.A();
                            double localX = 0;
                            double localY = 0;
                            Ixtador.Framework.Shapes.IxtadorPoint pointOnSecond = OM.A();
                            bool sameX = false;
                            bool sameY = false;
                            // localX and localY take the point at angle on the first ellipse into
                            // the second ellipse's terms, dividing by both of its radii.
                            // otherAngle is its angle there, and pointOnSecond maps it back so the
                            // two points can be compared.
                            localX = (-radiusX2 * sine * (centerDx + radiusX1 * XL.A(angle)) +
                                      radiusX2 * cosine * (centerDy + radiusY1 * WL.A(angle))) /
                                     (radiusY2 * radiusX2 * (sine * sine + cosine * cosine));
                            localY = (radiusY2 * cosine * (centerDx + radiusX1 * XL.A(angle)) +
                                      radiusY2 * sine * (centerDy + radiusY1 * WL.A(angle))) /
                                     (radiusY2 * radiusX2 * (sine * sine + cosine * cosine));
                            double otherAngle = PJC.A(localX, localY);
                            IS.A(pointOnFirst, (float)(centerX1 + radiusX1 * XL.A(angle)));
                            FS.A(pointOnFirst, (float)(centerY1 + radiusY1 * WL.A(angle)));
                            IS.A(pointOnSecond,
                                (float)(centerX2 + radiusX2 * cosine * localY - radiusY2 * sine * localX));
                            FS.A(pointOnSecond,
                                (float)(centerY2 + radiusX2 * sine * localY + radiusY2 * cosine * localX));
                            sameX = VIC.A(LK.A(pointOnFirst), LK.A(pointOnSecond), angleTolerance);
                            sameY = VIC.A(KK.A(pointOnFirst), KK.A(pointOnSecond), angleTolerance);
                            // Both coordinates must agree within angleTolerance 1e-6 for the root
                            // to stand. Otherwise the opposite reading is tried, but only when it
                            // lies on the first arc.
                            if (sameX && sameY)
                            {
                                if (OJC.A((float)angle, FJC.A(first), CHC.A(first), angleTolerance))
                                {
                                    if (OJC.A((float)otherAngle, FJC.A(second), CHC.A(second), angleTolerance))
                                    {
                                        AddAngle((float)angle, angles, FJC.A(first), CHC.A(first));
                                    }
                                }
                            }
                            else if (OJC.A((float)opposite, FJC.A(first), CHC.A(first), angleTolerance))
                            {
                                localX = (-radiusX2 * sine * (centerDx + radiusX1 * XL.A(opposite)) +
                                          radiusX2 * cosine * (centerDy + radiusY1 * WL.A(opposite))) /
                                         (radiusY2 * radiusX2 * (sine * sine + cosine * cosine));
                                localY = (radiusY2 * cosine * (centerDx + radiusX1 * XL.A(opposite)) +
                                          radiusY2 * sine * (centerDy + radiusY1 * WL.A(opposite))) /
                                         (radiusY2 * radiusX2 * (sine * sine + cosine * cosine));
                                otherAngle = PJC.A(localX, localY);
                                if (OJC.A((float)otherAngle, FJC.A(second), CHC.A(second), angleTolerance))
                                {
                                    IS.A(pointOnFirst, (float)(centerX1 + radiusX1 * XL.A(opposite)));
                                    FS.A(pointOnFirst, (float)(centerY1 + radiusY1 * WL.A(opposite)));
                                    IS.A(pointOnSecond,
                                        (float)(centerX2 + radiusX2 * cosine * localY - radiusY2 * sine * localX));
                                    FS.A(pointOnSecond,
                                        (float)(centerY2 + radiusX2 * sine * localY + radiusY2 * cosine * localX));
                                    sameX = VIC.A(LK.A(pointOnFirst), LK.A(pointOnSecond), angleTolerance);
                                    sameY = VIC.A(KK.A(pointOnFirst), KK.A(pointOnSecond), angleTolerance);
                                    if (sameX && sameY)
                                    {
                                        AddAngle((float)opposite, angles, FJC.A(first), CHC.A(first));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the IntersectArcLine equation to each segment of a rotated polyline copy, plus
        /// the closing segment from the last vertex to vertex 0 when FKC holds. Roots must lie in
        /// [0, 1], and their angles must pass OJC against the arc at tolerance 1e-6 before reaching
        /// AddAngle. An open segment is skipped only when quadratic and linear are both zero. The
        /// closing segment is skipped only when constant is also zero.
        /// </summary>
        private static void IntersectArcPolyline(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            Ixtador.Framework.Shapes.IxtadorPolyline polyline, System.Collections.Generic.List<float> angles)
        {
            double radiusX = 0;
            double radiusY = 0;
            float angleTolerance = 1E-06f;
            Ixtador.Framework.Shapes.IxtadorPolyline rotatedPolyline =
                (Ixtador.Framework.Shapes.IxtadorPolyline)LKC.A(polyline);
            KKC.A(rotatedPolyline, -IKC.A(arc));
            Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            KKC.A(rotatedArc, -IKC.A(arc));
            radiusX = SJC.A(rotatedArc);
            radiusY = RJC.A(rotatedArc) * radiusX;
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(rotatedPolyline);
            if (ZIC.A(points) > 1)
            {
                for (int i = 1; i < ZIC.A(points); i++)
                {
                    double dx = 0;
                    double dy = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    double quadratic = 0;
                    double linear = 0;
                    double constant = 0;
                    dx = LK.A(DKC.A(points, i)) - LK.A(DKC.A(points, i - 1));
                    dy = KK.A(DKC.A(points, i)) - KK.A(DKC.A(points, i - 1));
                    offsetX = LK.A(DKC.A(points, i - 1)) - LK.A(QJC.A(rotatedArc));
                    offsetY = KK.A(DKC.A(points, i - 1)) - KK.A(QJC.A(rotatedArc));
                    quadratic = radiusY * radiusY * dx * dx + radiusX * radiusX * dy * dy;
                    linear = radiusY * radiusY * 2 * dx * offsetX + radiusX * radiusX * 2 * dy * offsetY;
                    constant = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY -
                               radiusX * radiusX * radiusY * radiusY;
                    float[] coefficients =
                    {
                        (float)quadratic,
                        (float)linear,
                        (float)constant
                    };
                    if (quadratic != 0 || linear != 0)
                    {
                        Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
                        for (int j = 0; j < roots.Length; j++)
                        {
                            if (WJC.A(ref roots[j]) == 0)
                            {
                                float root = (float)VJC.A(ref roots[j]);
                                if (root >= 0 && root <= 1)
                                {
                                    double cosine = (root * dx + offsetX) / radiusX;
                                    float angle = (float)PJC.A((root * dy + offsetY) / radiusY, cosine);
                                    if (OJC.A(angle, FJC.A(rotatedArc), CHC.A(rotatedArc), angleTolerance))
                                    {
                                        AddAngle(angle, angles, FJC.A(rotatedArc), CHC.A(rotatedArc));
                                    }
                                }
                            }
                        }
                    }
                }

                if (FKC.A(rotatedPolyline))
                {
                    double dx = 0;
                    double dy = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    double quadratic = 0;
                    double linear = 0;
                    double constant = 0;
                    int count = ZIC.A(points);
                    dx = LK.A(DKC.A(points, 0)) - LK.A(DKC.A(points, count - 1));
                    dy = KK.A(DKC.A(points, 0)) - KK.A(DKC.A(points, count - 1));
                    offsetX = LK.A(DKC.A(points, count - 1)) - LK.A(QJC.A(rotatedArc));
                    offsetY = KK.A(DKC.A(points, count - 1)) - KK.A(QJC.A(rotatedArc));
                    quadratic = radiusY * radiusY * dx * dx + radiusX * radiusX * dy * dy;
                    linear = radiusY * radiusY * 2 * dx * offsetX + radiusX * radiusX * 2 * dy * offsetY;
                    constant = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY -
                               radiusX * radiusX * radiusY * radiusY;
                    float[] coefficients =
                    {
                        (float)quadratic,
                        (float)linear,
                        (float)constant
                    };
                    if (quadratic != 0 || linear != 0 || constant != 0)
                    {
                        Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
                        for (int i = 0; i < roots.Length; i++)
                        {
                            if (WJC.A(ref roots[i]) == 0)
                            {
                                float root = (float)VJC.A(ref roots[i]);
                                if (root >= 0 && root <= 1)
                                {
                                    double cosine = (root * dx + offsetX) / radiusX;
                                    float angle = (float)PJC.A((root * dy + offsetY) / radiusY, cosine);
                                    if (OJC.A(angle, FJC.A(rotatedArc), CHC.A(rotatedArc), angleTolerance))
                                    {
                                        AddAngle(angle, angles, FJC.A(rotatedArc), CHC.A(rotatedArc));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts an angle only when CTD returns a negative value for it in angles and BTD passes
        /// it against startAngle and sweepAngle.
        /// </summary>
        private static void AddAngle(float angle, System.Collections.Generic.List<float> angles, float startAngle, float sweepAngle)
        {
            if (CTD.A(angles, angle) < 0)
            {
                if (BTD.A(angle, startAngle, sweepAngle))
                {
                    SM.A(angles, angle);
                }
            }
        }

        /// <summary>
        /// Gives the point at a parametric angle on an ellipse with radii radiusX and radiusY,
        /// centred on center and turned by rotation. The pair (radiusX·cosine, radiusY·sine) is
        /// rotated through the rotation sine and cosine, then offset by the center. With cosine and
        /// rotationCosine at 1 and both sines at 0, the point is the center plus radiusX in LK.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint GetEllipsePoint(float angle, Ixtador.Framework.Shapes.IxtadorPoint center,
            float radiusX, float radiusY, float rotation)
        {
            Ixtador.Framework.Shapes.IxtadorPoint point = OM.A();
            float cosine = (float)XL.A(angle);
            float sine = (float)WL.A(angle);
            float rotationCosine = (float)XL.A(rotation);
            float rotationSine = (float)WL.A(rotation);
            IS.A(point, LK.A(center) + radiusX * cosine * rotationCosine - radiusY * sine * rotationSine);
            FS.A(point, KK.A(center) + radiusX * cosine * rotationSine + radiusY * sine * rotationCosine);
            return point;
        }

        /// <summary>
        /// Works on an LKC copy. First, repeated vertices are passed to HTD. Then the method finds
        /// self-crossings and crossings with others, and applies FTD to the segment parameters.
        /// Finally each parameter becomes an Intersection candidate tagged with the copy rather
        /// than the caller's polyline.
        /// </summary>
        private void AddPolylineIntersections(Ixtador.Framework.Shapes.IxtadorRectangle area, Ixtador.Framework.Shapes.IxtadorPolyline polyline,
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> others)
        {
            Ixtador.Framework.Shapes.IxtadorPolyline copy = (Ixtador.Framework.Shapes.IxtadorPolyline)LKC.A(polyline);
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(copy);
            System.Collections.Generic.List<SegmentParameter> parameters;
            int i = 0;
            while (i < ZIC.A(GKC.A(copy)))
            {
                int j = i + 1;
                while (j < ZIC.A(GKC.A(copy)))
                {
                    // Only two kinds of repeat are handled: a vertex equal to the one just before
                    // it, and, when FKC holds, a last vertex equal to the first. After HTD on
                    // index j, j steps back so the same index is checked again. Equal vertices
                    // further apart are left alone.
                    if (EKC.A(DKC.A(points, j), DKC.A(points, i)))
                    {
                        if (i == 0 && j == ZIC.A(GKC.A(copy)) - 1)
                        {
                            if (FKC.A(copy))
                            {
                                HTD.A(GKC.A(copy), j);
                                j--;
                            }
                        }
                        else if (j == i + 1)
                        {
                            HTD.A(GKC.A(copy), j);
                            j--;
                        }
                    }

                    j++;
                }

                i++;
            }

            parameters = GTD.A();
            IntersectPolylineSelf(copy, parameters);
            int k = 0;
            while (k < ON.A(others))
            {
                switch (XR.A(MN.A(others, k)))
                {
                    case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
                        Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)MN.A(others, k);
                        if (CHC.A(arc) != 0)
                        {
                            this.IntersectPolylineArc(copy, arc, parameters);
                        }

                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
                        Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)MN.A(others, k);
                        if (!EKC.A(JS.A(line), GS.A(line)))
                        {
                            IntersectPolylineLine(copy, line, parameters);
                        }

                        break;
                    case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                        Ixtador.Framework.Shapes.IxtadorPolyline otherPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)MN.A(others, k);
                        this.IntersectPolylinePolyline(copy, otherPolyline, parameters);
                        break;
                }

                k++;
            }

            // FTD runs on parameters before any candidate is made. SegmentParameter's CompareTo
            // orders entries by segment, then by parameter.
            FTD.A(parameters);
            int m = 0;
            while (m < DTD.A(parameters))
            {
                Ixtador.Framework.Shapes.IxtadorPoint point = GetSegmentPoint(ETD.A(parameters, m), copy);
                this.AddCandidate(area, point, copy,
                    Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Intersection);
                m++;
            }
        }

        /// <summary>
        /// Tests each segment against every segment at least two further on, so neighbours sharing
        /// a vertex are never compared. For a closed polyline the closing segment joins in, and the
        /// first segment against the closing segment is skipped because they meet at vertex 0. Only
        /// the parameter on the earlier segment is stored. For example, a closed square of 4
        /// vertices compares 0-1 with 2-3 and 1-2 with 3-0.
        /// </summary>
        private static void IntersectPolylineSelf(Ixtador.Framework.Shapes.IxtadorPolyline polyline,
            System.Collections.Generic.List<SegmentParameter> parameters)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
            Ixtador.Framework.Shapes.IxtadorLine segment =
                (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
            Ixtador.Framework.Shapes.IxtadorLine otherSegment =
                (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
            System.Collections.Generic.List<float> lineParameters = UM.A();
            int end = FKC.A(polyline) ? ZIC.A(points) : ZIC.A(points) - 1;
            for (int i = 1; i <= end; i++)
            {
                JTD.A(segment, DKC.A(points, i - 1));
                ITD.A(segment, DKC.A(points, i % ZIC.A(points)));
                for (int j = i + 2; j <= end; j++)
                {
                    TM.A(lineParameters);
                    if (i == 1 && j == ZIC.A(points))
                    {
                        continue;
                    }

                    JTD.A(otherSegment, DKC.A(points, j - 1));
                    ITD.A(otherSegment, DKC.A(points, j % ZIC.A(points)));
                    IntersectLineLine(segment, otherSegment, lineParameters);
                    int k = 0;
                    while (k < RM.A(lineParameters))
                    {
                        AddSegmentParameter(parameters, QM.A(lineParameters, k), i - 1);
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds where two infinite lines cross in closed form. segmentParameter places the
        /// crossing along start→end and lineParameter along the line, and both must lie in [0, 1].
        /// Parallel pairs give a zero denominator, and the resulting infinity or NaN fails the
        /// range test. For example, with LK, KK pairs, segment (0, 0)→(2, 0) and line (1, −1)→(1,
        /// 1) give both parameters 0.5.
        /// </summary>
        private static void IntersectPolylineLine(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorLine line,
            System.Collections.Generic.List<SegmentParameter> parameters)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
            Ixtador.Framework.Shapes.IxtadorPoint lineStart = JS.A(line);
            Ixtador.Framework.Shapes.IxtadorPoint lineEnd = GS.A(line);
            if (ZIC.A(points) > 1)
            {
                int i = 1;
                while (i < ZIC.A(points))
                {
                    if (!EKC.A(DKC.A(points, i), DKC.A(points, i - 1)))
                    {
                        Ixtador.Framework.Shapes.IxtadorPoint start = DKC.A(points, i - 1);
                        Ixtador.Framework.Shapes.IxtadorPoint end = DKC.A(points, i);
                        double numerator = (KK.A(start) - KK.A(lineStart)) * (LK.A(lineEnd) - LK.A(lineStart));
                        double subtrahend = (LK.A(start) - LK.A(lineStart)) * (KK.A(lineEnd) - KK.A(lineStart));
                        double denominator = (LK.A(end) - LK.A(start)) * (KK.A(lineEnd) - KK.A(lineStart));
                        double denominatorPart = (KK.A(end) - KK.A(start)) * (LK.A(lineEnd) - LK.A(lineStart));
                        double segmentParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                        numerator = (LK.A(lineStart) - LK.A(start)) * (KK.A(end) - KK.A(start));
                        subtrahend = (KK.A(lineStart) - KK.A(start)) * (LK.A(end) - LK.A(start));
                        denominator = (KK.A(lineEnd) - KK.A(lineStart)) * (LK.A(end) - LK.A(start));
                        denominatorPart = (LK.A(lineEnd) - LK.A(lineStart)) * (KK.A(end) - KK.A(start));
                        double lineParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                        if (segmentParameter >= 0 && segmentParameter <= 1 && lineParameter >= 0 && lineParameter <= 1)
                        {
                            AddSegmentParameter(parameters, (float)segmentParameter, i - 1);
                        }
                    }

                    i++;
                }

                // The closing segment runs from the last vertex back to vertex 0 and is stored
                // under segment index count − 1, which GetSegmentPoint wraps back to vertex 0.
                if (FKC.A(polyline))
                {
                    int count = ZIC.A(points);
                    if (!EKC.A(DKC.A(points, 0), DKC.A(points, count - 1)))
                    {
                        Ixtador.Framework.Shapes.IxtadorPoint start = DKC.A(points, count - 1);
                        Ixtador.Framework.Shapes.IxtadorPoint end = DKC.A(points, 0);
                        double numerator = (KK.A(start) - KK.A(lineStart)) * (LK.A(lineEnd) - LK.A(lineStart));
                        double subtrahend = (LK.A(start) - LK.A(lineStart)) * (KK.A(lineEnd) - KK.A(lineStart));
                        double denominator = (LK.A(end) - LK.A(start)) * (KK.A(lineEnd) - KK.A(lineStart));
                        double denominatorPart = (KK.A(end) - KK.A(start)) * (LK.A(lineEnd) - LK.A(lineStart));
                        double segmentParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                        numerator = (LK.A(lineStart) - LK.A(start)) * (KK.A(end) - KK.A(start));
                        subtrahend = (KK.A(lineStart) - KK.A(start)) * (LK.A(end) - LK.A(start));
                        denominator = (KK.A(lineEnd) - KK.A(lineStart)) * (LK.A(end) - LK.A(start));
                        denominatorPart = (LK.A(lineEnd) - LK.A(lineStart)) * (KK.A(end) - KK.A(start));
                        double lineParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                        if (segmentParameter >= 0 && segmentParameter <= 1 && lineParameter >= 0 && lineParameter <= 1)
                        {
                            AddSegmentParameter(parameters, (float)segmentParameter, count - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Intersects every segment of other with every segment of polyline, including the closing
        /// segment of either when FKC holds. Zero-length segments on either side are skipped.
        /// Open-to-open pairs use the strict [0, 1] test, while any pair involving a closing
        /// segment is widened by tolerance. AddSegmentParameter still rejects segment parameters
        /// outside [0, 1], so the slack only affects otherParameter.
        /// </summary>
        private void IntersectPolylinePolyline(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorPolyline other,
            System.Collections.Generic.List<SegmentParameter> parameters)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> otherPoints = GKC.A(other);
            if (ZIC.A(otherPoints) > 1)
            {
                int e = 1;
                while (e < ZIC.A(otherPoints))
                {
                    Ixtador.Framework.Shapes.IxtadorPoint otherStart = DKC.A(otherPoints, e - 1);
                    Ixtador.Framework.Shapes.IxtadorPoint otherEnd = DKC.A(otherPoints, e);
                    if (ZIC.A(points) > 1)
                    {
                        int f = 1;
                        while (f < ZIC.A(points))
                        {
                            if (!EKC.A(DKC.A(points, f), DKC.A(points, f - 1)))
                            {
                                if (!EKC.A(otherEnd, otherStart))
                                {
                                    Ixtador.Framework.Shapes.IxtadorPoint start = DKC.A(points, f - 1);
                                    Ixtador.Framework.Shapes.IxtadorPoint end = DKC.A(points, f);
                                    double numerator = (KK.A(start) - KK.A(otherStart)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double subtrahend = (LK.A(start) - LK.A(otherStart)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominator = (LK.A(end) - LK.A(start)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominatorPart = (KK.A(end) - KK.A(start)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double segmentParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    numerator = (LK.A(otherStart) - LK.A(start)) * (KK.A(end) - KK.A(start));
                                    subtrahend = (KK.A(otherStart) - KK.A(start)) * (LK.A(end) - LK.A(start));
                                    denominator = (KK.A(otherEnd) - KK.A(otherStart)) * (LK.A(end) - LK.A(start));
                                    denominatorPart = (LK.A(otherEnd) - LK.A(otherStart)) * (KK.A(end) - KK.A(start));
                                    double otherParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    if (segmentParameter >= 0 && segmentParameter <= 1 && otherParameter >= 0 && otherParameter <= 1)
                                    {
                                        AddSegmentParameter(parameters, (float)segmentParameter, f - 1);
                                    }
                                }
                            }

                            f++;
                        }

                        if (FKC.A(polyline))
                        {
                            int count = ZIC.A(points);
                            if (!EKC.A(DKC.A(points, 0), DKC.A(points, count - 1)))
                            {
                                if (!EKC.A(otherEnd, otherStart))
                                {
                                    Ixtador.Framework.Shapes.IxtadorPoint start = DKC.A(points, count - 1);
                                    Ixtador.Framework.Shapes.IxtadorPoint end = DKC.A(points, 0);
                                    double numerator = (KK.A(start) - KK.A(otherStart)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double subtrahend = (LK.A(start) - LK.A(otherStart)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominator = (LK.A(end) - LK.A(start)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominatorPart = (KK.A(end) - KK.A(start)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double segmentParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    numerator = (LK.A(otherStart) - LK.A(start)) * (KK.A(end) - KK.A(start));
                                    subtrahend = (KK.A(otherStart) - KK.A(start)) * (LK.A(end) - LK.A(start));
                                    denominator = (KK.A(otherEnd) - KK.A(otherStart)) * (LK.A(end) - LK.A(start));
                                    denominatorPart = (LK.A(otherEnd) - LK.A(otherStart)) * (KK.A(end) - KK.A(start));
                                    double otherParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    if (segmentParameter >= 0f - tolerance && segmentParameter <= 1f + tolerance &&
                                        otherParameter >= 0f - tolerance && otherParameter <= 1f + tolerance)
                                    {
                                        AddSegmentParameter(parameters, (float)segmentParameter, count - 1);
                                    }
                                }
                            }
                        }
                    }

                    e++;
                }

                if (FKC.A(other))
                {
                    int otherCount = ZIC.A(otherPoints);
                    Ixtador.Framework.Shapes.IxtadorPoint otherStart = DKC.A(otherPoints, otherCount - 1);
                    Ixtador.Framework.Shapes.IxtadorPoint otherEnd = DKC.A(otherPoints, 0);
                    if (ZIC.A(points) > 1)
                    {
                        int x = 1;
                        while (x < ZIC.A(points))
                        {
                            if (!EKC.A(DKC.A(points, x), DKC.A(points, x - 1)))
                            {
                                if (!EKC.A(otherEnd, otherStart))
                                {
                                    Ixtador.Framework.Shapes.IxtadorPoint start = DKC.A(points, x - 1);
                                    Ixtador.Framework.Shapes.IxtadorPoint end = DKC.A(points, x);
                                    double numerator = (KK.A(start) - KK.A(otherStart)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double subtrahend = (LK.A(start) - LK.A(otherStart)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominator = (LK.A(end) - LK.A(start)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominatorPart = (KK.A(end) - KK.A(start)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double segmentParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    numerator = (LK.A(otherStart) - LK.A(start)) * (KK.A(end) - KK.A(start));
                                    subtrahend = (KK.A(otherStart) - KK.A(start)) * (LK.A(end) - LK.A(start));
                                    denominator = (KK.A(otherEnd) - KK.A(otherStart)) * (LK.A(end) - LK.A(start));
                                    denominatorPart = (LK.A(otherEnd) - LK.A(otherStart)) * (KK.A(end) - KK.A(start));
                                    double otherParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    if (segmentParameter >= 0f - tolerance && segmentParameter <= 1f + tolerance &&
                                        otherParameter >= 0f - tolerance && otherParameter <= 1f + tolerance)
                                    {
                                        AddSegmentParameter(parameters, (float)segmentParameter, x - 1);
                                    }
                                }
                            }

                            x++;
                        }

                        if (FKC.A(polyline))
                        {
                            int count = ZIC.A(points);
                            if (!EKC.A(DKC.A(points, 0), DKC.A(points, count - 1)))
                            {
                                if (!EKC.A(otherEnd, otherStart))
                                {
                                    Ixtador.Framework.Shapes.IxtadorPoint start = DKC.A(points, count - 1);
                                    Ixtador.Framework.Shapes.IxtadorPoint end = DKC.A(points, 0);
                                    double numerator = (KK.A(start) - KK.A(otherStart)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double subtrahend = (LK.A(start) - LK.A(otherStart)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominator = (LK.A(end) - LK.A(start)) * (KK.A(otherEnd) - KK.A(otherStart));
                                    double denominatorPart = (KK.A(end) - KK.A(start)) * (LK.A(otherEnd) - LK.A(otherStart));
                                    double segmentParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    numerator = (LK.A(otherStart) - LK.A(start)) * (KK.A(end) - KK.A(start));
                                    subtrahend = (KK.A(otherStart) - KK.A(start)) * (LK.A(end) - LK.A(start));
                                    denominator = (KK.A(otherEnd) - KK.A(otherStart)) * (LK.A(end) - LK.A(start));
                                    denominatorPart = (LK.A(otherEnd) - LK.A(otherStart)) * (KK.A(end) - KK.A(start));
                                    double otherParameter = (numerator - subtrahend) / (denominator - denominatorPart);
                                    if (segmentParameter >= 0f - tolerance && segmentParameter <= 1f + tolerance &&
                                        otherParameter >= 0f - tolerance && otherParameter <= 1f + tolerance)
                                    {
                                        AddSegmentParameter(parameters, (float)segmentParameter, count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same per-segment equation as IntersectArcPolyline on rotated copies, but
        /// records segment parameters instead of arc angles. root is the parameter along segment i
        /// − 1, or along count − 1 for the closing segment. Roots up to tolerance outside [0, 1]
        /// still reach OJC, but AddSegmentParameter keeps only those inside [0, 1].
        /// </summary>
        private void IntersectPolylineArc(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            System.Collections.Generic.List<SegmentParameter> parameters)
        {
            double radiusX = 0;
            double radiusY = 0;
            Ixtador.Framework.Shapes.IxtadorPolyline rotatedPolyline =
                (Ixtador.Framework.Shapes.IxtadorPolyline)LKC.A(polyline);
            KKC.A(rotatedPolyline, -IKC.A(arc));
            Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            KKC.A(rotatedArc, -IKC.A(arc));
            radiusX = SJC.A(rotatedArc);
            radiusY = RJC.A(rotatedArc) * radiusX;
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(rotatedPolyline);
            if (ZIC.A(points) > 1)
            {
                int i = 1;
                while (i < ZIC.A(points))
                {
                    double dx = 0;
                    double dy = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    double quadratic = 0;
                    double linear = 0;
                    double constant = 0;
                    dx = LK.A(DKC.A(points, i)) - LK.A(DKC.A(points, i - 1));
                    dy = KK.A(DKC.A(points, i)) - KK.A(DKC.A(points, i - 1));
                    offsetX = LK.A(DKC.A(points, i - 1)) - LK.A(QJC.A(rotatedArc));
                    offsetY = KK.A(DKC.A(points, i - 1)) - KK.A(QJC.A(rotatedArc));
                    quadratic = radiusY * radiusY * dx * dx + radiusX * radiusX * dy * dy;
                    linear = radiusY * radiusY * 2 * dx * offsetX + radiusX * radiusX * 2 * dy * offsetY;
                    constant = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY -
                               radiusX * radiusX * radiusY * radiusY;
                    float[] coefficients =
                    {
                        (float)quadratic,
                        (float)linear,
                        (float)constant
                    };
                    // Open segments are skipped only when all three coefficients are zero. The
                    // closing segment below uses the quadratic and linear test alone.
                    if (quadratic != 0 || linear != 0 || constant != 0)
                    {
                        Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
                        for (int j = 0; j < roots.Length; j++)
                        {
                            if (WJC.A(ref roots[j]) == 0)
                            {
                                float root = (float)VJC.A(ref roots[j]);
                                if (root >= 0f - tolerance && root <= 1f + tolerance)
                                {
                                    double cosine = (root * dx + offsetX) / radiusX;
                                    if (OJC.A((float)PJC.A((root * dy + offsetY) / radiusY, cosine),
                                            FJC.A(rotatedArc), CHC.A(rotatedArc), tolerance))
                                    {
                                        AddSegmentParameter(parameters, root, i - 1);
                                    }
                                }
                            }
                        }
                    }

                    i++;
                }

                if (FKC.A(rotatedPolyline))
                {
                    double dx = 0;
                    double dy = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    double quadratic = 0;
                    double linear = 0;
                    double constant = 0;
                    int count = ZIC.A(points);
                    dx = LK.A(DKC.A(points, 0)) - LK.A(DKC.A(points, count - 1));
                    dy = KK.A(DKC.A(points, 0)) - KK.A(DKC.A(points, count - 1));
                    offsetX = LK.A(DKC.A(points, count - 1)) - LK.A(QJC.A(rotatedArc));
                    offsetY = KK.A(DKC.A(points, count - 1)) - KK.A(QJC.A(rotatedArc));
                    quadratic = radiusY * radiusY * dx * dx + radiusX * radiusX * dy * dy;
                    linear = radiusY * radiusY * 2 * dx * offsetX + radiusX * radiusX * 2 * dy * offsetY;
                    constant = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY -
                               radiusX * radiusX * radiusY * radiusY;
                    float[] coefficients =
                    {
                        (float)quadratic,
                        (float)linear,
                        (float)constant
                    };
                    if (quadratic != 0 || linear != 0)
                    {
                        Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
                        for (int j = 0; j < roots.Length; j++)
                        {
                            if (WJC.A(ref roots[j]) == 0)
                            {
                                float root = (float)VJC.A(ref roots[j]);
                                if (root >= 0f - tolerance && root <= 1f + tolerance)
                                {
                                    double cosine = (root * dx + offsetX) / radiusX;
                                    if (OJC.A((float)PJC.A((root * dy + offsetY) / radiusY, cosine),
                                            FJC.A(rotatedArc), CHC.A(rotatedArc), tolerance))
                                    {
                                        AddSegmentParameter(parameters, root, count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a (segment, parameter) pair only when the parameter lies in [0, 1]. Unlike
        /// AddParameter, it keeps repeats.
        /// </summary>
        private static void AddSegmentParameter(System.Collections.Generic.List<SegmentParameter> parameters, float parameter, int segment)
        {
            SegmentParameter item;
            item = new SegmentParameter();
            if (parameter >= 0 && parameter <= 1)
            {
                item.Parameter = parameter;
                item.Segment = segment;
                KTD.A(parameters, item);
            }
        }

        /// <summary>
        /// Modulo maps segment count − 1 to the closing segment from the last vertex back to vertex
        /// 0. For example, segment 1 of 4 vertices interpolates between vertices 1 and 2.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint GetSegmentPoint(SegmentParameter parameter, Ixtador.Framework.Shapes.IxtadorPolyline polyline)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
            return Interpolate(parameter.Parameter, DKC.A(points, parameter.Segment % ZIC.A(points)),
                DKC.A(points, (parameter.Segment + 1) % ZIC.A(points)));
        }

        /// <summary>
        /// Returns the point where the infinite lines through line and other cross, expressed as a
        /// parameter along line and fed to Interpolate. For example, with LK, KK pairs, line (0,
        /// 0)→(2, 2) and other (0, 2)→(2, 0) give numerator −4, denominator −8, parameter 0.5 and
        /// point (1, 1). Parallel lines make the denominator zero.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint IntersectLines(Ixtador.Framework.Shapes.IxtadorLine line,
            Ixtador.Framework.Shapes.IxtadorLine other)
        {
            float startDy = 0;
            float otherDx = 0;
            float startDx = 0;
            float otherDy = 0;
            float lineDx = 0;
            float numerator = 0;
            float subtrahend = 0;
            float denominator = 0;
            float denominatorPart = 0;
            startDy = KK.A(JS.A(line)) - KK.A(JS.A(other));
            otherDx = LK.A(GS.A(other)) - LK.A(JS.A(other));
            startDx = LK.A(JS.A(line)) - LK.A(JS.A(other));
            otherDy = KK.A(GS.A(other)) - KK.A(JS.A(other));
            lineDx = LK.A(GS.A(line)) - LK.A(JS.A(line));
            float lineDy = KK.A(GS.A(line)) - KK.A(JS.A(line));
            numerator = startDy * otherDx;
            subtrahend = startDx * otherDy;
            denominator = lineDx * otherDy;
            denominatorPart = lineDy * otherDx;
            return Interpolate((numerator - subtrahend) / (denominator - denominatorPart), JS.A(line), GS.A(line));
        }

        /// <summary>
        /// Turns a line parameter into an angle about the arc's center by dividing each offset by
        /// its radius. The parameter is kept only when OJC places that angle within the arc's start
        /// and sweep at tolerance 1e-6.
        /// </summary>
        private static void AddLineArcParameter(System.Collections.Generic.List<float> parameters, Ixtador.Framework.Shapes.IxtadorLine line,
            Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, float parameter)
        {
            float radiusX = SJC.A(arc);
            float radiusY = RJC.A(arc) * radiusX;
            Ixtador.Framework.Shapes.IxtadorPoint center = QJC.A(arc);
            double cosine = 0;
            cosine = (parameter * (LK.A(GS.A(line)) - LK.A(JS.A(line))) +
                      (LK.A(JS.A(line)) - LK.A(center))) / radiusX;
            if (OJC.A((float)PJC.A((parameter * (KK.A(GS.A(line)) - KK.A(JS.A(line))) +
                                    (KK.A(JS.A(line)) - KK.A(center))) / radiusY, cosine), FJC.A(arc), CHC.A(arc),
                    1E-06f))
            {
                AddParameter(parameter, parameters);
            }
        }

        /// <summary>
        /// Adds a parameter only when it lies in [0, 1] and CTD returns a negative value for it.
        /// </summary>
        private static void AddParameter(float parameter, System.Collections.Generic.List<float> parameters)
        {
            if (CTD.A(parameters, parameter) < 0 && parameter >= 0)
            {
                if (parameter <= 1)
                {
                    SM.A(parameters, parameter);
                }
            }
        }

        /// <summary>
        /// Linear interpolation: 0 gives start and 1 gives end. For example, 0.25 between (0, 0)
        /// and (4, 8) gives (1, 2). Values outside [0, 1] extrapolate along the line.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint Interpolate(float parameter, Ixtador.Framework.Shapes.IxtadorPoint start,
            Ixtador.Framework.Shapes.IxtadorPoint end)
        {
            Ixtador.Framework.Shapes.IxtadorPoint point = OM.A();
            IS.A(point, parameter * (LK.A(end) - LK.A(start)) + LK.A(start));
            FS.A(point, parameter * (KK.A(end) - KK.A(start)) + KK.A(start));
            return point;
        }

        /// <summary>
        /// Intersects every pair of tracks and returns the intersection with the smallest YXC value
        /// against cursor, if that value is below maxDistance. If no pair intersected, the first
        /// track is returned alone with its point and single shape, so a lone track still snaps. If
        /// pairs intersected but none is near enough, the result is null. No tracks gives null.
        /// </summary>
        private static TrackIntersection FindTrackIntersection(System.Collections.Generic.List<Track> tracks, Ixtador.Framework.Shapes.IxtadorPoint cursor,
            float maxDistance)
        {
            TrackIntersection result = null;
            bool found = false;
            if (TSD.A(tracks) > 0)
            {
                System.Collections.Generic.List<TrackIntersection> intersections = OTD.A();
                int i = 0;
                while (i < TSD.A(tracks))
                {
                    int k = i + 1;
                    while (k < TSD.A(tracks))
                    {
                        IntersectTracks(LTD.A(tracks, i), LTD.A(tracks, k), cursor, maxDistance, intersections);
                        k++;
                    }

                    i++;
                }

                if (NTD.A(intersections) > 0)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint point = BPC.A(MTD.A(intersections, 0).Point);
                    float nearestDistance = YXC.A(point, cursor);
                    int nearest = 0;
                    int j = 0;

                    while (j < NTD.A(intersections))
                    {
                        MM.A(point, MTD.A(intersections, j).Point);
                        if (YXC.A(point, cursor) < nearestDistance)
                        {
                            nearest = j;
                            nearestDistance = YXC.A(point, cursor);
                        }

                        j++;
                    }

                    if (nearestDistance < maxDistance)
                    {
                        result = new TrackIntersection();
                        result.Point = MTD.A(intersections, nearest).Point;
                        result.Shapes = MTD.A(intersections, nearest).Shapes;
                        found = true;
                    }
                }
                else if (!found)
                {
                    if (TSD.A(tracks) > 0)
                    {
                        result = new TrackIntersection();
                        result.Point = LTD.A(tracks, 0).Point;
                        result.Shapes = LS.A();
                        ES.A(result.Shapes, LTD.A(tracks, 0).Shape);
                        found = true;
                    }
                    else
                    {
                        result = null;
                        found = false;
                    }
                }
            }
            else
            {
                result = null;
                found = false;
            }

            return result;
        }

        /// <summary>
        /// Handles line-line pairs, line-arc pairs in either order and arc-arc pairs. Any other
        /// pairing yields no point. A point whose YXC value against cursor is below maxDistance is
        /// stored as a BPC with both tracks' shapes.
        /// </summary>
        private static void IntersectTracks(Track first, Track second, Ixtador.Framework.Shapes.IxtadorPoint cursor, float maxDistance,
            System.Collections.Generic.List<TrackIntersection> intersections)
        {
            Ixtador.Framework.Shapes.IxtadorShape firstShape = first.Shape;
            Ixtador.Framework.Shapes.IxtadorShape secondShape = second.Shape;
            Ixtador.Framework.Shapes.IxtadorPoint point = null;
            if (XR.A(firstShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line &&
                XR.A(secondShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
            {
                point = IntersectDistinctLines((Ixtador.Framework.Shapes.IxtadorLine)firstShape,
                    (Ixtador.Framework.Shapes.IxtadorLine)secondShape);
            }
            else if (XR.A(firstShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line &&
                     XR.A(secondShape) == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc)
            {
                point = NearestLineArcIntersection((Ixtador.Framework.Shapes.IxtadorLine)firstShape,
                    (Ixtador.Framework.Shapes.IxtadorEllipticalArc)secondShape, cursor);
            }
            else if (XR.A(firstShape) == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc &&
                     XR.A(secondShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
            {
                point = NearestLineArcIntersection((Ixtador.Framework.Shapes.IxtadorLine)secondShape,
                    (Ixtador.Framework.Shapes.IxtadorEllipticalArc)firstShape, cursor);
            }
            else if (XR.A(firstShape) == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc)
            {
                if (XR.A(secondShape) == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc)
                {
                    // The arguments go in swapped order, so the returned point is evaluated on
                    // secondShape's ellipse.
                    point = NearestArcArcIntersection((Ixtador.Framework.Shapes.IxtadorEllipticalArc)secondShape,
                        (Ixtador.Framework.Shapes.IxtadorEllipticalArc)firstShape, cursor);
                }
            }

            if (point != null && YXC.A(cursor, point) < maxDistance)
            {
                TrackIntersection intersection = new TrackIntersection();
                intersection.Point = BPC.A(point);
                intersection.Shapes = LS.A();
                ES.A(intersection.Shapes, first.Shape);
                ES.A(intersection.Shapes, second.Shape);
                PTD.A(intersections, intersection);
            }
        }

        /// <summary>
        /// The same instance gives null, and every other pair goes to IntersectLines.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint IntersectDistinctLines(Ixtador.Framework.Shapes.IxtadorLine line,
            Ixtador.Framework.Shapes.IxtadorLine other)
        {
            Ixtador.Framework.Shapes.IxtadorPoint result = null;
            if (line != other)
            {
                result = IntersectLines(line, other);
            }

            return result;
        }

        /// <summary>
        /// Intersects the infinite line with the arc's ellipse and returns the crossing whose YXC
        /// value against cursor is smallest, or null when there is none. Parameters are not limited
        /// to [0, 1], so tracks can meet an arc beyond the line's ends.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint NearestLineArcIntersection(Ixtador.Framework.Shapes.IxtadorLine line,
            Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorPoint cursor)
        {
            Ixtador.Framework.Shapes.IxtadorPoint result = null;
            System.Collections.Generic.List<float> parameters = UM.A();
            IntersectInfiniteLineArc(line, arc, parameters);
            if (RM.A(parameters) > 0)
            {
                float distance;
                float nearestDistance = YXC.A(Interpolate(QM.A(parameters, 0), JS.A(line), GS.A(line)), cursor);
                int nearest = 0;
                int j = 1;
                while (j < RM.A(parameters))
                {
                    distance = YXC.A(Interpolate(QM.A(parameters, j), JS.A(line), GS.A(line)), cursor);
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearest = j;
                    }

                    j++;
                }

                result = Interpolate(QM.A(parameters, nearest), JS.A(line), GS.A(line));
            }

            return result;
        }

        /// <summary>
        /// Uses the same coefficients as IntersectLineArc, but keeps every root whose WJC part is
        /// zero. There is no [0, 1] range, sweep check or repeat check, so crossings anywhere on
        /// the full ellipse count.
        /// </summary>
        private static void IntersectInfiniteLineArc(Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            System.Collections.Generic.List<float> parameters)
        {
            Ixtador.Framework.Shapes.IxtadorLine rotatedLine =
                (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
            KKC.A(rotatedLine, -IKC.A(arc));
            Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc =
                (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
            KKC.A(rotatedArc, -IKC.A(arc));
            float radiusX = SJC.A(rotatedArc);
            float radiusY = RJC.A(rotatedArc) * radiusX;
            Ixtador.Framework.Shapes.IxtadorPoint center = JKC.A(QJC.A(rotatedArc));
            ZL.A(center, -IKC.A(rotatedArc));
            double squaredY = 0;
            double squaredX = 0;
            double linearY = 0;
            double linearX = 0;
            double radiiSquared = 0;
            double offsetY = 0;
            double quadratic = 0;
            double linear = 0;
            double constant = 0;
            squaredY = JZ.A(radiusX * (KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine))), 2);
            squaredX = JZ.A(radiusY * (LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine))), 2);
            linearY = 2 * JZ.A(radiusX, 2) * (KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine))) *
                      (KK.A(JS.A(rotatedLine)) - KK.A(center));
            linearX = 2 * JZ.A(radiusY, 2) * (LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine))) *
                      (LK.A(JS.A(rotatedLine)) - LK.A(center));
            radiiSquared = JZ.A(radiusY, 2) * JZ.A(radiusX, 2);
            double offsetX = JZ.A(radiusY * (LK.A(JS.A(rotatedLine)) - LK.A(center)), 2);
            offsetY = JZ.A(radiusX * (KK.A(JS.A(rotatedLine)) - KK.A(center)), 2);
            quadratic = squaredY + squaredX;
            linear = linearY + linearX;
            constant = offsetX + offsetY - radiiSquared;
            float[] coefficients =
            {
                (float)quadratic,
                (float)linear,
                (float)constant
            };
            Ixtador.Framework.Util.ComplexNumber[] roots = null;
            if (quadratic != 0 || linear != 0)
            {
                roots = HKC.A(coefficients);
                for (int i = 0; i < roots.Length; i++)
                {
                    if (WJC.A(ref roots[i]) == 0)
                    {
                        float root = (float)VJC.A(ref roots[i]);
                        SM.A(parameters, root);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the sweep-limited IntersectArcArc, then returns the angle whose point on arc has
        /// the smallest YXC value against cursor.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint NearestArcArcIntersection(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
            Ixtador.Framework.Shapes.IxtadorEllipticalArc other, Ixtador.Framework.Shapes.IxtadorPoint cursor)
        {
            Ixtador.Framework.Shapes.IxtadorPoint result = null;
            System.Collections.Generic.List<float> angles = UM.A();
            IntersectArcArc(arc, other, angles);
            if (RM.A(angles) > 0)
            {
                float distance;
                float nearestDistance = YXC.A(GetEllipsePoint(QM.A(angles, 0), QJC.A(arc), SJC.A(arc),
                    SJC.A(arc) * RJC.A(arc), IKC.A(arc)), cursor);
                int nearest = 0;
                int j = 1;
                while (j < RM.A(angles))
                {
                    Ixtador.Framework.Shapes.IxtadorPoint candidate = GetEllipsePoint(QM.A(angles, j),
                        QJC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
                    distance = YXC.A(candidate, cursor);
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearest = j;
                    }

                    j++;
                }

                result = GetEllipsePoint(QM.A(angles, nearest), QJC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), IKC.A(arc));
            }

            return result;
        }

        /// <summary>
        /// Averages the vertices rather than computing an area centroid. For example, the LK, KK
        /// vertices (0, 0), (4, 0), (4, 2), (0, 2) give (2, 1). Each vertex counts once, so a
        /// repeated closing vertex pulls the result toward it.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint GetCentroid(Ixtador.Framework.Shapes.IxtadorPolyline polyline)
        {
            Ixtador.Framework.Shapes.IxtadorPoint centroid = OM.A();
            float sumX = LK.A(DKC.A(GKC.A(polyline), 0));
            float sumY = KK.A(DKC.A(GKC.A(polyline), 0));
            int i = 1;
            while (i < ZIC.A(GKC.A(polyline)))
            {
                sumX += LK.A(DKC.A(GKC.A(polyline), i));
                sumY += KK.A(DKC.A(GKC.A(polyline), i));
                i++;
            }

            IS.A(centroid, sumX / ZIC.A(GKC.A(polyline)));
            FS.A(centroid, sumY / ZIC.A(GKC.A(polyline)));
            return centroid;
        }

        /// <summary>
        /// Every shape-derived candidate passes through here. Points that RTD rejects against area
        /// are dropped, and the rest become QTD snap points carrying the shape and type.
        /// </summary>
        private void AddCandidate(Ixtador.Framework.Shapes.IxtadorRectangle area, Ixtador.Framework.Shapes.IxtadorPoint point,
            Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes type)
        {
            if (RTD.A(area, point))
            {
                Ixtador.Forms.Cad.Snap.ObjectSnapPoint candidate = QTD.A(point, shape, type);
                SRD.A(candidates, candidate);
            }
        }

        /// <summary>
        /// Records point as lastAcquiredPoint, then looks for an acquired entry that VTD matches.
        /// The first match goes to UTD and nothing else happens. With no match, the point goes to
        /// TTD, and once the list holds more than 6 entries, index 0 goes to STD.
        /// </summary>
        private void AcquirePoint(Ixtador.Forms.Cad.Snap.ObjectSnapPoint point)
        {
            bool found = false;
            lastAcquiredPoint = point;
            for (int i = 0; i < RRD.A(acquiredPoints); i++)
            {
                Ixtador.Forms.Cad.Snap.ObjectSnapPoint acquired = TRD.A(acquiredPoints, i);
                if (VTD.A(point, acquired))
                {
                    UTD.A(acquiredPoints, acquired);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                TTD.A(acquiredPoints, lastAcquiredPoint);
                if (RRD.A(acquiredPoints) > 6)
                {
                    STD.A(acquiredPoints, 0);
                }
            }
        }

        /// <summary>
        /// Sets startPoint to null and hasMoved to false, so the next Snap call records a new start
        /// point. shapes is fetched only here, so shape changes reach snapping only after
        /// Initialize runs again.
        /// </summary>
        private void Reset()
        {
            currentSnapPoint = null;
            startPoint = null;
            hasMoved = false;
            XTD.A(acquiredPoints);
            WTD.A(directionPoints);
            WTD.A(secondaryDirectionPoints);
            shapes = TT.A(XT.A(actionReceiver));
        }

        /// <summary>
        /// The sequence is stored, not copied, and it is enumerated afresh on every FindSnapPoint
        /// call.
        /// </summary>
        public void SetExtraSnapPoints(System.Collections.Generic.IEnumerable<Ixtador.Forms.Cad.Snap.ObjectSnapPoint> snapPoints)
        {
            extraSnapPoints = snapPoints;
        }

        public void Initialize()
        {
            this.Reset();
        }

        /// <summary>
        /// Reset runs first, so the direction points given here replace the list Reset has just
        /// passed to WTD.
        /// </summary>
        public void Initialize(System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorPoint> snapDirectionPoints)
        {
            this.Reset();
            directionPoints = ZOC.A(snapDirectionPoints);
        }

        /// <summary>
        /// Passes candidates and acquiredPoints to ZRD and XTD and replaces extraSnapPoints with
        /// YTD's result. It leaves startPoint, hasMoved and shapes as they are.
        /// </summary>
        public void EndSnapping()
        {
            ZRD.A(candidates);
            XTD.A(acquiredPoints);
            extraSnapPoints = YTD.A();
        }

        /// <summary>
        /// Returns true when at least one point was appended to snappedPointList. The appends come
        /// in this order: a polar track point (value 128), an extension track point (value 64),
        /// then the nearest object snap candidate. Each step adds at most one point, so a call adds
        /// up to three entries.
        /// </summary>
        public bool Snap(Ixtador.Forms.Cad.CanvasMouseEventArgs eventArgs,
            System.Collections.Generic.IList<Ixtador.Forms.Cad.Snap.BasicSnapPoint> snappedPointList)
        {
            // aperture comes from CM over the receiver's XZB value and is halved here. The
            // tracking searches pass aperture * 2, the full value, while the move and acquire
            // tests use the half.
            float aperture = CM.A(actionReceiver, XZB.A(VZB.A(CJ.A(actionReceiver))));
            aperture /= 2;
            bool snapped = false;
            Ixtador.Framework.Shapes.IxtadorPoint cursor = GM.A(IZ.A(eventArgs), HZ.A(eventArgs));
            System.Collections.Generic.List<Track> polarTracks = EUD.A();
            System.Collections.Generic.List<Track> extensionTracks = EUD.A();
            // The first event after Reset only stores its position, and nothing is snapped.
            if (startPoint == null)
            {
                startPoint = XSD.A(IZ.A(eventArgs), HZ.A(eventArgs));
                return false;
            }

            // Until BUD finds the cursor outside the half aperture around startPoint, every call
            // returns false. Once it leaves, hasMoved stays true until Reset.
            if (!hasMoved)
            {
                if (!BUD.A(startPoint, IZ.A(eventArgs), HZ.A(eventArgs), aperture))
                {
                    hasMoved = true;
                }
                else
                {
                    return false;
                }
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 128) > 0)
            {
                // The polar origins are the direction points (only when value 2 is also set)
                // followed by every acquired point.
                System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> origins =
                    CPC.A();
                if (((int)settings.ObjectSnappingTypesEnabled & 2) > 0)
                {
                    DUD.A(origins, directionPoints);
                }

                TrackIntersection polarIntersection;
                for (int i = 0; i < RRD.A(acquiredPoints); i++)
                {
                    APC.A(origins, GM.A(NRD.A(TRD.A(acquiredPoints, i)), MRD.A(TRD.A(acquiredPoints, i))));
                }

                this.FindPolarTracks(cursor, origins, polarTracks);
                // The full aperture is the reach for a track crossing. Because of
                // FindTrackIntersection's lone-track fallback, a single polar track is enough to
                // produce a point.
                polarIntersection = FindTrackIntersection(polarTracks, cursor, aperture * 2);
                if (polarIntersection != null)
                {
                    Ixtador.Forms.Cad.Snap.ObjectExtensionTrackSnapPoint trackPoint =
                        CUD.A(polarIntersection.Point, polarIntersection.Shapes, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Tracking, actionReceiver);
                    ORD.A(snappedPointList, trackPoint);
                    snapped = true;
                }
            }

            if (((int)settings.ObjectSnappingTypesEnabled & 64) > 0)
            {
                this.FindExtensionTracks(cursor, extensionTracks);
                // Extension tracks follow the same rules, so both kinds of track can add a point
                // in one call.
                TrackIntersection extensionIntersection = FindTrackIntersection(extensionTracks, cursor, aperture * 2);
                if (extensionIntersection != null)
                {
                    Ixtador.Forms.Cad.Snap.ObjectExtensionTrackSnapPoint trackPoint =
                        CUD.A(extensionIntersection.Point, extensionIntersection.Shapes, Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.Tracking, actionReceiver);
                    ORD.A(snappedPointList, trackPoint);
                    snapped = true;
                }
            }

            // The candidate square is sized from YZB, a different value from the aperture's XZB.
            float snapSize = CM.A(actionReceiver, YZB.A(VZB.A(CJ.A(actionReceiver))));
            Ixtador.Forms.Cad.Snap.ObjectSnapPoint nearest = this.FindSnapPoint(IZ.A(eventArgs), HZ.A(eventArgs),
                snapSize);
            // Acquisition is re-armed once the cursor is away from the last acquired point, or
            // when nothing has been acquired yet.
            if (lastAcquiredPoint == null || !BUD.A(lastAcquiredPoint, IZ.A(eventArgs), HZ.A(eventArgs), aperture))
            {
                canAcquire = true;
            }

            if (nearest != null)
            {
                // Acquiring needs a closer hover than showing does: BUD must accept at two thirds
                // of the half aperture. For example, full aperture 12 gives half 6 and a threshold
                // of 4. canAcquire drops after the first such pass, so one stay acquires once.
                if (BUD.A(nearest, IZ.A(eventArgs), HZ.A(eventArgs), aperture * 2 / 3))
                {
                    if (canAcquire)
                    {
                        this.AcquirePoint(nearest);
                    }

                    canAcquire = false;
                }

                // The nearest candidate is published even when it is too far to acquire. Only its
                // point, its AUD value and the receiver go into the ObjectBasicSnapPoint.
                currentSnapPoint = nearest;
                Ixtador.Forms.Cad.Snap.ObjectBasicSnapPoint basicPoint =
                    ZTD.A(GM.A(NRD.A(currentSnapPoint), MRD.A(currentSnapPoint)), AUD.A(currentSnapPoint), actionReceiver);
                ORD.A(snappedPointList, basicPoint);
                snapped = true;
            }

            return snapped;
        }

        /// <summary>
        /// An intersection found on a polyline. Segment is the index of the segment's first vertex,
        /// and Parameter is the position along that segment. CompareTo orders by Segment, then by
        /// Parameter, so sorted entries run along the polyline in vertex order.
        /// </summary>
        internal struct SegmentParameter : System.IComparable<SegmentParameter>
        {
            public int Segment;

            public float Parameter;

            public int CompareTo(SegmentParameter other)
            {
                int result = 0;
                if (other.Segment == this.Segment)
                {
                    if (Parameter == other.Parameter)
                    {
                        result = 0;
                    }
                    else if (Parameter < other.Parameter)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (this.Segment < other.Segment)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }

                return result;
            }

            public override string ToString()
            {
                return YEB.A(TDB.A(ref this.Segment, ZU.A()), VH.A(59073), ODB.A(ref Parameter, VH.A(59078), ZU.A()));
            }
        }

        /// <summary>
        /// One tracking line or arc found for the cursor. Shape is the track's geometry, and Point
        /// is where the cursor projects onto it.
        /// </summary>
        internal class Track
        {
            private Ixtador.Framework.Shapes.IxtadorShape shape;

            private Ixtador.Framework.Shapes.IxtadorPoint point;

            public Ixtador.Framework.Shapes.IxtadorShape Shape
            {
                get { return this.shape; }
                set { this.shape = value; }
            }

            public Ixtador.Framework.Shapes.IxtadorPoint Point
            {
                get { return this.point; }
                set { this.point = value; }
            }
        }

        /// <summary>
        /// Where tracks meet. Point is the crossing, and Shapes holds the two tracks' shapes, or
        /// the single track's shape when FindTrackIntersection falls back to the first track.
        /// </summary>
        internal class TrackIntersection
        {
            private Ixtador.Framework.Shapes.IxtadorPoint point;

            private System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> shapes;

            public Ixtador.Framework.Shapes.IxtadorPoint Point
            {
                get { return this.point; }
                set { this.point = value; }
            }

            public System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> Shapes
            {
                get { return this.shapes; }
                set { this.shapes = value; }
            }
        }

        /// <summary>
        /// A shape chosen for extension, paired with the acquired point that lies on one of its
        /// ends. Only GetTrackedShapes builds it.
        /// </summary>
        internal class TrackedShape
        {
            private Ixtador.Framework.Shapes.IxtadorShape shape;

            private Ixtador.Framework.Shapes.IxtadorPoint point;

            public Ixtador.Framework.Shapes.IxtadorShape Shape
            {
                get { return this.shape; }
                set { this.shape = value; }
            }

            public Ixtador.Framework.Shapes.IxtadorPoint Point
            {
                get { return this.point; }
                set { this.point = value; }
            }
        }
    }
}
