namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The direction in which barcode hatch lines run and are laid side by side.
	/// </summary>
	public enum BarcodeScanDirection
	{
		TopToBottom,
		BottomToTop,
		RightToLeft,
		LeftToRight,
	}
}
