using System;

namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// A straight edge of a contour ring, linked to the next edge of the ring and kept with its
	/// bounding box for the sweep.
	/// </summary>
	internal class SweepEdge
	{
		private HatchPoint start;
		private HatchPoint end;
		private EdgeDirection direction;
		private SweepEdge next;
		private EdgeChain chain;
		private double minX;
		private double minY;
		private double maxX;
		private double maxY;

		public SweepEdge(double startX, double startY, double endX, double endY, EdgeDirection direction)
		{
			start = new HatchPoint(startX, startY);
			end = new HatchPoint(endX, endY);
			this.direction = direction;
			UpdateBounds();
		}

		public HatchPoint Start
		{
			get
			{
				return start;
			}
		}

		public HatchPoint End
		{
			get
			{
				return end;
			}
		}

		public EdgeDirection Direction
		{
			get
			{
				return direction;
			}
		}

		public SweepEdge Next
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

		public EdgeChain Chain
		{
			get
			{
				return chain;
			}
			set
			{
				chain = value;
			}
		}

		public double MinX
		{
			get
			{
				return minX;
			}
		}

		public double MinY
		{
			get
			{
				return minY;
			}
		}

		public double MaxX
		{
			get
			{
				return maxX;
			}
		}

		public double MaxY
		{
			get
			{
				return maxY;
			}
		}

		/// <summary>
		/// Recomputes the bounding box after an end point has moved.
		/// </summary>
		public void UpdateBounds()
		{
			minX = Math.Min(start.X, end.X);
			maxX = Math.Max(start.X, end.X);
			minY = Math.Min(start.Y, end.Y);
			maxY = Math.Max(start.Y, end.Y);
		}

		/// <summary>
		/// Orders edges by their left end, as the sweep expects.
		/// </summary>
		public static int Compare(SweepEdge first, SweepEdge second)
		{
			int result = first.minX.CompareTo(second.minX);
			if (result == 0)
			{
				result = first.minY.CompareTo(second.minY);
			}
			return result;
		}
	}
}
