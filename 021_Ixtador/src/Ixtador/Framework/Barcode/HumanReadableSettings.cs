using System.Runtime.InteropServices;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The human-readable text block that a linear barcode specification links: the size and
	/// offset of the text, its logo and its font. Left at its defaults it is a zeroed block.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct HumanReadableSettings
	{
		public float humanReadableXDim;
		public float humanReadableYDim;
		public float humanReadableXOffset;
		public float humanReadableYOffset;
		public string logoPath;
		public string fontName;
		public float fontSizeInPoint;
		public bool fontBold;
		public bool fontItalic;
		public bool fontUnderline;
		public bool fontStrikeout;
	}
}
