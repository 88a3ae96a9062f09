using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace Ixtador.Framework
{
    /// <summary>
    /// Circles tangent to two picked shapes, for the tangent-tangent-radius tool. Each shape
    /// stands for the straight line it follows at its pick point: a line itself, the nearest
    /// segment of a polyline, or the tangent of an arc at its point nearest the pick. The centres
    /// of the tangent circles lie on the bisector of the two lines, on the side of the picks; for
    /// parallel lines they lie on the middle line, with a radius of half the gap.
    /// </summary>
    internal static class MathExtension
    {
        /// <summary>
        /// Lines closer to parallel than this (the sine of the angle between them) count as
        /// parallel; the same tolerance as IxtadorPoint's.
        /// </summary>
        private const float ParallelTolerance = IxtadorPoint.GSIPOINT_EPSILON;

        /// <summary>
        /// Returns the construction line of the circle centres (from the lines' intersection, or
        /// from the middle line's point beside the first pick, to the centre nearest the given
        /// point) and gives the tangent circle with that centre, or null when its radius is zero.
        /// Returns null when either shape has no line at its pick.
        /// </summary>
        internal static IxtadorShape TireTipRadius(IxtadorShape first, IxtadorShape second, IxtadorPoint firstPick, IxtadorPoint secondPick, IxtadorPoint point, List<float> clipDistances, out IxtadorEllipticalArc circle)
        {
            circle = null;
            IxtadorPoint origin;
            IxtadorPoint direction;
            float halfAngleSine;
            if (!GetLocus(first, second, firstPick, secondPick, out origin, out direction, out halfAngleSine))
            {
                return null;
            }
            float along = (point.X - origin.X) * direction.X + (point.Y - origin.Y) * direction.Y;
            float radius;
            if (halfAngleSine > 0f)
            {
                along = Math.Max(0f, along);
                radius = along * halfAngleSine;
            }
            else
            {
                radius = -halfAngleSine;
            }
            IxtadorPoint center = new IxtadorPoint(origin.X + along * direction.X, origin.Y + along * direction.Y);
            IxtadorLine construction = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            construction.StartPoint = origin;
            construction.EndPoint = center;
            if (radius > 0f)
            {
                circle = CreateCircle(center, radius);
            }
            return construction;
        }

        /// <summary>
        /// Gives the tangent circle of the given diameter and returns true, or returns false when
        /// no such circle exists: a diameter not above zero, or, for parallel lines, a diameter
        /// other than their gap. The circle of parallel lines is centred where the construction
        /// line ends.
        /// </summary>
        internal static bool TireTipRadiusDiameterValidate(IxtadorShape first, IxtadorShape second, IxtadorPoint firstPick, IxtadorPoint secondPick, float diameter, IxtadorShape construction, out IxtadorEllipticalArc circle)
        {
            circle = null;
            IxtadorPoint origin;
            IxtadorPoint direction;
            float halfAngleSine;
            float radius = diameter / 2f;
            if (radius <= 0f || !GetLocus(first, second, firstPick, secondPick, out origin, out direction, out halfAngleSine))
            {
                return false;
            }
            if (halfAngleSine > 0f)
            {
                float along = radius / halfAngleSine;
                circle = CreateCircle(new IxtadorPoint(origin.X + along * direction.X, origin.Y + along * direction.Y), radius);
                return true;
            }
            IxtadorLine line = construction as IxtadorLine;
            if (line == null || Math.Abs(radius + halfAngleSine) > IxtadorPoint.GSIPOINT_EPSILON)
            {
                return false;
            }
            circle = CreateCircle(line.EndPoint.Clone(), radius);
            return true;
        }

        /// <summary>
        /// The locus of the centres: a ray from origin along the unit direction. For crossing
        /// lines halfAngleSine is the sine of half the angle between them (a centre at distance d
        /// from the origin has radius d times it); for parallel lines it is minus half their gap.
        /// </summary>
        private static bool GetLocus(IxtadorShape first, IxtadorShape second, IxtadorPoint firstPick, IxtadorPoint secondPick, out IxtadorPoint origin, out IxtadorPoint direction, out float halfAngleSine)
        {
            origin = null;
            direction = null;
            halfAngleSine = 0f;
            IxtadorPoint a1, a2, b1, b2;
            if (!GetLine(first, firstPick, out a1, out a2) || !GetLine(second, secondPick, out b1, out b2))
            {
                return false;
            }
            // Feet of the picks on their lines, and unit directions of the lines.
            IxtadorPoint foot1 = IxtadorMath.ProjectOnAxis(a1, a1.AngleTo(a2), firstPick);
            IxtadorPoint foot2 = IxtadorMath.ProjectOnAxis(b1, b1.AngleTo(b2), secondPick);
            float angle1 = a1.AngleTo(a2);
            float angle2 = b1.AngleTo(b2);
            float u1x = (float)Math.Cos(angle1), u1y = (float)Math.Sin(angle1);
            float u2x = (float)Math.Cos(angle2), u2y = (float)Math.Sin(angle2);
            float cross = u1x * u2y - u1y * u2x;
            if (Math.Abs(cross) <= ParallelTolerance)
            {
                // The middle line, through the midpoint of the first pick's foot and its foot on
                // the second line.
                IxtadorPoint across = IxtadorMath.ProjectOnAxis(b1, angle2, foot1);
                origin = new IxtadorPoint((foot1.X + across.X) / 2f, (foot1.Y + across.Y) / 2f);
                direction = new IxtadorPoint(u1x, u1y);
                halfAngleSine = -foot1.DistanceTo(across) / 2f;
                return halfAngleSine < 0f;
            }
            // The intersection of the two lines.
            float t = ((b1.X - a1.X) * u2y - (b1.Y - a1.Y) * u2x) / cross;
            origin = new IxtadorPoint(a1.X + t * u1x, a1.Y + t * u1y);
            // Each line's direction turned toward its pick, so the bisector runs between the picks.
            if ((foot1.X - origin.X) * u1x + (foot1.Y - origin.Y) * u1y < 0f)
            {
                u1x = -u1x;
                u1y = -u1y;
            }
            if ((foot2.X - origin.X) * u2x + (foot2.Y - origin.Y) * u2y < 0f)
            {
                u2x = -u2x;
                u2y = -u2y;
            }
            float bx = u1x + u2x;
            float by = u1y + u2y;
            float length = (float)Math.Sqrt(bx * bx + by * by);
            if (length <= ParallelTolerance)
            {
                return false;
            }
            direction = new IxtadorPoint(bx / length, by / length);
            halfAngleSine = Math.Abs(u1x * direction.Y - u1y * direction.X);
            return halfAngleSine > 0f;
        }

        /// <summary>
        /// Two points of the line the shape follows at the pick point.
        /// </summary>
        private static bool GetLine(IxtadorShape shape, IxtadorPoint pick, out IxtadorPoint start, out IxtadorPoint end)
        {
            start = null;
            end = null;
            if (shape.ShapeType == IxtadorShapeType.Line)
            {
                start = ((IxtadorLine)shape).StartPoint;
                end = ((IxtadorLine)shape).EndPoint;
            }
            else if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;
                if (polyline.Points.Count < 2)
                {
                    return false;
                }
                int index = PathTextUtil.FindProjectedPointSegment(polyline, pick);
                start = polyline.Points[index % polyline.Points.Count];
                end = polyline.Points[(index + 1) % polyline.Points.Count];
            }
            else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                start = EllipseUtil.ClosestProjectedPointOnEllipse(arc, pick);
                if (start == null)
                {
                    return false;
                }
                float tangent = arc.CenterPoint.AngleTo(start) + (float)(Math.PI / 2);
                end = new IxtadorPoint(start.X + (float)Math.Cos(tangent), start.Y + (float)Math.Sin(tangent));
            }
            return start != null && !start.EqualXY(end);
        }

        private static IxtadorEllipticalArc CreateCircle(IxtadorPoint center, float radius)
        {
            IxtadorEllipticalArc circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.CenterPoint = center;
            circle.MajorLength = radius;
            circle.RatioMinorMajor = 1f;
            circle.AxisAngle = 0f;
            circle.StartAngle = 0f;
            circle.SweepAngle = 6.2831855f;
            circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
            return circle;
        }
    }
}
