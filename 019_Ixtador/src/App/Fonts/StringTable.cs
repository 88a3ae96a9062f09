namespace App.Fonts
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Reads this part's hidden strings by byte offset from the part's own embedded resource;
    /// without the resource, the data stays null and every read throws.
    /// </summary>
    internal class StringTable
    {
        internal static readonly byte[] stringData;

        static StringTable()
        {
            if (stringData is null)
            {
                var str = "SXh0YWRvci5Db252ZXJzaW9uJA==";
                var bytes = Convert.FromBase64String(str);
                str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                var manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
                stringData = B(manifestResourceStream);
            }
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

        internal static string A(int offset)
        {
            var length = default(int);
            var value = default(string);
            length = 0;
            // The top bits of the first byte pick the prefix size: 0x clear means one byte
            // (0–127), 10 means two bytes with 14 bits, and 11 means four bytes with 30 bits.
            // With no data the first read throws.
            if ((stringData[offset] & 0x80) == 0)
            {
                length = stringData[offset];
                offset++;
            }
            else if ((stringData[offset] & 0x40) == 0)
            {
                length = (stringData[offset] & ~0x80) << 8;
                length |= stringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (stringData[offset] & ~0xC0) << 24;
                length |= stringData[offset + 1] << 16;
                length |= stringData[offset + 2] << 8;
                length |= stringData[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters; UTF-16 takes two bytes per character.
            value = Encoding.Unicode.GetString(stringData, offset, length);
            return string.Intern(value);
        }

        internal static string Get(int offset)
        {
            return A(offset);
        }

        internal static string GetString(int offset)
        {
            return A(offset);
        }
    }
}
