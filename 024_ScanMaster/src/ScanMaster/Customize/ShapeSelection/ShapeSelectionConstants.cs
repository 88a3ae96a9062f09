/*
 * Fixed strings for a shape-selection filter: two selection scopes, shape type names, comparison
 * operators, shape property names and two boolean texts. ShapeSelectionMath switches on the
 * operator and property strings, so a caller's string matches only when it is exactly equal,
 * including case, spaces and parentheses. Changing a value changes what callers must pass, and an
 * unmatched string makes those matchers return false or compare against 0.
 */
namespace ScanMaster.Customize.ShapeSelection
{
    /// <summary>
    /// Every member is a const, so the C# compiler copies each value into the code that uses it,
    /// and the values can serve as switch case labels.
    /// </summary>
    public class ShapeSelectionConstants
    {
        public const string FilterSelectionTypeEntireDocument = "Entire Document";
        public const string FilterSelectionTypeSelectedShapes = "Selected Shapes";

        /// <summary>
        /// ShapeTypeText and PropertyTypeText share the text "Text", so the two cannot be told
        /// apart by value or used as case labels in one switch.
        /// </summary>
        public const string ShapeTypeCircle = "Circle";
        public const string ShapeTypeBarcode = "Barcode";
        public const string ShapeTypeBezier = "Bezier";
        public const string ShapeTypeDot = "Dot";
        public const string ShapeTypeLayer = "Layer";
        public const string ShapeTypeLine = "Line";
        public const string ShapeTypeRasterImage = "Raster Image";
        public const string ShapeTypeText = "Text";
        public const string ShapeTypePathText = "PathText";
        public const string ShapeTypePath = "Path";
        public const string ShapeTypeSpiral = "Spiral";
        public const string ShapeTypeSymmetricPolygon = "Symmetric Polygon";
        public const string ShapeTypeArc = "Circular Arc";
        public const string ShapeTypeEllipse = "Ellipse";
        public const string ShapeTypeEllipticalArc = "Elliptical Arc";
        public const string ShapeTypePolyline = "Polyline";
        public const string ShapeTypeRectangle = "Rectangle";
        public const string ShapeTypeUnknown = "Unknown";

        /// <summary>
        /// The matchers in ShapeSelectionMath handle only the first five operators, and "==" there
        /// means a difference below an epsilon rather than exact equality. Any other operator
        /// string leaves them returning false.
        /// </summary>
        public const string OperatorTypeGreaterThanEq   = ">=";
        public const string OperatorTypeSmallerThanEq   = "<=";
        public const string OperatorTypeGreaterThan     = ">";
        public const string OperatorTypeSmallerThan     = "<";
        public const string OperatorTypeEqual           = "==";
        public const string OperatorTypeHorizontal      = "Horizontal(0,180)";
        public const string OperatorTypeVertical        = "Vertical(90,270)";
        public const string OperatorTypeAngled          = "Angled";
        public const string OperatorTypeContains        = "Contains";
        public const string OperatorTypeTextEquals      = "Equals";
        public const string OperatorTypeTextRegEx       = "Reg.Ex.";

        /// <summary>
        /// ShapePropertyMatchValue reads LocationX, LocationY, Width, Height and Length from a
        /// line. ShapePropertyMatchValueBarcode reads CenterX, CenterY, Radius, Radius(Pitch) and
        /// Vertex Count.
        /// </summary>
        public const string PropertyTypeRadius          = "Radius";
        public const string PropertyTypeCenterX         = "CenterX";
        public const string PropertyTypeCenterY         = "CenterY";
        public const string PropertyTypeStartX          = "StartX";
        public const string PropertyTypeStartY          = "StartY";
        public const string PropertyTypeEndX            = "EndX";
        public const string PropertyTypeEndY            = "EndY";
        public const string PropertyTypeAngle           = "Angle";
        public const string PropertyTypeWidth           = "Width";
        public const string PropertyTypeHeight          = "Height";
        public const string PropertyTypeLength          = "Length";
        public const string PropertyTypeLocationX       = "LocationX";
        public const string PropertyTypeLocationY       = "LocationY";
        public const string PropertyTypeStartAngle      = "Start Angle";
        public const string PropertyTypeSweepAngle      = "Sweep Angle";
        public const string PropertyTypeName            = "Name";
        public const string PropertyTypeText            = "Text";
        public const string PropertyTypeRadiusInner     = "Radius(Inner)";
        public const string PropertyTypeRadiusOuter     = "Radius(Outer)";
        public const string PropertyTypeRadiusPitch     = "Radius(Pitch)";
        public const string PropertyTypeRadiusAngle     = "Radius(Angle)";
        public const string PropertyTypeRotationInner   = "Rotation(Inner)";
        public const string PropertyTypeRotationOuter   = "Rotation(Outer)";
        public const string PropertyTypeNoOfSides       = "No of Sides";
        public const string PropertyTypeMajorLength     = "Major Length";
        public const string PropertyTypeMinorLength     = "Minor Length";
        public const string PropertyTypeAxisAngle       = "Axis Angle";
        public const string PropertyTypeOpen            = "Open";
        public const string PropertyTypeClosed          = "Closed";
        public const string PropertyTypeVertexCount     = "Vertex Count";

        /// <summary>
        /// These are the same texts that bool.ToString() gives, and bool.Parse accepts them.
        /// </summary>
        public const string BoolValueTypeTrue  = "True";
        public const string BoolValueTypeFalse = "False";
    }
}
