/*
 * COM-visible time unit choice where Seconds is 0 and Microseconds is 1.
 */
namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum TimeUnit
    {
        [SmapiCppIncluded]
        Seconds,
        [SmapiCppIncluded]
        Microseconds
    }
}
