using System;

namespace Ixtador.Forms
{
	/// <summary>
	/// Makes the exception a setter throws for a value it refuses.
	/// </summary>
	internal static class Ex
	{
		internal static Exception Exception(string message)
		{
			return new ArgumentException(message);
		}
	}
}
