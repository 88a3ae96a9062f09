using System;
using System.Drawing;
using System.Globalization;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Checks and converts the color entries of an rtf color table.
    /// </summary>
    internal static class UtilString
    {
        /// <summary>
        /// True when the text names a color or gives one in #RRGGBB form.
        /// </summary>
        public static bool IsAColor(string text)
        {
            try
            {
                return !ColorTranslator.FromHtml(text).IsEmpty;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the text gives a color in #RRGGBB form.
        /// </summary>
        public static bool IsAnRGBColor(string text)
        {
            int value;
            return text.Length == 7 && text[0] == '#'
                && int.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// The #RRGGBB form of a color the text names.
        /// </summary>
        public static string ResultsFromRGBColor(string text)
        {
            Color color = ColorTranslator.FromHtml(text);
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}
