namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the cutter compensation extension style. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum CutterCompensationExtensionStyle
    {
        /// <summary>
        /// ExtendToClosingSegment is 0 and is the default value of an uninitialized field.
        /// </summary>
        [SmapiCppIncluded]
        ExtendToClosingSegment,
        [SmapiCppIncluded]
        ExtendToPerpendicular,
        Round,
        NoExtension,
    }
}
