using System.Globalization;

namespace Ixtador.Forms
{
	/// <summary>
	/// Reads the numbers typed into the numeric text boxes, in the current culture as they are
	/// shown.
	/// </summary>
	internal static class DataConversions
	{
		internal static bool ConvertToFloat(string text, out float value)
		{
			return float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
		}

		internal static bool ConvertToInt(string text, out int value)
		{
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
		}
	}
}
