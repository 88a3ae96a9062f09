using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The directional optimization in order to find the best optimal path from the starting point to the ending point 
    /// with respect to the specified sort direction.
    /// In whichever cases, the final discharging path only 
    /// has the best optimized path in a particular direction. 
    /// The specified sort direction is only able to sort the segments and the shapes 
    /// but it does not guarantee that the path can be discharged by the specified 
    /// direction. There is no need of setting the sort direction if you just want to 
    /// sort all cutting paths into any possible path.
    /// </summary>
    public sealed class DirectionalOptimizer
    {
        /// <summary>
        /// The class has only static members, so the private constructor keeps it from being
        /// instantiated.
        /// </summary>
        private DirectionalOptimizer()
        {
        }

        /// <summary>
        /// Orders by the first point's Y, then by X when the Y values are equal, so shapes group
        /// into rows scanned left to right.
        /// </summary>
        static int SortHorizontal(PathOptimizerShapeDetail s1, PathOptimizerShapeDetail s2)
        {
            float s1y = s1.FirstPoint.Y;
            float s2y = s2.FirstPoint.Y;

            int result = s1y.CompareTo(s2y);
            if (result == 0)
            {
                float s1x = s1.FirstPoint.X;
                float s2x = s2.FirstPoint.X;
                result = s1x.CompareTo(s2x);
            }

            return result;
        }

        /// <summary>
        /// Special compare
        /// </summary>
        static int SortReverseHorizontal(PathOptimizerShapeDetail s1, PathOptimizerShapeDetail s2)
        {
            // Uses the last point for the primary key but the first point for the tie-break, so
            // the two keys can come from different ends of a shape.
            float s1y = s1.LastPoint.Y;
            float s2y = s2.LastPoint.Y;
            //Notice: Cross parameter s2 and s1.
            int result = s2y.CompareTo(s1y);
            if (result == 0)
            {
                float s1x = s1.FirstPoint.X;
                float s2x = s2.FirstPoint.X;
                result = s1x.CompareTo(s2x);
            }

            return result;
        }

        /// <summary>
        /// Orders by the first point's X, then by Y when the X values are equal, so shapes group
        /// into columns scanned bottom to top.
        /// </summary>
        static int SortVertical(PathOptimizerShapeDetail s1, PathOptimizerShapeDetail s2)
        {
            float s1x = s1.FirstPoint.X;
            float s2x = s2.FirstPoint.X;

            int result = s1x.CompareTo(s2x);
            if (result == 0)
            {
                float s1y = s1.FirstPoint.Y;
                float s2y = s2.FirstPoint.Y;
                result = s1y.CompareTo(s2y);
            }

            return result;
        }

        /// <summary>
        /// Special compare
        /// </summary>
        static int SortReverseVertical(PathOptimizerShapeDetail s1, PathOptimizerShapeDetail s2)
        {
            // Uses the last point's X for the primary key, but the tie-break on Y uses the first
            // point.
            float s1x = s1.LastPoint.X;
            float s2x = s2.LastPoint.X;
            //Notice: Cross parameter s2 and s1.
            int result = s2x.CompareTo(s1x);
            if (result == 0)
            {
                float s1y = s1.FirstPoint.Y;
                float s2y = s2.FirstPoint.Y;
                result = s1y.CompareTo(s2y);
            }

            return result;
        }

        /// <summary>
        /// Orders by the angle of the first point about the middle of all the first points,
        /// clockwise from straight up, then by the distance from that middle.
        /// </summary>
        static Comparison<PathOptimizerShapeDetail> SortClockwiseUp(List<PathOptimizerShapeDetail> shapeDetailList)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            foreach (PathOptimizerShapeDetail detail in shapeDetailList)
            {
                minX = Math.Min(minX, detail.FirstPoint.X);
                minY = Math.Min(minY, detail.FirstPoint.Y);
                maxX = Math.Max(maxX, detail.FirstPoint.X);
                maxY = Math.Max(maxY, detail.FirstPoint.Y);
            }

            IxtadorPoint middle = new IxtadorPoint((minX + maxX) / 2f, (minY + maxY) / 2f);
            return delegate (PathOptimizerShapeDetail s1, PathOptimizerShapeDetail s2)
            {
                int result = GetClockwiseAngle(s1.FirstPoint, middle).CompareTo(GetClockwiseAngle(s2.FirstPoint, middle));
                if (result == 0)
                {
                    result = middle.GetDistanceTo(s1.FirstPoint).CompareTo(middle.GetDistanceTo(s2.FirstPoint));
                }

                return result;
            };
        }

        /// <summary>
        /// The angle from straight up to the point about the middle, clockwise, from 0 to 2 pi.
        /// </summary>
        static double GetClockwiseAngle(IxtadorPoint point, IxtadorPoint middle)
        {
            double angle = Math.Atan2(point.X - middle.X, point.Y - middle.Y);
            if (angle < 0)
            {
                angle += 2 * Math.PI;
            }

            return angle;
        }

        /// <summary>
        /// Returns the bounding value of the shape that matches the direction; the result is passed
        /// by reference, so the shape call may keep or replace the initial value.
        /// </summary>
        static float GetSortBaseValueFromShape(
            IxtadorShape shape,
            SortDirection sortDirection)
        {
            // This value stays in place when the direction matches none of the cases or the shape
            // leaves the reference unchanged.
            const float INITIAL_VALUE = 2056000F;
            float result = INITIAL_VALUE;

            switch (sortDirection)
            {
                case SortDirection.LeftToRight:
                    shape.BoundaryMinimumX(ref result);
                    break;
                case SortDirection.BottomToTop:
                    shape.BoundaryMinimumY(ref result);
                    break;
                case SortDirection.RightToLeft:
                    shape.BoundaryMaximumX(ref result);
                    break;
                case SortDirection.TopToBottom:
                    shape.BoundaryMaximumY(ref result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Further sorts the list of <see cref="PathOptimizerShapeDetail"/> objects in a specified direction.
        /// </summary>
        /// <param name="shapeList">
        /// The list of shape objects that need to be optimized in order 
        /// to get the shortest cutting distance.
        /// </param>
        /// <param name="startIndex">
        /// The index that indicates the start position for further sorting.
        /// </param>
        /// <param name="tolerance">
        /// The tolerance in which the difference from the starting value to the segment of list 
        /// will be tested.
        /// </param>
        /// <param name="sortDirection">
        /// The sorting direction.
        /// </param>
        /// <returns></returns>
        static int DirectionalSortSegment(
            IList<PathOptimizerShapeDetail> shapeList,
            List<PathOptimizerShapeDetail> segmentList,
            int startIndex,
            float tolerance,
            SortDirection sortDirection)
        {
            // The caller must pass a valid index, since the shape at that index is read before any
            // bounds check.
            int i = startIndex;

            //Get the starting value for comparing against the initial shape in the list.
            segmentList.Clear();
            PathOptimizerShapeDetail startValue = shapeList[startIndex];
            float startBaseValue = GetSortBaseValueFromShape(startValue.ShapeForProcessing, sortDirection);

            segmentList.Add(startValue);
            // Collects the run of consecutive shapes whose base value lies within the tolerance of
            // the start shape's value; the first shape beyond the tolerance ends the run. For
            // example, with a start of 10 and a tolerance of 0.5, values 10.3 and 9.6 join the run
            // and 10.6 stops it.
            while (++i < shapeList.Count)
            {
                PathOptimizerShapeDetail contrastValue = shapeList[i];

                float contrastBaseValue = GetSortBaseValueFromShape(contrastValue.ShapeForProcessing, sortDirection);

                float diff = Math.Abs(contrastBaseValue - startBaseValue);
                if (diff > tolerance)
                {
                    break;
                }

                segmentList.Add(contrastValue);
            }

            // Steps back from the first index outside the run, so the caller receives the index of
            // the last shape in the segment, not the next one to process.
            i -= 1;

            return i;
        }

        /// <summary>
        /// Reorders the list so that each shape follows the one whose end point lies closest to it,
        /// reversing reversible shapes where that brings them closer.
        /// </summary>
        static void DirectionalReverseList(
            List<PathOptimizerShapeDetail> shapeDetailList,
            PathOptimizerShapeDetail sender,
            Func<IxtadorShape, IxtadorShape> reverseShapeFunction)
        {
            // The sender is the shape the chain starts from; each later shape is measured from the
            // end point of the previous one.
            PathOptimizerShapeDetail startPoint = sender;

            int index = 0;

            // If the sender is already the head of the list, it stays in place and the search
            // begins at the next slot.
            if (startPoint == shapeDetailList[0])
            {
                index++;
            }

            for (; index < shapeDetailList.Count; index++)
            {
                IxtadorPoint firstPoint = new IxtadorPoint();
                IxtadorPoint lastPoint = new IxtadorPoint();

                // Copies the points into new objects, so the distances below are measured from a
                // snapshot of the current shape's end.
                GetFirstAndLastPoint(startPoint, firstPoint, lastPoint);

                // This sentinel works only while every real distance is smaller than it.
                double closestDistance = 999999999.0;
                double backupClosestDistance = 999999999.0;

                for (int i = index; i < shapeDetailList.Count; i++)
                {
                    PathOptimizerShapeDetail s2 = shapeDetailList[i];

                    IxtadorPoint s2FirstPoint = s2.FirstPoint;
                    IxtadorPoint s2LastPoint = s2.LastPoint;

                    double d1 = lastPoint.GetDistanceTo(s2FirstPoint);
                    backupClosestDistance = d1;

                    // A reversible shape is reversed whenever its last point is nearer than its
                    // first, even if it is not chosen for this slot. The reversal is kept in the
                    // list and affects later passes.
                    if (s2.Reversible)
                    {
                        double d2 = lastPoint.GetDistanceTo(s2LastPoint);
                        if (d1 > d2)
                        {
                            IxtadorShape reverseShape =
                                ReverseResult(s2.ShapeForProcessing, reverseShapeFunction);

                            // If no reversal is produced, the shape keeps its direction and its
                            // distance stays measured to its first point.
                            if (reverseShape != null)
                            {
                                backupClosestDistance = d2;
                                shapeDetailList[i].ShapeForProcessing = reverseShape;
                            }
                        }
                    }

                    // Swaps each nearer candidate into the current slot right away, so the shape
                    // moved out takes position i and may be examined again later in the same pass.
                    if (backupClosestDistance < closestDistance)
                    {
                        PathOptimizerShapeDetail pointReference = shapeDetailList[index];
                        shapeDetailList[index] = shapeDetailList[i];
                        shapeDetailList[i] = pointReference;
                        closestDistance = backupClosestDistance;
                    }
                }

                // The shape placed in this slot becomes the starting point for filling the next
                // slot.
                startPoint = shapeDetailList[index];
            }
        }

        /// <summary>
        /// If the method is not found (null), the method will then find on the shape commands.
        /// </summary>
        static IxtadorShape ReverseResult(IxtadorShape sender, Func<IxtadorShape, IxtadorShape> func)
        {
            // Looks for the reverse shape function if the argument caller has defined.
            IxtadorShape result = null;
            // The caller's function is tried first; a null result, or no function at all, falls
            // back to the shape's own reversal.
            if (func != null)
            {
                result = func(sender);
            }

            // Checks if the reversed shape is null.
            // If yes, then call the default ReverseCommands method of IxtadorShape class.
            if (result == null)
            {
                result = ShapeUtil.GetReversedShape(sender);
            }

            return result;
        }

        static void GetFirstAndLastPoint(PathOptimizerShapeDetail s, IxtadorPoint firstPoint, IxtadorPoint lastPoint)
        {
            // Copies the values into the given points, so callers can reuse the objects without
            // sharing the shape's points.
            IxtadorPoint.FromPoint(firstPoint, s.FirstPoint);
            IxtadorPoint.FromPoint(lastPoint, s.LastPoint);
        }

        /// <summary>
        /// Sorts the shape list in a specified direction using the specified tolerance.
        /// </summary>
        /// <param name="shapeDetailList">
        /// The list of shape detail objects.
        /// </param>
        /// <param name="segmentTolerance">
        /// A tolerance to use.
        /// </param>
        /// <param name="sortDirection">
        /// The sorting directpion applied to the list.
        /// </param>
        /// <param name="reverseShapeFunction">
        /// The method responsible in reversing the shape.
        /// </param>
        public static void Sort(
            List<PathOptimizerShapeDetail> shapeDetailList,
            float segmentTolerance,
            SortDirection sortDirection,
            Func<IxtadorShape, IxtadorShape> reverseShapeFunction)
        {
            // Empty and single-item lists have nothing to order and are left unchanged.
            if (shapeDetailList.Count > 1)
            {
                Comparison<PathOptimizerShapeDetail> comparison = null;
                switch (sortDirection)
                {
                    case SortDirection.LeftToRight:
                        comparison = SortHorizontal;
                        break;

                    case SortDirection.BottomToTop:
                        comparison = SortVertical;
                        break;

                    case SortDirection.RightToLeft:
                        comparison = SortReverseHorizontal;
                        break;

                    case SortDirection.TopToBottom:
                        comparison = SortReverseVertical;
                        break;

                    case SortDirection.ClockwiseUp:
                        comparison = SortClockwiseUp(shapeDetailList);
                        break;
                }

                // List.Sort is not stable, so shapes that compare equal on both keys may end up in
                // any order. Auto and None name no direction: the list keeps its order.
                if (comparison != null)
                {
                    shapeDetailList.Sort(comparison);
                }

                List<PathOptimizerShapeDetail> segmentList = new List<PathOptimizerShapeDetail>();
            }
        }
    }
}
