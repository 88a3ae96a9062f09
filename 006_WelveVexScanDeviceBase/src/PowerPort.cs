namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the output port for the power which need to control the laser on time. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]    
    public enum PowerPort
    {
        /// <summary>
        /// Use  AD0 port to control laser on time.
        /// </summary>
        [SmapiCppIncluded]
        Analog1,
        /// <summary>
        /// Use AD1 to control laser on time.
        /// </summary>
        [SmapiCppIncluded]
        Analog2,
        /// <summary>
        /// Use Digital port to control laser on time.
        /// </summary>
        [SmapiCppIncluded]
        Digital,
        /// <summary>
        /// Use PulseWidth port to control laser on time.
        /// </summary>
        [SmapiCppIncluded]
        PulseWidth,
    }
}
