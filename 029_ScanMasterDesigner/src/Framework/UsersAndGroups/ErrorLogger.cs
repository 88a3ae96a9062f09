using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The name by which some user and group screens pass a caught exception and their values to
    /// the error reporter before rethrowing.
    /// </summary>
    internal static class ErrorLogger
    {
        internal static void LogSevereError(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
