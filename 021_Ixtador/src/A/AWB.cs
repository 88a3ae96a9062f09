/*
 * Five sealed classes, each holding only one static readonly field of its own type.
 */
namespace A
{
    internal sealed class AWB
    {
        protected internal static readonly AWB ayb;
    }

    internal sealed class AWC
    {
        internal static readonly AWC ayc;
    }

    internal sealed class AWD
    {
        internal static readonly AWD ayd;
    }

    internal sealed class AWE
    {
        protected internal static readonly AWE aye;
    }

    internal sealed class AX
    {
        /// <summary>
        /// Neither an initializer nor a static constructor sets this readonly field, so it is null.
        /// </summary>
        protected internal static readonly AX ayf;
    }
}
