using System;
using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Event data carrying the system information collected for a report and the exception it
	/// is collected for.
	/// </summary>
	internal class GKK : EventArgs
	{
		internal Dictionary<string, string> info;

		internal Exception error;

		internal GKK(Dictionary<string, string> info, Exception error)
		{
			this.info = info;
			this.error = error;
		}

		public Dictionary<string, string> Info => this.info;

		public Exception Error => this.error;
	}
}
