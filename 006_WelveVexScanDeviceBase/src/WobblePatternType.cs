/*
 * COM-visible wobble shapes numbered Circular 0, Lissajous 1 and Custom 2.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    public enum WobblePatternType
    {
        Circular,
        Lissajous,
        Custom
    }
}
