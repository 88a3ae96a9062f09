using System.IO;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Writes and reads the values of the image undo/redo records: flags, numbers and raw byte
    /// blocks whose length the reader is told.
    /// </summary>
    public static class BinaryStreamExtensions
    {
        public static void Serialize(this BinaryWriter writer, bool value)
        {
            writer.Write(value);
        }

        public static void Serialize(this BinaryWriter writer, int value)
        {
            writer.Write(value);
        }

        /// <summary>
        /// Writes the bytes alone, without their count.
        /// </summary>
        public static void SerializeByteArray(this BinaryWriter writer, byte[] data)
        {
            writer.Write(data);
        }

        public static int Deserialize(this BinaryReader reader)
        {
            return reader.ReadInt32();
        }

        public static byte[] DeserializeByteArray(this BinaryReader reader, int count)
        {
            return reader.ReadBytes(count);
        }
    }
}
