using System;
using System.IO;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset from the part's own embedded resource;
    /// without the resource, data stays null and every read throws.
    /// </summary>
    internal class ID
    {
        internal static readonly byte[] data;

        static ID()
        {
            if (data != null)
            {
                return;
            }
            // This is null when no resource has that name.
            Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ixtador.Framework%");
            data = ID.B(manifestResourceStream);
        }

        /// <summary>
        /// Unpacks and decodes nothing: a missing resource gives null, and a present one is refused.
        /// </summary>
        private static byte[] B(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            throw new NotSupportedException();
        }

        internal static int A(int offset)
        {
            // The offset is in bytes. With no data the read throws.
            return BitConverter.ToInt32(data, offset);
        }

        internal static float goc(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static double god(int offset)
        {
            return BitConverter.ToDouble(data, offset);
        }
    }
}
