using System.Globalization;

namespace Ixtador.Framework
{
	/// <summary>
	/// Formats that text written by the shapes uses whatever the thread's culture is.
	/// </summary>
	public static class ElreTecLocalizationHelper
	{
		public static NumberFormatInfo NumberFormat
		{
			get { return CultureInfo.InvariantCulture.NumberFormat; }
		}
	}
}
