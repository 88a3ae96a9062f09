namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Reads and links the nodes of a clipping ring for Polygon.
    /// </summary>
    internal static class NodeUtils
    {
        /// <summary>
        /// Edge directions a node can carry.
        /// </summary>
        internal static class DirectionValues
        {
            public const int Invalid = int.MinValue;
        }

        public static Node GetNext(Node node) { return node.Next; }
        public static void SetNext(Node node, Node next) { node.Next = next; }
        public static Node GetPrevious(Node node) { return node.Previous; }
        public static void SetPrevious(Node node, Node previous) { node.Previous = previous; }
        public static NodePoint GetStartPoint(Node node) { return node.CurrentPoint; }
        public static NodePoint GetCenterPoint(Node node) { return node.EdgeCenter; }
        public static int GetDirection(Node node) { return node.NextEdge.Direction; }
        public static int GetCountCenter(Node node) { return node.NodeID; }
        public static double GetCurrentParameter(Node node) { return node.Alpha; }
        public static bool IsCenter(Node node) { return node.Intersect; }
        public static bool IsIn(Node node) { return node.Entry; }
        public static void SetInOrOut(Node node, bool entry) { node.Entry = entry; }
        public static bool IsProcessingNode(Node node) { return node.Visited; }
        public static void SetIsSelected(Node node, bool visited) { node.Visited = visited; }
        public static Node GetNodeCrossReference(Node node) { return node.Neighbour; }
        public static void SetNodeCrossReference(Node node, Node neighbour) { node.Neighbour = neighbour; }
        public static Polygon GetNextPolygon(Node node) { return node.NextPolygon; }
        public static void SetNextPolygon(Node node, Polygon polygon) { node.NextPolygon = polygon; }

        /// <summary>
        /// A shallow copy of the node: it shares the links and the point of the source.
        /// </summary>
        public static Node GetShallowNext(Node node) { return new Node(node); }
    }
}
