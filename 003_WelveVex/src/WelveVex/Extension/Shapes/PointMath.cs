/*
 * Computes planar points on circles, rotated ellipses and arcs, and the polar angle of a point,
 * all in radians as System.Math expects. Each method passes any exception, together with its
 * inputs, to ProgramData.ReportException and rethrows it. StackFrameEntry pairs a stack frame with
 * an include flag.
 */
using System;
using System.Diagnostics;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Shapes
{
    internal sealed class PointMath
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private PointMath()
		{
		}

		public static Point3D GetEllipsePoint(float angle, float rotation, float radiusX, float radiusY, Point3D center)
		{
			try
			{
				Point3D point = new Point3D();
				// Rotates the parametric ellipse point by rotation. For example, angle 0, radiusX
				// 2, radiusY 1 and a center at the origin give (2,0) at rotation 0 and about (0,2)
				// at rotation π/2.
				point.X = center.X + radiusX * (float)Math.Cos(angle) * (float)Math.Cos(rotation) - radiusY * (float)Math.Sin(angle) * (float)Math.Sin(rotation);
				point.Y = center.Y + radiusX * (float)Math.Cos(angle) * (float)Math.Sin(rotation) + radiusY * (float)Math.Sin(angle) * (float)Math.Cos(rotation);
				return point;
			}
			catch (Exception ex)
			{
				ProgramData.ReportException(ex, angle, rotation, radiusX, radiusY, center);
				throw;
			}
		}

		public static Point3D GetCirclePoint(float angle, float radius, Point3D center)
		{
			try
			{
				Point3D point = new Point3D();
				point.X = center.X + radius * (float)Math.Cos(angle);
				point.Y = center.Y + radius * (float)Math.Sin(angle);
				return point;
			}
			catch (Exception ex)
			{
				ProgramData.ReportException(ex, angle, radius, center);
				throw;
			}
		}

		public static double GetAngle(Point3D point)
		{
			float x = 0f;
			try
			{
				x = point.X;
				// Atan2 measures from the origin and returns radians in [-π, π], so (0,1) gives
				// π/2 and (-1,0) gives π.
				return Math.Atan2(point.Y, x);
			}
			catch (Exception ex)
			{
				ProgramData.ReportException(ex, point, x);
				throw;
			}
		}

		public static Point3D GetPointOnArc(Arc arc, Point3D point)
		{
			float angle = 0f;
			try
			{
				Point3D result = new Point3D();
				// Projects the point radially onto the arc's full circle using only Center and
				// Radius. With center at the origin and radius 5, the point (2,0) gives (5,0). A
				// point at the center yields Atan2(0,0)=0, so the result is (center.X+radius,
				// center.Y).
				angle = (float)Math.Atan2(point.Y - arc.Center.Y, point.X - arc.Center.X);
				result.X = (float)(arc.Center.X + arc.Radius * Math.Cos(angle));
				result.Y = (float)(arc.Center.Y + arc.Radius * Math.Sin(angle));
				result.Z = 0f;
				return result;
			}
			catch (Exception ex)
			{
				ProgramData.ReportException(ex, arc, point, angle);
				throw;
			}
		}
	}
	/// <summary>
	/// Pairs a stack frame with an Include flag. The constructor sets both, but they stay writable
	/// as internal fields.
	/// </summary>
	internal class StackFrameEntry
    {
        internal StackFrame Frame;

        internal bool Include;

        internal StackFrameEntry(StackFrame frame, bool include)
        {
            this.Frame = frame;
            Include = include;
        }
    }
}
