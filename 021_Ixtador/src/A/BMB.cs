/*
 * Five sealed classes, each declaring one static readonly field typed as the class.
 */
namespace A
{
    internal sealed class BMB
    {
        protected internal static readonly BMB bbu;
    }

    internal sealed class BMC
    {
        protected internal static readonly BMC bbv;
    }

    internal sealed class BMD
    {
        internal static readonly BMD bbw;
    }

    internal sealed class BME
    {
        protected internal static readonly BME bbx;
    }

    internal sealed class BMF
    {
        /// <summary>
        /// With no initializer or static constructor, this readonly field keeps its null default.
        /// </summary>
        internal static readonly BMF bby;
    }
}
