using System;

namespace Ixtador.Framework
{
	/// <summary>
	/// Raised by the framework when a call does not fit the object's state.
	/// </summary>
	public class IxtadorFrameworkInvalidOperationException : InvalidOperationException
	{
		public IxtadorFrameworkInvalidOperationException (string message)
			: base (message)
		{
		}
	}
}
