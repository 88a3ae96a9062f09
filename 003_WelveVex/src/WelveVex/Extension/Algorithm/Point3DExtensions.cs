/*
 * Extension methods for Point3D for planar geometry, format conversion and binary persistence.
 * Copy, Move, Rotate, Scale, Transform and Deserialize change the given point in place, while
 * Clone, ToPoint and the conversions return new objects. Rotation, scaling, distance, direction
 * and affine transforms use only X and Y and leave Z as it was. Serialize and Deserialize must
 * stay paired, because each reads or writes exactly three floats in X, Y, Z order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.Algorithm
{
  public static class Point3DExtensions
  {
    public static void Copy(this Point3D destinationPoint, float x, float y, float z)
    {
      destinationPoint.X = x;
      destinationPoint.Y = y;
      destinationPoint.Z = z;
    }

    public static void Copy(this Point3D destinationPoint, Point3D sourcePoint)
    {
      destinationPoint.X = sourcePoint.X;
      destinationPoint.Y = sourcePoint.Y;
      destinationPoint.Z = sourcePoint.Z;
    }

    public static Point3D Clone(this Point3D point) => new Point3D(point.X, point.Y, point.Z);

    public static void Move(this Point3D point, float dx, float dy, float dz)
    {
      point.X += dx;
      point.Y += dy;
      point.Z += dz;
    }

    /// <summary>
    /// Rotates about (refPointX, refPointY) by an angle in radians, which gives the same result as
    /// shifting to the reference, rotating and shifting back. For example, point (2,1) about (1,1)
    /// by π/2 (cos 0, sin 1) gives X = 0 - 1 + 1 + 1 = 1 and Y = 0 + 2 + 1 - 1 = 2, so the result
    /// is (1,2).
    /// </summary>
    public static void Rotate(this Point3D point, float angle, float refPointX, float refPointY)
    {
      float num1 = (float) Math.Cos(angle);
      float num2 = (float) Math.Sin(angle);
      // The original coordinates are saved first because the new Y is computed from the old X,
      // which would already be overwritten otherwise.
      float x = point.X;
      float y = point.Y;
      point.X = (float) ((double) x * (double) num1 - (double) y * (double) num2 + (double) refPointX * (1.0 - (double) num1) + (double) refPointY * (double) num2);
      point.Y = (float) ((double) y * (double) num1 + (double) x * (double) num2 + (double) refPointY * (1.0 - (double) num1) - (double) refPointX * (double) num2);
    }

    /// <summary>
    /// Rotates about the origin; this is the reference-point overload with the reference set to
    /// (0,0).
    /// </summary>
    public static void Rotate(this Point3D point, float angle)
    {
      double x = point.X;
      double y = point.Y;
      point.X = (float) (x * Math.Cos(angle) - y * Math.Sin(angle));
      point.Y = (float) (y * Math.Cos(angle) + x * Math.Sin(angle));
    }

    /// <summary>
    /// Scales about the origin, and Z is not scaled.
    /// </summary>
    public static void Scale(this Point3D point, float scaleFactor)
    {
      point.X *= scaleFactor;
      point.Y *= scaleFactor;
    }

    /// <summary>
    /// Planar distance that ignores Z; for example, (0,0) to (3,4) gives 5.
    /// </summary>
    public static float DistanceTo(this Point3D startPoint, Point3D endPoint)
    {
      float num = startPoint.X - endPoint.X;
      float x = startPoint.Y - endPoint.Y;
      return (float) Math.Sqrt((double) num * (double) num + (double) x * (double) x);
    }

    public static float DistanceTo(this Point3D startPoint, float x, float y)
    {
      float num = startPoint.X - x;
      float y1 = startPoint.Y - y;
      return (float) Math.Sqrt((double) num * (double) num + (double) y1 * (double) y1);
    }

    /// <summary>
    /// Exact float comparison with no tolerance, so values that differ only by rounding count as
    /// unequal.
    /// </summary>
    public static bool EqualXYZ(this Point3D point, Point3D pointToCompare) => point.X == pointToCompare.X && point.Y == pointToCompare.Y && point.Z == pointToCompare.Z;

    public static bool EqualXYZ(this Point3D point, float x, float y, float z) => point.X == x && point.Y == y && point.Z == z;

    public static bool EqualXY(this Point3D point, float x, float y) => point.X == x && point.Y == y;

    /// <summary>
    /// Atan2 gives radians in [-π, π] measured from the +X axis, and equal points give 0.
    /// </summary>
    public static float DirectionAngleTo(this Point3D startPoint, Point3D endPoint) => (float) Math.Atan2((double) endPoint.Y - (double) startPoint.Y, (double) endPoint.X - (double) startPoint.X);

    public static float DirectionAngleTo(this Point3D startPoint, float x, float y) => (float) Math.Atan2((double) y - (double) startPoint.Y, (double) x - (double) startPoint.X);

    public static PointF ToPointF(this Point3D point) => new PointF(point.X, point.Y);

    /// <summary>
    /// The int casts truncate toward zero, so -1.7 becomes -1 rather than -2.
    /// </summary>
    public static Point3D ToPoint(this Point3D point) => new Point3D((float) (int) point.X, (float) (int) point.Y, (float) (int) point.Z);

    public static void Transform(this Point3D point, System.Drawing.Drawing2D.Matrix matrix)
    {
      float x = point.X;
      float y = point.Y;
      // Elements are ordered m11, m12, m21, m22, dx, dy, and the point is treated as a row vector
      // times the matrix.
      point.X = x * matrix.Elements[0] + y * matrix.Elements[2] + matrix.Elements[4];
      point.Y = x * matrix.Elements[1] + y * matrix.Elements[3] + matrix.Elements[5];
    }

    public static void Transform(this Point3D point, float a, float b, float c, float d, float xShift, float yShift)
    {
      float x = point.X;
      float y = point.Y;
      // Here b multiplies y into X and c multiplies x into Y, so these arguments match matrix
      // Elements in the order (a, c, b, d), not (a, b, c, d).
      point.X = x * a + y * b + xShift;
      point.Y = x * c + y * d + yShift;
    }

    public static void Serialize(this Point3D point3D, BinaryWriter writer)
    {
      writer.Write(point3D.X);
      writer.Write(point3D.Y);
      writer.Write(point3D.Z);
    }

    public static void Deserialize(this Point3D point3D, BinaryReader reader)
    {
      point3D.X = reader.ReadSingle();
      point3D.Y = reader.ReadSingle();
      point3D.Z = reader.ReadSingle();
    }

    internal static IxtadorPoint ToIxtadorPoint(this Point3D p) => new IxtadorPoint(p.X, p.Y, p.Z);

    internal static Point3D ToPoint3D(this IxtadorPoint p) => new Point3D(p.XValue, p.YValue, p.ZValue);

    /// <summary>
    /// PointF has no depth, so Z is set to 0.
    /// </summary>
    internal static Point3D ToPoint3D(this PointF p) => new Point3D(p.X, p.Y, 0.0f);
  }
}
