using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Reads the vertices of a polyline for the polygon clipper and the polyline simplifier.
    /// </summary>
    internal static class PolylineUtils
    {
        public static List<IxtadorPoint> GetVertices(IxtadorPolyline polyline) { return polyline.Vertices; }
    }
}
