/*
 * Geometry helpers for hatching: turning input shapes into contours, intersecting segments and
 * thinning polylines. ToContours converts lines, elliptical arcs and polylines, using ArcToContour
 * to sample arcs into points. IntersectSegments and ClassifyIntersection solve the same parametric
 * equations for two segments; the first returns one category, while the second combines a position
 * value for each segment so callers such as HatchContour.Offset can mask it. SimplifyPolyline
 * removes points in place by recursive splitting in SimplifySection, with SquaredDistanceToLine as
 * the measure.
 */
using System.Collections.Generic;

using A;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
    class HatchGeometry
    {
        /// <summary>
        /// Returns the squared perpendicular distance from the point to the infinite line through
        /// start and end: the determinant is twice the triangle area, and its square over the
        /// squared length gives the squared distance. Example: start (0, 0), end (4, 0) and point
        /// (2, 0.05) give 0.2 squared over 16, which is 0.0025.
        /// </summary>
        private static double SquaredDistanceToLine(double startX, double startY, double endX, double endY, HatchPoint point)
        {
            double cross = startX * endY + endX * TBD.A(point) + UBD.A(point) * startY - endX * startY - UBD.A(point) * endY - startX * TBD.A(point);
            double lengthSquared = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY);
            return cross * cross / lengthSquared;
        }

        /// <summary>
        /// Douglas–Peucker step on points first..last. It finds the interior point farthest from
        /// the chord; if that point's squared distance exceeds the tolerance, it is marked kept and
        /// both halves are processed the same way. farthest stays 0 when no interior point lies off
        /// the chord, because interior indices start above 0. With the chord (0,0)-(4,0), the point
        /// (2, 0.05) and a tolerance of 0.1, 0.0025 is below 0.01, so the point stays unmarked.
        /// </summary>
        static void SimplifySection(List<HatchPoint> points, int first, int last, double toleranceSquared, bool[] keep)
        {
            double maxDistance = 0.0;
            int farthest = 0;
            HatchPoint start = GCD.A(points, first);
            HatchPoint end = GCD.A(points, last);
            for (int index = first + 1; index < last; index += 1)
            {
                double distance = HatchGeometry.SquaredDistanceToLine(UBD.A(start), TBD.A(start), UBD.A(end), TBD.A(end), GCD.A(points, index));
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    farthest = index;
                }
            }
            if (maxDistance > toleranceSquared && farthest != 0)
            {
                keep[farthest] = true;
                // Each half is split again only if it still has an interior point.
                if (first < farthest - 1)
                {
                    SimplifySection(points, first, farthest, toleranceSquared, keep);
                }
                if (farthest < last - 1)
                {
                    SimplifySection(points, farthest, last, toleranceSquared, keep);
                }
            }
        }

        /// <summary>
        /// Samples an elliptical arc into a contour. The sweep is clamped to ±360, the second
        /// radius is the first times the arc's ratio, and each point is computed from the centre,
        /// both radii, the rotation and the current angle. The step is recomputed on every
        /// iteration from the local tangent and two fixed limits. The last step is clamped so the
        /// final point lands exactly on the start angle plus the sweep.
        /// </summary>
        private static HatchContour ArcToContour(IxtadorEllipticalArc arc)
        {
            double sweep = XJ.A(arc);
            if (sweep > 360.0)
            {
                sweep = 360.0;
            } else if (sweep < -360.0)
            {
                sweep = -360.0;
            }
            HatchContour contour = new HatchContour();
            double radiusX = OI.A(arc);
            double radiusY = radiusX * ZJ.A(arc);
            double rotation = CK.A(arc);
            double angleOffset = 0.3141592653589793 * 0.5;
            double angle = YJ.A(arc);
            double startX = FI.A(AK.A(arc)) + radiusX * DK.A(YJ.A(arc)) * DK.A(rotation) - radiusY * BK.A(YJ.A(arc)) * BK.A(rotation);
            double startY = DI.A(AK.A(arc)) + radiusX * DK.A(YJ.A(arc)) * BK.A(rotation) + radiusY * BK.A(YJ.A(arc)) * DK.A(rotation);
            LCD.A(JCD.A(contour), MCD.A(startX, startY));
            // Positive and negative sweeps step in opposite directions; a zero sweep leaves the
            // contour with only its start point.
            if (sweep > 0.0)
            {
                double endAngle = angle + sweep;
                while (angle < endAngle)
                {
                    double tangent = FP.A(radiusY * DK.A(angle), -radiusX * BK.A(angle));
                    double step = NCD.A(OCD.A(SP.A(AQ.A(tangent + angleOffset) - AQ.A(tangent)) * radiusX * IQ.A(BK.A(angle), 0.001) / radiusY, 174.53292519943295), 5.0);
                    angle += step;
                    if (angle > endAngle)
                    {
                        angle = endAngle;
                    }
                    double pointX = FI.A(AK.A(arc)) + radiusX * DK.A(angle) * DK.A(rotation) - radiusY * BK.A(angle) * BK.A(rotation);
                    double pointY = DI.A(AK.A(arc)) + radiusX * DK.A(angle) * BK.A(rotation) + radiusY * BK.A(angle) * DK.A(rotation);
                    LCD.A(JCD.A(contour), MCD.A(pointX, pointY));
                }
            }
            else if (sweep < 0.0)
            {
                double endAngle = angle + sweep;
                angleOffset = -angleOffset;
                while (angle > endAngle)
                {
                    double tangent = FP.A(radiusY * DK.A(angle), -radiusX * BK.A(angle));
                    double step = NCD.A(OCD.A(SP.A(AQ.A(tangent + angleOffset) - AQ.A(tangent)) * radiusX * IQ.A(BK.A(angle), 0.001) / radiusY, 174.53292519943295), 5.0);
                    angle -= step;
                    if (angle < endAngle)
                    {
                        angle = endAngle;
                    }
                    double pointX = FI.A(AK.A(arc)) + radiusX * DK.A(angle) * DK.A(rotation) - radiusY * BK.A(angle) * BK.A(rotation);
                    double pointY = DI.A(AK.A(arc)) + radiusX * DK.A(angle) * BK.A(rotation) + radiusY * BK.A(angle) * DK.A(rotation);
                    LCD.A(JCD.A(contour), MCD.A(pointX, pointY));
                }
            }
            // Only a sweep of exactly ±360 after clamping passes true to KCD.A; any partial arc
            // passes false.
            if (sweep == 360.0 || sweep == -360.0)
            {
                KCD.A(contour, true);
            } else
            {
                KCD.A(contour, false);
            }
            return contour;
        }

        /// <summary>
        /// ua locates the crossing along the first segment and ub along the second, each as a
        /// fraction of its segment. A zero denominator means parallel lines: the outputs are set to
        /// zero, and the result changes only when both numerators are also zero (collinear).
        /// Otherwise the point is always computed on the first line, even outside the segments.
        /// Example: (0,0)-(2,2) against (0,2)-(2,0) gives ua = ub = 0.5 and the point (1,1).
        /// </summary>
        public static SegmentIntersectionResult IntersectSegments(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double intersectionX, out double intersectionY)
        {
            SegmentIntersectionResult result = (SegmentIntersectionResult)ID.A(22452);
            double dx43, dy43;
            double dy13 = y1 - y3;
            double dx13 = x1 - x3;
            dx43 = x4 - x3;
            dy43 = y4 - y3;
            double dx21 = x2 - x1;
            double dy21 = y2 - y1;
            double numeratorA = dx43 * dy13 - dy43 * dx13;
            double numeratorB = dx21 * dy13 - dy21 * dx13;
            double denominator = dy43 * dx21 - dx43 * dy21;
            if (denominator == 0.0)
            {
                if (numeratorA == 0.0 && numeratorB == 0.0)
                {
                    result = (SegmentIntersectionResult)ID.A(22480);
                }
                intersectionX = 0.0;
                intersectionY = 0.0;
            }
            else
            {
                double ua = numeratorA / denominator;
                double ub = numeratorB / denominator;
                if (ua > 0.0 && ua < 1.0 && ub > 0.0 && ub < 1.0)
                {
                    intersectionX = x1 + ua * dx21;
                    intersectionY = y1 + ua * dy21;
                    result = (SegmentIntersectionResult)ID.A(22532);
                }
                else if ((ub == 0.0 || ub == 1.0) && (ua == 0.0 || ua == 1.0))
                {
                    intersectionX = x1 + ua * dx21;
                    intersectionY = y1 + ua * dy21;
                    result = (SegmentIntersectionResult)ID.A(22568);
                }
                else if ((ua == 0.0 || ua == 1.0) && ub > 0.0 && ub < 1.0)
                {
                    intersectionX = x1 + ua * dx21;
                    intersectionY = y1 + ua * dy21;
                    result = (SegmentIntersectionResult)ID.A(22604);
                }
                else if ((ub == 0.0 || ub == 1.0) && ua > 0.0 && ua < 1.0)
                {
                    intersectionX = x1 + ua * dx21;
                    intersectionY = y1 + ua * dy21;
                    result = (SegmentIntersectionResult)ID.A(22640);
                }
                else
                {
                    intersectionX = x1 + ua * dx21;
                    intersectionY = y1 + ua * dy21;
                    result = (SegmentIntersectionResult)ID.A(22644);
                }
            }
            return result;
        }

        /// <summary>
        /// Same parametric solution as IntersectSegments, but the result is built in two parts. ua
        /// is placed in one of five bands against fixed thresholds (below, equal, between, equal,
        /// above) and its value assigned; then ub's band value is combined with it by bitwise OR,
        /// so one value carries both positions. For parallel segments the outputs come from
        /// constants and the initial result is returned.
        /// </summary>
        public static CrossingPosition ClassifyIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double intersectionX, out double intersectionY)
        {
            CrossingPosition result = (CrossingPosition)ID.A(22648);
            double dx43, dy43;
            double dy13 = y1 - y3;
            double dx13 = x1 - x3;
            dx43 = x4 - x3;
            dy43 = y4 - y3;
            double dx21 = x2 - x1;
            double dy21 = y2 - y1;
            double numeratorA = dx43 * dy13 - dy43 * dx13;
            double numeratorB = dx21 * dy13 - dy21 * dx13;
            double denominator = dy43 * dx21 - dx43 * dy21;
            if (denominator == ID.god(22652))
            {
                intersectionX = ID.god(22660);
                intersectionY = ID.god(22668);
            }
            else
            {
                double ua = numeratorA / denominator;
                double ub = numeratorB / denominator;
                intersectionX = x1 + ua * dx21;
                intersectionY = y1 + ua * dy21;
                if (ua < ID.god(22676))
                {
                    result = (CrossingPosition)ID.A(22684);
                }
                else if (ua == ID.god(22688))
                {
                    result = (CrossingPosition)ID.A(22696);
                }
                else if (ua > ID.god(22700) && ua < ID.god(22708))
                {
                    result = (CrossingPosition)ID.A(22716);
                }
                else if (ua == ID.god(22720))
                {
                    result = (CrossingPosition)ID.A(22728);
                }
                else if (ua > ID.god(22732))
                {
                    result = (CrossingPosition)ID.A(22740);
                }
                if (ub < ID.god(22744))
                {
                    result = (CrossingPosition)((int)result | ID.A(22752));
                }
                else if (ub == ID.god(22756))
                {
                    result = (CrossingPosition)((int)result | ID.A(22764));
                }
                else if (ub > ID.god(22768) && ub < ID.god(22776))
                {
                    result = (CrossingPosition)((int)result | ID.A(22784));
                }
                else if (ub == ID.god(22788))
                {
                    result = (CrossingPosition)((int)result | ID.A(22796));
                }
                else if (ub > ID.god(22800))
                {
                    result = (CrossingPosition)((int)result | ID.A(22808));
                }
            }
            return result;
        }

        /// <summary>
        /// Simplifies points in place. The working range ends at the second-to-last index, so the
        /// deletion pass never reaches the final point. While the range's end equals the first
        /// point, the end steps back (and is removed for closed input), returning early if only one
        /// point would remain. Unmarked points are then deleted from the highest index down, so
        /// lower indices stay valid. A closed list with more than three points may also lose index
        /// 1 or its final point, depending on which of two deviation tests is smaller and whether
        /// it is within tolerance.
        /// </summary>
        public static void SimplifyPolyline(List<HatchPoint> points, double tolerance, bool closed)
        {
            if (points == null || ICD.A(points) < 3)
            {
                return;
            }
            double toleranceSquared = tolerance * tolerance;
            int first = 0;
            int last = ICD.A(points) - 2;
            bool[] keep = new bool[ICD.A(points)];
            keep[0] = true;
            for (int index = 1; index < last; index += 1)
            {
                keep[index] = false;
            }
            keep[last] = true;
            while (UBD.A(GCD.A(points, first)) == UBD.A(GCD.A(points, last)) && TBD.A(GCD.A(points, first)) == TBD.A(GCD.A(points, last)))
            {
                if (closed)
                {
                    PCD.A(points, last);
                }
                last -= 1;
                if (last == first)
                {
                    return;
                }
                keep[last] = true;
            }
            SimplifySection(points, first, last, toleranceSquared, keep);
            for (int index = last; index >= 1; index -= 1)
            {
                if (!keep[index])
                {
                    PCD.A(points, index);
                }
            }
            if (ICD.A(points) > 3 & closed)
            {
                HatchPoint second = GCD.A(points, 1);
                HatchPoint third = GCD.A(points, 2);
                HatchPoint secondToLast = GCD.A(points, ICD.A(points) - 2);
                HatchPoint thirdToLast = GCD.A(points, ICD.A(points) - 3);
                double startDeviation = HatchGeometry.SquaredDistanceToLine(UBD.A(second), TBD.A(second), UBD.A(secondToLast), TBD.A(secondToLast), third);
                double endDeviation = HatchGeometry.SquaredDistanceToLine(UBD.A(thirdToLast), TBD.A(thirdToLast), UBD.A(third), TBD.A(third), secondToLast);
                if (startDeviation < endDeviation)
                {
                    if (startDeviation < toleranceSquared)
                    {
                        PCD.A(points, 1);
                    }
                } else if (endDeviation < toleranceSquared)
                {
                    PCD.A(points, ICD.A(points) - 1);
                }
            }
        }

        /// <summary>
        /// Converts shapes to contours in input order. The switch subtracts one from the type
        /// value, so three consecutive type values map to the polyline, arc and line conversions,
        /// and any other type yields no contour. The enumerator is walked by hand and passed to
        /// CE.A in finally, even when a conversion throws.
        /// </summary>
        public static IList<HatchContour> ToContours(IEnumerable<IxtadorShape> shapes)
        {
            List<HatchContour> contours = new List<HatchContour>();
            IEnumerator<IxtadorShape> enumerator = VL.A(shapes);
            try
            {
                while (DE.A(enumerator))
                {
                    IxtadorShape shape = UL.A(enumerator);
                    HatchContour contour;
                    IxtadorLine line;
                    IxtadorPolyline polyline;
                    IxtadorShapeType type = LI.A(shape);
                    switch ((int)type - 1)
                    {
                        case 2:
                            line = (IxtadorLine)shape;
                            contour = new HatchContour();
                            // A line becomes a two-point contour made from its two endpoints.
                            LCD.A(JCD.A(contour), RCD.A(GK.A(line)));
                            LCD.A(JCD.A(contour), RCD.A(FK.A(line)));
                            QCD.A(contours, contour);
                            break;
                        case 1:
                            contour = HatchGeometry.ArcToContour((IxtadorEllipticalArc)shape);
                            QCD.A(contours, contour);
                            break;
                        case 0:
                            polyline = (IxtadorPolyline)shape;
                            contour = new HatchContour();
                            foreach (IxtadorPoint point in JI.A(polyline))
                            {
                                LCD.A(JCD.A(contour), RCD.A(point));
                            }
                            // The value SJ.A reads from the polyline goes to KCD.A, the same call
                            // ArcToContour uses for its full-sweep test.
                            KCD.A(contour, SJ.A(polyline));
                            QCD.A(contours, contour);
                            break;
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    CE.A(enumerator);
                }
            }
            return contours;
        }
    }
}
