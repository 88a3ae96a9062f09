using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Wraps a ScriptMessage for events. ToString requires a non-null message, or it throws.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScriptMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates the scan script message sent by ScanningScript in time case.
        /// </summary>
        public ScriptMessage ScriptMessage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptMessageEventArgs"/> class.
        /// </summary>
        /// <param name="scriptMessage">the scan script message</param>
        public ScriptMessageEventArgs(ScriptMessage scriptMessage)
        {
            this.ScriptMessage = scriptMessage;
        }

        public override string ToString()
        {
            return this.ScriptMessage.ToString();
        }
    }
}
