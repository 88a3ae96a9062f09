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
	}
}
