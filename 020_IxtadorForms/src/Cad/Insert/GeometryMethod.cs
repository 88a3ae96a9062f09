using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Geometry the path text tool needs for shapes it has no own method for.
    /// </summary>
    internal static class GeometryMethod
    {
        /// <summary>
        /// The foot of the perpendicular from the point on the nearest segment of the shape's
        /// polyline, not clamped to the segment's ends; null when the shape has no polyline.
        /// </summary>
        internal static IxtadorPoint GetClosestPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPolyline polyline = PathTextUtil.FindPolylineOfTheShapeAlongTextDirection(shape, PathTextDirection.StartToEnd);
            if (polyline == null || polyline.Points.Count < 2)
            {
                return null;
            }
            int index = PathTextUtil.FindProjectedPointSegment(polyline, point);
            IxtadorPoint start = polyline.Points[index % polyline.Points.Count];
            IxtadorPoint end = polyline.Points[(index + 1) % polyline.Points.Count];
            return IxtadorMath.ProjectOnAxis(start, start.AngleTo(end), point);
        }
    }
}
