/*
 * Pairs a reference with the indirect object it names. Both are fixed at construction, and
 * PdfObjectList keys on the reference's number and generation.
 */
namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfObjectListNode
    {
        private PdfIndirectReference indRef;
        private PdfIndirectObject pdfObject;

        public PdfIndirectReference IndirectReference
        {
            get { return indRef; }
        }

        public PdfIndirectObject Object
        {
            get { return pdfObject; }
        }

        public PdfObjectListNode(PdfIndirectReference indirectRef, PdfIndirectObject objectValue)
        {
            pdfObject = objectValue;
            indRef = indirectRef;
        }        
    }
}
