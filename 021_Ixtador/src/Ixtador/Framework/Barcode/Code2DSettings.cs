namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a Code2D barcode: the base settings under its barcode type.
	/// </summary>
	public class Code2DSettings : BarcodeSettings
	{
		public Code2DSettings()
		{
			BarcodeType = BarcodeType.Code2D;
		}
	}
}
