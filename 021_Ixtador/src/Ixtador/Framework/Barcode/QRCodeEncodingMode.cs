namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The encoding mode of a QR code.
	/// </summary>
	public enum QRCodeEncodingMode
	{
		DefaultEncodingMode = 0,
		Numeric,
		Alphanumeric,
		Byte,
		Kanji,
	}
}
