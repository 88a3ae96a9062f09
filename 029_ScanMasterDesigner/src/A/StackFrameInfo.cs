/*
 * Pairs a stack frame with one bool flag, both set once in the constructor.
 */
using System.Diagnostics;

namespace A
{
	internal class StackFrameInfo
	{
		internal StackFrameInfo(StackFrame frame, bool flag)
		{
			this.Frame = frame;
			this.Flag = flag;
		}

		internal global::System.Diagnostics.StackFrame Frame;

		internal bool Flag;
	}
}
