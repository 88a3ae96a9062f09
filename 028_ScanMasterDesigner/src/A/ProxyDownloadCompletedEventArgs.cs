using System;
using System.Net;

namespace A
{
	/// <summary>
	///     The proxy download completed event args.
	/// </summary>
	internal class ProxyDownloadCompletedEventArgs : EventArgs
	{
		/// <summary>
		///     The error.
		/// </summary>
		internal Exception error;

		/// <summary>
		///     The web request.
		/// </summary>
		internal HttpWebRequest webRequest;

		/// <summary>
		///     Initializes a new instance of the <see cref="ProxyDownloadCompletedEventArgs" /> class.
		/// </summary>
		/// <param name="webRequest">
		///     The web request.
		/// </param>
		/// <param name="error">
		///     The error.
		/// </param>
		internal ProxyDownloadCompletedEventArgs(HttpWebRequest webRequest, Exception error)
		{
			// Neither argument is checked, so either may be null. The fields are internal and
			// writable, so code in this assembly can change them after construction.
			this.webRequest = webRequest;
			this.error = error;
		}

		#region Properties and Indexers

		/// <summary>
		///     Gets the web request.
		/// </summary>
		public HttpWebRequest WebRequest
		{
			get
			{
				return webRequest;
			}
		}

		/// <summary>
		///     Gets the error.
		/// </summary>
		public Exception Error
		{
			get
			{
				return error;
			}
		}

		#endregion
	}
}
