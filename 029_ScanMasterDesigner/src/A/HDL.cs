using System;
using System.Reflection;
using System.Text;

namespace A
{
    /// <summary>
    /// Reads this part's hidden strings by byte offset from the part's own string resource;
    /// without the resource, loading it throws and so does every read.
    /// </summary>
    internal static class HDL
    {
        internal static readonly byte[] data;

        static HDL()
        {
            data = GDL.A(0, Assembly.GetExecutingAssembly().GetManifestResourceStream("ScanMasterDesigner.Framework$"));
        }

        /// <summary>
        /// The string is stored as a length prefix (as ConstantTable.CopyBlock reads it) followed by
        /// that many bytes of UTF-16.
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
