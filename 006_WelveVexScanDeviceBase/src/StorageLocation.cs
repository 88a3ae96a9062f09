/*
 * Four COM-visible storage places, numbered HostPC 0 through TempOnDevice 3, each marked
 * SmapiCppIncluded.
 */
namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum StorageLocation
    {
        [SmapiCppIncluded]
        HostPC,
        [SmapiCppIncluded]
        Flash,
        [SmapiCppIncluded]
        Usb,
        [SmapiCppIncluded]
        TempOnDevice
    }
}
