/*
 * Holds text read from a PDF string token; ParseString scans a char buffer for a literal
 * (parenthesized) or hex (angle-bracketed) string and reports how far its closing delimiter lies
 * from the start position, so the caller can skip past it.
 */
using System;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    internal sealed class PdfStringObject:PdfObject
    {
        private string _edString;

        public PdfStringObject(string text)
            : base(PdfObjectType.String)
        {
            _edString = text;
        }

        /// <summary>
        /// This method reads the subsequent chars to read the possible strings.
        /// </summary>
        /// <param name="nextChars"></param>
        /// <param name="startPos"></param>
        /// <param name="newIgnoreCharCount"></param>
        /// <returns>
        /// A PdfStringObject object
        /// </returns>
        public static PdfStringObject ParseString(char[] nextChars, int startPos, out int newIgnoreCharCount)
        {
            // Delimiters never reach the text because their cases end with continue, and hex
            // digits are returned as written, not decoded; for "(a(b)c)" with startPos 1, depth
            // starts at 1, the inner pair is kept, the last ')' at index 6 ends the scan, the
            // count is 5 and the text is "a(b)c".
            PdfStringObject newPdfString = null;
            string textValue = string.Empty;
            int ignoreCharIgnoreCount = 0;
            bool hexValue = false;
            // Callers start after the opening delimiter, so a literal string begins one level deep.
            int depth = startPos > 0 && nextChars[startPos - 1] == '(' ? 1 : 0;
            for (int currentIndex = startPos; currentIndex < nextChars.Length; currentIndex++)
            {
                char currentChar = nextChars[currentIndex];
                switch (currentChar)
                {
                    case '(':
                        //Marks the beginning of a string value.
                        if (depth++ == 0)
                            continue;
                        break;
                    case '<':
                        if (depth > 0)
                            break;
                        hexValue = true;
                        continue;
                    case '>':
                        if (depth > 0)
                            break;
                        //Marks the end of a hexString
                        ignoreCharIgnoreCount = currentIndex-startPos;
                        // Pushing the index past the end makes the continue leave the loop.
                        currentIndex = currentIndex + (nextChars.Length + 10);
                        continue;
                    case ')':
                        if (--depth > 0)
                            break;
                        //Marks the end of a string value.
                        ignoreCharIgnoreCount = currentIndex-startPos; 
                        currentIndex = currentIndex + (nextChars.Length + 10);
                        continue;
                    // Only \(, \) and \\ are unescaped inside a literal; any other backslash is
                    // kept along with the character after it.
                    case '\\':
                        if (depth > 0 && currentIndex + 1 < nextChars.Length &&
                            (nextChars[currentIndex + 1] == '(' || nextChars[currentIndex + 1] == ')' || nextChars[currentIndex + 1] == '\\'))
                        {
                            currentIndex++;
                            currentChar = nextChars[currentIndex];
                        }
                        break;
                }
                
                    textValue = textValue + currentChar;
                
            }
            // Returns null when no characters were collected, as for "()"; newIgnoreCharCount
            // stays 0 when no closing delimiter was found.
            if (!string.IsNullOrEmpty(textValue))
            {
                newPdfString = new PdfStringObject(textValue);
            }
            newIgnoreCharCount = ignoreCharIgnoreCount;
            return newPdfString;
        }

        public override string ToString()
        {
            return _edString.ToString();
        }
    }
}
