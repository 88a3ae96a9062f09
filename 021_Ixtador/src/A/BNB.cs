/*
 * Five sealed classes with static readonly fields of their own types, where BND declares two.
 */
namespace A
{
    internal sealed class BNB
    {
        protected internal static readonly BNB bcb;
    }

    internal sealed class BNC
    {
        internal static readonly BNC bcc;
    }

    internal sealed class BND
    {
        protected internal static readonly BND bcd;
        /// <summary>
        /// Paired with bcd at internal access, and since neither has an initializer, both are null.
        /// </summary>
        internal static readonly BND bce;
    }

    internal sealed class BNE
    {
        protected internal static readonly BNE bcf;
    }

    internal sealed class BO
    {
        internal static readonly BO bcg;
    }
}
