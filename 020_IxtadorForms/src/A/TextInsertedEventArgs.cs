using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Text inserted into the rich text box, one character each.
    /// </summary>
    internal sealed class TextInsertedEventArgs : EventArgs
    {
        internal List<char> Characters { get; set; } = new List<char>();
    }
}
