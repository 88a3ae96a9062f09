using WelveVex.ScanDevice.Base;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The human-readable text of a linear barcode: whether it shows, its font, height, hatch,
	/// marking order and margins.
	/// </summary>
	public class HumanReadableTextInfo
	{
		public bool ShowHumanReadableText { get; set; }
		public float HumanReadableHatchLineAngle { get; set; }
		public float HumanReadableHatchLineGap { get; set; }
		public BarcodeHumanReadableHatchType HumanReadableHatchType { get; set; }
		public float HumanReadableTextHeight { get; set; }
		public string HumanReadableFontName { get; set; }
		public bool UseDefaultTextHeight { get; set; }
		public WelveVex.ScanDevice.Base.MarkingOrder HumanReadableTextMarkingOrder { get; set; }
		public bool JustifyText { get; set; }
		public bool AutoCalculateTextMargin { get; set; }
		public BarcodeHumanReadableTextMargin TextMargin { get; } = new BarcodeHumanReadableTextMargin();

		/// <summary>
		/// Takes over every value of the other text's, its margins included.
		/// </summary>
		public void Copy(HumanReadableTextInfo other)
		{
			ShowHumanReadableText = other.ShowHumanReadableText;
			HumanReadableHatchLineAngle = other.HumanReadableHatchLineAngle;
			HumanReadableHatchLineGap = other.HumanReadableHatchLineGap;
			HumanReadableHatchType = other.HumanReadableHatchType;
			HumanReadableTextHeight = other.HumanReadableTextHeight;
			HumanReadableFontName = other.HumanReadableFontName;
			UseDefaultTextHeight = other.UseDefaultTextHeight;
			HumanReadableTextMarkingOrder = other.HumanReadableTextMarkingOrder;
			JustifyText = other.JustifyText;
			AutoCalculateTextMargin = other.AutoCalculateTextMargin;
			TextMargin.LeftMargin = other.TextMargin.LeftMargin;
			TextMargin.TopMargin = other.TextMargin.TopMargin;
			TextMargin.RightMargin = other.TextMargin.RightMargin;
			TextMargin.BottomMargin = other.TextMargin.BottomMargin;
		}
	}
}
