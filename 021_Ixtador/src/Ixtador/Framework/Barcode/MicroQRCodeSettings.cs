namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a Micro QR code.
	/// </summary>
	public class MicroQRCodeSettings : BarcodeSettings
	{
		public MicroQRCodeSettings()
		{
			BarcodeType = BarcodeType.MicroQRCode;
		}
	}
}
