/*
 * Performs geometry on elliptical arcs for the shape framework: moving, rotating, scaling and
 * affine transforming an arc, locating a point relative to it, testing it against a rectangle,
 * measuring distance and nearest point, and computing its bounding box. Most public methods cast
 * the incoming shape to IxtadorEllipticalArc and read Center, MaximumRadius, MaxRadToMin,
 * ArcRotation, ArcCenterToStartPoint and ArcCenterToEndPoint, where the second radius is
 * MaximumRadius times MaxRadToMin and ArcCenterToEndPoint is added to the start angle as a sweep.
 * Point queries first carry the point into the ellipse's own frame, centered at the origin with
 * the major axis along x, and solve polynomials there through MathUtil.FindRoot. The three private
 * static helpers are building blocks: the segment test serves CrossesRectangle, the ray test
 * serves ShortestDistanceFromPoint and the parametric point serves ClosestPointTo. The class has
 * no fields, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// This is a <see cref="IShapeManipulator"/> for <see cref="IxtadorEllipticalArc"/> shapes.<br/> 
    /// It provides operations such as move, rotate, etc.
    /// </summary>
    [Serializable]
    public sealed class EllipticalArcManipulator : IShapeManipulator
    {
        /// <summary>
        /// Holds no state, so one instance can serve any number of arcs; every operation receives
        /// its arc as a parameter.
        /// </summary>
        public EllipticalArcManipulator()
            : base()
        {
        }

        /// <summary> 
        /// check if the elliptic arc intersects with the line from the ellipse center through <paramref name="origin"/>
        /// </summary>
        private static bool EllipticArcRayIntersect(IxtadorPoint origin, float a, float b, float startAngle, float arcLength, out float distFromOrigin)
        {
            // Finds where the line from the ellipse center (the local origin) through origin meets
            // x²/a² + y²/b² = 1: a point t·origin lies on it when (b²x² + a²y²)·t² − a²b² = 0, the
            // quadratic {A, B, C} built below with no linear term. For a=2, b=1 and origin (4,0),
            // A=16 and C=−4, so t=±0.5 and the candidate hits are (2,0) and (−2,0), at distances 2
            // and 6 from origin. origin must already be in the ellipse's local frame, as
            // ShortestDistanceFromPoint passes it.
            float A, B, C;
            // Holds distances of hits that passed the span test; k counts the filled slots.
            float[] distance = new float[10];
            float radius1 = a; // to make the next equations shorter
            float radius2 = b; // to make the next equations shorter

            A = radius2 * radius2 * (origin.X * origin.X) + radius1 * radius1 * (origin.Y * origin.Y);
            B = 0;
            C = -radius1 * radius1 * radius2 * radius2;

            float[] a2 = { A, B, C }; // the quadratic to solve
            // Checked before any root solving: when IsPointInEllipse(origin, 0, 0) holds, the
            // method reports b as the distance and returns true without testing the arc span.
            if (IxtadorPoint.IsPointInEllipse(origin, 0, 0))
            {
                distFromOrigin = radius2;
                return true;
            }

            // A is zero when origin is the center itself (for nonzero radii), because no multiple
            // of the zero vector reaches the ellipse; with B fixed at 0 this guard sends that case
            // to the else branch, which reports distance 0 and true.
            if (A != 0 || B != 0)
            {
                ComplexNumber[] solution = MathUtil.FindRoot(a2);
                int k = 0;
                for (int i = 0; i < solution.Length; i += 2)
                {
                    // Only a root with zero imaginary part is a real scale factor t; the hit is
                    // origin multiplied by t.
                    if (solution[i].ImaginaryNumber == 0) 
                    {
                        // For origin (4,0) with a=2 and b=1, t = 0.5 gives the hit (2,0) on the
                        // same side as origin, and t = −0.5 gives (−2,0) on the far side.
                        IxtadorPoint intersectionPoint = new IxtadorPoint((float)solution[i].RealNumber * origin.X, (float)solution[i].RealNumber * origin.Y);
                        // The hit counts only if the angle GetEllipticAngle returns for radii a
                        // and b falls inside the span given by startAngle and arcLength.
                        if (IxtadorPoint.IsPointInShapeRadius((float)intersectionPoint.GetEllipticAngle(radius1, radius2), startAngle, arcLength))
                        {
                            // Distance is measured from origin, the local point itself, not from
                            // the ellipse center.
                            distance[k] = IxtadorPoint.DistancePointToPoint(intersectionPoint, origin);
                            k++;
                        }
                    }
                }

                // When no hit was accepted, distance[0] is still 0 from the array's default, but k
                // is 0 and the method returns false, so ShortestDistanceFromPoint ignores the
                // value.
                distFromOrigin = distance[0];
                if (k == 2 &&(distance[k-1] < distFromOrigin))
                    distFromOrigin = distance[k-1];
                return k > 0;
            }
            else
            {
                distFromOrigin = 0;
                return true;
            }
        }

        /// <summary>
        /// The idea is to find all points the line cross the ellipse.
        /// if the line cross the arc at least one time in one of the points. this function would return true.
        /// </summary>
        /// <returns></returns>
        private static bool ArcLineInsideRect(float a, float b, IxtadorPoint elipseCenter, float startAngle, float arcLength, IxtadorPoint lowerLeftCorner, IxtadorPoint upperRightCorner)
        {
            // Despite the corner names, the two points are the ends of one segment, P(t) =
            // lowerLeftCorner + t·(upperRightCorner − lowerLeftCorner) for t in [0, 1];
            // CrossesRectangle passes each rectangle edge in turn, already turned into the
            // ellipse's unrotated frame. Substituting P(t), taken relative to elipseCenter, into
            // b²x² + a²y² = a²b² gives qwe·t² + rotation·t + radianBetween = 0, whose roots in [0,
            // 1] are the segment's crossings with the whole ellipse; each is then checked against
            // the arc's span.
            bool retVal = false;
            double pointY;
            double alfa, beta, gama, delta, qwe, rotation, radianBetween;
            // alfa and beta are the segment's direction vector; gama and delta are its start
            // relative to the ellipse center, so the quadratic works in center-relative
            // coordinates.
            alfa = upperRightCorner.X - lowerLeftCorner.X;
            beta = upperRightCorner.Y - lowerLeftCorner.Y;
            gama = lowerLeftCorner.X - elipseCenter.X;
            delta = lowerLeftCorner.Y - elipseCenter.Y;

            // Worked case with a=2, b=1, center (0,0) and the segment from (−3,0) to (3,0):
            // alfa=6, gama=−3, beta=delta=0, so qwe=36, rotation=−36 and radianBetween=9−4=5;
            // 36t²−36t+5=0 gives t=1/6 and t=5/6, the points (−2,0) and (2,0).
            qwe = b * b * alfa * alfa + a * a * beta * beta;
            rotation = b * b * 2 * alfa * gama + a * a * 2 * beta * delta;
            radianBetween = b * b * gama * gama + a * a * delta * delta - a * a * b * b;

            // the quadratic to solve
            float[] a2 = { (float)qwe, (float)rotation, (float)radianBetween };
            // Both leading coefficients vanish only for a zero-length segment (alfa = beta = 0,
            // given nonzero radii); the method then returns false without solving.
            if (qwe != 0 || rotation != 0)
            {
                ComplexNumber[] solution = MathUtil.FindRoot(a2);
                for (int i = 0; i < solution.Length; i++)
                {
                    if (solution[i].ImaginaryNumber == 0)
                    {
                        float t = (float)solution[i].RealNumber;
                        // Roots outside [0, 1] lie on the extended line beyond the segment's ends
                        // and are ignored.
                        if (t >= 0 && t <= 1)
                        {
                            // Dividing by a and b yields the cosine and sine of the parametric
                            // angle, so Atan2 returns that angle in [−π, π]; in the worked case
                            // the two crossings give π and 0.
                            double cosX = (t * alfa + gama) / a;
                            pointY = (t * beta + delta) / b;
                            // One crossing inside the span is enough; later roots cannot turn
                            // retVal back to false.
                            if (IxtadorPoint.IsPointInShapeRadius((float)Math.Atan2(pointY, cosX), startAngle, arcLength))
                                retVal = true;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// the point at the parametric angle <paramref name="angle"/> of the ellipse centered at <paramref name="point"/>
        /// with radii <paramref name="a"/> and <paramref name="b"/>, rotated by <paramref name="angleRotation"/>
        /// </summary>
        private static IxtadorPoint rotationMatrixEach(float angle, IxtadorPoint point, float a, float b, float angleRotation)
        {
            // Computes center + R(angleRotation)·(a·cos angle, b·sin angle), the point at
            // parametric angle angle carried from the ellipse frame into world coordinates. For
            // a=2, b=1, angle=π/2, angleRotation=0 and center (1,1) the result is (1,2);
            // ClosestPointTo uses this for the arc's start and end points.
            IxtadorPoint retVal = new IxtadorPoint();
            float tempCos = (float)Math.Cos(angle);
            float tempSin = (float)Math.Sin(angle);
            float tempCos1 = (float)Math.Cos(angleRotation);
            float tempSin1 = (float)Math.Sin(angleRotation);
            retVal.X = point.X + a * tempCos * tempCos1 - b * tempSin * tempSin1;
            retVal.Y = point.Y + a * tempCos * tempSin1 + b * tempSin * tempCos1;
            return retVal;
        }

        /// <summary>
        /// Identifies this manipulator's kind; Transform also hands it to
        /// ShapeOptimizer.ArcFromPolylineArray when rebuilding an arc from points.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.EllipticalArc; }
        }

        /// <summary>
        /// make a clone of shape.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // Builds a fresh elliptical arc through the factory and copies the source's values
            // into it; the returned object is the one the factory created, not the argument.
            IxtadorShape eArc_Target = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

            eArc_Target.Copy(shape);

            return eArc_Target;
        }

        /// <summary>
        /// Only the center moves; radii, rotation and the start and sweep angles are measured
        /// relative to the center and its axes, so they stay valid.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            ((IxtadorEllipticalArc)shape).Center.Move(dx, dy);
        }

        /// <summary>
        /// The center turns via Center.Rotate(angle) and ArcRotation grows by the same angle; start
        /// and sweep are measured in the ellipse's own frame and need no change. ArcRotation is not
        /// wrapped, so repeated calls can take it past 2π.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            eArc.Center.Rotate(angle);
            eArc.ArcRotation = eArc.ArcRotation + angle;
        }

        /// <summary>
        /// Same as the single-angle overload except that the center turns about refPoint; the arc's
        /// orientation still changes by exactly angle.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            eArc.Center.Rotate(angle, refPoint);
            eArc.ArcRotation = eArc.ArcRotation + angle;
        }

        /// <summary>
        /// Uniform scaling goes through the two-factor overload with equal factors, so it runs the
        /// full axis and angle recomputation.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            this.Scale(shape, scaleFactor, scaleFactor);
        }

        /// <summary>
        /// Sets the elliptical arc scale.<br/> 
        /// Since the scale operation would modify <see cref="IxtadorEllipticalArc.MaximumRadius"/>, <see cref="IxtadorEllipticalArc.MinimumRadius"/>,
        /// <see cref="IxtadorEllipticalArc.ArcRotation"/>, <see cref="IxtadorEllipticalArc.ArcCenterToStartPoint"/> and <see cref="IxtadorEllipticalArc.ArcCenterToEndPoint"/>
        /// properties, those properties' values are recalculated after the scale operation.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleX">The scale x.</param>
        /// <param name="scaleY">The scale y.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            // Scaling a rotated ellipse by different x and y factors gives another ellipse whose
            // axes are generally not the images of the old axes. theta picks the parametric angle
            // on the old ellipse whose scaled image is used as the first new axis end (aBigRad),
            // and theta + π/2 supplies the second (bSmallRad); those images yield the new radius,
            // ratio and rotation. Worked case with scaleX = scaleY = 2, a=4, b=2, omega=0: A=−16,
            // C=4, B=0, theta=0, the images are (8,0) and (0,4), so the new radius is 8, the ratio
            // 0.5 and the rotation 0.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            // a, b and omega are read before any property is written, so the later writes to the
            // ratio, rotation and MaximumRadius cannot feed back into this computation.
            double a = eArc.MaximumRadius;
            double b = a * eArc.MaxRadToMin;
            double omega = eArc.ArcRotation;

            // A and C depend only on the old radii and rotation; B is zero when the two factors
            // are equal or omega is 0, and theta then comes out 0.
            double A = b * b - (b * b + a * a) * Math.Pow(Math.Cos(omega), 2);
            double C = b * b - (b * b + a * a) * Math.Pow(Math.Sin(omega), 2);
            double B = a * b * Math.Sin(2 * omega) * (Math.Pow(scaleX, 2) - Math.Pow(scaleY, 2));
            double alpha = A * Math.Pow(scaleX, 2) + C * Math.Pow(scaleY, 2);
            // The guard avoids 0/0 when B and alpha are both zero, as for uniform scaling of a
            // circle; when only alpha is zero, B/alpha is an infinity, Atan returns ±π/2 and theta
            // becomes ±π/4.
            double theta = B == 0 && alpha == 0 ? 0 : 0.5 * Math.Atan(B / alpha); // rotate by angle theta clockwise to make x'/

            // Image of the old ellipse point at parametric angle theta: the local point (a·cos θ,
            // b·sin θ) rotated by omega, then multiplied by scaleX and scaleY; its length is the
            // new radius and its direction the new ArcRotation.
            double axComp = (a * Math.Cos(theta) * Math.Cos(omega) - b * Math.Sin(theta) * Math.Sin(omega)) * scaleX;
            double ayComp = (a * Math.Cos(theta) * Math.Sin(omega) + b * Math.Sin(theta) * Math.Cos(omega)) * scaleY;
            // aBigRad is the Euclidean length of that image.
            double aBigRad = Math.Sqrt(Math.Pow(axComp, 2) + Math.Pow(ayComp, 2));

            // Same construction at theta + π/2, the conjugate point of the old ellipse; an affine
            // map keeps such points conjugate, and the image's length becomes the second radius.
            double bxComp = (a * Math.Cos(theta + Math.PI * 0.5) * Math.Cos(omega) - b * Math.Sin(theta + Math.PI * 0.5) * Math.Sin(omega)) * scaleX;
            double byComp = (a * Math.Cos(theta + Math.PI * 0.5) * Math.Sin(omega) + b * Math.Sin(theta + Math.PI * 0.5) * Math.Cos(omega)) * scaleY;

            double bSmallRad = Math.Sqrt(Math.Pow(bxComp, 2) + Math.Pow(byComp, 2));


            // The center is scaled by the same factors; this overload passes no reference point to
            // Center.Scale.
            eArc.Center.Scale(scaleX, scaleY);
            // The ratio comes from the two new lengths; if aBigRad is zero (a zero-radius arc) the
            // double division yields NaN or an infinity rather than throwing.
            eArc.RatioMinorMajor = (float)(bSmallRad / aBigRad);
            // Atan2 puts the new rotation in [−π, π], whatever range the old ArcRotation had.
            eArc.ArcRotation = (float)Math.Atan2(ayComp, axComp);

            // The angle updates split on which factors are below 1: when both are or neither is,
            // theta is subtracted from the start and the sweep is kept; when exactly one is (say
            // scaleX 0.5 and scaleY 2), the shifted start and the sweep both change sign.
            if (scaleX < 1 && scaleY < 1)
            {
                eArc.ArcCenterToStartPoint = (float)(eArc.ArcCenterToStartPoint - theta);// start point is angle 0 from center
                eArc.ArcCenterToEndPoint = (float)eArc.ArcCenterToEndPoint;
            }
            else if (scaleX < 1)
            {
                // For start 0.3, theta 0.1 and sweep 1 this gives start −0.2 and sweep −1, so the
                // arc runs the other way round.
                eArc.ArcCenterToStartPoint = (float)(-(eArc.ArcCenterToStartPoint - theta));
                eArc.ArcCenterToEndPoint = (float)-eArc.ArcCenterToEndPoint;
            }
            else if (scaleY < 1)
            {
                eArc.ArcCenterToStartPoint = (float)(-(eArc.ArcCenterToStartPoint - theta));
                eArc.ArcCenterToEndPoint = (float)-eArc.ArcCenterToEndPoint;
            }
            else
            {
                eArc.ArcCenterToStartPoint = (float)(eArc.ArcCenterToStartPoint - theta); // start point is angle 0 from center
                eArc.ArcCenterToEndPoint = (float)eArc.ArcCenterToEndPoint;
            }

            eArc.MaximumRadius = (float)aBigRad; //should be assinged as last to prevent bugs
        }

        /// <summary>
        /// Sets the elliptical arc scale.<br/> 
        /// Since the scale operation would modify <see cref="IxtadorEllipticalArc.MaximumRadius"/>, <see cref="IxtadorEllipticalArc.MinimumRadius"/>,
        /// <see cref="IxtadorEllipticalArc.ArcRotation"/>, <see cref="IxtadorEllipticalArc.ArcCenterToStartPoint"/> and <see cref="IxtadorEllipticalArc.ArcCenterToEndPoint"/>
        /// properties, those properties' values are recalculated after the scale operation.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleX">The scale x.</param>
        /// <param name="scaleY">The scale y.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            // Repeats the two-factor overload's axis and angle recomputation step for step; only
            // the center update differs. The formulas are duplicated in both bodies, so a change
            // to one must be made to the other.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            double a = eArc.MaximumRadius;
            double b = a * eArc.MaxRadToMin;
            double omega = eArc.ArcRotation;

            // Same A and C as the other overload, written with Math.Pow; neither depends on the
            // scale factors, only B and alpha do.
            double A = Math.Pow(b, 2) - (Math.Pow(b, 2) + Math.Pow(a, 2)) * Math.Pow(Math.Cos(omega), 2);
            double C = Math.Pow(b, 2) - (Math.Pow(b, 2) + Math.Pow(a, 2)) * Math.Pow(Math.Sin(omega), 2);
            double B = a * b * Math.Sin(2 * omega) * (Math.Pow(scaleX, 2) - Math.Pow(scaleY, 2));
            double alpha = A * Math.Pow(scaleX, 2) + C * Math.Pow(scaleY, 2);
            double theta = B == 0 && alpha == 0 ? 0 : 0.5 * Math.Atan(B / alpha); // rotate by angle theta clockwise to make x'/

            double axComp = (a * Math.Cos(theta) * Math.Cos(omega) - b * Math.Sin(theta) * Math.Sin(omega)) * scaleX;
            double ayComp = (a * Math.Cos(theta) * Math.Sin(omega) + b * Math.Sin(theta) * Math.Cos(omega)) * scaleY;
            double aBigRad = Math.Sqrt(Math.Pow(axComp, 2) + Math.Pow(ayComp, 2));

            double bxComp = (a * Math.Cos(theta + Math.PI * 0.5) * Math.Cos(omega) - b * Math.Sin(theta + Math.PI * 0.5) * Math.Sin(omega)) * scaleX;
            double byComp = (a * Math.Cos(theta + Math.PI * 0.5) * Math.Sin(omega) + b * Math.Sin(theta + Math.PI * 0.5) * Math.Cos(omega)) * scaleY;

            double bSmallRad = Math.Sqrt(Math.Pow(bxComp, 2) + Math.Pow(byComp, 2));


            // Here the center is scaled about refPoint; everything after this matches the
            // two-factor overload, including the rule that MaximumRadius is written last.
            eArc.Center.Scale(scaleX, scaleY, refPoint);

            eArc.RatioMinorMajor = (float)(bSmallRad / aBigRad);
            eArc.ArcRotation = (float)Math.Atan2(ayComp, axComp);
            // Same case split as the other overload: both or neither factor below 1 only shifts
            // the start by theta; exactly one below 1 also negates the start and the sweep.
            if (scaleX < 1 && scaleY < 1)
            {
                eArc.ArcCenterToStartPoint = (float)(eArc.ArcCenterToStartPoint - theta);
                eArc.ArcCenterToEndPoint = (float)eArc.ArcCenterToEndPoint;
            }
            else if (scaleX < 1)
            {
                eArc.ArcCenterToStartPoint = (float)(-(eArc.ArcCenterToStartPoint - theta));
                eArc.ArcCenterToEndPoint = (float)-eArc.ArcCenterToEndPoint;
            }
            else if (scaleY < 1)
            {
                eArc.ArcCenterToStartPoint = (float)(-(eArc.ArcCenterToStartPoint - theta));
                eArc.ArcCenterToEndPoint = (float)-eArc.ArcCenterToEndPoint;
            }
            else
            {
                eArc.ArcCenterToStartPoint = (float)(eArc.ArcCenterToStartPoint - theta);
                eArc.ArcCenterToEndPoint = (float)eArc.ArcCenterToEndPoint;
            }
            eArc.MaximumRadius = (float)aBigRad; //should be assinged as last to prevent bugs
        }

        /// <summary>
        /// Sets the elliptical arc scale.<br/> 
        /// Since the scale operation would modify <see cref="IxtadorEllipticalArc.MaximumRadius"/>, <see cref="IxtadorEllipticalArc.MinimumRadius"/>,
        /// <see cref="IxtadorEllipticalArc.ArcRotation"/>, <see cref="IxtadorEllipticalArc.ArcCenterToStartPoint"/> and <see cref="IxtadorEllipticalArc.ArcCenterToEndPoint"/>
        /// properties, those properties' values are recalculated after the scale operation.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="scaleX">The scale x.</param>
        /// <param name="scaleY">The scale y.</param>
        /// <param name="shapeBoundary">The shape boundary.</param>
        /// <param name="refPoint">The reference point.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // shapeBoundary is not used; the result is the same as scaling about refPoint.
            this.Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Transform the specified shape.<br/>  
        /// Please notice that it may change the shape type to another one that best fits after this transformation
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="a">A.</param>
        /// <param name="b">The b.</param>
        /// <param name="c">The c.</param>
        /// <param name="d">The d.</param>
        /// <param name="xShift">The x shift.</param>
        /// <param name="yShift">The y shift.</param>
        /// <returns></returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            // Returns a shape for the mapped arc instead of relying on the argument, and its type
            // can differ, so callers must use the return value. A uniform scale (b = c = 0, a = d)
            // is handled on a clone by scaling and moving; any other map flattens the arc into
            // polyline points, transforms each point, and fits an elliptical arc back through
            // them, returning a polyline when the fit fails or fewer than three points exist. The
            // 1E-14 constant is the flattening tolerance used only when the radius-based one comes
            // out zero.
            const float ERROR_TOLERANCE_FOR_SCALE = (float)1E-14;

            if (b == 0 && c == 0 && a == d) // shape scaling
            {
                // Working on a clone leaves the caller's arc untouched on this path.
                IxtadorEllipticalArc scaledArc = (IxtadorEllipticalArc)shape.Clone();

                scaledArc.Scale(a);

                scaledArc.Move(xShift, yShift);

                return scaledArc;
            }


            IxtadorEllipticalArc eArcCast = (IxtadorEllipticalArc)shape;

            List<IxtadorPoint> retPolyline = new List<IxtadorPoint>();
            // The flattening tolerance scales with the arc's size, MaximumRadius times the
            // library's small-size tolerance, so a larger arc gets a proportionally larger
            // tolerance; a zero radius would make it zero, which the next line replaces with the
            // fixed constant.
            float tolerance = (float)(eArcCast.MaximumRadius * ValueTools.DEFAULT_ERROR_TOLERANCE_FOR_SMALL_SIZES);
            tolerance = (tolerance == 0 ? ERROR_TOLERANCE_FOR_SCALE : tolerance);

            ShapeExplodeResult sER = ShapeExploder.ExplodeShapes(eArcCast, ExplodeOption.ToPolylines, true, tolerance);

            // retPolyline is reassigned on every pass, so it ends as the Points list of the last
            // result shape, or stays the empty list when ExplodeShapes returns none; each result
            // shape is cast to IxtadorPolyline.
            for (int i = 0; i < sER.ResultShapes.Count; i++)
            {
                retPolyline = ((IxtadorPolyline)sER.ResultShapes[i]).Points;
            }

            // retPolyline is the exploded polyline's own Points list, so its point objects are
            // transformed in place, not copied.
            for (int j = 0; j < retPolyline.Count; j++)
            {
                retPolyline[j].Transform(a, b, c, d, xShift, yShift);
            }

            // The flag is true when the sweep exceeds π (a sweep of 3π/2 gives true, π/2 gives
            // false) and is passed on to the arc fitter.
            bool isArcCentetToEndPointIsBiggerThan360 = eArcCast.ArcCenterToEndPoint > Math.PI ? true : false;
            // Fitting is attempted only with at least three points; with fewer, the transformed
            // points go straight into a polyline.
            if (retPolyline.Count >= 3)
            {
                IxtadorEllipticalArc retArc = ShapeOptimizer.ArcFromPolylineArray(retPolyline, isArcCentetToEndPointIsBiggerThan360, this.ManipulatorType);
                // A null result means the fitter found no arc for the points, and the transformed
                // points are returned as a polyline instead.
                if (retArc != null)
                    return retArc;

                IxtadorPolyline polylineRet = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                // AddRange stores the same point objects, not copies, so the polyline shares them
                // with the exploded shape.
                polylineRet.Points.AddRange(retPolyline);

                return polylineRet;
            }
            else
            {
                IxtadorPolyline polylineRet = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                polylineRet.Points.AddRange(retPolyline);

                return polylineRet;
            }
        }

        /// <summary>
        /// Moves the point into the ellipse's local frame, recovers its parametric angle from x
        /// alone with Acos(x/a), predicts the |y| the ellipse has there, and compares it with the
        /// real |y| within GSIPOINT_EPSILON; a match is then checked against the arc's span. Worked
        /// case: a=2, MaxRadToMin 0.5 (b=1), local point (1, 0.866): ang = Acos(0.5) = π/3, radar1
        /// = |1·tan(π/3)|·0.5 ≈ 0.866, equal to radar2, so the point lies on the full ellipse.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            IxtadorPoint retPoint = new IxtadorPoint();
            // The point is copied, so the caller's point is neither moved nor rotated.
            retPoint.Copy(point);
            retPoint.Move(-eArc.Center.X, -eArc.Center.Y);
            retPoint.Rotate(-eArc.ArcRotation);
            // For |x| greater than MaximumRadius, Acos returns NaN; every later comparison with
            // NaN is false, so such points reach the final return false.
            double ang = Math.Acos(retPoint.X / eArc.MaximumRadius);
            // x·tan(ang) equals a·sin(ang) because cos(ang) = x/a, so radar1 times MaxRadToMin is
            // the height b·sin(ang) the ellipse has at that x.
            float radar1 = (float)Math.Abs(retPoint.X * Math.Tan(ang));
            float radar2 = (float)Math.Abs(retPoint.Y);

            // Near ang = π/2, x is near 0 and the tangent blows up, so the expected height is
            // taken directly as the minor radius.
            if (Math.Abs(ang - Math.PI * 0.5) < IxtadorPoint.GSIPOINT_EPSILON)
            {
                radar1 = eArc.MaximumRadius;
                radar1 *= eArc.MaxRadToMin;
            }
            else if ((Math.Abs(ang - Math.PI) < IxtadorPoint.GSIPOINT_EPSILON) || (Math.Abs(ang) < IxtadorPoint.GSIPOINT_EPSILON))
            {
                // At the ends of the major axis (ang near 0 or π) the tangent is near 0, so this
                // case compares |x| with the major radius instead of comparing heights.
                radar1 = eArc.MaximumRadius;
                radar2 = (float)Math.Abs(retPoint.X);
            }
            else
            {
                radar1 *= eArc.MaxRadToMin;
            }

            if (Math.Abs(radar1 - radar2) < IxtadorPoint.GSIPOINT_EPSILON)
            {
                // For points below the major axis, the angle is reflected to 2π minus itself before
                // testing it against the span.
                if (Math.Atan2(retPoint.Y, retPoint.X) < 0)
                    ang = IxtadorMathConstants.TWO_PI - ang;

                // A negative start gets one full turn added so it lies in the same range as ang; a
                // start of −π/2 becomes 3π/2.
                float s = eArc.ArcCenterToStartPoint;
                if (s < 0)
                    s = (float)(IxtadorMathConstants.TWO_PI + s);

                // The two clauses accept both sweep directions: start π/4 with sweep π/2 covers
                // [π/4, 3π/4], and start π with sweep −π/2 accepts angles from π/2 to π.
                if ((ang >= s && ang <= s + eArc.ArcCenterToEndPoint) || (ang <= s && ang >= s + eArc.ArcCenterToEndPoint))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Classifies a point only for a closed ellipse, whose sweep magnitude reaches 2π; any
        /// shorter arc gets Nondeterministic. For the closed case it repeats the local-frame height
        /// test of IsPointOnTheShape: heights equal within GSIPOINT_EPSILON mean OnTheShape, a real
        /// |y| below the predicted one means Inside, anything else Outside.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            if (Math.Abs(eArc.ArcCenterToEndPoint) >= IxtadorMathConstants.TWO_PI)
            {
                IxtadorPoint retPoint = new IxtadorPoint();
                retPoint.Copy(point);
                retPoint.Move(-eArc.Center.X, -eArc.Center.Y);
                retPoint.Rotate(-eArc.ArcRotation);
                // For |x| beyond MaximumRadius, Acos gives NaN and both comparisons below are
                // false, so such points come out Outside, beyond the ellipse's width.
                double ang = Math.Acos(retPoint.X / eArc.MaximumRadius);
                float radar1 = (float)Math.Abs(retPoint.X * Math.Tan(ang));
                float radar2 = (float)Math.Abs(retPoint.Y);

                if (Math.Abs(ang - Math.PI * 0.5) < IxtadorPoint.GSIPOINT_EPSILON)
                {
                    radar1 = eArc.MaximumRadius;
                    radar1 *= eArc.MaxRadToMin;
                }
                else if ((Math.Abs(ang - Math.PI) < IxtadorPoint.GSIPOINT_EPSILON) || (Math.Abs(ang) < IxtadorPoint.GSIPOINT_EPSILON))
                {
                    // At the major-axis ends, |x| is compared with the major radius, so a point
                    // just past the tip along the axis reads as Outside and one just short of it
                    // as Inside.
                    radar1 = eArc.MaximumRadius;
                    radar2 = (float)Math.Abs(retPoint.X);
                }
                else
                {
                    radar1 *= eArc.MaxRadToMin;
                }

                if (Math.Abs(radar1 - radar2) < IxtadorPoint.GSIPOINT_EPSILON)
                {
                    return PointLocation.OnTheShape;
                }
                else if (radar2 < radar1)
                {
                    // A real height below the predicted one at the same x puts the point inside;
                    // with a=2, b=1 the local point (1, 0.5) against a predicted 0.866 gives
                    // Inside.
                    return PointLocation.Inside;
                }
                else
                {
                    return PointLocation.Outside;
                }
            }
            return PointLocation.Nondeterministic;
        }

        /// <summary>
        /// Reports whether any rectangle edge meets the arc itself, not merely the full ellipse.
        /// The corners are turned by −ArcRotation about the center so the ellipse is axis-aligned
        /// in their frame, and the left, top, right and bottom edges are each tested with
        /// ArcLineInsideRect. An arc lying wholly inside the rectangle touches no edge and yields
        /// false; CrossesOrInsideRectangle covers that case by checking containment first.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            float xAxisRadius = eArc.MaximumRadius;
            float yAxisRadius = eArc.MaximumRadius * eArc.MaxRadToMin;
            IxtadorPoint centerPoint = eArc.Center;
            float rotationAngle = eArc.ArcRotation;
            float startAngle = eArc.ArcCenterToStartPoint;
            float arcLength = eArc.ArcCenterToEndPoint;

            // All four corners are needed because the turned rectangle's edges are no longer
            // axis-aligned; they are new points, so rotating them leaves rect unchanged.
            float left = rect.LowerLeftCorner.X;
            float bottom = rect.LowerLeftCorner.Y;
            float right = rect.UpperRightCorner.X;
            float top = rect.UpperRightCorner.Y;

            IxtadorPoint lowerLeftCorner = new IxtadorPoint(left, bottom);
            IxtadorPoint upperLeftCorner = new IxtadorPoint(left, top);
            IxtadorPoint upperRightCorner = new IxtadorPoint(right, top);
            IxtadorPoint lowerRightCorner = new IxtadorPoint(right, bottom);
            lowerLeftCorner.Rotate(-rotationAngle, centerPoint);
            upperLeftCorner.Rotate(-rotationAngle, centerPoint);
            upperRightCorner.Rotate(-rotationAngle, centerPoint);
            lowerRightCorner.Rotate(-rotationAngle, centerPoint);

            // The edges are tested in order around the rectangle, and the first edge that crosses
            // the arc ends the search.
            if (ArcLineInsideRect(xAxisRadius, yAxisRadius, centerPoint, startAngle, arcLength, lowerLeftCorner, upperLeftCorner))
                return true;

            if (ArcLineInsideRect(xAxisRadius, yAxisRadius, centerPoint, startAngle, arcLength, upperLeftCorner, upperRightCorner))
                return true;

            if (ArcLineInsideRect(xAxisRadius, yAxisRadius, centerPoint, startAngle, arcLength, upperRightCorner, lowerRightCorner))
                return true;

            if (ArcLineInsideRect(xAxisRadius, yAxisRadius, centerPoint, startAngle, arcLength, lowerRightCorner, lowerLeftCorner))
                return true;

            return false;
        }

        /// <summary>
        /// Determine if the shape is inside the "<see paramref="rect"/>".
        /// </summary>
        /// <param name="shape">the elliptical arc</param>
        /// <param name="rect">the rectangle</param>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Compares the arc's tight bounding box with rect: both box corners must lie within
            // rect's x and y ranges, bounds included, so a box touching rect's border still counts
            // as inside.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            IxtadorRectangle shapeBoundaryRect = new IxtadorRectangle();
            // eArc.Boundary fills the new rectangle's corners in place; its return value is not
            // checked.
            eArc.Boundary(shapeBoundaryRect);

            if (shapeBoundaryRect.LowerLeftCorner.X >= rect.LowerLeftCorner.X &&
                shapeBoundaryRect.LowerLeftCorner.X <= rect.UpperRightCorner.X &&
                shapeBoundaryRect.LowerLeftCorner.Y >= rect.LowerLeftCorner.Y &&
                shapeBoundaryRect.LowerLeftCorner.Y <= rect.UpperRightCorner.Y &&
                shapeBoundaryRect.UpperRightCorner.X >= rect.LowerLeftCorner.X &&
                shapeBoundaryRect.UpperRightCorner.X <= rect.UpperRightCorner.X &&
                shapeBoundaryRect.UpperRightCorner.Y >= rect.LowerLeftCorner.Y &&
                shapeBoundaryRect.UpperRightCorner.Y <= rect.UpperRightCorner.Y)
                return true;

            return false;
        }

        /// <summary>
        /// Containment is tested first because the crossing test alone misses an arc lying strictly
        /// inside; both tests go through the arc's own methods rather than calling this manipulator
        /// directly.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            if (eArc.InsideRectangle(rect))
                return true;
            return eArc.CrossesRectangle(rect);
        }

        /// <summary>
        /// return the shortest distance from point <paramref name="point"/> to elliptic arc <paramref name="shape"/>.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // The distance is the least over three kinds of candidate: the arc's two endpoints,
            // feet of normals from the point that lie on the arc, and the hit of the line from the
            // center through the point. The point is first carried into the local frame (turned
            // about the center by −ArcRotation, then shifted so the center is at the origin),
            // where the ellipse is x²/a² + y²/b² = 1. A zero MaxRadToMin, which makes b zero,
            // takes a separate branch that uses circle formulas with radius a.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float a = eArc.MaximumRadius;
            float b = eArc.MaximumRadius * eArc.MaxRadToMin;
            float elipseStartAngle = eArc.ArcCenterToStartPoint;
            float elipseArcLength = eArc.ArcCenterToEndPoint;
            // The point is copied, so the caller's point stays unchanged.
            IxtadorPoint retPoint = new IxtadorPoint(point);
            retPoint.Rotate(-eArc.ArcRotation, eArc.Center);
            retPoint.Move(-eArc.Center.X, -eArc.Center.Y);

            double retVal = IxtadorMathConstants.PI;
            if (eArc.MaxRadToMin != 0)
            {
                double aSqrt = a * a;
                double bSqrt = b * b;
                double aMinusBQuad4 = (aSqrt - bSqrt) * (aSqrt - bSqrt);
                // These coefficients, with aMinusBQuad4 leading, form a quartic in x built from
                // the local point; its real roots serve as candidate x coordinates of points on
                // the ellipse, and each is verified below before its distance counts.
                double G6 = 4 * a * a * retPoint.X * (aSqrt - bSqrt);
                double A6 = a * a * (retPoint.X * retPoint.X * aSqrt + bSqrt * retPoint.Y * retPoint.Y - (aSqrt - bSqrt) * (aSqrt - bSqrt));
                double I6 = 2 * a * a * a * a * retPoint.X * (aSqrt - bSqrt);
                double B6 = -aSqrt * aSqrt * aSqrt * retPoint.X * retPoint.X;

                float[] a4 = new float[4];
                int counter = 0;
                IxtadorPoint temp = new IxtadorPoint();
                float[] polyNonZeroArr = { (float)aMinusBQuad4, (float)G6, (float)A6, (float)I6, (float)B6 };
                ComplexNumber[] retQua = null;
                // When G6, A6 and I6 are all zero, root finding is skipped and only the endpoints
                // and the ray hit remain as candidates.
                if (!(I6 == 0 && A6 == 0 && G6 == 0))
                {
                    retQua = MathUtil.FindRoot(polyNonZeroArr);
                    for (int i = 0; i < retQua.Length; i++)
                    {
                        // An exactly zero imaginary part marks a real root; a4 collects their x
                        // values and counter their number.
                        if ((retQua[i].ImaginaryNumber == 0))
                        {
                            a4[counter] = (float)retQua[i].RealNumber;
                            counter++;
                        }
                    }
                }

                double t_ADist = IxtadorPoint.INFINITY;
                // Local endpoints: the start at parametric angle start and the end at start +
                // sweep, each (a·cos t, b·sin t); the nearer of the two seeds t_ADist, so the
                // result never exceeds the distance to an endpoint.
                double fc = a * Math.Cos(elipseStartAngle);
                double fcs = b * Math.Sin(elipseStartAngle);

                double en = a * Math.Cos(elipseStartAngle + elipseArcLength);
                double gn = b * Math.Sin(elipseStartAngle + elipseArcLength);
                t_ADist = retPoint.Distance((float)fc, (float)fcs);
                double tf1Dist = retPoint.Distance((float)en, (float)gn);
                if (t_ADist > tf1Dist)
                    t_ADist = tf1Dist;

                for (int i = 0; i < counter; i++)
                {
                    // Each root x gives two ellipse points, y = ±b·sqrt(1 − x²/a²); Abs keeps a
                    // root slightly beyond ±a from producing NaN. The positive height is tried
                    // first and the negative one after the sign flip below.
                    double lkokos8 = b * Math.Sqrt(Math.Abs(1 - a4[i] * a4[i] / aSqrt));
                    temp.Set(a4[i], (float)lkokos8);

                    if (IxtadorPoint.IsPointInShapeRadius((float)temp.GetEllipticAngle(a, b), elipseStartAngle, elipseArcLength))
                    {
                        // fasit1 is the direction of (x·b², y·a²), which is a²b² times the outward
                        // normal (x/a², y/b²) at the candidate; fasit2 is the direction from the
                        // candidate to the point. Equality within GSIPOINT_EPSILON, allowing a 2π
                        // wrap either way, means the point lies out along the normal, so the
                        // candidate is a foot on the outer side; points inside the ellipse fail
                        // this and are covered by the ray hit and endpoints.
                        double fasit1 = Math.Atan2(lkokos8 * aSqrt, a4[i] * bSqrt);
                        double fasit2 = Math.Atan2(retPoint.Y - lkokos8, retPoint.X - a4[i]);
                        if (MathUtil.DoubleEq(fasit1, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 + 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 - 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON))
                        {
                            // retVal only carries a candidate distance here; this branch returns
                            // t_ADist.
                            retVal = retPoint.Distance(a4[i], (float)lkokos8);
                            if (retVal < t_ADist)
                            {
                                t_ADist = retVal;
                            }
                        }
                    }

                    // Same checks for the mirror point below the major axis.
                    lkokos8 = -lkokos8;
                    temp.Set(a4[i], (float)lkokos8);
                    if (IxtadorPoint.IsPointInShapeRadius((float)temp.GetEllipticAngle(a, b), elipseStartAngle, elipseArcLength))
                    {
                        double fasit1 = Math.Atan2(lkokos8 * aSqrt, a4[i] * bSqrt);
                        double fasit2 = Math.Atan2(retPoint.Y - lkokos8, retPoint.X - a4[i]);

                        if (MathUtil.DoubleEq(fasit1, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 + 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 - 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON))
                        {
                            retVal = retPoint.Distance(a4[i], (float)lkokos8);
                            if (retVal < t_ADist)
                            {
                                t_ADist = retVal;
                            }
                        }
                    }
                }

                float distance;
                // The ray hit chiefly serves points inside the ellipse, whose normal feet were
                // rejected above; its distance replaces the best one only when the helper reports
                // a hit and the distance is smaller.
                if (EllipticalArcManipulator.EllipticArcRayIntersect(retPoint, a, b, elipseStartAngle, elipseArcLength, out distance) && distance < t_ADist)
                {
                    t_ADist = distance;
                }

                return (float)t_ADist;
            }
            else
            {
                // With b zero the arc is treated as a circle of radius a: for a full turn the
                // distance is |r − a|, r being the point's distance from the center; a=3 and the
                // local point (5,0) give 2.
                if (Math.Abs(elipseArcLength) >= IxtadorMathConstants.TWO_PI)
                    return (float)Math.Abs(retPoint.Distance(0, 0) - a);
                else
                {
                    // Within the span the nearest circle point lies on the point's own ray, so the
                    // distance is again |r − a|; outside the span the nearer endpoint on that
                    // circle wins.
                    if (IxtadorPoint.IsPointInShapeRadius(IxtadorPoint.Angle(IxtadorPoint.Zero, retPoint), elipseStartAngle, elipseArcLength))
                    {
                        return (float)(Math.Abs(retPoint.Distance(0, 0) - a));
                    }
                    float fc = retPoint.Distance((float)(a * Math.Cos(elipseStartAngle)), (float)(a * Math.Sin(elipseStartAngle)));
                    float fes1 = retPoint.Distance((float)(a * Math.Cos(elipseStartAngle + elipseArcLength)), (float)(a * Math.Sin(elipseStartAngle + elipseArcLength)));
                    return (fc <= fes1) ? fc : fes1;
                }
            }
        }

        /// <summary>
        /// return the closest point on shap to <paramref name="point"/>
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="point">the point for which we want to find the closest point on shape</param>
        /// <returns>the closest point on shape</returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            // Returns a world-coordinate point, following the candidate scheme of
            // ShortestDistanceFromPoint but keeping the point: normal feet on the arc from the
            // same quartic, then the arc's endpoints. No ray-hit candidate is used, so when every
            // foot fails the direction check, as for a point inside the ellipse, the answer falls
            // back to the nearer endpoint. A zero MaxRadToMin is handled as a circle of radius
            // MaximumRadius.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            IxtadorPoint retVal = null;
            if (eArc.MaxRadToMin != 0)
            {
                float a = eArc.MaximumRadius;
                float b = eArc.MaximumRadius * eArc.MaxRadToMin;
                float elipseStartAngle = eArc.ArcCenterToStartPoint;
                float elipseArcLength = eArc.ArcCenterToEndPoint;
                IxtadorPoint retPoint = new IxtadorPoint(point);
                // Rotate about the center first, then shift; the accepted foot is mapped back
                // later by the reverse steps in reverse order.
                retPoint.Rotate(-eArc.ArcRotation, eArc.Center);
                retPoint.Move(-eArc.Center.X, -eArc.Center.Y);

                // The starting bound is unlimited, so any valid normal foot can be accepted.
                double closestPointToShape = double.MaxValue;

                double aSqrt = a * a;
                double bSqrt = b * b;
                double aMinusBQuad4 = (aSqrt - bSqrt) * (aSqrt - bSqrt);
                // Same quartic coefficients as in ShortestDistanceFromPoint; the two must be kept
                // in step when either changes.
                double G10 = 4 * a * a * retPoint.X * (aSqrt - bSqrt);
                double A10 = a * a * (retPoint.X * retPoint.X * aSqrt + bSqrt * retPoint.Y * retPoint.Y - (aSqrt - bSqrt) * (aSqrt - bSqrt));
                double I10 = 2 * a * a * a * a * retPoint.X * (aSqrt - bSqrt);
                double B10 = -aSqrt * aSqrt * aSqrt * retPoint.X * retPoint.X;

                float[] a8 = new float[4];
                int counter = 0;

                ComplexNumber[] retQua = null;

                IxtadorPoint temp = new IxtadorPoint();
                float[] polyNonZeroArr = { (float)aMinusBQuad4, (float)G10, (float)A10, (float)I10, (float)B10 };
                // With all three middle coefficients zero, root finding is skipped, retVal stays
                // null and an endpoint is returned.
                if (I10 != 0 || A10 != 0 || G10 != 0)
                {
                    retQua = MathUtil.FindRoot(polyNonZeroArr);
                    for (int i = 0; i < retQua.Length; i++)
                    {
                        if ((retQua[i].ImaginaryNumber == 0))
                        {
                            a8[counter] = (float)retQua[i].RealNumber;
                            counter++;
                        }
                    }
                }
                float lkokos8;
                for (int i = 0; i < counter; i++)
                {
                    // The positive height b·sqrt(|1 − x²/a²|) for this root; the negative one is
                    // tried after the sign flip.
                    lkokos8 = b * (float)Math.Sqrt(Math.Abs(1 - a8[i] * a8[i] / aSqrt));
                    // A fresh point per candidate, cloned when accepted, so later candidates
                    // cannot alter the stored best point.
                    temp = new IxtadorPoint(a8[i], lkokos8);

                    if (IxtadorPoint.IsPointInShapeRadius((float)temp.GetEllipticAngle(a, b), elipseStartAngle, elipseArcLength))
                    {
                        // Same outward-normal direction check as in ShortestDistanceFromPoint;
                        // only feet passing it compete on distance.
                        double fasit1 = Math.Atan2(lkokos8 * aSqrt, a8[i] * bSqrt);
                        double fasit2 = Math.Atan2(retPoint.Y - lkokos8, retPoint.X - a8[i]);
                        if (MathUtil.DoubleEq(fasit1, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 + 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 - 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON))
                        {
                            double dist = retPoint.Distance(a8[i], lkokos8);
                            if (dist < closestPointToShape)
                            {
                                closestPointToShape = dist;
                                retVal = temp.Clone();
                            }
                        }
                    }

                    lkokos8 = -lkokos8;
                    temp = new IxtadorPoint(a8[i], lkokos8);
                    if (IxtadorPoint.IsPointInShapeRadius((float)temp.GetEllipticAngle(a, b), elipseStartAngle, elipseArcLength))
                    {
                        double fasit1 = Math.Atan2(lkokos8 * aSqrt, a8[i] * bSqrt);
                        double fasit2 = Math.Atan2(retPoint.Y - lkokos8, retPoint.X - a8[i]);

                        if (MathUtil.DoubleEq(fasit1, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 + 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON) ||
                            MathUtil.DoubleEq(fasit1 - 2 * Math.PI, fasit2, IxtadorPoint.GSIPOINT_EPSILON))
                        {
                            double dist = retPoint.Distance(a8[i], lkokos8);
                            if (dist < closestPointToShape)
                            {
                                closestPointToShape = dist;
                                retVal = temp.Clone();
                            }
                        }
                    }
                }
                if (retVal != null)
                {
                    // Undo the local frame: shift back by the center, then rotate about the center
                    // by ArcRotation, the reverse of the steps at the top.
                    retVal.Move(eArc.Center.X, eArc.Center.Y);
                    retVal.Rotate(eArc.ArcRotation, eArc.Center);
                    // Endpoints are built directly in world coordinates and compared with the
                    // caller's original point; rotation and shifting keep distances, so these
                    // world distances compare fairly with closestPointToShape from the local
                    // frame.
                    IxtadorPoint semi_start = EllipticalArcManipulator.rotationMatrixEach(eArc.ArcCenterToStartPoint, eArc.Center,
                        eArc.MaximumRadius, eArc.MaximumRadius * eArc.MaxRadToMin, eArc.ArcRotation);
                    IxtadorPoint semi_end = EllipticalArcManipulator.rotationMatrixEach(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint, eArc.Center,
                        eArc.MaximumRadius, eArc.MaximumRadius * eArc.MaxRadToMin, eArc.ArcRotation);
                    float dist1 = IxtadorPoint.DistancePointToPoint(point, semi_start);
                    float dist2 = IxtadorPoint.DistancePointToPoint(point, semi_end);

                    // An endpoint replaces the normal foot only when strictly nearer; between the
                    // two endpoints a tie goes to the end point.
                    if (dist1 < closestPointToShape || dist2 < closestPointToShape)
                    {
                        if (dist1 < dist2)
                        {
                            retVal = semi_start.Clone();
                        }
                        else
                        {
                            retVal = semi_end.Clone();
                        }
                    }
                }
                else
                {
                    // No foot was accepted, so the nearer endpoint is returned; a tie again picks
                    // the end point.
                    IxtadorPoint semi_start = EllipticalArcManipulator.rotationMatrixEach(eArc.ArcCenterToStartPoint, eArc.Center,
                        eArc.MaximumRadius, eArc.MaximumRadius * eArc.MaxRadToMin, eArc.ArcRotation);
                    IxtadorPoint semi_end = EllipticalArcManipulator.rotationMatrixEach(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint, eArc.Center,
                        eArc.MaximumRadius, eArc.MaximumRadius * eArc.MaxRadToMin, eArc.ArcRotation);
                    float dist1 = IxtadorPoint.DistancePointToPoint(point, semi_start);
                    float dist2 = IxtadorPoint.DistancePointToPoint(point, semi_end);

                    if (dist1 < dist2)
                    {
                        retVal = semi_start.Clone();
                    }
                    else
                    {
                        retVal = semi_end.Clone();
                    }
                }
            }
            else
            {
                // With MaxRadToMin zero the arc is handled as a circle of radius MaximumRadius,
                // and the span is turned into world angles by adding ArcRotation.
                retVal = new IxtadorPoint();
                float angleFromPoint = eArc.ArcCenterToStartPoint + eArc.ArcRotation;
                float angleToPoint = eArc.ArcCenterToStartPoint + eArc.ArcRotation + eArc.ArcCenterToEndPoint;
                float angleDiff = IxtadorPoint.Angle(eArc.Center, point);

                // The point's polar angle is compared with the span without wrapping, in either
                // sweep direction; a span from 0 to π/2 and a point at polar angle π/4 give the
                // circle point at π/4.
                if ((angleDiff <= angleToPoint && angleDiff >= angleFromPoint) || (angleDiff <= angleFromPoint && angleDiff >= angleToPoint))
                {
                    // Projects the point radially onto the circle of radius MaximumRadius.
                    retVal.Set((float)(eArc.Center.X + eArc.MaximumRadius * Math.Cos(angleDiff)), (float)(eArc.Center.Y + eArc.MaximumRadius * Math.Sin(angleDiff)));
                }
                else
                {
                    // Outside the span, the nearer endpoint on the circle is returned, a tie
                    // picking pTo.
                    IxtadorPoint pFrom = new IxtadorPoint((float)(eArc.Center.X + eArc.MaximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcRotation)), (float)(eArc.Center.Y + eArc.MaximumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcRotation)));
                    IxtadorPoint pTo = new IxtadorPoint((float)(eArc.Center.X + eArc.MaximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcRotation + eArc.ArcCenterToEndPoint)), (float)(eArc.Center.Y + eArc.MaximumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcRotation + eArc.ArcCenterToEndPoint)));
                    float distanceToPFrom = IxtadorPoint.DistancePointToPoint(point, pFrom);
                    float distanceToPTo = IxtadorPoint.DistancePointToPoint(point, pTo);
                    if (distanceToPFrom < distanceToPTo)
                        retVal = pFrom.Clone();
                    else
                        retVal = pTo.Clone();
                }
            }
            return retVal;
        }

        /// <summary>
        /// This method calculate the left boundary point of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the lower & left rectange corner coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="minimumX">the minimum x</param>
        /// <returns>is the minimum x has found</returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // Finds the smallest world x on the arc. A point at parametric angle t has x(t) = cx +
            // a·cos t·cos ω − b·sin t·sin ω, so the candidates are the two endpoints and the two
            // angles where dx/dt is zero; each stationary angle counts only when
            // MathUtil.AngleOnOrInsideRange places it within the start and sweep. It returns true
            // in every case.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation);
            double newShapeStart = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation);
            // The endpoints always belong to the arc, so their smaller x is the starting value.
            minimumX = (float)Math.Min(fes1, newShapeStart);
            // dx/dt = −a·sin t·cos ω − b·cos t·sin ω vanishes at tan t = −b·sin ω / (a·cos ω),
            // which this Atan2 solves.
            double semi = Math.Atan2(-minimumRadius * Math.Sin(eArc.ArcRotation), maximumRadius * Math.Cos(eArc.ArcRotation));
            float newSemiCircle;
            // Worked case: ω = 0, a = 2, b = 1, center at the origin, start π/2, sweep π (left
            // half): endpoints give x = 0; semi = 0 is off the arc, but semi + π = π is on it and
            // lowers the minimum to −2.
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                minimumX = Math.Min(minimumX, newSemiCircle);
            }

            // Atan2 returns values in [−π, π], so adding π and taking the remainder gives the
            // opposite stationary angle in [0, 2π).
            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                minimumX = Math.Min(minimumX, newSemiCircle);
            }

            return true;
        }

        /// <summary>
        /// This method calculate the lower boundary point of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the lower & left rectange corner coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="minimumY">the minimum y</param>
        /// <returns>is the minimum y has found</returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            // Same scheme as BoundaryMinimumX applied to y(t) = cy + a·cos t·sin ω + b·sin t·cos
            // ω. Worked case: ω = 0, a = 2, b = 1, center at the origin, start 0, sweep π:
            // endpoints give y = 0; semi = π/2 is on the arc but gives y = 1, not lower; 3π/2 is
            // off the arc, so the minimum stays 0.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation);
            double en = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation);
            minimumY = (float)Math.Min(fes1, en);
            // dy/dt = −a·sin t·sin ω + b·cos t·cos ω vanishes at tan t = b·cos ω / (a·sin ω),
            // which this Atan2 solves.
            double semi = Math.Atan2(minimumRadius * Math.Cos(eArc.ArcRotation), maximumRadius * Math.Sin(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                minimumY = Math.Min(minimumY, newSemiCircle);
            }

            // The opposite stationary angle, kept in [0, 2π) as in BoundaryMinimumX.
            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                minimumY = Math.Min(minimumY, newSemiCircle);
            }
            return true;
        }

        /// <summary>
        /// This method calculate the right boundary point of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the upper & right rectange corner coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="maximumX">the maximum x</param>
        /// <returns>is the maximum x has found</returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            // Mirror of BoundaryMinimumX with Max in place of Min; the same two stationary angles
            // are tested, since either can be the leftmost or the rightmost point depending on ω.
            // For ω = 0, a = 2, b = 1, start 0 and sweep π, the endpoints give 2 and −2 and the
            // maximum is 2.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation);
            double en = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation);
            maximumX = (float)Math.Max(fes1, en);
            // Same stationary angle as in BoundaryMinimumX, where dx/dt is zero.
            double semi = Math.Atan2(-minimumRadius * Math.Sin(eArc.ArcRotation), maximumRadius * Math.Cos(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                maximumX = Math.Max(maximumX, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                maximumX = Math.Max(maximumX, newSemiCircle);
            }
            return true;
        }

        /// <summary>
        /// This method calculate the upper boundary point of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the upper & right rectange corner coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="maximumY">the maximum y</param>
        /// <returns>is the maximum y has found</returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            // Mirror of BoundaryMinimumY using Max; in the upper-half worked case the stationary
            // angle π/2 lifts the maximum from the endpoints' 0 to 1.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation);
            double en = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation);
            maximumY = (float)Math.Max(fes1, en);
            // Same stationary angle as in BoundaryMinimumY, where dy/dt is zero.
            double semi = Math.Atan2(minimumRadius * Math.Cos(eArc.ArcRotation), maximumRadius * Math.Sin(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                maximumY = Math.Max(maximumY, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                maximumY = Math.Max(maximumY, newSemiCircle);
            }
            return true;
        }

        /// <summary>
        /// This method calculate the lower left corner position of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the lower & left rectangle corner coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="lowerLeftCorner"></param>
        /// <returns></returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            // Fills both coordinates of lowerLeftCorner in place: endpoint minima first, then the
            // two y-stationary angles and the two x-stationary angles, each lowering its
            // coordinate when it lies on the arc. The caller's point is overwritten, not combined
            // with its old values.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation);
            double en = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation);
            double ny1 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation);
            double ny2 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation);

            lowerLeftCorner.X = (float)Math.Min(fes1, en);
            lowerLeftCorner.Y = (float)Math.Min(ny1, ny2);

            // y-stationary angles first; they only touch Y, so the order against the x pair below
            // does not matter.
            double semi = Math.Atan2(minimumRadius * Math.Cos(eArc.ArcRotation), maximumRadius * Math.Sin(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                lowerLeftCorner.Y = Math.Min(lowerLeftCorner.Y, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                lowerLeftCorner.Y = Math.Min(lowerLeftCorner.Y, newSemiCircle);
            }

            // x-stationary angle, as in BoundaryMinimumX; it only touches X.
            semi = Math.Atan2(-minimumRadius * Math.Sin(eArc.ArcRotation), maximumRadius * Math.Cos(eArc.ArcRotation));
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                lowerLeftCorner.X = Math.Min(lowerLeftCorner.X, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                lowerLeftCorner.X = Math.Min(lowerLeftCorner.X, newSemiCircle);
            }
            return true;
        }

        /// <summary>
        /// This method calculate the upper right corner position of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the upper & right rectangle corner coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="upperRightCorner"></param>
        /// <returns></returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            // Fills upperRightCorner in place with the maxima, using the same candidates as
            // BoundaryLowerLeftCorner: endpoints, then the y-stationary and x-stationary angles
            // that lie on the arc. Old values in the passed point are discarded.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation);
            double en = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation);
            double ny1 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation);
            double ny2 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation);

            upperRightCorner.X = (float)Math.Max(fes1, en);
            upperRightCorner.Y = (float)Math.Max(ny1, ny2);

            // y-stationary angle, raising Y when on the arc.
            double semi = Math.Atan2(minimumRadius * Math.Cos(eArc.ArcRotation), maximumRadius * Math.Sin(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                upperRightCorner.Y = Math.Max(upperRightCorner.Y, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                upperRightCorner.Y = Math.Max(upperRightCorner.Y, newSemiCircle);
            }

            // x-stationary angle, raising X when on the arc.
            semi = Math.Atan2(-minimumRadius * Math.Sin(eArc.ArcRotation), maximumRadius * Math.Cos(eArc.ArcRotation));
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                upperRightCorner.X = Math.Max(upperRightCorner.X, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                upperRightCorner.X = Math.Max(upperRightCorner.X, newSemiCircle);
            }
            return true;
        }

        /// <summary>
        /// This method calculate the lower left and upper right corner position of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the lower left and upper right rectangle corners coordinate.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeBoundary"></param>
        /// <returns></returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            // Computes the whole tight box in one pass: both corners start from the endpoints, and
            // each stationary angle on the arc widens the lower and upper bound of its coordinate.
            // Worked case: ω = 0, a = 2, b = 1, center at the origin, start 0, sweep π: endpoints
            // (2,0) and (−2,0); y-stationary π/2 adds y = 1 while 3π/2 is off the arc;
            // x-stationary 0 and π give 2 and −2; the box runs from (−2, 0) to (2, 1).
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;

            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation);
            double en = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation);
            double ny1 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation);
            double ny2 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation);

            shapeBoundary.LowerLeftCorner.X = (float)Math.Min(fes1, en);
            shapeBoundary.LowerLeftCorner.Y = (float)Math.Min(ny1, ny2);

            shapeBoundary.UpperRightCorner.X = (float)Math.Max(fes1, en);
            shapeBoundary.UpperRightCorner.Y = (float)Math.Max(ny1, ny2);

            double semi = Math.Atan2(minimumRadius * Math.Cos(eArc.ArcRotation), maximumRadius * Math.Sin(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                // Each stationary value updates both bounds because one such angle can be a top or
                // a bottom depending on ω.
                shapeBoundary.LowerLeftCorner.Y = Math.Min(shapeBoundary.LowerLeftCorner.Y, newSemiCircle);
                shapeBoundary.UpperRightCorner.Y = Math.Max(shapeBoundary.UpperRightCorner.Y, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                shapeBoundary.LowerLeftCorner.Y = Math.Min(shapeBoundary.LowerLeftCorner.Y, newSemiCircle);
                shapeBoundary.UpperRightCorner.Y = Math.Max(shapeBoundary.UpperRightCorner.Y, newSemiCircle);
            }

            // x-stationary angle, as in BoundaryMinimumX; it widens both x bounds when on the arc.
            semi = Math.Atan2(-minimumRadius * Math.Sin(eArc.ArcRotation), maximumRadius * Math.Cos(eArc.ArcRotation));
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                shapeBoundary.LowerLeftCorner.X = Math.Min(shapeBoundary.LowerLeftCorner.X, newSemiCircle);
                shapeBoundary.UpperRightCorner.X = Math.Max(shapeBoundary.UpperRightCorner.X, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                shapeBoundary.LowerLeftCorner.X = Math.Min(shapeBoundary.LowerLeftCorner.X, newSemiCircle);
                shapeBoundary.UpperRightCorner.X = Math.Max(shapeBoundary.UpperRightCorner.X, newSemiCircle);
            }
            return true;
        }

        /// <summary>
        /// This method calculate the width of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the shape width.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="width">the shape's width</param>
        /// <returns></returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            // Width is the x extent of the tight box, found from the endpoints and the
            // x-stationary angles as in BoundaryMinimumX and BoundaryMaximumX; y is never
            // computed. For the left half of an axis-aligned ellipse with a = 2 the endpoints give
            // 0 and the angle π gives −2, so the width is 2.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double fes1 = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation);
            double en = eArc.Center.X + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation);

            float lowerLeftCornerX = (float)Math.Min(fes1, en);
            float upperRightCornerX = (float)Math.Max(fes1, en);

            double semi = Math.Atan2(-minimumRadius * Math.Sin(eArc.ArcRotation), maximumRadius * Math.Cos(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                lowerLeftCornerX = Math.Min(lowerLeftCornerX, newSemiCircle);
                upperRightCornerX = Math.Max(upperRightCornerX, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.X + maximumRadius * Math.Cos(semi) * Math.Cos(eArc.ArcRotation) - minimumRadius * Math.Sin(semi) * Math.Sin(eArc.ArcRotation));
                lowerLeftCornerX = Math.Min(lowerLeftCornerX, newSemiCircle);
                upperRightCornerX = Math.Max(upperRightCornerX, newSemiCircle);
            }

            // Both bounds start from the same two endpoint values and only spread apart, so the
            // width is never negative.
            width = upperRightCornerX - lowerLeftCornerX;
            return true;
        }

        /// <summary>
        /// This method calculate the height of the shape, meaning assume the shape is bounded by a
        /// rectangle, it will calculate the shape height.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="height">the shape's height</param>
        /// <returns></returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            // Height is the y extent of the tight box, from the endpoints and the y-stationary
            // angles only; for the upper half of an axis-aligned ellipse with b = 1 it is 1 − 0 =
            // 1.
            IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
            float maximumRadius = eArc.MaximumRadius;
            float minimumRadius = maximumRadius * eArc.MaxRadToMin;
            double ny1 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint) * Math.Cos(eArc.ArcRotation);
            double ny2 = eArc.Center.Y + maximumRadius * Math.Cos(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(eArc.ArcCenterToStartPoint + eArc.ArcCenterToEndPoint) * Math.Cos(eArc.ArcRotation);

            float lowerLeftCornerY = (float)Math.Min(ny1, ny2);
            float upperRightCornerY = (float)Math.Max(ny1, ny2);

            // y-stationary angle, as in BoundaryMinimumY; it can widen either bound.
            double semi = Math.Atan2(minimumRadius * Math.Cos(eArc.ArcRotation), maximumRadius * Math.Sin(eArc.ArcRotation));
            float newSemiCircle;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                lowerLeftCornerY = Math.Min(lowerLeftCornerY, newSemiCircle);
                upperRightCornerY = Math.Max(upperRightCornerY, newSemiCircle);
            }

            semi = (semi + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)semi, eArc.ArcCenterToStartPoint, eArc.ArcCenterToEndPoint))
            {
                newSemiCircle = (float)(eArc.Center.Y + maximumRadius * Math.Cos(semi) * Math.Sin(eArc.ArcRotation) + minimumRadius * Math.Sin(semi) * Math.Cos(eArc.ArcRotation));
                lowerLeftCornerY = Math.Min(lowerLeftCornerY, newSemiCircle);
                upperRightCornerY = Math.Max(upperRightCornerY, newSemiCircle);
            }
            height = upperRightCornerY - lowerLeftCornerY;
            return true;
        }
    }
}
