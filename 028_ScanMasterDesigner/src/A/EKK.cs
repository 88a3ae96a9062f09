/*
 * Carries a success flag and an Exception as event data, both set by the constructor and read
 * through getters.
 */
using System;

namespace A
{
	internal class EKK : EventArgs
	{
		internal bool success;

		internal Exception error;

		public EKK(bool success, Exception error)
		{
			this.success = success;
			this.error = error;
		}

		public bool Success => this.success;

		public Exception Error => this.error;
	}
}
