using System;
using System.IO;

namespace A
{
    /// <summary>
    /// Stands where this part's packed resources (hidden strings and constants) would be unpacked.
    /// It unpacks and decodes nothing: a missing resource gives null, and a present one is refused.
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
