namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the raster scanning direction.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum RasterScanningDirection
    {
        /// <summary>
        /// Scan raster from top to bottom.
        /// </summary>
        [SmapiCppIncluded]
        TopToBottom,
        /// <summary>
        /// Scan raster from bottom to top.
        /// </summary>
        [SmapiCppIncluded]
        BottomToTop,
        /// <summary>
        /// Scan raster from left to right.
        /// </summary>
        [SmapiCppIncluded]
        LeftToRight,
        /// <summary>
        /// Scan raster from right to left.
        /// </summary>
        [SmapiCppIncluded]
        RightToLeft
    }
}
