using System;
using System.Collections.Generic;
using Ixtador.Framework.Hatching;

namespace A
{
    internal sealed class RDD
    {
        internal static void A(OffsetEdge edge, OffsetEdgeDirection value)
        {
            edge.EdgeDirection = value;
        }

        internal static void B(OffsetEdge edge, OffsetEdgeDirection value)
        {
            edge.EdgeDirection = value;
        }
    }

    internal sealed class VBD
    {
        internal static OffsetEdgeDirection B(OffsetEdge edge)
        {
            return edge.EdgeDirection;
        }
    }

    internal sealed class QDD
    {
        internal static void A(OffsetEdge edge, HatchPoint value)
        {
            edge.StartPoint = value;
        }

        internal static void B(OffsetEdge edge, HatchPoint value)
        {
            edge.StartPoint = value;
        }
    }

    internal sealed class PDD
    {
        internal static void A(OffsetEdge edge, HatchPoint value)
        {
            edge.EndPoint = value;
        }

        internal static void B(OffsetEdge edge, HatchPoint value)
        {
            edge.EndPoint = value;
        }
    }

    internal sealed class TDD
    {
        internal static HatchPoint A(OffsetEdge edge)
        {
            return edge.StartPoint;
        }

        internal static HatchPoint B(OffsetEdge edge)
        {
            return edge.StartPoint;
        }
    }

    internal sealed class SDD
    {
        internal static HatchPoint A(OffsetEdge edge)
        {
            return edge.EndPoint;
        }

        internal static HatchPoint B(OffsetEdge edge)
        {
            return edge.EndPoint;
        }
    }

    internal sealed class ODD
    {
        internal static void A(OffsetEdge edge, double value)
        {
            edge.MinX = value;
        }
    }

    internal sealed class NDD
    {
        internal static void A(OffsetEdge edge, double value)
        {
            edge.MaxX = value;
        }
    }

    internal sealed class MDD
    {
        internal static void A(OffsetEdge edge, double value)
        {
            edge.MinY = value;
        }
    }

    internal sealed class LDD
    {
        internal static void A(OffsetEdge edge, double value)
        {
            edge.MaxY = value;
        }
    }

    internal sealed class UDD
    {
        internal static double A(OffsetEdge edge)
        {
            return edge.MinX;
        }

        internal static double B(OffsetEdge edge)
        {
            return edge.MinX;
        }
    }

    internal sealed class TED
    {
        internal static double A(OffsetEdge edge)
        {
            return edge.MaxX;
        }
    }

    internal sealed class VDD
    {
        internal static double A(OffsetEdge edge)
        {
            return edge.MinY;
        }
    }

    internal sealed class UED
    {
        internal static double A(OffsetEdge edge)
        {
            return edge.MaxY;
        }
    }

    internal sealed class YDD
    {
        internal static void A(OffsetEdge edge, OffsetLoop value)
        {
            edge.Loop = value;
        }
    }

    internal sealed class ZDD
    {
        internal static OffsetLoop A(OffsetEdge edge)
        {
            return edge.Loop;
        }

        internal static OffsetLoop B(OffsetEdge edge)
        {
            return edge.Loop;
        }
    }

    internal sealed class WDD
    {
        internal static void A(OffsetEdge edge, OffsetEdge value)
        {
            edge.NextEdge = value;
        }
    }

    internal sealed class XDD
    {
        internal static OffsetEdge A(OffsetEdge edge)
        {
            return edge.NextEdge;
        }

        internal static OffsetEdge B(OffsetEdge edge)
        {
            return edge.NextEdge;
        }
    }

    internal sealed class CED
    {
        internal static void A(OffsetLoop loop, List<OffsetEdge> value)
        {
            loop.OffsetEdges = value;
        }
    }

    internal sealed class HED
    {
        internal static List<OffsetEdge> A(OffsetLoop loop)
        {
            return loop.OffsetEdges;
        }

        internal static List<OffsetEdge> B(OffsetLoop loop)
        {
            return loop.OffsetEdges;
        }
    }

    internal sealed class JED
    {
        internal static OffsetLoopState A(OffsetLoop loop)
        {
            return loop.LoopState;
        }
    }

    internal sealed class GFD
    {
        internal static void A(PolyCurveEdge edge, HatchPoint value)
        {
            edge.StartPoint = value;
        }
    }

    internal sealed class FFD
    {
        internal static void A(PolyCurveEdge edge, HatchPoint value)
        {
            edge.EndPoint = value;
        }
    }

    internal sealed class EFD
    {
        internal static void A(PolyCurveEdge edge, int value)
        {
            edge.StartIndex = value;
        }
    }

    internal sealed class DFD
    {
        internal static HatchPoint A(PolyCurveEdge edge)
        {
            return edge.StartPoint;
        }

        internal static HatchPoint B(PolyCurveEdge edge)
        {
            return edge.StartPoint;
        }
    }

    internal sealed class CFD
    {
        internal static HatchPoint A(PolyCurveEdge edge)
        {
            return edge.EndPoint;
        }

        internal static HatchPoint B(PolyCurveEdge edge)
        {
            return edge.EndPoint;
        }
    }

    internal sealed class LFD
    {
        internal static void A(EdgeIntersection crossing, double value)
        {
            crossing.X = value;
        }
    }

    internal sealed class KFD
    {
        internal static void A(EdgeIntersection crossing, double value)
        {
            crossing.Y = value;
        }
    }

    internal sealed class JFD
    {
        internal static void A(EdgeIntersection crossing, int value)
        {
            crossing.Index = value;
        }
    }

    internal sealed class IFD
    {
        internal static void A(EdgeIntersection crossing, PolyCurveEdge value)
        {
            crossing.PolyEdge = value;
        }
    }

    internal sealed class HFD
    {
        internal static void A(EdgeIntersection crossing, bool value)
        {
            crossing.IsExists = value;
        }
    }

    internal sealed class PFD
    {
        internal static int A(EdgeIntersection crossing)
        {
            return crossing.Index;
        }
    }

    internal sealed class OFD
    {
        internal static PolyCurveEdge A(EdgeIntersection crossing)
        {
            return crossing.PolyEdge;
        }
    }

    internal sealed class NFD
    {
        internal static double A(EdgeIntersection crossing)
        {
            return crossing.Y;
        }
    }

    internal sealed class MFD
    {
        internal static double A(EdgeIntersection crossing)
        {
            return crossing.X;
        }
    }

    internal sealed class VFD
    {
        internal static void A(BoundarySegment segment, HatchPoint value)
        {
            segment.StartPoint = value;
        }
    }

    internal sealed class UFD
    {
        internal static void A(BoundarySegment segment, HatchPoint value)
        {
            segment.EndPoint = value;
        }
    }

    internal sealed class TFD
    {
        internal static void A(BoundarySegment segment, double value)
        {
            segment.XMin = value;
        }
    }

    internal sealed class SFD
    {
        internal static void A(BoundarySegment segment, double value)
        {
            segment.XMax = value;
        }
    }

    internal sealed class RFD
    {
        internal static void A(BoundarySegment segment, double value)
        {
            segment.YMin = value;
        }
    }

    internal sealed class QFD
    {
        internal static void A(BoundarySegment segment, double value)
        {
            segment.YMax = value;
        }
    }

    internal sealed class PED
    {
        internal static double A(BoundarySegment segment)
        {
            return segment.XMin;
        }
    }

    internal sealed class OED
    {
        internal static double A(BoundarySegment segment)
        {
            return segment.XMax;
        }
    }

    internal sealed class QED
    {
        internal static double A(BoundarySegment segment)
        {
            return segment.YMin;
        }
    }

    internal sealed class RED
    {
        internal static double A(BoundarySegment segment)
        {
            return segment.YMax;
        }
    }

    internal sealed class NED
    {
        internal static HatchPoint A(BoundarySegment segment)
        {
            return segment.StartPoint;
        }
    }

    internal sealed class MED
    {
        internal static HatchPoint A(BoundarySegment segment)
        {
            return segment.EndPoint;
        }
    }

    internal sealed class IED
    {
        internal static List<OffsetEdge> A()
        {
            return new List<OffsetEdge>();
        }
    }

    internal sealed class EED
    {
        internal static int A(List<OffsetEdge> edges)
        {
            return edges.Count;
        }
    }

    internal sealed class DED
    {
        internal static OffsetEdge A(List<OffsetEdge> edges, int index)
        {
            return edges[index];
        }
    }

    internal sealed class GED
    {
        internal static void A(List<OffsetEdge> edges, OffsetEdge edge)
        {
            edges.Add(edge);
        }
    }

    internal sealed class FED
    {
        internal static void A(List<OffsetEdge> edges, Comparison<OffsetEdge> comparison)
        {
            edges.Sort(comparison);
        }
    }

    internal sealed class LED
    {
        internal static int A(List<OffsetLoop> loops)
        {
            return loops.Count;
        }
    }

    internal sealed class KED
    {
        internal static OffsetLoop A(List<OffsetLoop> loops, int index)
        {
            return loops[index];
        }
    }

    internal sealed class YED
    {
        internal static List<BoundarySegment> A()
        {
            return new List<BoundarySegment>();
        }
    }

    internal sealed class XED
    {
        internal static List<BoundarySegment> A(IEnumerable<BoundarySegment> collection)
        {
            return new List<BoundarySegment>(collection);
        }
    }

    internal sealed class WED
    {
        internal static int A(List<BoundarySegment> segments)
        {
            return segments.Count;
        }
    }

    internal sealed class VED
    {
        internal static void A(List<BoundarySegment> segments, Comparison<BoundarySegment> comparison)
        {
            segments.Sort(comparison);
        }
    }

    internal sealed class SED
    {
        internal static BoundarySegment A(List<BoundarySegment> segments, int index)
        {
            return segments[index];
        }
    }

    internal sealed class ZED
    {
        internal static void A(List<BoundarySegment> segments, BoundarySegment segment)
        {
            segments.Add(segment);
        }
    }
}
