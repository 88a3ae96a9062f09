/*
 * Seven sealed classes, each holding only a static readonly field of its own type, with no
 * constructors or methods.
 */
namespace A
{
    internal sealed class AAB
    {
        internal static readonly AAB atb;
    }

    internal sealed class AAC
    {
        protected internal static readonly AAC atc;
    }

    internal sealed class AAD
    {
        /// <summary>
        /// Readonly statics can be set only by an initializer or a static constructor, and this
        /// class has neither, so this field stays null.
        /// </summary>
        protected internal static readonly AAD atd;
    }

    internal sealed class AAE
    {
        protected internal static readonly AAE ate;
    }

    internal sealed class AAF
    {
        internal static readonly AAF atf;
    }

    internal sealed class DRAVEVIO
    {
        protected internal static readonly DRAVEVIO atg;
    }

    internal sealed class ABC
    {
        protected internal static readonly ABC ath;
    }
}
