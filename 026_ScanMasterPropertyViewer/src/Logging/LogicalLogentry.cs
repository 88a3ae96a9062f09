using System;
using System.Diagnostics;
using System.Linq;

namespace ScanMasterDesigner.Framework.Logging
{
    /// <summary>
    /// Writes a failure and the values of the method it happened in to the debug trace.
    /// </summary>
    internal static class LogicalLogentry
    {
        internal static void DebugFailure(Exception exception, object[] values)
        {
            Trace.TraceError("{0} ({1})", exception, string.Join(", ", (values ?? new object[0]).Select(v => v == null ? "null" : v.ToString())));
        }
    }
}
