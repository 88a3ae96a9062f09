/*
 * Five sealed classes whose only member is a static readonly field of their own type.
 */
namespace A
{
    internal sealed class BHB
    {
        /// <summary>
        /// As a readonly static with no initializer or static constructor, this field keeps its
        /// null default.
        /// </summary>
        internal static readonly BHB ban;
    }

    internal sealed class BHC
    {
        protected internal static readonly BHC bao;
    }

    internal sealed class BHD
    {
        protected internal static readonly BHD bap;
    }

    internal sealed class BHE
    {
        protected internal static readonly BHE baq;
    }

    internal sealed class BHF
    {
        protected internal static readonly BHF bar;
    }
}
