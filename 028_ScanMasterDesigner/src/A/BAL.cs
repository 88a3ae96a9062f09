using System.IO;

namespace A
{
	/// <summary>
	/// Unpacker of the string table. The packed resource is not shipped and this unpacker decodes
	/// nothing: it gives no data, so every string read fails at run time.
	/// </summary>
	internal static class BAL
	{
		internal static byte[] A(int kind, Stream stream) => null;
	}
}
