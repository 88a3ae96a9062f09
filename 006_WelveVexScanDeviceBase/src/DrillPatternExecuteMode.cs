namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the drill pattern type. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum DrillPatternExecuteMode
    {
        /// <summary>
        /// The whole pattern can be regarded as a vector shape. 
        /// </summary>
        [SmapiCppIncluded]
        WholeShape = 0,

        /// <summary>
        /// Only single point is executed at one time.
        /// </summary>
        [SmapiCppIncluded]
        PointByPoint = 1,
    }
}
