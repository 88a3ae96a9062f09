using System;

namespace A
{
	/// <summary>
	/// Event data of a reported exception: the exception and its message, whether it was
	/// unhandled, which dialog options to offer, whether the application should exit after the
	/// report (B) and whether a handler took care of the report (C).
	/// </summary>
	internal class AKK : EventArgs
	{
		internal Exception aw;

		internal bool at;

		internal string az;

		internal bool B;

		internal bool C;

		internal bool D;

		internal bool E;

		public Exception A => this.aw;
	}
}
