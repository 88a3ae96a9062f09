using System;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset from the part's own constant resource,
    /// unpacked by POK as QOK's strings are; without the resource every read throws.
    /// </summary>
    internal static class ConstantTable
    {
        internal static readonly byte[] data = POK.A(0, Assembly.GetExecutingAssembly().GetManifestResourceStream("ScanMaster%"));

        internal static int Get(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static int A(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static int Int32(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static float Single(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static float esw(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static double esx(int offset)
        {
            return BitConverter.ToDouble(data, offset);
        }

        /// <summary>
        /// Copies a length-prefixed block into destination (an array of primitives). The prefix
        /// takes 1, 2 or 4 bytes, as the top two bits of its first byte say.
        /// </summary>
        internal static void ReadArray(Array destination, int offset)
        {
            int length;
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = ((data[offset] & 0x3F) << 8) | data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((data[offset] & 0x3F) << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
                offset += 4;
            }
            if (length > 0)
            {
                Buffer.BlockCopy(data, offset, destination, 0, length);
            }
        }
    }
}
