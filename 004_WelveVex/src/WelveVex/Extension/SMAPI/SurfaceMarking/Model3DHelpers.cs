using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// Makers and movers the 3D models' geometry code calls.
    /// </summary>
    internal static class IxtadorPointUtil
    {
        internal static IxtadorPoint New(float x, float y, float z)
        {
            return new IxtadorPoint(x, y, z);
        }
    }

    internal static class Point3DUtil
    {
        internal static Point3D New(float x, float y, float z)
        {
            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Moves the point by (dx, dy, dz) in place.
        /// </summary>
        internal static void Move(float dx, float dy, float dz, IxtadorPoint point)
        {
            point.X += dx;
            point.Y += dy;
            point.Z += dz;
        }
    }

    internal static class BoundingCubeUtil
    {
        internal static BoundingCube New(Point3D location, double xLength, double yLength, double zLength)
        {
            return new BoundingCube(location, xLength, yLength, zLength);
        }
    }

    internal static class ThreeDPointUtility
    {
        /// <summary>
        /// The revolve model's wire as [N,2] rows of (X, Y), the form ProfilePoints is set in.
        /// </summary>
        internal static double[,] ToPolyline3(RevolveModel model)
        {
            var points = model.WireInput.Points;
            var result = new double[points.Count, 2];
            for (int i = 0; i < points.Count; i++)
            {
                result[i, 0] = points[i].X;
                result[i, 1] = points[i].Y;
            }
            return result;
        }
    }
}
