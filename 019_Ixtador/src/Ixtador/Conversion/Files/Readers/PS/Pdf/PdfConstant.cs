namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    /// <summary>
    /// Keys and keywords of the PDF syntax the readers look for.
    /// </summary>
    internal static class PdfConstant
    {
        internal const string PDF_RENDERING_RESULT_REF = "R";
        internal const string PDF_DIRECTORY_KEY_PAGES = "Pages";
        internal const string PDF_DIRECTORY_KEY_COUNT = "Count";
        internal const string PDF_DIRECTORY_KEY_KIDS = "Kids";
        internal const string PDF_DICTIONARY_KEY_PARENT = "Parent";
    }
}
