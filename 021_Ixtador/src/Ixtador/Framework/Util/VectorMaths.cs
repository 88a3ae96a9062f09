using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
	/// <summary>
	/// Vector helpers that place a point along a segment: the segment's unit direction is the
	/// normal of the line through its start that stands across it.
	/// </summary>
	public static class VectorMaths
	{
		/// <summary>
		/// Gets the unit vector from the start point to the end point.
		/// </summary>
		public static IxtadorPoint GetNormalVector(IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			float length = startPoint.Distance(endPoint);
			return new IxtadorPoint((endPoint.X - startPoint.X) / length, (endPoint.Y - startPoint.Y) / length);
		}

		/// <summary>
		/// Gets the signed distance of a point from the line through linePoint with the given unit
		/// normal.
		/// </summary>
		public static float GetDistanceFromPointToLine(IxtadorPoint linePoint, IxtadorPoint normalVector, IxtadorPoint point)
		{
			return ((point.X - linePoint.X) * normalVector.X) + ((point.Y - linePoint.Y) * normalVector.Y);
		}

		/// <summary>
		/// Gets a distance as a ratio of the segment's length.
		/// </summary>
		public static float GetRatioToSegmentLength(float distance, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			return distance / startPoint.Distance(endPoint);
		}
	}
}
