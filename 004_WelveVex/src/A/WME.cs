using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace A
{
    /// <summary>
    /// Reads this part's hidden strings by byte offset from the part's own string resource;
    /// without the resource, data stays null and every read throws.
    /// </summary>
    internal static class WME
    {
        internal static readonly byte[] data;

        static WME()
        {
            data = A((sbyte)0, Assembly.GetExecutingAssembly().GetManifestResourceStream("WelveVex.Extension.SMAPI$"));
        }

        /// <summary>
        /// Unpacks and decodes nothing: a missing resource gives null, and a present one is refused.
        /// </summary>
        internal static byte[] A(sbyte flags, Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// The string is stored as a length prefix (one, two or four bytes, chosen by the top bits
        /// of the first byte) followed by that many bytes of UTF-16.
        /// </summary>
        internal static string A(int offset)
        {
            int length;
            if ((data[offset] & 128) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 64) == 0)
            {
                length = ((data[offset] & 127) << 8) | data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((data[offset] & 63) << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
                offset += 4;
            }
            return length < 1 ? string.Empty : string.Intern(Encoding.Unicode.GetString(data, offset, length));
        }
    }
}
