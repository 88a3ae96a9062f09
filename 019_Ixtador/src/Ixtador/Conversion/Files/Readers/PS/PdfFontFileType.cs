namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Where a PDF font's glyphs come from: a standard (installed) font or an embedded FontFile2.
    /// </summary>
    public enum PdfFontFileType
    {
        STANDARD,
        FONTRFILE2
    }
}
