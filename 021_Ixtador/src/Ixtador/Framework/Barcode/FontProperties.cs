namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The font of a linear barcode's human-readable text.
	/// </summary>
	public class FontProperties
	{
		public string FamilyName { get; set; }

		public double FontSize { get; set; }

		public bool Bold { get; set; }

		public bool Italic { get; set; }

		public bool Underlined { get; set; }

		public bool Strikeout { get; set; }
	}
}
