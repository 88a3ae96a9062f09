/*
 * Defines the common base of parsed PDF objects, which holds a type tag and an optional indirect
 * reference. It also provides CreateObject, the factory that reads one object from a character
 * buffer. CreateObject dispatches on the first character to the string, dictionary, name or array
 * readers; otherwise it scans a number or an "N G R" reference itself. Its charLength result is an
 * offset that callers such as PdfArray.ParseArray and PdfDictionary.CreateDirectory add to their
 * index before their own loop increment moves them on.
 */
using System.Globalization;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    /// <summary>
    /// Base class of the objects read from a PDF file.
    /// </summary>
    public class PdfObject
    {
        private PdfObjectType _type;
        private PdfIndirectReference _indirectReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfObject"/> class.
        /// </summary>
        public PdfObject()
        {
            // Undefined until a subclass or caller assigns a type.
            TypeOfPdfObject = PdfObjectType.Undefined;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfObject"/> class.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        public PdfObject(PdfObjectType type)
        {
            TypeOfPdfObject = type;
        }

        /// <summary>
        /// Gets or sets the type of the object.
        /// </summary>
        public PdfObjectType TypeOfPdfObject
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Gets or sets the indirect reference of the object.
        /// </summary>
        public PdfIndirectReference IndirectReference
        {
            get
            {
                return _indirectReference;
            }
            set
            {
                _indirectReference = value;
            }
        }

        /// <summary>
        /// Creates the object starting at the specified index.
        /// </summary>
        /// <param name="cData">The raw data to read.</param>
        /// <param name="beginIndex">The starting index within the buffer for read operations.</param>
        /// <param name="charLength">The number of characters read.</param>
        /// <returns>The object read, or null.</returns>
        public static PdfObject CreateObject(char[] cData, int beginIndex, out int charLength)
        {
            PdfObject pdfObj = null;
            // A leading space gives null with a length of 0.
            charLength = 0;
            char firstCh = cData[beginIndex];

            switch (firstCh)
            {
                case ' ':
                    break;

                // The +1 accounts for the opening parenthesis skipped before ParseString.
                case '(':
                    pdfObj = PdfStringObject.ParseString(cData, beginIndex + 1, out charLength);
                    charLength = charLength + 1;
                    break;

                case '<':
                    // Reads one character ahead, so '<' must not be the buffer's last character.
                    if (cData[beginIndex + 1] == '<')
                    {
                        // Two angle brackets open a dictionary, and the +2 covers both.
                        pdfObj = PdfDictionary.CreateDirectory(cData, beginIndex + 2, out charLength);
                        charLength = charLength + 2;
                    }
                    else
                    {
                        pdfObj = PdfStringObject.ParseString(cData, beginIndex + 1, out charLength);
                        charLength = charLength + 1;
                    }
                    break;

                case '/':
                    // No adjustment is made for the '/', because ReadName's count already ends one
                    // short. For example, "/Type " gives 4, the offset of the 'e', and the
                    // caller's increment then moves to the space.
                    pdfObj = PdfName.ReadName(cData, beginIndex + 1, out charLength);
                    break;

                case '[':
                    pdfObj = PdfArray.CreateArray(cData, beginIndex + 1, out charLength);
                    break;

                default:
                {
                    string referenceText = string.Empty;
                    string numberText = string.Empty;
                    int i = beginIndex;
                    int spaceCount = 0;
                    char previousCh = ' ';
                    int numberLength = 0;

                    for (; i < cData.Length; i++)
                    {
                        char currentCh = cData[i];

                        // Only digits, 'R', spaces, '.' and a leading '-' can belong to a number
                        // or reference, and any other character ends the scan. When no space has
                        // been seen, numberLength is set to the offset just before that character.
                        if ((currentCh < '0' || currentCh > '9')
                            && currentCh != 'R' && currentCh != ' ' && currentCh != '.'
                            && !(currentCh == '-' && i == beginIndex))
                        {
                            if (spaceCount == 0)
                            {
                                numberLength = i - beginIndex - 1;
                            }
                            break;
                        }

                        // The first space fixes numberLength at the end of the first token, and
                        // each run of spaces counts once in spaceCount.
                        if (currentCh == ' ' && previousCh != ' ')
                        {
                            if (spaceCount == 0)
                            {
                                numberLength = i - beginIndex;
                            }
                            spaceCount++;
                        }
                        else if (spaceCount == 2 && previousCh == ' ')
                        {
                            // After two spaces only 'R' completes a reference. Anything else, as
                            // in "1 2 3", resets i so that charLength becomes 0, and only the
                            // first number is returned, with numberLength 1.
                            if (currentCh != 'R')
                            {
                                i = beginIndex;
                                break;
                            }
                            referenceText = referenceText + currentCh;
                            break;
                        }

                        previousCh = currentCh;
                        referenceText = referenceText + currentCh;
                        // numberText keeps only the first token, which is the candidate number.
                        if (spaceCount == 0)
                        {
                            numberText = numberText + currentCh;
                        }
                    }

                    // Example "12 0 R": the spaces at offsets 2 and 4 bring spaceCount to 2. The
                    // 'R' at offset 5 is appended and the scan stops there, so referenceText is
                    // "12 0 R" and charLength is 5.
                    charLength = i - beginIndex;
                    PdfIndirectReference indirectRef = PdfIndirectReference.ReadIndirectReference(referenceText);
                    // Not a reference, so the first token is tried as an invariant-culture number.
                    // Text that fails to parse returns null with a length of 0; a keyword such as
                    // true stops the scan at its first letter and ends this way.
                    if (indirectRef == null)
                    {
                        double value;
                        if (double.TryParse(numberText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                        {
                            pdfObj = new PdfNumber(value);
                            // A number that runs to the end of the buffer keeps the full length;
                            // otherwise the length is numberLength. For example, "3.5/" gives 2
                            // and "7 /" gives 1.
                            if (i == cData.Length && spaceCount == 0)
                            {
                                charLength = i - beginIndex;
                            }
                            else
                            {
                                charLength = numberLength;
                            }
                        }
                    }
                    else
                    {
                        pdfObj = indirectRef;
                    }
                    break;
                }
            }

            return pdfObj;
        }
    }
}
