/*
 * Byte-sized tags naming the type of a value, covering scalars, strings, arrays, raw data and
 * database null.
 */
namespace EC1000ScriptAssistant
{
    ///
    /// ArgDataTypes/ Union tags
    ///

    public enum ArgDataType : byte
    {
        Boolean = 0x00,
        Int8 = 0x01,
        UInt8 = 0x02,
        Int16 = 0x03,
        UInt16 = 0x04,
        Int32 = 0x05,
        UInt32 = 0x06,
        Int64 = 0x07,
        Int128 = 0x08,
        Single = 0x09,
        Double = 0x0A,
        String = 0x0B,
        StringArray = 0x0C,
        Raw = 0x0D,
        IntArray = 0x0E,
        DoubleArray = 0x0F,
        ByteArray = 0x10,
        BoolArray = 0x11,
        /// <summary>
        /// UInt64 comes after BoolArray rather than next to Int64, so the tag values are not
        /// grouped by kind.
        /// </summary>
        UInt64 = 0x12,
        DBNull = 0x13
    }
}
