using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups.ExceptionHandler
{
    /// <summary>
    /// Passes a caught exception and the caller's values to the error reporter (the caller,
    /// Feature, rethrows).
    /// </summary>
    internal class ExceptionHandler
    {
        internal void LogSystemException(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
