// The error reporter's named entries: each keeps the caller's values with the caught exception
// through OKK, as the reporter's short names do.
namespace ScanMasterDesigner.Framework
{
    using System;
    using A;

    internal static class ExceptionUtility
    {
        /// <summary>
        /// When set, a failure while starting is thrown on instead of reported.
        /// </summary>
        internal static bool RethrowExceptions;

        internal static void Log(Exception e, params object[] args)
        {
            OKK.A(e, args);
        }

        internal static void Log(IApplicationService applicationService, Exception e)
        {
            OKK.A(e, applicationService);
        }
    }
}

namespace ScanMasterDesigner
{
    using System;
    using A;

    internal static class ExceptionLogging
    {
        internal static void TraceExceptionAndSave(Exception e, params object[] args)
        {
            OKK.A(e, args);
        }
    }

    internal static class ExceptionData
    {
        internal static void AddInstanceData(Exception e, params object[] args)
        {
            OKK.A(e, args);
        }

        internal static void AddValues(Exception e, params object[] args)
        {
            OKK.A(e, args);
        }
    }

    internal static class ExceptionBox
    {
        internal static void Show(Exception e, params object[] args)
        {
            OKK.A(e, args);
        }
    }

    /// <summary>
    /// The error reporter as one shared logger: LogException keeps the caller's values with the
    /// caught exception through OKK.
    /// </summary>
    internal sealed class DebugLogger
    {
        private static readonly DebugLogger instance = new DebugLogger();

        internal static DebugLogger Instance()
        {
            return instance;
        }

        internal void LogException(Exception e, params object[] args)
        {
            OKK.A(e, args);
        }
    }

    internal static class ExceptionLogExtensions
    {
        internal static void Log(this Exception e, params object[] args)
        {
            OKK.A(e, args);
        }
    }
}
