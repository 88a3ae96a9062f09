namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// A place where a contour is split: a new point on a segment, or an existing vertex. Index is
	/// the position in the contour's point list the split belongs to.
	/// </summary>
	internal class SplitPoint
	{
		public SplitPoint(double x, double y, int index, PolySegment segment)
		{
			X = x;
			Y = y;
			Index = index;
			Segment = segment;
		}

		public SplitPoint(int index, PolySegment segment)
		{
			X = segment.Start.X;
			Y = segment.Start.Y;
			Index = index;
			Segment = segment;
			IsExisting = true;
		}

		public double X { get; }

		public double Y { get; }

		public int Index { get; }

		public PolySegment Segment { get; }

		public bool IsExisting { get; }

		/// <summary>
		/// Orders split points by index, then along their segment from its start.
		/// </summary>
		public static int Compare(SplitPoint first, SplitPoint second)
		{
			int result = first.Index.CompareTo(second.Index);
			if (result == 0)
			{
				result = first.DistanceFromStart().CompareTo(second.DistanceFromStart());
			}
			return result;
		}

		private double DistanceFromStart()
		{
			double dx = X - Segment.Start.X;
			double dy = Y - Segment.Start.Y;
			return (dx * dx) + (dy * dy);
		}
	}
}
