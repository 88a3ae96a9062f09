using System.Drawing;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The foreground of a linear barcode: the colour of its bars and its human-readable text
	/// (size, offset, font and logo).
	/// </summary>
	public class BarcodeForeground
	{
		public BarcodeForeground()
		{
			Color = Color.Black;
			FontProperties = new FontProperties();
		}

		public Color Color { get; set; }

		public float HumanReadableXDim { get; set; }

		public float HumanReadableYDim { get; set; }

		public float HumanReadableXOffset { get; set; }

		public float HumanReadableYOffset { get; set; }

		public FontProperties FontProperties { get; set; }

		/// <summary>
		/// Gets or sets the logo printed with the text: a file path or the name of a standard logo.
		/// </summary>
		public string Logo { get; set; }

		/// <summary>
		/// Gets the colour as 0xAARRGGBB.
		/// </summary>
		public uint ToUint()
		{
			return (uint)Color.ToArgb();
		}

		public string GetLogo()
		{
			return Logo;
		}
	}
}
