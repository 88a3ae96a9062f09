using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// The corner found between two picked shapes for a chamfer: the intersection point, the
    /// points on the first and second shape, and the lengths of the two segments that meet there.
    /// </summary>
    public class IntersectionParameters
    {
        public IxtadorPoint IntersectionPoint { get; set; }

        public IxtadorPoint FirstPoint { get; set; }

        public IxtadorPoint SecondPoint { get; set; }

        public float FirstPolylineSegmentLength { get; set; }

        public float SecondPolylineSegmentLength { get; set; }

        public bool HasIntersectionPoint => IntersectionPoint != null;
    }
}
