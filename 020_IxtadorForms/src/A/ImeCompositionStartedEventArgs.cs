using System;
using System.Drawing;

namespace A
{
    /// <summary>
    /// An input method composition starts in the rich text box: its input context and the
    /// size of the composed text.
    /// </summary>
    internal sealed class ImeCompositionStartedEventArgs : EventArgs
    {
        internal IntPtr Context { get; set; }

        internal Size Size { get; set; }
    }
}
