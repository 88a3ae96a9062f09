namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines the hatching style.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum HatchingStyle
    {
        /// <summary>
        /// None is 0, and this enum carries no SmapiCppIncluded attributes.
        /// </summary>
        None,
        Line,
        OffsetFill,
        OffsetInOut,
        Helix,
        Rectangular
    }
}
