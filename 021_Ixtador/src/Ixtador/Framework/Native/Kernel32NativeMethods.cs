using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Native
{
    /// <summary>
    /// P/Invoke declarations of the Windows kernel functions the designer calls (kernel32.dll).
    /// </summary>
    public static class Kernel32NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool Beep(uint dwFreq, uint dwDuration);
    }
}
