using System.Drawing;

namespace Ixtador.Forms.Editors
{
	/// <summary>
	/// The text editor's colours as ARGB values: the text, caret, frame and selection, and the
	/// highlight behind variables: black, and a highlighter yellow.
	/// </summary>
	internal static class EditorColors
	{
		public static readonly int Foreground = Color.Black.ToArgb();

		public static readonly int Highlight = Color.Yellow.ToArgb();
	}
}
