namespace A
{
	/// <summary>
	/// Reads this part's hidden strings at byte offsets from its string table (see StringTable).
	/// </summary>
	internal static class HXK
	{
		internal static string A(int offset) => StringTable.GetString(offset);
	}
}
