using System;
using System.Diagnostics;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Writes a failure, with the values the failing method worked on, to the error trace.
    /// </summary>
    internal static class ExceptionLogger
    {
        internal static void ErrorLog(Exception exception, string values = null)
        {
            Trace.TraceError(values == null ? exception.ToString() : exception + " (" + values + ")");
        }

        internal static void Log(Exception exception, params object[] values)
        {
            ErrorLog(exception, string.Join(", ", values));
        }
    }
}
