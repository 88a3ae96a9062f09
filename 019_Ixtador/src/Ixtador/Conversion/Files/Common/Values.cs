namespace Ixtador.Conversion.Files.Common
{
    /// <summary>
    /// SVG element, attribute and path command names the SVG reader builds shapes from.
    /// </summary>
    internal static class Values
    {
        /// <summary>
        /// Element names.
        /// </summary>
        internal static class Elements
        {
            public const string Rect = "rect";
        }

        /// <summary>
        /// Attribute names.
        /// </summary>
        internal static class Attribute
        {
            public const string PosX = "x";
            public const string PosY = "y";
            public const string Width = "width";
            public const string Height = "height";
            public const string RadiusX = "rx";
            public const string RadiusY = "ry";
            public const string CenterX = "cx";
            public const string CenterY = "cy";
            public const string Raduis = "r";
            public const string Transform = "transform";
            public const string PathData = "d";
        }

        /// <summary>
        /// Path data commands.
        /// </summary>
        internal static class PathTypes
        {
            public const string AbsoluteMove = "M";
            public const string RelativeMove = "m";
            public const string ClosePath = "Z";
            public const string ClosePath2 = "z";
            public const string AbsoluteLine = "L";
            public const string RelativeLine = "l";
            public const string AbsoluteHorizontalLine = "H";
            public const string RelativeHorizontalLine = "h";
            public const string AbsoluteVerticalLine = "V";
            public const string RelativeVerticalLine = "v";
            public const string AbsoluteCubicCurve = "C";
            public const string RelativeCubicCurve = "c";
            public const string AbsoluteSmoothCubicCurve = "S";
            public const string RelativeSmoothCubicCurve = "s";
            public const string AbsoluteQuadraticCurve = "Q";
            public const string RelativeQuadraticCurve = "q";
            public const string AbsoluteSmoothQuadraticCurve = "T";
            public const string RelativeSmoothQuadraticCurve = "t";
            public const string AbsoluteArc = "A";
            public const string RelativeArc = "a";
        }
    }

    /// <summary>
    /// The text size a text element starts from before its style sets one: the CSS "medium"
    /// font size, 16 pixels.
    /// </summary>
    internal static class TextValues
    {
        public const string Height = "16";
        public const string Default = "px";
    }
}
