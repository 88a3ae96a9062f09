/*
 * BN holds two static readonly fields of its own type and no other members.
 */
namespace A
{
    internal sealed class BN
    {
        protected internal static readonly BN bbz;
        internal static readonly BN bca;
    }
}
