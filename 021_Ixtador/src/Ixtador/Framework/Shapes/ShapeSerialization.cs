using System.IO;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Writes and reads a single shape on its own, as the undo/redo commands store it: the shape
    /// type first, then the shape's data in the version documents are written in.
    /// </summary>
    public static class ShapeSerialization
    {
        public static void WriteShapeType(BinaryWriter writer, int shapeType)
        {
            writer.Write(shapeType);
        }

        public static int ReadShapeType(BinaryReader reader)
        {
            return reader.ReadInt32();
        }

        /// <summary>
        /// The serialize version handed to the shape's Serialize and Deserialize.
        /// </summary>
        public static float GetSerializationData()
        {
            return FileHeader.Version;
        }

        public static void FlushStream(BinaryWriter writer)
        {
            writer.Flush();
        }

        public static void CloseStream(BinaryWriter writer)
        {
            writer.Close();
        }

        public static void CloseStream(BinaryReader reader)
        {
            reader.Close();
        }
    }
}
