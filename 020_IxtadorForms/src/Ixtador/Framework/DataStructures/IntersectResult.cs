using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// Where an edge ray meets a polyline segment end (see A.PolylineSegmentAmender): the point on the shape, the
    /// segment's end point, the polyline's start point, and how far along the path and the
    /// segment the cut reaches.
    /// </summary>
    internal sealed class IntersectResult
    {
        public IxtadorPoint ShapeInt { get; set; }

        public IxtadorPoint SegmentEndPoint { get; set; }

        public IxtadorPoint PolyLineStartPt { get; set; }

        public float LPDistCovered { get; set; }

        public float SegDist2bCovered { get; set; }

        public bool CheckSegmentEnd { get; set; }
    }
}
