/*
 * Finds where an elliptical arc meets a line or another ellipse, reverses arcs, Bezier paths,
 * polylines and whole paths, and closes polylines and paths whose ends lie within a tolerance. The
 * intersection routines rotate cloned shapes into the arc's own frame, build a polynomial, solve
 * it with SolveCoefficients, and turn the real roots into angle parameters that go into a caller's
 * list. The closing routines are chosen by a ClosingOption. Their line-joining helpers write the
 * segments, intersection points and DragType parameters they use into a shared DKE. Almost every
 * constant, index and flag is read from YME, so counts and offsets below are given as YME values.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace WelveVex.Extension.SMAPI
{
    internal sealed partial class PKE
    {
        /// <summary>
        /// Adds to parameters each angle on the arc's ellipse where it meets the line. Both shapes
        /// are cloned and turned by the negated arc XAxisRotation, so the caller's shapes are left
        /// unchanged. The line is then written as offset + t·delta, put into the ellipse equation
        /// to get a polynomial in t, and each real root becomes an angle.
        /// </summary>
        private static void A(IxtadorEllipticalArc arc, IxtadorLine line, List<float> parameters)
        {
            double deltaX = YME.drm(13460);
            double deltaY = YME.drm(13468);
            double offsetX = YME.drm(13476);
            double offsetY = YME.drm(13484);
            double quadratic = YME.drm(13492);
            double linear = YME.drm(13500);
            double constant = YME.drm(13508);
            double radius = YME.drm(13516);
            double minorRadius = YME.drm(13524);

            // Rotating clones keeps the input line and arc untouched; both get the same rotation,
            // so where they cross is kept.
            IxtadorLine rotatedLine = (IxtadorLine)line.Clone();
            rotatedLine.RotateAboutOrigin(-arc.XAxisRotation);

            IxtadorEllipticalArc rotatedArc = (IxtadorEllipticalArc)arc.Clone();
            rotatedArc.RotateAboutOrigin(-arc.XAxisRotation);

            // One semi-axis is RadiusY and the other is AspectRatio times it; e.g. RadiusY 4 with
            // AspectRatio 0.5 gives radius 4 and minorRadius 2.
            radius = rotatedArc.RadiusY;
            minorRadius = rotatedArc.AspectRatio * radius;

            // delta is the line's direction and offset its start relative to the ellipse center,
            // so a point on the line is offset + t·delta in center-relative coordinates.
            deltaX = rotatedLine.EndPoint.X - rotatedLine.StartPoint.X;
            deltaY = rotatedLine.EndPoint.Y - rotatedLine.StartPoint.Y;

            offsetX = rotatedLine.StartPoint.X - rotatedArc.Center.X;
            offsetY = rotatedLine.StartPoint.Y - rotatedArc.Center.Y;

            // These come from putting x = offsetX + t·deltaX and y = offsetY + t·deltaY into
            // minorRadius²·x² + radius²·y² = radius²·minorRadius². Example: radius 2, minorRadius
            // 1, delta (4,0) and offset (-2,0) give quadratic 1·16 + 4·0 = 16 and constant 1·4 + 0
            // − 4·1 = 0, so t = 0, the line start, is a root. The linear term's factors are YME
            // values.
            quadratic = minorRadius * minorRadius * deltaX * deltaX + radius * radius * deltaY * deltaY;
            linear = minorRadius * minorRadius * YME.drm(13532) * deltaX * offsetX + radius * radius * YME.drm(13540) * deltaY * offsetY;
            constant = minorRadius * minorRadius * offsetX * offsetX + radius * radius * offsetY * offsetY - radius * radius * minorRadius * minorRadius;
            // The three coefficients are placed at positions given by YME values before being
            // passed to SolveCoefficients.
            double[] coefficients = new double[YME.A(13548)];
            coefficients[YME.A(13552)] = quadratic;
            coefficients[YME.A(13556)] = linear;
            coefficients[YME.A(13560)] = constant;

            // When both the quadratic and linear terms equal their YME comparison values, no roots
            // are sought and parameters is left as it was.
            if (quadratic != YME.drm(13564) || linear != YME.drm(13572))
            {
                ComplexNumber[] complexNumberArray = coefficients.SolveCoefficients();
                for (int index = YME.A(13580); index < complexNumberArray.Length; index += YME.A(13592))
                {
                    // Roots are kept only when the imaginary part exactly equals a YME value, with
                    // no tolerance, so a root that is only close to real is dropped.
                    if (complexNumberArray[index].Imaginary == YME.drm(13584))
                    {
                        double num = complexNumberArray[index].Real;
                        // The root t is mapped back onto the line, each coordinate is divided by
                        // its semi-axis, and Atan2 of the two gives the angle; in the example
                        // above t = 0 gives x = -2/2 = -1 and y = 0, so the angle is Atan2(0, -1).
                        double x = (num * deltaX + offsetX) / radius;
                        double atan = MathUtils.Atan2((num * deltaY + offsetY) / minorRadius, x);
                        parameters.WeakAdd((float)atan);
                    }
                }
            }
        }

        /// <summary>
        /// Adds to param the angles on primary where it meets secondary. Both arcs are cloned and
        /// turned by the negated primary XAxisRotation, so the work is done in the primary's frame
        /// and the inputs stay unchanged. A point of primary at angle θ is put into the tilted
        /// secondary equation, giving a five-coefficient polynomial. Each real root yields two
        /// candidate angles, and a candidate is kept only if it maps back onto secondary within
        /// tolerance.
        /// </summary>
        private static void A(IxtadorEllipticalArc primary, IxtadorEllipticalArc secondary, List<float> param)
        {
            float tolerance = YME.drl(13596);
            // The same instance passed twice adds nothing, since every point would be shared.
            if (!ReferenceEquals(primary, secondary))
            {
                IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)secondary.Clone();
                ixtadorEllipticalArc.RotateAboutOrigin(-primary.XAxisRotation);
                IxtadorEllipticalArc ixtadorEllipticalArc2 = (IxtadorEllipticalArc)primary.Clone();
                ixtadorEllipticalArc2.RotateAboutOrigin(-primary.XAxisRotation);
                float primaryRadius = ixtadorEllipticalArc2.RadiusY;
                float primaryMinorRadius = ixtadorEllipticalArc2.AspectRatio * primaryRadius;
                float secondaryRadius = ixtadorEllipticalArc.RadiusY;
                float secondaryMinorRadius = ixtadorEllipticalArc.AspectRatio * secondaryRadius;
                // cos and sin come from the rotated secondary, so they describe its tilt in the
                // frame where the primary has been turned back by its own rotation.
                double cos = MathUtils.Cos(ixtadorEllipticalArc.XAxisRotation);
                double sin = MathUtils.Sin(ixtadorEllipticalArc.XAxisRotation);
                double primaryX = ixtadorEllipticalArc2.Center.X;
                double primaryY = ixtadorEllipticalArc2.Center.Y;
                double secondaryX = ixtadorEllipticalArc.Center.X;
                double secondaryY = ixtadorEllipticalArc.Center.Y;
                double termA = YME.drm(13600);
                double termB = YME.drm(13608);
                double termC = YME.drm(13616);
                double termD = YME.drm(13624);
                double coefficientX = YME.drm(13632);
                double coefficientY = YME.drm(13640);
                double radiiTerm = YME.drm(13648);
                double crossTerm = YME.drm(13656);
                double deltaX = YME.drm(13664);
                double deltaY = YME.drm(13672);
                double termE = YME.drm(13680);
                double termF = YME.drm(13688);
                double quartic0 = YME.drm(13696);
                double quartic1 = YME.drm(13704);
                double quartic2 = YME.drm(13712);
                double quartic3 = YME.drm(13720);
                double quartic4 = YME.drm(13728);

                // radiiTerm is the secondary's two squared radii multiplied, times (cos²+sin²)², a
                // factor that is 1 up to rounding; radii 3 and 2 give 9·4 = 36.
                radiiTerm = secondaryRadius * secondaryRadius * secondaryMinorRadius * secondaryMinorRadius * (cos * cos + sin * sin) * (cos * cos + sin * sin);
                // crossTerm grows with cos·sin and with the difference of the squared secondary
                // radii, so it is zero for a circle or when sin or cos is zero.
                crossTerm = YME.drm(13736) * cos * sin * (secondaryMinorRadius * secondaryMinorRadius - secondaryRadius * secondaryRadius);
                deltaX = primaryX - secondaryX;
                deltaY = primaryY - secondaryY;
                // coefficientX and coefficientY weight x² and y² in the tilted secondary equation;
                // with cos 1 and sin 0, secondaryRadius 3 and secondaryMinorRadius 2 give
                // coefficientX = 4·1 + 9·0 = 4 and coefficientY = 4·0 + 9·1 = 9.
                coefficientX = secondaryMinorRadius * secondaryMinorRadius * cos * cos + secondaryRadius * secondaryRadius * sin * sin;
                coefficientY = secondaryMinorRadius * secondaryMinorRadius * sin * sin + secondaryRadius * secondaryRadius * cos * cos;
                // termA to termF expand that equation for the primary point (primaryRadius·cos θ,
                // primaryMinorRadius·sin θ) offset by deltaX and deltaY from the secondary center;
                // termF is the part without θ, minus radiiTerm.
                termA = coefficientX * primaryRadius * primaryRadius;
                termE = coefficientY * primaryMinorRadius * primaryMinorRadius;
                termB = YME.drm(13744) * deltaX * coefficientX * primaryRadius + crossTerm * deltaY * primaryRadius;
                termC = YME.drm(13752) * deltaY * coefficientY * primaryMinorRadius + crossTerm * deltaX * primaryMinorRadius;
                termD = crossTerm * primaryRadius * primaryMinorRadius;
                termF = coefficientX * deltaX * deltaX + coefficientY * deltaY * deltaY + crossTerm * deltaX * deltaY - radiiTerm;
                // The five coefficients mix these terms with YME factors; quartic0 and quartic4
                // differ only in the sign of termB.
                quartic0 = termA + termF - termB;
                quartic1 = YME.drm(13760) * termC - YME.drm(13768) * termD;
                quartic2 = YME.drm(13776) * termE + YME.drm(13784) * termF - YME.drm(13792) * termA;
                quartic3 = YME.drm(13800) * termC + YME.drm(13808) * termD;
                quartic4 = termA + termF + termB;
                // The coefficients are cast to float before solving, so root precision is float
                // precision even though the terms were built in double.
                float[] array = new float[YME.A(13816)];
                array[YME.A(13820)] = (float)quartic0;
                array[YME.A(13824)] = (float)quartic1;
                array[YME.A(13828)] = (float)quartic2;
                array[YME.A(13832)] = (float)quartic3;
                array[YME.A(13836)] = (float)quartic4;
                // Solving is skipped only when the first four coefficients all equal their YME
                // comparison values; quartic4 is not part of the test.
                if (quartic0 != YME.drm(13840) || quartic1 != YME.drm(13848) || quartic2 != YME.drm(13856) || quartic3 != YME.drm(13864))
                {
                    ComplexNumber[] complexNumberArray = array.SolveCoefficients();
                    for (int index = YME.A(13872); index < complexNumberArray.Length; index += YME.A(13924))
                    {
                        if (complexNumberArray[index].Imaginary == YME.drm(13876))
                        {
                            // Each exactly real root gives a candidate num1, a YME multiple of
                            // Atan of the root, and num2, a YME offset away from num1. Both are
                            // wrapped by WrapNumber, and the one that lies on secondary is found
                            // by the checks below.
                            double num1 = YME.drm(13884) * Math.Atan((double)complexNumberArray[index].Real);
                            double num2 = num1 + YME.drm(13892);
                            num1 = MathUtils.WrapNumber((float)num1);
                            num2 = MathUtils.WrapNumber((float)num2);
                            IxtadorPoint ixtadorPoint = new IxtadorPoint();
                            double u = YME.drm(13900);
                            double v = YME.drm(13908);
                            IxtadorPoint ixtadorPoint2 = new IxtadorPoint();
                            bool equalX = YME.A(13916) != 0;
                            bool equalY = YME.A(13920) != 0;
                            // u and v express the primary point at num1 in the secondary's scaled,
                            // tilted axes; the shared divisor is zero when either secondary radius
                            // is zero.
                            u = (-secondaryRadius * sin * (deltaX + primaryRadius * MathUtils.Cos(num1)) + secondaryRadius * cos * (deltaY + primaryMinorRadius * MathUtils.Sin(num1))) / (secondaryMinorRadius * secondaryRadius * (sin * sin + cos * cos));
                            v = (secondaryMinorRadius * cos * (deltaX + primaryRadius * MathUtils.Cos(num1)) + secondaryMinorRadius * sin * (deltaY + primaryMinorRadius * MathUtils.Sin(num1))) / (secondaryMinorRadius * secondaryRadius * (sin * sin + cos * cos));
                            // ixtadorPoint is the primary point at num1, and ixtadorPoint2 maps u
                            // and v back to world coordinates; if both axes agree under
                            // TruncateEquals with tolerance, num1 is kept.
                            ixtadorPoint.X = (float)(primaryX + primaryRadius * MathUtils.Cos(num1));
                            ixtadorPoint.Y = (float)(primaryY + primaryMinorRadius * MathUtils.Sin(num1));
                            ixtadorPoint2.X = (float)(secondaryX + secondaryRadius * cos * v - secondaryMinorRadius * sin * u);
                            ixtadorPoint2.Y = (float)(secondaryY + secondaryRadius * sin * v + secondaryMinorRadius * cos * u);
                            equalX = MathUtils.TruncateEquals(ixtadorPoint.X, ixtadorPoint2.X, tolerance);
                            equalY = MathUtils.TruncateEquals(ixtadorPoint.Y, ixtadorPoint2.Y, tolerance);
                            // At most one angle is added per root: num2 is tried only when num1
                            // fails the check.
                            if (equalX && equalY)
                            {
                                param.WeakAdd((float)num1);
                            }
                            else
                            {
                                // The same round trip is repeated for num2, with its own u
                                // formula.
                                ixtadorPoint.X = (float)(primaryX + primaryRadius * MathUtils.Cos(num2));
                                ixtadorPoint.Y = (float)(primaryY + primaryMinorRadius * MathUtils.Sin(num2));
                                u = (secondaryRadius * sin * (deltaX + primaryRadius * MathUtils.Cos(num2)) + secondaryRadius * cos * (deltaY + primaryMinorRadius * MathUtils.Sin(num2))) / (secondaryMinorRadius * secondaryRadius * (sin * sin + cos * cos));
                                v = (secondaryMinorRadius * cos * (deltaX + primaryRadius * MathUtils.Cos(num2)) + secondaryMinorRadius * sin * (deltaY + primaryMinorRadius * MathUtils.Sin(num2))) / (secondaryMinorRadius * secondaryRadius * (sin * sin + cos * cos));
                                ixtadorPoint2.X = (float)(secondaryX + secondaryRadius * cos * v - secondaryMinorRadius * sin * u);
                                ixtadorPoint2.Y = (float)(secondaryY + secondaryRadius * sin * v + secondaryMinorRadius * cos * u);
                                equalX = MathUtils.TruncateEquals(ixtadorPoint.X, ixtadorPoint2.X, tolerance);
                                equalY = MathUtils.TruncateEquals(ixtadorPoint.Y, ixtadorPoint2.Y, tolerance);
                                if (equalX && equalY)
                                {
                                    param.WeakAdd((float)num2);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new point holding the start of subpath index: the path start for index 0,
        /// otherwise the end point of the subpath at index minus a YME offset; copying keeps later
        /// edits off the path.
        /// </summary>
        private static IxtadorPoint A(IxtadorPath path, int index)
        {
            IxtadorPoint ixtadorPoint = new IxtadorPoint();
            if (index == 0)
                ixtadorPoint.Copy(path.StartPoint);
            else
                ixtadorPoint.Copy(path.Subpaths[index - YME.A(13928)].EndPoint);
            return ixtadorPoint;
        }

        /// <summary>
        /// Turns subpath index into a stand-alone shape by giving CreateShape the start point found
        /// above, so the shape can be edited without touching the path.
        /// </summary>
        private static IxtadorShape dsf(IxtadorPath path, int index)
        {
            IxtadorPoint startPoint = PKE.A(path, index);
            return IxtadorShape.CreateShape(path.Subpaths[index], startPoint);
        }

        /// <summary>
        /// Reverses an arc on a clone by starting at Rotation + SweepAngle and negating the sweep;
        /// Rotation 30 with SweepAngle 90 becomes Rotation 120 with SweepAngle -90, the same span
        /// traced the other way.
        /// </summary>
        private static IxtadorEllipticalArc A(IxtadorEllipticalArc arc)
        {
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
            ixtadorEllipticalArc.Rotation = arc.Rotation + arc.SweepAngle;
            ixtadorEllipticalArc.SweepAngle = -arc.SweepAngle;
            return ixtadorEllipticalArc;
        }

        /// <summary>
        /// Reverses a Bezier path on a clone. The points are first copied into a new list, because
        /// the clone's Points list is cleared and then refilled from the back of that copy;
        /// connection modes are refilled back to front the same way.
        /// </summary>
        private static IxtadorBezierPath B(IxtadorBezierPath bezierPath)
        {
            IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)bezierPath.Clone();
            List<IxtadorPoint> points = new List<IxtadorPoint>(ixtadorBezierPath.Points);
            ixtadorBezierPath.Points.Clear();
            for (int index = points.Count - YME.A(13932); index >= YME.A(13940); index -= YME.A(13936))
                ixtadorBezierPath.Points.Add(points[index]);
            IList<BezierConnectionMode> readOnly = ixtadorBezierPath.ConnectionMode.ReadOnly;
            ixtadorBezierPath.ConnectionMode.Clear();
            for (int index = readOnly.Count - YME.A(13944); index >= YME.A(13952); index -= YME.A(13948))
                ixtadorBezierPath.ConnectionMode.Add(readOnly[index]);
            return ixtadorBezierPath;
        }

        /// <summary>
        /// Reverses polyline point order on a clone, so the input keeps its order.
        /// </summary>
        private static IxtadorPolyline C(IxtadorPolyline polyline)
        {
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)polyline.Clone();
            ixtadorPolyline.Points.Reverse();
            return ixtadorPolyline;
        }

        /// <summary>
        /// Reverses a path: subpaths are visited from last to first, each is rebuilt as a shape
        /// with its true start point, reversed with the matching helper above, and appended, so the
        /// new list is in reversed order. Subpaths of any other type are not carried into the
        /// result.
        /// </summary>
        private static IxtadorPath D(IxtadorPath path)
        {
            IxtadorPath ixtadorPath = (IxtadorPath)path.Clone();
            IList<Subpath> subpaths = path.Subpaths;
            List<Subpath> subpathList = new List<Subpath>();
            for (int index = subpaths.Count - YME.A(13956); index >= YME.A(13972); index -= YME.A(13968))
            {
                IxtadorShape shape = dsf(path, index);
                if (subpaths[index].SubpathType == SubpathType.Polyline)
                {
                    Subpath subpath = PolylineSubpath.FromPolylineShape(C((IxtadorPolyline)shape));
                    subpathList.Add(subpath);
                }
                else if (subpaths[index].SubpathType == SubpathType.EllipticalArc)
                {
                    Subpath subpath = EllipticalArcSubpath.FromIxtadorEllipticalArc(PKE.A((IxtadorEllipticalArc)shape));
                    subpathList.Add(subpath);
                }
                else if (subpaths[index].SubpathType == SubpathType.BezierArc)
                {
                    Subpath subpath = BezierSubpath.FromIxtadorBezierPath(B((IxtadorBezierPath)shape));
                    subpathList.Add(subpath);
                }
            }
            // The reversed path starts where the original's last subpath ended; the end point is
            // cloned so the two paths share no point objects.
            ixtadorPath.StartPoint = subpaths[subpaths.Count - YME.A(13976)].EndPoint.Clone<IxtadorPoint>();
            ixtadorPath.Subpaths.Clear();
            ixtadorPath.Subpaths = subpathList;
            return ixtadorPath;
        }

        /// <summary>
        /// Splits a Bezier path into BezierSubpath pieces. Each piece is built from the point at
        /// index and three more at YME offsets, used as start, two controls and end. index then
        /// advances by a YME stride while it stays below the point count minus a YME margin.
        /// </summary>
        private static List<Subpath> A(IxtadorBezierPath bezierPath)
        {
            List<Subpath> subpathList = new List<Subpath>();
            IList<IxtadorPoint> points = bezierPath.Points;
            int index = YME.A(13980);
            while (index < points.Count - YME.A(14000))
            {
                IxtadorPoint startPoint = points[index];
                IxtadorPoint controlPoint1 = points[index + YME.A(13984)];
                IxtadorPoint controlPoint2 = points[index + YME.A(13988)];
                IxtadorPoint endPoint = points[index + YME.A(13992)];
                Subpath subpath = BezierSubpath.FromEndPoints(startPoint, controlPoint1, controlPoint2, endPoint);
                subpathList.Add(subpath);
                index += YME.A(13996);
            }

            return subpathList;
        }

        /// <summary>
        /// Maps two particular LKE values, chosen by YME values, to two others and passes any other
        /// value through unchanged.
        /// </summary>
        private static PKE.LKE E(PKE.LKE side)
        {
            PKE.LKE lke = side;
            if ((int)side == YME.A(14004))
                lke = (PKE.LKE)YME.A(14008);
            else if ((int)side == YME.A(14012))
                lke = (PKE.LKE)YME.A(14016);
            return lke;
        }

        /// <summary>
        /// Tries to join two segments at their intersection and writes the joined polyline into
        /// result. A join happens only when the intersection is within tolerance of both start
        /// points. result then gets either the intersection point or a copy of firstStart, followed
        /// by the rest of points. In all other cases result is set to null, which tells the caller
        /// no join was made.
        /// </summary>
        private static void A(
          IxtadorPoint firstStart,
          IxtadorPoint firstEnd,
          IxtadorPoint secondStart,
          IxtadorPoint secondEnd,
          List<IxtadorPoint> points,
          float tolerance,
          DKE data,
          ref IxtadorPolyline result)
        {
            IxtadorPoint point = new IxtadorPoint();
            float? t;
            if (PKE.A(firstStart, firstEnd, secondStart, secondEnd, data, out t, point) != IntersectionTypes.None)
            {
                // Both distances must be under tolerance, so lines that cross far from their
                // starts are not joined.
                double num = (double)point.Distance(firstStart);
                if ((double)point.Distance(secondStart) < (double)tolerance && num < (double)tolerance)
                {
                    float x = MathUtils.GetSlope(point, firstStart, firstEnd);
                    float slope = MathUtils.GetSlope(point, secondStart, secondEnd);
                    // When both slopes from GetSlope are under their YME limits, the intersection
                    // replaces one entry of points, removed at a YME index; otherwise firstStart
                    // is kept as the corner.
                    if (x < YME.drl(14020) && slope < YME.drl(14024))
                    {
                        result.Points.Add(point);
                        points.RemoveAt(YME.A(14028));
                    }
                    else
                        result.Points.Add(firstStart.Clone<IxtadorPoint>());
                    result.Points.AddRange((IEnumerable<IxtadorPoint>)points);
                    // Only a successful join is recorded in data; the null path returns without
                    // touching it.
                    PKE.A(firstStart, firstEnd, secondStart, secondEnd, point, t, data);
                    return;
                }
            }
            result = (IxtadorPolyline)null;
        }

        /// <summary>
        /// Appends the join of two segments to an existing polyline. If the segments meet within
        /// tolerance of both starts, the polyline point at a YME offset from the end is overwritten
        /// with the intersection; otherwise a copy of secondStart is appended. data is updated in
        /// both branches.
        /// </summary>
        private static void A(
          IxtadorPoint firstStart,
          IxtadorPoint firstEnd,
          IxtadorPoint secondStart,
          IxtadorPoint secondEnd,
          float tolerance,
          DKE data,
          IxtadorPolyline polyline)
        {
            IxtadorPoint point = new IxtadorPoint();
            float? t;
            if (PKE.A(firstStart, firstEnd, secondStart, secondEnd, data, out t, point) != IntersectionTypes.None && (double)point.Distance(firstStart) < (double)tolerance && (double)point.Distance(secondStart) < (double)tolerance)
                polyline.Points[polyline.Points.Count - YME.A(14032)].Copy(point);
            else
                polyline.Points.Add(secondStart.Clone<IxtadorPoint>());
            PKE.A(firstStart, firstEnd, secondStart, secondEnd, point, t, data);
        }

        /// <summary>
        /// Intersects the two lines with Intersect.CalculateIntersection, passing end points before
        /// start points, and writes the hit into intersectionPoint. parameter stays null unless the
        /// two starts have different DragType values, in which case it takes firstStart's. The
        /// intersection's DragType is the shared value, or data's value when set.
        /// </summary>
        private static IntersectionTypes A(
          IxtadorPoint firstStart,
          IxtadorPoint firstEnd,
          IxtadorPoint secondStart,
          IxtadorPoint secondEnd,
          DKE data,
          out float? parameter,
          IxtadorPoint intersectionPoint)
        {
            parameter = new float?();
            IntersectionTypes intersection = Intersect.CalculateIntersection(firstEnd, firstStart, secondEnd, secondStart, intersectionPoint);
            if (intersectionPoint != null && intersection != IntersectionTypes.None)
            {
                if (firstStart.DragType != secondStart.DragType)
                {
                    parameter = new float?(firstStart.DragType);
                    if (data.ixtadorLineParametereic.HasValue)
                        intersectionPoint.DragType = data.ixtadorLineParametereic.Value;
                }
                else
                    intersectionPoint.DragType = firstStart.DragType;
            }
            return intersection;
        }

        /// <summary>
        /// Records one join in data: the parameter when present, a new line for each segment built
        /// from copied points so later edits to the inputs do not reach data, and a clone of the
        /// intersection point.
        /// </summary>
        private static void A(
          IxtadorPoint firstStart,
          IxtadorPoint firstEnd,
          IxtadorPoint secondStart,
          IxtadorPoint secondEnd,
          IxtadorPoint intersectionPoint,
          float? parameter,
          DKE data)
        {
            if (parameter.HasValue)
                data.ixtadorLineParametereic.Values.Add((float)parameter.Value);
            IxtadorLine ixtadorLine1 = (IxtadorLine)IxtadorShape.CreateShape(IxtadorShapeType.Line);
            ixtadorLine1.StartPoint.Copy(firstStart);
            ixtadorLine1.EndPoint.Copy(firstEnd);
            data.ixtadorEllipticalSegment.Add((IxtadorShape)ixtadorLine1);
            IxtadorLine ixtadorLine2 = (IxtadorLine)IxtadorShape.CreateShape(IxtadorShapeType.Line);
            ixtadorLine2.StartPoint.Copy(secondStart);
            ixtadorLine2.EndPoint.Copy(secondEnd);
            data.ixtadorEllipticalSegment.Add((IxtadorShape)ixtadorLine2);
            data.ixtadorIntersectionPoints.Add(intersectionPoint.Clone<IxtadorPoint>());
        }

        private static void A(IxtadorPolyline polyline, PKE.LKE side, DKE data)
        {
        }

        /// <summary>
        /// Casts the KKE value to LKE and forwards to the polyline/side overload.
        /// </summary>
        private static void A(IxtadorPolyline polyline, PKE.KKE extremes, DKE data)
        {
            PKE.A(polyline, (PKE.LKE)extremes, data);
        }

        /// <summary>
        /// Closes a shape by dispatching on ShapeType; any other type leaves the result null. The
        /// result, possibly null, is passed with the original shape, data.Segmentation and flag to
        /// another A overload before being returned.
        /// </summary>
        private static IxtadorShape A(IxtadorShape shape, float tolerance, ClosingOption option, DKE data, bool flag)
        {
            IxtadorShape ixtadorShape1 = (IxtadorShape)null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    ixtadorShape1 = (IxtadorShape)PKE.A((IxtadorPolyline)shape, tolerance, option, data);
                    break;
                case IxtadorShapeType.BezierPath:
                    ixtadorShape1 = (IxtadorShape)PKE.A((IxtadorBezierPath)shape, tolerance, option, data);
                    break;
                case IxtadorShapeType.Path:
                    ixtadorShape1 = (IxtadorShape)PKE.A((IxtadorPath)shape, tolerance, option, data);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    ixtadorShape1 = PKE.A((IxtadorEllipticalArc)shape, tolerance, option, data);
                    break;
            }
            PKE.A(ixtadorShape1, shape, data.Segmentation, flag);
            return ixtadorShape1;
        }

        /// <summary>
        /// Closes a polyline whose last point lies within tolerance of the point at a YME index. It
        /// returns null when there are too few points, the ends are too far apart, or no option
        /// branch produces a shape. One option rebuilds the corner by cutting off the last segment
        /// and joining it back, another drops the last point, and a third only marks a clone
        /// closed.
        /// </summary>
        private static IxtadorShape A(
          IxtadorPolyline polylineShape,
          float tolerance,
          ClosingOption option,
          DKE data)
        {
            if (polylineShape.Points.Count > YME.A(14048) && (double)polylineShape.Points[polylineShape.Points.Count - YME.A(14052)].Distance(polylineShape.Points[YME.A(14056)]) < (double)tolerance)
            {
                IxtadorPolyline ixtadorPolyline1 = (IxtadorPolyline)null;
                if ((int)option == YME.A(14060))
                {
                    // A line is built from two points near the end of a clone, a YME range of
                    // points is removed from that end, and A(line, polyline, …) is asked to join
                    // the line back onto the rest.
                    IxtadorPolyline polyline = (IxtadorPolyline)polylineShape.Clone();
                    IxtadorLine line = (IxtadorLine)IxtadorShape.CreateShape(IxtadorShapeType.Line);
                    line.StartPoint.Copy(polyline.Points[polyline.Points.Count - YME.A(14068)]);
                    line.EndPoint.Copy(polyline.Points[polyline.Points.Count - YME.A(14072)]);
                    polyline.Points.RemoveRange(polyline.Points.Count - YME.A(14076), YME.A(14080));
                    ixtadorPolyline1 = PKE.A(line, polyline, tolerance, data, (PKE.KKE)YME.A(14084));
                    // The join is used only if it returns more than a YME count of points; one
                    // point is then removed and Closed is set from a YME flag.
                    if (ixtadorPolyline1 != null && ixtadorPolyline1.Points.Count > YME.A(14088))
                    {
                        ixtadorPolyline1.Points.RemoveAt(YME.A(14092));
                        ixtadorPolyline1.Closed = YME.A(14096) != 0;
                        return (IxtadorShape)ixtadorPolyline1;
                    }
                }
                else if ((int)option == YME.A(14100))
                {
                    if (polylineShape.Points.Count > YME.A(14104))
                    {
                        IxtadorPolyline ixtadorPolyline2 = (IxtadorPolyline)polylineShape.Clone();
                        ixtadorPolyline2.Points.RemoveAt(ixtadorPolyline2.Points.Count - YME.A(14108));
                        ixtadorPolyline2.Closed = YME.A(14112) != 0;
                        return (IxtadorShape)ixtadorPolyline2;
                    }
                    return (IxtadorShape)null;
                }
                // && binds tighter than ||, so the plain closed clone is returned for one option
                // always, and for the other only when the join left ixtadorPolyline1 null. A join
                // that returned too few points is not null and so skips this fallback.
                if ((int)option == YME.A(14116) || (int)option == YME.A(14120) && ixtadorPolyline1 == null)
                {
                    IxtadorPolyline ixtadorPolyline2 = (IxtadorPolyline)polylineShape.Clone();
                    ixtadorPolyline2.Closed = YME.A(14124) != 0;
                    return (IxtadorShape)ixtadorPolyline2;
                }
            }
            return (IxtadorShape)null;
        }

        /// <summary>
        /// Closes a path whose start and last end point lie within tolerance. With more than a YME
        /// count of subpaths it tries B(path, tolerance) or F by option, then falls back to a
        /// closed clone. With exactly a YME count, a polyline subpath can be rejoined into a new
        /// one-subpath path, with the same fallback. The result is null when nothing applies.
        /// </summary>
        private static IxtadorShape A(IxtadorPath path, float tolerance, ClosingOption option, DKE data)
        {
            IList<Subpath> subpaths = path.Subpaths;
            IxtadorPath original = (IxtadorPath)null;

            IxtadorPoint point1 = path.StartPoint;
            IxtadorPoint point2 = path.Subpaths[path.Subpaths.Count - YME.A(14128)].EndPoint;

            if (subpaths.Count > YME.A(14132))
            {
                if ((double)point1.Distance(point2) < (double)tolerance)
                {
                    if ((int)option == YME.A(14136))
                        original = PKE.B(path, tolerance);
                    else if ((int)option == YME.A(14140))
                        original = F(path);
                    // && binds tighter than ||: one option always takes the closed-clone branch,
                    // while two others take it only when original is still null.
                    if ((int)option == YME.A(14144) || original == null && ((int)option == YME.A(14148) || (int)option == YME.A(14152)))
                    {
                        IxtadorPoint startPoint = path.StartPoint;
                        IxtadorPoint endPoint = subpaths[subpaths.Count - YME.A(14156)].EndPoint;
                        IxtadorPoint point3 = startPoint;
                        if ((double)point3.Distance(endPoint) < (double)tolerance)
                        {
                            original = (IxtadorPath)path.Clone();
                            original.Closed = YME.A(14160) != 0;
                        }
                    }
                }
            }
            else if (subpaths.Count == YME.A(14164))
            {
                if ((int)option == YME.A(14168))
                {
                    IxtadorShape ixtadorShape = dsf(path, YME.A(14172));
                    if (ixtadorShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        // The polyline is cloned so that cutting its last segment does not change
                        // the path.
                        IxtadorPolyline polyline = (IxtadorPolyline)ixtadorShape.Clone();
                        if (polyline.Points.Count > YME.A(14180))
                        {
                            IxtadorLine line = (IxtadorLine)IxtadorShape.CreateShape(IxtadorShapeType.Line);
                            line.StartPoint.Copy(polyline.Points[polyline.Points.Count - YME.A(14188)]);
                            line.EndPoint.Copy(polyline.Points[polyline.Points.Count - YME.A(14192)]);
                            polyline.Points.RemoveRange(polyline.Points.Count - YME.A(14196), YME.A(14200));
                            IxtadorPolyline ixtadorPolyline = PKE.A(line, polyline, tolerance, data, (PKE.KKE)YME.A(14204));
                            if (ixtadorPolyline != null && ixtadorPolyline.Points.Count > YME.A(14208))
                            {
                                // The joined polyline's point at a YME index becomes the new path
                                // start, and a point at a YME offset from the end is removed
                                // before the polyline is wrapped as the only subpath.
                                IxtadorPoint endPoint = ixtadorPolyline.Points[YME.A(14212)].Clone<IxtadorPoint>();
                                ixtadorPolyline.Closed = YME.A(14216) != 0;
                                ixtadorPolyline.Points.RemoveAt(ixtadorPolyline.Points.Count - YME.A(14220));
                                Subpath subpath = (Subpath)PolylineSubpath.FromPolylineShape(ixtadorPolyline);
                                original = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                                original.Subpaths.Add(subpath);
                                original.StartPoint = endPoint;
                                original.Closed = YME.A(14228) != 0;
                            }
                        }
                    }
                }
                // The distance is checked again here because this branch can run for options that
                // skipped the join above.
                if ((int)option == YME.A(14232) || (int)option == YME.A(14236) || original == null && (int)option == YME.A(14240))
                {
                    IxtadorPoint startPoint = path.StartPoint;
                    IxtadorPoint endPoint = path.Subpaths[path.Subpaths.Count - YME.A(14244)].EndPoint;
                    IxtadorPoint point3 = startPoint;
                    if ((double)point3.Distance(endPoint) < (double)tolerance)
                    {
                        original = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                        original.Copy((IxtadorShape)path);
                        original.Closed = YME.A(14252) != 0;
                    }
                }
            }
            return (IxtadorShape)original;
        }

        /// <summary>
        /// Closes a path by trimming at its ends, trying the first subpath before the last. A
        /// polyline end loses one point, or the whole subpath when it is too short, and the path
        /// start is moved when the front changes. A Bezier end has its outer point moved onto the
        /// opposite end of the path, and those branches leave Closed as cloned. If no branch
        /// applies, null is returned.
        /// </summary>
        private static IxtadorPath F(IxtadorPath path)
        {
            IxtadorPath ixtadorPath = (IxtadorPath)null;
            IList<Subpath> subpaths = path.Subpaths;
            if (subpaths[YME.A(14256)].SubpathType == SubpathType.Polyline)
            {
                // dsf returns a separate shape, so removing points changes the path only when
                // UpdateFromShape writes it into the clone.
                IxtadorPolyline polyline = (IxtadorPolyline)dsf(path, YME.A(14260));
                if (polyline.Points.Count > YME.A(14264))
                {
                    ixtadorPath = (IxtadorPath)path.Clone();
                    polyline.Points.RemoveAt(YME.A(14268));
                    ixtadorPath.Subpaths[YME.A(14272)].UpdateFromShape(polyline);
                    ixtadorPath.StartPoint = polyline.Points[YME.A(14276)].Clone<IxtadorPoint>();
                    ixtadorPath.Closed = YME.A(14280) != 0;
                }
                else
                {
                    ixtadorPath = (IxtadorPath)path.Clone();
                    // With too few points the first subpath is dropped, and the path now starts
                    // where that subpath ended.
                    ixtadorPath.StartPoint = ixtadorPath.Subpaths[YME.A(14284)].EndPoint.Clone<IxtadorPoint>();
                    ixtadorPath.Subpaths.RemoveAt(YME.A(14288));
                    ixtadorPath.Closed = YME.A(14292) != 0;
                }
            }
            else if (subpaths[subpaths.Count - YME.A(14296)].SubpathType == SubpathType.Polyline)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)dsf(path, subpaths.Count - YME.A(14300));
                if (polyline.Points.Count > YME.A(14304))
                {
                    ixtadorPath = (IxtadorPath)path.Clone();
                    polyline.Points.RemoveAt(polyline.Points.Count - YME.A(14308));
                    ixtadorPath.Subpaths[ixtadorPath.Subpaths.Count - YME.A(14312)].UpdateFromShape(polyline);
                    ixtadorPath.Closed = YME.A(14316) != 0;
                }
                else
                {
                    ixtadorPath = (IxtadorPath)path.Clone();
                    ixtadorPath.Subpaths.RemoveAt(ixtadorPath.Subpaths.Count - YME.A(14320));
                    ixtadorPath.Closed = YME.A(14324) != 0;
                }
            }
            else if (subpaths[YME.A(14328)].SubpathType == SubpathType.BezierArc)
            {
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)dsf(path, YME.A(14336));
                if (ixtadorBezierPath.Points.Count >= YME.A(14340))
                {
                    ixtadorPath = (IxtadorPath)path.Clone();
                    // The last end point is cloned, and cloned again for StartPoint, so the Bezier
                    // point and the path start are separate objects.
                    IxtadorPoint endPoint = subpaths[subpaths.Count - YME.A(14344)].EndPoint.Clone<IxtadorPoint>();
                    ixtadorBezierPath.Points[YME.A(14348)].Copy(endPoint);
                    ixtadorPath.Subpaths[YME.A(14352)].UpdateFromShape(ixtadorBezierPath);
                    ixtadorPath.StartPoint = endPoint.Clone<IxtadorPoint>();
                }
            }
            else if (subpaths[subpaths.Count - YME.A(14356)].SubpathType == SubpathType.BezierArc)
            {
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)dsf(path, subpaths.Count - YME.A(14364));
                if (ixtadorBezierPath.Points.Count >= YME.A(14368))
                {
                    ixtadorPath = (IxtadorPath)path.Clone();
                    // The last Bezier point is moved onto the path start; the path start itself is
                    // not changed.
                    ixtadorBezierPath.Points[ixtadorBezierPath.Points.Count - YME.A(14372)].Copy(path.StartPoint);
                    ixtadorPath.Subpaths[ixtadorPath.Subpaths.Count - YME.A(14376)].UpdateFromShape(ixtadorBezierPath);
                }
            }
            return ixtadorPath;
        }
    }
}
