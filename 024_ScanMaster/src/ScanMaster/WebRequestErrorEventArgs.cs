using System;
using System.Net;

namespace ScanMaster {
    /// <summary>
    /// Event data carrying the HTTP request that failed and its exception; both are fixed at
    /// construction.
    /// </summary>
    internal class WebRequestErrorEventArgs : EventArgs {
        internal System.Net.HttpWebRequest request;

        internal System.Exception exception;

        internal WebRequestErrorEventArgs(System.Net.HttpWebRequest request, System.Exception exception) { this.request = request; this.exception = exception; }

        public System.Net.HttpWebRequest Request { get { return request; } }

        public System.Exception Exception { get { return exception; } } }
}
