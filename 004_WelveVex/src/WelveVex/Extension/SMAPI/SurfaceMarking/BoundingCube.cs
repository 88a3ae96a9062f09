/*
 * Box held as a Location point and three edge lengths along X, Y and Z, stored as given with no
 * checks.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class BoundingCube
    {
        public Point3D Location;
        public double XLength;
        public double YLength;
        public double ZLength;
        public BoundingCube(Point3D location, double xLength, double yLength, double zLength)
        {
            Location = location;
            XLength = xLength;
            YLength = yLength;
            ZLength = zLength;
        }
    }
}
