namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The barcode symbologies. The linear types keep the values of the scan device's barcode
	/// types; the two-dimensional types follow them.
	/// </summary>
	public enum BarcodeType
	{
		Codabar,
		Code39,
		Code93,
		Ean13,
		Msi,
		Code128,
		Code128A,
		Code128B,
		Code128C,
		Upca,
		Upce,
		Code11,
		Ean8,
		UpcaP2,
		UpcaP5,
		Ean13P2,
		Ean13P5,
		Ean8P2,
		Ean8P5,
		UpceP2,
		UpceP5,
		Code2Of5Interleaved,
		Code93FullAscii,
		SemiT195 = 28,
		SEMI_T7_0516 = 29,
		DataMatrix,
		DataMatrixRectangle,
		QRCode,
		MicroQRCode,
		PDF417,
		MacroPDF417,
		BarModule2D,
		Code2D,
		MaxiCode,
		GS1DataMatrix,
		// the QR code kinds the boundary-box editor keeps square, after the stored values
		QRCodeME,
		QRCodeMN,
		QRCodeMO,
	}
}
