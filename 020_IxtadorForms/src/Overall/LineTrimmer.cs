/*
 * Trims a line segment against boundary shapes at the point the user picked. Trim finds every
 * place where a line, elliptical arc, polyline, cubic Bézier path or path boundary crosses the
 * line. Each crossing is stored as a parameter t in [0,1] along the line from P1 to P2; these are
 * sorted together with the endpoints 0 and 1 and handed to TrimLine with the pick's parameter.
 * TrimLine removes the span containing the pick and returns up to two remaining pieces, or none
 * when the whole line goes. The helpers share the parameter list, and its first two entries stay 0
 * and 1 until sorting, which SnapToEnds relies on.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.DataStructures;
namespace Ixtador.Forms.Overall;
internal sealed class LineTrimmer
{
	/// <summary>
	/// The margin for accepting crossings slightly past an end of the line or of a boundary
	/// segment, and for snapping values near 0 or 1 onto those ends.
	/// </summary>
	private static float tolerance = 1E-06f;

	private LineTrimmer()
	{
	}

	/// <summary>
	/// Linear interpolation from start to end: t = 0 gives start and t = 1 gives end; for example,
	/// t = 0.25 on (0,0)–(8,4) gives (2,1).
	/// </summary>
	private static IxtadorPoint PointAt(float t, IxtadorPoint start, IxtadorPoint end)
	{
		IxtadorPoint point = new IxtadorPoint();
		point.X = t * (end.X - start.X) + start.X;
		point.Y = t * (end.Y - start.Y) + start.Y;
		return point;
	}

	/// <summary>
	/// Expects the sorted list from Trim, which always holds 0 and 1; fewer than three entries
	/// means no crossing, and the method returns false. A second 0 or 1 means a boundary passes
	/// through that end. The checks run in order, and pending stops later checks once a case is
	/// chosen. first and second are the pieces kept; both null with a true result means the line is
	/// deleted.
	/// </summary>
	private static bool TrimLine(IxtadorLine line, List<float> parameters, float pickParameter, out IxtadorLine first, out IxtadorLine second)
	{
		bool result = false;
		bool pending = true;
		if (parameters.Count >= 3)
		{
			// Lists [0,0,1] and [0,0,1,1] mean boundaries touch only the ends, so the whole line
			// is removed.
			if (parameters[0] == parameters[1])
			{
				if (parameters.Count == 4 && parameters[parameters.Count - 1] == parameters[parameters.Count - 2])
				{
					result = true;
					pending = false;
					first = null;
					second = null;
				}
				else if (parameters.Count == 3 && pending)
				{
					result = true;
					pending = false;
					first = null;
					second = null;
				}
				else if (pickParameter >= 0f && pickParameter < parameters[2] && pending)
				{
					// The pick lies before the first interior crossing; for example, [0,0,0.4,1]
					// with pick 0.2 drops 0–0.4 and keeps 0.4–1.
					first = (IxtadorLine)line.Clone();
					first.P1 = PointAt(parameters[2], line.P1, line.P2);
					first.P2 = line.P2.Clone();
					second = null;
					result = true;
					pending = false;
				}
				else
				{
					first = null;
					second = null;
				}
			}
			else
			{
				first = null;
				second = null;
			}
			// The mirror case for a boundary through P2: [0,0.6,1,1] with pick 0.8 keeps 0–0.6,
			// and a bare [0,1,1] removes the whole line.
			if (parameters[parameters.Count - 1] == parameters[parameters.Count - 2] && pending)
			{
				if (parameters.Count == 3)
				{
					result = true;
					pending = false;
					first = null;
					second = null;
				}
				else if (pickParameter <= 1f && pickParameter > parameters[parameters.Count - 3])
				{
					first = (IxtadorLine)line.Clone();
					first.P1 = line.P1.Clone();
					first.P2 = PointAt(parameters[parameters.Count - 3], line.P1, line.P2);
					result = true;
					pending = false;
					second = null;
				}
				else
				{
					first = null;
					second = null;
				}
			}
			// No boundary touches the ends here. A pick before the first crossing keeps the part
			// from that crossing to P2; a pick after the last crossing keeps P1 up to it.
			if (pickParameter >= 0f && pickParameter < parameters[1] && pending)
			{
				first = (IxtadorLine)line.Clone();
				first.P1 = PointAt(parameters[1], line.P1, line.P2);
				first.P2 = line.P2.Clone();
				second = null;
				result = true;
				pending = false;
			}
			if (pickParameter <= 1f && pickParameter > parameters[parameters.Count - 2] && pending)
			{
				first = (IxtadorLine)line.Clone();
				first.P1 = line.P1.Clone();
				first.P2 = PointAt(parameters[parameters.Count - 2], line.P1, line.P2);
				second = null;
				result = true;
				pending = false;
			}
			// The pick lies between two crossings, and the insertion point from BinarySearch
			// brackets it: [0,0.3,0.7,1] with pick 0.5 gives index 2, keeping 0–0.3 and 0.7–1. A
			// pick equal to a stored parameter finds an exact match and leaves the result false.
			if (pending && pickParameter > 0f && pickParameter < 1f)
			{
				int index = parameters.BinarySearch(pickParameter);
				if (index < 0)
				{
					index = ~index;
					first = (IxtadorLine)line.Clone();
					first.P1 = line.P1.Clone();
					first.P2 = PointAt(parameters[index - 1], line.P1, line.P2);
					second = (IxtadorLine)line.Clone();
					second.P1 = PointAt(parameters[index], line.P1, line.P2);
					second.P2 = line.P2.Clone();
					result = true;
					pending = false;
				}
			}
		}
		else
		{
			first = null;
			second = null;
		}
		return result;
	}

	/// <summary>
	/// Skips the line itself, so including the trimmed line among the boundaries adds nothing. A
	/// crossing counts only if it lies within tolerance of both segments, not merely on their
	/// infinite extensions.
	/// </summary>
	private static void AddIntersections(IxtadorLine line, IxtadorLine other, List<float> parameters)
	{
		if (object.ReferenceEquals(line, other))
		{
			return;
		}
		IxtadorPoint intersection = LineEquation.Intersection(line.P1, line.P2, other.P1, other.P2);
		if (intersection == null)
		{
			return;
		}
		double lineParameter = intersection.GetParameter(line.P1, line.P2);
		double otherParameter = intersection.GetParameter(other.P1, other.P2);
		if (lineParameter >= 0f - tolerance && lineParameter <= 1f + tolerance && otherParameter >= 0f - tolerance && otherParameter <= 1f + tolerance)
		{
			lineParameter = SnapToEnds((float)lineParameter, parameters);
			AddParameter(parameters, lineParameter);
		}
	}

	/// <summary>
	/// Rotating both shapes by minus the axis angle lines the ellipse axes up with x and y.
	/// Rotation keeps the line's parameterization, so roots found for the rotated line are valid t
	/// values for the original.
	/// </summary>
	private static void AddIntersections(IxtadorLine line, IxtadorEllipticalArc arc, List<float> parameters)
	{
		IxtadorLine rotatedLine = (IxtadorLine)line.Clone();
		rotatedLine.Rotate(0f - arc.AxisAngle);
		IxtadorEllipticalArc rotatedArc = (IxtadorEllipticalArc)arc.Clone();
		rotatedArc.Rotate(0f - arc.AxisAngle);
		float radiusX = rotatedArc.MajorRadius;
		float radiusY = rotatedArc.AxisRatio * radiusX;
		IxtadorPoint center = rotatedArc.Center.Clone();
		center.Rotate(0f - rotatedArc.AxisAngle);
		// Substituting P1 + t(P2 − P1) into (x−cx)²/rx² + (y−cy)²/ry² = 1 and multiplying by
		// rx²·ry² gives quadratic·t² + linear·t + constant = 0, with these terms.
		double squareY = Math.Pow(radiusX * (rotatedLine.P2.Y - rotatedLine.P1.Y), 2.0);
		double squareX = Math.Pow(radiusY * (rotatedLine.P2.X - rotatedLine.P1.X), 2.0);
		double linearY = 2.0 * Math.Pow(radiusX, 2.0) * (rotatedLine.P2.Y - rotatedLine.P1.Y) * (rotatedLine.P1.Y - center.Y);
		double linearX = 2.0 * Math.Pow(radiusY, 2.0) * (rotatedLine.P2.X - rotatedLine.P1.X) * (rotatedLine.P1.X - center.X);
		double radiiProduct = Math.Pow(radiusY, 2.0) * Math.Pow(radiusX, 2.0);
		double constantX = Math.Pow(radiusY * (rotatedLine.P1.X - center.X), 2.0);
		double constantY = Math.Pow(radiusX * (rotatedLine.P1.Y - center.Y), 2.0);
		double quadratic = squareY + squareX;
		double linear = linearY + linearX;
		double constant = constantX + constantY - radiiProduct;
		float[] coefficients = new float[]
		{
			(float)quadratic,
			(float)linear,
			(float)constant
		};
		// Coefficients are passed in the order t², t, constant.
		ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
		if (quadratic != 0.0 || linear != 0.0)
		{
			roots = MathUtil.FindRoot(coefficients);
		}
		// Only real roots within a small margin of [0,1] are kept. After snapping, AddIfOnArc
		// checks that the hit lies within the arc's sweep and not elsewhere on the full ellipse.
		for (int i = 0; i < roots.Length; i++)
		{
			if (roots[i].ImaginaryNumber != 0.0)
			{
				continue;
			}
			if (roots[i].RealNumber < -9.999999974752427E-07 || roots[i].RealNumber > 1.0000009536743164)
			{
				continue;
			}
			float t = (float)roots[i].RealNumber;
			t = SnapToEnds(t, parameters);
			if (t >= 0f && t <= 1f)
			{
				AddIfOnArc(parameters, rotatedLine, rotatedArc, t);
			}
		}
	}

	/// <summary>
	/// Relies on parameters[0] and parameters[1] still being 0 and 1, which holds until Trim sorts.
	/// A value within tolerance of either, as judged by MathUtil.FloatEq, becomes exactly that end
	/// so AddParameter can recognize it.
	/// </summary>
	private static float SnapToEnds(float value, List<float> parameters)
	{
		if (MathUtil.FloatEq(value, parameters[0], tolerance))
		{
			value = parameters[0];
		}
		else if (MathUtil.FloatEq(value, parameters[1], tolerance))
		{
			value = parameters[1];
		}
		return value;
	}

	/// <summary>
	/// Dividing the offset from the centre by each radius maps the point onto the unit circle, so
	/// Atan2 gives the ellipse's parametric angle; that angle is then compared with the arc's start
	/// and sweep.
	/// </summary>
	private static void AddIfOnArc(List<float> parameters, IxtadorLine line, IxtadorEllipticalArc arc, float t)
	{
		float radiusX = arc.MajorRadius;
		float radiusY = arc.AxisRatio * radiusX;
		IxtadorPoint center = arc.Center;
		double x = (t * (line.P2.X - line.P1.X) + (line.P1.X - center.X)) / radiusX;
		float angle = (float)Math.Atan2((t * (line.P2.Y - line.P1.Y) + (line.P1.Y - center.Y)) / radiusY, x);
		if (MathUtil.AngleOnOrInsideRange(angle, arc.StartAngle, arc.SweepAngle, 1E-06f))
		{
			AddParameter(parameters, (double)t);
		}
	}

	/// <summary>
	/// Values strictly inside (0,1) are always appended, duplicates included. 0 and 1 are capped at
	/// two copies each: the initial copy plus one more already marks a boundary through that end.
	/// Values outside [0,1] are dropped.
	/// </summary>
	private static void AddParameter(List<float> parameters, double value)
	{
		bool canAddStart = false;
		bool canAddEnd = false;
		int endCount = 0;
		int startCount = 0;
		for (int i = 0; i < parameters.Count; i++)
		{
			if (parameters[i] == 0f)
			{
				startCount++;
			}
			if (parameters[i] == 1f)
			{
				endCount++;
			}
		}
		if (endCount < 2)
		{
			canAddEnd = true;
		}
		if (startCount < 2)
		{
			canAddStart = true;
		}
		if (value == 0.0)
		{
			if (canAddStart)
			{
				parameters.Add(0f);
			}
		}
		else if (value == 1.0)
		{
			if (canAddEnd)
			{
				parameters.Add(1f);
			}
		}
		else if (value > 0.0 && value < 1.0)
		{
			parameters.Add((float)value);
		}
	}

	/// <summary>
	/// Tests each consecutive pair of points as a segment and skips zero-length ones. When the
	/// polyline is closed and its ends differ, it also tests the closing segment from the last
	/// point to the first.
	/// </summary>
	private static void AddIntersections(IxtadorLine line, IxtadorPolyline polyline, List<float> parameters)
	{
		List<IxtadorPoint> points = polyline.Points;
		if (points.Count > 1)
		{
			for (int i = 1; i < points.Count; i++)
			{
				if (points[i].IsEqual(points[i - 1]))
				{
					continue;
				}
				IxtadorPoint intersection = LineEquation.Intersection(line.P1, line.P2, points[i - 1], points[i]);
				if (intersection != null)
				{
					double lineParameter = intersection.GetParameter(line.P1, line.P2);
					double segmentParameter = intersection.GetParameter(points[i - 1], points[i]);
					if (lineParameter >= 0f - tolerance && lineParameter <= 1f + tolerance && segmentParameter >= 0f - tolerance && segmentParameter <= 1f + tolerance)
					{
						lineParameter = SnapToEnds((float)lineParameter, parameters);
						AddParameter(parameters, (double)(float)lineParameter);
					}
				}
			}
			if (polyline.IsClosed)
			{
				int count = points.Count;
				if (!points[0].IsEqual(points[count - 1]))
				{
					IxtadorPoint closingIntersection = LineEquation.Intersection(line.P1, line.P2, points[count - 1], points[0]);
					if (closingIntersection != null)
					{
						double lineParameter = closingIntersection.GetParameter(line.P1, line.P2);
						double segmentParameter = closingIntersection.GetParameter(points[count - 1], points[0]);
						if (lineParameter >= 0f - tolerance && lineParameter <= 1f + tolerance && segmentParameter >= 0f - tolerance && segmentParameter <= 1f + tolerance)
						{
							lineParameter = SnapToEnds((float)lineParameter, parameters);
							AddParameter(parameters, (double)(float)lineParameter);
						}
					}
				}
			}
		}
	}

	private static void AddIntersections(IxtadorLine line, IxtadorPath path, List<float> parameters)
	{
		IList<Subpath> subpaths = path.Subpaths;
		// A closed path visits Count + 1 indices and an open one visits Count. Each index is
		// resolved by PathUtil.FindSubShapeOfPath and dispatched by type; degenerate lines and
		// arcs are skipped, and other types are ignored.
		int last = (path.IsClosed ? subpaths.Count : (subpaths.Count - 1));
		for (int i = 0; i <= last; i++)
		{
			IxtadorShape segment = PathUtil.FindSubShapeOfPath(path, i);
			switch (segment.ShapeType)
			{
			case IxtadorShapeType.Line:
			{
				IxtadorLine segmentLine = (IxtadorLine)segment;
				if (!segmentLine.P1.IsEqual(segmentLine.P2))
				{
					AddIntersections(line, segmentLine, parameters);
				}
				break;
			}
			case IxtadorShapeType.EllipticalArc:
			{
				IxtadorEllipticalArc segmentArc = (IxtadorEllipticalArc)segment;
				float startAngle = segmentArc.StartAngle;
				if (!MathUtil.FloatEq(startAngle, segmentArc.EndAngle, tolerance))
				{
					AddIntersections(line, segmentArc, parameters);
				}
				break;
			}
			case IxtadorShapeType.Polyline:
			{
				IxtadorPolyline segmentPolyline = (IxtadorPolyline)segment;
				AddIntersections(line, segmentPolyline, parameters);
				break;
			}
			case IxtadorShapeType.BezierPath:
			{
				IxtadorBezierPath segmentBezier = (IxtadorBezierPath)segment;
				AddIntersections(line, segmentBezier, parameters);
				break;
			}
			}
		}
	}

	/// <summary>
	/// Points form cubic segments that share endpoints: segment k uses points 3k to 3k+3, so seven
	/// points give segments 0–3 and 3–6. Fewer than four points give no segment.
	/// </summary>
	private static void AddIntersections(IxtadorLine line, IxtadorBezierPath bezierPath, List<float> parameters)
	{
		IList<IxtadorPoint> points = bezierPath.Points;
		if (points.Count <= 3)
		{
			return;
		}
		for (int i = 0; i < points.Count - 3; i += 3)
		{
			AddBezierIntersections(line.P1, line.P2, points[i], points[i + 1], points[i + 2], points[i + 3], parameters);
		}
	}

	/// <summary>
	/// BezierUtil supplies curve parameters u. Each accepted u is evaluated in cubic Bernstein
	/// form, then converted to the line's t using Δx, or Δy when Δx is zero. If both are zero, t
	/// stays 0.
	/// </summary>
	private static void AddBezierIntersections(IxtadorPoint lineStart, IxtadorPoint lineEnd, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, List<float> parameters)
	{
		float startX = lineStart.X;
		float startY = lineStart.Y;
		float endX = lineEnd.X;
		float deltaY = lineEnd.Y - startY;
		float deltaX = endX - startX;
		List<float> curveParameters = new List<float>();
		BezierUtil.FindBezierLineIntersection(lineStart, lineEnd, p0, p1, p2, p3, curveParameters);
		for (int i = 0; i < curveParameters.Count; i++)
		{
			float u = curveParameters[i];
			if (!(u < 0f - tolerance) && !(u > 1f + tolerance))
			{
				float t = 0f;
				if (deltaX != 0f)
				{
					t = ((1f - u) * (1f - u) * (1f - u) * p0.X + 3f * u * (1f - u) * (1f - u) * p1.X + 3f * u * u * (1f - u) * p2.X + u * u * u * p3.X - startX) / deltaX;
				}
				else if (deltaY != 0f)
				{
					t = ((1f - u) * (1f - u) * (1f - u) * p0.Y + 3f * u * (1f - u) * (1f - u) * p1.Y + 3f * u * u * (1f - u) * p2.Y + u * u * u * p3.Y - startY) / deltaY;
				}
				if (t >= 0f - tolerance && t <= 1f + tolerance)
				{
					t = SnapToEnds(t, parameters);
					AddParameter(parameters, (double)t);
				}
			}
		}
	}

	/// <summary>
	/// Boundaries of other shape types add nothing. The out pieces are clones of the line with new
	/// ends, and the line passed in is not modified.
	/// </summary>
	public static void Trim(IxtadorLine line, List<IxtadorShape> boundaries, IxtadorPoint pickPoint, out bool trimmed, out IxtadorShape first, out IxtadorShape second)
	{
		List<float> parameters = new List<float>();
		parameters.Add(0f);
		parameters.Add(1f);
		for (int i = 0; i < boundaries.Count; i++)
		{
			switch (boundaries[i].ShapeType)
			{
			case IxtadorShapeType.Line:
			{
				IxtadorLine boundaryLine = (IxtadorLine)boundaries[i];
				if (!boundaryLine.P1.IsEqual(boundaryLine.P2))
				{
					AddIntersections(line, boundaryLine, parameters);
				}
				break;
			}
			case IxtadorShapeType.EllipticalArc:
			{
				IxtadorEllipticalArc boundaryArc = (IxtadorEllipticalArc)boundaries[i];
				float startAngle = boundaryArc.StartAngle;
				if (!MathUtil.FloatEq(startAngle, boundaryArc.EndAngle, tolerance))
				{
					AddIntersections(line, boundaryArc, parameters);
				}
				break;
			}
			case IxtadorShapeType.Polyline:
			{
				IxtadorPolyline boundaryPolyline = (IxtadorPolyline)boundaries[i];
				AddIntersections(line, boundaryPolyline, parameters);
				break;
			}
			case IxtadorShapeType.BezierPath:
			{
				IxtadorBezierPath boundaryBezier = (IxtadorBezierPath)boundaries[i];
				AddIntersections(line, boundaryBezier, parameters);
				break;
			}
			case IxtadorShapeType.Path:
			{
				IxtadorPath boundaryPath = (IxtadorPath)boundaries[i];
				AddIntersections(line, boundaryPath, parameters);
				break;
			}
			}
		}
		// Sorting must come after all boundaries are processed, because SnapToEnds reads the first
		// two entries as 0 and 1. TrimLine needs ascending order for its end checks and for
		// BinarySearch.
		parameters.Sort();
		// The pick's parameter is that of its projection onto the line, so a click beside the line
		// still maps to a t value.
		float pickParameter = pickPoint.GetParameter(line.P1, line.P2);
		bool result = TrimLine(line, parameters, pickParameter, out var firstLine, out var secondLine);
		trimmed = result;
		first = firstLine;
		second = secondLine;
	}
}
