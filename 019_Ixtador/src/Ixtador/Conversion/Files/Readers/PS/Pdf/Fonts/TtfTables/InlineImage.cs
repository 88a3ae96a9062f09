using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables
{
    /// <summary>
    /// The parameters of the inline image (BI ... ID ... EI) of the Type 3 glyph being drawn.
    /// </summary>
    internal static class InlineImage
    {
        internal static string Filter { get; set; }
        internal static string ColorSpace { get; set; }
        internal static int Width { get; set; }
        internal static int Height { get; set; }
        internal static int BitsPerComponent { get; set; }
        internal static int Columns { get; set; }
        internal static int Rows { get; set; }
        internal static int Kvalue { get; set; }
        internal static bool IsCCITTFaxDecode { get; set; }
    }

    /// <summary>
    /// The tokens of a Type 3 glyph description that give a value: the glyph width operators d0
    /// and d1, the translation of cm, and the inline image keys.
    /// </summary>
    internal enum PdfImageParams
    {
        CharWidth,
        CharWidthAndBoundingBox,
        TranslateX,
        ColorSpace,
        Width,
        Height,
        BitsPerComponent,
        Columns,
        Rows,
        Filter,
        KValue
    }

    /// <summary>
    /// Maps the tokens of a Type 3 glyph description to what they give, under their full and
    /// abbreviated inline image names.
    /// </summary>
    internal static class ImageParamDictionary
    {
        internal static readonly Dictionary<string, PdfImageParams> ParamDictionary = new Dictionary<string, PdfImageParams>
        {
            { "d0", PdfImageParams.CharWidth },
            { "d1", PdfImageParams.CharWidthAndBoundingBox },
            { "cm", PdfImageParams.TranslateX },
            { "CS", PdfImageParams.ColorSpace },
            { "ColorSpace", PdfImageParams.ColorSpace },
            { "W", PdfImageParams.Width },
            { "Width", PdfImageParams.Width },
            { "H", PdfImageParams.Height },
            { "Height", PdfImageParams.Height },
            { "BPC", PdfImageParams.BitsPerComponent },
            { "BitsPerComponent", PdfImageParams.BitsPerComponent },
            { "Columns", PdfImageParams.Columns },
            { "Rows", PdfImageParams.Rows },
            { "F", PdfImageParams.Filter },
            { "Filter", PdfImageParams.Filter },
            { "K", PdfImageParams.KValue },
        };
    }
}
