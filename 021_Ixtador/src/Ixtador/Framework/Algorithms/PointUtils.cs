using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Creates and reads the points the polygon clipper and the polyline simplifier work on.
    /// </summary>
    internal static class PointUtils
    {
        public static IxtadorPoint Create(float x, float y) { return new IxtadorPoint(x, y); }
        public static float GetX(IxtadorPoint point) { return point.X; }
        public static float GetY(IxtadorPoint point) { return point.Y; }

        /// <summary>
        /// True when the second point lies within the point tolerance of the first.
        /// </summary>
        public static bool LessThanOrEqualTo(IxtadorPoint point, IxtadorPoint other) { return point.EqualXY(other); }
    }
}
