using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Passes a caught exception and the caller's values to the error reporter (the caller
    /// rethrows).
    /// </summary>
    internal static class ErrorLogger
    {
        internal static void LogSevereError(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
