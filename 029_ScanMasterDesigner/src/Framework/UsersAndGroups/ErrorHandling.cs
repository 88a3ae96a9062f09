using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The name by which some feature areas pass a caught exception and their values to the
    /// error reporter before rethrowing.
    /// </summary>
    internal static class ErrorHandling
    {
        internal static void ExceptionHandler(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
