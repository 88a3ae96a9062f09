using System.Diagnostics;

namespace A
{
	/// <summary>
	/// A stack frame kept for a report, with a flag stored beside it.
	/// </summary>
	internal class ZJK
	{
		internal StackFrame A;

		internal bool ao;

		internal ZJK(StackFrame frame, bool flag)
		{
			this.A = frame;
			this.ao = flag;
		}
	}
}
