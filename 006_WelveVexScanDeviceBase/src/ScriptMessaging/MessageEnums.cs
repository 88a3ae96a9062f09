using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base.ScriptMessaging
{
    /// <summary>
    /// Defines the types of messages.
    /// </summary>
    [ComVisible(true)]
    public enum MessageTypes
    {
        /// <summary>
        /// None - bad.
        /// </summary>
        None,

        /// <summary>
        /// A report message.
        /// </summary>
        ReportMessage,

        /// <summary>
        /// An error message.
        /// </summary>
        ErrorMessage,
    }

    /// <summary>
    /// Defines the kinds of error messages.
    /// </summary>
    [ComVisible(true)]
    public enum ErrorMessageType
    {
        /// <summary>
        /// Indicates that the error was a run-time error.
        /// </summary>
        RuntimeErrorMessage = 0,

        /// <summary>
        /// Indicates that the error was a compile error.
        /// </summary>
        CompileErrorMessage = 1,
    }
}
