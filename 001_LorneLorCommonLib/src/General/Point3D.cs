/*
 * A mutable 3D point with public X, Y and Z fields and componentwise arithmetic, where each
 * operator returns a new point and leaves its operands unchanged.
 */
using System;

namespace LorneLor.CommonLib.General
{
    public class Point3D
    {
        public double X;

        public double Y;

        public double Z;

        public Point3D(double pdX, double pdY, double pdZ)
        {
            X = pdX;
            Y = pdY;
            Z = pdZ;
        }

        public static Point3D operator -(Point3D point1, Point3D point2)
        {
            return new Point3D(point1.X - point2.X, point1.Y - point2.Y, point1.Z - point2.Z);
        }

        public static Point3D operator +(Point3D point1, Point3D point2)
        {
            return new Point3D(point1.X + point2.X, point1.Y + point2.Y, point1.Z + point2.Z);
        }

        public static Point3D Abs(Point3D point)
        {
            return new Point3D(Math.Abs(point.X), Math.Abs(point.Y), Math.Abs(point.Z));
        }

        /// <summary>
        /// Euclidean distance, e.g. from (0, 0, 0) to (3, 4, 0) it is 5.
        /// </summary>
        public static double Distance(Point3D point1, Point3D point2)
        {
            return Math.Sqrt((point2.X - point1.X) * (point2.X - point1.X) + (point2.Y - point1.Y) * (point2.Y - point1.Y) + (point2.Z - point1.Z) * (point2.Z - point1.Z));
        }
    }
}
