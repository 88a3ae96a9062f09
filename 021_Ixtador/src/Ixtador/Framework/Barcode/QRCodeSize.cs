namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The size of a QR code by its version: version 1 is 21 by 21 modules, each later version adds
	/// 4 modules a side.
	/// </summary>
	public enum QRCodeSize
	{
		None = 0,
		Version01,
		Version02,
		Version03,
		Version04,
		Version05,
		Version06,
		Version07,
		Version08,
		Version09,
		Version10,
		Version11,
		Version12,
		Version13,
		Version14,
		Version15,
		Version16,
		Version17,
		Version18,
		Version19,
		Version20,
		Version21,
		Version22,
		Version23,
		Version24,
		Version25,
		Version26,
		Version27,
		Version28,
		Version29,
		Version30,
		Version31,
		Version32,
		Version33,
		Version34,
		Version35,
		Version36,
		Version37,
		Version38,
		Version39,
		Version40,
	}
}
