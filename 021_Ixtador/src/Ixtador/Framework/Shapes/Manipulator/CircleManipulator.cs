using System;
using System.Collections.Generic;

using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    ///
    /// <summary>
    /// Circle
    /// </summary>
    ///
    [Serializable]
    public sealed partial class CircleManipulator : IShapeManipulator
    {
        ///
        /// <summary>
        /// Constructor
        /// </summary>
        ///
        public CircleManipulator()
        {
        }

        ///
        /// <summary>
        /// Clones a shape
        /// </summary>
        ///
        /// <param name="shape">the shape to clone</param>
        ///
        /// <returns>a new shape instance cloned from the given shape</returns>
        ///
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape newShape = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            newShape.Copy(shape);
            return newShape;
        }

        ///
        /// <summary>
        /// Moves a shape by a displacement
        /// </summary>
        ///
        /// <param name="shape">the shape to move</param>
        /// <param name="dx">displacement in the x direction</param>
        /// <param name="dy">displacement in the y direction</param>
        ///
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            ((IxtadorEllipticalArc)shape).Center.Move(dx, dy);
        }

        ///
        /// <summary>
        /// Rotate a shape by a rotation angle
        /// </summary>
        ///
        /// <param name="shape">the shape to rotate</param>
        /// <param name="angle">the rotation angle</param>
        ///
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            ellipticalArc.Center.Rotate(angle);
            ellipticalArc.XRotation = ellipticalArc.XRotation + angle;
        }

        ///
        /// <summary>
        /// Rotate a shape by a rotation angle
        /// </summary>
        ///
        /// <param name="shape">the shape to rotate</param>
        /// <param name="angle">the rotation angle</param>
        /// <param name="refPoint">the rotation reference point</param>
        ///
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            ellipticalArc.Center.Rotate(angle, refPoint);
            ellipticalArc.XRotation = ellipticalArc.XRotation + angle;
        }

        ///
        /// <summary>
        /// Scales a shape in the x and y directions by a scale factor
        /// </summary>
        ///
        /// <param name="shape">the shape to scale</param>
        /// <param name="scaleFactor">the scale factor</param>
        ///
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            Scale(shape, scaleFactor, scaleFactor);
        }

        ///
        /// <summary>
        /// Scales a shape in the x and y directions by a scale factor
        /// </summary>
        ///
        /// <param name="shape">the shape to scale</param>
        /// <param name="scaleX">the scale factor in the x direction</param>
        /// <param name="scaleY">the scale factor in the y direction</param>
        ///
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            double semiMajorAxis = ellipticalArc.SemiMajorAxis;
            double semiMinorAxis = semiMajorAxis * ellipticalArc.AxisRatio;
            double xRotation = ellipticalArc.XRotation;
            // The new axes come from the image of the ellipse under a non-uniform scale: parameter
            // is the eccentric angle where the scaled radius vector is extremal, found from
            // tan(2t) = numerator / denominator.
            double cosTerm = semiMinorAxis * semiMinorAxis - (semiMinorAxis * semiMinorAxis + semiMajorAxis * semiMajorAxis) * Math.Pow(Math.Cos(xRotation), 2.0);
            double sinTerm = semiMinorAxis * semiMinorAxis - (semiMinorAxis * semiMinorAxis + semiMajorAxis * semiMajorAxis) * Math.Pow(Math.Sin(xRotation), 2.0);
            double numerator = semiMajorAxis * semiMinorAxis * Math.Sin(2.0 * xRotation) * (Math.Pow(scaleX, 2.0) - Math.Pow(scaleY, 2.0));
            double denominator = cosTerm * Math.Pow(scaleX, 2.0) + sinTerm * Math.Pow(scaleY, 2.0);
            // When both terms are zero (e.g. scaleX equals scaleY in magnitude and the shape is a
            // circle) Atan would get 0/0, so the parameter is forced to 0.
            double parameter = (numerator == 0.0 && denominator == 0.0) ? 0.0 : (Math.Atan(numerator / denominator) / 2.0);
            // The point at the found parameter, scaled, gives the new major axis vector; the point
            // a quarter turn later gives the new minor axis vector. Example: a circle of radius 2
            // with scaleX 3, scaleY 1 and xRotation 0 gives parameter 0, major vector (6, 0) and
            // minor length 2.
            double majorX = (semiMajorAxis * Math.Cos(parameter) * Math.Cos(xRotation) - semiMinorAxis * Math.Sin(parameter) * Math.Sin(xRotation)) * scaleX;
            double majorY = (semiMajorAxis * Math.Cos(parameter) * Math.Sin(xRotation) + semiMinorAxis * Math.Sin(parameter) * Math.Cos(xRotation)) * scaleY;
            double newSemiMajorAxis = Math.Sqrt(majorX * majorX + majorY * majorY);
            double minorX = (semiMajorAxis * Math.Cos(parameter + (Math.PI / 2)) * Math.Cos(xRotation) - semiMinorAxis * Math.Sin(parameter + (Math.PI / 2)) * Math.Sin(xRotation)) * scaleX;
            double minorY = (semiMajorAxis * Math.Cos(parameter + (Math.PI / 2)) * Math.Sin(xRotation) + semiMinorAxis * Math.Sin(parameter + (Math.PI / 2)) * Math.Cos(xRotation)) * scaleY;
            double newSemiMinorAxis = Math.Sqrt(minorX * minorX + minorY * minorY);
            // Only the center is moved by the scale; the radii are set from the values computed
            // above.
            ellipticalArc.Center.Scale(scaleX, scaleY);
            // The ratio is taken before SemiMajorAxis is overwritten; a zero new major axis (scale
            // factor 0) makes this a division by zero.
            ellipticalArc.AxisRatio = (float)(newSemiMinorAxis / newSemiMajorAxis);
            // rotationChange must be read before XRotation is overwritten on the next line,
            // because it is the difference from the old rotation.
            float rotationChange = (float)Math.Atan2(majorY, majorX) - ellipticalArc.XRotation;
            ellipticalArc.XRotation = (float)Math.Atan2(majorY, majorX);
            ellipticalArc.SemiMajorAxis = (float)newSemiMajorAxis;
            // With unequal magnitudes the shape is no longer handled by this manipulator and is
            // switched to the polyline manipulator. With equal magnitudes the rotation is restored
            // and the change is moved onto StartAngle instead, so a mirror (e.g. scaleX -1) shifts
            // where the arc starts rather than turning the axes.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
            {
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
            }
            else
            {
                ellipticalArc.XRotation = ellipticalArc.XRotation - rotationChange;
                ellipticalArc.StartAngle = ellipticalArc.StartAngle + rotationChange;
            }
        }

        ///
        /// <summary>
        /// Scales a shape in the x and y directions by a scale factor, taking a scale reference point as a reference
        /// </summary>
        ///
        /// <param name="shape">the shape to scale</param>
        /// <param name="scaleX">the scale factor in the x direction</param>
        /// <param name="scaleY">the scale factor in the y direction</param>
        /// <param name="refPoint">the scale reference point</param>
        ///
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            double semiMajorAxis = ellipticalArc.SemiMajorAxis;
            double semiMinorAxis = semiMajorAxis * ellipticalArc.AxisRatio;
            double xRotation = ellipticalArc.XRotation;
            double cosTerm = semiMinorAxis * semiMinorAxis - (semiMinorAxis * semiMinorAxis + semiMajorAxis * semiMajorAxis) * Math.Pow(Math.Cos(xRotation), 2.0);
            double sinTerm = semiMinorAxis * semiMinorAxis - (semiMinorAxis * semiMinorAxis + semiMajorAxis * semiMajorAxis) * Math.Pow(Math.Sin(xRotation), 2.0);
            double numerator = semiMajorAxis * semiMinorAxis * Math.Sin(2.0 * xRotation) * (Math.Pow(scaleX, 2.0) - Math.Pow(scaleY, 2.0));
            double denominator = cosTerm * Math.Pow(scaleX, 2.0) + sinTerm * Math.Pow(scaleY, 2.0);
            // Same axis computation as the two-factor Scale; only the center scaling about
            // refPoint differs.
            double parameter = (numerator == 0.0 && denominator == 0.0) ? 0.0 : (Math.Atan(numerator / denominator) / 2.0);
            double majorX = (semiMajorAxis * Math.Cos(parameter) * Math.Cos(xRotation) - semiMinorAxis * Math.Sin(parameter) * Math.Sin(xRotation)) * scaleX;
            double majorY = (semiMajorAxis * Math.Cos(parameter) * Math.Sin(xRotation) + semiMinorAxis * Math.Sin(parameter) * Math.Cos(xRotation)) * scaleY;
            double newSemiMajorAxis = Math.Sqrt(majorX * majorX + majorY * majorY);
            double minorX = (semiMajorAxis * Math.Cos(parameter + (Math.PI / 2)) * Math.Cos(xRotation) - semiMinorAxis * Math.Sin(parameter + (Math.PI / 2)) * Math.Sin(xRotation)) * scaleX;
            double minorY = (semiMajorAxis * Math.Cos(parameter + (Math.PI / 2)) * Math.Sin(xRotation) + semiMinorAxis * Math.Sin(parameter + (Math.PI / 2)) * Math.Cos(xRotation)) * scaleY;
            double newSemiMinorAxis = Math.Sqrt(minorX * minorX + minorY * minorY);
            ellipticalArc.Center.Scale(scaleX, scaleY, refPoint);
            ellipticalArc.AxisRatio = (float)(newSemiMinorAxis / newSemiMajorAxis);
            // Read before XRotation is overwritten, as in the two-factor Scale.
            float rotationChange = (float)Math.Atan2(majorY, majorX) - ellipticalArc.XRotation;
            ellipticalArc.XRotation = (float)Math.Atan2(majorY, majorX);
            ellipticalArc.SemiMajorAxis = (float)newSemiMajorAxis;
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
            {
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
            }
            else
            {
                ellipticalArc.XRotation = ellipticalArc.XRotation - rotationChange;
                ellipticalArc.StartAngle = ellipticalArc.StartAngle + rotationChange;
            }
        }

        ///
        /// <summary>
        /// Scales a shape in the x and y directions by a scale factor, taking a scale reference point as a reference
        /// </summary>
        ///
        /// <param name="shape">the shape to scale</param>
        /// <param name="scaleX">the scale factor in the x direction</param>
        /// <param name="scaleY">the scale factor in the y direction</param>
        /// <param name="shapeBoundary">the shape boundary</param>
        /// <param name="refPoint">the scale reference point</param>
        ///
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The boundary argument is not used; scaling depends only on refPoint.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Applies the affine map x' = a x + b y + xShift style transform by sampling the arc into
        /// points, transforming them and refitting an arc. Returns a new shape, either an arc or a
        /// polyline, and leaves the given shape unchanged unless explode shares its points.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;

            List<IxtadorPoint> polylineList = new List<IxtadorPoint>();

            // Sample spacing is half the major radius, so the number of points scales with the
            // arc; a zero radius would give zero spacing, hence the 0.5 fallback.
            float pointSpacingIncrement = ellipticalArc.SemiMajorAxis * 0.5f;
            pointSpacingIncrement = pointSpacingIncrement == 0.0f ? 0.5f : pointSpacingIncrement;

            ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(ellipticalArc, ExplodeOption.AllPoints, false, pointSpacingIncrement);
            // Only the points of the last exploded polyline are kept; if explode returns none, the
            // list stays empty and an empty polyline is returned.
            for (int i = 0; i < explodeResult.ResultShapes.Count; i++)
            {
                polylineList = ((IxtadorPolyline)explodeResult.ResultShapes[i]).Points;
            }

            for (int i = 0; i < polylineList.Count; i++)
            {
                polylineList[i].Transform(a, b, c, d, xShift, yShift);
            }

            // The fit takes its direction from the middle point and is told whether the sweep
            // passes π.
            // An arc fit needs at least three points; fewer, or a failed fit, fall back to a
            // polyline through the transformed points.
            if (polylineList.Count >= 3)
            {
                IxtadorEllipticalArc result = ShapeOptimizer.ArcFromPolylineArray(polylineList, Math.Abs(ellipticalArc.SweepAngle) > Math.PI, IxtadorManipulatorType.CircularArc);
                if (result != null)
                {
                    result.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                    return result;
                }
                else
                {
                    IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    polyline.Points = polylineList;
                    return polyline;
                }
            }
            else
            {
                IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                polyline.Points = polylineList;
                return polyline;
            }
        }

        ///
        /// <summary>
        /// returns true if a point is on the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="point">the point</param>
        ///
        /// <returns>true if a point is on the shape boundary</returns>
        ///
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            // Treats the shape as a circle of radius SemiMajorAxis; AxisRatio, start and sweep
            // angles are ignored here. The tolerance is an absolute 0.002 in drawing units.
            if (Math.Abs(ellipticalArc.Center.Distance(point) - ellipticalArc.SemiMajorAxis) <= 0.002)
            {
                return true;
            }

            return false;
        }

        ///
        /// <summary>
        /// returns the location of the point with reference to the shape
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="point">the point</param>
        ///
        /// <returns>the point location PointLocation.OnTheShape, PointLocation.Inside, PointLocation.Outside</returns>
        ///
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            float distance = ellipticalArc.Center.Distance(point);
            // Same circle test and tolerance as IsPointOnTheShape; points within the band count as
            // on the shape before the inside test is tried.
            if (Math.Abs(distance - ellipticalArc.SemiMajorAxis) <= 0.002)
            {
                return PointLocation.OnTheShape;
            }
            else if (distance < ellipticalArc.SemiMajorAxis)
            {
                return PointLocation.Inside;
            }

            return PointLocation.Outside;
        }

        /// <summary>
        /// Solves rMinor^2 (ox + t dx)^2 + rMajor^2 (oy + t dy)^2 = rMajor^2 rMinor^2 for t, i.e.
        /// where the segment meets the axis-aligned ellipse. Callers must already have rotated the
        /// segment into the ellipse's frame.
        /// </summary>
        private static bool SegmentCrossesArc(float rMajor, float rMinor, IxtadorPoint center, float startAngle, float sweepAngle, IxtadorPoint point1, IxtadorPoint point2)
        {
            bool result = false;

            double dx = point2.X - point1.X;
            double dy = point2.Y - point1.Y;
            double offsetX = point1.X - center.X;
            double offsetY = point1.Y - center.Y;
            double quadratic = (rMinor * rMinor * dx * dx) + (rMajor * rMajor * dy * dy);
            double linear = (rMinor * rMinor * 2.0f * dx * offsetX) + (rMajor * rMajor * 2.0f * dy * offsetY);
            double constant = (rMinor * rMinor * offsetX * offsetX) + (rMajor * rMajor * offsetY * offsetY) - (rMajor * rMajor * rMinor * rMinor);
            // The coefficients are narrowed to float for the solver, losing some precision on
            // large coordinates.
            float[] coefficients = new float[3]
            {
                (float)quadratic,
                (float)linear,
                (float)constant
            };

            // When both leading coefficients are zero the segment has zero length and there is no
            // equation in t to solve.
            if ((quadratic != 0) || (linear != 0))
            {
                ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
                for (int i = 0; i < roots.Length; i++)
                {
                    // Only real roots are kept.
                    if (roots[i].ImaginaryNumber == 0)
                    {
                        float segmentParameter = (float)roots[i].RealNumber;
                        // Roots outside 0..1 lie on the line beyond the segment's end points.
                        if ((segmentParameter >= 0.0f) && (segmentParameter <= 1.0f))
                        {
                            // Dividing by the radii maps the hit point to the eccentric angle,
                            // which is what the sweep test compares against start and sweep
                            // angles.
                            double cosine = ((segmentParameter * dx) + offsetX) / rMajor;
                            double sine = (segmentParameter * dy) + offsetY;
                            if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2(sine / rMinor, cosine), startAngle, sweepAngle))
                            {
                                result = true;
                            }
                        }
                    }

                }
            }
            return result;
        }

        ///
        /// <summary>
        /// returns true if a shape crosses a rectangular border
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="rect">the rectangular border</param>
        ///
        /// <returns>true if the shape crosses the rectangular border</returns>
        ///
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            float rMajor = ellipticalArc.SemiMajorAxis;
            float rMinor = ellipticalArc.SemiMajorAxis * ellipticalArc.AxisRatio;
            IxtadorPoint center = ellipticalArc.Center;
            float xRotation = ellipticalArc.XRotation;
            float startAngle = ellipticalArc.StartAngle;
            float sweepAngle = ellipticalArc.SweepAngle;

            float left = rect.LowerLeftCorner.X;
            float bottom = rect.LowerLeftCorner.Y;
            float right = rect.UpperRightCorner.X;
            float top = rect.UpperRightCorner.Y;

            IxtadorPoint lowerLeft = new IxtadorPoint(left, bottom);
            IxtadorPoint upperLeft = new IxtadorPoint(left, top);
            IxtadorPoint upperRight = new IxtadorPoint(right, top);
            IxtadorPoint lowerRight = new IxtadorPoint(right, bottom);

            // The rectangle corners are rotated by -xRotation about the center so the ellipse can
            // be treated as axis-aligned in SegmentCrossesArc.
            lowerLeft.Rotate(-xRotation, center);
            upperLeft.Rotate(-xRotation, center);
            upperRight.Rotate(-xRotation, center);
            lowerRight.Rotate(-xRotation, center);

            // Each of the four edges is tested in turn; the first crossing found returns true. An
            // arc fully inside or fully outside crosses no edge and returns false.
            if (SegmentCrossesArc(rMajor, rMinor, center, startAngle, sweepAngle, lowerLeft, upperLeft))
            {
                return true;
            }
            if (SegmentCrossesArc(rMajor, rMinor, center, startAngle, sweepAngle, upperLeft, upperRight))
            {
                return true;
            }
            if (SegmentCrossesArc(rMajor, rMinor, center, startAngle, sweepAngle, upperRight, lowerRight))
            {
                return true;
            }
            if (SegmentCrossesArc(rMajor, rMinor, center, startAngle, sweepAngle, lowerRight, lowerLeft))
            {
                return true;
            }
            return false;
        }

        ///
        /// <summary>
        /// returns true if a shape is inside a rectangular border
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="rect">the rectangular border</param>
        ///
        /// <returns>true if the shape is inside the rectangular border</returns>
        ///
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            IxtadorRectangle shapeBoundary = new IxtadorRectangle();
            // Uses the circular boundary of radius SemiMajorAxis, so the test is conservative for
            // ellipses and partial arcs.
            ellipticalArc.Boundary(shapeBoundary);
            // All eight comparisons reduce to both boundary corners lying within rect, edges
            // included; rect is assumed to have its lower left corner below and left of its upper
            // right.
            if (shapeBoundary.LowerLeftCorner.X >= rect.LowerLeftCorner.X)
            {
                if (shapeBoundary.LowerLeftCorner.X <= rect.UpperRightCorner.X)
                {
                    if (shapeBoundary.LowerLeftCorner.Y >= rect.LowerLeftCorner.Y)
                    {
                        if (shapeBoundary.LowerLeftCorner.Y <= rect.UpperRightCorner.Y)
                        {
                            if (shapeBoundary.UpperRightCorner.X >= rect.LowerLeftCorner.X)
                            {
                                if (shapeBoundary.UpperRightCorner.X <= rect.UpperRightCorner.X)
                                {
                                    if (shapeBoundary.UpperRightCorner.Y >= rect.LowerLeftCorner.Y)
                                    {
                                        if (shapeBoundary.UpperRightCorner.Y <= rect.UpperRightCorner.Y)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        ///
        /// <summary>
        /// returns true if a shape is either crossing or inside a rectangular border
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="rect">the rectangle</param>
        ///
        /// <returns>true if the shape is either crossing or inside the rectangular border</returns>
        ///
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            bool result = false;
            // Crossing is tested first; the containment test only runs when no edge is crossed.
            if (ellipticalArc.CrossesRectangle(rect))
            {
                result = true;
            }
            else if (ellipticalArc.InsideRectangle(rect))
            {
                result = true;
            }
            return result;
        }

        ///
        /// <summary>
        /// returns the shortest distance between a point and the boundary of the shape
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="point">the point</param>
        ///
        /// <returns>the shortest distance between a point and he shape boundary</returns>
        ///
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            // Distance to the full circle of radius SemiMajorAxis; the arc's ends and AxisRatio
            // are not considered. Example: center (0,0), radius 5, point (3,4) gives 0.
            return (float)Math.Abs(ellipticalArc.Center.Distance(point) - ellipticalArc.SemiMajorAxis);
        }

        ///
        /// <summary>
        /// returns the closest point on the shape's boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="point">the point</param>
        ///
        /// <returns>the closest point on the shape's boundary</returns>
        ///
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            // The point is projected radially onto the circle; if the point equals the center,
            // Atan2(0,0) is 0 and the result is center plus (radius, 0).
            double angle = Math.Atan2(point.Y - ellipticalArc.Center.Y, point.X - ellipticalArc.Center.X);
            return new IxtadorPoint
                (
                (float)(ellipticalArc.Center.X + (ellipticalArc.SemiMajorAxis * Math.Cos(angle))),
                (float)(ellipticalArc.Center.Y + (ellipticalArc.SemiMajorAxis * Math.Sin(angle)))
                );
        }

        ///
        /// <summary>
        /// returns the x value of the minimum x of the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="minimumX">the x value of the minimum x of the shape boundary</param>
        ///
        /// <returns>true if a minimum x is found on the shape boundary</returns>
        ///
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            // All boundary values below use a full circle of radius SemiMajorAxis around the
            // center, regardless of rotation, axis ratio or sweep.
            minimumX = ellipticalArc.Center.X - ellipticalArc.SemiMajorAxis;
            return true;
        }

        ///
        /// <summary>
        /// returns the y value of the minimum y of the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="minimumY">the y value of the minimum y of the shape boundary</param>
        ///
        /// <returns>true if a minimum y is found on the shape boundary</returns>
        ///
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            minimumY = ellipticalArc.Center.Y - ellipticalArc.SemiMajorAxis;
            return true;
        }

        ///
        /// <summary>
        /// returns the x value of the maximum x of the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="maximumX">the x value of the maximum x of the shape boundary</param>
        ///
        /// <returns>true if a maximum x is found on the shape boundary</returns>
        ///
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            maximumX = ellipticalArc.Center.X + ellipticalArc.SemiMajorAxis;
            return true;
        }

        ///
        /// <summary>
        /// returns the y value of the maximum y of the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="maximumY">the y value of the maximum y of the shape boundary</param>
        ///
        /// <returns>true if a maximum y is found on the shape boundary</returns>
        ///
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            maximumY = ellipticalArc.Center.Y + ellipticalArc.SemiMajorAxis;
            return true;
        }

        ///
        /// <summary>
        /// returns the lower left corner the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="lowerLeftCorner">the lower left corner of the shape boundary</param>
        ///
        /// <returns>true if the lower left corner is found</returns>
        ///
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            lowerLeftCorner.Set(ellipticalArc.Center.X - ellipticalArc.SemiMajorAxis, ellipticalArc.Center.Y - ellipticalArc.SemiMajorAxis);
            return true;
        }

        ///
        /// <summary>
        /// returns the upper right corner the shape boundary
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="upperRightCorner">the upper right corner of the shape boundary</param>
        ///
        /// <returns>true if the upper right corner is found</returns>
        ///
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            upperRightCorner.Set(ellipticalArc.Center.X + ellipticalArc.SemiMajorAxis, ellipticalArc.Center.Y + ellipticalArc.SemiMajorAxis);
            return true;
        }

        ///
        /// <summary>
        /// returns the rectangular boundary of the shape
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="shapeBoundary">the rectangular boundary</param>
        ///
        /// <returns>true if the shape boundary is found</returns>
        ///
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            shapeBoundary.LowerLeftCorner.Set(ellipticalArc.Center.X - ellipticalArc.SemiMajorAxis, ellipticalArc.Center.Y - ellipticalArc.SemiMajorAxis);
            shapeBoundary.UpperRightCorner.Set(ellipticalArc.Center.X + ellipticalArc.SemiMajorAxis, ellipticalArc.Center.Y + ellipticalArc.SemiMajorAxis);
            return true;
        }

        ///
        /// <summary>
        /// returns the width of the shape
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="width">the width of the shape</param>
        ///
        /// <returns>true if the width is returned</returns>
        ///
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            // Width and height are both the circle diameter. Example: SemiMajorAxis 2.5 gives 5.
            width = 2f * ellipticalArc.SemiMajorAxis;
            return true;
        }

        ///
        /// <summary>
        /// returns the height of the shape
        /// </summary>
        ///
        /// <param name="shape">the shape</param>
        /// <param name="height">the height of the shape</param>
        ///
        /// <returns>true if the height is returned</returns>
        ///
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
            height = 2f * ellipticalArc.SemiMajorAxis;
            return true;
        }

        ///
        /// <summary>
        /// gets the manipulator type
        /// </summary>
        ///
        public IxtadorManipulatorType ManipulatorType
        {
            get
            {
                return IxtadorManipulatorType.Circle;
            }
        }
    }
}
