/*
 * Wraps one object type name string, with constants listing the names available for text, barcode,
 * variable, image, tiling and tray marking objects.
 */
namespace A
{
	internal class ObjectTypeInfo
	{
		public const string StringType = "String";

		public const string HorizontalText = "HorizontalText";

		public const string ArcText = "ArcText";

		public const string TwoDimensionalBarcode = "TwoDimensionalBarcode";

		public const string LaserVariable = "LaserVariable";

		public const string QRCode = "QRCode";

		public const string LinearBarcode = "LinearBarcode";

		public const string TilingObject = "TiliingObject";

		public const string TrayMarkingObject = "TrayMarkingObject";

		public const string MicroQRCode = "MicroQRCode";

		public const string PDF417 = "PDF417";

		public const string MacroPDF417 = "MacroPDF417";

		public const string SemiT70516 = "SemiT70516";

		public const string RasterImage = "RasterImage";

		public const string SerialNumberVariable = "SerialNumberVariable";

		private string typeName;

		public ObjectTypeInfo()
		{
		}

		public ObjectTypeInfo(string typeName)
		{
			TypeName = typeName;
		}

		/// <summary>
		/// Neither the constructor nor this setter checks the value against the constants, so any
		/// string, null included, is stored as given.
		/// </summary>
		public string TypeName
		{
			get
			{
				return typeName;
			}
			set
			{
				typeName = value;
			}
		}
	}
}
