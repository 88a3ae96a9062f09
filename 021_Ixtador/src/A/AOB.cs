/*
 * Five sealed classes, each holding one static readonly field of its own class type.
 */
namespace A
{
    internal sealed class AOB
    {
        /// <summary>
        /// Without an initializer or static constructor, this readonly field keeps its null
        /// default.
        /// </summary>
        internal static readonly AOB awk;
    }

    internal sealed class AOC
    {
        protected internal static readonly AOC awl;
    }

    internal sealed class AOD
    {
        protected internal static readonly AOD awm;
    }

    internal sealed class AOE
    {
        protected internal static readonly AOE awn;
    }

    internal sealed class AP
    {
        internal static readonly AP awo;
    }
}
