namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Creates and reads the points of clipping nodes for Polygon.
    /// </summary>
    internal static class NodePointUtils
    {
        public static NodePoint Create() { return new NodePoint(); }
        public static NodePoint Create(double x, double y) { return new NodePoint(x, y); }
        public static double GetCoordinateX(NodePoint point) { return point.X; }
        public static double GetCoordinateY(NodePoint point) { return point.Y; }
        public static void SetCoordinateX(NodePoint point, double x) { point.X = x; }
        public static void SetCoordinateY(NodePoint point, double y) { point.Y = y; }
    }
}
