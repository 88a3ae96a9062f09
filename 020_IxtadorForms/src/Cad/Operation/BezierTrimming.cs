/*
 * Trims a cubic Bézier path against a set of boundary shapes, on the side the user clicked.
 * BezierPathIntersection clones the path and seeds a parameter list with the path's start and end.
 * The line, polyline, elliptical-arc, Bézier-path and path helpers then append each crossing as a
 * (cubic index, t) pair through AddPolylinePointParameter. After sorting, the click is mapped to
 * the nearest (cubic index, t) by sampling, and SplitBezierPath chooses the open or closed
 * routine. That routine rebuilds the kept pieces from de Casteljau halves of the cut cubics plus
 * the untouched control points between them. The list must be sorted before the split routines
 * run, since they read its first, second, last and next-to-last entries and binary-search it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;




namespace Ixtador.Forms.Cad.Operation
{
    public sealed class BezierTrimming
    {
        /// <summary>
        /// Tolerance on curve and line parameters: a t or r within EPS outside [0, 1] still counts
        /// as on the segment, so crossings exactly at an end point are not lost to rounding. The
        /// upper bound is written in the code as 1.000001f, i.e. 1 + EPS.
        /// </summary>
        private const float EPS = 0.000001F;

        /// <summary>
        /// Every member is static, so no instance is needed.
        /// </summary>
        private BezierTrimming()
        {

        }

		/// <summary>
		/// Runs the line test on each cubic of the path. A path of 3n + 1 points holds n cubics
		/// that share end points, so cubic k uses points 3k to 3k + 3.
		/// </summary>
		private static void BezierPathLineIntersection(IxtadorBezierPath bezier, IxtadorLine line, List<PolylineParameter> polylineParameterList)
		{
			IList<IxtadorPoint> pointList = bezier.Points;

			// Fewer than four points form no cubic, so nothing is added.
			if (pointList.Count > 3)
			{
				// cubicCount is the index of the last cubic, not the number of cubics: for 7
				// points (two cubics) it is (7 - 3) / 3 = 1. AddPolylinePointParameter compares
				// against it to recognise the last cubic.
				int cubicCount = (pointList.Count - 3) / 3;

				for (int i = 0; i < pointList.Count - 3; i += 3)
				{
					int cubicNumber = i / 3;

					BezierLineIntersection
						(line.StartPoint, line.EndPoint, pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], cubicNumber, cubicCount, polylineParameterList);
				}
			}
		}

		/// <summary>
		/// Tests every cubic of the path against every segment of the polyline. Crossings are
		/// recorded with the Bézier cubic index, never with the polyline segment index.
		/// </summary>
		private static void BezierPathPolylineIntersection(IxtadorBezierPath bezier, IxtadorPolyline polyline, List<PolylineParameter> polylineParameterList)
		{
			List<IxtadorPoint> polylinePointList = polyline.Points;

			IList<IxtadorPoint> bezierPointList = bezier.Points;

			int polylinePointListCount = polylinePointList.Count;
			
			// A closed polyline gets one extra segment, from its last point back to its first.
			int lineEndNumber = polyline.IsClosed == true ? polylinePointListCount : polylinePointListCount - 1;
			
			// Needs at least one cubic and at least one polyline segment.
			if (bezierPointList.Count > 3 && polylinePointListCount > 1)
			{
				int cubicCount = (bezierPointList.Count - 3) / 3;

				for (int i = 0; i < bezierPointList.Count - 3; i += 3)
				{
					int bezierCurveNumber = i / 3;

					for (int j = 1; j <= lineEndNumber; j++)
					{
						// The modulo only matters for the closing segment: with 4 points and a
						// closed polyline, j = 4 gives start index 3 and end index 0.
						int startIndex = (j - 1) % polylinePointListCount;
						int endIndex = j % polylinePointListCount;

						BezierLineIntersection
							(polylinePointList[startIndex], polylinePointList[endIndex], bezierPointList[i], bezierPointList[i + 1], bezierPointList[i + 2], bezierPointList[i + 3], bezierCurveNumber, cubicCount, polylineParameterList);
					}
				}
			}
		}

		/// <summary>
		/// The curve and the arc are both rotated by minus the arc's axis angle about its center
		/// and then moved so the center sits at the origin, which puts the arc in an axis-aligned,
		/// origin-centered frame. Rotation and translation move control points and curve points
		/// alike, so the t values found in that frame hold for the untransformed path too.
		/// </summary>
		private static void BezierPathEllipseIntersection(IxtadorBezierPath bezier, IxtadorEllipticalArc ellipticalArc, List<PolylineParameter> polylineParameterList)
        {
            // Rotate and Move act on these clones, not on the objects passed in.
            var currentBezierPath = (IxtadorBezierPath)bezier.Clone();
            var center = (IxtadorEllipticalArc)ellipticalArc.Clone();

            // Rotation comes first and uses the arc's center as the pivot; the move afterwards
            // shifts that center to the origin.
            currentBezierPath.Rotate(-ellipticalArc.AxisAngle, ellipticalArc.CenterPoint);
            center.Rotate(-ellipticalArc.AxisAngle, ellipticalArc.CenterPoint);

            currentBezierPath.Move(-ellipticalArc.CenterPoint.X, -ellipticalArc.CenterPoint.Y);
            center.Move(-ellipticalArc.CenterPoint.X, -ellipticalArc.CenterPoint.Y);

			IList<IxtadorPoint> pointList = currentBezierPath.Points;

			if (pointList.Count > 3)
			{
				int cubicCount = (pointList.Count - 3) / 3;

				for (int i = 0; i < pointList.Count - 3; i += 3)
				{
					int cubicNumber = i / 3;

					// The transformed arc is passed on, and the cubic index and cubicCount tag the
					// hits as in the line case.
					BezierEllipseIntersection
						(pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], cubicNumber, cubicCount, center, polylineParameterList);
				}
			}
		}

		/// <summary>
		/// Finds crossings of one cubic with an arc that is already axis-aligned and centered at
		/// the origin. Of these, only the crossings whose point falls within the arc's angular span
		/// are kept.
		/// </summary>
		private static void BezierEllipseIntersection(IxtadorPoint P0, IxtadorPoint P1, IxtadorPoint P2, IxtadorPoint P3, int cubicNumber, int cubicCount, IxtadorEllipticalArc ellipticalArc, List<PolylineParameter> polylineParameterList)
        {
			// axis is the major length; b is derived from it as ratio times major.
			float axis = ellipticalArc.MajorLength;
			float b = ellipticalArc.RatioMinorMajor * axis;
            float rad = 0.000001F;

			List<float> tList = new List<float>();

			// BezierUtil.FindBezierArcIntersection fills tList with candidate parameters; this
			// method only filters them.
			BezierUtil.FindBezierArcIntersection(P0, P1, P2, P3, ellipticalArc, tList);

			for (int i = 0; i < tList.Count; ++i)
            {
                float t = tList[i];

                // Unlike the line and curve-curve tests, no EPS margin is applied here, so values
                // just outside [0, 1] are dropped.
                if (t < 0f || t > 1f)
					continue;

				// Bernstein form with k = 1 - t: k³P0 + 3tk²P1 + 3t²kP2 + t³P3. At t = 0.5 the
				// weights are 0.125, 0.375, 0.375 and 0.125.
				float k = 1 - t;

                float ex = k * k * k * P0.X + 3 * t * k * k * P1.X + 3 * t * t * k * P2.X + t * t * t * P3.X;
                float ey = k * k * k * P0.Y + 3 * t * k * k * P1.Y + 3 * t * t * k * P2.Y + t * t * t * P3.Y;
                
                // The angle is taken with y scaled by the minor length and x by the major length,
                // then checked against StartAngle and SweepAngle with tolerance rad. Hits on the
                // rest of the full ellipse, outside the arc's span, are skipped.
                if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2(ey * b, ex * axis), ellipticalArc.StartAngle, ellipticalArc.SweepAngle, rad))
					AddPolylinePointParameter(polylineParameterList, t, cubicNumber, cubicCount);
            }
        }

		/// <summary>
		/// Intersects each cubic of the first path with each cubic of the second. Only parameters
		/// on the first path are kept, tagged with the first path's cubic index; the second path
		/// only decides whether a hit exists.
		/// </summary>
		private static void BezierPathBezierPathIntersection(IxtadorBezierPath bezier1, IxtadorBezierPath bezier2, List<PolylineParameter> polylineParameterList)
        {
			IList<IxtadorPoint> pointList1 = bezier1.Points;
			IList<IxtadorPoint> pointList2 = bezier2.Points;

			// Scratch list for one cubic pair. It is cleared before each pair so that hits from
			// earlier pairs are not added again.
			List<PolylineParameter> tmpP = new List<PolylineParameter>();

            if (pointList1.Count > 3)
            {
                int cubicBezierCount = 0;
				int cubicCount = (pointList1.Count - 3) / 3;


				for (int i = 0; i < pointList1.Count - 3; i += 3)
                {
					tmpP.Clear();

					cubicBezierCount = i / 3;

					// A second path with fewer than four points runs no iterations and adds
					// nothing.
					for (int j = 0; j < pointList2.Count - 3; j += 3)
					{
						tmpP.Clear();

						BezierCurveBezierCurveIntersection
							(pointList1[i], pointList1[i + 1], pointList1[i + 2], pointList1[i + 3], pointList2[j], pointList2[j + 1], pointList2[j + 2], pointList2[j + 3], tmpP);

						for (int k = 0; k < tmpP.Count; k++)
						{
							PolylineParameter tmpParameter = tmpP[k];
							// The helper stores hits with cubic index 0, so they are added again
							// here with the real cubic index and last-cubic index, which lets the
							// end-point rules apply per cubic.
							AddPolylinePointParameter(polylineParameterList, (float)tmpParameter.Position, cubicBezierCount, cubicCount);
						}
					}
                }
            }
        }

		/// <summary>
		/// Intersects two single cubics algebraically and records parameters on the first one only.
		/// Each curve is written in power form, P(p) = a p³ + b p² + c p + P0, and likewise Q(q).
		/// </summary>
		private static void BezierCurveBezierCurveIntersection(IxtadorPoint P0, IxtadorPoint P1, IxtadorPoint P2, IxtadorPoint P3, IxtadorPoint Q0, IxtadorPoint Q1, IxtadorPoint Q2, IxtadorPoint Q3, List<PolylineParameter> polylineParameterList)
		{
			// Power-basis coefficients: a = -P0 + 3P1 - 3P2 + P3, b = 3P0 - 6P1 + 3P2, c = -3P0 +
			// 3P1. For x values 0, 1, 2, 3 (an evenly spaced straight run) this gives a = 0, b = 0
			// and c = 3, so x(p) = 3p.
			float ax1 = -P0.X + 3 * P1.X - 3 * P2.X + P3.X;
			float bx1 = 3 * P0.X - 6 * P1.X + 3 * P2.X;
			float cx1 = -3 * P0.X + 3 * P1.X;
			float ay1 = -P0.Y + 3 * P1.Y - 3 * P2.Y + P3.Y;
			float by1 = 3 * P0.Y - 6 * P1.Y + 3 * P2.Y;
			float cy1 = -3 * P0.Y + 3 * P1.Y;

			float ax2 = -Q0.X + 3 * Q1.X - 3 * Q2.X + Q3.X;
			float bx2 = 3 * Q0.X - 6 * Q1.X + 3 * Q2.X;
			float cx2 = -3 * Q0.X + 3 * Q1.X;
			float ay2 = -Q0.Y + 3 * Q1.Y - 3 * Q2.Y + Q3.Y;
			float by2 = 3 * Q0.Y - 6 * Q1.Y + 3 * Q2.Y;
			float cy2 = -3 * Q0.Y + 3 * Q1.Y;

			// d = P0 - Q0 is the constant term of P(p) - Q(q).
			float dx = P0.X - Q0.X;
			float dy = P0.Y - Q0.Y;

			// Taking the cross product of P(p) - Q(q) = 0 with the second curve's cubic
			// coefficient (ax2, ay2) cancels the q³ term. This leaves r p³ + s p² + t p + w + u q²
			// + v q = 0, where r, s, t and w are the p-side terms and u and v the q-side ones.
			// Here t is a coefficient, not a curve parameter.
			float r = ax1 * ay2 - ay1 * ax2;
			float s = bx1 * ay2 - by1 * ax2;
			float t = cx1 * ay2 - cy1 * ax2;
			float u = by2 * ax2 - bx2 * ay2;
			float v = cy2 * ax2 - cx2 * ay2;
			float w = dx * ay2 - dy * ax2;

			// y, z, n and g, and the k, l, m, h and p terms below, are intermediate products of u,
			// v, dx and the second curve's x coefficients. They feed the degree-nine coefficients
			// c9..c0; changing any of them changes the polynomial whose roots give the candidate p
			// values.
			float y = 3 * ax2 * v - 2 * bx2 * u;
			float z = -3 * ax2 * v * v + 4 * u * bx2 * v - 4 * u * u * cx2;
			float n = 8 * u * u * u * dx + ax2 * v * v * v - 2 * u * bx2 * v * v + 4 * u * u * cx2 * v;
			float g = 2 * z * -ax2 - y * y;

			float u3 = u * u * u;
			float u6 = u3 * u3;
			float k = -64 * ax2 * ax2 * u3;
			float l = 48 * ax2 * ax2 * v * v * u * u + 16 * g * u * u;
			float m = -12 * ax2 * ax2 * v * v * v * v * u - 8 * g * u * v * v - 4 * u * z * z + 8 * u * y * n;
			float h = -2 * v * v * y - 2 * n;
			float p = 64 * u * y * u3;

			// c9..c0 are the coefficients of a degree-nine polynomial in p, from the p⁹ term (k
			// r³, since r multiplies p³) down to the constant.
			float c9 = k * r * r * r;
			float c8 = 3 * k * r * r * s;
			float c7 = 3 * k * r * s * s + 3 * k * r * r * t;
			float c6 = k * s * s * s + 3 * k * r * r * w + 6 * k * r * s * t + l * r * r
				- 64 * u6 * ax1 * ax1 + p * ax1 * r;
			float c5 = 6 * k * r * s * w + 3 * k * s * s * t + 3 * k * r * t * t + 2 * l * r * s
				- 128 * u6 * ax1 * bx1 + p * ax1 * s + p * bx1 * r;
			float c4 = 3 * k * s * s * w + 6 * k * r * t * w + 3 * k * s * t * t + l * s * s + 2 * l * r * t
				- 128 * u6 * ax1 * cx1 - 64 * u6 * bx1 * bx1 + p * ax1 * t + p * bx1 * s + p * cx1 * r;
			float c3 = 3 * k * r * w * w + 6 * k * s * t * w + k * t * t * t + 2 * l * r * w + 2 * l * s * t + m * r
				+ 8 * u3 * ax1 * h - 128 * u6 * bx1 * cx1 + p * ax1 * w + p * bx1 * t + p * cx1 * s;
			float c2 = 3 * k * s * w * w + 3 * k * t * t * w + 2 * l * s * w + l * t * t + m * s
				+ 8 * u3 * bx1 * h - 64 * u6 * cx1 * cx1 + p * bx1 * w + p * cx1 * t;
			float c1 = 3 * k * t * w * w + 2 * l * t * w + m * t + 8 * u3 * cx1 * h + p * cx1 * w;
			float c0 = k * w * w * w + l * w * w + m * w
				+ (v * v * (ax2 * ax2 * v * v * v * v + g * v * v + z * z) - n * n - 2 * v * v * y * n);

			// Passed to MathUtil.FindRoot in order from the highest degree to the lowest.
			double[] coefficients = new double[] { c9, c8, c7, c6, c5, c4, c3, c2, c1, c0 };

			// When c8 through c0 are all zero, no roots are sought and nothing is added.
			if (c8 == 0 && c7 == 0 && c6 == 0 && c5 == 0 && c4 == 0 && c3 == 0 && c2 == 0 && c1 == 0 && c0 == 0)
				return;

			ComplexNumber[] roots = MathUtil.FindRoot(coefficients);

			for (int i = 0; i < roots.Length; i++)
			{
				// Only roots whose imaginary part is exactly zero count as real, so a root with a
				// tiny imaginary residue is skipped.
				if (roots[i].ImaginaryNumber != 0)
					continue;

				float position = (float)roots[i].RealNumber;
				// Back-substitutes p: value is the p-side of the reduced equation, so the matching
				// second-curve parameter q solves u q² + v q + value = 0 by the quadratic formula.
				float value = r * position * position * position + s * position * position + t * position + w;
				// A negative discriminant makes Math.Sqrt return NaN. Every comparison with NaN is
				// false, so such roots fail the range test on the second curve and are dropped.
				float root = (float)Math.Sqrt(v * v - 4 * u * value);

				if (position < -EPS || position > 1.000001f)
					continue;

				float otherPosition1 = (-v + root) / (2 * u);
				float otherPosition2 = (-v - root) / (2 * u);

				// The hit is kept when either root of the quadratic lies in [-EPS, 1 + EPS], i.e.
				// on the second cubic's own span. Cubic index 0 is a placeholder that the caller
				// replaces.
				if ((otherPosition1 >= -EPS && otherPosition1 <= 1.000001f) ||
					(otherPosition2 >= -EPS && otherPosition2 <= 1.000001f))
					AddPolylinePointParameter(polylineParameterList, position, 0, 0);
			}
		}

		/// <summary>
		/// Fetches the path's sub-shapes by index and runs the matching Bézier test on each one,
		/// with the same skips as the main dispatcher. Sub-shape types without a case here, Path
		/// included, add nothing.
		/// </summary>
		private static void BezierPathPathIntersection(IxtadorBezierPath bezier, IxtadorPath path, List<PolylineParameter> polylineParameterList)
		{
			IList<Subpath> subpathList = path.Subpaths;

			// For a closed path the loop visits indices 0 through Count, one more than for an open
			// path, which visits 0 through Count - 1.
			int lastIndex = path.IsClosed ? subpathList.Count : subpathList.Count - 1;

			for (int i = 0; i <= lastIndex; i++)
			{
				IxtadorShape shape = PathUtil.FindSubShapeOfPath(path, i);

				switch (shape.Type)
				{
					case IxtadorShapeType.EllipticalArc:
						var ellipseBoundary = (IxtadorEllipticalArc)shape;
						// An arc with zero sweep has no extent. The continue moves on to the next
						// sub-shape, not just out of the switch.
						if (ellipseBoundary.SweepAngle == 0)
							continue;

						BezierPathEllipseIntersection(bezier, ellipseBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.Line:
						var lineBoundary = (IxtadorLine)shape;
						// A line whose end points satisfy IxtadorPoint.IsInstance is skipped,
						// since BezierLineIntersection would have no direction along which to
						// measure r.
						if (IxtadorPoint.IsInstance(lineBoundary.StartPoint, lineBoundary.EndPoint))
							continue;

						BezierPathLineIntersection(bezier, lineBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.Polyline:
						var polylineBoundary = (IxtadorPolyline)shape;
						BezierPathPolylineIntersection(bezier, polylineBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.BezierPath:
						var bezierPathBoundary = (IxtadorBezierPath)shape;
						BezierPathBezierPathIntersection(bezier, bezierPathBoundary, polylineParameterList);
						break;
				}
			}
		}

		/// <summary>
		/// Finds where one cubic crosses a line segment. BezierUtil supplies candidate t values,
		/// and each is kept only if both t and the position r along the segment lie within [0, 1],
		/// give or take EPS.
		/// </summary>
		private static void BezierLineIntersection(IxtadorPoint lineStartPoint, IxtadorPoint lineEndPoint, IxtadorPoint P0, IxtadorPoint P1, IxtadorPoint P2, IxtadorPoint P3, int cubicNumber, int cubicCount, List<PolylineParameter> polylineParameterList)
        {
			float x0 = lineStartPoint.X, y0 = lineStartPoint.Y;
			// a and b are the segment's y and x extents; r is measured along whichever axis has a
			// non-zero extent.
			float a = lineEndPoint.Y - y0, b = lineEndPoint.X - x0;

			List<float> tList = new List<float>();

			BezierUtil.FindBezierLineIntersection(lineStartPoint, lineEndPoint, P0, P1, P2, P3, tList);

			for (int i = 0; i < tList.Count; ++i)
			{
				float t = tList[i];
				float r = 0;

				if (t < -EPS || t > 1.000001f)
					continue;

				// x is used unless the segment is vertical (|b| ≤ EPS), in which case y is used.
				// Example: for segment (0,0)-(10,0), a curve point with x = 4 gives r = 0.4 and is
				// kept, while x = 12 gives r = 1.2 and is dropped. If both extents are within EPS,
				// r stays 0 and the hit is accepted.
				if (!(b >= -EPS && b <= EPS))
					r = ((1 - t) * (1 - t) * (1 - t) * P0.X + 3 * t * (1 - t) * (1 - t) * P1.X + 3 * t * t * (1 - t) * P2.X + t * t * t * P3.X - x0) / b;
				else if (!(a >= -EPS && a <= EPS))
					r = ((1 - t) * (1 - t) * (1 - t) * P0.Y + 3 * t * (1 - t) * (1 - t) * P1.Y + 3 * t * t * (1 - t) * P2.Y + t * t * t * P3.Y - y0) / a;

				if (r >= -EPS && r <= 1.000001f)
					AddPolylinePointParameter(polylineParameterList, t, cubicNumber, cubicCount);
			}
		}

        /// <summary>
        /// 오차범위 EPS 이내인 t를 polylineParameterList에 추가함
        /// </summary>
        /// <param name="polylineParameterList"></param>
        /// <param name="t">베지어 곡선 매개변수값</param>
        /// <param name="cubicNumber">곡선 번호</param>
        /// <param name="cubicCount">곡선 개수</param>
		private static void AddPolylinePointParameter(List<PolylineParameter> polylineParameterList, float t, int cubicNumber, int cubicCount)
        {
            // The two flags allow an entry at t = 0 or t = 1 only while that end of this cubic has
            // not yet been recorded too often. Positions 0 and 1 are stored exactly, which is why
            // the exact == comparisons below work.
            bool StartBreak = false;
            bool EndBreak = false;
            int StartBreakCnt = 0;
            int EndBreakCnt = 0;
            PolylineParameter addParameter = new PolylineParameter();
            // Counts entries already at Position 0 and at Position 1 on the same cubic. Other
            // cubics are not counted, so the shared joint of cubic k and cubic k + 1 can be held
            // both as (k, 1) and as (k + 1, 0).
            for(int qqq = 0; qqq < polylineParameterList.Count; qqq++)
            {
                if (cubicNumber == polylineParameterList[qqq].CubicNumber)
                {
					if (polylineParameterList[qqq].Position == 0)
						StartBreakCnt++;
					if (polylineParameterList[qqq].Position == 1)
						 EndBreakCnt++;
                }
            }
            // Cubic 0 already owns the seeded start entry (0, 0), so it may take one more. A
            // boundary through the path's start therefore adds a second (0, 0), which the split
            // code reads as two equal first positions. Any other cubic gets at most one entry at
            // its start.
            if (StartBreakCnt < 2 && cubicNumber == 0)
                StartBreak = true;
            else if (StartBreakCnt <1)
                StartBreak = true;
            // Same rule at the end: the last cubic (index cubicCount) holds the seeded end entry
            // and may take one duplicate, and every other cubic at most one.
            if (EndBreakCnt < 2 && cubicNumber == cubicCount)
                EndBreak = true;
            else if (EndBreakCnt < 1)
                EndBreak = true;
            // A t within 1e-6 of 0 or 1 is snapped to exactly 0 or 1; for example, t = 0.9999995
            // is stored as 1. Any other value outside (0, 1) is dropped.
            if (t >= -1.0E-06F && t <= 1.0E-06F)
            {
                if (StartBreak == true)
                {
                    addParameter.Position = 0;
                    addParameter.CubicNumber = cubicNumber;
                    polylineParameterList.Add(addParameter);
                }
            }
            else if (t >= 0.999999F && t <= 1.0000010F)
            {
                if (EndBreak == true )
                {
                    addParameter.Position = 1;
                    addParameter.CubicNumber = cubicNumber;
                    polylineParameterList.Add(addParameter);
                }
            }
            else if (t > 0 && t < 1)
            {
				addParameter.Position = t;
                addParameter.CubicNumber = cubicNumber;
                polylineParameterList.Add(addParameter);
            }
		}

        /// <summary>
        /// Maps the click to the nearest sampled point of the path and returns that point's cubic
        /// index and t. Indices 0 to 3 are read before any check, so the list must hold at least
        /// one full cubic.
        /// </summary>
        private static PolylineParameter ClickPointParameter(IList<IxtadorPoint> bezierPoints, IxtadorPoint clickPoint)
        {
            PolylineParameter returnParameter = new PolylineParameter();

            int i = 0;
            float minDistance;
            float tempDistance;
            float pickValue;
            float pickValue2;
            minDistance = ClickPointParameter(bezierPoints[i], bezierPoints[i+1], bezierPoints[i + 2], bezierPoints[i + 3], clickPoint, out pickValue);
            
            float minPickValue = pickValue;
            int minPickIndex = 0;
            // Later cubics start at every third point. The strict < keeps the earlier cubic on a
            // tie, so a click on a shared joint resolves to the lower cubic index.
            for (i = 3; i < bezierPoints.Count - 3; i +=3)
            {
                tempDistance = ClickPointParameter(bezierPoints[i], bezierPoints[i+1], bezierPoints[i + 2], bezierPoints[i + 3], clickPoint, out pickValue2);
                if (tempDistance < minDistance)
                {
                    minDistance = tempDistance;
                    minPickIndex = i/3;
                    minPickValue = pickValue2;
                }
            }
			returnParameter.CubicNumber = minPickIndex;        
			returnParameter.Position = (float)minPickValue;
            return returnParameter;
        }

        /// <summary>
        /// Brute-force nearest point on one cubic. It samples t from 0 in steps of 0.0005 while t
        /// &lt; 1, about 2000 samples, and returns the smallest distance with its t in Position.
        /// The result is accurate only to about one step.
        /// </summary>
        private static float ClickPointParameter(IxtadorPoint P0, IxtadorPoint P1, IxtadorPoint P2, IxtadorPoint P3, IxtadorPoint clickPoint, out float Position)
        {
            float Y;
            float X;
            float rad = 0.0005F;
            float t;
            float clickPointDistance;
            float minClickPointDistance = float.MaxValue;
            Position = 0;
            t = 0;
            while (t < 1)
            {
                X = (float)((1 - t) * (1 - t) * (1 - t) * P0.X + 3 * t * (1 - t) * (1 - t) * P1.X + 3 * t * t * (1 - t) * P2.X + t * t * t * P3.X);
                Y = (float)((1 - t) * (1 - t) * (1 - t) * P0.Y + 3 * t * (1 - t) * (1 - t) * P1.Y + 3 * t * t * (1 - t) * P2.Y + t * t * t * P3.Y);
                clickPointDistance = (float)IxtadorPoint.GetDistanceBetweenPoints(clickPoint, X, Y);
                if (clickPointDistance < minClickPointDistance)
                {
                    minClickPointDistance = clickPointDistance;
                    Position = t;
                }
                t += rad;
            }
            return minClickPointDistance;

        }
        /// <summary>
        /// Returns true when IxtadorPoint.IsInstance holds for the first and last points; this
        /// decides between the closed and the open split routine. The first and last points are
        /// read directly, so the path must not be empty.
        /// </summary>
        private static bool IsCloseToBezier(IxtadorBezierPath bezier)
        {
            IList<IxtadorPoint> wrkPointArray = bezier.Points;
            bool result = false;
            if (IxtadorPoint.IsInstance(wrkPointArray[0], wrkPointArray[wrkPointArray.Count - 1]))
                result = true;
            return result;
        }

        /// <summary>
        /// Cuts one cubic at t and returns one half as four points: the left half runs from Bp1 to
        /// the cut point, the right half from the cut point to Bp4.
        /// </summary>
        private static List<IxtadorPoint> SplitBezier(float t, IxtadorPoint Bp1, IxtadorPoint Bp2, IxtadorPoint Bp3, IxtadorPoint Bp4, bool isLeft)
        {
			List<IxtadorPoint> tmpArray = new List<IxtadorPoint>();
			tmpArray.Add(Bp1);
			tmpArray.Add(Bp2);
			tmpArray.Add(Bp3);
			tmpArray.Add(Bp4);

			List<IxtadorPoint> result = SplitBezier(tmpArray, t);

			// The full split is [P0, L1, L2, M, R1, R2, P3]. Removing indices 4 to 6 keeps the
			// left cubic and removing 0 to 2 keeps the right one; the cut point M belongs to both.
			if (isLeft)
				result.RemoveRange(4, 3);
			else
				result.RemoveRange(0, 3);

			return result;
        }


        /// <summary>
        /// de Casteljau subdivision at u. Each row holds linear interpolations of neighbouring
        /// points in the row above, and row 3 is the single point on the curve at u.
        /// </summary>
        private static List<IxtadorPoint> SplitBezier(List<IxtadorPoint> cubicBezierLine, float u)
        {
            IxtadorPoint[][] dpt = new IxtadorPoint[4][];
            // Row k has 4 - k points; row 0 holds the Clone() results of the four control points.
            for (int k = 0; k < 4; k++)
            {
                dpt[k] = new IxtadorPoint[4 - k];

                dpt[0][k] = cubicBezierLine[k].Clone();
            }

            for (int i = 1; i < 4; i++)
            {
                // The upper bound 4 - (i + 1) + 1 equals 4 - i, the size of row i.
                for (int j = 0; j < ((4 - (i + 1)) + 1); j++)
                {

                    dpt[i][j] = new IxtadorPoint();

                    float x = dpt[i - 1][j].X * (1f - u) + dpt[i - 1][j + 1].X * u;
                    float y = dpt[i - 1][j].Y * (1f - u) + dpt[i - 1][j + 1].Y * u;

                    dpt[i][j].SetXY(x, y);
                }
            }
            List<IxtadorPoint> result = new List<IxtadorPoint>();

            // The output runs down the left edge of the triangle and back up its right edge.
            // Example, x values only, control points 0, 1, 2, 3 at u = 0.5: the rows are 0 1 2 3 /
            // 0.5 1.5 2.5 / 1 2 / 1.5, giving 0, 0.5, 1, 1.5, 2, 2.5, 3.
            result.Add(dpt[0][0]);
            result.Add(dpt[1][0]);
            result.Add(dpt[2][0]);
            result.Add(dpt[3][0]);
            result.Add(dpt[2][1]);
            result.Add(dpt[1][2]);
            result.Add(dpt[0][3]);

            return result;
        }

        /// <summary>
        /// Needs at least three entries: the two seeded ends plus one hit. With fewer there is
        /// nothing to cut at, so both results are null and false is returned. The returned flag
        /// becomes originalShapeDelete in the caller.
        /// </summary>
        private static bool SplitBezierPath(IxtadorBezierPath currentBezierPath, List<PolylineParameter> polylineParameterList, PolylineParameter clickPoint,
            out IxtadorBezierPath resultBezier1, out IxtadorBezierPath resultBezier2)
        {
            bool isEdited = false;

            if (polylineParameterList.Count >= 3)
            {
                if (IsCloseToBezier(currentBezierPath))
                {
                    ClosedBezierSplit(currentBezierPath, polylineParameterList, clickPoint, out isEdited, out resultBezier1, out resultBezier2);
                }

                else
                {
                    NonClosedBezierSplit(currentBezierPath, polylineParameterList, clickPoint, out isEdited, out resultBezier1, out resultBezier2);
                }
            }
            else
            {
                resultBezier1 = null;
                resultBezier2 = null;
            }

            return isEdited;
        }

        /// <summary>
        /// Trims an open path. The list's first and last entries are the path's ends, and two equal
        /// first or last positions mean a boundary passes through that end. isNoSplit stays true
        /// until a case has produced its outcome, so the checks run in order and later ones are
        /// skipped once one has applied. An outcome with isEdited true and both results null
        /// reports an edit with no piece left.
        /// </summary>
        private static void NonClosedBezierSplit(
            IxtadorBezierPath currentBezierPath, List<PolylineParameter> polylineParameterList, PolylineParameter clickPoint,
            out bool isEdited, out IxtadorBezierPath resultBezier1, out IxtadorBezierPath resultBezier2)
        {
			IList<IxtadorPoint> pointList = currentBezierPath.Points;
			IList<BezierConnectionMode> bezierModeList = currentBezierPath.BezierModeList;
			List<IxtadorPoint> resultPointList1 = new List<IxtadorPoint>();
            List<IxtadorPoint> resultPointList2 = new List<IxtadorPoint>();
            isEdited = false;
			bool isNoSplit = true;
			int i;

			var startParam = polylineParameterList[0];
			var secondParam = polylineParameterList[1];

			// The first two positions are equal: a boundary hit the start point, next to the
			// seeded start.
			if (startParam.Position == secondParam.Position)
			{
				// Both ends are hit and there are no interior cuts (4 entries), so the edit leaves
				// no piece.
				if (polylineParameterList.Count == 4)
				{
					var endParam = polylineParameterList[polylineParameterList.Count - 1];
					var beforeEndParam = polylineParameterList[polylineParameterList.Count - 2];

					if (endParam.Position == beforeEndParam.Position)
					{
						isEdited = true;
						isNoSplit = false;
						resultBezier1 = null;
						resultBezier2 = null;
						return;
					}

				}

				// Only the start is hit (3 entries), so likewise no piece is kept.
				if (polylineParameterList.Count == 3 && isNoSplit == true)
				{
					isEdited = true;
					isNoSplit = false;
					resultBezier1 = null;
					resultBezier2 = null;
					return;
				}

				// Click before the first real cut (entry 2): keep from that cut to the path end.
				// The right half of the cut cubic supplies points up to index 3k + 3, and copying
				// resumes at 3k + 4. Example: with 7 points and a cut on cubic 1 at t = 0.5, the
				// result is just the 4 points of that right half.
				if (clickPoint.Position >= 0 && clickPoint.CompareTo(polylineParameterList[2]) < 0 &&
					isNoSplit == true)
				{
					resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
					resultBezier1.Points.Clear();
					resultBezier1.BezierModeList.Clear();

					i = polylineParameterList[2].CubicNumber * 3;

					resultPointList1.AddRange(SplitBezier((float)polylineParameterList[2].Position,
						pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], false));

					for (int k = polylineParameterList[2].CubicNumber * 3 + 4; k < pointList.Count; k++)
					{
						resultPointList1.Add(pointList[k]);
					}

					AddPointsToClosedBezier(resultBezier1, resultPointList1);

					// Modes run from the cut cubic through the last one, inclusive.
					AddBezierModesToClosedBezier(resultBezier1, bezierModeList, polylineParameterList[2].CubicNumber, bezierModeList.Count - 1);

					resultBezier2 = null;
					isEdited = true;
					isNoSplit = false;
				}
				else
				{
					resultBezier1 = null;
					resultBezier2 = null;
				}
			}
			else
			{
				resultBezier1 = null;
				resultBezier2 = null;
			}

			// The same test at the end: equal last two positions mean a boundary passes through
			// the end point.
			var endParameter = polylineParameterList[polylineParameterList.Count - 1];
			var beforeEndParameter = polylineParameterList[polylineParameterList.Count - 2];

			if (endParameter.Position == beforeEndParameter.Position && isNoSplit == true)
			{
				if (polylineParameterList.Count == 3)
				{
					isEdited = true;
					isNoSplit = false;
					resultBezier1 = null;
					resultBezier2 = null;
				}
				else if (polylineParameterList.Count > 3)
				{
					// Click after the last real cut (third entry from the end): keep from the path
					// start to that cut. Points 0 to 3k - 1 are copied, then the left half of
					// cubic k. Example: a cut on cubic 1 of 7 points keeps points 0, 1 and 2 plus
					// the 4-point left half, 7 points in all.
					if (clickPoint.Position <= 1 && clickPoint.CompareTo(polylineParameterList[polylineParameterList.Count - 3]) > 0)
					{
						resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
						resultBezier1.Points.Clear();
						resultBezier1.BezierModeList.Clear();

						i = polylineParameterList[polylineParameterList.Count - 3].CubicNumber * 3;

						for (int k = 0; k < polylineParameterList[polylineParameterList.Count - 3].CubicNumber * 3; k++)
						{
							resultPointList1.Add(pointList[k]);
						}

						resultPointList1.AddRange(SplitBezier((float)polylineParameterList[polylineParameterList.Count - 3].Position,
							pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], true));

						AddPointsToClosedBezier(resultBezier1, resultPointList1);

						// Modes from 0 through the cut cubic.
						AddBezierModesToClosedBezier(resultBezier1, bezierModeList, 0, polylineParameterList[polylineParameterList.Count - 3].CubicNumber);

						resultBezier2 = null;

						isEdited = true;
						isNoSplit = false;
					}
					else
					{
						resultBezier1 = null;
						resultBezier2 = null;
					}
				}
			}

			// Click on cubic 0 before the first cut: the leading piece is removed and the rest,
			// from entry 1 to the end, is kept. This test only applies to clicks whose cubic index
			// is 0.
			if (clickPoint.Position >= 0 && clickPoint.CubicNumber == 0 &&
				clickPoint.CompareTo(polylineParameterList[1]) < 0 && isNoSplit == true)
			{
				resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
				resultBezier1.Points.Clear();
				resultBezier1.BezierModeList.Clear();

				i = polylineParameterList[1].CubicNumber * 3;

				resultPointList1.AddRange(SplitBezier((float)polylineParameterList[1].Position,
					pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], false));

				for (int k = polylineParameterList[1].CubicNumber * 3 + 4; k < pointList.Count; k++)
				{
					resultPointList1.Add(pointList[k]);
				}

				AddPointsToClosedBezier(resultBezier1, resultPointList1);
				AddBezierModesToClosedBezier(resultBezier1, bezierModeList, polylineParameterList[1].CubicNumber, bezierModeList.Count - 1);

				resultBezier2 = null;
				isEdited = true;
				isNoSplit = false;
			}

			// Click on the last cubic (index pointList.Count / 3 - 1, e.g. 7 / 3 - 1 = 1) after
			// the last cut: keep from the start up to entry Count - 2.
			if (clickPoint.Position <= 1 && clickPoint.CubicNumber == pointList.Count / 3 - 1 &&
				clickPoint.CompareTo(polylineParameterList[polylineParameterList.Count - 2]) > 0 &&
				isNoSplit == true)
			{
				resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
				resultBezier1.Points.Clear();
				resultBezier1.BezierModeList.Clear();

				i = polylineParameterList[polylineParameterList.Count - 2].CubicNumber * 3;

				for (int k = 0; k < polylineParameterList[polylineParameterList.Count - 2].CubicNumber * 3; k++)
				{
					resultPointList1.Add(pointList[k]);
				}

				resultPointList1.AddRange(SplitBezier((float)polylineParameterList[polylineParameterList.Count - 2].Position,
					pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], true));


				AddPointsToClosedBezier(resultBezier1, resultPointList1);
				AddBezierModesToClosedBezier(resultBezier1, bezierModeList, 0, polylineParameterList[polylineParameterList.Count - 2].CubicNumber);

				resultBezier2 = null;

				isEdited = true;
				isNoSplit = false;
			}


			// No end case applied, so the click lies between cuts.
			if (isNoSplit == true)
			{
				if (polylineParameterList.Count == 3)
				{
					// BinarySearch on the sorted list returns the complement of the insertion
					// index when the click is not an entry. With 3 entries, index 1 means the
					// click comes before the single cut, so the part after the cut is kept. Index
					// 2 means the click comes after it, so the part before the cut is kept.
					int findNumber = polylineParameterList.BinarySearch(clickPoint);
					if (findNumber < 0)
					{
						findNumber = ~ findNumber;
						if (findNumber == 1)
						{
							resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
							resultBezier1.Points.Clear();
							resultBezier1.BezierModeList.Clear();

							i = polylineParameterList[findNumber].CubicNumber * 3;

							resultPointList1.AddRange(SplitBezier((float)polylineParameterList[findNumber].Position,
								pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], false));

							for (int k = polylineParameterList[findNumber].CubicNumber * 3 + 4; k < pointList.Count; k++)
							{
								resultPointList1.Add(pointList[k]);
							}

							AddPointsToClosedBezier(resultBezier1, resultPointList1);
							AddBezierModesToClosedBezier(resultBezier1, bezierModeList, polylineParameterList[findNumber].CubicNumber, bezierModeList.Count - 1);
						}
						else if (findNumber == 2)
						{
							resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
							resultBezier1.Points.Clear();
							resultBezier1.BezierModeList.Clear();
							for (int k = 0; k < polylineParameterList[findNumber - 1].CubicNumber * 3; k++)
							{
								resultPointList1.Add(pointList[k]);
							}

							i = polylineParameterList[findNumber - 1].CubicNumber * 3;

							resultPointList1.AddRange(SplitBezier((float)polylineParameterList[findNumber - 1].Position,
								pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], true));

							AddPointsToClosedBezier(resultBezier1, resultPointList1);

							AddBezierModesToClosedBezier(resultBezier1, bezierModeList, 0, polylineParameterList[findNumber - 1].CubicNumber);
						}

						// A click that is not itself an entry always ends here with an edit
						// reported.
						resultBezier2 = null;
						isEdited = true;
						isNoSplit = false;
						return;
					}
				}
				else
				{
					// With four or more entries, a click strictly inside the path splits it in
					// two. The part before the cut just below the click and the part after the cut
					// just above it are kept, and the piece between those two cuts is removed. A
					// click equal to an entry gets a non-negative index and changes nothing.
					if (clickPoint.CompareTo(polylineParameterList[0]) > 0 && clickPoint.CompareTo(polylineParameterList[polylineParameterList.Count - 1]) < 0)
					{
						int findNumber = polylineParameterList.BinarySearch(clickPoint);

						if (findNumber < 0)
						{
							findNumber = ~findNumber;

							// resultBezier1 runs from the path start to entry findNumber - 1.
							resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
							resultBezier1.Points.Clear();
							resultBezier1.BezierModeList.Clear();

							for (int k = 0; k < polylineParameterList[findNumber - 1].CubicNumber * 3; k++)
							{
								resultPointList1.Add(pointList[k]);
							}

							i = polylineParameterList[findNumber - 1].CubicNumber * 3;
							resultPointList1.AddRange(SplitBezier((float)polylineParameterList[findNumber - 1].Position,
								pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], true));
							AddPointsToClosedBezier(resultBezier1, resultPointList1);
							AddBezierModesToClosedBezier(resultBezier1, bezierModeList, 0, polylineParameterList[findNumber - 1].CubicNumber);

							// resultBezier2 runs from entry findNumber to the path end.
							resultBezier2 = (IxtadorBezierPath)currentBezierPath.Clone();
							resultBezier2.Points.Clear();
							resultBezier2.BezierModeList.Clear();


							i = polylineParameterList[findNumber].CubicNumber * 3;

							resultPointList2.AddRange(SplitBezier((float)polylineParameterList[findNumber].Position,
								pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], false));

							for (int k = polylineParameterList[findNumber].CubicNumber * 3 + 4; k < pointList.Count; k++)
							{
								resultPointList2.Add(pointList[k]);
							}

							AddPointsToClosedBezier(resultBezier2, resultPointList2);
							AddBezierModesToClosedBezier(resultBezier2, bezierModeList, polylineParameterList[findNumber].CubicNumber, bezierModeList.Count - 1);


							isEdited = true;
							isNoSplit = false;
						}
					}
				}
			}
        }
        /// <summary>
        /// Trims a closed path, whose last point matches its first, so the kept piece may pass
        /// through the closure point. The insertion index of the click picks the two cuts around
        /// it. In the main branches the single kept piece runs from the cut after the click forward
        /// to the cut before it. resultBezier2 is null on every branch.
        /// </summary>
        private static void ClosedBezierSplit(
        IxtadorBezierPath currentBezierPath, List<PolylineParameter> polylineParameterList, PolylineParameter clickPoint,
        out bool isEdited, out IxtadorBezierPath resultBezier1, out IxtadorBezierPath resultBezier2)
        {
			IList<IxtadorPoint> bezierPointList = currentBezierPath.Points;
			IList<BezierConnectionMode> bezierModeList = currentBezierPath.BezierModeList;

			// Index of the last cubic: 3n + 1 points give (3n + 1) / 3 - 1 = n - 1.
			int endNumber = bezierPointList.Count / 3 - 1;
            isEdited = false;
            bool newLinecheck = false;
            // A click equal to an entry gets a non-negative index and falls to the final else,
            // where nothing is produced and isEdited stays false.
            int result = polylineParameterList.BinarySearch(clickPoint);
            List<IxtadorPoint> resultPointList1 = new List<IxtadorPoint>();
            if (result < 0)
            {
                List<IxtadorPoint> resultPointList = new List<IxtadorPoint>();
                result = ~result;
                bool isWork = false;
                PolylineParameter parameter1 = polylineParameterList[result - 1];
                PolylineParameter parameter2 = polylineParameterList[result];
                // When the click lies between the seeded start and the first real cut, or between
                // the last real cut and the seeded end, it is next to the closure point. The cuts
                // around it are then entry 1 and entry Count - 2, reached by wrapping.
                if (result == 1)
                {
                    parameter1 = polylineParameterList[result];
                    parameter2 = polylineParameterList[polylineParameterList.Count - 2];
                }
                if (result == polylineParameterList.Count - 1)
                {
                    parameter1 = polylineParameterList[1];
                    parameter2 = polylineParameterList[result - 1];
                }
                // This can hold only in the two wrap-around cases; otherwise the click lies
                // between parameter1 and parameter2. If both cuts around the click fall on the
                // same cubic, only that cubic's piece between them is kept.
                if (clickPoint.CompareTo(parameter1) <= 0 || clickPoint.CompareTo(parameter2) >= 0)
                {
                    resultBezier1 = null;
                    resultBezier2 = null;
					int startCubicNumber = parameter1.CubicNumber;
					int endCubicNumber = parameter2.CubicNumber;

					if (parameter1.CubicNumber == parameter2.CubicNumber)
                    {
                        resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
                        resultBezier1.Points.Clear();
                        resultBezier1.BezierModeList.Clear();
                        // Splits at parameter1 and keeps the right half. parameter2's t was
                        // measured on the whole cubic, so its point is evaluated there and its t
                        // on the right half is found again by nearest sampling (step 0.0005)
                        // before the left part of that half is kept.
                        resultPointList.AddRange(SplitBezier((float)parameter1.Position,
                            bezierPointList[startCubicNumber * 3],
                            bezierPointList[startCubicNumber * 3 + 1],
                            bezierPointList[startCubicNumber * 3 + 2],
                            bezierPointList[startCubicNumber * 3 + 3], false));
                        // A copy is taken so that resultPointList can be cleared and reused for
                        // the output.
                        List<IxtadorPoint> tmpList = resultPointList.ToList();
                        resultPointList.Clear();

                        IxtadorPoint newPoint = BezierUtil.FindPointOnABezier(
                            bezierPointList[startCubicNumber * 3],
                            bezierPointList[startCubicNumber * 3 + 1],
                            bezierPointList[startCubicNumber * 3 + 2],
                            bezierPointList[startCubicNumber * 3 + 3], (float)parameter2.Position);
                        PolylineParameter tmpParameter = ClickPointParameter(tmpList, newPoint);
                        resultPointList.AddRange(SplitBezier((float)tmpParameter.Position, tmpList[0], tmpList[1], tmpList[2], tmpList[3], true));
                        AddPointsToClosedBezier(resultBezier1, resultPointList);
                        AddBezierModesToClosedBezier(resultBezier1, bezierModeList, startCubicNumber, endCubicNumber);

                        isEdited = true;
                        isWork = true;
                    }
                }
                else
                {
                    resultBezier1 = null;
                    resultBezier2 = null;
                }
                // Runs when the same-cubic case did not apply.
                if (isWork == false)
                {
                    // Click between the last cut and the seeded end: keep from entry 1 forward to
                    // entry Count - 2, a piece that does not pass through the closure point.
                    if (result == polylineParameterList.Count - 1)
                    {
                        PolylineParameter parameter21 = polylineParameterList[1];
                        PolylineParameter parameter11 = polylineParameterList[result - 1];
                        int startCubicNumber = parameter21.CubicNumber;
                        int endCubicNumber = parameter11.CubicNumber;
                        int startNum;
                        int endNum;
                        resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
                        resultBezier1.Points.Clear();
                        resultBezier1.BezierModeList.Clear();
                        if (startCubicNumber == endNumber)
                        {
                            startNum = 0;
                        }
                        else
                        {
                            startNum = startCubicNumber * 3 + 1;
                        }
                        endNum = endCubicNumber * 3 + 1;
                        resultPointList1.AddRange(SplitBezier((float)parameter21.Position,
                            bezierPointList[startCubicNumber * 3],
                            bezierPointList[startNum],
                            bezierPointList[startNum + 1],
                            bezierPointList[startNum + 2], false));
                        // Control points strictly between the two cut cubics are copied. The right
                        // half of start cubic s ends at index 3s + 3, copying runs from 3s + 4 to
                        // 3e - 1, and the left half of end cubic e begins with point 3e.
                        for (int iii = startCubicNumber * 3 + 4; iii < endCubicNumber * 3; iii++)
                        {
                            resultPointList1.Add(bezierPointList[iii]); ;
                            newLinecheck = true;
                        }
                        // For adjacent cubics nothing is copied, and the right half's last point
                        // is the same point the end cubic's left half starts with, so it is
                        // removed to avoid a duplicate.
                        if (newLinecheck == false)
                            resultPointList1.RemoveAt(resultPointList1.Count - 1);
                        resultPointList1.AddRange(SplitBezier(
                            (float)parameter11.Position,
                            bezierPointList[endCubicNumber * 3],
                            bezierPointList[endNum],
                            bezierPointList[endNum + 1],
                            bezierPointList[endNum + 2], true));
                        AddPointsToClosedBezier(resultBezier1, resultPointList1);
                        AddBezierModesToClosedBezier(resultBezier1, bezierModeList, startCubicNumber, endCubicNumber);

                        resultBezier2 = null;

                        isEdited = true;
                    }
                    else if (result == 1)
                    {
                        // Click between the seeded start and the first cut: the kept piece is the
                        // same, entry 1 to entry Count - 2.
                        PolylineParameter parameter21 = polylineParameterList[result];
                        PolylineParameter parameter11 = polylineParameterList[polylineParameterList.Count - 2];
                        int startCubicNumber = parameter21.CubicNumber;
                        int endCubicNumber = parameter11.CubicNumber;
                        int startNum;
                        int endNum;
                        // Each branch of both ifs gives index 3k + 1, so the split always reads
                        // the cut cubic's own control points.
                        if (startCubicNumber == endNumber)
                        {
                            startNum = startCubicNumber * 3 + 1;
                        }
                        else
                        {
                            startNum = startCubicNumber * 3 + 1;
                        }
                        if (endCubicNumber == endNumber)
                        {
                            endNum = endCubicNumber * 3 + 1;
                        }
                        else
                        {
                            endNum = endCubicNumber * 3 + 1;
                        }
                        resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
                        resultBezier1.Points.Clear();
                        resultBezier1.BezierModeList.Clear();
                        resultPointList1.AddRange(SplitBezier((float)parameter21.Position,
                            bezierPointList[startCubicNumber * 3],
                            bezierPointList[startNum],
                            bezierPointList[startNum + 1],
                            bezierPointList[startNum + 2], false));
                        for (int iii = startCubicNumber * 3 + 4; iii < endCubicNumber * 3; iii++)
                        {
                            resultPointList1.Add(bezierPointList[iii]); ;
                            newLinecheck = true;
                        }
                        if (newLinecheck == false)
                            resultPointList1.RemoveAt(resultPointList1.Count - 1);
                        resultPointList1.AddRange(SplitBezier(
                            (float)parameter11.Position,
                            bezierPointList[endCubicNumber * 3],
                            bezierPointList[endNum],
                            bezierPointList[endNum + 1],
                            bezierPointList[endNum + 2], true));
                        AddPointsToClosedBezier(resultBezier1, resultPointList1);
                        AddBezierModesToClosedBezier(resultBezier1, bezierModeList, startCubicNumber, endCubicNumber);
                        resultBezier2 = null;
                        isEdited = true;
                    }
                    else if (clickPoint.CompareTo(polylineParameterList[result - 1]) > 0 && clickPoint.CompareTo(polylineParameterList[result]) < 0)
                    {
                        // Click strictly between two interior cuts: keep the piece that excludes
                        // the click. It starts at the cut after the click (entry result), runs to
                        // the end of the path, wraps through the closure point and continues from
                        // the start to the cut before the click (entry result - 1).
                        PolylineParameter parameter21 = polylineParameterList[result];
                        PolylineParameter parameter11 = polylineParameterList[result - 1];
                        int startCubicNumber = parameter21.CubicNumber;
                        int endCubicNumber = parameter11.CubicNumber;
                        int startNum = startCubicNumber * 3 + 1;
                        int endNum = endCubicNumber * 3 + 1;

                        resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
                        resultBezier1.Points.Clear();
                        resultBezier1.BezierModeList.Clear();

                        resultPointList1.AddRange(SplitBezier((float)parameter21.Position,
                            bezierPointList[startCubicNumber * 3],
                            bezierPointList[startNum],
                            bezierPointList[startNum + 1],
                            bezierPointList[startNum + 2], false));
                        // Copies up to index Count - 2 and leaves out the final point. Copying
                        // then restarts at index 0, the point IsCloseToBezier matched with the
                        // final one.
                        for (int iii = startCubicNumber * 3 + 4; iii < bezierPointList.Count - 1; iii++)
                        {
                            resultPointList1.Add(bezierPointList[iii]);
                            newLinecheck = true;
                        }
                        // When the start cut is on the last cubic nothing is copied. The right
                        // half's final point is then dropped, because index 0 is appended next.
                        if (newLinecheck == false)
                            resultPointList1.RemoveAt(resultPointList1.Count - 1);
                        // Points 0 to 3e - 1, followed by the left half of the end cubic, which
                        // starts at point 3e.
                        for (int iii = 0; iii < endCubicNumber * 3; iii++)
                        {
                            resultPointList1.Add(bezierPointList[iii]);
                            newLinecheck = true;
                        }
                        resultPointList1.AddRange(SplitBezier(
                            (float)parameter11.Position,
                            bezierPointList[endCubicNumber * 3],
                            bezierPointList[endNum],
                            bezierPointList[endNum + 1],
                            bezierPointList[endNum + 2], true));

                        AddPointsToClosedBezier(resultBezier1, resultPointList1);
                        // Modes are taken in two runs to match the points: start cubic through the
                        // last cubic, then cubic 0 through the end cubic.
                        AddBezierModesToClosedBezier(resultBezier1, bezierModeList, startCubicNumber, bezierModeList.Count - 1);
                        AddBezierModesToClosedBezier(resultBezier1, bezierModeList, 0, endCubicNumber);

                        resultBezier2 = null;

                        isEdited = true;
                    }
                    else
                    {
                        // Remaining case: keep from entry result - 1 forward to entry result.
                        PolylineParameter parameter21 = polylineParameterList[result - 1];
                        PolylineParameter parameter11 = polylineParameterList[result];

                        int startCubicNumber = parameter21.CubicNumber;
                        int endCubicNumber = parameter11.CubicNumber;
                        int startNum;
                        int endNum;
                        if (startCubicNumber == endNumber)
                        {
                            startNum = 0;
                        }
                        else
                        {
                            startNum = startCubicNumber * 3 + 1;
                        }
                        if (endCubicNumber == endNumber)
                        {
                            endNum = 0;
                        }
                        else
                        {
                            endNum = endCubicNumber * 3 + 1;
                        }
                        resultBezier1 = (IxtadorBezierPath)currentBezierPath.Clone();
                        resultBezier1.Points.Clear();
                        resultBezier1.BezierModeList.Clear();
                        resultPointList1.AddRange(SplitBezier((float)parameter21.Position,
                            bezierPointList[startCubicNumber * 3],
                            bezierPointList[startNum],
                            bezierPointList[startNum + 1],
                            bezierPointList[startNum + 2], false));
                        for (int iii = startCubicNumber * 3 + 4; iii < endCubicNumber * 3; iii++)
                        {
                            resultPointList1.Add(bezierPointList[iii]); ;
                            newLinecheck = true;
                        }
                        if (newLinecheck == false)
                        {
                            resultPointList1.RemoveAt(resultPointList1.Count - 1);
                        }
                        resultPointList1.AddRange(SplitBezier(
                            (float)parameter11.Position,
                            bezierPointList[endCubicNumber * 3],
                            bezierPointList[endNum],
                            bezierPointList[endNum + 1],
                            bezierPointList[endNum + 2], true));

                        AddPointsToClosedBezier(resultBezier1, resultPointList1);
                        AddBezierModesToClosedBezier(resultBezier1, bezierModeList, startCubicNumber, endCubicNumber);

                        resultBezier2 = null;

                        isEdited = true;
                    }
                }
            }
            else
            {

                resultBezier1 = null;
                resultBezier2 = null;
            }

        }

        /// <summary>
        /// Appends the points in list order. Each caller clears the target's Points first.
        /// </summary>
        private static void AddPointsToClosedBezier(IxtadorBezierPath bezier, List<IxtadorPoint> insertList)
        {
            for (int i = 0; i < insertList.Count; i++)
            {
				bezier.Points.Add(insertList[i]);
			}

		}
        /// <summary>
        /// Appends modes from startIndex through endIndex inclusive; when startIndex &gt; endIndex
        /// nothing is added. A piece that wraps through the closure point gets two calls in a row.
        /// </summary>
        private static void AddBezierModesToClosedBezier (IxtadorBezierPath bezier, IList<BezierConnectionMode> insertList, int startIndex, int endIndex)
        {
            for (int i = startIndex; i <= endIndex; i++)
            {
				bezier.BezierModeList.Add(insertList[i]);
			}
           
        }

        /// <summary>
        /// Trims trimBezierOriginal at the boundaries around clickPoint. originalShapeDelete
        /// reports whether an edit happened; trimResultShape1 and trimResultShape2 are the
        /// remaining pieces, and either or both may be null. All splitting works on a clone of the
        /// path.
        /// </summary>
        public static void BezierPathIntersection(
			IxtadorBezierPath trimBezierOriginal,
			IList<IxtadorShape> boundaryList,
			IxtadorPoint clickPoint,
			out bool originalShapeDelete,
			out IxtadorShape trimResultShape1,
			out IxtadorShape trimResultShape2)
        {
            originalShapeDelete = false;
            trimResultShape1 = null;
            trimResultShape2 = null;
			IxtadorBezierPath trimBezier = (IxtadorBezierPath)trimBezierOriginal.Clone();
			IList<IxtadorPoint> trimPointList = trimBezier.Points;

			List<PolylineParameter> polylineParameterList = new List<PolylineParameter>();
            // Seeds the list with the path's start (cubic 0, t = 0) and end (last cubic, t = 1),
            // so the split code always has both ends to trim towards. For 7 points the end entry
            // is on cubic (7 - 3) / 3 = 1.
            PolylineParameter startParameter = new PolylineParameter();
            startParameter.Position = 0f;
            startParameter.CubicNumber = 0;
            polylineParameterList.Add(startParameter);
            startParameter.Position = 1f;
            startParameter.CubicNumber = (trimPointList.Count - 3) / 3;
            polylineParameterList.Add(startParameter);


			// Each boundary adds its crossings. Zero-sweep arcs and zero-length lines are skipped
			// with continue, and shape types without a case add nothing.
			for (int i = 0; i < boundaryList.Count; i++)
			{
				switch (boundaryList[i].Type)
				{
					case IxtadorShapeType.EllipticalArc:
						var ellipseBoundary = (IxtadorEllipticalArc)boundaryList[i];
						if (ellipseBoundary.SweepAngle == 0)
							continue;

						BezierPathEllipseIntersection(trimBezier, ellipseBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.Line:
						var lineBoundary = (IxtadorLine)boundaryList[i];
						if (IxtadorPoint.IsInstance(lineBoundary.StartPoint, lineBoundary.EndPoint))
							continue;

						BezierPathLineIntersection(trimBezier, lineBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.Polyline:
						var polylineBoundary = (IxtadorPolyline)boundaryList[i];
						BezierPathPolylineIntersection(trimBezier, polylineBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.BezierPath:
						var bezierPathBoundary = (IxtadorBezierPath)boundaryList[i];
						BezierPathBezierPathIntersection(trimBezier, bezierPathBoundary, polylineParameterList);
						break;
					case IxtadorShapeType.Path:
						var path = (IxtadorPath)boundaryList[i];
						BezierPathPathIntersection(trimBezierOriginal, path, polylineParameterList);
						break;
				}
			}

			// Sorting with PolylineParameter's own comparison is required, because the split
			// routines read entries by position and binary-search the list with that same
			// comparison.
			polylineParameterList.Sort();

			// ClickPointParameter reads four points, so the path must hold at least one cubic
			// here.
			if (trimPointList.Count > 1)
			{
				var clickPointParameter = ClickPointParameter(trimPointList, clickPoint);

				// With fewer than three entries nothing is edited and both results stay null.
				bool wrkDelete = SplitBezierPath(trimBezier, polylineParameterList, clickPointParameter, out IxtadorBezierPath wrkResult1, out IxtadorBezierPath wrkResult2);

				originalShapeDelete = wrkDelete;
				trimResultShape1 = wrkResult1;
				trimResultShape2 = wrkResult2;

			}
		}
    }
}
