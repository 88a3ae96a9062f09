using System;
using System.Text;

namespace LorneLor.CommonLib.Extension
{
    /// <summary>
    /// Byte array helpers for the fixed-size text slots and headers of the controller packets.
    /// </summary>
    public static class ArrayEx
    {
        /// <summary>
        /// Without an encoding the slot is scanned as UTF-16, so a Unicode name ends at its aligned
        /// 00 00 pair and ASCII text keeps at most one trailing zero byte.
        /// </summary>
        public static int ValueLength(this byte[] pbArray, int piIndex, int piCount)
        {
            return ValueLength(pbArray, piIndex, piCount, Encoding.Unicode);
        }

        /// <summary>
        /// Number of bytes in pbArray[piIndex .. piIndex + piCount) before the first zero character
        /// of the encoding (one zero byte for ASCII, two for UTF-16), or the whole slot when it holds
        /// none. The slot is cut at the end of the array.
        /// </summary>
        public static int ValueLength(this byte[] pbArray, int piIndex, int piCount, Encoding poEncoding)
        {
            int iCharSize = poEncoding.GetByteCount("\0");
            int iEnd = Math.Min(piIndex + piCount, pbArray.Length);

            for (int i = piIndex; i + iCharSize <= iEnd; i += iCharSize)
            {
                int j = 0;
                while (j < iCharSize && pbArray[i + j] == 0)
                    j++;
                if (j == iCharSize)
                    return i - piIndex;
            }
            return iEnd - piIndex;
        }

        /// <summary>
        /// True when both arrays hold the same bytes.
        /// </summary>
        public static bool CompareTo(this byte[] pbArray, byte[] pbOther)
        {
            return pbArray.Length == pbOther.Length && CompareTo(pbArray, pbOther, pbArray.Length);
        }

        /// <summary>
        /// True when the first piLength bytes of both arrays are equal, e.g. a packet starting with
        /// its protocol header.
        /// </summary>
        public static bool CompareTo(this byte[] pbArray, byte[] pbOther, int piLength)
        {
            if (pbArray.Length < piLength || pbOther.Length < piLength)
                return false;
            for (int i = 0; i < piLength; i++)
            {
                if (pbArray[i] != pbOther[i])
                    return false;
            }
            return true;
        }
    }
}
