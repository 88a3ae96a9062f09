using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class JI
    {
        internal static List<IxtadorPoint> A(IxtadorPolyline polyline)
        {
            return polyline.Vertices;
        }
    }

    internal sealed class EI
    {
        internal static IxtadorPoint A(List<IxtadorPoint> points, int index)
        {
            return points[index];
        }
    }

    internal sealed class CR
    {
        internal static void A(List<IxtadorPoint> points, IxtadorPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class II
    {
        internal static void A(List<IxtadorPoint> points, IEnumerable<IxtadorPoint> collection)
        {
            points.AddRange(collection);
        }
    }

    internal sealed class QW
    {
        internal static void A(List<IxtadorPoint> points)
        {
            points.Reverse();
        }
    }

    internal sealed class GW
    {
        internal static List<IxtadorPoint> A(IEnumerable<IxtadorPoint> collection)
        {
            return new List<IxtadorPoint>(collection);
        }
    }

    internal sealed class MI
    {
        internal static List<IxtadorPoint> A()
        {
            return new List<IxtadorPoint>();
        }
    }

    internal sealed class SW
    {
        internal static void A(List<IxtadorPoint> points, int index, IxtadorPoint point)
        {
            points.Insert(index, point);
        }
    }

    internal sealed class SJ
    {
        internal static bool A(IxtadorPolyline polyline)
        {
            return polyline.Closed;
        }
    }

    internal sealed class IFC
    {
        internal static IxtadorPolyline A()
        {
            return new IxtadorPolyline();
        }
    }

    internal sealed class XP
    {
        internal static IxtadorPoint A(float x, float y)
        {
            return new IxtadorPoint(x, y);
        }
    }

    internal sealed class PL
    {
        internal static IxtadorPoint A()
        {
            return new IxtadorPoint();
        }
    }

    internal sealed class FI
    {
        internal static float A(IxtadorPoint point)
        {
            return point.X;
        }
    }

    internal sealed class DI
    {
        internal static float A(IxtadorPoint point)
        {
            return point.Y;
        }
    }

    internal sealed class YI
    {
        internal static void A(IxtadorPoint point, float x)
        {
            point.X = x;
        }
    }

    internal sealed class XI
    {
        internal static void A(IxtadorPoint point, float y)
        {
            point.Y = y;
        }
    }

    internal sealed class QL
    {
        internal static IxtadorPoint A(IxtadorPoint point)
        {
            return point.Clone();
        }
    }

    internal sealed class WL
    {
        internal static float A(IxtadorPoint first, IxtadorPoint second)
        {
            return IxtadorPoint.Distance(first, second);
        }
    }

    internal sealed class OZE
    {
        internal static bool A(IxtadorPoint first, IxtadorPoint second)
        {
            return first.Equals(second);
        }
    }

    internal sealed class QN
    {
        internal static float A(IxtadorPoint point, float x, float y)
        {
            return point.DistanceTo(x, y);
        }
    }

    internal sealed class VP
    {
        internal static void A(IxtadorPoint point, IxtadorPoint source)
        {
            point.Assign(source);
        }
    }

    internal sealed class GK
    {
        internal static IxtadorPoint A(IxtadorLine line)
        {
            return line.StartPoint;
        }
    }

    internal sealed class FK
    {
        internal static IxtadorPoint A(IxtadorLine line)
        {
            return line.EndPoint;
        }
    }

    internal sealed class BQ
    {
        internal static IxtadorShape A(IxtadorShapeType shapeType)
        {
            return ShapeFactory.CreateShape(shapeType);
        }
    }

    internal sealed class LI
    {
        internal static IxtadorShapeType A(IxtadorShape shape)
        {
            return shape.ShapeType;
        }
    }

    internal sealed class OI
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.MajorLength;
        }
    }

    internal sealed class ZJ
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.RatioMinorMajor;
        }
    }

    internal sealed class CK
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.AxisAngle;
        }
    }

    internal sealed class YJ
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.StartAngle;
        }
    }

    internal sealed class XJ
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.SweepAngle;
        }
    }

    internal sealed class VH
    {
        internal static List<float> A()
        {
            return new List<float>();
        }
    }

    internal sealed class UH
    {
        internal static void A(List<float> values, float value)
        {
            values.Add(value);
        }
    }

    internal sealed class QU
    {
        internal static float A(IList<float> values, int index)
        {
            return values[index];
        }
    }

    internal sealed class WI
    {
        internal static IxtadorRectangle A()
        {
            return new IxtadorRectangle();
        }
    }

    internal sealed class UI
    {
        internal static IxtadorPoint A(IxtadorRectangle rectangle)
        {
            return rectangle.LowerLeftCorner;
        }
    }

    internal sealed class TI
    {
        internal static IxtadorPoint A(IxtadorRectangle rectangle)
        {
            return rectangle.UpperRightCorner;
        }
    }

    internal sealed class VZ
    {
        internal static IxtadorPoint A(IxtadorRectangle rectangle)
        {
            return rectangle.LowerLeftCorner;
        }
    }

    internal sealed class EW
    {
        internal static float A(IxtadorRectangle rectangle)
        {
            return rectangle.Width;
        }
    }

    internal sealed class DW
    {
        internal static float A(IxtadorRectangle rectangle)
        {
            return rectangle.Height;
        }
    }

    internal sealed class XL
    {
        internal static bool A(IEnumerable<IxtadorShape> shapes, IxtadorRectangle boundary)
        {
            return ShapeUtil.Boundary(shapes, boundary);
        }
    }

    internal sealed class ZYE
    {
        internal static IList<IxtadorRectangle> A(IxtadorRectangle boundary, float tolerancePercentage, SortDirection sortDirection)
        {
            return ShapeUtil.GetBoundaryList(boundary, tolerancePercentage, sortDirection);
        }
    }
}
