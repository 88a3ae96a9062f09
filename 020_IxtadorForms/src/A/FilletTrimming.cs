/*
 * Computes the shapes that replace two drawing shapes when the corner between them is cut sharp or
 * rounded with an arc of radius arcRadius, for lines, polylines and elliptical arcs. TrimToShape
 * dispatches on the XR.A kind of the trimmed shape, then on the kind of the boundary, to line,
 * polyline or arc handlers. Each handler returns a list of new shapes and an out flag.
 * FilletAllCorners instead rounds every corner of one polyline. Line and polyline paths cast the
 * guide shape to IxtadorLine and arc paths cast it to IxtadorPolyline; its points choose among
 * candidate centers and kept ends. All members are static and share no state.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using System.Windows;


namespace A
{
    /// <summary>
    /// Has no instance state: apart from the empty constructor every member is static and the only
    /// fields are constants. Results depend on the arguments alone, and calls may run in any order.
    /// </summary>
    sealed class FilletTrimming
    {
        /// <summary>
        /// Float values of π and 2π. Every angle wrap in this class steps by TwoPi, and Pi is the
        /// half-turn used to test whether two YKC.A values point opposite ways; createCornerArc
        /// alone compares against the double Math.PI.
        /// </summary>
        private const float Pi = 3.1415927f;
        private const float TwoPi = 6.2831855f;

        /// <summary>
        /// Shape kinds are matched by these constants in every switch below; the three cases must
        /// stay in step with the kinds the casts further down expect.
        /// </summary>
        private const IxtadorShapeType PolylineType = IxtadorShapeType.Polyline;
        private const IxtadorShapeType ArcType = IxtadorShapeType.EllipticalArc;
        private const IxtadorShapeType LineType = IxtadorShapeType.Line;

        /// <summary>
        /// CircleManipulator goes on the full-turn offset arcs that exist only for intersection
        /// tests; ArcManipulator goes on each corner arc and track arc returned to callers.
        /// </summary>
        private const IxtadorManipulatorType CircleManipulator = IxtadorManipulatorType.Circle;
        private const IxtadorManipulatorType ArcManipulator = IxtadorManipulatorType.CircularArc;

        public FilletTrimming()
        {
        }

        /// <summary>
        /// Picks a handler by the XR.A kind of the boundary. A line boundary goes straight to the
        /// line-to-line path. A polyline boundary is handled only when FKC.A reports false;
        /// otherwise the list stays empty and the flag false. An arc boundary reverses the roles,
        /// and the guide is then cast to IxtadorPolyline, while the line cases cast it to
        /// IxtadorLine; a guide of the wrong type throws InvalidCastException. Any other kind
        /// yields an empty list.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorLineToIxtadorShape(IxtadorLine inputLine, IxtadorShape boundaryShape,
            IxtadorPoint initialPoint, float arcRadius, IxtadorShape guideShape, out bool foundIntersection)
        {
            foundIntersection = false;
            List<IxtadorShape> outShape = new List<IxtadorShape>();

            switch (XR.A(boundaryShape))
            {
                case LineType:
                    {
                        IxtadorLine boundaryLine = (IxtadorLine)boundaryShape;
                        outShape = trimIxtadorLineToIxtadorLine(inputLine, boundaryLine, arcRadius,
                            (IxtadorLine)guideShape, out foundIntersection);
                        break;
                    }

                case PolylineType:
                    {
                        IxtadorPolyline boundaryPolyline = (IxtadorPolyline)boundaryShape;
                        if (!FKC.A(boundaryPolyline))
                        {
                            outShape = trimIxtadorLineToIxtadorPolyline(inputLine, boundaryPolyline, arcRadius,
                                initialPoint, (IxtadorLine)guideShape, out foundIntersection);
                        }
                        break;
                    }

                case ArcType:
                    {
                        // The boundary arc is passed first and the input line second, matching the
                        // arc-to-line handler, whose output lists the arc pieces before the line
                        // piece.
                        outShape = trimIxtadorArcToIxtadorLine((IxtadorEllipticalArc)boundaryShape, inputLine,
                            arcRadius, (IxtadorPolyline)guideShape, out foundIntersection);
                        break;
                    }
            }
            return outShape;
        }

        /// <summary>
        /// Screens out lines whose YKC.A values agree within 0.01, either directly or after Pi is
        /// added to the input's value. In that case no shapes are built, but the flag is still set
        /// to true. TrimToShape acts only on a non-empty list, so such a result removes and creates
        /// nothing.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorLineToIxtadorLine(IxtadorLine inputLine, IxtadorLine boundaryLine,
            float arcRadius, IxtadorLine guideLine, out bool intersectionWasFound)
        {
            intersectionWasFound = false;
            List<IxtadorShape> outShape = new List<IxtadorShape>();

            float angle1 = YKC.A(JS.A(inputLine), GS.A(inputLine));
            float angle2 = YKC.A(JS.A(boundaryLine), GS.A(boundaryLine));

            if (XKC.A(angle1, angle2, 0.01f) || XKC.A(angle1 + Pi, angle2, 0.01f))
            {
                if (XKC.A(angle1, angle2, 0.01f))
                {
                    //the lines run in the same direction
                    intersectionWasFound = true;
                }
                else
                {
                    //the lines run in opposite directions
                    intersectionWasFound = true;
                }
            }
            else
            {
                // For non-parallel lines the flag mirrors whether any shape came back, so a
                // missing fillet center or a rejected tangent point yields false.
                outShape = trimIxtadorLineToIxtadorLine(inputLine, boundaryLine, arcRadius, guideLine);
                if (outShape.Count > 0)
                {
                    intersectionWasFound = true;
                }
            }
            return outShape;
        }

        /// <summary>
        /// Takes intersectionPoint from HMF.A, decides which end of each line stays, then either
        /// joins the kept ends at intersectionPoint (zero radius) or inserts a corner arc between
        /// tangent points. The list stays empty when a non-zero radius finds no center or
        /// createFilletShapes rejects the tangent points.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorLineToIxtadorLine(IxtadorLine inputLine, IxtadorLine boundaryLine,
            float arcRadius, IxtadorLine guideLine)
        {
            List<IxtadorShape> outShape = new List<IxtadorShape>();

            IxtadorPoint intersectionPoint = HMF.A(inputLine, boundaryLine);
            IxtadorPoint closestInputPoint;
            IxtadorPoint farthestInputPoint;
            IxtadorPoint closestBoundaryPoint;
            IxtadorPoint farthestBoundaryPoint;

            float theta1 = YKC.A(JS.A(inputLine), GS.A(inputLine));
            // inputPosition is the BKC.A value of the PYC.A point (built from the input's JS.A
            // point, theta1 and the guide line's GS.A point), measured against intersectionPoint
            // and the input's JS.A point. A value in (0, 1] keeps the JS.A point as the end that
            // survives (closestInputPoint); anything else keeps the GS.A point. The guide point
            // therefore decides which side of the intersection remains.
            float inputPosition = BKC.A(PYC.A(JS.A(inputLine), theta1, GS.A(guideLine)),
                intersectionPoint, JS.A(inputLine));
            if (inputPosition > 0f && inputPosition <= 1f)
            {
                closestInputPoint = JS.A(inputLine);
                farthestInputPoint = GS.A(inputLine);
            }
            else
            {
                closestInputPoint = GS.A(inputLine);
                farthestInputPoint = JS.A(inputLine);
            }

            float theta2 = YKC.A(JS.A(boundaryLine), GS.A(boundaryLine));
            // Same rule for the boundary line, with the inclusive upper bound 1;
            // filletSegmentToLine applies the equivalent test with an exclusive bound.
            float boundaryPosition = BKC.A(PYC.A(JS.A(boundaryLine), theta2, GS.A(guideLine)),
                intersectionPoint, JS.A(boundaryLine));
            if (boundaryPosition > 0f && boundaryPosition <= 1f)
            {
                closestBoundaryPoint = JS.A(boundaryLine);
                farthestBoundaryPoint = GS.A(boundaryLine);
            }
            else
            {
                closestBoundaryPoint = GS.A(boundaryLine);
                farthestBoundaryPoint = JS.A(boundaryLine);
            }

            // Only an exact zero radius gives the sharp join; any other value, negative included,
            // takes the arc branch.
            if (arcRadius == 0f)
            {
                outShape = joinAtIntersection(closestInputPoint, closestBoundaryPoint, intersectionPoint);
            }
            else
            {
                // The kept ends are the legs passed on, so calcCenterDistance measures the corner
                // between the parts that survive. A null center leaves the list empty.
                IxtadorPoint center = findFilletCenter(inputLine, boundaryLine, arcRadius,
                    intersectionPoint, closestInputPoint, closestBoundaryPoint, guideLine);
                if (center != null)
                {
                    outShape = createFilletShapes(inputLine, boundaryLine, arcRadius,
                        closestInputPoint, farthestInputPoint, closestBoundaryPoint,
                        farthestBoundaryPoint, center);
                }
            }
            return outShape;
        }

        /// <summary>
        /// Builds two lines through JTD.A and ITD.A: the input from its kept end to
        /// intersectionPoint, then the boundary from intersectionPoint to its kept end. The end
        /// given to the first line is the start given to the second, so the two read as one
        /// connected path in list order.
        /// </summary>
        private static List<IxtadorShape> joinAtIntersection(IxtadorPoint inputShort, IxtadorPoint boundaryShort,
            IxtadorPoint intersectionPoint)
        {
            List<IxtadorShape> outShape = new List<IxtadorShape>();

            IxtadorLine inputLine = (IxtadorLine)KS.A(LineType);
            JTD.A(inputLine, inputShort);
            ITD.A(inputLine, intersectionPoint);
            IxtadorLine boundaryLine = (IxtadorLine)KS.A(LineType);
            JTD.A(boundaryLine, intersectionPoint);
            ITD.A(boundaryLine, boundaryShort);
            outShape.Add(inputLine);
            outShape.Add(boundaryLine);

            return outShape;
        }

        /// <summary>
        /// Returns how far the fillet center sits from the corner, taking LK.A and KK.A as the two
        /// components of each point. dx1/dy1 run from firstPoint to the corner and dx2/dy2 from the
        /// corner to secondPoint, so Acos of their normalized dot product is the turn between the
        /// legs. π minus that turn is the angle enclosed at the corner, and the radius divided by
        /// the sine of half that angle is the distance along its bisector.
        /// </summary>
        private static double calcCenterDistance(float arcRadius, IxtadorPoint corner, IxtadorPoint firstPoint,
            IxtadorPoint secondPoint)
        {
            float dx1 = LK.A(corner) - LK.A(firstPoint);
            float dy1 = KK.A(corner) - KK.A(firstPoint);
            float dx2 = LK.A(secondPoint) - LK.A(corner);
            float dy2 = KK.A(secondPoint) - KK.A(corner);
            double length1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            double length2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            // A point equal to the corner gives zero length and 0/0, so cosTheta and the result
            // become NaN. Legs that fold straight back give a corner angle of 0 and a zero sine,
            // so a positive radius yields an infinite or very large distance.
            double cosTheta = (dx1 * dx2 + dy1 * dy2) / (length1 * length2);
            double cornerAngle = Math.PI - Math.Acos(cosTheta);
            // Example: firstPoint (10,0), corner (0,0) and secondPoint (0,10) give dot 0, Acos π/2
            // and a corner angle of π/2; with radius 2 the result is 2/sin(π/4) ≈ 2.828. Legs in a
            // straight line, such as (−10,0), (0,0), (10,0), give a corner angle of π, and the
            // result equals the radius.
            return arcRadius / Math.Sin(cornerAngle / 2d);
        }

        /// <summary>
        /// Converts the corner geometry into a center distance and turns the guide line into a
        /// LineEquation with AZD.A. findTangentCenters then supplies candidates at that distance
        /// from intersectionPoint that also lie at the radius from one of the lines. inputPoint is
        /// the first leg and boundaryPoint the second, in the order calcCenterDistance expects.
        /// Returns null when no candidate fits the guide test.
        /// </summary>
        private static IxtadorPoint findFilletCenter(IxtadorLine inputLine, IxtadorLine boundaryLine, float arcRadius,
            IxtadorPoint intersectionPoint, IxtadorPoint inputPoint, IxtadorPoint boundaryPoint, IxtadorLine guideLine)
        {
            IxtadorPoint center = null;

            double opposite = calcCenterDistance(arcRadius, intersectionPoint, inputPoint, boundaryPoint);
            LineEquation lineEquation = AZD.A(guideLine);

            List<IxtadorPoint> centerPoints = findTangentCenters(inputLine, boundaryLine, arcRadius,
                lineEquation, intersectionPoint, (float)opposite);

            // Candidates are scanned in the order findTangentCenters produced them. The first
            // whose BKC.A value against the guide's JS.A and GS.A points is strictly between 0 and
            // 1 wins; exactly 0 or 1 is rejected, and the winner passes through BPC.A before it is
            // returned.
            for (int i = 0; i < centerPoints.Count; i++)
            {
                float position = BKC.A(centerPoints[i], JS.A(guideLine), GS.A(guideLine));
                if (position > 0f && position < 1f)
                {
                    center = BPC.A(centerPoints[i]);
                    break;
                }
            }
            return center;
        }

        /// <summary>
        /// Builds the arc that joins two tangent points around center. startAngle is YKC.A from the
        /// center to the first tangent, and the extent is IMF.A over the center and both tangents.
        /// The extent is then folded by one step of 2π, so values within ±3π end up within ±π.
        /// </summary>
        private static IxtadorEllipticalArc createCornerArc(IxtadorPoint center, IxtadorPoint firstTangent,
            IxtadorPoint secondTangent, float arcRadius)
        {
            float startAngle = YKC.A(center, firstTangent);
            float extent = IMF.A(center, firstTangent, secondTangent);
            // Example: an extent of 4.0 is above π and becomes 4.0 − 6.2831855 = −2.2831855; −4.0
            // becomes 2.2831855; values already within ±π pass unchanged.
            if (extent > Math.PI && extent > 0f)
            {
                extent -= TwoPi;
            }
            else if (extent < -Math.PI && extent < 0f)
            {
                extent += TwoPi;
            }

            // KXD.A receives the center, WSD.A the start, VSD.A the folded extent, YUD.A arcRadius
            // and XUD.A the value 1; the arc carries ArcManipulator like the track arcs built
            // later.
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)KS.A(ArcType);
            KXD.A(arc, center);
            WSD.A(arc, startAngle);
            VSD.A(arc, extent);
            YUD.A(arc, arcRadius);
            XUD.A(arc, 1f);
            VUD.A(arc, RSD.A(ArcManipulator));
            return arc;
        }

        /// <summary>
        /// Applies PYC.A to each original line with its own YKC.A value and the fillet center to
        /// get two tangent points. Each tangent point is then checked with BKC.A, far end first and
        /// kept end second, and a value above 1 on either side rejects the corner and leaves the
        /// list empty. On success the list holds the input line from its kept end to its tangent
        /// point, the corner arc, and the boundary line from its tangent point to its kept end.
        /// </summary>
        private static List<IxtadorShape> createFilletShapes(IxtadorLine inputLine, IxtadorLine boundaryLine,
            float arcRadius, IxtadorPoint inputShort, IxtadorPoint inputLong, IxtadorPoint boundaryShort,
            IxtadorPoint boundaryLong, IxtadorPoint center)
        {
            List<IxtadorShape> outShape = new List<IxtadorShape>();

            float theta1 = YKC.A(JS.A(inputLine), GS.A(inputLine));
            float theta2 = YKC.A(JS.A(boundaryLine), GS.A(boundaryLine));
            IxtadorPoint inputLinePoint = PYC.A(JS.A(inputLine), theta1, center);
            IxtadorPoint boundaryLinePoint = PYC.A(JS.A(boundaryLine), theta2, center);
            float inputPosition = BKC.A(inputLinePoint, inputLong, inputShort);
            float boundaryPosition = BKC.A(boundaryLinePoint, boundaryLong, boundaryShort);

            // Written as !(value > 1), so a NaN position also passes this test.
            if (!(inputPosition > 1f) && !(boundaryPosition > 1f))
            {
                IxtadorEllipticalArc arc = createCornerArc(center, inputLinePoint, boundaryLinePoint, arcRadius);

                IxtadorLine line1 = (IxtadorLine)KS.A(LineType);
                JTD.A(line1, inputShort);
                ITD.A(line1, inputLinePoint);
                IxtadorLine line2 = (IxtadorLine)KS.A(LineType);
                JTD.A(line2, boundaryLinePoint);
                ITD.A(line2, boundaryShort);

                outShape.Add(line1);
                // An arc whose CHC.A value is exactly zero is left out; both trimmed lines are
                // still added, keeping the input line first and the boundary line last.
                if (CHC.A(arc) != 0f)
                {
                    outShape.Add(arc);
                }
                outShape.Add(line2);
            }
            return outShape;
        }

        /// <summary>
        /// Intersects the circle of radius `opposite` around the corner with the given line
        /// equation. The quadratic is solved in y, and x is recovered from the line as (-ZYD*y -
        /// YYD)/XYD; with XYD zero, x and y swap roles. Only roots whose WJC value is exactly zero become points. A root is kept only
        /// if its distance to one of the two lines matches the radius within 0.001.
        /// </summary>
        private static List<IxtadorPoint> findTangentCenters(IxtadorLine inputLine, IxtadorLine boundaryLine,
            float arcRadius, LineEquation lineEquation, IxtadorPoint intersectionPoint, float opposite)
        {
            // The code treats the guide equation as lineU·u + lineV·v + YYD = 0, as the
            // back-substitution into otherValue shows, and the circle as (u − cornerU)² + (v −
            // cornerV)² = opposite². Eliminating u leaves a quadratic in v.
            double x0 = LK.A(intersectionPoint);
            double y0 = KK.A(intersectionPoint);
            List<IxtadorPoint> centerPoints = new List<IxtadorPoint>();

            // A line with a zero x coefficient is solved with the two coordinates exchanged.
            bool swapAxes = XYD.A(lineEquation) == 0d;
            double lineU = swapAxes ? ZYD.A(lineEquation) : XYD.A(lineEquation);
            double lineV = swapAxes ? XYD.A(lineEquation) : ZYD.A(lineEquation);
            double cornerU = swapAxes ? y0 : x0;
            double cornerV = swapAxes ? x0 : y0;
            // offset is YYD + lineU·cornerU, so u − cornerU = −(lineV·v + offset)/lineU.
            // Multiplying the circle through by lineU² gives a = lineU² + lineV², b =
            // 2·lineV·offset − 2·lineU²·cornerV and c = offset² + lineU²·cornerV² −
            // lineU²·opposite².
            double offset = YYD.A(lineEquation) + lineU * cornerU;
            double a = lineU * lineU + lineV * lineV;
            double b = -2d * lineU * lineU * cornerV + 2d * lineV * offset;
            double c = lineU * lineU * cornerV * cornerV + offset * offset
                - lineU * lineU * opposite * opposite;

            // Example: XYD 1, ZYD −1, YYD 0, corner (0,0) and opposite √2 need no swap. offset is
            // 0, so a = 2, b = 0 and c = −2. The roots are v = ±1, and otherValue equals v, giving
            // candidates (1,1) and (−1,−1) before the radius check.
            double[] coef = new double[] { a, b, c };
            // This test passes exactly when lineU is non-zero. Without a swap lineU is XYD, which
            // is then non-zero; with a swap lineV is zero, so a equals lineU². When XYD and ZYD
            // are both zero the list stays empty, and the division by lineU never runs.
            if (a != 0d || b != 0d)
            {
                ComplexNumber[] roots = XJC.A(coef);
                for (int j = 0; j < roots.Length; j++)
                {
                    if (WJC.A(ref roots[j]) == 0d)
                    {
                        // IS.A always receives the value paired with the corner's LK.A component
                        // and FS.A the one paired with KK.A, whichever way the axes were swapped.
                        // Thanks to the else-if below, each real root adds at most one center.
                        IxtadorPoint center = OM.A();
                        double rootValue = VJC.A(ref roots[j]);
                        double otherValue = (-lineV * rootValue - YYD.A(lineEquation)) / lineU;
                        FS.A(center, (float)(swapAxes ? otherValue : rootValue));
                        IS.A(center, (float)(swapAxes ? rootValue : otherValue));
                        float inputAngle = YKC.A(JS.A(inputLine), GS.A(inputLine));
                        float inputDistance = KZD.A(JS.A(inputLine), inputAngle, center);
                        float boundaryAngle = YKC.A(JS.A(boundaryLine), GS.A(boundaryLine));
                        float boundaryDistance = KZD.A(JS.A(boundaryLine), boundaryAngle, center);
                        if (VIC.A(inputDistance, arcRadius, 0.001f))
                        {
                            centerPoints.Add(center);
                        }
                        else if (VIC.A(boundaryDistance, arcRadius, 0.001f))
                        {
                            centerPoints.Add(center);
                        }
                    }
                }
            }
            return centerPoints;
        }

        /// <summary>
        /// Works only on the end segment of the polyline nearest initialPoint. A nearest segment in
        /// the middle yields an empty list and a false flag. The chosen segment is rebuilt as a
        /// line from the polyline's outer end point toward its neighbour. If its YKC.A value
        /// matches the input line's within 0.01, directly or with Pi added, the flag is set with no
        /// shapes; otherwise trimPolylineEndToLine does the work.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorLineToIxtadorPolyline(IxtadorLine inputLine, IxtadorPolyline polyline,
            float arcRadius, IxtadorPoint initialPoint, IxtadorLine guideLine, out bool foundIntersection)
        {
            foundIntersection = false;
            List<IxtadorShape> outShape = new List<IxtadorShape>();
            List<IxtadorPoint> linePoints = GKC.A(polyline);
            bool linesAreParallel = false;

            if (linePoints.Count >= 2)
            {
                IxtadorLine nextLine = null;

                int pointClosestToLine = 0;
                // Only segment 0 or the last segment (index Count−2) qualifies. With points P0…P4,
                // segment 0 becomes P0 → P1 and segment 3 becomes P4 → P3. With exactly two points
                // both tests point at segment 0, and the first branch takes it.
                pointClosestToLine = findPointClosestToLine(polyline, initialPoint);
                if (pointClosestToLine == 0)
                {
                    nextLine = (IxtadorLine)KS.A(LineType);
                    JTD.A(nextLine, BPC.A(linePoints[0]));
                    ITD.A(nextLine, BPC.A(linePoints[1]));
                }
                else if (pointClosestToLine == linePoints.Count - 2)
                {
                    nextLine = (IxtadorLine)KS.A(LineType);
                    JTD.A(nextLine, BPC.A(linePoints[linePoints.Count - 1]));
                    ITD.A(nextLine, BPC.A(linePoints[linePoints.Count - 2]));
                }

                if (nextLine != null)
                {
                    float angle2 = YKC.A(JS.A(nextLine), GS.A(nextLine));
                    float angle1 = YKC.A(JS.A(inputLine), GS.A(inputLine));
                    // Parallel and anti-parallel pairs both set the flag and linesAreParallel, so
                    // no trimming is attempted and the list stays empty.
                    if (XKC.A(angle2, angle1, 0.01f) || XKC.A(angle2 + Pi, angle1, 0.01f))
                    {
                        if (XKC.A(angle2, angle1, 0.01f))
                        {
                            //the lines run in the same direction
                            foundIntersection = true;
                        }
                        else
                        {
                            //the lines run in opposite directions
                            foundIntersection = true;
                        }
                        linesAreParallel = true;
                    }
                    if (!linesAreParallel)
                    {
                        // Non-parallel case: trimPolylineEndToLine overwrites foundIntersection
                        // with its own result.
                        outShape = trimPolylineEndToLine(nextLine, inputLine, polyline,
                            pointClosestToLine, arcRadius, guideLine, out foundIntersection);
                    }
                }
            }
            return outShape;
        }

        /// <summary>
        /// Fillets the rebuilt end segment against the input line through filletSegmentToLine. It
        /// then rebuilds the polyline without its picked end point, appending the trim point so the
        /// new polyline always ends at the cut. The output order is polyline, optional arc, then
        /// trimmedLine, so the pieces follow on from one another.
        /// </summary>
        private static List<IxtadorShape> trimPolylineEndToLine(IxtadorLine polylineSegment, IxtadorLine inputLine,
            IxtadorPolyline polyline, int index, float arcRadius, IxtadorLine guideLine,
            out bool foundIntersection)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();

            List<IxtadorPoint> linePoints = GKC.A(polyline);
            List<IxtadorPoint> pointsInNearLine = new List<IxtadorPoint>();
            IxtadorPoint intersectionPoint1 = null;
            IxtadorLine trimmedLine = null;
            IxtadorEllipticalArc cutoutArc = null;

            foundIntersection = filletSegmentToLine(polylineSegment, inputLine, arcRadius,
                out intersectionPoint1, out trimmedLine, out cutoutArc, guideLine);
            if (foundIntersection)
            {
                IxtadorPolyline outputPolyline1;
                // Example with P0…P3: index 0 gives P3, P2, P1 and the trim point; index 2
                // (Count−2) gives P0, P1, P2 and the trim point.
                if (index == 0)
                {
                    for (int k = linePoints.Count - 1; k > 0; k--)
                    {
                        pointsInNearLine.Add(BPC.A(linePoints[k]));
                    }
                    pointsInNearLine.Add(intersectionPoint1);
                }
                else if (index == linePoints.Count - 2)
                {
                    for (int k = 0; k < linePoints.Count - 1; k++)
                    {
                        pointsInNearLine.Add(BPC.A(linePoints[k]));
                    }
                    pointsInNearLine.Add(intersectionPoint1);
                }
                outputPolyline1 = (IxtadorPolyline)KS.A(PolylineType);
                HZD.A(outputPolyline1, pointsInNearLine);

                shapes.Add(outputPolyline1);
                // cutoutArc is null for a zero radius and is also dropped when CHC.A is exactly
                // zero; the polyline and trimmedLine are added either way.
                if (cutoutArc != null)
                {
                    if (CHC.A(cutoutArc) != 0f)
                    {
                        shapes.Add(cutoutArc);
                    }
                }
                // trimmedLine runs from the trim point to the kept end of the line.
                shapes.Add(trimmedLine);
            }
            return shapes;
        }

        /// <summary>
        /// Trims a polyline end segment against a line. intersectionPoint comes from HMF.A. The
        /// boundary line's surviving end is chosen by the guide, and either a sharp cut or a corner
        /// arc is built. segmentEnd receives the point where the polyline should now stop, and
        /// trimmedLine the remaining part of the boundary line. Any step that fails leaves every
        /// output null and returns false.
        /// </summary>
        private static bool filletSegmentToLine(IxtadorLine segment, IxtadorLine boundaryLine, float arcRadius,
            out IxtadorPoint segmentEnd, out IxtadorLine trimmedLine, out IxtadorEllipticalArc cutoutArc,
            IxtadorLine guideLine)
        {
            IxtadorPoint lineStart = null;
            segmentEnd = null;
            cutoutArc = null;
            trimmedLine = null;

            bool foundIntersection = false;
            IxtadorPoint intersectionPoint = HMF.A(segment, boundaryLine);
            // intersectionPoint must have a BKC.A value below 1 against the segment's JS.A and
            // GS.A points; no lower bound is applied here.
            if (BKC.A(intersectionPoint, JS.A(segment), GS.A(segment)) < 1f)
            {
                IxtadorPoint segmentPoint;
                IxtadorPoint closestBoundaryPoint;
                IxtadorPoint farthestBoundaryPoint;

                segmentPoint = GS.A(segment);
                float theta1 = YKC.A(JS.A(boundaryLine), GS.A(boundaryLine));
                float pointOnLine = BKC.A(PYC.A(JS.A(boundaryLine), theta1, GS.A(guideLine)),
                    intersectionPoint, JS.A(boundaryLine));
                // Same kept-end rule as the line-to-line path, but the upper bound 1 is exclusive
                // here.
                if (pointOnLine > 0f && pointOnLine < 1f)
                {
                    closestBoundaryPoint = JS.A(boundaryLine);
                    farthestBoundaryPoint = GS.A(boundaryLine);
                }
                else
                {
                    closestBoundaryPoint = GS.A(boundaryLine);
                    farthestBoundaryPoint = JS.A(boundaryLine);
                }

                // Zero radius: the polyline stops at intersectionPoint, and trimmedLine runs from
                // intersectionPoint to the kept boundary end.
                if (arcRadius == 0f)
                {
                    segmentEnd = intersectionPoint;
                    trimmedLine = (IxtadorLine)KS.A(LineType);
                    JTD.A(trimmedLine, intersectionPoint);
                    ITD.A(trimmedLine, closestBoundaryPoint);
                    foundIntersection = true;
                }
                else
                {
                    // Non-zero radius: the segment's GS.A point and the kept boundary end are the
                    // legs. createFilletArc returns the arc, the tangent point on the segment
                    // (segmentEnd) and the one on the line (lineStart), from which trimmedLine
                    // starts.
                    IxtadorPoint center = findFilletCenter(segment, boundaryLine, arcRadius,
                        intersectionPoint, segmentPoint, closestBoundaryPoint, guideLine);
                    if (center != null)
                    {
                        cutoutArc = createFilletArc(segment, boundaryLine, closestBoundaryPoint,
                            farthestBoundaryPoint, arcRadius, center, out segmentEnd, out lineStart);
                        if (cutoutArc != null)
                        {
                            trimmedLine = (IxtadorLine)KS.A(LineType);
                            JTD.A(trimmedLine, lineStart);
                            ITD.A(trimmedLine, closestBoundaryPoint);
                            foundIntersection = true;
                        }
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Uses the same tangent-point construction as createFilletShapes. The first line is
        /// checked against its own JS.A and GS.A points, and the second against the far and kept
        /// ends the caller passes. On success it returns the corner arc and hands out both tangent
        /// points; otherwise it returns null with both tangent outputs null.
        /// </summary>
        private static IxtadorEllipticalArc createFilletArc(IxtadorLine firstLine, IxtadorLine secondLine,
            IxtadorPoint secondShort, IxtadorPoint secondLong, float arcRadius, IxtadorPoint center,
            out IxtadorPoint firstTangent, out IxtadorPoint secondTangent)
        {
            IxtadorEllipticalArc arc = null;
            firstTangent = null;
            secondTangent = null;

            float theta1 = YKC.A(JS.A(firstLine), GS.A(firstLine));
            float theta2 = YKC.A(JS.A(secondLine), GS.A(secondLine));
            IxtadorPoint firstLinePoint = PYC.A(JS.A(firstLine), theta1, center);
            IxtadorPoint secondLinePoint = PYC.A(JS.A(secondLine), theta2, center);
            float firstPosition = BKC.A(firstLinePoint, JS.A(firstLine), GS.A(firstLine));
            float secondPosition = BKC.A(secondLinePoint, secondLong, secondShort);

            if (!(firstPosition > 1f) && !(secondPosition > 1f))
            {
                arc = createCornerArc(center, firstLinePoint, secondLinePoint, arcRadius);
                firstTangent = firstLinePoint;
                secondTangent = secondLinePoint;
            }
            return arc;
        }

        /// <summary>
        /// Dispatches a polyline being trimmed on the XR.A kind of the other shape. A line is
        /// handled only when the polyline's FKC.A is false, reusing the line-to-polyline path with
        /// clickPoint in the initialPoint role. A polyline goes to the polyline-pair handler with
        /// both points. An arc goes to the arc handler with clickPoint and the guide cast to
        /// IxtadorPolyline. Other kinds return an empty list.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorPolylineToIxtadorShape(IxtadorPolyline inputPolyline,
            IxtadorShape extraShape, IxtadorPoint clickPoint, IxtadorPoint initialPoint, float arcRadius,
            IxtadorShape guideShape, out bool foundIntersection)
        {
            foundIntersection = false;
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            switch (XR.A(extraShape))
            {
                case LineType:
                    {
                        IxtadorLine extraLine = (IxtadorLine)extraShape;
                        if (!FKC.A(inputPolyline))
                        {
                            shapes = trimIxtadorLineToIxtadorPolyline(extraLine, inputPolyline, arcRadius,
                                clickPoint, (IxtadorLine)guideShape, out foundIntersection);
                        }
                        break;
                    }

                case PolylineType:
                    {
                        IxtadorPolyline extraPolyline = (IxtadorPolyline)extraShape;
                        shapes = trimIxtadorPolylineToIxtadorPolyline(inputPolyline, extraPolyline, clickPoint,
                            initialPoint, arcRadius, (IxtadorLine)guideShape, out foundIntersection);
                        break;
                    }

                case ArcType:
                    {
                        shapes = trimIxtadorArcToIxtadorPolyline((IxtadorEllipticalArc)extraShape, inputPolyline,
                            clickPoint, arcRadius, (IxtadorPolyline)guideShape, out foundIntersection);
                        break;
                    }
            }
            return shapes;
        }

        /// <summary>
        /// When both arguments are the same object, the corner between two picked segments of that
        /// polyline is rounded, using the open or FKC.A variant. For two different polylines both
        /// must report FKC.A false. The input's segment nearest clickPoint must be its first or
        /// last, and trimPolylineEndToPolyline pairs it with the boundary's end segment nearest
        /// initialPoint. Its result code decides the output.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorPolylineToIxtadorPolyline(IxtadorPolyline inputPolyline,
            IxtadorPolyline boundaryPolyline, IxtadorPoint clickPoint, IxtadorPoint initialPoint, float arcRadius,
            IxtadorLine guideLine, out bool foundIntersection)
        {
            foundIntersection = false;
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            List<IxtadorPoint> linePoints = GKC.A(inputPolyline);
            int index = 0;
            IxtadorPolyline outPolyline1 = null;
            IxtadorPolyline outPolyline2 = null;
            IxtadorEllipticalArc cutoutArc = null;
            int trimResult = -1;

            // Only the very same polyline object on both sides counts as rounding one of its own
            // corners; clickPoint and initialPoint then pick the two segments that meet.
            if (ReferenceEquals(inputPolyline, boundaryPolyline))
            {
                if (!FKC.A(inputPolyline))
                {
                    shapes = filletOpenPolylineCorner(inputPolyline, clickPoint, initialPoint,
                        arcRadius, guideLine, out foundIntersection);
                }
                else
                {
                    shapes = filletClosedPolylineCorner(inputPolyline, clickPoint, initialPoint,
                        arcRadius, guideLine, out foundIntersection);
                }
            }
            else if (!FKC.A(inputPolyline))
            {
                if (!FKC.A(boundaryPolyline))
                {
                    // TrimToShape sends open two-point polylines down the line path, so any count
                    // that passes here is at least three, and at most one of the two end branches
                    // below runs.
                    if (linePoints.Count > 1)
                    {
                        int pointClosestToLine = findPointClosestToLine(inputPolyline, clickPoint);
                        IxtadorLine segment = (IxtadorLine)KS.A(LineType);
                        if (pointClosestToLine == 0)
                        {
                            JTD.A(segment, BPC.A(linePoints[0]));
                            ITD.A(segment, BPC.A(linePoints[1]));
                            index = 0;
                            trimResult = trimPolylineEndToPolyline(segment, inputPolyline,
                                boundaryPolyline, initialPoint, arcRadius, guideLine, index,
                                out outPolyline1, out outPolyline2, out cutoutArc);
                        }
                        if (pointClosestToLine == linePoints.Count - 2)
                        {
                            JTD.A(segment, BPC.A(linePoints[linePoints.Count - 1]));
                            ITD.A(segment, BPC.A(linePoints[linePoints.Count - 2]));
                            index = linePoints.Count - 2;
                            trimResult = trimPolylineEndToPolyline(segment, inputPolyline,
                                boundaryPolyline, initialPoint, arcRadius, guideLine, index,
                                out outPolyline1, out outPolyline2, out cutoutArc);
                        }
                    }
                    // foundIntersection is still false at this point, so only a result of 1 adds
                    // shapes: polyline, optional arc, polyline. The next test then sets the flag
                    // for results 0 and 1, so 0 reports success with an empty list.
                    if (foundIntersection || trimResult == 1)
                    {
                        shapes.Add(outPolyline1);
                        if (cutoutArc != null)
                        {
                            if (CHC.A(cutoutArc) != 0f)
                            {
                                shapes.Add(cutoutArc);
                            }
                        }
                        shapes.Add(outPolyline2);
                    }
                    if (trimResult >= 0)
                    {
                        foundIntersection = true;
                    }
                }
            }
            return shapes;
        }

        /// <summary>
        /// firstPoint and secondPoint each pick their nearest segment, and the corner is rounded
        /// only when those segments are neighbours, in either order. Both segments are rebuilt to
        /// end at the shared vertex. On success the polyline splits in two: points up to the lower
        /// segment's start plus the first tangent point, then the second tangent point followed by
        /// the remaining points. The output order is first polyline, optional arc, second polyline.
        /// </summary>
        private static List<IxtadorShape> filletOpenPolylineCorner(IxtadorPolyline polyline, IxtadorPoint firstPoint,
            IxtadorPoint secondPoint, float arcRadius, IxtadorLine guideLine, out bool foundIntersection)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            int firstIndex;
            int secondIndex;
            IxtadorLine firstSegment = (IxtadorLine)KS.A(LineType);
            IxtadorLine secondSegment = (IxtadorLine)KS.A(LineType);
            IxtadorPoint firstEnd;
            IxtadorPoint secondStart;
            IxtadorEllipticalArc cutoutArc = null;
            List<IxtadorPoint> linePoints = GKC.A(polyline);
            List<IxtadorPoint> outPoints = new List<IxtadorPoint>();
            List<IxtadorPoint> outPoints2 = new List<IxtadorPoint>();
            IxtadorPolyline outPolyline1 = (IxtadorPolyline)KS.A(PolylineType);
            IxtadorPolyline outPolyline2 = (IxtadorPolyline)KS.A(PolylineType);

            firstIndex = findPointClosestToLine(polyline, firstPoint);
            secondIndex = findPointClosestToLine(polyline, secondPoint);
            firstEnd = null;
            foundIntersection = false;

            // Segments that are not neighbours, including the same segment picked twice, give an
            // empty list and false.
            if (firstIndex == secondIndex - 1 || firstIndex == secondIndex + 1)
            {
                if (firstIndex == secondIndex - 1)
                {
                    // Example with P0…P4, firstIndex 1 and secondIndex 2: firstSegment is P1 → P2
                    // and secondSegment P3 → P2, so both meet at P2.
                    JTD.A(firstSegment, BPC.A(linePoints[firstIndex]));
                    ITD.A(firstSegment, BPC.A(linePoints[firstIndex + 1]));
                    JTD.A(secondSegment, BPC.A(linePoints[secondIndex + 1]));
                    ITD.A(secondSegment, BPC.A(linePoints[secondIndex]));
                    foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius, guideLine,
                        out firstEnd, out secondStart, out cutoutArc);
                    if (foundIntersection)
                    {
                        // Continuing the example: the first output is P0, P1, firstEnd and the
                        // second is secondStart, P3, P4. With zero radius both ends are
                        // intersectionPoint.
                        for (int i = 0; i <= firstIndex; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        outPoints.Add(BPC.A(firstEnd));
                        outPoints2.Add(BPC.A(secondStart));
                        for (int i = secondIndex + 1; i < linePoints.Count; i++)
                        {
                            outPoints2.Add(BPC.A(linePoints[i]));
                        }
                    }
                }
                else if (firstIndex == secondIndex + 1)
                {
                    JTD.A(firstSegment, BPC.A(linePoints[secondIndex]));
                    ITD.A(firstSegment, BPC.A(linePoints[secondIndex + 1]));
                    JTD.A(secondSegment, BPC.A(linePoints[firstIndex + 1]));
                    ITD.A(secondSegment, BPC.A(linePoints[firstIndex]));
                    foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius, guideLine,
                        out firstEnd, out secondStart, out cutoutArc);
                    if (foundIntersection)
                    {
                        for (int i = 0; i <= secondIndex; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        outPoints.Add(BPC.A(firstEnd));
                        outPoints2.Add(BPC.A(secondStart));
                        for (int i = firstIndex + 1; i < linePoints.Count; i++)
                        {
                            outPoints2.Add(BPC.A(linePoints[i]));
                        }
                    }
                }

                if (foundIntersection)
                {
                    HZD.A(outPolyline1, outPoints);
                    HZD.A(outPolyline2, outPoints2);
                    shapes.Add(outPolyline1);
                    if (cutoutArc != null)
                    {
                        if (CHC.A(cutoutArc) != 0f)
                        {
                            shapes.Add(cutoutArc);
                        }
                    }
                    shapes.Add(outPolyline2);
                }
            }
            return shapes;
        }

        /// <summary>
        /// Rounds one corner of a polyline whose FKC.A is true and reopens it there. The result is
        /// a single polyline that starts at the second tangent point, runs once around the
        /// remaining points and ends at the first tangent point. The picked segments must be
        /// neighbours; the last segment and segment 0 also count as neighbours, meeting at point 0.
        /// </summary>
        private static List<IxtadorShape> filletClosedPolylineCorner(IxtadorPolyline polyline, IxtadorPoint firstPoint,
            IxtadorPoint secondPoint, float arcRadius, IxtadorLine guideLine, out bool foundIntersection)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorLine firstSegment = (IxtadorLine)KS.A(LineType);
            IxtadorLine secondSegment = (IxtadorLine)KS.A(LineType);
            IxtadorPoint firstEnd;
            IxtadorPoint secondStart;
            IxtadorEllipticalArc cutoutArc = null;
            List<IxtadorPoint> linePoints = GKC.A(polyline);
            List<IxtadorPoint> outPoints = new List<IxtadorPoint>();
            IxtadorPolyline outPolyline = (IxtadorPolyline)KS.A(PolylineType);
            int firstIndex = findPointClosestToLine(polyline, firstPoint);
            int secondIndex = findPointClosestToLine(polyline, secondPoint);
            int lastIndex = linePoints.Count - 1;
            firstEnd = null;
            foundIntersection = false;

            // This wrap case is checked first. Example with 4 points and segments 0 and 3:
            // firstSegment is P3 → P0, secondSegment P1 → P0, and the output is secondStart, P1,
            // P2, P3, firstEnd.
            if ((firstIndex == 0 && secondIndex == lastIndex) || (secondIndex == 0 && firstIndex == lastIndex))
            {
                if (firstIndex == 0 && secondIndex == lastIndex)
                {
                    JTD.A(firstSegment, BPC.A(linePoints[secondIndex]));
                    ITD.A(firstSegment, BPC.A(linePoints[0]));
                    JTD.A(secondSegment, BPC.A(linePoints[firstIndex + 1]));
                    ITD.A(secondSegment, BPC.A(linePoints[firstIndex]));
                    foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius, guideLine,
                        out firstEnd, out secondStart, out cutoutArc);
                    if (foundIntersection)
                    {
                        outPoints.Add(BPC.A(secondStart));
                        for (int i = firstIndex + 1; i <= secondIndex; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        outPoints.Add(BPC.A(firstEnd));
                    }
                }
                else if (secondIndex == 0 && firstIndex == lastIndex)
                {
                    JTD.A(firstSegment, BPC.A(linePoints[firstIndex]));
                    ITD.A(firstSegment, BPC.A(linePoints[0]));
                    JTD.A(secondSegment, BPC.A(linePoints[secondIndex + 1]));
                    ITD.A(secondSegment, BPC.A(linePoints[secondIndex]));
                    foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius, guideLine,
                        out firstEnd, out secondStart, out cutoutArc);
                    if (foundIntersection)
                    {
                        outPoints.Add(BPC.A(secondStart));
                        for (int i = secondIndex + 1; i <= firstIndex; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        outPoints.Add(BPC.A(firstEnd));
                    }
                }
            }
            else if (firstIndex == secondIndex - 1 || firstIndex == secondIndex + 1)
            {
                if (firstIndex == secondIndex - 1)
                {
                    JTD.A(firstSegment, BPC.A(linePoints[firstIndex]));
                    ITD.A(firstSegment, BPC.A(linePoints[firstIndex + 1]));
                    // The modulo lets the segment after the vertex wrap to point 0: for 4 points
                    // and segments 2 and 3, secondSegment runs P0 → P3.
                    JTD.A(secondSegment, BPC.A(linePoints[(secondIndex + 1) % linePoints.Count]));
                    ITD.A(secondSegment, BPC.A(linePoints[secondIndex]));
                    foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius, guideLine,
                        out firstEnd, out secondStart, out cutoutArc);
                    if (foundIntersection)
                    {
                        // Example with 4 points and segments 1 and 2 (corner at P2): the output is
                        // secondStart, P3, P0, P1, firstEnd.
                        outPoints.Add(BPC.A(secondStart));
                        for (int i = secondIndex + 1; i < linePoints.Count; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        for (int i = 0; i <= firstIndex; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        outPoints.Add(BPC.A(firstEnd));
                    }
                }
                else if (firstIndex == secondIndex + 1)
                {
                    JTD.A(firstSegment, BPC.A(linePoints[secondIndex]));
                    ITD.A(firstSegment, BPC.A(linePoints[secondIndex + 1]));
                    JTD.A(secondSegment, BPC.A(linePoints[(firstIndex + 1) % linePoints.Count]));
                    ITD.A(secondSegment, BPC.A(linePoints[firstIndex]));
                    foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius, guideLine,
                        out firstEnd, out secondStart, out cutoutArc);
                    if (foundIntersection)
                    {
                        outPoints.Add(BPC.A(secondStart));
                        for (int i = firstIndex + 1; i < linePoints.Count; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        for (int i = 0; i <= secondIndex; i++)
                        {
                            outPoints.Add(BPC.A(linePoints[i]));
                        }
                        outPoints.Add(BPC.A(firstEnd));
                    }
                }
            }

            // The reopened polyline gets PBE.A with false before it is listed, and cutoutArc is
            // added after it.
            if (foundIntersection)
            {
                HZD.A(outPolyline, outPoints);
                PBE.A(outPolyline, false);
                shapes.Add(outPolyline);
                shapes.Add(cutoutArc);
            }
            return shapes;
        }

        /// <summary>
        /// Rounds the corner where two segments meet. intersectionPoint from HMF.A must be
        /// non-null. With zero radius both outputs are intersectionPoint and no arc is built.
        /// Otherwise the guide line chooses the center, and createFilletArc supplies the arc and
        /// both tangent points; the flag is true only when that arc exists.
        /// </summary>
        private static bool filletSegments(IxtadorLine firstSegment, IxtadorLine secondSegment, float arcRadius,
            IxtadorLine guideLine, out IxtadorPoint firstEnd, out IxtadorPoint secondStart,
            out IxtadorEllipticalArc cutoutArc)
        {
            firstEnd = null;
            cutoutArc = null;
            secondStart = null;
            bool foundIntersection = false;

            IxtadorPoint intersectionPoint = HMF.A(firstSegment, secondSegment);
            if (intersectionPoint != null)
            {
                float firstPosition = BKC.A(intersectionPoint, JS.A(firstSegment), GS.A(firstSegment));
                float secondPosition = BKC.A(intersectionPoint, JS.A(secondSegment), GS.A(secondSegment));
                // Each segment allows intersectionPoint a BKC.A value up to 0.0001 past 1; there
                // is no lower bound.
                if (firstPosition <= 1.0001 && secondPosition <= 1.0001)
                {
                    IxtadorPoint firstPoint = JS.A(firstSegment);
                    IxtadorPoint secondShort = JS.A(secondSegment);
                    IxtadorPoint secondLong = GS.A(secondSegment);

                    if (arcRadius == 0f)
                    {
                        secondStart = intersectionPoint;
                        firstEnd = intersectionPoint;
                        foundIntersection = true;
                    }
                    else
                    {
                        // The JS.A points of both segments are the legs for findFilletCenter, and
                        // the second segment's JS.A and GS.A points go to createFilletArc as its
                        // kept and far ends.
                        IxtadorPoint center = findFilletCenter(firstSegment, secondSegment, arcRadius,
                            intersectionPoint, firstPoint, secondShort, guideLine);
                        if (center != null)
                        {
                            cutoutArc = createFilletArc(firstSegment, secondSegment, secondShort, secondLong,
                                arcRadius, center, out firstEnd, out secondStart);
                            if (cutoutArc != null)
                            {
                                foundIntersection = true;
                            }
                        }
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Fillets the input polyline's end segment against an end segment of a second polyline and
        /// splits both. Returns −1 when nothing applies, 0 when the two segments' YKC.A values are
        /// equal within 0.01, and 1 once splitPolylines has built both outputs. cutoutArc is
        /// whatever filletSegmentEnds produced, even when the result stays −1.
        /// </summary>
        private static int trimPolylineEndToPolyline(IxtadorLine inputSegment, IxtadorPolyline inputPolyline,
            IxtadorPolyline boundaryPolyline, IxtadorPoint initialPoint, float arcRadius, IxtadorLine guideLine,
            int inputIndex, out IxtadorPolyline outPolyline1, out IxtadorPolyline outPolyline2,
            out IxtadorEllipticalArc cutoutArc)
        {
            List<IxtadorPoint> boundaryPoints = GKC.A(boundaryPolyline);
            int boundaryIndex = 0;
            cutoutArc = null;
            outPolyline1 = null;
            outPolyline2 = null;
            IxtadorPoint inputEnd;
            IxtadorPoint boundaryEnd;
            int result = -1;
            IxtadorLine boundarySegment = (IxtadorLine)KS.A(LineType);

            if (boundaryPoints.Count > 1)
            {
                // The boundary end segment is the one nearest initialPoint and must be segment 0
                // or the last. It is rebuilt from the outer end inward, B0 → B1 or B(n−1) →
                // B(n−2).
                int pointClosestToLine = findPointClosestToLine(boundaryPolyline, initialPoint);
                if (pointClosestToLine == 0)
                {
                    JTD.A(boundarySegment, BPC.A(boundaryPoints[0]));
                    ITD.A(boundarySegment, BPC.A(boundaryPoints[1]));
                    boundaryIndex = 0;
                    float inputAngle = YKC.A(JS.A(inputSegment), GS.A(inputSegment));
                    float boundaryAngle = YKC.A(JS.A(boundarySegment), GS.A(boundarySegment));
                    if (XKC.A(inputAngle, boundaryAngle, 0.01f))
                    {
                        result = 0;
                    }
                    else if (filletSegmentEnds(inputSegment, boundarySegment, arcRadius, guideLine,
                        out inputEnd, out boundaryEnd, out cutoutArc))
                    {
                        // pointsAligned compares YKC.A from each segment's JS.A point to its GS.A
                        // point with YKC.A from the new end to that same GS.A point. Both pairs
                        // must agree within 0.1; otherwise no split happens and the result stays
                        // −1.
                        bool inputAligned = pointsAligned(JS.A(inputSegment), GS.A(inputSegment),
                            inputEnd, GS.A(inputSegment));
                        bool boundaryAligned = pointsAligned(JS.A(boundarySegment), GS.A(boundarySegment),
                            boundaryEnd, GS.A(boundarySegment));
                        if (inputAligned && boundaryAligned)
                        {
                            // A null boundaryEnd falls back to inputEnd, so the boundary polyline
                            // still gets an end point.
                            if (boundaryEnd == null)
                            {
                                splitPolylines(inputPolyline, boundaryPolyline, inputEnd, inputEnd,
                                    inputIndex, boundaryIndex, out outPolyline1, out outPolyline2);
                            }
                            else
                            {
                                splitPolylines(inputPolyline, boundaryPolyline, inputEnd, boundaryEnd,
                                    inputIndex, boundaryIndex, out outPolyline1, out outPolyline2);
                            }
                            result = 1;
                        }
                    }
                }
                // This is a separate if: for a two-point boundary, where 0 equals Count−2, both
                // blocks run. The second rebuilds the segment from the other end and replaces the
                // first block's result and outputs.
                if (pointClosestToLine == boundaryPoints.Count - 2)
                {
                    JTD.A(boundarySegment, BPC.A(boundaryPoints[boundaryPoints.Count - 1]));
                    ITD.A(boundarySegment, BPC.A(boundaryPoints[boundaryPoints.Count - 2]));
                    boundaryIndex = boundaryPoints.Count - 2;
                    float inputAngle = YKC.A(JS.A(inputSegment), GS.A(inputSegment));
                    float boundaryAngle = YKC.A(JS.A(boundarySegment), GS.A(boundarySegment));
                    if (XKC.A(inputAngle, boundaryAngle, 0.01f))
                    {
                        result = 0;
                    }
                    else if (filletSegmentEnds(inputSegment, boundarySegment, arcRadius, guideLine,
                        out inputEnd, out boundaryEnd, out cutoutArc))
                    {
                        bool inputAligned = pointsAligned(JS.A(inputSegment), GS.A(inputSegment),
                            inputEnd, GS.A(inputSegment));
                        bool boundaryAligned = pointsAligned(JS.A(boundarySegment), GS.A(boundarySegment),
                            boundaryEnd, GS.A(boundarySegment));
                        if (inputAligned && boundaryAligned)
                        {
                            if (boundaryEnd == null)
                            {
                                splitPolylines(inputPolyline, boundaryPolyline, inputEnd, inputEnd,
                                    inputIndex, boundaryIndex, out outPolyline1, out outPolyline2);
                            }
                            else
                            {
                                splitPolylines(inputPolyline, boundaryPolyline, inputEnd, boundaryEnd,
                                    inputIndex, boundaryIndex, out outPolyline1, out outPolyline2);
                            }
                            result = 1;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like filletSegments, but for segments whose usable ends are their GS.A points.
        /// intersectionPoint must have a BKC.A value of at most 1 on each segment, with no extra
        /// tolerance. The GS.A points are the legs for findFilletCenter, and createFilletArc
        /// receives the second segment's GS.A point as the kept end and its JS.A point as the far
        /// one. Zero radius returns intersectionPoint for both ends.
        /// </summary>
        private static bool filletSegmentEnds(IxtadorLine firstSegment, IxtadorLine secondSegment, float arcRadius,
            IxtadorLine guideLine, out IxtadorPoint firstEnd, out IxtadorPoint secondEnd,
            out IxtadorEllipticalArc cutoutArc)
        {
            firstEnd = null;
            cutoutArc = null;
            secondEnd = null;
            bool foundIntersection = false;

            IxtadorPoint intersectionPoint = HMF.A(firstSegment, secondSegment);
            float firstPosition = BKC.A(intersectionPoint, JS.A(firstSegment), GS.A(firstSegment));
            float secondPosition = BKC.A(intersectionPoint, JS.A(secondSegment), GS.A(secondSegment));
            if (firstPosition <= 1f && secondPosition <= 1f)
            {
                IxtadorPoint firstPoint = GS.A(firstSegment);
                IxtadorPoint secondShort = GS.A(secondSegment);
                IxtadorPoint secondLong = JS.A(secondSegment);

                if (arcRadius == 0f)
                {
                    secondEnd = intersectionPoint;
                    firstEnd = intersectionPoint;
                    foundIntersection = true;
                }
                else
                {
                    IxtadorPoint center = findFilletCenter(firstSegment, secondSegment, arcRadius,
                        intersectionPoint, firstPoint, secondShort, guideLine);
                    if (center != null)
                    {
                        cutoutArc = createFilletArc(firstSegment, secondSegment, secondShort, secondLong,
                            arcRadius, center, out firstEnd, out secondEnd);
                        if (cutoutArc != null)
                        {
                            foundIntersection = true;
                        }
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Rebuilds both polylines with their picked end replaced by the new end point. Indexes
        /// other than 0 and Count−2 leave that polyline's point list empty. polylineEnd and
        /// boundaryEnd are placed in the lists without BPC.A, while every original point goes
        /// through it.
        /// </summary>
        private static void splitPolylines(IxtadorPolyline polyline, IxtadorPolyline polylineBoundary,
            IxtadorPoint polylineEnd, IxtadorPoint boundaryEnd, int index1, int index2,
            out IxtadorPolyline outPolyline, out IxtadorPolyline outPolyline2)
        {
            List<IxtadorPoint> linePoints = GKC.A(polyline);
            List<IxtadorPoint> linePoints2 = GKC.A(polylineBoundary);
            List<IxtadorPoint> outPoints = new List<IxtadorPoint>();
            List<IxtadorPoint> outPoints2 = new List<IxtadorPoint>();

            outPolyline = (IxtadorPolyline)KS.A(PolylineType);
            outPolyline2 = (IxtadorPolyline)KS.A(PolylineType);

            // Example with input P0…P3: index1 0 gives P3, P2, P1, polylineEnd, and index1 2 gives
            // P0, P1, P2, polylineEnd, so the cut is always last.
            if (index1 == 0)
            {
                for (int i = linePoints.Count - 1; i > 0; i--)
                {
                    outPoints.Add(BPC.A(linePoints[i]));
                }
                outPoints.Add(polylineEnd);
            }
            else if (index1 == linePoints.Count - 2)
            {
                for (int i = 0; i < linePoints.Count - 1; i++)
                {
                    outPoints.Add(BPC.A(linePoints[i]));
                }
                outPoints.Add(polylineEnd);
            }

            // The boundary list starts with boundaryEnd. For B0…B3, index2 0 gives boundaryEnd,
            // B1, B2, B3 and index2 2 gives boundaryEnd, B2, B1, B0. outPolyline thus ends at its
            // cut and outPolyline2 starts at its own, with the arc fitting between them in the
            // caller's list.
            if (index2 == 0)
            {
                outPoints2.Add(boundaryEnd);
                for (int i = 1; i < linePoints2.Count; i++)
                {
                    outPoints2.Add(BPC.A(linePoints2[i]));
                }
            }
            else if (index2 == linePoints2.Count - 2)
            {
                outPoints2.Add(boundaryEnd);
                for (int i = linePoints2.Count - 2; i >= 0; i--)
                {
                    outPoints2.Add(BPC.A(linePoints2[i]));
                }
            }

            HZD.A(outPolyline, outPoints);
            HZD.A(outPolyline2, outPoints2);
        }

        /// <summary>
        /// Handles an arc being trimmed against another shape, dispatching on the other shape's
        /// XR.A kind. A line goes to the arc-to-line path. A polyline whose FKC.A is false becomes
        /// a temporary line when it has exactly two points and otherwise goes to the
        /// arc-to-polyline path. An arc goes to the arc-pair path. A polyline with FKC.A true, or
        /// any other kind, yields an empty list.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorArcToIxtadorShape(IxtadorEllipticalArc extraArc, IxtadorShape shape,
            IxtadorPoint clickPoint, float arcRadius, IxtadorPolyline guidePolyline, out bool foundIntersection)
        {
            foundIntersection = false;
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            switch (XR.A(shape))
            {
                case LineType:
                    {
                        IxtadorLine inputLine = (IxtadorLine)shape;
                        shapes = trimIxtadorArcToIxtadorLine(extraArc, inputLine, arcRadius, guidePolyline,
                            out foundIntersection);
                        break;
                    }
                case PolylineType:
                    {
                        IxtadorPolyline polyline2Boundary = (IxtadorPolyline)shape;
                        if (!FKC.A(polyline2Boundary))
                        {
                            // The temporary line gets MM.A from points 0 and 1 onto its JS.A and
                            // GS.A points, so its end order follows the polyline's.
                            if (GKC.A(polyline2Boundary).Count == 2)
                            {
                                IxtadorLine tempLine = (IxtadorLine)KS.A(LineType);
                                MM.A(JS.A(tempLine), GKC.A(polyline2Boundary)[0]);
                                MM.A(GS.A(tempLine), GKC.A(polyline2Boundary)[1]);
                                shapes = trimIxtadorArcToIxtadorLine(extraArc, tempLine, arcRadius, guidePolyline,
                                    out foundIntersection);
                            }
                            else
                            {
                                shapes = trimIxtadorArcToIxtadorPolyline(extraArc, polyline2Boundary, clickPoint,
                                    arcRadius, guidePolyline, out foundIntersection);
                            }
                        }
                        break;
                    }
                case ArcType:
                    {
                        IxtadorEllipticalArc inputArc = (IxtadorEllipticalArc)shape;
                        shapes = trimIxtadorArcToIxtadorArc(extraArc, inputArc, arcRadius, guidePolyline,
                            out foundIntersection);
                        break;
                    }
            }
            return shapes;
        }

        /// <summary>
        /// filletArcToLine fills outArc1 with the trimmed arc, outArc2 with the new track arc, and
        /// the two kept ends of the line. The output lists whichever arcs exist, then a line from
        /// LKC.A(inputLine) whose JS.A and GS.A points get those ends through MM.A. The guide null
        /// test only guards this assembly.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorArcToIxtadorLine(IxtadorEllipticalArc arcBoundary, IxtadorLine inputLine,
            float arcRadius, IxtadorPolyline guidePolyline, out bool foundIntersection)
        {
            List<IxtadorShape> outShape = new List<IxtadorShape>();
            IxtadorEllipticalArc outArc1;
            IxtadorEllipticalArc outArc2;
            IxtadorPoint intersectionNextToArc1;
            IxtadorPoint intersectionNextToArc2;

            foundIntersection = filletArcToLine(arcBoundary, inputLine, arcRadius, guidePolyline,
                out outArc1, out outArc2, out intersectionNextToArc1, out intersectionNextToArc2);

            if (guidePolyline != null)
            {
                if (outArc1 != null)
                {
                    outShape.Add(outArc1);
                }
                if (outArc2 != null)
                {
                    outShape.Add(outArc2);
                }

                // Without both ends no line piece is added, though any arcs already added stay in
                // the list.
                if (intersectionNextToArc1 != null && intersectionNextToArc2 != null)
                {
                    IxtadorLine line2 = (IxtadorLine)LKC.A(inputLine);
                    MM.A(JS.A(line2), intersectionNextToArc1);
                    MM.A(GS.A(line2), intersectionNextToArc2);
                    outShape.Add(line2);
                }
            }
            return outShape;
        }

        /// <summary>
        /// Trims the end segment of the polyline nearest clickPoint against an arc. Only segment 0
        /// or the last segment qualifies, rebuilt with MM.A from the polyline's outer end toward
        /// its neighbour. A middle segment yields an empty list and false.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorArcToIxtadorPolyline(IxtadorEllipticalArc arcBoundary,
            IxtadorPolyline polyline, IxtadorPoint clickPoint, float arcRadius, IxtadorPolyline guidePolyline,
            out bool foundIntersection)
        {
            IxtadorEllipticalArc outArc1;
            IxtadorEllipticalArc outArc2;
            IxtadorPoint lineStart;
            IxtadorPoint lineEnd;
            IxtadorLine nearLine = null;
            List<IxtadorShape> outShape = new List<IxtadorShape>();
            foundIntersection = false;

            int pointClosestToLine = findPointClosestToLine(polyline, clickPoint);
            List<IxtadorPoint> linePoints = GKC.A(polyline);
            // Example with P0…P4: segment 0 becomes P0 → P1 and segment 3 becomes P4 → P3.
            if (pointClosestToLine == 0)
            {
                nearLine = (IxtadorLine)KS.A(LineType);
                MM.A(JS.A(nearLine), linePoints[0]);
                MM.A(GS.A(nearLine), linePoints[1]);
            }
            else if (pointClosestToLine == linePoints.Count - 2)
            {
                nearLine = (IxtadorLine)KS.A(LineType);
                MM.A(JS.A(nearLine), linePoints[linePoints.Count - 1]);
                MM.A(GS.A(nearLine), linePoints[linePoints.Count - 2]);
            }

            if (nearLine != null)
            {
                foundIntersection = filletArcToLine(arcBoundary, nearLine, arcRadius, guidePolyline,
                    out outArc1, out outArc2, out lineStart, out lineEnd);
                if (foundIntersection && lineStart != null && lineEnd != null)
                {
                    // Shapes are built only when EKC.A matches lineEnd with the segment's GS.A
                    // point. pickLineEnd takes lineEnd from that point only in its towardsEnd
                    // case, so in the other case nothing is produced here, even though
                    // foundIntersection stays true.
                    if (EKC.A(lineEnd, GS.A(nearLine)))
                    {
                        if (outArc1 != null)
                        {
                            outShape.Add(outArc1);
                        }
                        if (outArc2 != null)
                        {
                            outShape.Add(outArc2);
                        }
                        // The polyline from LKC.A keeps all its points and only has point 0
                        // replaced by lineStart, after the reversal below for the last segment.
                        IxtadorPolyline outPolyline = (IxtadorPolyline)LKC.A(polyline);
                        if (pointClosestToLine == 0)
                        {
                            GKC.A(outPolyline)[0] = lineStart;
                        }
                        else if (pointClosestToLine == linePoints.Count - 2)
                        {
                            // For the last segment the copied point list is reversed first, so
                            // point 0 is still the picked end, which is replaced.
                            IHF.A(GKC.A(outPolyline));
                            GKC.A(outPolyline)[0] = lineStart;
                        }
                        outShape.Add(outPolyline);
                    }
                }
            }
            return outShape;
        }

        /// <summary>
        /// Returns the index of the start point of the segment with the smallest TWD.A value from
        /// point. Segment 0 is the starting best, and strict &lt; keeps the earliest on ties.
        /// Indices 0 and 1 are read first, so fewer than two points make the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static int findPointClosestToLine(IxtadorPolyline polyline, IxtadorPoint point)
        {
            float distance;
            int closestPointIndex;
            List<IxtadorPoint> linePoints = GKC.A(polyline);
            float minimumDistance = TWD.A(point, linePoints[0], linePoints[1]);
            closestPointIndex = 0;

            // When FKC.A is true the loop runs one step further, and the modulo wraps the last
            // segment back to point 0. Example: 4 points give segments 0–1, 1–2 and 2–3 (results
            // 0…2), plus 3–0 (result 3) when FKC.A is true.
            int numOfPoints = FKC.A(polyline) ? linePoints.Count + 1 : linePoints.Count;
            for (int i = 2; i < numOfPoints; i++)
            {
                distance = TWD.A(point, linePoints[(i - 1) % linePoints.Count],
                    linePoints[i % linePoints.Count]);
                if (distance < minimumDistance)
                {
                    minimumDistance = distance;
                    closestPointIndex = i - 1;
                }
            }
            return closestPointIndex;
        }

        /// <summary>
        /// Derives the two side flags from the guide polyline's point 1 and hands the work to
        /// filletArcToOffsetLine. A guide with fewer than two points returns false with all outputs
        /// null.
        /// </summary>
        private static bool filletArcToLine(IxtadorEllipticalArc arcBoundary, IxtadorLine inputLine, float arcRadius,
            IxtadorPolyline guidePolyline, out IxtadorEllipticalArc cutoutArc1, out IxtadorEllipticalArc cutoutArc2,
            out IxtadorPoint point1, out IxtadorPoint point2)
        {
            ArcLineSides sign = new ArcLineSides();
            cutoutArc2 = null;
            cutoutArc1 = null;
            point1 = null;
            point2 = null;
            bool foundIntersection = false;

            if (GKC.A(guidePolyline).Count >= 2)
            {
                float distanceToCenter = TIB.A(YXC.A(GKC.A(guidePolyline)[1], QJC.A(arcBoundary)));
                double side = GZD.A(inputLine, GKC.A(guidePolyline)[1]);
                // Outside is true when distanceToCenter, the TIB.A of YXC.A over the guide's point
                // 1 and the arc's QJC.A point, exceeds the arc's SJC.A value; an equal value
                // counts as inside.
                if (distanceToCenter > SJC.A(arcBoundary))
                {
                    sign.Outside = true;
                }
                else
                {
                    sign.Outside = false;
                }

                // The four branches reduce to OffsetRight = (side ≥ 0) == (line's YKC.A value >
                // 0). For example, side −3 with a line value of 1.2 gives false, and side 0 with a
                // line value of −0.5 also gives false.
                if (side >= 0d)
                {
                    if (YKC.A(JS.A(inputLine), GS.A(inputLine)) > 0f)
                    {
                        sign.OffsetRight = true;
                    }
                    else
                    {
                        sign.OffsetRight = false;
                    }
                }
                else if (YKC.A(JS.A(inputLine), GS.A(inputLine)) > 0f)
                {
                    sign.OffsetRight = false;
                }
                else
                {
                    sign.OffsetRight = true;
                }

                foundIntersection = filletArcToOffsetLine(arcBoundary, inputLine, guidePolyline, sign,
                    arcRadius, out cutoutArc1, out cutoutArc2, out point1, out point2);
            }
            return foundIntersection;
        }

        /// <summary>
        /// Offsets both shapes by arcRadius and takes a crossing of the offsets as the fillet
        /// center. The arc's LKC.A result becomes a full turn whose SJC.A value is raised or
        /// lowered by arcRadius. The line's LKC.A result is moved sideways by arcRadius. The chosen
        /// center then goes to the outside or inside builder.
        /// </summary>
        private static bool filletArcToOffsetLine(IxtadorEllipticalArc arcBoundary, IxtadorLine inputLine,
            IxtadorPolyline guidePolyline, ArcLineSides sign, float arcRadius,
            out IxtadorEllipticalArc cutoutArc1, out IxtadorEllipticalArc cutoutArc2,
            out IxtadorPoint point1, out IxtadorPoint point2)
        {
            bool foundIntersection = false;
            cutoutArc2 = null;
            cutoutArc1 = null;
            point1 = null;
            point2 = null;

            float lineAngle = YKC.A(JS.A(inputLine), GS.A(inputLine));
            IxtadorEllipticalArc offsetArc = (IxtadorEllipticalArc)LKC.A(arcBoundary);
            IxtadorLine offsetLine = (IxtadorLine)LKC.A(inputLine);
            // Start 0, extent TwoPi and CircleManipulator make the offset a full turn;
            // intersectArcWithLine reads only its SJC.A, RJC.A, QJC.A and IKC.A values.
            WSD.A(offsetArc, 0f);
            VSD.A(offsetArc, TwoPi);
            VUD.A(offsetArc, RSD.A(CircleManipulator));
            // Example: an arc with SJC.A 10 and radius 2 gives an offset value of 12 when Outside
            // is set and 8 otherwise.
            if (sign.Outside)
            {
                YUD.A(offsetArc, SJC.A(arcBoundary) + arcRadius);
            }
            else
            {
                YUD.A(offsetArc, SJC.A(arcBoundary) - arcRadius);
            }

            // The IS.A values are the LK.A values shifted by ±arcRadius·sin(lineAngle), and the
            // FS.A values are the KK.A values shifted by ∓arcRadius·cos(lineAngle), a vector
            // perpendicular to (cos, sin) of lineAngle. Example: lineAngle 0 and radius 2 leave
            // the LK.A side alone and shift the KK.A side by −2 when OffsetRight is set, +2
            // otherwise.
            if (sign.OffsetRight)
            {
                IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(inputLine)) + arcRadius * Math.Sin(lineAngle)));
                IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(inputLine)) + arcRadius * Math.Sin(lineAngle)));
                FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(inputLine)) - arcRadius * Math.Cos(lineAngle)));
                FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(inputLine)) - arcRadius * Math.Cos(lineAngle)));
            }
            else
            {
                IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(inputLine)) - arcRadius * Math.Sin(lineAngle)));
                IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(inputLine)) - arcRadius * Math.Sin(lineAngle)));
                FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(inputLine)) + arcRadius * Math.Cos(lineAngle)));
                FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(inputLine)) + arcRadius * Math.Cos(lineAngle)));
            }

            List<IxtadorPoint> intersectionPoints = new List<IxtadorPoint>();
            intersectArcWithLine(offsetArc, offsetLine, intersectionPoints);

            if (intersectionPoints.Count > 0)
            {
                // Candidates are filtered by their BZD.A sign against DZD.A of the input line and
                // the arc's QJC.A point. The first whose value has the same strict sign as the
                // guide's point 0 becomes the center; if the guide point gives exactly 0, every
                // product is 0 and no center is chosen.
                LineEquation lineEquation = DZD.A(inputLine, QJC.A(arcBoundary));
                int pointOfInteresection = -1;
                double originalSign = BZD.A(lineEquation, GKC.A(guidePolyline)[0]);
                for (int counter = 0; counter < intersectionPoints.Count; counter++)
                {
                    if (BZD.A(lineEquation, intersectionPoints[counter]) * originalSign > 0d)
                    {
                        pointOfInteresection = counter;
                        break;
                    }
                }
                // Outside and inside arcs need different choices of which arc end survives and
                // which way the track arc runs, so the flag picks the builder; both fill the same
                // four outputs.
                if (pointOfInteresection >= 0)
                {
                    IxtadorPoint center = BPC.A(intersectionPoints[pointOfInteresection]);
                    if (sign.Outside)
                    {
                        foundIntersection = filletOutsideArcToLine(arcBoundary, inputLine, arcRadius, center,
                            out cutoutArc1, out cutoutArc2, out point1, out point2);
                    }
                    else
                    {
                        foundIntersection = filletInsideArcToLine(arcBoundary, inputLine, arcRadius, center,
                            out cutoutArc1, out cutoutArc2, out point1, out point2);
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Moves angle by whole turns into [limit, limit + 2π). The first loop steps down until it
        /// is at or below the limit, and the second steps up until it is at or above it. Example:
        /// angle 7 with limit 0 goes 7 → 0.717 → −5.566, then back up to 0.717. A value equal to
        /// limit is returned as is, and NaN fails both tests and comes back unchanged.
        /// </summary>
        private static float wrapAbove(float angle, float limit)
        {
            while (angle > limit)
            {
                angle -= TwoPi;
            }
            while (angle < limit)
            {
                angle += TwoPi;
            }
            return angle;
        }

        /// <summary>
        /// Counterpart of wrapAbove that lands in (limit − 2π, limit]. Example: angle −1 with limit
        /// 0 first rises to 5.283 and is then brought back down to −1; angle 0.5 with limit 0
        /// becomes 0.5 − 6.283 = −5.783.
        /// </summary>
        private static float wrapBelow(float angle, float limit)
        {
            while (angle < limit)
            {
                angle += TwoPi;
            }
            while (angle > limit)
            {
                angle -= TwoPi;
            }
            return angle;
        }

        // Signed sweep from the reference angle to the given angle, kept within half a turn
        private static float sweepBetween(float angle, float reference)
        {
            // Example: angle 5 with reference 0 stays 5 after wrapAbove, which is beyond Pi, so
            // wrapBelow turns it into −1.283 and that is the result; angle 1 with reference 0
            // returns 1 directly.
            angle = wrapAbove(angle, reference);
            float sweep = angle - reference;
            if (sweep > Pi || sweep < -Pi)
            {
                angle = wrapBelow(angle, reference);
                sweep = angle - reference;
            }
            return sweep;
        }

        /// <summary>
        /// arcStart adds FJC.A and IKC.A of the arc; arcEnd also adds CHC.A. The two differ by
        /// exactly CHC.A, so a negative CHC.A puts arcEnd below arcStart, which is why the builders
        /// choose between them by that sign.
        /// </summary>
        private static float arcStart(IxtadorEllipticalArc arc)
        {
            return FJC.A(arc) + IKC.A(arc);
        }

        private static float arcEnd(IxtadorEllipticalArc arc)
        {
            return FJC.A(arc) + CHC.A(arc) + IKC.A(arc);
        }

        /// <summary>
        /// Built from cos(angle) and −sin(angle) through PJC.A and JHF.A. The arc-to-line builders
        /// pass trackStart + sweep, the track arc's final value, and compare the result with the
        /// line's EJC.A value.
        /// </summary>
        private static float tangentDirection(float angle)
        {
            return (float)JHF.A(PJC.A(Math.Cos(angle), -Math.Sin(angle)));
        }

        /// <summary>
        /// Both tangent + Pi and tangent − Pi are tried, because which one lies near direction
        /// depends on the range the values come in. For tangent 2.5 the candidates are 5.64 and
        /// −0.64.
        /// </summary>
        private static bool isOpposite(float direction, float tangent, float tolerance)
        {
            return VIC.A(direction, tangent + Pi, tolerance) || VIC.A(direction, tangent - Pi, tolerance);
        }

        /// <summary>
        /// towardsEnd takes priority: when it is true the towardsStart case is never considered,
        /// even if position rules the first case out. A hit gives lineStart from the tangent point
        /// and lineEnd from the line's GS.A point (towardsEnd, position below 1) or its JS.A point
        /// (towardsStart, position above 0).
        /// </summary>
        private static bool pickLineEnd(bool towardsEnd, bool towardsStart, float position,
            IxtadorPoint tangentPoint, IxtadorLine line, out IxtadorPoint lineStart, out IxtadorPoint lineEnd)
        {
            lineStart = null;
            lineEnd = null;
            if (towardsEnd)
            {
                if (position < 1f)
                {
                    lineStart = BPC.A(tangentPoint);
                    lineEnd = BPC.A(GS.A(line));
                    return true;
                }
            }
            else if (towardsStart && position > 0f)
            {
                lineStart = BPC.A(tangentPoint);
                lineEnd = BPC.A(JS.A(line));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts from LKC.A of the original arc, then sets WUD.A to 0, WSD.A to startAngle and
        /// VSD.A to extent. Callers pass endAngle − startAngle, so the extent can be negative and
        /// keeps its sign.
        /// </summary>
        private static IxtadorEllipticalArc createTrimmedArc(IxtadorEllipticalArc arc, float startAngle, float extent)
        {
            IxtadorEllipticalArc trimmedArc = (IxtadorEllipticalArc)LKC.A(arc);
            WUD.A(trimmedArc, 0f);
            WSD.A(trimmedArc, startAngle);
            VSD.A(trimmedArc, extent);
            return trimmedArc;
        }

        /// <summary>
        /// Sets ArcManipulator, applies MM.A from center onto its QJC.A point, and sets XUD.A to 1,
        /// YUD.A to TIB.A(arcRadius), WSD.A to trackStart and VSD.A to sweep.
        /// </summary>
        private static IxtadorEllipticalArc createTrackArc(IxtadorPoint center, float arcRadius, float startAngle,
            float sweep)
        {
            IxtadorEllipticalArc trackArc = (IxtadorEllipticalArc)KS.A(ArcType);
            VUD.A(trackArc, RSD.A(ArcManipulator));
            MM.A(QJC.A(trackArc), center);
            XUD.A(trackArc, 1f);
            YUD.A(trackArc, (float)TIB.A(arcRadius));
            WSD.A(trackArc, startAngle);
            VSD.A(trackArc, sweep);
            return trackArc;
        }

        /// <summary>
        /// Builds the trimmed arc and track arc for a line rounded against the outer side of an
        /// arc. tangentPoint is the PYC.A point on the line for the center. trackStart is EJC.A of
        /// YKC.A from the center to the arc's QJC.A point. sweep, from sweepBetween, runs from
        /// trackStart to YKC.A from the center to tangentPoint, so its size never exceeds half a
        /// turn. endAngle, YKC.A from the arc's QJC.A point to the center, becomes the trimmed
        /// arc's new end.
        /// </summary>
        private static bool filletOutsideArcToLine(IxtadorEllipticalArc arc, IxtadorLine line, float arcRadius,
            IxtadorPoint center, out IxtadorEllipticalArc trimmedArc, out IxtadorEllipticalArc trackArc,
            out IxtadorPoint lineStart, out IxtadorPoint lineEnd)
        {
            float tolerance = 0.001f;
            bool foundIntersection = false;
            trackArc = null;
            trimmedArc = null;
            lineStart = null;
            lineEnd = null;

            float lineAngle = YKC.A(JS.A(line), GS.A(line));
            float endAngle = YKC.A(QJC.A(arc), center);
            IxtadorPoint tangentPoint = PYC.A(JS.A(line), lineAngle, center);
            float trackStart = EJC.A(YKC.A(center, QJC.A(arc)));
            float sweep = sweepBetween(YKC.A(center, tangentPoint), trackStart);
            // position is the BKC.A value of tangentPoint against the line's JS.A and GS.A points;
            // pickLineEnd uses it to reject a tangent point that lies beyond the end it would
            // keep.
            float position = BKC.A(tangentPoint, JS.A(line), GS.A(line));
            float direction = EJC.A(lineAngle);
            float startAngle = 0f;
            float tangent;

            // Four cases by the signs of CHC.A and sweep. CHC.A > 0 with sweep < 0 keeps arcStart
            // and wraps endAngle above it. CHC.A > 0 with sweep ≥ 0 keeps arcEnd and wraps below.
            // CHC.A ≤ 0 with sweep > 0 keeps arcStart and wraps below. Otherwise arcEnd is kept
            // with a wrap above. The line keeps its GS.A side when it runs along the tangent for a
            // positive sweep, or against it for a negative one. A zero sweep counts as positive
            // only when CHC.A > 0.
            if (CHC.A(arc) > 0f)
            {
                if (sweep < 0f)
                {
                    startAngle = EJC.A(arcStart(arc));
                    endAngle = wrapAbove(endAngle, startAngle);
                    tangent = tangentDirection(trackStart + sweep);
                    foundIntersection = pickLineEnd(isOpposite(direction, tangent, tolerance),
                        VIC.A(direction, tangent, tolerance), position, tangentPoint, line,
                        out lineStart, out lineEnd);
                }
                else
                {
                    startAngle = EJC.A(arcEnd(arc));
                    endAngle = wrapBelow(endAngle, startAngle);
                    tangent = tangentDirection(trackStart + sweep);
                    foundIntersection = pickLineEnd(VIC.A(direction, tangent, tolerance),
                        isOpposite(direction, tangent, tolerance), position, tangentPoint, line,
                        out lineStart, out lineEnd);
                }
            }
            else if (sweep > 0f)
            {
                startAngle = EJC.A(arcStart(arc));
                endAngle = wrapBelow(endAngle, startAngle);
                tangent = tangentDirection(trackStart + sweep);
                foundIntersection = pickLineEnd(VIC.A(direction, tangent, tolerance),
                    isOpposite(direction, tangent, tolerance), position, tangentPoint, line,
                    out lineStart, out lineEnd);
            }
            else
            {
                startAngle = EJC.A(arcEnd(arc));
                endAngle = wrapAbove(endAngle, startAngle);
                tangent = tangentDirection(trackStart + sweep);
                foundIntersection = pickLineEnd(isOpposite(direction, tangent, tolerance),
                    VIC.A(direction, tangent, tolerance), position, tangentPoint, line,
                    out lineStart, out lineEnd);
            }

            // Both arcs are built only on success: the trimmed arc spans startAngle to endAngle as
            // a signed extent, and the track arc starts at trackStart and runs by sweep.
            if (foundIntersection)
            {
                trimmedArc = createTrimmedArc(arc, startAngle, endAngle - startAngle);
                trackArc = createTrackArc(center, arcRadius, trackStart, sweep);
            }
            return foundIntersection;
        }

        /// <summary>
        /// Same construction as filletOutsideArcToLine for a line rounded against the inner side of
        /// an arc. trackStart uses YKC.A from the arc's QJC.A point to the center instead of the
        /// reverse, and each sweep-sign test in the case table is flipped.
        /// </summary>
        private static bool filletInsideArcToLine(IxtadorEllipticalArc arc, IxtadorLine line, float arcRadius,
            IxtadorPoint center, out IxtadorEllipticalArc trimmedArc, out IxtadorEllipticalArc trackArc,
            out IxtadorPoint lineStart, out IxtadorPoint lineEnd)
        {
            float tolerance = 0.001f;
            bool foundIntersection = false;
            trackArc = null;
            trimmedArc = null;
            lineStart = null;
            lineEnd = null;

            float lineAngle = YKC.A(JS.A(line), GS.A(line));
            float endAngle = YKC.A(QJC.A(arc), center);
            IxtadorPoint tangentPoint = PYC.A(JS.A(line), lineAngle, center);
            float trackStart = EJC.A(YKC.A(QJC.A(arc), center));
            float sweep = sweepBetween(YKC.A(center, tangentPoint), trackStart);
            float position = BKC.A(tangentPoint, JS.A(line), GS.A(line));
            float direction = EJC.A(lineAngle);
            float startAngle = 0f;
            float tangent;

            // Inside table: CHC.A > 0 with sweep > 0 keeps arcStart, wraps above and keeps the
            // line's GS.A side when the line runs along the tangent. CHC.A > 0 otherwise keeps
            // arcEnd, wraps below and wants the line against the tangent. CHC.A ≤ 0 with sweep < 0
            // keeps arcStart, wraps below and wants it against. The rest keep arcEnd, wrap above
            // and want it along.
            if (CHC.A(arc) > 0f)
            {
                if (sweep > 0f)
                {
                    startAngle = EJC.A(arcStart(arc));
                    endAngle = wrapAbove(endAngle, startAngle);
                    tangent = tangentDirection(trackStart + sweep);
                    foundIntersection = pickLineEnd(VIC.A(direction, tangent, tolerance),
                        isOpposite(direction, tangent, tolerance), position, tangentPoint, line,
                        out lineStart, out lineEnd);
                }
                else
                {
                    startAngle = EJC.A(arcEnd(arc));
                    endAngle = wrapBelow(endAngle, startAngle);
                    tangent = tangentDirection(trackStart + sweep);
                    foundIntersection = pickLineEnd(isOpposite(direction, tangent, tolerance),
                        VIC.A(direction, tangent, tolerance), position, tangentPoint, line,
                        out lineStart, out lineEnd);
                }
            }
            else if (sweep < 0f)
            {
                startAngle = EJC.A(arcStart(arc));
                endAngle = wrapBelow(endAngle, startAngle);
                tangent = tangentDirection(trackStart + sweep);
                foundIntersection = pickLineEnd(isOpposite(direction, tangent, tolerance),
                    VIC.A(direction, tangent, tolerance), position, tangentPoint, line,
                    out lineStart, out lineEnd);
            }
            else
            {
                startAngle = EJC.A(arcEnd(arc));
                endAngle = wrapAbove(endAngle, startAngle);
                tangent = tangentDirection(trackStart + sweep);
                foundIntersection = pickLineEnd(VIC.A(direction, tangent, tolerance),
                    isOpposite(direction, tangent, tolerance), position, tangentPoint, line,
                    out lineStart, out lineEnd);
            }

            if (foundIntersection)
            {
                trimmedArc = createTrimmedArc(arc, startAngle, endAngle - startAngle);
                trackArc = createTrackArc(center, arcRadius, trackStart, sweep);
            }
            return foundIntersection;
        }

        /// <summary>
        /// Finds where a line meets the full ellipse of an arc, ignoring the arc's start and
        /// extent. The LKC.A results of both shapes get KKC.A with −IKC.A(arc). The coefficients
        /// then treat the ellipse as axis-aligned with half-axes m = SJC.A and n = RJC.A·m about
        /// its QJC.A point, and the line as p + t·d from its JS.A point toward its GS.A point.
        /// </summary>
        private static void intersectArcWithLine(IxtadorEllipticalArc arc, IxtadorLine line,
            List<IxtadorPoint> intersectionPoints)
        {
            IxtadorLine rotatedLine = (IxtadorLine)LKC.A(line);
            KKC.A(rotatedLine, -IKC.A(arc));
            IxtadorEllipticalArc rotatedArc = (IxtadorEllipticalArc)LKC.A(arc);
            KKC.A(rotatedArc, -IKC.A(arc));

            double m = SJC.A(rotatedArc);
            double n = RJC.A(rotatedArc) * m;
            double dx = LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine));
            double dy = KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine));
            double px = LK.A(JS.A(rotatedLine)) - LK.A(QJC.A(rotatedArc));
            double py = KK.A(JS.A(rotatedLine)) - KK.A(QJC.A(rotatedArc));
            // These are the coefficients of n²(px + t·dx)² + m²(py + t·dy)² = m²·n² expanded in t.
            // Example: m = n = 2 centered at the origin with a line from (−4,0) to (4,0) gives a =
            // 256, b = −256, c = 48, so t = 0.25 or 0.75 and the points are (−2,0) and (2,0).
            double a = n * n * dx * dx + m * m * dy * dy;
            double b = n * n * 2d * dx * px + m * m * 2d * dy * py;
            double c = n * n * px * px + m * m * py * py - m * m * n * n;

            double[] coef = new double[] { a, b, c };
            // Roots are not limited to 0 ≤ t ≤ 1, so crossings beyond either end of the line are
            // returned too. A zero-length line makes a and b both zero and yields nothing.
            if (a != 0d || b != 0d)
            {
                ComplexNumber[] roots = XJC.A(coef);
                for (int j = 0; j < roots.Length; j++)
                {
                    if (WJC.A(ref roots[j]) == 0d)
                    {
                        // t is applied to the JS.A and GS.A points of the line as passed in, not
                        // to the one given to KKC.A.
                        IxtadorPoint intersectionPoint = pointAlongSegment((float)VJC.A(ref roots[j]),
                            JS.A(line), GS.A(line));
                        intersectionPoints.Add(intersectionPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Returns start + t·(end − start) component by component: IS.A gets the LK.A-based value
        /// and FS.A the KK.A-based one. t = 0 gives start, t = 1 gives end and t = 0.5 the
        /// midpoint.
        /// </summary>
        private static IxtadorPoint pointAlongSegment(float t, IxtadorPoint start, IxtadorPoint end)
        {
            IxtadorPoint outPoint = OM.A();
            IS.A(outPoint, t * (LK.A(end) - LK.A(start)) + LK.A(start));
            FS.A(outPoint, t * (KK.A(end) - KK.A(start)) + KK.A(start));
            return outPoint;
        }

        /// <summary>
        /// Sets OutsideFirst and OutsideSecond from the guide polyline's point 1, comparing TIB.A
        /// of YXC.A against each arc's QJC.A point with that arc's SJC.A value; strictly greater
        /// means outside. filletArcs then appends the pieces. A guide with fewer than two points
        /// returns an empty list with the flag false.
        /// </summary>
        private static List<IxtadorShape> trimIxtadorArcToIxtadorArc(IxtadorEllipticalArc extraArc, IxtadorEllipticalArc inputArc,
            float arcRadius, IxtadorPolyline guidePolyline, out bool foundIntersection)
        {
            foundIntersection = false;
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            ArcPairSides sign = new ArcPairSides();

            if (GKC.A(guidePolyline).Count > 1)
            {
                float distance1 = TIB.A(YXC.A(GKC.A(guidePolyline)[1], QJC.A(extraArc)));
                float distance2 = TIB.A(YXC.A(GKC.A(guidePolyline)[1], QJC.A(inputArc)));
                if (distance1 > SJC.A(extraArc))
                {
                    sign.OutsideFirst = true;
                }
                else
                {
                    sign.OutsideFirst = false;
                }
                if (distance2 > SJC.A(inputArc))
                {
                    sign.OutsideSecond = true;
                }
                else
                {
                    sign.OutsideSecond = false;
                }
                foundIntersection = filletArcs(extraArc, inputArc, sign, arcRadius, guidePolyline, shapes);
            }
            return shapes;
        }

        /// <summary>
        /// Replaces each arc with a full-turn LKC.A result whose SJC.A value is raised by arcRadius
        /// on an outside side and lowered on an inside side. The crossings of the two offsets are
        /// the candidate centers. One is chosen by the guide, and the builder for the flag pair
        /// appends three arcs to shapes.
        /// </summary>
        private static bool filletArcs(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc,
            ArcPairSides sign, float arcRadius, IxtadorPolyline guidePolyline, List<IxtadorShape> shapes)
        {
            bool foundIntersection = false;
            int pointOfInteresection = -1;
            float eps = 1E-05f;

            IxtadorEllipticalArc offsetArc1 = (IxtadorEllipticalArc)LKC.A(firstArc);
            IxtadorEllipticalArc offsetArc2 = (IxtadorEllipticalArc)LKC.A(secondArc);
            WSD.A(offsetArc1, 0f);
            VSD.A(offsetArc1, TwoPi);
            VUD.A(offsetArc1, RSD.A(CircleManipulator));
            WSD.A(offsetArc2, 0f);
            VSD.A(offsetArc2, TwoPi);
            VUD.A(offsetArc2, RSD.A(CircleManipulator));
            if (sign.OutsideFirst)
            {
                YUD.A(offsetArc1, SJC.A(firstArc) + arcRadius);
            }
            else
            {
                YUD.A(offsetArc1, SJC.A(firstArc) - arcRadius);
            }
            if (sign.OutsideSecond)
            {
                YUD.A(offsetArc2, SJC.A(secondArc) + arcRadius);
            }
            else
            {
                YUD.A(offsetArc2, SJC.A(secondArc) - arcRadius);
            }

            List<IxtadorPoint> intersectionPoints = new List<IxtadorPoint>();
            intersectArcs(offsetArc1, offsetArc2, intersectionPoints);

            // At least two crossings are needed. The dividing equation comes from IZD.A over the
            // first two crossings and ZXC.A of them. A crossing is chosen when its BZD.A value has
            // the same strict sign as the guide's point 0, whose own value must not be within
            // 1E-05 of zero. Otherwise the result is false and shapes stays empty.
            if (intersectionPoints.Count > 1)
            {
                LineEquation lineEquation = IZD.A(intersectionPoints[0], intersectionPoints[1],
                    ZXC.A(intersectionPoints[0], intersectionPoints[1]));
                double originalSign = BZD.A(lineEquation, GKC.A(guidePolyline)[0]);
                for (int counter = 0; counter < intersectionPoints.Count; counter++)
                {
                    if (BZD.A(lineEquation, intersectionPoints[counter]) * originalSign > 0d
                        && !VIC.A((float)originalSign, 0f, eps))
                    {
                        pointOfInteresection = counter;
                        break;
                    }
                }
                if (pointOfInteresection >= 0)
                {
                    foundIntersection = true;
                    IxtadorPoint center = BPC.A(intersectionPoints[pointOfInteresection]);
                    // The four tests cover every pair of flags, so exactly one builder runs.
                    if (sign.OutsideFirst && sign.OutsideSecond)
                    {
                        createOutsideOutsideFillet(firstArc, secondArc, arcRadius, center, shapes);
                    }
                    if (!sign.OutsideFirst && !sign.OutsideSecond)
                    {
                        createInsideInsideFillet(firstArc, secondArc, arcRadius, center, shapes);
                    }
                    if (sign.OutsideFirst && !sign.OutsideSecond)
                    {
                        createOutsideInsideFillet(firstArc, secondArc, arcRadius, center, shapes);
                    }
                    if (!sign.OutsideFirst && sign.OutsideSecond)
                    {
                        createInsideOutsideFillet(firstArc, secondArc, arcRadius, center, shapes);
                    }
                }
                else
                {
                    foundIntersection = false;
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Appends in order: the first arc trimmed from firstStart to firstEnd, the track arc from
        /// trackStart by sweep, and the second arc trimmed from secondStart to secondEnd. Extents
        /// are signed differences, so a reversed pair gives a negative extent.
        /// </summary>
        private static void addArcFillet(List<IxtadorShape> shapes, IxtadorEllipticalArc firstArc, float firstStart,
            float firstEnd, IxtadorPoint center, float arcRadius, float trackStart, float sweep,
            IxtadorEllipticalArc secondArc, float secondStart, float secondEnd)
        {
            IxtadorEllipticalArc trimmedArc1 = createTrimmedArc(firstArc, firstStart, firstEnd - firstStart);
            IxtadorEllipticalArc trackArc = createTrackArc(center, arcRadius, trackStart, sweep);
            IxtadorEllipticalArc trimmedArc2 = createTrimmedArc(secondArc, secondStart, secondEnd - secondStart);
            shapes.Add(trimmedArc1);
            shapes.Add(trackArc);
            shapes.Add(trimmedArc2);
        }

        /// <summary>
        /// Both arcs are rounded on their outer side. trackStart is EJC.A of YKC.A from the center
        /// to the first arc's QJC.A point, and trackEnd is YKC.A from the center to the second's,
        /// so the track arc sweeps between those two values. The first arc's new end and the second
        /// arc's new start both come from YKC.A from each arc's QJC.A point to the center.
        /// </summary>
        private static void createOutsideOutsideFillet(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc,
            float arcRadius, IxtadorPoint center, List<IxtadorShape> shapes)
        {
            float firstStart;
            float secondEnd;
            float firstEnd = YKC.A(QJC.A(firstArc), center);
            float trackStart = EJC.A(YKC.A(center, QJC.A(firstArc)));
            float trackEnd = YKC.A(center, QJC.A(secondArc));
            float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
            float sweep = sweepBetween(trackEnd, trackStart);

            // A positive sweep keeps the first arc's arcEnd (arcStart when CHC.A ≤ 0) with the new
            // end wrapped below it. It also runs the second arc toward arcStart (arcEnd when CHC.A
            // ≤ 0) wrapped below its new start. A zero or negative sweep swaps every choice and
            // wraps above.
            if (sweep > 0f)
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcEnd(firstArc)) : EJC.A(arcStart(firstArc));
                firstEnd = wrapBelow(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcStart(secondArc) : arcEnd(secondArc);
                secondEnd = wrapBelow(secondEnd, secondStart);
            }
            else
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcStart(firstArc)) : EJC.A(arcEnd(firstArc));
                firstEnd = wrapAbove(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcEnd(secondArc) : arcStart(secondArc);
                secondEnd = wrapAbove(secondEnd, secondStart);
            }

            addArcFillet(shapes, firstArc, firstStart, firstEnd, center, arcRadius, trackStart, sweep,
                secondArc, secondStart, secondEnd);
        }

        /// <summary>
        /// First arc outside, second inside: as createOutsideOutsideFillet, except that trackEnd is
        /// YKC.A from the second arc's QJC.A point to the center. For the same sweep sign, the
        /// second arc's kept end and wrap direction are the reverse of the outside-outside choice.
        /// </summary>
        private static void createOutsideInsideFillet(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc,
            float arcRadius, IxtadorPoint center, List<IxtadorShape> shapes)
        {
            float firstStart;
            float secondEnd;
            float firstEnd = YKC.A(QJC.A(firstArc), center);
            float trackStart = EJC.A(YKC.A(center, QJC.A(firstArc)));
            float trackEnd = YKC.A(QJC.A(secondArc), center);
            float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
            float sweep = sweepBetween(trackEnd, trackStart);

            if (sweep > 0f)
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcEnd(firstArc)) : EJC.A(arcStart(firstArc));
                firstEnd = wrapBelow(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcEnd(secondArc) : arcStart(secondArc);
                secondEnd = wrapAbove(secondEnd, secondStart);
            }
            else
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcStart(firstArc)) : EJC.A(arcEnd(firstArc));
                firstEnd = wrapAbove(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcStart(secondArc) : arcEnd(secondArc);
                secondEnd = wrapBelow(secondEnd, secondStart);
            }

            addArcFillet(shapes, firstArc, firstStart, firstEnd, center, arcRadius, trackStart, sweep,
                secondArc, secondStart, secondEnd);
        }

        /// <summary>
        /// Both inside: trackStart and trackEnd use YKC.A from each arc's QJC.A point to the
        /// center. A positive sweep keeps the first arc's arcStart (arcEnd when CHC.A ≤ 0) wrapped
        /// above. It takes the second arc to arcEnd (arcStart when CHC.A ≤ 0), also wrapped above.
        /// Otherwise every choice flips and both wraps go below.
        /// </summary>
        private static void createInsideInsideFillet(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc,
            float arcRadius, IxtadorPoint center, List<IxtadorShape> shapes)
        {
            float firstStart;
            float secondEnd;
            float firstEnd = YKC.A(QJC.A(firstArc), center);
            float trackStart = EJC.A(YKC.A(QJC.A(firstArc), center));
            float trackEnd = YKC.A(QJC.A(secondArc), center);
            float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
            float sweep = sweepBetween(trackEnd, trackStart);

            if (sweep > 0f)
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcStart(firstArc)) : EJC.A(arcEnd(firstArc));
                firstEnd = wrapAbove(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcEnd(secondArc) : arcStart(secondArc);
                secondEnd = wrapAbove(secondEnd, secondStart);
            }
            else
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcEnd(firstArc)) : EJC.A(arcStart(firstArc));
                firstEnd = wrapBelow(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcStart(secondArc) : arcEnd(secondArc);
                secondEnd = wrapBelow(secondEnd, secondStart);
            }

            addArcFillet(shapes, firstArc, firstStart, firstEnd, center, arcRadius, trackStart, sweep,
                secondArc, secondStart, secondEnd);
        }

        /// <summary>
        /// First inside, second outside: the first arc's trackStart and trimming match
        /// createInsideInsideFillet, and trackEnd is YKC.A from the center to the second arc's
        /// QJC.A point. A positive sweep runs the second arc to arcStart (arcEnd when CHC.A ≤ 0)
        /// wrapped below, and other sweeps do the reverse.
        /// </summary>
        private static void createInsideOutsideFillet(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc,
            float arcRadius, IxtadorPoint center, List<IxtadorShape> shapes)
        {
            float firstStart;
            float secondEnd;
            float firstEnd = YKC.A(QJC.A(firstArc), center);
            float trackStart = EJC.A(YKC.A(QJC.A(firstArc), center));
            float trackEnd = YKC.A(center, QJC.A(secondArc));
            float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
            float sweep = sweepBetween(trackEnd, trackStart);

            if (sweep > 0f)
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcStart(firstArc)) : EJC.A(arcEnd(firstArc));
                firstEnd = wrapAbove(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcStart(secondArc) : arcEnd(secondArc);
                secondEnd = wrapBelow(secondEnd, secondStart);
            }
            else
            {
                firstStart = CHC.A(firstArc) > 0f ? EJC.A(arcEnd(firstArc)) : EJC.A(arcStart(firstArc));
                firstEnd = wrapBelow(firstEnd, firstStart);
                secondEnd = CHC.A(secondArc) > 0f ? arcEnd(secondArc) : arcStart(secondArc);
                secondEnd = wrapAbove(secondEnd, secondStart);
            }

            addArcFillet(shapes, firstArc, firstStart, firstEnd, center, arcRadius, trackStart, sweep,
                secondArc, secondStart, secondEnd);
        }

        /// <summary>
        /// Rounds one corner without a guide. Both segments must meet, with intersectionPoint at
        /// most 0.0001 past 1 on each by BKC.A. Zero radius returns intersectionPoint for both
        /// ends. Otherwise selectCenterBetween narrows the candidates from findCornerCenters, and
        /// createFilletArc builds the arc and tangent points. FilletAllCorners uses it for every
        /// corner after its guided test corner.
        /// </summary>
        private static bool filletCorner(IxtadorLine firstSegment, IxtadorLine secondSegment, float arcRadius,
            out IxtadorPoint firstEnd, out IxtadorPoint secondStart, out IxtadorEllipticalArc cutoutArc)
        {
            firstEnd = null;
            cutoutArc = null;
            secondStart = null;
            bool foundIntersection = false;

            IxtadorPoint intersectionPoint = HMF.A(firstSegment, secondSegment);
            if (intersectionPoint != null)
            {
                float firstPosition = BKC.A(intersectionPoint, JS.A(firstSegment), GS.A(firstSegment));
                float secondPosition = BKC.A(intersectionPoint, JS.A(secondSegment), GS.A(secondSegment));
                if (firstPosition <= 1.0001 && secondPosition <= 1.0001)
                {
                    IxtadorPoint firstStart = JS.A(firstSegment);
                    IxtadorPoint firstLong = GS.A(firstSegment);
                    IxtadorPoint secondShort = JS.A(secondSegment);
                    IxtadorPoint secondLong = GS.A(secondSegment);

                    if (arcRadius == 0f)
                    {
                        secondStart = intersectionPoint;
                        firstEnd = intersectionPoint;
                        foundIntersection = true;
                    }
                    else
                    {
                        // The center here is kept only if it lies on the same side of both segment
                        // lines as the point ZXC.A builds from the two segments' JS.A points.
                        List<IxtadorPoint> centerPoints = findCornerCenters(firstSegment, secondSegment, arcRadius,
                            intersectionPoint, firstStart, secondShort);
                        IxtadorPoint center = selectCenterBetween(firstStart, secondShort, firstLong, secondLong,
                            centerPoints);
                        if (center != null)
                        {
                            cutoutArc = createFilletArc(firstSegment, secondSegment, secondShort, secondLong,
                                arcRadius, center, out firstEnd, out secondStart);
                            if (cutoutArc != null)
                            {
                                foundIntersection = true;
                            }
                        }
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Collects candidates from both equations WYD.A returns for the two segments, solving each
        /// with the same distance from calcCenterDistance. Indices 0 and 1 are read, so the array
        /// must hold at least two; results from equation 0 come first.
        /// </summary>
        private static List<IxtadorPoint> findCornerCenters(IxtadorLine firstSegment, IxtadorLine secondSegment,
            float arcRadius, IxtadorPoint intersectionPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint)
        {
            List<IxtadorPoint> centerPoints = new List<IxtadorPoint>();

            double opposite = calcCenterDistance(arcRadius, intersectionPoint, firstPoint, secondPoint);
            LineEquation[] lineEquations = WYD.A(firstSegment, secondSegment);
            for (int i = 0; i < 2; i++)
            {
                List<IxtadorPoint> points = findOffsetCenters(firstSegment, secondSegment, arcRadius,
                    lineEquations[i], intersectionPoint, (float)opposite);
                for (int j = 0; j < points.Count; j++)
                {
                    centerPoints.Add(points[j]);
                }
            }
            return centerPoints;
        }

        /// <summary>
        /// Same solve as findTangentCenters: the same swap rule, coefficients and lineU guard, and
        /// the same 0.001 radius test against either segment.
        /// </summary>
        private static List<IxtadorPoint> findOffsetCenters(IxtadorLine firstSegment, IxtadorLine secondSegment,
            float arcRadius, LineEquation lineEquation, IxtadorPoint intersectionPoint, float opposite)
        {
            double x0 = LK.A(intersectionPoint);
            double y0 = KK.A(intersectionPoint);
            List<IxtadorPoint> centerPoints = new List<IxtadorPoint>();

            // A line with a zero x coefficient is solved with the two coordinates exchanged.
            bool swapAxes = XYD.A(lineEquation) == 0d;
            double lineU = swapAxes ? ZYD.A(lineEquation) : XYD.A(lineEquation);
            double lineV = swapAxes ? XYD.A(lineEquation) : ZYD.A(lineEquation);
            double cornerU = swapAxes ? y0 : x0;
            double cornerV = swapAxes ? x0 : y0;
            double offset = YYD.A(lineEquation) + lineU * cornerU;
            double a = lineU * lineU + lineV * lineV;
            double b = -2d * lineU * lineU * cornerV + 2d * lineV * offset;
            double c = lineU * lineU * cornerV * cornerV + offset * offset
                - lineU * lineU * opposite * opposite;

            double[] coef = new double[] { a, b, c };
            if (a != 0d || b != 0d)
            {
                ComplexNumber[] roots = XJC.A(coef);
                for (int j = 0; j < roots.Length; j++)
                {
                    if (WJC.A(ref roots[j]) == 0d)
                    {
                        IxtadorPoint center = OM.A();
                        double rootValue = VJC.A(ref roots[j]);
                        double otherValue = (-lineV * rootValue - YYD.A(lineEquation)) / lineU;
                        FS.A(center, (float)(swapAxes ? otherValue : rootValue));
                        IS.A(center, (float)(swapAxes ? rootValue : otherValue));
                        float firstAngle = YKC.A(JS.A(firstSegment), GS.A(firstSegment));
                        float firstDistance = KZD.A(JS.A(firstSegment), firstAngle, center);
                        float secondAngle = YKC.A(JS.A(secondSegment), GS.A(secondSegment));
                        float secondDistance = KZD.A(JS.A(secondSegment), secondAngle, center);
                        if (VIC.A(firstDistance, arcRadius, 0.001f))
                        {
                            centerPoints.Add(center);
                        }
                        else if (VIC.A(secondDistance, arcRadius, 0.001f))
                        {
                            centerPoints.Add(center);
                        }
                    }
                }
            }
            return centerPoints;
        }

        /// <summary>
        /// Keeps a candidate when BZD.A gives it the same strict sign as the reference point for
        /// both segment equations. A candidate is also kept when it and the reference point both
        /// give exactly 0 for the first equation. Returns null when none qualifies.
        /// </summary>
        private static IxtadorPoint selectCenterBetween(IxtadorPoint firstStart, IxtadorPoint secondStart,
            IxtadorPoint firstEnd, IxtadorPoint secondEnd, List<IxtadorPoint> centerPoints)
        {
            IxtadorPoint center = null;
            LineEquation firstEquation = YJF.A(firstStart, firstEnd);
            LineEquation secondEquation = YJF.A(secondStart, secondEnd);
            IxtadorPoint referencePoint = ZXC.A(firstStart, secondStart);
            double change1 = BZD.A(firstEquation, referencePoint);
            double change2 = BZD.A(secondEquation, referencePoint);
            double change3;
            double change4;

            for (int i = 0; i < centerPoints.Count; i++)
            {
                change3 = BZD.A(firstEquation, centerPoints[i]);
                change4 = BZD.A(secondEquation, centerPoints[i]);
                // The loop never stops early, so the last accepted candidate wins, unlike the
                // first-match rule in findFilletCenter.
                if (change1 == 0d && change3 == 0d)
                {
                    center = BPC.A(centerPoints[i]);
                }
                else if (change1 * change3 > 0d && change2 * change4 > 0d)
                {
                    center = BPC.A(centerPoints[i]);
                }
            }
            return center;
        }

        /// <summary>
        /// Finds crossings of two full ellipses. The LKC.A results of both arcs get KKC.A with
        /// −IKC.A of the first arc. The first is written as (x1 + a1·cos t, y1 + b1·sin t), and
        /// that point is put into the second's implicit equation. xxTerm, yyTerm, crossTerm and
        /// radiusTerm are the coefficients of X², Y², XY and the constant, with X and Y measured
        /// from the second arc's QJC.A point.
        /// </summary>
        private static void intersectArcs(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc,
            List<IxtadorPoint> intersectionPoints)
        {
            float eps = 1E-06f;
            // The same object passed twice yields no points.
            if (!ReferenceEquals(firstArc, secondArc))
            {
                IxtadorEllipticalArc second = (IxtadorEllipticalArc)LKC.A(secondArc);
                KKC.A(second, -IKC.A(firstArc));
                IxtadorEllipticalArc first = (IxtadorEllipticalArc)LKC.A(firstArc);
                KKC.A(first, -IKC.A(firstArc));

                float a1 = SJC.A(first);
                float b1 = RJC.A(first) * a1;
                float a2 = SJC.A(second);
                float b2 = RJC.A(second) * a2;
                double cosRotation = Math.Cos(IKC.A(second));
                double sinRotation = Math.Sin(IKC.A(second));
                double x1 = LK.A(QJC.A(first));
                double y1 = KK.A(QJC.A(first));
                double x2 = LK.A(QJC.A(second));
                double y2 = KK.A(QJC.A(second));

                double radiusTerm = a2 * a2 * b2 * b2 * (cosRotation * cosRotation + sinRotation * sinRotation)
                    * (cosRotation * cosRotation + sinRotation * sinRotation);
                double crossTerm = 2d * cosRotation * sinRotation * (b2 * b2 - a2 * a2);
                double dx = x1 - x2;
                double dy = y1 - y2;
                double xxTerm = b2 * b2 * cosRotation * cosRotation + a2 * a2 * sinRotation * sinRotation;
                double yyTerm = b2 * b2 * sinRotation * sinRotation + a2 * a2 * cosRotation * cosRotation;
                double cosSquared = xxTerm * a1 * a1;
                double sinSquared = yyTerm * b1 * b1;
                // cosLinear, sinLinear, cosSquared, sinSquared and sinCos collect that equation by
                // cos t, sin t, cos² t, sin² t and cos t·sin t; constant holds the terms free of
                // t.
                double cosLinear = 2d * dx * xxTerm * a1 + crossTerm * dy * a1;
                double sinLinear = 2d * dy * yyTerm * b1 + crossTerm * dx * b1;
                double sinCos = crossTerm * a1 * b1;
                double constant = xxTerm * dx * dx + yyTerm * dy * dy + crossTerm * dx * dy - radiusTerm;
                // Substituting cos t = (1−u²)/(1+u²) and sin t = 2u/(1+u²) and multiplying by
                // (1+u²)² gives a quartic in u. c0 through c4 are its coefficients from u⁴ down to
                // the constant term, the same highest-first order as the {a, b, c} arrays passed
                // to XJC.A.
                double c0 = cosSquared + constant - cosLinear;
                double c1 = 2d * sinLinear - 2d * sinCos;
                double c2 = 4d * sinSquared + 2d * constant - 2d * cosSquared;
                double c3 = 2d * sinLinear + 2d * sinCos;
                double c4 = cosSquared + constant + cosLinear;

                float[] coefs = new float[] { (float)c0, (float)c1, (float)c2, (float)c3, (float)c4 };
                if (c0 != 0d || c1 != 0d || c2 != 0d || c3 != 0d)
                {
                    ComplexNumber[] roots = HKC.A(coefs);
                    double denominator;
                    for (int j = 0; j < roots.Length; j++)
                    {
                        if (WJC.A(ref roots[j]) == 0d)
                        {
                            // Each real root u gives t = 2·atan(u), which lies in (−π, π). t + π
                            // is kept as a second choice, and both pass through EJC.A before use.
                            double cycleAngle = 2d * Math.Atan(VJC.A(ref roots[j]));
                            double cycleAngle2 = cycleAngle + Math.PI;
                            cycleAngle = EJC.A((float)cycleAngle);
                            cycleAngle2 = EJC.A((float)cycleAngle2);

                            IxtadorPoint onFirst = OM.A();
                            IxtadorPoint onSecond = OM.A();
                            double vertical;
                            double along;
                            bool sameX;
                            bool sameY;

                            denominator = b2 * a2 * (sinRotation * sinRotation + cosRotation * cosRotation);
                            vertical = (-a2 * sinRotation * (dx + a1 * Math.Cos(cycleAngle))
                                + a2 * cosRotation * (dy + b1 * Math.Sin(cycleAngle))) / denominator;
                            along = (b2 * cosRotation * (dx + a1 * Math.Cos(cycleAngle))
                                + b2 * sinRotation * (dy + b1 * Math.Sin(cycleAngle))) / denominator;
                            IS.A(onFirst, (float)(x1 + a1 * Math.Cos(cycleAngle)));
                            FS.A(onFirst, (float)(y1 + b1 * Math.Sin(cycleAngle)));
                            IS.A(onSecond, (float)(x2 + a2 * cosRotation * along - b2 * sinRotation * vertical));
                            FS.A(onSecond, (float)(y2 + a2 * sinRotation * along + b2 * cosRotation * vertical));
                            sameX = VIC.A(LK.A(onFirst), LK.A(onSecond), eps);
                            sameY = VIC.A(KK.A(onFirst), KK.A(onSecond), eps);
                            // A root is accepted when the point on the first arc, carried into the
                            // second's along and vertical components and back, matches within
                            // 1E-06 on both components. Otherwise the t + π point is tried the
                            // same way, so each root adds at most one point.
                            if (sameX && sameY)
                            {
                                // ZL.A is applied with the first arc's IKC.A value, the opposite
                                // sign of the KKC.A argument used at the start, before the point
                                // is stored through BPC.A.
                                ZL.A(onFirst, IKC.A(firstArc));
                                intersectionPoints.Add(BPC.A(onFirst));
                            }
                            else
                            {
                                IS.A(onFirst, (float)(x1 + a1 * Math.Cos(cycleAngle2)));
                                FS.A(onFirst, (float)(y1 + b1 * Math.Sin(cycleAngle2)));
                                vertical = (-a2 * sinRotation * (dx + a1 * Math.Cos(cycleAngle2))
                                    + a2 * cosRotation * (dy + b1 * Math.Sin(cycleAngle2))) / denominator;
                                along = (b2 * cosRotation * (dx + a1 * Math.Cos(cycleAngle2))
                                    + b2 * sinRotation * (dy + b1 * Math.Sin(cycleAngle2))) / denominator;
                                IS.A(onSecond, (float)(x2 + a2 * cosRotation * along - b2 * sinRotation * vertical));
                                FS.A(onSecond, (float)(y2 + a2 * sinRotation * along + b2 * cosRotation * vertical));
                                sameX = VIC.A(LK.A(onFirst), LK.A(onSecond), eps);
                                sameY = VIC.A(KK.A(onFirst), KK.A(onSecond), eps);
                                if (sameX && sameY)
                                {
                                    ZL.A(onFirst, IKC.A(firstArc));
                                    intersectionPoints.Add(BPC.A(onFirst));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when YKC.A of the first pair and of the second pair agree within 0.1 by XKC.A;
        /// callers use it to check that a new end point keeps a segment's orientation.
        /// </summary>
        private static bool pointsAligned(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart,
            IxtadorPoint secondEnd)
        {
            float tolerance = 0.1f;
            float angle1 = YKC.A(firstStart, firstEnd);
            float angle2 = YKC.A(secondStart, secondEnd);
            return XKC.A(angle1, angle2, tolerance);
        }

        /// <summary>
        /// Public entry for trimming trimmedShape against boundaryShape; nothing happens when
        /// guideShape is null. Lines go to the line handlers. An open polyline with exactly two
        /// points becomes a temporary line; other polylines go to the polyline handlers. Arcs go to
        /// the arc handlers. On success new shapes are appended to createdShapes and originals to
        /// removedShapes; the return value is the handler's flag.
        /// </summary>
        public static bool TrimToShape(IxtadorShape trimmedShape, IxtadorShape boundaryShape, IxtadorPoint clickPoint,
            IxtadorPoint initialPoint, float arcRadius, IxtadorShape guideShape, List<IxtadorShape> createdShapes,
            List<IxtadorShape> removedShapes)
        {
            bool foundIntersection = false;
            if (guideShape != null)
            {
                List<IxtadorShape> shapes = new List<IxtadorShape>();
                switch (XR.A(trimmedShape))
                {
                    case LineType:
                        {
                            shapes = trimIxtadorLineToIxtadorShape((IxtadorLine)trimmedShape, boundaryShape, initialPoint,
                                arcRadius, guideShape, out foundIntersection);
                            break;
                        }
                    case PolylineType:
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)trimmedShape;
                            if (!FKC.A(polyline))
                            {
                                // With two points the polyline is handed on as a temporary line so
                                // the line rules apply, with point 0 on JS.A and point 1 on GS.A.
                                if (GKC.A(polyline).Count == 2)
                                {
                                    IxtadorLine tempLine = (IxtadorLine)KS.A(LineType);
                                    MM.A(JS.A(tempLine), GKC.A(polyline)[0]);
                                    MM.A(GS.A(tempLine), GKC.A(polyline)[1]);
                                    shapes = trimIxtadorLineToIxtadorShape(tempLine, boundaryShape, initialPoint,
                                        arcRadius, guideShape, out foundIntersection);
                                }
                                else
                                {
                                    shapes = trimIxtadorPolylineToIxtadorShape(polyline, boundaryShape, clickPoint,
                                        initialPoint, arcRadius, guideShape, out foundIntersection);
                                }
                            }
                            else
                            {
                                shapes = trimIxtadorPolylineToIxtadorShape(polyline, boundaryShape, clickPoint,
                                    initialPoint, arcRadius, guideShape, out foundIntersection);
                            }
                            break;
                        }
                    case ArcType:
                        {
                            // initialPoint, not clickPoint, fills the arc path's clickPoint slot,
                            // and the guide is cast to IxtadorPolyline.
                            shapes = trimIxtadorArcToIxtadorShape((IxtadorEllipticalArc)trimmedShape, boundaryShape,
                                initialPoint, arcRadius, (IxtadorPolyline)guideShape, out foundIntersection);
                            break;
                        }
                }

                // Originals are removed only when new shapes exist. The trimmed shape is always
                // removed, and the boundary too unless it is the same object, so a self-fillet
                // lists the polyline once. For a two-point polyline the removed entry is the
                // polyline, not the temporary line. A true flag with an empty list changes neither
                // list.
                if (shapes.Count > 0)
                {
                    removedShapes.Add(trimmedShape);
                    if (!ReferenceEquals(trimmedShape, boundaryShape))
                    {
                        removedShapes.Add(boundaryShape);
                    }
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        createdShapes.Add(shapes[i]);
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Rounds every corner of one polyline with the same radius, but only after the corner
        /// nearest clickPoint succeeds with the guide line. Each corner then gets a line from the
        /// previous tangent point (or the polyline's start) to its first tangent point, then its
        /// arc. A corner that cannot be rounded, or whose new line fails the alignment test, is
        /// left sharp. Closing steps patch the first and last pieces.
        /// </summary>
        public static bool FilletAllCorners(IxtadorPolyline polyline, IxtadorPoint clickPoint, float arcRadius, IxtadorShape guideShape,
            List<IxtadorShape> createdShapes, List<IxtadorShape> removedShapes)
        {
            bool foundIntersection = false;
            // A zero or negative radius does nothing and returns false, and fewer than three
            // points give no corner.
            if (arcRadius > 0f)
            {
                List<IxtadorPoint> linePoints = GKC.A(polyline);
                IxtadorLine firstSegment = (IxtadorLine)KS.A(LineType);
                IxtadorLine secondSegment = (IxtadorLine)KS.A(LineType);
                IxtadorPoint firstEnd;
                IxtadorPoint secondStart;
                IxtadorPoint previousEnd = null;
                IxtadorEllipticalArc cornerArc = null;
                bool aligned = false;

                if (linePoints.Count >= 3)
                {
                    int index = findPointClosestToLine(polyline, clickPoint);
                    if (index >= 0 && index < GKC.A(polyline).Count)
                    {
                        // The test corner is the vertex after the nearest segment, taken modulo
                        // the count. For the last segment of an open polyline the vertex before
                        // it, point Count−2, is used. Example: an open polyline of 4 points
                        // clicked nearest segment 2 tests point 2, while segment 0 tests point 1.
                        if (!FKC.A(polyline) && index == linePoints.Count - 2)
                        {
                            JTD.A(firstSegment, BPC.A(linePoints[linePoints.Count - 3]));
                            ITD.A(firstSegment, BPC.A(linePoints[linePoints.Count - 2]));
                            JTD.A(secondSegment, BPC.A(linePoints[linePoints.Count - 1]));
                            ITD.A(secondSegment, BPC.A(linePoints[linePoints.Count - 2]));
                        }
                        else
                        {
                            JTD.A(firstSegment, BPC.A(linePoints[index % linePoints.Count]));
                            ITD.A(firstSegment, BPC.A(linePoints[(index + 1) % linePoints.Count]));
                            JTD.A(secondSegment, BPC.A(linePoints[(index + 2) % linePoints.Count]));
                            ITD.A(secondSegment, BPC.A(linePoints[(index + 1) % linePoints.Count]));
                        }
                        foundIntersection = filletSegments(firstSegment, secondSegment, arcRadius,
                            (IxtadorLine)guideShape, out firstEnd, out secondStart, out cornerArc);
                    }

                    if (foundIntersection)
                    {
                        // Open polylines visit s = 1 … Count−2, the interior points. When FKC.A is
                        // true, s runs 1 … Count and the vertex is s % Count, so 4 points give
                        // vertices 1, 2, 3 and 0. Each step builds segments (s−1 → s) and (s+1 →
                        // s), so both end at the vertex.
                        int numOfCorners = FKC.A(polyline) ? linePoints.Count + 1 : linePoints.Count - 1;
                        for (int s = 1; s < numOfCorners; s++)
                        {
                            IxtadorLine trimmedLine = (IxtadorLine)KS.A(LineType);
                            JTD.A(firstSegment, BPC.A(linePoints[(s - 1) % linePoints.Count]));
                            ITD.A(firstSegment, BPC.A(linePoints[s % linePoints.Count]));
                            JTD.A(secondSegment, BPC.A(linePoints[(s + 1) % linePoints.Count]));
                            ITD.A(secondSegment, BPC.A(linePoints[s % linePoints.Count]));
                            // filletCorner runs without the guide. firstEnd is the tangent point
                            // on the incoming segment and secondStart the one on the outgoing
                            // segment, which becomes the start of the next line.
                            if (filletCorner(firstSegment, secondSegment, arcRadius, out firstEnd,
                                out secondStart, out cornerArc))
                            {
                                if (s == 1)
                                {
                                    JTD.A(trimmedLine, JS.A(firstSegment));
                                    ITD.A(trimmedLine, firstEnd);
                                }
                                else
                                {
                                    JTD.A(trimmedLine, previousEnd);
                                    ITD.A(trimmedLine, firstEnd);
                                }
                                // The new line must keep the original segment's YKC.A value within
                                // 0.1; otherwise the corner is handled like a failed fillet.
                                aligned = pointsAligned(JS.A(trimmedLine), GS.A(trimmedLine),
                                    JS.A(firstSegment), GS.A(firstSegment));
                                if (aligned)
                                {
                                    createdShapes.Add(trimmedLine);
                                    // When FKC.A is true, the arc of the final corner (vertex 0)
                                    // is held back; the closing step adds it only if the closing
                                    // line passes its own alignment test.
                                    if (!FKC.A(polyline) || s != numOfCorners - 1)
                                    {
                                        createdShapes.Add(cornerArc);
                                    }
                                    previousEnd = secondStart;
                                }
                                else
                                {
                                    // Sharp corner: the line runs from previousEnd, or the first
                                    // segment's JS.A point before any corner set it, to the
                                    // vertex. The next line then starts from the second segment's
                                    // GS.A point.
                                    if (previousEnd == null)
                                    {
                                        JTD.A(trimmedLine, JS.A(firstSegment));
                                    }
                                    else
                                    {
                                        JTD.A(trimmedLine, previousEnd);
                                    }
                                    ITD.A(trimmedLine, GS.A(firstSegment));
                                    createdShapes.Add(trimmedLine);
                                    previousEnd = GS.A(secondSegment);
                                }
                            }
                            else
                            {
                                if (previousEnd == null)
                                {
                                    JTD.A(trimmedLine, JS.A(firstSegment));
                                }
                                else
                                {
                                    JTD.A(trimmedLine, previousEnd);
                                }
                                ITD.A(trimmedLine, GS.A(firstSegment));
                                createdShapes.Add(trimmedLine);
                                previousEnd = GS.A(secondSegment);
                            }
                        }

                        // When FKC.A is true, the closing step reworks the first created line so
                        // the outline closes through vertex 0. createdShapes[0] is read back as
                        // this method's first line, which holds only when the caller passes an
                        // empty list.
                        if (FKC.A(polyline))
                        {
                            IxtadorLine closingLine = (IxtadorLine)KS.A(LineType);
                            if (aligned)
                            {
                                // The closing line runs from the last tangent point to the GS.A
                                // point of the first created line. It is checked against the final
                                // segment taken GS.A to JS.A, and when aligned the held-back arc
                                // is appended and the closing line replaces entry 0.
                                JTD.A(closingLine, previousEnd);
                                ITD.A(closingLine, GS.A((IxtadorLine)LKC.A(createdShapes[0])));
                                aligned = pointsAligned(JS.A(closingLine), GS.A(closingLine),
                                    GS.A(secondSegment), JS.A(secondSegment));
                                if (aligned)
                                {
                                    createdShapes.Add(cornerArc);
                                    createdShapes.RemoveAt(0);
                                    createdShapes.Insert(0, closingLine);
                                }
                                else
                                {
                                    // Otherwise vertex 0 stays sharp: the last created line is
                                    // replaced by one ending at point 0, and a line from point 0
                                    // to the end of the first created line is appended. The final
                                    // corner's arc was held back, so the last entry is a line and
                                    // its cast holds.
                                    IxtadorLine lastLine = (IxtadorLine)KS.A(LineType);
                                    JTD.A(lastLine, JS.A((IxtadorLine)LKC.A(createdShapes[createdShapes.Count - 1])));
                                    ITD.A(lastLine, BPC.A(linePoints[0]));
                                    JTD.A(closingLine, BPC.A(linePoints[0]));
                                    ITD.A(closingLine, GS.A((IxtadorLine)LKC.A(createdShapes[0])));
                                    createdShapes.RemoveAt(createdShapes.Count - 1);
                                    createdShapes.Add(lastLine);
                                    createdShapes.Add(closingLine);
                                }
                            }
                            else
                            {
                                // The final corner was not rounded: the closing line starts at
                                // previousEnd, or at point 0 when no corner set it. It ends at the
                                // GS.A point of the first created line, or at point 1 if nothing
                                // was created, and replaces entry 0.
                                if (previousEnd == null)
                                {
                                    JTD.A(closingLine, BPC.A(linePoints[0]));
                                }
                                else
                                {
                                    JTD.A(closingLine, previousEnd);
                                }
                                if (createdShapes.Count > 0)
                                {
                                    ITD.A(closingLine, GS.A((IxtadorLine)LKC.A(createdShapes[0])));
                                }
                                else
                                {
                                    ITD.A(closingLine, BPC.A(linePoints[1]));
                                }
                                createdShapes.RemoveAt(0);
                                createdShapes.Insert(0, closingLine);
                            }
                        }
                        else
                        {
                            // Open polyline: a final line from previousEnd, or from point Count−2,
                            // to the last point completes the outline.
                            IxtadorLine lastLine = (IxtadorLine)KS.A(LineType);
                            if (previousEnd == null)
                            {
                                JTD.A(lastLine, BPC.A(linePoints[linePoints.Count - 2]));
                            }
                            else
                            {
                                JTD.A(lastLine, previousEnd);
                            }
                            ITD.A(lastLine, BPC.A(linePoints[linePoints.Count - 1]));
                            createdShapes.Add(lastLine);
                        }

                        // The polyline is listed for removal only when something was created; the
                        // return value reflects the guided test corner alone, not the later
                        // corners.
                        if (createdShapes.Count > 0)
                        {
                            removedShapes.Add(polyline);
                        }
                    }
                }
            }
            return foundIntersection;
        }

        /// <summary>
        /// Side flags for two arcs, set by trimIxtadorArcToIxtadorArc from TIB.A of YXC.A between
        /// the guide's point 1 and each arc's QJC.A point, compared with that arc's SJC.A value.
        /// filletArcs raises an outside arc's offset by arcRadius, lowers an inside one, and picks
        /// one of four builders from the pair.
        /// </summary>
        private class ArcPairSides
        {
            private bool outsideFirst;
            private bool outsideSecond;

            public ArcPairSides()
            {
            }

            public bool OutsideFirst
            {
                get { return outsideFirst; }
                set { outsideFirst = value; }
            }

            public bool OutsideSecond
            {
                get { return outsideSecond; }
                set { outsideSecond = value; }
            }
        }

        /// <summary>
        /// Flags for an arc-line fillet, set by filletArcToLine. Outside decides whether the offset
        /// circle grows or shrinks by arcRadius and which builder runs; OffsetRight decides which
        /// way the line's offset is shifted.
        /// </summary>
        private class ArcLineSides
        {
            private bool outside;
            private bool offsetRight;

            public ArcLineSides()
            {
            }

            public bool Outside
            {
                get { return outside; }
                set { outside = value; }
            }

            public bool OffsetRight
            {
                get { return offsetRight; }
                set { offsetRight = value; }
            }
        }
    }
}
