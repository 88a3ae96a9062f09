/*
 * Carries an HttpWebRequest and the Exception tied to it as event data, both set by the
 * constructor and read through getters.
 */
using System;

namespace A
{
	internal class CKK : EventArgs
	{
		internal System.Net.HttpWebRequest request;

		internal Exception error;

		internal CKK(System.Net.HttpWebRequest request, Exception error)
		{
			this.request = request;
			this.error = error;
		}

		public System.Net.HttpWebRequest Request => this.request;

		public Exception Error => this.error;
	}
}
