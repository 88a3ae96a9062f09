using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Human readable type - currently unidirectional is the only type.
    /// </summary>
    [ComVisible(true)]
    public enum BarcodeHumanReadableHatchType
    {
        /// <summary>
        /// Human readable unidirectional hatch.
        /// </summary>
        [SmapiCppIncluded]
        UNIDIRECTIONAL = 0,
    }
}
