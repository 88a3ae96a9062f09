using System;

namespace Ixtador.Framework
{
	/// <summary>
	/// Raised by the framework's factories when they cannot do what is asked.
	/// </summary>
	public class VicarianException : Exception
	{
		public VicarianException (string message)
			: base (message)
		{
		}
	}
}
