using System;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class LK
    {
        internal static float A(IxtadorPoint point)
        {
            return point.X;
        }
    }

    internal sealed class KK
    {
        internal static float A(IxtadorPoint point)
        {
            return point.Y;
        }
    }

    internal sealed class IS
    {
        internal static void A(IxtadorPoint point, float x)
        {
            point.X = x;
        }
    }

    internal sealed class FS
    {
        internal static void A(IxtadorPoint point, float y)
        {
            point.Y = y;
        }
    }

    internal sealed class OM
    {
        internal static IxtadorPoint A()
        {
            return new IxtadorPoint();
        }
    }

    internal sealed class GM
    {
        internal static IxtadorPoint A(float x, float y)
        {
            return new IxtadorPoint(x, y);
        }
    }

    internal sealed class BPC
    {
        internal static IxtadorPoint A(IxtadorPoint point)
        {
            return new IxtadorPoint(point);
        }
    }

    internal sealed class JKC
    {
        internal static IxtadorPoint A(IxtadorPoint point)
        {
            return point.Clone();
        }
    }

    internal sealed class KFE
    {
        internal static IxtadorPoint A(float angle, float rotationAngle, float radius1, float radius2, IxtadorPoint center)
        {
            return new IxtadorPoint(angle, rotationAngle, radius1, radius2, center);
        }
    }

    internal sealed class MM
    {
        internal static void A(IxtadorPoint destination, IxtadorPoint source)
        {
            destination.CopyFrom(source);
        }
    }

    internal sealed class JM
    {
        internal static void A(IxtadorPoint point, float x, float y)
        {
            point.Set(x, y);
        }
    }

    internal sealed class AAE
    {
        internal static void A(IxtadorPoint point, float dx, float dy)
        {
            point.Move(dx, dy);
        }
    }

    internal sealed class ZL
    {
        internal static void A(IxtadorPoint point, float angle)
        {
            point.Rotate(angle);
        }
    }

    internal sealed class IOC
    {
        internal static void A(IxtadorPoint point, float angle, IxtadorPoint center)
        {
            point.Rotate(angle, center);
        }
    }

    internal sealed class KSD
    {
        internal static void A(IxtadorPoint point, System.Drawing.Drawing2D.Matrix matrix)
        {
            point.Transform(matrix);
        }
    }

    internal sealed class FSD
    {
        internal static void A(System.Drawing.Drawing2D.Matrix matrix, IxtadorPoint[] points)
        {
            IxtadorPoint.TransformPoints(matrix, points);
        }
    }

    internal sealed class EKC
    {
        internal static bool A(IxtadorPoint point, IxtadorPoint other)
        {
            return point.EqualXY(other);
        }
    }

    internal sealed class YXC
    {
        internal static float A(IxtadorPoint point, IxtadorPoint other)
        {
            return point.Distance(other);
        }
    }

    internal sealed class QRD
    {
        internal static float A(IxtadorPoint point, float x, float y)
        {
            return point.Distance(x, y);
        }
    }

    internal sealed class YKC
    {
        internal static float A(IxtadorPoint from, IxtadorPoint to)
        {
            return from.AngleTo(to);
        }
    }

    internal sealed class PYC
    {
        internal static IxtadorPoint A(IxtadorPoint start, float lineAngle, IxtadorPoint point)
        {
            return IxtadorPoint.Calc(start, lineAngle, point);
        }
    }

    internal sealed class KZD
    {
        internal static float A(IxtadorPoint start, float lineAngle, IxtadorPoint point)
        {
            return start.PerpendicularDistanceTo(lineAngle, point);
        }
    }

    internal sealed class ZXC
    {
        internal static IxtadorPoint A(IxtadorPoint point1, IxtadorPoint point2)
        {
            return IxtadorPoint.MidPoint(point1, point2);
        }
    }

    internal sealed class OKF
    {
        internal static IxtadorPoint A(float t, IxtadorPoint start, IxtadorPoint end)
        {
            return IxtadorPoint.Interpolate(t, start, end);
        }
    }

    internal sealed class BKC
    {
        internal static float A(IxtadorPoint vector1StartPoint, IxtadorPoint commonPoint, IxtadorPoint vector2EndPoint)
        {
            return MathUtil.CrossProduct(vector1StartPoint, commonPoint, vector2EndPoint);
        }
    }

    internal sealed class TWD
    {
        internal static float A(IxtadorPoint point, IxtadorPoint start, IxtadorPoint end)
        {
            return PointUtil.ShortestDistance(point, start, end);
        }
    }

    internal sealed class YSD
    {
        internal static float A(float x0, float y0, float x1, float y1)
        {
            return PointUtil.Distance(x0, y0, x1, y1);
        }
    }

    internal sealed class IMF
    {
        internal static float A(IxtadorPoint referencePoint, IxtadorPoint directionPoint, IxtadorPoint endPoint)
        {
            return PointUtil.ThreePointAngle(referencePoint, directionPoint, endPoint);
        }
    }

    internal sealed class YDE
    {
        internal static float A(IxtadorPoint vector1StartPoint, IxtadorPoint commonPoint, IxtadorPoint vector2EndPoint)
        {
            return MathUtil.CrossProduct(vector1StartPoint, commonPoint, vector2EndPoint);
        }
    }

    internal sealed class AZD
    {
        internal static LineEquation A(IxtadorLine line)
        {
            return new LineEquation(line);
        }
    }

    internal sealed class FZD
    {
        internal static LineEquation A()
        {
            return new LineEquation();
        }
    }

    internal sealed class YJF
    {
        internal static LineEquation A(IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            return new LineEquation(startPoint, endPoint);
        }
    }

    internal sealed class LIF
    {
        internal static LineEquation A(IxtadorPoint startPoint, IxtadorPoint endPoint, float offset)
        {
            return LineEquation.FindParallelLineEquation(startPoint, endPoint, offset);
        }
    }

    internal sealed class DZD
    {
        internal static LineEquation A(IxtadorLine line, IxtadorPoint point)
        {
            return LineEquation.FindPerpendicularLineEquation(line, point);
        }
    }

    internal sealed class IZD
    {
        internal static LineEquation A(IxtadorPoint startPoint, IxtadorPoint endPoint, IxtadorPoint point)
        {
            return LineEquation.FindPerpendicularLineEquation(startPoint, endPoint, point);
        }
    }

    internal sealed class VNF
    {
        internal static LineEquation A(LineEquation equation, IxtadorPoint point)
        {
            return equation.FindPerpendicularLineEquation(point);
        }
    }

    internal sealed class WYD
    {
        internal static LineEquation[] A(IxtadorLine line1, IxtadorLine line2)
        {
            return LineEquation.CreateBisector(line1, line2);
        }
    }

    internal sealed class EZD
    {
        internal static IxtadorPoint A(LineEquation equation, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            return equation.Intersection(startPoint, endPoint);
        }
    }

    internal sealed class CZD
    {
        internal static IxtadorPoint A(LineEquation equation, LineEquation other)
        {
            return equation.Intersection(other);
        }
    }

    internal sealed class HMF
    {
        internal static IxtadorPoint A(IxtadorLine line1, IxtadorLine line2)
        {
            return LineEquation.Intersection(line1, line2);
        }
    }

    internal sealed class GZD
    {
        internal static double A(IxtadorLine line, IxtadorPoint point)
        {
            return LineEquation.SubstitutePoint(line, point);
        }
    }

    internal sealed class BZD
    {
        internal static double A(LineEquation equation, IxtadorPoint point)
        {
            return equation.SubstitutePoint(point);
        }
    }

    internal sealed class XYD
    {
        internal static double A(LineEquation equation)
        {
            return equation.A;
        }
    }

    internal sealed class ZYD
    {
        internal static double A(LineEquation equation)
        {
            return equation.B;
        }
    }

    internal sealed class YYD
    {
        internal static double A(LineEquation equation)
        {
            return equation.C;
        }
    }

    internal sealed class UJC
    {
        internal static double A(double value)
        {
            return Math.Sqrt(value);
        }
    }

    internal sealed class NRC
    {
        internal static double A(double value)
        {
            return Math.Acos(value);
        }
    }

    internal sealed class WL
    {
        internal static double A(double angle)
        {
            return Math.Sin(angle);
        }
    }

    internal sealed class XL
    {
        internal static double A(double angle)
        {
            return Math.Cos(angle);
        }
    }

    internal sealed class XRC
    {
        internal static double A(double angle)
        {
            return Math.Tan(angle);
        }
    }

    internal sealed class CLC
    {
        internal static double A(double value)
        {
            return Math.Atan(value);
        }
    }

    internal sealed class PJC
    {
        internal static double A(double y, double x)
        {
            return Math.Atan2(y, x);
        }
    }

    internal sealed class JZ
    {
        internal static double A(double value, double power)
        {
            return Math.Pow(value, power);
        }
    }

    internal sealed class TIB
    {
        internal static float A(float value)
        {
            return Math.Abs(value);
        }
    }

    internal sealed class DIB
    {
        internal static double A(double value)
        {
            return Math.Abs(value);
        }
    }

    internal sealed class WIB
    {
        internal static float A(float first, float second)
        {
            return Math.Min(first, second);
        }
    }

    internal sealed class JJB
    {
        internal static int A(int first, int second)
        {
            return Math.Min(first, second);
        }
    }

    internal sealed class VIC
    {
        internal static bool A(float value1, float value2, float tolerance)
        {
            return MathUtil.FloatEq(value1, value2, tolerance);
        }
    }

    internal sealed class XKC
    {
        internal static bool A(float angle1, float angle2, float tolerance)
        {
            return MathUtil.AngleEq(angle1, angle2, tolerance);
        }
    }

    internal sealed class EJC
    {
        internal static float A(float angle)
        {
            return MathUtil.GetAngleInZeroTo2PI(angle);
        }
    }

    internal sealed class JHF
    {
        internal static double A(double angle)
        {
            return MathUtil.GetAngleInZeroTo2PI(angle);
        }
    }

    internal sealed class XLF
    {
        internal static float A(float angle)
        {
            return MathUtil.GetAngleInMinusPIToPlusPI(angle);
        }
    }

    internal sealed class BTD
    {
        internal static bool A(float theta, float startAngle, float sweepAngle)
        {
            return MathUtil.AngleOnOrInsideRange(theta, startAngle, sweepAngle);
        }
    }

    internal sealed class ESD
    {
        internal static bool A(float theta, float startAngle, float sweepAngle)
        {
            return MathUtil.AngleInsideRange(theta, startAngle, sweepAngle);
        }
    }

    internal sealed class OJC
    {
        internal static bool A(float theta, float startAngle, float sweepAngle, float tolerance)
        {
            return MathUtil.AngleOnOrInsideRange(theta, startAngle, sweepAngle, tolerance);
        }
    }

    internal sealed class HKC
    {
        internal static ComplexNumber[] A(float[] coefficients)
        {
            return MathUtil.FindRoot(coefficients);
        }
    }

    internal sealed class XJC
    {
        internal static ComplexNumber[] A(double[] coefficients)
        {
            return MathUtil.FindRoot(coefficients);
        }
    }

    internal sealed class VJC
    {
        internal static double A(ref ComplexNumber number)
        {
            return number.RealNumber;
        }
    }

    internal sealed class WJC
    {
        internal static double A(ref ComplexNumber number)
        {
            return number.ImaginaryNumber;
        }
    }

    internal sealed class LAE
    {
        internal static double A(IxtadorPoint point, float majorAxisLength, float minorAxisLength)
        {
            return EllipseUtil.ParametricAngleOfPointOnEllipticalArc(point, majorAxisLength, minorAxisLength);
        }
    }

    internal sealed class ZSD
    {
        internal static IxtadorPoint A(IxtadorEllipticalArc arc, IxtadorPoint point)
        {
            return EllipseUtil.ClosestProjectedPointOnEllipse(arc, point);
        }
    }
}
