using System;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// The polar array page's error reporter: passes a caught exception and the caller's values to
    /// the part's error reporter (the caller rethrows).
    /// </summary>
    internal static class ExceptionHandler
    {
        internal static void Handle(Exception exception, params object[] values)
        {
            A.ZWK.A(exception, values);
        }
    }
}
