namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The lengths of the parts of a generated linear barcode: how many floats of the module
	/// rectangles are bars and how many floats of the readable text rectangles belong to the
	/// first text line.
	/// </summary>
	public class LinearBarcodeData
	{
		public LinearBarcodeData()
		{
		}

		public int ModuleLength { get; private set; }

		public int HumanReadableLength { get; private set; }

		public void SetLengths(int moduleLength, int humanReadableLength)
		{
			ModuleLength = moduleLength;
			HumanReadableLength = humanReadableLength;
		}
	}
}
