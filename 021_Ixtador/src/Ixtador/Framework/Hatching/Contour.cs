using System.Collections.Generic;

namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// A polygon outline of hatch points, closed from the last point back to the first unless
	/// IsClosed is cleared.
	/// </summary>
	internal class Contour
	{
		private List<HatchPoint> points;
		private bool isClosed;

		public Contour()
		{
			points = new List<HatchPoint>();
			isClosed = true;
		}

		public List<HatchPoint> Points
		{
			get
			{
				return points;
			}
		}

		public bool IsClosed
		{
			get
			{
				return isClosed;
			}
			set
			{
				isClosed = value;
			}
		}

		/// <summary>
		/// A contour needs at least three points to enclose an area.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return points.Count > 2;
			}
		}

		/// <summary>
		/// Signed area by the shoelace formula; positive for counter-clockwise points.
		/// </summary>
		public double gpa()
		{
			return GetSignedArea(points);
		}

		public Contour Clone()
		{
			Contour copy = new Contour();
			copy.isClosed = isClosed;
			foreach (HatchPoint point in points)
			{
				copy.points.Add(point.Clone());
			}
			return copy;
		}

		internal static double GetSignedArea(List<HatchPoint> list)
		{
			double area = 0.0;
			int count = list.Count;
			if (count > 2)
			{
				HatchPoint previous = list[count - 1];
				for (int i = 0; i < count; i++)
				{
					HatchPoint current = list[i];
					area += previous.X * current.Y - current.X * previous.Y;
					previous = current;
				}
			}
			return area / 2.0;
		}
	}
}
