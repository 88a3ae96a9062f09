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
        public const float TwoPI = TWO_PI;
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
        public static float Angle(IxtadorPoint from, IxtadorPoint to) { return LineAngle(from, to); }
        public static float Distance(IxtadorPoint point1, IxtadorPoint point2) { return PointDistance(point1, point2); }

        /// <summary>
        /// The foot of the perpendicular from point on the axis through origin at axisAngle
        /// (radians).
        /// </summary>
        public static IxtadorPoint ProjectOnAxis(IxtadorPoint origin, float axisAngle, IxtadorPoint point)
        {
            float cos = (float)Math.Cos(axisAngle);
            float sin = (float)Math.Sin(axisAngle);
            float t = (point.X - origin.X) * cos + (point.Y - origin.Y) * sin;
            return new IxtadorPoint(origin.X + t * cos, origin.Y + t * sin);
        }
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
        /// <summary>
        /// True when the value lies within the tolerance of the reference value.
        /// </summary>
        public static bool QuickUnitCheck(double value, double reference, double tolerance) { return Math.Abs(value - reference) <= tolerance; }
        /// <summary>
        /// The parametric angles where cosCoefficient cos t + sinCoefficient sin t + constant is
        /// zero: the crossings of a line with an ellipse; false when the line misses it.
        /// </summary>
        public static bool SolveEllipseLineIntersections(double cosCoefficient, double sinCoefficient, double constant, out double theta1, out double theta2) { return MathUtil.SolveTrigonometricEquation(cosCoefficient, sinCoefficient, constant, out theta1, out theta2); }
        /// <summary>
        /// True when the parametric angle lies on the arc from the start angle over the sweep, ends included.
        /// </summary>
        public static bool ParametricAngleIsOnEllipticalArc(double angle, float startAngle, float sweepAngle) { return MathUtil.AngleOnOrInsideRange(angle, startAngle, sweepAngle); }
        public static void ConvertAngleToEllipticalArcLineIntersection(ref EllipticalArcLineIntersectionInfo intersection, double angle) { intersection.Theta = angle; }
        public static void ConvertParameterToEllipticalArcLineIntersection(ref EllipticalArcLineIntersectionInfo intersection, double parameter) { intersection.T = parameter; }

        #region the text and path text manipulators' names
        public static float LineRotationAngle(IxtadorPoint from, IxtadorPoint to) { return LineAngle(from, to); }
        public static float LineLength(IxtadorPoint point1, IxtadorPoint point2) { return PointDistance(point1, point2); }
        public static float RadiansToDegrees(float angle) { return MathUtil.ToDegrees(angle); }
        public static double CosD(float angleInDegrees) { return Math.Cos(angleInDegrees * Math.PI / 180.0); }
        public static double Sqrt(float value) { return Math.Sqrt(value); }
        /// <summary>
        /// Rounds to the thousandth, the step at which the text manipulator compares the results.
        /// </summary>
        public static double RoundNum(float value) { return Math.Round(value, 3); }
        public static float NormalizeAngle(float angle) { return MathUtil.GetAngleInZeroTo2PI(angle); }
        public static bool EqualsFloat(float value1, float value2, float tolerance) { return MathUtil.FloatEq(value1, value2, tolerance); }
        /// <summary>
        /// The trim helpers' form with four values: true when the angle lies on the sweep from the start angle, within the tolerance.
        /// </summary>
        public static bool EqualsFloat(float angle, float startAngle, float sweepAngle, float tolerance) { return MathUtil.AngleOnOrInsideRange(angle, startAngle, sweepAngle, tolerance); }
        public static double StandardizeAngle(double y, double x) { return Math.Atan2(y, x); }
        public static void TransformPointCollection(System.Drawing.Drawing2D.Matrix matrix, IxtadorPoint[] points) { PointUtil.TransformPoints(matrix, points); }
        /// <summary>
        /// Segment tests against a rectangle, borders included: some point of the segment lies in
        /// it, or the whole segment does; and the same point test by coordinates.
        /// </summary>
        public static bool LineCrossesRectangle(float x1, float y1, float x2, float y2, IxtadorRectangle rect) { return rect.IntersectsWithLineSegment(new IxtadorPoint(x1, y1), new IxtadorPoint(x2, y2)); }
        public static bool LineInsideRectangle(float x1, float y1, float x2, float y2, IxtadorRectangle rect) { return rect.Contains(x1, y1) && rect.Contains(x2, y2); }
        public static bool ContainsPoint(IxtadorRectangle rect, float x, float y) { return rect.Contains(x, y); }
        public static bool LineRectangleCrossingTest(float x1, float y1, float x2, float y2, IxtadorRectangle rect) { return LineCrossesRectangle(x1, y1, x2, y2, rect); }
        public static bool InsideLineRectangleTest(float x1, float y1, float x2, float y2, IxtadorRectangle rect) { return LineInsideRectangle(x1, y1, x2, y2, rect); }
        public static bool InsideRectangle(IxtadorRectangle rect, float x, float y) { return rect.Contains(x, y); }
        #endregion
    }
}
