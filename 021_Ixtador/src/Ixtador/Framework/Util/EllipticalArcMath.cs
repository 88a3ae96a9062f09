using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Angle tests and path parameters of elliptical arcs, in radians.
    /// </summary>
    public static class EllipticalArcMath
    {
        /// <summary>
        /// True when the angle lies strictly between the start and end angles, in the direction
        /// from start to end.
        /// </summary>
        public static bool IsAngleStrictBetweenStartEndAngle(double angle, double startAngle, double endAngle)
        {
            return MathUtil.AngleInsideRange(angle, startAngle, endAngle - startAngle);
        }

        /// <summary>
        /// The path parameter of the arc subpath's point at the angle: the share of the sweep from
        /// the start angle to it, 0 at the start and 1 at the end.
        /// </summary>
        public static PathParameter FindEllipticalArcIntersectionParameter(IxtadorEllipticalArc arc, float angle, int subpathIndex)
        {
            double swept = arc.SweepAngle >= 0
                ? MathUtil.GetAngleInZeroTo2PI((double)angle - arc.StartAngle)
                : -MathUtil.GetAngleInZeroTo2PI((double)arc.StartAngle - angle);
            return new PathParameter(SubpathType.EllipticalArc, subpathIndex, 0, swept / arc.SweepAngle);
        }
    }
}
