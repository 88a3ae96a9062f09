/*
 * Five sealed classes, each declaring only one static readonly field typed as its own class.
 */
namespace A
{
    internal sealed class AGB
    {
        protected internal static readonly AGB aui;
    }

    internal sealed class AGC
    {
        protected internal static readonly AGC auj;
    }

    internal sealed class AGD
    {
        protected internal static readonly AGD auk;
    }

    internal sealed class AGE
    {
        protected internal static readonly AGE aul;
    }

    internal sealed class AH
    {
        /// <summary>
        /// Lacking an initializer and a static constructor, this readonly field holds null.
        /// </summary>
        internal static readonly AH aun;
    }
}
