namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Output image file color depth.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum OutputImageColorDepthStyle
    {
        /// <summary>
        /// 1 bit per pixel.
        /// </summary>
        [SmapiCppIncluded]
        OneBpp,

        /// <summary>
        /// 8 bit per pixel.
        /// </summary>
        [SmapiCppIncluded]
        EightBpp,
        Original,
    }
}
