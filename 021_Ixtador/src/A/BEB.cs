/*
 * Six sealed classes with static readonly fields of their own types, where BED holds two and
 * offers two setters for an offset loop's state.
 */
namespace A
{
    internal sealed class BEB
    {
        internal static readonly BEB azu;
    }

    internal sealed class BEC
    {
        internal static readonly BEC azv;
    }

    internal sealed class BED
    {
        internal static readonly BED azw;
        protected internal static readonly BED azx;

        /// <summary>
        /// Assigns value to loop.LoopState, and a null loop throws NullReferenceException.
        /// </summary>
        internal static void A(OffsetLoop loop, OffsetLoopState value)
        {
            loop.LoopState = value;
        }

        /// <summary>
        /// Has the same body as A and writes LoopState identically, so either method gives the same
        /// result.
        /// </summary>
        internal static void B(OffsetLoop loop, OffsetLoopState value)
        {
            loop.LoopState = value;
        }
    }

    internal sealed class BEE
    {
        internal static readonly BEE azy;
    }

    internal sealed class BEF
    {
        internal static readonly BEF azz;
    }

    internal sealed class BF
    {
        protected internal static readonly BF baa;
    }
}
