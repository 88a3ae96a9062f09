/*
 * Implements IShapeManipulator for LeadInLeadOutShape by passing each operation on to the parts of
 * that shape. Move, rotate, scale, transform, point location and every boundary query act on
 * OriginalShape alone. Distance, closest-point, rectangle and on-shape tests also take in
 * ResultedLeadInShape and ResultedLeadOutShape whenever they are set. Scaling about a reference
 * point first runs the point through MapToOriginalShapePoint, which turns a corner or edge
 * midpoint of the whole shape's bounding box into the matching point of OriginalShape's box. Most
 * methods cast their shape argument to LeadInLeadOutShape, and every method catches exceptions,
 * hands them with its arguments to a QPK method and rethrows them.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;

namespace A
{
    /// <summary>
    ///     A <inheritdoc cref="IShapeManipulator"/> class that defines the following methods:
    ///     (1) Move
    ///     (2) Rotate
    ///     (3) Scale
    ///     (4) Transform
    ///     (5) ShortestDistanceFromPoint
    ///     (6) WhereThePointIs
    ///     (7) Boundary
    ///     (8) BoundaryHeight
    ///     (9) BoundaryWidth
    ///     (10) BoundaryMinimumX
    ///     (11) BoundaryMaximumX
    ///     (12) BoundaryMinimumY
    ///     (13) BoundaryMaximumY
    ///     (14) BoundaryLowerLeftCorner
    ///     (15) BoundaryUpperRightCorner
    ///     (16) ClosestPointTo
    ///     (17) CrossesOrInsideRectangle
    ///     (18) CrossesRectangle
    ///     (19) InsideRectangle
    ///     (20) IsPointOnTheShape
    /// </summary>
    internal class LeadInLeadOutShapeManipulator : IShapeManipulator
    {
        /// <summary>
        /// Fixed identifier for this manipulator, made by casting the integer to
        /// IxtadorManipulatorType; the ManipulatorType property reports this value.
        /// </summary>
        public const IxtadorManipulatorType TypeId = (IxtadorManipulatorType)1258;
        /// <summary>
        /// Returns TypeId inside the same try, QPK call and rethrow pattern the other members use;
        /// the bare throw keeps the original stack trace of the exception.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get
            {
                try
                {
                    return TypeId;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Turns a reference point given against the bounding box of the whole lead-in/lead-out
        /// shape into the matching point of OriginalShape's bounding box. Only the four corners and
        /// the four edge midpoints of the outer box are recognized. For any other point, for a null
        /// OriginalShape, or when either Boundary call returns false, the result keeps the
        /// reference point's coordinates.
        /// </summary>
        private static IxtadorPoint MapToOriginalShapePoint(LeadInLeadOutShape leadInLeadOutShape, IxtadorPoint referencePoint)
        {
            IxtadorPoint ixtadorPoint = default(IxtadorPoint);
            float num = default(float);
            IxtadorRectangle ixtadorRectangle = default(IxtadorRectangle);
            IxtadorRectangle ixtadorRectangle2 = default(IxtadorRectangle);
            bool flag = default(bool);
            float num3 = default(float);
            float num4 = default(float);
            float num5 = default(float);
            IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
            IxtadorPoint ixtadorPoint3 = default(IxtadorPoint);
            IxtadorPoint ixtadorPoint4 = default(IxtadorPoint);
            IxtadorPoint ixtadorPoint5 = default(IxtadorPoint);
            IxtadorPoint ixtadorPoint6 = default(IxtadorPoint);
            IxtadorPoint ixtadorPoint7 = default(IxtadorPoint);
            try
            {
                // The result starts out with the reference point's coordinates and is overwritten
                // only when one of the comparisons below matches.
                ixtadorPoint = new IxtadorPoint();
                ixtadorPoint.Copy(referencePoint);
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    // The same value is the second argument of all eight EqualXY comparisons
                    // below.
                    num = 5.56f;
                    ixtadorRectangle = new IxtadorRectangle();
                    ixtadorRectangle2 = new IxtadorRectangle();
                    // Both Boundary calls run before the test, so OriginalShape's box is filled
                    // even when the first call fails. The cast selects the Boundary method
                    // declared on IxtadorShape.
                    bool num6 = ((IxtadorShape)leadInLeadOutShape).Boundary(ixtadorRectangle);
                    flag = leadInLeadOutShape.OriginalShape.Boundary(ixtadorRectangle2);
                    // No mapping is tried unless both boxes were obtained.
                    if (num6 && flag)
                    {
                        float num2 = ixtadorRectangle.LowerLeftPoint.X;
                        num3 = ixtadorRectangle.LowerLeftPoint.Y;
                        num4 = ixtadorRectangle.UpperRightPoint.X;
                        num5 = ixtadorRectangle.UpperRightPoint.Y;
                        // Candidate points of the outer box besides its two stored corners:
                        // lower-right, upper-left, then the midpoints of the left, bottom, right
                        // and top edges. For an outer box (0,0)-(10,20) these are (10,0), (0,20),
                        // (0,10), (5,0), (10,10) and (5,20).
                        ixtadorPoint2 = new IxtadorPoint(num4, num3);
                        ixtadorPoint3 = new IxtadorPoint(num2, num5);
                        ixtadorPoint4 = new IxtadorPoint(num2, (num3 + num5) / 2f);
                        ixtadorPoint5 = new IxtadorPoint((num2 + num4) / 2f, num3);
                        ixtadorPoint6 = new IxtadorPoint(num4, (num3 + num5) / 2f);
                        ixtadorPoint7 = new IxtadorPoint((num2 + num4) / 2f, num5);
                        // The checks run in a fixed order and the first match wins. In a
                        // degenerate box where candidates coincide, the earlier one is used: with
                        // zero width, lower-left and lower-right are the same point, and
                        // lower-left is chosen.
                        if (ixtadorRectangle.LowerLeftPoint.EqualXY(referencePoint, num))
                        {
                            ixtadorPoint.Copy(ixtadorRectangle2.LowerLeftPoint);
                        }
                        else if (ixtadorRectangle.UpperRightPoint.EqualXY(referencePoint, num))
                        {
                            ixtadorPoint.Copy(ixtadorRectangle2.UpperRightPoint);
                        }
                        else if (ixtadorPoint2.EqualXY(referencePoint, num))
                        {
                            // The lower-right of the outer box maps to OriginalShape's right X
                            // paired with its bottom Y.
                            ixtadorPoint.Copy(ixtadorRectangle2.UpperRightPoint.X, ixtadorRectangle2.LowerLeftPoint.Y);
                        }
                        else if (ixtadorPoint3.EqualXY(referencePoint, num))
                        {
                            ixtadorPoint.Copy(ixtadorRectangle2.LowerLeftPoint.X, ixtadorRectangle2.UpperRightPoint.Y);
                        }
                        else if (ixtadorPoint4.EqualXY(referencePoint, num))
                        {
                            // The left-edge midpoint maps to OriginalShape's left X at the middle
                            // of its Y range.
                            ixtadorPoint.Copy(ixtadorRectangle2.LowerLeftPoint.X, (ixtadorRectangle2.LowerLeftPoint.Y + ixtadorRectangle2.UpperRightPoint.Y) / 2f);
                        }
                        else if (ixtadorPoint5.EqualXY(referencePoint, num))
                        {
                            ixtadorPoint.Copy((ixtadorRectangle2.LowerLeftPoint.X + ixtadorRectangle2.UpperRightPoint.X) / 2f, ixtadorRectangle2.LowerLeftPoint.Y);
                        }
                        else if (ixtadorPoint6.EqualXY(referencePoint, num))
                        {
                            // Example: outer box (0,0)-(10,20) and OriginalShape box (2,3)-(8,15);
                            // a reference point at (10,10) matches the right-edge midpoint and
                            // maps to (8, (3+15)/2) = (8,9).
                            ixtadorPoint.Copy(ixtadorRectangle2.UpperRightPoint.X, (ixtadorRectangle2.LowerLeftPoint.Y + ixtadorRectangle2.UpperRightPoint.Y) / 2f);
                        }
                        else if (ixtadorPoint7.EqualXY(referencePoint, num))
                        {
                            ixtadorPoint.Copy((ixtadorRectangle2.LowerLeftPoint.X + ixtadorRectangle2.UpperRightPoint.X) / 2f, ixtadorRectangle2.UpperRightPoint.Y);
                        }
                    }
                }
                // When nothing matched, this still holds the reference point's coordinates.
                return ixtadorPoint;
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { leadInLeadOutShape, referencePoint, ixtadorPoint, num, ixtadorRectangle, ixtadorRectangle2, flag,
                    num3, num4, num5, ixtadorPoint2, ixtadorPoint3, ixtadorPoint4, ixtadorPoint5, ixtadorPoint6, ixtadorPoint7 });
                throw;
            }
        }

        /// <summary>
        /// Builds a new shape from ShapeFactory using LeadInLeadOutShape's type id, then fills it
        /// from the given shape with Copy. Unlike the other methods, the given shape is not cast
        /// here.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            try
            {
                var result = ShapeFactory.CreateShape(LeadInLeadOutShape.LeadInLeadOutShapeType);
                result.Copy(shape);
                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Moves only OriginalShape by (dx, dy). ResultedLeadInShape and ResultedLeadOutShape are
        /// not touched here, and a null OriginalShape makes the call do nothing.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                // The cast throws InvalidCastException when shape is not a LeadInLeadOutShape;
                // that exception reaches the catch block and is rethrown. The same holds for every
                // cast below.
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    leadInLeadOutShape.OriginalShape.Move(dx, dy);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, dx, dy, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Rotates OriginalShape by angle using its own one-argument Rotate; nothing happens when
        /// OriginalShape is null.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    leadInLeadOutShape.OriginalShape.Rotate(angle);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, angle, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// refPoint goes to OriginalShape unchanged. The four-argument Scale, by contrast, maps its
        /// reference point first.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    leadInLeadOutShape.OriginalShape.Rotate(angle, refPoint);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, angle, refPoint, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Uniform scaling applied to OriginalShape only; a null OriginalShape is skipped.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    leadInLeadOutShape.OriginalShape.Scale(scaleFactor);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, scaleFactor, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Separate X and Y factors applied to OriginalShape only; the lead shapes are left as they
        /// are.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    leadInLeadOutShape.OriginalShape.Scale(scaleX, scaleY);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, scaleX, scaleY, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Scales OriginalShape about a reference point that MapToOriginalShapePoint translates
        /// first. A corner or edge midpoint of the whole shape's box thus becomes the matching
        /// point of OriginalShape's box, and any other point is used as given.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            // Declared before the try so the catch block can pass the mapped point on as well.
            IxtadorPoint refPoint2 = default(IxtadorPoint);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    refPoint2 = MapToOriginalShapePoint(leadInLeadOutShape, refPoint);
                    leadInLeadOutShape.OriginalShape.Scale(scaleX, scaleY, refPoint2);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shape, scaleX, scaleY, refPoint, leadInLeadOutShape, refPoint2);
                throw;
            }
        }

        /// <summary>
        /// Forwards to the four-argument overload, so the reference point goes through the same
        /// mapping to OriginalShape's box.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary,
            IxtadorPoint refPoint)
        {
            try
            {
                Scale(shape, scaleX, scaleY, refPoint);
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, shape, scaleX, scaleY, shapeBoundary, refPoint);
                throw;
            }
        }

        /// <summary>
        /// Returns what OriginalShape.Transform returns, or null when OriginalShape is null; the
        /// lead-in and lead-out parts are not passed in.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                return leadInLeadOutShape.OriginalShape != null
                    ? leadInLeadOutShape.OriginalShape.Transform(a, b, c, d, xShift, yShift)
                    : null;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, a, b, c, d, xShift, yShift, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Returns the smallest of the distances from point to OriginalShape and to whichever of
        /// ResultedLeadInShape and ResultedLeadOutShape are set. OriginalShape is read without a
        /// null check, so it must be set before this is called.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            float num = default(float);
            float num2 = default(float);
            float num3 = default(float);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                num = leadInLeadOutShape.OriginalShape.ShortestDistanceFromPoint(point);
                if (leadInLeadOutShape.ResultedLeadInShape != null)
                {
                    num2 = leadInLeadOutShape.ResultedLeadInShape.ShortestDistanceFromPoint(point);
                    // The lead-in distance replaces the current one only when strictly smaller.
                    // Example: original 4.0 and lead-in 2.5 give 2.5, and a later lead-out of 2.5
                    // leaves it at 2.5.
                    num = ((!(num2 < num)) ? num : num2);
                }

                if (leadInLeadOutShape.ResultedLeadOutShape != null)
                {
                    num3 = leadInLeadOutShape.ResultedLeadOutShape.ShortestDistanceFromPoint(point);
                    // The lead-out part is compared against the minimum so far, which may already
                    // come from the lead-in part.
                    num = ((!(num3 < num)) ? num : num3);
                }

                return num;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shape, point, leadInLeadOutShape, num, num2, num3);
                throw;
            }
        }

        /// <summary>
        /// Classifies point against OriginalShape alone and reports Outside when there is no
        /// OriginalShape; the lead-in and lead-out shapes are not consulted.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                return leadInLeadOutShape.OriginalShape != null
                    ? leadInLeadOutShape.OriginalShape.WhereThePointIs(point)
                    : PointLocation.Outside;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, point, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// The box covers OriginalShape only and is computed by ShapeUtil from a one-element list.
        /// The lead-in and lead-out shapes do not enlarge it, although the distance and rectangle
        /// tests below do take them in.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.Boundary(list, shapeBoundary);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, shapeBoundary, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Height of OriginalShape's box alone, through the same one-element list; ShapeUtil's
        /// result is passed through unchanged.
        /// </summary>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryHeight(list, ref height);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, height, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Lower-left corner of OriginalShape's box is written into lowerLeftCorner by ShapeUtil;
        /// lead shapes are left out as in Boundary.
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryLowerLeftCorner(list, lowerLeftCorner);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, lowerLeftCorner, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Largest X of OriginalShape's box only, written through the ref parameter.
        /// </summary>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryMaximumX(list, ref maximumX);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, maximumX, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Largest Y of OriginalShape's box only, written through the ref parameter.
        /// </summary>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryMaximumY(list, ref maximumY);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, maximumY, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Smallest X of OriginalShape's box only, written through the ref parameter.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryMinimumX(list, ref minimumX);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, minimumX, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Smallest Y of OriginalShape's box only, written through the ref parameter.
        /// </summary>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryMinimumY(list, ref minimumY);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, minimumY, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Upper-right corner of OriginalShape's box is written into the given point by ShapeUtil.
        /// </summary>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint boundaryUpperRightCorner)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryUpperRightCorner(list, boundaryUpperRightCorner);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, boundaryUpperRightCorner, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Width of OriginalShape's box alone, through the same one-element list.
        /// </summary>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                var list = new List<IxtadorShape> { leadInLeadOutShape.OriginalShape };
                return ShapeUtil.BoundaryWidth(list, ref width);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, width, leadInLeadOutShape);
                throw;
            }
        }

        /// <summary>
        /// Returns the nearest of the closest points on OriginalShape, ResultedLeadInShape and
        /// ResultedLeadOutShape, checked in that order, and replaces the current pick only on a
        /// strictly smaller distance. OriginalShape is queried without a check, so it must be set.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            IxtadorPoint ixtadorPoint = default(IxtadorPoint);
            var num = default(float);
            IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
            float num2 = default(float);
            IxtadorPoint ixtadorPoint3 = default(IxtadorPoint);
            float num3 = default(float);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                ixtadorPoint = null;
                num = 3.4028235E+38f;
                ixtadorPoint = leadInLeadOutShape.OriginalShape.ClosestPointTo(point);
                // Math.Abs keeps the compared distance non-negative, whatever sign DistanceTo
                // returns.
                num = Math.Abs(ixtadorPoint.DistanceTo(point));
                if (leadInLeadOutShape.ResultedLeadInShape != null)
                {
                    ixtadorPoint2 = leadInLeadOutShape.ResultedLeadInShape.ClosestPointTo(point);
                    num2 = Math.Abs(ixtadorPoint2.DistanceTo(point));
                    // Example: the original point at distance 4, the lead-in at 2.5 and the
                    // lead-out at 2.5 give the lead-in point, because 2.5 < 2.5 is false for the
                    // lead-out.
                    if (num2 < num)
                    {
                        num = num2;
                        ixtadorPoint = ixtadorPoint2;
                    }
                }

                if (leadInLeadOutShape.ResultedLeadOutShape != null)
                {
                    ixtadorPoint3 = leadInLeadOutShape.ResultedLeadOutShape.ClosestPointTo(point);
                    num3 = Math.Abs(ixtadorPoint3.DistanceTo(point));
                    if (num3 < num)
                    {
                        num = num3;
                        ixtadorPoint = ixtadorPoint3;
                    }
                }

                // The returned point is the one supplied by whichever part won; no new point is
                // made here.
                return ixtadorPoint;
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, shape, point, leadInLeadOutShape, ixtadorPoint, num, ixtadorPoint2, num2,
                    ixtadorPoint3, num3);
                throw;
            }
        }

        /// <summary>
        /// True as soon as any part crosses or lies inside rect. Later parts are queried only while
        /// the result is still false, starting with OriginalShape, which must be set.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            var flag = default(bool);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                flag = leadInLeadOutShape.OriginalShape.CrossesOrInsideRectangle(rect);
                if (!flag && leadInLeadOutShape.ResultedLeadInShape != null)
                {
                    flag = leadInLeadOutShape.ResultedLeadInShape.CrossesOrInsideRectangle(rect);
                }

                // The lead-out part is checked only if neither OriginalShape nor the lead-in part
                // gave true.
                if (!flag)
                {
                    if (leadInLeadOutShape.ResultedLeadOutShape != null)
                    {
                        flag = leadInLeadOutShape.ResultedLeadOutShape.CrossesOrInsideRectangle(rect);
                    }
                }

                return flag;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, rect, leadInLeadOutShape, flag);
                throw;
            }
        }

        /// <summary>
        /// Same short-circuit OR over the three parts as CrossesOrInsideRectangle, calling
        /// CrossesRectangle on each and skipping lead parts that are null.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            var flag = default(bool);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                flag = leadInLeadOutShape.OriginalShape.CrossesRectangle(rect);
                if (!flag)
                {
                    if (leadInLeadOutShape.ResultedLeadInShape != null)
                    {
                        flag = leadInLeadOutShape.ResultedLeadInShape.CrossesRectangle(rect);
                    }
                }

                if (!flag)
                {
                    if (leadInLeadOutShape.ResultedLeadOutShape != null)
                    {
                        flag = leadInLeadOutShape.ResultedLeadOutShape.CrossesRectangle(rect);
                    }
                }

                return flag;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, rect, leadInLeadOutShape, flag);
                throw;
            }
        }

        /// <summary>
        /// Returns true when any one part lies inside rect on its own. It does not require the
        /// original and both lead shapes to be inside together.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            var flag = default(bool);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                flag = leadInLeadOutShape.OriginalShape.InsideRectangle(rect);
                if (!flag)
                {
                    if (leadInLeadOutShape.ResultedLeadInShape != null)
                    {
                        flag = leadInLeadOutShape.ResultedLeadInShape.InsideRectangle(rect);
                    }
                }

                if (!flag && leadInLeadOutShape.ResultedLeadOutShape != null)
                {
                    flag = leadInLeadOutShape.ResultedLeadOutShape.InsideRectangle(rect);
                }

                return flag;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, rect, leadInLeadOutShape, flag);
                throw;
            }
        }

        /// <summary>
        /// Point counts as on the shape if it lies on OriginalShape or on either lead shape that is
        /// set. Checks stop at the first true, and OriginalShape must be non-null because it is
        /// queried first without a check.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
            var flag = default(bool);
            try
            {
                leadInLeadOutShape = (LeadInLeadOutShape)shape;
                flag = leadInLeadOutShape.OriginalShape.IsPointOnTheShape(point);
                if (!flag)
                {
                    if (leadInLeadOutShape.ResultedLeadInShape != null)
                    {
                        flag = leadInLeadOutShape.ResultedLeadInShape.IsPointOnTheShape(point);
                    }
                }

                if (!flag && leadInLeadOutShape.ResultedLeadOutShape != null)
                {
                    flag = leadInLeadOutShape.ResultedLeadOutShape.IsPointOnTheShape(point);
                }

                return flag;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, point, leadInLeadOutShape, flag);
                throw;
            }
        }
    }
}
