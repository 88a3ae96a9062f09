using System;
using System.Runtime.InteropServices;

namespace A
{
    /// <summary>
    /// The short names by which this part's code reaches the error reporter: each passes the
    /// caught exception and the caller's arguments on to CaptureArguments.
    /// </summary>
    internal partial class HEL
    {
        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto)]
        private static extern IntPtr A(string moduleName);

        /// <summary>
        /// Whether the operating system is 64-bit, for the report's system details.
        /// </summary>
        private static bool aga()
        {
            return Environment.Is64BitOperatingSystem;
        }

        internal static bool A(Exception e)
        {
            return SendReport(e);
        }

        internal static void A(Exception e, object a1)
        {
            CaptureArguments(e, a1);
        }

        internal static void A(Exception e, params object[] args)
        {
            CaptureArgumentArray(e, args);
        }

        internal static void B(Exception e, object a1, object a2, object a3)
        {
            CaptureArguments(e, a1, a2, a3);
        }

        internal static void C(Exception e)
        {
            CaptureArguments(e);
        }

        internal static void C(Exception e, object a1, object a2, object a3, object a4, object a5)
        {
            CaptureArguments(e, a1, a2, a3, a4, a5);
        }

        internal static void D(Exception e, object a1, object a2)
        {
            CaptureArguments(e, a1, a2);
        }

        internal static void D(Exception e, object a1, object a2, object a3, object a4, object a5, object a6, object a7)
        {
            CaptureArguments(e, a1, a2, a3, a4, a5, a6, a7);
        }

        internal static void E(Exception e, object a1, object a2, object a3, object a4)
        {
            CaptureArguments(e, a1, a2, a3, a4);
        }

        internal static void E(Exception e, object a1, object a2, object a3, object a4, object a5, object a6, object a7, object a8, object a9)
        {
            CaptureArguments(e, a1, a2, a3, a4, a5, a6, a7, a8, a9);
        }

        internal static void F(Exception e, object a1, object a2, object a3, object a4, object a5, object a6)
        {
            CaptureArguments(e, a1, a2, a3, a4, a5, a6);
        }

        internal static void G(Exception e, object a1, object a2, object a3, object a4, object a5, object a6, object a7, object a8)
        {
            CaptureArguments(e, a1, a2, a3, a4, a5, a6, a7, a8);
        }
    }
}
