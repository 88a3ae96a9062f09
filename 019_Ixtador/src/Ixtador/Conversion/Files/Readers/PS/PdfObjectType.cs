namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Kind of a PDF object read from a file.
    /// </summary>
    public enum PdfObjectType
    {
        Undefined,
        PdfObject,
        Number,
        String,
        Name,
        Array,
        Dictionary,
        Stream,
        IndirectObject,
        IndirectReference
    }
}
