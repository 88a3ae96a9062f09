namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Role of a PDF dictionary: a generic one, a page tree node, a page or a font.
    /// </summary>
    public enum PdfDictionaryType
    {
        Generic,
        Pages,
        Page,
        Font
    }
}
