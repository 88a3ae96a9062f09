using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Extends a line, an open polyline or an open arc at the end nearer the picked point, up to
    /// the first boundary shape (line, polyline or elliptical arc) that the extension meets. Each
    /// method changes the shape it is given and returns it, or returns null when nothing is met.
    /// The crossings are found by TrimIntersectionUtil on a probe that runs from the end outwards.
    /// </summary>
    public static class ExtendAlgorithm
    {
        /// <summary>
        /// Parameters closer than this to the probe's start are the extended end itself.
        /// </summary>
        private const float EndTolerance = 1.0E-05f;

        public static IxtadorShape LineIntersection(IxtadorLine line, IList<IxtadorShape> boundaries, IxtadorPoint pickPoint)
        {
            bool atEnd = pickPoint.Distance(line.EndPoint) <= pickPoint.Distance(line.StartPoint);
            IxtadorPoint end = atEnd ? line.EndPoint : line.StartPoint;
            IxtadorPoint other = atEnd ? line.StartPoint : line.EndPoint;

            IxtadorPoint hit = FindLineHit(other, end, boundaries);
            if (hit == null)
            {
                return null;
            }

            end.X = hit.X;
            end.Y = hit.Y;
            return line;
        }

        public static IxtadorShape PolylineIntersection(IxtadorPolyline polyline, IList<IxtadorShape> boundaries, IxtadorPoint pickPoint)
        {
            List<IxtadorPoint> vertices = polyline.Vertices;
            int count = vertices.Count;
            bool atEnd = pickPoint.Distance(vertices[count - 1]) <= pickPoint.Distance(vertices[0]);
            IxtadorPoint end = atEnd ? vertices[count - 1] : vertices[0];
            IxtadorPoint other = atEnd ? vertices[count - 2] : vertices[1];

            IxtadorPoint hit = FindLineHit(other, end, boundaries);
            if (hit == null)
            {
                return null;
            }

            end.X = hit.X;
            end.Y = hit.Y;
            return polyline;
        }

        public static IxtadorShape ArcIntersection(IxtadorEllipticalArc arc, IList<IxtadorShape> boundaries, IxtadorPoint pickPoint)
        {
            float sweep = arc.SweepAngle;
            float sign = sweep >= 0f ? 1f : -1f;
            float rest = (float)(2.0 * Math.PI) - Math.Abs(sweep);
            if (rest <= EndTolerance)
            {
                return null;
            }

            bool atEnd = pickPoint.Distance(PointAt(arc, arc.StartAngle + sweep)) <= pickPoint.Distance(PointAt(arc, arc.StartAngle));

            // The probe is the rest of the ellipse, running away from the extended end.
            IxtadorEllipticalArc probe = (IxtadorEllipticalArc)arc.Clone();
            probe.StartAngle = atEnd ? arc.StartAngle + sweep : arc.StartAngle;
            probe.SweepAngle = atEnd ? sign * rest : -sign * rest;

            float best = float.MaxValue;
            List<float> thetas = new List<float>();
            foreach (IxtadorShape boundary in boundaries)
            {
                thetas.Clear();
                switch (boundary.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        TrimIntersectionUtil.EllipticalArcLineIntersection(probe, (IxtadorLine)boundary, thetas);
                        break;
                    case IxtadorShapeType.Polyline:
                        TrimIntersectionUtil.EllipticalArcPolylineIntersection(probe, (IxtadorPolyline)boundary, thetas);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        // An arc on the same ellipse (the picked arc itself) has no single crossing.
                        if (!IsSameEllipse(arc, (IxtadorEllipticalArc)boundary))
                        {
                            TrimIntersectionUtil.EllipticalArcEllipticalArcIntersection(probe, (IxtadorEllipticalArc)boundary, thetas);
                        }
                        break;
                }

                // The angles come unwrapped into the probe's sweep, so their distance from its
                // start is the extension.
                float probeStart = (float)MathUtil.GetAngleInZeroTo2PI(probe.StartAngle);
                foreach (float theta in thetas)
                {
                    float distance = Math.Abs(theta - probeStart);
                    if (distance > EndTolerance && distance < best)
                    {
                        best = distance;
                    }
                }
            }

            if (best == float.MaxValue)
            {
                return null;
            }

            if (!atEnd)
            {
                arc.StartAngle = arc.StartAngle - sign * best;
            }
            arc.SweepAngle = sweep + sign * best;
            return arc;
        }

        /// <summary>
        /// The nearest crossing beyond 'end' on the line from 'other' through 'end', or null.
        /// </summary>
        private static IxtadorPoint FindLineHit(IxtadorPoint other, IxtadorPoint end, IList<IxtadorShape> boundaries)
        {
            float length = other.Distance(end);
            IxtadorRectangle extent = new IxtadorRectangle();
            if (length <= 0f || !ShapeUtil.Boundary(boundaries, extent))
            {
                return null;
            }

            // Long enough to leave the boundaries' extent from wherever the end is.
            float reach = extent.Width + extent.Height + end.Distance(extent.CenterPoint) + 1f;
            IxtadorLine probe = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            probe.StartPoint = new IxtadorPoint(end.X, end.Y);
            probe.EndPoint = new IxtadorPoint(end.X + (end.X - other.X) / length * reach, end.Y + (end.Y - other.Y) / length * reach);

            float best = float.MaxValue;
            List<float> tList = new List<float>();
            foreach (IxtadorShape boundary in boundaries)
            {
                tList.Clear();
                switch (boundary.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        TrimIntersectionUtil.LineLineIntersection(probe, (IxtadorLine)boundary, tList);
                        break;
                    case IxtadorShapeType.Polyline:
                        TrimIntersectionUtil.LinePolylineIntersection(probe, (IxtadorPolyline)boundary, tList);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        TrimIntersectionUtil.LineEllipticArcIntersection(probe, (IxtadorEllipticalArc)boundary, tList);
                        break;
                }

                foreach (float t in tList)
                {
                    if (t * reach > EndTolerance && t < best)
                    {
                        best = t;
                    }
                }
            }

            if (best == float.MaxValue)
            {
                return null;
            }

            return new IxtadorPoint(probe.StartPoint.X + (probe.EndPoint.X - probe.StartPoint.X) * best,
                probe.StartPoint.Y + (probe.EndPoint.Y - probe.StartPoint.Y) * best);
        }

        /// <summary>
        /// The point of the arc's ellipse at a parametric angle.
        /// </summary>
        private static IxtadorPoint PointAt(IxtadorEllipticalArc arc, float angle)
        {
            double a = arc.MajorLength;
            double b = arc.Ratio * a;
            double x = a * Math.Cos(angle);
            double y = b * Math.Sin(angle);
            double cos = Math.Cos(arc.RotationAngle);
            double sin = Math.Sin(arc.RotationAngle);
            return new IxtadorPoint((float)(arc.CenterPoint.X + x * cos - y * sin), (float)(arc.CenterPoint.Y + x * sin + y * cos));
        }

        /// <summary>
        /// A circle is the same whatever its rotation.
        /// </summary>
        private static bool IsSameEllipse(IxtadorEllipticalArc first, IxtadorEllipticalArc second)
        {
            return first.CenterPoint.Distance(second.CenterPoint) <= EndTolerance
                && Math.Abs(first.MajorLength - second.MajorLength) <= EndTolerance
                && Math.Abs(first.Ratio - second.Ratio) <= EndTolerance
                && (Math.Abs(first.Ratio - 1f) <= EndTolerance || Math.Abs(first.RotationAngle - second.RotationAngle) <= EndTolerance);
        }
    }
}
