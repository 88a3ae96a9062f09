/*
 * Builds fillet-weld geometry between two picked shapes around a clicked point.
 * CalculateFilletWeld branches on the first shape's type and then on the second's. A polyline is
 * reduced to its edge nearest the matching pick point, and an elliptical arc is accepted only when
 * its Ratio is exactly 1, so every branch ends in a line–line, circle–line or circle–circle
 * routine. The line–line routine returns a segment starting where the two lines meet and running
 * along a bisecting line out to the widthList bounds. The circle routines step offsets outward or
 * inward and return a polyline of points lying at equal distance from both shapes. In both cases a
 * circle is centred on the click's projection onto that result and returned through weldedElement,
 * and a null result means no weld was placed.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Util.Weld
{
    /// <summary>
    /// Holds no state. Every member is static, and nothing is shared between calls apart from what
    /// the caller passes in and the shapes each call creates for itself.
    /// </summary>
    sealed class FilletWeldCalc
    {
        /// <summary>
        /// Flags for one circle–circle trace. FirstLoD and SecondLoD are true when the click lies
        /// outside the first or second circle. CalculateWeldPolyline reads them to decide, for each
        /// circle separately, whether its radius grows or shrinks.
        /// </summary>
        private class EllBoundings
        {
            private bool firstLoD;
            private bool secondLoD;

            public EllBoundings()
            {

            }

            public bool FirstLoD
            {
                get
                {
                    return firstLoD;
                }
                set
                {
                    firstLoD = value;
                }
            }

            public bool SecondLoD
            {
                get
                {
                    return secondLoD;
                }
                set
                {
                    secondLoD = value;
                }
            }
        }

        /// <summary>
        /// Flags for one circle–line trace. FirstLoD is true when the click lies outside the
        /// circle. LineLoD chooses which of the line's two unit normals the offset copy of the line
        /// moves along in CalculateWeldPolyline.
        /// </summary>
        private class ELBoundings
        {
            private bool firstLoD;
            private bool lineLoD;

            public ELBoundings()
            {

            }

            public bool FirstLoD
            {
                get
                {
                    return firstLoD;
                }
                set
                {
                    firstLoD = value;
                }
            }

            public bool LineLoD
            {
                get
                {
                    return lineLoD;
                }
                set
                {
                    lineLoD = value;
                }
            }
        }

        /// <summary>
        /// Returns null for any first shape that is not a line, polyline or elliptical arc.
        /// firstPoint and secondPoint pick the nearest edge when the first or second shape is a
        /// polyline. clickedPoint chooses the bisector, the side and the weld centre. The circle
        /// routines read widthList[0] to widthList[3] without checking its count, whereas
        /// FixBisectingLineSlope skips its work when there are fewer than four entries.
        /// weldedElement is non-null only when a result shape is returned as well.
        /// </summary>
        public static IxtadorShape CalculateFilletWeld(IxtadorShape firstShape, IxtadorShape secondShape, IxtadorPoint firstPoint, IxtadorPoint secondPoint, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            weldedElement = null;
            IxtadorShape resultShape = null;

            switch (firstShape.GetShapeType())
            {
                case IxtadorShapeType.Line:
                    {
                        // firstPoint is not passed on here; secondPoint is used only when the
                        // second shape is a polyline.
                        resultShape = CalculateFilletWeldFromLineLine((IxtadorLine)firstShape, secondShape, clickedPoint, secondPoint, widthList, out weldedElement);
                        break;
                    }
                case IxtadorShapeType.Polyline:
                    {
                        // The polyline branch receives both pick points, because either shape may
                        // need an edge chosen.
                        resultShape = CalculateFilletWeldFromPolyline((IxtadorPolyline)firstShape, secondShape, clickedPoint, firstPoint, secondPoint, widthList, out weldedElement);
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        // Arcs go further only as circles; CalculateFilletWeldFromEllipse returns
                        // null for any other ratio.
                        resultShape = CalculateFilletWeldFromEllipse((IxtadorEllipticalArc)firstShape, secondShape, clickedPoint, secondPoint, widthList, out weldedElement);
                        break;
                    }
            }

            return resultShape;
        }

        /// <summary>
        /// Second-level dispatch for a line first shape. A circle second shape is passed as the
        /// first argument of the circle routine, so the circle–line trace runs the same way
        /// whichever shape was picked first.
        /// </summary>
        private static IxtadorShape CalculateFilletWeldFromLineLine(IxtadorLine firstShape, IxtadorShape secondShape, IxtadorPoint clickedPoint, IxtadorPoint secondPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            IxtadorShape resultShape = null;
            weldedElement = null;

            switch (secondShape.GetShapeType())
            {
                case IxtadorShapeType.Line:
                    {
                        IxtadorLine secondLine = (IxtadorLine)secondShape;
                        resultShape = CalculateFilletWeldFromLine(firstShape, secondLine, clickedPoint, widthList, out weldedElement);
                        break;
                    }
                case IxtadorShapeType.Polyline:
                    {
                        IxtadorPolyline secondPolyline = (IxtadorPolyline)secondShape;
                        resultShape = CalculateFilletWeldFromLine(firstShape, secondPolyline, secondPoint, clickedPoint, widthList, out weldedElement);
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        // Exact float comparison: only an arc whose Ratio is exactly 1 counts as a
                        // circle, and any other ellipse leaves the result null.
                        if (((IxtadorEllipticalArc)secondShape).Ratio == 1f)
                        {
                            resultShape = CalculateFilletWeldFromLine((IxtadorEllipticalArc)secondShape, firstShape, clickedPoint, widthList, out weldedElement);
                        }
                        break;
                    }
            }

            return resultShape;
        }

        /// <summary>
        /// Reduces the polyline to the single edge nearest secondPoint and then treats that edge as
        /// a plain line. Edge k runs from vertex k to vertex k+1. The modulo wraps the closing edge
        /// of a closed polyline back to vertex 0; for example, edge 3 of a four-vertex closed
        /// polyline joins vertex 3 to vertex 0.
        /// </summary>
        private static IxtadorLine CalculateFilletWeldFromLine(IxtadorLine firstShape, IxtadorPolyline secondShape, IxtadorPoint secondPoint, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            IxtadorLine resultShape = null;
            weldedElement = null;

            int boundEdge = GetBoundingEdgeIndex(secondShape, secondPoint);

            if (boundEdge >= 0)
            {
                IxtadorLine lineSegment = (IxtadorLine)Kernel.CreateObject(IxtadorShapeType.Line);

                PointTransformations.SetP1Coordinates(lineSegment, secondShape.VertexList()[(boundEdge) % secondShape.VertexList().Count]);
                PointTransformations.SetP2Coordinates(lineSegment, secondShape.VertexList()[(boundEdge + 1) % secondShape.VertexList().Count]);
                resultShape = CalculateFilletWeldFromLine(firstShape, lineSegment, clickedPoint, widthList, out weldedElement);

            }

            return resultShape;
        }

        /// <summary>
        /// Rejects parallel pairs before the bisector work, because the intersection step divides
        /// by the cross product of the two direction vectors, and that product is zero for parallel
        /// lines. The lines count as parallel when their direction angles differ by less than 0.01
        /// rad, or when ang1 + pi is within 0.01 of ang2.
        /// </summary>
        private static IxtadorLine CalculateFilletWeldFromLine(IxtadorLine firstShape, IxtadorLine secondShape, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            IxtadorLine resultShape = null;
            weldedElement = null;

            float ang1 = DataCalculations.Angle(firstShape.GetPo(), firstShape.GetPf());
            float ang2 = DataCalculations.Angle(secondShape.GetPo(), secondShape.GetPf());

            if (!SharedFunctions.AreSameWithinTheTolerance(ang1, ang2, 0.01f))
            {
                if (!SharedFunctions.AreSameWithinTheTolerance(ang1 + (float)Math.PI, ang2, 0.01f))
                {
                    resultShape = CalculateFilletWeldFromLine2(firstShape, secondShape, clickedPoint, widthList, out weldedElement);
                }
            }

            return resultShape;

        }

        /// <summary>
        /// Finds a bisector segment for two non-parallel lines and the weld circle that sits on it.
        /// Each bisecting line is tried with four pairings of endpoints, taking one end of each
        /// line as S1/S2 and the opposite ends as S3/S4. The first pairing that passes its checks
        /// wins, and the null tests skip the remaining pairings. The segment found is then
        /// stretched to the widthList bounds, and it must contain the click's projection, otherwise
        /// the whole result is dropped.
        /// </summary>
        private static IxtadorLine CalculateFilletWeldFromLine2(IxtadorLine firstShape, IxtadorLine secondShape, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            bool isValid = false;
            weldedElement = null;
            IxtadorLine resultShape = null;

            float resultSize = 0;

            IxtadorPoint p1 = null, p2 = null, p3 = null, p4 = null;

            // Where the two input lines meet. It is computed once and shared by all eight attempts
            // below.
            IxtadorPoint intersecPoint = CalculateBisectLineIntersection(firstShape, secondShape);

            // The loop below reads the first two entries, so a second entry is needed whenever the
            // first bisector yields nothing.
            LineEquation[] bisectLines = GeometricCalculations.GetBisectingLines(firstShape, secondShape);

            if (bisectLines.Length > 0)
            {
                // Index 0 is tried in full before index 1, and once resultShape is set every later
                // attempt does nothing.
                for (int i = 0; i < 2; i++)
                {
                    if (resultShape == null)
                    {
                        // Pairing 1: both lines are measured from their start points, with S1 =
                        // first.Po and S2 = second.Po.
                        p1 = firstShape.GetPo();
                        p2 = secondShape.GetPo();
                        p3 = firstShape.GetPf();
                        p4 = secondShape.GetPf();
                        resultShape = CalculateFilletWeldFromLine(firstShape, secondShape, p1, p2, p3, p4, bisectLines[i], intersecPoint, clickedPoint, out resultSize);
                    }

                    if (resultShape == null)
                    {
                        // Pairing 2: the first line is measured from its start and the second from
                        // its end.
                        p1 = firstShape.GetPo();
                        p2 = secondShape.GetPf();
                        p3 = firstShape.GetPf();
                        p4 = secondShape.GetPo();
                        resultShape = CalculateFilletWeldFromLine(firstShape, secondShape, p1, p2, p3, p4, bisectLines[i], intersecPoint, clickedPoint, out resultSize);
                    }

                    if (resultShape == null)
                    {
                        // Pairing 3: the first line is measured from its end and the second from
                        // its start.
                        p1 = firstShape.GetPf();
                        p2 = secondShape.GetPo();
                        p3 = firstShape.GetPo();
                        p4 = secondShape.GetPf();
                        resultShape = CalculateFilletWeldFromLine(firstShape, secondShape, p1, p2, p3, p4, bisectLines[i], intersecPoint, clickedPoint, out resultSize);
                    }

                    if (resultShape == null)
                    {
                        // Pairing 4: both lines are measured from their ends.
                        p1 = firstShape.GetPf();
                        p2 = secondShape.GetPf();
                        p3 = firstShape.GetPo();
                        p4 = secondShape.GetPo();
                        resultShape = CalculateFilletWeldFromLine(firstShape, secondShape, p1, p2, p3, p4, bisectLines[i], intersecPoint, clickedPoint, out resultSize);
                    }
                }

                if (resultShape != null)
                {
                    // This must run before DrawWeldedElement. The click's projection is tested
                    // against the stretched segment, so a click beyond the bisector's computed end
                    // can still be accepted if it falls before the bounds edge.
                    FixBisectingLineSlope(resultShape, widthList);

                    isValid = DrawWeldedElement(resultShape, firstShape, clickedPoint, out weldedElement);
                }

                // A bisector found without a valid weld circle is discarded, so callers never
                // receive a line with a null weldedElement.
                if (!isValid)
                {
                    resultShape = null;
                }
            }
            return resultShape;
        }

        // Moves the end of the bisecting line onto the bounds edge it points to (minX, maxX, minY, maxY)
        private static void FixBisectingLineSlope(IxtadorLine bisectingLine, List<float> widthList)
        {
            // AngleMod normalises m before the range checks. The four ranges are tested in order,
            // each 1.5707964 (pi/2) wide, starting at -pi/4, pi/4, 3pi/4 and 5pi/4. They pick
            // maxX, maxY, minX and minY in turn, which are widthList entries 1, 3, 0 and 2.
            float m = DataCalculations.AngleMod(DataCalculations.Angle(bisectingLine.GetPo(), bisectingLine.GetPf()));
            // The line equation is used as XCoefficient·x + YCoefficient·y + Constant = 0, solved
            // for whichever coordinate is not fixed to the bound.
            LineEquation lineEquation = DataCalculations.GetLineEquation(bisectingLine);
            double x = 0;
            double y = 0;

            // With fewer than four bounds the line is left unchanged.
            if (widthList.Count >= 4)
            {
                if (DataCalculations.IsAngleInRange(m, -0.7853982f, 1.5707964f))
                {
                    // Example: a bisector from (0,0) towards (2,1) has an angle of about 0.46, so
                    // it falls in this first range. With widthList[1] = 10, its end becomes (10,
                    // 5), solved from the line equation at x = 10.
                    x = widthList[1];
                    // The division is done only for a non-zero coefficient; otherwise the solved
                    // coordinate keeps its initial 0.
                    if (lineEquation.YCoefficient != 0)
                    {
                        y = -(lineEquation.XCoefficient * x + lineEquation.Constant) / lineEquation.YCoefficient;
                    }
                }
                else if (DataCalculations.IsAngleInRange(m, 0.7853982f, 1.5707964f))
                {
                    y = widthList[3];
                    if (lineEquation.XCoefficient != 0)
                    {
                        x = -(lineEquation.YCoefficient * y + lineEquation.Constant) / lineEquation.XCoefficient;
                    }
                }
                else if (DataCalculations.IsAngleInRange(m, 2.3561945f, 1.5707964f))
                {
                    x = widthList[0];
                    if (lineEquation.YCoefficient != 0)
                    {
                        y = -(lineEquation.XCoefficient * x + lineEquation.Constant) / lineEquation.YCoefficient;
                    }
                }
                else if (DataCalculations.IsAngleInRange(m, 3.9269907f, 1.5707964f))
                {
                    y = widthList[2];
                    if (lineEquation.XCoefficient != 0)
                    {
                        x = -(lineEquation.YCoefficient * y + lineEquation.Constant) / lineEquation.XCoefficient;
                    }
                }

                // Only Pf moves; Po stays at the point where the two lines meet.
                bisectingLine.GetPf().SetX((float)x);
                bisectingLine.GetPf().SetY((float)y);
            }
        }

        /// <summary>
        /// Places the weld circle. Its centre is the foot of the perpendicular from the click onto
        /// the bisector, and it is accepted only when that foot lies between Po and Pf, at a
        /// segment parameter from 0 to 1. The radius is the centre's distance to the first line.
        /// Example: bisector (0,0)–(10,10), first line along the x-axis, click at (3,1). The centre
        /// is (2,2), the parameter is 0.2 and the radius is 2.
        /// </summary>
        private static bool DrawWeldedElement(IxtadorLine bisectingLine, IxtadorLine firstShape, IxtadorPoint clickedPoint, out IxtadorEllipticalArc weldedElement)
        {
            bool isValid = false;
            weldedElement = null;

            float weldedElementAngle = DataCalculations.Angle(bisectingLine.GetPo(), bisectingLine.GetPf());
            IxtadorPoint centerPoint = DataCalculations.GetProjectionPoint(bisectingLine.GetPo(), weldedElementAngle, clickedPoint);
            float parameter = DataCalculations.GetSegmentParameter(centerPoint, bisectingLine.GetPo(), bisectingLine.GetPf());

            if (parameter >= 0f)
            {
                if (parameter <= 1f)
                {
                    isValid = true;
                    float firstShapeAngle = DataCalculations.Angle(firstShape.GetPo(), firstShape.GetPf());
                    // footPoint is the perpendicular foot from the centre onto the first line, so
                    // the circle reaches that line exactly.
                    IxtadorPoint footPoint = DataCalculations.GetProjectionPoint(firstShape.GetPo(), firstShapeAngle, centerPoint);
                    float radius = DataCalculations.Distance(centerPoint, footPoint);

                    weldedElement = (IxtadorEllipticalArc)Kernel.CreateObject(IxtadorShapeType.EllipticalArc);
                    weldedElement.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.Circle);
                    weldedElement.Ratio = 1f;
                    weldedElement.StartAngle = 0;
                    // 6.2831855 is 2·pi in float precision, so the weld element is a full circle.
                    weldedElement.EndAngle = 6.2831855f;
                    weldedElement.CenterCoordinate = new IxtadorPoint(centerPoint);
                    weldedElement.Radius1 = radius;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Tests one pairing of endpoints against one bisector. left and right locate the lines'
        /// meeting point along S1→S3 and S2→S4, where 0 is at S1/S2 and 1 is at S3/S4. The case
        /// chain picks one endpoint of each line, usually the ends away from the meeting point;
        /// when that point falls inside one segment, the click decides. p1 is where the bisector
        /// crosses the line through the two chosen endpoints, and l1 and l2 are the perpendiculars
        /// at those endpoints. The returned segment runs from the meeting point to the nearer of
        /// the perpendiculars' hits on the bisector.
        /// </summary>
        private static IxtadorLine CalculateFilletWeldFromLine(IxtadorLine firstShape, IxtadorLine secondShape,
            IxtadorPoint S1, IxtadorPoint S2, IxtadorPoint S3, IxtadorPoint S4,
            LineEquation bisectLine, IxtadorPoint intersecPoint, IxtadorPoint clickedPoint, out float resultSize)
        {
            resultSize = 0;

            IxtadorPoint intersectPoint1 = null;
            IxtadorPoint intersectPoint2 = null;

            IxtadorPoint p1 = null;

            LineEquation l1 = new LineEquation();
            LineEquation l2 = new LineEquation();

            IxtadorLine line1 = null;

            float ang1 = DataCalculations.Angle(S1, S3);
            float ang2 = DataCalculations.Angle(S2, S4);

            // p11 and p22 are the click's projections onto each line. They are turned into
            // parameters along S1→S3 and S2→S4 so they can be compared with left and right.
            IxtadorPoint p11 = DataCalculations.GetProjectionPoint(S1, ang1, clickedPoint);
            IxtadorPoint p22 = DataCalculations.GetProjectionPoint(S2, ang2, clickedPoint);

            float left = DataCalculations.GetSegmentParameter(intersecPoint, S1, S3);
            float right = DataCalculations.GetSegmentParameter(intersecPoint, S2, S4);

            float clickedLeft = DataCalculations.GetSegmentParameter(p11, S1, S3);
            float clickedRight = DataCalculations.GetSegmentParameter(p22, S2, S4);

            // Exact comparisons: these two cases apply only when the meeting point equals the
            // endpoints to float precision, that is, when the lines meet at S1 and S4, or at S3
            // and S2.
            if (left == 0 && right == 1)
            {
                p1 = DataCalculations.IntersectPoint(bisectLine, S3, S2);

                l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S3);
                l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S2);
            }
            else if (left == 1 && right == 0)
            {
                p1 = DataCalculations.IntersectPoint(bisectLine, S1, S4);

                l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S1);
                l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S4);
            }
            else if (left <= 0 && right <= 0)
            {
                // The meeting point lies at or before S1 and S2 on both lines, so the far ends S3
                // and S4 are used. Example: first (0,0)–(10,0), second (0,0)–(0,10), bisector y =
                // x. Then p1 is (5,5), and the perpendiculars x = 10 and y = 10 both meet the
                // bisector at (10,10).
                p1 = DataCalculations.IntersectPoint(bisectLine, S3, S4);

                l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S3);
                l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S4);
            }
            else if (left <= 0 && right >= 0 && right <= 1)
            {
                // The meeting point lies inside the second segment. If the click projects before
                // it, S2 is used, otherwise S4, so the second line's end on the click's side is
                // chosen.
                if (clickedRight < right)
                {
                    p1 = DataCalculations.IntersectPoint(bisectLine, S3, S2);

                    l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S3);
                    l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S2);
                }
                else
                {
                    p1 = DataCalculations.IntersectPoint(bisectLine, S3, S4);

                    l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S3);
                    l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S4);
                }

            }
            else if (left <= 0 && right > 1)
            {
                // The meeting point lies before S1 and beyond S4, so the ends away from it are S3
                // and S2.
                p1 = DataCalculations.IntersectPoint(bisectLine, S3, S2);

                l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S3);
                l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S2);
            }
            else if (right < 0 && left >= 0 && left <= 1)
            {
                // The meeting point lies inside the first segment. If the click projects before
                // it, S1 is used, otherwise S3.
                if (clickedLeft < left)
                {
                    p1 = DataCalculations.IntersectPoint(bisectLine, S1, S4);

                    l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S1);
                    l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S4);
                }
                else
                {
                    p1 = DataCalculations.IntersectPoint(bisectLine, S3, S4);

                    l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S3);
                    l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S4);
                }
            }
            else if (right <= 0 && left > 1)
            {
                // The meeting point lies beyond S3 and at or before S2, so the ends away from it
                // are S1 and S4.
                p1 = DataCalculations.IntersectPoint(bisectLine, S1, S4);

                l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S1);
                l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S4);

            }
            else 
            {
                // Every remaining combination uses S1 and S2; this includes the meeting point
                // lying beyond both S3 and S4, or inside both segments.
                p1 = DataCalculations.IntersectPoint(bisectLine, S1, S2);

                l1 = DataCalculations.GetPerpendicularLineEquation(firstShape, S1);
                l2 = DataCalculations.GetPerpendicularLineEquation(secondShape, S2);
            }

            // A null p1 rejects this pairing.
            if (p1 != null)
            {
                // Equations of the two full input lines, used below for side tests.
                LineEquation fLe = DataCalculations.GetLineEquation(firstShape);
                LineEquation secondLe = DataCalculations.GetLineEquation(secondShape);

                // t1 and t2 give the click's side of each line, and ss and by2 give p1's side. A
                // product of zero or more means the same side or on the line. Requiring this for
                // both lines accepts only the bisector branch heading into the region between the
                // lines that holds the click.
                double t1 = DataCalculations.GetSignedDistance(fLe, clickedPoint);
                double t2 = DataCalculations.GetSignedDistance(secondLe, clickedPoint);

                // Where each endpoint's perpendicular meets the bisector; these limit how far
                // along the bisector the segment may run.
                intersectPoint1 = DataCalculations.IntersectPoint(l1, bisectLine);
                intersectPoint2 = DataCalculations.IntersectPoint(l2, bisectLine);

                // resultSize is the direction angle from the meeting point to p1. It is set even
                // when the side test below rejects the pairing.
                resultSize = DataCalculations.Angle(intersecPoint, p1);
                double ss = DataCalculations.GetSignedDistance(fLe, p1);

                double by2 = DataCalculations.GetSignedDistance(secondLe, p1);

                if (t1 * (ss) >= 0 && t2 * (by2) >= 0)
                {
                    float line1Distance = 0;
                    float line2Distance = 0;


                    line1 = (IxtadorLine)Kernel.CreateObject(IxtadorShapeType.Line);
                    // The returned segment always starts at the point where the two lines meet.
                    PointTransformations.SetP1Coordinates(line1, intersecPoint);

                    if (intersectPoint1 != null)
                    {
                        line1Distance = DataCalculations.Distance(intersecPoint, intersectPoint1);
                    }
                    if (intersectPoint2 != null)
                    {
                        line2Distance = DataCalculations.Distance(intersecPoint, intersectPoint2);
                    }
                    if ((intersectPoint1 != null) && intersectPoint2 != null)
                    {

                        // The nearer perpendicular hit ends the segment, so the segment stops at
                        // the first endpoint limit it reaches.
                        if (line1Distance <= line2Distance)
                        {
                            PointTransformations.SetP2Coordinates(line1, intersectPoint1);
                        }
                        else
                        {
                            PointTransformations.SetP2Coordinates(line1, intersectPoint2);
                        }

                    }
                    else if (intersectPoint1 != null)
                    {
                        PointTransformations.SetP2Coordinates(line1, intersectPoint1);
                    }
                    else if (intersectPoint2 != null)
                    {
                        PointTransformations.SetP2Coordinates(line1, intersectPoint2);
                    }
                    else
                    {

                        // With neither perpendicular meeting the bisector, no end can be fixed and
                        // the pairing fails.
                        line1 = null;
                    }

                }
            }

            return line1;
        }

        /// <summary>
        /// Intersects the two input lines, both taken as unbounded. numerator / denominator is the
        /// meeting point's parameter along line1, with 0 at Po and 1 at Pf, and GetPointOnSegment
        /// turns it into a point. The denominator is the cross product of the two direction
        /// vectors. Example: line1 (0,0)–(10,0) and line2 (5,-5)–(5,5) give numerator 50,
        /// denominator 100, parameter 0.5 and the point (5,0).
        /// </summary>
        private static IxtadorPoint CalculateBisectLineIntersection(IxtadorLine line1, IxtadorLine line2)
        {
            float deltaY13 = line1.GetPo().GetY() - line2.GetPo().GetY();
            float deltaX43 = line2.GetPf().GetX() - line2.GetPo().GetX();
            float deltaX13 = line1.GetPo().GetX() - line2.GetPo().GetX();
            float deltaY43 = line2.GetPf().GetY() - line2.GetPo().GetY();
            float deltaX21 = line1.GetPf().GetX() - line1.GetPo().GetX();
            float deltaY21 = line1.GetPf().GetY() - line1.GetPo().GetY();

            float numerator = deltaY13 * deltaX43 - deltaX13 * deltaY43;
            float denominator = deltaX21 * deltaY43 - deltaY21 * deltaX43;

            return GetPointOnSegment(numerator / denominator, line1.GetPo(), line1.GetPf());
        }

        /// <summary>
        /// Second-level dispatch for a polyline first shape. For a line or circle second shape the
        /// roles swap: the other shape goes first, and firstPoint picks the polyline's edge.
        /// </summary>
        private static IxtadorShape CalculateFilletWeldFromPolyline(IxtadorPolyline firstShape, IxtadorShape secondShape, IxtadorPoint clickedPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            IxtadorShape resultShape = null;
            weldedElement = null;

            switch (secondShape.GetShapeType())
            {
                case IxtadorShapeType.Line:
                    {
                        resultShape = CalculateFilletWeldFromLine((IxtadorLine)secondShape, firstShape, firstPoint, clickedPoint, widthList, out weldedElement);
                        break;
                    }
                case IxtadorShapeType.Polyline:
                    {
                        IxtadorPolyline secondPolyline = (IxtadorPolyline)secondShape;
                        resultShape = CalculateFilletWeldFromPolylines(firstShape, secondPolyline, firstPoint, secondPoint, clickedPoint, widthList, out weldedElement);
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        if (((IxtadorEllipticalArc)secondShape).Ratio == 1f)
                        {
                            resultShape = CalculateFilletWeldFromPolyline((IxtadorEllipticalArc)secondShape, firstShape, firstPoint, clickedPoint, widthList, out weldedElement);
                        }
                        break;
                    }
            }

            return resultShape;
        }

        /// <summary>
        /// Reduces both polylines to their edges nearest firstPoint and secondPoint, then runs the
        /// line–line routine, including its parallel check, on those edges.
        /// </summary>
        private static IxtadorLine CalculateFilletWeldFromPolylines(IxtadorPolyline firstShape, IxtadorPolyline secondShape, IxtadorPoint firstPoint, IxtadorPoint secondPoint, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            IxtadorLine resultShape = null;
            bool isValid = false;
            weldedElement = null;

            // Each polyline has its own pick point, and the two edges may come from the same
            // polyline.
            int firstEdge = GetBoundingEdgeIndex(firstShape, firstPoint);
            int secondEdge = GetBoundingEdgeIndex(secondShape, secondPoint);

            if (firstEdge >= 0)
            {
                if (secondEdge >= 0)
                {
                    // Picking the same polyline object twice is allowed only when the two nearest
                    // edges differ. This lets a fillet join two edges of one polyline, while
                    // picking the same edge twice returns null.
                    if (ReferenceEquals(firstShape, secondShape))
                    {
                        if (firstEdge != secondEdge)
                        {
                            isValid = true;
                        }
                    }
                    else
                    {
                        isValid = true;
                    }

                    if (isValid)
                    {
                        // Each chosen edge becomes a standalone line; the modulo wraps the closing
                        // edge of a closed polyline.
                        IxtadorLine firstSegment = (IxtadorLine)Kernel.CreateObject(IxtadorShapeType.Line);
                        PointTransformations.SetP1Coordinates(firstSegment, firstShape.VertexList()[firstEdge % firstShape.VertexList().Count]);
                        PointTransformations.SetP2Coordinates(firstSegment, firstShape.VertexList()[(firstEdge + 1) % firstShape.VertexList().Count]);

                        IxtadorLine secondSegment = (IxtadorLine)Kernel.CreateObject(IxtadorShapeType.Line);
                        PointTransformations.SetP1Coordinates(secondSegment, secondShape.VertexList()[secondEdge % secondShape.VertexList().Count]);
                        PointTransformations.SetP2Coordinates(secondSegment, secondShape.VertexList()[(secondEdge + 1) % secondShape.VertexList().Count]);

                        resultShape = CalculateFilletWeldFromLine(firstSegment, secondSegment, clickedPoint, widthList, out weldedElement);
                    }
                }
            }

            return resultShape;
        }

        /// <summary>
        /// Dispatch for a circle first shape; this method is also public. The first arc must have
        /// Ratio exactly 1, otherwise nothing is computed and null is returned. Every branch ends
        /// in the circle–line or circle–circle trace, so any result is a polyline of seam points.
        /// </summary>
        public static IxtadorShape CalculateFilletWeldFromEllipse(IxtadorEllipticalArc firstShape, IxtadorShape secondShape, IxtadorPoint clickedPoint, IxtadorPoint secondPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            IxtadorShape resultShape = null;
            weldedElement = null;

            if (firstShape.Ratio == 1f)
            {
                switch (secondShape.GetShapeType())
                {
                    case IxtadorShapeType.Line:
                        {
                            IxtadorLine secondLine = (IxtadorLine)secondShape;
                            resultShape = CalculateFilletWeldFromLine(firstShape, secondLine, clickedPoint, widthList, out weldedElement);
                            break;
                        }
                    case IxtadorShapeType.Polyline:
                        {
                            IxtadorPolyline secondPolyline = (IxtadorPolyline)secondShape;
                            resultShape = CalculateFilletWeldFromPolyline(firstShape, secondPolyline, secondPoint, clickedPoint, widthList, out weldedElement);
                            break;
                        }
                    case IxtadorShapeType.EllipticalArc:
                        {
                            IxtadorEllipticalArc secondEllipse = (IxtadorEllipticalArc)secondShape;
                            if (secondEllipse.Ratio == 1f)
                            {
                                resultShape = CalculateFilletWeldFromEllipse(firstShape, secondEllipse, clickedPoint, widthList, out weldedElement);
                            }
                            break;
                        }
                }
            }

            return resultShape;
        }

        /// <summary>
        /// Forwards unchanged to the circle–line routine, which returns a polyline.
        /// </summary>
        private static IxtadorPolyline CalculateFilletWeldFromLine(IxtadorEllipticalArc firstShape, IxtadorLine secondShape, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            weldedElement = null;
            return CalculateFilletWeldFromEllipse(firstShape, secondShape, clickedPoint, widthList, out weldedElement);
        }

        /// <summary>
        /// Reduces the polyline to its edge nearest secondPoint and runs the circle–line routine on
        /// that edge.
        /// </summary>
        private static IxtadorPolyline CalculateFilletWeldFromPolyline(IxtadorEllipticalArc firstShape, IxtadorPolyline secondShape, IxtadorPoint secondPoint, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            weldedElement = null;

            IxtadorPolyline resultShape = null;

            int boundEdge = GetBoundingEdgeIndex(secondShape, secondPoint);

            if (boundEdge >= 0)
            {
                IxtadorLine lineSegment = (IxtadorLine)Kernel.CreateObject(IxtadorShapeType.Line);

                PointTransformations.SetP1Coordinates(lineSegment, secondShape.VertexList()[(boundEdge) % secondShape.VertexList().Count]);
                PointTransformations.SetP2Coordinates(lineSegment, secondShape.VertexList()[(boundEdge + 1) % secondShape.VertexList().Count]);
                resultShape = CalculateFilletWeldFromEllipse(firstShape, lineSegment, clickedPoint, widthList, out weldedElement);

            }

            return resultShape;
        }

        /// <summary>
        /// Circle–line weld. FirstLoD records whether the click is outside the circle. LineLoD is
        /// true when the click's signed distance to the line is non-negative and the line's
        /// direction angle is positive, or when that distance is negative and the angle is not
        /// positive. CalculateWeldPolyline traces the seam, the seam segment nearest the click
        /// carries the weld centre, and the weld radius is measured to the circle.
        /// </summary>
        private static IxtadorPolyline CalculateFilletWeldFromEllipse(IxtadorEllipticalArc firstShape, IxtadorLine secondShape, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            ELBoundings boundings = new ELBoundings();
            IxtadorPolyline resultShape = null;
            weldedElement = null;
            bool isValid = false;

            // A click exactly on the circle counts as inside, because the test below is a strict
            // greater-than.
            float centerDistance = Math.Abs(DataCalculations.Distance(clickedPoint, firstShape.CenterCoordinate));
            double lineDistance = DataCalculations.GetSignedDistance(secondShape, clickedPoint);

            if (centerDistance > firstShape.Radius1)
            {
                boundings.FirstLoD = true;
            }
            else
            {
                boundings.FirstLoD = false;
            }

            // The same line tilted the other way (angle above or below zero) flips LineLoD for the
            // same click side.
            if (lineDistance >= 0)
            {
                if (DataCalculations.Angle(secondShape.GetPo(), secondShape.GetPf()) > 0f)
                {
                    boundings.LineLoD = true;
                }
                else
                {
                    boundings.LineLoD = false;
                }
            }
            else if (DataCalculations.Angle(secondShape.GetPo(), secondShape.GetPf()) > 0f)
            {
                boundings.LineLoD = false;
            }
            else
            {
                boundings.LineLoD = true;
            }

            resultShape = CalculateWeldPolyline(firstShape, secondShape, clickedPoint, widthList, boundings);

            if (resultShape != null)
            {
                // A seam of a single point is returned as it is, without a weld circle, because
                // the nearest-segment search needs two vertices.
                if (resultShape.VertexList().Count >= 2)
                {
                    List<IxtadorPoint> vertices = resultShape.VertexList();
                    float minDistance = float.MaxValue;
                    int nearestIndex = -1;

                    // Finds the seam segment whose line, measured by DistanceFromPointToLine, is
                    // closest to the click. The strict less-than keeps the earlier segment on
                    // ties. nearestIndex is the index of that segment's first vertex.
                    for (int i = 1; i < vertices.Count; i++)
                    {
                        float distance = Math.Abs(DataCalculations.DistanceFromPointToLine(clickedPoint, vertices[i - 1], vertices[i]));
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearestIndex = i - 1;
                        }
                    }

                    if (nearestIndex >= 0)
                    {
                        float segmentAngle = DataCalculations.Angle(vertices[nearestIndex], vertices[nearestIndex + 1]);
                        // The weld centre is the click's perpendicular foot on that segment's
                        // direction.
                        IxtadorPoint centerPoint = DataCalculations.GetProjectionPoint(vertices[nearestIndex], segmentAngle, clickedPoint);
                        // IsPointOnWeldSegment bounds only the first and last segments. A centre
                        // may fall outside an inner segment's span, but it may not extend past
                        // either end of the seam.
                        isValid = IsPointOnWeldSegment(centerPoint, resultShape, nearestIndex);

                        if (isValid)
                        {
                            // The radius is the centre's distance from the circle itself: the
                            // absolute value of (distance to the circle's centre − R). Example:
                            // with R = 5, a centre 8 away gives radius 3, and a centre 2 away also
                            // gives radius 3.
                            float radius = Math.Abs(Math.Abs(DataCalculations.Distance(centerPoint, firstShape.CenterCoordinate)) - firstShape.Radius1);

                            weldedElement = (IxtadorEllipticalArc)Kernel.CreateObject(IxtadorShapeType.EllipticalArc);
                            weldedElement.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.Circle);
                            weldedElement.Ratio = 1f;
                            weldedElement.StartAngle = 0;
                            weldedElement.EndAngle = 6.2831855f;
                            weldedElement.CenterCoordinate = new IxtadorPoint(centerPoint);
                            weldedElement.Radius1 = radius;
                        }
                    }

                    if (!isValid)
                    {
                        resultShape = null;
                    }
                }
            }

            return resultShape;
        }

        /// <summary>
        /// Traces points at equal distance from the circle and the line. On pass i, a copy of the
        /// circle has its radius changed by shift and a copy of the line is moved shift along a
        /// normal, so their intersections lie shift away from both shapes. At most one qualifying
        /// intersection is appended per pass, so the vertices are ordered by increasing shift.
        /// </summary>
        private static IxtadorPolyline CalculateWeldPolyline(IxtadorEllipticalArc ellipticalArc, IxtadorLine lineSegment, IxtadorPoint clickedPoint, List<float> widthList, ELBoundings boundings)
        {
            float referenceError = 0.00001f;

            List<IxtadorPoint> intersecPointArray = new List<IxtadorPoint>();
            List<IxtadorPoint> weldPoints = new List<IxtadorPoint>();
            bool isValid = false;
            bool isFound = false;
            IxtadorPolyline weldedShape = null;

            float lineAngle = DataCalculations.Angle(lineSegment.GetPo(), lineSegment.GetPf());
            // The step comes from the two shapes' bounding boxes (see GetShiftStep).
            float shiftStep = GetShiftStep(ellipticalArc, lineSegment);
            IxtadorEllipticalArc ell = (IxtadorEllipticalArc)ellipticalArc.Clone();
            IxtadorLine line = (IxtadorLine)lineSegment.Clone();

            // The copy is treated as a full circle, from 0 to 2·pi, for the whole trace.
            ell.StartAngle = 0;
            ell.EndAngle = 6.2831855f;
            ell.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.Circle);

            // le is built from the segment and the circle's centre. A candidate counts only when
            // it lies on the same side of le as the click, which separates the two intersections
            // of each pass.
            LineEquation le = DataCalculations.GetPerpendicularLineEquation(lineSegment, ellipticalArc.CenterCoordinate);

            float shift = 0;
            float shiftGrowth = 0;

            // Outside the circle the shift grows quadratically: shift = i·(step + i·step), which
            // gives 0, 2, 6 and 12 steps for i = 0 to 3. Inside the circle, shift = i·step rises
            // by one step per pass.
            if (boundings.FirstLoD)
            {
                shiftGrowth = shiftStep;
            }
            else
            {
                shiftGrowth = 0;
            }

            // The loop has no bound of its own and ends only through the breaks below. These are:
            // a shrinking radius reaching zero; two or more intersections with none usable; the
            // pass index going past 1000 with nothing collected; or a pass with intersections
            // while isFound is still false.
            for (int i = 0; true; i++)
            {
                intersecPointArray.Clear();

                shift = i * (shiftStep + i * shiftGrowth);

                if (boundings.FirstLoD)
                {
                    ell.Radius1 = ellipticalArc.Radius1 + shift;
                }
                else
                {
                    // Shrinking stops before the copy's radius would reach zero or go negative.
                    if (shift >= ellipticalArc.Radius1)
                    {
                        break;
                    }

                    ell.Radius1 = ellipticalArc.Radius1 - shift;
                }

                // With θ = lineAngle, LineLoD true moves the line by shift·(sin θ, −cos θ), a unit
                // normal to its direction; false moves it by the opposite normal.
                if (boundings.LineLoD)
                {
                    line.GetPo().SetX((float)(lineSegment.GetPo().GetX() + shift * Math.Sin(lineAngle)));
                    line.GetPf().SetX((float)(lineSegment.GetPf().GetX() + shift * Math.Sin(lineAngle)));
                    line.GetPo().SetY((float)(lineSegment.GetPo().GetY() - shift * Math.Cos(lineAngle)));
                    line.GetPf().SetY((float)(lineSegment.GetPf().GetY() - shift * Math.Cos(lineAngle)));
                }
                else
                {
                    line.GetPo().SetX((float)(lineSegment.GetPo().GetX() - shift * Math.Sin(lineAngle)));
                    line.GetPf().SetX((float)(lineSegment.GetPf().GetX() - shift * Math.Sin(lineAngle)));
                    line.GetPo().SetY((float)(lineSegment.GetPo().GetY() + shift * Math.Cos(lineAngle)));
                    line.GetPf().SetY((float)(lineSegment.GetPf().GetY() + shift * Math.Cos(lineAngle)));
                }

                // Every real root is kept, so intersections on the line's extension beyond the
                // segment's ends count too.
                GetEllipseLineIntersections(ell, line, intersecPointArray);

                // Only passes with two or more intersections are judged. A pass with one or no
                // intersection leaves isFound as it was.
                if (intersecPointArray.Count > 1)
                {
                    isValid = true;
                    isFound = false;

                    // The click's signed distance to le; it is the same on every pass.
                    double clickedDistance = DataCalculations.GetSignedDistance(le, clickedPoint);

                    for (int j = 0; j < intersecPointArray.Count; j++)
                    {
                        // A candidate must lie strictly on the click's side of le, and the click
                        // must not lie within referenceError of le. When the click is outside the
                        // circle, the candidate must also be strictly inside the widthList box,
                        // otherwise the next candidate is tried.
                        if ((DataCalculations.GetSignedDistance(le, intersecPointArray[j]) * clickedDistance) > 0
                            && !SharedFunctions.AreEqualValues((float)clickedDistance, 0f, referenceError))
                        {
                            if (boundings.FirstLoD)
                            {
                                IxtadorPoint point = intersecPointArray[j];
                                if (!(point.GetX() > widthList[0])
                                    || !(point.GetX() < widthList[1])
                                    || !(point.GetY() > widthList[2])
                                    || !(point.GetY() < widthList[3]))
                                {
                                    continue;
                                }
                                weldPoints.Add(new IxtadorPoint(point));
                                isFound = true;
                                break;
                            }

                            weldPoints.Add(new IxtadorPoint(intersecPointArray[j]));
                            isFound = true;
                            break;
                        }
                    }

                    // Two or more intersections with none usable end the trace.
                    if (!isFound)
                    {
                        break;
                    }
                }

                // Stops a trace that has collected no point once the pass index exceeds 1000.
                if ((i > 1000) && weldPoints.Count == 0)
                {
                    break;
                }

                // isFound may still be false from an earlier pass; any intersection then stops the
                // trace.
                if (!isFound)
                {
                    if (intersecPointArray.Count > 0)
                        break;
                }
            }

            // isValid means at least one pass had two or more intersections, and a polyline is
            // built only when some points were collected.
            if (isValid)
            {
                if (weldPoints.Count > 0)
                {
                    weldedShape = (IxtadorPolyline)Kernel.CreateObject(IxtadorShapeType.Polyline);
                    weldedShape.SetVertices(weldPoints);
                }
            }

            return weldedShape;
        }

        /// <summary>
        /// Appends every real intersection of the ellipse with the unbounded line through
        /// lineSegment. Copies of both are rotated by minus the ellipse's RotationAngle, which
        /// lines the ellipse's axes up with x and y. The line is then written as Po + t·(Pf − Po)
        /// and put into the ellipse equation, giving a quadratic in t. Each real root t is applied
        /// to the unrotated segment, since a rotation does not change t. A t outside 0 to 1 still
        /// yields a point, on the line's extension.
        /// </summary>
        private static void GetEllipseLineIntersections(IxtadorEllipticalArc ellipticalArc, IxtadorLine lineSegment, List<IxtadorPoint> forTargetList)
        {
            IxtadorLine lineSegmentTransform = (IxtadorLine)lineSegment.Clone();
            PointTransformations.RotateSegment(lineSegmentTransform, -ellipticalArc.RotationAngle);

            IxtadorEllipticalArc ellipseTransform = (IxtadorEllipticalArc)ellipticalArc.Clone();
            PointTransformations.RotateSegment(ellipseTransform, -ellipticalArc.RotationAngle);

            double radius1 = ellipseTransform.Radius1;
            // radius2 is the second semi-axis, Ratio times Radius1; the two are equal for a
            // circle.
            double radius2 = ellipseTransform.Ratio * radius1;

            double deltaX = lineSegmentTransform.GetPf().GetX() - lineSegmentTransform.GetPo().GetX();
            double deltaY = lineSegmentTransform.GetPf().GetY() - lineSegmentTransform.GetPo().GetY();
            double offsetX = lineSegmentTransform.GetPo().GetX() - ellipseTransform.CenterCoordinate.GetX();
            double offsetY = lineSegmentTransform.GetPo().GetY() - ellipseTransform.CenterCoordinate.GetY();

            // Coefficients of the quadratic in the line parameter
            double equationLeft = radius2 * radius2 * deltaX * deltaX + radius1 * radius1 * deltaY * deltaY;
            // With a = radius1, b = radius2, direction d and start offset o from the centre, the
            // equation is b²(o.x + t·d.x)² + a²(o.y + t·d.y)² = a²b², expanded in powers of t.
            double equationBody = radius2 * radius2 * 2 * deltaX * offsetX + radius1 * radius1 * 2 * deltaY * offsetY;
            double equationEnd = radius2 * radius2 * offsetX * offsetX + radius1 * radius1 * offsetY * offsetY - radius1 * radius1 * radius2 * radius2;

            double[] coefficients = new double[] { equationLeft, equationBody, equationEnd };

            // Both leading terms are zero only for a zero-length segment or zero radii; in that
            // case no roots are sought.
            if (equationLeft != 0 || equationBody != 0)
            {
                ComplexNumber[] solutionArray = SharedFunctions.QuadraticRoots(coefficients);

                for (int i = 0; i < solutionArray.Length; i++)
                {
                    // Only roots whose imaginary part is exactly zero are kept.
                    if (solutionArray[i].Imaginary == 0)
                    {
                        // The root is applied to the unrotated segment's end points.
                        IxtadorPoint point = GetPointOnSegment((float)solutionArray[i].Real, lineSegment.GetPo(), lineSegment.GetPf());
                        forTargetList.Add(point);
                    }
                }
            }
        }

        /// <summary>
        /// Circle–circle weld. Each circle grows during the trace if the click lies outside it and
        /// shrinks if the click lies inside, as recorded in the two flags. As in the circle–line
        /// case, the seam segment nearest the click carries the weld centre.
        /// </summary>
        private static IxtadorPolyline CalculateFilletWeldFromEllipse(IxtadorEllipticalArc firstShape, IxtadorEllipticalArc secondShape, IxtadorPoint clickedPoint, List<float> widthList, out IxtadorEllipticalArc weldedElement)
        {
            EllBoundings boundings = new EllBoundings();
            IxtadorPolyline resultShape = null;
            weldedElement = null;
            bool isValid = false;

            // A click exactly on a circle counts as inside that circle, because the tests below
            // are strict greater-than.
            float distance = Math.Abs(DataCalculations.Distance(clickedPoint, firstShape.CenterCoordinate));
            float distance1 = Math.Abs(DataCalculations.Distance(clickedPoint, secondShape.CenterCoordinate));

            if (distance > firstShape.Radius1)
            {
                boundings.FirstLoD = true;
            }
            else
            {
                boundings.FirstLoD = false;
            }

            if (distance1 > secondShape.Radius1)
            {
                boundings.SecondLoD = true;
            }
            else
            {
                boundings.SecondLoD = false;
            }

            resultShape = CalculateWeldPolyline(firstShape, secondShape, clickedPoint, widthList, boundings);

            // A single-point seam is returned as it is, without a weld circle.
            if (resultShape != null && resultShape.VertexList().Count >= 2)
            {
                List<IxtadorPoint> vertices = resultShape.VertexList();
                float minDistance = float.MaxValue;
                int nearestIndex = -1;

                for (int i = 1; i < vertices.Count; i++)
                {
                    float segmentDistance = Math.Abs(DataCalculations.DistanceFromPointToLine(clickedPoint, vertices[i - 1], vertices[i]));
                    if (segmentDistance < minDistance)
                    {
                        minDistance = segmentDistance;
                        nearestIndex = i - 1;
                    }
                }

                if (nearestIndex >= 0)
                {
                    float segmentAngle = DataCalculations.Angle(vertices[nearestIndex], vertices[nearestIndex + 1]);
                    IxtadorPoint centerPoint = DataCalculations.GetProjectionPoint(vertices[nearestIndex], segmentAngle, clickedPoint);
                    isValid = IsPointOnWeldSegment(centerPoint, resultShape, nearestIndex);

                    if (isValid)
                    {
                        // The radius is measured to the first circle only, as the distance between
                        // the centre and that circle's edge.
                        float radius = Math.Abs(Math.Abs(DataCalculations.Distance(centerPoint, firstShape.CenterCoordinate)) - firstShape.Radius1);

                        weldedElement = (IxtadorEllipticalArc)Kernel.CreateObject(IxtadorShapeType.EllipticalArc);
                        weldedElement.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.Circle);
                        weldedElement.Ratio = 1f;
                        weldedElement.StartAngle = 0;
                        weldedElement.EndAngle = 6.2831855f;
                        weldedElement.CenterCoordinate = new IxtadorPoint(centerPoint);
                        weldedElement.Radius1 = radius;
                    }
                }

                if (!isValid)
                {
                    resultShape = null;
                }
            }

            return resultShape;
        }

        /// <summary>
        /// Bounds only the seam's end segments. For index 0 or the last segment (Count − 2), the
        /// point's parameter along that segment must lie within 0 to 1, while any inner segment is
        /// accepted unchanged. Example: with four vertices, segments 0 and 2 are checked and
        /// segment 1 always passes; with two vertices, the single segment 0 is checked.
        /// </summary>
        private static bool IsPointOnWeldSegment(IxtadorPoint point, IxtadorPolyline polyline, int segmentIndex)
        {
            bool isValid = false;
            List<IxtadorPoint> vertices = polyline.VertexList();

            if (segmentIndex == polyline.VertexList().Count - 2 || segmentIndex == 0)
            {
                float parameter = DataCalculations.GetSegmentParameter(point, vertices[segmentIndex], vertices[segmentIndex + 1]);
                if (parameter >= 0f && parameter <= 1f)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Traces points at equal distance from both circles by changing each copy's radius by the
        /// same shift per pass and intersecting the two copies. The growth term is used only when
        /// both circles grow. If either circle shrinks, the trace stops once the shift reaches that
        /// circle's radius. The other exits match the circle–line trace.
        /// </summary>
        private static IxtadorPolyline CalculateWeldPolyline(IxtadorEllipticalArc firstShape, IxtadorEllipticalArc secondShape, IxtadorPoint clickedPoint, List<float> widthList, EllBoundings boundings)
        {
            float referenceError = 0.00001f;

            List<IxtadorPoint> intersecPointArray = new List<IxtadorPoint>();
            LineEquation eqLine;
            List<IxtadorPoint> weldPoints = new List<IxtadorPoint>();
            bool isValid = false;
            bool isFound = false;
            IxtadorPolyline weldedShape = null;

            float shiftStep = GetShiftStep(firstShape, secondShape);
            IxtadorEllipticalArc firstEll = (IxtadorEllipticalArc)firstShape.Clone();
            IxtadorEllipticalArc secondEll = (IxtadorEllipticalArc)secondShape.Clone();

            firstEll.StartAngle = 0;
            firstEll.EndAngle = 6.2831855f;
            firstEll.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.Circle);
            secondEll.StartAngle = 0;
            secondEll.EndAngle = 6.2831855f;
            secondEll.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.Circle);

            float shift = 0;
            float shiftGrowth = 0;

            // Example with step 0.01: when both circles grow the shifts are 0, 0.02, 0.06 and
            // 0.12; otherwise they are 0, 0.01, 0.02 and 0.03.
            if (boundings.FirstLoD && boundings.SecondLoD)
            {
                shiftGrowth = shiftStep;
            }
            else
            {
                shiftGrowth = 0;
            }

            for (int i = 0; true; i++)
            {
                intersecPointArray.Clear();

                shift = i * (shiftStep + i * shiftGrowth);

                if (boundings.FirstLoD)
                {
                    firstEll.Radius1 = firstShape.Radius1 + shift;
                }
                else
                {
                    // A shrinking first circle ends the trace before its radius would reach zero;
                    // the second circle is handled the same way below.
                    if (shift >= firstShape.Radius1)
                    {
                        break;
                    }

                    firstEll.Radius1 = firstShape.Radius1 - shift;
                }

                if (boundings.SecondLoD)
                {
                    secondEll.Radius1 = secondShape.Radius1 + shift;
                }
                else
                {
                    if (shift >= secondShape.Radius1)
                    {
                        break;
                    }

                    secondEll.Radius1 = secondShape.Radius1 - shift;
                }

                // Only passes that produce two or more points are judged below.
                GetEllipseEllipseIntersections(firstEll, secondEll, intersecPointArray);

                if (intersecPointArray.Count > 1)
                {
                    isValid = true;
                    isFound = false;

                    // The line through the two circle centres splits the candidates. Only a
                    // point on the same side of that line as the click is taken, so the seam
                    // follows the gap the user clicked in. A click exactly on that line selects
                    // nothing.
                    eqLine = DataCalculations.GetLineEquation(firstShape.CenterCoordinate, secondShape.CenterCoordinate, DataCalculations.IsCW(firstShape.CenterCoordinate, secondShape.CenterCoordinate));

                    double tetta = DataCalculations.GetSignedDistance(eqLine, clickedPoint);

                    // A candidate must lie strictly inside the widthList box and on the clicked
                    // side of the centre line. Only the first one that qualifies is added on each pass.
                    for (int i2 = 0; i2 < intersecPointArray.Count; i2++)
                    {
                        if (intersecPointArray[i2].GetX() > widthList[0])
                        {
                            if (intersecPointArray[i2].GetX() < widthList[1])
                            {
                                if (intersecPointArray[i2].GetY() > widthList[2])
                                {
                                    if (intersecPointArray[i2].GetY() < widthList[3])
                                    {
                                        if ((DataCalculations.GetSignedDistance(eqLine, intersecPointArray[i2]) * tetta) > 0)
                                        {
                                            if (!SharedFunctions.AreEqualValues((float)tetta, 0f, referenceError))
                                            {
                                                weldPoints.Add(new IxtadorPoint(intersecPointArray[i2]));
                                                isFound = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Two or more intersections with none usable end the trace.
                    if (isFound == false)
                    {
                        break;
                    }
                }

                // Stops a trace that has collected no point once the pass index exceeds 1000.
                if ((i > 1000) && (weldPoints.Count == 0))
                {
                    break;
                }

                if (isFound == false)
                {
                    if (intersecPointArray.Count > 0)
                        break;
                }
            }

            if (isValid)
            {
                if (weldPoints.Count > 0)
                {
                    weldedShape = (IxtadorPolyline)Kernel.CreateObject(IxtadorShapeType.Polyline);
                    weldedShape.SetVertices(weldPoints);
                }
            }

            return weldedShape;
        }

        /// <summary>
        /// Appends the intersection points of two ellipses, and adds none when both arguments are
        /// the same object. Copies of both are rotated by minus the first ellipse's RotationAngle.
        /// The first ellipse is written as (cx + a·cos θ, cy + b·sin θ) and substituted into the
        /// second ellipse's equation, giving terms in cos², sin², cos, sin, cos·sin and a constant.
        /// Each real root of the resulting quartic is checked by rebuilding the point from the
        /// second ellipse's own parameters.
        /// </summary>
        private static void GetEllipseEllipseIntersections(IxtadorEllipticalArc firstShape, IxtadorEllipticalArc secondShape, List<IxtadorPoint> forTargetList)
        {
            float referenceError = 0.000001f;

            if (!ReferenceEquals(firstShape, secondShape))
            {
                IxtadorEllipticalArc secondShape2 = (IxtadorEllipticalArc)secondShape.Clone();
                PointTransformations.RotateSegment(secondShape2, -firstShape.RotationAngle);

                IxtadorEllipticalArc firstShape2 = (IxtadorEllipticalArc)firstShape.Clone();
                PointTransformations.RotateSegment(firstShape2, -firstShape.RotationAngle);

                float firstShape3 = firstShape2.Radius1;
                float firstShape4 = firstShape2.Ratio * firstShape3;

                float secondShape3 = secondShape2.Radius1;
                float secondShape4 = secondShape2.Ratio * secondShape3;

                // cosAngle and sinAngle are read from the rotated copy of the second ellipse.
                double cosAngle = Math.Cos(secondShape2.RotationAngle);
                double sinAngle = Math.Sin(secondShape2.RotationAngle);

                double firstCenterX = firstShape2.CenterCoordinate.GetX();
                double firstCenterY = firstShape2.CenterCoordinate.GetY();

                double secondCenterX = secondShape2.CenterCoordinate.GetX();
                double secondCenterY = secondShape2.CenterCoordinate.GetY();

                // Because cos² + sin² = 1, axisProduct is the product of the second ellipse's two
                // squared semi-axes, which is the right-hand side of its equation.
                double axisProduct = secondShape3 * secondShape3 * secondShape4 * secondShape4 * (cosAngle * cosAngle + sinAngle * sinAngle) * (cosAngle * cosAngle + sinAngle * sinAngle);
                double mixedTerm = 2 * cosAngle * sinAngle * (secondShape4 * secondShape4 - secondShape3 * secondShape3);
                // The first ellipse's centre relative to the second's; the first ellipse's points
                // are expressed in this offset.
                double centerDeltaX = firstCenterX - secondCenterX;
                double centerDeltaY = firstCenterY - secondCenterY;
                double termX = secondShape4 * secondShape4 * cosAngle * cosAngle + secondShape3 * secondShape3 * sinAngle * sinAngle;
                double termY = secondShape4 * secondShape4 * sinAngle * sinAngle + secondShape3 * secondShape3 * cosAngle * cosAngle;

                // Each name matches the term it multiplies in the equation in θ: cosSquared with
                // cos²θ, sinSquared with sin²θ, cosLinear with cos θ, sinLinear with sin θ and
                // cosSin with cos θ·sin θ.
                double cosSquared = termX * firstShape3 * firstShape3;
                double sinSquared = termY * firstShape4 * firstShape4;
                double cosLinear = 2 * centerDeltaX * termX * firstShape3 + mixedTerm * centerDeltaY * firstShape3;
                double sinLinear = 2 * centerDeltaY * termY * firstShape4 + mixedTerm * centerDeltaX * firstShape4;
                double cosSin = mixedTerm * firstShape3 * firstShape4;
                double constant = termX * centerDeltaX * centerDeltaX + termY * centerDeltaY * centerDeltaY + mixedTerm * centerDeltaX * centerDeltaY - axisProduct;

                // Coefficients of the quartic in tan(angle / 2)
                double coefficient4 = cosSquared + constant - cosLinear;
                // With u = tan(θ/2), cos θ = (1 − u²)/(1 + u²) and sin θ = 2u/(1 + u²), and the
                // equation is multiplied through by (1 + u²)². For example, the u⁴ term collects
                // cosSquared − cosLinear + constant, and the constant term collects cosSquared +
                // cosLinear + constant.
                double coefficient3 = 2 * sinLinear - 2 * cosSin;
                double coefficient2 = 4 * sinSquared + 2 * constant - 2 * cosSquared;
                double coefficient1 = 2 * sinLinear + 2 * cosSin;
                double coefficient0 = cosSquared + constant + cosLinear;

                // The coefficients are narrowed to float before they are passed to QuarticRoots.
                float[] coefficients = new float[] { (float)coefficient4, (float)coefficient3, (float)coefficient2, (float)coefficient1, (float)coefficient0 };

                // When only coefficient0 can be non-zero, the equation has no variable part and no
                // roots are sought.
                if (coefficient4 != 0 || coefficient3 != 0 || coefficient2 != 0 || coefficient1 != 0)
                {
                    ComplexNumber[] solutionArray = SharedFunctions.QuarticRoots(coefficients);

                    for (int i = 0; i < solutionArray.Length; i++)
                    {
                        if (solutionArray[i].Imaginary == 0)
                        {
                            // θ = 2·atan(u) gives the angle on the first ellipse. tetta2, which is
                            // θ + pi, is the opposite point and is tried only if θ fails the
                            // check.
                            double tetta = 2 * Math.Atan(solutionArray[i].Real);
                            double tetta2 = tetta + Math.PI;

                            tetta = DataCalculations.AngleMod((float)tetta);
                            tetta2 = DataCalculations.AngleMod((float)tetta2);

                            IxtadorPoint point = new IxtadorPoint();
                            double sinParameter = 0;
                            double cosParameter = 0;
                            IxtadorPoint point2 = new IxtadorPoint();
                            bool isTrueCoodinate = false;
                            bool isTrueCoodinate2 = false;

                            // sinParameter and cosParameter are solved from the point's offset to
                            // the second centre. point2 rebuilds the point on the second ellipse
                            // from them, and the root is accepted only when point and point2 agree
                            // within referenceError in both x and y.
                            sinParameter = (-secondShape3 * sinAngle * (centerDeltaX + firstShape3 * Math.Cos(tetta)) + secondShape3 * cosAngle * (centerDeltaY + firstShape4 * Math.Sin(tetta))) / (secondShape4 * secondShape3 * (sinAngle * sinAngle + cosAngle * cosAngle));
                            cosParameter = (secondShape4 * cosAngle * (centerDeltaX + firstShape3 * Math.Cos(tetta)) + secondShape4 * sinAngle * (centerDeltaY + firstShape4 * Math.Sin(tetta))) / (secondShape4 * secondShape3 * (sinAngle * sinAngle + cosAngle * cosAngle));

                            point.SetX((float)(firstCenterX + firstShape3 * Math.Cos(tetta)));
                            point.SetY((float)(firstCenterY + firstShape4 * Math.Sin(tetta)));

                            point2.SetX((float)(secondCenterX + secondShape3 * cosAngle * cosParameter - secondShape4 * sinAngle * sinParameter));
                            point2.SetY((float)(secondCenterY + secondShape3 * sinAngle * cosParameter + secondShape4 * cosAngle * sinParameter));

                            isTrueCoodinate = SharedFunctions.AreEqualValues(point.GetX(), point2.GetX(), referenceError);
                            isTrueCoodinate2 = SharedFunctions.AreEqualValues(point.GetY(), point2.GetY(), referenceError);

                            // Checking the validity of the found solution
                            if (isTrueCoodinate & isTrueCoodinate2)
                            {
                                // Points are added as computed from the rotated copy's centre and
                                // axes, with no rotation back.
                                forTargetList.Add(new IxtadorPoint(point));
                            }
                            else
                            {
                                // Second attempt at the opposite angle θ + pi, checked the same
                                // way.
                                point.SetX((float)(firstCenterX + firstShape3 * Math.Cos(tetta2)));
                                point.SetY((float)(firstCenterY + firstShape4 * Math.Sin(tetta2)));

                                sinParameter = (secondShape3 * sinAngle * (centerDeltaX + firstShape3 * Math.Cos(tetta2)) + secondShape3 * cosAngle * (centerDeltaY + firstShape4 * Math.Sin(tetta2))) / (secondShape4 * secondShape3 * (sinAngle * sinAngle + cosAngle * cosAngle));
                                cosParameter = (secondShape4 * cosAngle * (centerDeltaX + firstShape3 * Math.Cos(tetta2)) + secondShape4 * sinAngle * (centerDeltaY + firstShape4 * Math.Sin(tetta2))) / (secondShape4 * secondShape3 * (sinAngle * sinAngle + cosAngle * cosAngle));

                                point2.SetX((float)(secondCenterX + secondShape3 * cosAngle * cosParameter - secondShape4 * sinAngle * sinParameter));
                                point2.SetY((float)(secondCenterY + secondShape3 * sinAngle * cosParameter + secondShape4 * cosAngle * sinParameter));

                                isTrueCoodinate = SharedFunctions.AreEqualValues(point.GetX(), point2.GetX(), referenceError);
                                isTrueCoodinate2 = SharedFunctions.AreEqualValues(point.GetY(), point2.GetY(), referenceError);

                                if (isTrueCoodinate & isTrueCoodinate2)
                                {
                                    forTargetList.Add(new IxtadorPoint(point));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Step size for the offset traces: one thousandth of the larger bounding-box diagonal of
        /// the two shapes, but never below 0.001. Example: diagonals of 50 and 200 give 0.2, and
        /// any pair of diagonals both under 1 gives 0.001.
        /// </summary>
        private static float GetShiftStep(IxtadorShape firstShape, IxtadorShape secondShape)
        {
            IxtadorRectangle firstBounds = new IxtadorRectangle();
            IxtadorRectangle secondBounds = new IxtadorRectangle();

            DataCalculations.GetBoundingRectangle(firstShape, firstBounds);
            DataCalculations.GetBoundingRectangle(secondShape, secondBounds);

            float firstDiagonal = Math.Abs(DataCalculations.Distance(firstBounds.TopLeft, firstBounds.BottomRight));
            float secondDiagonal = Math.Abs(DataCalculations.Distance(secondBounds.TopLeft, secondBounds.BottomRight));

            float shiftStep = Math.Max(firstDiagonal, secondDiagonal) * 0.001f;
            if (shiftStep < 0.001)
            {
                shiftStep = 0.001f;
            }

            return shiftStep;
        }

        /// <summary>
        /// Returns the index k of the edge nearest point, where edge k joins vertex k to vertex
        /// k+1. Edge 0 seeds the minimum, and the loop checks edges 1 onward. A closed polyline
        /// also checks the closing edge from the last vertex back to vertex 0. Ties keep the lower
        /// index, the result is never negative, and the polyline needs at least two vertices.
        /// </summary>
        private static int GetBoundingEdgeIndex(IxtadorPolyline polyline, IxtadorPoint point)
        {
            float distance;
            int edgeIndex;
            List<IxtadorPoint> vertices = polyline.VertexList();

            // One working line is reused for every edge, with its end points replaced by new
            // points built from the vertices on each pass.
            IxtadorLine edge = (IxtadorLine)Kernel.CreateObject(IxtadorShapeType.Line);
            edge.SetPo(new IxtadorPoint(vertices[0]));
            edge.SetPf(new IxtadorPoint(vertices[1]));

            float minDistance = DataCalculations.DistanceFromPointToSegment(edge, point);
            edgeIndex = 0;

            // Example: four vertices give edges 1 and 2 when the polyline is open, and edges 1, 2
            // and 3 (vertex 3 to vertex 0) when it is closed.
            int edgeEnd = polyline.IsClosed() ? vertices.Count + 1 : vertices.Count;
            for (int i = 2; i < edgeEnd; i++)
            {
                edge.SetPo(new IxtadorPoint(vertices[(i - 1) % vertices.Count]));
                edge.SetPf(new IxtadorPoint(vertices[i % vertices.Count]));

                distance = DataCalculations.DistanceFromPointToSegment(edge, point);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    edgeIndex = i - 1;
                }
            }

            return edgeIndex;
        }

        /// <summary>
        /// Linear interpolation, start + parameter·(end − start). A parameter of 0 gives start, 1
        /// gives end and 0.5 the midpoint, while values outside 0 to 1 extend past the ends, as the
        /// intersection routines need for unbounded lines.
        /// </summary>
        private static IxtadorPoint GetPointOnSegment(float parameter, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorPoint point = new IxtadorPoint();
            point.SetX(parameter * (endPoint.GetX() - startPoint.GetX()) + startPoint.GetX());
            point.SetY(parameter * (endPoint.GetY() - startPoint.GetY()) + startPoint.GetY());
            return point;
        }
    }
}
