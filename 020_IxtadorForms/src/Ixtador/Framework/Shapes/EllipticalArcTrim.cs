/*
 * Trims an elliptical arc at a picked point against a set of cutting shapes. Contains_WithinBounds
 * seeds an angle list with the arc's start and end. Each AddIntersections overload works on
 * rotated copies, solves a quadratic, a quartic or a Bézier intersection, turns each hit into an
 * elliptic angle of the arc and hands it to AddAngle. AddAngle unwinds the angle past the start
 * and marks a hit at an end with a second copy of that end. The sorted list then goes to
 * SplitForward, or reversed to SplitBackward for a negative sweep, which finds the interval
 * holding the point's angle and builds arcs from the intervals beside it.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Apart from the shared Tolerance field, the only state is the angle list that
    /// Contains_WithinBounds creates locally and passes into each helper.
    /// </summary>
    internal sealed class EllipticalArcTrim
    {
        /// <summary>
        /// Private, so no instance can be created; every member of the class is static.
        /// </summary>
        private EllipticalArcTrim()
        {
        }

        /// <summary>
        /// Shared slack in parameter and radian units: it widens the segment range [0, 1] for line
        /// and polyline hits, is their angle range tolerance, and is the margin AddAngle uses to
        /// snap a hit onto the start or end angle.
        /// </summary>
        private static float Tolerance = 1e-06f;

        /// <summary>
        /// Substitutes this arc's parametric point into the other ellipse's implicit equation,
        /// which yields a quartic in t = tan(θ/2). Each real root gives a candidate angle θ. That
        /// angle, or θ + π when the point comparison fails, is checked against both arcs' angle
        /// ranges before it is added in this arc's parameterisation.
        /// </summary>
        private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorEllipticalArc other, List<float> angles)
        {
            // An arc passed as its own cutter adds no angles; the test is by reference, so an
            // equal but separate copy is still processed.
            if (!object.ReferenceEquals(arc, other))
            {
                // Both arcs are cloned and then rotated by the negative of the trimmed arc's axis
                // angle, so their relative orientation is kept. The code then treats this arc as
                // axis-aligned and uses the other arc's AxisAngle as the angle between the two
                // axes.
                IxtadorEllipticalArc otherArc = (IxtadorEllipticalArc)other.Clone();
                otherArc.Rotate(-arc.AxisAngle);
                IxtadorEllipticalArc thisArc = (IxtadorEllipticalArc)arc.Clone();
                thisArc.Rotate(-arc.AxisAngle);
                // The major length is the x radius, and RatioMinorMajor scales it to the y radius;
                // for example, length 4 and ratio 0.5 give radii 4 and 2.
                float radiusX = thisArc.MajorLength;
                float radiusY = thisArc.RatioMinorMajor * radiusX;
                float otherRadiusX = otherArc.MajorLength;
                float otherRadiusY = otherArc.RatioMinorMajor * otherRadiusX;
                // cos and sin describe the other ellipse's axis in the rotated frame. They build
                // its implicit equation and later map points into its own frame.
                double cos = Math.Cos(otherArc.AxisAngle);
                double sin = Math.Sin(otherArc.AxisAngle);
                double centerX = thisArc.CenterPoint.X;
                double centerY = thisArc.CenterPoint.Y;
                double otherCenterX = otherArc.CenterPoint.X;
                double otherCenterY = otherArc.CenterPoint.Y;
                double termX = 0;
                double linearX = 0;
                double linearY = 0;
                double mixed = 0;
                double coefXX = 0;
                double coefYY = 0;
                double radiiProduct = 0;
                double crossTerm = 0;
                double deltaX = 0;
                double deltaY = 0;
                double termY = 0;
                double constant = 0;
                double c0 = 0;
                double c1 = 0;
                double c2 = 0;
                double c3 = 0;
                double c4 = 0;
                // Take a and b as the other ellipse's semi-axes and (X, Y) as a point measured
                // from its centre. Its implicit form is b²(X cos + Y sin)² + a²(−X sin + Y cos)² =
                // a²b², which expands to coefXX X² + coefYY Y² + crossTerm XY − radiiProduct. The
                // (cos² + sin²)² factor equals 1, so radiiProduct is a²b².
                radiiProduct = otherRadiusX * otherRadiusX * otherRadiusY * otherRadiusY * (cos * cos + sin * sin) * (cos * cos + sin * sin);
                crossTerm = 2d * cos * sin * (otherRadiusY * otherRadiusY - otherRadiusX * otherRadiusX);
                // deltaX and deltaY run from the other centre to this centre. A point of this arc
                // at angle θ therefore sits at X = deltaX + radiusX cos θ, Y = deltaY + radiusY
                // sin θ relative to the other centre.
                deltaX = centerX - otherCenterX;
                deltaY = centerY - otherCenterY;
                coefXX = otherRadiusY * otherRadiusY * cos * cos + otherRadiusX * otherRadiusX * sin * sin;
                coefYY = otherRadiusY * otherRadiusY * sin * sin + otherRadiusX * otherRadiusX * cos * cos;
                // termX, termY, linearX, linearY, mixed and constant group the expanded implicit
                // form after that substitution by powers of cos θ and sin θ.
                termX = coefXX * radiusX * radiusX;
                termY = coefYY * radiusY * radiusY;
                linearX = 2d * deltaX * coefXX * radiusX + crossTerm * deltaY * radiusX;
                linearY = 2d * deltaY * coefYY * radiusY + crossTerm * deltaX * radiusY;
                mixed = crossTerm * radiusX * radiusY;
                constant = coefXX * deltaX * deltaX + coefYY * deltaY * deltaY + crossTerm * deltaX * deltaY - radiiProduct;
                // Replacing cos θ by (1 − t²)/(1 + t²) and sin θ by 2t/(1 + t²), then multiplying
                // by (1 + t²)², gives a quartic with c0 as the t⁴ coefficient and c4 as the
                // constant. Check: as t grows, θ tends to π and X to deltaX − radiusX, which
                // leaves termX + constant − linearX. At t = 0, θ = 0 and X = deltaX + radiusX,
                // which leaves termX + constant + linearX.
                c0 = termX + constant - linearX;
                c1 = 2d * linearY - 2d * mixed;
                c2 = 4d * termY + 2d * constant - 2d * termX;
                c3 = 2d * linearY + 2d * mixed;
                c4 = termX + constant + linearX;
                // The coefficients are narrowed to float for MathUtil.FindRoot, while the zero
                // test below still reads the double values.
                float[] coefficients = new float[] { (float)c0, (float)c1, (float)c2, (float)c3, (float)c4 };
                // FindRoot is called only when a non-constant term is non-zero. When c0 to c3 are
                // all zero, the quartic reduces to the constant c4 and no angles are added.
                if (c0 != 0d || c1 != 0d || c2 != 0d || c3 != 0d)
                {
                    ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
                    for (int i = 0; i < roots.Length; i++)
                    {
                        // Only roots whose imaginary part is exactly zero are taken as
                        // intersections.
                        if (roots[i].ImaginaryNumber == 0d)
                        {
                            // θ = 2·atan(t) lies in (−π, π), and θ = π matches no finite t.
                            // oppositeAngle is the candidate half a turn away; for example, t = 1
                            // gives θ = π/2 and oppositeAngle 3π/2.
                            double angle = 2d * Math.Atan((double)roots[i].RealNumber);
                            double oppositeAngle = angle + Math.PI;
                            // Both candidates pass through GetAngleInZeroTo2PI before any range
                            // test.
                            angle = MathUtil.GetAngleInZeroTo2PI((float)angle);
                            oppositeAngle = MathUtil.GetAngleInZeroTo2PI((float)oppositeAngle);
                            IxtadorPoint pointOnArc = new IxtadorPoint();
                            double sinOther = 0;
                            double cosOther = 0;
                            // This comparison uses a local tolerance of 1e-5, looser than the
                            // class-wide Tolerance.
                            float tolerance = 1e-05f;
                            IxtadorPoint pointOnOther = new IxtadorPoint();
                            bool sameX = false;
                            bool sameY = false;
                            // This maps the point into the other ellipse's frame. With (X, Y) the
                            // point relative to the other centre, cosOther = (X cos + Y sin)/a and
                            // sinOther = (−X sin + Y cos)/b, and the sin² + cos² factor in the
                            // denominator equals 1. Atan2 of the pair then gives the other arc's
                            // own angle for the point.
                            sinOther = (-otherRadiusX * sin * (deltaX + radiusX * Math.Cos(angle)) + otherRadiusX * cos * (deltaY + radiusY * Math.Sin(angle))) / (otherRadiusY * otherRadiusX * (sin * sin + cos * cos));
                            cosOther = (otherRadiusY * cos * (deltaX + radiusX * Math.Cos(angle)) + otherRadiusY * sin * (deltaY + radiusY * Math.Sin(angle))) / (otherRadiusY * otherRadiusX * (sin * sin + cos * cos));
                            double otherAngle = Math.Atan2(sinOther, cosOther);
                            // pointOnArc comes from this arc's parameterisation, and pointOnOther
                            // is rebuilt from the other arc's frame values. Both coordinates must
                            // agree within the tolerance.
                            pointOnArc.SetX((float)(centerX + radiusX * Math.Cos(angle)));
                            pointOnArc.SetY((float)(centerY + radiusY * Math.Sin(angle)));
                            pointOnOther.SetX((float)(otherCenterX + otherRadiusX * cos * cosOther - otherRadiusY * sin * sinOther));
                            pointOnOther.SetY((float)(otherCenterY + otherRadiusX * sin * cosOther + otherRadiusY * cos * sinOther));
                            sameX = MathUtil.FloatEq(pointOnArc.X, pointOnOther.X, tolerance);
                            sameY = MathUtil.FloatEq(pointOnArc.Y, pointOnOther.Y, tolerance);
                            // A hit is accepted only if θ lies on this arc and the derived angle
                            // lies on the other arc, and it is stored as this arc's angle. When
                            // the points agree but a range test fails, the opposite candidate is
                            // not tried.
                            if (sameX & sameY)
                            {
                                if (MathUtil.AngleOnOrInsideRange((float)angle, thisArc.StartAngle, thisArc.SweepAngle, tolerance))
                                {
                                    if (MathUtil.AngleOnOrInsideRange((float)otherAngle, otherArc.StartAngle, otherArc.SweepAngle, tolerance))
                                    {
                                        AddAngle(angles, (float)angle, thisArc);
                                    }
                                }
                            }
                            else if (MathUtil.AngleOnOrInsideRange((float)oppositeAngle, thisArc.StartAngle, thisArc.SweepAngle, tolerance))
                            {
                                // The other-arc angle is derived again from the opposite candidate
                                // before it is tested.
                                sinOther = (-otherRadiusX * sin * (deltaX + radiusX * Math.Cos(oppositeAngle)) + otherRadiusX * cos * (deltaY + radiusY * Math.Sin(oppositeAngle))) / (otherRadiusY * otherRadiusX * (sin * sin + cos * cos));
                                cosOther = (otherRadiusY * cos * (deltaX + radiusX * Math.Cos(oppositeAngle)) + otherRadiusY * sin * (deltaY + radiusY * Math.Sin(oppositeAngle))) / (otherRadiusY * otherRadiusX * (sin * sin + cos * cos));
                                otherAngle = Math.Atan2(sinOther, cosOther);
                                // The opposite candidate must fall on both arcs and then pass the
                                // same point comparison before it is stored.
                                if (MathUtil.AngleOnOrInsideRange((float)otherAngle, otherArc.StartAngle, otherArc.SweepAngle, tolerance))
                                {
                                    pointOnArc.SetX((float)(centerX + radiusX * Math.Cos(oppositeAngle)));
                                    pointOnArc.SetY((float)(centerY + radiusY * Math.Sin(oppositeAngle)));
                                    pointOnOther.SetX((float)(otherCenterX + otherRadiusX * cos * cosOther - otherRadiusY * sin * sinOther));
                                    pointOnOther.SetY((float)(otherCenterY + otherRadiusX * sin * cosOther + otherRadiusY * cos * sinOther));
                                    sameX = MathUtil.FloatEq(pointOnArc.X, pointOnOther.X, tolerance);
                                    sameY = MathUtil.FloatEq(pointOnArc.Y, pointOnOther.Y, tolerance);
                                    if (sameX & sameY)
                                    {
                                        AddAngle(angles, (float)oppositeAngle, thisArc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the segment as P(t) = StartPoint + t·(EndPoint − StartPoint) and substitutes it
        /// into the ellipse equation, giving a quadratic in t. Real roots in [0, 1], with Tolerance
        /// slack, become elliptic angles of the arc.
        /// </summary>
        private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorLine other, List<float> angles)
        {
            double dirX = 0;
            double dirY = 0;
            double offsetX = 0;
            double offsetY = 0;
            double quadA = 0;
            double quadB = 0;
            double quadC = 0;
            double radiusX = 0;
            double radiusY = 0;
            // Line and arc are both cloned and rotated by the arc's negative axis angle, so the
            // ellipse is handled as axis-aligned with no cross term below.
            IxtadorLine ixtadorLine = (IxtadorLine)other.Clone();
            ixtadorLine.Rotate(-arc.AxisAngle);
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
            ixtadorEllipticalArc.Rotate(-arc.AxisAngle);
            radiusX = ixtadorEllipticalArc.MajorLength;
            radiusY = ixtadorEllipticalArc.RatioMinorMajor * radiusX;
            // dir is the segment vector and offset is the segment start relative to the arc
            // centre, both in the rotated frame.
            dirX = ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X;
            dirY = ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y;
            offsetX = ixtadorLine.StartPoint.X - ixtadorEllipticalArc.CenterPoint.X;
            offsetY = ixtadorLine.StartPoint.Y - ixtadorEllipticalArc.CenterPoint.Y;
            // Multiplying x²/rx² + y²/ry² = 1 by rx²·ry², with x = offsetX + t·dirX and y =
            // offsetY + t·dirY, gives quadA t² + quadB t + quadC = 0. Example: a unit circle at
            // the origin and segment (−2, 0)→(2, 0) give quadA 16, quadB −16 and quadC 3. The
            // roots are t = 0.25 and 0.75, which yield angles π and 0.
            quadA = radiusY * radiusY * dirX * dirX + radiusX * radiusX * dirY * dirY;
            quadB = radiusY * radiusY * 2d * dirX * offsetX + radiusX * radiusX * 2d * dirY * offsetY;
            quadC = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY - radiusX * radiusX * radiusY * radiusY;
            float[] coefficients = new float[] { (float)quadA, (float)quadB, (float)quadC };
            // quadA and quadB are both zero only with a zero radius or a zero-length segment; then
            // the equation has no t term and no root search is made.
            if (quadA != 0d || quadB != 0d)
            {
                ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
                for (int i = 0; i < roots.Length; i++)
                {
                    if (roots[i].ImaginaryNumber == 0d)
                    {
                        // t is the fraction along the segment. Values outside [0, 1] by at most
                        // Tolerance still count, so hits at the segment's end points are kept.
                        float t = (float)roots[i].RealNumber;
                        if (t >= 0f - Tolerance && t <= 1f + Tolerance)
                        {
                            // The angle is atan2(y/ry, x/rx), the elliptic parameter of the hit
                            // rather than its polar angle; on a circle the two coincide.
                            double cosValue = (t * dirX + offsetX) / radiusX;
                            float angle = (float)Math.Atan2((t * dirY + offsetY) / radiusY, cosValue);
                            // The range test runs on the raw Atan2 result in [−π, π]; only
                            // accepted angles are then brought into [0, 2π).
                            if (MathUtil.AngleOnOrInsideRange(angle, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, Tolerance))
                            {
                                angle = MathUtil.GetAngleInZeroTo2PI(angle);
                                AddAngle(angles, (float)angle, ixtadorEllipticalArc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the line-segment quadratic to every edge of the polyline. When the polyline is
        /// closed, it also handles the edge from the last point back to the first. A polyline with
        /// fewer than two points adds nothing.
        /// </summary>
        private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorPolyline other, List<float> angles)
        {
            double radiusX = 0;
            double radiusY = 0;
            // All edges share one cloned and rotated polyline and one rotated arc, so the frame is
            // set up once per call.
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)other.Clone();
            ixtadorPolyline.Rotate(-arc.AxisAngle);
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
            ixtadorEllipticalArc.Rotate(-arc.AxisAngle);
            radiusX = ixtadorEllipticalArc.MajorLength;
            radiusY = ixtadorEllipticalArc.RatioMinorMajor * radiusX;
            List<IxtadorPoint> list = ixtadorPolyline.Points;
            if (list.Count > 1)
            {
                // Each edge runs from point i − 1 to point i and uses the same algebra as the line
                // overload, with that edge's direction and offset.
                for (int i = 1; i < list.Count; i++)
                {
                    double dirX = 0;
                    double dirY = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    double quadA = 0;
                    double quadB = 0;
                    double quadC = 0;
                    dirX = list[i].X - list[i - 1].X;
                    dirY = list[i].Y - list[i - 1].Y;
                    offsetX = list[i - 1].X - ixtadorEllipticalArc.CenterPoint.X;
                    offsetY = list[i - 1].Y - ixtadorEllipticalArc.CenterPoint.Y;
                    quadA = radiusY * radiusY * dirX * dirX + radiusX * radiusX * dirY * dirY;
                    quadB = radiusY * radiusY * 2d * dirX * offsetX + radiusX * radiusX * 2d * dirY * offsetY;
                    quadC = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY - radiusX * radiusX * radiusY * radiusY;
                    float[] coefficients = new float[] { (float)quadA, (float)quadB, (float)quadC };
                    if (quadA != 0d || quadB != 0d)
                    {
                        ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
                        for (int j = 0; j < roots.Length; j++)
                        {
                            if (roots[j].ImaginaryNumber == 0d)
                            {
                                float t = (float)roots[j].RealNumber;
                                if (t >= 0f - Tolerance && t <= 1f + Tolerance)
                                {
                                    double cosValue = (t * dirX + offsetX) / radiusX;
                                    float angle = (float)Math.Atan2((t * dirY + offsetY) / radiusY, cosValue);
                                    if (MathUtil.AngleOnOrInsideRange(angle, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, Tolerance))
                                    {
                                        angle = MathUtil.GetAngleInZeroTo2PI(angle);
                                        AddAngle(angles, (float)angle, ixtadorEllipticalArc);
                                    }
                                }
                            }
                        }
                    }
                }
                // The closing edge runs from the last point to the first. Its guard also accepts a
                // non-zero quadC, so an edge with only a constant term still reaches FindRoot,
                // unlike the open edges.
                if (ixtadorPolyline.Closed)
                {
                    double dirX = 0;
                    double dirY = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    double quadA = 0;
                    double quadB = 0;
                    double quadC = 0;
                    int count = list.Count;
                    dirX = list[0].X - list[count - 1].X;
                    dirY = list[0].Y - list[count - 1].Y;
                    offsetX = list[count - 1].X - ixtadorEllipticalArc.CenterPoint.X;
                    offsetY = list[count - 1].Y - ixtadorEllipticalArc.CenterPoint.Y;
                    quadA = radiusY * radiusY * dirX * dirX + radiusX * radiusX * dirY * dirY;
                    quadB = radiusY * radiusY * 2d * dirX * offsetX + radiusX * radiusX * 2d * dirY * offsetY;
                    quadC = radiusY * radiusY * offsetX * offsetX + radiusX * radiusX * offsetY * offsetY - radiusX * radiusX * radiusY * radiusY;
                    float[] coefficients2 = new float[] { (float)quadA, (float)quadB, (float)quadC };
                    if (quadA != 0d || quadB != 0d || quadC != 0d)
                    {
                        ComplexNumber[] roots2 = MathUtil.FindRoot(coefficients2);
                        for (int k = 0; k < roots2.Length; k++)
                        {
                            if (roots2[k].ImaginaryNumber == 0d)
                            {
                                float t2 = (float)roots2[k].RealNumber;
                                if (t2 >= 0f - Tolerance && t2 <= 1f + Tolerance)
                                {
                                    double cosValue2 = (t2 * dirX + offsetX) / radiusX;
                                    float angle2 = (float)Math.Atan2((t2 * dirY + offsetY) / radiusY, cosValue2);
                                    if (MathUtil.AngleOnOrInsideRange(angle2, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, Tolerance))
                                    {
                                        angle2 = MathUtil.GetAngleInZeroTo2PI(angle2);
                                        AddAngle(angles, (float)angle2, ixtadorEllipticalArc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes each sub-shape of a composite path from PathUtil.FindSubShapeOfPath and forwards
        /// it to the matching overload. Any shape type not listed in the switch adds nothing.
        /// </summary>
        private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorPath other, List<float> angles)
        {
            IList<Subpath> subpaths = other.Subpaths;
            // For an open path the index runs from 0 to Count − 1, and for a closed one up to
            // Count. A closed path therefore makes one extra FindSubShapeOfPath call, with an
            // index equal to the subpath count.
            for (int last = (other.Closed ? subpaths.Count : subpaths.Count - 1), index = 0; index <= last; index++)
            {
                IxtadorShape ixtadorShape = PathUtil.FindSubShapeOfPath(other, index);
                switch (ixtadorShape.ShapeType)
                {
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorShape;
                        // Zero-sweep arcs here, and zero-length lines below, are skipped before
                        // their overloads run.
                        if (ixtadorEllipticalArc.SweepAngle != 0f)
                        {
                            AddIntersections(arc, ixtadorEllipticalArc, angles);
                        }
                        break;
                    case IxtadorShapeType.Line:
                        IxtadorLine ixtadorLine = (IxtadorLine)ixtadorShape;
                        if (!ixtadorLine.StartPoint.Equals(ixtadorLine.EndPoint))
                        {
                            AddIntersections(arc, ixtadorLine, angles);
                        }
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)ixtadorShape;
                        AddIntersections(arc, ixtadorPolyline, angles);
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)ixtadorShape;
                        AddIntersections(arc, ixtadorBezierPath, angles);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies of the Bézier path and the arc are moved into the arc's local frame and each
        /// cubic segment is passed to AddBezierSegmentIntersections.
        /// </summary>
        private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorBezierPath other, List<float> angles)
        {
            IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)other.Clone();
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
            // Both copies are turned by the negative axis angle about the arc centre and then
            // shifted so the centre becomes the origin.
            ixtadorEllipticalArc.Rotate(-arc.AxisAngle, arc.CenterPoint);
            ixtadorEllipticalArc.Move(-arc.CenterPoint.X, -arc.CenterPoint.Y);
            ixtadorBezierPath.Rotate(-arc.AxisAngle, arc.CenterPoint);
            ixtadorBezierPath.Move(-arc.CenterPoint.X, -arc.CenterPoint.Y);
            IList<IxtadorPoint> controlPoints = ixtadorBezierPath.Points;
            // Control points are read as cubic segments that share end points: indices 0–3, 3–6
            // and so on. Seven points give two segments and four points give one. Points after the
            // last complete group are ignored, so five or six points still give one segment.
            if (controlPoints.Count > 3)
            {
                for (int i = 0; i < controlPoints.Count - 3; i += 3)
                {
                    AddBezierSegmentIntersections(controlPoints[i], controlPoints[i + 1], controlPoints[i + 2], controlPoints[i + 3], ixtadorEllipticalArc, angles);
                }
            }
        }

        /// <summary>
        /// Collects parameters from BezierUtil.FindBezierArcIntersection, keeps those in [0, 1],
        /// evaluates the cubic at each and converts the point to the arc's elliptic angle. The
        /// points and arc must already be in the arc's local frame with its centre at the origin,
        /// as the Bézier-path overload prepares them.
        /// </summary>
        private static void AddBezierSegmentIntersections(IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IxtadorEllipticalArc arc, List<float> angles)
        {
            float radiusX = arc.MajorLength;
            float radiusY = arc.RatioMinorMajor * radiusX;
            float tol = 1E-06f;
            List<float> list = new List<float>();
            BezierUtil.FindBezierArcIntersection(p0, p1, p2, p3, arc, list);
            for (int i = 0; i < list.Count; i++)
            {
                float t = list[i];
                // Unlike line hits, parameters get no slack here, so a value just below 0 or above
                // 1 is dropped.
                if (t >= 0f)
                {
                    if (t <= 1f)
                    {
                        float u = 1f - t;
                        // This is the Bernstein form (1−t)³p0 + 3t(1−t)²p1 + 3t²(1−t)p2 + t³p3;
                        // for example, t = 0.5 weights the four points 1/8, 3/8, 3/8 and 1/8.
                        float x = u * u * u * p0.X + 3f * t * u * u * p1.X + 3f * t * t * u * p2.X + t * t * t * p3.X;
                        // For positive radii, atan2(y·rx, x·ry) equals atan2(y/ry, x/rx), the same
                        // elliptic angle as in the line overload but computed without division.
                        float angle = (float)Math.Atan2((u * u * u * p0.Y + 3f * t * u * u * p1.Y + 3f * t * t * u * p2.Y + t * t * t * p3.Y) * radiusX, x * radiusY);
                        // The range test uses a local 1e-6 on the raw angle; only accepted angles
                        // are normalised before AddAngle.
                        if (MathUtil.AngleOnOrInsideRange(angle, arc.StartAngle, arc.SweepAngle, tol))
                        {
                            float angle2 = MathUtil.GetAngleInZeroTo2PI(angle);
                            AddAngle(angles, angle2, arc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one hit to the list relative to the arc's start in angles[0] and end in angles[1].
        /// The list must hold those two entries at those indices, so it cannot be sorted until all
        /// hits are in. A hit within Tolerance of an end is recorded as one extra copy of that end,
        /// at most once, and such a pair marks a cut at that end for the split methods.
        /// </summary>
        private static void AddAngle(List<float> angles, float angle, IxtadorEllipticalArc arc)
        {
            bool startSingle = false;
            bool endSingle = false;
            int endCount = 0;
            int startCount = 0;
            double value = MathUtil.GetAngleInZeroTo2PI(angle);
            // Copies are made with angles.Add(angles[0]) or angles.Add(angles[1]), so exact
            // equality counts them. The end itself is included, so a count of 1 means no cut has
            // been recorded there yet. With a zero sweep, start and end are equal and each count
            // includes both.
            for (int i = 0; i < angles.Count; i++)
            {
                if (angles[i] == angles[0])
                {
                    startCount++;
                }
                if (angles[i] == angles[1])
                {
                    endCount++;
                }
            }
            if (endCount < 2)
            {
                endSingle = true;
            }
            if (startCount < 2)
            {
                startSingle = true;
            }
            // The angle is unwound by whole turns onto the sweep's side of the start: into [start,
            // start + 2π) for a non-negative sweep and into (start − 2π, start] for a negative
            // one. Example: start 1.0, sweep −2 and angle 5.5 become 5.5 − 2π ≈ −0.78.
            if (arc.SweepAngle >= 0f)
            {
                while (value < angles[0])
                {
                    value += 6.2831853071795862;
                }
            }
            else
            {
                while (value > angles[0])
                {
                    value -= 6.2831853071795862;
                }
            }
            // The start test comes first, so it wins when both match, as with a zero sweep. A
            // further hit at an already doubled end is dropped. Any other value is appended even
            // if an equal interior value exists; for example, with start 0.5 and end 2.5, an angle
            // of 1.0 is appended.
            if (MathUtil.FloatEq((float)value, angles[0], Tolerance))
            {
                if (startSingle)
                {
                    angles.Add(angles[0]);
                    return;
                }
            }
            else if (MathUtil.FloatEq((float)value, angles[1], Tolerance))
            {
                if (endSingle)
                {
                    angles.Add(angles[1]);
                    return;
                }
            }
            else
            {
                angles.Add((float)value);
            }
        }

        /// <summary>
        /// Works on the ascending list for a non-negative sweep, with angles[0] as the start and
        /// the last entry as the end, and finds the cut interval that holds the point's angle. Arcs
        /// on either side of it are returned as clones with new StartAngle and SweepAngle, and a
        /// null output means no arc there. Once a case sets the outputs, pending turns false so
        /// later checks leave them alone.
        /// </summary>
        private static bool SplitForward(IxtadorEllipticalArc arc, List<float> angles, float pointAngle, out IxtadorEllipticalArc first, out IxtadorEllipticalArc second)
        {
            bool found = false;
            bool pending = true;
            // num is unwound to at least angles[0] for a non-negative sweep; the other branch
            // instead moves it to at most the last entry.
            float num = MathUtil.GetAngleInZeroTo2PI(pointAngle);
            if (arc.SweepAngle >= 0f)
            {
                while (num < angles[0])
                {
                    num += 6.2831855f;
                }
            }
            else
            {
                while (num > angles[angles.Count - 1])
                {
                    num -= 6.2831855f;
                }
            }
            // Fewer than three entries means no cut was recorded, so both outputs are null and
            // false is returned.
            if (angles.Count >= 3)
            {
                // Equal first entries mark a cut at the start. Four entries with a doubled end, or
                // just three entries, leave one interval spanning the whole arc; both cases report
                // a split with null outputs. Otherwise a point in [angles[0], angles[2]) keeps the
                // part from angles[2] to the end.
                if (angles[0] == angles[1])
                {
                    if (angles.Count == 4 && angles[angles.Count - 1] == angles[angles.Count - 2])
                    {
                        found = true;
                        pending = false;
                        first = null;
                        second = null;
                    }
                    else if (angles.Count == 3 & pending)
                    {
                        found = true;
                        pending = false;
                        first = null;
                        second = null;
                    }
                    else if (num >= angles[0] && num < angles[2] & pending)
                    {
                        // Example: [0, 0, 1, 3] with num 0.5 keeps an arc from 1 with sweep 2.
                        first = (IxtadorEllipticalArc)arc.Clone();
                        first.StartAngle = angles[2];
                        first.SweepAngle = angles[angles.Count - 1] - first.StartAngle;
                        second = null;
                        found = true;
                        pending = false;
                    }
                    else
                    {
                        first = null;
                        second = null;
                    }
                }
                else
                {
                    first = null;
                    second = null;
                }
                // A cut at the end is checked only if nothing matched yet. Three entries give null
                // outputs. Otherwise a point in (angles[n−3], angles[n−1]] keeps the part from the
                // start up to angles[n−3], the last cut before the doubled end.
                if (angles[angles.Count - 1] == angles[angles.Count - 2] & pending)
                {
                    if (angles.Count == 3)
                    {
                        found = true;
                        pending = false;
                        first = null;
                        second = null;
                    }
                    else if (num <= angles[angles.Count - 1] && num > angles[angles.Count - 3])
                    {
                        // Example: [0, 2, 3, 3] with num 2.5 keeps an arc from 0 with sweep 2.
                        first = (IxtadorEllipticalArc)arc.Clone();
                        first.StartAngle = angles[0];
                        first.SweepAngle = angles[angles.Count - 3] - first.StartAngle;
                        found = true;
                        pending = false;
                        second = null;
                    }
                    else
                    {
                        first = null;
                        second = null;
                    }
                }
                // Because & binds tighter than &&, this reads num >= angles[0] && (num < angles[1]
                // & pending). A point before the first cut keeps the part from that cut to the
                // end. When angles[0] equals angles[1] the range is empty.
                if (num >= angles[0] && num < angles[1] & pending)
                {
                    first = (IxtadorEllipticalArc)arc.Clone();
                    first.StartAngle = angles[1];
                    first.SweepAngle = angles[angles.Count - 1] - first.StartAngle;
                    second = null;
                    found = true;
                    pending = false;
                }
                // In the mirror case, a point after the last cut keeps the part from the start to
                // that cut; for example, [0, 1, 3] with num 2 keeps 0 to 1.
                if (num <= angles[angles.Count - 1] && num > angles[angles.Count - 2] & pending)
                {
                    first = (IxtadorEllipticalArc)arc.Clone();
                    first.StartAngle = angles[0];
                    first.SweepAngle = angles[angles.Count - 2] - first.StartAngle;
                    second = null;
                    found = true;
                    pending = false;
                }
                // When the point lies strictly between two interior cuts, the arcs before and
                // after the enclosing interval are both kept. Example: [0, 1, 2, 3] with num 1.5
                // gives index 2 and keeps 0 to 1 and 2 to 3.
                if (pending)
                {
                    if (num > angles[0])
                    {
                        if (num < angles[angles.Count - 1])
                        {
                            // A negative result is the complement of the first entry greater than
                            // num. A point exactly on a stored angle gives a non-negative index,
                            // and no split is made.
                            int index = angles.BinarySearch(num);
                            if (index < 0)
                            {
                                index = ~index;
                                first = (IxtadorEllipticalArc)arc.Clone();
                                first.StartAngle = angles[0];
                                first.SweepAngle = angles[index - 1] - first.StartAngle;
                                second = (IxtadorEllipticalArc)arc.Clone();
                                second.StartAngle = angles[index];
                                second.SweepAngle = angles[angles.Count - 1] - second.StartAngle;
                                found = true;
                                pending = false;
                            }
                        }
                    }
                }
            }
            else
            {
                first = null;
                second = null;
            }
            // found is set together with pending in every case above, so it is true exactly when
            // some case set the outputs; either output may still be null.
            return found;
        }

        /// <summary>
        /// Mirrors SplitForward for a negative sweep. The list is descending, with angles[0] as the
        /// start and the last entry as the end, and every range test is reversed. Built sweeps come
        /// out negative; for example, a start of 1.0 cut at 0.2 gives sweep −0.8.
        /// </summary>
        private static bool SplitBackward(IxtadorEllipticalArc arc, List<float> angles, float pointAngle, out IxtadorEllipticalArc first, out IxtadorEllipticalArc second)
        {
            bool found = false;
            bool pending = true;
            float num = MathUtil.GetAngleInZeroTo2PI(pointAngle);
            // num is unwound to at most angles[0], matching where AddAngle places hits for a
            // negative sweep.
            while (num > angles[0])
            {
                num -= 6.2831855f;
            }
            if (angles.Count >= 3)
            {
                // A cut at the start: [s, s, e, e] and [s, s, e] give null outputs, and a point in
                // (angles[2], angles[0]] keeps angles[2] down to the end.
                if (angles[0] == angles[1])
                {
                    if (angles.Count == 4 && angles[angles.Count - 1] == angles[angles.Count - 2])
                    {
                        found = true;
                        pending = false;
                        first = null;
                        second = null;
                    }
                    else if (angles.Count == 3 & pending)
                    {
                        found = true;
                        pending = false;
                        first = null;
                        second = null;
                    }
                    else if (num <= angles[0] && num > angles[2] & pending)
                    {
                        first = (IxtadorEllipticalArc)arc.Clone();
                        first.StartAngle = angles[2];
                        first.SweepAngle = angles[angles.Count - 1] - first.StartAngle;
                        second = null;
                        found = true;
                        pending = false;
                    }
                    else
                    {
                        first = null;
                        second = null;
                    }
                }
                else
                {
                    first = null;
                    second = null;
                }
                // A cut at the end: a point in [angles[n−1], angles[n−3]) keeps the start down to
                // angles[n−3].
                if (angles[angles.Count - 1] == angles[angles.Count - 2] & pending)
                {
                    if (angles.Count == 3)
                    {
                        found = true;
                        pending = false;
                        first = null;
                        second = null;
                    }
                    else if (num >= angles[angles.Count - 1] && num < angles[angles.Count - 3])
                    {
                        first = (IxtadorEllipticalArc)arc.Clone();
                        first.StartAngle = angles[0];
                        first.SweepAngle = angles[angles.Count - 3] - first.StartAngle;
                        found = true;
                        pending = false;
                        second = null;
                    }
                    else
                    {
                        first = null;
                        second = null;
                    }
                }
                // & binds tighter than && here as well. A point between the start and the first
                // cut keeps that cut down to the end.
                if (num <= angles[0] && num > angles[1] & pending)
                {
                    first = (IxtadorEllipticalArc)arc.Clone();
                    first.StartAngle = angles[1];
                    first.SweepAngle = angles[angles.Count - 1] - first.StartAngle;
                    second = null;
                    found = true;
                    pending = false;
                }
                // A point between the last cut and the end keeps the start down to that cut.
                if (num >= angles[angles.Count - 1] && num < angles[angles.Count - 2] & pending)
                {
                    first = (IxtadorEllipticalArc)arc.Clone();
                    first.StartAngle = angles[0];
                    first.SweepAngle = angles[angles.Count - 2] - first.StartAngle;
                    second = null;
                    found = true;
                    pending = false;
                }
                // Example: [1.0, 0.2, −0.5, −1.0] with a point angle of 6.0, unwound to about
                // −0.28, gives index 2. It keeps 1.0 to 0.2 with sweep −0.8 and −0.5 to −1.0 with
                // sweep −0.5.
                if (pending)
                {
                    if (num < angles[0])
                    {
                        if (num > angles[angles.Count - 1])
                        {
                            // DescendingComparer matches the list's order, so the complement of a
                            // negative result is the first entry smaller than num.
                            int index = angles.BinarySearch(num, new DescendingComparer());
                            if (index < 0)
                            {
                                index = ~index;
                                first = (IxtadorEllipticalArc)arc.Clone();
                                first.StartAngle = angles[0];
                                first.SweepAngle = angles[index - 1] - first.StartAngle;
                                second = (IxtadorEllipticalArc)arc.Clone();
                                second.StartAngle = angles[index];
                                second.SweepAngle = angles[angles.Count - 1] - second.StartAngle;
                                found = true;
                                pending = false;
                            }
                        }
                    }
                }
            }
            else
            {
                first = null;
                second = null;
            }
            return found;
        }

        /// <summary>
        /// Gathers every cut of the arc by the given shapes and works out the point's elliptic
        /// angle in the arc's frame. split reports whether a case matched around that angle, and
        /// first and second hold the arcs built from the neighbouring intervals, or null. Only
        /// EllipticalArc, Line, Polyline, BezierPath and Path cutters contribute.
        /// </summary>
        public static void Contains_WithinBounds(IxtadorEllipticalArc arc, List<IxtadorShape> shapes, IxtadorPoint point, out bool split, out IxtadorShape first, out IxtadorShape second)
        {
            float start = 0f;
            float end = 0f;
            bool found = false;
            // The end is start + sweep. The loops keep it on the sweep's side of the start, so for
            // a positive sweep the range rises from start and for a negative one it falls from
            // start.
            start = MathUtil.GetAngleInZeroTo2PI(arc.StartAngle);
            end = start + arc.SweepAngle;
            List<float> list = new List<float>();
            if (arc.SweepAngle > 0f)
            {
                while (end < start)
                {
                    end += 6.2831855f;
                }
            }
            else
            {
                while (end > start)
                {
                    end -= 6.2831855f;
                }
            }
            // start and end must stay at indices 0 and 1 while AddAngle runs, because it reads
            // them there.
            list.Add(start);
            list.Add(end);
            float radiusX;
            float radiusY;
            double pointAngle;
            IxtadorEllipticalArc firstArc;
            IxtadorEllipticalArc secondArc;
            int index = 0;
            // Each cutter is dispatched by its ShapeType. Zero-sweep arcs and zero-length lines
            // are skipped, and unlisted types add nothing.
            while (index < shapes.Count)
            {
                switch (shapes[index].ShapeType)
                {
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)shapes[index];
                        if (ixtadorEllipticalArc.SweepAngle != 0f)
                        {
                            AddIntersections(arc, ixtadorEllipticalArc, list);
                        }
                        break;
                    case IxtadorShapeType.Line:
                        IxtadorLine ixtadorLine = (IxtadorLine)shapes[index];
                        if (!ixtadorLine.StartPoint.Equals(ixtadorLine.EndPoint))
                        {
                            AddIntersections(arc, ixtadorLine, list);
                        }
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)shapes[index];
                        AddIntersections(arc, ixtadorPolyline, list);
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)shapes[index];
                        AddIntersections(arc, ixtadorBezierPath, list);
                        break;
                    case IxtadorShapeType.Path:
                        IxtadorPath ixtadorPath = (IxtadorPath)shapes[index];
                        AddIntersections(arc, ixtadorPath, list);
                        break;
                }
                index++;
            }
            // Sorting waits until all hits are in because AddAngle relies on the first two
            // positions. For a positive sweep, start is then first and end last.
            list.Sort();
            // The picked point is copied, rotated about the arc centre by the negative axis angle
            // and shifted so the centre is the origin, so its elliptic angle can be compared with
            // the stored angles.
            IxtadorPoint localPoint = new IxtadorPoint(point.X, point.Y);
            localPoint.Rotate(-arc.AxisAngle, arc.CenterPoint);
            localPoint.Move(-arc.CenterPoint.X, -arc.CenterPoint.Y);
            radiusX = arc.MajorLength;
            radiusY = arc.RatioMinorMajor * arc.MajorLength;
            pointAngle = localPoint.GetEllipticAngle(radiusX, radiusY);
            // A non-negative sweep uses the ascending list. A negative sweep reverses it so the
            // start comes first, as SplitBackward expects.
            if (arc.SweepAngle >= 0f)
            {
                found = SplitForward(arc, list, (float)pointAngle, out firstArc, out secondArc);
            }
            else
            {
                list.Reverse();
                found = SplitBackward(arc, list, (float)pointAngle, out firstArc, out secondArc);
            }
            split = found;
            first = firstArc;
            second = secondArc;
        }

        /// <summary>
        /// Orders floats from largest to smallest so BinarySearch works on the reversed list in
        /// SplitBackward.
        /// </summary>
        private class DescendingComparer : IComparer<float>
        {
            public DescendingComparer()
            {
            }

            /// <summary>
            /// Returns 1 when x is smaller, the reverse of the default order. Equal values, and any
            /// comparison involving NaN, give 0.
            /// </summary>
            public int Compare(float x, float y)
            {
                if (x < y)
                {
                    return 1;
                }
                if (x > y)
                {
                    return -1;
                }
                return 0;
            }
        }
    }
}
