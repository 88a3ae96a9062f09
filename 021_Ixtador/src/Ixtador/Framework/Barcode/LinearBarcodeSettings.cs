using System;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a linear (one-dimensional) barcode.
	/// </summary>
	public class LinearBarcodeSettings : BarcodeSettings
	{
		public LinearBarcodeSettings()
		{
		}

		/// <summary>
		/// Builds the native specification block of this barcode, or IntPtr.Zero for a type that
		/// is not linear. The caller frees the block.
		/// </summary>
		public IntPtr ToLinearBarcodeData()
		{
			return LinearBarcodeFactory.CreateLinearBarcodeInfo(this);
		}
	}
}
