/*
 * Geometry operations for shapes held as a vertex list. Move, Rotate and Scale change each vertex
 * in place, and Clone builds a new polyline through ShapeFactory. WhereThePointIs,
 * CrossesRectangle, CrossesOrInsideRectangle and ShortestDistanceFromPoint walk the edges the same
 * way: a trailing index const_i and a leading index k. A closed shape starts with the edge from
 * the last vertex back to the first, and an open one starts with the edge from vertex 0 to vertex
 * 1. The boundary queries need at least two vertices; with fewer they return false and leave their
 * outputs unchanged. A non-uniform Scale hands the shape over to the Polyline manipulator, so
 * later calls on that shape no longer reach this class.
 */
using System;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Strategy object for shapes stored as IxtadorPolyline; every method casts the shape to
    /// IxtadorPolyline, so passing another shape type throws InvalidCastException.
    /// </summary>
    [Serializable]
    public sealed class SymmetricPolygonManipulator : IShapeManipulator
    {
        public SymmetricPolygonManipulator()
        { }

        /// <summary>
        /// True when the point lies within the polygon's bounding box, edges included.
        /// </summary>
        private static bool WithinBoundaryLimits(IxtadorPolyline polyline, IxtadorPoint point)
        {
            // A new rectangle is filled in by the polyline's own Boundary. If that reports
            // failure, the && skips Contains and the result is false.
            IxtadorRectangle bounds = new IxtadorRectangle();
            return polyline.Boundary(bounds) && bounds.Contains(point);
        }

        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.SymmetricPolygon; }
        }

        public IxtadorShape Clone(IxtadorShape shape)
        {
            // The factory result is cast to IxtadorPolyline, then kept as IxtadorShape so Copy can
            // take the source shape's state.
            IxtadorShape clone = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            clone.Copy(shape);
            // The manipulator is looked up from the source's current type rather than set to this
            // instance, so a source already switched to Polyline by a non-uniform scale clones as
            // Polyline.
            clone.Manipulator = ShapeFactory.GetManipulator(((IxtadorPolyline)shape).Manipulator.ManipulatorType);
            return clone;
        }

        // Move, undo translate of this object.
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // Translate.
            IxtadorPolyline p = (IxtadorPolyline)shape;
            // Each vertex is translated in place. An empty vertex list leaves the shape unchanged.
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                p.Vertices[i].Move(dx, dy);
            }
        }

        // Rotate, undo rotate of this object.
        public void Rotate(IxtadorShape shape, float angle)
        {
            // Rotate the vertices.
            IxtadorPolyline p = (IxtadorPolyline)shape;
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                p.Vertices[i].Rotate(angle);
            }
        }

        /// <summary>
        /// Every vertex turns by the same angle about the same refPoint, so distances between
        /// vertices are kept.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            // Rotate the vertices.
            IxtadorPolyline p = (IxtadorPolyline)shape;
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                p.Vertices[i].Rotate(angle, refPoint);
            }
        }

        // Scale, undo scale of vordinates of this object.
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            // Scale the vertices.
            IxtadorPolyline p = (IxtadorPolyline)shape;
            // A single factor scales both axes alike, so the shape keeps this manipulator.
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                p.Vertices[i].Scale(scaleFactor);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            // Magnitudes are compared, so a mirror such as scaleX = 2, scaleY = -2 keeps the
            // symmetric manipulator, while 2 and 3 switch it. The floats are compared exactly, so
            // 2 and 2.0000001 also switch it.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
            {
                // SymmetricPolygon is unable to scale with scaleX != scaleY.
                // Force shape to change to IrregularPolygon.
                p.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
            }
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                p.Vertices[i].Scale(scaleX, scaleY);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
            {
                // SymmetricPolygon is unable to scale with scaleX != scaleY.
                // Force shape to change to IrregularPolygon.
                p.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
            }
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                p.Vertices[i].Scale(scaleX, scaleY, refPoint);
            }
        }

        /// <summary>
        /// shapeBoundary is not used; scaling is about refPoint alone.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            Scale(shape, scaleX, scaleY, refPoint);
        }

        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            return null;
        }

        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            // Does the point lie on the drawn lines of the polygon
            return false;
        }

        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // Even-odd ray casting: a ray from the point toward +X is counted against each edge,
            // and every crossing flips isInside.
            IxtadorPolyline p = (IxtadorPolyline)shape;

            // Is the point inside the polygon
            if (p.IsClosed)
            {
                // Is the point even within overall limits
                if (WithinBoundaryLimits(p, point))
                {
                    float x1, y1, x2, y2;
                    bool isInside = false;
                    // Starting const_i at the last vertex makes the first edge tested the closing
                    // edge from the last vertex to vertex 0.
                    int const_i = p.Vertices.Count - 1;
                    // A const_i of 1 or less means two or fewer vertices, e.g. two vertices give
                    // const_i = 1. That is no area to be inside.
                    if (const_i <= 1)
                    {
                        // Point is not on a plygon with less than 3 points.
                        return PointLocation.Nondeterministic;
                    }
                    for (int k = 0; k < p.Vertices.Count; k++)
                    {
                        x1 = p.Vertices[const_i].X;
                        y1 = p.Vertices[const_i].Y;
                        x2 = p.Vertices[k].X;
                        y2 = p.Vertices[k].Y;
                        // Horizontal edges are skipped. This also keeps y1 - y2 from being zero in
                        // the division below.
                        if (y1 != y2)
                        {
                            // Strict comparisons mean the point's Y must lie strictly between the
                            // edge's end Ys. A point level with a vertex is not counted for that
                            // edge.
                            if (((point.Y < y1) && (point.Y > y2)) || ((point.Y < y2) && (point.Y > y1)))
                            {
                                // The right side is the X where the edge reaches the point's Y.
                                // Example: edge (0,0) to (10,10) and point (2,5) give 5 * (0 - 10)
                                // / (0 - 10) + 0 = 5. Since 2 < 5, the ray crosses and isInside
                                // flips.
                                if (point.X < (((point.Y - y1) * (x1 - x2)) / (y1 - y2)) + x1)
                                {
                                    isInside = !isInside;
                                }
                            }
                        }
                        // The current vertex becomes the start of the next edge, so the loop
                        // visits the edges last→0, 0→1, 1→2, and so on.
                        const_i = k;
                    }
                    if (isInside)
                    {
                        return PointLocation.Inside;
                    }
                    else
                    {
                        return PointLocation.Outside;
                    }
                }
                else
                {
                    // A point outside the bounding box is reported Outside without walking any
                    // edges.
                    return PointLocation.Outside;
                }
            }
            else
            {
                // An open polyline encloses nothing, so inside/outside is not decided.
                return PointLocation.Nondeterministic;
            }
        }

        /// <summary>
        /// Check to see if this polygon touches the rectangle.
        /// </summary>
        /// <param name="shape">Shape to check.</param>
        /// <param name="rect">Rectangle to check against.</param>
        /// <returns></returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Each edge is handed to rect.IntersectsWithLineSegment, and the first edge that hits
            // returns true.
            IxtadorPolyline p = (IxtadorPolyline)shape;

            // Build a conmposite line (hypotenus of rectangle).
            IxtadorLine diagLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            int const_i;
            int k;
            if (p.IsClosed)
            {
                // A closed shape includes its closing edge by starting at last → 0.
                const_i = p.Vertices.Count - 1;
                k = 0;
            }
            else
            {
                // An open shape starts at 0 → 1 and has no closing edge.
                const_i = 0;
                k = 1;
            }

            // const_i < 0 is a closed shape with no vertices, and const_i == k is a closed shape
            // with one vertex. An open shape with zero or one vertex gets past this check, but the
            // loop then runs zero times and the result is false.
            if ((const_i < 0) || (const_i == k))
                // Crosses does not apply to shapes with less than two points.
                return false;

            while (k < p.Vertices.Count)
            {
                // diagLine is scratch storage: its end points are overwritten for each edge and
                // only they are passed to the rectangle.
                diagLine.StartPoint.X = p.Vertices[const_i].X;
                diagLine.StartPoint.Y = p.Vertices[const_i].Y;
                diagLine.EndPoint.X = p.Vertices[k].X;
                diagLine.EndPoint.Y = p.Vertices[k].Y;
                if (rect.IntersectsWithLineSegment(diagLine.StartPoint, diagLine.EndPoint))
                {
                    return true;
                }
                const_i = k;
                k++;
            }
            return false;
        }

        /// <summary>
        /// Check to see if the polygon lies completely within the boundaries.
        /// </summary>
        /// <param name="shape">Shape to check.</param>
        /// <param name="rect">Rectangle to check against.</param>
        /// <returns></returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Every vertex must lie within the rectangle, edges included, and the first vertex
            // outside returns false. An empty vertex list returns true. Since the rectangle is
            // convex, vertices inside it keep every edge between them inside too.
            IxtadorPolyline p = (IxtadorPolyline)shape;
            for (int k = 0; k < p.Vertices.Count; k++)
            {
                if ((p.Vertices[k].X >= rect.LowerLeftCorner.X) && (p.Vertices[k].X <= rect.UpperRightCorner.X) &&
                     (p.Vertices[k].Y >= rect.LowerLeftCorner.Y) && (p.Vertices[k].Y <= rect.UpperRightCorner.Y))
                {
                    // Keep going until we find one vectex outside of the edge.
                }
                else
                {
                    // Found a vertex outside of the edge.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check to see if this shape crosses rectangle OR if it is inside the rectangle limits.
        /// </summary>
        /// <param name="shape">Shape to check.</param>
        /// <param name="rect">Rectangle to check against.</param>
        /// <returns></returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // The body is the same edge walk as CrossesRectangle. The result rests only on
            // rect.IntersectsWithLineSegment for each edge, with no separate test of whether the
            // vertices lie inside.
            IxtadorPolyline p = (IxtadorPolyline)shape;

            // Build a conmposite line (hypotenus of rectangle).
            IxtadorLine diagLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            int const_i;
            int k;
            if (p.IsClosed)
            {
                const_i = p.Vertices.Count - 1;
                k = 0;
            }
            else
            {
                const_i = 0;
                k = 1;
            }
            if ((const_i < 0) || (const_i == k))
                // Crosses does not apply to shapes with less than two points.
                return false;

            while (k < p.Vertices.Count)
            {
                diagLine.StartPoint.X = p.Vertices[const_i].X;
                diagLine.StartPoint.Y = p.Vertices[const_i].Y;
                diagLine.EndPoint.X = p.Vertices[k].X;
                diagLine.EndPoint.Y = p.Vertices[k].Y;
                if (rect.IntersectsWithLineSegment(diagLine.StartPoint, diagLine.EndPoint))
                {
                    return true;
                }
                const_i = k;
                k++;
            }
            return false;
        }

        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;

            // float.MaxValue is the starting value, so the first edge measured always replaces it.
            float shortestDistance = float.MaxValue;
            float thisDist;

            int const_i;
            int k;
            if (p.IsClosed)
            {
                const_i = p.Vertices.Count - 1;
                k = 0;
            }
            else
            {
                const_i = 0;
                k = 1;
            }
            // A closed shape with zero or one vertex stops here with float.MaxValue.
            if ((const_i < 0) || (const_i == k))
                // Distance does not apply to shapes with less than two points.
                return float.MaxValue;

            while (k < p.Vertices.Count)
            {
                // Each edge's distance comes from the point's own distance-to-segment routine, and
                // the smallest is kept.
                thisDist = point.DistanceToSegment(p.Vertices[const_i], p.Vertices[k]);
                if (thisDist < shortestDistance)
                {
                    shortestDistance = thisDist;
                }
                const_i = k;
                k++;
            }

            // The value is still MaxValue only when no edge was measured, e.g. an open polyline
            // with one vertex, or when every edge measured MaxValue. Either way the result becomes
            // 0, unlike the MaxValue of the early return.
            if (shortestDistance == float.MaxValue)
                shortestDistance = 0; // This is not logical, but it is convenient

            return shortestDistance;
        }

        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            // Closest point on plygon  to given point
            return null;
        }

        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            // One vertex or none returns false, and the caller's minimumX is left untouched.
            if (p.Vertices.Count > 1)
            {
                // Seeding with float.MaxValue lets the first vertex always win the comparison.
                minimumX = float.MaxValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].X < minimumX)
                    {
                        minimumX = p.Vertices[i].X;
                    }
                }
                return true;
            }
            return false;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                minimumY = float.MaxValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].Y < minimumY)
                    {
                        minimumY = p.Vertices[i].Y;
                    }
                }
                return true;
            }
            return false;
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                // float.MinValue is the most negative finite float, so any vertex X replaces it.
                maximumX = float.MinValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].X > maximumX)
                    {
                        maximumX = p.Vertices[i].X;
                    }
                }
                return true;
            }
            return false;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                maximumY = float.MinValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].Y > maximumY)
                    {
                        maximumY = p.Vertices[i].Y;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result is written into the caller's point object rather than returned.
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                lowerLeftCorner.X = float.MaxValue;
                lowerLeftCorner.Y = float.MaxValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].X < lowerLeftCorner.X)
                    {
                        lowerLeftCorner.X = p.Vertices[i].X;
                    }
                    if (p.Vertices[i].Y < lowerLeftCorner.Y)
                    {
                        lowerLeftCorner.Y = p.Vertices[i].Y;
                    }
                }
                return true;
            }
            return false;
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                upperRightCorner.X = float.MinValue;
                upperRightCorner.Y = float.MinValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].X > upperRightCorner.X)
                    {
                        upperRightCorner.X = p.Vertices[i].X;
                    }
                    if (p.Vertices[i].Y > upperRightCorner.Y)
                    {
                        upperRightCorner.Y = p.Vertices[i].Y;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A single pass fills both corners, giving the same values as BoundaryLowerLeftCorner and
        /// BoundaryUpperRightCorner together.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                shapeBoundary.LowerLeftCorner.X = float.MaxValue;
                shapeBoundary.LowerLeftCorner.Y = float.MaxValue;
                shapeBoundary.UpperRightCorner.X = float.MinValue;
                shapeBoundary.UpperRightCorner.Y = float.MinValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].X < shapeBoundary.LowerLeftCorner.X)
                    {
                        shapeBoundary.LowerLeftCorner.X = p.Vertices[i].X;
                    }
                    if (p.Vertices[i].Y < shapeBoundary.LowerLeftCorner.Y)
                    {
                        shapeBoundary.LowerLeftCorner.Y = p.Vertices[i].Y;
                    }

                    if (p.Vertices[i].X > shapeBoundary.UpperRightCorner.X)
                    {
                        shapeBoundary.UpperRightCorner.X = p.Vertices[i].X;
                    }
                    if (p.Vertices[i].Y > shapeBoundary.UpperRightCorner.Y)
                    {
                        shapeBoundary.UpperRightCorner.Y = p.Vertices[i].Y;
                    }
                }
                return true;
            }
            return false;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                float xMax = float.MinValue;
                float xMin = float.MaxValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].X < xMin)
                    {
                        xMin = p.Vertices[i].X;
                    }
                    if (p.Vertices[i].X > xMax)
                    {
                        xMax = p.Vertices[i].X;
                    }
                }
                // Example: vertex X values 3, -2 and 7 give xMax = 7, xMin = -2, width = 9.
                width = xMax - xMin;
                return true;
            }
            return false;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorPolyline p = (IxtadorPolyline)shape;
            if (p.Vertices.Count > 1)
            {
                float yMax = float.MinValue;
                float yMin = float.MaxValue;
                for (int i = 0; i < p.Vertices.Count; i++)
                {
                    if (p.Vertices[i].Y < yMin)
                    {
                        yMin = p.Vertices[i].Y;
                    }
                    if (p.Vertices[i].Y > yMax)
                    {
                        yMax = p.Vertices[i].Y;
                    }
                }
                // Height is the Y span; vertex Y values 1, 4 and -1 give 4 - (-1) = 5.
                height = yMax - yMin;
                return true;
            }
            return false;
        }
    }
}
