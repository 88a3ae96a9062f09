using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Text inserted into the rich text box, one character each.
    /// </summary>
    internal sealed class TB : EventArgs
    {
        internal List<char> A { get; set; } = new List<char>();
    }
}
