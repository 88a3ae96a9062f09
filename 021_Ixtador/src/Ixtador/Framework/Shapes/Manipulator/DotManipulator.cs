using System;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Dot Manipulator.
    /// </summary>
    public sealed class DotManipulator : IShapeManipulator
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DotManipulator()
        {
        }
        #region IShapeManipulator members
        /// <summary>
        /// Gets the Shape Manipulator Type.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.Dot;
        /// <summary>
        /// Shape Manipulator will clone a shape.
        /// </summary>
        /// <param name="shape">Shape</param>
        /// <returns>IxtadorShape</returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // A fresh dot is made first and the source shape is copied into it, so the clone and
            // the source share no object.
            IxtadorShape cloneShape = ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            cloneShape.Copy(shape);
            return cloneShape;
        }
        /// <summary>
        /// Shape Manipulator shall move a shape by a given displacement.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="dx">Displacement in x-direction</param>
        /// <param name="dy">Displacement in y-direction</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorDot dot = (IxtadorDot)shape;
            dot.X += dx;
            dot.Y += dy;
        }
        /// <summary>
        /// Shape Manipulator shall rotate a shape by a given angle.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="angle">Angle in degree, positive is clockwise direction</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            // Casting throws InvalidCastException when the shape is not a IxtadorDot, and every
            // cast in this class does the same. Both coordinates are read before either is
            // written, because the new Y needs the old X. Rotation is about the origin. For
            // example, if Cos gives 0 and Sin gives 1, the dot (1, 0) moves to (0, 1).
            IxtadorDot dot = (IxtadorDot)shape;
            double xx = dot.X;
            double yy = dot.Y;
            dot.X = (float)(xx * Math.Cos(angle) - yy * Math.Sin(angle));
            dot.Y = (float)(yy * Math.Cos(angle) + xx * Math.Sin(angle));
        }
        /// <summary>
        /// Shape Manipulator shall rotate a shape by a given angle.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="angle">Angle in degree, positive is clockwise direction</param>
        /// <param name="refPoint">Reference point</param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            // Rotation is about refPoint, which gives the same result as rotating (X - refX, Y -
            // refY) about the origin and then adding refPoint back. For example, with ref (1, 1),
            // dot (2, 1), Cos 0 and Sin 1, the dot ends at (1, 2).
            IxtadorDot dot = (IxtadorDot)shape;
            float ang1 = (float)Math.Cos(angle);
            float ang2 = (float)Math.Sin(angle);
            // The old X and Y are kept here because the line that writes X runs before the line
            // that uses X to compute Y.
            float xx = (float)(dot.X);
            float yy = (float)(dot.Y);
            dot.X = xx * ang1 - yy * ang2 + refPoint.X * (1.0f - ang1) + refPoint.Y * ang2;
            dot.Y = yy * ang1 + xx * ang2 + refPoint.Y * (1.0f - ang1) - refPoint.X * ang2;
        }
        /// <summary>
        /// Shape Manipulator shall scale a shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="scaleFactor">Scale factor</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // Scaling is about the origin, so a factor of 0 moves the dot to (0, 0), and a
            // negative factor mirrors it through the origin.
            dot.X *= scaleFactor;
            dot.Y *= scaleFactor;
        }
        /// <summary>
        /// Shape Manipulator shall scale a shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="scaleX">X Factor</param>
        /// <param name="scaleY">Y Factor</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorDot dot = (IxtadorDot)shape;
            dot.X *= scaleX;
            dot.Y *= scaleY;
        }
        /// <summary>
        /// Shape Manipulator shall scale a shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="scaleX">X Factor</param>
        /// <param name="scaleY">Y Factor</param>
        /// <param name="refPoint">Reference point</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // The distance from refPoint is scaled, so refPoint itself does not move. For example,
            // with ref (1, 1), scale (2, 3) and dot (3, 5), the dot ends at (5, 13).
            dot.X = (dot.X - refPoint.X) * scaleX + refPoint.X;
            dot.Y = (dot.Y - refPoint.Y) * scaleY + refPoint.Y;
        }
        /// <summary>
        /// Shape Manipulator shall scale a shape with border.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="scaleX">X Factor</param>
        /// <param name="scaleY">Y Factor</param>
        /// <param name="shapeBoundary">Shape Boundary</param>
        /// <param name="refPoint">Reference point</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The boundary is not used here, so this scales the same way as the overload that
            // takes only a reference point.
            this.Scale(shape, scaleX, scaleY, refPoint);
        }
        /// <summary>
        /// Shape Manipulator shall transform a shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <param name="c">c</param>
        /// <param name="d">d</param>
        /// <param name="xShift">x-shift</param>
        /// <param name="yShift">y-shift</param>
        /// <returns>IxtadorShape</returns>
        public IxtadorShape Transform(
            IxtadorShape shape,
            float a,
            float b,
            float c,
            float d,
            float xShift,
            float yShift
            )
        {
            // The result is a new dot. The shape passed in is left unchanged, and its coordinates
            // are read from the original, not from the clone.
            IxtadorShape transformShape = this.Clone(shape);
            IxtadorDot dot = (IxtadorDot)shape;
            IxtadorDot transformDot = (IxtadorDot)transformShape;
            float x0 = dot.X;
            float y0 = dot.Y;
            // The new point is the matrix [a b; c d] applied to the dot, plus the shift. For
            // example, with a=1, b=2, c=3, d=4, shift (10, 20) and dot (1, 1), the new point is
            // (13, 27).
            transformDot.X = x0 * a + y0 * b + xShift;
            transformDot.Y = x0 * c + y0 * d + yShift;
            return transformShape;
        }
        /// <summary>
        /// Shape Manipulator shall check if a point is on the shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="point">A point</param>
        /// <returns>Boolean</returns>
        public bool IsPointOnTheShape(
            IxtadorShape shape,
            IxtadorPoint point
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            return point.EqualXY(dot.X, dot.Y);
        }
        /// <summary>
        /// Shape Manipulator shall check if a point is inside the shape, outside the shape
        /// or on the border of the shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="point">A point</param>
        /// <returns>PointLocation</returns>
        public PointLocation WhereThePointIs(
            IxtadorShape shape,
            IxtadorPoint point
            )
        {
            // A dot has no inside: a point is on it where it stands and outside elsewhere.
            return IsPointOnTheShape(shape, point) ? PointLocation.OnTheShape : PointLocation.Outside;
        }
        /// <summary>
        /// Shape Manipulator shall check if a shape crosses over a given rectangle.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="rect">Given rectangle</param>
        /// <returns>Boolean</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // A dot has no extent, so it never counts as crossing a rectangle, and this always
            // returns false.
            return false;
        }
        /// <summary>
        /// Shape Manipulator shall check if a shape is inside a given rectangle.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="rect">Given rectangle</param>
        /// <returns>Boolean</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorDot dot = (IxtadorDot)shape;
            return rect.Contains(dot.X, dot.Y);
        }
        /// <summary>
        /// Shape Manipulator shall check if a shape crosses
        /// or inside a given rectangle.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="rect">Given Rectangle</param>
        /// <returns>Boolean</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // For a dot, crossing or being inside is the same as the dot lying inside the
            // rectangle.
            return rect.Contains(dot.X, dot.Y);
        }
        /// <summary>
        /// Shape Manipulator shall compute the shortest distance between
        /// a given point to the shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="point">A given point.</param>
        /// <returns>Float</returns>
        public float ShortestDistanceFromPoint(
            IxtadorShape shape,
            IxtadorPoint point
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // The distance is measured straight to the dot, because the dot is its own closest
            // point.
            return point.Distance(dot.X, dot.Y);
        }
        /// <summary>
        /// Shape Manipulator shall compute the closest point to a given point.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="point">A given point</param>
        /// <returns>IxtadorPoint</returns>
        public IxtadorPoint ClosestPointTo(
            IxtadorShape shape,
            IxtadorPoint point
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // A new point is returned, so changing it does not move the dot.
            return new IxtadorPoint(dot.X, dot.Y);
        }
        /// <summary>
        /// Shape Manipulator shall find the minimum boundary value
        /// in x-direction.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="minimumX">Minimum X value</param>
        /// <returns>Boolean</returns>
        public bool BoundaryMinimumX(
            IxtadorShape shape,
            ref float minimumX
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // A dot is its own bounds, so the minimum and maximum in each direction are both the
            // dot's coordinate, and these methods always return true.
            minimumX = dot.X;
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find the minimum boundary value
        /// in y-direction.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="minimumY">Minimum Y value</param>
        /// <returns>Boolean</returns>
        public bool BoundaryMinimumY(
            IxtadorShape shape,
            ref float minimumY
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            minimumY = dot.Y;
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find the maximum boundary value
        /// in x-direction.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="maximumX">Maximum X value</param>
        /// <returns>Boolean</returns>
        public bool BoundaryMaximumX(
            IxtadorShape shape,
            ref float maximumX
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            maximumX = dot.X;
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find the maximum boundary value
        /// in y-direction.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="maximumY">Maximum Y value</param>
        /// <returns>Boolean</returns>
        public bool BoundaryMaximumY(
            IxtadorShape shape,
            ref float maximumY
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            maximumY = dot.Y;
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find the lower-left boundary point.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="lowerLeftCorner">Lower left corner</param>
        /// <returns>Boolean</returns>
        public bool BoundaryLowerLeftCorner(
            IxtadorShape shape,
            IxtadorPoint lowerLeftCorner
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // The lower-left and upper-right corners are both set to the dot's position. The
            // caller's point object is filled in place.
            lowerLeftCorner.SetPoint(dot.X, dot.Y);
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find the upper-Right boundary point.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="upperRightCorner">Upper right corner</param>
        /// <returns>Boolean</returns>
        public bool BoundaryUpperRightCorner(
            IxtadorShape shape,
            IxtadorPoint upperRightCorner
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            upperRightCorner.SetPoint(dot.X, dot.Y);
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find the Boundary of the Dot.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="shapeBoundary">Shape Boundary</param>
        /// <returns>Boolean</returns>
        public bool Boundary(
            IxtadorShape shape,
            IxtadorRectangle shapeBoundary
            )
        {
            IxtadorDot dot = (IxtadorDot)shape;
            // Both corners of the rectangle get the same point, which gives a rectangle of zero
            // width and height.
            shapeBoundary.UpperLeftCorner.SetPoint(dot.X, dot.Y);
            shapeBoundary.LowerRightCorner.SetPoint(dot.X, dot.Y);
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find width of the Shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="width">Shape width</param>
        /// <returns>Boolean</returns>
        public bool BoundaryWidth(
            IxtadorShape shape,
            ref float width
            )
        {
            // A dot always has zero width and zero height, so the shape is not read here.
            width = 0;
            return true;
        }
        /// <summary>
        /// Shape Manipulator shall find height of the Shape.
        /// </summary>
        /// <param name="shape">IxtadorShape</param>
        /// <param name="height">Shape height</param>
        /// <returns>Boolean</returns>
        public bool BoundaryHeight(
            IxtadorShape shape,
            ref float height
            )
        {
            height = 0;
            return true;
        }
        #endregion
    }
}
