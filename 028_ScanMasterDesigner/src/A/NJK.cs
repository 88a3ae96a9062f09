using System.IO;

namespace A;

/// <summary>
/// Unpacker of the embedded constant data. It decodes nothing: it gives no data, so every
/// constant read fails at run time.
/// </summary>
internal static class NJK
{
	internal static byte[] A(int kind, Stream stream) => null;
}
