/*
 * Five sealed classes with static readonly fields of their own types, where BM declares two and
 * the others one.
 */
namespace A
{
    internal sealed class BLC
    {
        protected internal static readonly BLC bbo;
    }

    internal sealed class BLD
    {
        protected internal static readonly BLD bbp;
    }

    internal sealed class BLE
    {
        protected internal static readonly BLE bbq;
    }

    internal sealed class BLF
    {
        protected internal static readonly BLF bbr;
    }

    internal sealed class BM
    {
        protected internal static readonly BM bbs;
        /// <summary>
        /// Same type as bbs but internal only, and like it, nothing sets it, so it is null.
        /// </summary>
        internal static readonly BM bbt;
    }
}
