using System;
using System.IO;

namespace A
{
    /// <summary>
    /// The unpacker of this part's packed resources (hidden strings, constants, embedded
    /// assemblies). It unpacks and decodes nothing: a missing resource and a present one are both
    /// refused, so a reader over it stops at its first use.
    /// </summary>
    internal static class GDL
    {
        internal static byte[] A(int offset, Stream stream)
        {
            if (stream == null)
            {
                throw new System.Resources.MissingManifestResourceException();
            }
            throw new NotSupportedException();
        }
    }
}
