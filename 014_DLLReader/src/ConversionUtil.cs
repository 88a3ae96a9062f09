/*
 * Translates between three descriptions of data types: text names, CLR Type objects and
 * DotNetDataType enum values. It also turns arrays into byte arrays. There are two text lookups.
 * One matches enum member names with case. The other matches C-style keywords without case.
 * Lookups fall back to UnknownType, or to Property in GetMemberType, instead of throwing.
 * GetSystemDataType returns null for values it has no case for, so callers must check its result.
 * The serializers write through a BinaryWriter into a MemoryStream. String arrays carry count and
 * byte-length prefixes, and number arrays carry none. The methods share no state.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;

namespace DLLReader
{
    /// <summary>
    /// Every member is static and reads only its arguments, so calls can come in any order.
    /// </summary>
    public static class ConversionUtil
    {
        /// <summary>
        /// Matches the text with case against the DotNetDataType member names, so "Bool" maps but
        /// "bool" gives UnknownType. CharRegular and ShortArray have no branch and also give
        /// UnknownType. So does null, because == with null is false for every literal.
        /// </summary>
        public static DotNetDataType GetDataTypeFromSystemDataType(String type)
        {
            if (type == "Bool")
            {
                return DotNetDataType.Bool;
            }
            else if (type == "UInt8")
            {
                return DotNetDataType.UInt8;
            }
            else if (type == "Int8")
            {
                return DotNetDataType.Int8;
            }
            else if (type == "CharDotNet")
            {
                return DotNetDataType.CharDotNet;
            }
            else if (type == "Int32")
            {
                return DotNetDataType.Int32;
            }
            else if (type == "Float")
            {
                return DotNetDataType.Float;
            }
            else if (type == "Double")
            {
                return DotNetDataType.Double;
            }
            else if (type == "String")
            {
                return DotNetDataType.String;
            }
            else if (type == "ByteArray")
            {
                return DotNetDataType.ByteArray;
            }
            else if (type == "CharArrayDotNet")
            {
                return DotNetDataType.CharArrayDotNet;
            }
            else if (type == "IntArray")
            {
                return DotNetDataType.IntArray;
            }
            else if (type == "FloatArray")
            {
                return DotNetDataType.FloatArray;
            }
            else if (type == "DoubleArray")
            {
                return DotNetDataType.DoubleArray;
            }
            else if (type == "StringArray")
            {
                return DotNetDataType.StringArray;
            }
            else if (type == "Void")
            {
                return DotNetDataType.Void;
            }
            else if (type == "IntPtr")
            {
                return DotNetDataType.IntPtr;
            }
            else if (type == "UInt32")
            {
                return DotNetDataType.UInt32;
            }
            else if (type == "Int16")
            {
                return DotNetDataType.Int16;
            }
            else if (type == "UInt16")
            {
                return DotNetDataType.UInt16;
            }
            else if (type == "Object")
            {
                return DotNetDataType.Object;
            }
            else if (type == "Int64")
            {
                return DotNetDataType.Int64;
            }
            else if (type == "UInt64")
            {
                return DotNetDataType.UInt64;
            }
            else if (type == "BoolArray")
            {
                return DotNetDataType.BoolArray;
            }
            else
            {
                return DotNetDataType.UnknownType;
            }
        }

        /// <summary>
        /// Takes C-style keywords instead, compared ordinally and ignoring case, so "INT" gives
        /// Int32. "char" gives CharRegular, not CharDotNet, and "short" gives Int16. Anything else
        /// ends in UnknownType, including null, which String.Compare orders before every string.
        /// </summary>
        public static DotNetDataType GetDataTypeFromName(string typeName)
        {
            if (String.Compare(typeName, "bool", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.Bool;
            }
            else if (String.Compare(typeName, "char", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.CharRegular;
            }
            else if (String.Compare(typeName, "short", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.Int16;
            }
            else if (String.Compare(typeName, "int", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.Int32;
            }
            else if (String.Compare(typeName, "float", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.Float;
            }
            else if (String.Compare(typeName, "double", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.Double;
            }
            else if (String.Compare(typeName, "void", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DotNetDataType.Void;
            }

            return DotNetDataType.UnknownType;
        }

        /// <summary>
        /// Compares a CLR Type against typeof constants. char gives CharDotNet, never CharRegular.
        /// short[] has no branch, so it gives UnknownType, as does any other unlisted type or null.
        /// Together with GetSystemDataType this round-trips most values. The exceptions:
        /// CharRegular goes to typeof(byte) and comes back as UInt8, and IntPtr and ShortArray go
        /// to null.
        /// </summary>
        public static DotNetDataType GetDataTypeFromSystemDataType(Type type)
        {
            if (type == typeof(bool))
            {
                return DotNetDataType.Bool;
            }
            else if (type == typeof(byte))
            {
                return DotNetDataType.UInt8;
            }
            else if (type == typeof(sbyte))
            {
                return DotNetDataType.Int8;
            }
            else if (type == typeof(char))
            {
                return DotNetDataType.CharDotNet;
            }
            else if (type == typeof(int))
            {
                return DotNetDataType.Int32;
            }
            else if (type == typeof(float))
            {
                return DotNetDataType.Float;
            }
            else if (type == typeof(double))
            {
                return DotNetDataType.Double;
            }
            else if (type == typeof(string))
            {
                return DotNetDataType.String;
            }
            else if (type == typeof(byte[]))
            {
                return DotNetDataType.ByteArray;
            }
            else if (type == typeof(char[]))
            {
                return DotNetDataType.CharArrayDotNet;
            }
            else if (type == typeof(int[]))
            {
                return DotNetDataType.IntArray;
            }
            else if (type == typeof(float[]))
            {
                return DotNetDataType.FloatArray;
            }
            else if (type == typeof(double[]))
            {
                return DotNetDataType.DoubleArray;
            }
            else if (type == typeof(string[]))
            {
                return DotNetDataType.StringArray;
            }
            else if (type == typeof(bool[]))
            {
                return DotNetDataType.BoolArray;
            }
            else if (type == typeof(void))
            {
                return DotNetDataType.Void;
            }
            else if (type == typeof(IntPtr))
            {
                return DotNetDataType.IntPtr;
            }
            else if (type == typeof(uint))
            {
                return DotNetDataType.UInt32;
            }
            else if (type == typeof(ushort))
            {
                return DotNetDataType.UInt16;
            }
            else if (type == typeof(short))
            {
                return DotNetDataType.Int16;
            }
            else if (type == typeof(Int64))
            {
                return DotNetDataType.Int64;
            }
            else if (type == typeof(ulong))
            {
                return DotNetDataType.UInt64;
            }
            else if (type == typeof(object))
            {
                return DotNetDataType.Object;
            }
            else
            {
                return DotNetDataType.UnknownType;
            }
        }

        /// <summary>
        /// Builds one entry per input, in the same order, so index i of the result describes
        /// dataTypesList[i]. An enum value with no case in GetSystemDataType leaves a null entry
        /// instead of being skipped, which keeps the indexes aligned. A null collection throws when
        /// Count is read.
        /// </summary>
        public static Type[] ConvertToSystemDataTypes(Collection<DotNetDataType> dataTypesList)
        {
            Type[] arr = new Type[dataTypesList.Count];
            for (int i = 0; i < dataTypesList.Count; i++)
            {
                Type type = GetSystemDataType(dataTypesList[i]);
                arr[i] = type;
            }
            return arr;
        }

        /// <summary>
        /// Covers every enum value except UnknownType, IntPtr and ShortArray, which fall to default
        /// and give null. CharRegular maps to byte, the same type as UInt8, while CharDotNet maps
        /// to the two-byte System.Char.
        /// </summary>
        public static Type GetSystemDataType(DotNetDataType dataType)
        {
            switch (dataType)
            {
                case DotNetDataType.Bool:
                    return typeof(bool);
                case DotNetDataType.UInt8:
                    return typeof(byte);
                case DotNetDataType.Int8:
                    return typeof(sbyte);
                case DotNetDataType.CharRegular:
                    return typeof(byte);
                case DotNetDataType.CharDotNet:
                    return typeof(char);
                case DotNetDataType.Int16:
                    return typeof(Int16);
                case DotNetDataType.Int32:
                    return typeof(int);
                case DotNetDataType.Int64:
                    return typeof(Int64);
                case DotNetDataType.UInt64:
                    return typeof(UInt64);
                case DotNetDataType.Float:
                    return typeof(float);
                case DotNetDataType.Double:
                    return typeof(double);
                case DotNetDataType.String:
                    return typeof(string);
                case DotNetDataType.Object:
                    return typeof(Object);
                case DotNetDataType.UInt32:
                    return typeof(UInt32);
                case DotNetDataType.UInt16:
                    return typeof(UInt16);
                case DotNetDataType.ByteArray:
                    return typeof(byte[]);
                case DotNetDataType.CharArrayDotNet:
                    return typeof(char[]);
                case DotNetDataType.IntArray:
                    return typeof(int[]);
                case DotNetDataType.FloatArray:
                    return typeof(float[]);
                case DotNetDataType.DoubleArray:
                    return typeof(double[]);
                case DotNetDataType.StringArray:
                    return typeof(string[]);
                case DotNetDataType.BoolArray:
                    return typeof(bool[]);
                case DotNetDataType.Void:
                    return typeof(void);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes each int as four little-endian bytes with no count prefix, so {1, 2} becomes the
        /// 8 bytes 01 00 00 00 02 00 00 00, and a reader must already know the element count. An
        /// empty array gives an empty result, and null throws at array.Length.
        /// </summary>
        public static byte[] SerializeToByteArray(int[] array)
        {
            using (var mStream = new MemoryStream())
            using (var writer = new BinaryWriter(mStream))
            {
                int len = array.Length;
                for (int i = 0; i < len; i++)
                {
                    writer.Write(array[i]);
                }
                return mStream.ToArray();
            }
        }

        /// <summary>
        /// Uses the same layout with eight bytes per element, each double in BinaryWriter's
        /// little-endian IEEE 754 form. {1.0, 2.5} gives 16 bytes, again with no count prefix.
        /// </summary>
        public static byte[] SerializeToByteArray(double[] array)
        {
            using (var mStream = new MemoryStream())
            using (var writer = new BinaryWriter(mStream))
            {
                int len = array.Length;
                for (int i = 0; i < len; i++)
                {
                    writer.Write(array[i]);
                }
                return mStream.ToArray();
            }
        }

        /// <summary>
        /// Unlike the number overloads, the result carries its own sizes: a four-byte element
        /// count, then each string's byte length and bytes, as SerializeStringArray writes them.
        /// </summary>
        public static byte[] SerializeToByteArray(string[] array)
        {
            using (var mStream = new MemoryStream())
            using (var writer = new BinaryWriter(mStream))
            {
                SerializeStringArray(writer, array);
                return mStream.ToArray();
            }
        }

        /// <summary>
        /// Writes a four-byte little-endian length that counts bytes, not characters, then the
        /// UTF-16LE bytes from Encoding.Unicode with no byte order mark. For "ab" that is 04 00 00
        /// 00 then 61 00 62 00, eight bytes in all. BinaryWriter.Write(string) uses UTF-8 and a
        /// variable-length prefix instead, so a reader must use ReadInt32 then ReadBytes, not
        /// ReadString. Null text makes GetBytes throw ArgumentNullException, and an empty string
        /// writes only a zero length.
        /// </summary>
        public static void SerializeString(string text, BinaryWriter writer)
        {
            byte[] subData = Encoding.Unicode.GetBytes(text);
            writer.Write(subData.Length);
            writer.Write(subData);
        }

        /// <summary>
        /// Writes the element count, then each string through SerializeString, so {"ab"} takes 4 +
        /// 4 + 4 = 12 bytes. The writer is neither flushed nor disposed here; the caller owns it
        /// and its stream. A null element throws partway through, after the count and the earlier
        /// strings are already written.
        /// </summary>
        public static void SerializeStringArray(BinaryWriter writer, String[] value)
        {
            int count = value.Length;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                SerializeString(value[i], writer);
            }
        }

        /// <summary>
        /// Covers fewer types than GetDataTypeFromSystemDataType(Type): char, IntPtr and every
        /// array type have no branch here. So typeof(char) gives UnknownType here but CharDotNet
        /// there, and typeof(int[]) gives UnknownType here but IntArray there.
        /// </summary>
        public static DotNetDataType TypeConvert(Type type)
        {
            if (type == typeof(string))
            {
                return DotNetDataType.String;
            }
            else if (type == typeof(int))
            {
                return DotNetDataType.Int32;
            }
            else if (type == typeof(Int16))
            {
                return DotNetDataType.Int16;
            }
            else if (type == typeof(bool))
            {
                return DotNetDataType.Bool;
            }
            else if (type == typeof(byte))
            {
                return DotNetDataType.UInt8;
            }
            else if (type == typeof(sbyte))
            {
                return DotNetDataType.Int8;
            }
            else if (type == typeof(float))
            {
                return DotNetDataType.Float;
            }
            else if (type == typeof(double))
            {
                return DotNetDataType.Double;
            }
            else if (type == typeof(ushort))
            {
                return DotNetDataType.UInt16;
            }
            else if (type == typeof(void))
            {
                return DotNetDataType.Void;
            }
            else if (type == typeof(uint))
            {
                return DotNetDataType.UInt32;
            }
            else if (type == typeof(object))
            {
                return DotNetDataType.Object;
            }
            else if (type == typeof(Int64))
            {
                return DotNetDataType.Int64;
            }
            else if (type == typeof(ulong))
            {
                return DotNetDataType.UInt64;
            }

            return DotNetDataType.UnknownType;
        }

        /// <summary>
        /// Matches exactly and with case. Any other text, including "method", an empty string or
        /// null, falls through to MemberTypes.Property instead of failing, so a misspelling reads
        /// as a property.
        /// </summary>
        public static MemberTypes GetMemberType(string memberType)
        {
            if (memberType == "Method")
            {
                return MemberTypes.Method;
            }
            else if (memberType == "Constructor")
            {
                return MemberTypes.Constructor;
            }
            else
            {
                return MemberTypes.Property;
            }
        }
    }
}
