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
            PdfStringObject newPdfString = null;
            string textValue = string.Empty;
            int ignoreCharIgnoreCount = 0;
            bool hexValue = false;
            for (int currentIndex = startPos; currentIndex < nextChars.Length; currentIndex++)
            {
                char currentChar = nextChars[currentIndex];
                switch (currentChar)
                {
                    case '(':
                        //Marks the beginning of a string value.
                        continue;
                    case '<':
                        hexValue = true;
                        continue;
                    case '>':
                        //Marks the end of a hexString
                        ignoreCharIgnoreCount = currentIndex-startPos;
                        currentIndex = currentIndex + (nextChars.Length + 10);
                        continue;
                    case ')':
                        //Marks the end of a string value.
                        ignoreCharIgnoreCount = currentIndex-startPos; 
                        currentIndex = currentIndex + (nextChars.Length + 10);
                        continue;
                }
                
                    textValue = textValue + currentChar;
                
            }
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
