/*
 * Provides the path and arc geometry used by the conversion processor. It sets an elliptical arc
 * to start at a given angle and finds where ellipses cross lines or other ellipses, returning the
 * crossings as parametric angles. It reverses a path subpath by subpath, using extractSubpath and
 * extractVertex plus one reverser per subpath type. It splits bezier point lists into four-point
 * groups and joins or closes polyline lanes at their crossings. connectLanes and closeLanes both
 * go through intersectLanes and recordIntersection, which add to the ZChanges, Lanes and
 * Intersections of the QC details passed in. maskDataConversion sends each shape to a
 * waste-removal routine by type, and every method with a body reports its arguments and locals to
 * ExceptionHandler and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework;
using Ixtador.Framework.Util;
using Ixtador.Framework.Algorithms;

namespace DataConvertProcessor.Dll
{
    /// <summary>
    /// DataConvertProcessor - 
    /// </summary>
    internal sealed partial class DataConvertProcessor
    {

        #region Path Support

        /// <summary>
        /// adjustStartAngle returns a clone of the elliptical arc that starts at the given angle and keeps its end angle,
        /// with the sweep direction following the sweep of the original arc.
        /// </summary>
        private static IxtadorEllipticalArc adjustStartAngle(IxtadorEllipticalArc ellipse, float startAngle, bool isCW)
        {
            // The result runs from the normalized startAngle to a target end angle. That end is
            // the original Start plus Sweep when isCW is set, and the original Start otherwise.
            // Both angles pass through FixAngle before the loops compare them.
            IxtadorEllipticalArc arc = null;
            float endAngle = 0f;
            float newStartAngle = 0f;
            bool adjust = false;
            try
            {
                // This method writes only to the clone; the input arc's Start and Sweep are read
                // but not assigned.
                arc = ellipse.Clone() as IxtadorEllipticalArc;
                if (isCW)
                {
                    // With isCW, a positive original sweep selects a non-negative new sweep;
                    // without isCW, a zero or negative original sweep does.
                    adjust = ellipse.Sweep > 0f;
                    newStartAngle = MathHelper.FixAngle(startAngle);
                    endAngle = MathHelper.FixAngle(ellipse.Start + ellipse.Sweep);
                }
                else
                {
                    adjust = !(ellipse.Sweep > 0f);
                    newStartAngle = MathHelper.FixAngle(startAngle);
                    endAngle = MathHelper.FixAngle(ellipse.Start);
                }
                // The adjust branch first steps end down to at most the start, then up to the
                // smallest value not below it, so the sweep falls in [0, 2π). Example: start π/4
                // and end π/2 give π/2 − 2π = −3π/2, then π/2 again, so the sweep is π/4.
                if (adjust)
                {
                    while (endAngle > newStartAngle)
                    {
                        endAngle -= MathHelper.TwoPI;
                    }
                    while (endAngle < newStartAngle)
                    {
                        endAngle += MathHelper.TwoPI;
                    }
                }
                else
                {
                    // This branch mirrors that order and leaves end at the largest value not above
                    // the start, so the sweep falls in (−2π, 0]. With start π/4 and end π/2 it
                    // gives −3π/2 and a sweep of −7π/4.
                    while (endAngle < newStartAngle)
                    {
                        endAngle += MathHelper.TwoPI;
                    }
                    while (endAngle > newStartAngle)
                    {
                        endAngle -= MathHelper.TwoPI;
                    }
                }
                arc.Start = newStartAngle;
                arc.Sweep = endAngle - newStartAngle;
                return arc;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, ellipse, startAngle, isCW, arc, endAngle, newStartAngle, adjust);
                throw;
            }
        }

        /// <summary>
        /// angleFor returns the angle of a point as seen from the center of an ellipse, measured in the ellipse's rotated frame.
        /// </summary>
        private static float angleFor(IxtadorEllipticalArc ae, IxtadorPoint point)
        {
            float sineOfRotationAngle = 0f, cosineOfRotationAngle = 0f, dx = 0f;

            try
            {
                // The offset from the center is turned by the negative rotation, so dx and dy are
                // its coordinates along the ellipse's own axes.
                sineOfRotationAngle = (float)Math.Sin(ae.Rotation);
                cosineOfRotationAngle = (float)Math.Cos(ae.Rotation);

                float dy = -(point.X - ae.Center.X) * sineOfRotationAngle + (point.Y - ae.Center.Y) * cosineOfRotationAngle;
                dx = (point.X - ae.Center.X) * cosineOfRotationAngle + (point.Y - ae.Center.Y) * sineOfRotationAngle;

                // The result is the polar angle in that frame, between −π and π; the radii play no
                // part. Example: rotation 0, center (0,0) and point (0,1) give π/2; with rotation
                // π/2 the same point gives 0.
                return (float)Math.Atan2(dy, dx);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, ae, point, sineOfRotationAngle, cosineOfRotationAngle, dx);
                throw;
            }
        }

        /// <summary>
        /// intersectEllipticalArcToLine calculates the intersection points of a line with an elliptical arc.
        /// The ellipse angles of the intersection points are added to a list.
        /// </summary>
        private static void intersectEllipticalArcToLine(IxtadorEllipticalArc el, IxtadorLine line, List<float> al)
        {
            IxtadorLine rotatedLine = null;
            IxtadorEllipticalArc rotatedArc = null;
            double cosineAngle = 0, sineAngle = 0;
            double deltaX = 0, deltaY = 0, deltaXprime = 0, deltaYprime = 0;
            double alpha = 0, beta = 0, gamma = 0;
            double[] coefficients = null;
            ComplexNumber[] solutions = null;
            int si = 0;
            double cosinet = 0, t = 0;
            try
            {
                // Line and arc are both turned by the negative arc rotation, so the ellipse can be
                // handled as axis-aligned in the equation below.
                rotatedLine = line.Clone() as IxtadorLine;
                rotatedLine.Rotate(-el.Rotation);
                rotatedArc = el.Clone() as IxtadorEllipticalArc;
                rotatedArc.Rotate(-el.Rotation);
                // cosineAngle and sineAngle act as the x and y semi-axes. The coefficients below
                // are those of b²x² + a²y² = a²b², with a = cosineAngle and b = sineAngle.
                cosineAngle = IxtadorEllipticalArc.GetCosAngle(rotatedArc);
                sineAngle = IxtadorEllipticalArc.GetSinAngle(rotatedArc) * cosineAngle;
                // The line is taken as Start + q·(End − Start). deltaX and deltaY form the
                // direction, and deltaXprime and deltaYprime give the start's offset from the
                // center, so alpha, beta and gamma are the q², q and constant terms.
                deltaX = rotatedLine.End.X - rotatedLine.Start.X;
                deltaY = rotatedLine.End.Y - rotatedLine.Start.Y;
                deltaXprime = rotatedLine.Start.X - rotatedArc.Center.X;
                deltaYprime = rotatedLine.Start.Y - rotatedArc.Center.Y;
                alpha = sineAngle * sineAngle * deltaX * deltaX + cosineAngle * cosineAngle * deltaY * deltaY;
                beta = sineAngle * sineAngle * 2.0 * deltaX * deltaXprime + cosineAngle * cosineAngle * 2.0 * deltaY * deltaYprime;
                gamma = sineAngle * sineAngle * deltaXprime * deltaXprime + cosineAngle * cosineAngle * deltaYprime * deltaYprime - cosineAngle * cosineAngle * sineAngle * sineAngle;
                coefficients = new double[3];
                coefficients[0] = alpha;
                coefficients[1] = beta;
                coefficients[2] = gamma;
                // When alpha and beta are both zero, as for a line whose start and end coincide,
                // no angle is added.
                if (alpha != 0 || beta != 0)
                {
                    solutions = Function.QuadraticFormula(coefficients);
                    for (si = 0; si < solutions.Length; si++)
                    {
                        // Only real roots are used, and a complex pair adds nothing. Each real q
                        // is kept without a 0 ≤ q ≤ 1 test or a check against the arc's sweep, so
                        // the angles are those of the full line against the full ellipse.
                        if (solutions[si].Imaginary == 0.0)
                        {
                            double qf = solutions[si].Real;
                            // The point's offset divided by each semi-axis gives the cosine and
                            // sine of the ellipse parameter, and Atan2 turns them into the angle.
                            // Example: a = 2, b = 1, center at the origin, line (−4,0)–(4,0). Then
                            // 64q² − 64q + 12 = 0 gives q = 0.25 and 0.75, which means x = −2 and
                            // 2 and angles π and 0.
                            cosinet = ((qf) * deltaX + deltaXprime) / cosineAngle;
                            t = Math.Atan2(((qf) * deltaY + deltaYprime) / sineAngle, cosinet);
                            al.Add((float)t);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, el, line, al, rotatedLine, rotatedArc, cosineAngle, sineAngle, deltaX, deltaY, deltaXprime, deltaYprime, alpha, beta, gamma, coefficients, solutions, si, cosinet, t);
                throw;
            }

        }

        /// <summary>
        /// intersectEllipticalArcToEllipticalArc calculates the intersection points of two elliptical arcs and adds their angles on the first arc to a list.
        /// The angles are found as the real roots of a quartic in the tangent of the half angle and are kept only when the point lies on both ellipses.
        /// </summary>
        private static void intersectEllipticalArcToEllipticalArc(IxtadorEllipticalArc ea1, IxtadorEllipticalArc ea2, List<float> al)
        {
            float FLT_SMALL = 0f;
            IxtadorEllipticalArc ea1a = null;
            float radius1a = 0f, radius1b = 0f, radius2a = 0f, radius2b = 0f;
            double cosRot2 = 0, sinRot2 = 0, center1X = 0, center1Y = 0, center2X = 0, center2Y = 0;
            double scale = 0, cross = 0, dX = 0, dY = 0, cosWeight = 0, sinWeight = 0;
            double cos2Coef = 0, sin2Coef = 0, cosCoef = 0, sinCoef = 0, sinCosCoef = 0, constCoef = 0;
            double q0 = 0, q1 = 0, q2 = 0, q3 = 0, q4 = 0;
            float[] equations = null;
            ComplexNumber[] sols = null;
            int ei = 0;
            double angle = 0, angle2 = 0;
            IxtadorPoint ep1 = null, ep2 = null;
            double sineAngle2 = 0, cosineAngle2 = 0;
            bool fls2 = false, flr2 = false;

            try
            {
                // Points found on the two ellipses are compared with a tolerance of 0.001 in each
                // coordinate.
                FLT_SMALL = 0.001f;
                // Passing the same arc object twice adds no angles.
                if (!ReferenceEquals(ea1, ea2))
                {
                    // Both arcs are turned by the negative of ea1's rotation. ea1a is then used
                    // with no rotation term, while ea2a's rotation enters through cosRot2 and
                    // sinRot2.
                    IxtadorEllipticalArc ea2a = ea2.Clone() as IxtadorEllipticalArc;
                    ea2a.Rotate(-ea1.Rotation);
                    ea1a = ea1.Clone() as IxtadorEllipticalArc;
                    ea1a.Rotate(-ea1.Rotation);

                    // As in intersectEllipticalArcToLine, the GetCosAngle value and its product
                    // with GetSinAngle serve as each arc's x and y semi-axes.
                    radius1a = IxtadorEllipticalArc.GetCosAngle(ea1a);
                    radius1b = IxtadorEllipticalArc.GetSinAngle(ea1a) * radius1a;
                    radius2a = IxtadorEllipticalArc.GetCosAngle(ea2a);
                    radius2b = IxtadorEllipticalArc.GetSinAngle(ea2a) * radius2a;

                    cosRot2 = Math.Cos(ea2a.Rotation);
                    sinRot2 = Math.Sin(ea2a.Rotation);

                    center1X = ea1a.Center.X;
                    center1Y = ea1a.Center.Y;
                    center2X = ea2a.Center.X;
                    center2Y = ea2a.Center.Y;

                    // Each squared-sum factor equals 1, so scale is radius2a²·radius2b², the
                    // right-hand side of ea2's implicit equation.
                    scale = radius2a * radius2a * radius2b * radius2b * (cosRot2 * cosRot2 + sinRot2 * sinRot2) * (cosRot2 * cosRot2 + sinRot2 * sinRot2);
                    cross = 2.0 * cosRot2 * sinRot2 * (radius2b * radius2b - radius2a * radius2a);
                    // Putting ea1's point, center1 + (radius1a·cos θ, radius1b·sin θ), into ea2's
                    // rotated implicit equation gives a trigonometric equation. The lines below
                    // build its cos², sin², cos, sin, sin·cos and constant coefficients, with dX
                    // and dY as the center offset.
                    dX = center1X - center2X;
                    dY = center1Y - center2Y;
                    cosWeight = radius2b * radius2b * cosRot2 * cosRot2 + radius2a * radius2a * sinRot2 * sinRot2;
                    sinWeight = radius2b * radius2b * sinRot2 * sinRot2 + radius2a * radius2a * cosRot2 * cosRot2;
                    cos2Coef = cosWeight * radius1a * radius1a;
                    sin2Coef = sinWeight * radius1b * radius1b;
                    cosCoef = 2.0 * dX * cosWeight * radius1a + cross * dY * radius1a;
                    sinCoef = 2.0 * dY * sinWeight * radius1b + cross * dX * radius1b;
                    sinCosCoef = cross * radius1a * radius1b;
                    constCoef = cosWeight * dX * dX + sinWeight * dY * dY + cross * dX * dY - scale;

                    // With u = tan(θ/2), cos θ = (1−u²)/(1+u²) and sin θ = 2u/(1+u²). Multiplying
                    // by (1+u²)² gives a quartic in u, and q0 to q4 are its coefficients from u⁴
                    // down to the constant.
                    q0 = cos2Coef + constCoef - cosCoef;
                    q1 = 2.0 * sinCoef - 2.0 * sinCosCoef;
                    q2 = 4.0 * sin2Coef + 2.0 * constCoef - 2.0 * cos2Coef;
                    q3 = 2.0 * sinCoef + 2.0 * sinCosCoef;
                    q4 = cos2Coef + constCoef + cosCoef;

                    // The coefficients are narrowed to float for the root finder and keep the same
                    // highest-power-first order.
                    equations = new float[5];
                    equations[0] = (float)q0;
                    equations[1] = (float)q1;
                    equations[2] = (float)q2;
                    equations[3] = (float)q3;
                    equations[4] = (float)q4;

                    // q4 is left out of this test. When q0 to q3 are all zero, the root search is
                    // skipped and no angle is added.
                    if (q0 != 0.0 || q1 != 0.0 || q2 != 0.0 || q3 != 0.0)
                    {
                        sols = Function.RootFinderK1(equations);
                        for (ei = 0; ei < sols.Length; ei++)
                        {
                            if (sols[ei].Imaginary == 0.0)
                            {
                                // Each real root u maps back to θ = 2·atan(u), which lies in (−π,
                                // π), and angle2 is the opposite angle θ + π.
                                angle = 2.0 * Math.Atan((double)sols[ei].Real);
                                angle2 = angle + Math.PI;
                                angle = MathHelper.FixAngle((float)angle);
                                angle2 = MathHelper.FixAngle((float)angle2);

                                ep1 = new IxtadorPoint();
                                ep2 = new IxtadorPoint();
                                // The candidate point on ea1 is turned into ea2's parametric sine
                                // and cosine, and ea2's point at those values is rebuilt. The
                                // angle is kept only when the two points agree within FLT_SMALL in
                                // both x and y.
                                sineAngle2 = (-radius2a * sinRot2 * (dX + radius1a * Math.Cos(angle)) + radius2a * cosRot2 * (dY + radius1b * Math.Sin(angle))) / (radius2b * radius2a * (sinRot2 * sinRot2 + cosRot2 * cosRot2));
                                cosineAngle2 = (radius2b * cosRot2 * (dX + radius1a * Math.Cos(angle)) + radius2b * sinRot2 * (dY + radius1b * Math.Sin(angle))) / (radius2b * radius2a * (sinRot2 * sinRot2 + cosRot2 * cosRot2));
                                ep1.X = (float)(center1X + radius1a * Math.Cos(angle));
                                ep1.Y = (float)(center1Y + radius1b * Math.Sin(angle));
                                ep2.X = (float)(center2X + radius2a * cosRot2 * cosineAngle2 - radius2b * sinRot2 * sineAngle2);
                                ep2.Y = (float)(center2Y + radius2a * sinRot2 * cosineAngle2 + radius2b * cosRot2 * sineAngle2);

                                fls2 = Function.citeq(ep1.X, ep2.X, FLT_SMALL);
                                flr2 = Function.citeq(ep1.Y, ep2.Y, FLT_SMALL);

                                if (fls2 & flr2)
                                {
                                    al.Add((float)angle);
                                }
                                else
                                {
                                    // If angle fails the check, angle2 is tested the same way, so
                                    // each real root adds at most one angle.
                                    ep1.X = (float)(center1X + radius1a * Math.Cos(angle2));
                                    ep1.Y = (float)(center1Y + radius1b * Math.Sin(angle2));
                                    sineAngle2 = (radius2a * sinRot2 * (dX + radius1a * Math.Cos(angle2)) + radius2a * cosRot2 * (dY + radius1b * Math.Sin(angle2))) / (radius2b * radius2a * (sinRot2 * sinRot2 + cosRot2 * cosRot2));
                                    cosineAngle2 = (radius2b * cosRot2 * (dX + radius1a * Math.Cos(angle2)) + radius2b * sinRot2 * (dY + radius1b * Math.Sin(angle2))) / (radius2b * radius2a * (sinRot2 * sinRot2 + cosRot2 * cosRot2));
                                    ep2.X = (float)(center2X + radius2a * cosRot2 * cosineAngle2 - radius2b * sinRot2 * sineAngle2);
                                    ep2.Y = (float)(center2Y + radius2a * sinRot2 * cosineAngle2 + radius2b * cosRot2 * sineAngle2);

                                    fls2 = Function.citeq(ep1.X, ep2.X, FLT_SMALL);
                                    flr2 = Function.citeq(ep1.Y, ep2.Y, FLT_SMALL);

                                    if (fls2 & flr2)
                                    {
                                        al.Add((float)angle2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, ea1, ea2, al, FLT_SMALL, ea1a, radius1a, radius1b, radius2a, radius2b, cosRot2, sinRot2, center1X, center1Y, center2X, center2Y, scale, cross, dX, dY, cosWeight, sinWeight, cos2Coef, sin2Coef, cosCoef, sinCoef, sinCosCoef, constCoef, q0, q1, q2, q3, q4, equations, sols, ei, angle, angle2, ep1, ep2, sineAngle2, cosineAngle2, fls2, flr2);
                throw;
            }
        }

        /// <summary>
        /// extractVertex returns the start vertex of a subpath of a path.  Subpath 0 starts at the path's start point, any other subpath at the end of the previous one.
        /// </summary>
        private static IxtadorPoint extractVertex(IxtadorPath path, int subPathNumber)
        {
            IxtadorPoint vert = null;

            try
            {
                // A new point receives the vertex coordinates, so the returned object is separate
                // from any point of the path.
                vert = new IxtadorPoint();
                if (subPathNumber == 0)
                {
                    IxtadorPointEx.Assign(vert, PathHelper.StartPoint(path));
                }
                else
                {
                    IxtadorPointEx.Assign(vert, PathHelper.EndPoint(path.SubpathList[subPathNumber - 1]));
                }
                return vert;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, path, subPathNumber, vert);
                throw;
            }
        }

        /// <summary>
        /// extractSubpath returns a subpath of a path as a shape that starts at the subpath's start vertex.
        /// </summary>
        private static IxtadorShape extractSubpath(IxtadorPath path, int subPathNumber)
        {
            IxtadorPoint vert = null;

            try
            {
                // The vertex for index n comes from the end of subpath n−1, or from the path start
                // for n = 0, and is paired with subpath n in ToShape to give a standalone shape.
                vert = extractVertex(path, subPathNumber);
                return PathHelper.ToShape(path.SubpathList[subPathNumber], vert);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, path, subPathNumber, vert);
                throw;
            }
        }

        /// <summary>
        /// cloneEllipticalArc returns a clone of an elliptical arc with its endpoints exchanged.
        /// </summary>
        private static IxtadorEllipticalArc cloneEllipticalArc(IxtadorEllipticalArc ead)
        {
            try
            {
                // Example: Start 0 and Sweep π/2 become Start π/2 and Sweep −π/2, the same quarter
                // traced from its other end.
                IxtadorEllipticalArc result = ead.Clone() as IxtadorEllipticalArc;
                result.Start = ead.Start + ead.Sweep;
                result.Sweep = -ead.Sweep;
                return result;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, ead);
                throw;
            }
        }

        /// <summary>
        /// bezierChunkAndToPath returns a clone of the bezier path with its curve points and connection modes in reverse order.
        /// </summary>
        private static IxtadorBezierPath bezierChunkAndToPath(IxtadorBezierPath bz)
        {
            IxtadorBezierPath p = null;
            List<IxtadorPoint> tempCurves = null;
            IList<BezierConnectionMode> cntrlPs = null;
            int i = 0;
            int j = 0;

            try
            {
                // Curves and ConnectionModes are first copied into temporary lists, so the reverse
                // loops read from the copies after the clone's lists are cleared.
                p = bz.Clone() as IxtadorBezierPath;
                tempCurves = p.Curves.ToList();
                p.Curves.Clear();
                // Example: points P0, P1, P2, P3 come out as P3, P2, P1, P0, so the last endpoint
                // becomes the first.
                for (i = tempCurves.Count - 1; i >= 0; i -= 1)
                {
                    p.Curves.Add(tempCurves[i]);
                }
                cntrlPs = p.ConnectionModes.ToList();
                p.ConnectionModes.Clear();
                // Connection modes are reversed in a separate loop, independent of the number of
                // curve points.
                for (j = cntrlPs.Count - 1; j >= 0; j -= 1)
                {
                    p.ConnectionModes.Add(cntrlPs[j]);
                }
                return p;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, bz, p, tempCurves, cntrlPs, i, j);
                throw;
            }
        }

        /// <summary>
        /// polylineChunkAndToPath returns a clone of the polyline with its vertices in reverse order.
        /// </summary>
        private static IxtadorPolyline polylineChunkAndToPath(IxtadorPolyline pl)
        {
            try
            {
                // Reversing the vertex order makes the polyline's last vertex its start.
                IxtadorPolyline p = pl.Clone() as IxtadorPolyline;
                p.Vertices.Reverse();
                return p;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, pl);
                throw;
            }
        }

        /// <summary>
        /// chunkAndToPathExtraction returns a clone of the path running in the opposite direction:
        /// the subpaths are taken from last to first, each one reversed, and the path starts at the end of the original last subpath.
        /// </summary>
        private static IxtadorPath chunkAndToPathExtraction(IxtadorPath pth)
        {
            IxtadorPath Q = null;
            IList<Subpath> ssl = null;
            List<Subpath> tempSSL = null;
            int subPathNumber = 0;
            IxtadorShape temp = null;
            PolylineSubpath pls = null;
            EllipticalArcSubpath ELS = null;
            BezierSubpath bs = null;

            try
            {
                // The clone keeps the path's other properties; only StartPoint and SubpathList are
                // replaced below.
                Q = pth.Clone() as IxtadorPath;
                ssl = pth.SubpathList;
                tempSSL = new List<Subpath>();

                // Subpaths are visited from last to first. Each one is first turned into a
                // standalone shape starting at its own vertex, so it can be reversed by itself.
                for (subPathNumber = ssl.Count - 1; subPathNumber >= 0; subPathNumber--)
                {
                    temp = extractSubpath(pth, subPathNumber);
                    // Subpath types other than Polyline, EllipticalArc and Bezier are not added,
                    // so the result can hold fewer subpaths than the source.
                    if (ssl[subPathNumber].SubpathType == SubpathType.Polyline)
                    {
                        pls = PolylineSubpathEP.To(polylineChunkAndToPath((IxtadorPolyline)temp));
                        tempSSL.Add(pls);
                    }
                    else if (ssl[subPathNumber].SubpathType == SubpathType.EllipticalArc)
                    {
                        ELS = EllipticalArcSubpathEP.To(cloneEllipticalArc((IxtadorEllipticalArc)temp));
                        tempSSL.Add(ELS);
                    }
                    else if (ssl[subPathNumber].SubpathType == SubpathType.Bezier)
                    {
                        bs = BezierSubpathEP.To(bezierChunkAndToPath((IxtadorBezierPath)temp));
                        tempSSL.Add(bs);
                    }
                }
                // The reversed path begins where the original last subpath ended. ssl needs at
                // least one subpath, or this index throws and the exception is reported and
                // rethrown.
                Q.StartPoint = new IxtadorPoint(PathHelper.EndPoint(ssl[ssl.Count - 1]));
                Q.SubpathList.Clear();
                Q.SubpathList = tempSSL;
                return Q;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, pth, Q, ssl, tempSSL, subPathNumber, temp, pls, ELS, bs);
                throw;
            }
        }

        /// <summary>
        /// bezierSubpaths splits the curve points of a bezier path into bezier subpaths of four points each.
        /// </summary>
        private static List<Subpath> bezierSubpaths(IxtadorBezierPath bz)
        {
            List<Subpath> subpaths = null;
            IList<IxtadorPoint> crvs = null;
            IxtadorPoint c2 = null, sp = null, ep = null;
            int k = 0;
            BezierSubpath bs = null;

            try
            {
                subpaths = new List<Subpath>();
                crvs = bz.Curves;
                // Consecutive groups share their boundary point: points k to k+3 form one subpath,
                // and the next starts at k+3. Example: 7 or 8 points give groups 0–3 and 3–6, 4
                // points give one group, and fewer than 4 give an empty list. Points after the
                // last full group are ignored.
                for (k = 0; k < crvs.Count - 3; k += 3)
                {
                    IxtadorPoint c1 = crvs[k];
                    c2 = crvs[k + 1];
                    sp = crvs[k + 2];
                    ep = crvs[k + 3];
                    bs = new BezierSubpath(c1, c2, sp, ep);
                    subpaths.Add(bs);
                }
                return subpaths;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, bz, subpaths, crvs, c2, sp, ep, k, bs);
                throw;
            }
        }

        /// <summary>
        /// oppositeSide returns the other side for the two outer sides and the given side otherwise.
        /// </summary>
        private static YC oppositeSide(YC side)
        {
            YC result = side;

            try
            {
                result = side;
                if (side == YC.A)
                {
                    result = YC.C;
                }
                else if (side == YC.C)
                {
                    result = YC.A;
                }
                return result;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, side, result);
                throw;
            }
        }

        /// <summary>
        /// connectLanes joins a lane to the next lane.  When the lanes cross close to both their starts, the crossing replaces the first
        /// of the next vertices if it lies before both lanes, otherwise the lane start is kept.  The next vertices are then appended.
        /// When the lanes don't meet close enough, the result is set to null.
        /// </summary>
        private static void connectLanes(IxtadorPoint laneStart, IxtadorPoint laneEnd, IxtadorPoint nextStart, IxtadorPoint nextEnd, List<IxtadorPoint> nextVertices, float maxDistance, QC details, ref IxtadorPolyline result)
        {
            IxtadorPoint crossing = null;
            float? zValue = null;
            float nextPosition = 0f;

            try
            {
                // crossing is a fresh point filled in by intersectLanes, so no lane vertex is
                // written by the intersection.
                crossing = new IxtadorPoint();
                if (intersectLanes(laneStart, laneEnd, nextStart, nextEnd, details, out zValue, crossing) != IntersectionTypes.None)
                {
                    // The crossing must be closer than maxDistance to both lane starts; otherwise
                    // the join is rejected and result becomes null.
                    if (crossing.DistanceTo(laneStart) < maxDistance && crossing.DistanceTo(nextStart) < maxDistance)
                    {
                        float position = MathHelper.ProjectionParameter(crossing, laneStart, laneEnd);
                        nextPosition = MathHelper.ProjectionParameter(crossing, nextStart, nextEnd);
                        // Negative projection parameters on both lanes put the crossing before
                        // both starts. The crossing then stands in for the first of nextVertices,
                        // which is removed, so nextVertices must not be empty here and the
                        // caller's list changes.
                        if (position < 0f && nextPosition < 0f)
                        {
                            result.Vertices.Add(crossing);
                            nextVertices.RemoveAt(0);
                        }
                        else
                        {
                            // Otherwise a new point at laneStart is added, and nextVertices is
                            // appended whole.
                            result.Vertices.Add(new IxtadorPoint(laneStart));
                        }
                        result.Vertices.AddRange(nextVertices);
                        // Only a successful join is recorded in details; the path that sets result
                        // to null records nothing.
                        recordIntersection(laneStart, laneEnd, nextStart, nextEnd, crossing, zValue, details);
                        return;
                    }
                }
                // Because result is passed by ref, the caller sees a rejected join as a null
                // polyline.
                result = null;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, laneStart, laneEnd, nextStart, nextEnd, nextVertices, maxDistance, details, result, crossing, zValue, nextPosition);
                throw;
            }
        }

        /// <summary>
        /// closeLanes ends a polyline at the crossing of two lanes when it lies close to both lane starts, otherwise it appends the start of the next lane.
        /// </summary>
        private static void closeLanes(IxtadorPoint laneStart, IxtadorPoint laneEnd, IxtadorPoint nextStart, IxtadorPoint nextEnd, float maxDistance, QC details, IxtadorPolyline result)
        {
            IxtadorPoint crossing = null;
            float? zValue = null;

            try
            {
                // A crossing close to both starts overwrites the last vertex of result in place,
                // so result must already hold a vertex. Otherwise a new point at the next lane's
                // start is appended.
                crossing = new IxtadorPoint();
                if (intersectLanes(laneStart, laneEnd, nextStart, nextEnd, details, out zValue, crossing) != IntersectionTypes.None
                    && crossing.DistanceTo(laneStart) < maxDistance
                    && crossing.DistanceTo(nextStart) < maxDistance)
                {
                    IxtadorPointEx.Assign(result.Vertices[result.Vertices.Count - 1], crossing);
                }
                else
                {
                    result.Vertices.Add(new IxtadorPoint(nextStart));
                }
                // Both branches record the lanes and the crossing point.
                recordIntersection(laneStart, laneEnd, nextStart, nextEnd, crossing, zValue, details);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, laneStart, laneEnd, nextStart, nextEnd, maxDistance, details, result, crossing, zValue);
                throw;
            }
        }

        /// <summary>
        /// intersectLanes intersects two lanes and gives the crossing point the height of the lanes.
        /// When the lanes lie at different heights, the height of the first lane is returned and the crossing takes the fixed height if one is set.
        /// </summary>
        private static IntersectionTypes intersectLanes(IxtadorPoint laneStart, IxtadorPoint laneEnd, IxtadorPoint nextStart, IxtadorPoint nextEnd, QC details, out float? zValue, IxtadorPoint crossing)
        {
            IntersectionTypes result = IntersectionTypes.None;
            zValue = null;

            try
            {
                zValue = null;
                result = MathHelper.LineIntersection(laneEnd, laneStart, nextEnd, nextStart, crossing);
                // Z is handled only when an intersection exists. Equal start heights pass to the
                // crossing and leave zValue null. Different heights set zValue to the first lane's
                // start Z, which recordIntersection then adds to ZChanges.
                if (crossing != null && result != IntersectionTypes.None)
                {
                    if (laneStart.Z != nextStart.Z)
                    {
                        zValue = laneStart.Z;
                        // In the different-height case, the crossing's Z is set here only when
                        // ZSettings.IsFixed is true.
                        if (details.ZSettings.IsFixed)
                        {
                            crossing.Z = details.ZSettings.FixedZ;
                        }
                    }
                    else
                    {
                        crossing.Z = laneStart.Z;
                    }
                }
                return result;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, laneStart, laneEnd, nextStart, nextEnd, details, zValue, crossing, result);
                throw;
            }
        }

        /// <summary>
        /// recordIntersection stores the height change, both lanes and a copy of their crossing point in the details.
        /// </summary>
        private static void recordIntersection(IxtadorPoint laneStart, IxtadorPoint laneEnd, IxtadorPoint nextStart, IxtadorPoint nextEnd, IxtadorPoint crossing, float? zValue, QC details)
        {
            IxtadorLine lane = null, nextLane = null;

            try
            {
                // Only lane pairs at different heights add a Z change, at most one per call.
                if (zValue.HasValue)
                {
                    details.ZSettings.ZChanges.Add(zValue.Value);
                }
                // Each call appends two lines, the lane and then the next lane, plus one crossing
                // point.
                lane = IxtadorShape.Create(IxtadorShapeType.Line) as IxtadorLine;
                IxtadorPointEx.Assign(lane.Start, laneStart);
                IxtadorPointEx.Assign(lane.End, laneEnd);
                details.Lanes.Add(lane);
                nextLane = IxtadorShape.Create(IxtadorShapeType.Line) as IxtadorLine;
                IxtadorPointEx.Assign(nextLane.Start, nextStart);
                IxtadorPointEx.Assign(nextLane.End, nextEnd);
                details.Lanes.Add(nextLane);
                details.Intersections.Add(new IxtadorPoint(crossing));
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, laneStart, laneEnd, nextStart, nextEnd, crossing, zValue, details, lane, nextLane);
                throw;
            }
        }

        /// <summary>
        /// elementTOList leaves the polyline unchanged for the given side.
        /// </summary>
        private static void elementTOList(IxtadorPolyline Pl, YC side, QC details)
        {
        }

        /// <summary>
        /// elementTOList handles the polyline for the given side.
        /// </summary>
        private static void elementTOList(IxtadorPolyline Pl, XC side, QC details)
        {
            try
            {
                elementTOList(Pl, (YC)side, details);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, Pl, side, details);
                throw;
            }


        }

        #endregion

        #region Mask


        /// <summary>
        /// maskDataConversion removes the waste path of a shape according to its shape type and hands the result on.
        /// </summary>
        private static IxtadorShape maskDataConversion(IxtadorShape elem, float distance, ClosingOption lp, QC details, bool cl)
        {
            IxtadorShape shape = null;
            IxtadorShapeType T = default(IxtadorShapeType);

            try
            {
                shape = null;

                // Polyline, BezierPath, Path and EllipticalArc each go to their own removal
                // routine; any other type leaves shape null.
                T = elem.ShapeType;

                switch (T)
                {
                    case IxtadorShapeType.Polyline:
                        shape = wastePlPathRemoval(elem as IxtadorPolyline, distance, lp, details);
                        break;
                    case IxtadorShapeType.BezierPath:
                        shape = wasteBezPathRemoval((IxtadorBezierPath)elem, distance, lp, details);
                        break;
                    case IxtadorShapeType.Path:
                        shape = wastePathPathRemoval(elem as IxtadorPath, distance, lp, details);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        shape = wasteElPathRemoval(elem as IxtadorEllipticalArc, distance, lp, details);
                        break;
                    default:
                        break;
                }

                // sStateMachine is called even when shape is null, and gets the original element,
                // details.FM and cl. The returned value is the removal result, which can be null.
                sStateMachine(shape, elem, details.FM, cl);
                return shape;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, elem, distance, lp, details, cl, shape, T);
                throw;
            }
        }

        /// <summary>
        /// wastePlPathRemoval handles a polyline whose last vertex lies within the given distance of its first vertex.
        /// Directed: the last segment is joined to the rest of the polyline and the result is closed.
        /// Undirected: the last vertex is dropped and the polyline is closed.
        /// Spaced, or a directed join that failed: the polyline is closed as it is.
        /// Returns null when nothing applies.
        /// </summary>
        private static IxtadorShape wastePlPathRemoval(IxtadorPolyline el, float distance, ClosingOption lp, QC details)
        {
            IxtadorPolyline lanePolyline = null, trimmed = null, shortened = null;

            try
            {
                // At least three vertices are needed, and the last must be closer than distance to
                // the first; otherwise null is returned.
                if (el.Vertices.Count > 2)
                {
                    if (el.Vertices[el.Vertices.Count - 1].DistanceTo(el.Vertices[0]) < distance)
                    {
                        lanePolyline = null;
                        // Directed: the last segment becomes a separate line and its two vertices
                        // are cut from a copy. wasteLinePathRemoval then joins that line to the
                        // copy for side A.
                        if (lp == ClosingOption.Directed)
                        {
                            trimmed = el.Clone() as IxtadorPolyline;
                            IxtadorLine lastLine = IxtadorShape.Create(IxtadorShapeType.Line) as IxtadorLine;
                            IxtadorPointEx.Assign(lastLine.Start, trimmed.Vertices[trimmed.Vertices.Count - 2]);
                            IxtadorPointEx.Assign(lastLine.End, trimmed.Vertices[trimmed.Vertices.Count - 1]);
                            // RemoveRange drops the two vertices that lastLine now spans.
                            trimmed.Vertices.RemoveRange(trimmed.Vertices.Count - 2, 2);
                            lanePolyline = wasteLinePathRemoval(lastLine, trimmed, distance, details, XC.A);
                            // A join with more than one vertex has its first vertex dropped and is
                            // returned closed. Example with (0,0), (10,0), (10,10), (0.5,0) and
                            // distance 1: the last line runs (10,10)–(0.5,0), and the copy keeps
                            // (0,0) and (10,0).
                            if (lanePolyline != null && lanePolyline.Vertices.Count > 1)
                            {
                                lanePolyline.Vertices.RemoveAt(0);
                                lanePolyline.CloseFigure = true;
                                return lanePolyline;
                            }
                        }
                        else if (lp == ClosingOption.Undirected)
                        {
                            // Undirected needs more than three vertices, so that dropping the
                            // last, near-duplicate vertex still leaves at least three. Example:
                            // (0,0), (10,0), (10,10), (0.5,0) becomes the closed triangle (0,0),
                            // (10,0), (10,10); with only three vertices, null is returned.
                            if (el.Vertices.Count > 3)
                            {
                                shortened = el.Clone() as IxtadorPolyline;
                                shortened.Vertices.RemoveAt(shortened.Vertices.Count - 1);
                                shortened.CloseFigure = true;
                                return shortened;
                            }
                            return null;
                        }
                        // && binds tighter than ||, so this reads as Spaced, or Directed with a
                        // null join. A Directed join with one vertex or none skips this block and
                        // ends at the null return.
                        if (lp == ClosingOption.Spaced || lp == ClosingOption.Directed && lanePolyline == null)
                        {
                            IxtadorPolyline closed = el.Clone() as IxtadorPolyline;
                            closed.CloseFigure = true;
                            return closed;
                        }
                    }
                }
                return null;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReportServiceProviderException(exc, el, distance, lp, details, lanePolyline, trimmed, shortened);
                throw;
            }
        }


        #endregion


    }
}
