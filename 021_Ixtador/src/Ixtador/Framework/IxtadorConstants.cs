namespace Ixtador.Framework
{
	/// <summary>
	/// Fixed values the shapes use.
	/// </summary>
	public static class IxtadorConstants
	{
		/// <summary>
		/// Pins in a set of digital IO pins: a write port writes one set of eight.
		/// </summary>
		public const int QTY_OF_DIGITAL_IO_PIN_SET = 8;

		/// <summary>
		/// The version documents are saved in now.
		/// </summary>
		public static float CURRENT_SAVE_VERSION
		{
			get { return FileHeader.Version; }
		}

		/// <summary>
		/// First document version that saves shapes by their layer and shape index; it is the 3.0
		/// layout of the shape document.
		/// </summary>
		public const float COMPOSITE_INDEX_SAVE = 3.0f;

		/// <summary>
		/// The culture the file writers format numbers in while writing: a point as the decimal
		/// separator, as the older (VB 6) writers wrote them.
		/// </summary>
		public const string VB_6_CULTURE_NAME = "en-US";
	}
}
