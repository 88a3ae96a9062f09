using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
	/// <summary>
	/// The joining and closing steps JoinShapes calls: end points of a shape, two shapes joined
	/// end to end into a path, and a chain closed when its ends meet.
	/// </summary>
	public sealed partial class GapCloser
	{
		/// <summary>
		/// Reads the first and last point of a line, polyline, elliptical arc (angles in radians),
		/// Bezier path or path. Other shapes, and shapes with no points, give false.
		/// </summary>
		private static bool TryGetEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Line:
				startPoint.CopyFrom(((IxtadorLine)shape).StartPoint);
				endPoint.CopyFrom(((IxtadorLine)shape).EndPoint);
				return true;
			case IxtadorShapeType.Polyline:
			{
				List<IxtadorPoint> vertices = ((IxtadorPolyline)shape).Vertices;
				if (vertices.Count < 2)
				{
					return false;
				}
				startPoint.CopyFrom(vertices[0]);
				endPoint.CopyFrom(vertices[vertices.Count - 1]);
				return true;
			}
			case IxtadorShapeType.EllipticalArc:
			{
				IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
				startPoint.CopyFrom(ArcPoint(arc, arc.StartAngle));
				endPoint.CopyFrom(ArcPoint(arc, arc.StartAngle + arc.SweepAngle));
				return true;
			}
			case IxtadorShapeType.BezierPath:
			{
				IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).ControlPoints;
				if (points.Count < 2)
				{
					return false;
				}
				startPoint.CopyFrom(points[0]);
				endPoint.CopyFrom(points[points.Count - 1]);
				return true;
			}
			case IxtadorShapeType.Path:
			{
				List<IxtadorShape> pieces = PathPieces((IxtadorPath)shape);
				IxtadorPoint last = new IxtadorPoint();
				if (pieces.Count == 0 || !TryGetEndPoints(pieces[pieces.Count - 1], new IxtadorPoint(), last))
				{
					return false;
				}
				startPoint.CopyFrom(((IxtadorPath)shape).StartPointOfPath);
				endPoint.CopyFrom(last);
				return true;
			}
			}
			return false;
		}

		/// <summary>
		/// Joins the two shapes at the ends the join type names into one path, the first shape's
		/// end first and the other's end second; a straight piece bridges the gap when the ends
		/// do not coincide. Shapes without end points give null.
		/// </summary>
		private static IxtadorShape JoinPair(IxtadorShape shape, IxtadorShape otherShape, JoinType joinType, float tolerance, ClosingOption option, GapCloserElevationInfo elevationInfo)
		{
			IxtadorShape first = shape;
			IxtadorShape second = otherShape;
			switch (joinType)
			{
			case JoinType.StartToStart:
				first = Reverse(shape);
				break;
			case JoinType.StartToEnd:
				first = otherShape;
				second = shape;
				break;
			case JoinType.EndToEnd:
				second = Reverse(otherShape);
				break;
			}
			IxtadorPoint firstStart = new IxtadorPoint();
			IxtadorPoint firstEnd = new IxtadorPoint();
			IxtadorPoint secondStart = new IxtadorPoint();
			IxtadorPoint secondEnd = new IxtadorPoint();
			if (first == null || second == null || !TryGetEndPoints(first, firstStart, firstEnd) || !TryGetEndPoints(second, secondStart, secondEnd))
			{
				return null;
			}
			IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
			path.StartPointOfPath = firstStart;
			path.AddSubpaths(Subpaths(first));
			if (!firstEnd.EqualXYZ(secondStart, 0f))
			{
				path.AddSubpaths(new Subpath[] { new PolylineSubpath(new IxtadorPoint[] { firstEnd, secondStart }) });
			}
			path.AddSubpaths(Subpaths(second));
			return path;
		}

		/// <summary>
		/// Closes a chain whose ends lie closer than the tolerance, as CloseBezierPath does: the
		/// close options give a closed copy, SnapEndPoints a copy whose last point is moved onto
		/// the first. Lines and arcs, and other options, give null.
		/// </summary>
		private static IxtadorShape CloseShape(IxtadorShape shape, float tolerance, ClosingOption option, GapCloserElevationInfo elevationInfo)
		{
			if (shape.ShapeType == IxtadorShapeType.BezierPath)
			{
				return CloseBezierPath((IxtadorBezierPath)shape, tolerance, option, elevationInfo);
			}
			IxtadorPoint startPoint = new IxtadorPoint();
			IxtadorPoint endPoint = new IxtadorPoint();
			if (!TryGetEndPoints(shape, startPoint, endPoint) || IxtadorPoint.DistanceBetween(startPoint, endPoint) >= tolerance)
			{
				return null;
			}
			bool close = option == ClosingOption.Close || option == ClosingOption.CloseAndJoin;
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Polyline:
				if (close || option == ClosingOption.SnapEndPoints)
				{
					IxtadorPolyline polyline = (IxtadorPolyline)shape.Clone();
					if (close)
					{
						polyline.Closed = true;
					}
					else
					{
						polyline.Vertices[polyline.Vertices.Count - 1].CopyFrom(polyline.Vertices[0]);
					}
					return polyline;
				}
				break;
			case IxtadorShapeType.Path:
				if (close)
				{
					IxtadorPath path = (IxtadorPath)shape.Clone();
					path.Closed = true;
					return path;
				}
				break;
			}
			return null;
		}

		/// <summary>
		/// One Bezier subpath for each segment: a start point, then two control points and an end
		/// point per segment.
		/// </summary>
		private static List<Subpath> ToSubpaths(IxtadorBezierPath path)
		{
			List<Subpath> subpaths = new List<Subpath>();
			IList<IxtadorPoint> points = path.ControlPoints;
			for (int i = 0; i + 3 < points.Count; i += 3)
			{
				subpaths.Add(new BezierSubpath(points[i], points[i + 1], points[i + 2], points[i + 3]));
			}
			return subpaths;
		}

		private static IEnumerable<Subpath> Subpaths(IxtadorShape shape)
		{
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Line:
				return new Subpath[] { new PolylineSubpath(new IxtadorPoint[] { ((IxtadorLine)shape).StartPoint, ((IxtadorLine)shape).EndPoint }) };
			case IxtadorShapeType.Polyline:
				return new Subpath[] { new PolylineSubpath(((IxtadorPolyline)shape).Vertices) };
			case IxtadorShapeType.EllipticalArc:
				return new Subpath[] { new EllipticalArcSubpath((IxtadorEllipticalArc)shape) };
			case IxtadorShapeType.BezierPath:
				return ToSubpaths((IxtadorBezierPath)shape);
			}
			List<Subpath> subpaths = new List<Subpath>();
			foreach (Subpath subpath in ((IxtadorPath)shape).SubpathList)
			{
				subpaths.Add(subpath.Clone());
			}
			return subpaths;
		}

		/// <summary>
		/// The shapes a path is made of, each starting where the one before ends.
		/// </summary>
		private static List<IxtadorShape> PathPieces(IxtadorPath path)
		{
			List<IxtadorShape> pieces = new List<IxtadorShape>();
			IxtadorPoint startPoint = path.StartPointOfPath;
			foreach (Subpath subpath in path.SubpathList)
			{
				IxtadorShape piece = subpath.GetShape(startPoint);
				IxtadorPoint endPoint = new IxtadorPoint();
				if (!TryGetEndPoints(piece, new IxtadorPoint(), endPoint))
				{
					break;
				}
				pieces.Add(piece);
				startPoint = endPoint;
			}
			return pieces;
		}

		/// <summary>
		/// A copy of the shape running the other way; null for shapes without a direction.
		/// </summary>
		private static IxtadorShape Reverse(IxtadorShape shape)
		{
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Line:
			{
				IxtadorLine line = (IxtadorLine)shape.Clone();
				IxtadorPoint startPoint = line.StartPoint.Clone();
				line.StartPoint.CopyFrom(line.EndPoint);
				line.EndPoint.CopyFrom(startPoint);
				return line;
			}
			case IxtadorShapeType.Polyline:
			{
				IxtadorPolyline polyline = (IxtadorPolyline)shape.Clone();
				polyline.Vertices = IxtadorPoint.CloneList(polyline.Vertices);
				polyline.Vertices.Reverse();
				return polyline;
			}
			case IxtadorShapeType.EllipticalArc:
			{
				IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape.Clone();
				arc.StartAngle = arc.StartAngle + arc.SweepAngle;
				arc.SweepAngle = -arc.SweepAngle;
				return arc;
			}
			case IxtadorShapeType.BezierPath:
			{
				IxtadorBezierPath bezierPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
				List<IxtadorPoint> points = IxtadorPoint.CloneList(((IxtadorBezierPath)shape).ControlPoints);
				points.Reverse();
				foreach (IxtadorPoint point in points)
				{
					bezierPath.ControlPoints.Add(point);
				}
				return bezierPath;
			}
			case IxtadorShapeType.Path:
			{
				List<IxtadorShape> pieces = PathPieces((IxtadorPath)shape);
				IxtadorPoint startPoint = new IxtadorPoint();
				if (pieces.Count == 0 || !TryGetEndPoints(pieces[pieces.Count - 1], new IxtadorPoint(), startPoint))
				{
					return null;
				}
				IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
				path.StartPointOfPath = startPoint;
				for (int i = pieces.Count - 1; i >= 0; i--)
				{
					path.AddSubpaths(Subpaths(Reverse(pieces[i])));
				}
				return path;
			}
			}
			return null;
		}

		private static IxtadorPoint ArcPoint(IxtadorEllipticalArc arc, float angle)
		{
			return new IxtadorPoint(angle, arc.AxisAngle, arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.CenterPoint);
		}
	}
}
