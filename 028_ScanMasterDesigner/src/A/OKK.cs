/*
 * Catches unhandled exceptions from the AppDomain, Windows Forms and the WPF dispatcher, turns
 * each into a compressed XML report, and then either shows a dialog or posts the report to a web
 * service. Install loads the settings and hooks the three handlers, and all of them pass into
 * HandleUnhandledException. That method marks the exception in its Data dictionary so it is
 * reported once, raises ExceptionReporting and calls ProcessReport. RecordFrames and the
 * CaptureFrame overloads store stack frames and optional caller values on the exception's Data,
 * and BuildReport reads them back while writing a raw header followed by deflated XML.
 * TrySendReport Base64-encodes that report into a form post through PostForm. All state is static:
 * settings from the static constructor and LoadSettings, plus a per-assembly cache used when
 * naming types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using System.Xml;

namespace A
{
	internal partial class OKK
	{
		internal static string applicationName;
		internal static string companyName;
		internal static string applicationVersion;
		/// <summary>
		/// Maps a type name, as GetTypeName builds it, to the name GetTypeName returns instead; it
		/// is filled once in the static constructor and only read afterwards by the code here.
		/// </summary>
		private static Dictionary<string, string> typeAliases;
		internal static string applicationId;
		internal static string assemblyId;
		internal static string assemblyVersion;
		internal static string additionalInfo;
		internal static bool showContinueOption;
		internal static bool showSaveOption;
		/// <summary>
		/// Joined with a fixed suffix to form the full type name of the attribute that marks an
		/// assembly for token-based naming; LoadSettings sets it before the handlers are hooked.
		/// </summary>
		internal static string attributePrefix;
		public static bool ReportingEnabled;
		/// <summary>
		/// Only consulted when an exception may continue: it then decides whether
		/// HandleUnhandledException still sets the value that later triggers the exit.
		/// </summary>
		internal static bool exitAfterReport;
		/// <summary>
		/// Read by ProcessReport to choose between showing the dialog and sending the report
		/// directly.
		/// </summary>
		internal static bool showReportDialog;
		private static string configurationKey;
		/// <summary>
		/// Only the keys matter: WriteProperties skips any property whose getter name, as returned
		/// by GetMethodName, is a key here, and every value stored is null.
		/// </summary>
		internal static Dictionary<string, object> ignoredPropertyNames;
		/// <summary>
		/// Cache keyed by assembly full name and filled lazily by the attribute check that
		/// GetTypeName, GetMethodName and GetFieldName use, so that each assembly's attributes are
		/// scanned once.
		/// </summary>
		internal static Dictionary<string, bool> obfuscatedAssemblies;
		/// <summary>
		/// Base address that TrySendReport passes to PostForm; a null or empty value makes PostForm
		/// throw, and that shows up as a failed send.
		/// </summary>
		internal static string serviceUrl;

		/// <summary>
		/// Raised with the report arguments before any report is processed; the arguments are read
		/// back afterwards, so a handler can change whether ProcessReport runs and, for unhandled
		/// exceptions, whether the application exits.
		/// </summary>
		public static event AKKEventHandler ExceptionReporting;
		/// <summary>
		/// Raised with the HttpWebRequest and the exception before PostForm assigns the method and
		/// content type, so handlers can configure other request options, but any method or content
		/// type they set is overwritten.
		/// </summary>
		public static event CKKEventHandler RequestCreating;
		/// <summary>
		/// Raised after each send attempt, successful or not, with the outcome flag and any
		/// exception the attempt caught.
		/// </summary>
		public static event EKKEventHandler ReportSent;
		/// <summary>
		/// Raised with the system-info dictionary before it is written, so handlers can add, change
		/// or remove entries; the keys become XML attribute names.
		/// </summary>
		public static event GKKEventHandler SystemInfoCollecting;

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
		private static extern IntPtr GetCurrentProcess();

		/// <summary>
		/// Used by IsProcedureAvailable to look up an export by its ANSI name in a module handle; a
		/// zero result means the export was not found.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern IntPtr GetProcAddress(IntPtr module, [MarshalAs(UnmanagedType.LPStr)] string procedureName);

		/// <summary>
		/// Sets defaults that apply before Install runs; LoadSettings later overwrites most of
		/// these settings, while the ignored-name set, the assembly cache and the alias map are
		/// created only here.
		/// </summary>
		static OKK()
		{
			applicationId = string.Empty;
			assemblyId = string.Empty;
			assemblyVersion = string.Empty;
			additionalInfo = string.Empty;
			showContinueOption = PJK.A(17192) != 0;
			showSaveOption = PJK.A(17196) != 0;
			ReportingEnabled = PJK.A(17200) != 0;
			exitAfterReport = PJK.A(17204) != 0;
			showReportDialog = PJK.A(17208) != 0;
			configurationKey = OJK.A(33384);
			Dictionary<string, object> ignored = new Dictionary<string, object>();
			ignored.Add(OJK.A(33822), null);
			ignored.Add(OJK.A(33845), null);
			ignored.Add(OJK.A(33862), null);
			ignored.Add(OJK.A(33899), null);
			ignored.Add(OJK.A(33928), null);
			ignored.Add(OJK.A(33957), null);
			ignored.Add(OJK.A(33978), null);
			ignoredPropertyNames = ignored;
			obfuscatedAssemblies = new Dictionary<string, bool>();
			serviceUrl = OJK.A(34003);
			typeAliases = new Dictionary<string, string>();
			typeAliases[OJK.A(34072)] = OJK.A(34095);
			typeAliases[OJK.A(34104)] = OJK.A(34131);
			typeAliases[OJK.A(34144)] = OJK.A(34171);
			typeAliases[OJK.A(34184)] = OJK.A(34213);
			typeAliases[OJK.A(34222)] = OJK.A(34245);
			typeAliases[OJK.A(34254)] = OJK.A(34281);
			typeAliases[OJK.A(34292)] = OJK.A(34319);
			typeAliases[OJK.A(34332)] = OJK.A(34355);
			typeAliases[OJK.A(34364)] = OJK.A(34389);
			typeAliases[OJK.A(34400)] = OJK.A(34427);
			typeAliases[OJK.A(34440)] = OJK.A(34465);
			typeAliases[OJK.A(34472)] = OJK.A(34499);
			typeAliases[OJK.A(34508)] = OJK.A(34533);
			typeAliases[OJK.A(34542)] = OJK.A(34569);
		}

		public static string ApplicationName
		{
			get => applicationName;
			set => applicationName = value;
		}

		public static string CompanyName
		{
			get => companyName;
			set => companyName = value;
		}

		public static string ApplicationVersion
		{
			get => applicationVersion;
			set => applicationVersion = value;
		}

		/// <summary>
		/// Written on the report root and sent as the second form field by TrySendReport.
		/// </summary>
		public static string ApplicationId
		{
			get => applicationId;
			set => applicationId = value;
		}

		public static string AssemblyId
		{
			get => assemblyId;
			set => assemblyId = value;
		}

		/// <summary>
		/// Records stack frames first if the exception has none stored yet, so the saved report
		/// contains a stack trace. File mode, access and write offset come from PJK values. Any
		/// exception from opening the file, building the report or writing it is swallowed, and the
		/// failure-path flag is returned instead of an error.
		/// </summary>
		public static bool SaveReport(Exception exception, string path)
		{
			if (exception.Data[OJK.A(23003)] == null) RecordFrames(exception, null);
			try
			{
				using (FileStream stream = new FileStream(path, (FileMode)PJK.A(16140), (FileAccess)PJK.A(16144)))
				{
					byte[] report = BuildReport(exception);
					stream.Write(report, PJK.A(16148), report.Length);
					return PJK.A(16152) != 0;
				}
			}
			catch
			{
			}
			return PJK.A(16156) != 0;
		}

		/// <summary>
		/// Applies the same frame-recording precondition as SaveReport; the send itself, its event
		/// and its error handling are in TrySendReport.
		/// </summary>
		public static bool SendReport(Exception exception)
		{
			if (exception.Data[OJK.A(23003)] == null) RecordFrames(exception, null);
			return TrySendReport(exception);
		}

		/// <summary>
		/// Keeps name/value pairs in a dictionary stored under a fixed key in exception.Data,
		/// creating it on first use, and a repeated name replaces the earlier value.
		/// WriteCustomProperties later puts them into the report. Failures such as a null exception
		/// or a null name are swallowed.
		/// </summary>
		public static void AddCustomProperty(Exception exception, string name, string value)
		{
			try
			{
				Dictionary<string, string> properties = exception.Data[OJK.A(31883)] as Dictionary<string, string>;
				if (properties == null)
				{
					properties = new Dictionary<string, string>();
					exception.Data[OJK.A(31883)] = properties;
				}
				properties[name] = value;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Records frames for the exception held in the arguments, then shows the XJK dialog
		/// modally with the arguments assigned to it; the using block disposes the dialog once
		/// ShowDialog returns. Errors are swallowed so that a failing dialog does not raise a
		/// further unhandled exception from inside a handler.
		/// </summary>
		public static void ShowReportDialog(AKK args)
		{
			try
			{
				if (args.aw.Data[OJK.A(23003)] == null) RecordFrames(args.aw, null);
				using (XJK dialog = new XJK())
				{
					dialog.s = args;
					dialog.ShowDialog();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Produces the byte layout: a four-byte header from WriteHeader written raw, then UTF-8
		/// XML compressed by a DeflateStream. The header goes into the MemoryStream before the
		/// DeflateStream wraps it, which keeps it uncompressed at the front.
		/// </summary>
		public static byte[] BuildReport(Exception exception)
		{
			if (exception.Data[OJK.A(23003)] == null) RecordFrames(exception, null);
			MemoryStream memory = new MemoryStream();
			WriteHeader(memory);
			Stream output = new DeflateStream(memory, (CompressionMode)PJK.A(16160), PJK.A(16164) != 0);
			XmlWriter writer = new XmlTextWriter(output, new UTF8Encoding(PJK.A(16168) != 0));
			writer.WriteStartDocument();
			// The root and every child element are opened through ElementScope, so end tags are
			// still written when a section throws partway and its exception is caught.
			using (ElementScope.Begin(writer, OJK.A(21839)))
			{
				// The timestamp is written as UTC ticks in 100-nanosecond units, as decimal text.
				writer.WriteAttributeString(OJK.A(31910), DateTime.UtcNow.Ticks.ToString());
				writer.WriteAttributeString(OJK.A(31919), assemblyId);
				writer.WriteAttributeString(OJK.A(31934), assemblyVersion);
				writer.WriteAttributeString(OJK.A(31953), applicationId);
				writer.WriteAttributeString(OJK.A(31972), applicationVersion);
				// Sections are written in a fixed order: the exception chain, custom properties,
				// assemblies, processes and system info. The process list has its own guard, so a
				// failure there cannot abort the report.
				WriteException(OJK.A(21890), exception, writer);
				WriteCustomProperties(exception, writer);
				WriteAssemblies(writer);
				try
				{
					TryWriteProcesses(writer);
				}
				catch
				{
				}
				WriteSystemInfo(writer, exception);
			}
			// Closing the writer also closes the DeflateStream, which flushes the last compressed
			// block. ToArray still works on a closed MemoryStream, so Flush, Close and then
			// ToArray is the required order.
			writer.Flush();
			writer.Close();
			return memory.ToArray();
		}

		/// <summary>
		/// Loads settings, then subscribes the three handlers. A throw in LoadSettings leaves no
		/// handler installed, and a later throw leaves only the earlier ones.
		/// Dispatcher.CurrentDispatcher belongs to the calling thread and is created for it if
		/// absent, so the WPF hook covers only the thread that calls Install.
		/// </summary>
		[SecuritySafeCritical]
		public static void Install()
		{
			try
			{
				LoadSettings();
				AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
				System.Windows.Forms.Application.ThreadException += OnThreadException;
				Dispatcher.CurrentDispatcher.UnhandledException += OnDispatcherUnhandledException;
			}
			catch
			{
			}
		}

		/// <summary>
		/// On the WPF dispatcher path, a SecurityException goes to HandleSecurityException first
		/// and stops here when that returns true. Otherwise the report is made with a fixed
		/// continue flag from PJK.
		/// </summary>
		private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				Exception exception = e.Exception;
				if (exception is SecurityException && HandleSecurityException(exception as SecurityException)) return;
				try
				{
					// Tried before HandleUnhandledException can show the Windows Forms dialog; a
					// failure here does not stop the report.
					System.Windows.Forms.Application.EnableVisualStyles();
				}
				catch
				{
				}
				// Set before reporting from a PJK value; when it is true, WPF keeps the dispatcher
				// running after this handler returns.
				e.Handled = PJK.A(16172) != 0;
				HandleUnhandledException(exception, PJK.A(16176) != 0);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reports an exception on request and, unlike HandleUnhandledException, does not exit
		/// afterwards. Null is ignored. It uses the same Data marker key as
		/// HandleUnhandledException, so an exception already reported through either path is
		/// skipped, including one that later reaches an installed handler.
		/// </summary>
		public static void ReportException(Exception exception)
		{
			if (exception == null) return;
			if (exception.Data[OJK.A(31991)] != null) return;
			exception.Data[OJK.A(31991)] = PJK.A(16180) != 0;
			if (exception.Data[OJK.A(23003)] == null) RecordFrames(exception, null);
			// The security and thread-abort checks run only after the marker is set, so those
			// exceptions stay marked even when no report follows.
			if (exception is SecurityException && HandleSecurityException(exception as SecurityException)) return;
			if (exception is ThreadAbortException) return;
			try
			{
				// The arguments carry the exception, a continue flag from PJK, the two option
				// settings and the message; ExceptionReporting handlers may change them before
				// ProcessReport reads them.
				AKK args = new AKK();
				args.aw = exception;
				args.at = PJK.A(16184) != 0;
				args.D = showContinueOption;
				args.E = showSaveOption;
				args.az = exception.Message;
				if (ExceptionReporting != null) ExceptionReporting.Invoke(null, args);
				if (!args.C) ProcessReport(args);
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the report, Base64-encodes it and posts it with applicationId as a second field;
		/// BuildFormData pairs the names and values arrays by index. The sent flag changes only
		/// after PostForm returns without throwing. Any exception, including one from BuildReport
		/// or from parsing the response in PostForm, is caught and passed to ReportSent instead of
		/// propagating.
		/// </summary>
		private static bool TrySendReport(Exception exception)
		{
			Exception error = null;
			bool sent = PJK.A(16188) != 0;
			try
			{
				byte[] report = BuildReport(exception);
				string url = serviceUrl;
				string path = OJK.A(32012);
				string[] names = new string[PJK.A(16192)];
				names[PJK.A(16196)] = OJK.A(32037);
				names[PJK.A(16200)] = OJK.A(32046);
				string[] values = new string[PJK.A(16204)];
				values[PJK.A(16208)] = Convert.ToBase64String(report);
				values[PJK.A(16212)] = applicationId;
				PostForm(url, path, names, values, exception);
				sent = PJK.A(16216) != 0;
			}
			catch (Exception ex)
			{
				error = ex;
			}
			if (ReportSent != null)
			{
				EKK args = new EKK(sent, error);
				ReportSent.Invoke(null, args);
			}
			return sent;
		}

		private static void WriteHeader(MemoryStream stream)
		{
			// Two PJK values are ORed into the flag word, which BitConverter writes as four bytes
			// in the machine's byte order (little-endian on x86 and x64).
			ReportFlags flags = (ReportFlags)PJK.A(16220);
			flags = (ReportFlags)((int)flags | PJK.A(16224));
			byte[] bytes = BitConverter.GetBytes((uint)(int)flags);
			stream.Write(bytes, PJK.A(16228), bytes.Length);
		}

		/// <summary>
		/// Shared end point for the three installed handlers. A marker under a fixed Data key makes
		/// a second call for the same exception return at once, so an exception seen by more than
		/// one handler is reported once. The exit decision starts from a PJK default and is
		/// replaced after the handlers and ProcessReport run; if anything throws before that, the
		/// default stands.
		/// </summary>
		internal static void HandleUnhandledException(Exception exception, bool canContinue)
		{
			if (exception == null) return;
			if (exception.Data[OJK.A(31991)] != null) return;
			exception.Data[OJK.A(31991)] = PJK.A(16232) != 0;
			bool exit = PJK.A(16236) != 0;
			// A ThreadAbortException returns before the exit check, so it is neither reported nor
			// exits the application, yet it stays marked.
			if (exception is ThreadAbortException) return;
			try
			{
				AKK args = new AKK();
				args.aw = exception;
				args.at = canContinue;
				args.D = showContinueOption;
				args.E = showSaveOption;
				args.az = exception.Message;
				// When the exception cannot continue, the value that later decides the exit is set
				// unconditionally. Otherwise exitAfterReport decides whether it is set, and when
				// it is not set the value from the AKK constructor remains.
				if (!canContinue) args.B = PJK.A(16240) != 0;
				else if (exitAfterReport) args.B = PJK.A(16244) != 0;
				if (ExceptionReporting != null) ExceptionReporting.Invoke(null, args);
				if (!args.C) ProcessReport(args);
				// Reading the arguments back here lets an ExceptionReporting handler change the
				// exit decision.
				exit = (args.B ? 1 : 0) == PJK.A(16248);
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception)
			{
			}
			// Runs outside the try blocks, so the exit uses whatever value exit holds when
			// reporting finishes or fails.
			if (exit) ExitApplication();
		}

		/// <summary>
		/// Application.Current is null when no WPF application object exists; the resulting
		/// exception is caught, and the Windows Forms and Environment.Exit steps still run.
		/// </summary>
		private static void ExitApplication()
		{
			try
			{
				// Shuts down WPF, then Windows Forms, then forces the process to end; each step
				// has its own guard so one failing does not skip the next.
				try
				{
					System.Windows.Application.Current.Shutdown();
				}
				catch
				{
				}
				try
				{
					System.Windows.Forms.Application.Exit();
				}
				catch
				{
				}
				try
				{
					// Environment.Exit ends the process with a PJK exit code even if message loops
					// are still running.
					Environment.Exit(PJK.A(16252));
				}
				catch
				{
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Replaces the static defaults with the configured values. Install calls it before hooking
		/// the handlers, so a report made through ReportException before Install uses the static
		/// constructor's values.
		/// </summary>
		internal static void LoadSettings()
		{
			applicationId = OJK.A(32065);
			serviceUrl = OJK.A(32142);
			exitAfterReport = PJK.A(16256) != 0;
			assemblyId = OJK.A(21613);
			assemblyVersion = OJK.A(32225);
			companyName = OJK.A(32262);
			applicationName = OJK.A(4218);
			showReportDialog = PJK.A(16260) != 0;
			additionalInfo = OJK.A(32303);
			showContinueOption = PJK.A(16264) != 0;
			showSaveOption = PJK.A(16268) != 0;
			attributePrefix = OJK.A(32340);
			ReportingEnabled = PJK.A(16272) != 0;
		}

		/// <summary>
		/// Windows Forms thread exceptions get the same security check as the other handlers and
		/// are then reported with a fixed continue flag from PJK.
		/// </summary>
		internal static void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			try
			{
				Exception exception = e.Exception;
				if (exception is SecurityException && HandleSecurityException(exception as SecurityException)) return;
				HandleUnhandledException(exception, PJK.A(16276) != 0);
			}
			catch
			{
			}
		}

		/// <summary>
		/// An ExceptionObject that is not an Exception is not reported. The continue flag comes
		/// from comparing IsTerminating with a PJK value, which ties whether the report allows
		/// continuing to whether the runtime is already terminating.
		/// </summary>
		internal static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				if (e.ExceptionObject is SecurityException && HandleSecurityException(e.ExceptionObject as SecurityException)) return;
				if (e.ExceptionObject is Exception) HandleUnhandledException((Exception)e.ExceptionObject, (e.IsTerminating ? 1 : 0) == PJK.A(16280));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns a fixed PJK value for any exception; each handler stops before reporting
		/// whenever it is true.
		/// </summary>
		internal static bool HandleSecurityException(SecurityException exception) => PJK.A(16284) != 0;

		/// <summary>
		/// When showReportDialog is set, the dialog receives the arguments and nothing is sent
		/// here. Otherwise the report is sent directly with no user interaction, and the result of
		/// the send is discarded.
		/// </summary>
		internal static void ProcessReport(AKK args)
		{
			if (showReportDialog)
			{
				ShowReportDialog(args);
				return;
			}
			SendReport(args.A);
		}

		/// <summary>
		/// The CaptureFrame overloads record the calling frame for an exception together with zero
		/// to ten extra values. Each overload packs its arguments into an array and forwards it to
		/// CaptureFrameValues and then RecordFrames, which stores the array against the nearest
		/// stack frame outside OKK.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception) => CaptureFrameValues(exception, null);

		/// <summary>
		/// The array size and slot indexes come from PJK; WriteFrameValues later writes the slots
		/// in index order, naming each one after its slot index.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1)
		{
			object[] values = new object[PJK.A(16288)];
			values[PJK.A(16292)] = value1;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2)
		{
			object[] values = new object[PJK.A(16296)];
			values[PJK.A(16300)] = value1;
			values[PJK.A(16304)] = value2;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3)
		{
			object[] values = new object[PJK.A(16308)];
			values[PJK.A(16312)] = value1;
			values[PJK.A(16316)] = value2;
			values[PJK.A(16320)] = value3;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4)
		{
			object[] values = new object[PJK.A(16324)];
			values[PJK.A(16328)] = value1;
			values[PJK.A(16332)] = value2;
			values[PJK.A(16336)] = value3;
			values[PJK.A(16340)] = value4;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4, object value5)
		{
			object[] values = new object[PJK.A(16344)];
			values[PJK.A(16348)] = value1;
			values[PJK.A(16352)] = value2;
			values[PJK.A(16356)] = value3;
			values[PJK.A(16360)] = value4;
			values[PJK.A(16364)] = value5;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4, object value5, object value6)
		{
			object[] values = new object[PJK.A(16368)];
			values[PJK.A(16372)] = value1;
			values[PJK.A(16376)] = value2;
			values[PJK.A(16380)] = value3;
			values[PJK.A(16384)] = value4;
			values[PJK.A(16388)] = value5;
			values[PJK.A(16392)] = value6;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4, object value5, object value6, object value7)
		{
			object[] values = new object[PJK.A(16396)];
			values[PJK.A(16400)] = value1;
			values[PJK.A(16404)] = value2;
			values[PJK.A(16408)] = value3;
			values[PJK.A(16412)] = value4;
			values[PJK.A(16416)] = value5;
			values[PJK.A(16420)] = value6;
			values[PJK.A(16424)] = value7;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4, object value5, object value6, object value7, object value8)
		{
			object[] values = new object[PJK.A(16428)];
			values[PJK.A(16432)] = value1;
			values[PJK.A(16436)] = value2;
			values[PJK.A(16440)] = value3;
			values[PJK.A(16444)] = value4;
			values[PJK.A(16448)] = value5;
			values[PJK.A(16452)] = value6;
			values[PJK.A(16456)] = value7;
			values[PJK.A(16460)] = value8;
			CaptureFrameValues(exception, values);
		}

		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4, object value5, object value6, object value7, object value8, object value9)
		{
			object[] values = new object[PJK.A(16464)];
			values[PJK.A(16468)] = value1;
			values[PJK.A(16472)] = value2;
			values[PJK.A(16476)] = value3;
			values[PJK.A(16480)] = value4;
			values[PJK.A(16484)] = value5;
			values[PJK.A(16488)] = value6;
			values[PJK.A(16492)] = value7;
			values[PJK.A(16496)] = value8;
			values[PJK.A(16500)] = value9;
			CaptureFrameValues(exception, values);
		}

		/// <summary>
		/// Ten values is the largest overload; a caller with more values can build its own array
		/// and call CaptureFrameValues directly.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureFrame(Exception exception, object value1, object value2, object value3, object value4, object value5, object value6, object value7, object value8, object value9, object value10)
		{
			object[] values = new object[PJK.A(16504)];
			values[PJK.A(16508)] = value1;
			values[PJK.A(16512)] = value2;
			values[PJK.A(16516)] = value3;
			values[PJK.A(16520)] = value4;
			values[PJK.A(16524)] = value5;
			values[PJK.A(16528)] = value6;
			values[PJK.A(16532)] = value7;
			values[PJK.A(16536)] = value8;
			values[PJK.A(16540)] = value9;
			values[PJK.A(16544)] = value10;
			CaptureFrameValues(exception, values);
		}

		/// <summary>
		/// A null array is accepted; RecordFrames then stores null for the frame, and
		/// WriteFrameValues writes nothing for it.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureFrameValues(Exception exception, object[] values) => RecordFrames(exception, values);

		/// <summary>
		/// On the first call for an exception, builds a list of ZJK entries under a fixed Data key.
		/// The list holds the exception's own frames, then current-stack frames beyond the point
		/// where the current stack meets the last recorded frame. Later calls reuse the list and
		/// only mark the exception chain and store values. The filter drops frames from OKK, frames
		/// with no declaring type or base type, and static methods whose declaring type's base type
		/// has a fixed full name, unless the method name ends with a fixed suffix.
		/// </summary>
		[SecuritySafeCritical]
		internal static void RecordFrames(Exception exception, object[] frameValues)
		{
			Type ownType = typeof(OKK);
			// Captured before the list check because the value-storing step at the end also needs
			// it.
			StackTrace currentTrace = new StackTrace(PJK.A(16548) != 0);
			List<ZJK> frames = exception.Data[OJK.A(23003)] as List<ZJK>;
			if (frames == null)
			{
				frames = new List<ZJK>();
				exception.Data[OJK.A(23003)] = frames;
				StackTrace exceptionTrace = new StackTrace(exception, PJK.A(16552) != 0);
				// Walks the exception's own trace; frames kept here are added with the flag from
				// PJK.A(16560), and frames appended from the current stack get their own flag
				// value.
				for (int i = PJK.A(16556); i < exceptionTrace.FrameCount; i += PJK.A(16564))
				{
					StackFrame frame = exceptionTrace.GetFrame(i);
					MethodBase method = frame.GetMethod();
					if (!method.Name.EndsWith(OJK.A(32343)))
					{
						if (method.DeclaringType == null || method.DeclaringType.Equals(ownType)) continue;
						Type baseType = method.DeclaringType.BaseType;
						if (baseType == null || (method.IsStatic && baseType.FullName == OJK.A(32366))) continue;
					}
					frames.Add(new ZJK(frame, PJK.A(16560) != 0));
				}
				int index;
				// Scans the current stack for the frame whose method matches the last recorded
				// frame, compared by AreSameMethod. The count check keeps it from indexing an
				// empty list, and index is declared outside the loop so the next loop resumes from
				// that point.
				for (index = PJK.A(16568); index < currentTrace.FrameCount; index += PJK.A(16580))
				{
					StackFrame frame = currentTrace.GetFrame(index);
					MethodBase method = frame.GetMethod();
					if (!method.Name.EndsWith(OJK.A(32343)))
					{
						if (method.DeclaringType == null || method.DeclaringType.Equals(ownType)) continue;
						Type baseType = method.DeclaringType.BaseType;
						if (baseType == null || (method.IsStatic && baseType.FullName == OJK.A(32366))) continue;
					}
					if (frames.Count > PJK.A(16572) && StackFrameComparer.AreSameMethod(frame, frames[frames.Count - PJK.A(16576)].A)) break;
				}
				// Appends the current-stack frames after the meeting point, applying the same
				// filter but without the name-suffix exemption.
				for (index += PJK.A(16584); index < currentTrace.FrameCount; index += PJK.A(16592))
				{
					StackFrame frame = currentTrace.GetFrame(index);
					MethodBase method = frame.GetMethod();
					if (method.DeclaringType == null || method.DeclaringType.Equals(ownType)) continue;
					Type baseType = method.DeclaringType.BaseType;
					if (baseType == null) continue;
					if (method.IsStatic && baseType.FullName == OJK.A(32366)) continue;
					frames.Add(new ZJK(frame, PJK.A(16588) != 0));
				}
				// An inner exception that has no frame list yet gets its own list, built from its
				// trace and the same current stack.
				if (exception.InnerException != null && exception.InnerException.Data[OJK.A(23003)] == null) RecordFrames(exception.InnerException, null);
			}
			// Marks this exception and each inner exception under another fixed key on every call,
			// not only the first.
			exception.Data[OJK.A(32415)] = PJK.A(16596) != 0;
			for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
			{
				inner.Data[OJK.A(32415)] = PJK.A(16600) != 0;
			}
			// Values are keyed through StackFrameComparer, which matches frames by method rather
			// than by instance, so WriteFrameValues can find them using a frame from the recorded
			// list. A second capture from the same method replaces the first one.
			Dictionary<StackFrame, object[]> values = exception.Data[OJK.A(23038)] as Dictionary<StackFrame, object[]>;
			if (values == null)
			{
				values = new Dictionary<StackFrame, object[]>(new StackFrameComparer());
				exception.Data[OJK.A(23038)] = values;
			}
			// Stores the values for the nearest frame outside OKK and returns.
			for (int i = PJK.A(16604); i < currentTrace.FrameCount; i += PJK.A(16608))
			{
				StackFrame frame = currentTrace.GetFrame(i);
				MethodBase method = frame.GetMethod();
				if (method.DeclaringType != null && !method.DeclaringType.Equals(ownType))
				{
					values[frame] = frameValues;
					return;
				}
			}
		}

		/// <summary>
		/// Writes one element per exception and recurses into InnerException inside it, so the
		/// chain nests from outer to inner and the recursion stops at null. Type, message, source
		/// and help link come first, then reflected properties, Data entries and the recorded
		/// stack.
		/// </summary>
		internal static void WriteException(string elementName, Exception exception, XmlWriter writer)
		{
			if (exception == null) return;
			using (ElementScope.Begin(writer, elementName))
			{
				writer.WriteAttributeString(OJK.A(23079), GetTypeName(exception.GetType()));
				writer.WriteAttributeString(OJK.A(23088), exception.Message);
				writer.WriteAttributeString(OJK.A(32436), exception.Source);
				writer.WriteAttributeString(OJK.A(32449), exception.HelpLink);
				WriteProperties(writer, exception, exception.GetType(), (BindingFlags)PJK.A(16612));
				WriteExceptionData(writer, exception);
				WriteStackTrace(exception, writer);
				WriteException(OJK.A(23140), exception.InnerException, writer);
			}
		}

		/// <summary>
		/// Returns the fallback PJK flag when the module handle is zero or any step throws;
		/// otherwise it returns whether GetProcAddress finds the export.
		/// </summary>
		private static bool IsProcedureAvailable(string moduleName, string procedureName)
		{
			try
			{
				IntPtr module = A(moduleName);
				if (module == IntPtr.Zero) return PJK.A(16632) != 0;
				return GetProcAddress(module, procedureName) != IntPtr.Zero;
			}
			catch
			{
				return PJK.A(16636) != 0;
			}
		}

		/// <summary>
		/// Gathers environment details into a dictionary, lets SystemInfoCollecting handlers edit
		/// it, then writes each entry as an attribute of one element. Values that can fail, for
		/// example through missing permissions or the absence of a primary screen, are guarded one
		/// by one so that a failure drops only that entry. A failure in an unguarded value or
		/// during writing ends the whole section.
		/// </summary>
		internal static void WriteSystemInfo(XmlWriter writer, Exception exception)
		{
			try
			{
				Dictionary<string, string> info = new Dictionary<string, string>();
				OperatingSystem os = Environment.OSVersion;
				info[OJK.A(32520)] = os.Platform.ToString();
				info[OJK.A(32541)] = os.Version.ToString();
				info[OJK.A(32560)] = Environment.ProcessorCount.ToString();
				try
				{
					info[OJK.A(32587)] = Environment.CurrentDirectory;
				}
				catch
				{
				}
				try
				{
					info[OJK.A(22913)] = os.ServicePack.ToString();
				}
				catch
				{
				}
				try
				{
					info[OJK.A(32608)] = Environment.SystemDirectory;
				}
				catch
				{
				}
				try
				{
					info[OJK.A(23120)] = Environment.UserName;
				}
				catch
				{
				}
				try
				{
					info[OJK.A(32627)] = Environment.UserDomainName;
				}
				catch
				{
				}
				try
				{
					Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
					// Stored as the width, a fixed separator string and the height of the primary
					// screen.
					info[OJK.A(22748)] = bounds.Width.ToString() + OJK.A(32648) + bounds.Height.ToString();
				}
				catch
				{
				}
				info[OJK.A(32655)] = Environment.Version.ToString();
				// Chooses between two fixed strings by comparing the pointer size with a PJK
				// value, which reflects the bitness of the process.
				info[OJK.A(32676)] = IntPtr.Size != PJK.A(16640) ? OJK.A(32705) : OJK.A(32710);
				try
				{
					info[OJK.A(32717)] = sn() ? OJK.A(32710) : OJK.A(32705);
				}
				catch
				{
				}
				// Runs before writing, so entries added by handlers are included. Keys must be
				// valid XML attribute names; otherwise the write throws and the rest of the
				// element is lost.
				if (SystemInfoCollecting != null)
				{
					GKK args = new GKK(info, exception);
					SystemInfoCollecting.Invoke(null, args);
				}
				// The element is written only when the entry count exceeds a PJK threshold.
				if (info.Count > PJK.A(16644))
				{
					using (ElementScope.Begin(writer, OJK.A(32748)))
					{
						foreach (KeyValuePair<string, string> pair in info)
						{
							writer.WriteAttributeString(pair.Key, pair.Value);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lists the loaded assemblies sorted by full name, one element each with its full name and
		/// code base. The whole loop shares one guard, so an exception from any assembly ends the
		/// listing there, while ElementScope still closes the open element.
		/// </summary>
		internal static void WriteAssemblies(XmlWriter writer)
		{
			try
			{
				Assembly[] assemblies = GetLoadedAssemblies();
				if (assemblies != null && assemblies.Length > PJK.A(16648))
				{
					// AssemblyNameComparer returns a fixed result when a name cannot be read, so
					// the sort does not fail on such an assembly.
					Array.Sort(assemblies, new AssemblyNameComparer());
					for (int i = PJK.A(16652); i < assemblies.Length; i += PJK.A(16656))
					{
						Assembly assembly = assemblies[i];
						using (ElementScope.Begin(writer, OJK.A(22606)))
						{
							writer.WriteAttributeString(OJK.A(23120), assembly.FullName);
							writer.WriteAttributeString(OJK.A(32763), assembly.CodeBase);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds another guard around WriteProcesses so that its caller ignores any failure there.
		/// </summary>
		internal static void TryWriteProcesses(XmlWriter writer)
		{
			try
			{
				WriteProcesses(writer);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lists processes sorted by name under one element. Each attribute is read under its own
		/// guard, because details of another process, especially MainModule, can fail for access or
		/// bitness reasons. A failing attribute is left out and the rest of that process element is
		/// kept.
		/// </summary>
		internal static void WriteProcesses(XmlWriter writer)
		{
			try
			{
				Process[] processes = Process.GetProcesses();
				if (processes != null && processes.Length > PJK.A(16660))
				{
					Array.Sort(processes, new ProcessNameComparer());
					using (ElementScope.Begin(writer, OJK.A(32780)))
					{
						for (int i = PJK.A(16664); i < processes.Length; i += PJK.A(16668))
						{
							Process process = processes[i];
							using (ElementScope.Begin(writer, OJK.A(32799)))
							{
								try
								{
									writer.WriteAttributeString(OJK.A(23120), process.ProcessName);
								}
								catch
								{
								}
								try
								{
									writer.WriteAttributeString(OJK.A(32814), process.Id.ToString());
								}
								catch
								{
								}
								try
								{
									writer.WriteAttributeString(OJK.A(32819), process.MainModule.FileName);
								}
								catch
								{
								}
								try
								{
									writer.WriteAttributeString(OJK.A(32836), process.Threads.Count.ToString());
								}
								catch
								{
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Falls back to an array holding the executing assembly when the domain's assembly list
		/// cannot be read; the array size and slot come from PJK.
		/// </summary>
		internal static Assembly[] GetLoadedAssemblies()
		{
			try
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}
			catch
			{
				Assembly[] fallback = new Assembly[PJK.A(16672)];
				fallback[PJK.A(16676)] = Assembly.GetExecutingAssembly();
				return fallback;
			}
		}

		/// <summary>
		/// Writes one element per pair stored by AddCustomProperty, in the dictionary's enumeration
		/// order; nothing is written when no pairs were added.
		/// </summary>
		internal static void WriteCustomProperties(Exception exception, XmlWriter writer)
		{
			try
			{
				Dictionary<string, string> properties = exception.Data[OJK.A(31883)] as Dictionary<string, string>;
				if (properties != null)
				{
					foreach (KeyValuePair<string, string> property in properties)
					{
						using (ElementScope.Begin(writer, OJK.A(32851)))
						{
							writer.WriteAttributeString(OJK.A(23120), property.Key);
							writer.WriteAttributeString(OJK.A(23129), property.Value);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Recognises dynamic methods by the runtime type name of the MethodBase; WriteStackTrace
		/// skips such frames, and AreSameMethod compares them by name.
		/// </summary>
		internal static bool IsDynamicMethod(MethodBase method) => method.GetType().FullName == OJK.A(32872);

		/// <summary>
		/// The stack element is written even when no frame list is stored, and then stays empty.
		/// Frames of dynamic methods are skipped, and each kept entry passes its frame and flag on
		/// to WriteFrame.
		/// </summary>
		internal static void WriteStackTrace(Exception exception, XmlWriter writer)
		{
			try
			{
				using (ElementScope.Begin(writer, OJK.A(32977)))
				{
					List<ZJK> frames = exception.Data[OJK.A(23003)] as List<ZJK>;
					if (frames != null)
					{
						foreach (ZJK frame in frames)
						{
							if (!IsDynamicMethod(frame.A.GetMethod()))
							{
								WriteFrame(exception, writer, frame.A, frame.ao);
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Cuts the full name at the position of a PJK-given character, taking a Substring from a
		/// PJK start; when the index test fails, the full name is returned unchanged.
		/// </summary>
		internal static string GetAssemblyShortName(Assembly assembly)
		{
			string name = assembly.FullName;
			int index = name.IndexOf((char)PJK.A(16680));
			if (index >= PJK.A(16684)) name = name.Substring(PJK.A(16688), index);
			return name;
		}

		/// <summary>
		/// Writes one frame element holding the signature, assembly short name, declaring type, the
		/// file name between two fixed strings, the line and column, then any captured values.
		/// Without debug symbols GetFileName returns null, so only the two wrappers are written,
		/// and the line and column are written as zero.
		/// </summary>
		internal static void WriteFrame(Exception exception, XmlWriter writer, StackFrame frame, bool isOuterFrame)
		{
			try
			{
				using (ElementScope.Begin(writer, OJK.A(23203)))
				{
					MethodBase method = frame.GetMethod();
					writer.WriteAttributeString(OJK.A(23224), FormatMethodSignature(method));
					writer.WriteAttributeString(OJK.A(22606), GetAssemblyShortName(method.DeclaringType.Assembly));
					writer.WriteAttributeString(OJK.A(23079), FormatTypeName(method.DeclaringType));
					writer.WriteAttributeString(OJK.A(22544), OJK.A(32998) + frame.GetFileName() + OJK.A(33007));
					writer.WriteAttributeString(OJK.A(23243), frame.GetFileLineNumber().ToString());
					writer.WriteAttributeString(OJK.A(23252), frame.GetFileColumnNumber().ToString());
					WriteFrameValues(exception, writer, frame);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Looks up the values captured for this frame by method. A missing dictionary, a missing
		/// entry or a null array writes nothing. Each value is named by GetParameterName from its
		/// slot index, so the names are token-based and not real parameter names.
		/// </summary>
		internal static void WriteFrameValues(Exception exception, XmlWriter writer, StackFrame frame)
		{
			try
			{
				Dictionary<StackFrame, object[]> values = exception.Data[OJK.A(23038)] as Dictionary<StackFrame, object[]>;
				if (values == null) return;
				object[] frameValues;
				if (!values.TryGetValue(frame, out frameValues)) return;
				if (frameValues == null) return;
				for (int i = PJK.A(16692); i < frameValues.Length; i += PJK.A(16700))
				{
					WriteValue(writer, frameValues[i], null, GetParameterName(frame.GetMethod(), i), PJK.A(16696) != 0);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes one value element whose text depends on the kind of value: a fixed text for null,
		/// FormatPrimitive for primitives and pointer-sized integers, a prefix plus the item count
		/// for arrays, the string itself, or ToString for anything else. Only the last case can
		/// expand into fields, and only when expandMembers is also set.
		/// </summary>
		internal static void WriteValue(XmlWriter writer, object value, Type type, string name, bool expandMembers)
		{
			try
			{
				using (ElementScope.Begin(writer, OJK.A(33010)))
				{
					// A declared type is kept when one is passed in, so a field is labelled with
					// its declared type; otherwise the runtime type is used. A null value with no
					// type gets no type attribute.
					if (type == null && value != null) type = value.GetType();
					bool expand = PJK.A(16704) != 0;
					IList list = null;
					string text;
					if (value == null) text = OJK.A(23328);
					else if (type.IsPrimitive || value is IntPtr || value is UIntPtr) text = FormatPrimitive(value);
					else if (type.IsArray)
					{
						list = value as IList;
						text = OJK.A(33027) + list.Count.ToString();
					}
					else if (value is string) text = value as string;
					else
					{
						text = value.ToString();
						expand = PJK.A(16708) != 0;
					}
					string typeName = null;
					if (type != null) typeName = type.FullName;
					// The value attribute is left out when the text equals the type's full name,
					// which the default Object.ToString returns, so the type is not repeated.
					if (typeName != text) writer.WriteAttributeString(OJK.A(23129), text);
					if (type != null) writer.WriteAttributeString(OJK.A(23079), FormatTypeName(type));
					if (!string.IsNullOrEmpty(name)) writer.WriteAttributeString(OJK.A(23120), name);
					if (list != null) WriteListItems(writer, list, null);
					if (expand && expandMembers)
					{
						// Fields are written in two passes, each using its own BindingFlags set
						// from PJK.
						WriteFields(writer, value, type, (BindingFlags)PJK.A(16712));
						WriteFields(writer, value, type, (BindingFlags)PJK.A(16716));
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes at most a PJK-capped number of items, each named by its index between two fixed
		/// strings, and a failing item is skipped. When the list is longer than the cap, one more
		/// value reports how many items were left out: a list of N+3 items under a cap of N ends
		/// with an entry whose text and name are 3 followed by a fixed suffix.
		/// </summary>
		internal static void WriteListItems(XmlWriter writer, IList list, Type itemType)
		{
			try
			{
				int count = Math.Min(list.Count, PJK.A(16720));
				for (int i = PJK.A(16724); i < count; i += PJK.A(16732))
				{
					try
					{
						WriteValue(writer, list[i], null, OJK.A(23378) + i.ToString() + OJK.A(23384), PJK.A(16728) != 0);
					}
					catch
					{
					}
				}
				if (count < list.Count)
				{
					string remaining = (list.Count - count).ToString() + OJK.A(33040);
					WriteValue(writer, remaining, null, remaining, PJK.A(16736) != 0);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads each field through reflection and writes it with its declared type, naming it with
		/// GetFieldName; a field that throws on reading is skipped.
		/// </summary>
		internal static void WriteFields(XmlWriter writer, object target, Type type, BindingFlags flags)
		{
			try
			{
				FieldInfo[] fields = type.GetFields(flags);
				for (int i = PJK.A(16740); i < fields.Length; i += PJK.A(16748))
				{
					FieldInfo field = fields[i];
					try
					{
						WriteValue(writer, field.GetValue(target), field.FieldType, GetFieldName(field), PJK.A(16744) != 0);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reflects properties with the given flags and skips those without a public getter, since
		/// GetGetMethod returns only public ones. The name written is the getter's name from
		/// GetMethodName, so the ignore list must hold getter names. Indexed properties throw from
		/// GetValue with a null index, and the per-property guard skips them.
		/// </summary>
		internal static void WriteProperties(XmlWriter writer, object target, Type type, BindingFlags flags)
		{
			try
			{
				PropertyInfo[] properties = type.GetProperties(flags);
				for (int i = PJK.A(16752); i < properties.Length; i += PJK.A(16760))
				{
					PropertyInfo property = properties[i];
					try
					{
						MethodInfo getter = property.GetGetMethod();
						if (getter == null) continue;
						string name = GetMethodName(getter);
						if (ignoredPropertyNames.ContainsKey(name)) continue;
						WriteValue(writer, property.GetValue(target, null), property.PropertyType, name, PJK.A(16756) != 0);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes each Data entry except those with string keys that start with a fixed prefix;
		/// non-string keys are named by their ToString, and a failing entry is skipped.
		/// </summary>
		internal static void WriteExceptionData(XmlWriter writer, Exception exception)
		{
			try
			{
				foreach (DictionaryEntry entry in exception.Data)
				{
					try
					{
						string key = entry.Key as string;
						if (key != null && key.StartsWith(OJK.A(33051))) continue;
						WriteValue(writer, entry.Value, null, entry.Key.ToString(), PJK.A(16764) != 0);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Formats a bool as lower-case text and a float or double with plain ToString. A char is
		/// written as its code in the OJK format, preceded by the character itself when the code
		/// reaches a PJK threshold. Other integers become their decimal text, a separator, the same
		/// value in the OJK format and a closing character. Any failure returns an empty string.
		/// </summary>
		internal static string FormatPrimitive(object value)
		{
			try
			{
				if (value is bool) return ((bool)value).ToString().ToLower();
				if (value is float || value is double) return value.ToString();
				StringBuilder builder = new StringBuilder();
				if (value is char)
				{
					int code = (char)value;
					if (code >= PJK.A(16768))
					{
						builder.Append((char)PJK.A(16772));
						builder.Append((char)value);
						builder.Append(OJK.A(33058));
					}
					builder.Append(OJK.A(33063));
					builder.Append(code.ToString(OJK.A(22781)));
					builder.Append((char)PJK.A(16776));
					return builder.ToString();
				}
				builder.Append(value.ToString());
				builder.Append(OJK.A(33070));
				if (value is int) builder.Append(((int)value).ToString(OJK.A(22781)));
				if (value is long) builder.Append(((long)value).ToString(OJK.A(22781)));
				if (value is short) builder.Append(((short)value).ToString(OJK.A(22781)));
				if (value is uint) builder.Append(((uint)value).ToString(OJK.A(22781)));
				if (value is ulong) builder.Append(((ulong)value).ToString(OJK.A(22781)));
				if (value is ushort) builder.Append(((ushort)value).ToString(OJK.A(22781)));
				if (value is byte) builder.Append(((byte)value).ToString(OJK.A(22781)));
				if (value is sbyte) builder.Append(((sbyte)value).ToString(OJK.A(22781)));
				// Pointer-sized values are widened to 64 bits before formatting, so one format
				// works for either bitness.
				if (value is IntPtr) builder.Append(((IntPtr)value).ToInt64().ToString(OJK.A(22781)));
				if (value is UIntPtr) builder.Append(((UIntPtr)value).ToUInt64().ToString(OJK.A(22781)));
				builder.Append((char)PJK.A(16780));
				return builder.ToString();
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// For a generic method, the result comes from matching IsGenericMethodDefinition against a
		/// PJK value; a non-generic method gets a fixed PJK flag. FormatMethodSignature lists
		/// generic arguments only when this returns true.
		/// </summary>
		internal static bool IsConstructedGenericMethod(MethodBase method)
		{
			if (method.IsGenericMethod) return (method.IsGenericMethodDefinition ? 1 : 0) == PJK.A(16784);
			return PJK.A(16788) != 0;
		}

		/// <summary>
		/// Builds the return type (for MethodInfo only, so constructors have none), the name, the
		/// generic arguments between fixed strings when the method is a constructed generic, and
		/// then the parameters with each type and a token-based name. The index passed to
		/// GetParameterName is shifted by a PJK offset chosen by IsStatic.
		/// </summary>
		internal static string FormatMethodSignature(MethodBase method)
		{
			StringBuilder builder = new StringBuilder();
			MethodInfo info = method as MethodInfo;
			if (info != null)
			{
				builder.Append(FormatTypeName(info.ReturnType));
				builder.Append((char)PJK.A(16792));
			}
			builder.Append(GetMethodName(method));
			if (IsConstructedGenericMethod(method))
			{
				builder.Append(OJK.A(33079));
				Type[] arguments = method.GetGenericArguments();
				for (int i = PJK.A(16796); i < arguments.Length; i += PJK.A(16804))
				{
					if (i > PJK.A(16800)) builder.Append(OJK.A(23381));
					builder.Append(FormatTypeName(arguments[i]));
				}
				builder.Append(OJK.A(33082));
			}
			builder.Append(OJK.A(5905));
			ParameterInfo[] parameters = method.GetParameters();
			for (int i = PJK.A(16808); i < parameters.Length; i += PJK.A(16824))
			{
				if (i > PJK.A(16812)) builder.Append(OJK.A(23381));
				builder.Append(FormatTypeName(parameters[i].ParameterType));
				builder.Append(OJK.A(18783));
				builder.Append(GetParameterName(method, i + (method.IsStatic ? PJK.A(16820) : PJK.A(16816))));
			}
			builder.Append(OJK.A(22117));
			return builder.ToString();
		}

		internal static bool IsConstructedGenericType(Type type)
		{
			if (type.IsGenericType) return (type.IsGenericTypeDefinition ? 1 : 0) == PJK.A(16828);
			return PJK.A(16832) != 0;
		}

		/// <summary>
		/// Formats types recursively. Pointer, array and by-ref types format their element type and
		/// add a suffix. An array whose rank matches a PJK value gets a fixed suffix; other ranks
		/// get an opening character, one repeated character per loop step up to the rank, and a
		/// closing character. Constructed generics format their definition followed by their
		/// arguments in order, generic parameters use their bare name, and everything else goes to
		/// GetTypeName.
		/// </summary>
		internal static string FormatTypeName(Type type)
		{
			if (type.HasElementType)
			{
				if (type.IsPointer) return FormatTypeName(type.GetElementType()) + OJK.A(2585);
				if (type.IsArray)
				{
					int rank = type.GetArrayRank();
					if (rank == PJK.A(16836)) return FormatTypeName(type.GetElementType()) + OJK.A(33085);
					StringBuilder builder = new StringBuilder();
					builder.Append((char)PJK.A(16840));
					for (int i = PJK.A(16844); i < rank; i += PJK.A(16852)) builder.Append((char)PJK.A(16848));
					builder.Append((char)PJK.A(16856));
					return FormatTypeName(type.GetElementType()) + builder.ToString();
				}
				if (type.IsByRef) return FormatTypeName(type.GetElementType()) + OJK.A(33090);
			}
			if (IsConstructedGenericType(type))
			{
				StringBuilder builder = new StringBuilder();
				builder.Append(FormatTypeName(type.GetGenericTypeDefinition()));
				builder.Append(OJK.A(33079));
				Type[] arguments = type.GetGenericArguments();
				for (int i = PJK.A(16860); i < arguments.Length; i += PJK.A(16868))
				{
					if (i > PJK.A(16864)) builder.Append(OJK.A(23381));
					builder.Append(FormatTypeName(arguments[i]));
				}
				builder.Append(OJK.A(33082));
				return builder.ToString();
			}
			if (type.IsGenericParameter) return type.Name;
			return GetTypeName(type);
		}

		/// <summary>
		/// For an assembly marked by the attribute check, returns a placeholder made of fixed
		/// strings, the assembly short name and the type's metadata token instead of the name.
		/// Otherwise a nested type becomes its declaring type's full name, a separator and its own
		/// name. A type without a namespace uses its bare name, and any other type joins namespace
		/// and name. The result is replaced by its typeAliases entry when one exists.
		/// </summary>
		internal static string GetTypeName(Type type)
		{
			if (IsObfuscatedType(type))
			{
				object[] parts = new object[PJK.A(16872)];
				parts[PJK.A(16876)] = OJK.A(33093);
				parts[PJK.A(16880)] = GetAssemblyShortName(type.Assembly);
				parts[PJK.A(16884)] = OJK.A(18786);
				parts[PJK.A(16888)] = type.MetadataToken;
				parts[PJK.A(16892)] = OJK.A(33007);
				return string.Concat(parts);
			}
			string name;
			if (type.DeclaringType != null) name = type.DeclaringType.FullName + OJK.A(33104) + type.Name;
			else if (type.Namespace == null || type.Namespace.Length == 0) name = type.Name;
			else name = type.Namespace + OJK.A(23372) + type.Name;
			string alias;
			if (typeAliases.TryGetValue(name, out alias)) return alias;
			return name;
		}

		/// <summary>
		/// Uses the same placeholder scheme as GetTypeName, with its own prefix string and the
		/// method's metadata token; otherwise it returns the plain method name.
		/// </summary>
		internal static string GetMethodName(MethodBase method)
		{
			if (IsObfuscatedType(method.DeclaringType))
			{
				object[] parts = new object[PJK.A(16896)];
				parts[PJK.A(16900)] = OJK.A(33107);
				parts[PJK.A(16904)] = GetAssemblyShortName(method.DeclaringType.Assembly);
				parts[PJK.A(16908)] = OJK.A(18786);
				parts[PJK.A(16912)] = method.MetadataToken;
				parts[PJK.A(16916)] = OJK.A(33007);
				return string.Concat(parts);
			}
			return method.Name;
		}

		/// <summary>
		/// Field counterpart of GetMethodName, built from the field's metadata token.
		/// </summary>
		internal static string GetFieldName(FieldInfo field)
		{
			if (IsObfuscatedType(field.DeclaringType))
			{
				object[] parts = new object[PJK.A(16920)];
				parts[PJK.A(16924)] = OJK.A(33116);
				parts[PJK.A(16928)] = GetAssemblyShortName(field.DeclaringType.Assembly);
				parts[PJK.A(16932)] = OJK.A(18786);
				parts[PJK.A(16936)] = field.MetadataToken;
				parts[PJK.A(16940)] = OJK.A(33007);
				return string.Concat(parts);
			}
			return field.Name;
		}

		/// <summary>
		/// Builds a name from the assembly short name, the method's metadata token and the index
		/// without reading any parameter metadata, so captured values and signature parameters are
		/// identified only by position.
		/// </summary>
		internal static string GetParameterName(MethodBase method, int index)
		{
			object[] parts = new object[PJK.A(16944)];
			parts[PJK.A(16948)] = OJK.A(33125);
			parts[PJK.A(16952)] = GetAssemblyShortName(method.DeclaringType.Assembly);
			parts[PJK.A(16956)] = OJK.A(18786);
			parts[PJK.A(16960)] = method.MetadataToken;
			parts[PJK.A(16964)] = OJK.A(18786);
			parts[PJK.A(16968)] = index.ToString();
			parts[PJK.A(16972)] = OJK.A(33007);
			return string.Concat(parts);
		}

		/// <summary>
		/// Scans an assembly's attributes once for one whose type full name equals attributePrefix
		/// plus a fixed suffix, and caches the answer under the assembly's full name so later
		/// lookups skip the scan.
		/// </summary>
		internal static bool IsObfuscatedType(Type type)
		{
			string assemblyName = type.Assembly.FullName;
			bool obfuscated;
			if (!obfuscatedAssemblies.TryGetValue(assemblyName, out obfuscated))
			{
				object[] attributes = type.Assembly.GetCustomAttributes(PJK.A(16976) != 0);
				for (int i = PJK.A(16980); i < attributes.Length; i += PJK.A(16992))
				{
					object attribute = attributes[i];
					if (attribute.GetType().FullName == attributePrefix + OJK.A(33134))
					{
						obfuscatedAssemblies[assemblyName] = PJK.A(16984) != 0;
						return PJK.A(16988) != 0;
					}
				}
				obfuscatedAssemblies[assemblyName] = PJK.A(16996) != 0;
				return PJK.A(17000) != 0;
			}
			return obfuscated;
		}

		/// <summary>
		/// Inserts one separator between the base and the path when the base does not already end
		/// with it; a separator at the start of the path is kept as it is.
		/// </summary>
		internal static string CombineUrl(string baseUrl, string path)
		{
			string url = baseUrl;
			if (url.EndsWith(OJK.A(33104))) url += path;
			else url = url + OJK.A(33104) + path;
			return url;
		}

		/// <summary>
		/// Joins each name, a fixed joiner and the URL-encoded value, with a separator between
		/// pairs, and skips null or empty names. A null value adds nothing after the joiner. Values
		/// are paired with names by index, so values needs at least as many entries as names;
		/// otherwise the caught exception yields an empty string.
		/// </summary>
		internal static string BuildFormData(string[] names, string[] values)
		{
			string result = string.Empty;
			StringBuilder builder = new StringBuilder();
			try
			{
				for (int i = PJK.A(17004); i < names.Length; i += PJK.A(17012))
				{
					if (!string.IsNullOrEmpty(names[i]))
					{
						if (builder.Length > PJK.A(17008)) builder.Append(OJK.A(33090));
						builder.Append(names[i]);
						builder.Append(OJK.A(33179));
						builder.Append(UrlEncode(values[i]));
					}
				}
				result = builder.ToString();
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Null stays null; any other text is encoded from its UTF-8 bytes.
		/// </summary>
		internal static string UrlEncode(string text)
		{
			if (text == null) return null;
			return UrlEncode(text, Encoding.UTF8);
		}

		internal static string UrlEncode(string text, Encoding encoding)
		{
			if (text == null) return null;
			byte[] bytes = UrlEncodeToBytes(text, encoding);
			return Encoding.ASCII.GetString(bytes, PJK.A(17016), bytes.Length);
		}

		internal static byte[] UrlEncodeToBytes(string text, Encoding encoding)
		{
			if (text == null) return null;
			byte[] bytes = encoding.GetBytes(text);
			return UrlEncodeBytes(bytes, PJK.A(17020), bytes.Length, PJK.A(17024) != 0);
		}

		/// <summary>
		/// Works in two passes. The first counts bytes equal to a PJK character and bytes that
		/// IsSafeUrlChar rejects, and returns the input array itself when no copy is forced and
		/// both counts are zero. The second copies safe bytes, replaces a chosen character with one
		/// substitute byte, and writes every other byte as three bytes: a marker and two hex
		/// digits. The buffer size depends on both passes classifying bytes the same way.
		/// </summary>
		private static byte[] UrlEncodeBytes(byte[] bytes, int offset, int count, bool alwaysCopy)
		{
			int spaces = PJK.A(17028);
			int unsafeCount = PJK.A(17032);
			for (int i = PJK.A(17036); i < count; i += PJK.A(17052))
			{
				char c = (char)bytes[offset + i];
				if (c == PJK.A(17040)) spaces += PJK.A(17044);
				else if (!IsSafeUrlChar(c)) unsafeCount += PJK.A(17048);
			}
			if (!alwaysCopy && spaces == 0 && unsafeCount == 0) return bytes;
			byte[] result = new byte[count + unsafeCount * PJK.A(17056)];
			int position = PJK.A(17060);
			for (int i = PJK.A(17064); i < count; i += PJK.A(17112))
			{
				byte b = bytes[offset + i];
				char c = (char)b;
				if (IsSafeUrlChar(c))
				{
					result[position] = b;
					position += PJK.A(17068);
				}
				else if (c == PJK.A(17072))
				{
					result[position] = (byte)PJK.A(17080);
					position += PJK.A(17076);
				}
				else
				{
					result[position] = (byte)PJK.A(17088);
					position += PJK.A(17084);
					// The two parts of the byte are taken with the shift and masks from PJK and
					// turned into hex digits by ToHexChar.
					result[position] = (byte)ToHexChar(b >> PJK.A(17096) & PJK.A(17100));
					position += PJK.A(17092);
					result[position] = (byte)ToHexChar(b & PJK.A(17108));
					position += PJK.A(17104);
				}
			}
			return result;
		}

		/// <summary>
		/// Values up to a PJK bound are offset into one character range and larger values into
		/// another; UrlEncodeBytes passes in masked parts of a byte.
		/// </summary>
		internal static char ToHexChar(int value)
		{
			if (value <= PJK.A(17116)) return (char)(value + PJK.A(17120));
			return (char)(value - PJK.A(17124) + PJK.A(17128));
		}

		/// <summary>
		/// Accepts three character ranges and one extra character, then checks characters within
		/// eight places of a PJK base: offsets 0 to 3, 6 and 7 return one flag, and offsets 4 and 5
		/// return the other. A last single-character test follows.
		/// </summary>
		internal static bool IsSafeUrlChar(char c)
		{
			if ((c >= PJK.A(17132) && c <= PJK.A(17136)) || (c >= PJK.A(17140) && c <= PJK.A(17144)) || (c >= PJK.A(17148) && c <= PJK.A(17152))) return PJK.A(17156) != 0;
			if (c == PJK.A(17160)) return PJK.A(17172) != 0;
			switch (c - PJK.A(17164))
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 6:
				case 7:
					return PJK.A(17172) != 0;
				case 4:
				case 5:
					return PJK.A(17176) != 0;
			}
			if (c == PJK.A(17168)) return PJK.A(17172) != 0;
			return PJK.A(17176) != 0;
		}

		/// <summary>
		/// Throws InvalidOperationException when no base URL is set. The body is sent only when it
		/// is longer than a PJK threshold. A response longer than another threshold must parse as
		/// XML, and the text of its root element is returned; otherwise a generic exception is
		/// thrown, which TrySendReport catches.
		/// </summary>
		internal static string PostForm(string baseUrl, string path, string[] names, string[] values, Exception exception)
		{
			if (baseUrl == null || baseUrl.Length == 0) throw new InvalidOperationException(OJK.A(33182));
			string url = CombineUrl(baseUrl, path);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			if (RequestCreating != null)
			{
				CKK args = new CKK(request, exception);
				RequestCreating.Invoke(null, args);
			}
			request.Method = OJK.A(33275);
			request.ContentType = OJK.A(33284);
			string body = BuildFormData(names, values);
			byte[] data = Encoding.ASCII.GetBytes(body);
			request.ContentLength = data.Length;
			if (data.Length > PJK.A(17180))
			{
				Stream stream = request.GetRequestStream();
				stream.Write(data, PJK.A(17184), data.Length);
				stream.Close();
			}
			WebResponse response = request.GetResponse();
			StreamReader reader = new StreamReader(response.GetResponseStream());
			string result = reader.ReadToEnd();
			if (result.Length > PJK.A(17188))
			{
				try
				{
					XmlDocument document = new XmlDocument();
					// A null XmlResolver stops LoadXml from fetching external DTDs or entities
					// named in the response.
					document.XmlResolver = null;
					document.LoadXml(result);
					result = document.DocumentElement.InnerText;
				}
				catch
				{
					throw new Exception(OJK.A(33351));
				}
			}
			return result;
		}

		/// <summary>
		/// Compares frames by method identity rather than by instance: two dynamic methods match by
		/// name, two ordinary methods by metadata token and declaring type, and a mixed pair gets a
		/// fixed PJK result. The hash combines the token with the declaring type, so matching
		/// ordinary frames hash alike and a frame from the current stack finds values stored under
		/// an earlier frame of the same method.
		/// </summary>
		internal class StackFrameComparer : IEqualityComparer<ZJK>, IEqualityComparer<StackFrame>
		{
			bool IEqualityComparer<ZJK>.Equals(ZJK x, ZJK y) => AreSameFrame(x, y);

			int IEqualityComparer<ZJK>.GetHashCode(ZJK frame) => frame.A.GetMethod().MetadataToken ^ frame.A.GetMethod().DeclaringType.GetHashCode();

			bool IEqualityComparer<StackFrame>.Equals(StackFrame x, StackFrame y) => AreSameMethod(x, y);

			int IEqualityComparer<StackFrame>.GetHashCode(StackFrame frame) => frame.GetMethod().MetadataToken ^ frame.GetMethod().DeclaringType.GetHashCode();

			internal static bool AreSameFrame(ZJK x, ZJK y) => AreSameMethod(x.A, y.A);

			internal static bool AreSameMethod(StackFrame x, StackFrame y)
			{
				MethodBase first = x.GetMethod();
				MethodBase second = y.GetMethod();
				bool firstDynamic = IsDynamicMethod(first);
				bool secondDynamic = IsDynamicMethod(second);
				if (firstDynamic && secondDynamic) return first.Name == second.Name;
				if (!firstDynamic && !secondDynamic)
				{
					if (first.MetadataToken == second.MetadataToken) return first.DeclaringType.Equals(second.DeclaringType);
					return PJK.A(17212) != 0;
				}
				return PJK.A(17216) != 0;
			}
		}

		/// <summary>
		/// Orders assemblies by full name; when a name cannot be read, it returns a fixed PJK value
		/// instead of throwing, so Array.Sort keeps going.
		/// </summary>
		private class AssemblyNameComparer : IComparer<Assembly>
		{
			int IComparer<Assembly>.Compare(Assembly x, Assembly y)
			{
				try
				{
					return x.FullName.CompareTo(y.FullName);
				}
				catch
				{
					return PJK.A(17220);
				}
			}
		}

		/// <summary>
		/// Orders processes by name; ProcessName throws for a process that has exited, and the
		/// fixed PJK result lets the sort continue.
		/// </summary>
		private class ProcessNameComparer : IComparer<Process>
		{
			int IComparer<Process>.Compare(Process x, Process y)
			{
				try
				{
					return x.ProcessName.CompareTo(y.ProcessName);
				}
				catch
				{
					return PJK.A(17224);
				}
			}
		}

		/// <summary>
		/// Pairs WriteStartElement with WriteEndElement through using blocks, so each element is
		/// closed even when code inside it throws and the exception is caught further out. The
		/// constructor is private and Begin sets the writer before returning the scope.
		/// </summary>
		internal class ElementScope : IDisposable
		{
			private XmlWriter writer;

			private ElementScope()
			{
			}

			internal static IDisposable Begin(XmlWriter writer, string name)
			{
				ElementScope scope = new ElementScope();
				scope.Start(writer, name);
				return scope;
			}

			private void Start(XmlWriter writer, string name)
			{
				this.writer = writer;
				writer.WriteStartElement(name);
			}

			void IDisposable.Dispose() => writer.WriteEndElement();
		}

		/// <summary>
		/// Bit flags that WriteHeader combines; each member is a distinct power of two, so ORing
		/// them never mixes bits.
		/// </summary>
		private enum ReportFlags
		{
			None = 0,
			Compressed = 1,
			Encrypted = 2,
			Signed = 4,
			Reserved = 8
		}
	}
}
