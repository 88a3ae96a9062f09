using System;
using System.Drawing;

namespace A
{
    /// <summary>
    /// The input language of the rich text box changed: its window, input context, and
    /// the font and character set the input method should use.
    /// </summary>
    internal sealed class ImeLanguageChangedEventArgs : EventArgs
    {
        internal IntPtr Context { get; set; }

        internal IntPtr Window { get; set; }

        internal Font Font { get; set; }

        internal byte CharSet { get; set; }
    }
}
