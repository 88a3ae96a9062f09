/*
 * Five sealed classes holding one static readonly field of their own type each.
 */
namespace A
{
    internal sealed class AUB
    {
        protected internal static readonly AUB axr;
    }

    internal sealed class AUC
    {
        internal static readonly AUC axs;
    }

    internal sealed class AUD
    {
        internal static readonly AUD axt;
    }

    internal sealed class AUE
    {
        protected internal static readonly AUE axu;
    }

    internal sealed class AV
    {
        /// <summary>
        /// This readonly field has no initializer and AV has no static constructor, so it is null.
        /// </summary>
        internal static readonly AV axv;
    }
}
