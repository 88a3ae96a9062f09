using System;
using System.Drawing;

namespace A
{
    /// <summary>
    /// An input method composition starts in the rich text box: its input context (A) and the
    /// size of the composed text (B).
    /// </summary>
    internal sealed class SB : EventArgs
    {
        internal IntPtr A { get; set; }

        internal Size B { get; set; }
    }
}
