using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base.ScriptMessaging
{
    /// <summary>
    /// Defines those types of messages that relate to a report.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ReportMessage : ScriptMessage
    {
        /// <summary>
        /// Initializes a new instance of the ReportMessage class.
        /// </summary>
        public ReportMessage()
        {
        }

        /// <summary>
        /// Gets the type of this message.
        /// </summary>
        public override ScriptMessageType ScriptMessageType
        {
            get { return ScriptMessageType.ReportMessage; }
        }

        /// <summary>
        /// Gets/sets the string containing the report.
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the string representation of the message.
        /// </summary>
        /// <returns>String representing the message.</returns>
        public override string ToString()
        {
            // May return null when Text is unset, unlike ErrorMessage, which falls back to
            // "Unknown".
            return this.Text;
        }
    }
}
