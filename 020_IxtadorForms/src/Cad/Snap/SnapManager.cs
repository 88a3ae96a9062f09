using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// Helpers shared by the snapping techniques: the candidate list of one snap and the polar
	/// (directional) search.
	/// </summary>
	internal static class SnapManager
	{
		/// <summary>
		/// A new, empty list on every read: the candidates of one snap.
		/// </summary>
		public static IList<BasicSnapPoint> PlainPointsCollection => new List<BasicSnapPoint>();

		/// <summary>
		/// Looks for the polar line nearest to the point: from each base point, the direction to
		/// the point is rounded to a multiple of stepAngle (degrees); if the point lies within
		/// tolerance of that line, its projection on the line is a candidate. The nearest candidate
		/// is the snap point and its base point goes into targetedPoints. If the polar line of a
		/// second base point crosses that line within tolerance of the point, the crossing is the
		/// snap point and that base point is targeted too.
		/// </summary>
		public static bool FindPolarSnapPoint(IList<IxtadorPoint> basePoints, IxtadorPoint point, float stepAngle, float tolerance, out IxtadorPoint snapPoint, IList<IxtadorPoint> targetedPoints)
		{
			snapPoint = null;
			if (stepAngle <= 0f)
				return false;

			float step = stepAngle * (float)Math.PI / 180f;
			float nearestOffset = float.MaxValue;
			int nearest = -1;
			float[] angles = new float[basePoints.Count];
			for (int i = 0; i < basePoints.Count; i++)
			{
				float dx = point.X - basePoints[i].X;
				float dy = point.Y - basePoints[i].Y;
				angles[i] = (float)Math.Round(Math.Atan2(dy, dx) / step) * step;
				float offset = Math.Abs(dy * (float)Math.Cos(angles[i]) - dx * (float)Math.Sin(angles[i]));
				if (offset <= tolerance && offset < nearestOffset)
				{
					nearestOffset = offset;
					nearest = i;
				}
			}

			if (nearest < 0)
				return false;

			IxtadorPoint origin = basePoints[nearest];
			float cos = (float)Math.Cos(angles[nearest]);
			float sin = (float)Math.Sin(angles[nearest]);
			float along = (point.X - origin.X) * cos + (point.Y - origin.Y) * sin;
			snapPoint = new IxtadorPoint(origin.X + along * cos, origin.Y + along * sin);
			targetedPoints.Add(origin);

			for (int i = 0; i < basePoints.Count; i++)
			{
				float cos2 = (float)Math.Cos(angles[i]);
				float sin2 = (float)Math.Sin(angles[i]);
				float denominator = cos * sin2 - sin * cos2;
				if (i == nearest || Math.Abs(denominator) < 1E-06f)
					continue;

				// Distance along the first line to where the second one crosses it.
				float t = ((basePoints[i].X - origin.X) * sin2 - (basePoints[i].Y - origin.Y) * cos2) / denominator;
				var crossing = new IxtadorPoint(origin.X + t * cos, origin.Y + t * sin);
				if (Math.Abs(crossing.X - point.X) <= tolerance && Math.Abs(crossing.Y - point.Y) <= tolerance)
				{
					snapPoint = crossing;
					targetedPoints.Add(basePoints[i]);
					break;
				}
			}

			return true;
		}
	}
}
