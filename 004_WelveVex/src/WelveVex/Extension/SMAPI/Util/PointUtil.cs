namespace WelveVex.Extension.SMAPI.Util
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using WelveVex.ScanDevice.Base;
    using WelveVex.Extension.SMAPI.Algorithm;

    /// <summary>
    /// Point utility.
    /// </summary>
    public static class PointUtil
    {
        /// <summary>
        /// Make List of Point3D copies.
        /// </summary>
        /// <param name="pointList">Source List of Point3D.</param>
        /// <returns>Cloned List of Point3D.</returns>
        public static IList<Point3D> CreateClone(IEnumerable<Point3D> pointList)
        {
            List<Point3D> copyList = new List<Point3D>();
            foreach (Point3D pt in pointList)
            {
                // Each point is copied through Clone, so later edits to the
                // copies leave the source points unchanged.
                copyList.Add(pt.Clone());
            }

            return copyList;
        }

        /// <summary>
        /// Computes the shortest distance from a point pt and the line segment
        /// defined by the two endpoints pt1 and pt2.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <param name="pt1">The first end point of the line segment.</param>
        /// <param name="pt2">The second end point of the line segment.</param>
        /// <returns>The shortest distance between pt and the line segment pt1 pt2.</returns>
        /// <remarks>
        /// Computes the distance between pt and the point closest to pt on the line segment
        /// by parameterizing the segment and minimizing the distance between it and pt.
        /// This parameterization assigns the parameter t0 = 0 to pt1 and t1 = 1 to pt2.
        /// The parameterization is done with respect to the unit vector of the line segment:
        /// P(t) = (1 - t)*pt1 + t*pt2 = pt1 + t*(pt2 - pt1).
        /// </remarks>
        public static float ShortestDistance(Point3D pt, Point3D pt1, Point3D pt2)
        {
            // Only X and Y are used; Z takes no part in this distance.
            var dx = pt2.X - pt1.X;  // x component of pt1 pt2 vector
            var dy = pt2.Y - pt1.Y;  // y component of pt1 pt2 vector
            var dx1 = pt.X - pt1.X;  // x component of pt1 pt vector
            var dy1 = pt.Y - pt1.Y;  // y component of pt1 pt vector

            var dotProduct = dx * dx1 + dy * dy1;

            // A projection at or before pt1 clamps to pt1. This also covers a zero-length segment,
            // since then dotProduct is 0.
            if (dotProduct <= 0.0)
            {
                // P(0) = pt1 is closest point on line segment to pt.
                return pt.DistanceTo(pt1);
            }

            var lengthSquared = dx * dx + dy * dy;

            // dotProduct / lengthSquared >= 1 means the projection lies past pt2, so it clamps to
            // pt2. Both checks come before the division, so lengthSquared is never zero when
            // divided.
            if (lengthSquared <= dotProduct)
            {
                // P(1) = pt2 is closest point on line segment to pt.
                return pt.DistanceTo(pt2);
            }

            // t lies strictly inside (0, 1). Example: pt1 (0,0), pt2 (4,0), pt (1,3) gives t = 4 /
            // 16 = 0.25, foot (1,0), distance 3.
            var t = dotProduct / lengthSquared;

            // P(t) is closest point on line segment to pt.
            return (pt.DistanceTo(t * dx + pt1.X, t * dy + pt1.Y));
        }

        /// <summary>
        /// Computes the shortest distance between a point pt and the line segment
        /// defined by pt1 and pt2.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <param name="x1">The x coordinate of the first end point of the line segment.</param>
        /// <param name="y1">The y coordinate of the first end point of the line segment.</param>
        /// <param name="x2">The x coordinate of the second end point of the line segment.</param>
        /// <param name="y2">The y coordinate of the second end point of the line segment.</param>
        /// <returns>The shortest distance between pt and the line segment.</returns>
        public static float ShortestDistance(Point3D pt, float x1, float y1, float x2, float y2)
        {
            var dx = x2 - x1;  // x component of pt1 pt2 vector
            var dy = y2 - y1;  // y component of pt1 pt2 vector
            var dx1 = pt.X - x1;  // x component of pt1 pt vector
            var dy1 = pt.Y - y1;  // y component of pt1 pt vector

            var dotProduct = dx * dx1 + dy * dy1;

            // Same clamping as the Point3D overload. The order of the checks keeps the division
            // below from ever using a zero length.
            if (dotProduct <= 0.0)
            {
                // P(0) = pt1 is closest point on line segment to pt.
                return pt.DistanceTo(x1, y1);
            }

            var lengthSquared = dx * dx + dy * dy;

            if (lengthSquared <= dotProduct)
            {
                // P(1) = pt2 is closest point on line segment to pt.
                return pt.DistanceTo(x2, y2);
            }

            var t = dotProduct / lengthSquared;

            // P(t) is closest point on line segment to pt.
            return (pt.DistanceTo(t * dx + x1, t * dy + y1));
        }

        /// <summary>
        /// Calculate shortest distance between a point (x,y) and the line segment
        /// defined by point A = (x1,y1) and point B = (x2,y2).
        /// </summary>
        /// <param name="x">X coordinate of the point.</param>
        /// <param name="y">Y coordinate of the point.</param>
        /// <param name="x1">X coordinate of point A.</param>
        /// <param name="y1">Y coordinate of point A.</param>
        /// <param name="x2">X coordinate of point B</param>
        /// <param name="y2">Y coordinate of point B.</param>
        /// <returns>Shortest Distance between the point (x,y) and the line segment point A to point B</returns>
        public static float ShortestDistance(float x, float y, float x1, float y1, float x2, float y2)
        {
            float dx = x2 - x1;  // x component of A B vector
            float dy = y2 - y1;  // y component of A B vector
            float dx1 = x - x1;  // x component of A vector
            float dy1 = y - y1;  // y component of A vector

            float dotProduct = (dx * dx1) + (dy * dy1);

            // PointA is closest point on line segment to the point
            if (dotProduct <= 0.0f)
                return Distance(x, y, x1, y1);

            float lengthSquared = (dx * dx) + (dy * dy);

            // PointB is closest point on line segment to the point
            if (lengthSquared <= dotProduct)
                return Distance(x, y, x2, y2);

            float t = dotProduct / lengthSquared;

            // Pt is the point on the line to the closest point
            return Distance(x, y, (t * dx) + x1, (t * dy) + y1);
        }

        /// <summary>
        /// Calculates the distance between two points in 2D space.
        /// </summary>
        /// <param name="x0">X coordinate of first point.</param>
        /// <param name="y0">Y coordinate of first point.</param>
        /// <param name="x1">X coordinate of second point.</param>
        /// <param name="y1">Y coordinate of second point.</param>
        /// <returns>Distance between the two points.</returns>
        public static float Distance(float x0, float y0, float x1, float y1)
        {
            // Sums in float before Math.Sqrt, so very large coordinates can overflow to infinity.
            return (float)(Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))));
        }

        /// <summary>
        /// Compute the direction angle from the reference point to the given
        /// direction point.
        /// The direction angle is the angle spanned by the line segment from the reference
        /// point to the direction point and the X-axis.
        /// </summary>
        /// <param name="referencePointX">X-coordinate of the reference point.</param>
        /// <param name="referencePointY">Y-coordinate of the reference point.</param>
        /// <param name="directionPointX">X-coordinate of the direction point.</param>
        /// <param name="directionPointY">Y_coordinate of the direction point.</param>
        /// <returns>DirectionAngle in Radian. In the range from -pi to pi</returns>
        public static float DirectionAngleTo(float referencePointX, float referencePointY, float directionPointX, float directionPointY)
        {
            // Atan2 returns a value in [-PI, PI], with y first. Identical points give 0.
            return (float)Math.Atan2(
                (double)(directionPointY - referencePointY), 
                (double)(directionPointX - referencePointX));
        }

        /// <summary>
        /// Compute the direction angle from the reference point to the given
        /// direction point.
        /// The direction angle is the angle spanned by the line segment from the reference
        /// point to the direction point and the X-axis.
        /// </summary>
        /// <param name="referencePointX">X-coordinate of the reference point.</param>
        /// <param name="referencePointY">Y-coordinate of the reference point.</param>
        /// <param name="directionPoint">The direction point.</param>
        /// <returns>DirectionAngle in Radian. In the range from -pi to pi</returns>
        public static float DirectionAngleTo(float referencePointX, float referencePointY, Point3D directionPoint)
        {
            return (float)Math.Atan2(
                directionPoint.Y - referencePointY,
                directionPoint.X - referencePointX);
        }

        /// <summary>
        /// The line given by lineStart and lineDirection.
        /// This function computes the distance to the projection of the given point
        /// onto the line.
        /// </summary>
        /// <param name="lineStart">The start of the line.</param>
        /// <param name="lineDirection">Direction angle, in radians, of the line.</param>
        /// <param name="pointToProject">Point to project on the line.</param>
        /// <returns>Distance from the the projection of the given point to the reference point.</returns>
        public static float DistanceToProjection(Point3D lineStart, float lineDirection, Point3D pointToProject)
        {
            double cosAlpha = Math.Cos(lineDirection);
            double sinAlpha = Math.Sin(lineDirection);
            // This is the signed distance from lineStart to the projection of pointToProject,
            // measured along the direction (cos a, sin a), as an absolute value. Example:
            // lineStart (0,0), a = 0, point (3,5) gives |3| = 3.
            return (float)Math.Abs((pointToProject.X * cosAlpha) + (pointToProject.Y * sinAlpha) -
                (lineStart.X * cosAlpha) - (lineStart.Y * sinAlpha));
        }

        /// <summary>
        /// Compute the angle given by the endpoints of two line segments
        /// sharing a common endpoint.
        /// </summary>
        /// <param name="referencePoint">The end/start point of both line segments.</param>
        /// <param name="directionPoint">The end point of the first line segment - the segment given by referencePoint &amp; directionPoint.</param>
        /// <param name="endPoint">The end point of the second line segment - the segment given by referencePoint &amp; endPoint.</param>
        /// <returns>The angle formed by [referencePoint, endPoint] to [referencePoint, directionPoint].</returns>
        public static float ThreePointAngle(Point3D referencePoint, Point3D directionPoint, Point3D endPoint)
        {
            double refAngleEnd = Math.Atan2(
                endPoint.Y - referencePoint.Y, endPoint.X - referencePoint.X);
            double refAngleDirection = Math.Atan2(
                directionPoint.Y - referencePoint.Y, directionPoint.X - referencePoint.X);

            // Atan2 never returns less than -PI, so this loop does not run for finite inputs.
            while (refAngleEnd < -Math.PI)
            {
                refAngleEnd += 2 * Math.PI;
            }

            // Raises the direction angle until it is at least the end angle.
            while (refAngleDirection < refAngleEnd)
            {
                refAngleDirection += 2 * Math.PI;
            }

            // Result lies in (-2PI, 0]. Example: end at 0 and direction at -PI/2 gives direction
            // 3PI/2 and a result of -3PI/2.
            return (float)(refAngleEnd - refAngleDirection);
        }

        /// <summary>
        /// Calculate the midpoint between two points.
        /// </summary>
        /// <param name="pt0">First point.</param>
        /// <param name="pt1">Second point.</param>
        /// <returns>The midpoint. The z-value is calculated as the average of the two point z-values.</returns>
        public static Point3D Midpoint(Point3D pt0, Point3D pt1)
        {
            return new Point3D(
                (pt0.X + pt1.X) / 2, (pt0.Y + pt1.Y) / 2, (pt0.Z + pt1.Z) / 2);
        }

        /// <summary>
        /// Calculate the midpoint between two points.
        /// </summary>
        /// <param name="x0">X coordinate of first point.</param>
        /// <param name="y0">Y coordinate of first point.</param>
        /// <param name="x1">X coordinate of second point.</param>
        /// <param name="y1">Y coordinate of second point.</param>
        /// <returns>The midpoint.</returns>
        public static Point3D Midpoint(float x0, float y0, float x1, float y1)
        {
            // Z is always 0 for this overload.
            return new Point3D((x0 + x1) / 2, (y0 + y1) / 2, 0);
        }

        /// <summary>
        /// Convert an array of points according to the specified matrix.
        /// </summary>
        /// <param name="matrix">The Matrix used for conversion.</param>
        /// <param name="points">An array of points.</param>
        public static void TransformPoints(Matrix matrix, Point3D[] points)
        {
            // Changes the caller's points in place. No new array is built.
            foreach (Point3D point in points)
            {
                point.Transform(matrix);
            }
        }

        /// <summary>
        /// Move a point a specified distance.
        /// </summary>
        /// <param name="point">The point to move.</param>
        /// <param name="dx">The distance to move the point in the x direction.</param>
        /// <param name="dy">The distance to move the point in the y direction.</param>
        public static void Move(this Point3D point, float dx, float dy)
        {
            // Extension method that mutates the point. Z is left unchanged.
            point.X = point.X + dx;
            point.Y = point.Y + dy;
        }

        /// <summary>
        /// Move a point a specified distance.
        /// </summary>
        /// <param name="point">The point to move.</param>
        /// <param name="dx">The distance to move the point in the x direction.</param>
        /// <param name="dy">The distance to move the point in the y direction.</param>
        /// <param name="dz">The distance to move the point in the z direction.</param>
        /// <remarks>
        /// Z move should rarely be needed but provided for completeness.
        /// </remarks>
        public static void Move(this Point3D point, float dx, float dy, float dz)
        {
            point.X = point.X + dx;
            point.Y = point.Y + dy;
            point.Z = point.Z + dz;
        }
    }
}
