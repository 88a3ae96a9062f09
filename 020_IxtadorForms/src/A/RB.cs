using System;

namespace A
{
    /// <summary>
    /// A variable found in the rich text box's text.
    /// </summary>
    internal sealed class RB : EventArgs
    {
    }
}
