namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the script message type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ScriptMessageType
    {
        /// <summary>
        /// Normal message.
        /// </summary>
        [SmapiCppIncluded]
        ReportMessage,
        /// <summary>
        /// Error message.
        /// </summary>
        [SmapiCppIncluded]
        ErrorMessage,
    }
}
