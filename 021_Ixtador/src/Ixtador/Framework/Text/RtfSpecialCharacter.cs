namespace Ixtador.Framework.Text
{
	/// <summary>
	/// Characters that the generator escapes with a backslash in rtf text.
	/// </summary>
	public enum RtfSpecialCharacter
	{
		BackSlash = '\\',
		OpeningRtfCommand = '{',
		ClosingRtfCommand = '}',
		Space = ' ',
		Semicolon = ';'
	}
}
