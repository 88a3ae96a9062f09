namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the hatch offset algorithm.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum HatchOffsetAlgorithm
    {
        /// <summary>
        /// DirectOffset is 0 and is used when no value is set.
        /// </summary>
        [SmapiCppIncluded]
        DirectOffset,
        [SmapiCppIncluded]
        InterferenceIndex,
    }
}
