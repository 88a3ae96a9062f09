using System;
using System.Runtime.InteropServices;
using Ixtador.Framework.Native;

namespace Ixtador.Forms
{
	/// <summary>
	/// The Win32 calls of the canvas controls.
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, WindowMessage msg, int wParam, int lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr FindWindow(IntPtr className, string windowName);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetParent(IntPtr hWnd);
	}
}
