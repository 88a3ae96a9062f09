/*
 * Four event handler delegates for errors, exceptions, warnings and messages, each with its own
 * argument type.
 */
namespace A
{
    internal delegate void ErrorReportedEventHandler(object sender, CPK e);
    internal delegate void ExceptionReportedEventHandler(object sender, EPK e);
    internal delegate void WarningReportedEventHandler(object sender, GPK e);
    internal delegate void MessageReportedEventHandler(object sender, IPK e);
}
