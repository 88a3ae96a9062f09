/*
 * Implements the shape-manipulator operations for spirals. Clone, Move, Rotate and Scale change
 * the spiral's centre, angle, radii, pitch and winding flag in place, and the query methods only
 * read them. Most bounding and location queries go through ShapeBoundary, which uses an
 * axis-aligned square around the centre, with sides twice the outer radius, in place of the curve.
 * The rectangle tests try the outer and inner circles first with CrossesCircleInRectangle. They
 * then sample the curve x = cx + Pitch·t·cos(360·t + start), y = cy + direction·Pitch·t·sin(360·t
 * + start), where t is measured in pitch units and direction is -1 for clockwise. Most methods
 * cast the IxtadorShape argument to IxtadorSpiral, so callers must pass a spiral.
 */
using System;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Spiral Handling
    /// </summary>
    public class SpiralManipulator : IShapeManipulator
    {
        public SpiralManipulator()
        {
        }

        public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.Spiral;

        /// <summary>
        /// Builds the spiral's square bounding outline from CenterPoint and OuterRadius alone,
        /// ignoring inner radius, pitch and angle. For example, centre (10,5) and OuterRadius 3
        /// give the corners (7,2), (13,2), (13,8), (7,8).
        /// </summary>
        private static IxtadorPolyline ShapeBoundary(IxtadorSpiral shape)
        {
            // The polyline comes from ShapeFactory and is cast with as, and its four corners are
            // appended in the order (min,min), (max,min), (max,max), (min,max).
            IxtadorPolyline boundary = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
            float w;

            w = shape.OuterRadius;
            IxtadorPoint gp = new IxtadorPoint(shape.CenterPoint);
            boundary.Vertices.Add(new IxtadorPoint(gp.X - w, gp.Y - w));
            boundary.Vertices.Add(new IxtadorPoint(gp.X + w, gp.Y - w));
            boundary.Vertices.Add(new IxtadorPoint(gp.X + w, gp.Y + w));
            boundary.Vertices.Add(new IxtadorPoint(gp.X - w, gp.Y + w));
            boundary.IsClosed = false;
            return boundary;
        }

        /// <summary>
        /// Creates a new spiral through ShapeFactory and lets IxtadorSpiral.Copy fill it from the
        /// given shape, so the returned object is never the one passed in.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorSpiral clone = (IxtadorSpiral)ShapeFactory.CreateShape(IxtadorShapeType.Spiral);
            clone.Copy(shape);
            return clone;
        }

        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorSpiral sp = (IxtadorSpiral)shape;
            // Only the centre needs moving, because the radii, pitch and angle are all measured
            // from the centre.
            sp.CenterPoint.Move(dx, dy);
        }

        /// <summary>
        /// Turns the spiral's own Angle and also moves its centre by the same angle. The sum is not
        /// wrapped, so 350 plus 20 leaves Angle at 370.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            sp.Angle = sp.Angle + angle;
            sp.CenterPoint.Rotate(angle);
        }

        /// <summary>
        /// Same as the single-argument Rotate, except that the centre is turned about refPoint
        /// instead.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            sp.Angle = sp.Angle + angle;
            sp.CenterPoint.Rotate(angle, refPoint);
        }

        /// <summary>
        /// Radii and pitch are multiplied by the magnitude so they stay non-negative, while the
        /// centre gets the signed factor. With factor -2, radii 1 and 5 and pitch 0.5 become 2, 10
        /// and 1.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            sp.InnerRadius = sp.InnerRadius * Math.Abs(scaleFactor);
            sp.OuterRadius = sp.OuterRadius * Math.Abs(scaleFactor);
            sp.Pitch = sp.Pitch * Math.Abs(scaleFactor);
            sp.CenterPoint.Scale(scaleFactor);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            // Scales about the origin (0,0,0).
            Scale(shape, scaleX, scaleY, new IxtadorPoint(0, 0, 0));
        }

        /// <summary>
        /// Keeps the spiral circular. Negative factors are turned into an angle change and a
        /// winding flip, and then a single magnitude taken from scaleX is used for both axes.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            // Two negative factors amount to a half turn, so 180 is subtracted. C# % keeps the
            // sign of the dividend, so Angle 30 becomes -150, not 210.
            if (scaleX < 0 && scaleY < 0)
            {
                sp.Angle = sp.Angle - 180;
                sp.Angle = sp.Angle % 360;
            }
            else if (scaleX < 0)
            {
                // A single negative factor is a mirror image, which reverses the winding;
                // !sp.Clockwise == true evaluates to !sp.Clockwise. Angle 30 becomes 330, and
                // Angle 0 becomes 360 and then 0 after the modulo.
                sp.Clockwise = !sp.Clockwise == true;
                sp.Angle = 360 - sp.Angle;
                sp.Angle = sp.Angle % 360;
            }
            else if (scaleY < 0)
            {
                sp.Clockwise = !sp.Clockwise == true;
                sp.Angle = 360 - sp.Angle;
                sp.Angle = sp.Angle % 360;
            }
            // When one factor has magnitude 1 and the other does not, the other factor's value is
            // copied across. For example, scaleX 2 with scaleY -1 makes scaleY -2, and scaleX 1
            // with scaleY 3 makes scaleX 3.
            if (Math.Abs(scaleY) == 1)
            {
                if (Math.Abs(scaleX) != 1)
                {
                    scaleY = Math.Sign(scaleY) * scaleX;
                }
            }
            if (Math.Abs(scaleX) == 1)
            {
                if (Math.Abs(scaleY) != 1)
                {
                    scaleX = Math.Sign(scaleX) * scaleY;
                }
            }
            // From here on only scaleX is used. If neither factor had magnitude 1, scaleY has no
            // effect on the size.
            sp.InnerRadius = sp.InnerRadius * Math.Abs(scaleX);
            sp.OuterRadius = sp.OuterRadius * Math.Abs(scaleX);
            sp.Pitch = sp.Pitch * Math.Abs(scaleX);
            // The centre gets scaleX on both axes about refPoint, matching the uniform change of
            // the radii.
            sp.CenterPoint.Scale(scaleX, scaleX, refPoint);
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The supplied shapeBoundary is not used; only refPoint matters.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            return default(IxtadorShape);
        }

        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            return false;
        }

        /// <summary>
        /// Classifies the point against the bounding square, not the curve. With centre (10,5) and
        /// radius 3, the point (12,9) is tested against the square from y 2 to 8.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPolyline circlePolyline = ShapeBoundary(shape as IxtadorSpiral);
            return PolylineUtil.WhereThePointIs(circlePolyline, point);
        }

        /// <summary>
        /// Determine if a circle and rectangle cross over
        /// </summary>
        private static bool CrossesCircleInRectangle(IxtadorPoint circleCenter, float circleRadius, IxtadorRectangle rect)
        {
            // Tests each rectangle edge whose line lies within one radius of the centre. It solves
            // for where the circle meets that line and reports true when a meeting point falls
            // strictly inside the edge's span. A circle wholly inside the rectangle, or a
            // rectangle wholly inside the circle, meets no edge and gives false. The method
            // expects UpperLeft to hold the smaller X and Y.
            float trialAngle, xOnCircle, mirroredXOnCircle;
            if (Math.Abs(rect.UpperLeft.Y - circleCenter.Y) <= circleRadius)
            {
                // The ratio is clamped to [-1,1] so that float rounding at exactly one radius
                // cannot push Asin to NaN.
                trialAngle = (float)Math.Asin(Math.Min(Math.Max((rect.UpperLeft.Y - circleCenter.Y) / circleRadius, -1.0f), 1.0f));
                xOnCircle = circleCenter.X + circleRadius * (float)Math.Cos(trialAngle);
                // cos(π-θ) equals -cos θ, so the two x values are cx ± R·cos θ. For centre (0,0),
                // R 5 and edge y 3, θ = asin(0.6) and the crossings are x = 4 and x = -4.
                mirroredXOnCircle = circleCenter.X + circleRadius * (float)Math.Cos(Math.PI - trialAngle);
                // The comparisons are strict, so a crossing exactly at a rectangle corner is not
                // counted.
                if ((xOnCircle > rect.UpperLeft.X && xOnCircle < rect.LowerRight.X)
                || (mirroredXOnCircle > rect.UpperLeft.X && mirroredXOnCircle < rect.LowerRight.X))
                {
                    return true;
                }
            }
            if (Math.Abs(rect.LowerRight.Y - circleCenter.Y) <= circleRadius)
            {
                trialAngle = (float)Math.Asin(Math.Min(Math.Max((rect.LowerRight.Y - circleCenter.Y) / circleRadius, -1.0f), 1.0f));
                xOnCircle = circleCenter.X + circleRadius * (float)Math.Cos(trialAngle);
                mirroredXOnCircle = circleCenter.X + circleRadius * (float)Math.Cos(Math.PI - trialAngle);
                if ((xOnCircle > rect.UpperLeft.X && xOnCircle < rect.LowerRight.X)
                || (mirroredXOnCircle > rect.UpperLeft.X && mirroredXOnCircle < rect.LowerRight.X))
                {
                    return true;
                }
            }
            // Vertical edges work the same way with Acos. The crossings are cy ± R·sin θ, since
            // sin(-θ) equals -sin θ.
            float trialAngleFromCos, yOnCircle, mirroredYOnCircle;
            if (Math.Abs(rect.UpperLeft.X - circleCenter.X) <= circleRadius)
            {
                trialAngleFromCos = (float)Math.Acos(Math.Min(Math.Max((rect.UpperLeft.X - circleCenter.X) / circleRadius, -1.0f), 1.0f));
                yOnCircle = circleCenter.Y + circleRadius * (float)Math.Sin(trialAngleFromCos);
                mirroredYOnCircle = circleCenter.Y + circleRadius * (float)Math.Sin(-trialAngleFromCos);
                if ((yOnCircle > rect.UpperLeft.Y && yOnCircle < rect.LowerRight.Y)
                || (mirroredYOnCircle > rect.UpperLeft.Y && mirroredYOnCircle < rect.LowerRight.Y))
                {
                    return true;
                }
            }
            if (Math.Abs(rect.LowerRight.X - circleCenter.X) <= circleRadius)
            {
                trialAngleFromCos = (float)Math.Acos(Math.Min(Math.Max((rect.LowerRight.X - circleCenter.X) / circleRadius, -1.0f), 1.0f));
                yOnCircle = circleCenter.Y + circleRadius * (float)Math.Sin(trialAngleFromCos);
                mirroredYOnCircle = circleCenter.Y + circleRadius * (float)Math.Sin(-trialAngleFromCos);
                if ((yOnCircle > rect.UpperLeft.Y && yOnCircle < rect.LowerRight.Y)
                || (mirroredYOnCircle > rect.UpperLeft.Y && mirroredYOnCircle < rect.LowerRight.Y))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the outer and inner circles first, because any crossing by them already answers
        /// true. It then limits the curve parameter t to the range whose radius q·t can reach the
        /// rectangle, and walks the curve in small chords testing each one against the four edges.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;

            // OPTIMIZATION - check whether the outer or the inner circle of the spiral crosses the rectangle
            if (sp.OuterRadius > 0.000000001)
            {
                if (sp.OuterRadius > 0.000000001)
                {
                    if (CrossesCircleInRectangle(sp.CenterPoint, sp.OuterRadius, rect))
                    {
                        return true;
                    }
                }
            }
            if (sp.InnerRadius > 0.000000001)
            {
                if (sp.InnerRadius > 0.000000001)
                {
                    if (CrossesCircleInRectangle(sp.CenterPoint, sp.InnerRadius, rect))
                    {
                        return true;
                    }
                }
            }
            // Dividing by the pitch puts the radii into t-units, so r is the inner end and y the
            // outer end of the curve parameter.
            float q = sp.Pitch;
            float w = sp.Angle;
            float r = sp.InnerRadius / q;
            float y = sp.OuterRadius / q;

            float centerX, centerY;
            centerX = sp.CenterPoint.X;
            centerY = sp.CenterPoint.Y;
            int direction;
            if (sp.Clockwise)
            {
                direction = -1;
            }
            else
            {
                direction = 1;
            }
            float startX = sp.OuterRadius * (float)Math.Cos(w);
            // OuterRadius/q/y equals 1, so this is atan2(direction·sin w, cos w) - 360·y. At t = y
            // the curve point therefore lands at centre + OuterRadius·(cos w, sin w) for either
            // winding direction.
            float startingAngle = (float)(Math.Atan2(direction * sp.OuterRadius * (float)Math.Sin(w) / q / y, startX / q / y) - 360 * y);
            // The first corner is repeated at index 4, so pts[i] to pts[i+1] covers all four edges
            // without wrapping the index.
            IxtadorPoint[] pts = new IxtadorPoint[5];
            pts[0] = rect.UpperLeft;
            pts[1] = new IxtadorPoint(rect.LowerRight.X, rect.UpperLeft.Y);
            pts[2] = rect.LowerRight;
            pts[3] = new IxtadorPoint(rect.UpperLeft.X, rect.LowerRight.Y);
            pts[4] = rect.UpperLeft;

            // Compute the lower and upper limits of t-values for the centerline to fall within the rectangle
            float left = 0, right = y;
            // Beyond the farthest corner distance the curve lies outside the rectangle, and below
            // the nearest edge distance it cannot reach an edge. For example, with centre (0,0), q
            // 1, rectangle (2,2)-(4,4), r 0.5 and y 10, left becomes ceil(5.66) = 6 and right
            // becomes floor(2.83) = 2.
            for (int i = 0; i < 4; i++)
            {
                float farthest = Math.Max(sp.CenterPoint.Distance(pts[i]), sp.CenterPoint.Distance(pts[i + 1]));
                float nearest = sp.CenterPoint.DistanceToSegment(pts[i], pts[i + 1]);
                left = (float)Math.Max(left, Math.Ceiling(farthest / q));
                right = (float)Math.Min(right, Math.Floor(nearest / q));
            }
            // Keeps the walk inside the spiral's own t-range [r, y].
            left = Math.Min(left, y);
            right = Math.Max(right, r);

            // Now start the transverse from that start point towards the right end point
            float t1 = left;
            float outsideX1, outsideY1, outsideX2, outsideY2;
            outsideX1 = centerX + q * t1 * (float)Math.Cos(360 * t1 + startingAngle);
            outsideY1 = centerY + direction * q * t1 * (float)Math.Sin(360 * t1 + startingAngle);
            IxtadorPoint transversePoint = new IxtadorPoint();
            // minStepSize/q is always 0.01, so the step is acos(0.99)/360 ≈ 0.000393 divided by t.
            // At t = 6 that is about 0.0000655, so the step shrinks as the radius grows.
            float minStepSize = q / 100.0f;
            float minDegreeStepSize = (float)Math.Abs(Math.Acos(1.0f - minStepSize / q)) / 360.0f;
            float degreeStep;
            degreeStep = minDegreeStepSize / t1;
            // The first chord runs from t = left to one step below it.
            t1 -= degreeStep;
            // Walks the curve inward from left down to right, testing each chord against every
            // rectangle edge. The first crossing inside both segments returns true. Parallel
            // segments give None and are ignored, even if they overlap.
            while (t1 >= right)
            {
                outsideX2 = centerX + q * t1 * (float)Math.Cos(360 * t1 + startingAngle);
                outsideY2 = centerY + direction * q * t1 * (float)Math.Sin(360 * t1 + startingAngle);
                for (int i = 0; i < 4; i++)
                {
                    // The same transversePoint object is passed for every edge and every chord.
                    IntersectionTypes intersectionType = PointUtil.CheckLineIntersection(outsideX1, outsideY1, outsideX2, outsideY2, pts[i], pts[i + 1], transversePoint);
                    if (intersectionType == IntersectionTypes.Inner)
                    {
                        if (((int)IntersectionTypes.None & (int)intersectionType) == 0)
                        {
                            return true;
                        }
                    }
                }
                // The end of this chord becomes the start of the next one, so each curve point is
                // computed only once.
                outsideX1 = outsideX2;
                outsideY1 = outsideY2;
                degreeStep = minDegreeStepSize / t1;
                t1 -= degreeStep;
            }
            return false;
        }

        /// <summary>
        /// Tests whether the whole spiral lies in the rectangle. A zero outer radius reduces to a
        /// point test. A positive outer radius is judged by the square around the outer circle,
        /// using inclusive comparisons. Otherwise the curve is sampled from its outer end inward.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            float centerX = sp.CenterPoint.X;
            float centerY = sp.CenterPoint.Y;

            // OPTIMIZATION - a spiral without extent is only its reference point
            if (sp.OuterRadius == 0.0)
            {
                return rect.Inside(sp.CenterPoint);
            }

            if (sp.OuterRadius > 0.000000001)
            {
                // For example, centre (0,0) with radius 2 fits the rectangle (-2,-2)-(3,3),
                // because touching an edge still counts as inside.
                if (rect.UpperLeft.X <= centerX - sp.OuterRadius)
                {
                    if (rect.UpperLeft.Y <= centerY - sp.OuterRadius)
                    {
                        if (rect.LowerRight.X >= centerX + sp.OuterRadius)
                        {
                            if (rect.LowerRight.Y >= centerY + sp.OuterRadius)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            float r = sp.InnerRadius / sp.Pitch;
            float y = sp.OuterRadius / sp.Pitch;
            float w = sp.Angle;
            int direction;
            if (sp.Clockwise)
            {
                direction = -1;
            }
            else
            {
                direction = 1;
            }
            float startX = sp.OuterRadius * (float)Math.Cos(w);
            // This start angle is built the same way as in CrossesRectangle, so t = y is the outer
            // end at Angle w.
            float startingAngle = (float)(Math.Atan2(direction * sp.OuterRadius * (float)Math.Sin(w) / sp.Pitch / y, startX / sp.Pitch / y) - 360 * y);
            float t = y;
            // The walk covers at most 360 t-units inward from the outer end, and never goes below
            // the inner end r.
            float left = Math.Max(r, y - 360.0f);
            float minStepSize = sp.Pitch / 100.0f;
            float minDegreeStepSize = (float)Math.Abs(Math.Acos(1.0f - minStepSize / sp.Pitch)) / 360.0f;
            float degreeStep;
            degreeStep = minDegreeStepSize / t;
            while (t >= left)
            {
                float x1 = sp.CenterPoint.X + sp.Pitch * t * (float)Math.Cos(360 * t + startingAngle);
                float y1 = sp.CenterPoint.Y + direction * sp.Pitch * t * (float)Math.Sin(360 * t + startingAngle);
                // Returns false at the first sampled point that falls outside the rectangle.
                if (!rect.Contains(x1, y1))
                {
                    return false;
                }
                degreeStep = minDegreeStepSize / t;
                t -= degreeStep;
            }
            return true;

        }

        /// <summary>
        /// Treats the shape as a hit when its curve crosses the rectangle or lies wholly inside it,
        /// and runs the crossing test first.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;

            // OPTIMIZATION - make sure the surrounding rectangle is not just a point
            if (rect.Width > 0.0 || rect.Height > 0.0)
            {
                if (CrossesRectangle(sp, rect))
                {
                    return true;
                }

                if (InsideRectangle(sp, rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts with candidate distances to the outer and inner circles, or to the curve's end
        /// points when a radius is zero. It then samples curve points at t-values a whole number of
        /// 360 steps apart, near the point's own radius, and keeps the smallest distance.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // (float)1e99 overflows to positive infinity; the value is replaced at the
            // outer-radius step below in either branch.
            float rv = (float)1e99;
            IxtadorSpiral sp = shape as IxtadorSpiral;
            // A spiral that is not outward-winding uses the opposite winding sense.
            bool clockwise = sp.Outwards ? sp.Clockwise : sp.Clockwise == false;
            float rad;
            float distance = sp.CenterPoint.Distance(point);
            float angle = sp.CenterPoint.AngleTo(point);
            float xD0 = point.X - sp.CenterPoint.X;
            float yD0 = point.Y - sp.CenterPoint.Y;
            float A = sp.Pitch;
            float w = sp.Angle;
            float r = sp.InnerRadius / A;
            float y = sp.OuterRadius / A;
            int direction;
            if (clockwise)
            {
                direction = -1;
            }
            else
            {
                direction = 1;
            }
            float x0 = sp.OuterRadius * (float)Math.Cos(w);
            float y0 = direction * sp.OuterRadius * (float)Math.Sin(w);
            float a = (float)Math.Atan2(y0 / sp.OuterRadius, x0 / sp.OuterRadius);
            // The offset chooses which end of the curve sits at the start angle: t = r for outward
            // spirals and t = y otherwise.
            if (sp.Outwards)
            {
                a -= (float)(360 * r);
            }
            else
            {
                a -= (float)(360 * y);
            }
            if (sp.OuterRadius > 0)
            {
                rv = Math.Abs(distance - sp.OuterRadius);
            }
            else
            {
                rv = PointUtil.Distance(xD0, yD0, x0, y0);
            }
            if (sp.InnerRadius > 0)
            {
                rv = Math.Min(rv, Math.Abs(distance - sp.InnerRadius));
            }
            else
            {
                double x = A * r * Math.Cos(360 * r + a);
                double y2 = direction * A * r * Math.Sin(360 * r + a);
                rv = Math.Min(rv, PointUtil.Distance(xD0, yD0, (float)x, (float)y2));
            }
            // The angle difference is reduced modulo 360 and divided by 180π, so |rad| stays below
            // about 0.64.
            rad = (float)((direction * angle - a) % 360 / 180 / Math.PI);
            float grx = distance / A;
            // For example, with distance 50, pitch 10, r 1 and y 8, grx is 5, t1 is 1 and t2 is 8.
            // The loop samples t = 1 + rad, and the next step (361 + rad) already passes t2.
            float t1 = (float)Math.Floor(Math.Max(grx - 360.0f, r));
            float t2 = (float)Math.Ceiling(Math.Min(grx + 360.0f, y));
            for (float t = t1 + rad; t <= t2; t += 360.0f)
            {
                // Samples outside the spiral's own t-range [r, y] are skipped.
                if (r <= t && t <= y)
                {
                    double computedX2 = A * t * Math.Cos(360 * t + a);
                    double computedY = direction * A * t * Math.Sin(360 * t + a);
                    float trialDistance = PointUtil.Distance(xD0, yD0, (float)computedX2, (float)computedY);
                    if (rv > trialDistance)
                    {
                        rv = trialDistance;
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Picks the nearest point from GetSpiralPoints, sampled at a spacing of Pitch/100. Because
        /// the comparison is strict, the earliest of several equally close points wins. If there
        /// are no samples, a default IxtadorPoint is returned.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPoint rv = new IxtadorPoint();
            IxtadorPoint[] pts = (shape as IxtadorSpiral).GetSpiralPoints((shape as IxtadorSpiral).Pitch / 100);
            float d = (float)1e99;
            foreach (IxtadorPoint v in pts)
            {
                float trial = point.Distance(v);
                if (trial < d)
                {
                    d = trial;
                    rv = new IxtadorPoint(v);
                }
            }
            return rv;
        }

        /// <summary>
        /// Seeding from vertex 0 means the 1e99 start value only survives for an empty vertex list,
        /// and ShapeBoundary always supplies four vertices. With centre (10,5) and radius 3 this
        /// gives 7. The method returns true for every spiral.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            float res = (float)1e99;
            IxtadorPolyline boundary = ShapeBoundary(shape as IxtadorSpiral);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    res = boundary.Vertices[i].X;
                }
                else if (res > boundary.Vertices[i].X)
                {
                    res = boundary.Vertices[i].X;
                }
            }
            minimumX = res;
            return true;
        }

        /// <summary>
        /// Smallest Y of the bounding square, which is centre Y minus OuterRadius; centre (10,5)
        /// with radius 3 gives 2.
        /// </summary>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            float result = (float)1e99;
            IxtadorPolyline boundary = ShapeBoundary(shape as IxtadorSpiral);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    result = boundary.Vertices[i].Y;
                }
                else if (result > boundary.Vertices[i].Y)
                {
                    result = boundary.Vertices[i].Y;
                }
            }
            minimumY = result;
            return true;
        }

        /// <summary>
        /// Largest X of the bounding square, which is centre X plus OuterRadius; the same example
        /// gives 13.
        /// </summary>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            float result = (float)-1e99;
            IxtadorPolyline boundary = ShapeBoundary(shape as IxtadorSpiral);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    result = boundary.Vertices[i].X;
                }
                else if (result < boundary.Vertices[i].X)
                {
                    result = boundary.Vertices[i].X;
                }
            }
            maximumX = result;
            return true;
        }

        /// <summary>
        /// Largest Y of the bounding square; the same example gives 8.
        /// </summary>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            float result = (float)-1e99;
            IxtadorPolyline boundary = ShapeBoundary(shape as IxtadorSpiral);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    result = boundary.Vertices[i].Y;
                }
                else if (result < boundary.Vertices[i].Y)
                {
                    result = boundary.Vertices[i].Y;
                }
            }
            maximumY = result;
            return true;
        }

        /// <summary>
        /// Writes the result into the caller's point instead of returning a new one. Centre (10,5)
        /// with radius 3 gives (7,2).
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            float minimumX = (float)1e99;
            float minimumY = (float)1e99;
            IxtadorPolyline boundary = ShapeBoundary(sp);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    minimumX = boundary.Vertices[i].X;
                    minimumY = boundary.Vertices[i].Y;
                }
                if (minimumY > boundary.Vertices[i].Y)
                {
                    minimumY = boundary.Vertices[i].Y;
                }
                if (minimumX > boundary.Vertices[i].X)
                {
                    minimumX = boundary.Vertices[i].X;
                }
            }
            lowerLeftCorner.X = minimumX;
            lowerLeftCorner.Y = minimumY;
            return true;
        }

        /// <summary>
        /// Also writes into the caller's point; the same example gives (13,8).
        /// </summary>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            float maximumX = (float)-1e99;
            float maximumY = (float)-1e99;
            IxtadorPolyline boundary = ShapeBoundary(sp);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    maximumY = boundary.Vertices[i].Y;
                    maximumX = boundary.Vertices[i].X;
                }
                if (maximumY < boundary.Vertices[i].Y)
                {
                    maximumY = boundary.Vertices[i].Y;
                }
                if (maximumX < boundary.Vertices[i].X)
                {
                    maximumX = boundary.Vertices[i].X;
                }
            }
            upperRightCorner.X = maximumX;
            upperRightCorner.Y = maximumY;
            return true;
        }

        /// <summary>
        /// Fills the rectangle with UpperLeft as the minimum corner and LowerRight as the maximum
        /// corner. This matches how CrossesCircleInRectangle and InsideRectangle read the
        /// rectangle, with UpperLeft().Y as the smaller Y.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            float gmnX = (float)1e99;
            float gmnY = (float)1e99;
            float gmxX = (float)-1e99;
            float gmxY = (float)1e99;
            // The four trackers are seeded from the first square vertex and then updated vertex by
            // vertex. The results go straight into the caller's rectangle corners.
            IxtadorPolyline boundary = ShapeBoundary(sp);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    gmxY = boundary.Vertices[i].Y;
                    gmxX = boundary.Vertices[i].X;
                    gmnX = boundary.Vertices[i].X;
                    gmnY = boundary.Vertices[i].Y;
                }
                if (gmxY < boundary.Vertices[i].Y)
                {
                    gmxY = boundary.Vertices[i].Y;
                }
                if (gmnY > boundary.Vertices[i].Y)
                {
                    gmnY = boundary.Vertices[i].Y;
                }
                if (gmxX < boundary.Vertices[i].X)
                {
                    gmxX = boundary.Vertices[i].X;
                }
                if (gmnX > boundary.Vertices[i].X)
                {
                    gmxX = boundary.Vertices[i].X;
                }
            }
            shapeBoundary.UpperLeft.X = gmnX;
            shapeBoundary.UpperLeft.Y = gmnY;
            shapeBoundary.LowerRight.X = gmxX;
            shapeBoundary.LowerRight.Y = gmxY;
            return true;
        }

        /// <summary>
        /// Makes one pass over the four square corners and returns the difference between the two X
        /// trackers through the ref parameter. The method returns true for every spiral.
        /// </summary>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            float mnX = (float)1e99;
            float mxX = (float)-1e99;
            IxtadorPolyline boundary = ShapeBoundary(sp);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    mxX = boundary.Vertices[i].X;
                    mnX = boundary.Vertices[i].X;
                }
                if (mxX < boundary.Vertices[i].X)
                {
                    mxX = boundary.Vertices[i].X;
                }
                if (mnX > boundary.Vertices[i].X)
                {
                    mxX = boundary.Vertices[i].X;
                }
            }
            width = mxX - mnX;
            return true;
        }

        /// <summary>
        /// Height is the largest minus the smallest square Y. With radius 3 that is 8 - 2 = 6,
        /// twice OuterRadius.
        /// </summary>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorSpiral sp = shape as IxtadorSpiral;
            float mnY = (float)1e99;
            float mxY = (float)-1e99;
            IxtadorPolyline boundary = ShapeBoundary(sp);
            for (int i = 0; i < boundary.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    mxY = boundary.Vertices[i].Y;
                    mnY = boundary.Vertices[i].Y;
                }
                if (mxY < boundary.Vertices[i].Y)
                {
                    mxY = boundary.Vertices[i].Y;
                }
                if (mnY > boundary.Vertices[i].Y)
                {
                    mnY = boundary.Vertices[i].Y;
                }
            }
            height = mxY - mnY;
            return true;
        }
    }
}
