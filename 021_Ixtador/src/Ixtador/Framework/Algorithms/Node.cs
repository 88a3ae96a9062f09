/*
 * Represents a vertex in a doubly linked ring of nodes, with a neighbour link, intersection and
 * entry flags, an alpha value, and an Edge leading to the next node. A static counter hands out
 * node IDs, and marking a node visited also marks its neighbour. GetCenter and GetDirection choose
 * which edge to read based on the intersection and entry flags.
 */
namespace Ixtador.Framework.Algorithms
{
	public sealed class Node
	{
		private NodePoint currentPoint;

		private Node next;

		private Node previous;

		private Node neighbour;

		private Edge nextEdge;

		private Edge previousEdge;

		private Polygon nextPolygon;

		private double alpha;

		private int nodeId;

		private bool intersect;

		private bool entry;

		private bool visited;

		/// <summary>
		/// Shared by all nodes. The full constructor reads and increments it, so IDs follow
		/// construction order until it is reset through Count.
		/// </summary>
		private static int count;

		public static int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}

		public NodePoint CurrentPoint
		{
			get
			{
				return currentPoint;
			}
			set
			{
				currentPoint = value;
			}
		}

		public Node Next
		{
			get
			{
				return next;
			}
			set
			{
				next = value;
			}
		}

		public Node Previous
		{
			get
			{
				return previous;
			}
			set
			{
				previous = value;
			}
		}

		public int NodeID => nodeId;

		public Edge NextEdge
		{
			get
			{
				return nextEdge;
			}
			set
			{
				nextEdge = value;
			}
		}

		public Edge PreviousEdge
		{
			get
			{
				return previousEdge;
			}
			set
			{
				previousEdge = value;
			}
		}

		public Polygon NextPolygon
		{
			get
			{
				return nextPolygon;
			}
			set
			{
				nextPolygon = value;
			}
		}

		public Node Neighbour
		{
			get
			{
				return neighbour;
			}
			set
			{
				neighbour = value;
			}
		}

		public double Alpha => alpha;

		public bool Intersect => intersect;

		public bool Visited
		{
			set
			{
				visited = value;
				// The check on neighbour.Visited stops two nodes that are each other's neighbour
				// from setting each other back and forth without end.
				if (value && neighbour != null && !neighbour.Visited)
				{
					neighbour.Visited = true;
				}
			}
			get
			{
				return visited;
			}
		}

		public bool Entry
		{
			get
			{
				return entry;
			}
			set
			{
				entry = value;
			}
		}

		public NodePoint EdgeCenter
		{
			get
			{
				return nextEdge.Center;
			}
			set
			{
				nextEdge.Center = value;
			}
		}

		/// <summary>
		/// Copies fields one by one. It keeps the source's ID without touching Count, and it shares
		/// the same Edge and neighbour objects as the source.
		/// </summary>
		public Node(Node newNode)
		{
			currentPoint = newNode.currentPoint;
			next = newNode.next;
			previous = newNode.previous;
			nextPolygon = newNode.nextPolygon;
			intersect = newNode.intersect;
			neighbour = newNode.neighbour;
			alpha = newNode.alpha;
			entry = newNode.entry;
			visited = newNode.visited;
			nodeId = newNode.nodeId;
			nextEdge = newNode.nextEdge;
			previousEdge = newNode.previousEdge;
		}

		public Node(NodePoint nodePoint, NodePoint centerPoint, int direction, Node nextNode, Node previousNode, Polygon nextPoly, bool intersect, Node neighbor, double alpha, bool entry, bool visited, int nodeID)
		{
			currentPoint = nodePoint;
			next = nextNode;
			nextPolygon = nextPoly;
			this.intersect = intersect;
			neighbour = neighbor;
			previous = previousNode;
			this.alpha = alpha;
			this.entry = entry;
			this.visited = visited;
			// With Count at 5, this node gets ID 5 and Count becomes 6.
			int currentCount = Count;
			Count = currentCount + 1;
			nodeID = currentCount;
			nodeId = nodeID;
			nextEdge = new Edge(centerPoint, direction);
			SetCenter(null);
		}

		public void SetCenter(NodePoint center)
		{
			nextEdge.Center = center;
		}

		/// <summary>
		/// Intersection nodes read the neighbour's next edge if that neighbour is an entry,
		/// otherwise its previous edge. Other nodes read their own next or previous edge according
		/// to optionalGate, so PreviousEdge must be assigned first.
		/// </summary>
		public NodePoint GetCenter(bool optionalGate)
		{
			if (Intersect)
			{
				if (neighbour.Entry)
				{
					return neighbour.nextEdge.Center;
				}
				return neighbour.previousEdge.Center;
			}
			if (optionalGate)
			{
				return nextEdge.Center;
			}
			return PreviousEdge.Center;
		}

		public int GetDirection(bool optionalGate)
		{
			if (Intersect)
			{
				if (neighbour.Entry)
				{
					return neighbour.nextEdge.Direction;
				}
				// Travelling the previous edge backwards negates its direction, so a stored 1
				// becomes -1.
				return -1 * neighbour.previousEdge.Direction;
			}
			if (optionalGate)
			{
				return nextEdge.Direction;
			}
			return -1 * PreviousEdge.Direction;
		}
	}
}
