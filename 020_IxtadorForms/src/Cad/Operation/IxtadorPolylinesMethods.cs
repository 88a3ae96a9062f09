using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Chamfers between two polylines, each at the segment nearest its pick, and at a corner of
    /// one polyline, the vertex nearest the pick (position). Lengths and the cursor point are used
    /// as in IxtadorLinesMethods. A corner chamfer puts into newShapes the polyline with the corner
    /// replaced by the chamfer.
    /// </summary>
    public static class IxtadorPolylinesMethods
    {
        public static IxtadorLine CalculateChamferPolylineShapeIntersectionPoint(IxtadorPolyline firstPolyline, IxtadorPolyline secondPolyline, IxtadorPoint point, IxtadorPoint firstPosition, IxtadorPoint secondPosition, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.Between(firstPolyline, firstPosition, secondPolyline, secondPosition, point), null, null, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferPolylineShapeIntersectionPoint(IxtadorPolyline firstPolyline, IxtadorPolyline secondPolyline, float firstLength, IxtadorPoint point, IxtadorPoint firstPosition, IxtadorPoint secondPosition, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.Between(firstPolyline, firstPosition, secondPolyline, secondPosition, point), firstLength, null, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferPolylineShapeIntersectionPointByLengths(IxtadorPolyline firstPolyline, IxtadorPolyline secondPolyline, float firstLength, float secondLength, IxtadorPoint point, IxtadorPoint firstPosition, IxtadorPoint secondPosition, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.Between(firstPolyline, firstPosition, secondPolyline, secondPosition, point), firstLength, secondLength, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferSingleLineShapeIntersectionPoint(IxtadorPolyline polyline, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.AtVertex(polyline, position), null, null, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferSingleLineShapeIntersectionPoint(IxtadorPolyline polyline, float firstLength, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.AtVertex(polyline, position), firstLength, null, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferSingleLineShapeIntersectionPointBySecondLength(IxtadorPolyline polyline, float secondLength, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.AtVertex(polyline, position), null, secondLength, point, newShapes, oldShapes, out parameters);
        }

        public static IxtadorLine CalculateChamferSingleLineShapeIntersectionPointBySecondLength(IxtadorPolyline polyline, float firstLength, float secondLength, IxtadorPoint point, IxtadorPoint position, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IntersectionParameters parameters)
        {
            return IxtadorLinesMethods.Chamfer(CornerGeometry.AtVertex(polyline, position), firstLength, secondLength, point, newShapes, oldShapes, out parameters);
        }
    }
}
