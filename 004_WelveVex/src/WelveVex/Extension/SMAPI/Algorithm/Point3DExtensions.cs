/*
 * Extension methods for Point3D covering in-place copying, rotation, scaling and affine transforms
 * of X and Y, two-dimensional distance and direction, exact comparisons, binary serialization, and
 * conversions to PointF and IxtadorPoint and back. The methods that return void change the point
 * they are called on, while Clone, ToPoint and the conversions build new objects. Z is carried by
 * the copies, the XYZ comparisons and serialization, but every geometric calculation ignores it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Algorithm;

public static class Point3DExtensions
{
    public static void Copy(
        this Point3D destinationPoint,
        float x,
        float y,
        float z)
    {
        destinationPoint.X = x;
        destinationPoint.Y = y;
        destinationPoint.Z = z;
    }

    public static void Copy(
        this Point3D destinationPoint,
        Point3D sourcePoint)
    {
        destinationPoint.X = sourcePoint.X;
        destinationPoint.Y = sourcePoint.Y;
        destinationPoint.Z = sourcePoint.Z;
    }

    public static Point3D Clone(this Point3D point)
    {
        return new Point3D(point.X, point.Y, point.Z);
    }

    /// <summary>
    /// Rotates by angle radians counter-clockwise (with y pointing up) around (refPointX,
    /// refPointY), and X and Y are read first so the Y formula uses the old X. For example, (2, 1)
    /// rotated by π/2 around (1, 1) gives X = 2·0 − 1·1 + (1·1 + 1·1) = 1 and Y = 1·0 + 2·1 + (1·1
    /// − 1·1) = 2, so the result is (1, 2).
    /// </summary>
    public static void Rotate(this Point3D point, float angle, float refPointX, float refPointY)
    {
        float cos = (float)Math.Cos((double)angle);
        float sin = (float)Math.Sin((double)angle);
        float x = point.X;
        float y = point.Y;
        point.X = (float)((double)x * (double)cos - (double)y * (double)sin + ((double)refPointX * (1.0 - (double)cos) + (double)refPointY * (double)sin));
        point.Y = (float)((double)y * (double)cos + (double)x * (double)sin + ((double)refPointY * (1.0 - (double)cos) - (double)refPointX * (double)sin));
    }

    /// <summary>
    /// The same rotation around the origin, so (1, 0) rotated by π/2 becomes about (0, 1).
    /// </summary>
    public static void Rotate(this Point3D point, float angle)
    {
        double x = (double)point.X;
        double y = (double)point.Y;
        point.X = (float)(x * Math.Cos((double)angle) - y * Math.Sin((double)angle));
        point.Y = (float)(y * Math.Cos((double)angle) + x * Math.Sin((double)angle));
    }

    public static void Scale(this Point3D point, float scaleFactor)
    {
        point.X *= scaleFactor;
        point.Y *= scaleFactor;
    }

    public static void Scale(this Point3D point, float scaleX, float scaleY)
    {
        point.X *= scaleX;
        point.Y *= scaleY;
    }

    /// <summary>
    /// Measures distance in the XY plane only, so (0, 0, 9) to (3, 4, 0) is 5.
    /// </summary>
    public static float DistanceTo(this Point3D startPoint, Point3D endPoint)
    {
        float dx = startPoint.X - endPoint.X;
        float dy = startPoint.Y - endPoint.Y;
        return (float)Math.Sqrt((double)((float)((double)dx * (double)dx + (double)dy * (double)dy)));
    }

    public static float DistanceTo(this Point3D startPoint, float x, float y)
    {
        float dx = startPoint.X - x;
        float dy = startPoint.Y - y;
        return (float)Math.Sqrt((double)((float)((double)dx * (double)dx + (double)dy * (double)dy)));
    }

    /// <summary>
    /// Uses exact float equality with no tolerance, so values that differ only by rounding compare
    /// unequal.
    /// </summary>
    public static bool EqualXYZ(this Point3D point, Point3D pointToCompare)
    {
        return point.X == pointToCompare.X && point.Y == pointToCompare.Y && point.Z == pointToCompare.Z;
    }

    public static bool EqualXYZ(this Point3D point, float x, float y, float z)
    {
        return point.X == x && point.Y == y && point.Z == z;
    }

    public static bool EqualXY(this Point3D point, float x, float y)
    {
        return point.X == x && point.Y == y;
    }

    /// <summary>
    /// Math.Atan2 gives radians from −π to π measured from the positive X axis, so (0, 0) to (0, 1)
    /// gives π/2.
    /// </summary>
    public static float DirectionAngleTo(this Point3D startPoint, Point3D endPoint)
    {
        return (float)Math.Atan2((double)endPoint.Y - (double)startPoint.Y, (double)endPoint.X - (double)startPoint.X);
    }

    public static float DirectionAngleTo(this Point3D startPoint, float x, float y)
    {
        return (float)Math.Atan2((double)y - (double)startPoint.Y, (double)x - (double)startPoint.X);
    }

    public static PointF ToPointF(this Point3D point)
    {
        return new PointF(point.X, point.Y);
    }

    /// <summary>
    /// The int casts truncate toward zero, so (2.7, −2.7, 0.5) becomes (2, −2, 0).
    /// </summary>
    public static Point3D ToPoint(this Point3D point)
    {
        return new Point3D((int)point.X, (int)point.Y, (int)point.Z);
    }

    /// <summary>
    /// Matrix.Elements holds m11, m12, m21, m22, dx and dy, so X' = x·m11 + y·m21 + dx and Y' =
    /// x·m12 + y·m22 + dy.
    /// </summary>
    public static void Transform(this Point3D point, Matrix matrix)
    {
        float x = point.X;
        float y = point.Y;
        point.X = (float)((double)x * (double)matrix.Elements[0] + (double)y * (double)matrix.Elements[2] + (double)matrix.Elements[4]);
        point.Y = (float)((double)x * (double)matrix.Elements[1] + (double)y * (double)matrix.Elements[3] + (double)matrix.Elements[5]);
    }

    /// <summary>
    /// Here b multiplies y for X and c multiplies x for Y, so a, b, c and d match m11, m21, m12 and
    /// m22 of the Matrix overload, not its element order.
    /// </summary>
    public static void Transform(this Point3D point, float a, float b, float c, float d, float xShift, float yShift)
    {
        float x = point.X;
        float y = point.Y;
        point.X = (float)((double)x * (double)a + (double)y * (double)b + (double)xShift);
        point.Y = (float)((double)x * (double)c + (double)y * (double)d + (double)yShift);
    }

    /// <summary>
    /// Writes X, Y and Z as three 4-byte floats, 12 bytes in all, and Deserialize reads them back
    /// in the same order.
    /// </summary>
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

    internal static IxtadorPoint ToIxtadorPoint(this Point3D point)
    {
        return new IxtadorPoint(point.X, point.Y, point.Z);
    }

    internal static Point3D ToPoint3D(this IxtadorPoint point)
    {
        return new Point3D((float)point.X, (float)point.Y, (float)point.Z);
    }

    internal static Point3D ToPoint3D(this PointF point)
    {
        return new Point3D(point.X, point.Y, 0.0f);
    }
}
