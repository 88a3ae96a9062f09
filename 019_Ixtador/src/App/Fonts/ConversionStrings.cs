namespace App.Fonts
{
    /// <summary>
    /// Messages of the font table readers and the metafile reader.
    /// </summary>
    internal static class MessageStrings
    {
        internal const string TableCmapFlop = "The cmap table of the font is damaged.";
        internal const string TableGlyphFlop = "The glyf table of the font is damaged.";
        internal const string TableGlyphJump = "A glyph of the font is skipped.";
        internal const string TableLocaSomePtrFlop = "The loca table of the font points outside the glyf table.";
        internal const string TablePostInvalid = "The post table of the font is not valid.";
        internal const string FontMacintosh = "Fonts with Macintosh character maps are not supported.";

        internal static class MessageString
        {
            internal const string c_File_not_found = "The file was not found.";
            internal const string c_ShapeDocument_is_null = "There is no shape document to read into.";
        }

        internal static class ExceptionString
        {
            internal const string c_Input_file_is_not_a_format_that_the_transformation_supports = "The input file is not in a format the conversion supports.";
        }

        internal static class TransformString
        {
            internal const string c_WMF_Read_equal_True = "The metafile could not be read.";
        }

        internal static class MetafileReader
        {
            internal const string c_Put_Emf_Shapes_InLayer = "EMF";
            internal const string c_Put_Wmf_Shapes_InLayer = "WMF";
            internal const string c_Put_Clp_Shapes_InLayer = "CLP";
        }
    }

    /// <summary>
    /// Messages of the drill file readers.
    /// </summary>
    internal static class ConversionContext
    {
        internal static class ExceptionMessage
        {
            internal const string spec_DocumentIsNull = "There is no shape document to read the drill file into.";
        }
    }

    internal static class FileConversionResourceStrings
    {
        internal const string DocumentNotFoundTransparencyErrMsg = "There is no shape document to read the drill file into.";
    }

    /// <summary>
    /// Layer name and field separators of the CSV drill file reader.
    /// </summary>
    internal static class StringConstants
    {
        internal const string DRILL_LAYER_NAME = "Drill";
        internal const string CSV_DRILL_FILE_END_OF_DATA = "END";
        internal const string CSV_DRILL_FILE_DATA_COMMA_SEPARATOR = ",";
        internal const string CSV_DRILL_FILE_DATA_SPACE_COMMA_SEPARATOR = " ,";
    }

    /// <summary>
    /// The file extensions by which the drill file reader picks its format reader: Excellon
    /// (.drd, .drl, .tap), CSV (.csv, .txt) and Hans (.sa).
    /// </summary>
    internal static class StringUtility
    {
        internal const string DrdExtension = ".drd";
        internal const string DrlExtension = ".drl";
        internal const string TapExtension = ".tap";
        internal const string CsvExtension = ".csv";
        internal const string TxtExtension = ".txt";
        internal const string SaExtension = ".sa";
    }

    /// <summary>
    /// The fixed-point format specifier the logo writer puts before the writing accuracy.
    /// </summary>
    internal static class FormatSpecifiers
    {
        internal const string FixedPoint = "F";
    }
}
