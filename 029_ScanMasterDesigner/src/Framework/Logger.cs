using System;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// The name by which part of this assembly passes a caught exception and the caller's values
    /// to the error reporter before rethrowing.
    /// </summary>
    internal static class Logger
    {
        internal static void Log(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }

        internal static void LogAndRethrow(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
