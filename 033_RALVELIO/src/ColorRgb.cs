using System.Runtime.InteropServices;

namespace RALVELIO
{
    /// <summary>
    /// A light or view colour handed to the native 3D engine by value: red, green and blue as
    /// floats from 0 to 1, in that order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorRgb
    {
        public float Red;
        public float Green;
        public float Blue;
    }
}
