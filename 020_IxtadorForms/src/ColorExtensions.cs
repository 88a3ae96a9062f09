namespace Ixtador.Forms
{
	/// <summary>
	/// Packs a colour into the ARGB integer the canvas settings store.
	/// </summary>
	internal static class ColorExtensions
	{
		internal static int ToInt(this System.Drawing.Color color)
		{
			return color.ToArgb();
		}

		internal static int ToInt(this System.Windows.Media.Color color)
		{
			return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
		}
	}
}
