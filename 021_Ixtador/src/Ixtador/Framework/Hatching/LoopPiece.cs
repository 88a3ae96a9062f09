using System;
using System.Collections.Generic;

namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// A run of contour points between two split points, paired with its reversed twin and
	/// linked to the piece that follows it in an assembled loop.
	/// </summary>
	internal class LoopPiece
	{
		private List<HatchPoint> points;
		private LoopPiece twin;
		private LoopPiece next;
		private bool visited;
		private double area;

		public LoopPiece()
		{
			points = new List<HatchPoint>();
		}

		public List<HatchPoint> Points
		{
			get
			{
				return points;
			}
		}

		public LoopPiece Twin
		{
			get
			{
				return twin;
			}
			set
			{
				twin = value;
			}
		}

		public LoopPiece Next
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

		public bool Visited
		{
			get
			{
				return visited;
			}
			set
			{
				visited = value;
			}
		}

		public double Area
		{
			get
			{
				return area;
			}
			set
			{
				area = value;
			}
		}

		/// <summary>
		/// Replaces the points with count points of source starting at index.
		/// </summary>
		public void SetPoints(List<HatchPoint> source, int index, int count)
		{
			points.Clear();
			points.AddRange(source.GetRange(index, count));
		}

		/// <summary>
		/// Signed area of the piece closed from its last point back to its first.
		/// </summary>
		public double SignedArea()
		{
			double area = 0.0;
			int count = points.Count;
			if (count > 2)
			{
				HatchPoint previous = points[count - 1];
				for (int i = 0; i < count; i++)
				{
					HatchPoint current = points[i];
					area += previous.X * current.Y - current.X * previous.Y;
					previous = current;
				}
			}
			return area / 2.0;
		}

		/// <summary>
		/// Signed area of the piece run backwards.
		/// </summary>
		public double ReverseArea()
		{
			return -SignedArea();
		}

		/// <summary>
		/// Orders pieces by the direction in which they leave their first point.
		/// </summary>
		public static int Compare(LoopPiece first, LoopPiece second)
		{
			return first.GetStartAngle().CompareTo(second.GetStartAngle());
		}

		private double GetStartAngle()
		{
			if (points.Count < 2)
			{
				return 0.0;
			}
			return Math.Atan2(points[1].Y - points[0].Y, points[1].X - points[0].X);
		}
	}
}
