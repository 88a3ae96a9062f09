/*
 * Finds where lines and elliptical arcs cross an elliptical arc, reverses and splits shapes, joins
 * segment ends at their intersections, and opens nearly closed polylines and paths. The
 * intersection helpers rotate everything into the first arc's frame, solve a quadratic or quartic
 * with PolynomialSolver, and append the parametric angles of real roots to a list the caller
 * supplies. The path helpers rebuild each subpath's shape from the previous subpath's end point
 * through GetSubpathStartPoint and GetSubpathShape. ConnectStart, ConnectEnd and Intersect share
 * the TKE context, where RecordCorner collects corner lines, corner points and mismatched Z
 * values. CloseShape dispatches by shape type, and ClosePolyline and ClosePath return a new shape
 * or null.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
namespace A { internal sealed partial class FLE {
    /// <summary>
    /// Appends the arc's parametric angle for each real crossing of the infinite line through the
    /// segment, because t is not limited to 0..1. Example: a circle of radius 2 at the origin and a
    /// line from (-3,0) to (3,0) give 144t²-144t+20=0, so t=1/6 and t=5/6, which yield angles π and
    /// 0.
    /// </summary>
    private static void AddLineIntersectionAngles(IxtadorEllipticalArc arc, IxtadorLine line, List<float> angles)
    {
        double a, b, c, d, e, m, x, y, z;

        // Rotating both shapes by the arc's negated rotation lines the ellipse axes up with X and
        // Y, so the axis-aligned ellipse equation applies and the angles come out in the arc's own
        // frame.
        IxtadorLine rotatedLine = (IxtadorLine)line.Clone();
        rotatedLine.Rotate(-arc.Rotation);
        IxtadorEllipticalArc rotatedArc = (IxtadorEllipticalArc)arc.Clone();
        rotatedArc.Rotate(-arc.Rotation);
        // y is the semi-axis along X and z the semi-axis along Y.
        y = rotatedArc.Radius;
        z = rotatedArc.AxisRatio * y;
        // The line is Start + t·(a,b), and (c,d) is its start relative to the ellipse centre.
        a = rotatedLine.EndPoint.X - rotatedLine.StartPoint.X;
        b = rotatedLine.EndPoint.Y - rotatedLine.StartPoint.Y;
        c = rotatedLine.StartPoint.X - rotatedArc.Center.X;
        d = rotatedLine.StartPoint.Y - rotatedArc.Center.Y;
        // Putting (c+ta, d+tb) into z²X² + y²Y² = y²z² gives e·t² + m·t + x = 0.
        e = z * z * a * a + y * y * b * b;
        m = z * z * 2 * a * c + y * y * 2 * b * d;
        x = z * z * c * c + y * y * d * d - y * y * z * z;
        double[] coefficients = new double[] { e, m, x };
        // A zero-length line has a=b=0, so e and m are both zero and nothing is added.
        if (e != 0 || m != 0)
        {
            ComplexNumber[] roots = PolynomialSolver.SolveQuadratic(coefficients); for (int i = 0; i < roots.Length; i++)
            {
                // Only roots whose imaginary part is exactly zero are kept.
                if (roots[i].Imaginary == 0)
                {
                    double t = roots[i].Real;
                    // The point's offsets divided by each semi-axis are the cosine and sine of the
                    // parametric angle, and Atan2 turns them into an angle in (-π, π].
                    double cosValue = (t * a + c) / y;
                    double sinValue = (t * b + d) / z;
                    double angle = Math.Atan2(sinValue, cosValue);
                    angles.Add((float)angle);
                }
            }
        }
    }
    /// <summary>
    /// Appends the angles on the first arc, in its own frame, where it meets the second arc's full
    /// ellipse. The sweep limits of either arc are not applied here.
    /// </summary>
    private static void AddArcIntersectionAngles(IxtadorEllipticalArc first, IxtadorEllipticalArc second, List<float> angles)
    {
        // Points found on both ellipses may differ by at most 0.001 in X and in Y.
        float tolerance = 0.001f;
        // Passing the same instance twice adds nothing.
        if (!ReferenceEquals(first, second))
        {
            // Both arcs are rotated by the first arc's negated rotation, so the first ellipse is
            // axis-aligned and c.Rotation holds only the relative rotation.
            IxtadorEllipticalArc c = (IxtadorEllipticalArc)second.Clone();
            c.Rotate(-first.Rotation);
            IxtadorEllipticalArc d = (IxtadorEllipticalArc)first.Clone();
            d.Rotate(-first.Rotation);
            // e and m are the first ellipse's semi-axes; x and y belong to the second.
            float e = d.Radius;
            float m = d.AxisRatio * e;
            float x = c.Radius;
            float y = c.AxisRatio * x;
            double cosRotation = Math.Cos(c.Rotation);
            double sinRotation = Math.Sin(c.Rotation);
            double firstCenterX = d.Center.X;
            double firstCenterY = d.Center.Y;
            double secondCenterX = c.Center.X;
            double secondCenterY = c.Center.Y;
            double cosSquareTerm, cosTerm, sinTerm, sinCosTerm, on, or_, constantRadius, mixed, dx, dy, sinSquareTerm, constantTerm;
            double coefficient4, coefficient3, coefficient2, coefficient1, coefficient0;
            // Since cos²+sin²=1, this reduces to x²y².
            constantRadius = x * x * y * y * (cosRotation * cosRotation + sinRotation * sinRotation) * (cosRotation * cosRotation + sinRotation * sinRotation);
            mixed = 2 * cosRotation * sinRotation * (y * y - x * x);
            dx = firstCenterX - secondCenterX;
            dy = firstCenterY - secondCenterY;
            // A point (dx + e·cosθ, dy + m·sinθ) relative to the second centre lies on the second
            // ellipse when on·px² + or_·py² + mixed·px·py = x²y². These are the rotated
            // implicit-equation weights.
            on = y * y * cosRotation * cosRotation + x * x * sinRotation * sinRotation;
            or_ = y * y * sinRotation * sinRotation + x * x * cosRotation * cosRotation;
            // Expanding px and py splits the equation into cos²θ, sin²θ, cosθ, sinθ, sinθcosθ and
            // constant terms.
            cosSquareTerm = on * e * e;
            sinSquareTerm = or_ * m * m;
            cosTerm = 2 * dx * on * e + mixed * dy * e;
            sinTerm = 2 * dy * or_ * m + mixed * dx * m;
            sinCosTerm = mixed * e * m;
            constantTerm = on * dx * dx + or_ * dy * dy + mixed * dx * dy - constantRadius;
            // With t = tan(θ/2), cosθ = (1-t²)/(1+t²) and sinθ = 2t/(1+t²). Multiplying by (1+t²)²
            // turns the trigonometric equation into this quartic in t.
            coefficient4 = cosSquareTerm + constantTerm - cosTerm;
            coefficient3 = 2 * sinTerm - 2 * sinCosTerm;
            coefficient2 = 4 * sinSquareTerm + 2 * constantTerm - 2 * cosSquareTerm;
            coefficient1 = 2 * sinTerm + 2 * sinCosTerm;
            coefficient0 = cosSquareTerm + constantTerm + cosTerm;
            // The solver takes float coefficients, so the double values are narrowed here.
            float[] coefficients = new float[] { (float)coefficient4, (float)coefficient3, (float)coefficient2, (float)coefficient1, (float)coefficient0 };
            // If only the constant term remains, there is no root to solve for and nothing is
            // added.
            if (!(coefficient4 == 0 && coefficient3 == 0 && coefficient2 == 0 && coefficient1 == 0))
            {
                ComplexNumber[] roots = PolynomialSolver.SolveQuartic(coefficients); for (int i = 0; i < roots.Length; i++)
                {
                    if (roots[i].Imaginary == 0)
                    {
                        // Each real t maps back to θ = 2·atan(t). θ+π is kept as a second
                        // candidate because the substitution cannot produce θ = π. Both are passed
                        // through IxtadorMath.NormalizeAngle.
                        double angle = 2 * Math.Atan((double)roots[i].Real); double otherAngle = angle + Math.PI; angle = IxtadorMath.NormalizeAngle((float)angle); otherAngle = IxtadorMath.NormalizeAngle((float)otherAngle);
                        IxtadorPoint pointOnFirst = new IxtadorPoint();
                        double u, v; IxtadorPoint pointOnSecond = new IxtadorPoint();
                        bool sameX = false, sameY = false;
                        // u and v are the candidate's offset from the second centre along that
                        // ellipse's minor and major axes, divided by y and x. The assignments
                        // below map them back to world coordinates for comparison.
                        u = (-x * sinRotation * (dx + e * Math.Cos(angle)) + x * cosRotation * (dy + m * Math.Sin(angle))) / (y * x * (sinRotation * sinRotation + cosRotation * cosRotation));
                        v = (y * cosRotation * (dx + e * Math.Cos(angle)) + y * sinRotation * (dy + m * Math.Sin(angle))) / (y * x * (sinRotation * sinRotation + cosRotation * cosRotation));
                        pointOnFirst.X = (float)(firstCenterX + e * Math.Cos(angle));
                        pointOnFirst.Y = (float)(firstCenterY + m * Math.Sin(angle));
                        pointOnSecond.X = (float)(secondCenterX + x * cosRotation * v - y * sinRotation * u);
                        pointOnSecond.Y = (float)(secondCenterY + x * sinRotation * v + y * cosRotation * u);
                        sameX = IxtadorMath.AreClose(pointOnFirst.X, pointOnSecond.X, tolerance);
                        sameY = IxtadorMath.AreClose(pointOnFirst.Y, pointOnSecond.Y, tolerance);
                        // The θ+π candidate is tried only when θ itself fails the comparison, so
                        // each root adds at most one angle.
                        if (sameX && sameY)
                        {
                            angles.Add((float)angle);
                        }
                        else
                        {
                            pointOnFirst.X = (float)(firstCenterX + e * Math.Cos(otherAngle));
                            pointOnFirst.Y = (float)(firstCenterY + m * Math.Sin(otherAngle));
                            u = (-x * sinRotation * (dx + e * Math.Cos(otherAngle)) + x * cosRotation * (dy + m * Math.Sin(otherAngle))) / (y * x * (sinRotation * sinRotation + cosRotation * cosRotation));
                            v = (y * cosRotation * (dx + e * Math.Cos(otherAngle)) + y * sinRotation * (dy + m * Math.Sin(otherAngle))) / (y * x * (sinRotation * sinRotation + cosRotation * cosRotation));
                            pointOnSecond.X = (float)(secondCenterX + x * cosRotation * v - y * sinRotation * u);
                            pointOnSecond.Y = (float)(secondCenterY + x * sinRotation * v + y * cosRotation * u);
                            sameX = IxtadorMath.AreClose(pointOnFirst.X, pointOnSecond.X, tolerance);
                            sameY = IxtadorMath.AreClose(pointOnFirst.Y, pointOnSecond.Y, tolerance);
                            if (sameX && sameY)
                            {
                                angles.Add((float)otherAngle);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Subpaths store only their end points, so subpath i starts where subpath i-1 ends, and
    /// subpath 0 starts at the path's StartPoint. The result is a new point instance.
    /// </summary>
    private static IxtadorPoint GetSubpathStartPoint(IxtadorPath path, int index)
    {
        IxtadorPoint a = new IxtadorPoint();
        if (index == 0)
        {
            a.Set(path.StartPoint);
        }
        else
        {
            a.Set(path.Subpaths[index - 1].EndPoint);
        }

        return a;
    }
    /// <summary>
    /// Rebuilds the shape of one subpath from its derived start point.
    /// </summary>
    private static IxtadorShape GetSubpathShape(IxtadorPath path, int index)
    {
        IxtadorShape a = null;
        IxtadorPoint b = FLE.GetSubpathStartPoint(path, index);
        a = path.Subpaths[index].GetShape(b);
        return a;
    }
    /// <summary>
    /// Moves the start to the old end and negates the sweep, so the same points are traced
    /// backwards. Example: start 0 with sweep π/2 becomes start π/2 with sweep -π/2.
    /// </summary>
    private static IxtadorEllipticalArc ReverseArc(IxtadorEllipticalArc arc)
    {
        IxtadorEllipticalArc a = (IxtadorEllipticalArc)arc.Clone();
        a.StartAngle = arc.StartAngle + arc.SweepAngle;
        a.SweepAngle = -arc.SweepAngle;
        return a;
    }
    private static IxtadorBezierPath ReverseBezier(IxtadorBezierPath bezier)
    {
        IxtadorBezierPath a = (IxtadorBezierPath)bezier.Clone();
        // The points are copied into a separate list before Points is cleared, so the reversed
        // order can be rebuilt from the copy.
        List<IxtadorPoint> b = new List<IxtadorPoint>(a.Points);
        a.Points.Clear();
        for (int c = b.Count - 1; c >= 0; c--)
        {
            a.Points.Add(b[c]);
        }

        // Connection modes are reversed as well, so they stay paired with the reversed control
        // points.
        IList<BezierConnectionMode> d = new List<BezierConnectionMode>(a.ConnectionModes);
        a.ConnectionModes.Clear();
        for (int e = d.Count - 1; e >= 0; e--)
        {
            a.ConnectionModes.Add(d[e]);
        }

        return a;
    }
    private static IxtadorPolyline ReversePolyline(IxtadorPolyline polyline)
    {
        IxtadorPolyline a = (IxtadorPolyline)polyline.Clone();
        a.Points.Reverse();
        return a;
    }
    /// <summary>
    /// Builds a path that traces the original backwards: the subpaths are taken in reverse order
    /// and each one is reversed on its own.
    /// </summary>
    private static IxtadorPath ReversePath(IxtadorPath path)
    {
        IxtadorPath a = (IxtadorPath)path.Clone();
        IList<Subpath> b = path.Subpaths;
        List<Subpath> c = new List<Subpath>();
        IxtadorShape d;
        for (int e = b.Count - 1; e >= 0; e--)
        {
            IxtadorShape m = FLE.GetSubpathShape(path, e);
            // Only polyline, elliptical-arc and Bezier subpaths are reproduced; any other type is
            // left out of the result.
            if (b[e].Type == SubpathType.Polyline)
            {
                d = FLE.ReversePolyline((IxtadorPolyline)m);
                PolylineSubpath y = new PolylineSubpath((IxtadorPolyline)d);
                c.Add(y);
            }
            else if (b[e].Type == SubpathType.EllipticalArc)
            {
                d = FLE.ReverseArc((IxtadorEllipticalArc)m);
                EllipticalArcSubpath ay = new EllipticalArcSubpath((IxtadorEllipticalArc)d);
                c.Add(ay);
            }
            else if (b[e].Type == SubpathType.Bezier)
            {
                d = FLE.ReverseBezier((IxtadorBezierPath)m);
                BezierSubpath az = new BezierSubpath((IxtadorBezierPath)d);
                c.Add(az);
            }
        }

        // The old last end point becomes the new start. This reads the last subpath, so the path
        // must have at least one.
        a.StartPoint = new IxtadorPoint(b[b.Count - 1].EndPoint);
        a.Subpaths.Clear();
        a.AddSubpaths(c);
        return a;
    }
    /// <summary>
    /// Cuts a cubic Bezier chain into one subpath per four-point segment; neighbouring segments
    /// share an end point. Example: 7 points give segments 0–3 and 3–6. Fewer than 4 points give an
    /// empty list, and connection modes are ignored.
    /// </summary>
    private static List<Subpath> SplitBezier(IxtadorBezierPath bezier)
    {
        List<Subpath> a = new List<Subpath>();
        IList<IxtadorPoint> b = bezier.Points;
        IxtadorPoint c, d, e, m;
        for (int x = 0; x < b.Count - 3; x += 3)
        {
            c = b[x];
            d = b[x + 1];
            e = b[x + 2];
            m = b[x + 3];
            BezierSubpath y = new BezierSubpath(c, d, e, m);
            a.Add(y);
        }

        return a;
    }
    /// <summary>
    /// Exchanges BII and AII and returns any other value unchanged.
    /// </summary>
    private static FLE.BLE SwapSide(FLE.BLE side)
    {
        FLE.BLE a = side;
        if (side == FLE.BLE.BII)
        {
            a = FLE.BLE.AII;
        }
        else if (side == FLE.BLE.AII)
        {
            a = FLE.BLE.BII;
        }

        return a;
    }
    /// <summary>
    /// Joins two segments at their line intersection when that point lies within maxDistance of
    /// both start points. On failure, result is set to null through ref. Points must be non-empty
    /// on success, because its first entry may be removed.
    /// </summary>
    private static void ConnectStart(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart, IxtadorPoint secondEnd, List<IxtadorPoint> points, float maxDistance, TKE context, ref IxtadorPolyline result)
    {
        IxtadorPoint a = new IxtadorPoint();
        float? b = null;
        IntersectionTypes c = FLE.Intersect(firstStart, firstEnd, secondStart, secondEnd, context, out b, a);
        if (c != IntersectionTypes.None && a.DistanceTo(firstStart) < maxDistance && a.DistanceTo(secondStart) < maxDistance)
        {
            float e = a.GetParameter(firstStart, firstEnd);
            float m = a.GetParameter(secondStart, secondEnd);
            // When both parameters are below zero, the intersection replaces the first entry of
            // points, and that entry is removed from the caller's list. Otherwise a copy of
            // firstStart is used.
            if (e < 0 && m < 0)
            {
                result.Points.Add(a);
                points.RemoveAt(0);
            }
            else
            {
                result.Points.Add(new IxtadorPoint(firstStart));
            }

            result.Points.AddRange(points);
            FLE.RecordCorner(firstStart, firstEnd, secondStart, secondEnd, a, b, context);
        }
        else
        {
            result = null;
        }
    }
    /// <summary>
    /// On success, it moves result's existing last point onto the intersection in place; otherwise
    /// it appends a copy of secondStart. Result must already hold a point.
    /// </summary>
    private static void ConnectEnd(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart, IxtadorPoint secondEnd, float maxDistance, TKE context, IxtadorPolyline result)
    {
        IxtadorPoint a = new IxtadorPoint();
        float? b = null;
        IntersectionTypes c = FLE.Intersect(firstStart, firstEnd, secondStart, secondEnd, context, out b, a);
        if (c != IntersectionTypes.None && a.DistanceTo(firstStart) < maxDistance && a.DistanceTo(secondStart) < maxDistance)
        {
            result.Points[result.Points.Count - 1].Set(a);
        }
        else
        {
            result.Points.Add(new IxtadorPoint(secondStart));
        }

        // The corner is recorded on both outcomes.
        FLE.RecordCorner(firstStart, firstEnd, secondStart, secondEnd, a, b, context);
    }
    private static IntersectionTypes Intersect(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart, IxtadorPoint secondEnd, TKE context, out float? differentZ, IxtadorPoint intersection)
    {
        differentZ = null;
        // The segments are handed to IxtadorPoint.Intersect with end points first.
        IntersectionTypes a = IxtadorPoint.Intersect(firstEnd, firstStart, secondEnd, secondStart, intersection);
        if (intersection != null)
        {
            if (a != IntersectionTypes.None)
            {
                // When the start points' Z values differ, the first start's Z is reported through
                // differentZ. The intersection takes DefaultZ only if UseDefaultZ is set;
                // otherwise its Z stays as IxtadorPoint.Intersect produced it.
                if (firstStart.Z != secondStart.Z)
                {
                    differentZ = firstStart.Z;
                    if (context.Options.UseDefaultZ)
                    {
                        intersection.Z = context.Options.DefaultZ;
                    }
                }
                else
                {
                    intersection.Z = firstStart.Z;
                }
            }
        }

        return a;
    }
    private static void RecordCorner(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart, IxtadorPoint secondEnd, IxtadorPoint corner, float? differentZ, TKE context)
    {
        if (differentZ.HasValue)
        {
            context.Options.UsedZValues.Add(differentZ.Value);
        }

        IxtadorLine a = (IxtadorLine)IxtadorShape.CreateFromShapeType(IxtadorShapeType.Line);
        a.StartPoint.Set(firstStart);
        a.EndPoint.Set(firstEnd);
        context.CornerLines.Add(a);
        IxtadorLine b = (IxtadorLine)IxtadorShape.CreateFromShapeType(IxtadorShapeType.Line);
        b.StartPoint.Set(secondStart);
        b.EndPoint.Set(secondEnd);
        context.CornerLines.Add(b);
        context.CornerPoints.Add(new IxtadorPoint(corner));
    }
    private static void ApplySide(IxtadorPolyline polyline, FLE.BLE side, TKE context)
    {
    }
    /// <summary>
    /// The enum cast maps by underlying numeric value, not by member name.
    /// </summary>
    private static void ApplySide(IxtadorPolyline polyline, FLE.ALE side, TKE context)
    {
        FLE.ApplySide(polyline, (FLE.BLE)side, context);
    }
    /// <summary>
    /// Other shape types leave the result null, but that null is still passed to FLE.A with the
    /// original shape.
    /// </summary>
    private static IxtadorShape CloseShape(IxtadorShape shape, float maxDistance, ClosingOption option, TKE context, bool flag)
    {
        IxtadorShape a = null;
        switch (shape.ShapeType)
        {
            case IxtadorShapeType.Polyline:
            {
                a = FLE.ClosePolyline((IxtadorPolyline)shape, maxDistance, option, context);
                break;
            }

            case IxtadorShapeType.BezierPath:
            {
                a = FLE.A((IxtadorBezierPath)shape, maxDistance, option, context);
                break;
            }

            case IxtadorShapeType.Path:
            {
                a = FLE.ClosePath((IxtadorPath)shape, maxDistance, option, context);
                break;
            }

            case IxtadorShapeType.EllipticalArc:
            {
                a = FLE.A((IxtadorEllipticalArc)shape, maxDistance, option, context);
                break;
            }
        }

        FLE.A(a, shape, context.Settings, flag);
        return a;
    }
    /// <summary>
    /// Returns null unless there are at least two points and the last point lies within maxDistance
    /// of the first.
    /// </summary>
    private static IxtadorShape ClosePolyline(IxtadorPolyline polyline, float maxDistance, ClosingOption option, TKE context)
    {
        if (polyline.Points.Count > 1)
        {
            if (polyline.Points[polyline.Points.Count - 1].DistanceTo(polyline.Points[0]) < maxDistance)
            {
                IxtadorPolyline c = null;
                if (option == ClosingOption.Extend)
                {
                    // The final segment, reversed, becomes a line from the last point towards the
                    // second-to-last, and the last point is dropped before FLE.A is called with
                    // ALE.AFE.
                    IxtadorPolyline e = (IxtadorPolyline)polyline.Clone();
                    IxtadorLine m = (IxtadorLine)IxtadorShape.CreateFromShapeType(IxtadorShapeType.Line);
                    m.StartPoint.Set(e.Points[e.Points.Count - 1]);
                    m.EndPoint.Set(e.Points[e.Points.Count - 2]);
                    e.Points.RemoveRange(e.Points.Count - 1, 1);
                    c = FLE.A(m, e, maxDistance, context, FLE.ALE.AFE);
                    // The first point of the extended result is discarded. If FLE.A returns a
                    // polyline with one point or none, c is non-null, the fallback below is
                    // skipped and null is returned.
                    if (c != null && c.Points.Count > 1)
                    {
                        c.Points.RemoveAt(0);
                        c.IsClosed = false;
                        return c;
                    }
                }
                else if (option == ClosingOption.Trim)
                {
                    // Trimming drops the closing last point and needs more than two points; a
                    // two-point polyline gives null.
                    if (polyline.Points.Count > 2)
                    {
                        IxtadorPolyline @as = (IxtadorPolyline)polyline.Clone();
                        @as.Points.RemoveAt(@as.Points.Count - 1);
                        @as.IsClosed = false;
                        return @as;
                    }
                    else
                    {
                        return null;
                    }
                }

                // Open, or Extend with no result from FLE.A, returns an unchanged copy marked
                // open.
                if (option == ClosingOption.Open || (option == ClosingOption.Extend && c == null))
                {
                    IxtadorPolyline @do = (IxtadorPolyline)polyline.Clone();
                    @do.IsClosed = false;
                    return @do;
                }
            }
        }

        return null;
    }
    private static IxtadorShape ClosePath(IxtadorPath path, float maxDistance, ClosingOption option, TKE context)
    {
        IList<Subpath> a = path.Subpaths;
        IxtadorPath b = null;
        // The last subpath is read before any count check, so the path needs at least one subpath.
        IxtadorPoint c = path.StartPoint, d = path.Subpaths[path.Subpaths.Count - 1].EndPoint;
        if (a.Count > 1)
        {
            if (c.DistanceTo(d) < maxDistance)
            {
                if (option == ClosingOption.Extend)
                {
                    b = FLE.B(path, maxDistance);
                }
                else if (option == ClosingOption.Trim)
                {
                    b = FLE.TrimPathEnd(path);
                }

                // When Extend or Trim produce nothing, the path falls back to an open copy.
                if (option == ClosingOption.Open || (b == null && (option == ClosingOption.Extend || option == ClosingOption.Trim)))
                {
                    IxtadorPoint start = path.StartPoint;
                    IxtadorPoint end = a[a.Count - 1].EndPoint;
                    if (start.DistanceTo(end) < maxDistance)
                    {
                        b = (IxtadorPath)path.Clone();
                        b.IsClosed = false;
                    }
                }
            }
        }
        else if (a.Count == 1)
        {
            // A single polyline subpath is extended as in ClosePolyline. The result's first point
            // becomes the path start and its last point is dropped.
            if (option == ClosingOption.Extend)
            {
                IxtadorShape dz = FLE.GetSubpathShape(path, 0);
                if (dz.ShapeType == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline @in = (IxtadorPolyline)dz.Clone();
                    if (@in.Points.Count > 1)
                    {
                        IxtadorLine on = (IxtadorLine)IxtadorShape.CreateFromShapeType(IxtadorShapeType.Line);
                        on.StartPoint.Set(@in.Points[@in.Points.Count - 1]);
                        on.EndPoint.Set(@in.Points[@in.Points.Count - 2]);
                        @in.Points.RemoveRange(@in.Points.Count - 1, 1);
                        IxtadorPolyline @or = FLE.A(on, @in, maxDistance, context, FLE.ALE.AFE);
                        if (@or != null && @or.Points.Count > 1)
                        {
                            IxtadorPoint pt = new IxtadorPoint(@or.Points[0]);
                            @or.IsClosed = false;
                            @or.Points.RemoveAt(@or.Points.Count - 1);
                            Subpath ui = new PolylineSubpath(@or);
                            b = (IxtadorPath)IxtadorShape.CreateFromShapeType(IxtadorShapeType.Path);
                            b.Subpaths.Add(ui);
                            b.StartPoint = pt;
                            b.IsClosed = false;
                        }
                    }
                }
            }

            // With a single subpath, Trim does not shorten anything and behaves like Open.
            if (option == ClosingOption.Open || option == ClosingOption.Trim || (b == null && option == ClosingOption.Extend))
            {
                IxtadorPoint uj = path.StartPoint;
                IxtadorPoint uk = path.Subpaths[path.Subpaths.Count - 1].EndPoint;
                float uq = uj.DistanceTo(uk);
                if (uq < maxDistance)
                {
                    b = (IxtadorPath)IxtadorShape.CreateFromShapeType(IxtadorShapeType.Path);
                    b.Assign(path);
                    b.IsClosed = false;
                }
            }
        }

        return b;
    }
    /// <summary>
    /// Cuts the closing part of a path. The first subpath is tried before the last, and polylines
    /// are tried before Beziers. It returns null when no branch applies or a Bezier has fewer than
    /// four points.
    /// </summary>
    private static IxtadorPath TrimPathEnd(IxtadorPath path)
    {
        IxtadorPath a = null;
        IList<Subpath> b = path.Subpaths;
        if (b[0].Type == SubpathType.Polyline)
        {
            IxtadorPolyline d = (IxtadorPolyline)FLE.GetSubpathShape(path, 0);
            if (d.Points.Count > 1)
            {
                a = (IxtadorPath)path.Clone();
                // With several points, the first point is dropped and the path start moves to the
                // new first point. A subpath with one point is removed entirely, and its end
                // becomes the start.
                d.Points.RemoveAt(0);
                a.Subpaths[0].SetShape(d);
                a.StartPoint = new IxtadorPoint(d.Points[0]);
                a.IsClosed = false;
            }
            else
            {
                a = (IxtadorPath)path.Clone();
                a.StartPoint = new IxtadorPoint(a.Subpaths[0].EndPoint);
                a.Subpaths.RemoveAt(0);
                a.IsClosed = false;
            }
        }
        else if (b[b.Count - 1].Type == SubpathType.Polyline)
        {
            IxtadorPolyline x = (IxtadorPolyline)FLE.GetSubpathShape(path, b.Count - 1);
            if (x.Points.Count > 1)
            {
                a = (IxtadorPath)path.Clone();
                // The last point is dropped, or the whole last subpath when it has only one point.
                x.Points.RemoveAt(x.Points.Count - 1);
                a.Subpaths[a.Subpaths.Count - 1].SetShape(x);
                a.IsClosed = false;
            }
            else
            {
                a = (IxtadorPath)path.Clone();
                a.Subpaths.RemoveAt(a.Subpaths.Count - 1);
                a.IsClosed = false;
            }
        }
        else if (b[0].Type == SubpathType.Bezier)
        {
            IxtadorBezierPath @as = (IxtadorBezierPath)FLE.GetSubpathShape(path, 0);
            if (@as.Points.Count >= 4)
            {
                a = (IxtadorPath)path.Clone();
                IxtadorPoint @do = new IxtadorPoint(b[b.Count - 1].EndPoint);
                // The first Bezier's opening point is moved to the path's final end point, so the
                // curve starts exactly where the path ends.
                @as.Points[0].Set(@do);
                a.Subpaths[0].SetShape(@as);
                a.StartPoint = new IxtadorPoint(@do);
            }
        }
        else if (b[b.Count - 1].Type == SubpathType.Bezier)
        {
            IxtadorBezierPath dy = (IxtadorBezierPath)FLE.GetSubpathShape(path, b.Count - 1);
            if (dy.Points.Count >= 4)
            {
                a = (IxtadorPath)path.Clone();
                // The last Bezier's final point is moved onto the path start.
                dy.Points[dy.Points.Count - 1].Set(path.StartPoint);
                a.Subpaths[a.Subpaths.Count - 1].SetShape(dy);
            }
        }

        return a;
    }

} }
