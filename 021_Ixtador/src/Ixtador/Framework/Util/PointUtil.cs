namespace Ixtador.Framework.Util
{
	using System.Collections.Generic;
	using Ixtador.Framework.Shapes;

	/// <summary>
	/// Holds only static geometry helpers and the private constructor stops instances from being
	/// made.
	/// </summary>
	public sealed class PointUtil
	{
		private PointUtil()
		{
		}

		/// <summary>
		/// Cloning the list and the points in the object array.
		/// </summary>
		public static List<IxtadorPoint> CreateClone(IEnumerable<IxtadorPoint> pointList)
		{
			// The returned list is new and holds a Clone of each point, so moving a copy never
			// moves a point in the source.
			List<IxtadorPoint> clonedList = new List<IxtadorPoint>();

			foreach (IxtadorPoint point in pointList)
			{
				clonedList.Add(point.Clone());
			}

			return clonedList;
		}

		/// <summary>
		/// PointUtil.ShortestDistance(Point pt, Point pt1, Point pt2)
		///
		/// This isn't really PointUtil but Line and Point:
		/// Returns the shortest distance between point pt and the segment
		/// pt1-pt2. If the projection of the point falls off the segment
		/// then the distance to the nearer end point is returned.
		/// </summary>
		public static float ShortestDistance(IxtadorPoint pt, IxtadorPoint pt1, IxtadorPoint pt2)
		{
			// R2 is the squared segment length and tVal the dot product of pt-pt1 with pt2-pt1, so
			// tVal/R2 is where pt projects along the segment.
			float R2 = ((pt2.X - pt1.X) * (pt2.X - pt1.X))
							+ ((pt2.Y - pt1.Y) * (pt2.Y - pt1.Y));
			float tVal =
			((pt.X - pt1.X) * (pt2.X - pt1.X))
			+ ((pt.Y - pt1.Y) * (pt2.Y - pt1.Y));

			// A tVal of zero or less means the projection lands at or before pt1, so pt1 is the
			// nearest point of the segment.
			if (tVal <= 0)
			{
				return pt.Distance(pt1);
			}
			else
			{
				// A tVal of at least R2 means the projection lands at or past pt2; this also keeps
				// the division below from seeing a zero R2.
				if (R2 <= tVal)
				{
					return pt.Distance(pt2);
				}
			}

			// B lies strictly between 0 and 1 here; for pt1 (0,0), pt2 (10,0) and pt (4,3), tVal
			// is 40, R2 is 100, B is 0.4 and the distance is 3.
			float B = tVal / R2;

			return pt.Distance(
					(B * (pt2.X - pt1.X)) + pt1.X,
					(B * (pt2.Y - pt1.Y)) + pt1.Y);
		}

		/// <summary>
		/// Same clamped projection as the point version, with the segment given as raw coordinates.
		/// </summary>
		public static float ShortestDistance(IxtadorPoint pt, float x1, float y1, float x2, float y2)
		{
			float R2 = ((x2 - x1) * (x2 - x1))
							+ ((y2 - y1) * (y2 - y1));
			float tVal =
			((pt.X - x1) * (x2 - x1))
			+ ((pt.Y - y1) * (y2 - y1));

			if (tVal <= 0)
			{
				return pt.Distance(x1, y1);
			}
			else
			{
				if (R2 <= tVal)
				{
					return pt.Distance(x2, y2);
				}
			}

			float B = tVal / R2;

			return pt.Distance(
					(B * (x2 - x1)) + x1,
					(B * (y2 - y1)) + y1);
		}

		/// <summary>
		/// Same clamped projection as the point versions, with every input as raw coordinates.
		/// </summary>
		public static float ShortestDistance(float x, float y, float x1, float y1, float x2, float y2)
		{
			float R2 = ((x2 - x1) * (x2 - x1))
							+ ((y2 - y1) * (y2 - y1));
			float tVal =
			((x - x1) * (x2 - x1))
			+ ((y - y1) * (y2 - y1));

			if (tVal <= 0)
			{
				return PointUtil.Distance(x, y, x1, y1);
			}
			else
			{
				if (R2 <= tVal)
				{
					return PointUtil.Distance(x, y, x2, y2);
				}
			}

			float B = tVal / R2;

			return PointUtil.Distance(
					x,
					y,
					(B * (x2 - x1)) + x1,
					(B * (y2 - y1)) + y1);
		}

		/// <summary>
		/// Same clamped projection but returns the squared distance, which skips the square root
		/// when only comparing distances.
		/// </summary>
		public static float ShortestDistanceSquared(float x, float y, float x1, float y1, float x2, float y2)
		{
			float R2 = ((x2 - x1) * (x2 - x1))
							+ ((y2 - y1) * (y2 - y1));
			float tVal =
			((x - x1) * (x2 - x1))
			+ ((y - y1) * (y2 - y1));

			if (tVal <= 0)
			{
				return PointUtil.DistanceSquared(x, y, x1, y1);
			}
			else
			{
				if (R2 <= tVal)
				{
					return PointUtil.DistanceSquared(x, y, x2, y2);
				}
			}

			float B = tVal / R2;

			return PointUtil.DistanceSquared(
					x,
					y,
					(B * (x2 - x1)) + x1,
					(B * (y2 - y1)) + y1);
		}

		/// <summary>
		/// The method MidPoint finds the midpoint of the line.
		/// </summary>
		/// <param name="x0"> X value to start drawing with padding added.</param>
		/// <param name="y0"> Y value to start drawing with padding added.</param>
		/// <param name="x1"> X value to stop drawing with padding added.</param>
		/// <param name="y1">Y value to stop drawing with padding added.</param>
		public static IxtadorPoint MidPoint(float x0, float y0, float x1, float y1)
		{
			return new IxtadorPoint((x0 + x1) / 2, (y0 + y1) / 2);
		}

		/// <summary>
		/// The method Distance finds the distance between
		/// two points.
		/// </summary>
		/// <param name="x0"> X value to start drawing with padding added.</param>
		/// <param name="y0"> Y value to start drawing with padding added.</param>
		/// <param name="x1"> X value to stop drawing with padding added.</param>
		/// <param name="y1">Y value to stop drawing with padding added.</param>
		public static float Distance(float x0, float y0, float x1, float y1)
		{
			// Distances are worked in float and only the square root runs in double, so very large
			// coordinates can overflow before the root is taken.
			return (float)System.Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));
		}

		/// <summary>
		/// The method DistanceSquared finds the squared distance between
		/// two points.
		/// </summary>
		/// <param name="x0"> X value to start drawing with padding added.</param>
		/// <param name="y0"> Y value to start drawing with padding added.</param>
		/// <param name="x1"> X value to stop drawing with padding added.</param>
		/// <param name="y1">Y value to stop drawing with padding added.</param>
		public static float DistanceSquared(float x0, float y0, float x1, float y1)
		{
			return ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1));
		}

		/// <summary>
		/// The method DirectionAngleTo finds the angle, in radians,
		/// from the reference point towards the direction point
		/// as returned by the Atan2 method (-PI to PI).
		/// </summary>
		/// <param name="referencePointX">X value of start point/reference point</param>
		/// <param name="referencePointY">Y value of start point/reference point</param>
		/// <param name="directionPointX">X value of the point towards the angle.</param>
		/// <param name="directionPointY">Y value of the point towards the angle.</param>
		public static float DirectionAngleTo(float referencePointX, float referencePointY, float directionPointX, float directionPointY)
		{
			// Atan2 takes y before x, so swapping the differences reflects the angle across the
			// line y = x.
			return (float)(System.Math.Atan2(directionPointY - referencePointY, directionPointX - referencePointX));
		}

		/// <summary>
		/// The method DirectionAngleTo finds the angle, in radians,
		/// from the reference point towards the direction point
		/// as returned by the Atan2 method (-PI to PI).
		/// </summary>
		/// <param name="referencePointX">X value of start point/reference point</param>
		/// <param name="referencePointY">Y value of start point/reference point</param>
		/// <param name="directionPoint">The point towards the angle.</param>
		public static float DirectionAngleTo(float referencePointX, float referencePointY, IxtadorPoint directionPoint)
		{
			return (float)(System.Math.Atan2(directionPoint.Y - referencePointY, directionPoint.X - referencePointX));
		}

		/// <summary>
		/// The method MidPoint finds the midpoint of two points.
		/// </summary>
		/// <param name="pt0">Point 1 to find midpoint</param>
		/// <param name="pt1">Point 2 to find midpoint</param>
		public static IxtadorPoint MidPoint(IxtadorPoint pt0, IxtadorPoint pt1)
		{
			return new IxtadorPoint(
					(pt0.X + pt1.X) / 2,
					(pt0.Y + pt1.Y) / 2);
		}

		public static IxtadorPointW MidPoint(IxtadorPointW pt0, IxtadorPointW pt1)
		{
			return new IxtadorPointW(
					(pt0.X + pt1.X) / 2,
					(pt0.Y + pt1.Y) / 2);
		}

		/// <summary>
		/// ThreePointAngle is the number of radians formed by three points.
		/// The point symbols reflect those in Foley and VanDam. The result
		/// is always positive.
		/// </summary>
		/// <param name="referencePoint">Point in question (argument xsB of Foley and VanDam).</param>
		/// <param name="directionPoint">First point bordering the arc (argument xsL of Foley and VanDam).</param>
		/// <param name="endPoint">Second point bordering the arc (argument xsS of Foley and VanDam).</param>
		public static float ThreePointAngle(IxtadorPoint referencePoint, IxtadorPoint directionPoint, IxtadorPoint endPoint)
		{
			// angle1 is the ray to directionPoint and angle2 the ray to endPoint, both measured
			// from referencePoint, so the result turns counterclockwise from the first to the second.
			double angle1 = System.Math.Atan2(directionPoint.Y - referencePoint.Y, directionPoint.X - referencePoint.X);
			double angle2 = System.Math.Atan2(endPoint.Y - referencePoint.Y, endPoint.X - referencePoint.X);

			while (angle1 < 0.0) angle1 += 2.0 * System.Math.PI;
			while (angle2 < angle1) angle2 += 2.0 * System.Math.PI;

			return (float)(angle2 - angle1);
		}

		/// <summary>
		/// The method finds intersection point between two lines.
		/// </summary>
		/// <param name="lineA">Line A.</param>
		/// <param name="lineB">Line B.</param>
		/// <param name="intersectionPoint">Intersection Point if available.</param>
		public static IntersectionTypes CheckLineIntersection(IxtadorLine lineA, IxtadorLine lineB, IxtadorPoint intersectionPoint)
		{
			return PointUtil.CheckLineIntersection(
					lineA.StartPoint,
					lineA.EndPoint,
					lineB.StartPoint,
					lineB.EndPoint,
					intersectionPoint);
		}

		public static IntersectionTypes CheckLineIntersection(float aX1, float aY1, float aX2, float aY2, IxtadorPoint startPointB, IxtadorPoint endPointB, IxtadorPoint intersectionPoint)
		{
			return PointUtil.CheckLineIntersection(
					aX1,
					aY1,
					aX2,
					aY2,
					startPointB.X,
					startPointB.Y,
					endPointB.X,
					endPointB.Y,
					intersectionPoint);
		}

		public static IntersectionTypes CheckLineIntersection(IxtadorPoint startPointA, IxtadorPoint endPointA, IxtadorPoint startPointB, IxtadorPoint endPointB, IxtadorPoint intersectionPoint)
		{
			return PointUtil.CheckLineIntersection(
					startPointA.X,
					startPointA.Y,
					endPointA.X,
					endPointA.Y,
					startPointB.X,
					startPointB.Y,
					endPointB.X,
					endPointB.Y,
					intersectionPoint);
		}

		/// <summary>
		/// U is the parameter along line A and W along line B, with 0 at the start point and 1 at
		/// the end point; the result ORs one A flag and one B flag.
		/// </summary>
		public static IntersectionTypes CheckLineIntersection(
				float aX1,
				float aY1,
				float aX2,
				float aY2,
				float bX1,
				float bY1,
				float bX2,
				float bY2,
				IxtadorPoint intersectionPoint)
		{
			// None is returned for parallel or coincident lines, and intersectionPoint is then
			// left untouched.
			IntersectionTypes intersectionType = IntersectionTypes.None;

			double U;
			double W;

			double numA = (aY1 - bY1) * (bX2 - bX1) - (aX1 - bX1) * (bY2 - bY1);
			double numB = (aY1 - bY1) * (aX2 - aX1) - (aX1 - bX1) * (aY2 - aY1);
			double denom = (bY2 - bY1) * (aX2 - aX1) - (bX2 - bX1) * (aY2 - aY1);
			// A zero denominator means the direction vectors are parallel, so no single crossing
			// point exists.
			if (denom != 0)
			{
				U = numA / denom;
				W = numB / denom;

				// The crossing point is written into the caller's object, so the caller has to
				// pass a non-null point it owns.
				intersectionPoint.X = (float)(aX1 + (U * (aX2 - aX1)));
				intersectionPoint.Y = (float)(aY1 + (U * (aY2 - aY1)));

				#region Checking type of intersection between lines
				// The U == 0 and U == 1 checks are exact floating point compares, so a crossing
				// very near an end point usually reports OuterStart, Inner or OuterEnd instead.
				if (U < 0)
				{
					intersectionType = IntersectionTypes.OuterStartA;
				}
				else if (U == 0)
				{
					intersectionType = IntersectionTypes.OnStartA;
				}
				else if ((U > 0) && (U < 1))
				{
					// they cross somewhere along their length
					intersectionType = IntersectionTypes.InnerA;
				}
				else if (U == 1)
				{
					intersectionType = IntersectionTypes.OnEndA;
				}
				else if (U > 1)
				{
					intersectionType = IntersectionTypes.OuterEndA;
				}

				// W places the crossing on line B in the same way U places it on line A.
				if (W < 0)
				{
					intersectionType = intersectionType | IntersectionTypes.OuterStartB;
				}
				else if (W == 0)
				{
					intersectionType = intersectionType | IntersectionTypes.OnStartB;
				}
				else if ((W > 0) && (W < 1))
				{
					intersectionType = intersectionType | IntersectionTypes.InnerB;
				}
				else if (W == 1)
				{
					intersectionType = intersectionType | IntersectionTypes.OnEndB;
				}
				else if (W > 1)
				{
					intersectionType = intersectionType | IntersectionTypes.OuterEndB;
				}
				#endregion
			}

			return intersectionType;
		}

		/// <summary>
		/// ProjectedPointOnGivenLine.
		/// </summary>
		/// <param name="lineStartX">X value of the start point of the given line.</param>
		/// <param name="lineStartY">Y value of the start point of the given line.</param>
		/// <param name="lineDirection">The angle in radians to the point being projected from the lineStartPoint.</param>
		/// <param name="pointXToProject">X value of the point we want to project</param>
		/// <param name="pointYToProject">Y value of the point we want to project</param>
		public static IxtadorPoint ProjectedPointOnGivenLine(
				float lineStartX,
				float lineStartY,
				float lineDirection,
				float pointXToProject,
				float pointYToProject)
		{
			double cosDirection = System.Math.Cos(lineDirection);
			double sinDirection = System.Math.Sin(lineDirection);

			// D is the signed distance of the point from the line through lineStart at angle
			// lineDirection; the sin terms carry the signs of a y axis that points down.
			double D = (pointXToProject * cosDirection) - (pointYToProject * sinDirection) - (lineStartX * cosDirection) + (lineStartY * sinDirection);
			// Stepping back by D along the normal (cos, -sin) drops the point onto the line; with
			// angle 0 and start (0,0), the point (3,5) lands on (0,5).
			double x = pointXToProject - (D * cosDirection);
			double y = pointYToProject + (D * sinDirection);

			return new IxtadorPoint((float)x, (float)y);
		}

		/// <summary>
		/// ProjectedPointOnGivenLine.
		/// </summary>
		/// <param name="lineStart">Start point of the projection line.</param>
		/// <param name="lineDirection">The angle in radians to the point being projected from the lineStartPoint.</param>
		/// <param name="pointToProject">The point in question to be projected</param>
		public static IxtadorPoint ProjectedPointOnGivenLine(
				IxtadorPoint lineStart,
				float lineDirection,
				IxtadorPoint pointToProject)
		{
			double cosDirection = System.Math.Cos(lineDirection);
			double sinDirection = System.Math.Sin(lineDirection);

			double D = (pointToProject.X * cosDirection) - (pointToProject.Y * sinDirection) - (lineStart.X * cosDirection) + (lineStart.Y * sinDirection);
			double x = pointToProject.X - (D * cosDirection);
			double y = pointToProject.Y + (D * sinDirection);

			return new IxtadorPoint((float)x, (float)y);
		}

		/// <summary>
		/// ProjectedPointOnGivenLine.
		/// </summary>
		/// <param name="lineStart">Start point of the projection line.</param>
		/// <param name="lineDirection">The angle in radians to the point being projected from the lineStartPoint.</param>
		/// <param name="pointXToProject">X value of the point we want to project</param>
		/// <param name="pointYToProject">Y value of the point we want to project</param>
		public static IxtadorPoint ProjectedPointOnGivenLine(
				IxtadorPoint lineStart,
				float lineDirection,
				float pointXToProject,
				float pointYToProject)
		{
			double cosDirection = System.Math.Cos(lineDirection);
			double sinDirection = System.Math.Sin(lineDirection);

			double D = (pointXToProject * cosDirection) - (pointYToProject * sinDirection) - (lineStart.X * cosDirection) + (lineStart.Y * sinDirection);
			double x = pointXToProject - (D * cosDirection);
			double y = pointYToProject + (D * sinDirection);

			return new IxtadorPoint((float)x, (float)y);
		}

		public static float DistanceToProjection(
				IxtadorPoint lineStart,
				float lineDirection,
				IxtadorPoint pointToProject)
		{
			double cosDirection = System.Math.Cos(lineDirection);
			double sinDirection = System.Math.Sin(lineDirection);

			// D here is the negated form of the D in ProjectedPointOnGivenLine, and Abs makes both
			// give the same unsigned distance from the line.
			double D = (-pointToProject.X * cosDirection) + (pointToProject.Y * sinDirection) + (lineStart.X * cosDirection) - (lineStart.Y * sinDirection);

			return (float)System.Math.Abs(D);
		}

		public static float DistanceToProjection(
				IxtadorPoint lineStart,
				float lineDirection,
				float pointXToProject,
				float pointYToProject)
		{
			double cosDirection = System.Math.Cos(lineDirection);
			double sinDirection = System.Math.Sin(lineDirection);

			double D = (-pointXToProject * cosDirection) + (pointYToProject * sinDirection) + (lineStart.X * cosDirection) - (lineStart.Y * sinDirection);

			return (float)System.Math.Abs(D);
		}

		public static float DistanceToProjection(
				float lineStartX,
				float lineStartY,
				float lineDirection,
				float pointXToProject,
				float pointYToProject)
		{
			double cosDirection = System.Math.Cos(lineDirection);
			double sinDirection = System.Math.Sin(lineDirection);

			double D = (-pointXToProject * cosDirection) + (pointYToProject * sinDirection) + (lineStartX * cosDirection) - (lineStartY * sinDirection);

			return (float)System.Math.Abs(D);
		}

		/// <summary>
		/// The method TransformPoints transforms the points by the
		/// matrix given as a parameter.
		/// </summary>
		/// <param name="matrix">Matrix The matrix used for transformation.</param>
		/// <param name="points">Array of Point objects to transform.</param>
		public static void TransformPoints(
				System.Drawing.Drawing2D.Matrix matrix,
				IxtadorPoint[] points)
		{
			// Each point is changed where it lies and no copies are made, so every caller sharing
			// these objects sees the new positions.
			foreach (IxtadorPoint point in points)
			{
				point.Transform(matrix);
			}
		}

		/// <summary>
		/// Find the t-value of a point that falls onto a line. The given line is made up of start and end points which include x and y
		/// coordinate.
		/// </summary>
		/// <param name="pointToGetTValue">Object represents a point whose t-value being found</param>
		/// <returns> Return a value represents the t-value of a point falls onto a line </returns>
		public static float FindParametricTOfAPointOnLine(IxtadorPoint pointToGetTValue, IxtadorPoint startPointOfLine, IxtadorPoint endPointOfLine)
		{
			// A vertical line divides by a zero float and yields infinity, or NaN for equal end
			// points, with no exception; either one takes the else branch.
			float gradientValue = (float)(endPointOfLine.Y - startPointOfLine.Y) / (float)(endPointOfLine.X - startPointOfLine.X);

			float tValue = 0f;
			// For a gradient between -1 and 1 the line is closer to horizontal, so t is
			// taken from the X change.
			if (gradientValue > -1 && gradientValue < (float)1.0)
			{
				tValue = (float)(pointToGetTValue.X - startPointOfLine.X) / (endPointOfLine.X - startPointOfLine.X);
			}
			else
			{
				// Otherwise the line is closer to vertical, so t is taken from the Y change; for
				// (0,0) to (2,4) and the point (1,2), that is 2/4 = 0.5.
				tValue = (float)(pointToGetTValue.Y - startPointOfLine.Y) / (endPointOfLine.Y - startPointOfLine.Y);
			}

			return tValue;
		}

		/// <summary>
		/// Find the t-value of a point that falls onto a line. The given line is made up of start and end points which include x and y coordinate.
		/// </summary>
		/// <param name="xOfPointToGetTValue"> X value of a point whose t-value being found </param>
		/// <param name="yOfPointToGetTValue"> Y value of a point whose t-value being found </param>
		/// <returns> Return a float value represents the t-value of a point falls onto a line </returns>
		public static float FindParametricTOfAPointOnLine(float xOfPointToGetTValue, float yOfPointToGetTValue, float startPointOfLineX, float startPointOfLineY, float endPointOfLineX, float endPointOfLineY)
		{
			// Same t choice as the point version, so a vertical or zero-length line behaves the
			// same way.
			float gradientValue = (float)(endPointOfLineY - startPointOfLineY) / (float)(endPointOfLineX - startPointOfLineX);

			float tValue = 0f;
			if (gradientValue > -1 && gradientValue < (float)1.0)
			{
				tValue = (float)(xOfPointToGetTValue - startPointOfLineX) / (endPointOfLineX - startPointOfLineX);
			}
			else
			{
				tValue = (float)(yOfPointToGetTValue - startPointOfLineY) / (endPointOfLineY - startPointOfLineY);
			}

			return tValue;
		}

		/// <summary>
		/// Get a point which corresponding to a given parameter "t" from parametric equation.
		/// </summary>
		/// <param name="t"> "t" value represents for a parameter goes into a parametric equation </param>
		/// <param name="startPoint"> Object contains a x and y coordinate represents start point of a line </param>
		/// <param name="endPoint"> Object contains a x and y coordinate represents end point of a line </param>
		/// <returns> A point derived from parametric equation </returns>
		public static IxtadorPoint GetParametricPoint(float t, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorPoint point = new IxtadorPoint();

			// Any t is used as given, so a t outside 0 to 1 gives a point beyond the start or end
			// of the segment.
			point.X = (t) * (endPoint.X - startPoint.X) + startPoint.X;
			point.Y = (t) * (endPoint.Y - startPoint.Y) + startPoint.Y;

			return point;
		}
	}
}
