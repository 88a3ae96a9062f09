using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Chamfers between a line and a line or polyline (or a polyline and a line). The point is
    /// the cursor: it chooses the kept side of each shape, and where a length is not given, the
    /// chamfer through its projection. The position is the pick on the polyline, which chooses
    /// its segment. The parameters and lengths follow the order of the two shapes. newShapes gets
    /// the two shapes cut back and the chamfer line between them, oldShapes the two shapes.
    /// </summary>
    public static class IxtadorLinesMethods
    {
        /// <summary>
        /// Equal lengths, from the cursor's projection on the bisector of the corner.
        /// </summary>
        public static IxtadorLine CalculateChamferShapeIntersectionPoint(IxtadorShape firstShape, IxtadorShape secondShape, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return Chamfer(CornerGeometry.Between(firstShape, position, secondShape, position, point), null, null, point, newShapes, oldShapes, out parameters);
        }

        /// <summary>
        /// The first shape's length given, the second from the cursor's projection on it.
        /// </summary>
        public static IxtadorLine CalculateChamferShapeIntersectionPoint(IxtadorShape firstShape, IxtadorShape secondShape, float firstLength, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return Chamfer(CornerGeometry.Between(firstShape, position, secondShape, position, point), firstLength, null, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferShapeIntersectionPoint(IxtadorShape firstShape, IxtadorShape secondShape, float firstLength, float secondLength, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return Chamfer(CornerGeometry.Between(firstShape, position, secondShape, position, point), firstLength, secondLength, point, newShapes, oldShapes, out parameters);
        }

        /// <summary>
        /// The chamfer at the corner with the lengths given; a length not given comes from the
        /// point. No corner, or lengths that do not fit on the segments, give null, and
        /// parameters without an intersection point.
        /// </summary>
        internal static IxtadorLine Chamfer(CornerGeometry corner, float? firstLength, float? secondLength, IxtadorPoint point, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            parameters = new IntersectionParameters();
            if (corner == null || point == null)
            {
                return null;
            }
            float first, second;
            if (firstLength == null && secondLength == null)
            {
                corner.Bisector(out float x, out float y, out float cosine, out float sine);
                first = ((point.X - corner.Corner.X) * x + (point.Y - corner.Corner.Y) * y) / cosine;
                second = first;
            }
            else
            {
                first = firstLength ?? corner.Along(point, true);
                second = secondLength ?? corner.Along(point, false);
            }
            if (!corner.Fits(first, second))
            {
                return null;
            }
            IxtadorPoint firstPoint = corner.PointAt(first, true);
            IxtadorPoint secondPoint = corner.PointAt(second, false);
            IxtadorLine chamfer = CornerGeometry.CreateLine(firstPoint, secondPoint);
            corner.AddPieces(firstPoint, secondPoint, chamfer, newShapes, oldShapes);
            parameters.IntersectionPoint = corner.Corner;
            parameters.FirstPoint = firstPoint;
            parameters.SecondPoint = secondPoint;
            parameters.FirstPolylineSegmentLength = first;
            parameters.SecondPolylineSegmentLength = second;
            return chamfer;
        }
    }
}
