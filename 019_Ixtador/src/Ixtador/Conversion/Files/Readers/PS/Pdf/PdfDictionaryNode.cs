/*
 * Holds one key/value entry of a PDF dictionary; lookups elsewhere cast the stored entry to this
 * type and read Object.
 */
using System;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfDictionaryNode
    {
        private PdfName name;
        private PdfObject pdfObject;

        public PdfName Name
        {
            get { return name; }
            set { name = value; }
        }

        public PdfObject Object
        {
            get { return pdfObject; }
            set { pdfObject = value; }
        }
    }
}
