namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Creates the nodes of a clipping ring and reads a polygon's first node.
    /// </summary>
    internal static class PolygonUtils
    {
        public static Node Create(NodePoint nodePoint, NodePoint centerPoint, int direction, Node nextNode, Node previousNode, Polygon nextPoly, bool intersect, Node neighbor, double alpha, bool entry, bool visited, int nodeID)
        {
            return new Node(nodePoint, centerPoint, direction, nextNode, previousNode, nextPoly, intersect, neighbor, alpha, entry, visited, nodeID);
        }

        public static Node GetFirstNode(Polygon polygon) { return polygon.FirstNode; }
    }
}
