namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset through ConstantTable, which holds the
    /// part's own constant resource.
    /// </summary>
    internal static class ROK
    {
        internal static int A(int offset)
        {
            return ConstantTable.Int32(offset);
        }

        /// <summary>
        /// Fills an array with the hidden constants stored at the offset.
        /// </summary>
        internal static void A(System.Array destination, int offset)
        {
            ConstantTable.ReadArray(destination, offset);
        }

        internal static float esw(int offset)
        {
            return ConstantTable.Single(offset);
        }

        internal static double esx(int offset)
        {
            return ConstantTable.esx(offset);
        }

        /// <summary>
        /// A hidden string, read through QOK.
        /// </summary>
        internal static string fusyto(int offset)
        {
            return QOK.A(offset);
        }

        /// <summary>
        /// The string upper-cased with the invariant culture, as the file extensions it is
        /// compared with are.
        /// </summary>
        internal static string errp(string value)
        {
            return value.ToUpperInvariant();
        }
    }

    /// <summary>
    /// Other short names by which this part's code reads its hidden strings (through QOK) and
    /// constants (through ConstantTable).
    /// </summary>
    internal static class StringDecoder
    {
        internal static string Get(int offset) { return QOK.A(offset); }
    }

    internal static class StringTable
    {
        internal static string Get(int offset) { return QOK.A(offset); }
    }

    internal static class StringPool
    {
        internal static string Get(int offset) { return QOK.A(offset); }
    }

    internal static class EYJ
    {
        internal static string A(int offset) { return QOK.A(offset); }
    }

    internal static class EncodedValues
    {
        internal static int A(int offset) { return ConstantTable.Int32(offset); }

        internal static float esw(int offset) { return ConstantTable.Single(offset); }
    }

    internal static partial class Constants
    {
        internal static int GetInt(int offset) { return ConstantTable.Int32(offset); }
    }

    internal static class ProtectedConstants
    {
        internal static int GetInt32(int offset) { return ConstantTable.Int32(offset); }

        internal static float GetSingle(int offset) { return ConstantTable.Single(offset); }
    }

    internal static class ValueTable
    {
        internal static int Get(int offset) { return ConstantTable.Int32(offset); }

        internal static double GetDouble(int offset) { return ConstantTable.esx(offset); }
    }

    internal static class ConstantPool
    {
        internal static int Get(int offset) { return ConstantTable.Int32(offset); }

        internal static int Int(int offset) { return ConstantTable.Int32(offset); }

        internal static int GetInt(int offset) { return ConstantTable.Int32(offset); }

        internal static float GetFloat(int offset) { return ConstantTable.Single(offset); }

        internal static float Float(int offset) { return ConstantTable.Single(offset); }
    }

    internal partial class FYJ
    {
        /// <summary>
        /// A hidden constant, read through ConstantTable.
        /// </summary>
        internal static int A(int offset) { return ConstantTable.Int32(offset); }

        internal static float egw(int offset) { return ConstantTable.Single(offset); }
    }

    internal static class EncryptedStrings
    {
        internal static string Get(int offset) { return QOK.A(offset); }
    }

    internal static class EncryptedNumbers
    {
        internal static int GetInt(int offset) { return ConstantTable.Int32(offset); }

        internal static float GetFloat(int offset) { return ConstantTable.Single(offset); }

        internal static double GetDouble(int offset) { return ConstantTable.esx(offset); }
    }
}
