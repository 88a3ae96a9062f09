namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a BarModule2D barcode: the base settings under its barcode type.
	/// </summary>
	public class BarModule2DSettings : BarcodeSettings
	{
		public BarModule2DSettings()
		{
			BarcodeType = BarcodeType.BarModule2D;
		}
	}
}
