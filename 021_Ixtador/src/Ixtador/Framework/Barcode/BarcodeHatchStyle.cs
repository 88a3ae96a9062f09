namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The hatch style that the native barcode renderer fills modules with.
	/// </summary>
	public enum BarcodeHatchStyle
	{
		Dot,
		Line_1,
		Line_2,
		Line_3,
		Line_4,
		Line_5,
		Line_6,
		Line_7,
		Line_8,
		Helix,
		Circle,
		Dot_Circle,
		SingleGap,
		SingleWideGap,
		SingleGapSlanted,
		SingleWideGapSlanted,
	}
}
