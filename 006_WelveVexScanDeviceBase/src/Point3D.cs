using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A point in the scan field.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Point3D
    {
        [SmapiCppIncluded]
        public Point3D()
        {
        }

        [SmapiCppIncluded]
        public Point3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        [SmapiCppIncluded]
        public float X { get; set; }

        [SmapiCppIncluded]
        public float Y { get; set; }

        [SmapiCppIncluded]
        public float Z { get; set; }

        [SmapiCppIncluded]
        public void Copy(Point3D point)
        {
            Copy(point.X, point.Y, point.Z);
        }

        [SmapiCppIncluded]
        public void Copy(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        [SmapiCppIncluded]
        public void Move(float dx, float dy)
        {
            X += dx;
            Y += dy;
        }

        /// <summary>
        /// Turns the point counter-clockwise by angle (radians) about refPoint in the XY plane.
        /// </summary>
        [SmapiCppIncluded]
        public void Rotate(float angle, Point3D refPoint)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double dx = X - refPoint.X;
            double dy = Y - refPoint.Y;
            X = (float)(refPoint.X + dx * cos - dy * sin);
            Y = (float)(refPoint.Y + dx * sin + dy * cos);
        }

        /// <summary>
        /// Distance to the point in the XY plane.
        /// </summary>
        [SmapiCppIgnored]
        public float DistanceTo(Point3D point)
        {
            double dx = point.X - X;
            double dy = point.Y - Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        [SmapiCppIgnored]
        public bool EqualXY(Point3D point)
        {
            return X == point.X && Y == point.Y;
        }
    }
}
