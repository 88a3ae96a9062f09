using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Passes a caught exception and the caller's values to the error reporter (the caller
    /// rethrows).
    /// </summary>
    internal static class HandleExceptions
    {
        internal static void HandleError(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
