using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
// The geometry helper is the framework's IxtadorMath.
using IxtadorGeometry = Ixtador.Framework.Util.IxtadorMath;


namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Responsible for manipulating path text.
    /// </summary>
    public sealed class PathTextManipulator : IShapeManipulator
    {
        public PathTextManipulator()
        {
        }

        /// <summary>
        /// Returns the given text unchanged unless its path text shape is null, in which case it
        /// returns a recomputed clone, so the caller's object is not recomputed by that step.
        /// </summary>
        private IxtadorPathText SimpleCopy(IxtadorPathText path_text)
        {
            if (path_text.IsPathTextShapeNull())
            {
                path_text = (IxtadorPathText)path_text.Clone();
                path_text.ReCompute();
            }
            return path_text;
        }

        /// <summary>
        /// Sets the font em size from the proposed size, compared against the length of the path.
        /// When the proposed size is not below the path length, a fixed size of 720 is used
        /// instead. Nothing changes when the path text shape is null.
        /// </summary>
        private static void OnPathTextHeightScale(IxtadorPathText path_text, float scaleY)
        {
            if (!path_text.IsPathTextShapeNull())
            {
                float num = PathTextUtil.FindLengthOfShape(path_text.Path);
                if (scaleY < num)
                {
                    path_text.FontEmSize = scaleY;
                }
                else
                {
                    path_text.FontEmSize = 720f;
                }
            }
        }


        /// <summary>
        /// Type of the manipulator.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.PathText;

        /// <summary>
        /// Returns a clone of the given shape.
        /// </summary>
        /// <param name="shape">Shape to clone.</param>
        /// <returns>The clone of the given shape.</returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // A fresh path text is made by the factory and filled from the given shape, so the
            // result never shares identity with the input.
            IxtadorPathText ixtadorPathText = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
            ixtadorPathText.Copy(shape);
            return ixtadorPathText;
        }

        /// <summary>
        /// Moves the given shape by dx and dy.
        /// </summary>
        /// <param name="shape">Shape to move.</param>
        /// <param name="dx">The shift in x.</param>
        /// <param name="dy">The shift in y.</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            if (!ixtadorPathText.IsPathTextShapeNull())
            {
                IxtadorEllipticalArc ixtadorEllipticalArc = ixtadorPathText.Path as IxtadorEllipticalArc;
                if (ixtadorEllipticalArc != null)
                {
                    // For an elliptical arc only the center point is shifted; the arc's radii and
                    // angles stay as they are.
                    IxtadorPoint center_point = ixtadorEllipticalArc.CenterPoint;
                    // The shift is mapped through the text's Transformation by transforming both
                    // the origin and (dx, dy) and taking their difference, which leaves only the
                    // linear part of the transform. For example, a transform that only translates
                    // by (5, 5) maps (0, 0) to (5, 5) and (2, 3) to (7, 8), so the shift stays (2,
                    // 3).
                    IxtadorPoint p_point = new IxtadorPoint(0f, 0f);
                    p_point.Transform(ixtadorPathText.Transformation);
                    IxtadorPoint p_point2 = new IxtadorPoint(dx, dy);
                    p_point2.Transform(ixtadorPathText.Transformation);
                    float shift_x = p_point2.X - p_point.X;
                    float shift_y = p_point2.Y - p_point.Y;
                    center_point.Shift(shift_x, shift_y);
                }
                else
                {
                    // Same mapping as for the arc: the translation part of the transform cancels
                    // in the difference, so only rotation and scaling act on the shift.
                    IxtadorPoint lower_left_corner = new IxtadorPoint(0f, 0f);
                    lower_left_corner.Transform(ixtadorPathText.Transformation);
                    IxtadorPoint new_lower_left_corner = new IxtadorPoint(dx, dy);
                    new_lower_left_corner.Transform(ixtadorPathText.Transformation);
                    float dx2 = new_lower_left_corner.X - lower_left_corner.X;
                    float dy2 = new_lower_left_corner.Y - lower_left_corner.Y;
                    ixtadorPathText.Path.Move(dx2, dy2);
                }
                // The text is laid out again only when the path text shape is present; otherwise
                // Move does nothing.
                ixtadorPathText.ReCompute();
            }
        }

        /// <summary>
        /// Rotates the given shape. The rotation point is the shape center.
        /// </summary>
        /// <param name="shape">Shape to rotate.</param>
        /// <param name="angle">Angle.</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            if (!ixtadorPathText.IsPathTextShapeNull())
            {
                // The path is rotated and the text is laid out along it again; TextAngle and
                // ObliqueAngle are not changed here.
                ixtadorPathText.Path.Rotate(angle);
                ixtadorPathText.ReCompute();
            }
        }

        /// <summary>
        /// Rotates the given shape.
        /// </summary>
        /// <param name="shape">Shape to rotate.</param>
        /// <param name="angle">Angle.</param>
        /// <param name="refPoint">The rotation point.</param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            if (!ixtadorPathText.IsPathTextShapeNull())
            {
                ixtadorPathText.Path.Rotate(angle, refPoint);
                ixtadorPathText.ReCompute();
            }
        }

        /// <summary>
        /// Scales the given shape by the given factor.
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleFactor">The scale factor.</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            // The path is scaled only when the path text shape is present, but the angles, spacing
            // and font size below are updated in every case.
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            if (!ixtadorPathText.IsPathTextShapeNull())
            {
                ixtadorPathText.Path.Scale(scaleFactor);
            }
            // The text's own axes are rebuilt from its horizontal and vertical scale (relative to
            // ScaleBase) and its oblique angle, then scaled like the path, so TextAngle and
            // ObliqueAngle follow the scale. A negative factor flips both axes, which turns the
            // text by half a turn.
            IxtadorPoint x_axis = new IxtadorPoint(1f, 0f);
            IxtadorPoint y_axis = new IxtadorPoint(0f, 1f);
            Matrix myMatrix = new Matrix();
            // Scale is appended before Rotate, so the axes are first stretched and then turned by
            // the oblique angle, which is stored in radians and converted to degrees here because
            // Matrix.Rotate takes degrees.
            myMatrix.Scale(ixtadorPathText.HorizontalScale / IxtadorPathText.ScaleBase, ixtadorPathText.VerticalScale / IxtadorPathText.ScaleBase, MatrixOrder.Append);
            myMatrix.Rotate(ixtadorPathText.ObliqueAngle * 180f / (float)System.Math.PI, MatrixOrder.Append);
            x_axis.Transform(myMatrix);
            y_axis.Transform(myMatrix);
            x_axis.Scale(scaleFactor);
            y_axis.Scale(scaleFactor);
            // The origin is scaled the same way as the axis tips so that the angles below are
            // measured between two points that went through the same transform.
            IxtadorPoint origin = new IxtadorPoint(0f, 0f);
            origin.Scale(scaleFactor);
            ixtadorPathText.TextAngle = origin.AngleTo(x_axis);
            float y_angle = origin.AngleTo(y_axis);
            // The new oblique angle is the old one plus a quarter turn minus the direction the
            // scaled y axis now points, normalized by IxtadorGeometry. For a positive factor and
            // no skew the y axis still points at a quarter turn, so the oblique angle is
            // unchanged; a negative factor turns it half a turn, which shifts the oblique angle by
            // half a turn too.
            float oblique_angle = IxtadorGeometry.NormalizeAngle((float)(ixtadorPathText.ObliqueAngle + System.Math.PI / 2.0 - y_angle));
            ixtadorPathText.ObliqueAngle = oblique_angle;
            // Spacing and font size only take a magnitude, so the sign of the factor is dropped
            // here; the flip it causes is already carried by the axis angles above.
            float abs_scale = System.Math.Abs(scaleFactor);
            ixtadorPathText.LetterSpacing = ixtadorPathText.LetterSpacing * abs_scale;
            // The font size goes through OnPathTextHeightScale, so it is not always the old size
            // times the factor.
            OnPathTextHeightScale(ixtadorPathText, ixtadorPathText.FontEmSize * abs_scale);
            ixtadorPathText.LineSpacing = ixtadorPathText.LineSpacing * abs_scale;
            // ReCompute runs last so the derived text layout reflects the new path, angles,
            // spacing and size together.
            ixtadorPathText.ReCompute();
        }

        /// <summary>
        /// Scales the given shape. The larger deviation of the two factors is used for both directions.
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleX">The scale factor in x.</param>
        /// <param name="scaleY">The scale factor in y.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            float scale;
            // Only one uniform factor is applied, taken from whichever of the two factors is
            // further from 1, so the text keeps its proportions. For example scaleX 1.5 and scaleY
            // 0.8 deviate by 0.5 and 0.2, so 1.5 is used in both directions; a tie picks scaleY.
            if (System.Math.Abs(scaleX - 1f) > System.Math.Abs(scaleY - 1f))
            {
                scale = System.Math.Abs(scaleX);
            }
            else
            {
                scale = System.Math.Abs(scaleY);
            }
            if (!ixtadorPathText.IsPathTextShapeNull())
            {
                ixtadorPathText.Path.Scale(scale);
            }
            IxtadorPoint x_axis = new IxtadorPoint(1f, 0f);
            IxtadorPoint y_axis = new IxtadorPoint(0f, 1f);
            Matrix myMatrix = new Matrix();
            myMatrix.Scale(ixtadorPathText.HorizontalScale / IxtadorPathText.ScaleBase, ixtadorPathText.VerticalScale / IxtadorPathText.ScaleBase, MatrixOrder.Append);
            myMatrix.Rotate(ixtadorPathText.ObliqueAngle * 180f / (float)System.Math.PI, MatrixOrder.Append);
            x_axis.Transform(myMatrix);
            y_axis.Transform(myMatrix);
            x_axis.Scale(scale);
            y_axis.Scale(scale);
            IxtadorPoint origin = new IxtadorPoint(0f, 0f);
            origin.Scale(scale);
            ixtadorPathText.TextAngle = origin.AngleTo(x_axis);
            float y_angle = origin.AngleTo(y_axis);
            float oblique_angle = IxtadorGeometry.NormalizeAngle((float)(ixtadorPathText.ObliqueAngle + System.Math.PI / 2.0 - y_angle));
            ixtadorPathText.ObliqueAngle = oblique_angle;
            ixtadorPathText.LetterSpacing = ixtadorPathText.LetterSpacing * scale;
            OnPathTextHeightScale(ixtadorPathText, ixtadorPathText.FontEmSize * scale);
            ixtadorPathText.LineSpacing = ixtadorPathText.LineSpacing * scale;
            ixtadorPathText.ReCompute();
        }

        /// <summary>
        /// Scales the given shape around the reference point. The larger deviation of the two factors is used for both directions.
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleX">The scale factor in x.</param>
        /// <param name="scaleY">The scale factor in y.</param>
        /// <param name="refPoint">The reference point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            // The reference point is copied before it is transformed, so the caller's point is
            // left as it was.
            IxtadorPoint ref_point = new IxtadorPoint(refPoint);
            // The reference point is put into the text's own coordinates through its
            // Transformation, because the path and axes below are scaled in that space.
            ref_point.Transform(ixtadorPathText.Transformation);
            float scale;
            if (System.Math.Abs(scaleX - 1f) > System.Math.Abs(scaleY - 1f))
            {
                scale = System.Math.Abs(scaleX);
            }
            else
            {
                scale = System.Math.Abs(scaleY);
            }
            if (!ixtadorPathText.IsPathTextShapeNull())
            {
                ixtadorPathText.Path.Scale(scale, scale, ref_point);
            }
            IxtadorPoint x_axis = new IxtadorPoint(1f, 0f);
            IxtadorPoint y_axis = new IxtadorPoint(0f, 1f);
            Matrix myMatrix = new Matrix();
            myMatrix.Scale(ixtadorPathText.HorizontalScale / IxtadorPathText.ScaleBase, ixtadorPathText.VerticalScale / IxtadorPathText.ScaleBase, MatrixOrder.Append);
            myMatrix.Rotate(ixtadorPathText.ObliqueAngle * 180f / (float)System.Math.PI, MatrixOrder.Append);
            x_axis.Transform(myMatrix);
            y_axis.Transform(myMatrix);
            // Unlike the overloads without a reference point, the axis tips and the origin are
            // scaled about the same reference point, so their difference still gives the
            // directions used for the angles.
            x_axis.Scale(scale, scale, ref_point);
            y_axis.Scale(scale, scale, ref_point);
            IxtadorPoint origin = new IxtadorPoint(0f, 0f);
            origin.Scale(scale, scale, ref_point);
            ixtadorPathText.TextAngle = origin.AngleTo(x_axis);
            float y_angle = origin.AngleTo(y_axis);
            float oblique_angle = IxtadorGeometry.NormalizeAngle((float)(ixtadorPathText.ObliqueAngle + System.Math.PI / 2.0 - y_angle));
            ixtadorPathText.ObliqueAngle = oblique_angle;
            ixtadorPathText.LetterSpacing = ixtadorPathText.LetterSpacing * scale;
            OnPathTextHeightScale(ixtadorPathText, ixtadorPathText.FontEmSize * scale);
            ixtadorPathText.LineSpacing = ixtadorPathText.LineSpacing * scale;
            ixtadorPathText.ReCompute();
        }

        /// <summary>
        /// Scales the given shape around the reference point.
        /// </summary>
        /// <param name="shape">Shape to scale.</param>
        /// <param name="scaleX">The scale factor in x.</param>
        /// <param name="scaleY">The scale factor in y.</param>
        /// <param name="shapeBoundary">The shape boundary.</param>
        /// <param name="refPoint">The reference point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The boundary is not used; this forwards to the reference point overload, so the same
            // single uniform factor applies.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Scales the shape by the given 2×3 matrix .
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="a">A matrix component.</param>
        /// <param name="b">A matrix component.</param>
        /// <param name="c">A matrix component.</param>
        /// <param name="d">A matrix component.</param>
        /// <param name="xShift">Shift in x direction.</param>
        /// <param name="yShift">Shift in y direction.</param>
        /// <returns>The scaled shape.</returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            return null;
        }

        /// <summary>
        /// Determines whether the given point in on the shape or not.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="point">Point to check.</param>
        /// <returns>True if the point is on the shape; otherwise false.</returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            return false;
        }

        /// <summary>
        /// Determines whether the point is inside or outside of the shape.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>If the point is inside of the shape <see cref="PointLocation.Inside"/>;
        /// <see cref="PointLocation.Outside"/> otherwise.</returns>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return PointLocation.Outside;
        }

        /// <summary>
        /// Determines whether the shape crosses the given rectangle or not.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="rect">The rectangle.</param>
        /// <returns>True if rectangle crosses shape; false otherwise.</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Works on the clone SimpleCopy returns when the shape is null, so the caller's text
            // is not recomputed.
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            // The matrix is disposed as soon as the points are collected, since it holds an
            // unmanaged GDI+ handle.
            Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
            // Limbo points are not tested here, so a text made only of limbo points never crosses
            // a rectangle.
            PointF[] points = TextUtil.ConvertTextDataToPoints(ixtadorPathText.GetLoadedData(), myMatrix, out var limbo_points, ixtadorPathText);
            myMatrix.Dispose();
            // Points come in pairs, each pair being one segment, so the count must be even; any
            // segment touching the rectangle is enough.
            for (int i = 0; i < points.Length; i += 2)
            {
                PointF pointF = points[i];
                PointF pointF2 = points[i + 1];
                if (IxtadorGeometry.LineRectangleCrossingTest(pointF.X, pointF.Y, pointF2.X, pointF2.Y, rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether shape is inside of the given rectangle or not.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="rect">The given rectangle.</param>
        /// <returns>True if the shape is inside of the given rectangle; false otherwise..</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
            PointF[] points = TextUtil.ConvertTextDataToPoints(ixtadorPathText.GetLoadedData(), myMatrix, out var limbo_points, ixtadorPathText);
            myMatrix.Dispose();
            // With no segments and no limbo points there is nothing to enclose, so the answer is
            // false rather than the vacuous true the loops below would give.
            if (points.Length == 0 && limbo_points.Length == 0)
            {
                return false;
            }
            // Every segment and every limbo point must lie inside; the first one outside ends the
            // test.
            for (int i = 0; i < points.Length; i += 2)
            {
                PointF pointF = points[i];
                PointF pointF2 = points[i + 1];
                if (!IxtadorGeometry.InsideLineRectangleTest(pointF.X, pointF.Y, pointF2.X, pointF2.Y, rect))
                {
                    return false;
                }
            }
            for (int j = 0; j < limbo_points.Length; j++)
            {
                if (!IxtadorGeometry.InsideRectangle(rect, limbo_points[j].X, limbo_points[j].Y))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether shape is crosses or inside of the given rectangle or not. (Generalized
        /// from the functions <see cref="CrossesRectangle(IxtadorShape, IxtadorRectangle)" /> and
        /// <see cref="InsideRectangle(IxtadorShape, IxtadorRectangle)" />.).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="rect">The rectangle.</param>
        /// <returns>True if the shape crosses or inside of rectangle <paramref name="rect" />; false otherwise.</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
            PointF[] points = TextUtil.ConvertTextDataToPoints(ixtadorPathText.GetLoadedData(), myMatrix, out var limbo_points, ixtadorPathText);
            myMatrix.Dispose();
            // A segment counts when it either crosses the rectangle or lies inside it; the first
            // such segment, or the first limbo point inside, returns true.
            for (int i = 0; i < points.Length; i += 2)
            {
                PointF pointF = points[i];
                PointF pointF2 = points[i + 1];
                if (!IxtadorGeometry.LineRectangleCrossingTest(pointF.X, pointF.Y, pointF2.X, pointF2.Y, rect) && !IxtadorGeometry.InsideLineRectangleTest(pointF.X, pointF.Y, pointF2.X, pointF2.Y, rect))
                {
                    continue;
                }
                return true;
            }
            for (int j = 0; j < limbo_points.Length; j++)
            {
                if (IxtadorGeometry.InsideRectangle(rect, limbo_points[j].X, limbo_points[j].Y))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shortest distance from the give point to the shape boundary.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="point">Point.</param>
        /// <returns>The shortest distance from the point to the shape boundary.</returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            // The squared minimum starts at 65535 squared and the result at 65535, so with no points
            // at all the method returns 65535 rather than a distance.
            float num = 65535f * 65535f;
            float num2 = 65535f;
            Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
            PointF[] points = TextUtil.ConvertTextDataToPoints(ixtadorPathText.GetLoadedData(), myMatrix, out var limbo_points, ixtadorPathText);
            myMatrix.Dispose();
            if (points.Length != 0 || limbo_points.Length != 0)
            {
                for (int i = 0; i < points.Length; i += 2)
                {
                    float num3 = points[i].X;
                    float num4 = points[i].Y;
                    float num5 = points[i + 1].X - num3;
                    float num6 = points[i + 1].Y - num4;
                    float num7 = point.X - num3;
                    float num8 = point.Y - num4;
                    // The dot product of the segment direction with the vector to the point gives
                    // where the point projects onto the segment. The ratio is kept inside [0, 1],
                    // so points that project before the start or past the end are measured to
                    // that end point.
                    float num9 = num5 * num7 + num6 * num8;
                    float num11 = 0f;
                    if (num9 > 0f)
                    {
                        float num10 = num5 * num5 + num6 * num6;
                        num11 = 1f;
                        if (num10 > num9)
                        {
                            // The ratio places the foot of the perpendicular along the segment.
                            // For a segment from (0,0) to (4,0) and point (1,3), the dot product
                            // is 4 and the squared length 16, so the ratio is 0.25, the foot is
                            // (1,0) and the squared distance 9.
                            num11 = num9 / num10;
                        }
                    }
                    // Squared distances are compared throughout and the square root is
                    // taken once at the end, which keeps the order the same and saves a
                    // root per segment.
                    float num12 = (num11 * num5 + num3 - point.X) * (num11 * num5 + num3 - point.X) + (num11 * num6 + num4 - point.Y) * (num11 * num6 + num4 - point.Y);
                    if (num > num12)
                    {
                        num = num12;
                    }
                }
                for (int j = 0; j < limbo_points.Length; j++)
                {
                    // Limbo points are measured directly as points, with the same squared
                    // distance.
                    float num13 = ((point.X - limbo_points[j].X) * (point.X - limbo_points[j].X) + (point.Y - limbo_points[j].Y) * (point.Y - limbo_points[j].Y));
                    if (num > num13)
                    {
                        num = num13;
                    }
                }
                num2 = (float)System.Math.Sqrt(num);
            }
            return num2;
        }

        /// <summary>
        /// Finds the closest point of the shape to the given point.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>The closest point of the shape to the given point.</returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            return null;
        }

        /// <summary>
        /// Finds the minimum x value of the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="minimumX">The minimum x value (with out parameter).</param>
        /// <returns>True if the minimum x is available; false otherwise.</returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // Unlike the other boundary methods, this one uses the shape without SimpleCopy.
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            // Both stored corners are needed; without them no box is available and false is
            // returned, leaving minimumX unchanged.
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                // All four corners of the stored box are transformed, not just two, because a
                // rotated or skewed matrix can make any corner the extreme one.
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                // The starting value of 65535 is kept only when every transformed corner lies at
                // or beyond it.
                float num = 65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num > point.X)
                    {
                        num = point.X;
                    }
                }
                minimumX = num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the minimum y value of the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="minimumY">The minimum y value (with out parameter).</param>
        /// <returns>True if the minimum y is available; false otherwise.</returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                float num = 65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num > point.Y)
                    {
                        num = point.Y;
                    }
                }
                minimumY = num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the maximum x value of the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="maximumX">The maximum x value (with out parameter).</param>
        /// <returns>True if the maximum x is available; false otherwise.</returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                // The maximum starts at -65535 and is raised by each larger corner value.
                float num = -65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num < point.X)
                    {
                        num = point.X;
                    }
                }
                maximumX = num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the maximum y value of the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="maximumY">The maximum y value (with out parameter).</param>
        /// <returns>True if the maximum y is available; false otherwise.</returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                float num = -65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num < point.Y)
                    {
                        num = point.Y;
                    }
                }
                maximumY = num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the lower-left corner of the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="lowerLeftCorner">The lower-left corner of the bounding box (with out parameter).</param>
        /// <returns>True if the lower-left corner is available; false otherwise.</returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                float num = 65535f;
                float num2 = 65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num > point.X)
                    {
                        num = point.X;
                    }
                    if (num2 > point.Y)
                    {
                        num2 = point.Y;
                    }
                }
                // The result is written into the caller's point, which must not be null; it is
                // left untouched when false is returned.
                lowerLeftCorner.X = num;
                lowerLeftCorner.Y = num2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the upper-right corner of the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="upperRightCorner">The upper-right corner of the bounding box (with out parameter).</param>
        /// <returns>True if the upper-right corner is available; false otherwise.</returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                float num = -65535f;
                float num2 = -65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num < point.X)
                    {
                        num = point.X;
                    }
                    if (num2 < point.Y)
                    {
                        num2 = point.Y;
                    }
                }
                // The result is written into the caller's point, which must not be null.
                upperRightCorner.X = num;
                upperRightCorner.Y = num2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the rectangle encloses the shape boundry (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="shapeBoundary">The rectangle encloses the shape boundry.</param>
        /// <returns>True if the bounding box is available; false otherwise.</returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            ixtadorPathText = SimpleCopy(ixtadorPathText);
            if (ixtadorPathText.LowerLeftBoundaryCorner != null && ixtadorPathText.UpperRightBoundaryCorner != null)
            {
                IxtadorPoint[] array = new IxtadorPoint[4];
                Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
                array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
                array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
                array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
                array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
                IxtadorGeometry.TransformPointCollection(myMatrix, array);
                myMatrix.Dispose();
                float num = 65535f;
                float num2 = 65535f;
                float num3 = -65535f;
                float num4 = -65535f;
                IxtadorPoint[] array2 = array;
                foreach (IxtadorPoint point in array2)
                {
                    if (num > point.X)
                    {
                        num = point.X;
                    }
                    if (num2 > point.Y)
                    {
                        num2 = point.Y;
                    }
                    if (num3 < point.X)
                    {
                        num3 = point.X;
                    }
                    if (num4 < point.Y)
                    {
                        num4 = point.Y;
                    }
                }
                // The four extremes go into the caller's rectangle through its minimum and maximum
                // corners, which must already exist.
                shapeBoundary.GetMinimumCorner().X = num;
                shapeBoundary.GetMinimumCorner().Y = num2;
                shapeBoundary.GetMaximumCorner().X = num3;
                shapeBoundary.GetMaximumCorner().Y = num4;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the shape boundry width (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="width">The shape width (with out parameter).</param>
        /// <returns>True if the width is available; false otherwise.</returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            // Unlike the other boundary methods, the width has no check on the stored corners and
            // always returns true, so both corners must be set before calling.
            IxtadorPoint[] array = new IxtadorPoint[4];
            Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
            array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
            array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
            array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
            array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
            IxtadorGeometry.TransformPointCollection(myMatrix, array);
            myMatrix.Dispose();
            float num = 65535f;
            float num2 = -65535f;
            IxtadorPoint[] array2 = array;
            foreach (IxtadorPoint point in array2)
            {
                if (num > point.X)
                {
                    num = point.X;
                }
                if (num2 < point.X)
                {
                    num2 = point.X;
                }
            }
            // The width is the spread of the four transformed corners along x, so a rotated box
            // gives a larger width than its unrotated side. For example a 2 by 2 box turned by an
            // eighth of a turn spans about 2.83 in x.
            width = num2 - num;
            return true;
        }

        /// <summary>
        /// Finds the shape boundry height (Bounding Box).
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="height">The shape height (with out parameter).</param>
        /// <returns>True if the height is available; false otherwise.</returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorPathText ixtadorPathText = (IxtadorPathText)shape;
            // Like the width, this needs both stored corners to be set and always returns true.
            IxtadorPoint[] array = new IxtadorPoint[4];
            Matrix myMatrix = ixtadorPathText.ShapeMatrixTransformWithoutOwner();
            array[0] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.ToIxtadorPoint());
            array[1] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.X, ixtadorPathText.LowerLeftBoundaryCorner.Y);
            array[2] = new IxtadorPoint(ixtadorPathText.UpperRightBoundaryCorner.ToIxtadorPoint());
            array[3] = new IxtadorPoint(ixtadorPathText.LowerLeftBoundaryCorner.X, ixtadorPathText.UpperRightBoundaryCorner.Y);
            IxtadorGeometry.TransformPointCollection(myMatrix, array);
            myMatrix.Dispose();
            float num = 65535f;
            float num2 = -65535f;
            IxtadorPoint[] array2 = array;
            foreach (IxtadorPoint point in array2)
            {
                if (num > point.Y)
                {
                    num = point.Y;
                }
                if (num2 < point.Y)
                {
                    num2 = point.Y;
                }
            }
            // The height is the spread of the four transformed corners along y.
            height = num2 - num;
            return true;
        }
    }
}
