namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a Data Matrix barcode.
	/// </summary>
	public class DataMatrixSettings : BarcodeSettings
	{
		public DataMatrixSettings()
		{
			BarcodeType = BarcodeType.DataMatrix;
		}
	}
}
