/*
 * Five sealed classes with static readonly fields of their own types, where BK also wraps the sine
 * function.
 */
namespace A
{
    internal sealed class BJE
    {
        protected internal static readonly BJE bbe;
    }

    internal sealed class BJF
    {
        protected internal static readonly BJF bbf;
    }

    internal sealed class BK
    {
        internal static readonly BK bbg;

        /// <summary>
        /// Returns Math.Sin(angle) with angle in radians, so A(Math.PI / 2) gives 1, while NaN or
        /// infinite input gives NaN.
        /// </summary>
        internal static double A(double angle)
        {
            return System.Math.Sin(angle);
        }
    }

    internal sealed class BKB
    {
        internal static readonly BKB bbh;
    }

    internal sealed class BKC
    {
        protected internal static readonly BKC bbi;
    }
}
