using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups.ExceptionHandler
{
    /// <summary>
    /// The name by which Feature passes a caught exception and its values to the error reporter
    /// before rethrowing.
    /// </summary>
    internal class ExceptionHandler
    {
        internal void LogSystemException(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
