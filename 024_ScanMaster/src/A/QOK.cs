/*
 * Holds a byte table loaded once from an embedded manifest resource and reads length-prefixed
 * UTF-16 strings out of it by byte offset. The static constructor fills the table before A can
 * run. A decodes a variable-width length prefix, then that many bytes of string data.
 */
namespace A
{
    using System;
    using System.Reflection;
    using System.Text;

    internal class QOK
    {
        internal static readonly byte[] stringData;

        static QOK()
        {
            if (stringData is null)
            {
                var str = "U2Nhbk1hc3RlciQ=";
                var bytes = Convert.FromBase64String(str);
                str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                var manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
                stringData = POK.A(0, manifestResourceStream);
            }
        }

        internal static string A(int offset)
        {
            var length = default(int);
            var value = default(string);
            try
            {
                length = 0;
                // High bit clear means the single byte is the length, 0 to 127; for example, 0x0A
                // gives 10 bytes, which is five UTF-16 characters.
                if ((stringData[offset] & 0x80) == 0)
                {
                    length = stringData[offset];
                    offset++;
                }
                else if ((stringData[offset] & 0x40) == 0)
                {
                    // Top bits 10 mean the low six bits and the next byte form a 14-bit length;
                    // for example, 0x81 0x00 gives 256.
                    length = (stringData[offset] & ~0x80) << 8;
                    length |= stringData[offset + 1];
                    offset += 2;
                }
                else
                {
                    // Top bits 11 mean the low six bits and three more bytes form a 30-bit length.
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
                value = Encoding.Unicode.GetString(stringData, offset, length);
                // Interning makes repeated reads that produce equal text return one shared string
                // instance.
                return string.Intern(value);
            }
            catch (Exception ex)
            {
                QPK.B(ex, offset, length, value);
                throw;
            }
        }
    }
}
