/*
 * Six sealed classes with static readonly fields of their own types, where BFD also creates an
 * empty offset-loop list.
 */
namespace A
{
    internal sealed class BFB
    {
        internal static readonly BFB bab;
    }

    internal sealed class BFC
    {
        internal static readonly BFC bac;
    }

    internal sealed class BFD
    {
        internal static readonly BFD bad;

        /// <summary>
        /// Returns a new empty List&lt;OffsetLoop&gt; on each call, so every caller gets its own
        /// list to fill, for example through AFD.A.
        /// </summary>
        internal static System.Collections.Generic.List<OffsetLoop> A()
        {
            return new System.Collections.Generic.List<OffsetLoop>();
        }
    }

    internal sealed class BFE
    {
        protected internal static readonly BFE bae;
    }

    internal sealed class BFF
    {
        protected internal static readonly BFF baf;
    }

    internal sealed class BG
    {
        internal static readonly BG bag;
    }
}
