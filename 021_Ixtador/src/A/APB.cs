/*
 * Five sealed classes with static readonly fields of their own types, where AQ also wraps the
 * tangent function.
 */
namespace A
{
    internal sealed class APB
    {
        internal static readonly APB awp;
    }

    internal sealed class APC
    {
        protected internal static readonly APC awq;
    }

    internal sealed class APD
    {
        protected internal static readonly APD awr;
    }

    internal sealed class APE
    {
        protected internal static readonly APE aws;
    }

    internal sealed class AQ
    {
        internal static readonly AQ awt;

        /// <summary>
        /// Returns Math.Tan(angle) with angle in radians, so A(Math.PI / 4) gives about 1, while
        /// NaN or infinite input yields NaN.
        /// </summary>
        internal static double A(double angle)
        {
            return System.Math.Tan(angle);
        }
    }
}
