namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The mask pattern of a QR code.
	/// </summary>
	public enum QRCodeMaskPattern
	{
		Mask0 = 0,
		Mask1,
		Mask2,
		Mask3,
		Mask4,
		Mask5,
		Mask6,
		Mask7,
		DefaultMaskPattern,
	}
}
