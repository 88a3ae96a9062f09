using System;
using System.IO;

namespace A
{
    /// <summary>
    /// Stands where this part's packed resources (hidden strings, constants, the embedded assembly)
    /// would be unpacked. It unpacks and decodes nothing: a missing resource gives null, and a
    /// present one is refused.
    /// </summary>
    internal static class YVK
    {
        internal static byte[] A(sbyte kind, Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            throw new NotSupportedException();
        }
    }
}
