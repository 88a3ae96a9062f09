/*
 * Five sealed classes with static readonly fields of their own types, where AQC and AR each
 * declare two.
 */
namespace A
{
    internal sealed class AQB
    {
        protected internal static readonly AQB awu;
    }

    internal sealed class AQC
    {
        internal static readonly AQC awv;
        /// <summary>
        /// Paired with awv under a different access level, and since neither has an initializer,
        /// both read null.
        /// </summary>
        protected internal static readonly AQC aww;
    }

    internal sealed class AQD
    {
        internal static readonly AQD awx;
    }

    internal sealed class AQE
    {
        protected internal static readonly AQE awy;
    }

    internal sealed class AR
    {
        protected internal static readonly AR awz;
        internal static readonly AR axa;
    }
}
