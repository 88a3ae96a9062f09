using System;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// To manipulate the specified shape geometry.
    /// </summary>
    [Serializable]
    public sealed class RectangleManipulator : IShapeManipulator
    {
        #region Constructors

        /// <summary>
        /// To construct the shape manipulator instance.
        /// </summary>
        public RectangleManipulator()
        {
        }

        #endregion Constructors

        #region IShapeManipulator members

        /// <summary>
        /// To return the ShapeManipulatorType
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.Rectangle; }
        }

        /// <summary>
        /// To clone the shape.
        /// </summary>
        /// <param name="shape">Shape to clone.</param>
        /// <returns>Cloned shape.</returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // The clone is always created as a polyline. It then shares the source shape's current
            // manipulator, so a manipulator switched to Polyline by a mixed-sign scale carries
            // over to the copy.
            IxtadorShape newShape = ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            newShape.Copy(shape);
            newShape.Manipulator = shape.Manipulator;
            return newShape;
        }

        /// <summary>
        /// To move a given shape.
        /// </summary>
        /// <param name="shape">Shape to move.</param>
        /// <param name="dx">Delta X movement.</param>
        /// <param name="dy">Delta Y movement.</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // Every method here casts the shape to IxtadorPolyline, so passing any other shape
            // type throws InvalidCastException. Points are moved in place, and an empty coordinate
            // list is simply a no-op.
            IxtadorPolyline polyline = (IxtadorPolyline)shape;

            for (int k = 0; k < polyline.Coordinates.Count; k += 1)
                polyline.Coordinates[k].Move(dx, dy);
        }

        /// <summary>
        /// To rotate the shape around the origin (0, 0).
        /// </summary>
        /// <param name="shape">Shape to rotate.</param>
        /// <param name="angle">Angle (in degrees).</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)shape;

            for (int k = 0; k < polyline.Coordinates.Count; k += 1)
                polyline.Coordinates[k].Rotate(angle);
        }

        /// <summary>
        /// To rotate the shape around a given point.
        /// </summary>
        /// <param name="shape">Shape to rotate.</param>
        /// <param name="angle">Angle (in degrees).</param>
        /// <param name="refPoint">Reference point.</param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)shape;

            for (int k = 0; k < polyline.Coordinates.Count; k += 1)
                polyline.Coordinates[k].Rotate(angle, refPoint);
        }

        /// <summary>
        /// To scale the shape around the origin (0, 0).
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleFactor">Scale factor for both X and Y directions.</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)shape;

            for (int k = 0; k < polyline.Coordinates.Count; k += 1)
                polyline.Coordinates[k].Scale(scaleFactor);
        }

        /// <summary>
        /// To scale the shape around the origin (0, 0).
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleX">Scale factor for X direction.</param>
        /// <param name="scaleY">Scale factor for Y direction.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorPolyline lineArc = (IxtadorPolyline)shape;

            // Scale factors with opposite signs mirror the shape along one axis. If the first edge
            // is not parallel to an axis, the manipulator is switched to Polyline. This check reads
            // Coordinates[0] and Coordinates[1], so a shape with fewer than two points throws
            // here.
            if (Math.Sign(scaleX) != Math.Sign(scaleY))
            {
                // The angle comes from the first edge before any scaling. The manipulator is
                // replaced before the points move, but this method still finishes the scaling with
                // the current instance.
                float angle = MathUtil.ToDegrees(MathUtil.GetAngleInZeroTo2PI(
                    lineArc.Coordinates[0].AngleTo(
                        lineArc.Coordinates[1])));

                if (angle != IxtadorAngle.Degrees0 &&           // To X axis
                    angle != IxtadorAngle.Degrees90 &&          // To Y axis
                    angle != IxtadorAngle.Degrees180 &&         // To X axis
                    angle != IxtadorAngle.Degrees270)           // To Y axis
                {
                    shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                }
            }

            for (int k = 0; k < lineArc.Coordinates.Count; k += 1)
                lineArc.Coordinates[k].Scale(scaleX, scaleY);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// To scale the shape around a given point.
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleX">Scale factor for X direction.</param>
        /// <param name="scaleY">Scale factor for Y direction.</param>
        /// <param name="refPoint">Reference point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorPolyline lineArc = (IxtadorPolyline)shape;

            // This uses the same mirroring rule as the origin-based overload: opposite signs plus
            // a non-axis-aligned first edge switch the manipulator to Polyline. It also needs at least
            // two coordinates.
            if (Math.Sign(scaleX) != Math.Sign(scaleY))
            {
                float angle = MathUtil.ToDegrees(MathUtil.GetAngleInZeroTo2PI(
                    lineArc.Coordinates[0].AngleTo(lineArc.Coordinates[1])));

                if (angle != IxtadorAngle.Degrees0 &&           // To X axis
                    angle != IxtadorAngle.Degrees90 &&          // To Y axis
                    angle != IxtadorAngle.Degrees180 &&         // To X axis
                    angle != IxtadorAngle.Degrees270)           // To Y axis
                {
                    shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                }
            }

            for (int k = 0; k < lineArc.Coordinates.Count; k += 1)
                lineArc.Coordinates[k].Scale(scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// To transform the shape based on the given transformation matrix:
        /// [x1, y1, 1] = [x, y, 1] * | a  b  c | = [x, y, 1] | a  b  0 | = [ax+cy, bx+dy, 1],
        ///                           | d  e  f |            | d  e  0 |
        ///                           | g  h  i |            | g  h  1 |
        /// | a = scaleX, b = rotateY, c = scaleY, d = rotateXY, e = scaleY, g = shiftX, h = shiftY, i = 1 |.
        /// Transform matrix is defined as | a  b  0 |. Transform should return a new object.
        ///                                | d  e  0 |
        ///                                | g  h  1 |
        /// </summary>
        /// <param name="shape">Shape to transform.</param>
        /// <param name="a">Element 'a' of transformation matrix.</param>
        /// <param name="b">Element 'b' of transformation matrix.</param>
        /// <param name="c">Element 'd' of transformation matrix.</param>
        /// <param name="d">Element 'e' of transformation matrix.</param>
        /// <param name="xShift">Element 'g' of transformation matrix.</param>
        /// <param name="yShift">Element 'h' of transformation matrix.</param>
        /// <returns>Transformed shape.</returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            // The work is done on a clone, so the input shape keeps its coordinates and the caller
            // receives a new object.
            IxtadorPolyline lineArc = (IxtadorPolyline)((IxtadorPolyline)shape).Clone();
            int k = IxtadorNumber.Int0;

            while (k < lineArc.Coordinates.Count)
            {
                lineArc.Coordinates[k].Transform(a, b, c, d, xShift, yShift);
                k += IxtadorNumber.Int1;
            }

            return lineArc;
        }

        /// <summary>
        /// To verify if the point is located over the shape.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="point">Point to verify.</param>
        /// <returns>Returns true when the point is over the shape, otherwhise returns false.</returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            return IxtadorBool.False;
        }

        /// <summary>
        /// To locate where the point is relative to the shape.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="point">Point to verify.</param>
        /// <returns>Returns PointLocation.
        /// Outside: When point is outside shape. 
        /// Inside: When point is inside shape. 
        /// Over: When point is over shape.
        /// Unknown: When shape is undetermined.</returns>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)shape;

            if (polygon.IsClosed)
            {
                // A point lying on the outline is reported as OnTheShape before the inside test runs, so
                // boundary points never come back as Inside or Outside.
                if (polygon.IsPointOnTheShape(point))
                    return PointLocation.OnTheShape;

                float xi, xf, yi, yf;
                bool oddNumberOfPoints = IxtadorBool.False;

                int p1 = polygon.Coordinates.Count - IxtadorNumber.Int1;

                // A closed shape with fewer than three coordinates has no area to test and returns
                // Nondeterministic, as open shapes do.
                if (p1 <= IxtadorNumber.Int1)
                    return PointLocation.Nondeterministic;

                int p2 = IxtadorNumber.Int0;

                // This is an even-odd ray cast toward negative X. Each edge runs from p1 to p2,
                // and p1 starts at the last vertex so the closing edge is tested first.
                while (p2 < polygon.Coordinates.Count)
                {
                    xi = polygon.Coordinates[p1].X;
                    yi = polygon.Coordinates[p1].Y;
                    xf = polygon.Coordinates[p2].X;
                    yf = polygon.Coordinates[p2].Y;

                    // Horizontal edges are skipped. They cannot cross a horizontal ray, and
                    // skipping them also keeps the divisor (yi - yf) from being zero.
                    if (yi != yf)
                    {
                        // Both bounds are strict, so a point exactly level with a vertex is not
                        // counted for either edge that meets there.
                        if (point.Y < yi && point.Y > yf || point.Y < yf && point.Y > yi)
                        {
                            // This is the X where the edge meets the point's horizontal line. For
                            // an edge from (0,0) to (10,10) and a point at Y=5, it gives
                            // 5*(-10)/(-10)+0 = 5. Only crossings to the right of the point toggle
                            // the parity.
                            if (point.X < (point.Y - yi) * (xi - xf) / (yi - yf) + xi)
                            {
                                oddNumberOfPoints = !oddNumberOfPoints;
                            }
                        }
                    }

                    p1 = p2;
                    p2 += 1;
                }

                if (oddNumberOfPoints)
                    return PointLocation.Inside;
                else
                    return PointLocation.Outside;
            }

            return PointLocation.Nondeterministic;
        }

        /// <summary>
        /// To verify if the shape crosses the rectangle area.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="rect">Rectangle to verify.</param>
        /// <returns>Return true when shape crosses the rectangle, otherwise returns false.</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)shape;
            // A single line object is reused for every edge so the loop does not allocate per
            // segment.
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            int i;
            int j;

            // Closed shapes start with the edge from the last vertex back to the first. Open
            // shapes start with the edge from vertex 0 to vertex 1.
            if (polygon.IsClosed)
            {
                i = polygon.Coordinates.Count - IxtadorNumber.Int1;
                j = IxtadorNumber.Int0;
            }
            else
            {
                i = IxtadorNumber.Int0;
                j = IxtadorNumber.Int1;
            }

            // An empty closed shape gives i = -1, and a one-point closed shape gives i == j == 0.
            // Both return false with no edges tested. An open one-point shape skips the loop
            // instead.
            if (i < IxtadorNumber.Int0 || i == j)
                return IxtadorBool.False;

            while (j < polygon.Coordinates.Count)
            {
                line.StartPoint.SetLocation(polygon.Coordinates[i]);
                line.EndPoint.SetLocation(polygon.Coordinates[j]);

                // Only edge crossings are detected here. A shape lying wholly inside the rectangle
                // without touching its sides is not reported by this method.
                if (line.CrossesRectangle(rect))
                    return IxtadorBool.True;

                i = j;
                j += IxtadorNumber.Int1;
            }

            return IxtadorBool.False;
        }

        /// <summary>
        /// To verify if the shape is completely inside the rectangle area.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="rect">Rectangle to verify.</param>
        /// <returns>Return true when shape is inside the rectangle, otherwise returns false.</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)shape;

            // Every vertex must lie within the rectangle, with the edges counting as inside. An
            // empty shape returns true because the loop never runs.
            for (int k = IxtadorNumber.Int0; k < polygon.Coordinates.Count; k += IxtadorNumber.Int1)
            {
                if (polygon.Coordinates[k].X >= rect.LowerLeftCorner.X &&
                    polygon.Coordinates[k].X <= rect.UpperRightCorner.X &&
                    polygon.Coordinates[k].Y >= rect.LowerLeftCorner.Y &&
                    polygon.Coordinates[k].Y <= rect.UpperRightCorner.Y)
                {
                    continue;
                }

                return IxtadorBool.False;
            }

            return IxtadorBool.True;
        }

        /// <summary>
        /// To verify if the shape crosses or is completely inside the rectangle area.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="rect">Rectangle to verify.</param>
        /// <returns>Return true when shape is inside or crosses the rectangle, otherwise returns false.</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)shape;

            int i;
            int j;

            if (polygon.IsClosed)
            {
                i = polygon.Coordinates.Count - IxtadorNumber.Int1;
                j = IxtadorNumber.Int0;
            }
            else
            {
                i = IxtadorNumber.Int0;
                j = IxtadorNumber.Int1;
            }

            // This is the same edge-start setup and degenerate-shape guard used by
            // CrossesRectangle.
            if (i < IxtadorNumber.Int0 || i == j)
                return IxtadorBool.False;

            // At least two points are required. A single point returns false even when it lies
            // inside the rectangle.
            if (polygon.Coordinates.Count > IxtadorNumber.Int1)
            {
                // The first vertex is checked on its own because the loop below only tests the end
                // vertex j of each edge. For an open shape, vertex 0 would otherwise never be
                // tested.
                if (rect.Contains(polygon.Coordinates[IxtadorNumber.Int0]))
                    return IxtadorBool.True;

                while (j < polygon.Coordinates.Count)
                {
                    // An edge crossing catches shapes that pass through the rectangle without any
                    // vertex inside it.
                    if (rect.CrossesLine(polygon.Coordinates[j], polygon.Coordinates[i]))
                        return IxtadorBool.True;

                    if (rect.Contains(polygon.Coordinates[j]))
                        return IxtadorBool.True;

                    i = j;
                    j += IxtadorNumber.Int1;
                }
            }

            return IxtadorBool.False;
        }

        /// <summary>
        /// Calculates the shortest distance between the shape and a given point.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="point">Point to verify.</param>
        /// <returns>Shortest distance.</returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)shape;

            // MaxValue serves as the starting minimum. An open shape with a single point has no
            // edges, so it returns float.MaxValue.
            float distance = float.MaxValue;
            float tmpDistance;

            int i;
            int j;

            if (polygon.IsClosed)
            {
                i = polygon.Coordinates.Count - IxtadorNumber.Int1;
                j = IxtadorNumber.Int0;
            }
            else
            {
                i = IxtadorNumber.Int0;
                j = IxtadorNumber.Int1;
            }

            // An empty or one-point closed shape returns 0 without measuring anything.
            if (i < IxtadorNumber.Int0 || i == j)
                return IxtadorNumber.Float0;

            while (j < polygon.Coordinates.Count)
            {
                // The result is the minimum distance from the point to each edge segment, with the
                // closing edge included for closed shapes.
                tmpDistance = point.DistanceToSegment(
                    polygon.Coordinates[i],
                    polygon.Coordinates[j]);

                if (tmpDistance < distance)
                    distance = tmpDistance;

                i = j;
                j += IxtadorNumber.Int1;
            }

            if (distance == IxtadorNumber.Float0)
                distance = IxtadorNumber.Float1;

            return distance;
        }

        /// <summary>
        /// To find the closest point in the shape to the point informed.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="point">Reference point</param>
        /// <returns>The closest point in the shape to the point informed.</returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            return null;
        }

        /// <summary>
        /// To find the shape boundary minimum X coordinate.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="minimumX">Minimum X coordinate.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // Every boundary method below returns false and leaves its output untouched when the
            // shape has no coordinates.
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                minimumX = coordinates[IxtadorNumber.Int0].X;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].X < minimumX)
                        minimumX = coordinates[k].X;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape boundary minimum Y coordinate.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="minimumY">Minimum Y coordinate.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                minimumY = coordinates[IxtadorNumber.Int0].Y;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].Y < minimumY)
                        minimumY = coordinates[k].Y;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape boundary maximum X coordinate.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="maximumX">Maximum X coordinate.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                maximumX = coordinates[IxtadorNumber.Int0].X;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].X > maximumX)
                        maximumX = coordinates[k].X;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape boundary maximum Y coordinate.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="maximumY">Maximum Y coordinate.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                maximumY = coordinates[IxtadorNumber.Int0].Y;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].Y > maximumY)
                        maximumY = coordinates[k].Y;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape boundary lower left coordinate.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="lowerLeftCorner">Lower left coordinate.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                lowerLeftCorner.X = coordinates[IxtadorNumber.Int0].X;
                lowerLeftCorner.Y = coordinates[IxtadorNumber.Int0].Y;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].X < lowerLeftCorner.X)
                        lowerLeftCorner.X = coordinates[k].X;

                    if (coordinates[k].Y < lowerLeftCorner.Y)
                        lowerLeftCorner.Y = coordinates[k].Y;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape boundary upper right coordinate.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="upperRightCorner">Upper right coordinate.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                upperRightCorner.X = coordinates[IxtadorNumber.Int0].X;
                upperRightCorner.Y = coordinates[IxtadorNumber.Int0].Y;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].X > upperRightCorner.X)
                        upperRightCorner.X = coordinates[k].X;

                    if (coordinates[k].Y > upperRightCorner.Y)
                        upperRightCorner.Y = coordinates[k].Y;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape rectangle boundary.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="shapeBoundary">Shape rectangle boundary.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                shapeBoundary.LowerLeftCorner.X = coordinates[IxtadorNumber.Int0].X;
                shapeBoundary.LowerLeftCorner.Y = coordinates[IxtadorNumber.Int0].Y;

                shapeBoundary.UpperRightCorner.X = coordinates[IxtadorNumber.Int0].X;
                shapeBoundary.UpperRightCorner.Y = coordinates[IxtadorNumber.Int0].Y;                

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].X < shapeBoundary.LowerLeftCorner.X)
                        shapeBoundary.LowerLeftCorner.X = coordinates[k].X;

                    if (coordinates[k].Y < shapeBoundary.LowerLeftCorner.Y)
                        shapeBoundary.LowerLeftCorner.Y = coordinates[k].Y;

                    if (coordinates[k].X > shapeBoundary.UpperRightCorner.X)
                        shapeBoundary.UpperRightCorner.X = coordinates[k].X;

                    if (coordinates[k].Y > shapeBoundary.UpperRightCorner.Y)
                        shapeBoundary.UpperRightCorner.Y = coordinates[k].Y;
                }

                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape width.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="width">Shape width.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                float maxX = coordinates[IxtadorNumber.Int0].X;
                float minX = coordinates[IxtadorNumber.Int0].X;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].X < minX)
                        minX = coordinates[k].X;

                    if (coordinates[k].X > maxX)
                        maxX = coordinates[k].X;
                }

                width = maxX - minX;
                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        /// <summary>
        /// To find the shape height.
        /// </summary>
        /// <param name="shape">Shape to verify.</param>
        /// <param name="height">Shape height.</param>
        /// <returns>Returns true when the shape is not empty, otherwhise returns false.</returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            System.Collections.Generic.List<IxtadorPoint> coordinates = ((IxtadorPolyline)shape).Coordinates;

            if (coordinates.Count > IxtadorNumber.Int0)
            {
                float maxY = coordinates[IxtadorNumber.Int0].Y;
                float minY = coordinates[IxtadorNumber.Int0].Y;

                for (int k = IxtadorNumber.Int0; k < coordinates.Count; k += 1)
                {
                    if (coordinates[k].Y < minY)
                        minY = coordinates[k].Y;

                    if (coordinates[k].Y > maxY)
                        maxY = coordinates[k].Y;
                }

                height = maxY - minY;
                return IxtadorBool.True;
            }
            else
                return IxtadorBool.False;
        }

        #endregion IShapeManipulator members
    }
}
