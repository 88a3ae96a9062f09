using System;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// The all-shapes page's error reporter: passes a caught exception and the caller's values to
    /// the part's error reporter (the caller rethrows).
    /// </summary>
    internal static class ClassLogger_M
    {
        internal static void LogError(Exception exception, params object[] values)
        {
            A.ZWK.A(exception, values);
        }
    }
}
