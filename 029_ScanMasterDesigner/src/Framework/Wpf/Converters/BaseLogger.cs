using System;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    /// <summary>
    /// The name by which the converters pass a caught exception and the caller's values to the
    /// error reporter.
    /// </summary>
    internal static class BaseLogger
    {
        internal static void HandleException(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
