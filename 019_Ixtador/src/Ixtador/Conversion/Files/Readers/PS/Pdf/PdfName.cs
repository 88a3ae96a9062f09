/*
 * Represents a PDF name and reads one from a character buffer. Reading keeps letters, digits and a
 * few punctuation marks, decodes #xx hex escapes, and stops at the first other character.
 */
using System;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfName : PdfObject
    {
        private String name;

		public string Name { get { return name; } }

        public PdfName(String name)
        {
            this.name = name;
            TypeOfPdfObject = PdfObjectType.Name;
        }

        /// <summary>
        /// The character at beginIndex is tested too, so a '/' there ends the name at once. A '#'
        /// starts an escape: the next two characters are parsed as hex by Convert.ToInt32, so "#41"
        /// adds 'A', and non-hex characters throw FormatException. Stopping on a rejected character
        /// leaves i one past it, so charLength counts only the name's characters; for "Type/" it is
        /// 4. If the data ends first, charLength is one less than the number of characters read.
        /// </summary>
        public static PdfName ReadName(char[] cData, int beginIndex, out int charLength)
        {
            bool hxFlagFound = false;
            String hxString = String.Empty;
            int hxCounter = 0;
            bool mayBeANumber = false;

            int i = beginIndex;
            String str = String.Empty;
            do
            {
                char ch = cData[i++];
                bool endCharFound = IsValidCharacter(ch, ref mayBeANumber);
                if (ch == '#')
                    hxFlagFound = true;
                else if (hxFlagFound)
                {
                    if (hxCounter <= 1)
                    {
                        hxString += ch.ToString();
                        hxCounter++;
                        if (hxCounter == 2)
                        {
                            hxCounter = 0;
                            char c = (char)Convert.ToInt32(hxString, 16);
                            str += c.ToString();
                            hxString = String.Empty;
                            hxFlagFound = false;
                        }
                    }
                }
                else
                {
                    if (endCharFound == false)
                        break;
                    str += ch.ToString();
                }
            }
            while (i < cData.Length);
            charLength = i - beginIndex - 1;

            return new PdfName(str);
        }

        public override string ToString()
        {
            return name.ToString();
        }

        /// <summary>
        /// Returns true for characters allowed in a name: digits, letters, '_', '-', '+', ',' and
        /// '.'. isANumber is set only for digits and is cleared for every other character.
        /// </summary>
        private static bool IsValidCharacter(char c, ref bool isANumber)
        {
            isANumber = false;
            bool fail = false;
            if ((c > 0x2F) && (c < 0x3A))//0-9
            {
                isANumber = true;
                fail = true;
            }
            else if ((c > 0x40) && (c < 0x5B))//A-Z
                fail = true;
            else if ((c > 0x60) && (c < 0x7B))//a-z
                fail = true;
            else if (c == '_')
                fail = true;
            else if (c == '-')
                fail = true;
            else if (c == '+')
                fail = true;
            else if (c == ',')
                fail = true;
            if (c == '.')
                fail = true;
            return fail;
        }
    }
}
