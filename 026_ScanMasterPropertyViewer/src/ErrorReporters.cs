// Other short names by which this part's pages pass a caught exception and the caller's values
// to the error reporter ZWK (the caller rethrows).
using System;
using A;

namespace ScanMaster.PropertyViewer
{
    internal static class App
    {
        internal static void DefaultExceptionHandler(Exception e, params object[] args) { ZWK.A(e, args); }
    }
}

namespace ScanMaster.PropertyViewer
{
    using A;

    internal static class ErrorDataExtensions
    {
        internal static void AddErrorData(this Exception e, params object[] args) { ZWK.A(e, args); }
    }
}

namespace ScanMaster.PropertyViewer
{
    using A;

    internal static class Trap
    {
        internal static void trap(Exception e, params object[] args) { ZWK.A(e, args); }
    }
}

namespace ScanMaster.PropertyViewer.Logger
{
    using A;

    internal static class Logger
    {
        internal static void Log(Exception e, params object[] args) { ZWK.A(e, args); }
    }
}
