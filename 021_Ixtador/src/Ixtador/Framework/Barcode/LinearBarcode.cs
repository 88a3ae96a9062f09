using System.Drawing;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The symbol of a linear barcode: its nominal size and the magnification applied to it, and
	/// whether the generator pads the value with zeros.
	/// </summary>
	public class LinearBarcode
	{
		public LinearBarcode()
		{
			MagnificationFactor = 1f;
		}

		public float MagnificationFactor { get; set; }

		public SizeF Dimension { get; set; }

		public bool FillZerosFlag { get; set; }

		public float GetMagnificationFactor()
		{
			return MagnificationFactor;
		}
	}
}
