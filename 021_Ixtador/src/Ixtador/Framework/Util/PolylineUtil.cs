/*
 * Static helpers for 2D geometry on polylines: testing whether a point lies inside a closed
 * outline by crossing parity, whether it lies on an edge, and turning polyline parameters (a
 * segment index plus a fraction T, where 0 and -1 pick the segment's start and end vertex) into
 * points, equality checks and sub-polylines. Orientation is read from the sign of the shoelace
 * area. Calls run one way only: IsPointInsidePolyline goes through WhereThePointIs,
 * CreatePolylineFromParameters through PointOnPolyline, IsReverse through FindAreaOfPolyline, and
 * the projection lookup through FindIndexOfNearestSegment. Most tests look at X and Y only;
 * PointOnPolyline also interpolates Z.
 */
using System;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;


namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Contains methods for common manipulation of polyline data
    /// </summary>
    public sealed class PolylineUtil
    {


        /// <summary>
        /// The private constructor keeps the class from being instantiated, so every member is
        /// reached statically.
        /// </summary>
        private PolylineUtil()
        {
        }

        /// <summary>
        /// Return the point location of a particular point in relation of a shape.
        /// </summary>
        public static PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // The shape is cast without a check, so any shape that is not a IxtadorPolyline throws
            // InvalidCastException here.
            IxtadorPolyline pointPoly = (IxtadorPolyline)shape;

            // Only closed outlines have an inside; open polylines always get Nondeterministic.
            if (pointPoly.Closed)
            {
                if (IxtadorPoint.Equals(pointPoly, point))
                {
                    return PointLocation.Inside;
                }

                // Each pass tests the edge from vertex i to vertex j; memberFlag flips once per
                // boundary crossing found to the right of the point, so an odd count leaves it
                // true.
                float x0, y0, x1, y1;
                bool memberFlag = false;
                // Starting i at the last index makes the first edge the closing one, from the last
                // vertex back to vertex 0.
                int i = (pointPoly.Vertices.Count - 1);

                // Fewer than three vertices cannot enclose an area, so the result is
                // Nondeterministic rather than Outside.
                if ((pointPoly.Vertices.Count - 1) <= 1)
                {
                  return  PointLocation.Nondeterministic;
                }

                bool bNotDone = false;
                // The loop ends either when j passes the last vertex or when the scan over a
                // horizontal run has wrapped back to vertex 0 and set bNotDone.
                for (int j = 0; j < pointPoly.Vertices.Count && !bNotDone;)
                {
                    x0 = pointPoly.Vertices[i].X;
                    y0 = pointPoly.Vertices[i].Y;
                    x1 = pointPoly.Vertices[j].X;
                    y1 = pointPoly.Vertices[j].Y;

                    float x = point.X;
                    float y = point.Y;

                    // The strict comparisons count an edge only when the point's Y lies strictly
                    // between its end heights, so horizontal edges and exact vertex heights never
                    // reach the intercept formula; vertex heights are handled by the branch below.
                    if ((y < y0 && y > y1) || (y < y1 && y > y0))
                    {
                        // The edge's X at the point's height. For the square
                        // (0,0),(4,0),(4,4),(0,4) and point (1,2), edge (4,0)->(4,4) gives
                        // (2-0)*(4-4)/(0-4)+4 = 4, and 1 < 4 flips the flag; the left edge gives
                        // 0, which is not greater than 1, so the point ends Inside.
                        float xintercept = (y - y0) * (x0 - x1) / (y0 - y1) + x0;
                        if (y0 != y1)
                        {
                            if (x < xintercept)
                            {
                                memberFlag = !memberFlag;
                            }
                        }

                    }
                    else if (y == y1)
                    {
                        IxtadorPoint pt;
                        // Skips forward over vertices at the same height (a horizontal run) to
                        // find the next vertex pt that leaves it; reaching the end wraps to vertex
                        // 0 and marks the outer loop to stop.
                        do
                        {
                            j = j + 1;
                            if (j == (pointPoly.Vertices.Count))
                            {
                                j = 0;
                                bNotDone = true;
                            }

                            pt = pointPoly.Vertices[j];

                        } while (y1 == pt.Y);

                        // The boundary came down into this height from y0; it is a crossing only
                        // if it keeps going down (pt.Y below), not if it turns back up. With y0 =
                        // 4, vertex at 2 and pt at 0 it counts when x < x1; with pt at 3 it is a
                        // touch and is ignored.
                        if (y0 > y1)
                        {
                            if (pt.Y < y1)
                            {
                                if (x < x1)
                                {
                                    memberFlag = !memberFlag;
                                }
                            }
                        }
                        else if (y0 < y1)
                        {
                            if (pt.Y > y1)
                            {
                                if (x < x1)
                                {
                                    memberFlag = !memberFlag;
                                }
                            }
                        }

                        j = j + 1;
                    }

                    // Advances one edge: the old j becomes the new start vertex i and j moves to
                    // the next vertex.
                    int temp = j;
                    j = temp + 1;
                    i = temp;
                }

                return memberFlag ? PointLocation.Inside : PointLocation.Outside;
            }

            return PointLocation.Nondeterministic;
        }

        /// <summary>
        /// Check if point is inside the polyline for closed polylines
        /// </summary>
        public static bool IsPointInsidePolyline(IxtadorPolyline polyline, IxtadorPoint point)
        {
            // Any result other than Inside gives false, including Nondeterministic for open or
            // degenerate polylines.
            return WhereThePointIs(polyline, point) == PointLocation.Inside;

        }


        /// <summary>
        /// Check if the point is inside a polyline defined by list of points
        /// </summary>
        public static bool IsPointInsidePolyline(IxtadorPoint[] vertices, IxtadorPoint point)
        {

            // Same crossing-parity test as WhereThePointIs, but only strict crossings are counted;
            // a point exactly at a vertex's height gets no special handling, and the array is
            // always treated as closed.
            bool memberFlag = false;
            int i = vertices.Length - 1;

            int j = 0;


            // Fewer than three vertices gives false rather than an undetermined result.
            if ((vertices.Length - 1) <= 1)
            {
                return false;
            }

            while (j < vertices.Length)
            {
                float x0 = vertices[i].X;
                float y0 = vertices[i].Y;

                float x1 = vertices[j].X;
                float y1 = vertices[j].Y;

                // Horizontal edges are skipped up front, so the intercept below never divides by
                // zero.
                if (y0 != y1)
                {
                    if ((point.Y < y0 && point.Y > y1) || (point.Y < y1 && point.Y > y0))
                    {
                        // Compares X with the edge's intercept at the point's height; the square
                        // example in WhereThePointIs gives the same crossings here, one at x = 4,
                        // so the result is true.
                        if (point.X < (point.Y - y0) * (x0 - x1) / (y0 - y1) + x0)
                        {
                            memberFlag = !memberFlag;
                        }
                    }
                }

                // i trails j by one, so after the first pass (closing edge last -> 0) each pass
                // tests edge j-1 -> j.
                int temp = j;

                j = temp + 1;
                i = temp;
            }

            return memberFlag;
        }

        /// <summary>
        /// Check if point is on the polyline
        /// </summary>
        public static bool IsPointOnThePolyline(IxtadorPoint[] vertices, IxtadorPoint point)
        {

            int i = 0;
            int i2 = 0;

            i = vertices.Length - 1;
            i2 = 0;

            // Needs at least two vertices; the array is walked as closed, including the edge from
            // the last vertex back to the first.
            if (!(i >= 1 && i != i2))
            {
                return false;
            }

            while (i2 < vertices.Length)
            {
                // Ax, Ay is the edge vector from vertex i to vertex i2, and ABx, ABy runs from
                // vertex i to the point.
                double Ax = vertices[i2].X - vertices[i].X;
                double ABx = point.X - vertices[i].X;
                double Ay = vertices[i2].Y - vertices[i].Y;
                double ABy = point.Y - vertices[i].Y;
                // Equal Atan2 angles mean the point lies on the ray leaving vertex i in the edge's
                // direction; the doubles are compared exactly, so only an angle that matches
                // exactly counts.
                if (Math.Atan2(Ay, Ax) == Math.Atan2(ABy, ABx))
                {
                    // The ratio of point offset to edge length along a non-zero axis must be at
                    // most 1, so the point is not past vertex i2. Edge (0,0)->(4,0) with point
                    // (2,0) has angle 0 both ways and ABx/Ax = 0.5, so the result is true.
                    if ((Ay != 0 && ABy / Ay <= 1) || (Ax != 0 && ABx / Ax <= 1))
                    {
                        return true;
                    }
                }

                int temp = i2;
                i2 = temp + 1;
                i = temp;
            }
            return false;
        }

        /// <summary>
        /// Find the point on the polyline associated with a polyline parameter
        /// </summary>
        public static IxtadorPoint PointOnPolyline(IxtadorPolyline polyline, PolylineParameter parameter)
        {
            // Closed polylines accept segments 0 to Count-1, the last being the closing segment
            // back to vertex 0; open ones accept 0 to Count-2. Anything else falls through to the
            // exception.
            if ((polyline.Closed && parameter.Segment < polyline.Vertices.Count) || (parameter.Segment < (polyline.Vertices.Count - 1)))
            {
                int iReference = parameter.Segment;
                if (parameter.T == 0)
                {
                    return new IxtadorPoint(polyline.Vertices[iReference]);
                }

                // -1 is a marker for the segment's end vertex, not a fraction; the modulo turns
                // the end of the closing segment into vertex 0.
                if (parameter.T == -1)
                {
                    return new IxtadorPoint(polyline.Vertices[(iReference + 1) % polyline.Vertices.Count]);
                }

                double dx = (double)polyline.Vertices[(iReference + 1) % polyline.Vertices.Count].X - (double)polyline.Vertices[iReference].X;
                double dy = (double)polyline.Vertices[(iReference + 1) % polyline.Vertices.Count].Y - (double)polyline.Vertices[iReference].Y;
                double dz = (double)polyline.Vertices[(iReference + 1) % polyline.Vertices.Count].Z - (double)polyline.Vertices[iReference].Z;

                // A segment with no length in X and Y returns its start vertex, even if the two
                // ends differ in Z.
                if (dy == 0 && dx == 0)
                {
                    return new IxtadorPoint(polyline.Vertices[iReference]);
                }

                // Linear interpolation start + T*(end - start) in doubles, narrowed to float.
                // Segment (0,0,0)->(4,2,0) with T = 0.5 gives (2,1,0).
                return new IxtadorPoint((float)((float)(polyline.Vertices[iReference].X) + (parameter.T * dx)), (float)(polyline.Vertices[iReference].Y + (parameter.T * dy)), (float)(polyline.Vertices[iReference].Z + (parameter.T * dz)));
            }

            throw new ArgumentOutOfRangeException("Polyline Parameter is out of range");
        }

        /// <summary>
        /// Check if the two parameters are representing the same point
        /// </summary>
        public static bool AreParametersSame(IxtadorPolyline polyline, PolylineParameter parameter1, PolylineParameter parameter2)
        {
            // Segment bounds match PointOnPolyline: closed polylines also allow the closing
            // segment index Count-1.
            if (polyline.Closed)
            {
                if (parameter1.Segment >= (polyline.Vertices.Count)) { throw new ArgumentOutOfRangeException("the parameter1 is out of range"); }
                if (parameter2.Segment >= (polyline.Vertices.Count)) { throw new ArgumentOutOfRangeException("the parameter2 is out of range"); }

            }
            else
            {
                if (parameter1.Segment >= (polyline.Vertices.Count - 1)) { throw new ArgumentOutOfRangeException("the parameter1 is out of range"); }
                if (parameter2.Segment >= (polyline.Vertices.Count - 1)) { throw new ArgumentOutOfRangeException("the parameter2 is out of range"); }
            }

            if (parameter1.Segment == parameter2.Segment)
            {
                // On one segment, equal T values are the same point; otherwise two different T
                // values meet only when the segment has zero length in X and Y.
                if (parameter1.T == parameter2.T)
                {
                    return true;
                }

                float dx = polyline.Vertices[(parameter1.Segment + 1) % polyline.Vertices.Count].X - polyline.Vertices[parameter1.Segment].X;
                float dy = polyline.Vertices[(parameter1.Segment + 1) % polyline.Vertices.Count].Y - polyline.Vertices[parameter1.Segment].Y;

                if (dx == 0 && dy == 0)
                {
                    return true;
                }

                return false;

            }

            PolylineParameter firstParameter;
            PolylineParameter secondParameter;

            // Orders the two parameters with PolylineParameter.CompareTo so the checks below
            // handle the earlier one first.
            if (parameter1.CompareTo(parameter2) < 0)
            {
                firstParameter = parameter1;
                secondParameter = parameter2;
            }
            else
            {
                firstParameter = parameter2;
                secondParameter = parameter1;

            }

            float x1;
            float y1;

            // Each parameter is resolved to a vertex only when T is 0 or -1, or when its segment
            // has zero length; any other T returns false at once, so two points inside segments
            // are never equal here.
            if (firstParameter.T == 0)
            {
                x1 = polyline.Vertices[firstParameter.Segment].X;
                y1 = polyline.Vertices[firstParameter.Segment].Y;
            }
            else if (firstParameter.T == -1)
            {
                x1 = polyline.Vertices[(firstParameter.Segment + 1) % polyline.Vertices.Count].X;
                y1 = polyline.Vertices[(firstParameter.Segment + 1) % polyline.Vertices.Count].Y;
            }
            else
            {
                float dx = polyline.Vertices[(firstParameter.Segment + 1) % polyline.Vertices.Count].X - polyline.Vertices[firstParameter.Segment].X;
                float dy = polyline.Vertices[(firstParameter.Segment + 1) % polyline.Vertices.Count].Y - polyline.Vertices[firstParameter.Segment].Y;

                if (dx == 0 && dy == 0)
                {
                    x1 = polyline.Vertices[firstParameter.Segment].X;
                    y1 = polyline.Vertices[firstParameter.Segment].Y;
                }
                else
                {
                    return false;
                }
            }

            float x2;
            float y2;

            if (secondParameter.T == 0)
            {
                x2 = polyline.Vertices[secondParameter.Segment].X;
                y2 = polyline.Vertices[secondParameter.Segment].Y;

            }
            else if (secondParameter.T == -1)
            {
                x2 = polyline.Vertices[(secondParameter.Segment + 1) % polyline.Vertices.Count].X;
                y2 = polyline.Vertices[(secondParameter.Segment + 1) % polyline.Vertices.Count].Y;

            }
            else
            {
                float dx = polyline.Vertices[(firstParameter.Segment + 1) % polyline.Vertices.Count].X - polyline.Vertices[firstParameter.Segment].X;
                float dy = polyline.Vertices[(firstParameter.Segment + 1) % polyline.Vertices.Count].Y - polyline.Vertices[firstParameter.Segment].Y;

                if (dx == 0 && dy == 0)
                {
                    x2 = polyline.Vertices[secondParameter.Segment].X;
                    y2 = polyline.Vertices[secondParameter.Segment].Y;
                }
                else
                {
                    return false;
                }

            }

            // Coordinates are compared exactly. Segment 1 with T = -1 and segment 2 with T = 0
            // both resolve to vertex 2 and give true.
            if (x2 - x1 == 0)
            {
                if (y2 - y1 == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Create a new polyline from parameters
        /// </summary>
        public static IxtadorPolyline CreatePolylineFromParameters(IxtadorPolyline polyline, PolylineParameter parameter1, PolylineParameter parameter2)
        {
            IxtadorPolyline newPolyline;
            // The new polyline comes from ShapeFactory and is filled with vertices from the first
            // parameter to the second.
            newPolyline = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;

            PolylineParameter firstParameter;
            PolylineParameter secondParameter;

            // Vertices are gathered in polyline order from the earlier parameter to the later one;
            // the list is reversed at the end when the caller passed them the other way.
            if (parameter1.CompareTo(parameter2) < 0)
            {
                firstParameter = parameter1;
                secondParameter = parameter2;
            }
            else
            {
                firstParameter = parameter2;
                secondParameter = parameter1;
            }

            // A parameter with T = 0 adds no point of its own here, while T = -1 goes through
            // PointOnPolyline and adds the segment's end vertex.
            if (firstParameter.T != 0)
            {
                newPolyline.Vertices.Add(PointOnPolyline(polyline, firstParameter));
            }

            // Adds the end vertex of each segment between the two parameters; zero-length segments
            // are skipped, so repeated vertices are not copied. Vertices (0,0),(2,0),(2,2) with
            // parameters (0,0.5) and (1,0.5) give (1,0),(2,0),(2,1).
            for (int i = firstParameter.Segment; i < secondParameter.Segment; i++)
            {
                float dx = (polyline.Vertices[i + 1].X - polyline.Vertices[i].X);
                float dy = polyline.Vertices[i + 1].Y - polyline.Vertices[i].Y;

                if (dx != 0 || dy != 0)
                {
                    newPolyline.Vertices.Add(new IxtadorPoint(polyline.Vertices[i + 1]));
                }
            }

            if (secondParameter.T != 0)
            {
                newPolyline.Vertices.Add(PointOnPolyline(polyline, secondParameter));
            }

            // Reversing restores the caller's order, so the result runs from parameter1 to
            // parameter2; equal parameters leave it as built.
            if (parameter1.CompareTo(parameter2) > 0)
            {
                newPolyline.Vertices.Reverse();
            }

            // A result with fewer than two vertices is not a polyline, so null is returned
            // instead.
            if (newPolyline.Vertices.Count > 1)
            {
                return newPolyline;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Find the polyline parameter associated with the point on polyline
        /// </summary>
        public static PolylineParameter FindPolylineParameterOfProjectedPointOnPolyline(IxtadorPolyline polyline, IxtadorPoint pointToFindProjection)
        {
            var vertices = polyline.Vertices;

            // The parameter's segment index is the nearest segment; the modulo below lets the
            // closing segment of a closed polyline end at vertex 0.
            int indexOfSegment = FindIndexOfNearestSegment(polyline, pointToFindProjection);

            var normalVector = VectorMaths.GetNormalVector(vertices[indexOfSegment], vertices[(indexOfSegment + 1) % vertices.Count]);

            // The T value comes from VectorMaths: a distance measured from the segment's start
            // along the normal vector built from its endpoints, converted into a fraction of the
            // segment's length.
            var fractionalparameter = VectorMaths.GetRatioToSegmentLength(VectorMaths.GetDistanceFromPointToLine(vertices[indexOfSegment], normalVector, pointToFindProjection), vertices[indexOfSegment], vertices[(indexOfSegment + 1) % vertices.Count]);

            return new PolylineParameter(indexOfSegment, fractionalparameter);
        }

        /// <summary>
        /// Check if the polyline is a reverse polyline
        /// Reference http://www.faqs.org/faqs/graphics/algorithms-faq/
        /// Subject 2.07  How do I find the area of a polygon?"
        /// </summary>
        public static bool IsReverse(IxtadorPolyline polyline)
        {
            // The sign of the shoelace area gives the winding: a positive area returns false, and
            // a zero or negative area returns true.
            return (PolylineUtil.FindAreaOfPolyline(polyline) > 0) ? false : true;
        }

        /// <summary>
        /// Get the area of polyline
        /// </summary>
        public static float FindAreaOfPolyline(IxtadorPolyline polyline)
        {
            float result = 0;

            // Move is applied to the list returned by PointUtil.CreateClone rather than to
            // polyline.Vertices.
            var copy = PointUtil.CreateClone(polyline.Vertices);

            // With three or fewer vertices the sum is skipped and the result is 0.
            if (copy.Count > 3)
            {
                // The negated coordinates of vertex 0 are passed to Move for every vertex;
                // shifting all vertices by the same amount leaves the shoelace sum unchanged.
                float x0 = -copy[0].X;
                float y0 = -copy[0].Y;

                for (int i = 0; i < copy.Count; i++)
                {
                    copy[i].Move(x0, y0);
                }

                // Shoelace sum: i runs to Count so the modulo adds the closing term from the last
                // vertex to vertex 0. For (0,0),(4,0),(4,4),(0,4) the terms are 0, 16, 16 and 0,
                // and halving gives 16, positive for this counterclockwise order.
                for (int i = 1; i <= copy.Count; i++)
                {
                    result = result + (copy[i - 1].X * copy[i % copy.Count].Y) - (copy[i % copy.Count].X * copy[i - 1].Y);
                }
            }
            return result / 2;
        }

        /// <summary>
        /// Find the nearest segment of polyline to the projected point
        /// </summary>
        private static int FindIndexOfNearestSegment(IxtadorPolyline polyline, IxtadorPoint pointToFindProjection)
        {
            int indexOfSmallestSegment;
            var vertices = polyline.Vertices;

            // Segment 0 (vertices 0 and 1) is the starting best, so the polyline needs at least
            // two vertices or the indexing throws.
            float smallestSegment = PointUtil.ShortestDistance(pointToFindProjection, vertices[0], vertices[1]);
            indexOfSmallestSegment = 0;

            // A closed polyline runs one more step, where i = Count wraps to vertex 0 and tests
            // the closing segment Count-1.
            int segmentEnd = polyline.Closed ? vertices.Count + 1 : vertices.Count;
            for (int i = 2; i < segmentEnd; i++)
            {
                float distance = PointUtil.ShortestDistance(pointToFindProjection, vertices[(i - 1) % vertices.Count], vertices[i % vertices.Count]);
                // The strict comparison keeps the earlier segment on a tie.
                if (distance < smallestSegment)
                {
                    smallestSegment = distance;
                    indexOfSmallestSegment = i - 1;
                }
            }

            return indexOfSmallestSegment;
        }
    }
}
