/*
 * Represents an indirect object definition, carrying its object and generation numbers and, in
 * Reference, the object it contains. ToString renders the definition header; for example, object
 * 12 generation 0 gives "12 0 obj".
 */
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    internal sealed class PdfIndirectObject : PdfObject
    {
        private int _objectNumber;
        private int _generationNumber;
        private PdfObject _reference;

        /// <summary>
        /// Fixes the type tag to IndirectObject through the base constructor.
        /// </summary>
        public PdfIndirectObject(int objNo, int gen): base (Ixtador.Conversion.Files.Readers.PS.PdfObjectType.IndirectObject)
        {
            this._objectNumber = objNo;
            this._generationNumber = gen;
        }

        public int ObjectNumber
        {
            get
            {
                return this._objectNumber;
            }
        }

        public int GenerationNumber
        {
            get
            {
                return this._generationNumber;
            }
        }

        public PdfObject Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                _reference = value;
            }
        }

        public override string ToString()
        {
            // Invariant number formatting keeps the digits free of culture-specific symbols.
            string temp = this._objectNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat)
                + " "
                + this._generationNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat)
                + " obj";

            return temp;
        }
    }
}
