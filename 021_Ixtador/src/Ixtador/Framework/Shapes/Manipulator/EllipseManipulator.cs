/*
 * Carries out the shape-manipulator operations for elliptical arcs: moving, rotating and scaling
 * the stored parameters, re-fitting the arc after a general linear map, testing points and
 * rectangles, measuring distance to a point, and computing axis-aligned bounds. Most queries first
 * carry the query point into the ellipse's own frame by subtracting the center and rotating by
 * minus RotationAngle, where the curve is x²/a² + y²/b² = 1. Distance queries find curve points
 * whose normal passes through the query point as real roots of a quartic and compare them with the
 * arc's end points. Bounds combine the end points with the parameters where x or y is stationary.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Manipulator for elliptical arcs. The arc is stored as a center, a major semi-axis length, an
    /// eccentricity ratio (minor/major), a rotation angle, a start angle and a signed sweep angle,
    /// all angles in radians. Every public method casts the incoming shape to IxtadorEllipticalArc,
    /// so passing any other shape type throws InvalidCastException.
    /// </summary>
    [Serializable]
    public sealed class EllipseManipulator : IShapeManipulator
    {
        /// <summary>
        /// Holds no state; every method works only on the shape and values passed in.
        /// </summary>
        public EllipseManipulator()
        {
        }

        /// <summary>
        /// 
        /// Ellipse Specific Methods
        /// ------------------------
        /// 
        /// </summary>
        private int EllipseCurve(int n, double x, double y, double[] a, double[] b, List<double> roots)
        {
            // Finds real roots of the degree-n polynomial a (highest power first) by Bairstow's
            // method. It refines a quadratic factor x² − xA·x − yA from the start guess (x, y),
            // adds that factor's real roots, then deflates to the quotient left in b and recurses
            // on it. Complex pairs are dropped, so roots receives only real values. Returns 1 when
            // an iteration reaches 100 steps without converging, leaving in the list only roots
            // found before that; otherwise returns 0. b needs at least n + 1 slots.
            double xA, yA, A, B, C, D, G, r;

            // E starts equal to minx, so the loop test holds and the body runs at least once.
            // Afterwards E and F hold the remainder terms b[n] and b[n-1], and the loop ends when
            // both are below minx in magnitude.
            const double minx = 0.1E-8;
            double E = 0.1E-8;
            double F = 0.1E-10;

            xA = x;
            yA = y;

            // Secant Method
            int count = 0;
            while (Math.Abs(E) >= minx || Math.Abs(F) >= minx)
            {
                if (++count >= 100)
                    return 1;

                // Synthetic division by x² − xA·x − yA: b[0..n-2] becomes the quotient, and
                // b[n-1], b[n] are the remainder terms that must vanish for the factor to be
                // exact.
                b[0] = a[0];
                b[1] = a[1] + xA * b[0];
                for (int i = 2; i <= n; i++)
                {
                    b[i] = a[i] + xA * b[i - 1] + yA * b[i - 2];
                }
                // A second division by the same factor, kept only in the rolling values C, D and
                // G, gives the partial derivatives that the correction step below uses.
                G = D = C = 0.0;
                for (int i = 0; i < n; i++)
                {
                    G = D;
                    D = C;
                    C = b[i] + xA * D + yA * G;
                }
                E = b[n];
                F = b[n - 1];
                // A is the determinant of the 2×2 correction system; B and r are the numerators of
                // the updates added to xA and yA.
                A = C * G - D * D;
                B = F * D - E * G;
                r = E * D - F * C;
                xA += B / A;
                yA += r / A;
            }
            // The converged factor's roots are (xA ± √(xA² + 4·yA))/2. For xA = 3 and yA = −2 the
            // factor is x² − 3x + 2, the discriminant is 1, and the roots 2 and 1 are added. A
            // negative discriminant means a complex pair, which is skipped.
            r = xA * xA + 4.0 * yA;
            if (r >= 0.0)
            {
                r = Math.Sqrt(r);
                roots.Add((xA + r) / 2);
                roots.Add((xA - r) / 2);
            }
            // n becomes the quotient's degree. Above 2 the quotient is solved the same way,
            // starting from the converged factor and deflating in place in b. A quadratic
            // quotient, which is the case for the quartic from ClosestPointTo, is solved by the
            // quadratic formula.
            n -= 2;
            if (n > 2)
            {
                EllipseCurve(n, xA, yA, b, b, roots);
            }
            else if (n == 2)
            {
                r = b[1] * b[1] - 4.0 * b[0] * b[2];
                if (r >= 0.0)
                {
                    r = Math.Sqrt(r);
                    roots.Add((-b[1] + r) / (2.0 * b[0]));
                    roots.Add((-b[1] - r) / (2.0 * b[0]));
                }
            }
            else
            {
                roots.Add(-b[2] / b[0]);
            }
            return 0;
        }

        /// <summary>
        /// Measures along the line from the ellipse center through point, with semi-axes a and b.
        /// The real roots t = ±ab/√(b²x² + a²y²) of Aa·t² + Cc = 0 carry point onto the curve, and
        /// the smaller of the two resulting distances is returned. For a centered ellipse with a =
        /// 2, b = 1 and point (4, 0): Aa = 16, Cc = −4, t = ±0.5. The candidates (2, 0) and (−2, 0)
        /// lie 2 and 6 away, so 2 is returned. The arc's sweep is not consulted.
        /// </summary>
        private static float DistanceFromPoint(IxtadorEllipticalArc ellipArc, IxtadorPoint point)
        {
            float[] p = new float[5];

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            float Aa = B * B * (point.X * point.X) + A * A * (point.Y * point.Y);
            float Bb = 0.0F;
            float Cc = -A * A * B * B;
            float[] a =
            {
          Aa,
          Bb,
          Cc
        };


            // A point equal to the center returns the minor semi-axis length, the shortest
            // center-to-curve distance, without solving.
            if (ellipArc.Center.Equals(point))
            {
                float dist1 = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
                // point at the center
                return dist1;
            }

            // Bb is always 0, so this tests Aa. For nonzero axes Aa is 0 only when both
            // coordinates of point are 0, and then 0 is returned.
            if ((Aa != 0) || (Bb != 0))
            {
                // Only roots with an imaginary part of exactly zero are used as scale factors.
                ComplexNumber[] xRoots = MathUtil.FindRoot(a);
                int j = 0;
                for (int i = 0; i < xRoots.Length; i++)
                {
                    if (xRoots[i].ImaginaryNumber == 0)
                    {
                        IxtadorPoint pomPoint = StaticPoint.GetPoint();
                        // Each real root t gives the candidate Center + t·(point − Center) on the
                        // line through the center and point.
                        pomPoint.SetX((float) xRoots[i].RealNumber * (point.X - ellipArc.Center.X) + ellipArc.Center.X);
                        pomPoint.SetY((float) xRoots[i].RealNumber * (point.Y - ellipArc.Center.Y) + ellipArc.Center.Y);
                        p[j++] = IxtadorPoint.Distance(pomPoint, point);
                    }
                }
                // p[0] is the first real candidate and p[1] the second. If no root was real, p[0]
                // keeps its default 0 and 0 is returned.
                float pomMin = p[0];
                if ((j == 2) && (p[j - 1] < pomMin)) pomMin = p[j - 1];
                return pomMin;
            }
            else
            {
                return (float)(0.0);
            }
        }

        /// <summary>
        /// Tests whether segment p2→p3 meets the axis-aligned ellipse with semi-axes a and b
        /// centered at p1, limited to the parameter range that starts at a1 with sweep b1. Writing
        /// the segment as (m3 + t·m1, m4 + t·m2) relative to p1 and substituting into b²x² + a²y² =
        /// a²b² gives m·t² + m5·t + m6 = 0. A real root with 0 ≤ t ≤ 1 lies on the segment, and its
        /// parametric angle atan2(y/b, x/a) must be inside the arc's range. A zero-length segment
        /// makes m and m5 zero and yields false.
        /// </summary>
        private static bool CheckIxtadorLineIntersection(float a, float b, IxtadorPoint p1, float a1, float b1, IxtadorPoint p2, IxtadorPoint p3)
        {
            bool rtv = false;
            double m1 = p3.X - p2.X;
            double m2 = p3.Y - p2.Y;
            double m3 = p2.X - p1.X;
            double m4 = p2.Y - p1.Y;
            double m, m5, m6;
            m = b * b * m1 * m1 + a * a * m2 * m2;
            m5 = b * b * 2.0F * m1 * m3 + a * a * 2.0F * m2 * m4;
            m6 = b * b * m3 * m3 + a * a * m4 * m4 - a * a * b * b;

            // The coefficients are narrowed to float for MathUtil.FindRoot.
            float[] A2 = { (float)m, (float)m5, (float)m6 };

            if (!((m == 0) && (m5 == 0)))
            {
                ComplexNumber[] roots = MathUtil.FindRoot(A2);

                for (int i = 0; i < roots.Length; i++)
                {
                    if (roots[i].ImaginaryNumber == 0)
                    {
                        float pomT = ((float)(roots[i].RealNumber));
                        // For a = 2, b = 1, p1 at the origin and segment (0, −2)→(0, 2): m = 64,
                        // m5 = −64, m6 = 12, so t = 0.25 and 0.75. The hits (0, −1) and (0, 1)
                        // have parametric angles −π/2 and π/2, and either one inside the range
                        // makes the result true.
                        if ((pomT >= 0.0) && (pomT <= 1.0))
                        {
                            double pomX = (pomT * m1 + m3) / a;

                            if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2((pomT * m2 + m4) / b, pomX), a1, b1))
                            {
                                rtv = true;
                            }
                        }
                    }
                }
            }
            return rtv;
        }

        #region IShapeManipulator Members

        public IxtadorManipulatorType ManipulatorType { get => IxtadorManipulatorType.Ellipse; }

        /// <summary>
        /// The copy is a fresh shape from the factory filled from the source by Copy.
        /// The source shape is left unchanged.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape newShape = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            newShape.Copy(shape);
            return newShape;
        }


        /// <summary>
        /// Only the center moves; the axes, rotation and angles are all measured from the center
        /// and need no change.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            // Move ellipse Center
            ellipArc.Center.Move(dx, dy);
        }

        /// <summary>
        /// The center turns by Center.Rotate's rule, and the axes turn with it as angle is added to
        /// RotationAngle. StartAngle and SweepAngle are parameters in the ellipse's own frame (the
        /// bound methods place points at Center + R(RotationAngle)·(a·cos t, b·sin t)), so they
        /// stay as they are. RotationAngle is not reduced modulo 2π.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            ellipArc.Center.Rotate(angle);
            ellipArc.RotationAngle = ellipArc.RotationAngle + angle;
        }

        /// <summary>
        /// Same as the overload above, except the center turns about refPoint. The change in
        /// orientation does not depend on the pivot, so RotationAngle gains the same angle.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            ellipArc.Center.Rotate(angle, refPoint);
            ellipArc.RotationAngle = ellipArc.RotationAngle + angle;
        }

        /// <summary>
        /// A uniform factor goes through the two-factor overload.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            this.Scale(shape, scaleFactor, scaleFactor);
        }

        /// <summary>
        /// Finds the new semi-axes as images of the old ellipse under diag(scaleX, scaleY). The
        /// parameter-t point maps to S·R(φ)·(a·cos t, b·sin t), and its length is stationary where
        /// tan 2t = B/AA, so BB is one stationary parameter and BB + π/2 the other. The image at BB
        /// sets MajorLength and RotationAngle, and the image at BB + π/2 sets the ratio. Every new
        /// value is computed from locals read before any property is written, so the order of the
        /// writes at the end does not matter.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            double majorAxis = ellipArc.MajorLength;
            double minorAxis = majorAxis * ellipArc.RatioMinorMajor;
            double phi = ellipArc.RotationAngle;

            // Equation of ellipse is 
            // A*x^2 + B*x*y + C*y^2 + F = 0 where
            double A = minorAxis * minorAxis - ((minorAxis * minorAxis + majorAxis * majorAxis) * Math.Pow(Math.Cos(phi), 2));
            double C = minorAxis * minorAxis - ((minorAxis * minorAxis + majorAxis * majorAxis) * Math.Pow(Math.Sin(phi), 2));
            double B = majorAxis * minorAxis * Math.Sin(2 * phi) * (Math.Pow(scaleX, 2) - Math.Pow(scaleY, 2));
            double AA = A * Math.Pow(scaleX, 2) + C * Math.Pow(scaleY, 2);
            // When B and AA are both zero every parameter gives the same length, as for a circle
            // scaled uniformly. π/2 is used then instead of taking atan of 0/0, which would be
            // NaN.
            double BB = B == 0 && AA == 0 ? Math.PI / 2 : Math.Atan(B / AA) / 2;
            // For a = 2, b = 1, φ = 0 and both factors 3: A = −4, C = 1, B = 0, AA = −27 and BB =
            // 0. The major image is (6, 0) and the minor image about (0, 3), giving MajorLength 6,
            // ratio 0.5 and RotationAngle 0.
            double majorx = (majorAxis * Math.Cos(BB) * Math.Cos(phi) - minorAxis * Math.Sin(BB) * Math.Sin(phi)) * scaleX;
            double majory = (majorAxis * Math.Cos(BB) * Math.Sin(phi) + minorAxis * Math.Sin(BB) * Math.Cos(phi)) * scaleY;
            double newMajorAxis = Math.Sqrt(Math.Pow(majorx, 2) + Math.Pow(majory, 2));
            double minorx = (majorAxis * Math.Cos(BB + Math.PI / 2) * Math.Cos(phi) - minorAxis * Math.Sin(BB + Math.PI / 2) * Math.Sin(phi)) * scaleX;
            double minory = (majorAxis * Math.Cos(BB + Math.PI / 2) * Math.Sin(phi) + minorAxis * Math.Sin(BB + Math.PI / 2) * Math.Cos(phi)) * scaleY;
            double newMinorAxis = Math.Sqrt(Math.Pow(minorx, 2) + Math.Pow(minory, 2));

            // The center is scaled by Center.Scale's own rule; the axis lengths and orientation
            // above do not depend on where the center lies.
            ellipArc.Center.Scale(scaleX, scaleY);
            ellipArc.RatioMinorMajor = (float)(newMinorAxis / newMajorAxis);
            ellipArc.RotationAngle = (float)Math.Atan2(majory, majorx);
            ellipArc.MajorLength = (float)newMajorAxis;
        }

        /// <summary>
        /// Same computation as the overload without a pivot. Scaling about refPoint instead of
        /// another point only shifts the result, so only the center update differs.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            double majorAxis = ellipArc.MajorLength;
            double minorAxis = majorAxis * ellipArc.RatioMinorMajor;
            double phi = ellipArc.RotationAngle;


            // Equation of ellipse is 
            // A*x^2 + B*x*y + C*y^2 + F = 0 where
            double A = minorAxis * minorAxis - ((minorAxis * minorAxis + majorAxis * majorAxis) * Math.Pow(Math.Cos(phi), 2));
            double C = minorAxis * minorAxis - ((minorAxis * minorAxis + majorAxis * majorAxis) * Math.Pow(Math.Sin(phi), 2));
            double B = majorAxis * minorAxis * Math.Sin(2 * phi) * (Math.Pow(scaleX, 2) - Math.Pow(scaleY, 2));
            double AA = A * Math.Pow(scaleX, 2) + C * Math.Pow(scaleY, 2);
            double BB = B == 0 && AA == 0 ? Math.PI / 2 : Math.Atan(B / AA) / 2;
            double majorx = (majorAxis * Math.Cos(BB) * Math.Cos(phi) - minorAxis * Math.Sin(BB) * Math.Sin(phi)) * scaleX;
            double majory = (majorAxis * Math.Cos(BB) * Math.Sin(phi) + minorAxis * Math.Sin(BB) * Math.Cos(phi)) * scaleY;
            double newMajorAxis = Math.Sqrt(Math.Pow(majorx, 2) + Math.Pow(majory, 2));
            double minorx = (majorAxis * Math.Cos(BB + Math.PI / 2) * Math.Cos(phi) - minorAxis * Math.Sin(BB + Math.PI / 2) * Math.Sin(phi)) * scaleX;
            double minory = (majorAxis * Math.Cos(BB + Math.PI / 2) * Math.Sin(phi) + minorAxis * Math.Sin(BB + Math.PI / 2) * Math.Cos(phi)) * scaleY;
            double newMinorAxis = Math.Sqrt(Math.Pow(minorx, 2) + Math.Pow(minory, 2));

            ellipArc.Center.Scale(scaleX, scaleY, refPoint);
            ellipArc.RatioMinorMajor = (float)(newMinorAxis / newMajorAxis);
            ellipArc.RotationAngle = (float)Math.Atan2(majory, majorx);
            ellipArc.MajorLength = (float)newMajorAxis;
        }

        /// <summary>
        /// shapeBoundary is not used; scaling goes through the refPoint overload.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            this.Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Maps the arc through IxtadorPoint.Transform with coefficients a, b, c, d and the shift.
        /// It samples the arc into polyline points, transforms those points and fits an elliptical
        /// arc back through them. If fewer than three points remain, or the fit returns null, the
        /// transformed points come back as a polyline instead.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            List<IxtadorPoint> points = new List<IxtadorPoint>();

            // Explode elliptical arc into polyLine
            float ellipseAbsoluteFactor = ellipArc.MajorLength * 0.1F;
            // The sampling factor is a tenth of MajorLength, for example 5 for a major length of
            // 50. A zero major length would give 0, so 0.00001 is used instead.
            ellipseAbsoluteFactor = ellipseAbsoluteFactor == 0 ? 0.00001f : ellipseAbsoluteFactor;
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes
                (ellipArc, ExplodeOption.NumberOfPoints, false, ellipseAbsoluteFactor);

            int j;
            // Each result shape must be an IxtadorPolyline or the cast throws. Each pass replaces
            // points with the current shape's list, so after the loop points is the last shape's
            // list. With no result shapes it stays the empty list made above, and an empty
            // polyline is returned.
            for (int i = 0; i < result.ResultShapes.Count; i++)
            {
                points = ((IxtadorPolyline)result.ResultShapes[i]).Points;

                // Transform points
                for (j = 0; j < points.Count; j++)
                {
                    // Transform changes the points inside the explode result in place.
                    points[j].Transform(a, b, c, d, xShift, yShift);
                }
            }

            // The fitter takes the direction from the middle point and is told whether the sweep
            // passes π.
            IxtadorEllipticalArc ell;

            // Create ellipse, else create polyline
            if (points.Count >= 3)
            {
                if ((ell = ShapeOptimizer.ArcFromPolylineArray(points, Math.Abs(ellipArc.SweepAngle) > Math.PI, IxtadorManipulatorType.EllipticalArc)) != null)
                {
                    return ell;
                }
                else  // return polyline
                {
                    IxtadorPolyline newPolyLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    newPolyLine.Points = points;
                    return newPolyLine;
                }
            }
            // Fewer than three points cannot be fitted to an arc, so they are returned as a
            // polyline.
            IxtadorPolyline polyLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyLine.Points = points;
            return polyLine;
        }

        /// <summary>
        /// Tests the point in the ellipse's own frame. For local x the curve's height is b·√(1 −
        /// x²/a²), written here as |x·tan(acos(x/a))|·ratio, and the point lies on the full ellipse
        /// when |y| matches that height within 0.00001. The acos value phi is then used as the
        /// point's parameter and checked against the arc's angle range.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            bool onArc = false;

            // Working on a copy keeps Move and Rotate below from changing the caller's point.
            IxtadorPoint pomPoint = StaticPoint.GetPoint();
            StaticPoint.Copy(pomPoint, point);

            // DISPLACE
            pomPoint.Move(
                -ellipArc.Center.X, -ellipArc.Center.Y);

            // ROTATE BACK
            pomPoint.Rotate(-ellipArc.RotationAngle);
            // When |local x| > a, acos gives NaN, every later comparison is false, and the point
            // is reported off the arc. Example: a = 2, ratio 0.5, local point (1, 0.866). Then phi
            // = π/3, |1·tan(π/3)| = 1.732, and times 0.5 that gives 0.866, which matches |y|.
            double phi = Math.Acos(pomPoint.X / ellipArc.MajorLength);
            float x = (float)Math.Abs(pomPoint.X * Math.Tan(phi));
            float y = (float)Math.Abs(pomPoint.Y);
            // At phi ≈ π/2 the point lies over the center, where tan is unbounded, so the height
            // is taken directly as the minor semi-axis b.
            if (Math.Abs(phi - Math.PI / 2) < 0.00001)
            {
                x = ellipArc.MajorLength;
                x = x * ellipArc.RatioMinorMajor;
            }
            else if ((Math.Abs(phi - Math.PI / 2) < 0.00001) || Math.Abs(phi) < 0.00001)
            {
                x = ellipArc.MajorLength;
                y = (float)Math.Abs(pomPoint.X);
            }
            else
            {
                x = x * ellipArc.RatioMinorMajor;
            }
            if (Math.Abs(x - y) < 0.00001)
            {
                // A point on the positive local x axis has its phi raised from about 0 to about 2π
                // before the range test.
                if (Math.Abs(Math.Atan2(pomPoint.Y, pomPoint.X)) < 0.00001)
                {
                    phi += 2 * Math.PI;
                }
                // Math.IEEERemainder by 2π gives a value in [−π, π], and negative values are
                // shifted up, so the start angle used lies in [0, 2π). For example, −π/2 becomes
                // 3π/2 and 7 becomes about 0.717. The two-sided test accepts phi between start and
                // start + sweep in whichever direction the sweep runs.
                float StartAngle = ((float)Math.IEEERemainder(ellipArc.StartAngle, (float)(2 * Math.PI)));
                if (StartAngle < 0) StartAngle = (float)(2 * Math.PI + StartAngle);
                if ((phi >= StartAngle &&
                       phi <= StartAngle + ellipArc.SweepAngle) ||
                      (phi <= StartAngle &&
                       phi >= StartAngle + ellipArc.SweepAngle))
                    onArc = true;
            }
            return onArc;
        }

        /// <summary>
        /// Classifies a point only for a closed ellipse with |SweepAngle| ≥ 2π; any partial arc
        /// gives Nondeterministic. It uses the same height test as IsPointOnTheShape: |y| within
        /// 0.00001 of the curve's height at x is on the shape, below that height is inside, and
        /// anything else is outside.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            if (Math.Abs(ellipArc.SweepAngle) >= (Math.PI * 2))
            {
                IxtadorPoint pomPoint = StaticPoint.GetPoint();
                StaticPoint.Copy(pomPoint, point);

                // DISPLACE
                pomPoint.Move(
                    -ellipArc.Center.X, -ellipArc.Center.Y);

                // ROTATE BACK
                pomPoint.Rotate(-ellipArc.RotationAngle);
                // When |local x| > a, acos is NaN, both comparisons at the end fail, and the point
                // is reported Outside, since it lies beyond the major-axis ends.
                double phi = Math.Acos(pomPoint.X / ellipArc.MajorLength);
                float x = (float)Math.Abs(pomPoint.X * Math.Tan(phi));
                float y = (float)Math.Abs(pomPoint.Y);
                if (Math.Abs(phi - Math.PI / 2) < 0.00001)
                {
                    x = ellipArc.MajorLength;
                    x = x * ellipArc.RatioMinorMajor;
                }
                else if ((Math.Abs(phi - Math.PI / 2) < 0.00001) || Math.Abs(phi) < 0.00001)
                {
                    x = ellipArc.MajorLength;
                    y = (float)Math.Abs(pomPoint.X);
                }
                else
                {
                    x = x * ellipArc.RatioMinorMajor;
                }

                if (Math.Abs(x - y) < 0.00001)
                {
                    return PointLocation.OnTheShape;
                }
                else if (y < x)
                {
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
        /// Turns the rectangle's corners about the center by −RotationAngle so the ellipse is
        /// axis-aligned in that frame. Each of the four edges is then tested against the arc with
        /// CheckIxtadorLineIntersection, stopping at the first hit. An arc lying wholly inside the
        /// rectangle without touching an edge gives false; CrossesOrInsideRectangle covers that
        /// case through InsideRectangle.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float majorLength = ellipArc.MajorLength;
            float minorLength = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            IxtadorPoint center = ellipArc.Center;
            // startAngle holds RotationAngle, the ellipse's orientation, not the arc's StartAngle,
            // which is ellipArcStart.
            float startAngle = ellipArc.RotationAngle;
            float ellipArcStart = ellipArc.StartAngle;
            float ellipArcSweep = ellipArc.SweepAngle;

            // The corners are built from UpperLeft and LowerRight in the order ul, bl, br, ur
            // around the rectangle, so the four edge calls below cover all four sides.
            IxtadorPoint ul = GlobalPoint.GetPoint(rect.UpperLeft.X, rect.UpperLeft.Y);
            IxtadorPoint bl = GlobalPoint.GetPoint(rect.UpperLeft.X, rect.LowerRight.Y);
            IxtadorPoint br = GlobalPoint.GetPoint(rect.LowerRight.X, rect.LowerRight.Y);
            IxtadorPoint ur = GlobalPoint.GetPoint(rect.LowerRight.X, rect.UpperLeft.Y);

            // Let rotation point to be center of ellipse
            ul.Rotate(-startAngle, center);
            bl.Rotate(-startAngle, center);
            br.Rotate(-startAngle, center);
            ur.Rotate(-startAngle, center);

            if (CheckIxtadorLineIntersection(majorLength, minorLength, center, ellipArcStart, ellipArcSweep, ul, bl)) return true;
            if (CheckIxtadorLineIntersection(majorLength, minorLength, center, ellipArcStart, ellipArcSweep, bl, br)) return true;
            if (CheckIxtadorLineIntersection(majorLength, minorLength, center, ellipArcStart, ellipArcSweep, br, ur)) return true;
            if (CheckIxtadorLineIntersection(majorLength, minorLength, center, ellipArcStart, ellipArcSweep, ur, ul)) return true;
            return false;
        }

        /// <summary>
        /// Holds when the arc's bounding box from Boundary lies within rect on both axes, bounds
        /// included. The tests read rect.UpperLeft as the smaller x and y and rect.LowerRight as
        /// the larger, matching how Boundary fills pomRect.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            IxtadorRectangle pomRect = new IxtadorRectangle();
            bool rtv = ellipArc.Boundary(pomRect);
            if (pomRect.UpperLeft.X >= rect.UpperLeft.X)
              if (pomRect.UpperLeft.X <= rect.LowerRight.X)
                if (pomRect.UpperLeft.Y >= rect.UpperLeft.Y)
                  if (pomRect.UpperLeft.Y <= rect.LowerRight.Y)
                    if (pomRect.LowerRight.X >= rect.UpperLeft.X)
                      if (pomRect.LowerRight.X <= rect.LowerRight.X)
                        if (pomRect.LowerRight.Y >= rect.UpperLeft.Y)
                          if (pomRect.LowerRight.Y <= rect.LowerRight.Y)
                            return true;
            return false;
        }

        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            // The || stops once InsideRectangle returns true, so the edge tests run only for arcs
            // that are not contained in rect.
            return (this.InsideRectangle(ellipArc, rect) || 
                    this.CrossesRectangle(ellipArc, rect));
        }

       /// <summary>
       /// Works in the ellipse's own frame, with a² in aMajor and b² in aMinor. The quartic's real
       /// roots are x-coordinates of curve points whose normal passes through the query point, and
       /// each root gives two candidates (x, ±y). A candidate whose normal runs toward or away from
       /// the point within 0.001 rad competes with the arc's two end points. The distance from
       /// DistanceFromPoint, measured along the center line, is compared last. A zero ratio skips
       /// all of this and goes to the branch after the block.
       /// </summary>
       public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            // Represent point with coordinates with respect to the
            // local coordinate system, where the shape has its x and y axis.
            IxtadorPoint pomPoint = StaticPoint.GetPoint();
            StaticPoint.Copy(pomPoint, point);

            // Displace ellipse to the first quadrant of its center
            pomPoint.Move(
                -ellipArc.Center.X, -ellipArc.Center.Y);

            // Rotate (back) the ellipse so that it comes with its axes along
            // the Cartesian coordinates.
            pomPoint.Rotate(-ellipArc.RotationAngle);

            double aMajor = ellipArc.MajorLength * ellipArc.MajorLength;
            double aMinor = aMajor * ellipArc.RatioMinorMajor * ellipArc.RatioMinorMajor;
            double A, B, C, D;
            // Coefficients of the quartic in x, highest power first. They are passed to
            // FindRoot in the order leading, B, A, C, D.
            double leading = (aMajor - aMinor) * (aMajor - aMinor);
            B = -2.0 * aMajor * pomPoint.X * (aMajor - aMinor);
            A = aMajor * (aMajor * pomPoint.X * pomPoint.X + aMinor *
                pomPoint.Y * pomPoint.Y - (aMajor - aMinor) * (aMajor - aMinor));
            C = 2.0 * aMajor * aMajor * pomPoint.X * (aMajor - aMinor);
            D = -aMajor * aMajor * aMajor * pomPoint.X * pomPoint.X;
            // X holds the real roots. A quartic has at most four, so five slots are enough, and n
            // counts those filled.
            float[] X = new float[5];
            int n = 0;
            double mindist;
            float[] b;
            ComplexNumber[] z;
            double ddx, ddy, edx, edy, ty, normalAngle, lineAngle, dist, dshape;

            if (ellipArc.RatioMinorMajor != 0)
            {
                b = new float[]
                {
                    (float) leading,
                    (float) B,
                    (float) A,
                    (float) C,
                    (float) D
                };

                // The points on the ellipse whose normal passes through the
                // given point are the zeros of a polynomial of fourth degree.
                if (C != 0 || A != 0 || B != 0)
                {
                    // Reached only when one of C, A or B is nonzero. Otherwise n stays 0, and only
                    // the end points and the center-line distance count.
                    z = MathUtil.FindRoot(b);

                    // Choose only the real roots.
                    for (int i = 0; i < z.Length; i++)
                    {
                        if (z[i].ImaginaryNumber == 0)
                        {
                            X[n++] = (float)z[i].RealNumber;
                        }
                    }
                }

                // Distances to the start and end points of the arc
                ddx = ellipArc.MajorLength * Math.Cos(ellipArc.StartAngle);
                // The start and end points are (a·cos t, b·sin t) at t = StartAngle and t =
                // StartAngle + SweepAngle, in the same local frame as pomPoint. The nearer of the
                // two is the first candidate distance.
                ddy = ellipArc.MajorLength * ellipArc.RatioMinorMajor *
                    Math.Sin(ellipArc.StartAngle);
                edx = ellipArc.MajorLength * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle);
                edy = ellipArc.MajorLength * ellipArc.RatioMinorMajor *
                    Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle);

                mindist = Math.Sqrt((ddx - pomPoint.X) * (ddx - pomPoint.X) + (ddy - pomPoint.Y) *
                    (ddy - pomPoint.Y));
                dshape = Math.Sqrt((edx - pomPoint.X) * (edx - pomPoint.X) + (edy - pomPoint.Y) *
                    (edy - pomPoint.Y));
                if (mindist > dshape)
                    mindist = dshape;

                for (int i = 0; i < n; i++)
                {
                    // The curve height b·√(1 − x²/a²) at each root. Math.Abs keeps a root that
                    // rounding puts slightly beyond ±a from producing NaN.
                    ty = ellipArc.MajorLength * ellipArc.RatioMinorMajor *
                        Math.Sqrt(Math.Abs(1.0 - X[i] * X[i] / aMajor));
                    // The outward normal at (x, y) points along (x/a², y/b²), that is at
                    // atan2(y·a², x·b²). The line to the query point must run along it or against
                    // it (±π) for the candidate to be a foot of a perpendicular. Example: a = 2, b
                    // = 1, candidate (0, 1) and query (0, 3) give normal angle π/2, line angle π/2
                    // and distance 2.
                    normalAngle = Math.Atan2(ty * aMajor, X[i] * aMinor);
                    lineAngle = Math.Atan2(pomPoint.Y - ty, pomPoint.X - X[i]);
                    if (MathUtil.DoubleEq(normalAngle, lineAngle, 0.001) ||
                        MathUtil.DoubleEq(normalAngle + Math.PI, lineAngle, 0.001) ||
                        MathUtil.DoubleEq(normalAngle - Math.PI, lineAngle, 0.001))
                    {
                        dist = pomPoint.Distance(X[i], (float)ty);
                        if (dist < mindist)
                            mindist = dist;
                    }
                    // The mirror candidate (x, −y) is tested the same way, since each root gives
                    // only x.
                    ty = -ty;
                    normalAngle = Math.Atan2(ty * aMajor, X[i] * aMinor);
                    lineAngle = Math.Atan2(pomPoint.Y - ty, pomPoint.X - X[i]);
                    if (MathUtil.DoubleEq(normalAngle, lineAngle, 0.001) ||
                        MathUtil.DoubleEq(normalAngle + Math.PI, lineAngle, 0.001) ||
                        MathUtil.DoubleEq(normalAngle - Math.PI, lineAngle, 0.001))
                    {
                        dist = pomPoint.Distance(X[i], (float)ty);
                        if (dist < mindist)
                            mindist = dist;
                    }
                }

                // The center-line distance from DistanceFromPoint replaces the result when it is
                // smaller.
                float dist1 = DistanceFromPoint(ellipArc, pomPoint);
                if (dist1 < mindist)
                {
                    return dist1;
                }

                return (float)mindist;
            }

            // Reached only when RatioMinorMajor is zero.
            if (Math.Abs(ellipArc.SweepAngle) >= Math.PI * 2)
                return Math.Abs(IxtadorPoint.Distance(ellipArc.Center, point) - ellipArc.MajorLength);

            float pomDist = ellipArc.Center.Distance(point);
            pomDist = (pomDist < 0) ? (float)(IxtadorMathConstants.TWO_PI + pomDist) : pomDist;

            float minYsweep = ellipArc.StartAngle;
            float maxYsweep = ellipArc.StartAngle + ellipArc.SweepAngle;

            if (minYsweep > maxYsweep)
            {
                minYsweep = maxYsweep;
                maxYsweep = ellipArc.StartAngle;
            }

            if (pomDist >= minYsweep && pomDist <= maxYsweep)
            {
                return Math.Abs(IxtadorPoint.Distance(ellipArc.Center, point) - ellipArc.MajorLength);
            }

            IxtadorPoint Xs = IxtadorPoint.CreatePoint((float)(ellipArc.MajorLength * Math.Cos(ellipArc.StartAngle)),
                (float)(ellipArc.MajorLength * Math.Sin(ellipArc.StartAngle)));
            IxtadorPoint Xe = IxtadorPoint.CreatePoint((float)(ellipArc.MajorLength * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle)),
                (float)(ellipArc.MajorLength * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle)));

            float s = IxtadorPoint.Distance(Xs, point);
            float e = IxtadorPoint.Distance(Xe, point);

            return (s > e) ? e : s;
        }

        /// <summary>
        /// Finds the nearest point with the same quartic as ShortestDistanceFromPoint, but in
        /// double precision and solved by EllipseCurve from the start guess (0, 0). The nearer arc
        /// end point is the first candidate. A root is accepted when the normal's slope at (x, ±y)
        /// matches the slope of the line to the query point within 0.001 and the foot passes
        /// ellipArc.IsPointOnTheShape. The chosen point is built in the local frame and carried
        /// back at the end.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            IxtadorPoint pomPoint = StaticPoint.GetPoint();
            // resultPoint comes from StaticPoint.GetPoint and is the object returned.
            IxtadorPoint resultPoint = StaticPoint.GetPoint();

            StaticPoint.Copy(pomPoint, point);

            // Displace ellipse to the first quadrant of its center
            pomPoint.Move(
                -ellipArc.Center.X, -ellipArc.Center.Y);
            pomPoint.Rotate(-ellipArc.RotationAngle);

            double aMajor = ellipArc.MajorLength * ellipArc.MajorLength;
            double aMinor = aMajor * ellipArc.RatioMinorMajor * ellipArc.RatioMinorMajor;
            double A, B, C, D;
            double leading = (aMajor - aMinor) * (aMajor - aMinor);
            B = -2.0 * aMajor * pomPoint.X * (aMajor - aMinor);
            A = aMajor * (aMajor * pomPoint.X * pomPoint.X + aMinor *
                pomPoint.Y * pomPoint.Y - (aMajor - aMinor) * (aMajor - aMinor));
            C = 2 * aMajor * aMajor * pomPoint.X * (aMajor - aMinor);
            D = -aMajor * aMajor * aMajor * pomPoint.X * pomPoint.X;
            List<double> X = new List<double>();

            double[] P = {
                    leading,
                    B,
                    A,
                    C,
                    D
                };
            double distMin;
            // The quartic has degree 4, so EllipseCurve's deflation ends in its quadratic branch.
            // P.Length slots are given for the quotient, and X receives only real roots.
            int error = EllipseCurve(4, 0, 0, P, new double[P.Length], X);
            double dx, dy;
            double dist;

            // Start and end points of the arc
            dx = ellipArc.MajorLength * Math.Cos(ellipArc.StartAngle);
            dy = ellipArc.MajorLength * ellipArc.RatioMinorMajor *
                Math.Sin(ellipArc.StartAngle);
            distMin = Math.Sqrt((dx - pomPoint.X) * (dx - pomPoint.X) + (dy - pomPoint.Y) *
                (dy - pomPoint.Y));
            // resultPoint starts as the start point. The end point replaces it only when strictly
            // nearer, so a tie keeps the start point.
            StaticPoint.Copy(resultPoint, (float)dx, (float)dy);
            dx = ellipArc.MajorLength * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle);
            dy = ellipArc.MajorLength * ellipArc.RatioMinorMajor *
                Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle);
            dist = Math.Sqrt((dx - pomPoint.X) * (dx - pomPoint.X) + (dy - pomPoint.Y) *
                (dy - pomPoint.Y));

            if (distMin > dist)
            {
                distMin = dist;
                StaticPoint.Copy(resultPoint, (float)dx, (float)dy);
            }

            // calculate the intersection point between the line passing from the
            // given point and the ellipse

            int t;
            for (t = 0; t < X.Count; t += 1)
            {
                // If |x| exceeds a, the square root is NaN, both slope tests below fail, and the
                // root is skipped.
                dy = ellipArc.MajorLength * ellipArc.RatioMinorMajor *
                    Math.Sqrt(1.0 - X[t] * X[t] / aMajor);
                // pom is the slope of the normal at (x, y), (y·a²)/(x·b²). temp5 is the slope of
                // the line from the candidate to point, and the two must agree within 0.001.
                double pom = dy * aMajor / (X[t] *
                    aMinor);

                double temp5 = (point.Y - dy) / (point.X - X[t]);
                if (Math.Abs(pom - temp5) < 0.001)
                {
                    // found solution
                    StaticPoint.Copy(pomPoint, (float)X[t], (float)dy);
                    if (ellipArc.IsPointOnTheShape(pomPoint))
                    {
                        double tDist = Math.Sqrt((point.X - X[t]) * (point.X - X[t]) + (point.Y - dy) * (point.Y - dy));
                        if (tDist < distMin)
                        {
                            distMin = tDist;
                            StaticPoint.Copy(resultPoint, pomPoint);
                        }
                    }
                }
                // The mirrored candidate (x, −y) is checked the same way.
                dy = -dy;
                pom = dy * aMajor / (X[t] *
                    aMinor);

                temp5 = (point.Y - dy) / (point.X - X[t]);
                if (Math.Abs(pom - temp5) < 0.001)
                {
                    // found solution

                    StaticPoint.Copy(pomPoint, (float)X[t], (float)dy);
                    if (ellipArc.IsPointOnTheShape(pomPoint))
                    {
                        double tDist = Math.Sqrt((point.X - X[t]) * (point.X - X[t]) + (point.Y - dy) * (point.Y - dy));
                        if (tDist < distMin)
                        {
                            distMin = tDist;
                            StaticPoint.Copy(resultPoint, pomPoint);
                        }
                    }
                }
            }
            // Return to and initial location
            resultPoint.Rotate(ellipArc.RotationAngle);
            // The rotation has to come first: the point was made local by moving and then
            // rotating, so undoing that runs in reverse order.
            resultPoint.Move(ellipArc.Center.X, ellipArc.Center.Y);
            return resultPoint;
        }

        // EllipticalArc Measurements
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // The arc point at parameter t is Center + R(RotationAngle)·(a·cos t, b·sin t). Its x
            // is least at an end point or where dx/dt = 0, which is at t = atan2(−b·sin φ, a·cos
            // φ) or that value plus π. Each stationary value counts only when
            // MathUtil.AngleOnOrInsideRange places it within the arc. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;

            double xs = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle);

            double xe = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle);

            minimumX = (float)Math.Min(xs, xe);

            // For Center (0, 0), a = 2, b = 1, φ = π/2, StartAngle 0 and SweepAngle π, both ends
            // have x about 0. temp is about −π/2, which is outside the arc, and temp + π = π/2 is
            // inside with x = −1, so minimumX is −1.
            double temp = Math.Atan2(-B*Math.Sin(ellipArc.RotationAngle), A * Math.Cos(ellipArc.RotationAngle));
            
            if(MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

              minimumX = Math.Min(minimumX, txs);
            }            
            // % keeps the sign of its left operand. Atan2 returns a value in [−π, π], so temp + π
            // is in [0, 2π] and the remainder lands in [0, 2π); for example π + π becomes 0.
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

              minimumX = Math.Min(minimumX, txs);
            }

           return true;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            // Same scheme for y: dy/dt = 0 at t = atan2(b·cos φ, a·sin φ) and at that value plus
            // π. Example: Center (0, 0), a = 2, b = 1, φ = 0, StartAngle 0, SweepAngle π. Both
            // ends have y about 0, temp = π/2 is inside with y = 1, and 3π/2 is outside, so
            // minimumY stays about 0. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double ys = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle);

            double ye = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle);

            minimumY = (float)Math.Min(ys, ye);

            double temp = Math.Atan2(B * Math.Cos(ellipArc.RotationAngle), A * Math.Sin(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                minimumY = Math.Min(minimumY, typ);
            }

            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                minimumY = Math.Min(minimumY, typ);
            }
            return true;
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            // Mirror of BoundaryMinimumX with Max in place of Min, over the same candidates: the
            // two end points and the two x-stationary parameters that lie within the arc. Always
            // returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double xs = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle);

            double xe = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle);

            maximumX = (float)Math.Max(xs, xe);

            double temp = Math.Atan2(-B * Math.Sin(ellipArc.RotationAngle), A * Math.Cos(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                maximumX = Math.Max(maximumX, txs);
            }

            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                maximumX = Math.Max(maximumX, txs);
            }
            return true;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            // Mirror of BoundaryMinimumY with Max. In the half-ellipse example there, the
            // candidate at π/2 raises maximumY from about 0 to 1. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double ys = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle);

            double ye = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle);

            maximumY = (float)Math.Max(ys, ye);

            double temp = Math.Atan2(B * Math.Cos(ellipArc.RotationAngle), A * Math.Sin(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                maximumY = Math.Max(maximumY, typ);
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                maximumY = Math.Max(maximumY, typ);
            }
            return true;
        }

        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            // Writes the arc's least x and least y into lowerLeftCorner. Both coordinates start
            // from the end points; the y-stationary parameters then refine Y and the x-stationary
            // ones refine X. The two coordinates are independent, so the order of the blocks does
            // not change the result. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double xs = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle);

            double xe = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle);

            double ys = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle);

            double ye = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle);

            lowerLeftCorner.SetX((float)Math.Min(xs, xe));
            lowerLeftCorner.SetY((float)Math.Min(ys, ye));

            double temp = Math.Atan2(B * Math.Cos(ellipArc.RotationAngle), A * Math.Sin(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                lowerLeftCorner.SetY(Math.Min(lowerLeftCorner.Y, typ));
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                lowerLeftCorner.SetY(Math.Min(lowerLeftCorner.Y, typ));
            }
            // temp is computed afresh here because the x-stationary parameters differ from the y
            // ones used above.
            temp = Math.Atan2(-B * Math.Sin(ellipArc.RotationAngle), A * Math.Cos(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                lowerLeftCorner.SetX(Math.Min(lowerLeftCorner.X, txs));
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                lowerLeftCorner.SetX(Math.Min(lowerLeftCorner.X, txs));
            }
            return true;
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            // Same as BoundaryLowerLeftCorner with Max in place of Min, giving the arc's greatest
            // x and greatest y. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double xs = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle);

            double xe = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle);

            double ys = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle);

            double ye = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle);

            upperRightCorner.SetX((float)Math.Max(xs, xe));
            upperRightCorner.SetY((float)Math.Max(ys, ye));

            double temp = Math.Atan2(B * Math.Cos(ellipArc.RotationAngle), A * Math.Sin(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                upperRightCorner.SetY(Math.Max(upperRightCorner.Y, typ));
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                upperRightCorner.SetY(Math.Max(upperRightCorner.Y, typ));
            }
            temp = Math.Atan2(-B * Math.Sin(ellipArc.RotationAngle), A * Math.Cos(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                upperRightCorner.SetX(Math.Max(upperRightCorner.X, txs));
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                upperRightCorner.SetX(Math.Max(upperRightCorner.X, txs));
            }
            return true;
        }

        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            // Fills both corners in one pass: UpperLeft receives the least x and y and LowerRight
            // the greatest, the convention InsideRectangle relies on. Candidates are the two end
            // points plus each stationary parameter, two for y and two for x, that lies within the
            // arc. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double xs = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle);

            double xe = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle);

            double ys = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle);

            double ye = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle);

            shapeBoundary.UpperLeft.SetX((float)Math.Min(xs, xe));
            shapeBoundary.UpperLeft.SetY((float)Math.Min(ys, ye));
            shapeBoundary.LowerRight.SetX((float)Math.Max(xs, xe));
            shapeBoundary.LowerRight.SetY((float)Math.Max(ys, ye));

            // A y-stationary candidate can lower the least y or raise the greatest y, so both
            // corners are updated with it.
            double temp = Math.Atan2(B * Math.Cos(ellipArc.RotationAngle), A * Math.Sin(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                shapeBoundary.UpperLeft.SetY(Math.Min(shapeBoundary.UpperLeft.Y, typ));
                shapeBoundary.LowerRight.SetY(Math.Max(shapeBoundary.LowerRight.Y, typ));
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                shapeBoundary.UpperLeft.SetY(Math.Min(shapeBoundary.UpperLeft.Y, typ));
                shapeBoundary.LowerRight.SetY(Math.Max(shapeBoundary.LowerRight.Y, typ));
            }
            // The x-stationary parameters are found as in BoundaryMinimumX and can move either
            // corner's X.
            temp = Math.Atan2(-B * Math.Sin(ellipArc.RotationAngle), A * Math.Cos(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                shapeBoundary.UpperLeft.SetX(Math.Min(shapeBoundary.UpperLeft.X, txs));
                shapeBoundary.LowerRight.SetX(Math.Max(shapeBoundary.LowerRight.X, txs));
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                shapeBoundary.UpperLeft.SetX(Math.Min(shapeBoundary.UpperLeft.X, txs));
                shapeBoundary.LowerRight.SetX(Math.Max(shapeBoundary.LowerRight.X, txs));
            }
            return true;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            // The x extent of the arc, from the end points plus the x-stationary parameters that
            // lie within it. For Center (0, 0), a = 2, b = 1, φ = 0 and a full turn, the
            // stationary parameters 0 and π give x = 2 and −2, so width is 4 when both are within
            // the range. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;
            double xs = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle);

            double xe = ellipArc.Center.X + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle);

            float minx = (float)Math.Min(xs, xe);
            float maxx = (float)Math.Max(xs, xe);

            double temp = Math.Atan2(-B * Math.Sin(ellipArc.RotationAngle), A * Math.Cos(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                minx = Math.Min(minx, txs);
                maxx = Math.Max(maxx, txs);
            }

            // The second x-stationary parameter is the opposite point of the curve, temp + π.
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float txs = (float)(ellipArc.Center.X + A * Math.Cos(temp) * Math.Cos(ellipArc.RotationAngle) -
                          B * Math.Sin(temp) * Math.Sin(ellipArc.RotationAngle));

                minx = Math.Min(minx, txs);
                maxx = Math.Max(maxx, txs);
            }

            width = maxx - minx;
          return true;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            // The y extent of the arc. For Center (0, 0), a = 2, b = 1, φ = 0, StartAngle 0 and
            // SweepAngle 2π, the ends have y about 0. The stationary parameters π/2 and 3π/2 give
            // y = 1 and −1, so height is 2 when both lie within the range. Always returns true.
            IxtadorEllipticalArc ellipArc = (IxtadorEllipticalArc)shape;

            float A = ellipArc.MajorLength;
            float B = ellipArc.MajorLength * ellipArc.RatioMinorMajor;

            double ys = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle) * Math.Cos(ellipArc.RotationAngle);

            double ye = ellipArc.Center.Y + A * Math.Cos(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(ellipArc.StartAngle + ellipArc.SweepAngle) * Math.Cos(ellipArc.RotationAngle);

            float miny = (float)Math.Min(ys, ye);
            float maxy = (float)Math.Max(ys, ye);

            double temp = Math.Atan2(B * Math.Cos(ellipArc.RotationAngle), A * Math.Sin(ellipArc.RotationAngle));
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                miny = Math.Min(miny, typ);
                maxy = Math.Max(maxy, typ);
            }
            temp = (temp + Math.PI) % IxtadorMathConstants.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)temp, ellipArc.StartAngle, ellipArc.SweepAngle))
            {
                float typ = (float)(ellipArc.Center.Y + A * Math.Cos(temp) * Math.Sin(ellipArc.RotationAngle) +
                          B * Math.Sin(temp) * Math.Cos(ellipArc.RotationAngle));

                miny = Math.Min(miny, typ);
                maxy = Math.Max(maxy, typ);
            }

            height = maxy - miny;
            return true;
        }

        #endregion
    }
}
