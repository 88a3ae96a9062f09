namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Subtype of a PDF font, parsed by name from the font's Subtype entry.
    /// </summary>
    public enum PdfFontSubType
    {
        Undefined,
        Type0,
        Type1,
        MMType1,
        Type3,
        TrueType,
        CIDFontType0,
        CIDFontType2
    }
}
