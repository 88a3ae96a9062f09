using System;

namespace A
{
    /// <summary>
    /// The outcome of sending an error report: whether it went out, and the error if it did not.
    /// </summary>
    internal class XDL : EventArgs
    {
        internal readonly bool A;

        internal readonly Exception Error;

        internal XDL(bool sent, Exception error)
        {
            this.A = sent;
            this.Error = error;
        }
    }
}
