namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// How the filled modules of a barcode are drawn.
	/// </summary>
	public enum BarcodeFilledDataType
	{
		Line,
		Dot,
		Square,
		Round,
		Oval,
		Bezier,
		BlackBars,
		DouglassPeucker,
		LineEnabled,
		SlashEnabled,
		AsteriskEnabled,
		HexagonEnabled,
	}
}
