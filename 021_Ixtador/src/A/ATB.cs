/*
 * Five sealed classes, each declaring just one static readonly field typed as itself.
 */
namespace A
{
    internal sealed class ATB
    {
        protected internal static readonly ATB axm;
    }

    internal sealed class ATC
    {
        protected internal static readonly ATC axn;
    }

    internal sealed class ATD
    {
        protected internal static readonly ATD axo;
    }

    internal sealed class ATE
    {
        /// <summary>
        /// Nothing in the class can assign this readonly field, so reads return null.
        /// </summary>
        internal static readonly ATE axp;
    }

    internal sealed class AU
    {
        protected internal static readonly AU axq;
    }
}
