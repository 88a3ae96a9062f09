namespace A
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Reader of this part's hidden strings: they sit in this assembly's embedded resource "BJJ";
    /// without it the first read throws.
    /// </summary>
    internal class BJJ
    {
        internal static readonly byte[] stringData;

        static BJJ()
        {
            Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BJJ");
            stringData = new BinaryReader(manifestResourceStream).ReadBytes((int)manifestResourceStream.Length);
        }

        internal static string A(int offset)
        {
            int length;
            // The top bits of the first byte pick the length prefix: one, two or four bytes.
            if ((stringData[offset] & 0x80) == 0)
            {
                length = stringData[offset];
                offset++;
            }
            else if ((stringData[offset] & 0x40) == 0)
            {
                length = ((stringData[offset] & ~0x80) << 8) | stringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((stringData[offset] & ~0xC0) << 24) | (stringData[offset + 1] << 16) | (stringData[offset + 2] << 8) | stringData[offset + 3];
                offset += 4;
            }
            return length < 1 ? string.Empty : string.Intern(Encoding.Unicode.GetString(stringData, offset, length));
        }
    }
}
