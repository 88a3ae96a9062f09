namespace Ixtador.Framework.Text
{
	/// <summary>
	/// Horizontal justification of a character's paragraph.
	/// </summary>
	public enum TextJustificationType
	{
		Left,
		Center,
		Right
	}
}
