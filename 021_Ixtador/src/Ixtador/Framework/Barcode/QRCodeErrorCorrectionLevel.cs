namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The error correction level of a QR code.
	/// </summary>
	public enum QRCodeErrorCorrectionLevel
	{
		L,
		M,
		Q,
		H,
	}
}
