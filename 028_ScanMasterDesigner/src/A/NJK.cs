using System.IO;

namespace A;

/// <summary>
/// Unpacker of the embedded constant data. The packed resource is not shipped and this unpacker
/// decodes nothing: it gives no data, so every constant read fails at run time.
/// </summary>
internal static class NJK
{
	internal static byte[] A(int kind, Stream stream) => null;
}
