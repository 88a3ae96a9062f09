/*
 * A mutable double-precision 2D point used by Node and Edge. Clone returns a new instance with the
 * same coordinates, so later edits to either point leave the other unchanged.
 */
namespace Ixtador.Framework.Algorithms
{
	public sealed class NodePoint
	{
		private double x;

		private double y;

		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		public NodePoint()
		{
		}

		public NodePoint(double xCoordinate, double yCoordinate)
		{
			x = xCoordinate;
			y = yCoordinate;
		}

		public NodePoint Clone()
		{
			NodePoint nodePoint = new NodePoint();
			nodePoint.x = x;
			nodePoint.y = y;
			return nodePoint;
		}
	}
}
