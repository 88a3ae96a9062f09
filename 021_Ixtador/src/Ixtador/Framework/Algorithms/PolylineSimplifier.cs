using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Provides an algorithm to simplify river polylines (i.e. remove extraineous vertices through approximation) while 
    /// maintaing the original river shape.
    /// </summary>
    /// <remarks>
    /// This class removes sequences of vertices forming points that fall
    /// within a given tolerance of the line segment between the start point and the end point in
    /// the sequence.
    /// </remarks>
    sealed public class PolylineSimplifier
    {
        //This class should not be instanceated (inheritance)
        private PolylineSimplifier() { }

        /// <summary>
        /// Ramer-Douglas-Peucker on a list edited in place; keeps indexes to retain, then deletes
        /// the rest from the back so earlier indexes stay valid.
        /// </summary>
        private static void _fSimplifyPolyline(IList<IxtadorPoint> vertices, float simplifyTolerance)
        {
            // Empty or null input is left untouched.
            if (vertices == null || ListUtils.Count(vertices) < 1)
            {
                return;
            }

            int beginning = 0;
            int end = ListUtils.Count(vertices) - 1;
            

            List<int> vertIndexes = new List<int>();
            vertIndexes.Add(beginning);
            vertIndexes.Add(end);

            //  For the case where first and last point are too close, remove the last point
            while (end > 1 && PointUtils.LessThanOrEqualTo(ListUtils.GetPoint(vertices, beginning), ListUtils.GetPoint(vertices, end)))
            {
                end -= 1;
            }

            // The original last index stays in the keep list, so only points strictly between the
            // new end and it are dropped.
            if (!ListUtils.Contain(vertIndexes, end))
                vertIndexes.Add(end);

            _fPolyLineSimplifyPolyline(vertices, beginning, end, simplifyTolerance, vertIndexes);
            ListUtils.Sort(vertIndexes);

            // Removal runs from the highest index down so indexes are not shifted.
            for (int pos = ListUtils.Count(vertices) - 1; pos >= 0; pos -= 1)
            {
                if (vertIndexes.IndexOf(pos) < 0)
                    ListUtils.RemoveAt(vertices, pos);
            }
        }

        private static void _fPolyLineSimplifyPolyline(IList<IxtadorPoint> vertices, int beginning, int end, float simplifyTolerance, List<int> vertIndexes)
        {
            float maxDistance = 0.0f;
            int maxIndex = 0;

            for (int i = beginning + 1; i < end; i++)
            {
                //Find the distance from each point
                float distance = fFindDistance(ListUtils.GetPoint(vertices, beginning), ListUtils.GetPoint(vertices, end), ListUtils.GetPoint(vertices, i));
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    maxIndex = i;
                }
            }

            // maxIndex 0 means no interior point was farther than 0, so ranges of two points end
            // recursion.
            if (maxDistance > simplifyTolerance && maxIndex != 0)
            {
                //  Found the vertex farthest away from line and it's further away than our tolerance value.
                vertIndexes.Add(maxIndex);

                //Now lets compare with the before list and after list
                _fPolyLineSimplifyPolyline(vertices, beginning, maxIndex, simplifyTolerance, vertIndexes);
                _fPolyLineSimplifyPolyline(vertices, maxIndex, end, simplifyTolerance, vertIndexes);

            }
        }

        /// <summary>
        /// Perpendicular distance from pt3 to the infinite line through pt1 and pt2; e.g. line
        /// (0,0)-(4,0) and point (2,3) gives 3. Identical pt1 and pt2 divide by zero.
        /// </summary>
        private static float fFindDistance(IxtadorPoint pt1, IxtadorPoint pt2, IxtadorPoint pt3)
        {
            double x1 = (double)PointUtils.GetX(pt1);
            double y1 = PointUtils.GetY(pt1);
            double x2 = (double)PointUtils.GetX(pt2);
            double y2 = PointUtils.GetY(pt2);
            double x3 = (double)PointUtils.GetX(pt3);
            double y3 = PointUtils.GetY(pt3);

            double C = y2 - y1;
            double B = x1 - x2;
            double A = x2 * y1 - x1 * y2;
            return (float)(Math.Abs(C * x3 + B * y3 + A) / Math.Sqrt(C * C + B * B));
        }

        /// <summary>
        /// Simplify a polyline. i.e. reduce the number of vertices by using the Ramer-Douglas-Peucker algorithm 
        /// while maintaining the polyline's basic shape.
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="simplifyTolerance">The degree of approximation to use in simplifying (in polyline's original coordinate space).</param>
        public static void SimplifyPolyline(IxtadorPolyline polyline, float simplifyTolerance)
        {
            _fSimplifyPolyline(PolylineUtils.GetVertices(polyline), simplifyTolerance);
        }

        /// <summary>
        /// Simplify a polyline. i.e. reduce the number of vertices by using the Ramer-Douglas-Peucker algorithm 
        /// while maintaining the polyline's basic shape.
        /// </summary>
        /// <param name="vertices">The list of vertices.</param>
        /// <param name="simplifyTolerance">The degree of approximation to use in simplifying (in polyline's original coordinate space).</param>
        public static void SimplifyPolyline(IList<IxtadorPoint> vertices, float simplifyTolerance)
        {
            _fSimplifyPolyline(vertices, simplifyTolerance);
        }
    }
}
