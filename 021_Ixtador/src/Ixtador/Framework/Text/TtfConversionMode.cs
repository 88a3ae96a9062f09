/*
 * Selects the method used for converting TrueType glyphs.
 */
namespace Ixtador.Framework.Text
{
	public enum TtfConversionMode
	{
		Default,
		WinMark,
		GlyphContour,
		SkyfontMode
	}
}
