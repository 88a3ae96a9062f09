using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Replaces point sequences by simpler shapes where they fit.
    /// </summary>
    public static class ShapeOptimizer
    {
        /// <summary>
        /// The circular arc through the first, middle and last points, when every point lies on
        /// its circle within the relative tolerance; otherwise null. The arc runs from the first
        /// to the last point through the middle one, so its sweep exceeds π exactly when
        /// sweepBiggerThanPi says the points came from such an arc; a mismatch gives null. The arc
        /// gets the manipulator of the given type.
        /// </summary>
        public static IxtadorEllipticalArc ArcFromPolylineArray(IList<IxtadorPoint> points, bool sweepBiggerThanPi, IxtadorManipulatorType manipulatorType)
        {
            IxtadorPoint p1 = points[0];
            IxtadorPoint p2 = points[points.Count / 2];
            IxtadorPoint p3 = points[points.Count - 1];

            double d = 2 * (p1.X * (p2.Y - p3.Y) + p2.X * (p3.Y - p1.Y) + p3.X * (p1.Y - p2.Y));
            if (d == 0)
            {
                return null;
            }
            double s1 = p1.X * p1.X + p1.Y * p1.Y;
            double s2 = p2.X * p2.X + p2.Y * p2.Y;
            double s3 = p3.X * p3.X + p3.Y * p3.Y;
            IxtadorPoint center = new IxtadorPoint(
                (float)((s1 * (p2.Y - p3.Y) + s2 * (p3.Y - p1.Y) + s3 * (p1.Y - p2.Y)) / d),
                (float)((s1 * (p3.X - p2.X) + s2 * (p1.X - p3.X) + s3 * (p2.X - p1.X)) / d));
            float radius = center.Distance(p1);

            float tolerance = (float)(radius * ValueTools.DEFAULT_ERROR_TOLERANCE_FOR_SMALL_SIZES);
            foreach (IxtadorPoint point in points)
            {
                if (Math.Abs(center.Distance(point) - radius) > tolerance)
                {
                    return null;
                }
            }

            double startAngle = Math.Atan2(p1.Y - center.Y, p1.X - center.X);
            double middleSweep = MathUtil.GetAngleInZeroTo2PI(Math.Atan2(p2.Y - center.Y, p2.X - center.X) - startAngle);
            double endSweep = MathUtil.GetAngleInZeroTo2PI(Math.Atan2(p3.Y - center.Y, p3.X - center.X) - startAngle);
            // Counter-clockwise when the middle point comes before the end point going that way.
            double sweep = middleSweep <= endSweep ? endSweep : endSweep - 2 * Math.PI;
            if ((Math.Abs(sweep) > Math.PI) != sweepBiggerThanPi)
            {
                return null;
            }

            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.CenterPoint = center;
            arc.MajorLength = radius;
            arc.RatioMinorMajor = 1;
            arc.AxisAngle = 0;
            arc.StartAngle = (float)startAngle;
            arc.SweepAngle = (float)sweep;
            arc.Manipulator = ShapeFactory.GetManipulator(manipulatorType);
            return arc;
        }
    }
}
