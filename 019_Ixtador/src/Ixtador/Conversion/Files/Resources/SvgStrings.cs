namespace Ixtador.Conversion.Files.Resources
{
    /// <summary>
    /// Element names, attribute names, path commands and header comments the SVG writer writes.
    /// A name followed by a value ends with the separator the value needs (a path command, "Key: ",
    /// "stroke:").
    /// </summary>
    internal static class SvgStrings
    {
        // document
        internal const string DocumentTagName = "svg";
        internal const string DocumentAttributeNameWidth = "width";
        internal const string DocumentAttributeNameHeight = "height";
        internal const string DocumentAttributeViewBox = "viewBox";
        internal const string DocumentAttributeNameVersion = "version";
        internal const string DocumentAttributeValueVersion = "1.1";
        internal const string DocumentAttributeNameOnLoad = "onload";
        internal const string DocumentAttributeValueOnLoad = "init(evt)";
        internal const string DocumentAttributeNameXmlns = "xmlns";
        internal const string DocumentAttributeValueXmlns = "http://www.w3.org/2000/svg";

        // header comments
        internal const string DocumentCommentDescription = " Description: ";
        internal const string DocumentCommentCreator = " Creator: ";
        internal const string DocumentCommentDate = " Date: ";
        internal const string DocumentCommentUpperRightX = " Upper right: (";
        internal const string DocumentCommentLowerLeftX = " Lower left: (";
        internal const string DocumentCommentUpperRightXScaled = " Upper right, scaled: (";
        internal const string DocumentCommentLowerLeftXScaled = " Lower left, scaled: (";
        internal const string DocumentCommentMid = ", ";
        internal const string DocumentCommentEnd = ") ";
        internal const string DocumentCommentHeight = " Height: ";
        internal const string DocumentCommentWidth = " Width: ";

        // units of the document size
        internal const string AttributeUnitWidth = "mm";
        internal const string AttributeUnitCm = "cm";
        internal const string AttributeUnitIn = "in";

        // common elements and attributes
        internal const string GroupTagName = "g";
        internal const string DefsTagName = "defs";
        internal const string CommentTagName = "desc";
        internal const string IdAttributeName = "id";
        internal const string CommonAttributeNameStyle = "style";
        internal const string FillStyle = "fill";
        internal const string NoFillStyle = "no fill";
        internal const string StyleAttributeValueFillNone = "fill:none;";
        internal const string StyleAttributeValueStroke = "stroke:";
        internal const string StyleAttributeValueSemiColon = ";";
        internal const string StyleAttributeValueStrokeWidth = "stroke-width:";
        internal const string Transform_Rotate_start = "translate(";
        internal const string Transform_Rotate_mid = ") rotate(";
        internal const string Transform_Rotate_end = ")";

        // shapes
        internal const string LineTagName = "line";
        internal const string LineAttributeNameX1 = "x1";
        internal const string LineAttributeNameY1 = "y1";
        internal const string LineAttributeNameX2 = "x2";
        internal const string LineAttributeNameY2 = "y2";
        internal const string PolylineTagName = "polyline";
        internal const string PolygonTagName = "polygon";
        internal const string PolylineAttributeNamePoints = "points";
        internal const string RectTagName = "rect";
        internal const string RectAttributeNameX = "x";
        internal const string RectAttributeNameY = "y";
        internal const string RectAttributeNameWidth = "width";
        internal const string RectAttributeNameHeight = "height";
        internal const string CircleTagName = "circle";
        internal const string CircleAttributeNameCX = "cx";
        internal const string CircleAttributeNameCY = "cy";
        internal const string CircleAttributeNameR = "r";
        internal const string EllipseTagName = "ellipse";
        internal const string EllipseAttributeNameCX = "cx";
        internal const string EllipseAttributeNameCY = "cy";
        internal const string EllipseAttributeNameRX = "rx";
        internal const string EllipseAttributeNameRY = "ry";
        internal const string EllipseAttributeNameTransform = "transform";
        internal const string ImageTagName = "image";
        internal const string ImageIdName = "image";
        internal const string ImageData = "data:image/bmp;base64,";
        internal const string ImageAttributeNameX = "x";
        internal const string ImageAttributeNameY = "y";
        internal const string ImageAttributeNameWidth = "width";
        internal const string ImageAttributeNameHeight = "height";
        internal const string ImageAttributeNameXLinkHref = "xlink:href";
        internal const string XlinkUseTagName = "use";
        internal const string XlinkUseAttributeNameX = "x";
        internal const string XlinkUseAttributeNameY = "y";
        internal const string XlinkUseAttributeNameXLinkHref = "xlink:href";
        internal const string XlinkUseHrefFirstUrlValue = "#";

        // path data
        internal const string PathTagName = "path";
        internal const string PathAttributeNameD = "d";
        internal const string PathDataMoveTo = "M";
        internal const string PathDataRMoveTo = "m";
        internal const string PathDataLineTo = "L";
        internal const string PathDataRLineTo = "l";
        internal const string PathDataLineH = "H";
        internal const string PathDataRLineH = "h";
        internal const string PathDataLineV = "V";
        internal const string PathDataRLineV = "v";
        internal const string PathDataCommandBezier = "C";
        internal const string PathDataCommandBezierTo = "c";
        internal const string PathDataCommandQuadraticTo = "Q";
        internal const string PathDataCommandRQuadraticTo = "q";
        internal const string PathDataArcTo = "A";
        internal const string PathDataRArcTo = "a";
        internal const string PathDataZ = "Z";
    }
}
