using System;
using System.Drawing;

namespace A
{
    /// <summary>
    /// The input language of the rich text box changed: its window (B), input context (A), and
    /// the font (C) and character set (D) the input method should use.
    /// </summary>
    internal sealed class RB : EventArgs
    {
        internal IntPtr A { get; set; }

        internal IntPtr B { get; set; }

        internal Font C { get; set; }

        internal byte D { get; set; }
    }
}
