using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace WelveVex.Extension.Internal
{
    /// <summary>
    /// Reports whether a debugger appears to be attached. Checks run from cheapest to costliest and
    /// the first positive one returns true.
    /// </summary>
    internal class DebuggerDetector
    {
        /// <summary>
        /// Sequential layout keeps the fields in declaration order for native marshalling. IntPtr
        /// fields take the pointer width of the running process.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class ProcessBasicInformation
        {
            internal IntPtr ExitStatus;

            internal IntPtr PebBaseAddress;

            internal IntPtr AffinityMask;

            internal IntPtr BasePriority;

            internal IntPtr UniqueProcessId;

            internal IntPtr InheritedFromUniqueProcessId;
        }

        /// <summary>
        /// These delegates are bound at run time through GetProcAddress instead of static imports.
        /// A name that is not exported yields a null delegate, which is why each one is
        /// null-checked before use.
        /// </summary>
        internal delegate int QueryProcessBasicInformation(IntPtr ProcessHandle, int ProcessInformationClass, ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);

        internal delegate int QueryProcessDebugPort(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

        internal delegate int DebuggerPresentCheck();

        internal delegate void OutputDebugStringHandler([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

        internal delegate int EnumWindowsCallback(IntPtr wnd, IntPtr lParam);

        internal delegate int EnumWindowsHandler(EnumWindowsCallback lpEnumFunc, IntPtr lParam);

        internal delegate int RemoteDebuggerPresentCheck(IntPtr hProcess, ref int pbDebuggerPresent);

        /// <summary>
        /// Matches the Windows PROCESS_QUERY_INFORMATION access right, 0x400.
        /// </summary>
        internal const uint ProcessQueryInformation = 1024u;

        internal const uint ProcessDuplicateHandle = 64u;

        internal const int NoError = 0;

        /// <summary>
        /// Static because the enumeration callback gets no state through lParam. It is reset before
        /// every enumeration.
        /// </summary>
        private static bool debuggerWindowFound;

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
        internal static extern void SetLastError(uint errorCode);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
        internal static extern int CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
        internal static extern IntPtr OpenProcess(uint desiredAccess, int inheritHandle, uint processId);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
        internal static extern uint GetCurrentProcessId();

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern QueryProcessBasicInformation GetQueryProcessBasicInformation(IntPtr module, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern QueryProcessDebugPort GetQueryProcessDebugPort(IntPtr module, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern DebuggerPresentCheck GetDebuggerPresentCheck(IntPtr module, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern OutputDebugStringHandler GetOutputDebugStringHandler(IntPtr module, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern EnumWindowsHandler GetEnumWindowsHandler(IntPtr module, string procName);

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
        internal static extern int GetClassName(IntPtr windowHandle, StringBuilder className, int maxCount);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern RemoteDebuggerPresentCheck GetRemoteDebuggerPresentCheck(IntPtr module, string procName);

        /// <summary>
        /// Returning 0 stops EnumWindows at the first match, and 1 lets it continue. Class names
        /// are compared case-insensitively.
        /// </summary>
        private static int FindDebuggerWindow(IntPtr windowHandle, IntPtr lParam)
        {
            string[] debuggerClassNames = new string[3] { "ollydbg", "Window", null };
            string className = GetWindowClassName(windowHandle);
            foreach (string debuggerClassName in debuggerClassNames)
            {
                if (string.Compare(className, debuggerClassName, ignoreCase: true) == 0)
                {
                    debuggerWindowFound = true;
                    return 0;
                }
            }
            return 1;
        }

        internal static string GetWindowClassName(IntPtr windowHandle)
        {
            // Class names longer than the 128-character buffer come back truncated.
            StringBuilder className = new StringBuilder(128);
            GetClassName(windowHandle, className, className.Capacity);
            return className.ToString();
        }

        internal static bool IsDebuggerAttached()
        {
            try
            {
                // The managed check costs nothing, so it runs before any native call.
                if (Debugger.IsAttached)
                {
                    return true;
                }
                IntPtr kernel32 = LoadLibrary("Kernel32.dll");
                DebuggerPresentCheck debuggerPresent = GetDebuggerPresentCheck(kernel32, "IsDebuggerPresent");
                if (debuggerPresent != null && debuggerPresent() != 0)
                {
                    return true;
                }
                uint processId = GetCurrentProcessId();
                // The handle is closed in the finally block, which also runs on the early return
                // inside the try.
                IntPtr processHandle = OpenProcess(ProcessQueryInformation, 0, processId);
                if (processHandle != IntPtr.Zero)
                {
                    try
                    {
                        RemoteDebuggerPresentCheck remoteDebuggerPresent = GetRemoteDebuggerPresentCheck(kernel32, "CheckRemoteDebuggerPresent");
                        if (remoteDebuggerPresent != null)
                        {
                            int isPresent = 0;
                            if (remoteDebuggerPresent(processHandle, ref isPresent) != 0 && isPresent != 0)
                            {
                                return true;
                            }
                        }
                    }
                    finally
                    {
                        CloseHandle(processHandle);
                    }
                }
                // Outside a debugger, CloseHandle on an invalid handle only returns a failure
                // code. Only an exception that reaches the catch counts as a hit.
                bool invalidHandleRaised = false;
                try
                {
                    CloseHandle(new IntPtr(-3));
                }
                catch
                {
                    invalidHandleRaised = true;
                }
                if (invalidHandleRaised)
                {
                    return true;
                }
                // Window enumeration has its own try, so a failure here falls through to false
                // like every other failure.
                try
                {
                    IntPtr user32 = LoadLibrary("user32.dll");
                    EnumWindowsHandler enumWindows = GetEnumWindowsHandler(user32, "EnumWindows");
                    if (enumWindows != null)
                    {
                        debuggerWindowFound = false;
                        enumWindows(new EnumWindowsCallback(FindDebuggerWindow), IntPtr.Zero);
                        if (debuggerWindowFound)
                        {
                            return true;
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            // Any exception anywhere in the checks ends up here, so an error is reported as no
            // debugger.
            return false;
        }
    }
}
