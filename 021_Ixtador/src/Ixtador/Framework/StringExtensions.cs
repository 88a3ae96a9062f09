using System.Linq;

namespace Ixtador.Framework
{
	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}

		public static string RemoveWhiteSpace(this string value)
		{
			return new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
		}

		/// <summary>
		/// The character at index, or '\0' past the end, which ends any word being read.
		/// </summary>
		public static char Chr(this string value, int index)
		{
			return index < value.Length ? value[index] : '\0';
		}

		public static bool IsNumberOrMinus(this char c)
		{
			return char.IsDigit(c) || c == '-';
		}
	}
}
