/*
 * Reads length-prefixed strings from a byte table that the static constructor loads once from an
 * embedded resource of the executing assembly through BAL.A. GetString decodes a variable-width
 * length at the given offset, decodes that many bytes as UTF-16 and interns the result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace A
{
    internal class StringTable
    {
        internal static readonly byte[] data;
        static StringTable()
        {
            if (data == null)
            {
                var assembly = Assembly.GetExecutingAssembly();
                var resourceName = Encoding.UTF8.GetString(Convert.FromBase64String(
                    "U2Nhbk1hc3RlckRlc2lnbmVyJA=="));
                Stream stream = assembly.GetManifestResourceStream(resourceName);
                data = BAL.A(0, stream);
            }
        }
        internal static String GetString(Int32 offset)
        {
            Int32 strLen = 0;
            String strVal = default;
            try
            {
                strLen = 0;
                // With the top bit clear, the length fits in one byte from 0 to 127, so 0x05 gives
                // 5.
                if ((data[offset] & 0x80) == 0)
                {
                    strLen = (Int32)data[offset];
                    offset++;
                }
                else if ((data[offset] & 0x40) == 0)
                {
                    // With the leading bits 10, the length is 14 bits across two bytes, so 0x81
                    // 0x02 gives (0x01<<8)|0x02 = 258.
                    strLen = (Int32)(data[offset] & ~0x80) << 8;
                    strLen |= (Int32)data[offset + 1];
                    offset += 2;
                }
                else
                {
                    // With the leading bits 11, the length is 30 bits across four bytes, with the
                    // top two bits masked off.
                    strLen = (Int32)(data[offset] & ~0xc0) << 24;
                    strLen |= (Int32)data[offset + 1] << 16;
                    strLen |= (Int32)data[offset + 2] << 8;
                    strLen |= (Int32)data[offset + 3];
                    offset += 4;
                }

                if (strLen < 1)
                {
                    return String.Empty;
                }

                // UTF8Encoding.Unicode is the UTF-16 little-endian encoding, so strLen counts
                // bytes at two per character.
                strVal = UTF8Encoding.Unicode.GetString(data, offset, strLen);
                return String.Intern(strVal);
            }
            catch (Exception ex)
            {
                // The offset reported here has already moved past the length prefix.
                CBL.B(ex, offset, strLen, strVal);
                throw;
            }
        }
    }
}
