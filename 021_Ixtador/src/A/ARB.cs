/*
 * Five sealed classes, each with static readonly fields of its own type, where ARB declares two of
 * them.
 */
namespace A
{
    internal sealed class ARB
    {
        protected internal static readonly ARB axb;
        /// <summary>
        /// Like axb, this readonly field has no initializer or static constructor to set it, so it
        /// is null.
        /// </summary>
        internal static readonly ARB axc;
    }

    internal sealed class ARC
    {
        protected internal static readonly ARC axd;
    }

    internal sealed class ARD
    {
        internal static readonly ARD axe;
    }

    internal sealed class ARE
    {
        protected internal static readonly ARE axf;
    }

    internal sealed class AS
    {
        internal static readonly AS axg;
    }
}
