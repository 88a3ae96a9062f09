using System;

namespace A
{
    /// <summary>
    /// The outcome of sending an error report: whether it went out, and the error if it did not.
    /// </summary>
    internal class ReportSentEventArgs : EventArgs
    {
        internal readonly bool Sent;

        internal readonly Exception Error;

        internal ReportSentEventArgs(bool sent, Exception error)
        {
            this.Sent = sent;
            this.Error = error;
        }
    }
}
