using System;

namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// How a second segment meets a first one.
	/// </summary>
	internal enum SegmentRelation
	{
		None,
		Crossing,
		Collinear,
		TouchStart,
		TouchEnd,
		SharedVertex,
	}

	internal static class SegmentIntersector
	{
		/// <summary>
		/// Finds where segment (x3,y3)-(x4,y4) meets segment (x1,y1)-(x2,y2): a crossing inside
		/// both, its start or end touching the inside of the first, a shared end point, or both on
		/// one line. x and y give the meeting point when there is one.
		/// </summary>
		public static SegmentRelation Intersect(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double x, out double y)
		{
			x = 0.0;
			y = 0.0;
			double dx1 = x2 - x1;
			double dy1 = y2 - y1;
			double dx2 = x4 - x3;
			double dy2 = y4 - y3;
			double denominator = (dx1 * dy2) - (dy1 * dx2);
			if (denominator == 0.0)
			{
				return ((x3 - x1) * dy1) - ((y3 - y1) * dx1) == 0.0 ? SegmentRelation.Collinear : SegmentRelation.None;
			}
			double t = (((x3 - x1) * dy2) - ((y3 - y1) * dx2)) / denominator;
			double u = (((x3 - x1) * dy1) - ((y3 - y1) * dx1)) / denominator;
			if (t < 0.0 || t > 1.0 || u < 0.0 || u > 1.0)
			{
				return SegmentRelation.None;
			}
			x = x1 + (t * dx1);
			y = y1 + (t * dy1);
			bool insideFirst = t > 0.0 && t < 1.0;
			if (insideFirst && u > 0.0 && u < 1.0)
			{
				return SegmentRelation.Crossing;
			}
			if (insideFirst)
			{
				return u == 0.0 ? SegmentRelation.TouchStart : SegmentRelation.TouchEnd;
			}
			return (u == 0.0 || u == 1.0) ? SegmentRelation.SharedVertex : SegmentRelation.None;
		}
	}
}
