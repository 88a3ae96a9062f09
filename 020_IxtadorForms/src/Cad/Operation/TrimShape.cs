using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Finds where a piece of a shape being trimmed meets one boundary shape, handing each pair of
    /// shape types to its routine in <see cref="TrimIntersectionUtil"/>. The values are the
    /// piece's own parameters: t on a line, the ellipse angle on an arc, segment and value on a
    /// polyline or Bezier path. A path boundary takes the piece's subpath index (-1 when the piece
    /// is not part of that path) and a polyline piece the id of the shape it belongs to, so a
    /// shape is not cut where it meets itself at a shared vertex.
    /// </summary>
    public static class TrimShape
    {
        public static void IntersectTwoShapes(IxtadorLine trim, IxtadorLine boundary, IList<float> parameters) { TrimIntersectionUtil.LineLineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorLine trim, IxtadorPolyline boundary, IList<float> parameters) { TrimIntersectionUtil.LinePolylineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorLine trim, IxtadorEllipticalArc boundary, IList<float> parameters) { TrimIntersectionUtil.LineEllipticArcIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorLine trim, IxtadorBezierPath boundary, IList<float> parameters) { TrimIntersectionUtil.LineBezierPathIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorLine trim, IxtadorPath boundary, int subpathIndex, IList<float> parameters) { TrimIntersectionUtil.LinePathIntersection(trim, boundary, subpathIndex, parameters); }

        public static void IntersectTwoShapes(IxtadorEllipticalArc trim, IxtadorLine boundary, IList<float> parameters) { TrimIntersectionUtil.EllipticalArcLineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorEllipticalArc trim, IxtadorPolyline boundary, IList<float> parameters) { TrimIntersectionUtil.EllipticalArcPolylineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorEllipticalArc trim, IxtadorEllipticalArc boundary, IList<float> parameters) { TrimIntersectionUtil.EllipticalArcEllipticalArcIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorEllipticalArc trim, IxtadorBezierPath boundary, IList<float> parameters) { TrimIntersectionUtil.EllipticalArcBezierPathIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorEllipticalArc trim, IxtadorPath boundary, int subpathIndex, IList<float> parameters) { TrimIntersectionUtil.EllipticalArcPathIntersection(trim, boundary, subpathIndex, parameters); }

        public static void IntersectTwoShapes(IxtadorPolyline trim, IxtadorLine boundary, IList<PolylineParameter> parameters) { TrimIntersectionUtil.PolylineLineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorPolyline trim, int trimShapeId, IxtadorPolyline boundary, IList<PolylineParameter> parameters) { TrimIntersectionUtil.PolylinePolylineIntersection(trim, trimShapeId, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorPolyline trim, IxtadorEllipticalArc boundary, IList<PolylineParameter> parameters) { TrimIntersectionUtil.PolylineEllipticalArcIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorPolyline trim, IxtadorBezierPath boundary, IList<PolylineParameter> parameters) { TrimIntersectionUtil.PolylineBezierPathIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorPolyline trim, int trimShapeId, IxtadorPath boundary, int subpathIndex, IList<PolylineParameter> parameters) { TrimIntersectionUtil.PolylinePathIntersection(trim, trimShapeId, boundary, subpathIndex, parameters); }

        public static void IntersectTwoShapes(IxtadorBezierPath trim, IxtadorLine boundary, IList<BezierParameter> parameters) { TrimIntersectionUtil.BezierLineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorBezierPath trim, IxtadorPolyline boundary, IList<BezierParameter> parameters) { TrimIntersectionUtil.BezierPolylineIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorBezierPath trim, IxtadorEllipticalArc boundary, IList<BezierParameter> parameters) { TrimIntersectionUtil.BezierEllipticalArcIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorBezierPath trim, IxtadorBezierPath boundary, IList<BezierParameter> parameters) { TrimIntersectionUtil.BezierBezierIntersection(trim, boundary, parameters); }

        public static void IntersectTwoShapes(IxtadorBezierPath trim, IxtadorPath boundary, int subpathIndex, IList<BezierParameter> parameters) { TrimIntersectionUtil.BezierPathPathIntersection(trim, boundary, subpathIndex, parameters); }
    }
}
