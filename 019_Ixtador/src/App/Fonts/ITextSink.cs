using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    /// <summary>
    /// What a PDF font loader asks of the document reader: a dictionary entry with references
    /// followed, and the object a reference names.
    /// </summary>
    internal interface ITextSink
    {
        PdfObject GetEntry(PdfDictionary dictionary, string keyName);

        PdfObject Resolve(PdfIndirectReference reference);
    }
}
