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
	}
}
