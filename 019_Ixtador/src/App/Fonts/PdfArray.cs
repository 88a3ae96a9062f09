using System.Collections.Generic;
using System.Collections;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    internal sealed class PdfArray : PdfObject
    {
        private List<PdfObject> _array;

        public PdfArray()
        {
            TypeOfPdfObject = PdfObjectType.Array;
            _array = new List<PdfObject>();
        }

        public IList<PdfObject> Items
        {
            get
            {
                return _array;
            }
        }

        /// <summary>
        /// Reads an array object starting at the specified index.
        /// </summary>
        /// <param name="cData">The raw data to read.</param>
        /// <param name="beginIndex">The starting index within the buffer for read operations.</param>
        /// <param name="charLength">The number of characters read.</param>
        /// <returns>The array read.</returns>
        public static PdfArray ParseArray(char[] cData, int beginIndex, out int charLength)
        {
            // beginIndex points just past '['. Only a plain space is skipped; every other
            // character goes to CreateObject.
            PdfArray pdfArray = new PdfArray();
            int i = beginIndex;

            for (; i < cData.Length; i++)
            {
                int charRead=0;
                char currentCh = cData[i];

                if (currentCh ==' ')
                    continue;


                if (currentCh == ']')
                {
                    // Step past ']' so that charLength includes it.
                    i++;
                    break;
                }


                // A null result is still added, which keeps later items at their positions;
                // readers of Items check for null.
                PdfObject pdfObj = PdfObject.CreateObject(cData, i, out charRead);
                // The loop's own increment adds one more, so each object is taken to span charRead
                // + 1 characters.
                i = i + charRead;
                pdfArray._array.Add(pdfObj);
            }

            charLength = i - beginIndex;
            return pdfArray;
        }
    }
}
