using System;

namespace Ixtador.Framework
{
	/// <summary>
	/// Raised by the framework with a code that says what went wrong.
	/// </summary>
	public class IxtadorFrameworkException : Exception
	{
		private ErrorCode errorCode;

		public IxtadorFrameworkException (ErrorCode errorCode, string message)
			: base (message)
		{
			this.errorCode = errorCode;
		}

		public ErrorCode ErrorCode
		{
			get { return errorCode; }
		}
	}
}
