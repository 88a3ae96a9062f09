/*
 * Five sealed classes whose sole member is a static readonly field of the class's own type.
 */
namespace A
{
    internal sealed class BAC
    {
        protected internal static readonly BAC ayy;
    }

    internal sealed class BAD
    {
        protected internal static readonly BAD ayz;
    }

    internal sealed class BAE
    {
        /// <summary>
        /// A readonly static can be set only in an initializer or a static constructor, and BAE has
        /// neither, so it is null.
        /// </summary>
        internal static readonly BAE aza;
    }

    internal sealed class BAF
    {
        protected internal static readonly BAF azb;
    }

    internal sealed class BBB
    {
        protected internal static readonly BBB azc;
    }
}
