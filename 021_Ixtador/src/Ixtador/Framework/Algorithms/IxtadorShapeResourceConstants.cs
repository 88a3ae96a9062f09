namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The names ShapeResources gives the built-in shapes.
    /// </summary>
    internal static class IxtadorShapeResourceConstants
    {
        public const string SHAPE_NAME_DOT = "Dot";
        public const string SHAPE_NAME_RECTANGLE = "Rectangle";
        public const string SHAPE_NAME_NSIDED_POLYGON = "N-Sided Polygon";
        public const string SHAPE_NAME_NPOINTED_STAR = "N-Pointed Star";
        public const string SHAPE_NAME_CIRCLE = "Circle";
        public const string SHAPE_NAME_ELLIPSE = "Ellipse";
        public const string SHAPE_NAME_CIRCULAR_ARC = "Circular Arc";
        public const string SHAPE_NAME_ELLIPTICAL_ARC = "Elliptical Arc";
        public const string SHAPE_NAME_LINE = "Line";
        public const string SHAPE_NAME_IMAGE = "Image";
        public const string SHAPE_NAME_PATH = "Path";
        public const string SHAPE_NAME_BEZIERPATH = "Bezier Path";
        public const string SHAPE_NAME_GROUP = "Group";
        public const string SHAPE_NAME_TEXT = "Text";
        public const string SHAPE_NAME_LOGO = "Logo";
        public const string SHAPE_NAME_HATCH = "Hatch";
        public const string SHAPE_NAME_RECTANGULAR_ARRAY = "Rectangular Array";
        public const string SHAPE_NAME_POLAR_ARRAY = "Polar Array";
        public const string SHAPE_NAME_SIMPLETEXT = "Simple Text";
    }
}
