namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Reads the hatch pattern of a linear barcode as the generator's bar styles need it.
	/// </summary>
	public static class CustomHatchDrawer
	{
		public static BarcodeHatchPatternType GetHatchPatternType(BarcodeHatchPattern hatchPattern)
		{
			return hatchPattern.BarcodeHatchPatternType;
		}

		/// <summary>
		/// Tells whether the lines leave a space between them.
		/// </summary>
		public static bool IsSparseLine(LineBarcodeHatchPattern hatchPattern)
		{
			return hatchPattern.UseSpacing;
		}

		/// <summary>
		/// Tells whether the lines are positioned at both ends, which widens the gap.
		/// </summary>
		public static bool IsDositioned(LineBarcodeHatchPattern hatchPattern)
		{
			return hatchPattern.StartPoint && hatchPattern.EndPoint;
		}

		public static int GetGridWeight(LineBarcodeHatchPattern hatchPattern)
		{
			return hatchPattern.ToGapPoints();
		}

		public static int GetLineWeight(HelixBarcodeHatchPattern hatchPattern)
		{
			return hatchPattern.ToGapPoints();
		}
	}
}
