/*
 * Five sealed classes with static readonly fields of their own types, where BBC declares two.
 */
namespace A
{
    internal sealed class BBC
    {
        internal static readonly BBC azd;
        /// <summary>
        /// Second field of BBC's own type next to azd, with wider access, and since neither is
        /// initialized, both are null.
        /// </summary>
        protected internal static readonly BBC aze;
    }

    internal sealed class BBD
    {
        protected internal static readonly BBD azf;
    }

    internal sealed class BBE
    {
        internal static readonly BBE azg;
    }

    internal sealed class BBF
    {
        protected internal static readonly BBF azh;
    }

    internal sealed class BCB
    {
        internal static readonly BCB azi;
    }
}
