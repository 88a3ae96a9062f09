using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using WelveVex.ScanDevice.Base;

namespace A
{
    // The small forwarders the path optimizer's helper calls: each passes its call on to the
    // point, shape, list or math member its callers use it for.

    internal static class OAF
    {
        internal static IxtadorPoint A() { return new IxtadorPoint(); }
    }

    internal static class ZBF
    {
        internal static IxtadorRectangle A() { return new IxtadorRectangle(); }
    }

    internal static class VEH
    {
        internal static List<Subpath> A() { return new List<Subpath>(); }
    }

    internal static class WDH
    {
        internal static IxtadorShape A(IxtadorShape shape) { return shape.Clone(); }
    }

    internal static class IHF
    {
        internal static bool A(IxtadorShape shape, IxtadorRectangle boundary) { return shape.Boundary(boundary); }

        internal static float[] A(Matrix matrix) { return matrix.Elements; }
    }

    internal static class JQF
    {
        internal static float A(IxtadorRectangle rectangle) { return rectangle.Width; }
    }

    internal static class KQF
    {
        internal static float A(IxtadorRectangle rectangle) { return rectangle.Height; }
    }

    internal static class IQF
    {
        internal static double A(double value) { return Math.Sqrt(value); }
    }

    internal static class ZGF
    {
        internal static double A(double angle) { return Math.Cos(angle); }
    }

    internal static class YGF
    {
        internal static double A(double angle) { return Math.Sin(angle); }
    }

    internal static class YEH
    {
        internal static void A(IxtadorPoint point, IxtadorPoint source) { point.CopyFrom(source); }
    }

    internal static class QQG
    {
        internal static void A(IxtadorPoint point, float x, float y) { point.Set(x, y); }
    }

    internal static class RMH
    {
        internal static void A(IxtadorPoint point, float angle) { point.Rotate(angle); }
    }

    internal static class MAF
    {
        internal static void A(IxtadorPoint point, float dx, float dy) { point.Move(dx, dy); }
    }

    internal static class XGF
    {
        internal static IxtadorPoint A(IxtadorPoint point) { return new IxtadorPoint(point); }
    }

    internal static class TPE
    {
        internal static float A(IxtadorPoint point) { return point.X; }
    }

    internal static class SPE
    {
        internal static float A(IxtadorPoint point) { return point.Y; }
    }

    internal static class HDF
    {
        internal static IxtadorPoint A(IxtadorLine line) { return line.StartPoint; }
    }

    internal static class FDF
    {
        internal static IxtadorPoint A(IxtadorLine line) { return line.EndPoint; }
    }

    internal static class JFF
    {
        internal static float A(IxtadorDot dot) { return dot.X; }
    }

    internal static class HFF
    {
        internal static float A(IxtadorDot dot) { return dot.Y; }
    }

    internal static class MEF
    {
        internal static IxtadorPoint A(IxtadorEllipticalArc arc) { return arc.CenterPoint; }
    }

    internal static class KEF
    {
        internal static float A(IxtadorEllipticalArc arc) { return arc.MajorLength; }
    }

    internal static class IEF
    {
        internal static float A(IxtadorEllipticalArc arc) { return arc.RatioMinorMajor; }
    }

    internal static class GEF
    {
        internal static float A(IxtadorEllipticalArc arc) { return arc.StartAngle; }
    }

    internal static class DEF
    {
        internal static float A(IxtadorEllipticalArc arc) { return arc.SweepAngle; }
    }

    internal static class BEF
    {
        internal static float A(IxtadorEllipticalArc arc) { return arc.AxisAngle; }
    }

    internal static class HVF
    {
        internal static void A(IxtadorEllipticalArc arc, float startAngle) { arc.StartAngle = startAngle; }
    }

    internal static class GVF
    {
        internal static void A(IxtadorEllipticalArc arc, float sweepAngle) { arc.SweepAngle = sweepAngle; }
    }

    internal static class IAF
    {
        internal static List<IxtadorPoint> A(IxtadorPolyline polyline) { return polyline.Vertices; }
    }

    internal static class CDF
    {
        internal static bool A(IxtadorPolyline polyline) { return polyline.Closed; }
    }

    internal static class LBF
    {
        internal static int A(List<IxtadorPoint> list) { return list.Count; }
    }

    internal static class HAF
    {
        internal static IxtadorPoint A(List<IxtadorPoint> list, int index) { return list[index]; }
    }

    internal static class GEH
    {
        internal static void A(List<IxtadorPoint> list) { list.Reverse(); }
    }

    internal static class TMH
    {
        internal static IxtadorPoint A(IxtadorSpiral spiral) { return SpiralUtil.GetStartPoint(spiral); }
    }

    internal static class SMH
    {
        internal static IxtadorPoint A(IxtadorSpiral spiral) { return SpiralUtil.GetEndPoint(spiral); }
    }

    internal static class DPE
    {
        internal static bool A(IxtadorSpiral spiral) { return spiral.Outwards; }
    }

    internal static class MIF
    {
        internal static void A(IxtadorSpiral spiral, bool outwards) { spiral.Outwards = outwards; }
    }

    internal static class ZOE
    {
        internal static bool A(IxtadorSpiral spiral) { return spiral.ReturnToStart; }
    }

    internal static class LSE
    {
        internal static IList<IxtadorPoint> A(IxtadorBezierPath bezierPath) { return bezierPath.ControlPoints; }
    }

    internal static class BHF
    {
        internal static int A(IList<IxtadorPoint> list) { return list.Count; }
    }

    internal static class AHF
    {
        internal static IxtadorPoint A(IList<IxtadorPoint> list, int index) { return list[index]; }
    }

    internal static class EEH
    {
        internal static List<IxtadorPoint> A(IList<IxtadorPoint> list) { return new List<IxtadorPoint>(list); }
    }

    internal static class UFH
    {
        internal static List<IxtadorPoint> A(IList<IxtadorPoint> list) { return new List<IxtadorPoint>(list); }
    }

    internal static class TFH
    {
        internal static void A(IList<IxtadorPoint> list) { list.Clear(); }
    }

    internal static class WGF
    {
        internal static void A(IList<IxtadorPoint> list, IxtadorPoint point) { list.Add(point); }
    }

    internal static class ADF
    {
        internal static List<IxtadorPoint>.Enumerator A(List<IxtadorPoint> list) { return list.GetEnumerator(); }
    }

    internal static class XCF
    {
        internal static bool A(ref List<IxtadorPoint>.Enumerator enumerator) { return enumerator.MoveNext(); }
    }

    internal static class ZCF
    {
        internal static IxtadorPoint A(ref List<IxtadorPoint>.Enumerator enumerator) { return enumerator.Current; }
    }

    internal static class PFH
    {
        internal static IList<BezierConnectionMode> A(IxtadorBezierPath bezierPath) { return bezierPath.ConnectionModes; }

        internal static void A(IScanImageRenderer renderer, float x, float y, float z, int durationOfStay) { renderer.AddDot(x, y, z, durationOfStay); }
    }

    internal static class SFH
    {
        internal static List<BezierConnectionMode> A(IList<BezierConnectionMode> list) { return new List<BezierConnectionMode>(list); }
    }

    internal static class XMH
    {
        internal static void A(List<BezierConnectionMode> list) { list.Reverse(); }
    }

    internal static class RFH
    {
        internal static void A(IList<BezierConnectionMode> list) { list.Clear(); }

        internal static void A(IScanImageRenderer renderer, float startX, float startY, float startZ, float endX, float endY, float endZ)
        {
            renderer.AddLine(startX, startY, startZ, endX, endY, endZ);
        }
    }

    internal static class NFH
    {
        internal static void A(IList<BezierConnectionMode> list, BezierConnectionMode mode) { list.Add(mode); }
    }

    internal static class VMH
    {
        internal static int A(List<BezierConnectionMode> list) { return list.Count; }
    }

    internal static class WMH
    {
        internal static BezierConnectionMode A(List<BezierConnectionMode> list, int index) { return list[index]; }
    }

    internal static class BNH
    {
        internal static List<BezierConnectionMode>.Enumerator A(List<BezierConnectionMode> list) { return list.GetEnumerator(); }
    }

    internal static class ZMH
    {
        internal static bool A(ref List<BezierConnectionMode>.Enumerator enumerator) { return enumerator.MoveNext(); }
    }

    internal static class ANH
    {
        internal static BezierConnectionMode A(ref List<BezierConnectionMode>.Enumerator enumerator) { return enumerator.Current; }
    }

    internal static class HSG
    {
        internal static IxtadorPoint A(IxtadorPath path) { return path.StartPointOfPath; }
    }

    internal static class OEH
    {
        internal static void A(IxtadorPath path, IxtadorPoint startPoint) { path.StartPointOfPath = startPoint; }
    }

    internal static class IEH
    {
        internal static IList<Subpath> A(IxtadorPath path) { return path.SubpathList; }
    }

    internal static class MEH
    {
        internal static int A(IList<Subpath> list) { return list.Count; }
    }

    internal static class LEH
    {
        internal static Subpath A(IList<Subpath> list, int index) { return list[index]; }
    }

    internal static class VFH
    {
        internal static void A(IList<Subpath> list) { list.Clear(); }
    }

    internal static class QEH
    {
        internal static IxtadorPoint A(Subpath subpath) { return subpath.SubpathEndPoint; }
    }

    internal static class YMH
    {
        internal static IxtadorShape A(IxtadorPath path, int index) { return path.GetSubpath(index); }
    }

    internal static class TEH
    {
        internal static void A(List<Subpath> list, Subpath subpath) { list.Add(subpath); }
    }

    internal static class SEH
    {
        internal static void A(IxtadorPath path, List<Subpath> subpaths) { path.AddSubpaths(subpaths); }
    }

    internal static class FFH
    {
        internal static Subpath A(IxtadorPolyline polyline) { return new PolylineSubpath(polyline); }
    }

    internal static class UEH
    {
        internal static Subpath A(IxtadorEllipticalArc arc) { return new EllipticalArcSubpath(arc); }
    }

    internal static class WFH
    {
        internal static Subpath A(IxtadorBezierPath bezierPath) { return new BezierSubpath(bezierPath); }
    }

    internal static class GGF
    {
        internal static int A(List<IxtadorShape> list) { return list.Count; }
    }

    internal static class QMH
    {
        internal static IxtadorShape A(List<IxtadorShape> list, int index) { return list[index]; }
    }

    internal static class WBF
    {
        internal static int A(IList<IxtadorShape> list) { return list.Count; }
    }

    internal static class VBF
    {
        internal static IxtadorShape A(IList<IxtadorShape> list, int index) { return list[index]; }
    }

    internal static class UMH
    {
        internal static IList<IxtadorShape> A(ShapeExplodeResult result) { return result.ResultShapesNotMatchingDestinationTypes; }
    }

    internal static class OMH
    {
        internal static void A(IList<PathOptimizerShapeDetail> list, PathOptimizerShapeDetail detail) { list.Add(detail); }
    }

    internal static class PMH
    {
        internal static PathOptimizerShapeDetail A(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint, bool reversible)
        {
            return new PathOptimizerShapeDetail(shape, startPoint, endPoint, reversible);
        }
    }
}
