/*
 * Five sealed classes, each with one static readonly field of its own type and no other members.
 */
namespace A
{
    internal sealed class ABD
    {
        protected internal static readonly ABD ati;
    }

    internal sealed class ABE
    {
        /// <summary>
        /// With no initializer or static constructor, this field keeps its default null.
        /// </summary>
        internal static readonly ABE atj;
    }

    internal sealed class ABF
    {
        protected internal static readonly ABF atk;
    }

    internal sealed class ACB
    {
        internal static readonly ACB atl;
    }

    internal sealed class ACC
    {
        protected internal static readonly ACC atm;
    }
}
