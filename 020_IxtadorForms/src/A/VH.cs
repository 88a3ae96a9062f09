using System;
using System.IO;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Reads this part's hidden strings by byte offset from the part's own embedded resource;
    /// without the resource, data stays null and every read throws, and a present one is refused.
    /// </summary>
    internal static class VH
    {
        internal static readonly byte[] data;

        static VH()
        {
            // This is null when no resource has that name.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ixtador.Forms%");
            if (stream != null)
            {
                throw new NotSupportedException();
            }
        }

        internal static string A(int offset)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            throw new NotSupportedException();
        }
    }
}
