namespace A
{
    using System.Collections.Generic;
    using System.Linq;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// A line from start to end: "$ScanLine x1 y1 z1 x2 y2 z2".
    /// </summary>
    internal sealed class LineItem : ScriptItem
    {
        public LineItem(float startX, float startY, float startZ, float endX, float endY, float endZ)
        {
            AddCommand("ScanLine", startX, startY, startZ, endX, endY, endZ);
        }
    }

    /// <summary>
    /// A polyline: "$ScanPolyline closed count", then its vertices "x y z", one a line.
    /// </summary>
    internal sealed class PolylineItem : ScriptItem
    {
        public PolylineItem(List<IxtadorPoint> vertices, bool closed)
        {
            AddCommand("ScanPolyline", closed, vertices.Count);
            foreach (IxtadorPoint vertex in vertices)
            {
                AddValues(vertex.X, vertex.Y, vertex.Z);
            }
        }
    }
}
