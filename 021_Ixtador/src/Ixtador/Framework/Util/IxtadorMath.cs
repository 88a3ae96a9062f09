using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The math helper as the manipulators call it: angle constants in radians, and
    /// System.Math, IxtadorPoint and MathUtil under the names the callers use.
    /// </summary>
    public static class IxtadorMath
    {
        public const float PI = (float)Math.PI;
        public const float TWO_PI = (float)(2 * Math.PI);
        public const float PI_OVER_TWO = (float)(Math.PI / 2);
        /// <summary>
        /// Relative error allowed in float calculations.
        /// </summary>
        public const float FLT_CALC_EPSILON = 1E-5f;
        public const double MAXVALUED = double.MaxValue;

        public static float X(IxtadorPoint point) { return point.X; }
        public static float Y(IxtadorPoint point) { return point.Y; }

        public static float Abs(float value) { return Math.Abs(value); }
        public static double Abs(double value) { return Math.Abs(value); }
        public static float Max(float value1, float value2) { return Math.Max(value1, value2); }
        public static float Min(float value1, float value2) { return Math.Min(value1, value2); }

        public static void MovePoint(IxtadorPoint point, float dx, float dy) { point.Move(dx, dy); }
        public static void Rotate(IxtadorPoint point, float angle) { point.Rotate(angle); }
        public static void Rotate(IxtadorPoint point, float angle, IxtadorPoint center) { point.Rotate(angle, center); }
        public static void ScalePoint(IxtadorPoint point, float scaleFactor) { point.Scale(scaleFactor); }
        public static void ScalePoint(IxtadorPoint point, float scaleX, float scaleY) { point.Scale(scaleX, scaleY); }
        public static void ScalePoint(IxtadorPoint point, float scaleX, float scaleY, IxtadorPoint refPoint) { point.Scale(scaleX, scaleY, refPoint); }
        public static float PointDistance(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float PointDistance(float x0, float y0, float x1, float y1) { return PointUtil.Distance(x0, y0, x1, y1); }
        public static float ShortestDistanceFromPointToSegment(float x, float y, float x1, float y1, float x2, float y2) { return PointUtil.ShortestDistance(x, y, x1, y1, x2, y2); }
        /// <summary>
        /// Direction from the first point to the second, in radians.
        /// </summary>
        public static float LineAngle(IxtadorPoint from, IxtadorPoint to) { return from.AngleTo(to); }
        /// <summary>
        /// Distance of the point from the line through start at the given angle.
        /// </summary>
        public static float PointDistanceWithAngle(IxtadorPoint start, float lineAngle, IxtadorPoint point) { return start.PerpendicularDistanceTo(lineAngle, point); }

        /// <summary>
        /// Radians in one degree.
        /// </summary>
        public const float RADIAN = (float)(Math.PI / 180);
        /// <summary>
        /// Direction from the center to the point, in radians within [0, 2π).
        /// </summary>
        public static float GetAngleFromCenter(IxtadorPoint center, IxtadorPoint point) { return MathUtil.GetAngleInZeroTo2PI(center.AngleTo(point)); }
        /// <summary>
        /// The angle shifted by whole turns into the turn that begins at the reference angle.
        /// </summary>
        public static float GetBiggerAngle(float referenceAngle, float angle) { return referenceAngle + MathUtil.GetAngleInZeroTo2PI(angle - referenceAngle); }
        /// <summary>
        /// True when the angle lies counterclockwise between the smaller and the bigger angle.
        /// </summary>
        public static bool IsAngleBetween(float angle, float smallerAngle, float biggerAngle) { return MathUtil.AngleInsideRange(angle, smallerAngle, biggerAngle - smallerAngle); }
    }
}
