/*
 * Five sealed classes, each with only a static readonly field typed as the class.
 */
namespace A
{
    internal sealed class AZB
    {
        protected internal static readonly AZB ayt;
    }

    internal sealed class AZC
    {
        internal static readonly AZC ayu;
    }

    internal sealed class AZD
    {
        internal static readonly AZD ayv;
    }

    internal sealed class AZE
    {
        protected internal static readonly AZE ayw;
    }

    internal sealed class BAB
    {
        /// <summary>
        /// With no initializer or static constructor in BAB, this readonly field stays null.
        /// </summary>
        internal static readonly BAB ayx;
    }
}
