using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Fillets between lines and polylines, and at a corner of one polyline (arcs go through
    /// CircleFilletBuilder). The cursor point chooses the kept side of each shape and the fillet
    /// whose centre is its projection on the bisector of the corner; the picks choose the
    /// polyline segments (or the corner vertex). The returned shape is the locus of the centres,
    /// the bisector from the corner as far as a fillet fits, or null when none fits at the point;
    /// newShapes gets the shapes cut back to the tangent points and the arc between them,
    /// oldShapes the shapes they replace, and arc is the fillet arc.
    /// </summary>
    internal static class FilletGeometry
    {
        public static IxtadorShape FilletWithLine(IxtadorLine line, IxtadorShape shape, IxtadorPoint point, IxtadorPoint pickPoint, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IxtadorEllipticalArc arc, out bool result)
        {
            return Fillet(CornerGeometry.Between(line, pickPoint, shape, pickPoint, point), point, 0f, newShapes, oldShapes, out arc, out result);
        }

        public static IxtadorShape FilletPolylineWithShape(IxtadorPolyline polyline, IxtadorShape shape, IxtadorPoint point, IxtadorPoint firstPickPoint, IxtadorPoint secondPickPoint, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IxtadorEllipticalArc arc, out bool result)
        {
            return Fillet(CornerGeometry.Between(polyline, firstPickPoint, shape, secondPickPoint, point), point, 0f, newShapes, oldShapes, out arc, out result);
        }

        public static IxtadorLine FilletPolylineCorner(IxtadorPolyline polyline, IxtadorPoint pickPoint, IxtadorPoint point, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IxtadorEllipticalArc arc, out bool result)
        {
            return Fillet(CornerGeometry.AtVertex(polyline, pickPoint), point, 0f, newShapes, oldShapes, out arc, out result);
        }

        /// <summary>
        /// The fillet of the given radius on the side of the previewed locus (a line from the
        /// corner); false when there is no such locus or the radius does not fit.
        /// </summary>
        public static bool ApplyRadius(IxtadorShape firstShape, IxtadorShape secondShape, IxtadorPoint firstPickPoint, IxtadorPoint secondPickPoint, float radius, IxtadorShape previewShape, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes)
        {
            IxtadorLine locus = previewShape as IxtadorLine;
            if (locus == null)
            {
                return false;
            }
            Fillet(CornerGeometry.Between(firstShape, firstPickPoint, secondShape, secondPickPoint, locus.EndPoint), locus.EndPoint, radius, newShapes, oldShapes, out IxtadorEllipticalArc arc, out bool result);
            return result;
        }

        public static void ApplyRadius(IxtadorPolyline polyline, IxtadorPoint pickPoint, float radius, IxtadorShape previewShape, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes)
        {
            if (previewShape is IxtadorLine locus)
            {
                Fillet(CornerGeometry.AtVertex(polyline, pickPoint), locus.EndPoint, radius, newShapes, oldShapes, out IxtadorEllipticalArc arc, out bool result);
            }
        }

        /// <summary>
        /// The fillet at the corner: of the given radius, or when it is 0, centred at the point's
        /// projection on the bisector; null when it does not fit.
        /// </summary>
        private static IxtadorLine Fillet(CornerGeometry corner, IxtadorPoint point, float radius, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes, out IxtadorEllipticalArc arc, out bool result)
        {
            arc = null;
            result = false;
            if (corner == null || point == null)
            {
                return null;
            }
            corner.Bisector(out float x, out float y, out float cosine, out float sine);
            float reach = System.Math.Min(corner.FirstReach, corner.SecondReach) / cosine;
            IxtadorLine locus = CornerGeometry.CreateLine(corner.Corner, new IxtadorPoint(corner.Corner.X + x * reach, corner.Corner.Y + y * reach));
            float centreDistance = radius > 0f ? radius / sine : (point.X - corner.Corner.X) * x + (point.Y - corner.Corner.Y) * y;
            float tangentLength = centreDistance * cosine;
            if (radius < 0f || !corner.Fits(tangentLength, tangentLength))
            {
                return null;
            }
            IxtadorPoint firstPoint = corner.PointAt(tangentLength, true);
            IxtadorPoint secondPoint = corner.PointAt(tangentLength, false);
            IxtadorPoint centre = new IxtadorPoint(corner.Corner.X + x * centreDistance, corner.Corner.Y + y * centreDistance);
            arc = CornerGeometry.CreateArc(centre, centreDistance * sine, firstPoint, secondPoint);
            corner.AddPieces(firstPoint, secondPoint, arc, newShapes, oldShapes);
            result = true;
            return locus;
        }
    }
}
