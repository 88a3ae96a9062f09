using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace A
{
    // The small forwarders the design file's scannable calls: each passes its call on to the
    // point, shape, matrix or renderer member its callers use it for.

    internal static class ZDF
    {
        internal static void A(Point3D point, float x) { point.X = x; }
    }

    internal static class XDF
    {
        internal static void A(Point3D point, float y) { point.Y = y; }
    }

    internal static class ZIF
    {
        internal static float A(Point3D point) { return point.X; }
    }

    internal static class YIF
    {
        internal static float A(Point3D point) { return point.Y; }
    }

    internal static class JSE
    {
        internal static float A(Point3D point) { return point.Z; }
    }

    internal static class EQE
    {
        internal static float A(IxtadorPoint point) { return point.X; }
    }

    internal static class DQE
    {
        internal static float A(IxtadorPoint point) { return point.Y; }
    }

    internal static class NHG
    {
        internal static Point3D A() { return new Point3D(); }
    }

    internal static class EDF
    {
        internal static List<Point3D> A() { return new List<Point3D>(); }
    }

    internal static class DDF
    {
        internal static void A(List<Point3D> list, Point3D point) { list.Add(point); }
    }


    internal static class FVF
    {
        internal static Matrix A(Matrix matrix) { return matrix.Clone(); }
    }

    internal static class CJF
    {
        internal static void A(Matrix matrix, float scaleX, float scaleY, MatrixOrder order) { matrix.Scale(scaleX, scaleY, order); }
    }

    internal static class YZF
    {
        internal static ScanShapeType A(ScanShape shape) { return shape.ShapeType; }
    }

    internal static class DJE
    {
        internal static IList<ScanShape> dsd(ScanShape shape, ExplodeMode explodeMode, float tolerance)
        {
            return SmapiShapeExploderHelper.ExplodeScanShape(shape, explodeMode, tolerance);
        }
    }

    internal static class NZF
    {
        internal static ReadOnlyCollection<Point3D> A(PolylineShape polyline) { return polyline.VerticeList; }
    }

    internal static class SYF
    {
        internal static IEnumerable<Point3D> A(ReadOnlyCollection<Point3D> vertices) { return vertices; }
    }

    internal static class OZF
    {
        internal static bool A(PolylineShape polyline) { return polyline.Closed; }
    }

    internal static class XZF
    {
        internal static float A(DotShape dot) { return dot.X; }
    }

    internal static class WZF
    {
        internal static float A(DotShape dot) { return dot.Y; }
    }

    internal static class VZF
    {
        internal static float A(DotShape dot) { return dot.Z; }
    }

    internal static class TZF
    {
        internal static int A(DotShape dot) { return dot.DotDuration; }
    }

    internal static class SZF
    {
        internal static Point3D A(LineShape line) { return line.StartPoint; }
    }

    internal static class QZF
    {
        internal static Point3D A(LineShape line) { return line.EndPoint; }
    }

    /// <summary>
    /// The renderer draws dots, lines and arcs: a polyline is drawn as its lines, closed back to
    /// its first point when it is closed.
    /// </summary>
    internal static class QFH
    {
        internal static void A(IScanImageRenderer renderer, List<Point3D> vertices, bool closed)
        {
            int count = closed && vertices.Count > 2 ? vertices.Count + 1 : vertices.Count;
            for (int i = 1; i < count; i++)
            {
                Point3D start = vertices[i - 1];
                Point3D end = vertices[i % vertices.Count];
                renderer.AddLine(start.X, start.Y, start.Z, end.X, end.Y, end.Z);
            }
        }
    }


}
