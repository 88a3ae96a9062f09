namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the helix style.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum HelixStyle
    {
        /// <summary>
        /// OutToInward is 0 and InwardToOut is 1, following declaration order.
        /// </summary>
        [SmapiCppIncluded]
        OutToInward,
        [SmapiCppIncluded]
        InwardToOut,
    }
}
