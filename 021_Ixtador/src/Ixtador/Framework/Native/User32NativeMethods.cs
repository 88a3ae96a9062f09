using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Native
{
    /// <summary>
    /// P/Invoke declarations of the Windows user interface functions the designer calls
    /// (user32.dll).
    /// </summary>
    [CLSCompliant(false)]
    public static class User32NativeMethods
    {
        private const string User32 = "user32.dll";

        /// <summary>
        /// Called by EnumChildWindows once a window; returning false stops the enumeration.
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport(User32)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport(User32)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport(User32)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    }
}
