/*
 * Reshapes a polyline around a cut at one of its corners and produces the reshaped version as a
 * new polyline. Each public Amend method picks the segment whose TZC.A value against a given point
 * is smallest, builds LinePath and EdgeRay meeting at the corner after it, and calls a
 * Generate*Line method. That method finds a cut point on each line and records them with their
 * YXC.A values in an IntersectResult. When a line comes back, it rebuilds the point list with the
 * open or closed generator chosen by FKC.A. The generators test every other corner with those same
 * values, then pass the new polyline and the source shape to ES.A with CreateList and ShadowList.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using Ixtador.Framework.DataStructures;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.Util;

    /// <summary>
    /// Amends the segments of a polyline where an intersecting shape cuts through it.
    /// </summary>
    internal sealed class PolylineSegmentAmender {
        /// <summary>
        /// The constructor is private and every member is static, so the class is only reached
        /// through its four public Amend methods.
        /// </summary>
        private PolylineSegmentAmender() { }

        /// <summary>
        /// Runs the cut for AmendSegment. CalIntEdgeWithPTLine finds the line and the two cut
        /// points; only when a line comes back does the generator matching FKC.A(Shape) rebuild the
        /// polyline, after which Shape goes to ES.A with ShadowList. A null return always comes
        /// with a null theReturnResult, because the chain fills the result only on the same success
        /// that yields the line.
        /// </summary>
        private static IxtadorLine GenerateNewLine(IxtadorPolyline Shape, int SegID, IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, List<IxtadorShape> CreateList, List<IxtadorShape> ShadowList, out IntersectResult theReturnResult) {
            theReturnResult = null;

            IxtadorPoint objPoint1;
            IxtadorPoint objPoint2;
            IxtadorPoint pathEndPoint = GS.A(LinePath);
            // objPoint1 receives the point CheckSegmentEnd takes from LinePath's equation and
            // objPoint2 the one from EdgeRay's. They become the generator's StartPTPolyline and
            // EndPointPoly, the two points that stand in for the cut corner.
            IxtadorLine PTLine = PolylineSegmentAmender.CalIntEdgeWithPTLine(LinePath, EdgeRay, pathEndPoint, IntersectPoint, out objPoint1, out objPoint2, out theReturnResult);

            // A non-null PTLine guarantees that theReturnResult is set, which the generators rely
            // on when they read LPDistCovered without a null check.
            if (PTLine != null) {
                // The Closed generator wraps indices with modulo and walks the segment back to
                // index 0; the Open one ends at the last original point.
                if (FKC.A(Shape)) {
                    GenerateClosedPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }
                else {
                    GenerateOpenPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }

                // ES.A(ShadowList, Shape) runs whenever a line was found, even when the generator
                // collected too few points to pass anything to ES.A with CreateList.
                ES.A(ShadowList, Shape);
            }
            return PTLine;
        }

        /// <summary>
        /// Rebuilds an open polyline in three stretches: the corners before the cut, the cut points
        /// StartPTPolyline and EndPointPoly, and the corners after the cut. Each other corner is
        /// tested with CheckRadiousInsideLP, using the cut's LPDistCovered as radius. A successful
        /// test replaces the corner by the returned startpt and endpt, and endpt is carried in
        /// ProPoint as the start of the next step. Shape's own point list is only read.
        /// </summary>
        private static void GenerateOpenPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();

            // objPolyline comes from LKC.A(Shape) and is given the new points only if more than
            // two were collected.
            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);
            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            // Flag records whether the previous corner was replaced. When it is true, the next
            // step starts from ProPoint instead of the original point, so a replaced corner's
            // endpt joins the following segment.
            bool Flag = false;

            // error is the YXC.A value between the cut's intersect point and its ShapeInt, and the
            // same value serves as the radius at every other corner.
            float error = theReturnResult.LPDistCovered;

            // For the last segment (SegID equal to ZIC.A(LstPoint) - 2), AmendSegment built its
            // lines one corner earlier, so this walk stops one segment sooner. Example: with
            // ZIC.A(LstPoint) 5, SegID 3 gives EndSegID 2, while SegID 1 keeps EndSegID 1.
            int EndSegID = (SegID == ZIC.A(LstPoint) - 2) ? SegID - 1 : SegID;

            // Visits segments 0 to EndSegID - 1; with EndSegID 0 the loop does not run and Flag
            // stays false. Each step feeds objLine1 from index SegPos (or ProPoint) and index
            // SegPos + 1, and objLine2 from SegPos + 2 and SegPos + 1, so the corner tested is
            // index SegPos + 1.
            for (int SegPos = 0; SegPos < EndSegID; SegPos++) {
                // This branch is checked before SegPos == 0, so with EndSegID 1 the only step
                // pairs segment 0 with StartPTPolyline. In this last step objLine2 runs from
                // StartPTPolyline rather than index SegPos + 2, so the corner is shaped toward the
                // point where the new polyline meets the cut.
                if (SegPos == (EndSegID - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    // The corner GS.A(objLine1) is passed as IntersectPoint; startpt and endpt
                    // carry values only when Flag comes back true.
                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    // The first step always starts at original index 0, since no corner precedes
                    // it.
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));
                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                else {
                    // Middle steps start from ProPoint when the previous corner was replaced, and
                    // from the original point at SegPos otherwise.
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }

                // On success the step passes its start and startpt to APC.A and leaves endpt in
                // ProPoint. On failure it passes both ends, and the original corner becomes the
                // next start. Example: a replaced corner 1 gives P0, then s1, and the next step
                // begins at e1. A kept corner 1 gives P1 once as this step's end and again as the
                // next step's start.
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }

            // Closes the first stretch with the last carried endpt or, when the last corner was
            // kept, with the original corner before the cut. For the last segment that corner is
            // taken one index back, to match EndSegID. Example: with SegID 0 no step runs and P0
            // is used.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                if (SegID == ZIC.A(LstPoint) - 2) {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID - 1)));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
            }

            // The cut point ends the first stretch; the second stretch starts at EndPointPoly.
            APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));

            ProPoint = EndPointPoly;
            // Setting Flag true makes the first step after the cut start from EndPointPoly instead
            // of an original point.
            Flag = true;

            // Corner SegID + 1 is the cut corner and is skipped; the steps test corners SegID + 2
            // through ZIC.A(LstPoint) - 2. Example: ZIC.A(LstPoint) 6 with SegID 1 gives SegPos 2
            // and 3, testing corners 3 and 4. The final segment is closed below without a test.
            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint) - 2; SegPos++) {
                if (Flag) {
                    MM.A(JS.A(objLine1), ProPoint);
                }
                else {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                }
                MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);

                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // The polyline always ends on the original last point. If no step ran, ProPoint is
            // still EndPointPoly, so the tail is EndPointPoly followed by the last point.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 2)));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }

            // With ZIC.A(ListIxtadorPoint) at 2 or less, neither HZD.A nor ES.A runs for
            // objPolyline.
            if (ZIC.A(ListIxtadorPoint) > 2) {
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// Closed counterpart of GenerateOpenPolyline. The first walk covers segments 0 to SegID -
        /// 1, the second runs through the segment that returns to index 0, and indices wrap with
        /// modulo. FirstPoint keeps what stands for corner 1 after step 0, or the cut point when
        /// SegID is 0, so the closing step can shape corner 0 toward it. VUD.A is applied to
        /// objPolyline before HZD.A.
        /// </summary>
        private static void GenerateClosedPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);

            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();
            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);

            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            IxtadorPoint FirstPoint = null;

            // No step runs when SegID is 0; that case is handled right after the loop.
            for (int SegPos = 0; SegPos < SegID; SegPos++) {
                // The step just before the cut pairs with StartPTPolyline. It is checked before
                // SegPos == 0, so that SegID 1 takes this path.
                if (SegPos == SegID - 1) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }

                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    // When SegID is ZIC.A(LstPoint) - 1, the cut corner is index 0 itself, so the
                    // first segment starts at EndPointPoly instead of original index 0.
                    if (SegID == (ZIC.A(LstPoint) - 1)) {
                        MM.A(JS.A(objLine1), EndPointPoly);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));

                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                // Step 0 passes only its second point to APC.A: startpt (also kept as FirstPoint)
                // or original index 1. The points leading into that corner come from the closing
                // step at the end of the ring.
                if (Flag) {
                    if (SegPos == 0) {
                        APC.A(ListIxtadorPoint, BPC.A(startpt));
                        FirstPoint = startpt;
                    }
                    else {
                        APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                        APC.A(ListIxtadorPoint, BPC.A(startpt));
                    }
                    ProPoint = endpt;
                }
                else {
                    if (SegPos == 0) {
                        APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    }
                    else {
                        APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                        APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    }
                    ProPoint = GS.A(objLine1);
                }
            }
            // With SegID 0 the first walk is empty, and the cut point itself becomes FirstPoint,
            // the target of the closing step.
            if (SegID == 0) {
                FirstPoint = StartPTPolyline;
                APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));
            }
            else {
                // Otherwise the first stretch ends as in the open case, with a carried endpt or
                // original corner SegID, followed by the cut point.
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
                APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));
            }

            ProPoint = EndPointPoly;
            Flag = true;

            // Runs from the segment after the cut through segment ZIC.A(LstPoint) - 1. Example:
            // ZIC.A(LstPoint) 5 with SegID 1 gives SegPos 2, 3 and 4, testing corners 3, 4 and 0.
            // With SegID at ZIC.A(LstPoint) - 1 no step runs, and only EndPointPoly is used below.
            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint); SegPos++) {
                // The closing step pairs the segment into index 0 with a line from FirstPoint, or
                // original index 1, to index 0.
                if (SegPos == (ZIC.A(LstPoint) - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 0));

                    // FirstPoint is set when corner 1 was replaced or when SegID was 0; otherwise
                    // the original index 1 is used.
                    if (FirstPoint != null) {
                        MM.A(JS.A(objLine2), FirstPoint);
                    }
                    else {
                        MM.A(JS.A(objLine2), DKC.A(LstPoint, 1));
                    }
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 0));

                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    // The modulo only changes an index at SegPos equal to ZIC.A(LstPoint) - 2,
                    // where objLine2 wraps to index 0.
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint)));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));

                    Flag = PolylineSegmentAmender.CheckRadiousInsideLP(objLine1, objLine2, GS.A(objLine1), error, out startpt, out endpt);
                }
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // The ring ends on the endpt of a replaced corner 0, or on original index 0.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 0)));
            }
            if (ZIC.A(ListIxtadorPoint) > 2) {
                // Unlike the open generators, the closed ones apply VUD.A with
                // RSD.A(IxtadorManipulatorType.Polyline) before HZD.A.
                VUD.A(objPolyline, RSD.A(IxtadorManipulatorType.Polyline));
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// Runs IntersectEdgeWithPTLine only when both XKC.A calls with 0.01F return false:
        /// LineOrientation against EdgeRayOri, and LineOrientation plus π against EdgeRayOri.
        /// Otherwise the line and every out value stay null.
        /// </summary>
        private static IxtadorLine CalIntEdgeWithPTLine(IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, out IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            StartPt = null;
            endpt = null;
            theReturnResult = null;

            IxtadorLine objLine = null;
            float LineOrientation = YKC.A(JS.A(LinePath), GS.A(LinePath));
            float EdgeRayOri = YKC.A(JS.A(EdgeRay), GS.A(EdgeRay));

            if (!XKC.A(LineOrientation, EdgeRayOri, 0.01F)) {
                if (!XKC.A(LineOrientation + 3.1415927f, EdgeRayOri, 0.01F)) {
                    objLine = PolylineSegmentAmender.IntersectEdgeWithPTLine(LinePath, EdgeRay, IntersectPoint, EndPt, out StartPt, out endpt, out theReturnResult);
                }
            }

            return objLine;
        }

        /// <summary>
        /// Tries the LineEquation candidates from WYD.A with CalInterSecPt and confirms the first
        /// resulting line with CheckSegmentEnd. A failed confirmation discards the line, so a
        /// non-null return always has StartPt, endpt and theReturnResult filled.
        /// </summary>
        private static IxtadorLine IntersectEdgeWithPTLine(IxtadorLine LineSeg, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, out IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            theReturnResult = null;
            StartPt = null;
            endpt = null;
            IxtadorLine objLine = null;
            bool theResult = false;

            LineEquation[] mySolution = WYD.A(LineSeg, EdgeRay);

            if (mySolution.Length != 0) {
                // Entry 1 is only read when entry 0 gave no line.
                for (int i = 0; i < 2; ++i) {
                    if (objLine == null) {
                        objLine = PolylineSegmentAmender.CalInterSecPt(LineSeg, EdgeRay, IntersectPoint, mySolution[i], EndPt);
                    }
                }

                if (objLine != null) {
                    theResult = PolylineSegmentAmender.CheckSegmentEnd(LineSeg, EdgeRay, IntersectPoint, EndPt, objLine, out StartPt, out endpt, out theReturnResult);
                }

                // When CheckSegmentEnd fails, theReturnResult is null, though StartPt and endpt
                // may still hold the points it computed. Callers use them only after checking the
                // returned line.
                if (!theResult) {
                    objLine = null;
                }
            }
            return objLine;
        }

        /// <summary>
        /// Makes a candidate line from IntersectPoint for one LineEquation. EZD.A gives the
        /// candidate point from Solution and both line starts. The line's far end is
        /// PYC.A(IntersectPoint, PerLength, start), where PerLength is the YKC.A value between
        /// IntersectPoint and the candidate and start is whichever line start has the smaller YXC.A
        /// value from IntersectPoint.
        /// </summary>
        private static IxtadorLine CalInterSecPt(IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, LineEquation Solution, IxtadorPoint EndPt) {
            IxtadorPoint pathStart = JS.A(LinePath);
            IxtadorPoint edgeStart = JS.A(EdgeRay);
            float PerLength = 0;
            IxtadorPoint intersectPoint = null;
            IxtadorLine objLine = null;

            intersectPoint = EZD.A(Solution, pathStart, edgeStart);

            if (intersectPoint != null) {
                LineEquation pathEquation = AZD.A(LinePath);
                LineEquation edgeEquation = AZD.A(EdgeRay);
                IxtadorPoint lineEnd;
                double Dist1 = BZD.A(pathEquation, EndPt);
                double Dist2 = BZD.A(edgeEquation, EndPt);
                PerLength = YKC.A(IntersectPoint, intersectPoint);
                double TestDist4 = BZD.A(pathEquation, intersectPoint);
                double TestDist5 = BZD.A(edgeEquation, intersectPoint);
                // Each product is zero or positive only when its two BZD.A values do not have
                // opposite signs, and a zero on either side passes. Example: Dist1 2.0 and
                // TestDist4 -0.5 give -1.0, which rejects the candidate and leaves objLine null.
                if (Dist1 * TestDist4 >= 0 && Dist2 * TestDist5 >= 0) {
                    float distToPathStart = YXC.A(IntersectPoint, pathStart);
                    float distToEdgeStart = YXC.A(IntersectPoint, edgeStart);
                    // pathStart is used only when its YXC.A value is strictly smaller; a tie uses
                    // edgeStart.
                    if (distToPathStart < distToEdgeStart) {
                        lineEnd = PYC.A(IntersectPoint, PerLength, pathStart);
                    }
                    else {
                        lineEnd = PYC.A(IntersectPoint, PerLength, edgeStart);
                    }
                    objLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                    MM.A(JS.A(objLine), IntersectPoint);
                    MM.A(GS.A(objLine), lineEnd);
                }
            }
            return objLine;
        }

        /// <summary>
        /// To check the condition which Line is presented in Segment end.
        /// </summary>
        private static bool CheckSegmentEnd(
                            IxtadorLine LineSeg,
                            IxtadorLine EdgeRay,
                            IxtadorPoint IntersectPoint,
                            IxtadorPoint EndPt,
                            IxtadorLine Line1,
                            out IxtadorPoint StartPt,
                            out IxtadorPoint endpt,
                            out IntersectResult theReturnResult) {
            StartPt = null;
            endpt = null;
            theReturnResult = null;
            bool flag = false;

            // VNF.A combines Line1's equation with throughPoint, which is PYC.A(JS.A(Line1),
            // orientation, EndPt) for the YKC.A value of Line1. CZD.A of that result with the path
            // and edge equations then yields StartPt and endpt.
            LineEquation objLineEqn1 = AZD.A(Line1);
            LineEquation pathEquation = AZD.A(LineSeg);
            LineEquation edgeEquation = AZD.A(EdgeRay);
            float DistanceFrmIntsecPt = 0;
            float DistancebwPts = 0;

            float orientation = YKC.A(JS.A(Line1), GS.A(Line1));
            IxtadorPoint throughPoint = PYC.A(JS.A(Line1), orientation, EndPt);
            LineEquation objLineEqn = VNF.A(objLineEqn1, throughPoint);
            StartPt = CZD.A(pathEquation, objLineEqn);
            endpt = CZD.A(edgeEquation, objLineEqn);

            // Both points must exist, and each BKC.A value, taken against IntersectPoint and its
            // own line's JS.A end, must lie in 0 to 1 inclusive. Otherwise the method returns
            // false with theReturnResult null, while StartPt and endpt keep what CZD.A gave.
            if (StartPt != null) {
                if (endpt != null) {
                    IxtadorPoint pathStart = JS.A(LineSeg);
                    IxtadorPoint edgeStart = JS.A(EdgeRay);
                    float u = BKC.A(StartPt, IntersectPoint, pathStart);
                    float v = BKC.A(endpt, IntersectPoint, edgeStart);
                    if (u >= 0 && u <= 1 && v >= 0 && v <= 1) {
                        flag = true;
                        DistanceFrmIntsecPt = YXC.A(IntersectPoint, StartPt);
                        DistancebwPts = YXC.A(IntersectPoint, endpt);
                        // LPDistCovered and SegDist2bCovered hold the YXC.A values from
                        // IntersectPoint to StartPt and to endpt. The generators reuse them as
                        // radii at every other corner.
                        theReturnResult = new IntersectResult();
                        theReturnResult.ShapeInt = StartPt;
                        theReturnResult.LPDistCovered = DistanceFrmIntsecPt;
                        theReturnResult.SegmentEndPoint = endpt;
                        theReturnResult.SegDist2bCovered = DistancebwPts;
                        theReturnResult.PolyLineStartPt = IntersectPoint;
                        theReturnResult.CheckSegmentEnd = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Gate for the single-radius corner test, matching the one in CalIntEdgeWithPTLine. When
        /// either XKC.A call with 0.01F returns true, no points are sought, and the false result
        /// makes the generator keep the original corner.
        /// </summary>
        private static bool CheckRadiousInsideLP(IxtadorLine LineSeg, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, float LineRadious, out IxtadorPoint StartPt, out IxtadorPoint EndPt) {
            StartPt = null;
            EndPt = null;
            bool flag = false;

            float OrdForEdge = YKC.A(JS.A(LineSeg), GS.A(LineSeg));
            float OrdForLine = YKC.A(JS.A(EdgeRay), GS.A(EdgeRay));
            if (!XKC.A(OrdForEdge, OrdForLine, 0.01F)) {
                if (!XKC.A(OrdForEdge + 3.1415927f, OrdForLine, 0.01F)) {
                    flag = PolylineSegmentAmender.CheckRadiousInsideLPShadowFar(
                               LineSeg, EdgeRay, IntersectPoint, LineRadious, out StartPt, out EndPt);
                }
            }
            return flag;
        }

        /// <summary>
        /// Checks the radious inside LP shadow Far.
        /// </summary>
        private static bool CheckRadiousInsideLPShadowFar(
                            IxtadorLine LineSeg, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint,
                                            float LineRadious, out IxtadorPoint StartPt, out IxtadorPoint EndPt) {
            // Seeks, on each line, a point whose distance from IntersectPoint in the KK.A and LK.A
            // components equals LineRadious. It solves for the parameter t that PointOnLine takes,
            // and only roots in 0 to 1 count, so each point lies between its line's two ends.
            bool result = false;
            StartPt = null;
            EndPt = null;

            float distance1 = YXC.A(IntersectPoint, JS.A(LineSeg));
            float distance2 = YXC.A(IntersectPoint, JS.A(EdgeRay));
            // When either YXC.A value from IntersectPoint to a line's JS.A end is below
            // LineRadious, no search is made and false is returned; equality still searches.
            if (distance1 >= LineRadious) {

                if (distance2 >= LineRadious) {
                    // Get the solutions for the line path first.
                    double dx = KK.A(GS.A(LineSeg)) - KK.A(JS.A(LineSeg));
                    double dy = LK.A(GS.A(LineSeg)) - LK.A(JS.A(LineSeg));
                    double ex = KK.A(JS.A(LineSeg)) - KK.A(IntersectPoint);
                    double ey = LK.A(JS.A(LineSeg)) - LK.A(IntersectPoint);

                    // a, b and c are the coefficients in t of |JS + t(GS − JS) − IntersectPoint|²
                    // = r². Example: JS (0,0), GS (10,0), IntersectPoint (4,0) and r 2 give a 100,
                    // b −80 and c 12. The roots 0.2 and 0.6 are the points at 2 and 6 along the
                    // first component.
                    double a = dx * dx + dy * dy;
                    double b = 2 * dx * ex + 2 * dy * ey;
                    double c = ex * ex + ey * ey - LineRadious * LineRadious;

                    // The coefficients are narrowed to float for HKC.A, while
                    // GetLinePathAndEdgeIntPoint keeps doubles and uses XJC.A.
                    float[] coefficients = { (float)a, (float)b, (float)c };

                    ComplexNumber[] cn = null;
                    // a is 0 only when dx and dy are both 0, which also makes b 0. This guard
                    // therefore skips a line whose two ends coincide and leaves StartPt null.
                    if (a != 0 || b != 0) {
                        cn = HKC.A(coefficients);
                        // Takes the first entry with a WJC.A value of exactly 0 and a VJC.A value
                        // in 0 to 1. When both roots qualify, the entry order from HKC.A decides
                        // which point is used.
                        for (int index = 0; index < cn.Length; ++index) {
                            if (WJC.A(ref cn[index]) == 0) // As equation is ax^2 + bx + c = 0 
                            {
                                float ct = -1;
                                ct = (float)VJC.A(ref cn[index]);
                                if (0 <= ct && ct <= 1) {
                                    StartPt = PolylineSegmentAmender.PointOnLine(ct, JS.A(LineSeg), GS.A(LineSeg));
                                    break;
                                }
                            }
                        }
                    }

                    // Then the solutions for the edge ray.
                    dx = KK.A(GS.A(EdgeRay)) - KK.A(JS.A(EdgeRay));
                    // The edge line is solved the same way with the same radius, and its point
                    // becomes EndPt.
                    dy = LK.A(GS.A(EdgeRay)) - LK.A(JS.A(EdgeRay));
                    ex = KK.A(JS.A(EdgeRay)) - KK.A(IntersectPoint);
                    ey = LK.A(JS.A(EdgeRay)) - LK.A(IntersectPoint);

                    a = dx * dx + dy * dy;
                    b = 2 * dx * ex + 2 * dy * ey;
                    c = ex * ex + ey * ey - LineRadious * LineRadious;

                    float[] coefficients1 = { (float)a, (float)b, (float)c };
                    ComplexNumber[] cn1 = null;
                    if (a != 0 || b != 0) {
                        cn1 = HKC.A(coefficients1);
                        for (int index = 0; index < cn1.Length; ++index) {
                            if (WJC.A(ref cn1[index]) == 0) // As equation is ax^2 + bx + c = 0
                            {
                                float ct = -1;
                                ct = (float)VJC.A(ref cn1[index]);
                                if (0 <= ct && ct <= 1) {
                                    EndPt = PolylineSegmentAmender.PointOnLine(ct, JS.A(EdgeRay), GS.A(EdgeRay));
                                    break;
                                }
                            }
                        }
                    }

                    // When only one point was found the result is false, yet that point stays in
                    // its out parameter. The generators read startpt and endpt only after a true
                    // result.
                    if (StartPt != null && EndPt != null) {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like GenerateNewLine, but CalIntEdgeWithRadius fixes the LinePath cut point at
        /// fCornerRadious from the intersect point, and the End generators use both the path and
        /// edge distances. Unlike GenerateNewLine, a null line can come with a non-null
        /// theReturnResult that only reports CheckSegmentEnd.
        /// </summary>
        private static IxtadorLine GenerateEndLine(IxtadorPolyline Shape, float fCornerRadious, int SegID, IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, List<IxtadorShape> CreateList, List<IxtadorShape> ShadowList, out IntersectResult theReturnResult) {
            theReturnResult = null;

            IxtadorPoint objPoint1;
            IxtadorPoint objPoint2;
            IxtadorPoint pathEndPoint = GS.A(LinePath);
            IxtadorLine PTLine = PolylineSegmentAmender.CalIntEdgeWithRadius(LinePath, EdgeRay, fCornerRadious, pathEndPoint, IntersectPoint, out objPoint1, out objPoint2, out theReturnResult);

            if (PTLine != null) {
                if (FKC.A(Shape)) {
                    GenerateClosedEndPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }
                else {
                    GenerateOpenEndPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }

                ES.A(ShadowList, Shape);
            }
            return PTLine;
        }

        /// <summary>
        /// The same three-stretch walk as GenerateOpenPolyline, changed at every tested corner.
        /// AdjustStartPoint may move objLine2's JS.A end, and CheckRadiiInsideLP applies error to
        /// objLine1 and edgeError to objLine2.
        /// </summary>
        private static void GenerateOpenEndPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();

            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);
            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            // edgeError is the YXC.A value from the cut's intersect point to SegmentEndPoint; both
            // values stay fixed for the whole walk.
            float edgeError = theReturnResult.SegDist2bCovered;

            int EndSegID = (SegID == ZIC.A(LstPoint) - 2) ? SegID - 1 : SegID;

            for (int SegPos = 0; SegPos < EndSegID; SegPos++) {
                if (SegPos == (EndSegID - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    // AdjustStartPoint compares the original point at SegPos + 2 with objLine2's
                    // JS.A end, here StartPTPolyline. If they are farther apart than error, that
                    // end is kept; otherwise a point between the check point and objLine2's GS.A
                    // end is used. In the open walk SegPos + 2 stays below ZIC.A(LstPoint), so the
                    // modulo never changes the index.
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));

                    // At step 0 the check point is original index 2, the same point objLine2 was
                    // just fed from.
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }

                // On success the step passes the start of objLine1 and startpt to APC.A and
                // carries endpt forward; on failure it passes both ends, as in
                // GenerateOpenPolyline.
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }

            // The first stretch closes exactly as in GenerateOpenPolyline: a carried endpt, or the
            // original corner before the cut.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                if (SegID == ZIC.A(LstPoint) - 2) {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID - 1)));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
            }

            APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));

            ProPoint = EndPointPoly;
            Flag = true;

            // The walk after the cut starts from EndPointPoly and applies the same objLine2
            // adjustment at corners SegID + 2 through ZIC.A(LstPoint) - 2.
            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint) - 2; SegPos++) {
                if (Flag) {
                    MM.A(JS.A(objLine1), ProPoint);
                }
                else {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                }
                MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                MM.A(JS.A(objLine2), p);

                Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);

                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // The tail and the size rule match GenerateOpenPolyline. The original last point
            // always comes last, and more than two collected points are needed before ES.A runs
            // with CreateList.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 2)));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }

            if (ZIC.A(ListIxtadorPoint) > 2) {
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// Closed walk with the End adjustment. Unlike GenerateClosedPolyline, the point standing
        /// for corner 1 after step 0, or the cut point when SegID is 0, is not passed on where it
        /// is found. It is kept in FirstPoint and appended after the closing corner, so the list
        /// ends by returning to it.
        /// </summary>
        private static void GenerateClosedEndPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);

            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();
            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);

            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            float edgeError = theReturnResult.SegDist2bCovered;
            IxtadorPoint FirstPoint = null;

            for (int SegPos = 0; SegPos < SegID; SegPos++) {
                if (SegPos == SegID - 1) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }

                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    if (SegID == (ZIC.A(LstPoint) - 1)) {
                        MM.A(JS.A(objLine1), EndPointPoly);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                // A replaced corner 1 in step 0 adds nothing yet; its startpt is appended at the
                // very end. A kept corner 1 in step 0 still passes both ends, including original
                // index 0 or EndPointPoly.
                if (Flag) {
                    if (SegPos == 0) {
                        FirstPoint = startpt;
                    }
                    else {
                        APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                        APC.A(ListIxtadorPoint, BPC.A(startpt));
                    }
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // With SegID 0 the cut point is held in FirstPoint instead of being appended here, so
            // the list begins with the walk that starts at EndPointPoly.
            if (SegID == 0) {
                FirstPoint = StartPTPolyline;
            }
            else {
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
                APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));
            }

            ProPoint = EndPointPoly;
            Flag = true;

            // The same closing walk as GenerateClosedPolyline, including the line from FirstPoint
            // or index 1 in the step into index 0.
            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint); SegPos++) {
                if (SegPos == (ZIC.A(LstPoint) - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 0));

                    if (FirstPoint != null) {
                        MM.A(JS.A(objLine2), FirstPoint);
                    }
                    else {
                        MM.A(JS.A(objLine2), DKC.A(LstPoint, 1));
                    }
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 0));

                    // In the closing step SegPos is ZIC.A(LstPoint) - 1, so (SegPos + 2) modulo
                    // ZIC.A(LstPoint) picks original index 1 as the check point. Example: with
                    // ZIC.A(LstPoint) 5, 6 mod 5 gives index 1.
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint)));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine2, error, BPC.A(DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine2), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // The ring's last stretch ends on a carried endpt or on original index 0.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 0)));
            }
            // FirstPoint, or original index 1 when corner 1 was kept and SegID was not 0, is
            // appended last, so the list closes on the point that stands for corner 1.
            if (FirstPoint != null) {
                APC.A(ListIxtadorPoint, BPC.A(FirstPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 1)));
            }
            // As in the other closed generators, VUD.A runs before HZD.A, and ES.A runs with
            // CreateList only when more than two points were collected.
            if (ZIC.A(ListIxtadorPoint) > 2) {
                VUD.A(objPolyline, RSD.A(IxtadorManipulatorType.Polyline));
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// The same orientation gate as CalIntEdgeWithPTLine, in front of IntersectEdgeWithRadius.
        /// When it blocks, theReturnResult stays null, unlike the failure results built further in.
        /// </summary>
        private static IxtadorLine CalIntEdgeWithRadius(IxtadorLine LinePath, IxtadorLine EdgeRay, float LineRadious, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, out IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            StartPt = null;
            endpt = null;
            theReturnResult = null;

            IxtadorLine objLine = null;
            float LineOrientation = YKC.A(JS.A(LinePath), GS.A(LinePath));
            float EdgeRayOri = YKC.A(JS.A(EdgeRay), GS.A(EdgeRay));

            if (!XKC.A(LineOrientation, EdgeRayOri, 0.01F)) {
                if (!XKC.A(LineOrientation + 3.1415927f, EdgeRayOri, 0.01F)) {
                    objLine = PolylineSegmentAmender.IntersectEdgeWithRadius(LinePath, EdgeRay, LineRadious, IntersectPoint, EndPt, out StartPt, out endpt, out theReturnResult);
                }
            }

            return objLine;
        }

        /// <summary>
        /// Finds StartPt on LineSeg at LineRadious from IntersectPoint, tries the first two WYD.A
        /// candidates with CalInterSecPtFromStart, and confirms with CheckSegmentEndFromStart.
        /// There are three outcomes. Success gives a line with a full result. If StartPt existed
        /// but a later step failed, the result is null with CheckSegmentEnd true. If no StartPt was
        /// found, the result is null with CheckSegmentEnd false.
        /// </summary>
        private static IxtadorLine IntersectEdgeWithRadius(IxtadorLine LineSeg, IxtadorLine EdgeRay, float LineRadious, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, out IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            theReturnResult = null;
            StartPt = null;
            endpt = null;
            IxtadorLine objLine = null;
            bool theResult = false;

            PolylineSegmentAmender.GetLinePathAndEdgeIntPoint(LineSeg, LineRadious, IntersectPoint, out StartPt);
            if (StartPt != null) {
                LineEquation[] mySolution = WYD.A(LineSeg, EdgeRay);

                if (mySolution.Length != 0) {
                    for (int i = 0; i < 2; ++i) {
                        if (objLine == null) {
                            objLine = PolylineSegmentAmender.CalInterSecPtFromStart(LineSeg, EdgeRay, IntersectPoint, StartPt, mySolution[i], EndPt);
                        }
                    }

                    if (objLine != null) {
                        theResult = PolylineSegmentAmender.CheckSegmentEndFromStart(EdgeRay, IntersectPoint, EndPt, StartPt, out endpt, out theReturnResult);
                    }

                    if (!theResult) {
                        objLine = null;
                    }
                }
                // Covers both an empty WYD.A array and a failed candidate or confirmation. Neither
                // leaves a result, so a new one carrying only CheckSegmentEnd true is made.
                if (!theResult) {
                    objLine = null;
                    theReturnResult = new IntersectResult();
                    theReturnResult.CheckSegmentEnd = true;
                }
            }
            else {
                theReturnResult = new IntersectResult();
                theReturnResult.CheckSegmentEnd = false;
            }
            return objLine;
        }

        /// <summary>
        /// Finds the point on the line at the given radius from the intersect point.
        /// </summary>
        private static void GetLinePathAndEdgeIntPoint(IxtadorLine Line, float LineRadious, IxtadorPoint IntersectPoint, out IxtadorPoint StartPt) {
            // Solves the same line–circle quadratic as CheckRadiousInsideLPShadowFar, in double
            // precision through XJC.A. Any root t of 0 or more is tried, even above 1, and a
            // candidate is kept only when its BKC.A value against the line's JS.A end and
            // IntersectPoint lies in 0 to 1. Example: JS (0,0), GS (10,0), IntersectPoint (8,0)
            // and radius 3 give a 100, b −160, c 55, with roots 0.5 and 1.1, the points at 5 and
            // 11.
            StartPt = null;
            IxtadorPoint candidate = null;

            double dx = (double)KK.A(GS.A(Line)) - KK.A(JS.A(Line));
            double dy = (double)LK.A(GS.A(Line)) - LK.A(JS.A(Line));
            double ex = (double)KK.A(JS.A(Line)) - KK.A(IntersectPoint);
            double ey = (double)LK.A(JS.A(Line)) - LK.A(IntersectPoint);

            double a = dx * dx + dy * dy;
            double b = 2 * dx * ex + 2 * dy * ey;
            double c = ex * ex + ey * ey - LineRadious * LineRadious;

            double[] coefficients = { a, b, c };
            ComplexNumber[] cn = null;
            // The a-or-b guard skips a line whose ends coincide, as in the float version, and
            // StartPt then stays null.
            if (a != 0 || b != 0) {
                cn = XJC.A(coefficients);
                for (int index = 0; index < cn.Length; ++index) {
                    if (WJC.A(ref cn[index]) == 0) {
                        float ct = (float)VJC.A(ref cn[index]);
                        candidate = PolylineSegmentAmender.PointOnLine(ct, JS.A(Line), GS.A(Line));
                        if (ct >= 0 && candidate != null) {
                            float u = BKC.A(candidate, JS.A(Line), IntersectPoint);
                            if (u >= 0 && u <= 1) {
                                // The first accepted candidate ends the search. When none passes,
                                // StartPt remains null and both callers report CheckSegmentEnd
                                // false.
                                StartPt = BPC.A(candidate);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Variant of CalInterSecPt for a known path point. EZD.A is given StartPt in place of the
        /// path start, and the returned line runs from IntersectPoint directly to the EZD.A point
        /// with no PYC.A step. The same BZD.A sign test against EndPt must pass for both equations.
        /// </summary>
        private static IxtadorLine CalInterSecPtFromStart(IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, IxtadorPoint StartPt, LineEquation Solution, IxtadorPoint EndPt) {
            IxtadorPoint edgeStart = JS.A(EdgeRay);
            IxtadorPoint intersectPoint = null;
            IxtadorLine objLine = null;

            intersectPoint = EZD.A(Solution, StartPt, edgeStart);

            if (intersectPoint != null) {
                LineEquation pathEquation = AZD.A(LinePath);
                LineEquation edgeEquation = AZD.A(EdgeRay);
                double Dist1 = BZD.A(pathEquation, EndPt);
                double Dist2 = BZD.A(edgeEquation, EndPt);
                double TestDist4 = BZD.A(pathEquation, intersectPoint);
                double TestDist5 = BZD.A(edgeEquation, intersectPoint);
                if (Dist1 * TestDist4 >= 0 && Dist2 * TestDist5 >= 0) {
                    objLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                    MM.A(JS.A(objLine), IntersectPoint);
                    MM.A(GS.A(objLine), intersectPoint);
                }
            }
            return objLine;
        }

        /// <summary>
        /// Only the edge side is tested. endpt is CZD.A of the edge equation with the line YJF.A
        /// builds through StartPt and EndPt, and its BKC.A value against IntersectPoint and the
        /// edge's JS.A end must lie in 0 to 1. StartPt already passed the bound in
        /// GetLinePathAndEdgeIntPoint.
        /// </summary>
        private static bool CheckSegmentEndFromStart(IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            endpt = null;
            theReturnResult = null;
            bool flag = false;

            IxtadorPoint edgeStart = JS.A(EdgeRay);
            float DistanceFrmIntsecPt = 0;
            float DistancebwPts = 0;

            LineEquation edgeEquation = AZD.A(EdgeRay);
            LineEquation objLineEqn = YJF.A(StartPt, EndPt);
            endpt = CZD.A(objLineEqn, edgeEquation);

            if (endpt == null) {
                return flag;
            }
            float u = BKC.A(endpt, IntersectPoint, edgeStart);
            // endpt is checked for null above, because BKC.A gets it directly.
            if (u >= 0 && u <= 1) {
                // The result layout matches CheckSegmentEnd, so the End generators read
                // LPDistCovered and SegDist2bCovered the same way.
                flag = true;
                DistanceFrmIntsecPt = YXC.A(IntersectPoint, StartPt);
                DistancebwPts = YXC.A(IntersectPoint, endpt);
                theReturnResult = new IntersectResult();
                theReturnResult.ShapeInt = StartPt;
                theReturnResult.LPDistCovered = DistanceFrmIntsecPt;
                theReturnResult.SegmentEndPoint = endpt;
                theReturnResult.SegDist2bCovered = DistancebwPts;
                theReturnResult.PolyLineStartPt = IntersectPoint;
                theReturnResult.CheckSegmentEnd = true;
            }
            return flag;
        }

        /// <summary>
        /// The radius search runs with EdgeRay in the path role and LinePath in the edge role, so
        /// the point at fCornerRadious is sought on EdgeRay. The out points are received crossed,
        /// objPoint2 first. The result fields are swapped back below, so the Start generators see
        /// LinePath's point in objPoint1 and ShapeInt, as in the other pipelines.
        /// </summary>
        private static IxtadorLine GenerateStartLine(IxtadorPolyline Shape, float fCornerRadious, int SegID, IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, List<IxtadorShape> CreateList, List<IxtadorShape> ShadowList, out IntersectResult theReturnResult) {
            theReturnResult = null;

            IxtadorPoint objPoint1;
            IxtadorPoint objPoint2;
            IxtadorPoint pathEndPoint = GS.A(LinePath);
            IxtadorLine PTLine = PolylineSegmentAmender.CalIntEdgeWithRadius(EdgeRay, LinePath, fCornerRadious, pathEndPoint, IntersectPoint, out objPoint2, out objPoint1, out theReturnResult);

            // Results that carry only CheckSegmentEnd have no points and are passed on unswapped.
            if (theReturnResult != null) {
                if (theReturnResult.ShapeInt != null && theReturnResult.SegmentEndPoint != null) {
                    IxtadorPoint shapeInt = BPC.A(theReturnResult.ShapeInt);
                    IxtadorPoint segmentEnd = BPC.A(theReturnResult.SegmentEndPoint);
                    float pathDistance = theReturnResult.LPDistCovered;
                    float segmentDistance = theReturnResult.SegDist2bCovered;
                    // Example: LPDistCovered 4 and SegDist2bCovered 9 become 9 and 4, and ShapeInt
                    // and SegmentEndPoint change places. The Start generators then take error from
                    // the first field and edgeError from the second.
                    theReturnResult.LPDistCovered = segmentDistance;
                    theReturnResult.ShapeInt = segmentEnd;
                    theReturnResult.SegDist2bCovered = pathDistance;
                    theReturnResult.SegmentEndPoint = shapeInt;
                }
            }

            if (PTLine != null) {
                if (FKC.A(Shape)) {
                    GenerateClosedStartPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }
                else {
                    GenerateOpenStartPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }

                ES.A(ShadowList, Shape);
            }
            return PTLine;
        }

        /// <summary>
        /// The same walk as GenerateOpenEndPolyline, except that AdjustStartPoint works on
        /// objLine1, with edgeError and the original point at SegPos. The possibly moved JS.A end
        /// of objLine1 is what each step passes to APC.A first.
        /// </summary>
        private static void GenerateOpenStartPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();

            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);
            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            float edgeError = theReturnResult.SegDist2bCovered;

            int EndSegID = (SegID == ZIC.A(LstPoint) - 2) ? SegID - 1 : SegID;

            for (int SegPos = 0; SegPos < EndSegID; SegPos++) {
                if (SegPos == (EndSegID - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    // If objLine1's JS.A end is farther than edgeError from the original point at
                    // SegPos, that end is kept. Otherwise it becomes PointOnLine(edgeError / d,
                    // that point, GS.A end), where d is the YXC.A value to the GS.A end. Example:
                    // edgeError 2 and d 10 give t 0.2, a fifth of the way from the original point.
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));

                    // At step 0 the check point is original index 0, the same point objLine1 was
                    // just fed from.
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }

                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }

            // The first stretch closes as in GenerateOpenPolyline: a carried endpt, or the
            // original corner before the cut.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                if (SegID == ZIC.A(LstPoint) - 2) {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID - 1)));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
            }

            APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));

            ProPoint = EndPointPoly;
            Flag = true;

            // The walk after the cut starts from EndPointPoly. The adjustment can move that start
            // too, when EndPointPoly is within edgeError of the original point at SegID + 1.
            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint) - 2; SegPos++) {
                if (Flag) {
                    MM.A(JS.A(objLine1), ProPoint);
                }
                else {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                }
                MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                MM.A(JS.A(objLine1), p);

                Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);

                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // The tail always ends on the original last point, as in the other open generators.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 2)));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }

            if (ZIC.A(ListIxtadorPoint) > 2) {
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// Closed walk with the Start adjustment. The FirstPoint handling and the final append of
        /// FirstPoint or index 1 follow GenerateClosedEndPolyline.
        /// </summary>
        private static void GenerateClosedStartPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);

            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();
            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);

            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            float edgeError = theReturnResult.SegDist2bCovered;
            IxtadorPoint FirstPoint = null;

            for (int SegPos = 0; SegPos < SegID; SegPos++) {
                if (SegPos == SegID - 1) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }

                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    // The check point SegPos modulo ZIC.A(LstPoint) is always SegPos itself here,
                    // because SegPos stays below ZIC.A(LstPoint).
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    if (SegID == (ZIC.A(LstPoint) - 1)) {
                        MM.A(JS.A(objLine1), EndPointPoly);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                if (Flag) {
                    if (SegPos == 0) {
                        FirstPoint = startpt;
                    }
                    else {
                        APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                        APC.A(ListIxtadorPoint, BPC.A(startpt));
                    }
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            // SegID 0 keeps the cut point in FirstPoint for the end of the list.
            if (SegID == 0) {
                FirstPoint = StartPTPolyline;
            }
            else {
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
                APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));
            }

            ProPoint = EndPointPoly;
            Flag = true;

            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint); SegPos++) {
                if (SegPos == (ZIC.A(LstPoint) - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 0));

                    if (FirstPoint != null) {
                        MM.A(JS.A(objLine2), FirstPoint);
                    }
                    else {
                        MM.A(JS.A(objLine2), DKC.A(LstPoint, 1));
                    }
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 0));

                    // In the closing step the check point is the last original point, index
                    // ZIC.A(LstPoint) - 1.
                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint)));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));

                    IxtadorPoint p = PolylineSegmentAmender.AdjustStartPoint(objLine1, edgeError, BPC.A(DKC.A(LstPoint, SegPos % ZIC.A(LstPoint))));
                    MM.A(JS.A(objLine1), p);

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 0)));
            }
            // Appending FirstPoint, or original index 1, closes the list on the point that stands
            // for corner 1.
            if (FirstPoint != null) {
                APC.A(ListIxtadorPoint, BPC.A(FirstPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 1)));
            }
            if (ZIC.A(ListIxtadorPoint) > 2) {
                VUD.A(objPolyline, RSD.A(IxtadorManipulatorType.Polyline));
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// CalIntEdgeWithRadii places one point at pathRadius on LinePath and one at edgeRadius on
        /// EdgeRay, both measured from the intersect point. The Radii generators reuse the
        /// resulting distances with no AdjustStartPoint step.
        /// </summary>
        private static IxtadorLine GenerateLineWithRadii(IxtadorPolyline Shape, float pathRadius, float edgeRadius, int SegID, IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, List<IxtadorShape> CreateList, List<IxtadorShape> ShadowList, out IntersectResult theReturnResult) {
            theReturnResult = null;

            IxtadorPoint objPoint1;
            IxtadorPoint objPoint2;
            IxtadorPoint pathEndPoint = GS.A(LinePath);
            IxtadorLine PTLine = PolylineSegmentAmender.CalIntEdgeWithRadii(LinePath, EdgeRay, pathRadius, edgeRadius, pathEndPoint, IntersectPoint, out objPoint1, out objPoint2, out theReturnResult);

            if (PTLine != null) {
                if (FKC.A(Shape)) {
                    GenerateClosedRadiiPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }
                else {
                    GenerateOpenRadiiPolyline(Shape, SegID, objPoint1, objPoint2, CreateList, theReturnResult);
                }

                ES.A(ShadowList, Shape);
            }
            return PTLine;
        }

        /// <summary>
        /// GenerateOpenPolyline's walk with the two-radius test: CheckRadiiInsideLP uses error on
        /// objLine1 and edgeError on objLine2 at each corner.
        /// </summary>
        private static void GenerateOpenRadiiPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();

            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);
            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            // edgeError comes from SegDist2bCovered, which FillIntersectResult sets to the YXC.A
            // value from the intersect point to the edge-side point.
            float edgeError = theReturnResult.SegDist2bCovered;

            int EndSegID = (SegID == ZIC.A(LstPoint) - 2) ? SegID - 1 : SegID;

            for (int SegPos = 0; SegPos < EndSegID; SegPos++) {
                if (SegPos == (EndSegID - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    // In the last step before the cut the second line runs from StartPTPolyline,
                    // as in the other open walks.
                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));
                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }

                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }

            // Closing the first stretch, appending the cut point, the walk after it and the tail
            // all follow GenerateOpenPolyline.
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                if (SegID == ZIC.A(LstPoint) - 2) {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID - 1)));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
            }

            APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));

            ProPoint = EndPointPoly;
            Flag = true;

            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint) - 2; SegPos++) {
                if (Flag) {
                    MM.A(JS.A(objLine1), ProPoint);
                }
                else {
                    MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                }
                MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);

                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 2)));
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, ZIC.A(LstPoint) - 1)));
            }

            // ES.A runs with CreateList only when more than two points were collected.
            if (ZIC.A(ListIxtadorPoint) > 2) {
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// Closed walk with the two-radius test. Step 0, SegID 0 and the final FirstPoint append
        /// behave as in GenerateClosedEndPolyline, without any start adjustment.
        /// </summary>
        private static void GenerateClosedRadiiPolyline(IxtadorPolyline Shape, int SegID, IxtadorPoint StartPTPolyline, IxtadorPoint EndPointPoly, List<IxtadorShape> CreateList, IntersectResult theReturnResult) {
            IxtadorLine objLine1 = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine objLine2 = (IxtadorLine)KS.A(IxtadorShapeType.Line);

            List<IxtadorPoint> LstPoint = GKC.A(Shape);
            List<IxtadorPoint> ListIxtadorPoint = CPC.A();
            IxtadorPolyline objPolyline = (IxtadorPolyline)LKC.A(Shape);

            IxtadorPoint startpt;
            IxtadorPoint endpt;
            IxtadorPoint ProPoint = OM.A();
            bool Flag = false;

            float error = theReturnResult.LPDistCovered;
            float edgeError = theReturnResult.SegDist2bCovered;
            IxtadorPoint FirstPoint = null;

            for (int SegPos = 0; SegPos < SegID; SegPos++) {
                if (SegPos == SegID - 1) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }

                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), StartPTPolyline);
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else if (SegPos == 0) {
                    // A cut on segment ZIC.A(LstPoint) - 1 has index 0 as its corner, so step 0
                    // starts at EndPointPoly.
                    if (SegID == (ZIC.A(LstPoint) - 1)) {
                        MM.A(JS.A(objLine1), EndPointPoly);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, 0));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 1));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, 2));

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, SegPos + 1));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, SegPos + 2));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, SegPos + 1));

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                if (Flag) {
                    if (SegPos == 0) {
                        FirstPoint = startpt;
                    }
                    else {
                        APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                        APC.A(ListIxtadorPoint, BPC.A(startpt));
                    }
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            if (SegID == 0) {
                FirstPoint = StartPTPolyline;
            }
            else {
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(ProPoint));
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, SegID)));
                }
                APC.A(ListIxtadorPoint, BPC.A(StartPTPolyline));
            }

            ProPoint = EndPointPoly;
            Flag = true;

            // The closing step pairs the last segment with a line from FirstPoint, or original
            // index 1, into index 0.
            for (int SegPos = SegID + 1; SegPos < ZIC.A(LstPoint); SegPos++) {
                if (SegPos == (ZIC.A(LstPoint) - 1)) {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, 0));

                    if (FirstPoint != null) {
                        MM.A(JS.A(objLine2), FirstPoint);
                    }
                    else {
                        MM.A(JS.A(objLine2), DKC.A(LstPoint, 1));
                    }
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, 0));

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                else {
                    if (Flag) {
                        MM.A(JS.A(objLine1), ProPoint);
                    }
                    else {
                        MM.A(JS.A(objLine1), DKC.A(LstPoint, SegPos));
                    }
                    MM.A(GS.A(objLine1), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));
                    MM.A(JS.A(objLine2), DKC.A(LstPoint, (SegPos + 2) % ZIC.A(LstPoint)));
                    MM.A(GS.A(objLine2), DKC.A(LstPoint, (SegPos + 1) % ZIC.A(LstPoint)));

                    Flag = PolylineSegmentAmender.CheckRadiiInsideLP(objLine1, objLine2, GS.A(objLine1), error, edgeError, out startpt, out endpt);
                }
                if (Flag) {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(startpt));
                    ProPoint = endpt;
                }
                else {
                    APC.A(ListIxtadorPoint, BPC.A(JS.A(objLine1)));
                    APC.A(ListIxtadorPoint, BPC.A(GS.A(objLine1)));
                    ProPoint = GS.A(objLine1);
                }
            }
            if (Flag) {
                APC.A(ListIxtadorPoint, BPC.A(ProPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 0)));
            }
            // The list closes on FirstPoint, or on original index 1.
            if (FirstPoint != null) {
                APC.A(ListIxtadorPoint, BPC.A(FirstPoint));
            }
            else {
                APC.A(ListIxtadorPoint, BPC.A(DKC.A(LstPoint, 1)));
            }
            if (ZIC.A(ListIxtadorPoint) > 2) {
                VUD.A(objPolyline, RSD.A(IxtadorManipulatorType.Polyline));
                HZD.A(objPolyline, ListIxtadorPoint);
                ES.A(CreateList, objPolyline);
            }
        }

        /// <summary>
        /// Orientation gate in front of IntersectEdgeWithRadii; when it blocks, theReturnResult
        /// stays null.
        /// </summary>
        private static IxtadorLine CalIntEdgeWithRadii(IxtadorLine LinePath, IxtadorLine EdgeRay, float pathRadius, float edgeRadius, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, out IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            StartPt = null;
            endpt = null;
            theReturnResult = null;

            IxtadorLine objLine = null;
            float LineOrientation = YKC.A(JS.A(LinePath), GS.A(LinePath));
            float EdgeRayOri = YKC.A(JS.A(EdgeRay), GS.A(EdgeRay));

            if (!XKC.A(LineOrientation, EdgeRayOri, 0.01F)) {
                if (!XKC.A(LineOrientation + 3.1415927f, EdgeRayOri, 0.01F)) {
                    objLine = PolylineSegmentAmender.IntersectEdgeWithRadii(LinePath, EdgeRay, pathRadius, edgeRadius, IntersectPoint, EndPt, out StartPt, out endpt, out theReturnResult);
                }
            }

            return objLine;
        }

        /// <summary>
        /// Both radius points must exist before any candidate is tried: StartPt at pathRadius on
        /// LineSeg and endpt at edgeRadius on EdgeRay. A missing point yields CheckSegmentEnd
        /// false, and a failed candidate search yields CheckSegmentEnd true. Success fills the
        /// result through FillIntersectResult, which never returns false.
        /// </summary>
        private static IxtadorLine IntersectEdgeWithRadii(IxtadorLine LineSeg, IxtadorLine EdgeRay, float pathRadius, float edgeRadius, IxtadorPoint IntersectPoint, IxtadorPoint EndPt, out IxtadorPoint StartPt, out IxtadorPoint endpt, out IntersectResult theReturnResult) {
            theReturnResult = null;
            StartPt = null;
            endpt = null;
            IxtadorLine objLine = null;
            bool theResult = false;

            PolylineSegmentAmender.GetLinePathAndEdgeIntPoint(LineSeg, pathRadius, IntersectPoint, out StartPt);
            PolylineSegmentAmender.GetLinePathAndEdgeIntPoint(EdgeRay, edgeRadius, IntersectPoint, out endpt);
            if (StartPt != null && endpt != null) {
                LineEquation[] mySolution = WYD.A(LineSeg, EdgeRay);

                if (mySolution.Length != 0) {
                    for (int i = 0; i < 2; ++i) {
                        if (objLine == null) {
                            // Entry 1 is only read when entry 0 gave no line.
                            objLine = PolylineSegmentAmender.CalInterSecPtBetween(LineSeg, EdgeRay, IntersectPoint, StartPt, endpt, mySolution[i], EndPt);
                        }
                    }

                    if (objLine != null) {
                        theResult = PolylineSegmentAmender.FillIntersectResult(IntersectPoint, StartPt, endpt, out theReturnResult);
                    }

                    if (!theResult) {
                        objLine = null;
                    }
                }
                if (!theResult) {
                    objLine = null;
                    theReturnResult = new IntersectResult();
                    theReturnResult.CheckSegmentEnd = true;
                }
            }
            else {
                theReturnResult = new IntersectResult();
                theReturnResult.CheckSegmentEnd = false;
            }
            return objLine;
        }

        /// <summary>
        /// EZD.A gets both radius points instead of the line starts. The candidate is kept under
        /// the same BZD.A sign test against EndPt, and the line runs from IntersectPoint straight
        /// to it.
        /// </summary>
        private static IxtadorLine CalInterSecPtBetween(IxtadorLine LinePath, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, IxtadorPoint StartPt, IxtadorPoint endpt, LineEquation Solution, IxtadorPoint EndPt) {
            IxtadorPoint intersectPoint = null;
            IxtadorLine objLine = null;

            intersectPoint = EZD.A(Solution, StartPt, endpt);

            if (intersectPoint != null) {
                LineEquation pathEquation = AZD.A(LinePath);
                LineEquation edgeEquation = AZD.A(EdgeRay);
                double Dist1 = BZD.A(pathEquation, EndPt);
                double Dist2 = BZD.A(edgeEquation, EndPt);
                double TestDist4 = BZD.A(pathEquation, intersectPoint);
                double TestDist5 = BZD.A(edgeEquation, intersectPoint);
                if (Dist1 * TestDist4 >= 0 && Dist2 * TestDist5 >= 0) {
                    objLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                    MM.A(JS.A(objLine), IntersectPoint);
                    MM.A(GS.A(objLine), intersectPoint);
                }
            }
            return objLine;
        }

        /// <summary>
        /// Always returns true. It only packs the two points and their YXC.A values from
        /// IntersectPoint into a new result flagged CheckSegmentEnd.
        /// </summary>
        private static bool FillIntersectResult(IxtadorPoint IntersectPoint, IxtadorPoint StartPt, IxtadorPoint EndPt, out IntersectResult theReturnResult) {
            theReturnResult = null;
            float DistanceFrmIntsecPt = 0;
            float DistancebwPts = 0;
            bool theReturnValue = true;

            DistanceFrmIntsecPt = YXC.A(IntersectPoint, StartPt);
            DistancebwPts = YXC.A(IntersectPoint, EndPt);

            theReturnResult = new IntersectResult();
            theReturnResult.ShapeInt = StartPt;
            theReturnResult.LPDistCovered = DistanceFrmIntsecPt;
            theReturnResult.SegmentEndPoint = EndPt;
            theReturnResult.SegDist2bCovered = DistancebwPts;
            theReturnResult.PolyLineStartPt = IntersectPoint;
            theReturnResult.CheckSegmentEnd = true;
            return theReturnValue;
        }

        /// <summary>
        /// Gets the point at the given distance from the start of the line, if the line is long enough.
        /// </summary>
        private static IxtadorPoint GetPointAtDistance(IxtadorLine Line, float LineRadious) {
            IxtadorPoint PolyStart = null;

            float Distance = YXC.A(JS.A(Line), GS.A(Line));

            // The comparison is strict: a radius equal to or above the YXC.A length returns null,
            // which AmendSegmentEnd and AmendSegmentStart report as CheckSegmentEnd false.
            // Example: length 10 and radius 2.5 give t 0.25 from the JS.A end.
            if (LineRadious < Distance) {
                PolyStart = PolylineSegmentAmender.PointOnLine(LineRadious / Distance, JS.A(Line), GS.A(Line));
            }
            return PolyStart;
        }

        /// <summary>
        /// Keeps the line's JS.A end when CheckPoint is farther than LineRadious from it by YXC.A.
        /// Otherwise it returns PointOnLine(LineRadious / d, CheckPoint, GS.A end), with d the
        /// YXC.A value from CheckPoint to the GS.A end. Example: LineRadious 3 and d 12 give t
        /// 0.25, a quarter of the way from CheckPoint. The caller feeds the result back into the
        /// line's JS.A end.
        /// </summary>
        private static IxtadorPoint AdjustStartPoint(IxtadorLine Line, float LineRadious, IxtadorPoint CheckPoint) {
            IxtadorPoint theResult = null;
            float distanceToStart = YXC.A(CheckPoint, JS.A(Line));
            float distanceToEnd = YXC.A(CheckPoint, GS.A(Line));

            if (distanceToStart > LineRadious) {
                theResult = BPC.A(JS.A(Line));
            }
            else {
                theResult = PolylineSegmentAmender.PointOnLine(LineRadious / distanceToEnd, CheckPoint, GS.A(Line));
            }
            return theResult;
        }

        /// <summary>
        /// Gate for the two-radius corner test. When either XKC.A call returns true, no points are
        /// sought and the generator keeps the original corner.
        /// </summary>
        private static bool CheckRadiiInsideLP(IxtadorLine LineSeg, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint, float LineRadious, float EdgeRadious, out IxtadorPoint StartPt, out IxtadorPoint EndPt) {
            StartPt = null;
            EndPt = null;
            bool flag = false;

            float OrdForEdge = YKC.A(JS.A(LineSeg), GS.A(LineSeg));
            float OrdForLine = YKC.A(JS.A(EdgeRay), GS.A(EdgeRay));
            if (!XKC.A(OrdForEdge, OrdForLine, 0.01F)) {
                if (!XKC.A(OrdForEdge + 3.1415927f, OrdForLine, 0.01F)) {
                    flag = PolylineSegmentAmender.CheckRadiiInsideLPShadowFar(
                               LineSeg, EdgeRay, IntersectPoint, LineRadious, EdgeRadious, out StartPt, out EndPt);
                }
            }
            return flag;
        }

        private static bool CheckRadiiInsideLPShadowFar(
                            IxtadorLine LineSeg, IxtadorLine EdgeRay, IxtadorPoint IntersectPoint,
                                            float LineRadious, float EdgeRadious, out IxtadorPoint StartPt, out IxtadorPoint EndPt) {
            // Two-radius form of CheckRadiousInsideLPShadowFar. LineSeg is searched at LineRadious
            // and EdgeRay at EdgeRadious, each pre-checked against its own radius. Both points
            // must be found in 0 to 1 for a true result.
            bool result = false;
            StartPt = null;
            EndPt = null;

            float distance1 = YXC.A(IntersectPoint, JS.A(LineSeg));
            float distance2 = YXC.A(IntersectPoint, JS.A(EdgeRay));
            if (distance1 >= LineRadious) {

                if (distance2 >= EdgeRadious) {
                    // Get the solutions for the line path first.
                    double dx = KK.A(GS.A(LineSeg)) - KK.A(JS.A(LineSeg));
                    double dy = LK.A(GS.A(LineSeg)) - LK.A(JS.A(LineSeg));
                    double ex = KK.A(JS.A(LineSeg)) - KK.A(IntersectPoint);
                    double ey = LK.A(JS.A(LineSeg)) - LK.A(IntersectPoint);

                    double a = dx * dx + dy * dy;
                    double b = 2 * dx * ex + 2 * dy * ey;
                    double c = ex * ex + ey * ey - LineRadious * LineRadious;

                    float[] coefficients = { (float)a, (float)b, (float)c };

                    ComplexNumber[] cn = null;
                    if (a != 0 || b != 0) {
                        cn = HKC.A(coefficients);
                        for (int index = 0; index < cn.Length; ++index) {
                            if (WJC.A(ref cn[index]) == 0) // As equation is ax^2 + bx + c = 0 
                            {
                                float ct = -1;
                                ct = (float)VJC.A(ref cn[index]);
                                if (0 <= ct && ct <= 1) {
                                    StartPt = PolylineSegmentAmender.PointOnLine(ct, JS.A(LineSeg), GS.A(LineSeg));
                                    break;
                                }
                            }
                        }
                    }

                    // Then the solutions for the edge ray.
                    dx = KK.A(GS.A(EdgeRay)) - KK.A(JS.A(EdgeRay));
                    dy = LK.A(GS.A(EdgeRay)) - LK.A(JS.A(EdgeRay));
                    ex = KK.A(JS.A(EdgeRay)) - KK.A(IntersectPoint);
                    ey = LK.A(JS.A(EdgeRay)) - LK.A(IntersectPoint);

                    a = dx * dx + dy * dy;
                    b = 2 * dx * ex + 2 * dy * ey;
                    // The edge quadratic differs from the path one only in c, which uses
                    // EdgeRadious. Example: EdgeRadious 3 with ex −4 and ey 0 gives c 7.
                    c = ex * ex + ey * ey - EdgeRadious * EdgeRadious;

                    float[] coefficients1 = { (float)a, (float)b, (float)c };
                    ComplexNumber[] cn1 = null;
                    if (a != 0 || b != 0) {
                        cn1 = HKC.A(coefficients1);
                        for (int index = 0; index < cn1.Length; ++index) {
                            if (WJC.A(ref cn1[index]) == 0) // As equation is ax^2 + bx + c = 0
                            {
                                float ct = -1;
                                ct = (float)VJC.A(ref cn1[index]);
                                if (0 <= ct && ct <= 1) {
                                    EndPt = PolylineSegmentAmender.PointOnLine(ct, JS.A(EdgeRay), GS.A(EdgeRay));
                                    break;
                                }
                            }
                        }
                    }

                    // As in the single-radius form, a point found alone stays in its out parameter
                    // while the result is false.
                    if (StartPt != null && EndPt != null) {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get the Index value for which Segment is Intersected with JctT value.
        /// </summary>
        /// <param name="Shape">Shape.</param>
        /// <param name="IntersectPoint">Intersect point.</param>
        /// <returns></returns>
        private static int GetIntersectingSegmentID(IxtadorPolyline Shape, IxtadorPoint IntersectPoint) {
            int index;
            float Distance;
            // Reads indices 0 and 1 before any size check; the Amend methods call this before
            // their own test for ZIC.A of at least 3.
            List<IxtadorPoint> ptlist = GKC.A(Shape);
            IxtadorLine objLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            JTD.A(objLine, BPC.A(DKC.A(ptlist, 0)));
            ITD.A(objLine, BPC.A(DKC.A(ptlist, 1)));
            // Segment 0 starts as the best candidate. Later segments replace it only with a
            // strictly smaller TZC.A value, so ties keep the earlier segment.
            float minDist = TZC.A(objLine, IntersectPoint);
            int theReturnIndex = 0;
            // In the FKC.A case loopEnd adds one iteration, covering the segment from the last
            // point back to index 0. Example: ZIC.A(ptlist) 4 gives pairs (1,2) and (2,3), ids 1
            // and 2, otherwise; the FKC.A case adds (3,0) as id 3.
            int loopEnd = FKC.A(Shape) ? ZIC.A(ptlist) + 1 : ZIC.A(ptlist);

            for (index = 2; index < loopEnd; index++) {
                JTD.A(objLine, BPC.A(DKC.A(ptlist, (index - 1) % ZIC.A(ptlist))));
                ITD.A(objLine, BPC.A(DKC.A(ptlist, index % ZIC.A(ptlist))));
                Distance = TZC.A(objLine, IntersectPoint);
                if (Distance < minDist) {
                    minDist = Distance;
                    theReturnIndex = index - 1;
                }
            }
            return theReturnIndex;
        }

        /// <summary>
        /// To find point as with respect to degreeOflocation.
        /// </summary>
        /// <param name="DegreeOfLocation">Estimated distance from the StartPoint to point existing.</param>
        /// <param name="StartPt">Startpoint of the line.</param>
        /// <param name="EndPt">EndPoint of the line.</param>
        /// <returns></returns>
        private static IxtadorPoint PointOnLine(float DegreeOfLocation, IxtadorPoint StartPt, IxtadorPoint EndPt) {
            // Each component is interpolated on its own: t 0 gives StartPt's values, t 1 gives
            // EndPt's, and values outside 0 to 1 extrapolate, as GetLinePathAndEdgeIntPoint can
            // request with roots above 1. Example: t 0.25 between KK.A values 0 and 8 gives 2.
            IxtadorPoint LocateAt = OM.A();
            IS.A(LocateAt, DegreeOfLocation * (LK.A(EndPt) - LK.A(StartPt)) + LK.A(StartPt));
            FS.A(LocateAt, DegreeOfLocation * (KK.A(EndPt) - KK.A(StartPt)) + KK.A(StartPt));

            return LocateAt;
        }

        /// <summary>
        /// To split or amend the shape while modification of existing shape.
        /// </summary>
        /// <param name="shape">Polyline which needs to be modified.</param>
        /// <param name="intersecPt">Intersect Point.</param>
        /// <param name="modificationPt">Modification Point.</param>
        /// <param name="newCreatedShapes">Created shapes.</param>
        /// <param name="shadowList">Shadow list.</param>
        /// <param name="theReturnResult">Intersection details.</param>
        /// <returns>IxtadorLine.</returns>
        public static IxtadorLine AmendSegment(
                            IxtadorPolyline shape,
                            IxtadorPoint intersecPt,
                            IxtadorPoint modificationPt,
                            List<IxtadorShape> newCreatedShapes,
                            List<IxtadorShape> shadowList,
                            out IntersectResult theReturnResult) {
            theReturnResult = null;
            IxtadorLine theResult = null;

            IxtadorLine LinePath = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine EdgeRay = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> ptList = GKC.A(shape);

            // Identify which segment of the polyine is intersecting the JtnT point.
            int SegID = PolylineSegmentAmender.GetIntersectingSegmentID(shape, modificationPt);

            // With ZIC.A(ptList) below 3 nothing is computed: the result and theReturnResult stay
            // null, and neither list changes.
            if (ZIC.A(ptList) >= 3) {
                // The FKC.A case, or any segment but the last one otherwise, uses indices SegID,
                // SegID + 1 and SegID + 2 with modulo wrap, meeting at SegID + 1. Example:
                // ZIC.A(ptList) 5 with SegID 4 gives indices 4, 0 and 1. The last segment in the
                // other case has no index SegID + 2, so the else branch uses the same corner as
                // SegID ZIC.A(ptList) - 3.
                if (FKC.A(shape) || SegID != (ZIC.A(ptList) - 2)) {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, SegID % ZIC.A(ptList))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                    JTD.A(EdgeRay, BPC.A(DKC.A(ptList, (SegID + 2) % ZIC.A(ptList))));
                    ITD.A(EdgeRay, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                }
                else {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 3))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 2))));
                    JTD.A(EdgeRay, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 1))));
                    ITD.A(EdgeRay, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 2))));
                }

                // SegID is taken from modificationPt, while intersecPt is what the rest of the
                // chain uses as the cut's intersect point.
                theResult = PolylineSegmentAmender.GenerateNewLine(shape, SegID, LinePath, EdgeRay, intersecPt, newCreatedShapes, shadowList, out theReturnResult);
            }
            return theResult;
        }

        /// <summary>
        /// To generate new segment with right angle ending.
        /// </summary>
        public static IxtadorLine AmendSegmentEnd(
                            IxtadorPolyline shape,
                            float fCornerRadious,
                            IxtadorPoint intersectPoint,
                            IxtadorPoint basePoint,
                            List<IxtadorShape> newCreatedShapes,
                            List<IxtadorShape> shadowList,
                            out IntersectResult theReturnResult) {
            theReturnResult = null;
            IxtadorLine theResult = null;
            // Corner selection matches AmendSegment, with the segment chosen from basePoint and
            // intersectPoint passed on as the cut's intersect point.
            IxtadorLine LinePath = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine edgeRay = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> ptList = GKC.A(shape);

            // Identify which segment of the polyine is intersecting the JtnT point.
            int SegID = PolylineSegmentAmender.GetIntersectingSegmentID(shape, basePoint);

            if (ZIC.A(ptList) >= 3) {
                if (FKC.A(shape) || SegID != (ZIC.A(ptList) - 2)) {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, SegID % ZIC.A(ptList))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                    JTD.A(edgeRay, BPC.A(DKC.A(ptList, (SegID + 2) % ZIC.A(ptList))));
                    ITD.A(edgeRay, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                }
                else {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 3))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 2))));
                    JTD.A(edgeRay, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 1))));
                    ITD.A(edgeRay, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 2))));
                }

                IxtadorPoint EdgeMoveOver = null;
                // For the last segment outside the FKC.A case, edgeRay's JS.A end is already the
                // final original point and is kept. Otherwise GetPointAtDistance moves it
                // fCornerRadious along edgeRay, or returns null when edgeRay is not longer than
                // the radius.
                if (!FKC.A(shape) && SegID == ZIC.A(ptList) - 2) {
                    EdgeMoveOver = JS.A(edgeRay);
                }
                else {
                    EdgeMoveOver = PolylineSegmentAmender.GetPointAtDistance(edgeRay, fCornerRadious);
                }

                // A null EdgeMoveOver stops with a result whose CheckSegmentEnd is false, which
                // callers can tell apart from the null result left when ZIC.A(ptList) is below 3.
                if (EdgeMoveOver != null) {
                    MM.A(JS.A(edgeRay), EdgeMoveOver);
                    theResult = PolylineSegmentAmender.GenerateEndLine(shape, fCornerRadious, SegID,
                                           LinePath, edgeRay,
                                           intersectPoint,
                                           newCreatedShapes,
                                           shadowList,
                                           out theReturnResult);
                }
                else {
                    theReturnResult = new IntersectResult();
                    theReturnResult.CheckSegmentEnd = false;
                }
            }
            return theResult;
        }

        /// <summary>
        /// To generate new segment with right angle beginning.
        /// </summary>
        public static IxtadorLine AmendSegmentStart(
                             IxtadorPolyline shape,
                             float fCornerRadious,
                             IxtadorPoint intersectPoint,
                             IxtadorPoint basePoint,
                             List<IxtadorShape> newCreatedShapes,
                             List<IxtadorShape> shadowList,
                             out IntersectResult theReturnResult) {
            theReturnResult = null;
            IxtadorLine theResult = null;
            IxtadorLine LinePath = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine edgeRay = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> ptList = GKC.A(shape);

            // Identify which segment of the polyine is intersecting the JtnT point.
            int SegID = PolylineSegmentAmender.GetIntersectingSegmentID(shape, basePoint);

            if (ZIC.A(ptList) >= 3) {
                if (FKC.A(shape) || SegID != (ZIC.A(ptList) - 2)) {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, SegID % ZIC.A(ptList))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                    JTD.A(edgeRay, BPC.A(DKC.A(ptList, (SegID + 2) % ZIC.A(ptList))));
                    ITD.A(edgeRay, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                }
                else {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 3))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 2))));
                    JTD.A(edgeRay, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 1))));
                    ITD.A(edgeRay, BPC.A(DKC.A(ptList, (ZIC.A(ptList) - 2))));
                }

                IxtadorPoint EdgeMoveOver = null;
                // Mirror of AmendSegmentEnd on the other line. For segment 0 outside the FKC.A
                // case, LinePath's JS.A end is original index 0 and is kept. Otherwise it is moved
                // fCornerRadious along LinePath, or the call stops with CheckSegmentEnd false when
                // LinePath is not longer than the radius.
                if (!FKC.A(shape) && SegID == 0) {
                    EdgeMoveOver = JS.A(LinePath);
                }
                else {
                    EdgeMoveOver = PolylineSegmentAmender.GetPointAtDistance(LinePath, fCornerRadious);
                }

                if (EdgeMoveOver != null) {

                    MM.A(JS.A(LinePath), EdgeMoveOver);

                    // GenerateStartLine receives the shifted LinePath and the unmodified edgeRay.
                    theResult = PolylineSegmentAmender.GenerateStartLine(shape, fCornerRadious,
                                          SegID,
                                          LinePath, edgeRay,
                                          intersectPoint,
                                          newCreatedShapes,
                                          shadowList,
                                          out theReturnResult);
                }
                else {
                    theReturnResult = new IntersectResult();
                    theReturnResult.CheckSegmentEnd = false;
                }
            }

            return theResult;
        }

        /// <summary>
        /// To generate new segment with specific radious on the path and on the edge.
        /// </summary>
        public static IxtadorLine AmendSegmentWithRadii(
                            IxtadorPolyline shape,
                            float pathRadius,
                            float edgeRadius,
                            IxtadorPoint intersectPoint,
                            IxtadorPoint basePoint,
                            List<IxtadorShape> newCreatedShapes,
                            List<IxtadorShape> shadowList,
                            out IntersectResult theReturnResult) {
            theReturnResult = null;
            IxtadorLine theResult = null;
            // Corner selection matches AmendSegment. No line end is moved beforehand; both radii
            // are applied later by GetLinePathAndEdgeIntPoint.
            IxtadorLine LinePath = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine EdgeRay = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            List<IxtadorPoint> ptList = GKC.A(shape);

            // Identify which segment of the polyine is intersecting the JtnT point.
            int SegID = PolylineSegmentAmender.GetIntersectingSegmentID(shape, basePoint);

            if (ZIC.A(ptList) >= 3) {
                if (FKC.A(shape) || SegID != ZIC.A(ptList) - 2) {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, SegID % ZIC.A(ptList))));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                    JTD.A(EdgeRay, BPC.A(DKC.A(ptList, (SegID + 2) % ZIC.A(ptList))));
                    ITD.A(EdgeRay, BPC.A(DKC.A(ptList, (SegID + 1) % ZIC.A(ptList))));
                }
                else {
                    JTD.A(LinePath, BPC.A(DKC.A(ptList, ZIC.A(ptList) - 3)));
                    ITD.A(LinePath, BPC.A(DKC.A(ptList, ZIC.A(ptList) - 2)));
                    JTD.A(EdgeRay, BPC.A(DKC.A(ptList, ZIC.A(ptList) - 1)));
                    ITD.A(EdgeRay, BPC.A(DKC.A(ptList, ZIC.A(ptList) - 2)));
                }

                // pathRadius is measured along LinePath and edgeRadius along EdgeRay, both from
                // intersectPoint. The generators then reuse the two resulting YXC.A values at
                // every other corner.
                theResult = PolylineSegmentAmender.GenerateLineWithRadii(shape, pathRadius, edgeRadius, SegID, LinePath, EdgeRay,
                                                    intersectPoint,
                                                    newCreatedShapes,
                                                    shadowList,
                                                    out theReturnResult);
            }

            return theResult;
        }
    }
}
