using System.Text;

namespace Ixtador.Framework
{
    /// <summary>
    /// Helper methods on strings.
    /// </summary>
    public static class StringFunctions
    {
        /// <summary>
        /// Returns the text without any white-space characters.
        /// </summary>
        public static string RemoveWhiteSpace(this string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (!char.IsWhiteSpace(c))
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }
    }
}
