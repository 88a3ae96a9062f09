/*
 * Reads and writes the typed argument values that messages carry. Each value on the wire is a
 * one-byte ArgDataType tag followed by its payload: SerializeArgData picks the tag from the
 * runtime type, and DeserializeData uses the tag to choose a reader. Strings are UTF-16 bytes
 * preceded by an int32 byte count, and arrays are preceded by an int32 element count that
 * ReadCount checks. Raw and string bytes are read through ReadByteCount, which stops early if the
 * stream ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EC1000ScriptAssistant
{
    internal static class MessageHelper
    {
        /// <summary>
        /// This writes no null flag, so callers write the flag byte first, as SerializeArgData and
        /// AddStringArg do. For example, "Hi" becomes length 4 followed by 48 00 69 00.
        /// </summary>
        public static void SerializeString(string text, BinaryWriter writer)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text);

            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        public static string DeserializeString(BinaryReader reader)
        {
            // A true flag means null, and nothing else follows it.
            bool isNull = reader.ReadBoolean();

            if (isNull)
            {
                return null;
            }

            var length = reader.ReadInt32();
            var bytes = ReadByteCount(reader, length);

            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// Element counts below zero are rejected before any loop runs.
        /// </summary>
        private static int ReadCount(BinaryReader reader)
        {
            var size = reader.ReadInt32();

            if (size < 0)
            {
                throw new InvalidDataException("Negative length in message");
            }

            return size;
        }

        /// <summary>
        /// Reading in chunks of at most 4096 bytes means a large claimed length only costs memory
        /// as data actually arrives. If the stream ends first, the result is shorter than count.
        /// For example, count 10000 reads 4096, 4096 and 1808 when the stream supplies them, and
        /// count 0 returns an empty array.
        /// </summary>
        private static byte[] ReadByteCount(BinaryReader reader, int count)
        {
            if (count < 0)
            {
                throw new InvalidDataException("Negative length in message");
            }

            using (var buffer = new MemoryStream())
            {
                var chunk = new byte[Math.Min(count, 4096)];
                var remaining = count;

                while (remaining > 0)
                {
                    var read = reader.Read(chunk, 0, Math.Min(remaining, chunk.Length));
                    if (read == 0)
                    {
                        break;
                    }

                    buffer.Write(chunk, 0, read);
                    remaining -= read;
                }

                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Each element carries its own null flag, so the array may hold nulls.
        /// </summary>
        public static string[] DeserializeStringArray(BinaryReader reader)
        {
            var size = ReadCount(reader);

            var arr = new List<string>();

            for (int i = 0; i < size; i++)
            {
                arr.Add(DeserializeString(reader));
            }

            return arr.ToArray();
        }

        public static Int32[] DeserializeIntArray(BinaryReader reader)
        {
            var size = ReadCount(reader);

            var arr = new List<Int32>();
            for (int i = 0; i < size; i++)
            {
                arr.Add(reader.ReadInt32());
            }

            return arr.ToArray();
        }

        public static double[] DeserializeDoubleArray(BinaryReader reader)
        {
            var size = ReadCount(reader);

            var arr = new List<double>();
            for (int i = 0; i < size; i++)
            {
                arr.Add(reader.ReadDouble());
            }

            return arr.ToArray();
        }
        
        /// <summary>
        /// Bytes are read one at a time after the count; this is the same layout SerializeArgData
        /// writes for byte[].
        /// </summary>
        public static byte[] DeserializeByteArray(BinaryReader reader)
        {
            var size = ReadCount(reader);

            var arr = new List<byte>();
            for (int i = 0; i < size; i++)
            {
                arr.Add(reader.ReadByte());
            }

            return arr.ToArray();
        }

        /// <summary>
        /// Returns the bool[] typed as object.
        /// </summary>
        public static object DeserializeBoolArray(BinaryReader reader)
        {
            var size = ReadCount(reader);

            var arr = new List<bool>();
            for (int i = 0; i < size; i++)
            {
                arr.Add(reader.ReadBoolean());
            }

            return arr.ToArray();
        }

        public static object DeserializeData(BinaryReader reader, ArgDataType dataType)
        {
            object result = null;

            // Tags with no case here, such as DBNull, return null and read nothing further.
            switch (dataType)
            {
                case ArgDataType.Boolean:
                    result = reader.ReadBoolean();
                    break;
                case ArgDataType.Int8:
                    result = reader.ReadSByte();
                    break;
                case ArgDataType.UInt8:
                    result = reader.ReadByte();
                    break;
                case ArgDataType.Int16:
                    result = reader.ReadInt16();
                    break;
                case ArgDataType.UInt16:
                    result = reader.ReadUInt16();
                    break;
                case ArgDataType.Int32:
                    result = reader.ReadInt32();
                    break;
                case ArgDataType.UInt32:
                    result = reader.ReadUInt32();
                    break;
                case ArgDataType.Int64:
                    result = reader.ReadInt64();
                    break;
                case ArgDataType.UInt64:
                    result = reader.ReadUInt64();
                    break;
                case ArgDataType.Int128:
                    // The Int128 tag carries a 16-byte System.Decimal, matching SerializeArgData.
                    result = reader.ReadDecimal();
                    break;
                case ArgDataType.Single:
                    result = reader.ReadSingle();
                    break;
                case ArgDataType.Double:
                    result = reader.ReadDouble();
                    break;
                case ArgDataType.String:
                    result = MessageHelper.DeserializeString(reader);
                    break;
                case ArgDataType.StringArray:
                    result = MessageHelper.DeserializeStringArray(reader);
                    break;
                case ArgDataType.IntArray:
                    result = DeserializeIntArray(reader);
                    break;
                case ArgDataType.DoubleArray:
                    result = DeserializeDoubleArray(reader);
                    break;
                case ArgDataType.ByteArray:
                    result = DeserializeByteArray(reader);
                    break;
                case ArgDataType.BoolArray:
                    result = DeserializeBoolArray(reader);
                    break;
                case ArgDataType.Raw:
                    // A Raw payload is an int32 byte count followed by the bytes; a negative count
                    // throws in ReadByteCount.
                    var size = reader.ReadInt32();
                    result = ReadByteCount(reader, size);
                    break;
            }

            return result;
        }

        public static void SerializeArgData(BinaryWriter writer, object data)
        {
            // Dispatch is on the exact full type name, so a type that is not listed, including any
            // enum, writes nothing at all, not even a tag.
            switch (data.GetType().FullName)
            {
                case "System.Boolean":
                    // A boolean goes out as one byte, 1 or 0, which ReadBoolean reads back.
                    byte val = ((bool)data) == true ? (byte) 1 : (byte) 0;
                    writer.Write((byte)ArgDataType.Boolean);
                    writer.Write(val);
                    break;
                case "System.DBNull":
                // These three types are sent as String-tagged text from ToString, so the receiver
                // gets a string rather than the original type; DateTime text follows the current
                // culture.
                case "System.DateTime":
                case "System.Guid":
                    writer.Write((byte)ArgDataType.String);
                    // The false byte is the not-null flag that DeserializeString expects before
                    // the length.
                    writer.Write(false);
                    MessageHelper.SerializeString(data.ToString(), writer);
                    break;
                case "System.Byte":
                    writer.Write((byte)ArgDataType.UInt8);
                    writer.Write((byte)data);
                    break;
                case "System.Byte[]":
                    writer.Write((byte)ArgDataType.ByteArray);
                    var arr = (byte[])data;
                    // An int32 length followed by the raw bytes, which is the layout
                    // DeserializeByteArray reads.
                    writer.Write(arr.Length);
                    writer.Write(arr);
                    break;
                case "System.SByte":
                    writer.Write((byte)ArgDataType.Int8);
                    writer.Write((sbyte)data);
                    break;
                case "System.Int16":
                    writer.Write((byte)ArgDataType.Int16);
                    writer.Write((short)data);
                    break;
                case "System.UInt16":
                    writer.Write((byte)ArgDataType.UInt16);
                    writer.Write((ushort)data);
                    break;
                case "System.Int32":
                    writer.Write((byte)ArgDataType.Int32);
                    writer.Write((int)data);
                    break;
                case "System.UInt32":
                    writer.Write((byte)ArgDataType.UInt32);
                    writer.Write((uint)data);
                    break;
                case "System.Int64":
                    writer.Write((byte)ArgDataType.Int64);
                    writer.Write((long)data);
                    break;
                case "System.Decimal":
                    writer.Write((byte)ArgDataType.Int128);
                    // A decimal goes out under the Int128 tag in its 16-byte decimal form.
                    writer.Write((decimal)data);
                    break;
                case "System.Single":
                    writer.Write((byte)ArgDataType.Single);
                    writer.Write((float)data);
                    break;
                case "System.Double":
                    writer.Write((byte)ArgDataType.Double);
                    writer.Write((double)data);
                    break;
                case "System.String":
                    writer.Write((byte)ArgDataType.String);
                    writer.Write(false);
                    MessageHelper.SerializeString((string)data, writer);
                    break;
            }
        }
    }
}
