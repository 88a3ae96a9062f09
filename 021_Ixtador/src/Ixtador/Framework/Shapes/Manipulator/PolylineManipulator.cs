using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;


namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Construction manipulator methods for polylines.
    /// </summary>
    [Serializable]
    public sealed class PolylineManipulator : IShapeManipulator
    {
        /// <summary>
        /// Object's constructor.
        /// </summary>
        public PolylineManipulator()
        {
        }

        /// <summary>
        /// Gets the type of the shape manipulator.
        /// </summary>
        /// <value>
        /// The type of the manipulator.
        /// </value>
        public IxtadorManipulatorType ManipulatorType
        {
            get
            {
                return IxtadorManipulatorType.Polyline;
            }
        }

        /// <summary>
        /// Clones the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>
        /// Copy of the specified shape.
        /// </returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // A new empty polyline is created and then filled from the source, so the clone is
            // always of polyline type whatever the factory's default holds.
            IxtadorShape clone = ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            clone.Copy(shape);

            return clone;
        }

        /// <summary>
        /// Moves the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="dx">The delta x.</param>
        /// <param name="dy">The delta y.</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // Each point is shifted in place by (dx, dy). The caller's polyline is changed and
            // nothing is returned.
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            for (int i = 0; i < asPolyline.Points.Count; i += 1)
            {
                IxtadorPointHelper.Set(asPolyline.Points.ElementAt(i), dx, dy);
            }
        }

        /// <summary>
        /// Rotates the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="angle">The angle of rotation in radians.</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            for (int i = 0; i < asPolyline.Points.Count; i++)
            {
                // Rotation is about the origin (0,0), not about the shape's centre.
                IxtadorPointHelper.RotateAroundToZero(asPolyline.Points.ElementAt(i), angle);
            }
        }

        /// <summary>
        /// Rotates the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="angle">The angle of rotation in radians.</param>
        /// <param name="refPoint">The reference point.</param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            for (int i = 0; i < asPolyline.Points.Count; i++)
            {
                IxtadorPointHelper.RotateAroundReferencePoint(asPolyline.Points.ElementAt(i), angle, refPoint);
            }
        }

        /// <summary>
        /// Scales the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleFactor">The scale factor.</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            for (int i = 0; i < asPolyline.Points.Count; i++)
            {
                IxtadorPointHelper.Scale(asPolyline.Points.ElementAt(i), scaleFactor);
            }
        }

        /// <summary>
        /// Scales the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleX">Scale factor on x-axis.</param>
        /// <param name="scaleY">Scale factor on y-axis.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            for (int i = 0; i < asPolyline.Points.Count; i++)
            {
                IxtadorPointHelper.Scale(asPolyline.Points.ElementAt(i), scaleX, scaleY);
            }
        }

        /// <summary>
        /// Scales the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleX">Scale factor on x-axis.</param>
        /// <param name="scaleY">Scale factor on y-axis.</param>
        /// <param name="refPoint">The reference point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            for (int i = 0; i < asPolyline.Points.Count; i++)
            {
                IxtadorPointHelper.Scale(asPolyline.Points.ElementAt(i), scaleX, scaleY, refPoint);
            }
        }

        /// <summary>
        /// Scales the specified shape in respect to the given shape boundary.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleX">Scale factor on x-axis.</param>
        /// <param name="scaleY">Scale factor on y-axis.</param>
        /// <param name="shapeBoundary">Shape boundary in respect to which we make scaling</param>
        /// <param name="refPoint">The reference point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The boundary argument plays no part here. The result is the same as scaling around
            // refPoint.
            this.Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Transforms the shape using the specified affine transformation matrix.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="a">(xx)Specifies the value that will appear in the first row and first column of a 2-by-2 matrix.
        /// An affine transformation of the Cartesian plane maps any point (x, y) on the plane into a point(x', y')
        /// according to the formula
        ///      x' = ax + by + e
        ///      y' = cx + dy + f</param>
        /// <param name="b"> (xy)Specifies the value that will appear in the first row and second column of a 2-by-2 matrix.</param>
        /// <param name="c"> (yx)Specifies the value that will appear in the secound row and first column of a 2-by-2 matrix.</param>
        /// <param name="d"> (yy)Specifies the value that will appear in the secound row and secound column of a 2-by-2 matrix.</param>
        /// <param name="xShift"> (dx)Specifies the value x-coordinate shift.</param>
        /// <param name="yShift"> (dy)Specifies the value y-coordinate shift.</param>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            // Only this operation works on a copy and returns it. The shape passed in is left
            // unchanged, while Move, Rotate and Scale change the points in place.
            IxtadorPolyline transformedPolyline = (IxtadorPolyline)((IxtadorPolyline)shape).Clone();

            for (int i = 0; i < transformedPolyline.Points.Count; i++)
            {
                IxtadorPointHelper.Transform(transformedPolyline.Points.ElementAt(i), a, b, c, d, xShift, yShift);
            }

            return transformedPolyline;
        }

        /// <summary>
        /// Gets whether the specified point lies on the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>
        /// <c>true</c> - if specified point lies on the shape; otherwise <c>false</c>.
        /// </returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            // Tests each segment in turn. A point is on a segment when its direction from the
            // segment start is exactly the segment's own direction, and it does not reach past the
            // segment end.
            double lineDx, pointDx, lineDy, pointDy;
            int startIndex = 0, endIndex = 1;

            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;
            // A closed polyline starts with the closing segment, from the last point back to point
            // 0. The walk then goes on 0→1, 1→2 and so on, so every edge is visited once.
            if (asPolyline.IsClosed)
            {
                startIndex = asPolyline.Points.Count - 1;
                endIndex = 0;
            }
            else
            {
                startIndex = 0;
                endIndex = 1;
            }

            // An empty list gives startIndex -1. A closed polyline of one point gives startIndex
            // == endIndex == 0. Neither has a segment, so the point cannot lie on it.
            if (startIndex < 0 || startIndex == endIndex)
            {
                return false;
            }

            // For an open polyline of one point, endIndex 1 is already past the end, so the loop
            // never runs and the result is false.
            while (endIndex < asPolyline.Points.Count)
            {
                lineDx = asPolyline.Points.ElementAt(endIndex).X - asPolyline.Points.ElementAt(startIndex).X;
                pointDx = point.X - asPolyline.Points.ElementAt(startIndex).X;
                lineDy = asPolyline.Points.ElementAt(endIndex).Y - asPolyline.Points.ElementAt(startIndex).Y;
                pointDy = point.Y - asPolyline.Points.ElementAt(startIndex).Y;

                // This asks whether the point lies on the ray from the segment start. It needs
                // exact equality of the two angles. Example: start (0,0), end (4,2), point (2,1)
                // gives equal angles.
                if (Math.Atan2(lineDy, lineDx) == Math.Atan2(pointDy, pointDx))
                {
                    // A ratio of at most 1 keeps the point from going beyond the segment end.
                    // Continuing the example, pointDy / lineDy = 1 / 2 = 0.5, so it returns true.
                    // A zero component is skipped to avoid dividing by zero.
                    if ((lineDy != 0 && pointDy / lineDy <= 1) ||
                        (lineDx != 0 && pointDx / lineDx <= 1))
                    {
                        return true;
                    }
                }
                // Each segment's end becomes the next one's start, so consecutive points form the
                // edges.
                startIndex = endIndex;
                endIndex += 1;
            }

            return false;
        }

        /// <summary>
        /// Determines where the point lies in respect to the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>
        /// Where the point lies in respect to the shape.
        /// </returns>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return PolylineUtil.WhereThePointIs(shape, point);
        }

        /// <summary>
        /// Gets whether the specified shape crosses the rectangle or not.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rect">The rectangle.</param>
        /// <returns>
        /// True - if shape crosses the rectangle; otherwise false.
        /// </returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;
            int startIndex = 0, endIndex = 1;

            // The segment order is the same as in IsPointOnTheShape. For a closed polyline, the
            // closing edge is checked against the rectangle too.
            if (asPolyline.IsClosed)
            {
                startIndex = asPolyline.Points.Count - 1;
                endIndex = 0;
            }
            else
            {
                startIndex = 0;
                endIndex = 1;
            }

            // Without a segment there is nothing that can cross, so the result is false.
            if (startIndex < 0 || startIndex == endIndex)
            {
                return false;
            }

            while (endIndex < asPolyline.Points.Count)
            {
                if (rect.CrossesLine(
                    asPolyline.Points.ElementAt(startIndex), asPolyline.Points.ElementAt(endIndex)))
                {
                    return true;
                }
                int temp = endIndex;
                endIndex = endIndex + 1;
                startIndex = temp;
            }

            return false;
        }

        /// <summary>
        /// Gets whether the specified shape is inside the rectangle or not.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rect">The rectangle.</param>
        /// <returns>
        /// True - if shape is inside the rectangle; otherwise false.
        /// </returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;
            for (int i = 0; i < asPolyline.Points.Count; i++)
            {
                // Every point must lie within the rectangle, edges included. One point outside is
                // enough to return false. An empty polyline returns true.
                if (!(asPolyline.Points.ElementAt(i).X >= rect.LowerLeftCorner.X && asPolyline.Points.ElementAt(i).X <= rect.UpperRightCorner.X &&
                   asPolyline.Points.ElementAt(i).Y >= rect.LowerLeftCorner.Y && asPolyline.Points.ElementAt(i).Y <= rect.UpperRightCorner.Y))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Gets whether the specified shape crosses or in the rectangle or not.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rect">The rectangle.</param>
        /// <returns>
        /// True - if shape crosses or is inside the rectangle; otherwise false.
        /// </returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            // The inside test runs first because it only checks points. A polyline lying wholly
            // inside never crosses the edges, so the crossing test alone would miss it.
            if (this.InsideRectangle(asPolyline, rect))
            {
                return true;
            }

            if (this.CrossesRectangle(asPolyline, rect))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the shortest distance from the point to the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>
        /// Shortest distance from the point to the shape.
        /// </returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // Returns float.MaxValue when no distance can be measured, that is for an empty list
            // or a closed polyline of one point.
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            float shortestDistance = float.MaxValue;
            float distance;

            int startIndex = 0, endIndex = 1;

            // A single point has no segments, so the distance is measured to that point directly.
            // This check comes before the closed/open split because for one point that split
            // yields no segment.
            if (asPolyline.Points.Count == 1)
            {
                shortestDistance = IxtadorPointHelper.Distance(point, asPolyline.Points.ElementAt(0));
            }
            else
            {
                // The segment order is the same as in the other walks. For a closed polyline, the
                // closing edge is included.
                if (asPolyline.IsClosed)
                {
                    startIndex = asPolyline.Points.Count - 1;
                    endIndex = 0;
                }
                else
                {
                    startIndex = 0;
                    endIndex = 1;
                }

                if (startIndex < 0 || startIndex == endIndex)
                {
                    return float.MaxValue;
                }

                while (endIndex < asPolyline.Points.Count)
                {
                    distance = IxtadorPointHelper.DistanceFromPointOnLine(point,
                        asPolyline.Points.ElementAt(startIndex), asPolyline.Points.ElementAt(endIndex));
                    if (distance < shortestDistance)
                    {
                        shortestDistance = distance;
                    }
                    int temp = endIndex;
                    endIndex = endIndex + 1;
                    startIndex = temp;
                }

                // Maps a negative-infinity result back to the "no distance" value float.MaxValue.
                if (shortestDistance == float.NegativeInfinity)
                {
                    shortestDistance = float.MaxValue;
                }
            }
            return shortestDistance;
        }

        /// <summary>
        /// Gets the closest point of the shape to the given point.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The closest point of the shape to the given point.
        /// </returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            // Finds the segment nearest to the point, then projects the point onto that segment
            // and clamps the result to its ends. Returns null when there is no segment.
            IxtadorPolyline asPolyline = (IxtadorPolyline)shape;

            float shortestDistance = float.MaxValue;
            int indexStart = -1;
            int indexEnd = 0;

            float distance;

            int startIndex = 0, endIndex = 1;

            // The segment order is the same as in IsPointOnTheShape. For a closed polyline, the
            // closing edge (last → 0) is tested first.
            if (asPolyline.IsClosed)
            {
                startIndex = asPolyline.Points.Count - 1;
                endIndex = 0;
            }
            else
            {
                startIndex = 0;
                endIndex = 1;
            }

            // With no points, or with a single point in a closed polyline, there is no segment, so
            // the result is null.
            if (startIndex < 0 || startIndex == endIndex)
            {
                return null;
            }

            while (endIndex < asPolyline.Points.Count)
            {
                distance = IxtadorPointHelper.DistanceFromPointOnLine(point,
                    asPolyline.Points.ElementAt(startIndex), asPolyline.Points.ElementAt(endIndex));
                // Only a strictly smaller distance replaces the best one, so on a tie the earlier
                // segment in walk order wins.
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    // Only the end index of the best segment is stored. Its start is worked out
                    // below as the previous index.
                    indexStart = endIndex;
                }
                int temp = endIndex;
                endIndex = endIndex + 1;
                startIndex = temp;
            }

            if (indexStart != -1)
            {
                // Index 0 can only be the end of the closing segment, whose start is the last
                // point.
                if (indexStart == 0)
                {
                    indexEnd = asPolyline.Points.Count - 1;
                }
                else
                {
                    indexEnd = indexStart - 1;
                }

                float dx = asPolyline.Points.ElementAt(indexStart).X - asPolyline.Points.ElementAt(indexEnd).X;
                float dy = asPolyline.Points.ElementAt(indexStart).Y - asPolyline.Points.ElementAt(indexEnd).Y;
                float wx = point.X - asPolyline.Points.ElementAt(indexEnd).X;
                float wy = point.Y - asPolyline.Points.ElementAt(indexEnd).Y;

                // This is the dot product of the segment direction with the vector from the
                // segment start to the point. When it is zero or less, the projection falls at or
                // before the segment start.
                float fp = dx * wx + dy * wy;

                if (fp <= 0)
                {
                    return new IxtadorPoint(asPolyline.Points.ElementAt(indexEnd));
                }

                // This is the squared segment length. When fp is at least as large, the projection
                // falls at or past the segment end.
                float fq = dx * dx + dy * dy;

                if (fq <= fp)
                {
                    return new IxtadorPoint(asPolyline.Points.ElementAt(indexStart));
                }

                // u is the projection's fraction along the segment, strictly between 0 and 1 here.
                // Example: segment (0,0)→(4,0) and point (1,3) give fp = 4, fq = 16 and u = 0.25,
                // so the result is (1,0).
                float u = fp / fq;

                return new IxtadorPoint(u * dx + asPolyline.Points.ElementAt(indexEnd).X,
                    u * dy + asPolyline.Points.ElementAt(indexEnd).Y);
            }

            return null;
        }

        /// <summary>
        /// Gets the boundary of the shape from left.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="minimumX">The minimum x.</param>
        /// <returns>
        /// True - if the boundary of the shape is found; otherwise false.
        /// </returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // Seeding with float.MaxValue means the first point always replaces it. On an
                // empty list, minimumX is left as the caller passed it and false is returned.
                minimumX = float.MaxValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).X < minimumX)
                    {
                        minimumX = points.ElementAt(i).X;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the boundary of the shape from bottom.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="minimumY">The minimum y.</param>
        /// <returns>
        /// True - if the boundary of the shape is found; otherwise false.
        /// </returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // Seeding with float.MaxValue means the first point always replaces it. On an
                // empty list, minimumY is left untouched.
                minimumY = float.MaxValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).Y < minimumY)
                    {
                        minimumY = points.ElementAt(i).Y;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the boundary of the shape from right.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="maximumX">The maximum x.</param>
        /// <returns>
        /// True - if the boundary of the shape is found; otherwise false.
        /// </returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // Seeding with float.MinValue, the lowest finite float, means the first point
                // always replaces it. On an empty list, maximumX is left untouched.
                maximumX = float.MinValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).X > maximumX)
                    {
                        maximumX = points.ElementAt(i).X;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the boundary of the shape from top.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="maximumY">The maximum y.</param>
        /// <returns>
        /// True - if the boundary of the shape is found; otherwise false.
        /// </returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // Seeding with float.MinValue means the first point always replaces it. On an
                // empty list, maximumY is left untouched.
                maximumY = float.MinValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).Y > maximumY)
                    {
                        maximumY = points.ElementAt(i).Y;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the lower left corner of the outer boundary of the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="lowerLeftCorner">The lower left corner.</param>
        /// <returns>
        /// True - if the lower left corner of the shape is found; otherwise false.
        /// </returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // The result is written into the caller's point object. When the list is empty,
                // that object keeps its previous coordinates.
                lowerLeftCorner.X = float.MaxValue;
                lowerLeftCorner.Y = float.MaxValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).X < lowerLeftCorner.X)
                    {
                        lowerLeftCorner.X = points.ElementAt(i).X;
                    }
                    if (points.ElementAt(i).Y < lowerLeftCorner.Y)
                    {
                        lowerLeftCorner.Y = points.ElementAt(i).Y;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the upper right corner of the outer boundary of the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="upperRightCorner">The upper right corner.</param>
        /// <returns>
        /// True - if the upper right corner of the shape is found; otherwise false.
        /// </returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // The result is written into the caller's point object, and it is left unchanged
                // when there are no points.
                upperRightCorner.X = float.MinValue;
                upperRightCorner.Y = float.MinValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).X > upperRightCorner.X)
                    {
                        upperRightCorner.X = points.ElementAt(i).X;
                    }
                    if (points.ElementAt(i).Y > upperRightCorner.Y)
                    {
                        upperRightCorner.Y = points.ElementAt(i).Y;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the outer boundary of the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="shapeBoundary">The shape boundary.</param>
        /// <returns>
        /// True - if the boundary of the shape is found; otherwise false.
        /// </returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // The rectangle's own corner objects are changed in place. They are reset first so
                // that any earlier contents do not affect the extent.
                shapeBoundary.LowerLeftCorner.X = float.MaxValue;
                shapeBoundary.LowerLeftCorner.Y = float.MaxValue;
                shapeBoundary.UpperRightCorner.X = float.MinValue;
                shapeBoundary.UpperRightCorner.Y = float.MinValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).X < shapeBoundary.LowerLeftCorner.X)
                    {
                        shapeBoundary.LowerLeftCorner.X = points.ElementAt(i).X;
                    }
                    if (points.ElementAt(i).Y < shapeBoundary.LowerLeftCorner.Y)
                    {
                        shapeBoundary.LowerLeftCorner.Y = points.ElementAt(i).Y;
                    }
                    if (points.ElementAt(i).X > shapeBoundary.UpperRightCorner.X)
                    {
                        shapeBoundary.UpperRightCorner.X = points.ElementAt(i).X;
                    }
                    if (points.ElementAt(i).Y > shapeBoundary.UpperRightCorner.Y)
                    {
                        shapeBoundary.UpperRightCorner.Y = points.ElementAt(i).Y;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the width of the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="width">The width.</param>
        /// <returns>
        /// True - if the width of the shape found; otherwise false.
        /// </returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // One pass tracks both extremes. A single point, or points all on one vertical
                // line, give a width of 0.
                float maximumX = float.MinValue;
                float minimumX = float.MaxValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).X < minimumX)
                    {
                        minimumX = points.ElementAt(i).X;
                    }
                    if (points.ElementAt(i).X > maximumX)
                    {
                        maximumX = points.ElementAt(i).X;
                    }
                }

                width = maximumX - minimumX;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the height of the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="height">The height.</param>
        /// <returns>
        /// True - if the height of the shape found; otherwise false.
        /// </returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            List<IxtadorPoint> points = ((IxtadorPolyline)shape).Points;
            if (points.Count > 0)
            {
                // One pass tracks both extremes. A single point, or points all on one horizontal
                // line, give a height of 0.
                float maximumY = float.MinValue;
                float minimumY = float.MaxValue;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points.ElementAt(i).Y < minimumY)
                    {
                        minimumY = points.ElementAt(i).Y;
                    }
                    if (points.ElementAt(i).Y > maximumY)
                    {
                        maximumY = points.ElementAt(i).Y;
                    }
                }

                height = maximumY - minimumY;

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
