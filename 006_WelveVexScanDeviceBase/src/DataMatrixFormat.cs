namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// DataMatrix Format.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum DataMatrixFormat
    {
        /// <summary>
        /// Default.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("DataMatrixFormat.Default")]
        Default,

        /// <summary>
        ///  Industrial use.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("DataMatrixFormat.Industry")]
        Industry,

        /// <summary>
        /// MACRO 05.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("DataMatrixFormat.Macro05")]
        Macro05,

        /// <summary>
        /// MACRO 06.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("DataMatrixFormat.Macro06")]
        Macro06
    }
}
