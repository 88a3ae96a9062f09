using SweepEdge = A.OffsetEdge;

namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// A proper crossing of two sweep edges at a point.
	/// </summary>
	internal class EdgeCrossing
	{
		public EdgeCrossing(double x, double y, SweepEdge first, SweepEdge second)
		{
			X = x;
			Y = y;
			First = first;
			Second = second;
		}

		public double X { get; set; }

		public double Y { get; set; }

		public SweepEdge First { get; set; }

		public SweepEdge Second { get; set; }

		/// <summary>
		/// Orders crossings from left to right, then from bottom to top.
		/// </summary>
		public static int Compare(EdgeCrossing first, EdgeCrossing second)
		{
			int result = first.X.CompareTo(second.X);
			if (result == 0)
			{
				result = first.Y.CompareTo(second.Y);
			}
			return result;
		}
	}
}
