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
	}
}
