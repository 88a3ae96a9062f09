/*
 * Delegate for a hook callback taking a window handle, a message and two parameters, and returning
 * a pointer-sized result.
 */
using System;
namespace Ixtador.Framework.Native
{
	public delegate IntPtr HookProc(IntPtr hwnd, short msg, int parameterW, int parameterL);
}
