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
    }
}
