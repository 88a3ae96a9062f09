using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Plane geometry of segments used to place path text along a path: the direction of a
    /// segment, the projection of a point onto it and the position of that projection.
    /// </summary>
    internal static class PathTextMath
    {
        /// <summary>
        /// The integer one, e.g. for a path shape that is an elliptical centre arc.
        /// </summary>
        public const int ONE = 1;

        /// <summary>
        /// The integer two, e.g. for a path shape that is an elliptical arc.
        /// </summary>
        public const int TWO = 2;

        /// <summary>
        /// Distance between two points.
        /// </summary>
        public static float ComputeDistance(IxtadorPoint first, IxtadorPoint second)
        {
            double dx = second.X - first.X;
            double dy = second.Y - first.Y;
            return (float)System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Direction angle D of the segment from start to end, in radians.
        /// </summary>
        public static float ComputeD(IxtadorPoint start, IxtadorPoint end)
        {
            return (float)System.Math.Atan2(end.Y - start.Y, end.X - start.X);
        }

        /// <summary>
        /// Projects point onto the line through start with direction angle D.
        /// </summary>
        public static IxtadorPoint ComputePointUsingAD(IxtadorPoint start, float d, IxtadorPoint point)
        {
            double cos = System.Math.Cos(d);
            double sin = System.Math.Sin(d);
            double t = (point.X - start.X) * cos + (point.Y - start.Y) * sin;
            return IxtadorPoint.CreateIxtadorPoint((float)(start.X + t * cos), (float)(start.Y + t * sin));
        }

        /// <summary>
        /// Position C of a point on the line of the segment from start to end: 0 at start, 1 at
        /// end, between 0 and 1 on the segment.
        /// </summary>
        public static float ComputeC(IxtadorPoint point, IxtadorPoint start, IxtadorPoint end)
        {
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            double lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0.0)
            {
                return 0f;
            }
            return (float)(((point.X - start.X) * dx + (point.Y - start.Y) * dy) / lengthSquared);
        }

        /// <summary>
        /// Cosine of an angle in radians.
        /// </summary>
        public static double COSDouble(double angle)
        {
            return System.Math.Cos(angle);
        }

        /// <summary>
        /// Sine of an angle in radians.
        /// </summary>
        public static double SIDouble(double angle)
        {
            return System.Math.Sin(angle);
        }

        /// <summary>
        /// Cosine of a direction angle D in radians.
        /// </summary>
        public static double COSDeno(float d)
        {
            return System.Math.Cos(d);
        }

        /// <summary>
        /// Sine of a direction angle D in radians.
        /// </summary>
        public static double SIDeno(float d)
        {
            return System.Math.Sin(d);
        }
    }
}
