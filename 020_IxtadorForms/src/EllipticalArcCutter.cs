/*
 * Splits an elliptical arc where lines, polylines, other elliptical arcs, cubic Bezier paths and
 * paths made of these cross it, then returns one piece chosen by a pick point. Cut seeds a list of
 * parametric angles with the arc's start angle and hands each cutting shape to an AddIntersections
 * overload. Each overload works on copies turned so the arc's axes are aligned, builds a
 * polynomial whose real roots are crossings, and passes the angles lying on both shapes to
 * AddAngle. AddAngle unwraps every angle against the list's first entry, so that entry must be the
 * start angle before any overload runs. Cut then sorts the list, turns the pick point into a
 * parametric angle and lets TryGetRemainingArc build the piece.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms
{
	/// <summary>
	/// Holds no state of its own: every member is static, and the only field is the shared
	/// tolerance.
	/// </summary>
	internal sealed class EllipticalArcCutter
	{
		/// <summary>
		/// Private, so no instance can be made; callers go through Cut.
		/// </summary>
		private EllipticalArcCutter()
		{
		}

		/// <summary>
		/// Adds the parametric angles on arc where other crosses it; an arc is never cut by itself,
		/// hence the reference check. Both clones are turned by minus arc's axis angle, so a point
		/// of the cut arc is its center plus (a cos t, b sin t), and the other ellipse becomes an
		/// implicit quadratic. Substituting the first into the second and writing u = tan(t/2)
		/// gives a quartic in u.
		/// </summary>
		private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorEllipticalArc other, List<float> angles)
		{
			if (!ReferenceEquals(arc, other))
			{
				IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)other.Clone();
				IxtadorEllipticalArc ixtadorEllipticalArc2 = (IxtadorEllipticalArc)arc.Clone();
				ixtadorEllipticalArc2.Rotate(-arc.AxisAngle);
				ixtadorEllipticalArc.Rotate(-arc.AxisAngle);
				// a and b (num, num2) are the cut arc's semi-axes; A and B (num3, num5) are the
				// other arc's. Each minor axis is Ratio times its major axis.
				float num = ixtadorEllipticalArc2.MajorRadius;
				float num2 = ixtadorEllipticalArc2.Ratio * num;
				float num3 = ixtadorEllipticalArc.MajorRadius;
				float num5 = ixtadorEllipticalArc.Ratio * num3;
				// x and y are the cosine and sine of the other ellipse's axis direction in the
				// turned frame, so x*x + y*y is 1 up to rounding.
				double x = Math.Cos(ixtadorEllipticalArc.AxisAngle);
				double y = Math.Sin(ixtadorEllipticalArc.AxisAngle);
				double x2 = ixtadorEllipticalArc2.CenterPoint.X;
				double y2 = ixtadorEllipticalArc2.CenterPoint.Y;
				double x3 = ixtadorEllipticalArc.CenterPoint.X;
				double y3 = ixtadorEllipticalArc.CenterPoint.Y;
				double num6 = 0.0;
				double num7 = 0.0;
				double num4 = 0.0;
				double num8 = 0.0;
				double num9 = 0.0;
				double num10 = 0.0;
				double num11 = 0.0;
				double num12 = 0.0;
				double num13 = 0.0;
				double num14 = 0.0;
				double num15 = 0.0;
				double num16 = 0.0;
				double num17 = 0.0;
				double num18 = 0.0;
				double num19 = 0.0;
				double num20 = 0.0;
				double num21 = 0.0;
				// num4 is A²B²(x²+y²)², which is A²B² up to rounding: the right-hand side of the
				// other ellipse's equation.
				num4 = num3 * num3 * num5 * num5 * (x * x + y * y) * (x * x + y * y);
				// With u = Xx + Yy along its axis and v = Yx − Xy across it, B²u² + A²v² = A²B²
				// expands to num9·X² + num10·Y² + num12·XY = num4. Here X and Y are offsets from
				// the other center, and num12 is the XY coefficient 2xy(B² − A²).
				num12 = 2.0 * x * y * (num5 * num5 - num3 * num3);
				// Cut-arc center minus the other center, so the point at t has offset (num13 + a
				// cos t, num14 + b sin t).
				num13 = x2 - x3;
				num14 = y2 - y3;
				num9 = num5 * num5 * x * x + num3 * num3 * y * y;
				num10 = num5 * num5 * y * y + num3 * num3 * x * x;
				// Substituting that offset gives num6·cos² + num15·sin² + num11·cos·sin + num7·cos
				// + num8·sin + num16 = 0.
				num6 = num9 * num * num;
				num15 = num10 * num2 * num2;
				num7 = 2.0 * num13 * num9 * num + num12 * num14 * num;
				num8 = 2.0 * num14 * num10 * num2 + num12 * num13 * num2;
				num11 = num12 * num * num2;
				num16 = num9 * num13 * num13 + num10 * num14 * num14 + num12 * num13 * num14 - num4;
				// With cos = (1−u²)/(1+u²) and sin = 2u/(1+u²), multiplying by (1+u²)² yields the
				// quartic coefficients from num17 (u^4) down to num21 (constant). For example, the
				// u^3 term collects 2·num8 − 2·num11.
				num17 = num6 + num16 - num7;
				num18 = 2.0 * num8 - 2.0 * num11;
				num19 = 4.0 * num15 + 2.0 * num16 - 2.0 * num6;
				num20 = 2.0 * num8 + 2.0 * num11;
				num21 = num6 + num16 + num7;
				float[] array = new float[]
				{
					(float)num17,
					(float)num18,
					(float)num19,
					(float)num20,
					(float)num21
				};
				// When the u^4 through u terms are all zero, no variable is left and no root is
				// sought; num21 is not tested.
				if (num17 != 0.0 || num18 != 0.0 || num19 != 0.0 || num20 != 0.0)
				{
					ComplexNumber[] array2 = MathUtil.FindRoot(array);
					for (int i = 0; i < array2.Length; i++)
					{
						// Only real roots give crossings.
						if (array2[i].ImaginaryNumber == 0.0)
						{
							// A root u maps back to t = 2·atan(u). num24 is the opposite angle t +
							// π, tried only when the point at t fails the comparison below.
							double num23 = 2.0 * Math.Atan(array2[i].RealNumber);
							num23 = IxtadorMath.NormalizeAngle((float)num23);
							double num24 = 2.0 * Math.Atan(array2[i].RealNumber) + 3.141592653589793;
							num24 = IxtadorMath.NormalizeAngle((float)num24);
							IxtadorPoint point = new IxtadorPoint();
							double num25 = 0.0;
							double num26 = 0.0;
							float num27 = 1E-05f;
							IxtadorPoint point2 = new IxtadorPoint();
							bool flag = false;
							bool flag2 = false;
							// num26 and num25 are the cut-arc point's coordinates along and across
							// the other ellipse's axis, divided by A and B. That makes them the
							// cosine and sine of the other ellipse's own parameter, and num28 is
							// that parameter.
							num25 = (-num3 * y * (num13 + num * Math.Cos(num23)) + num3 * x * (num14 + num2 * Math.Sin(num23))) / (num5 * num3 * (y * y + x * x));
							num26 = (num5 * x * (num13 + num * Math.Cos(num23)) + num5 * y * (num14 + num2 * Math.Sin(num23))) / (num5 * num3 * (y * y + x * x));
							double num28 = Math.Atan2(num25, num26);
							// point is the cut-arc point at num23. point2 is rebuilt from num26
							// and num25 through the other ellipse's axes, and the two are compared
							// coordinate by coordinate within num27.
							point.X = (float)(x2 + num * Math.Cos(num23));
							point.Y = (float)(y2 + num2 * Math.Sin(num23));
							point2.X = (float)(x3 + num3 * x * num26 - num5 * y * num25);
							point2.Y = (float)(y3 + num3 * y * num26 + num5 * x * num25);
							flag = MathUtil.FloatEq(point.X, point2.X, num27);
							flag2 = MathUtil.FloatEq(point.Y, point2.Y, num27);
							if (flag && flag2)
							{
								// The crossing counts only if num23 lies in the cut arc's sweep
								// and num28 lies in the other arc's sweep.
								if (MathUtil.AngleOnOrInsideRange((float)num23, ixtadorEllipticalArc2.StartAngle, ixtadorEllipticalArc2.SweepAngle, num27))
								{
									if (MathUtil.AngleOnOrInsideRange((float)num28, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, num27))
									{
										EllipticalArcCutter.AddAngle(angles, (float)num23, ixtadorEllipticalArc2);
									}
								}
							}
							else if (MathUtil.AngleOnOrInsideRange((float)num24, ixtadorEllipticalArc2.StartAngle, ixtadorEllipticalArc2.SweepAngle, num27))
							{
								// For the opposite angle num24, its point is recomputed and
								// compared the same way before the angle is added.
								if (MathUtil.AngleOnOrInsideRange((float)num28, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, num27))
								{
									point.X = (float)(x2 + num * Math.Cos(num24));
									point.Y = (float)(y2 + num2 * Math.Sin(num24));
									num25 = (-num3 * y * (num13 + num * Math.Cos(num24)) + num3 * x * (num14 + num2 * Math.Sin(num24))) / (num5 * num3 * (y * y + x * x));
									num26 = (num5 * x * (num13 + num * Math.Cos(num24)) + num5 * y * (num14 + num2 * Math.Sin(num24))) / (num5 * num3 * (y * y + x * x));
									point2.X = (float)(x3 + num3 * x * num26 - num5 * y * num25);
									point2.Y = (float)(y3 + num3 * y * num26 + num5 * x * num25);
									flag = MathUtil.FloatEq(point.X, point2.X, num27);
									flag2 = MathUtil.FloatEq(point.Y, point2.Y, num27);
									if (flag && flag2)
									{
										EllipticalArcCutter.AddAngle(angles, (float)num24, ixtadorEllipticalArc2);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the angles where segment line crosses arc. In the turned frame the segment is S +
		/// s·D for s in [0,1]. Substituting into b²X² + a²Y² = a²b², with X and Y offsets from the
		/// center, gives num5·s² + num6·s + num7 = 0. Example: a unit circle at the origin and a
		/// segment from (−2,0) to (2,0) give 16s² − 16s + 3 = 0. Its roots 0.25 and 0.75 are the
		/// points (−1,0) and (1,0), at angles π and 0.
		/// </summary>
		private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorLine line, List<float> angles)
		{
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			double num4 = 0.0;
			double num5 = 0.0;
			double num6 = 0.0;
			double num7 = 0.0;
			double num8 = 0.0;
			double num9 = 0.0;
			IxtadorLine ixtadorLine = (IxtadorLine)line.Clone();
			IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
			ixtadorEllipticalArc.Rotate(-arc.AxisAngle);
			ixtadorLine.Rotate(-arc.AxisAngle);
			num8 = ixtadorEllipticalArc.MajorRadius;
			num9 = ixtadorEllipticalArc.Ratio * num8;
			num = ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X;
			num2 = ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y;
			num3 = ixtadorLine.StartPoint.X - ixtadorEllipticalArc.CenterPoint.X;
			num4 = ixtadorLine.StartPoint.Y - ixtadorEllipticalArc.CenterPoint.Y;
			num5 = num9 * num9 * num * num + num8 * num8 * num2 * num2;
			num6 = num9 * num9 * 2.0 * num * num3 + num8 * num8 * 2.0 * num2 * num4;
			num7 = num9 * num9 * num3 * num3 + num8 * num8 * num4 * num4 - num8 * num8 * num9 * num9;
			float[] array = new float[]
			{
				(float)num5,
				(float)num6,
				(float)num7
			};
			// With zero s² and s terms there is no equation in s. Cut and the path overload skip
			// zero-length lines, which would make num5 zero.
			if (num5 != 0.0 || num6 != 0.0)
			{
				ComplexNumber[] array2 = MathUtil.FindRoot(array);
				for (int i = 0; i < array2.Length; i++)
				{
					if (array2[i].ImaginaryNumber == 0.0)
					{
						float num10 = (float)array2[i].RealNumber;
						// Roots outside [0,1], beyond the tolerance, lie on the line's extension
						// rather than the segment.
						if (num10 >= 0f - EllipticalArcCutter.tolerance && num10 <= 1f + EllipticalArcCutter.tolerance)
						{
							// The stored angle is the parametric angle Atan2(Y/b, X/a), not the
							// polar angle of the point. For a = 2 and b = 1, the point (0, 1)
							// gives π/2.
							double num11 = ((double)num10 * num + num3) / num8;
							double num12 = Math.Atan2(((double)num10 * num2 + num4) / num9, num11);
							if (MathUtil.AngleOnOrInsideRange((float)num12, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, EllipticalArcCutter.tolerance))
							{
								EllipticalArcCutter.AddAngle(angles, (float)num12, ixtadorEllipticalArc);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Solves the same quadratic as the line overload for each edge from point i−1 to point i.
		/// A closed polyline adds the edge from the last point back to the first. Fewer than two
		/// points give no edge and add nothing.
		/// </summary>
		private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorPolyline polyline, List<float> angles)
		{
			double num = 0.0;
			double num2 = 0.0;
			IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)polyline.Clone();
			IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
			ixtadorEllipticalArc.Rotate(-arc.AxisAngle);
			ixtadorPolyline.Rotate(-arc.AxisAngle);
			num = ixtadorEllipticalArc.MajorRadius;
			num2 = ixtadorEllipticalArc.Ratio * num;
			List<IxtadorPoint> list = ixtadorPolyline.Points;
			if (list.Count > 1)
			{
				for (int i = 1; i < list.Count; i++)
				{
					double num3 = 0.0;
					double num4 = 0.0;
					double num5 = 0.0;
					double num6 = 0.0;
					double num7 = 0.0;
					double num8 = 0.0;
					double num9 = 0.0;
					num3 = list[i].X - list[i - 1].X;
					num4 = list[i].Y - list[i - 1].Y;
					num5 = list[i - 1].X - ixtadorEllipticalArc.CenterPoint.X;
					num6 = list[i - 1].Y - ixtadorEllipticalArc.CenterPoint.Y;
					num7 = num2 * num2 * num3 * num3 + num * num * num4 * num4;
					num8 = num2 * num2 * 2.0 * num3 * num5 + num * num * 2.0 * num4 * num6;
					num9 = num2 * num2 * num5 * num5 + num * num * num6 * num6 - num * num * num2 * num2;
					float[] array = new float[]
					{
						(float)num7,
						(float)num8,
						(float)num9
					};
					if (num7 != 0.0 || num8 != 0.0)
					{
						ComplexNumber[] array2 = MathUtil.FindRoot(array);
						for (int j = 0; j < array2.Length; j++)
						{
							if (array2[j].ImaginaryNumber == 0.0)
							{
								float num10 = (float)array2[j].RealNumber;
								if (num10 >= 0f - EllipticalArcCutter.tolerance && num10 <= 1f + EllipticalArcCutter.tolerance)
								{
									double num11 = ((double)num10 * num3 + num5) / num;
									float num12 = (float)Math.Atan2(((double)num10 * num4 + num6) / num2, num11);
									if (MathUtil.AngleOnOrInsideRange(num12, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, EllipticalArcCutter.tolerance))
									{
										EllipticalArcCutter.AddAngle(angles, (float)num12, ixtadorEllipticalArc);
									}
								}
							}
						}
					}
				}
				// The closing edge starts at the last point, so s = 0 is the last point and s = 1
				// the first.
				if (ixtadorPolyline.Closed)
				{
					double num13 = 0.0;
					double num14 = 0.0;
					double num15 = 0.0;
					double num16 = 0.0;
					double num17 = 0.0;
					double num18 = 0.0;
					double num19 = 0.0;
					int count = list.Count;
					num13 = list[0].X - list[count - 1].X;
					num14 = list[0].Y - list[count - 1].Y;
					num15 = list[count - 1].X - ixtadorEllipticalArc.CenterPoint.X;
					num16 = list[count - 1].Y - ixtadorEllipticalArc.CenterPoint.Y;
					num17 = num2 * num2 * num13 * num13 + num * num * num14 * num14;
					num18 = num2 * num2 * 2.0 * num13 * num15 + num * num * 2.0 * num14 * num16;
					num19 = num2 * num2 * num15 * num15 + num * num * num16 * num16 - num * num * num2 * num2;
					float[] array3 = new float[]
					{
						(float)num17,
						(float)num18,
						(float)num19
					};
					if (num17 != 0.0 || num18 != 0.0 || num19 != 0.0)
					{
						ComplexNumber[] array4 = MathUtil.FindRoot(array3);
						for (int k = 0; k < array4.Length; k++)
						{
							if (array4[k].ImaginaryNumber == 0.0)
							{
								float num20 = (float)array4[k].RealNumber;
								if (num20 >= 0f - EllipticalArcCutter.tolerance && num20 <= 1f + EllipticalArcCutter.tolerance)
								{
									double num21 = ((double)num20 * num13 + num15) / num;
									float num22 = (float)Math.Atan2(((double)num20 * num14 + num16) / num2, num21);
									if (MathUtil.AngleOnOrInsideRange(num22, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, EllipticalArcCutter.tolerance))
									{
										EllipticalArcCutter.AddAngle(angles, (float)num22, ixtadorEllipticalArc);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sends each sub-shape of path to the matching overload, skipping zero-sweep arcs and
		/// zero-length lines as Cut does. Sub-shapes of any other type add nothing.
		/// </summary>
		private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorPath path, List<float> angles)
		{
			IList<Subpath> ixtadorSubpaths = path.Subpaths;
			// The loop bound is inclusive, so a closed path asks PathUtil for Count + 1 sub-shapes
			// and an open one for Count.
			int num = path.Closed ? ixtadorSubpaths.Count : (ixtadorSubpaths.Count - 1);
			for (int i = 0; i <= num; i++)
			{
				IxtadorShape ixtadorShapeByIndex = PathUtil.FindSubShapeOfPath(path, i);
				if (ixtadorShapeByIndex.ShapeType == IxtadorShapeType.EllipticalArc)
				{
					IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorShapeByIndex;
					if (ixtadorEllipticalArc.SweepAngle == 0f)
					{
						continue;
					}
					EllipticalArcCutter.AddIntersections(arc, ixtadorEllipticalArc, angles);
				}
				else if (ixtadorShapeByIndex.ShapeType == IxtadorShapeType.Line)
				{
					IxtadorLine ixtadorLine = (IxtadorLine)ixtadorShapeByIndex;
					if (ixtadorLine.StartPoint.IsEqual(ixtadorLine.EndPoint))
					{
						continue;
					}
					EllipticalArcCutter.AddIntersections(arc, ixtadorLine, angles);
				}
				else if (ixtadorShapeByIndex.ShapeType == IxtadorShapeType.Polyline)
				{
					IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)ixtadorShapeByIndex;
					EllipticalArcCutter.AddIntersections(arc, ixtadorPolyline, angles);
				}
				else if (ixtadorShapeByIndex.ShapeType == IxtadorShapeType.BezierPath)
				{
					IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)ixtadorShapeByIndex;
					EllipticalArcCutter.AddIntersections(arc, ixtadorBezierPath, angles);
				}
			}
		}

		/// <summary>
		/// Appends one crossing angle to angles, whose first entry must be the cut arc's normalized
		/// start angle. A crossing at the start, or within tolerance of 2π, is stored as another
		/// copy of angles[0]. That copy is added only while fewer than two copies exist.
		/// TryGetRemainingArc reads equal angles[0] and angles[1] as a cut at the start.
		/// </summary>
		private static void AddAngle(List<float> angles, float angle, IxtadorEllipticalArc arc)
		{
			bool flag = false;
			int num = 0;
			double num2 = IxtadorMath.NormalizeAngle(angle);
			for (int i = 0; i < angles.Count; i++)
			{
				if (angles[i] == angles[0])
				{
					num++;
				}
			}
			if (num < 2)
			{
				flag = true;
			}
			if (MathUtil.FloatEq(angle, angles[0], EllipticalArcCutter.tolerance))
			{
				if (flag)
				{
					angles.Add(angles[0]);
				}
				return;
			}
			if (MathUtil.FloatEq(angle, 6.2831855f, EllipticalArcCutter.tolerance))
			{
				if (flag)
				{
					angles.Add(angles[0]);
				}
				return;
			}
			// Other angles move by whole turns to the first value at or past angles[0] in the
			// sweep's direction, so after sorting they read in order along the arc. Example: with
			// start 5.0, a crossing at 1.0 is stored as 1.0 + 2π ≈ 7.283.
			if (arc.SweepAngle >= 0f)
			{
				while (num2 < (double)angles[0])
				{
					num2 += 6.283185307179586;
				}
				angles.Add((float)num2);
				return;
			}
			while (num2 > (double)angles[0])
			{
				num2 -= 6.283185307179586;
			}
			angles.Add((float)num2);
		}

		/// <summary>
		/// Builds the piece of arc chosen by pickAngle from the sorted list: the start angle first,
		/// then crossings, all at least angles[0]. When a case matches, it returns true with a
		/// clone whose start and sweep are replaced. An Ellipse or Circle manipulator becomes its
		/// EllipticalArc or CircularArc counterpart. Otherwise it returns false with remaining
		/// null. angles[2] is read when the first two entries are equal, so callers pass at least
		/// three entries, as Cut does.
		/// </summary>
		private static bool TryGetRemainingArc(IxtadorEllipticalArc arc, List<float> angles, float pickAngle, out IxtadorEllipticalArc remaining)
		{
			bool result = false;
			bool flag = true;
			// Lifts the pick angle by whole turns into the same unwrapped range as the list.
			float num = IxtadorMath.NormalizeAngle(pickAngle);
			while ((double)num < (double)angles[0])
			{
				num += 6.2831855f;
			}
			if (angles.Count >= 2)
			{
				// Equal first entries mean a crossing at the start point. A pick up to the first
				// real crossing, angles[2], gives the piece from angles[2] round to the start one
				// turn later. A pick at or past the last angle gives the piece from the start to
				// that angle.
				if ((double)angles[0] == (double)angles[1])
				{
					if ((double)angles[0] <= (double)num && (double)num <= (double)angles[2])
					{
						remaining = (IxtadorEllipticalArc)arc.Clone();
						remaining.StartAngle = angles[2];
						float num2 = angles[0];
						// Lifts the end by whole turns so the sweep is positive. For example,
						// start 0 with a crossing at 2 gives sweep 2π − 2.
						while ((double)num2 < (double)remaining.StartAngle)
						{
							num2 += 6.2831855f;
						}
						remaining.SweepAngle = num2 - remaining.StartAngle;
						if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
						{
							remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
						}
						else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
						{
							remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
						}
						result = true;
						flag = false;
					}
					else if ((double)angles[0] <= (double)num && (double)num >= (double)angles[angles.Count - 1])
					{
						remaining = (IxtadorEllipticalArc)arc.Clone();
						remaining.StartAngle = angles[0];
						remaining.SweepAngle = angles[angles.Count - 1] - remaining.StartAngle;
						if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
						{
							remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
						}
						else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
						{
							remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
						}
						result = true;
						flag = false;
					}
					else
					{
						remaining = null;
					}
				}
				else
				{
					remaining = null;
				}
				// If no case above matched, the pick is located among the angles by binary search.
				// An exact hit on an angle leaves the result false.
				if (flag)
				{
					int num3 = angles.BinarySearch(num);
					if (num3 < 0)
					{
						// The complement is the index of the first angle larger than the pick.
						num3 = ~num3;
						// With two entries, the piece runs from angles[1] to 2π when the pick lies
						// before angles[1]. When the pick lies after it, the piece runs from the
						// start to angles[1].
						if (angles.Count == 2)
						{
							if ((double)angles[0] < (double)num && (double)num < (double)angles[1])
							{
								remaining = (IxtadorEllipticalArc)arc.Clone();
								remaining.StartAngle = angles[1];
								remaining.SweepAngle = 6.2831855f - remaining.StartAngle;
								if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
								{
									remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
								}
								else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
								{
									remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
								}
								result = true;
								flag = false;
							}
							else if ((double)angles[0] < (double)num && (double)num > (double)angles[1])
							{
								remaining = (IxtadorEllipticalArc)arc.Clone();
								remaining.StartAngle = angles[0];
								remaining.SweepAngle = angles[1] - remaining.StartAngle;
								if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
								{
									remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
								}
								else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
								{
									remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
								}
								result = true;
								flag = false;
							}
						}
						else if (num3 == angles.Count)
						{
							// For a pick past the last angle, the piece runs from the first
							// crossing angles[1] to the last angle. Example: angles {0, 1, 2} and
							// pick 2.5 give start 1 and sweep 1.
							if ((double)num < (double)angles[1])
							{
								if ((double)num < (double)angles[num3 - 1])
								{
									remaining = (IxtadorEllipticalArc)arc.Clone();
									remaining.StartAngle = angles[1];
									remaining.SweepAngle = angles[num3 - 1] - remaining.StartAngle;
									if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
									}
									else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
									}
									result = true;
									flag = false;
								}
							}
							if ((double)num > (double)angles[1])
							{
								if ((double)num > (double)angles[num3 - 1])
								{
									remaining = (IxtadorEllipticalArc)arc.Clone();
									remaining.StartAngle = angles[1];
									remaining.SweepAngle = angles[num3 - 1] - remaining.StartAngle;
									if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
									}
									else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
									}
									result = true;
									flag = false;
								}
							}
						}
						else if (num3 == 1)
						{
							// A pick between the start and the first crossing gives the same
							// first-to-last piece. For example, angles {0, 1, 2} and pick 0.5 give
							// start 1 and sweep 1.
							if ((double)angles[0] != (double)angles[1])
							{
								remaining = (IxtadorEllipticalArc)arc.Clone();
								remaining.StartAngle = angles[1];
								remaining.SweepAngle = angles[angles.Count - 1] - remaining.StartAngle;
								if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
								{
									remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
								}
								else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
								{
									remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
								}
								result = true;
								flag = false;
							}
						}
						if (flag)
						{
							// For a pick between two crossings, the piece starts at the upper
							// neighbour and runs forward almost one turn to the lower neighbour.
							// Example: angles {0, 1, 2, 3} and pick 1.5 give index 2, start 2 and
							// sweep 2π − 2 + 1, ending at 1 + 2π.
							if ((double)angles[num3 - 1] < (double)num)
							{
								if ((double)num < (double)angles[num3])
								{
									remaining = (IxtadorEllipticalArc)arc.Clone();
									remaining.StartAngle = angles[num3];
									remaining.SweepAngle = 6.2831855f - angles[num3] + angles[num3 - 1];
									if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
									}
									else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
									}
									result = true;
									flag = false;
								}
							}
							if ((double)num < (double)angles[num3 - 1])
							{
								if ((double)num < (double)angles[num3])
								{
									remaining = (IxtadorEllipticalArc)arc.Clone();
									remaining.StartAngle = angles[num3 - 1];
									remaining.SweepAngle = angles[num3] - remaining.StartAngle;
									if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
									}
									else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
									}
									result = true;
									flag = false;
								}
							}
							if ((double)num > (double)angles[num3 - 1])
							{
								if ((double)num > (double)angles[num3])
								{
									remaining = (IxtadorEllipticalArc)arc.Clone();
									remaining.StartAngle = angles[num3 - 1];
									remaining.SweepAngle = angles[num3] - remaining.StartAngle;
									if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
									}
									else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
									{
										remaining.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
									}
									result = true;
									flag = false;
								}
							}
						}
					}
				}
			}
			else
			{
				remaining = null;
			}
			return result;
		}

		/// <summary>
		/// Adds the angles where a cubic Bezier path crosses arc. Copies are turned about the arc's
		/// center by minus its axis angle and moved so the center is the origin, the frame
		/// AddBezierSegmentIntersections works in. Points are read as four-point segments sharing
		/// end points: 0–3, 3–6 and so on. Seven points make two segments, and trailing points that
		/// do not complete a segment are not used.
		/// </summary>
		private static void AddIntersections(IxtadorEllipticalArc arc, IxtadorBezierPath bezierPath, List<float> angles)
		{
			IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)bezierPath.Clone();
			IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
			ixtadorEllipticalArc.Rotate(-arc.AxisAngle, arc.CenterPoint);
			ixtadorEllipticalArc.Move(-arc.CenterPoint.X, -arc.CenterPoint.Y);
			ixtadorBezierPath.Rotate(-arc.AxisAngle, arc.CenterPoint);
			ixtadorBezierPath.Move(-arc.CenterPoint.X, -arc.CenterPoint.Y);
			IList<IxtadorPoint> points = ixtadorBezierPath.Points;
			if (points.Count > 3)
			{
				for (int i = 0; i < points.Count - 3; i += 3)
				{
					EllipticalArcCutter.AddBezierSegmentIntersections(points[i], points[i + 1], points[i + 2], points[i + 3], ixtadorEllipticalArc, angles);
				}
			}
		}

		/// <summary>
		/// BezierUtil fills list with candidate curve parameters. Those in [0,1] are evaluated in
		/// Bernstein form to the crossing point. y holds the parametric angle: Atan2(Y·a, X·b)
		/// equals Atan2(Y/b, X/a) when both radii are positive, since both arguments are scaled by
		/// ab. The range check uses a tighter 1e-6 tolerance than the shared field.
		/// </summary>
		private static void AddBezierSegmentIntersections(IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IxtadorEllipticalArc arc, List<float> angles)
		{
			float num = arc.MajorRadius;
			float num2 = arc.Ratio * num;
			float num3 = 1E-06f;
			List<float> list = new List<float>();
			BezierUtil.FindBezierArcIntersection(p0, p1, p2, p3, arc, list);
			for (int i = 0; i < list.Count; i++)
			{
				float num4 = list[i];
				if (num4 >= 0f)
				{
					if (num4 <= 1f)
					{
						float num5 = 1f - num4;
						float x = num5 * num5 * num5 * p0.X + 3f * num4 * num5 * num5 * p1.X + 3f * num4 * num4 * num5 * p2.X + num4 * num4 * num4 * p3.X;
						float y = (float)Math.Atan2((double)((num5 * num5 * num5 * p0.Y + 3f * num4 * num5 * num5 * p1.Y + 3f * num4 * num4 * num5 * p2.Y + num4 * num4 * num4 * p3.Y) * num), (double)(x * num2));
						if (MathUtil.AngleOnOrInsideRange(y, arc.StartAngle, arc.SweepAngle, num3))
						{
							float item = IxtadorMath.NormalizeAngle(y);
							EllipticalArcCutter.AddAngle(angles, item, arc);
						}
					}
				}
			}
		}

		/// <summary>
		/// A negative sweep is flipped to positive while the crossings are collected. The arc
		/// passed in is mutated during that time, and its sign is restored once the crossings
		/// are collected.
		/// </summary>
		public static void Cut(IxtadorEllipticalArc arc, List<IxtadorShape> cuttingShapes, IxtadorPoint pickPoint, out bool cut, out IxtadorShape result, out IxtadorShape secondResult)
		{
			// Until enough crossings are found, the outputs report no cut and null pieces.
			cut = false;
			result = null;
			secondResult = null;
			bool flag = false;
			if (arc.SweepAngle < 0f)
			{
				arc.SweepAngle = -arc.SweepAngle;
				flag = true;
			}
			float a = 0f;
			a = IxtadorMath.NormalizeAngle(arc.StartAngle);
			List<float> list = new List<float>();
			// The start angle goes first, because AddAngle unwraps every crossing against
			// angles[0] and TryGetRemainingArc treats that entry as the start.
			list.Add((float)a);
			for (int i = 0; i < cuttingShapes.Count; i++)
			{
				// Zero-sweep arcs and zero-length lines are skipped, and shape types without a
				// case add nothing.
				switch (cuttingShapes[i].ShapeType)
				{
				case IxtadorShapeType.EllipticalArc:
					if (((IxtadorEllipticalArc)cuttingShapes[i]).SweepAngle != 0f)
					{
						EllipticalArcCutter.AddIntersections(arc, (IxtadorEllipticalArc)cuttingShapes[i], list);
					}
					break;
				case IxtadorShapeType.Line:
				{
					IxtadorLine ixtadorLine = (IxtadorLine)cuttingShapes[i];
					if (!ixtadorLine.StartPoint.IsEqual(ixtadorLine.EndPoint))
					{
						EllipticalArcCutter.AddIntersections(arc, ixtadorLine, list);
					}
					break;
				}
				case IxtadorShapeType.Polyline:
				{
					IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)cuttingShapes[i];
					EllipticalArcCutter.AddIntersections(arc, ixtadorPolyline, list);
					break;
				}
				case IxtadorShapeType.BezierPath:
				{
					IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)cuttingShapes[i];
					EllipticalArcCutter.AddIntersections(arc, ixtadorBezierPath, list);
					break;
				}
				case IxtadorShapeType.Path:
				{
					IxtadorPath ixtadorPath = (IxtadorPath)cuttingShapes[i];
					EllipticalArcCutter.AddIntersections(arc, ixtadorPath, list);
					break;
				}
				}
			}
			if (flag)
			{
				arc.SweepAngle = -arc.SweepAngle;
			}
			// AddAngle only adds values at or past angles[0], so after sorting the start angle is
			// still first.
			list.Sort();
			// More than two entries are needed: the start plus at least two others, where a second
			// copy of the start counts. With fewer, cut stays false and no piece is returned.
			if (list.Count > 2)
			{
				// The pick point is copied and taken into the same centered, axis-aligned frame as
				// the crossings before its parametric angle is read.
				IxtadorPoint a2 = new IxtadorPoint(pickPoint.X, pickPoint.Y);
				a2.Rotate(-arc.AxisAngle, arc.CenterPoint);
				a2.Translate(-arc.CenterPoint.X, -arc.CenterPoint.Y);
				float major = arc.MajorRadius;
				float num = arc.Ratio * arc.MajorRadius;
				double num2 = a2.GetEllipticAngle(major, num);
				num2 = IxtadorMath.NormalizeAngle((float)num2);
				while (num2 < 0.0)
				{
					num2 += 6.283185307179586;
				}
				IxtadorEllipticalArc ixtadorEllipticalArc;
				bool flag2 = EllipticalArcCutter.TryGetRemainingArc(arc, list, (float)num2, out ixtadorEllipticalArc);
				// For an arc given with a negative sweep, the piece is reversed to run the same
				// way. For example, start 1 with sweep 2 becomes start 3 with sweep −2, covering
				// the same points.
				if (flag && ixtadorEllipticalArc != null)
				{
					float startAngle = ixtadorEllipticalArc.StartAngle;
					float sweepAngle = ixtadorEllipticalArc.SweepAngle;
					ixtadorEllipticalArc.StartAngle = startAngle + sweepAngle;
					ixtadorEllipticalArc.SweepAngle = -sweepAngle;
				}
				// cut is true only when TryGetRemainingArc built a piece.
				cut = flag2;
				result = ixtadorEllipticalArc;
			}
		}

		/// <summary>
		/// Shared tolerance for segment parameter ranges and angle range checks in the line and
		/// polyline overloads, and for start-angle matching in AddAngle. The arc–arc overload uses
		/// a local of the same value, and the Bezier check a tighter one.
		/// </summary>
		private static float tolerance = 1E-05f;
	}
}
