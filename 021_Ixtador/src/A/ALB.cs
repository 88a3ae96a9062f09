/*
 * Six sealed classes, each consisting of a single static readonly field typed as the class itself.
 */
namespace A
{
    internal sealed class ALB
    {
        protected internal static readonly ALB avr;
    }

    internal sealed class ALC
    {
        internal static readonly ALC avs;
    }

    internal sealed class ALD
    {
        internal static readonly ALD avt;
    }

    internal sealed class ALE
    {
        protected internal static readonly ALE avu;
    }

    internal sealed class ALF
    {
        protected internal static readonly ALF avv;
    }

    internal sealed class AM
    {
        /// <summary>
        /// A readonly static can be set only in an initializer or a static constructor, and AM has
        /// neither, so this is null.
        /// </summary>
        protected internal static readonly AM avw;
    }
}
