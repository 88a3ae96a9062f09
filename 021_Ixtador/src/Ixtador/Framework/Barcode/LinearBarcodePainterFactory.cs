namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Makes the painter that lays out a linear barcode's parts from the engine's bar data.
	/// </summary>
	public static class LinearBarcodePainterFactory
	{
		public static LinearBarcodePainter Create(LinearBarcodeSettings settings)
		{
			return new LinearBarcodePainter(settings);
		}
	}
}
