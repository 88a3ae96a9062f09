/*
 * BPB declares only a static readonly field of its own type.
 */
namespace A
{
    internal sealed class BPB
    {
        internal static readonly BPB bcn;
    }
}
