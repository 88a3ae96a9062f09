namespace Ixtador.Framework.Util
{
    using Ixtador.Framework.Shapes;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed partial class BezierUtil
    {
        private BezierUtil()
        {

        }

        #region Find minimum distance of a point to a Bezier spline

        /// <summary>
        /// Finds the the minimum distance from a point to a Bezier spline in 2D.
        /// The boundaries of the Bezier spline are defined by p0 and p3.
        /// The control points of the Bezier spline are p1 and p2.
        /// uAtMinimumDistance is the u value at the minimum distance.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="point"></param>
        /// <param name="uAtMinimumDistance"></param>
        /// <returns></returns>
        private static float FindMinimumDistanceToBezier(IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IxtadorPoint point, out float uAtMinimumDistance)
        {
            // Samples the cubic at fixed steps of 0.0005, about 2000 evaluations, and keeps the
            // first smallest distance. The result is only as precise as the step, and because u is
            // summed in floats the last sample falls just below 1, so p3 itself may not be
            // sampled.
            float u;
            float uInc = 0.0005F;
            float minimumDistance = float.MaxValue;
            float x, y;
            float distance;
            uAtMinimumDistance = 0.0F;
            // search through the spline to find the local minimum distance:
            u = 0.0F;
            while (u < 1.0F)
            {
                // This is the cubic Bernstein form; for u = 0.5 the weights are 0.125, 0.375,
                // 0.375 and 0.125.
                x = ((1 - u) * (1 - u) * (1 - u)) * p0.X + 3 * u * ((1 - u) * (1 - u)) * p1.X + 3 * u * u * (1 - u) * p2.X + u * u * u * p3.X;
                y = ((1 - u) * (1 - u) * (1 - u)) * p0.Y + 3 * u * ((1 - u) * (1 - u)) * p1.Y + 3 * u * u * (1 - u) * p2.Y + u * u * u * p3.Y;
                distance = point.Distance(x, y);
                // A strict comparison keeps the earliest u when two samples are equally close.
                if (distance < minimumDistance)
                {
                    minimumDistance = distance;
                    uAtMinimumDistance = u;
                }
                u += uInc;
            }
            // return the minimum distance associated with our point
            return minimumDistance;
        }

        #endregion

        #region Find polyline approximation to a Bezier path

        /// <summary>
        /// Appends points to approximatedPointList in curve order from p0 to p3. It relies on the
        /// list already ending at p0 when it is not empty.
        /// </summary>
        private static void FindPolylineApproximationToBezier(float p0X, float p0Y, float p0Z, float p1X, float p1Y, float p1Z, float p2X, float p2Y, float p2Z, float p3X, float p3Y, float p3Z, float maximumError, IList<IxtadorPoint> approximatedPointList)
        {
            // An explicit stack replaces recursion, so deep subdivision cannot overflow the call
            // stack.
            var bezierApproximationDetailStack = new Stack<BezierApproximationDetail>();
            BezierUtil.SubdivideBezier(p0X, p0Y, p0Z, p1X, p1Y, p1Z, p2X, p2Y, p2Z, p3X, p3Y, p3Z, bezierApproximationDetailStack);
            BezierUtil.ProcessBezierApproximationDetailStack(bezierApproximationDetailStack, maximumError, approximatedPointList);
        }

        /// <summary>
        /// Same as the overload above, but halves whose control points lie wholly outside
        /// boundaryRectangle are dropped. The polyline can then have jumps where hidden parts were
        /// skipped.
        /// </summary>
        private static void FindPolylineApproximationToBezier(float p0X, float p0Y, float p0Z, float p1X, float p1Y, float p1Z, float p2X, float p2Y, float p2Z, float p3X, float p3Y, float p3Z, float maximumError, IList<IxtadorPoint> approximatedPointList, IxtadorRectangle boundaryRectangle)
        {
            var bezierApproximationDetailStack = new Stack<BezierApproximationDetail>();
            BezierUtil.SubdivideBezier(p0X, p0Y, p0Z, p1X, p1Y, p1Z, p2X, p2Y, p2Z, p3X, p3Y, p3Z, bezierApproximationDetailStack, boundaryRectangle);
            BezierUtil.ProcessBezierApproximationDetailStack(bezierApproximationDetailStack, maximumError, approximatedPointList, boundaryRectangle);
        }

        /// <summary>
        /// Sub-divides the Bezier in half and pushes each half that is not outside of boundaryRectangle
        /// onto bezierApproximationDetailStack.
        /// p0 to p3 are the Bezier control points, each given by x, y and z.
        /// </summary>
        private static void SubdivideBezier(float p0X, float p0Y, float p0Z, float p1X, float p1Y, float p1Z, float p2X, float p2Y, float p2Z, float p3X, float p3Y, float p3Z, Stack<BezierApproximationDetail> bezierApproximationDetailStack, IxtadorRectangle boundaryRectangle)
        {
            // This is a de Casteljau split at u = 0.5. For x values 0, 0, 4, 4 it gives p01 = 0,
            // p12 = 2, p23 = 4, p012 = 1, p123 = 3 and p0123 = 2. p0123 is the curve point at the
            // split, p0, p01, p012, p0123 are the left half's control points, and p0123, p123,
            // p23, p3 are the right half's.
            float p01X = MidPointValue(p0X, p1X);
            float p12X = MidPointValue(p1X, p2X);
            float p23X = MidPointValue(p2X, p3X);
            float p012X = MidPointValue(p01X, p12X);
            float p123X = MidPointValue(p23X, p12X);
            float p0123X = MidPointValue(p012X, p123X);
            float p012p0123X = MidPointValue(p012X, p0123X);
            float p123p0123X = MidPointValue(p123X, p0123X);
            // The near-start, middle and near-split points are extra midpoints that give five
            // points per half. TryAddQuadraticApproximation tests them as two quadratic pieces.
            float leftNearSplitX = MidPointValue(p012X, p012p0123X);
            float rightNearSplitX = MidPointValue(p123X, p123p0123X);
            float p01p0X = MidPointValue(p01X, p0X);
            float leftNearStartX = MidPointValue(p01X, p01p0X);
            float p23p3X = MidPointValue(p23X, p3X);
            float rightNearEndX = MidPointValue(p23X, p23p3X);
            float leftMiddleX = MidPointValue(leftNearSplitX, leftNearStartX);
            float rightMiddleX = MidPointValue(rightNearSplitX, rightNearEndX);
            float p01Y = MidPointValue(p0Y, p1Y);
            float p12Y = MidPointValue(p1Y, p2Y);
            float p23Y = MidPointValue(p2Y, p3Y);
            float p012Y = MidPointValue(p01Y, p12Y);
            float p123Y = MidPointValue(p23Y, p12Y);
            float p0123Y = MidPointValue(p012Y, p123Y);
            float p012p0123Y = MidPointValue(p012Y, p0123Y);
            float p123p0123Y = MidPointValue(p123Y, p0123Y);
            float leftNearSplitY = MidPointValue(p012Y, p012p0123Y);
            float rightNearSplitY = MidPointValue(p123Y, p123p0123Y);
            float p01p0Y = MidPointValue(p01Y, p0Y);
            float leftNearStartY = MidPointValue(p01Y, p01p0Y);
            float p23p3Y = MidPointValue(p23Y, p3Y);
            float rightNearEndY = MidPointValue(p23Y, p23p3Y);
            float leftMiddleY = MidPointValue(leftNearSplitY, leftNearStartY);
            float rightMiddleY = MidPointValue(rightNearSplitY, rightNearEndY);
            float p01Z = MidPointValue(p0Z, p1Z);
            float p12Z = MidPointValue(p1Z, p2Z);
            float p23Z = MidPointValue(p2Z, p3Z);
            float p012Z = MidPointValue(p01Z, p12Z);
            float p123Z = MidPointValue(p23Z, p12Z);
            float p0123Z = MidPointValue(p012Z, p123Z);
            float p012p0123Z = MidPointValue(p012Z, p0123Z);
            float p123p0123Z = MidPointValue(p123Z, p0123Z);
            float leftNearSplitZ = MidPointValue(p012Z, p012p0123Z);
            float rightNearSplitZ = MidPointValue(p123Z, p123p0123Z);
            float p01p0Z = MidPointValue(p01Z, p0Z);
            float leftNearStartZ = MidPointValue(p01Z, p01p0Z);
            float p23p3Z = MidPointValue(p23Z, p3Z);
            float rightNearEndZ = MidPointValue(p23Z, p23p3Z);
            float leftMiddleZ = MidPointValue(leftNearSplitZ, leftNearStartZ);
            float rightMiddleZ = MidPointValue(rightNearSplitZ, rightNearEndZ);
            QuadraticApproximationPoints quadraticApproximationPoints1 = new QuadraticApproximationPoints();
            CubicBezierPoints cubicBezierPoints1 = new CubicBezierPoints();
            BezierApproximationDetail approximationDetail1 = new BezierApproximationDetail();
            // The right half is pushed first so that the left half is popped first. Points are
            // then appended from start to end, and reversing the order would scramble the
            // polyline.
            if (!BezierUtil.IsBezierOutsideBoundary(p0123X, p0123Y, p123X, p123Y, p23X, p23Y, p3X, p3Y, boundaryRectangle))
            {
                quadraticApproximationPoints1 = new QuadraticApproximationPoints(p0123X, p0123Y, p0123Z, rightNearSplitX, rightNearSplitY, rightNearSplitZ, rightMiddleX, rightMiddleY, rightMiddleZ, rightNearEndX, rightNearEndY, rightNearEndZ, p3X, p3Y, p3Z);
                cubicBezierPoints1 = new CubicBezierPoints(p0123X, p0123Y, p0123Z, p123X, p123Y, p123Z, p23X, p23Y, p23Z, p3X, p3Y, p3Z);
                approximationDetail1 = new BezierApproximationDetail(cubicBezierPoints1, quadraticApproximationPoints1);
                bezierApproximationDetailStack.Push(approximationDetail1);
            }

            QuadraticApproximationPoints quadraticApproximationPoints2 = new QuadraticApproximationPoints();
            CubicBezierPoints cubicBezierPoints2 = new CubicBezierPoints();
            BezierApproximationDetail approximationDetail2 = new BezierApproximationDetail();
            // The test uses the control points of the half. A cubic lies inside the hull of its
            // control points, so a half judged outside cannot show any visible part.
            if (!BezierUtil.IsBezierOutsideBoundary(p0X, p0Y, p01X, p01Y, p012X, p012Y, p0123X, p0123Y, boundaryRectangle))
            {
                quadraticApproximationPoints2 = new QuadraticApproximationPoints(p0X, p0Y, p0Z, leftNearStartX, leftNearStartY, leftNearStartZ, leftMiddleX, leftMiddleY, leftMiddleZ, leftNearSplitX, leftNearSplitY, leftNearSplitZ, p0123X, p0123Y, p0123Z);
                cubicBezierPoints2 = new CubicBezierPoints(p0X, p0Y, p0Z, p01X, p01Y, p01Z, p012X, p012Y, p012Z, p0123X, p0123Y, p0123Z);
                approximationDetail2 = new BezierApproximationDetail(cubicBezierPoints2, quadraticApproximationPoints2);
                bezierApproximationDetailStack.Push(approximationDetail2);
            }
        }

        /// <summary>
        /// Sub-divides the Bezier in half and pushes both halves onto bezierApproximationDetailStack.
        /// p0 to p3 are the Bezier control points, each given by x, y and z.
        /// bezierApproximationDetailStack is used to store intermediate results instead of recursion.
        /// </summary>
        private static void SubdivideBezier(float p0X, float p0Y, float p0Z, float p1X, float p1Y, float p1Z, float p2X, float p2Y, float p2Z, float p3X, float p3Y, float p3Z, Stack<BezierApproximationDetail> bezierApproximationDetailStack)
        {
            // This is the same split as the bounded overload but without culling. Both halves are
            // always pushed, right first, so the left half is processed first.
            float p01X = MidPointValue(p0X, p1X);
            float p12X = MidPointValue(p1X, p2X);
            float p23X = MidPointValue(p2X, p3X);
            float p012X = MidPointValue(p01X, p12X);
            float p123X = MidPointValue(p23X, p12X);
            float p0123X = MidPointValue(p012X, p123X);
            float p012p0123X = MidPointValue(p012X, p0123X);
            float p123p0123X = MidPointValue(p123X, p0123X);
            float leftNearSplitX = MidPointValue(p012X, p012p0123X);
            float rightNearSplitX = MidPointValue(p123X, p123p0123X);
            float p01p0X = MidPointValue(p01X, p0X);
            float leftNearStartX = MidPointValue(p01X, p01p0X);
            float p23p3X = MidPointValue(p23X, p3X);
            float rightNearEndX = MidPointValue(p23X, p23p3X);
            float leftMiddleX = MidPointValue(leftNearSplitX, leftNearStartX);
            float rightMiddleX = MidPointValue(rightNearSplitX, rightNearEndX);
            float p01Y = MidPointValue(p0Y, p1Y);
            float p12Y = MidPointValue(p1Y, p2Y);
            float p23Y = MidPointValue(p2Y, p3Y);
            float p012Y = MidPointValue(p01Y, p12Y);
            float p123Y = MidPointValue(p23Y, p12Y);
            float p0123Y = MidPointValue(p012Y, p123Y);
            float p012p0123Y = MidPointValue(p012Y, p0123Y);
            float p123p0123Y = MidPointValue(p123Y, p0123Y);
            float leftNearSplitY = MidPointValue(p012Y, p012p0123Y);
            float rightNearSplitY = MidPointValue(p123Y, p123p0123Y);
            float p01p0Y = MidPointValue(p01Y, p0Y);
            float leftNearStartY = MidPointValue(p01Y, p01p0Y);
            float p23p3Y = MidPointValue(p23Y, p3Y);
            float rightNearEndY = MidPointValue(p23Y, p23p3Y);
            float leftMiddleY = MidPointValue(leftNearSplitY, leftNearStartY);
            float rightMiddleY = MidPointValue(rightNearSplitY, rightNearEndY);
            float p01Z = MidPointValue(p0Z, p1Z);
            float p12Z = MidPointValue(p1Z, p2Z);
            float p23Z = MidPointValue(p2Z, p3Z);
            float p012Z = MidPointValue(p01Z, p12Z);
            float p123Z = MidPointValue(p23Z, p12Z);
            float p0123Z = MidPointValue(p012Z, p123Z);
            float p012p0123Z = MidPointValue(p012Z, p0123Z);
            float p123p0123Z = MidPointValue(p123Z, p0123Z);
            float leftNearSplitZ = MidPointValue(p012Z, p012p0123Z);
            float rightNearSplitZ = MidPointValue(p123Z, p123p0123Z);
            float p01p0Z = MidPointValue(p01Z, p0Z);
            float leftNearStartZ = MidPointValue(p01Z, p01p0Z);
            float p23p3Z = MidPointValue(p23Z, p3Z);
            float rightNearEndZ = MidPointValue(p23Z, p23p3Z);
            float leftMiddleZ = MidPointValue(leftNearSplitZ, leftNearStartZ);
            float rightMiddleZ = MidPointValue(rightNearSplitZ, rightNearEndZ);
            QuadraticApproximationPoints quadraticApproximationPoints1 = new QuadraticApproximationPoints();
            quadraticApproximationPoints1 = new QuadraticApproximationPoints(p0123X, p0123Y, p0123Z, rightNearSplitX, rightNearSplitY, rightNearSplitZ, rightMiddleX, rightMiddleY, rightMiddleZ, rightNearEndX, rightNearEndY, rightNearEndZ, p3X, p3Y, p3Z);
            CubicBezierPoints cubicBezierPoints1 = new CubicBezierPoints();
            cubicBezierPoints1 = new CubicBezierPoints(p0123X, p0123Y, p0123Z, p123X, p123Y, p123Z, p23X, p23Y, p23Z, p3X, p3Y, p3Z);
            BezierApproximationDetail approximationDetail1 = new BezierApproximationDetail();
            approximationDetail1 = new BezierApproximationDetail(cubicBezierPoints1, quadraticApproximationPoints1);
            bezierApproximationDetailStack.Push(approximationDetail1);
            QuadraticApproximationPoints quadraticApproximationPoints2 = new QuadraticApproximationPoints();
            quadraticApproximationPoints2 = new QuadraticApproximationPoints(p0X, p0Y, p0Z, leftNearStartX, leftNearStartY, leftNearStartZ, leftMiddleX, leftMiddleY, leftMiddleZ, leftNearSplitX, leftNearSplitY, leftNearSplitZ, p0123X, p0123Y, p0123Z);
            CubicBezierPoints cubicBezierPoints2 = new CubicBezierPoints();
            cubicBezierPoints2 = new CubicBezierPoints(p0X, p0Y, p0Z, p01X, p01Y, p01Z, p012X, p012Y, p012Z, p0123X, p0123Y, p0123Z);
            BezierApproximationDetail approximationDetail2 = new BezierApproximationDetail();
            approximationDetail2 = new BezierApproximationDetail(cubicBezierPoints2, quadraticApproximationPoints2);
            bezierApproximationDetailStack.Push(approximationDetail2);
        }

        private static void ProcessBezierApproximationDetailStack(Stack<BezierApproximationDetail> bezierApproximationDetailStack, float maximumError, IList<IxtadorPoint> approximatedPointList, IxtadorRectangle boundaryRectangle)
        {
            BezierApproximationDetail bezierApproximationDetail;
            // Each pop either appends points or pushes two finer halves, left on top. Depth-first
            // order therefore keeps the output ordered along the curve. There is no depth limit:
            // the loop ends only when every piece passes the error test, so a maximumError of zero
            // or less never passes.
            while (bezierApproximationDetailStack.Count() > 0)
            {
                bezierApproximationDetail = bezierApproximationDetailStack.Pop();
                // A failed piece is split again from its own cubic control points, not from the
                // five approximation points.
                if (!BezierUtil.TryAddQuadraticApproximation(bezierApproximationDetail.ApproximatedPoints, maximumError, approximatedPointList))
                {
                    //if we get to this point, we have not found a good approximation for this control point group.
                    //bezierControlPointsStack will be adding further sub-divisions to other control points
                    //since we do not have a good approximation for this control point group, we sub-divide it
                    CubicBezierPoints cbp;
                    cbp = bezierApproximationDetail.BezierPoints;
                    // The split pushes onto the same stack, so the new left half is handled before
                    // any piece still waiting below it.
                    BezierUtil.SubdivideBezier(cbp.XP0, cbp.YP0, cbp.ZP0, cbp.XP1, cbp.YP1, cbp.ZP1, cbp.XP2, cbp.YP2, cbp.ZP2, cbp.XP3, cbp.YP3, cbp.ZP3, bezierApproximationDetailStack, boundaryRectangle);
                }
            }
        }

        private static void ProcessBezierApproximationDetailStack(Stack<BezierApproximationDetail> bezierApproximationDetailStack, float maximumError, IList<IxtadorPoint> approximatedPointList)
        {
            BezierApproximationDetail bezierApproximationDetail;
            while (bezierApproximationDetailStack.Count() > 0)
            {
                bezierApproximationDetail = bezierApproximationDetailStack.Pop();
                // If this test fails, the piece is split again from its cubic control points.
                if (!BezierUtil.TryAddQuadraticApproximation(bezierApproximationDetail.ApproximatedPoints, maximumError, approximatedPointList))
                {
                    //if we get to this point, we have not found a good approximation for this control point group.
                    //bezierControlPointsStack will be adding further sub-divisions to other control points
                    //since we do not have a good approximation for this control point group, we sub-divide it
                    CubicBezierPoints cbp;
                    cbp = bezierApproximationDetail.BezierPoints;
                    BezierUtil.SubdivideBezier(cbp.XP0, cbp.YP0, cbp.ZP0, cbp.XP1, cbp.YP1, cbp.ZP1, cbp.XP2, cbp.YP2, cbp.ZP2, cbp.XP3, cbp.YP3, cbp.ZP3, bezierApproximationDetailStack);
                }
            }
        }

        /// <summary>
        /// This function checks if the approximation points are within the maximumError of straight lines.
        /// P0 and P4 are the end points and P2 is the middle point;
        /// if the approximation is good, the points are added to approximatedPointList.
        /// </summary>
        /// <param name="p01p5Points"></param>
        /// <param name="maximumError"></param>
        /// <param name="approximatedPointList"></param>
        /// <returns></returns>
        private static bool TryAddQuadraticApproximation(QuadraticApproximationPoints p01p5Points, float maximumError, IList<IxtadorPoint> approximatedPointList)
        {
            // Only accepted pieces append points. A rejected piece leaves the list unchanged for
            // the caller to subdivide.
            bool hasTheSolutionBeenFound = false;
            //see how close the middle point is to making this a straight line
            if (BezierUtil.IsQuadraticApproximationWithinError(p01p5Points, maximumError))
            {
                //good approximation for this spline, no sub-division needs to be done.
                hasTheSolutionBeenFound = true;
                //if this is the first point, add it to the approximatedPointList
                if (approximatedPointList.Count() == 0)
                {
                    approximatedPointList.Add(new IxtadorPoint(p01p5Points.XP0, p01p5Points.YP0, p01p5Points.ZP0));
                }
                // Two points are added per accepted piece, the middle P2 and the end P4.
                approximatedPointList.Add(new IxtadorPoint(p01p5Points.XP2, p01p5Points.YP2, p01p5Points.ZP2));
                approximatedPointList.Add(new IxtadorPoint(p01p5Points.XP4, p01p5Points.YP4, p01p5Points.ZP4));
            }
            return hasTheSolutionBeenFound;
        }

        /// <summary>
        /// Returns true if both halves of the approximation are estimated to be within maximumError.
        /// </summary>
        /// <param name="p01p5Points"></param>
        /// <param name="maximumError"></param>
        /// <returns></returns>
        private static bool IsQuadraticApproximationWithinError(QuadraticApproximationPoints p01p5Points, float maximumError)
        {
            var isOnSegment = false;
            // Each triple (P0,P1,P2) and (P2,P3,P4) is treated as a quadratic Bezier. Both must be
            // under maximumError for the piece to be accepted.
            var estimatedError = EstimateMaximumError(p01p5Points.XP0, p01p5Points.YP0, p01p5Points.XP1, p01p5Points.YP1, p01p5Points.XP2, p01p5Points.YP2);
            var estimatedError2 = EstimateMaximumError(p01p5Points.XP2, p01p5Points.YP2, p01p5Points.XP3, p01p5Points.YP3, p01p5Points.XP4, p01p5Points.YP4);
            // The non-short-circuit & evaluates both comparisons, but both estimates are already
            // computed, so it acts like &&.
            if (estimatedError < maximumError & estimatedError2 < maximumError)
            {
                //good approximation for this spline, no sub-division needs to be done.
                isOnSegment = true;
            }
            return isOnSegment;
        }

        /// <summary>
        /// Returns true if the bounding box containing the points on the bezier is outside of the larger boundary.
        /// </summary>
        /// <param name="p0X"></param>
        /// <param name="p0Y"></param>
        /// <param name="p1X"></param>
        /// <param name="p1Y"></param>
        /// <param name="p2X"></param>
        /// <param name="p2Y"></param>
        /// <param name="p3X"></param>
        /// <param name="p3Y"></param>
        /// <param name="boundary"></param>
        /// <returns></returns>
        private static bool IsBezierOutsideBoundary(float p0X, float p0Y, float p1X, float p1Y, float p2X, float p2Y, float p3X, float p3Y, IxtadorRectangle boundary)
        {
            var isOutside = false;
            IxtadorRectangle boundingRectangle = null;
            boundingRectangle = new IxtadorRectangle();
            // BoundaryOfPointList always returns true, so the result depends only on IsOutside.
            if (BezierUtil.BoundaryOfPointList(p0X, p0Y, p1X, p1Y, p2X, p2Y, p3X, p3Y, boundingRectangle))
            {
                isOutside = boundingRectangle.IsOutside(boundary);
            }
            return isOutside;
        }

        #endregion

        /// <summary>
        /// Finds the midpoint of 2 values.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static float MidPointValue(float value1, float value2)
        {
            // Overflows to infinity when the sum exceeds the float range, even if both values fit.
            return (value1 + value2) / 2.0F;
        }

        /// <summary>
        /// Finds an estimate of the maximum error from the actual bezier curve to the straight line from
        /// (p0X, p0Y) to (p2X, p2Y);
        /// (p1X, p1Y) is the control point.
        /// </summary>
        /// <param name="p0X"></param>
        /// <param name="p0Y"></param>
        /// <param name="p1X"></param>
        /// <param name="p1Y"></param>
        /// <param name="p2X"></param>
        /// <param name="p2Y"></param>
        /// <returns></returns>
        private static float EstimateMaximumError(float p0X, float p0Y, float p1X, float p1Y, float p2X, float p2Y)
        {
            // Only one sample is used, at u = 0.5 of the quadratic. For p0 (0,0), p1 (1,2) and p2
            // (2,0) the sample is (1,1), which PointLineDistance measures against the line through
            // (0,0) at angle 0. A bulge away from u = 0.5 is not measured.
            float u;
            float xBezier;
            float yBezier;
            float m;
            // The line through p0 is given by its angle, so a zero-length chord gives Atan2(0,0) =
            // 0 rather than failing.
            m = (float)Math.Atan2(p2Y - p0Y, p2X - p0X);
            u = 1.0F / 2.0F;
            xBezier = ((1 - u) * (1 - u)) * p0X + 2.0F * (1 - u) * u * p1X + u * u * p2X;
            yBezier = ((1 - u) * (1 - u)) * p0Y + 2.0F * (1 - u) * u * p1Y + u * u * p2Y;
            return PointLineDistance(p0X, p0Y, m, xBezier, yBezier);
        }

        /// <summary>
        /// Finds the rectangle to which all 4 points belong.  The top and bottom boundary depend on y, and the left
        /// to right boundary depend on x.
        /// </summary>
        /// <param name="xP0"></param>
        /// <param name="yP0"></param>
        /// <param name="xP1"></param>
        /// <param name="yP1"></param>
        /// <param name="xP2"></param>
        /// <param name="yP2"></param>
        /// <param name="xP3"></param>
        /// <param name="yP3"></param>
        /// <param name="shapeBoundary"></param>
        /// <returns></returns>
        public static bool BoundaryOfPointList(float xP0, float yP0, float xP1, float yP1, float xP2, float yP2, float xP3, float yP3, IxtadorRectangle shapeBoundary)
        {

            //Assign initial values:
            shapeBoundary.TopLeftPoint.Y = float.MinValue;
            shapeBoundary.TopLeftPoint.X = float.MinValue;
            shapeBoundary.BottomRightPoint.Y = float.MaxValue;
            shapeBoundary.BottomRightPoint.X = float.MaxValue;
            //Compare to minimum values
            if (xP0 < shapeBoundary.BottomRightPoint.X)
            {
                shapeBoundary.BottomRightPoint.X = xP0;
            }
            if (yP0 < shapeBoundary.BottomRightPoint.Y)
            {
                shapeBoundary.BottomRightPoint.Y = yP0;
            }
            if (xP1 < shapeBoundary.BottomRightPoint.X)
            {
                shapeBoundary.BottomRightPoint.X = xP1;
            }
            if (yP1 < shapeBoundary.BottomRightPoint.Y)
            {
                shapeBoundary.BottomRightPoint.Y = yP1;
            }
            if (xP2 < shapeBoundary.BottomRightPoint.X)
            {
                shapeBoundary.BottomRightPoint.X = xP2;
            }
            if (yP2 < shapeBoundary.BottomRightPoint.Y)
            {
                shapeBoundary.BottomRightPoint.Y = yP2;
            }
            if (xP3 < shapeBoundary.BottomRightPoint.X)
            {
                shapeBoundary.BottomRightPoint.X = xP3;
            }
            if (yP3 < shapeBoundary.BottomRightPoint.Y)
            {
                shapeBoundary.BottomRightPoint.Y = yP3;
            }
            //Compare to maximum values
            if (xP0 > shapeBoundary.TopLeftPoint.X)
            {
                shapeBoundary.TopLeftPoint.X = xP0;
            }
            if (yP0 > shapeBoundary.TopLeftPoint.Y)
            {
                shapeBoundary.TopLeftPoint.Y = yP0;
            }
            if (xP1 > shapeBoundary.TopLeftPoint.X)
            {
                shapeBoundary.TopLeftPoint.X = xP1;
            }
            if (yP1 > shapeBoundary.TopLeftPoint.Y)
            {
                shapeBoundary.TopLeftPoint.Y = yP1;
            }
            if (xP2 > shapeBoundary.TopLeftPoint.X)
            {
                shapeBoundary.TopLeftPoint.X = xP2;
            }
            if (yP2 > shapeBoundary.TopLeftPoint.Y)
            {
                shapeBoundary.TopLeftPoint.Y = yP2;
            }
            if (xP3 > shapeBoundary.TopLeftPoint.X)
            {
                shapeBoundary.TopLeftPoint.X = xP3;
            }
            if (yP3 > shapeBoundary.TopLeftPoint.Y)
            {
                shapeBoundary.TopLeftPoint.Y = yP3;
            }
            return true;
        }

        /// <summary>
        /// Finds a point on a Bezier for a u value.  Point0 to Point3 are the 4 control points of the Bezier in order.
        /// </summary>
        /// <param name="point0"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="uOfThePoint"></param>
        /// <returns></returns>
        public static IxtadorPoint FindPointOnABezier(IxtadorPoint point0, IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3, float uOfThePoint)
        {
            // Returns null when u is outside 0 to 1. Only X and Y are computed, and Z is left at
            // the default of the new point.
            IxtadorPoint ixtadorPoint = null;
            float u;
            float pointOnCurveX;
            float pointOnCurveY;
            if (uOfThePoint >= 0.0F & uOfThePoint <= 1.0F)
            {
                u = uOfThePoint;
                //construct point using the equation of a cubic bezier curve
                ixtadorPoint = new IxtadorPoint();
                pointOnCurveX = ((1 - u) * (1 - u) * (1 - u)) * point0.X + 3.0F * u * ((1 - u) * (1 - u)) * point1.X + 3.0F * u * u * (1 - u) * point2.X + u * u * u * point3.X;
                pointOnCurveY = ((1 - u) * (1 - u) * (1 - u)) * point0.Y + 3.0F * u * ((1 - u) * (1 - u)) * point1.Y + 3.0F * u * u * (1 - u) * point2.Y + u * u * u * point3.Y;
                ixtadorPoint.X = pointOnCurveX;
                ixtadorPoint.Y = pointOnCurveY;
            }
            return ixtadorPoint;
        }

        /// <summary>
        /// Finds a point on a bezier path for a bezier parameter.
        /// </summary>
        /// <param name="bezierParameterOfThePoint"></param>
        /// <param name="bezierPath"></param>
        /// <returns></returns>
        public static IxtadorPoint FindPointOnABezierPath(BezierParameter bezierParameterOfThePoint, IxtadorBezierPath bezierPath)
        {

            IxtadorPoint pointOnCurve = null;
            IList<IxtadorPoint> bezierControlPoints = bezierPath.ControlPoints;
            // Segment k uses control points 3k to 3k+3, and neighbouring segments share their end
            // point. For example, segment 1 uses indices 3 to 6 and needs at least 7 points.
            int index = 3 * bezierParameterOfThePoint.Segment;
            if (index + 3 < bezierControlPoints.Count())
            {
                float u = (float)bezierParameterOfThePoint.U;
                // Returns null if the segment index is past the end or U is outside 0 to 1.
                if (bezierParameterOfThePoint.U >= 0.0F & bezierParameterOfThePoint.U <= 1.0F)
                {
                    pointOnCurve = BezierUtil.FindPointOnABezier(bezierControlPoints[index], bezierControlPoints[index + 1], bezierControlPoints[index + 2], bezierControlPoints[index + 3], u);
                }
            }
            return pointOnCurve;
        }

        /// <summary>
        /// For a point on a Bezier path, this will find the bezier parameter associated with the point.
        /// Uses brute force to search for the minimum distance between the point and the path.
        /// Finds where the minimum distance is and returns the associated U value.
        /// </summary>
        /// <param name="pointToFindParameter"></param>
        /// <param name="bezierPath"></param>
        /// <returns></returns>
        public static BezierParameter FindParameterOfPointOnBezierPath(IxtadorPoint pointToFindParameter, IxtadorBezierPath bezierPath)
        {
            BezierParameter bezierParameter;
            bezierParameter = new BezierParameter();
            
            IList<IxtadorPoint> bezierControlPoints = bezierPath.ControlPoints;

            float minimumDistance = float.MaxValue;
            float distance;
            float segmentU;
            float u = 0.0F;
            // Stays -1 when the path has fewer than 4 control points. The new BezierParameter is
            // then returned without being set.
            int index = -1;
            int i = 0;
            // Steps by 3 because segments share end points, so i / 3 is the segment index. On a
            // tie the earlier segment is kept.
            while (i < bezierControlPoints.Count() - 3)
            {
                //search through each bezier to find the closest
                distance = FindMinimumDistanceToBezier(bezierControlPoints[i], bezierControlPoints[i + 1], bezierControlPoints[i + 2], bezierControlPoints[i + 3], pointToFindParameter, out segmentU);
                if (distance < minimumDistance)
                {
                    minimumDistance = distance;
                    index = i / 3;
                    u = segmentU;
                }
                i += 3;
            }
            if (index >= 0)
            {
                bezierParameter = new BezierParameter(index, u);
            }
            return bezierParameter;
        }

        /// <summary>
        /// For a parameter of a Bezier, this function finds the angle that is tangent to the curve.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="uOfThePoint"></param>
        /// <returns></returns>
        public static float FindDirectionAngleOfAPointOnBezier(IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, float uOfThePoint)
        {
            // Returned unchanged, as pi/2, when u is outside 0 to 1.
            float angleOfTangent = (float)Math.PI / 2.0F;
            if (uOfThePoint >= 0.0F)
            {
                if (uOfThePoint <= 1.0F)
                {
                    float u = uOfThePoint;
                    // This is the derivative of the cubic. If the control points coincide, both
                    // components are 0 and Atan2 returns 0.
                    float Dx = -3.0F * p0.X * (1.0F - u) * (1.0F - u) + 3.0F * p1.X * (3.0F * u * u - 4.0F * u + 1.0F) + 3.0F * p2.X * (2.0F * u - 3.0F * u * u) + 3.0F * p3.X * u * u;
                    float Dy = -3.0F * p0.Y * (1.0F - u) * (1.0F - u) + 3.0F * p1.Y * (3.0F * u * u - 4.0F * u + 1.0F) + 3.0F * p2.Y * (2.0F * u - 3.0F * u * u) + 3.0F * p3.Y * u * u;
                    angleOfTangent = (float)Math.Atan2(Dy, Dx);
                }
            }
            return angleOfTangent;
        }

        #region Bezier Approximation

        /// <summary>
        /// Finds a approximated list of points to a bezier path within a maximumError.
        /// </summary>
        /// <param name="bezierPath"></param>
        /// <param name="maximumError"></param>
        /// <param name="approximatedPointList"></param>
        public static void FindPolylineApproximationToBezierPath(IxtadorBezierPath bezierPath, float maximumError, IList<IxtadorPoint> approximatedPointList)
        {
            // The list passed in is shared by every segment, so the segments form one continuous
            // polyline.
            IList<IxtadorPoint> bezierControlPoints = bezierPath.ControlPoints;
            int index = 0;
            // Handles every full segment of 4 points. Trailing points that do not complete a
            // segment are ignored.
            while (index < bezierControlPoints.Count - 3)
            {
                BezierUtil.FindPolylineApproximationToBezier(bezierControlPoints[index].X, bezierControlPoints[index].Y, bezierControlPoints[index].Z, bezierControlPoints[index + 1].X, bezierControlPoints[index + 1].Y, bezierControlPoints[index + 1].Z, bezierControlPoints[index + 2].X, bezierControlPoints[index + 2].Y, bezierControlPoints[index + 2].Z, bezierControlPoints[index + 3].X, bezierControlPoints[index + 3].Y, bezierControlPoints[index + 3].Z, maximumError, approximatedPointList);
                index += 3;
            }
        }

        /// <summary>
        /// Use for drawing a bezier since its performance is improved due to the boundaryrectangle being used to remove segments that can't be seen.
        /// </summary>
        /// <param name="bezierControlPoints"></param>
        /// <param name="maximumError"></param>
        /// <param name="boundaryRectangle"></param>
        /// <param name="approximatedPointList"></param>
        public static void FindPolylineApproximationToBezierToDraw(IList<IxtadorPoint> bezierControlPoints, float maximumError, IxtadorRectangle boundaryRectangle, IList<IxtadorPoint> approximatedPointList)
        {
            // Only control points 0 to 3 are used, so only the first segment is drawn, and the
            // list must hold at least 4 points.
            int index = 0;
            BezierUtil.FindPolylineApproximationToBezier(bezierControlPoints[index].X, bezierControlPoints[index].Y, bezierControlPoints[index].Z, bezierControlPoints[index + 1].X, bezierControlPoints[index + 1].Y, bezierControlPoints[index + 1].Z, bezierControlPoints[index + 2].X, bezierControlPoints[index + 2].Y, bezierControlPoints[index + 2].Z, bezierControlPoints[index + 3].X, bezierControlPoints[index + 3].Y, bezierControlPoints[index + 3].Z, maximumError, approximatedPointList, boundaryRectangle);
        }

        #endregion

        #region Bezier - Line Intersections

        /// <summary>
        /// For a bezier, find the u values that intercept the line.
        /// Documentation found in Bezier Intersections.htm.
        /// </summary>
        /// <param name="lineStartPoint"></param>
        /// <param name="lineEndPoint"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="intersectionUList"></param>
        public static void FindBezierLineIntersection(IxtadorPoint lineStartPoint, IxtadorPoint lineEndPoint, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IList<float> intersectionUList)
        {
            //find constants by moving origin
            float m0x = lineStartPoint.X;
            float m0y = lineStartPoint.Y;
            float m1x = lineEndPoint.X;
            // The line's direction vector is (Dx, Cy). The cross product of (B(u) - lineStart)
            // with this vector is a cubic in u that is zero where the curve meets the infinite
            // line, not just the segment.
            float Cy = (lineEndPoint.Y - m0y);
            float Dx = (m1x - m0x);
            float a3 = ((-p0.X + 3 * p1.X - 3 * p2.X + p3.X) * Cy - (-p0.Y + 3 * p1.Y - 3 * p2.Y + p3.Y) * Dx);
            float a2 = ((3 * p0.X - 6 * p1.X + 3 * p2.X) * Cy - (3 * p0.Y - 6 * p1.Y + 3 * p2.Y) * Dx);
            float a1 = ((-3 * p0.X + 3 * p1.X) * Cy - (-3 * p0.Y + 3 * p1.Y) * Dx);
            float a0 = ((p0.X - m0x) * Cy - (p0.Y - m0y) * Dx);
            // The coefficients are stored from the highest order down.
            float[] polynomialCoefficients = new float[4];
            polynomialCoefficients[0] = a3;
            polynomialCoefficients[1] = a2;
            polynomialCoefficients[2] = a1;
            polynomialCoefficients[3] = a0;
            // If only a3 is non-zero the root finder is skipped. When all four coefficients are
            // zero, the curve lies on the line and no u values are added.
            if (a2 != 0.0F | a1 != 0.0F | a0 != 0.0F)
            {
                //polynomial orders 3, 2, 1, 0 are valid for the function FindRoot
                ComplexNumber[] roots = MathUtil.FindRoot(polynomialCoefficients);
                for (int i = 0; i < roots.Length; i += 1)
                {
                    //find real roots:
                    if (roots[i].ImaginaryNumber == 0.0F)
                    {
                        float uInterception = (float)roots[i].RealNumber;
                        intersectionUList.Add(uInterception);
                    }
                }
            }
        }

        /// <summary>
        /// For a Bezier, find the u values that intercept the arc.
        /// Documentation found in Bezier Intersections.htm.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="arc"></param>
        /// <param name="intersectionUList"></param>
        public static void FindBezierArcIntersection(IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IxtadorEllipticalArc arc, IList<float> intersectionUList)
        {
            float r0 = arc.MajorLength;
            float r1 = arc.RatioMinorMajor * r0;
            // The cubic in power form is x(u) = Ax u^3 + Bx u^2 + Cx u + Dx, and the same holds
            // for y.
            float Ax = -p0.X + 3 * p1.X - 3 * p2.X + p3.X;
            float Bx = 3 * p0.X - 6 * p1.X + 3 * p2.X;
            float Cx = -3 * p0.X + 3 * p1.X;
            float Dx = p0.X;
            float Ay = -p0.Y + 3 * p1.Y - 3 * p2.Y + p3.Y;
            float By = 3 * p0.Y - 6 * p1.Y + 3 * p2.Y;
            float Cy = -3 * p0.Y + 3 * p1.Y;
            float Dy = p0.Y;
            float r02 = r1 * r1;
            float r12 = r0 * r0;
            // These are the coefficients of r02 x(u)^2 + r12 y(u)^2 - r02 r12, a degree 6
            // polynomial in u. The control points are used as given, with no offset by an arc
            // centre, and the arc's start and end angles are not applied.
            float a6 = r02 * Ax * Ax + r12 * Ay * Ay;
            float a5 = 2 * r02 * Ax * Bx + 2 * r12 * Ay * By;
            float a4 = r02 * Bx * Bx + 2 * r02 * Cx * Ax + r12 * By * By + 2 * r12 * Cy * Ay;
            float a3 = 2 * r02 * Cx * Bx + 2 * r02 * Dx * Ax + 2 * r12 * Cy * By + 2 * r12 * Dy * Ay;
            float a2 = r02 * Cx * Cx + 2 * r02 * Dx * Bx + r12 * Cy * Cy + 2 * r12 * Dy * By;
            float a1 = 2 * r02 * Cx * Dx + 2 * r12 * Cy * Dy;
            float a0 = r02 * Dx * Dx + r12 * Dy * Dy - r02 * r12;
            double[] polynomialCoefficients = new double[7];
            polynomialCoefficients[0] = a6;
            polynomialCoefficients[1] = a5;
            polynomialCoefficients[2] = a4;
            polynomialCoefficients[3] = a3;
            polynomialCoefficients[4] = a2;
            polynomialCoefficients[5] = a1;
            polynomialCoefficients[6] = a0;
            // Only a6 non-zero skips root finding, as in the line case.
            if (a5 != 0.0F | (a4 != 0.0F | (a3 != 0.0F | (a2 != 0.0F | (a1 != 0.0F | a0 != 0.0F)))))
            {
                //polynomial orders 6,5,4,3,2,1,0 are valid for the function FindRoot
                ComplexNumber[] roots = MathUtil.FindRoot(polynomialCoefficients);
                for (int i = 0; i < roots.Length; i += 1)
                {
                    //find real roots:
                    if (roots[i].ImaginaryNumber == 0.0F)
                    {
                        float uInterception = (float)roots[i].RealNumber;
                        intersectionUList.Add(uInterception);
                    }
                }
            }
        }

        #endregion

        #region Bezier Path manipulations

        /// <summary>
        /// Returns true if a beziers path is closed (the line ends where it started).
        /// </summary>
        /// <param name="bezierPath"></param>
        /// <returns></returns>
        public static bool IsBezierClosed(IxtadorBezierPath bezierPath)
        {
            IList<IxtadorPoint> controlPointsList = bezierPath.ControlPoints;
            bool isClosed = false;
            // At least one full segment, 4 points, is needed before a path can count as closed.
            if (controlPointsList.Count() > 3)
            {
                // Compares only the first and last control points, so it depends on EqualXY's
                // notion of equality.
                if (controlPointsList[0].EqualXY(controlPointsList[controlPointsList.Count() - 1]))
                {
                    isClosed = true;
                }
            }
            return isClosed;
        }

        #endregion

    }
}
