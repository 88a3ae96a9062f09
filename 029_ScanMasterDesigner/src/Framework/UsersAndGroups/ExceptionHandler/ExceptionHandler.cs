using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups.ExceptionHandler
{
    /// <summary>
    /// The name by which Feature passes a caught exception and its object to the error reporter
    /// before rethrowing.
    /// </summary>
    internal class ExceptionHandler
    {
        internal void LogSystemException(Exception exception, object source)
        {
            A.HEL.CaptureArguments(exception, source);
        }
    }
}
