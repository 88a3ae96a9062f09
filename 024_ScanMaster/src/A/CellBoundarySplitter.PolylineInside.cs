namespace A
{
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;

    internal partial class CellBoundarySplitter
    {
        /// <summary>
        /// Whether the polyline lies in the shapes, judged at the middle of its edge from the
        /// vertex at index: true when one of the shapes holds that point inside. location ends as
        /// where the point lies for the last shape asked. While the point falls on a shape's
        /// outline and moveOn holds, the test steps on by step edges (index follows it).
        /// </summary>
        private static bool IsEdgeMiddleInShapes(IxtadorShape shape, List<IxtadorShape> shapes, ref int index, int step, bool moveOn, ref PointLocation location)
        {
            IList<IxtadorPoint> vertices = ((IxtadorPolyline)shape).Vertices;
            while (index >= 0 && index < vertices.Count)
            {
                IxtadorPoint start = vertices[index];
                IxtadorPoint end = vertices[(index + 1) % vertices.Count];
                IxtadorPoint middle = new IxtadorPoint((start.X + end.X) / 2f, (start.Y + end.Y) / 2f);
                bool onOutline = false;
                foreach (IxtadorShape part in shapes)
                {
                    location = part.WhereThePointIs(middle);
                    if (location == PointLocation.Inside)
                    {
                        return true;
                    }
                    onOutline |= location == PointLocation.OnTheShape;
                }
                if (!onOutline || !moveOn || step <= 0)
                {
                    break;
                }
                index += step;
            }
            return false;
        }
    }
}
