namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    /// <summary>
    /// File information of a PDF file.
    /// </summary>
    public class PdfFileInformation : FileInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFileInformation"/> class.
        /// </summary>
        public PdfFileInformation():base()
        {

        }
    }
}
