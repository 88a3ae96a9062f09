using System;

namespace A
{
    /// <summary>
    /// A request to the rich text box to lay its text out again.
    /// </summary>
    internal sealed class SB : EventArgs
    {
    }
}
