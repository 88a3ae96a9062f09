/*
 * Five sealed classes, each with only a static readonly field of its own type.
 */
namespace A
{
    internal sealed class ANB
    {
        protected internal static readonly ANB awf;
    }

    internal sealed class ANC
    {
        protected internal static readonly ANC awg;
    }

    internal sealed class AND
    {
        internal static readonly AND awh;
    }

    internal sealed class ANE
    {
        protected internal static readonly ANE awi;
    }

    internal sealed class AO
    {
        /// <summary>
        /// No initializer or static constructor sets this readonly field, so it holds null.
        /// </summary>
        internal static readonly AO awj;
    }
}
