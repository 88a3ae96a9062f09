namespace Ixtador.Conversion.Files.Readers.Svg
{
    /// <summary>
    /// Names the SVG reader compares element, attribute, style and path tokens with. A unit name is
    /// the unit's suffix, the way the reader names the document unit it sets from the file, so a
    /// value whose suffix equals the document unit's name is taken unchanged.
    /// </summary>
    internal static class SvgConstants
    {
        // Unit suffixes, as ParseAttributeValues splits them off values.
        public const string PixelUnit = "px";
        public const string PointUnit = "pt";
        public const string PicaUnit = "pc";
        public const string InchUnit = "in";
        public const string MillimeterUnit = "mm";
        public const string CentimeterUnit = "cm";
        public const string PercentageUnit = "%";
        public const string EmUnit = "em";

        // Names of the document unit the reader sets (see ApplyUnits).
        public const string PixelUnitName = "px";
        public const string PointUnitName = "pt";
        public const string PicaUnitName = "pc";
        public const string InchUnitName = "in";
        public const string MillimeterUnitName = "mm";
        public const string CentimeterUnitName = "cm";

        /// <summary>
        /// The name of the document unit for a file without units or in percent: SVG user units,
        /// which the reader counts as pixels (90 to the inch).
        /// </summary>
        public const string DefaultUnitName = "px";

        /// <summary>
        /// SplitTokens compares a word, upper-cased, with this; the inch suffix is then given as
        /// two tokens, InchUnit and InchConstant1, and ParseAttributeValues sets the unit of the
        /// value before it from each.
        /// </summary>
        public const string InchConstant = "IN";

        /// <summary>
        /// The token that follows the inch unit SplitTokens emits for InchConstant.
        /// </summary>
        public const string InchConstant1 = "in";

        /// <summary>
        /// The SVG version the reader accepts besides "1.1".
        /// </summary>
        public const string SupportedVersion = "1.0";

        // Path commands.
        public const string AbsoluteMoveto_M = "M";
        public const string RelativeMovetTo_m = "m";
        public const string AbsoluteCMove_C = "C";
        public const string RelativeCMove_c = "c";
        public const string AbsoluteSMove_S = "S";
        public const string RelativeSMove_s = "s";
        public const string AbsoluteQMove_Q = "Q";
        public const string RelativeQMove_q = "q";
        public const string AbsoluteTMove_T = "T";
        public const string RelativeTMove_t = "t";
        public const string ArcTo_A = "A";
        public const string ArcTo_a = "a";
        public const string HorizontalLineTo_H = "H";
        public const string HorizontalLineTo_h = "h";
        public const string VerticalLineTo_V = "V";
        public const string VerticalLineTo_v = "v";

        // Attributes.
        public const string XAttribute = "x";
        public const string YAttribute = "y";
        public const string WidthAttribute = "width";
        public const string HeightAttribute = "height";
        public const string TransformAttribute = "transform";
        public const string HRefAttribute = "xlink:href";
        public const string MatrixAttribute = "matrix";

        /// <summary>
        /// What an embedded image's href starts with (a data URI).
        /// </summary>
        public const string ImageData = "data:image";

        // Style properties and values.
        public const string FillName_Style = "fill";
        public const string RGBName_Style = "rgb";
        public const string HSLName_Style = "hsl";
        public const string HWBName_Style = "hwb";
        public const string LABName_Style = "lab";

        /// <summary>
        /// A style property whose values are name/value pairs applied like the style attribute.
        /// </summary>
        public const string GlobalCommand_Style = "style";

        /// <summary>
        /// A style property naming a CSS class of the style sheet to apply as well.
        /// </summary>
        public const string CorrespondingCssSelector_Style = "class";

        public const string AnchorAttributeName_Style = "text-anchor";
        public const string MiddleName = "middle";
        public const string EndName = "end";
    }
}
