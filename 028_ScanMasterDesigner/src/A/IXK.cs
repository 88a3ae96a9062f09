namespace A;

/// <summary>
/// Reads this part's hidden constants at byte offsets from its embedded constant data (see
/// EmbeddedConstantData).
/// </summary>
internal static class IXK
{
	internal static int A(int offset) => EmbeddedConstantData.ReadInt32(offset);

	internal static double sk(int offset) => EmbeddedConstantData.ReadDouble(offset);
}
