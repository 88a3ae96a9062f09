using System.Diagnostics;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// The part's log: its lines go to the trace listeners.
    /// </summary>
    internal static class Logger
    {
        internal static void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
