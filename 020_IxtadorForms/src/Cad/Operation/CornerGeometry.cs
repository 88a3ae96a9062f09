using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// The corner that a chamfer or a fillet cuts. Between two shapes it is the crossing of the
    /// lines of two segments (a line, or the polyline segment nearest the pick), and of each
    /// segment the end on the side of a given point is kept; on a single polyline it is the vertex
    /// nearest the pick, between its two segments. Directions are unit vectors from the corner to
    /// the kept ends, and the reaches are the distances to them.
    /// </summary>
    internal sealed class CornerGeometry
    {
        // The same tolerance FilletingAction uses to find a closed path.
        private const float Tolerance = 0.00001f;

        private sealed class Side
        {
            public IxtadorShape Shape;
            public List<IxtadorPoint> Points;
            public bool Closed;
            public int Segment;
            public bool KeepNext;
        }

        private Side first;
        private Side second;
        private IxtadorPolyline polyline;
        private int vertex;

        public IxtadorPoint Corner;
        public float FirstX, FirstY, SecondX, SecondY;
        public float FirstReach, SecondReach;

        private static Side CreateSide(IxtadorShape shape, IxtadorPoint pickPoint)
        {
            Side side = new Side();
            side.Shape = shape;
            if (shape is IxtadorLine line)
            {
                side.Points = new List<IxtadorPoint> { line.StartPoint, line.EndPoint };
                return side;
            }
            IxtadorPolyline polyline = shape as IxtadorPolyline;
            if (polyline == null || polyline.Points.Count < 2)
            {
                return null;
            }
            side.Points = polyline.Points;
            side.Closed = polyline.Closed && polyline.Points.Count > 2;
            int count = side.Closed ? side.Points.Count : side.Points.Count - 1;
            float nearest = float.MaxValue;
            for (int i = 0; pickPoint != null && i < count; i++)
            {
                float distance = DistanceToSegment(pickPoint, side.Points[i], side.Points[(i + 1) % side.Points.Count]);
                if (distance < nearest)
                {
                    nearest = distance;
                    side.Segment = i;
                }
            }
            return side;
        }

        private static float DistanceToSegment(IxtadorPoint p, IxtadorPoint a, IxtadorPoint b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float lengthSquared = dx * dx + dy * dy;
            float t = lengthSquared > 0 ? ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared : 0;
            t = Math.Max(0, Math.Min(1, t));
            return Distance(p.X, p.Y, a.X + dx * t, a.Y + dy * t);
        }

        private static float Distance(float x0, float y0, float x1, float y1)
        {
            return (float)Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
        }

        /// <summary>
        /// The corner between two lines or polylines; null when a shape is of another kind, or
        /// the two segments are parallel or end at the corner on the side point's side.
        /// </summary>
        public static CornerGeometry Between(IxtadorShape firstShape, IxtadorPoint firstPick, IxtadorShape secondShape, IxtadorPoint secondPick, IxtadorPoint sidePoint)
        {
            Side first = CreateSide(firstShape, firstPick);
            Side second = CreateSide(secondShape, secondPick);
            if (first == null || second == null || sidePoint == null)
            {
                return null;
            }
            IxtadorPoint a1 = first.Points[first.Segment], b1 = first.Points[(first.Segment + 1) % first.Points.Count];
            IxtadorPoint a2 = second.Points[second.Segment], b2 = second.Points[(second.Segment + 1) % second.Points.Count];
            float rx = b1.X - a1.X, ry = b1.Y - a1.Y, sx = b2.X - a2.X, sy = b2.Y - a2.Y;
            float denominator = rx * sy - ry * sx;
            if (Math.Abs(denominator) <= Tolerance * Distance(0, 0, rx, ry) * Distance(0, 0, sx, sy))
            {
                return null;
            }
            float t = ((a2.X - a1.X) * sy - (a2.Y - a1.Y) * sx) / denominator;
            CornerGeometry corner = new CornerGeometry();
            corner.first = first;
            corner.second = second;
            corner.Corner = new IxtadorPoint(a1.X + rx * t, a1.Y + ry * t);
            // The side point is written as x * r + y * s from the corner: the signs of x and y
            // tell which end of each segment lies on its side.
            float vx = sidePoint.X - corner.Corner.X, vy = sidePoint.Y - corner.Corner.Y;
            IxtadorPoint firstEnd = corner.KeptEnd(first, a1, b1, (vx * sy - vy * sx) / denominator * Distance(0, 0, rx, ry), Distance(0, 0, vx, vy));
            IxtadorPoint secondEnd = corner.KeptEnd(second, a2, b2, (rx * vy - ry * vx) / denominator * Distance(0, 0, sx, sy), Distance(0, 0, vx, vy));
            return corner.SetDirections(firstEnd, secondEnd) ? corner : null;
        }

        /// <summary>
        /// The corner at the vertex of a polyline nearest the pick (an inner vertex of an open
        /// polyline, any vertex of a closed one); null when the polyline has no such vertex.
        /// </summary>
        public static CornerGeometry AtVertex(IxtadorPolyline polyline, IxtadorPoint pickPoint)
        {
            List<IxtadorPoint> points = polyline.Points;
            int count = points.Count;
            if (count < 3 || pickPoint == null)
            {
                return null;
            }
            CornerGeometry corner = new CornerGeometry();
            corner.polyline = polyline;
            float nearest = float.MaxValue;
            for (int i = polyline.Closed ? 0 : 1; i < (polyline.Closed ? count : count - 1); i++)
            {
                float distance = Distance(pickPoint.X, pickPoint.Y, points[i].X, points[i].Y);
                if (distance < nearest)
                {
                    nearest = distance;
                    corner.vertex = i;
                }
            }
            corner.Corner = points[corner.vertex].Clone();
            return corner.SetDirections(points[(corner.vertex + count - 1) % count], points[(corner.vertex + 1) % count]) ? corner : null;
        }

        /// <summary>
        /// The end of the segment on the side point's side of the corner; the farther end when
        /// the side point lies on the other segment's line.
        /// </summary>
        private IxtadorPoint KeptEnd(Side side, IxtadorPoint a, IxtadorPoint b, float towardB, float scale)
        {
            if (Math.Abs(towardB) <= 0.0001f * scale)
            {
                side.KeepNext = Distance(Corner.X, Corner.Y, b.X, b.Y) >= Distance(Corner.X, Corner.Y, a.X, a.Y);
            }
            else
            {
                side.KeepNext = towardB > 0;
            }
            return side.KeepNext ? b : a;
        }

        private bool SetDirections(IxtadorPoint firstEnd, IxtadorPoint secondEnd)
        {
            FirstReach = Distance(Corner.X, Corner.Y, firstEnd.X, firstEnd.Y);
            SecondReach = Distance(Corner.X, Corner.Y, secondEnd.X, secondEnd.Y);
            if (FirstReach <= Tolerance || SecondReach <= Tolerance)
            {
                return false;
            }
            FirstX = (firstEnd.X - Corner.X) / FirstReach;
            FirstY = (firstEnd.Y - Corner.Y) / FirstReach;
            SecondX = (secondEnd.X - Corner.X) / SecondReach;
            SecondY = (secondEnd.Y - Corner.Y) / SecondReach;
            // Two segments that go on in one line make no corner.
            return Math.Abs(FirstX * SecondY - FirstY * SecondX) > Tolerance;
        }

        /// <summary>
        /// Distance from the corner of the point's projection on the first or the second
        /// direction.
        /// </summary>
        public float Along(IxtadorPoint point, bool onFirst)
        {
            return (point.X - Corner.X) * (onFirst ? FirstX : SecondX) + (point.Y - Corner.Y) * (onFirst ? FirstY : SecondY);
        }

        /// <summary>
        /// The unit bisector between the two directions, and the cosine and sine of the half
        /// angle between them.
        /// </summary>
        public void Bisector(out float x, out float y, out float cosine, out float sine)
        {
            float length = Distance(0, 0, FirstX + SecondX, FirstY + SecondY);
            x = (FirstX + SecondX) / length;
            y = (FirstY + SecondY) / length;
            cosine = FirstX * x + FirstY * y;
            sine = (float)Math.Sqrt(Math.Max(0, 1 - cosine * cosine));
        }

        public IxtadorPoint PointAt(float distance, bool onFirst)
        {
            return new IxtadorPoint(Corner.X + (onFirst ? FirstX : SecondX) * distance, Corner.Y + (onFirst ? FirstY : SecondY) * distance);
        }

        /// <summary>
        /// True when both distances are positive and do not pass the kept ends.
        /// </summary>
        public bool Fits(float firstDistance, float secondDistance)
        {
            return firstDistance > Tolerance && secondDistance > Tolerance && firstDistance <= FirstReach + Tolerance && secondDistance <= SecondReach + Tolerance;
        }

        /// <summary>
        /// Puts the pieces that replace the shapes into newShapes and the replaced shapes into
        /// oldShapes: between two shapes each shape cut back to its point with the joining shape
        /// between them; on a polyline the polyline with its corner replaced by the joining shape
        /// (a straight join stays in the polyline).
        /// </summary>
        public void AddPieces(IxtadorPoint firstPoint, IxtadorPoint secondPoint, IxtadorShape join, List<IxtadorShape> newShapes, List<IxtadorShape> oldShapes)
        {
            if (polyline == null)
            {
                newShapes.Add(Trim(first, firstPoint));
                newShapes.Add(join);
                newShapes.Add(Trim(second, secondPoint));
                oldShapes.Add(first.Shape);
                oldShapes.Add(second.Shape);
                return;
            }
            List<IxtadorPoint> points = polyline.Points;
            int count = points.Count;
            IxtadorPolyline result = (IxtadorPolyline)polyline.Clone();
            List<IxtadorPoint> vertices = new List<IxtadorPoint>();
            if (join is IxtadorLine)
            {
                for (int i = 0; i < count; i++)
                {
                    if (i == vertex)
                    {
                        vertices.Add(firstPoint.Clone());
                        vertices.Add(secondPoint.Clone());
                    }
                    else
                    {
                        vertices.Add(points[i].Clone());
                    }
                }
                result.Points = vertices;
                newShapes.Add(result);
            }
            else if (polyline.Closed)
            {
                // The ring opens at the corner: from the second point round to the first.
                vertices.Add(secondPoint.Clone());
                for (int i = 1; i < count; i++)
                {
                    vertices.Add(points[(vertex + i) % count].Clone());
                }
                vertices.Add(firstPoint.Clone());
                result.Points = vertices;
                result.Closed = false;
                newShapes.Add(result);
                newShapes.Add(join);
            }
            else
            {
                IxtadorPolyline rest = (IxtadorPolyline)polyline.Clone();
                List<IxtadorPoint> restVertices = new List<IxtadorPoint> { secondPoint.Clone() };
                for (int i = 0; i < count; i++)
                {
                    if (i < vertex)
                    {
                        vertices.Add(points[i].Clone());
                    }
                    else if (i > vertex)
                    {
                        restVertices.Add(points[i].Clone());
                    }
                }
                vertices.Add(firstPoint.Clone());
                result.Points = vertices;
                rest.Points = restVertices;
                newShapes.Add(result);
                newShapes.Add(join);
                newShapes.Add(rest);
            }
            oldShapes.Add(polyline);
        }

        /// <summary>
        /// The shape of a side cut back at the point: the part from the kept end to the point. A
        /// closed polyline opens there.
        /// </summary>
        private static IxtadorShape Trim(Side side, IxtadorPoint point)
        {
            IxtadorShape shape = side.Shape.Clone();
            if (shape is IxtadorLine line)
            {
                if (side.KeepNext)
                {
                    line.StartPoint = point.Clone();
                }
                else
                {
                    line.EndPoint = point.Clone();
                }
                return line;
            }
            IxtadorPolyline polyline = (IxtadorPolyline)shape;
            List<IxtadorPoint> vertices = new List<IxtadorPoint>();
            int count = side.Points.Count;
            int from = side.Closed || side.KeepNext ? side.Segment + 1 : 0;
            int last = side.Closed ? count : (side.KeepNext ? count - side.Segment - 1 : side.Segment + 1);
            if (side.KeepNext)
            {
                vertices.Add(point.Clone());
            }
            for (int i = 0; i < last; i++)
            {
                vertices.Add(side.Points[(from + i) % count].Clone());
            }
            if (!side.KeepNext)
            {
                vertices.Add(point.Clone());
            }
            polyline.Points = vertices;
            polyline.Closed = false;
            return polyline;
        }

        public static IxtadorLine CreateLine(IxtadorPoint start, IxtadorPoint end)
        {
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = start.Clone();
            line.EndPoint = end.Clone();
            return line;
        }

        /// <summary>
        /// The circular arc from the first point to the second around the centre, the short
        /// way; angles in radians.
        /// </summary>
        public static IxtadorEllipticalArc CreateArc(IxtadorPoint center, float radius, IxtadorPoint from, IxtadorPoint to)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            float startAngle = (float)Math.Atan2(from.Y - center.Y, from.X - center.X);
            float sweepAngle = (float)Math.Atan2(to.Y - center.Y, to.X - center.X) - startAngle;
            if (sweepAngle > Math.PI)
            {
                sweepAngle -= (float)(2 * Math.PI);
            }
            else if (sweepAngle < -Math.PI)
            {
                sweepAngle += (float)(2 * Math.PI);
            }
            arc.CenterPoint = center.Clone();
            arc.MajorLength = radius;
            arc.RatioMinorMajor = 1f;
            arc.AxisAngle = 0f;
            arc.StartAngle = startAngle;
            arc.SweepAngle = sweepAngle;
            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
            return arc;
        }
    }
}
