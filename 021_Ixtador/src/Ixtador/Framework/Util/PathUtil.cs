using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Helpers for paths.
    /// </summary>
    public static class PathUtil
    {
        /// <summary>
        /// A new path holding a copy of the subpath, starting at a copy of the point.
        /// </summary>
        public static IxtadorPath CreateIxtadorPath(Subpath subpath, IxtadorPoint startPoint)
        {
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            path.StartPoint = new IxtadorPoint(startPoint);
            path.AddSubpaths(new[] { subpath.Clone() });
            return path;
        }

        /// <summary>
        /// The shape of one subpath, starting where the subpath before it ends. The index equal to
        /// the subpath count names the path's closing line, from the last subpath's end back to
        /// the path's start, given as a two-point polyline.
        /// </summary>
        public static IxtadorShape FindSubShapeOfPath(IxtadorPath path, int subpathIndex)
        {
            IxtadorPoint startPoint = subpathIndex == 0 ? path.StartPointOfPath : path.SubpathList[subpathIndex - 1].SubpathEndPoint;
            if (subpathIndex == path.SubpathList.Count)
            {
                IxtadorPolyline closingLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                closingLine.Vertices.Add(startPoint.Clone());
                closingLine.Vertices.Add(path.StartPointOfPath.Clone());
                return closingLine;
            }
            return path.SubpathList[subpathIndex].GetShape(startPoint);
        }

        /// <summary>
        /// The point a path parameter names. On a polyline the parameter runs from 0 to 1 along
        /// the segment; on an elliptical arc it is the ellipse angle; on a Bezier path it runs from
        /// 0 to 1 along the cubic segment.
        /// </summary>
        public static IxtadorPoint FindPointOnPath(IxtadorPath path, PathParameter parameter)
        {
            IxtadorShape shape = FindSubShapeOfPath(path, parameter.SubpathIndex);
            return PointOnSubShape(shape, parameter.SegmentIndex, parameter.Parameter);
        }

        /// <summary>
        /// The parameter of the point of the path (closing line included when the path is closed)
        /// nearest the given point.
        /// </summary>
        public static PathParameter FindParameterOfPointOnPath(IxtadorPoint point, IxtadorPath path)
        {
            PathParameter best = new PathParameter(SubpathType.Polyline, 0, -1, 0);
            double bestDistance = double.MaxValue;
            int lastIndex = path.Closed ? path.SubpathList.Count : path.SubpathList.Count - 1;
            for (int subpathIndex = 0; subpathIndex <= lastIndex; subpathIndex++)
            {
                IxtadorShape shape = FindSubShapeOfPath(path, subpathIndex);
                SubpathType type = subpathIndex < path.SubpathList.Count ? path.SubpathList[subpathIndex].SubpathType : SubpathType.Polyline;
                int segmentCount = 1;
                double from = 0, to = 1;
                bool positiveSweep = false;
                if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    segmentCount = ((IxtadorPolyline)shape).Vertices.Count - 1;
                }
                else if (shape.ShapeType == IxtadorShapeType.BezierPath)
                {
                    segmentCount = (((IxtadorBezierPath)shape).ControlPoints.Count - 1) / 3;
                }
                else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                    from = arc.StartAngle;
                    to = arc.StartAngle + arc.SweepAngle;
                    positiveSweep = arc.SweepAngle > 0;
                }
                for (int segment = 0; segment < segmentCount; segment++)
                {
                    double value = NearestParameter(shape, segment, point, from, to);
                    double distance = PointOnSubShape(shape, segment, value).DistanceTo(point);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = new PathParameter(type, subpathIndex, segment, value, positiveSweep);
                    }
                }
            }
            return best;
        }

        private static IxtadorPoint PointOnSubShape(IxtadorShape shape, int segment, double value)
        {
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                IxtadorPoint point = new IxtadorPoint(EllipseUtil.FindPointOnEllipticalArc((float)value, arc.AxisAngle, arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.CenterPoint));
                point.Z = arc.CenterPoint.Z;
                return point;
            }
            if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                IList<IxtadorPoint> p = ((IxtadorBezierPath)shape).ControlPoints;
                int i = segment * 3;
                double u = 1 - value;
                double a = u * u * u, b = 3 * u * u * value, c = 3 * u * value * value, d = value * value * value;
                return new IxtadorPoint((float)(a * p[i].X + b * p[i + 1].X + c * p[i + 2].X + d * p[i + 3].X),
                                        (float)(a * p[i].Y + b * p[i + 1].Y + c * p[i + 2].Y + d * p[i + 3].Y),
                                        (float)(a * p[i].Z + b * p[i + 1].Z + c * p[i + 2].Z + d * p[i + 3].Z));
            }
            return PolylineUtil.PointOnPolyline((IxtadorPolyline)shape, new PolylineParameter(segment, value));
        }

        /// <summary>
        /// The parameter between from and to whose point lies nearest the given point: the
        /// nearest of evenly spaced samples, narrowed down around it.
        /// </summary>
        private static double NearestParameter(IxtadorShape shape, int segment, IxtadorPoint point, double from, double to)
        {
            const int samples = 64;
            double step = (to - from) / samples;
            double best = from;
            double bestDistance = double.MaxValue;
            for (int i = 0; i <= samples; i++)
            {
                double distance = PointOnSubShape(shape, segment, from + i * step).DistanceTo(point);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = from + i * step;
                }
            }
            for (int i = 0; i < 40; i++)
            {
                step /= 2;
                foreach (double candidate in new[] { best - step, best + step })
                {
                    bool inside = from <= to ? candidate >= from && candidate <= to : candidate <= from && candidate >= to;
                    double distance = inside ? PointOnSubShape(shape, segment, candidate).DistanceTo(point) : double.MaxValue;
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = candidate;
                    }
                }
            }
            return best;
        }
    }
}
