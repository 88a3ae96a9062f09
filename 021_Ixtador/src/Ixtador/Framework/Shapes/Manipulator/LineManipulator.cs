/*
 * Applies geometric edits and queries to a line shape defined by a Start and an End point. Move,
 * Rotate and Scale change both endpoints in place through IxtadorPointManipulation. Transform
 * instead applies its map to the object returned by the line's own Clone and returns that object.
 * Hit tests, distance and nearest-point queries all work on the finite segment between the two
 * endpoints. The boundary methods pick the smaller or larger endpoint coordinate on each axis and
 * always return true.
 */
using System;
using Ixtador.Framework.Factory;


namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Manipulator for straight line shapes; every method casts its argument to IxtadorLine, so
    /// passing any other shape throws InvalidCastException.
    /// </summary>
    [Serializable]
    public sealed class LineManipulator : IShapeManipulator
    {
        public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.Line;

        public LineManipulator() { }

        /// <summary>
        /// A new shape is requested from the factory and then filled from the source by Copy. If
        /// the factory returns null, Copy is skipped and null is returned.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorLine line = (IxtadorLine)shape;
            IxtadorShape result = null;
            // The copy keeps the stroke pattern by choosing the matching factory type; any pattern
            // other than Solid, including values added later, becomes a dashed line.
            switch (line.PatternType)
            {
                case StrokePatternType.Solid:
                    {
                        result = ShapeFactory.CreateShape(IxtadorShapeType.Line);
                        break;
                    }
                case StrokePatternType.Dash:
                default:
                    {
                        result = ShapeFactory.CreateShape(IxtadorShapeType.ConstructionLine);
                        break;
                    }
            }

            if (result != null)
            {
                result.Copy(shape);
            }

            return result;
        }

        /// <summary>
        /// Both endpoints get the same offset, so the line's direction and length stay the same.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorLine line = (IxtadorLine)shape;

            IxtadorPointManipulation.Move(line.Start, dx, dy);
            IxtadorPointManipulation.Move(line.End, dx, dy);
        }

        /// <summary>
        /// Both endpoints go through the same point rotation, so the segment turns as one piece
        /// about whatever centre that call uses.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorLine line = (IxtadorLine)shape;

            IxtadorPointManipulation.Rotate(line.Start, angle);
            IxtadorPointManipulation.Rotate(line.End, angle);
        }

        /// <summary>
        /// Both endpoints are rotated about refPoint.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorLine line = (IxtadorLine)shape;

            IxtadorPointManipulation.Rotate(line.Start, angle, refPoint);
            IxtadorPointManipulation.Rotate(line.End, angle, refPoint);
        }

        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorLine line = (IxtadorLine)shape;

            IxtadorPointManipulation.Scale(line.Start, scaleFactor);
            IxtadorPointManipulation.Scale(line.End, scaleFactor);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorLine line = (IxtadorLine)shape;

            IxtadorPointManipulation.Scale(line.Start, scaleX, scaleY);
            IxtadorPointManipulation.Scale(line.End, scaleX, scaleY);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorLine line = (IxtadorLine)shape;

            IxtadorPointManipulation.Scale(line.Start, scaleX, scaleY, refPoint);
            IxtadorPointManipulation.Scale(line.End, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// The boundary rectangle is not used. The call goes to the reference-point overload, so
        /// the line scales the same way whatever boundary is passed.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            this.Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// The affine map is applied to the endpoints of the object from the line's own Clone, and
        /// that object is returned. Move, Rotate and Scale, by contrast, change the argument's
        /// points directly.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorLine clone = (IxtadorLine)(((IxtadorLine)shape).Clone());

            IxtadorPointManipulation.Transform(clone.Start, a, b, c, d, xShift, yShift);
            IxtadorPointManipulation.Transform(clone.End, a, b, c, d, xShift, yShift);

            return clone;
        }

        /// <summary>
        /// Tests the point's offset from Start against the line's direction vector. Each axis must
        /// have the same sign, the ratios must match so the point is collinear, and each offset may
        /// be no longer than the line. Example: for the line (0,0)-(4,2), the point (2,1) gives
        /// ratios 0.5 and 0.5, which is true. The point (6,3) has equal ratios of 1.5, but |6| &gt;
        /// |4|, which is false.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorLine line = (IxtadorLine)shape;

            double dxl = line.End.X - line.Start.X;
            double dxp = point.X - line.Start.X;

            double dyl = line.End.Y - line.Start.Y;
            double dyp = point.Y - line.Start.Y;

            // On a vertical or horizontal line the ratios are not compared, since the zero axis
            // has no ratio. On every line the offset may not exceed the line on either axis.
            if (Math.Sign(dxl) == Math.Sign(dxp) && Math.Sign(dyl) == Math.Sign(dyp) &&
                (dxl == 0 || dyl == 0 || dxp / dxl == dyp / dyl) &&
                Math.Abs(dxp) <= Math.Abs(dxl) && Math.Abs(dyp) <= Math.Abs(dyl))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns Nondeterministic for every line and point.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return PointLocation.Nondeterministic;
        }

        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorLine line = (IxtadorLine)shape;
            // Whether the segment touches the rectangle is decided entirely by the rectangle's
            // segment test.
            return rect.IntersectsWithLineSegment(line.Start, line.End);
        }

        /// <summary>
        /// Both endpoints must lie within the edges, boundaries included. The Y test reads Bottom
        /// &lt;= Y &lt;= Top. A rectangle is convex, so when both endpoints are inside, the whole
        /// segment is inside too.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorLine line = (IxtadorLine)shape;

            bool isStartPointInsideTheRect = false;
            bool isEndPointInsideTheRect = false;

            if (line.Start.X >= rect.Left && line.Start.X <= rect.Right &&
                line.Start.Y >= rect.Bottom && line.Start.Y <= rect.Top)
            {
                isStartPointInsideTheRect = true;
            }

            if (line.End.X >= rect.Left && line.End.X <= rect.Right &&
                line.End.Y >= rect.Bottom && line.End.Y <= rect.Top)
            {
                isEndPointInsideTheRect = true;
            }

            return isStartPointInsideTheRect && isEndPointInsideTheRect;
        }

        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorLine line = (IxtadorLine)shape;
            // InsideRectangle runs first. Because of short-circuiting, the segment-crossing test
            // runs only when the line is not fully inside.
            return this.InsideRectangle(shape, rect) || rect.IntersectsWithLineSegment(line.Start, line.End);
        }

        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorLine line = (IxtadorLine)shape;

            // Measures to the finite segment, not to the infinite line through the endpoints.
            return point.DistanceToSegment(line.Start, line.End);
        }

        /// <summary>
        /// Projects the point onto the segment. (A,B) is the line's direction and (C,D) is the
        /// point's offset from Start. Their dot product shows where the projection falls. Example:
        /// for the line (0,0)-(4,0) and the point (1,3), A=4, B=0, C=1, D=3, dot=4, len_sq=16 and
        /// param=0.25, giving (1,0).
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorLine line = (IxtadorLine)shape;

            float A = line.End.X - line.Start.X;
            float B = line.End.Y - line.Start.Y;
            float C = point.X - line.Start.X;
            float D = point.Y - line.Start.Y;

            float dot = A * C + B * D;
            // A dot of 0 or less means the projection falls at or before Start. For a zero-length
            // line A=B=0, so dot is 0 and Start is returned before len_sq could be used as a
            // divisor.
            if (dot <= 0)
            {
                return IxtadorPointFactory.Clone(line.Start);
            }

            float len_sq = A * A + B * B;
            // A dot of at least len_sq means param would be 1 or more, so the projection lies at
            // or past End.
            if (len_sq <= dot)
            {
                return IxtadorPointFactory.Clone(line.End);
            }

            float param = dot / len_sq;
            return IxtadorPointFactory.CreatePoint((param * A + line.Start.X), (param * B + line.Start.Y));
        }

        /// <summary>
        /// When the X values are equal, End's X is taken, which is the same value. The result is
        /// always true because a line always has two endpoints.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.X < line.End.X)
            {
                minimumX = line.Start.X;
            }
            else
            {
                minimumX = line.End.X;
            }

            return true;
        }

        /// <summary>
        /// Same choice as BoundaryMinimumX, on the Y axis.
        /// </summary>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.Y < line.End.Y)
            {
                minimumY = line.Start.Y;
            }
            else
            {
                minimumY = line.End.Y;
            }

            return true;
        }

        /// <summary>
        /// Takes the larger X. When both are equal, End's value is used.
        /// </summary>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.X > line.End.X)
            {
                maximumX = line.Start.X;
            }
            else
            {
                maximumX = line.End.X;
            }

            return true;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.Y > line.End.Y)
            {
                maximumY = line.Start.Y;
            }
            else
            {
                maximumY = line.End.Y;
            }

            return true;
        }

        /// <summary>
        /// Writes into the passed point. Each axis is chosen on its own, so the corner need not be
        /// an endpoint. Example: for (0,5)-(3,1) the corner is (0,1).
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.X < line.End.X)
            {
                lowerLeftCorner.X = line.Start.X;
            }
            else
            {
                lowerLeftCorner.X = line.End.X;
            }

            if (line.Start.Y < line.End.Y)
            {
                lowerLeftCorner.Y = line.Start.Y;
            }
            else
            {
                lowerLeftCorner.Y = line.End.Y;
            }

            return true;
        }

        /// <summary>
        /// Same per-axis choice as the lower-left corner, taking the larger coordinate on each
        /// axis.
        /// </summary>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.X > line.End.X)
            {
                upperRightCorner.X = line.Start.X;
            }
            else
            {
                upperRightCorner.X = line.End.X;
            }

            if (line.Start.Y > line.End.Y)
            {
                upperRightCorner.Y = line.Start.Y;
            }
            else
            {
                upperRightCorner.Y = line.End.Y;
            }

            return true;
        }

        /// <summary>
        /// Fills the caller's rectangle in place, with LowerLeft holding the smaller coordinates
        /// and UpperRight the larger ones on each axis.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.X < line.End.X)
            {
                shapeBoundary.LowerLeft.X = line.Start.X;
                shapeBoundary.UpperRight.X = line.End.X;
            }
            else
            {
                shapeBoundary.LowerLeft.X = line.End.X;
                shapeBoundary.UpperRight.X = line.Start.X;
            }

            if (line.Start.Y < line.End.Y)
            {
                shapeBoundary.LowerLeft.Y = line.Start.Y;
                shapeBoundary.UpperRight.Y = line.End.Y;
            }
            else
            {
                shapeBoundary.LowerLeft.Y = line.End.Y;
                shapeBoundary.UpperRight.Y = line.Start.Y;
            }

            return true;
        }

        /// <summary>
        /// Absolute X difference, which is 0 for a vertical line.
        /// </summary>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.X < line.End.X)
            {
                width = line.End.X - line.Start.X;
            }
            else
            {
                width = line.Start.X - line.End.X;
            }

            return true;
        }

        /// <summary>
        /// Absolute Y difference, which is 0 for a horizontal line.
        /// </summary>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorLine line = (IxtadorLine)shape;

            if (line.Start.Y < line.End.Y)
            {
                height = line.End.Y - line.Start.Y;
            }
            else
            {
                height = line.Start.Y - line.End.Y;
            }

            return true;
        }
    }
}
