using System.Collections.Generic;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Hatching;
using Ixtador.Framework.Shapes;

namespace A
{
    internal sealed class UBD
    {
        internal static double A(HatchPoint point)
        {
            return point.X;
        }

        internal static double B(HatchPoint point)
        {
            return point.X;
        }
    }

    internal sealed class TBD
    {
        internal static double A(HatchPoint point)
        {
            return point.Y;
        }

        internal static double B(HatchPoint point)
        {
            return point.Y;
        }
    }

    internal sealed class YBD
    {
        internal static void A(HatchPoint point, double x)
        {
            point.X = x;
        }

        internal static void B(HatchPoint point, double x)
        {
            point.X = x;
        }
    }

    internal sealed class XBD
    {
        internal static void A(HatchPoint point, double y)
        {
            point.Y = y;
        }

        internal static void B(HatchPoint point, double y)
        {
            point.Y = y;
        }
    }

    internal sealed class MCD
    {
        internal static HatchPoint A(double x, double y)
        {
            return new HatchPoint(x, y);
        }
    }

    internal sealed class RCD
    {
        internal static HatchPoint A(IxtadorPoint point)
        {
            return new HatchPoint(point);
        }
    }

    internal sealed class GCD
    {
        internal static HatchPoint A(List<HatchPoint> points, int index)
        {
            return points[index];
        }
    }

    internal sealed class ICD
    {
        internal static int A(List<HatchPoint> points)
        {
            return points.Count;
        }
    }

    internal sealed class LCD
    {
        internal static void A(List<HatchPoint> points, HatchPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class PCD
    {
        internal static void A(List<HatchPoint> points, int index)
        {
            points.RemoveAt(index);
        }
    }

    internal sealed class EDD
    {
        internal static void A(List<HatchPoint> points)
        {
            points.Clear();
        }
    }

    internal sealed class JCD
    {
        internal static List<HatchPoint> A(HatchContour contour)
        {
            return contour.Vertices;
        }

        internal static List<HatchPoint> B(HatchContour contour)
        {
            return contour.Vertices;
        }
    }

    internal sealed class CDD
    {
        internal static void A(HatchContour contour, List<HatchPoint> vertices)
        {
            contour.Vertices = vertices;
        }
    }

    internal sealed class DDD
    {
        internal static void A(HatchContour contour, bool value)
        {
            contour.IsValidAsSource = value;
        }

        internal static void B(HatchContour contour, bool value)
        {
            contour.IsValidAsSource = value;
        }
    }

    internal sealed class IDD
    {
        internal static bool A(HatchContour contour)
        {
            return contour.IsValidAsSource;
        }
    }

    internal sealed class KCD
    {
        internal static void A(HatchContour contour, bool value)
        {
            contour.IsClosed = value;
        }

        internal static void B(HatchContour contour, bool value)
        {
            contour.IsClosed = value;
        }
    }

    internal sealed class HCD
    {
        internal static bool A(HatchContour contour)
        {
            return contour.IsClosed;
        }

        internal static bool B(HatchContour contour)
        {
            return contour.IsClosed;
        }
    }

    internal sealed class JDD
    {
        internal static void A(HatchContour contour, bool value)
        {
            contour.IsSimple = value;
        }
    }

    internal sealed class KDD
    {
        internal static bool A(HatchContour contour)
        {
            return contour.IsSimple;
        }

        internal static bool B(HatchContour contour)
        {
            return contour.IsSimple;
        }
    }

    internal sealed class SCD
    {
        internal static List<HatchContour> A()
        {
            return new List<HatchContour>();
        }
    }

    internal sealed class UCD
    {
        internal static int A(List<HatchContour> contours)
        {
            return contours.Count;
        }
    }

    internal sealed class XCD
    {
        internal static HatchContour A(List<HatchContour> contours, int index)
        {
            return contours[index];
        }
    }

    internal sealed class QCD
    {
        internal static void A(List<HatchContour> contours, HatchContour contour)
        {
            contours.Add(contour);
        }
    }

    internal sealed class VCD
    {
        internal static void A(List<HatchContour> contours)
        {
            contours.Clear();
        }
    }

    internal sealed class ZCD
    {
        internal static int A(IList<HatchContour> contours)
        {
            return contours.Count;
        }
    }

    internal sealed class YCD
    {
        internal static List<HatchResultShape> A()
        {
            return new List<HatchResultShape>();
        }
    }

    internal sealed class WCD
    {
        internal static void A(List<HatchResultShape> shapes, HatchResultShape shape)
        {
            shapes.Add(shape);
        }
    }

    internal sealed class TCD
    {
        internal static void A(List<HatchResultShape> shapes)
        {
            shapes.Reverse();
        }
    }

    internal sealed class KS
    {
        internal static List<double> A()
        {
            return new List<double>();
        }
    }

    internal sealed class GS
    {
        internal static int A(List<double> values)
        {
            return values.Count;
        }
    }

    internal sealed class IS
    {
        internal static double A(List<double> values, int index)
        {
            return values[index];
        }
    }

    internal sealed class JJ
    {
        internal static float A(HatchPatternOffset offset)
        {
            return offset.OffsetGap;
        }
    }

    internal sealed class IM
    {
        internal static HatchCornerStyle A(HatchPatternOffset offset)
        {
            return offset.CornerStyle;
        }
    }

    internal sealed class HM
    {
        internal static HatchOffsetStyle A(HatchPatternOffset offset)
        {
            return offset.OffsetStyle;
        }
    }

    /// <summary>
    /// Forwards to the contour splitting and ordering steps of <see cref="CurveStrategy"/>.
    /// </summary>
    internal sealed class SB
    {
        internal static bool A(HatchContour contour, List<HatchContour> result, bool outerOnly, double tolerance)
        {
            return CurveStrategy.SplitSelfIntersections(contour, result, outerOnly, tolerance);
        }

        internal static void A(IList<HatchContour> contours, List<HatchContour> result)
        {
            CurveStrategy.MergeContours(contours, result);
        }

        internal static bool A(IList<HatchContour> contours, List<OffsetEdge> edges)
        {
            return CurveStrategy.FindIntersections(contours, edges);
        }

        internal static double A(IList<HatchContour> contours)
        {
            return CurveStrategy.GetDiagonal(contours);
        }

        internal static void B(List<HatchContour> contours)
        {
            CurveStrategy.OrientContours(contours);
        }
    }

    /// <summary>
    /// Forwards to the segment steps of <see cref="HatchGeometry"/>.
    /// </summary>
    internal sealed class GB
    {
        internal static void A(List<HatchPoint> points, double tolerance, bool closed)
        {
            HatchGeometry.SimplifyPolyline(points, tolerance, closed);
        }

        internal static SegmentIntersectionResult A(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double intersectionX, out double intersectionY)
        {
            return HatchGeometry.IntersectSegments(x1, y1, x2, y2, x3, y3, x4, y4, out intersectionX, out intersectionY);
        }
    }
}
