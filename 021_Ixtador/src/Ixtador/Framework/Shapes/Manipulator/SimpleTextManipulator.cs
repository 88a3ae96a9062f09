/*
 * Keeps the placement fields of text shapes consistent when they are moved, rotated and scaled,
 * and measures their outline for selection and extent queries. A placement is stored on the shape
 * as a pivot point, an orientation in radians, a slant angle, and a width and height measured
 * against IxtadorSimpleText.UnitSize. Move and Rotate edit those fields directly. The Scale
 * overloads push two reference points through the placement matrix, scale them, and read the
 * fields back from where they land. The query methods hand the matrix to the bounding box, get
 * back segment endpoints and single points in drawing coordinates, and scan them; the class holds
 * no fields, so calls may come in any order.
 */
using System;
using System.Linq;
using Ixtador.Framework.Factory;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Geometry handler for IxtadorSimpleText shapes. Every method casts the incoming shape to
    /// IxtadorSimpleText, so passing any other shape type throws InvalidCastException. The hit-test
    /// and extent methods all rebuild the same local-to-drawing matrix from Pivot, Orientation,
    /// Slant, Width and Height before asking BoundingBox for its outline.
    /// </summary>
    public class SimpleTextManipulator : IShapeManipulator
    {
        public SimpleTextManipulator()
        {
        }

        /// <summary>
        /// Fixed to SimpleText for every instance, whatever shape is later passed in.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.SimpleText;

        /// <summary>
        /// The result is a new IxtadorSimpleText filled by Copy from the source, so later edits to
        /// the clone go through a separate object from the argument.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape retShape = ShapeFactory.CreateShape(IxtadorShapeType.SimpleText);

            ((IxtadorSimpleText)retShape).Copy((IxtadorSimpleText)shape);

            return retShape;
        }

        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            // The method works on a new point built from Pivot and assigns it back, so the change
            // reaches the shape through the Pivot setter instead of by translating the object the
            // getter returned.
            IxtadorPoint pivot = new IxtadorPoint(text.Pivot);

            pivot.Translate(dx, dy);

            text.Pivot = pivot;
        }

        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            // Orientation is in radians, as the degree conversion used when building the matrix
            // shows, so the angle added here must be in radians too; a quarter turn is π/2.
            text.Orientation += angle;

            IxtadorPoint pivot = new IxtadorPoint(text.Pivot);

            // The pivot is turned by the same angle, so the text both spins and has its anchor
            // carried round. Changing Orientation alone would leave the anchor where it was.
            pivot.Rotate(angle);

            text.Pivot = pivot;
        }

        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            // Orientation changes exactly as in the overload without a reference point; only the
            // pivot's rotation differs.
            text.Orientation += angle;

            IxtadorPoint pivot = new IxtadorPoint(text.Pivot);

            // refPoint is passed to IxtadorPoint.Rotate to choose the centre the pivot turns
            // around, so the anchor can swing around a point other than the one the
            // single-argument overload uses.
            pivot.Rotate(angle, refPoint);

            text.Pivot = pivot;
        }

        /// <summary>
        /// Scaling can shear a rotated or slanted box, so the method does not multiply Width and
        /// Height directly. It maps two local points, half a unit along each axis, into the
        /// drawing, scales those points and the pivot, and then reads orientation, slant, width and
        /// height back from where they land.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            // Half a unit along local x. After the matrix is applied it sits 0.5 × Width /
            // UnitSize from the pivot, along the text's own x axis.
            IxtadorPoint upperRightCorner = new IxtadorPoint(0.5f, 0.0f);

            // Half a unit along local y. The shear tilts it sideways by tan(Slant) times its
            // height, so its distance from the pivot becomes 0.5 × Height / UnitSize / cos(Slant).
            IxtadorPoint lowerLeftCorner = new IxtadorPoint(0.0f, 0.5f);

            // Scale is prepended onto the identity, and Shear, Rotate and Translate are then
            // appended. A local point is therefore stretched to size first, then sheared along x
            // by tan(Slant), then turned by Orientation, and finally moved to the pivot.
            // Reordering these calls would put the reference points somewhere else and corrupt
            // every field read back below.
            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            // Orientation is in radians and GDI+ takes degrees, so an orientation of π/2 rotates
            // the matrix by 90.
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            upperRightCorner.Transform(mat);
            lowerLeftCorner.Transform(mat);

            // Both corners are scaled in drawing coordinates by the same call that is applied to
            // the pivot a few lines down, so the three points keep a matching relation.
            upperRightCorner.Scale(scaleFactor);
            lowerLeftCorner.Scale(scaleFactor);

            IxtadorPoint pivot = new IxtadorPoint(text.Pivot);

            pivot.Scale(scaleFactor);

            // The scaled pivot must be stored before the directions and distances below are
            // measured, because each of them is taken from this point.
            text.Pivot = pivot;

            // Orientation is set before Slant because the slant formula reads the new value.
            text.Orientation = pivot.GetDirection(upperRightCorner);

            float lowerLeftCornerOrientation = pivot.GetDirection(lowerLeftCorner);

            // Slant is the amount by which the pivot-to-lower-left direction departs from being
            // perpendicular to the orientation, in radians. For example, an orientation of 0 with
            // the lower-left direction at 4π/9 (80 degrees) gives a slant of π/2 - 4π/9 = π/18.
            text.Slant = (float)(text.Orientation + Math.PI / 2
                - lowerLeftCornerOrientation);

            // Undoes the half-unit mapping. For example, Width 40 puts the corner 20 / UnitSize
            // from the pivot; scaling by 2 moves it to 40 / UnitSize; dividing by 0.5 and
            // multiplying by UnitSize then stores 80.
            text.Width = pivot.GetDistance(upperRightCorner) / 0.5f * IxtadorSimpleText.UnitSize;

            // Multiplying by cos(Slant) cancels the 1 / cos(Slant) stretch that the shear gave the
            // lower-left point. This line therefore depends on Slant having been recomputed just
            // above.
            text.Height = pivot.GetDistance(lowerLeftCorner) / 0.5f * IxtadorSimpleText.UnitSize
                * (float)Math.Cos(text.Slant);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            IxtadorPoint upperRightCorner = new IxtadorPoint(0.5f, 0.0f);

            IxtadorPoint lowerLeftCorner = new IxtadorPoint(0.0f, 0.5f);

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            upperRightCorner.Transform(mat);
            lowerLeftCorner.Transform(mat);

            // Separate x and y factors can change the angle between the text's axes. With
            // Orientation π/4 and Slant 0, scaleX 2 and scaleY 1 send the axis directions (1, 1)
            // and (−1, 1) to (2, 1) and (−2, 1). These are no longer perpendicular, so Slant comes
            // back non-zero.
            upperRightCorner.Scale(scaleX, scaleY);
            lowerLeftCorner.Scale(scaleX, scaleY);

            IxtadorPoint pivot = new IxtadorPoint(text.Pivot);

            // The pivot gets the same pair of factors as the corners, so the offsets measured from
            // it below reflect the same stretch.
            pivot.Scale(scaleX, scaleY);

            text.Pivot = pivot;

            text.Orientation = pivot.GetDirection(upperRightCorner);

            float lowerLeftCornerOrientation = pivot.GetDirection(lowerLeftCorner);

            text.Slant = (float)(text.Orientation + Math.PI / 2
                - lowerLeftCornerOrientation);

            // With Orientation 0, Slant 0 and scaleY 1, the corner along x moves away from the
            // pivot by scaleX while the lower-left point stays straight above it. Width is then
            // multiplied by scaleX, and Slant and Height come back unchanged.
            text.Width = pivot.GetDistance(upperRightCorner) / 0.5f * IxtadorSimpleText.UnitSize;

            text.Height = pivot.GetDistance(lowerLeftCorner) / 0.5f * IxtadorSimpleText.UnitSize
                * (float)Math.Cos(text.Slant);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            IxtadorPoint upperRightCorner = new IxtadorPoint(0.5f, 0.0f);

            IxtadorPoint lowerLeftCorner = new IxtadorPoint(0.0f, 0.5f);

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            upperRightCorner.Transform(mat);
            lowerLeftCorner.Transform(mat);

            // refPoint is handed to every IxtadorPoint.Scale call, including the pivot's, so the
            // corners and the pivot are all scaled with the same reference. The offsets measured
            // below stay consistent only if all three use it.
            upperRightCorner.Scale(scaleX, scaleY, refPoint);
            lowerLeftCorner.Scale(scaleX, scaleY, refPoint);

            IxtadorPoint pivot = new IxtadorPoint(text.Pivot);

            pivot.Scale(scaleX, scaleY, refPoint);

            text.Pivot = pivot;

            text.Orientation = pivot.GetDirection(upperRightCorner);

            float lowerLeftCornerOrientation = pivot.GetDirection(lowerLeftCorner);

            // The slant and size are recovered exactly as in the other Scale overloads, from the
            // new pivot and the two moved corners.
            text.Slant = (float)(text.Orientation + Math.PI / 2
                - lowerLeftCornerOrientation);

            text.Width = pivot.GetDistance(upperRightCorner) / 0.5f * IxtadorSimpleText.UnitSize;

            text.Height = pivot.GetDistance(lowerLeftCorner) / 0.5f * IxtadorSimpleText.UnitSize
                * (float)Math.Cos(text.Slant);
        }

        /// <summary>
        /// The work is handed to the overload with a reference point. shapeBoundary is not
        /// passed on.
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
            return true;
        }

        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return PointLocation.Outside;
        }

        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            // GetBoundary2 applies the matrix to the bounding box outline. Its return value holds
            // segment endpoints read two at a time, and the out array holds single points; both
            // are in drawing coordinates.
            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            // Matrix wraps a GDI+ object, so it is disposed as soon as the outline has been
            // computed; nothing after this line reads it.
            mat.Dispose();

            // Stepping by two pairs p2[i] with p2[i + 1], so p2 is expected to hold an even number
            // of points.
            for (int i = 0; i < p2.Length; i += 2)
            {
                PointF p11 = p2[i];

                PointF p12 = p2[i + 1];

                // Each segment is tested through the box built from its two endpoints. The first
                // box that CrossesBoundaryBox accepts returns true without checking the rest.
                if ((new IxtadorBoundaryBox(new IxtadorPoint(p11.X, p11.Y), new IxtadorPoint(p12.X, p12.Y)))
                    .CrossesBoundaryBox(rect))
                {
                    return true;
                }
            }

            // Reached only when no segment box crossed rect, which includes the case of an empty
            // p2.
            return false;
        }

        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            for (int i = 0; i < p2.Length; i += 2)
            {
                PointF p11 = p2[i];

                PointF p12 = p2[i + 1];

                // A single segment box inside rect is enough for true, so an outline that is only
                // partly covered still counts as inside.
                if ((new IxtadorBoundaryBox(new IxtadorPoint(p11.X, p11.Y), new IxtadorPoint(p12.X, p12.Y)))
                    .InsideBoundaryBox(rect))
                {
                    return true;
                }
            }

            // The single points in p1 are checked after all segments have failed, and one point
            // inside rect is enough.
            for (int i = 0; i < p1.Length; i++)
            {
                if (rect.Inside(new IxtadorPoint(p1[i].X, p1[i].Y)))
                {
                    return true;
                }
            }

            // False means no segment box and no single point lay inside rect; with both arrays
            // empty, this is the result.
            return false;
        }

        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            for (int i = 0; i < p2.Length; i += 2)
            {
                PointF p11 = p2[i];

                PointF p12 = p2[i + 1];

                // Joins the two earlier tests for each segment. Because || short-circuits, the
                // second box, built from the same endpoints, is only created and tested for
                // InsideBoundaryBox when CrossesBoundaryBox has already failed.
                if ((new IxtadorBoundaryBox(new IxtadorPoint(p11.X, p11.Y), new IxtadorPoint(p12.X, p12.Y)))
                    .CrossesBoundaryBox(rect)
                    || (new IxtadorBoundaryBox(new IxtadorPoint(p11.X, p11.Y), new IxtadorPoint(p12.X, p12.Y)))
                    .InsideBoundaryBox(rect))
                {
                    return true;
                }
            }

            // Single points are checked only after every segment has failed both tests.
            for (int i = 0; i < p1.Length; i++)
            {
                if (rect.Inside(new IxtadorPoint(p1[i].X, p1[i].Y)))
                {
                    return true;
                }
            }

            return false;
        }

        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            // Distances are compared squared, and the square root is taken once at the end. ret
            // starts at float.MaxValue so that any finite candidate replaces it.
            float ret = float.MaxValue;

            // Stays 0 when GetBoundary2 returns no segments and no points, so an empty outline
            // reports a distance of 0.
            float ret2 = 0.0f;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length != 0 || p1.Length != 0)
            {
                for (int i = 0; i < p2.Length; i += 2)
                {
                    float p11x = p2[i].X;

                    float p11y = p2[i].Y;

                    // p12xx and p12yy are the segment's vector from its first endpoint. pp1x and
                    // pp1y, below, are the vector from that endpoint to the query point.
                    float p12xx = p2[i + 1].X - p11x;

                    float p12yy = p2[i + 1].Y - p11y;

                    float pp1x = point.X - p11x;

                    float pp1y = point.Y - p11y;

                    float dot = p12xx * pp1x + p12yy * pp1y;

                    // dot > 0 together with len2 > dot means the foot of the perpendicular lies
                    // strictly between the endpoints, that is 0 < dot / len2 < 1. Otherwise this
                    // segment contributes nothing.
                    if (dot > 0.0f)
                    {
                        float len2 = p12xx * p12xx + p12yy * p12yy;

                        if (len2 > dot)
                        {
                            // Worked example: segment (0, 0)–(4, 0) and point (1, 3) give dot 4,
                            // len2 16, param 0.25, foot (1, 0) and squared distance 9. The result
                            // is 3 if nothing nearer is found.
                            float param = dot / len2;

                            float dist = (param * p12xx + p11x - point.X)
                                * (param * p12xx + p11x - point.X)
                                + (param * p12yy + p11y - point.Y)
                                * (param * p12yy + p11y - point.Y);

                            if (ret > dist)
                            {
                                ret = dist;
                            }
                        }
                    }
                }

                // Each single point competes by its squared straight-line distance to the query
                // point.
                for (int i = 0; i < p1.Length; i++)
                {
                    float dist = (point.X - p1[i].X) * (point.X - p1[i].X) + (point.Y - p1[i].Y) *
                        (point.Y - p1[i].Y);

                    if (ret > dist)
                    {
                        ret = dist;
                    }
                }

                ret2 = (float)Math.Sqrt(ret);
            }

            return ret2;
        }

        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            return null;
        }

        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            // With no segments and no points, the method returns false and leaves minimumX as the
            // caller passed it.
            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            // Starting from float.MaxValue lets the first coordinate seen win. Both arrays are
            // scanned because the leftmost spot may be a segment endpoint or a single point.
            float ret = float.MaxValue;

            foreach (PointF point in p2)
            {
                if (ret > point.X)
                {
                    ret = point.X;
                }
            }

            foreach (PointF point in p1)
            {
                if (ret > point.X)
                {
                    ret = point.X;
                }
            }

            minimumX = ret;

            return true;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            // An empty outline returns false and leaves minimumY untouched.
            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            // Same two-array scan as BoundaryMinimumX, on Y.
            float ret = float.MaxValue;

            foreach (PointF point in p2)
            {
                if (ret > point.Y)
                {
                    ret = point.Y;
                }
            }

            foreach (PointF point in p1)
            {
                if (ret > point.Y)
                {
                    ret = point.Y;
                }
            }

            minimumY = ret;

            return true;
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            // float.MinValue is the most negative float, not the smallest positive one, so any
            // real coordinate, negatives included, replaces it.
            float ret = float.MinValue;

            foreach (PointF point in p2)
            {
                if (ret < point.X)
                {
                    ret = point.X;
                }
            }

            foreach (PointF point in p1)
            {
                if (ret < point.X)
                {
                    ret = point.X;
                }
            }

            maximumX = ret;

            return true;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            // An empty outline returns false and leaves maximumY untouched.
            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            // Same two-array scan as BoundaryMaximumX, on Y.
            float ret = float.MinValue;

            foreach (PointF point in p2)
            {
                if (ret < point.Y)
                {
                    ret = point.Y;
                }
            }

            foreach (PointF point in p1)
            {
                if (ret < point.Y)
                {
                    ret = point.Y;
                }
            }

            maximumY = ret;

            return true;
        }

        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            float ret1 = float.MaxValue;

            // The X and Y minima are tracked separately, so the corner may combine the X of one
            // point with the Y of another. Endpoints (2, 9) and (5, 1) give (2, 1), a point that
            // need not lie on the outline.
            float ret2 = float.MaxValue;

            foreach (PointF point in p2)
            {
                if (ret1 > point.X)
                {
                    ret1 = point.X;
                }

                if (ret2 > point.Y)
                {
                    ret2 = point.Y;
                }
            }

            foreach (PointF point in p1)
            {
                if (ret1 > point.X)
                {
                    ret1 = point.X;
                }

                if (ret2 > point.Y)
                {
                    ret2 = point.Y;
                }
            }

            // The result is written into the caller's point through SetX and SetY instead of being
            // returned, so the caller must supply a point. On false it is left unchanged.
            lowerLeftCorner.SetX(ret1);

            lowerLeftCorner.SetY(ret2);

            return true;
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            float ret1 = float.MinValue;

            // Mirrors BoundaryLowerLeftCorner with maxima. Endpoints (2, 9) and (5, 1) give (5,
            // 9).
            float ret2 = float.MinValue;

            foreach (PointF point in p2)
            {
                if (ret1 < point.X)
                {
                    ret1 = point.X;
                }

                if (ret2 < point.Y)
                {
                    ret2 = point.Y;
                }
            }

            foreach (PointF point in p1)
            {
                if (ret1 < point.X)
                {
                    ret1 = point.X;
                }

                if (ret2 < point.Y)
                {
                    ret2 = point.Y;
                }
            }

            // Written in place into the caller's point, as in BoundaryLowerLeftCorner.
            upperRightCorner.SetX(ret1);

            upperRightCorner.SetY(ret2);

            return true;
        }

        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            float minimumX = float.MaxValue;

            float minimumY = float.MaxValue;

            float maximumX = float.MinValue;

            float maximumY = float.MinValue;

            // A single pass over each array updates all four extremes at once.
            foreach (PointF point in p2)
            {
                if (minimumX > point.X)
                {
                    minimumX = point.X;
                }

                if (minimumY > point.Y)
                {
                    minimumY = point.Y;
                }

                if (maximumX < point.X)
                {
                    maximumX = point.X;
                }

                if (maximumY < point.Y)
                {
                    maximumY = point.Y;
                }
            }

            foreach (PointF point in p1)
            {
                if (minimumX > point.X)
                {
                    minimumX = point.X;
                }

                if (minimumY > point.Y)
                {
                    minimumY = point.Y;
                }

                if (maximumX < point.X)
                {
                    maximumX = point.X;
                }

                if (maximumY < point.Y)
                {
                    maximumY = point.Y;
                }
            }

            // Writes into the corner points that shapeBoundary already holds, so the caller must
            // pass a rectangle whose LowerLeftCorner and UpperRightCorner exist. On false nothing
            // is written.
            shapeBoundary.LowerLeftCorner.SetX(minimumX);

            shapeBoundary.LowerLeftCorner.SetY(minimumY);

            shapeBoundary.UpperRightCorner.SetX(maximumX);

            shapeBoundary.UpperRightCorner.SetY(maximumY);

            return true;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            float minimumX = float.MaxValue;

            float maximumX = float.MinValue;

            foreach (PointF point in p2)
            {
                if (minimumX > point.X)
                {
                    minimumX = point.X;
                }

                if (maximumX < point.X)
                {
                    maximumX = point.X;
                }
            }

            foreach (PointF point in p1)
            {
                if (minimumX > point.X)
                {
                    minimumX = point.X;
                }

                if (maximumX < point.X)
                {
                    maximumX = point.X;
                }
            }

            // This is the width of the drawing-space extent, not the text's Width field. For
            // example, X values from 3 to 11 give 8. For a text turned by π/2, this extent runs
            // across the text's own y direction instead of along Width.
            width = maximumX - minimumX;

            return true;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorSimpleText text = (IxtadorSimpleText)shape;

            Matrix mat = new Matrix();
            mat.Scale(text.Width / IxtadorSimpleText.UnitSize, text.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            mat.Shear((float)Math.Tan(text.Slant), 0.0f, MatrixOrder.Append);
            mat.Rotate(text.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            mat.Translate(text.Pivot.X, text.Pivot.Y, MatrixOrder.Append);

            PointF[] p1;

            PointF[] p2 = text.BoundingBox.GetBoundary2(mat, out p1);

            mat.Dispose();

            if (p2.Length == 0 && p1.Length == 0)
            {
                return false;
            }

            float minimumY = float.MaxValue;

            float maximumY = float.MinValue;

            foreach (PointF point in p2)
            {
                if (minimumY > point.Y)
                {
                    minimumY = point.Y;
                }

                if (maximumY < point.Y)
                {
                    maximumY = point.Y;
                }
            }

            foreach (PointF point in p1)
            {
                if (minimumY > point.Y)
                {
                    minimumY = point.Y;
                }

                if (maximumY < point.Y)
                {
                    maximumY = point.Y;
                }
            }

            // Height of the drawing-space extent: outline Y values from −2 to 6 give 8, whatever
            // the text's Height field holds.
            height = maximumY - minimumY;

            return true;
        }
    }
}
