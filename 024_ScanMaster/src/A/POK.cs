using System;
using System.IO;

namespace A
{
    /// <summary>
    /// The unpacker of this part's packed resources (hidden strings and constants). It unpacks and
    /// decodes nothing: a missing resource gives null, and a present one is refused.
    /// </summary>
    internal static class POK
    {
        internal static byte[] A(int offset, Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            throw new NotSupportedException();
        }
    }
}
