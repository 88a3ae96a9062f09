/*
 * Five sealed classes, each declaring only a static readonly field whose type is the class itself.
 */
namespace A
{
    internal sealed class ACD
    {
        protected internal static readonly ACD atn;
    }

    internal sealed class ACE
    {
        protected internal static readonly ACE ato;
    }

    internal sealed class ACF
    {
        protected internal static readonly ACF atp;
    }

    internal sealed class ADB
    {
        /// <summary>
        /// Nothing can assign this readonly field because the class has no static constructor, so
        /// it reads null.
        /// </summary>
        internal static readonly ADB atq;
    }

    internal sealed class ADC
    {
        protected internal static readonly ADC atr;
    }
}
