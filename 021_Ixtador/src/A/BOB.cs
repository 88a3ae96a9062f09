/*
 * Five sealed classes with static readonly fields of their own types, where BOD carries two.
 */
namespace A
{
    internal sealed class BOB
    {
        internal static readonly BOB bch;
    }

    internal sealed class BOC
    {
        protected internal static readonly BOC bci;
    }

    internal sealed class BOD
    {
        internal static readonly BOD bcj;
        /// <summary>
        /// Same type as bcj with protected internal access, and with no initializer it holds null.
        /// </summary>
        protected internal static readonly BOD bck;
    }

    internal sealed class BOE
    {
        protected internal static readonly BOE bcl;
    }

    internal sealed class BP
    {
        internal static readonly BP bcm;
    }
}
