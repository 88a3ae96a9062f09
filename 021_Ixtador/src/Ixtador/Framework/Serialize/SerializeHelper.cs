using System.IO;
using System.Text;
namespace Ixtador.Framework.Serialize
{
	/// <summary>
	/// Writes a string as its UTF-16 byte count and bytes, and reads it back (empty or null as a zero count).
	/// </summary>
	public static class SerializeHelper
	{
		public static void SerializeStringAsBytes (BinaryWriter writer, string text)
		{
			if (string.IsNullOrEmpty (text))
			{
				writer.Write (0);
				return;
			}
			byte[] bytes = Encoding.Unicode.GetBytes (text);
			writer.Write (bytes.Length);
			writer.Write (bytes);
		}

		public static string DeserializeStringAsBytes (BinaryReader reader)
		{
			int count = reader.ReadInt32 ();
			if (0 == count)
			{
				return string.Empty;
			}
			return Encoding.Unicode.GetString (reader.ReadBytes (count));
		}
	}
}
