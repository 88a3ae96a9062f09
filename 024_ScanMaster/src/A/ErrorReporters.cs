// Other short names by which this part's code passes a caught exception and the caller's
// arguments and locals to the error reporter, QPK (the caller rethrows).
using System;

namespace A
{
    internal static class Debug
    {
        internal static void DisplayFormattedException(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void LogException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class ApplicationLog
    {
        internal static void AddException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class EZJ
    {
        internal static void A(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void B(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void C(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void D(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void E(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void F(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void G(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class ErrorHandler
    {
        internal static void A(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void D(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class ErrorReport
    {
        internal static void A(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void B(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void C(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void D(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void E(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void F(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void H(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class ErrorReporter
    {
        internal static void A(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void B(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void C(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void D(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void E(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void F(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void H(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void Report(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void Report1(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void Report10(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void Report2(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void Report3(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void Report4(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void ReportAll(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void ReportWithArguments(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void ReportWithContext(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void ReportWithDetails(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void ReportWithLocals(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void ReportWithState(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class Exception2File
    {
        internal static void HandleException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class ExceptionReporter
    {
        internal static void Report(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class Monitor
    {
        internal static void LogError(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class LoggingUtil
    {
        internal static void LogErrorMessage(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void LogExceptionError(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class TraceCollector
    {
        internal static void Trace(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class XMK
    {
        internal static void A(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void B(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void C(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void D(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void E(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void F(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace A.PublicFunctions
{
    internal static class PublicFunctions
    {
        internal static void AddLogFile(Exception e, params object[] args) { QPK.Capture(e, args); }
    }
}

namespace Ixtador.Forms.Cad.Dialog
{
    using A;

    internal static class ExceptionHandlingManager
    {
        internal static void LogOrShowExceptionMessage(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMaster
{
    using A;

    internal static class ExceptionHandler
    {
        internal static void HandleException(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void TopExceptionHandler(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class ExceptionLogger
    {
        internal static void Log(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void LogException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static partial class Logger
    {
        internal static void Log(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void LogError(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class NemoUtils
    {
        internal static void LogException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class Program
    {
        internal static void HandleException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

    internal static class TraceLogger
    {
        internal static void LogException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMaster.CadForms.Actions
{
    using A;

    internal static class LogFile
    {
        internal static class Error
        {
            internal static void Output(Exception e, params object[] args) { QPK.Capture(e, args); }
        }
    }

}

namespace ScanMaster.Extender
{
    using A;

    internal static class ExceptionHelper
    {
        internal static void GenericCatchHandler(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMaster.Forms.Canvas.Action
{
    using A;

    internal static class OnMPSErrorLogger
    {
        internal static void LogException(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    using A;

    internal static class AvatInject
    {
        internal static void ObjectUnload(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMaster
{
    using A;

    internal static class IXTADOR
    {
        internal static class IxtadorTrace
        {
            internal static void LogException(Exception e, params object[] args) { QPK.Capture(e, args); }
        }
    }

}

namespace ScanMaster.View
{
    using A;

    internal static class DesignerExceptionPolicy
    {
        internal static void Handle(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMaster.ViewModel
{
    using A;

    internal static class ProgramData
    {
        internal static void LogUnhandledExceptionObject(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void LogUnhandledExceptionObjectValue(Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void LogUnhandledExceptionObjectValueTypeParameterCulture(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace ScanMasterDesigner.Framework
{
    using A;

    internal static class ExceptionUtil
    {
        internal static void ExceptionHandler(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace WelveVex.ScanDevice.Automation.Database
{
    using A;

    internal static class Log
    {
        internal static void Error(Exception e, params object[] args) { QPK.Capture(e, args); }
    }

}

namespace A
{
    /// <summary>
    /// The error reporter as extension methods of the caught exception.
    /// </summary>
    internal static class ExceptionReportExtensions
    {
        internal static void HandleException(this Exception e, params object[] args) { QPK.Capture(e, args); }
    }
}

namespace ScanMaster
{
    using System.Diagnostics;
    using A;

    /// <summary>
    /// The error reporter as extension methods of the caught exception.
    /// </summary>
    internal static class ExceptionReportExtensions
    {
        internal static void Log(this Exception e, params object[] args) { QPK.Capture(e, args); }

        internal static void AddDebugData(this Exception e, params object[] args) { QPK.Capture(e, args); }

        /// <summary>
        /// Keeps the values on the exception, as the other short names do, and gives the text the
        /// caller writes to the trace log.
        /// </summary>
        internal static string TraceMessage(this Exception e, params object[] args)
        {
            QPK.Capture(e, args);
            return e.ToString();
        }
    }

    internal static partial class Logger
    {
        private static readonly TraceLog instance = new TraceLog();

        /// <summary>
        /// The trace log the designer writes its caught exceptions to.
        /// </summary>
        internal static TraceLog Instance
        {
            get { return instance; }
        }

        internal sealed class TraceLog
        {
            internal void TraceEvent(TraceEventType eventType, string message)
            {
                Trace.WriteLine(message, eventType.ToString());
            }
        }
    }
}

namespace ScanMasterDesigner
{
    using A;

    /// <summary>
    /// The error reporter as an extension method of the caught exception.
    /// </summary>
    internal static class ExceptionReportExtensions
    {
        internal static void LogError(this Exception e, params object[] args) { QPK.Capture(e, args); }
    }
}
