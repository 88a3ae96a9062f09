/*
 * Five sealed classes whose only member is a static readonly field of the class's own type.
 */
namespace A
{
    internal sealed class ASB
    {
        protected internal static readonly ASB axh;
    }

    internal sealed class ASC
    {
        protected internal static readonly ASC axi;
    }

    internal sealed class ASD
    {
        protected internal static readonly ASD axj;
    }

    internal sealed class ASE
    {
        protected internal static readonly ASE axk;
    }

    internal sealed class AT
    {
        /// <summary>
        /// Since AT has no static constructor or initializer, this readonly field stays at null.
        /// </summary>
        protected internal static readonly AT axl;
    }
}
