namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the cutter compensation direction. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum CutterCompensationDirection
    {
        /// <summary>
        /// Inner is 0 and Outer is 1; the numeric values follow declaration order.
        /// </summary>
        [SmapiCppIncluded]
        Inner,
        [SmapiCppIncluded]
        Outer,
    }
}
