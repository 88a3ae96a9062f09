/*
 * Event data for an error report: the exception, the message, hints for where to save the report,
 * per-report flags and two process-wide switches. The fields are internal so code in this assembly
 * can fill canContinue and exception, which have no public setters.
 */
using System;

namespace A
{
	internal class ErrorReportEventArgs : global::System.EventArgs
	{
		public bool CanContinue
		{
			get
			{
				return this.canContinue;
			}
		}

		public bool Continue
		{
			get
			{
				return this.continueRequested;
			}
			set
			{
				this.continueRequested = value;
			}
		}

		public bool ReportSent
		{
			get
			{
				return this.reportSent;
			}
			set
			{
				this.reportSent = value;
			}
		}

		public global::System.Exception Exception
		{
			get
			{
				return this.exception;
			}
		}

		/// <summary>
		/// Backed by a static field, so setting it through any instance changes the value every
		/// instance sees; its starting value comes from IDL.A.
		/// </summary>
		public bool IsReportingEnabled
		{
			get
			{
				return ErrorReportEventArgs.reportingEnabled;
			}
			set
			{
				ErrorReportEventArgs.reportingEnabled = value;
			}
		}

		public bool IsAutoSendEnabled
		{
			get
			{
				return ErrorReportEventArgs.autoSendEnabled;
			}
			set
			{
				ErrorReportEventArgs.autoSendEnabled = value;
			}
		}

		internal bool canContinue;

		internal bool continueRequested;

		internal bool reportSent;

		internal global::System.Exception exception;

		internal static bool reportingEnabled = (IDL.A(22796) != 0);

		internal static bool autoSendEnabled = (IDL.A(22800) != 0);

		public string Message;

		public string SaveDirectory;

		public string SaveFileName;
	}
}
