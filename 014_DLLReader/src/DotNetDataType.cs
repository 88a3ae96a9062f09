/*
 * Shared set of data types that the conversion helpers map to and from names and CLR types;
 * UnknownType is first, so it is the default value and the fallback for unmatched input.
 */
namespace DLLReader
{
    public enum DotNetDataType
    {
        UnknownType,
        Bool,
        UInt8,
        CharRegular,
        CharDotNet,
        Int16,
        Int32,
        Float,
        Double,
        String,
        Void,
        BoolArray,
        ByteArray,
        CharArrayDotNet,
        ShortArray,
        IntArray,
        FloatArray,
        DoubleArray,
        StringArray,
        IntPtr,
        UInt16,
        UInt32,
        Object,
        Int64,
        Int8,
        UInt64
    }
}
