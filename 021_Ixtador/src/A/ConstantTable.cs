using System;

namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset, from the same resource as ID; with no
    /// data every read throws.
    /// </summary>
    internal class ConstantTable
    {
        internal static int GetInt32(int offset)
        {
            return BitConverter.ToInt32(ID.data, offset);
        }

        internal static float GetSingle(int offset)
        {
            return BitConverter.ToSingle(ID.data, offset);
        }
    }
}
