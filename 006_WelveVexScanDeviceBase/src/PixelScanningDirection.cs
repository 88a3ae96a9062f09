namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the scanning direction of a line in the scannable pixel image.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum PixelScanningDirection
    {
        /// <summary>
        /// Scan pixel from left to right.
        /// </summary>
        Forward,
        /// <summary>
        /// Scan pixel from right to left.
        /// </summary>
        Backward,
        /// <summary>
        /// Scan pixel as serpentine.
        /// </summary>
        Serpentine
    }
}
