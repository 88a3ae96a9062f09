using System.IO;
namespace Ixtador.Framework.Serialize
{
	/// <summary>
	/// Reads and writes the primitive values of the binary shape records.
	/// </summary>
	public static class IxtadorBinaryIO
	{
		public static void WriteBool (BinaryWriter writer, bool value) { writer.Write (value); }
		public static void WriteInt (BinaryWriter writer, int value) { writer.Write (value); }
		public static void WriteFloat (BinaryWriter writer, float value) { writer.Write (value); }
		public static bool ReadBool (BinaryReader reader) { return reader.ReadBoolean (); }
		public static int ReadInt (BinaryReader reader) { return reader.ReadInt32 (); }
		public static float ReadFloat (BinaryReader reader) { return reader.ReadSingle (); }
		public static byte[] ReadBytes (BinaryReader reader, int count) { return reader.ReadBytes (count); }
	}
}
