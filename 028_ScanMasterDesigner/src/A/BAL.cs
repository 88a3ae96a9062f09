using System.IO;

namespace A
{
	/// <summary>
	/// Unpacker of the string table. It decodes nothing: it gives no data, so every string read
	/// fails at run time.
	/// </summary>
	internal static class BAL
	{
		internal static byte[] A(int kind, Stream stream) => null;
	}
}
