/*
 * Provides the IShapeManipulator operations for Ixtador3DFace shapes, treating the face as the
 * triangle formed by its SecondVertex, ThirdVertex and FourthVertex. Methods that read vertices
 * first cast the incoming IxtadorShape to Ixtador3DFace, so any other shape type throws
 * InvalidCastException there. Move, Rotate and Scale change the passed face's vertices through
 * PointOperations, while Clone and Transform hand back a different shape. The hit tests and
 * distance queries walk the same three edges, Fourth to Second, Second to Third and Third to
 * Fourth. The bounding-box methods scan the three vertices.
 */
using System;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    [Serializable]
    public sealed class ThreeDFaceManipulator : IShapeManipulator
    {
        public ThreeDFaceManipulator()
        {
        }

        public IxtadorManipulatorType ManipulatorType
        {
            get
            {
                return IxtadorManipulatorType.TreeDFace;
            }
        }

        /// <summary>
        /// Builds an empty ThreeDFace through ShapeFactory and lets that shape's Copy fill it from
        /// the argument; the argument is not cast here, so what is copied is decided by Copy.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape clone = ShapeFactory.CreateShape(IxtadorShapeType.ThreeDFace);
            clone.Copy(shape);

            return clone;
        }

        /// <summary>
        /// ShiftPoint's return value is not used, so the move relies on it changing the vertex
        /// objects that the face holds.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            Ixtador3DFace current = (Ixtador3DFace)shape;
            PointOperations.ShiftPoint(current.FourthVertex, dx, dy);
            PointOperations.ShiftPoint(current.ThirdVertex, dx, dy);
            PointOperations.ShiftPoint(current.SecondVertex, dx, dy);
        }

        /// <summary>
        /// The pivot for this overload is whatever PointOperations.Rotate uses without a reference
        /// point; the next overload passes refPoint for every vertex, so the face turns about that
        /// point.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            PointOperations.Rotate(whole.FourthVertex, angle);
            PointOperations.Rotate(whole.ThirdVertex, angle);
            PointOperations.Rotate(whole.SecondVertex, angle);
        }

        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            PointOperations.Rotate(whole.FourthVertex, angle, refPoint);
            PointOperations.Rotate(whole.ThirdVertex, angle, refPoint);
            PointOperations.Rotate(whole.SecondVertex, angle, refPoint);
        }

        /// <summary>
        /// Applies one factor to all three vertices. The overloads below take separate X and Y
        /// factors and, optionally, a reference point, and each of them changes the passed face's
        /// vertices.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            PointOperations.Scale(whole.FourthVertex, scaleFactor);
            PointOperations.Scale(whole.ThirdVertex, scaleFactor);
            PointOperations.Scale(whole.SecondVertex,  scaleFactor);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            PointOperations.Scale(whole.FourthVertex, scaleX, scaleY);
            PointOperations.Scale(whole.ThirdVertex, scaleX, scaleY);
            PointOperations.Scale(whole.SecondVertex, scaleX, scaleY);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            PointOperations.Scale(whole.FourthVertex, scaleX, scaleY, refPoint);
            PointOperations.Scale(whole.ThirdVertex, scaleX, scaleY, refPoint);
            PointOperations.Scale(whole.SecondVertex, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// The boundary argument is not used here. Scaling goes through the overload with the
        /// reference point.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Unlike Move, Rotate and Scale, this leaves the passed face's vertices alone: it applies
        /// the six coefficients to the face returned by Clone and returns that face, so callers
        /// must use the return value.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            Ixtador3DFace target = (Ixtador3DFace)((Ixtador3DFace)shape).Clone();

            PointOperations.Transform(target.FourthVertex, a, b, c, d, xShift, yShift);
            PointOperations.Transform(target.ThirdVertex, a, b, c, d, xShift, yShift);
            PointOperations.Transform(target.SecondVertex, a, b, c, d, xShift, yShift);

            return target;
        }

        /// <summary>
        /// Tests each edge by asking whether the vector from the edge's start vertex to the point
        /// points the same way as the edge and is no longer than it. The first edge that passes
        /// returns true.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            double dx1, dx2, dy1, dy2;

            // this method determines if the point is located on one of the edges of the face

            Ixtador3DFace whole = (Ixtador3DFace)shape;

            // Edge Second to Third: (dx1, dy1) is the edge vector and (dx2, dy2) runs from
            // SecondVertex to the point.
            dx1 = whole.ThirdVertex.X - whole.SecondVertex.X;
            dx2 = point.X - whole.SecondVertex.X;
            dy1 = whole.ThirdVertex.Y - whole.SecondVertex.Y;
            dy2 = point.Y - whole.SecondVertex.Y;

            // Atan2 is given (x, y) rather than the usual (y, x). Both sides use the same order,
            // so equal results still mean equal directions. The angles must match exactly.
            if (System.Math.Atan2(dx1, dy1) == System.Math.Atan2(dx2, dy2))
            {
                // Because the directions match, the ratio is not negative, and a ratio of at most
                // 1 keeps the point between the two vertices. && binds tighter than ||, so the Y
                // ratio is used when dx1 is 0, as on a vertical edge. Example: Second (0,0), Third
                // (4,0), point (2,0) gives 2/4 = 0.5, which is on the edge; point (6,0) gives 1.5,
                // and dy1 is 0, so this edge fails.
                if (dx1 != 0 && dx2 / dx1 <= 1 || dy1 != 0 && dy2 / dy1 <= 1)
                {
                    return true;
                }
            }

            // Same test on the edge Third to Fourth.
            dx1 = whole.FourthVertex.X - whole.ThirdVertex.X;
            dx2 = point.X - whole.ThirdVertex.X;
            dy1 = whole.FourthVertex.Y - whole.ThirdVertex.Y;
            dy2 = point.Y - whole.ThirdVertex.Y;

            if (System.Math.Atan2(dx1, dy1) == System.Math.Atan2(dx2, dy2))
            {
                if (dx1 != 0 && dx2 / dx1 <= 1 || dy1 != 0 && dy2 / dy1 <= 1)
                {
                    return true;
                }
            }

            // Same test on the closing edge Fourth to Second.
            dx1 = whole.SecondVertex.X - whole.FourthVertex.X;
            dx2 = point.X - whole.FourthVertex.X;
            dy1 = whole.SecondVertex.Y - whole.FourthVertex.Y;
            dy2 = point.Y - whole.FourthVertex.Y;

            if (System.Math.Atan2(dx1, dy1) == System.Math.Atan2(dx2, dy2))
            {
                if (dx1 != 0 && dx2 / dx1 <= 1 || dy1 != 0 && dy2 /  dy1 <= 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns OnTheShape only when the point equals a vertex. Otherwise it uses a
        /// crossing-number test, counting the edges that a ray going toward larger X from the point
        /// would cross.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            // A point on an edge but not on a vertex gets no special case here and falls through
            // to the Inside/Outside test.
            if (PointOperations.AreEqual(whole.SecondVertex, point) || PointOperations.AreEqual(whole.ThirdVertex, point) || PointOperations.AreEqual(whole.FourthVertex, point))
            {
                return PointLocation.OnTheShape;
            }
 
            float xp, x1, y1, x2, y2;
            // c flips once per crossed edge, so after all three edges an odd count leaves it true.
            bool c = false;

            x1 = whole.FourthVertex.X;
            y1 = whole.FourthVertex.Y;
            x2 = whole.SecondVertex.X;
            y2 = whole.SecondVertex.Y;
            // Horizontal edges are skipped. This also keeps the division below from being by zero.
            if (y1 != y2)
            {
                // The strict comparisons mean an edge counts only when the point's Y lies strictly
                // between its end Y values, so a point level with a vertex is not counted twice.
                if ((point.Y < y1 && point.Y > y2) || (point.Y < y2 && point.Y > y1))
                {
                    // The right side is the X where the edge reaches the point's Y; the edge
                    // counts when it lies to the right of the point. Example: Fourth (0,0), Second
                    // (4,0), Third (0,4), point (1,1). The first edge is horizontal and skipped.
                    // Second to Third gives (1-0)*(4-0)/(0-4)+4 = 3 and 1 < 3 flips c. Third to
                    // Fourth gives 0 and 1 < 0 fails, so the result is Inside.
                    if (point.X < (point.Y - y1) * (x1 - x2) / (y1 - y2) + x1)
                    {
                        c = !c;
                    }
                }
            }

            x1 = whole.SecondVertex.X;
            y1 = whole.SecondVertex.Y;
            x2 = whole.ThirdVertex.X;
            y2 = whole.ThirdVertex.Y;
            if (y1 != y2)
            {
                if ((point.Y < y1 && point.Y > y2) || (point.Y < y2 && point.Y > y1))
                {
                    if (point.X < (point.Y - y1) * (x1 - x2) / (y1 - y2) + x1)
                    {
                        c = !c;
                    }
                }
            }

            x1 = whole.ThirdVertex.X;
            y1 = whole.ThirdVertex.Y;
            x2 = whole.FourthVertex.X;
            y2 = whole.FourthVertex.Y;
            if (y1 != y2)
            {
                if ((point.Y < y1 && point.Y > y2) || (point.Y < y2 && point.Y > y1))
                {
                    if (point.X < (point.Y - y1) * (x1 - x2) / (y1 - y2) + x1)
                    {
                        c = !c;
                    }
                }
            }
 
            if (c)
            {
                return PointLocation.Inside;
            }
            else
            {
                return PointLocation.Outside;
            }
        }

        /// <summary>
        /// Defers each edge to IxtadorRectangle.CrossesLine and returns true at the first edge it
        /// reports. A face lying wholly inside the rectangle is left to whatever CrossesLine
        /// reports for its edges.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            if (rect.CrossesLine(whole.FourthVertex, whole.SecondVertex))
            {
                return true;
            }
            else if (rect.CrossesLine(whole.SecondVertex, whole.ThirdVertex))
            {
                return true;
            }
            else if (rect.CrossesLine(whole.ThirdVertex, whole.FourthVertex))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Walks the three vertices in the order Fourth, Third, Second. It fails as soon as one
        /// lies outside the rectangle.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            IxtadorPoint currPt;

            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    currPt = whole.FourthVertex;
                }
                else if (i == 1)
                {
                    currPt = whole.ThirdVertex;
                }
                else
                {
                    currPt = whole.SecondVertex;
                }

                // The comparisons are strict, so a vertex exactly on the rectangle's border still
                // counts as inside.
                if (currPt.X < rect.MinimumPoint.X ||
                    currPt.X > rect.MaximumPoint.X ||
                    currPt.Y < rect.MinimumPoint.Y ||
                    currPt.Y > rect.MaximumPoint.Y)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Uses rect.Contains rather than the explicit bounds of InsideRectangle. If any vertex is
        /// not contained, the edges are tested for crossing.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            if (rect.Contains(whole.FourthVertex) &&
                rect.Contains(whole.ThirdVertex) &&
                rect.Contains(whole.SecondVertex))
            {
                return true;
            }

            return CrossesRectangle(whole, rect);
        }

        /// <summary>
        /// Takes the smallest of the three point-to-segment distances, one per edge.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            float shortestDistance, cDist;
            Ixtador3DFace three = (Ixtador3DFace)shape;

            shortestDistance = float.MaxValue;

            cDist = PointOperations.ShortestDistanceToLineSegment(point, three.FourthVertex, three.SecondVertex);

            if (cDist < shortestDistance)
            {
                shortestDistance = cDist;
            }

            cDist = PointOperations.ShortestDistanceToLineSegment(point, three.SecondVertex, three.ThirdVertex);

            if (cDist < shortestDistance)
            {
                shortestDistance = cDist;
            }

            cDist = PointOperations.ShortestDistanceToLineSegment(point, three.ThirdVertex, three.FourthVertex);

            if (cDist < shortestDistance)
            {
                shortestDistance = cDist;
            }

            // If no distance compared below float.MaxValue, for example when all three were NaN,
            // since any comparison with NaN is false, the method returns 0 rather than
            // float.MaxValue.
            if (shortestDistance == float.MaxValue)
            {
                shortestDistance = 0;
            }

            return shortestDistance;
        }

        /// <summary>
        /// Chooses the nearest edge as in ShortestDistanceFromPoint, then projects the point onto
        /// that edge and clamps it to the edge's ends.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            Ixtador3DFace three = (Ixtador3DFace)shape;
            float shortestDistance, cDist;

            shortestDistance = float.MaxValue;

            // find the shortest segment
            IxtadorPoint closestPoint = three.SecondVertex;
            // closestPoint records the end vertex of the nearest edge; tempPoint is later set to
            // that edge's start vertex.
            IxtadorPoint tempPoint = three.FourthVertex;

            cDist = PointOperations.ShortestDistanceToLineSegment(point, three.FourthVertex, three.SecondVertex);

            if (cDist < shortestDistance)
            {
                shortestDistance = cDist;
                closestPoint = three.SecondVertex;
            }

            cDist = PointOperations.ShortestDistanceToLineSegment(point, three.SecondVertex, three.ThirdVertex);

            if (cDist < shortestDistance)
            {
                shortestDistance = cDist;
                closestPoint = three.ThirdVertex;
            }

            cDist = PointOperations.ShortestDistanceToLineSegment(point, three.ThirdVertex, three.FourthVertex);

            if (cDist < shortestDistance)
            {
                shortestDistance = cDist;
                closestPoint = three.FourthVertex;
            }

            // Maps the recorded end vertex back to its edge's start vertex by value. The first
            // matching branch wins, so if two vertices are equal, the start vertex follows this
            // order.
            if (closestPoint != null)
            {
                if (PointOperations.AreEqual(closestPoint, three.SecondVertex))
                {
                    tempPoint = three.FourthVertex;
                }
                else if (PointOperations.AreEqual(closestPoint, three.ThirdVertex))
                {
                    tempPoint = three.SecondVertex;
                }
                else if (PointOperations.AreEqual(closestPoint, three.FourthVertex))
                {
                    tempPoint = three.ThirdVertex;
                }

                // PQ is the edge vector from start to end and (dx, dy) runs from the start to the
                // point, so dot is the point's projection along the edge scaled by the edge's
                // length.
                float PQx = closestPoint.X - tempPoint.X;
                float PQy = closestPoint.Y - tempPoint.Y;
                float dx = point.X - tempPoint.X;
                float dy = point.Y - tempPoint.Y;
                float dot = PQx * dx + PQy * dy;

                // The projection falls at or before the start vertex. A zero-length edge also
                // lands here, since dot is then 0, which avoids dividing by zero below.
                if (dot <= 0)
                {
                    return new IxtadorPoint(tempPoint);
                }

                float cSegLenSquared = PQx * PQx + PQy * PQy;

                // The projection reaches or passes the end vertex, so that vertex is the closest
                // point.
                if (cSegLenSquared <= dot)
                {
                    return new IxtadorPoint(closestPoint);
                }

                // Example: start (0,0), end (4,0), point (1,3) gives dot 4 and squared length 16,
                // so the factor is 0.25 and the result is (1,0). Each return builds a new
                // IxtadorPoint, never the vertex object itself.
                float projectionFactor = dot / cSegLenSquared;

                return new IxtadorPoint(projectionFactor * PQx + tempPoint.X, projectionFactor * PQy + tempPoint.Y);
            }

            return null;
        }

        /// <summary>
        /// Ignores the incoming value of minimumX and starts from float.MaxValue so that the first
        /// vertex always replaces it. It always returns true.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            minimumX = float.MaxValue;

            if (whole.FourthVertex.X < minimumX)
            {
                minimumX = whole.FourthVertex.X;
            }

            if (whole.ThirdVertex.X < minimumX)
            {
                minimumX = whole.ThirdVertex.X;
            }
            if (whole.SecondVertex.X < minimumX)
            {
                minimumX = whole.SecondVertex.X;
            }

            return true;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            minimumY = float.MaxValue;

            if (whole.FourthVertex.Y < minimumY)
            {
                minimumY = whole.FourthVertex.Y;
            }

            if (whole.ThirdVertex.Y < minimumY)
            {
                minimumY = whole.ThirdVertex.Y;
            }
            if (whole.SecondVertex.Y < minimumY)
            {
                minimumY = whole.SecondVertex.Y;
            }

            return true;
        }

        /// <summary>
        /// float.MinValue is the most negative float, so it serves as the starting value for a
        /// maximum the same way float.MaxValue does for the minimum methods.
        /// </summary>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            maximumX = float.MinValue;

            if (whole.FourthVertex.X > maximumX)
            {
                maximumX = whole.FourthVertex.X;
            }

            if (whole.ThirdVertex.X > maximumX)
            {
                maximumX = whole.ThirdVertex.X;
            }
            if (whole.SecondVertex.X > maximumX)
            {
                maximumX = whole.SecondVertex.X;
            }

            return true;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;

            maximumY = float.MinValue;

            if (whole.FourthVertex.Y > maximumY)
            {
                maximumY = whole.FourthVertex.Y;
            }

            if (whole.ThirdVertex.Y > maximumY)
            {
                maximumY = whole.ThirdVertex.Y;
            }
            if (whole.SecondVertex.Y > maximumY)
            {
                maximumY = whole.SecondVertex.Y;
            }

            return true;
        }

        /// <summary>
        /// Writes into the point the caller passes rather than returning a new one, so that point
        /// must be non-null. X and Y are minimised separately, so the corner need not be a vertex.
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            IxtadorPoint currPt;

            lowerLeftCorner.X = float.MaxValue;
            lowerLeftCorner.Y = float.MaxValue;

            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    currPt = whole.FourthVertex;
                }
                else if (i == 1)
                {
                    currPt = whole.ThirdVertex;
                }
                else
                {
                    currPt = whole.SecondVertex;
                }

                if (currPt.X < lowerLeftCorner.X)
                {
                    lowerLeftCorner.X = currPt.X;
                }

                if (currPt.Y < lowerLeftCorner.Y)
                {
                    lowerLeftCorner.Y = currPt.Y;
                }
            }

            return true;
        }

        /// <summary>
        /// Mirror of BoundaryLowerLeftCorner: writes the largest X and Y of the three vertices into
        /// the caller's point.
        /// </summary>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            IxtadorPoint currPt;

            upperRightCorner.X = float.MinValue;
            upperRightCorner.Y = float.MinValue;

            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    currPt = whole.FourthVertex;
                }
                else if (i == 1)
                {
                    currPt = whole.ThirdVertex;
                }
                else
                {
                    currPt = whole.SecondVertex;
                }

                if (currPt.X > upperRightCorner.X)
                {
                    upperRightCorner.X = currPt.X;
                }

                if (currPt.Y > upperRightCorner.Y)
                {
                    upperRightCorner.Y = currPt.Y;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills the caller's rectangle in place, so its MinimumPoint and MaximumPoint must already
        /// exist. They are reset to opposite extremes first so that any vertex replaces them.
        /// Example: vertices (0,0), (4,0) and (0,4) give minimum (0,0) and maximum (4,4).
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            Ixtador3DFace whole = (Ixtador3DFace)shape;
            IxtadorPoint currPt;

            shapeBoundary.MinimumPoint.X = float.MaxValue;
            shapeBoundary.MinimumPoint.Y = float.MaxValue;
            shapeBoundary.MaximumPoint.X = float.MinValue;
            shapeBoundary.MaximumPoint.Y = float.MinValue;

            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    currPt = whole.FourthVertex;
                }
                else if (i == 1)
                {
                    currPt = whole.ThirdVertex;
                }
                else
                {
                    currPt = whole.SecondVertex;
                }

                if (currPt.X < shapeBoundary.MinimumPoint.X)
                {
                    shapeBoundary.MinimumPoint.X = currPt.X;
                }

                if (currPt.Y < shapeBoundary.MinimumPoint.Y)
                {
                    shapeBoundary.MinimumPoint.Y = currPt.Y;
                }

                if (currPt.X > shapeBoundary.MaximumPoint.X)
                {
                    shapeBoundary.MaximumPoint.X = currPt.X;
                }

                if (currPt.Y > shapeBoundary.MaximumPoint.Y)
                {
                    shapeBoundary.MaximumPoint.Y = currPt.Y;
                }
            }

            return true;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            return true;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            return true;
        }
    }
}
