using System;
using System.Globalization;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class TP
    {
        internal static double A(double value)
        {
            return Math.Sqrt(value);
        }
    }

    internal sealed class DK
    {
        internal static double A(double angle)
        {
            return Math.Cos(angle);
        }
    }

    internal sealed class IQ
    {
        internal static double A(double value, double power)
        {
            return Math.Pow(value, power);
        }
    }

    internal sealed class FP
    {
        internal static double A(double y, double x)
        {
            return Math.Atan2(y, x);
        }
    }

    internal sealed class SP
    {
        internal static double A(double value)
        {
            return Math.Abs(value);
        }
    }

    internal sealed class WP
    {
        internal static float A(float value)
        {
            return Math.Abs(value);
        }
    }

    internal sealed class NCD
    {
        internal static double A(double first, double second)
        {
            return Math.Min(first, second);
        }
    }

    internal sealed class OCD
    {
        internal static double A(double first, double second)
        {
            return Math.Max(first, second);
        }
    }

    internal sealed class UP
    {
        internal static double A(double value)
        {
            return Math.Acos(value);
        }
    }

    internal sealed class BW
    {
        internal static double A(double value)
        {
            return Math.Asin(value);
        }
    }

    internal sealed class ON
    {
        internal static int A(ref double value, double other)
        {
            return value.CompareTo(other);
        }
    }

    internal sealed class NN
    {
        internal static int A(ref int value, int other)
        {
            return value.CompareTo(other);
        }
    }

    internal sealed class DH
    {
        internal static string A(ref double value)
        {
            return value.ToString();
        }
    }

    internal sealed class GJD
    {
        internal static string A(ref char value)
        {
            return value.ToString();
        }
    }

    internal sealed class LN
    {
        internal static string A(ref int value, IFormatProvider provider)
        {
            return value.ToString(provider);
        }
    }

    internal sealed class KN
    {
        internal static CultureInfo A()
        {
            return CultureInfo.InvariantCulture;
        }
    }

    internal sealed class QBD
    {
        internal static string A(string first, string second, string third, string fourth)
        {
            return string.Concat(first, second, third, fourth);
        }
    }

    internal sealed class XF
    {
        internal static string A(string first, string second)
        {
            return string.Concat(first, second);
        }
    }

    internal sealed class YU
    {
        internal static char A(string text, int index)
        {
            return text[index];
        }
    }

    internal sealed class ZU
    {
        internal static int A(string text)
        {
            return text.Length;
        }
    }

    internal sealed class GQ
    {
        internal static bool A(float value1, float value2, float tolerance)
        {
            return MathUtil.FloatEq(value1, value2, tolerance);
        }
    }

    internal sealed class JV
    {
        internal static bool A(double value1, double value2, double tolerance)
        {
            return MathUtil.DoubleEq(value1, value2, tolerance);
        }
    }

    internal sealed class CW
    {
        internal static float A(float[] values)
        {
            return MathUtil.Mean(values);
        }
    }

    internal sealed class ZV
    {
        internal static void A(ref ComplexNumber number, double value)
        {
            number.ImaginaryNumber = value;
        }
    }
}
