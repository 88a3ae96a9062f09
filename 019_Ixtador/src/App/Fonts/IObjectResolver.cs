using System.IO;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    /// <summary>
    /// The PDF cross-reference table under the names the document reader, the page tree and the
    /// content parser use for it.
    /// </summary>
    internal sealed class IObjectResolver : XRefTable
    {
        public IObjectResolver(StreamReader reader)
            : base(reader)
        {
        }

        public void InterpretXRefTable(int offset)
        {
            ReadXRefTable(offset);
        }

        /// <summary>
        /// Encrypted documents are not read: a trailer with an Encrypt entry stops the reading.
        /// </summary>
        public void SetEncryptionInformation(object encryptReference)
        {
            throw new FileReadingException(ErrorMessages.ErrMsg_EncryptedDataNotSupport);
        }

        public PdfObject GetIndirectedObject(PdfIndirectReference reference)
        {
            return FindAndGetPdfObject(reference);
        }

        public PdfDictionary GetIndirectedDictionary(PdfIndirectReference reference)
        {
            return FindAndGetPdfDictionary(reference);
        }

        public PdfDictionary GetObjectReferernce(PdfIndirectReference reference)
        {
            return FindAndGetPdfDictionary(reference);
        }

        public PdfDictionary GetPageNodeDictionary(PdfIndirectReference reference)
        {
            return FindAndGetPdfDictionary(reference);
        }

        public PdfObject ReadIndirectObject(PdfIndirectReference reference)
        {
            return FindAndGetIndirectObject(reference);
        }
    }
}
