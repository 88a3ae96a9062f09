using System;
using System.IO;

namespace A
{
    /// <summary>
    /// The unpacker of this part's packed resources (hidden strings, constants, the embedded
    /// assembly). It unpacks and decodes nothing: a missing resource gives null, and a present one
    /// is refused.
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
