/*
 * Holds an edge's center point, which can be replaced later, and a fixed integer direction that
 * Node reads and negates when an edge is travelled backwards.
 */
namespace Ixtador.Framework.Algorithms
{
	public sealed class Edge
	{
		private NodePoint center;

		private int direction;

		public NodePoint Center
		{
			get
			{
				return center;
			}
			set
			{
				center = value;
			}
		}

		public int Direction => direction;

		public Edge(NodePoint centerPoint, int direction)
		{
			center = centerPoint;
			this.direction = direction;
		}
	}
}
