using System;
using System.Net;

namespace A
{
    /// <summary>
    /// The web request made to post an error report, with the exception being reported, so
    /// handlers can adjust the request before it is sent.
    /// </summary>
    internal class RequestCreatedEventArgs : EventArgs
    {
        internal readonly HttpWebRequest Request;

        internal readonly Exception Exception;

        internal RequestCreatedEventArgs(HttpWebRequest request, Exception exception)
        {
            this.Request = request;
            this.Exception = exception;
        }
    }
}
