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
		// The line hatch's encode and start directions the barcode property page hands to its
		// direction hooks; nothing reads them.
		Btc,
		Ctb,
		Cbt,
	}
}
