using System;

namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// A segment of a contour with the index of its starting point in the contour.
	/// </summary>
	internal class PolySegment
	{
		private HatchPoint start;
		private HatchPoint end;
		private int index;

		public PolySegment(HatchPoint start, HatchPoint end, int index)
		{
			this.start = start;
			this.end = end;
			this.index = index;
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

		public int Index
		{
			get
			{
				return index;
			}
		}

		/// <summary>
		/// Orders segments by their left end, as the sweep expects.
		/// </summary>
		public static int Compare(PolySegment first, PolySegment second)
		{
			double firstMinX = Math.Min(first.start.X, first.end.X);
			double secondMinX = Math.Min(second.start.X, second.end.X);
			int result = firstMinX.CompareTo(secondMinX);
			if (result == 0)
			{
				result = first.index.CompareTo(second.index);
			}
			return result;
		}
	}
}
