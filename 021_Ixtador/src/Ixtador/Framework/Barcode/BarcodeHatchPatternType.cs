namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The kind of a barcode hatch pattern.
	/// </summary>
	public enum BarcodeHatchPatternType
	{
		Line,
		Helix,
		Dot,
		Circle,
		DotCircle,
	}
}
