using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
	/// <summary>
	/// Represents helper methods to work with spirals.
	/// </summary>
	public sealed class SpiralUtil
	{
		private SpiralUtil()
		{

		}

		/// <summary>
		/// Gets the spiral start point.
		/// </summary>
		/// <param name="spiral">The spiral which start point is to be retrieved.</param>
		public static IxtadorPoint GetStartPoint(IxtadorSpiral spiral)
		{
			// A spiral whose radius lies inside runs the other way, so the clock direction is
			// flipped before any angle is derived.
			bool clockDirection = spiral.RadiusOutsideSpiral? spiral.ClockDirection: (spiral.ClockDirection == false); //opposite direction if radius is inside the spiral.
			// Radius divided by loop count, e.g. Radius 10 and 4 loops give 2.5. This is float
			// division, so zero loops gives infinity rather than an exception.
			float R = 1.0f * spiral.Radius / spiral.NumberOfLoops;
			float r = 1.0f * spiral.Radius / spiral.NumberOfLoops;
			int direction = clockDirection? Constant.CLOCKWISE: Constant.COUNTERCLOCKWISE;
			// oc is the start angle's cosine scaled by the radius. It becomes the divisor below,
			// so any start angle whose cosine is zero makes it zero.
			float oc = 1.0f * spiral.Radius * (float)Math.Cos(spiral.StartAngle * IxtadorMath.RADIAN);

			// The result of this expression feeds both the start-angle offset and the final angle.
			// With oc at zero the division gives NaN or infinity instead of throwing.
			float startPointAngle = 1.0f * spiral.Radius * (float)Math.Sin(direction * spiral.Radius * (float)Math.Cos(spiral.StartAngle * IxtadorMath.RADIAN)
				/ spiral.Radius) / (oc / spiral.Radius); //This is a temporary angle...s1.

			// The quarter-turn or three-quarter-turn offset is scaled by the per-loop radius and
			// depends on which side of the spiral the radius lies.
			if (spiral.RadiusOutsideSpiral)
			{
                startPointAngle -= (float)(Constant.HALF_PI * R);
            }
            else
            {
                startPointAngle -= (float)(Constant.THREE_HALF_PI * r);   
            }

			// The direction sign is applied to the whole angle, so clockwise and counterclockwise
			// spirals mirror each other.
			float angleOfTheStart = (float)(direction * (Constant.TWO_PI * R + startPointAngle));

			float startPointX = (float)(spiral.Center.X + spiral.Radius * Math.Cos(angleOfTheStart));
			// Y is subtracted, so a positive angle moves the point toward smaller Y values.
			float startPointY = (float)(spiral.Center.Y - spiral.Radius * Math.Sin(angleOfTheStart));

			return new IxtadorPoint(startPointX, startPointY, spiral.Z);
		}

		/// <summary>
		/// Gets the spiral end point.
		/// </summary>
		/// <param name="spiral">The spiral which end point is to be retrieved.</param>
		public static IxtadorPoint GetEndPoint(IxtadorSpiral spiral)
		{
            bool clockDirection = spiral.RadiusOutsideSpiral ? spiral.ClockDirection : (spiral.ClockDirection == false);
            float R = 1.0f * spiral.Radius / spiral.NumberOfLoops;
            float r = 1.0f * spiral.Radius / spiral.NumberOfLoops;
            int direction = clockDirection ? Constant.CLOCKWISE : Constant.COUNTERCLOCKWISE;
            float oc = 1.0f * spiral.Radius * (float)Math.Cos(spiral.StartAngle * IxtadorMath.RADIAN);

			float startPointAngle = 1.0f * spiral.Radius * (float)Math.Sin(direction * spiral.Radius * (float)Math.Cos(spiral.StartAngle * IxtadorMath.RADIAN)
				/ spiral.Radius) / (oc / spiral.Radius); //This is a temporary angle...s1.

			if (spiral.RadiusOutsideSpiral)
			{
                startPointAngle -= (float)(Constant.HALF_PI * R);
            }
            else
            {
                startPointAngle -= (float)(Constant.THREE_HALF_PI * r);
            }

            // Unlike the start point, the end point's distance from the center is the radius times
            // the per-loop radius r. For example, radius 10 with 4 loops gives 25.
            float endPointX = spiral.Radius * r * (float)Math.Cos(Constant.TWO_PI * r + startPointAngle) + spiral.Center.X;
            // The direction sign multiplies only the Y offset, mirroring the end point across the
            // horizontal line through the center.
            float endPointY = (float)(direction * spiral.Radius * r * Math.Sin(Constant.TWO_PI * r + startPointAngle) + spiral.Center.Y);

			return new IxtadorPoint(endPointX, endPointY, spiral.Z);
		}
	}

	/// <summary>
	/// Represents helper methods to work with <c>IxtadorPolyline</c> that contains symmetric polygon.
	/// </summary>
	public sealed class SymmetricPolygonUtil
	{
		/// <summary>
		/// Holds only static members, so the constructor is private to prevent instances.
		/// </summary>
		private SymmetricPolygonUtil()
		{
		}

		/// <summary>
		/// Gets the symmetric polygon's center point.
		/// </summary>
		/// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
		public static IxtadorPoint GetCenterPoint(IxtadorPolyline symmetricPolygon)
		{
			// The center is the plain average of the stored points, leaving out a repeated
			// closing point. At least one point is required, because Points[0] is read first.
			IxtadorPoint centerPoint = new IxtadorPoint();
			float centerPointX = (float)symmetricPolygon.Points[0].X;
			float centerPointY = (float)symmetricPolygon.Points[0].Y;
			// Z is taken from the first point only; the other points' Z values are ignored.
			float z = (float)symmetricPolygon.Points[0].Z;

			int pointCount = symmetricPolygon.Points.Count;
			if (pointCount > 1
				&& symmetricPolygon.Points[pointCount - 1].X == symmetricPolygon.Points[0].X
				&& symmetricPolygon.Points[pointCount - 1].Y == symmetricPolygon.Points[0].Y)
			{
				pointCount--;
			}

			for (int i=1;i<pointCount;i++)
			{
				centerPointX += (float)symmetricPolygon.Points[i].X;
				centerPointY += (float)symmetricPolygon.Points[i].Y;
			}
			// Sums are kept in float and divided by the counted points. For example, points
			// (0,0), (2,0), (2,2), (0,2), (0,0) give (1, 1).
			double calculatedCenterPointX = centerPointX / pointCount;
			double calculatedCenterPointY = centerPointY / pointCount;
			centerPoint.X = (float)calculatedCenterPointX;
			centerPoint.Y = (float)calculatedCenterPointY;
			centerPoint.Z = z;

			return centerPoint;
		}

		/// <summary>
		/// Sets number of sides for the given symmetric polygon.
		/// </summary>
		/// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
		/// <param name="numberOfSides">The number of sides that is to be set to symmetric polygon.</param>
		public static void SetNumberOfSides(IxtadorPolyline symmetricPolygon, int numberOfSides)
		{
			// Needs at least two points, because Points[1] is read to detect the winding order.
			float startPointX = (float)symmetricPolygon.Points[0].X;
			float startPointY = (float)symmetricPolygon.Points[0].Y;
			IxtadorPoint centerPoint = GetCenterPoint(symmetricPolygon);
			float centerX = (float)centerPoint.X;
			float centerY = (float)centerPoint.Y;
			int numberOfPoints = symmetricPolygon.Points.Count - 1; // Last point in Ixtador Polylines is the Start Point itself, must not be counted.
			float firstPointAngle = IxtadorMath.GetAngleFromCenter(centerPoint, symmetricPolygon.Points[0]);
			float secondPointAngle = IxtadorMath.GetAngleFromCenter(centerPoint, symmetricPolygon.Points[1]);
			float lastPointAngle = IxtadorMath.GetAngleFromCenter(centerPoint, symmetricPolygon.Points[numberOfPoints]);
			// The winding order must be read before Clear, since it depends on the existing
			// vertices.
			bool counterClockWise = IsVerticesAddingInCounterclockwise(firstPointAngle, secondPointAngle, lastPointAngle);
			symmetricPolygon.Points.Clear();

			IxtadorPoint tempPoint = new IxtadorPoint(0.0f, 0.0f);
			double temporaryAngle;
			// One angular step per side; numberOfSides of zero makes the step infinite instead of
			// throwing.
			double angleBetweenXaxis = Constant.PERFECT_ROUND_ANGLE / numberOfSides;
			double radius = Constant.PERFECT_ROUND_ANGLE;
			double startPointAngle = Constant.PERFECT_ROUND_ANGLE;

			// The new polygon keeps the distance from the center to the old first vertex as its
			// vertex radius.
			radius = Math.Sqrt((startPointX - centerX) * (startPointX - centerX) 
				 + (startPointY - centerY) * (startPointY - centerY));
			startPointAngle = Math.Atan2(startPointY - centerY, startPointX - centerX);
			if (counterClockWise)
			{
				// Exactly numberOfSides points are added, and no repeated closing point is
				// appended here.
				for(int i=0;i<numberOfSides;i++)
				{
					// Vertices start one step past the old first vertex's angle and then keep the
					// old winding direction.
					temporaryAngle = startPointAngle + (i + 1) * angleBetweenXaxis;
					tempPoint.X = (float)(centerX + radius * Math.Cos(temporaryAngle));
					tempPoint.Y = (float)(centerY + radius * Math.Sin(temporaryAngle));
					symmetricPolygon.Points.Add(new IxtadorPoint(tempPoint.X, tempPoint.Y));
				}
			}
			else
			{
				for(int i=0;i<numberOfSides;i++)
				{
					temporaryAngle = startPointAngle - (i + 1) * angleBetweenXaxis;
					tempPoint.X = (float)(centerX + radius * Math.Cos(temporaryAngle));
					tempPoint.Y = (float)(centerY + radius * Math.Sin(temporaryAngle));
					symmetricPolygon.Points.Add(new IxtadorPoint(tempPoint.X, tempPoint.Y));
				}
			}
		}

        /// <summary>
        /// Sets number of sides for the given symmetric polygon. Using outerPolygon parameter determines where the polygon will be drawn. If outerPolygon is true then polygon is drawn at its outer points. Otherwise, polygon is drawn at its inner points.
        /// </summary>
        /// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
        /// <param name="numberOfSides">The number of sides that is to be set to symmetric polygon.</param>
        /// <param name="outerPolygon">If true, the polygon is drawn at its outer points.</param>
        public static void SetNumberOfSides(IxtadorPolyline symmetricPolygon, int numberOfSides, bool outerPolygon)
        {
            float startPointX = (float)symmetricPolygon.Points[0].X;
            float startPointY = (float)symmetricPolygon.Points[0].Y;
            IxtadorPoint centerPoint = GetCenterPoint(symmetricPolygon);
            float centerX = (float)centerPoint.X;
            float centerY = (float)centerPoint.Y;
            int numberOfPoints = symmetricPolygon.Points.Count - 1; // Last point in Ixtador Polylines is the Start Point itself, must not be counted.
            float firstPointAngle = IxtadorMath.GetAngleFromCenter(centerPoint, symmetricPolygon.Points[0]);
            float secondPointAngle = IxtadorMath.GetAngleFromCenter(centerPoint, symmetricPolygon.Points[1]);
            float lastPointAngle = IxtadorMath.GetAngleFromCenter(centerPoint, symmetricPolygon.Points[numberOfPoints]);
            bool isCounterClockWise = IsVerticesAddingInCounterclockwise(firstPointAngle, secondPointAngle, lastPointAngle);
            symmetricPolygon.Points.Clear();

            IxtadorPoint tempPoint = new IxtadorPoint(0.0f, 0.0f);
            double temporaryAngle;
            double angleBetweenXaxis = Constant.PERFECT_ROUND_ANGLE / numberOfSides;
            double radius = Constant.PERFECT_ROUND_ANGLE;
            double startPointAngle = Constant.PERFECT_ROUND_ANGLE;
            radius = Math.Sqrt((startPointX - centerX) * (startPointX - centerX)
                            + (startPointY - centerY) * (startPointY - centerY));
            startPointAngle = Math.Atan2(startPointY - centerY, startPointX - centerX);

            if (outerPolygon)
            {
                // Dividing by the cosine of the half step moves the old first vertex onto an edge
                // midpoint. For example, a half-step cosine of 0.5 doubles the radius.
                radius = radius / Math.Cos(angleBetweenXaxis / Constant.TWO);
                // The start is rotated by half a step so that the new vertices sit on either side
                // of the old first vertex.
                startPointAngle = startPointAngle + angleBetweenXaxis / Constant.TWO;
            }

            if (isCounterClockWise)
            {
                for (int i = 0; i < numberOfSides; i++)
                {
                    temporaryAngle = startPointAngle + (i + 1) * angleBetweenXaxis;
                    tempPoint.X = (float)(centerX + radius * Math.Cos(temporaryAngle));
                    tempPoint.Y = (float)(centerY + radius * Math.Sin(temporaryAngle));
                    symmetricPolygon.Points.Add(new IxtadorPoint(tempPoint.X, tempPoint.Y));
                }
            }
            else
            {
                for (int i = 0; i < numberOfSides; i++)
                {
                    temporaryAngle = startPointAngle - (i + 1) * angleBetweenXaxis;
                    tempPoint.X = (float)(centerX + radius * Math.Cos(temporaryAngle));
                    tempPoint.Y = (float)(centerY + radius * Math.Sin(temporaryAngle));
                    symmetricPolygon.Points.Add(new IxtadorPoint(tempPoint.X, tempPoint.Y));
                }
            }
        }

        /// <summary>
        /// Determines whether the vertices of the polygon are added in counterclockwise order.
        /// </summary>
        /// <param name="firstPointAngle">The angle of the first point.</param>
        /// <param name="secondPointAngle">The angle of the second point.</param>
        /// <param name="lastPointAngle">The angle of the last point.</param>
        public static bool IsVerticesAddingInCounterclockwise(float firstPointAngle, float secondPointAngle, float lastPointAngle)
		{
			// Returns true only when the first angle lies between the last point's angle and the
			// bigger of the last and second angles.
			bool isCounterClockWise = false;
			float smallerAngle = lastPointAngle;
			float biggerAngle = IxtadorMath.GetBiggerAngle(lastPointAngle, secondPointAngle);

			if (IxtadorMath.IsAngleBetween(firstPointAngle, smallerAngle, biggerAngle))
			{
				isCounterClockWise = true;
			}

			return isCounterClockWise;
		}

		/// <summary>
		/// Gets the symmetric polygon's outer radius.
		/// </summary>
		/// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
		public static float GetOuterRadius(IxtadorPolyline symmetricPolygon)
		{
			float startPointX = (float)symmetricPolygon.Points[0].X;
			float startPointY = (float)symmetricPolygon.Points[0].Y;
			IxtadorPoint centerPoint = GetCenterPoint(symmetricPolygon);
			float centerPointX = (float)centerPoint.X;
			float centerPointY = (float)centerPoint.Y;

			return (float)Math.Sqrt((startPointX - centerPointX) * (startPointX - centerPointX)
				 + (startPointY - centerPointY) * (startPointY - centerPointY));
		}

		/// <summary>
		/// Gets the symmetric polygon's inner radius.
		/// </summary>
		/// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
		public static float GetInnerRadius(IxtadorPolyline symmetricPolygon)
		{
			// Every stored point is counted here, including any repeated closing point.
			int numberOfPoints = symmetricPolygon.Points.Count;
			float startPointX = (float)symmetricPolygon.Points[0].X;
			float startPointY = (float)symmetricPolygon.Points[0].Y;
			IxtadorPoint centerPoint = GetCenterPoint(symmetricPolygon);
			float centerPointX = (float)centerPoint.X;
			float centerPointY = (float)centerPoint.Y;

			double angleBetweenXaxis = Constant.PERFECT_ROUND_ANGLE / numberOfPoints;
			double radius = Math.Sqrt((startPointX - centerPointX) * (startPointX - centerPointX)
				+ (startPointY - centerPointY) * (startPointY - centerPointY));

			// Converts the vertex radius to the apothem: radius times the cosine of half the
			// angular step.
			radius = radius * Math.Cos(angleBetweenXaxis / Constant.TWO);

			return (float)radius;
		}

		/// <summary>
		/// Sets the symmetric polygon's inner radius.
		/// </summary>
		/// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
		/// <param name="radius">Inner radius to be set.</param>
		public static void SetInnerRadius(IxtadorPolyline symmetricPolygon, float radius)
		{
			// The new polygon gets one vertex per stored point, with no repeated closing point
			// added.
			int numberOfPoints = symmetricPolygon.Points.Count;
			float startPointX = (float)symmetricPolygon.Points[0].X;
			float startPointY = (float)symmetricPolygon.Points[0].Y;
			IxtadorPoint centerPoint = GetCenterPoint(symmetricPolygon);
			float centerPointX = (float)centerPoint.X;
			float centerPointY = (float)centerPoint.Y;

			symmetricPolygon.Points.Clear();
			double temporaryAngle;
			IxtadorPoint tempPoint = new IxtadorPoint(Constant.X_AXIS_START_VALUE, Constant.Y_AXIS_START_VALUE);
			double angleBetweenXaxis = Constant.PERFECT_ROUND_ANGLE / numberOfPoints;
			double startPointAngle = Math.Atan2(startPointY - centerPointY, startPointX - centerPointX);

			// The requested inner radius is turned into a vertex radius by dividing by the cosine
			// of the half step, the inverse of GetInnerRadius.
			radius = (float)(radius / Math.Cos(angleBetweenXaxis / Constant.TWO));
			// Vertices are always generated by stepping the angle downward, whatever the original
			// winding was.
			for (int i = 0; i < numberOfPoints; i++)
			{
				temporaryAngle = startPointAngle - (i + 1) * angleBetweenXaxis;
				tempPoint.X = (float)(centerPointX + (double)radius * Math.Cos(temporaryAngle));
				tempPoint.Y = (float)(centerPointY + (double)radius * Math.Sin(temporaryAngle));
				symmetricPolygon.Points.Add(new IxtadorPoint(tempPoint.X, tempPoint.Y));
			}
		}

		/// <summary>
		/// Sets symmetric polygon's outer radius.
		/// </summary>
		/// <param name="symmetricPolygon">The <c>IxtadorPolyline</c> that contains symmetric polygon.</param>
		/// <param name="radius">Outer radius to be set.</param>
		public static void SetOuterRadius(IxtadorPolyline symmetricPolygon, float radius)
		{
			int numberOfPoints = symmetricPolygon.Points.Count;
			float startPointX = (float)symmetricPolygon.Points[0].X;
			float startPointY = (float)symmetricPolygon.Points[0].Y;
			IxtadorPoint centerPoint = GetCenterPoint(symmetricPolygon);
			float centerPointX = (float)centerPoint.X;
			float centerPointY = (float)centerPoint.Y;

			// Start angle and center are read before Clear, since both come from the old points.
			symmetricPolygon.Points.Clear();
			double temporaryAngle;
			IxtadorPoint tempPoint = new IxtadorPoint(Constant.X_AXIS_START_VALUE, Constant.Y_AXIS_START_VALUE);
			double angleBetweenXaxis = Constant.PERFECT_ROUND_ANGLE / numberOfPoints;
			double startPointAngle = Math.Atan2(startPointY - centerPointY, startPointX - centerPointX);

			for(int i=0;i<numberOfPoints;i++)
			{
				temporaryAngle = startPointAngle - (i + 1) * angleBetweenXaxis;
				tempPoint.X = (float)(centerPointX + (double)radius * Math.Cos(temporaryAngle));
				tempPoint.Y = (float)(centerPointY + (double)radius * Math.Sin(temporaryAngle));
				symmetricPolygon.Points.Add(new IxtadorPoint(tempPoint.X, tempPoint.Y));
			}
		}
	}
}
