/*
 * Five sealed classes, each holding one static readonly field typed as the class itself.
 */
namespace A
{
    internal sealed class BGB
    {
        protected internal static readonly BGB bah;
    }

    internal sealed class BGC
    {
        protected internal static readonly BGC bai;
    }

    internal sealed class BGD
    {
        protected internal static readonly BGD baj;
    }

    internal sealed class BGE
    {
        protected internal static readonly BGE bak;
    }

    internal sealed class BH
    {
        /// <summary>
        /// BH has no initializer or static constructor for this readonly field, so it is null.
        /// </summary>
        internal static readonly BH bam;
    }
}
