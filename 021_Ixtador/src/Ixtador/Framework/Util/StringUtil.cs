using System;
using System.Text;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Represents helper methods to work with strings and encodings.
    /// </summary>
    public sealed class StringUtil
    {
        private StringUtil()
        {

        }

        /// <summary>
        /// Converts the Unicode string to a zero-terminated 8-bit character array.
        /// </summary>
        /// <param name="text">The Unicode string to be converted to ASCII.</param>
        [CLSCompliant(false)]
        public static sbyte[] UnicodeToAnsi(string text)
        {
            // One extra slot holds the zero terminator; an empty string gives a single zero byte.
            sbyte[] converted = new sbyte[text.Length + 1];

            for (int i = 0; i < text.Length; i += 1)
            {
                // The cast keeps only the low 8 bits, so characters above 127 become negative. For
                // example, 'é' (233) becomes -23.
                converted[i] = (sbyte)text[i];
            }

            converted[text.Length] = 0;

            return converted;
        }

        /// <summary>
        /// Converts the ASCII string to Unicode encoding.
        /// </summary>
        /// <param name="ansiText">The ASCII string to be converted to Unicode.</param>
        [CLSCompliant(false)]
        public static string AnsiToUnicode(sbyte[] ansiText)
        {
            StringBuilder unicode = new StringBuilder();

            // Stops at the first zero byte or at the end of the array, whichever comes first, so
            // no terminator is required.
            for(int i = 0; i<ansiText.Length && ansiText[i] !=0; i+=1)
            {
                // Casting through byte avoids sign extension, so -23 becomes 'é' rather than
                // U+FFE9.
                unicode.Append((char)(byte)ansiText[i]);
            }

            return unicode.ToString();
        }

        /// <summary>
        /// Formats the text with the given culture.
        /// </summary>
        public static string Format(IFormatProvider provider, string format, params object[] args)
        {
            return string.Format(provider, format, args);
        }

        /// <summary>
        /// Compares two strings by the given rule.
        /// </summary>
        public static int Compare(string strA, string strB, StringComparison comparisonType)
        {
            return string.Compare(strA, strB, comparisonType);
        }
    }
}
