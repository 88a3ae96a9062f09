/*
 * Five sealed classes with static readonly fields of their own types, where AY carries two and the
 * others one.
 */
namespace A
{
    internal sealed class AXB
    {
        internal static readonly AXB ayg;
    }

    internal sealed class AXC
    {
        protected internal static readonly AXC ayh;
    }

    internal sealed class AXD
    {
        protected internal static readonly AXD ayi;
    }

    internal sealed class AXE
    {
        protected internal static readonly AXE ayj;
    }

    internal sealed class AY
    {
        protected internal static readonly AY ayk;
        /// <summary>
        /// Same type as ayk and differing only in access, and since both lack initializers, both
        /// hold null.
        /// </summary>
        internal static readonly AY ayl;
    }
}
