/*
 * Five sealed classes with static readonly fields of their own types, where AHC declares two such
 * fields.
 */
namespace A
{
    internal sealed class AHB
    {
        internal static readonly AHB auo;
    }

    internal sealed class AHC
    {
        protected internal static readonly AHC aup;
        /// <summary>
        /// Second field of the same type as aup, and like it, it has no initializer and stays null.
        /// </summary>
        internal static readonly AHC auq;
    }

    internal sealed class AHD
    {
        protected internal static readonly AHD aur;
    }

    internal sealed class AHE
    {
        protected internal static readonly AHE aus;
    }

    internal sealed class AI
    {
        protected internal static readonly AI auu;
    }
}
