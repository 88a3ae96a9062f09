/*
 * Represents an indirect PDF object: its number and generation identify it, and Object holds its
 * content, which is assigned after construction.
 */
using System;
using System.Globalization;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfIndirectObject : PdfObject
    {
        private int number;
        private int generation;
        private PdfObject pdfObject;

        public int Number { get { return number; } }
        public int Generation { get { return generation; } }

        public PdfObject Object
        {
            get { return pdfObject; }
            set { pdfObject = value; }
        }

        public PdfIndirectObject(int number, int generation)
            : base(PdfObjectType.IndirectObject)
        {
            this.number = number;
            this.generation = generation;
        }

        /// <summary>
        /// Renders the object header with invariant-culture digits; for example, number 12 and
        /// generation 0 give "12 0 obj".
        /// </summary>
        public override String ToString()
        {
            return number.ToString(CultureInfo.InvariantCulture.NumberFormat)
                + " " + generation.ToString(CultureInfo.InvariantCulture.NumberFormat) + " obj";
        }
    }
}
