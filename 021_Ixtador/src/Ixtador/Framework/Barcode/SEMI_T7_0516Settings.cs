namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a SEMI T7-0516 wafer mark, a Data Matrix variant that the generator builds
	/// from the Data Matrix settings.
	/// </summary>
	public class SEMI_T7_0516Settings : DataMatrixSettings
	{
		public SEMI_T7_0516Settings()
		{
			BarcodeType = BarcodeType.SEMI_T7_0516;
		}
	}
}
