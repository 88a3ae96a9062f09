using System;

namespace Ixtador.Framework
{
	/// <summary>
	/// Raised by the framework when an argument is not valid.
	/// </summary>
	public class IxtadorFrameworkArgumentException : ArgumentException
	{
		public IxtadorFrameworkArgumentException (string paramName, string message)
			: base (message, paramName)
		{
		}
	}
}
