using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Shape manipulator that handles simulation/machine delay shape manipulation.
    /// </summary>
    public sealed class DelayManipulator : IShapeManipulator
    {
        /// <summary>
        /// Initializes a new instance of the DelayManipulator class.
        /// </summary>
        public DelayManipulator()
        {
        }

        /// <summary>
        /// Gets the shape manipulator type.
        /// </summary>
        /// <value>IxtadorManipulatorType.Delay</value>
        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.Delay; }
        }

        /// <summary>
        /// Clones the shape.
        /// </summary>
        /// <param name="shape">Shape object.</param>
        /// <returns>Cloned IxtadorShap object.</returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape returnShape;

            // A delay is created and then copied into, so a source of another type gives a delay
            // with only what Copy takes from it.
            returnShape = ShapeFactory.CreateShape(IxtadorShapeType.Delay);
            returnShape.Copy(shape);
            return returnShape;
        }

        /// <summary>
        /// Move the shape.
        /// </summary>
        /// <param name="shape">The shape to move.</param>
        /// <param name="dx">Move in X displacement.</param>
        /// <param name="dy">Move in the Y direction.</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            // Change coordinates
            delayTemp.X = (float)(delayTemp.X + dx);
            delayTemp.Y = (float)(delayTemp.Y + dy);
        }

        /// <summary>
        /// Rotates the shape about the origin (0, 0)
        /// </summary>
        /// <param name="shape">The shape to be rotated</param>
        /// <param name="angle">The angle to be rotated (radians).</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            double xTemp;
            double yTemp;
            double sinTemp;
            double cosTemp;

            // Both old coordinates are saved first; writing X before reading Y would rotate with
            // the new X.
            xTemp = delayTemp.X;
            yTemp = delayTemp.Y;
            sinTemp = System.Math.Sin(angle);
            cosTemp = System.Math.Cos(angle);
            delayTemp.X = (float)((xTemp) * cosTemp - (yTemp) * sinTemp);
            delayTemp.Y = (float)((yTemp) * cosTemp + (xTemp) * sinTemp);
        }

        /// <summary>
        /// Rotates a delay shape about a point.
        /// </summary>
        /// <param name="shape">Delay to be rotated.</param>
        /// <param name="angle">Angle to be rotated in radians.</param>
        /// <param name="refPoint">The reference point to which to rotate the delay about.</param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            float cos, sin;
            float X, Y;

            cos = (float)System.Math.Cos(angle);
            sin = (float)System.Math.Sin(angle);

            X = delayTemp.X;
            Y = delayTemp.Y;

            // This is rotation about refPoint written out: shift to the origin, rotate, shift
            // back. Example: point (1,0) about (1,1) by 90 degrees gives (2,1).
            delayTemp.X = X * cos
                        - Y * sin
                        + refPoint.X * (1.0f - cos)
                        + refPoint.Y * sin;

            delayTemp.Y = Y * cos
                        + X * sin
                        + refPoint.Y * (1.0f - cos)
                        - refPoint.X * sin;
        }

        /// <summary>
        /// Scales a IxtadorShape
        /// </summary>
        /// <param name="shape">The IxtadorShape to be scaled.</param>
        /// <param name="scaleFactor">The scale factors in X and Y</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            delayTemp.X = delayTemp.X * scaleFactor;
            delayTemp.Y = delayTemp.Y * scaleFactor;
        }

        /// <summary>
        /// Scales a delay shape.
        /// </summary>
        /// <param name="shape">Delay IxtadorShape to be scaled.</param>
        /// <param name="scaleX">Scale in X.</param>
        /// <param name="scaleY">Scale in Y.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            delayTemp.X = delayTemp.X * scaleX;
            delayTemp.Y = delayTemp.Y * scaleY;
        }

        /// <summary>
        /// Scales an delay shape.
        /// </summary>
        /// <param name="shape">Delay IxtadorShape to be scaled.</param>
        /// <param name="scaleX">Scale in X.</param>
        /// <param name="scaleY">Scale in Y.</param>
        /// <param name="refPoint">Center point of scaling.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            // Distances from refPoint are scaled, so refPoint itself never moves; factor 1 leaves
            // the delay unchanged.
            delayTemp.X = ((delayTemp.X - refPoint.X) * scaleX + refPoint.X);
            delayTemp.Y = ((delayTemp.Y - refPoint.Y) * scaleY + refPoint.Y);
        }

        /// <summary>
        /// Scale a delay shape.
        /// </summary>
        /// <param name="shape">shape to scale.</param>
        /// <param name="scaleX">The horizontal scale factor.</param>
        /// <param name="scaleY">The vertical scale factor.</param>
        /// <param name="shapeBoundary">The boundary of the shape, bounding box, which is known by the caller.</param>
        /// <param name="refPoint">Scale about point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // A point has no size, so the known boundary is not needed.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Transforms a IxtadorShape
        /// </summary>
        /// <param name="shape">The IxtadorShape to be transformed.</param>
        /// <param name="a">Scale and shear in X</param>
        /// <param name="b">Shear in Y</param>
        /// <param name="c">Shear in X</param>
        /// <param name="d">Scale and shear in Y</param>
        /// <param name="xShift">Shift in X</param>
        /// <param name="yShift">Shift in Y</param>
        /// <returns>A transformed copy of the delay.</returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            // Returns a changed clone and leaves the input delay unchanged, unlike Move, Rotate
            // and Scale, which change it in place.
            IxtadorDelay newShape = (IxtadorDelay)delayTemp.Clone();
            float xTemp;
            float yTemp;

            xTemp = delayTemp.X;
            yTemp = delayTemp.Y;
            // Note the layout: x uses a and b, y uses c and d. Example: a=d=1, b=c=0 with shifts 2
            // and 3 moves (1,1) to (3,4).
            newShape.X = xTemp * a + yTemp * b + xShift;
            newShape.Y = xTemp * c + yTemp * d + yShift;
            return newShape;
        }

        /// <summary>
        /// Is the delays coordinate equivalent to that of the point?
        /// </summary>
        /// <param name="shape">The delay IxtadorShape that may be on the point.</param>
        /// <param name="point">The point that may be on the delay.</param>
        /// <returns>Boolean indicating if the delay IxtadorShape matches the point.</returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            return point.EqualXY(delayTemp.X, delayTemp.Y);
        }

        /// <summary>
        /// Gets where a point lies relative to the delay.
        /// </summary>
        /// <param name="shape">A delay shape.</param>
        /// <param name="point">The point to locate.</param>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // A delay has no inside: a point is on it where it stands and outside elsewhere.
            return IsPointOnTheShape(shape, point) ? PointLocation.OnTheShape : PointLocation.Outside;
        }

        /// <summary>
        /// Determine if a delay crosses a rectangle.
        /// </summary>
        /// <param name="shape">The delay in question.</param>
        /// <param name="rect">The rectangle that the delay may cross.</param>
        /// <returns>True if the delay crosses.</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            return false;       // Can not cross a rectangle.
        }

        /// <summary>
        /// Determine if a delay is inside a rectangle.
        /// </summary>
        /// <param name="shape">The delay in question.</param>
        /// <param name="rect">The rectangle that the delay may cross.</param>
        /// <returns>True if the delay is inside.</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            return rect.Contains(delayTemp.X, delayTemp.Y);
        }

        /// <summary>
        /// Determine if a delay crosses or is inside a rectangle.
        /// </summary>
        /// <param name="shape">The delay in question.</param>
        /// <param name="rect">The rectangle that the delay may cross.</param>
        /// <returns>True if the delay is inside.</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            // A point cannot cross an edge, so crossing or inside is the same test as inside.
            return rect.Contains(delayTemp.X, delayTemp.Y);
        }

        /// <summary>
        /// Get the shortest distance from a point to a delay shape.
        /// </summary>
        /// <param name="shape">A delay shape.</param>
        /// <param name="point">The point for distance calculation.</param>
        /// <returns>float containing the shortest distance between a point and a shape.</returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;

            return point.Distance(delayTemp.X, delayTemp.Y);
        }

        /// <summary>
        /// Get the closes point given a point.
        /// </summary>
        /// <param name="shape">A delay shape.</param>
        /// <param name="point">The point to measure from.</param>
        /// <returns>The location of the delay.</returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            return new IxtadorPoint(delayTemp.X, delayTemp.Y);
        }

        /// <summary>
        /// Sets the point to the minumum x boundary of the delay point.
        /// </summary>
        /// <param name="shape">The delay shape</param>
        /// <param name="minimumX">The minimum x.</param>
        /// <returns>True, always</returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            minimumX = delayTemp.X;
            return true;
        }

        /// <summary>
        /// Sets the point to the minimum y boundary of the delay point.
        /// </summary>
        /// <param name="shape">The delay shape</param>
        /// <param name="minimumY">The minumum y.</param>
        /// <returns>True, always</returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            minimumY = delayTemp.Y;
            return true;
        }

        /// <summary>
        /// Sets the point to the maximum x boundary of the delay point.
        /// </summary>
        /// <param name="shape">The delay shape</param>
        /// <param name="maximumX">The maximum x.</param>
        /// <returns>True, always</returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            maximumX = delayTemp.X;
            return true;
        }

        /// <summary>
        /// Sets the point to the maximum y boundary of the delay point.
        /// </summary>
        /// <param name="shape">The delay shape</param>
        /// <param name="maximumY">The maximum y.</param>
        /// <returns>True, always</returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            maximumY = delayTemp.Y;
            return true;
        }

        /// <summary>
        /// Sets the point to the lower left corner of the delay point (minimum x, y).
        /// </summary>
        /// <param name="shape">The delay shape</param>
        /// <param name="lowerLeftCorner">The lower left corner.</param>
        /// <returns>True, always</returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            lowerLeftCorner.SetPoint(delayTemp.X, delayTemp.Y);
            return true;
        }

        /// <summary>
        /// Sets the point to the upper right corner of the delay point (maximum x, y).
        /// </summary>
        /// <param name="shape">The delay shape</param>
        /// <param name="upperRightCorner">The upper right corner.</param>
        /// <returns>True, always</returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            upperRightCorner.SetPoint(delayTemp.X, delayTemp.Y);
            return true;
        }

        /// <summary>
        /// Calculates the boundary of a delay
        /// </summary>
        /// <param name="shape">The IxtadorShape to calculate the boundary for.</param>
        /// <param name="shapeBoundary">A rectangle that will be the resulting calculation.</param>
        /// <returns>Status true if operation was completed successful.</returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorDelay delayTemp = (IxtadorDelay)shape;
            // Both corners are set to the delay, giving a zero-size box; this and the other
            // boundary methods always return true.
            shapeBoundary.LowerLeftCorner.SetPoint(delayTemp.X, delayTemp.Y);
            shapeBoundary.UpperRightCorner.SetPoint(delayTemp.X, delayTemp.Y);
            return true;
        }

        /// <summary>
        /// Sets zero to width.
        /// </summary>
        /// <param name="shape">A delay IxtadorShape</param>
        /// <param name="width">result: width</param>
        /// <returns>True, always</returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            width = 0.0f;           // Delays are points
            return true;
        }

        /// <summary>
        /// Sets zero to height.
        /// </summary>
        /// <param name="shape">A delay IxtadorShape</param>
        /// <param name="height">result: height</param>
        /// <returns>True, always</returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            height = 0.0f;          // Delays are points.
            return true;
        }
    }
}
