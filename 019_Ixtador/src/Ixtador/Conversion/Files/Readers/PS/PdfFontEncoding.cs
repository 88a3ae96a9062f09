namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Encoding of a PDF font, parsed by name from the font's Encoding entry ("Identity-H" is read
    /// as IdentityH).
    /// </summary>
    public enum PdfFontEncoding
    {
        Undefined,
        StandardEncoding,
        MacRomanEncoding,
        WinAnsiEncoding,
        MacExpertEncoding,
        PDFDocEncoding,
        IdentityH
    }
}
