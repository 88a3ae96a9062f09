/*
 * Helpers for culture-aware string comparison and formatting, plus a builder for numeric text box
 * format strings.
 */
using System;
using System;
using System.Globalization;

namespace WelveVex.ScanDevice.EC1000.Extensions;

public static class StringExtensions
{
	public static bool IsEqual(this string str, string strToCompare, bool ignoreCase)
	{
		var comparison = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
		// string.Compare treats two nulls as equal and null as less than any string, so a null is
		// equal only to another null.
		return string.Compare(str, strToCompare, comparison) == 0;
	}

	public static string FormatCulture(this string str, params object[] args)
	{
		return string.Format(CultureInfo.CurrentCulture, str, args);
	}

	public static string FormatInvariant(this string str, params object[] args)
	{
		// The invariant culture gives the same text whatever the user's regional settings are.
		return string.Format(CultureInfo.InvariantCulture, str, args);
	}

	/// <summary>
	/// A negative count gives an empty string; otherwise the result is the zero-format resource
	/// followed by one digit-placeholder resource per decimal place, so 2 places appends two
	/// placeholders.
	/// </summary>
	public static string GenerateNumericTextBoxTextFormat(int decimalPlacesToShow)
	{
		var format = string.Empty;
		if (decimalPlacesToShow >= 0)
		{
			var valueFormat = string.Empty;
			for (var i = 1; i <= decimalPlacesToShow; ++i)
			{
				valueFormat += Resources.StringExtensions_GetNumericTextBoxTextFormat_DigitPlaceholder;
			}
			format = Resources.StringExtensions_GetNumericTextBoxTextFormat_ZeroFormat + valueFormat;
		}

		return format;
	}
}
