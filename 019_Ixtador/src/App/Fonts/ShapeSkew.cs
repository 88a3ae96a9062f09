namespace App.Fonts
{
	using Ixtador.Conversion.Files.Readers.Gcm;
	using Ixtador.Framework.Shapes;
	using System.Collections.Generic;
	using System;

	/// <summary>
	/// Utility class for manipulating IXTADOR shapes.
	/// </summary>
	internal static class ShapeSkew
	{
		/// <summary>
		/// Applies an inclination angle to the whole shape.
		/// </summary>
		/// <param name="shapes">Shapes to manipulate.</param>
		/// <param name="angle">Angle in <b>degrees</b>.</param>
		public static void SkewShapes(List<IxtadorShape> shapes, float angle)
		{
			// Shapes are changed in place. An unsupported shape type throws partway through, after
			// earlier shapes were already changed.
			foreach (IxtadorShape shape in shapes)
			{
				ShapeSkew.SkewShape(shape, angle);
			}
		}

		/// <summary>
		/// Applies an inclination angle to the shape.
		/// </summary>
		/// <param name="shape">Shape.</param>
		/// <param name="angle">Angle in <b>degrees</b>.</param>
		public static void SkewShape(IxtadorShape shape, float angle)
		{
			if (shape.ShapeType == IxtadorShapeType.Polyline)
			{
				// Polylines are changed in place through their vertex points.
				IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)shape;
				ShapeSkew.SkewPolyline(ixtadorPolyline, angle);
			}
			else if (shape.ShapeType == IxtadorShapeType.Line)
			{
				IxtadorLine ixtadorLine = (IxtadorLine)shape;
				ShapeSkew.SkewLine(ixtadorLine, angle);
			}
			else if (shape.ShapeType == IxtadorShapeType.Dot)
			{
				IxtadorDot ixtadorDot = (IxtadorDot)shape;
				// The new dot's coordinates are copied onto the shape object passed in.
				IxtadorDot skewedDot = ShapeSkew.SkewDot(ixtadorDot, angle);
				ixtadorDot.X = skewedDot.X;
				ixtadorDot.Y = skewedDot.Y;
			}
			else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
			{
				// check if ellipse is circle
				IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc)shape;
				// Only exact circles are handled, meaning a minor to major ratio of exactly 1. Any
				// other ellipse throws.
				if (1 == ixtadorArc.RatioMinorMajor)
				{
					// As with dots, the new arc's values are copied onto the shape object passed in.
					IxtadorEllipticalArc skewedArc = ShapeSkew.SkewArc(ixtadorArc, angle);
					ixtadorArc.MajorLength = skewedArc.MajorLength;
					ixtadorArc.RatioMinorMajor = skewedArc.RatioMinorMajor;
					ixtadorArc.AxisAngle = skewedArc.AxisAngle;
					ixtadorArc.StartAngle = skewedArc.StartAngle;
					ixtadorArc.SweepAngle = skewedArc.SweepAngle;
					ixtadorArc.Manipulator = skewedArc.Manipulator;
					ixtadorArc.CenterPoint.X = skewedArc.CenterPoint.X;
					ixtadorArc.CenterPoint.Y = skewedArc.CenterPoint.Y;
				}
				else
				{
					throw new NotImplementedException("Shape.Apply on non supported shape type: " + shape.ShapeType.ToString());
				}
			}
			else
			{
				// Any shape type other than polyline, line, dot or circular arc throws.
				throw new NotImplementedException("Shape.Apply on non supported shape type: " + shape.ShapeType.ToString());
			}
		}

		/// <summary>
		/// Changes the inclination angle on whole polyline.
		/// </summary>
		/// <param name="polyline">The poly line.</param>
		/// <param name="angle">Inclination angle.</param>
		private static void SkewPolyline(IxtadorPolyline polyline, float angle)
		{
			foreach (IxtadorPoint ixtadorPoint in polyline.Vertices)
			{
				ShapeSkew.SkewPoint(ixtadorPoint, angle);
			}
		}

		/// <summary>
		/// Changes the vertices due to inclination angle in X-axis.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="angle">The angle.</param>
		private static void SkewLine(IxtadorLine line, float angle)
		{
			ShapeSkew.SkewPoint(line.StartPoint, angle);
			ShapeSkew.SkewPoint(line.EndPoint, angle);
		}

		/// <summary>
		/// Changes the point due to inclination angle in X-axis.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <param name="angle">The inclination angle in <b>degrees</b>.</param>
		private static void SkewPoint(IxtadorPoint point, float angle)
		{
			// Shear along X: x grows by y times the tangent of the angle. For example, a 45 degree
			// angle turns (2, 3) into (5, 3).
			point.X += (float)(point.Y * System.Math.Tan(angle * System.Math.PI / 180));
		}

		/// <summary>
		/// Changes the ellipse due to inclination angle in X-axis.
		/// </summary>
		/// <param name="arc">The arc.</param>
		/// <param name="angle">The angle.</param>
		/// <returns>Transformed shape.</returns>
		private static IxtadorEllipticalArc SkewArc(IxtadorEllipticalArc arc, float angle)
		{
			// Calculate new vertices and construct new arc to return.
			IxtadorEllipticalArc newEllipticalArc = (IxtadorEllipticalArc)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

			// Copy the arc to be modified
			IxtadorEllipticalArc modifiedArc = (IxtadorEllipticalArc)arc.Clone();

			// Precision in decimal places
			double limit = 6;

			// Inclination angle for X-axis
			double k = System.Math.Tan(angle * System.Math.PI / 180);
			// No shear leaves the arc as it is; the terms below would divide zero by zero.
			if (0 == k)
			{
				return modifiedArc;
			}

			// Six decimal places give a limit of 1e-6. Squaring it gives 1e-12, which is compared
			// with the squared sweep below.
			limit = 1 / System.Math.Pow(10, limit);
			limit *= limit;

			// Check if axis angle is relevant
			if (0 != modifiedArc.AxisAngle)
			{
				// Folding the axis angle into the start angle lets the circle be treated as
				// unrotated from here on.
				modifiedArc.StartAngle += modifiedArc.AxisAngle;
			}

			double A = 1;
			// The shear terms below use the tangent. A and B are the quadratic
			// coefficients of the sheared circle, and C is minus the squared radius.
			double inclinAngleK = k;

			double B = 1 + inclinAngleK * inclinAngleK;
			double C = -modifiedArc.MajorLength * modifiedArc.MajorLength;

			// Get rotation angle 'p'.
			double theta = System.Math.Atan(2 * inclinAngleK / (B - A)) / 2;

			// New major length of orthogonal ellipse.
			double X = System.Math.Sqrt(2 * (C * inclinAngleK * inclinAngleK - A * B * C) / ((inclinAngleK * inclinAngleK - A * B) * ((B - A) * System.Math.Sqrt(1 + 4 * inclinAngleK * inclinAngleK / ((A - B) * (A - B))) -
				B - A)));

			// New minor axis of orthogonal ellipse.
			double Y = System.Math.Sqrt(2 * (C * inclinAngleK * inclinAngleK - A * B * C) / ((inclinAngleK * inclinAngleK - A * B) * ((A - B) * System.Math.Sqrt(1 + 4 * inclinAngleK * inclinAngleK / ((A - B) * (A - B))) -
				B - A)));

			// The major length is rebuilt from the cosine and sine parts of X. This amounts to the
			// length of X.
			double newXA = System.Math.Pow(X * System.Math.Cos(theta), 2);
			double newYA = System.Math.Pow(X * System.Math.Sin(theta), 2);

			newEllipticalArc.MajorLength = (float)System.Math.Sqrt((newXA + newYA));
			// The ratio is the new minor axis divided by the new major axis.
			newEllipticalArc.RatioMinorMajor = (float)(Y / X);

			// Now for start and end angle
			double yVal = modifiedArc.MajorLength * System.Math.Sin(modifiedArc.StartAngle);
			// Each end point of the arc is sheared, and its polar angle is taken with Atan2, which
			// returns values in (-pi, pi].
			double tmpVal = yVal * k;
			double xVal = modifiedArc.MajorLength * System.Math.Cos(modifiedArc.StartAngle) + tmpVal;
			double startAngle = System.Math.Atan2(yVal, xVal);

			// Start and end points after shearing.
			double endYVal = modifiedArc.MajorLength * System.Math.Sin(modifiedArc.StartAngle + modifiedArc.SweepAngle);
			tmpVal = endYVal * k;
			xVal = modifiedArc.MajorLength * System.Math.Cos(modifiedArc.StartAngle + modifiedArc.SweepAngle) + tmpVal;
			double endAngle = System.Math.Atan2(endYVal, xVal);

			// Convert to positive angle if negative angle
			startAngle = startAngle < 0 ? 2 * System.Math.PI + startAngle : startAngle;
			endAngle = endAngle < 0 ? 2 * System.Math.PI + endAngle : endAngle;
			// Negative angles are moved into [0, 2pi) so that subtracting theta gives angles
			// relative to the new major axis.
			theta = theta < 0 ? 2 * System.Math.PI + theta : theta;

			startAngle -= theta;
			endAngle -= theta;

			newEllipticalArc.CenterPoint.X = 0;
			newEllipticalArc.CenterPoint.Y = 0;
			newEllipticalArc.AxisAngle = (float)theta;
			// The polar angles are turned into ellipse parameter angles for the new axis ratio.
			newEllipticalArc.StartAngle = (float)ShapeSkew.GetEllipseAngle(startAngle, newEllipticalArc);
			newEllipticalArc.SweepAngle = (float)ShapeSkew.GetEllipseAngle(endAngle, newEllipticalArc) - newEllipticalArc.StartAngle;

			// Keep the sweep direction of the original arc.
			bool notMatchingSign = arc.SweepAngle > 0 && newEllipticalArc.SweepAngle < 0;
			if (notMatchingSign)
			{
				// A sweep that wraps past zero has the opposite sign to the original arc. Adding
				// 2pi restores the original direction, for example -1 becomes about 5.28.
				newEllipticalArc.SweepAngle = newEllipticalArc.SweepAngle + (float)(2 * System.Math.PI);
			}
			else
			{
				notMatchingSign = arc.SweepAngle < 0 && newEllipticalArc.SweepAngle > 0;
				if (notMatchingSign)
				{
					newEllipticalArc.SweepAngle = newEllipticalArc.SweepAngle - (float)(2 * System.Math.PI);
				}
				else if ((newEllipticalArc.SweepAngle * newEllipticalArc.SweepAngle) <= limit)
				{
					// Check if it is a full ellipse
					newEllipticalArc.SweepAngle = (float)(2 * System.Math.PI);
					newEllipticalArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse);
				}
			}

			// The new arc was built around the origin, so it is moved onto the sheared centre.
			newEllipticalArc.Move((float)(arc.CenterPoint.X + arc.CenterPoint.Y * k), arc.CenterPoint.Y);
			return newEllipticalArc;
		}

		/// <summary>
		/// Calculates a rotation angle relative to minor and majour axis.
		/// </summary>
		/// <param name="angleOld">Old angle.</param>
		/// <param name="arc">The arc.</param>
		/// <returns>Double.</returns>
		private static double GetEllipseAngle(double angleOld, IxtadorEllipticalArc arc)
		{
			// Atan only returns values in (-pi/2, pi/2). Each branch adds the offset that puts the
			// result back in the same quadrant as the input angle.
			if ((angleOld >= 0) && (angleOld <= System.Math.PI / 2))
			{
				return System.Math.Atan(System.Math.Tan(angleOld) / arc.RatioMinorMajor);
			}

			if ((angleOld > (System.Math.PI / 2)) && (angleOld <= System.Math.PI))
			{
				return ((System.Math.PI) + System.Math.Atan(System.Math.Tan(angleOld) / arc.RatioMinorMajor));
			}

			if (((angleOld > System.Math.PI) && (angleOld <= 3 * System.Math.PI / 2)) || ((angleOld > -System.Math.PI) && (angleOld <= -System.Math.PI / 2)))
			{
				return (System.Math.Atan(System.Math.Tan(angleOld) / arc.RatioMinorMajor) + System.Math.PI);
			}
			else
			{
				// This branch covers the fourth quadrant and any angle outside the ranges above,
				// and adds 2pi.
				return (System.Math.Atan(System.Math.Tan(angleOld) / arc.RatioMinorMajor) + (2 * System.Math.PI));
			}
		}

		/// <summary>
		/// Changes the point due to inclination angle in X-axis.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <param name="angle">Angle in <b>degrees</b>.</param>
		/// <returns>Transformed IxtadorDot.</returns>
		private static IxtadorDot SkewDot(IxtadorDot point, float angle)
		{
			double k = System.Math.Tan(angle * System.Math.PI / 180);
			IxtadorDot ixtadorDot = (IxtadorDot)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Dot);
			IxtadorPoint ixtadorPoint = new IxtadorPoint(point.X, point.Y);
			// Shear(k, 0) maps x to x + k times y, the same as SkewPoint. The GDI+ matrix is
			// disposed when the block ends.
			using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
			{
				matrix.Shear((float)k, 0);
				ixtadorPoint.Transform(matrix);
				ixtadorDot.X = ixtadorPoint.X;
				ixtadorDot.Y = ixtadorPoint.Y;
			}

			return ixtadorDot;
		}
	}
}
