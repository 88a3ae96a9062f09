using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    /// <summary>
    /// pair of <see cref="PdfName"/> key and <see cref="PdfObject"/> value.
    /// </summary>
    internal sealed class PdfDictionaryEntry
    {
        /// <summary>
        /// Both parts start null. Readers of CurrentPdfObject take its type without a null check,
        /// so a value must be set before the entry is read.
        /// </summary>
        private PdfName _name;
        private PdfObject _pdfObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDictionaryEntry"/> class.
        /// </summary>
        public PdfDictionaryEntry()
        {

        }

        /// <summary>
        /// Gets or sets the name of the pair.
        /// </summary>
        /// <value>The name.</value>
        public PdfName Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the pair.
        /// </summary>
        /// <value>The value.</value>
        public PdfObject CurrentPdfObject
        {
            get
            {
                return _pdfObject;
            }
            set
            {
                _pdfObject = value;
            }
        }

    }
}
