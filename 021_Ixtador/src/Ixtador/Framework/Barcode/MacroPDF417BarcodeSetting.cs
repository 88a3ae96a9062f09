namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of one Macro PDF417 barcode: a PDF417 barcode that is a segment of a file.
	/// </summary>
	public class MacroPDF417BarcodeSetting : PDF417BarcodeSetting
	{
		public MacroPDF417BarcodeSetting()
		{
			BarcodeType = BarcodeType.MacroPDF417;
		}
	}
}
