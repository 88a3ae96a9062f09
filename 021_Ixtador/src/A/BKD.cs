/*
 * Five sealed classes, each with a single static readonly field of its own type.
 */
namespace A
{
    internal sealed class BKD
    {
        internal static readonly BKD bbj;
    }

    internal sealed class BKE
    {
        protected internal static readonly BKE bbk;
    }

    internal sealed class BKF
    {
        protected internal static readonly BKF bbl;
    }

    internal sealed class BL
    {
        /// <summary>
        /// BL has neither an initializer nor a static constructor, so this readonly field holds
        /// null.
        /// </summary>
        protected internal static readonly BL bbm;
    }

    internal sealed class BLB
    {
        protected internal static readonly BLB bbn;
    }
}
