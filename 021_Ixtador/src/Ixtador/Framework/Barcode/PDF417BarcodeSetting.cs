namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a PDF417 barcode.
	/// </summary>
	public class PDF417BarcodeSetting : BarcodeSettings
	{
		public PDF417BarcodeSetting()
		{
			BarcodeType = BarcodeType.PDF417;
		}
	}
}
