/*
 * Declares four internal delegate types, each taking a sender object and an argument object from
 * A, for events named after collected system information, reported exceptions, created requests
 * and sent reports.
 */
namespace ScanMasterDesigner.Framework;

internal delegate void SystemInfoCollectedEventHandler(object sender, A.SystemInfoCollectedEventArgs e);

internal delegate void ExceptionReportedEventHandler(object sender, A.ErrorReportEventArgs e);

internal delegate void RequestCreatedEventHandler(object sender, A.RequestCreatedEventArgs e);

internal delegate void ReportSentEventHandler(object sender, A.ReportSentEventArgs e);
