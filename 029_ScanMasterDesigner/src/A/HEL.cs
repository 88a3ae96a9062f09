/*
 * Installs process-wide handlers for unhandled exceptions and turns each exception into a report
 * that is saved to a file, shown in a dialog or posted to a server. Capture starts with
 * CaptureStack, which stores the merged stack frames, call arguments and marker flags in the
 * exception's Data dictionary; BuildReport later reads those entries back. BuildReport writes a
 * small uncompressed header and then a deflated XML document covering the exception chain, custom
 * properties, loaded assemblies, processes and system facts. HandleException and ReportException
 * share the path through the ExceptionReported subscribers and ProcessReport, and HandleException
 * can end the application afterwards. Install must run first, because it calls Initialize, which
 * sets the key, server address and options these paths read.
 */
namespace A
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.IO.Compression;
	using System.Net;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Text;
	using System.Threading;
	using System.Windows.Threading;
	using System.Xml;
	using AEL = ScanMasterDesigner.Framework.SystemInfoCollectedEventHandler;
	using QDL = ErrorReportForm;
	using SDL = StackFrameInfo;
	using TDL = ErrorReportEventArgs;
	using UDL = ScanMasterDesigner.Framework.ExceptionReportedEventHandler;
	using WDL = ScanMasterDesigner.Framework.RequestCreatedEventHandler;
	using YDL = ScanMasterDesigner.Framework.ReportSentEventHandler;

	internal partial class HEL
	{
		internal static string reportTitle;

		internal static string reportCaption;

		internal static string reportNote;

		/// <summary>
		/// Maps a computed type name to a replacement display name. GetTypeName looks names up
		/// here, and the static constructor fills it.
		/// </summary>
		private static Dictionary<string, string> typeAliases;

		/// <summary>
		/// Backing delegates for the four public events. Each is raised with a null sender and is
		/// skipped when it has no subscribers.
		/// </summary>
		private static UDL exceptionReported;

		private static WDL requestCreated;

		private static YDL reportSent;

		private static AEL systemInfoCollected;

		internal static string reportKey;

		internal static string productName;

		internal static string productVersion;

		internal static string contactInfo;

		/// <summary>
		/// Copied into every ErrorReportEventArgs as IsReportingEnabled; secondDialogOption goes to
		/// IsAutoSendEnabled in the same way.
		/// </summary>
		internal static bool firstDialogOption;

		internal static bool secondDialogOption;

		internal static string attributeNamespace;

		public static bool reportingFlag;

		/// <summary>
		/// Read by HandleException only when continuing is allowed, where it forces a value onto
		/// tdl.Continue.
		/// </summary>
		internal static bool forceExitFlag;

		/// <summary>
		/// ProcessReport checks this to choose between showing the dialog and sending the report
		/// straight away.
		/// </summary>
		internal static bool showReportDialog;

		private static string reservedText;

		/// <summary>
		/// Used as a set of getter names that WriteProperties leaves out; only the keys matter, and
		/// every value is null.
		/// </summary>
		internal static Dictionary<string, object> skippedPropertyNames;

		internal static Dictionary<string, bool> obfuscatedAssemblies;

		internal static string serverUrl;

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
		private static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern IntPtr GetProcAddress(IntPtr module, [MarshalAs(UnmanagedType.LPStr)] string procedureName);

		/// <summary>
		/// Gives every option a starting value so nothing reads null before Initialize runs.
		/// Initialize later overwrites most of these, although typeAliases and skippedPropertyNames
		/// are set only here.
		/// </summary>
		static HEL()
		{
			reportKey = string.Empty;
			productName = string.Empty;
			productVersion = string.Empty;
			contactInfo = string.Empty;
			firstDialogOption = (IDL.A(23856) != 0);
			secondDialogOption = (IDL.A(23860) != 0);
			reportingFlag = (IDL.A(23864) != 0);
			forceExitFlag = (IDL.A(23868) != 0);
			showReportDialog = (IDL.A(23872) != 0);
			reservedText = HDL.A(68822);
			skippedPropertyNames = new Dictionary<string, object>
			{
				{
					HDL.A(69260),
					null
				},
				{
					HDL.A(69283),
					null
				},
				{
					HDL.A(69300),
					null
				},
				{
					HDL.A(69337),
					null
				},
				{
					HDL.A(69366),
					null
				},
				{
					HDL.A(69395),
					null
				},
				{
					HDL.A(69416),
					null
				}
			};
			obfuscatedAssemblies = new Dictionary<string, bool>();
			serverUrl = HDL.A(69441);
			// Each assignment adds one lookup name and its display replacement, used when
			// GetTypeName finishes building a name.
			typeAliases = new Dictionary<string, string>();
			typeAliases[HDL.A(69510)] = (HDL.A(69533));
			typeAliases[HDL.A(69542)] = (HDL.A(69569));
			typeAliases[HDL.A(69582)] = (HDL.A(51967));
			typeAliases[HDL.A(69609)] = (HDL.A(69638));
			typeAliases[HDL.A(69647)] = (HDL.A(69670));
			typeAliases[HDL.A(69679)] = (HDL.A(69706));
			typeAliases[HDL.A(69717)] = (HDL.A(69744));
			typeAliases[HDL.A(69757)] = (HDL.A(69780));
			typeAliases[HDL.A(69789)] = (HDL.A(69814));
			typeAliases[HDL.A(69825)] = (HDL.A(69852));
			typeAliases[HDL.A(69865)] = (HDL.A(69890));
			typeAliases[HDL.A(69897)] = (HDL.A(69924));
			typeAliases[HDL.A(69933)] = (HDL.A(69958));
			typeAliases[HDL.A(69967)] = (HDL.A(69994));
		}

		public static string Title
		{
			get
			{
				return HEL.reportTitle;
			}
			set
			{
				HEL.reportTitle = value;
			}
		}

		public static string Caption
		{
			get
			{
				return HEL.reportCaption;
			}
			set
			{
				HEL.reportCaption = value;
			}
		}

		/// <summary>
		/// Written as an attribute of the report's root element by BuildReport.
		/// </summary>
		public static string Note
		{
			get
			{
				return HEL.reportNote;
			}
			set
			{
				HEL.reportNote = value;
			}
		}

		/// <summary>
		/// Subscribers get each ErrorReportEventArgs before the default processing. Setting
		/// ReportSent on it stops ProcessReport from running. The add and remove accessors are
		/// synchronized, which for a static member locks on the type object.
		/// </summary>
		public static event UDL ExceptionReported
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				HEL.exceptionReported += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				HEL.exceptionReported -= value;
			}
		}

		/// <summary>
		/// Raised from PostForm after the HttpWebRequest is created but before Method and
		/// ContentType are set, so those two values replace anything a subscriber assigns to them.
		/// </summary>
		public static event WDL RequestCreated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				HEL.requestCreated += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				HEL.requestCreated -= value;
			}
		}

		public static event YDL ReportSent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				HEL.reportSent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				HEL.reportSent -= value;
			}
		}

		/// <summary>
		/// Subscribers receive the collected system-info dictionary and may add or remove entries
		/// before they are written as XML attributes. Keys therefore have to be valid attribute
		/// names.
		/// </summary>
		public static event AEL SystemInfoCollected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				HEL.systemInfoCollected += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				HEL.systemInfoCollected -= value;
			}
		}

		/// <summary>
		/// Writes the full BuildReport output to path with a file mode and access taken from
		/// constants. It returns one flag on success and another when anything fails, including
		/// opening the file, because the bare catch swallows every error.
		/// </summary>
		public static bool SaveReport(Exception exception, string path)
		{
			// Captures the stack here if nothing has done so yet, so that reports for exceptions
			// never passed through the handlers still contain frames.
			if (exception.Data[HDL.A(66926)] == null)
			{
				HEL.CaptureStack(exception, null);
			}
			try
			{
				using (FileStream fileStream = new FileStream(path, (FileMode)IDL.A(22804), (FileAccess)IDL.A(22808)))
				{
					byte[] array = HEL.BuildReport(exception);
					fileStream.Write(array, IDL.A(22812), array.Length);
					return (IDL.A(22816) != 0);
				}
			}
			catch
			{
			}
			return (IDL.A(22820) != 0);
		}

		/// <summary>
		/// Captures the stack if needed and then uploads synchronously. The result is whatever
		/// UploadReport reports.
		/// </summary>
		public static bool SendReport(Exception exception)
		{
			if (exception.Data[HDL.A(66926)] == null)
			{
				HEL.CaptureStack(exception, null);
			}
			return HEL.UploadReport(exception);
		}

		/// <summary>
		/// Stores name and value in a per-exception dictionary kept in Data, creating the
		/// dictionary on first use. A repeated name overwrites the earlier value.
		/// WriteCustomProperties emits the entries, and any failure, such as a null exception, is
		/// ignored.
		/// </summary>
		public static void AddCustomProperty(Exception exception, string name, string value)
		{
			try
			{
				Dictionary<string, string> dictionary = exception.Data[HDL.A(66961)] as Dictionary<string, string>;
				if (dictionary == null)
				{
					dictionary = new Dictionary<string, string>();
					exception.Data[HDL.A(66961)] = dictionary;
				}
				dictionary[name] = value;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Opens the modal report form for report after making sure frames are captured. The form
		/// is disposed by the using block and every error is swallowed.
		/// </summary>
		public static void ShowReportDialog(TDL report)
		{
			try
			{
				if (report.Exception.Data[HDL.A(66926)] == null)
				{
					HEL.CaptureStack(report.Exception, null);
				}
				using (QDL dialog = new QDL())
				{
					dialog.ReportArgs = report;
					dialog.ShowDialog();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Produces the report bytes: the header from WriteHeader followed by the compressed XML.
		/// The header is written to memoryStream before the DeflateStream wraps it, so it stays
		/// uncompressed at the front.
		/// </summary>
		public static byte[] BuildReport(Exception exception)
		{
			if (exception.Data[HDL.A(66926)] == null)
			{
				HEL.CaptureStack(exception, null);
			}
			MemoryStream memoryStream = new MemoryStream();
			HEL.WriteHeader(memoryStream);
			// The boolean argument is DeflateStream's leaveOpen flag. MemoryStream.ToArray still
			// works after the stream has been closed, so the final read is valid either way.
			Stream stream = new DeflateStream(memoryStream, (CompressionMode)IDL.A(22824), (IDL.A(22828) != 0));
			XmlWriter xmlWriter = new XmlTextWriter(stream, new UTF8Encoding((IDL.A(22832) != 0)));
			xmlWriter.WriteStartDocument();
			// ElementScope closes the root element when the using block ends, even if a nested
			// write throws.
			using (HEL.ElementScope.Open(xmlWriter, HDL.A(66988)))
			{
				// The timestamp is the UTC tick count written as a decimal string.
				xmlWriter.WriteAttributeString(HDL.A(67001), DateTime.UtcNow.Ticks.ToString());
				xmlWriter.WriteAttributeString(HDL.A(67010), HEL.productName);
				xmlWriter.WriteAttributeString(HDL.A(67025), HEL.productVersion);
				xmlWriter.WriteAttributeString(HDL.A(67044), HEL.reportKey);
				xmlWriter.WriteAttributeString(HDL.A(67063), HEL.reportNote);
				HEL.WriteException(HDL.A(67082), exception, xmlWriter);
				HEL.WriteCustomProperties(exception, xmlWriter);
				HEL.WriteAssemblies(xmlWriter);
				// Process listing is wrapped twice, here and inside TryWriteProcesses, so a
				// failure there cannot stop the system-info section from being written.
				try
				{
					HEL.TryWriteProcesses(xmlWriter);
				}
				catch
				{
				}
				HEL.WriteSystemInfo(xmlWriter, exception);
			}
			// Closing the writer also closes the DeflateStream, which writes its last compressed
			// block. Without this the returned bytes would be truncated.
			xmlWriter.Flush();
			xmlWriter.Close();
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Sets options through Initialize and then hooks the AppDomain, WinForms and WPF
		/// dispatcher handlers, in that order. All of it runs in one try block, so a failure on one
		/// hook leaves the later hooks unattached.
		/// </summary>
		[SecuritySafeCritical]
		public static void Install()
		{
			try
			{
				HEL.Initialize();
				AppDomain.CurrentDomain.UnhandledException += HEL.OnUnhandledException;
				System.Windows.Forms.Application.ThreadException += HEL.OnThreadException;
				// Dispatcher.CurrentDispatcher belongs to the calling thread, so only the
				// dispatcher of the thread that calls Install is hooked.
				Dispatcher.CurrentDispatcher.UnhandledException += HEL.OnDispatcherUnhandledException;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Handles WPF dispatcher exceptions. SecurityExceptions that IsSecurityExceptionHandled
		/// accepts are ignored, e.Handled is set from a constant, and the rest goes to
		/// HandleException.
		/// </summary>
		private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				Exception exception = e.Exception;
				if (!(exception is SecurityException) || !HEL.IsSecurityExceptionHandled(exception as SecurityException))
				{
					try
					{
						System.Windows.Forms.Application.EnableVisualStyles();
					}
					catch
					{
					}
					// e.Handled is set before reporting, so a reporting failure, which is
					// swallowed, does not change what the dispatcher is told.
					e.Handled = (IDL.A(22836) != 0);
					HEL.HandleException(exception, (IDL.A(22840) != 0));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reports an exception caught by the application itself. Unlike HandleException it never
		/// calls ExitApplication, and canContinue comes from a constant instead of a caller
		/// argument.
		/// </summary>
		public static void ReportException(Exception exception)
		{
			if (exception == null)
			{
				return;
			}
			// This Data marker is shared with HandleException. The same exception is reported at
			// most once, however many paths deliver it.
			if (exception.Data[HDL.A(67101)] != null)
			{
				return;
			}
			exception.Data[HDL.A(67101)] = (IDL.A(22844) != 0);
			if (exception.Data[HDL.A(66926)] == null)
			{
				HEL.CaptureStack(exception, null);
			}
			if (exception is SecurityException)
			{
				if (HEL.IsSecurityExceptionHandled(exception as SecurityException))
				{
					return;
				}
			}
			// ThreadAbortException is skipped entirely, and both catch clauses below keep a
			// failing subscriber or dialog from throwing back into the caller.
			if (!(exception is ThreadAbortException))
			{
				try
				{
					TDL tdl = new TDL();
					tdl.exception = exception;
					tdl.canContinue = (IDL.A(22848) != 0);
					tdl.IsReportingEnabled = HEL.firstDialogOption;
					tdl.IsAutoSendEnabled = HEL.secondDialogOption;
					tdl.Message = exception.Message;
					if (HEL.exceptionReported != null)
					{
						HEL.exceptionReported(null, tdl);
					}
					if (!tdl.ReportSent)
					{
						HEL.ProcessReport(tdl);
					}
				}
				catch (ThreadAbortException)
				{
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Builds the report and posts it together with reportKey as two form fields. Any exception
		/// from building or posting is kept and passed to ReportSent subscribers instead of being
		/// thrown. The returned flag changes from its initial value only when PostForm returns
		/// normally.
		/// </summary>
		private static bool UploadReport(Exception exception)
		{
			Exception error = null;
			bool flag = IDL.A(22852) != 0;
			try
			{
				byte[] array = HEL.BuildReport(exception);
				string url = HEL.serverUrl;
				string page = HDL.A(67122);
				string[] fieldNames = new string[IDL.A(22856)];
				fieldNames[IDL.A(22860)] = HDL.A(67147);
				fieldNames[IDL.A(22864)] = HDL.A(67156);
				string[] fieldValues = new string[IDL.A(22868)];
				// The compressed report bytes are Base64 encoded, so they travel as ASCII text in
				// the form body.
				fieldValues[IDL.A(22872)] = Convert.ToBase64String(array);
				fieldValues[IDL.A(22876)] = HEL.reportKey;
				HEL.PostForm(url, page, fieldNames, fieldValues, exception);
				flag = (IDL.A(22880) != 0);
			}
			catch (Exception ex)
			{
				error = ex;
			}
			if (HEL.reportSent != null)
			{
				ReportSentEventArgs args = new ReportSentEventArgs(flag, error);
				HEL.reportSent(null, args);
			}
			return flag;
		}

		/// <summary>
		/// Combines two ReportFlags values by OR and writes the result as four bytes through
		/// BitConverter, which uses the machine's byte order.
		/// </summary>
		private static void WriteHeader(MemoryStream stream)
		{
			HEL.ReportFlags flags = (HEL.ReportFlags)IDL.A(22884);
			flags = (HEL.ReportFlags)((int)flags | IDL.A(22888));
			byte[] array = BitConverter.GetBytes((uint)((int)flags));
			stream.Write(array, IDL.A(22892), array.Length);
		}

		/// <summary>
		/// Common path for the global handlers. The Data marker stops double handling when the same
		/// exception reaches more than one hook. canContinue false forces Continue, and forceExitFlag also
		/// forces Continue when continuing is allowed. The exit decision is read from tdl.Continue after
		/// subscribers and the dialog have had a chance to change it.
		/// </summary>
		internal static void HandleException(Exception exception, bool canContinue)
		{
			if (exception == null)
			{
				return;
			}
			if (exception.Data[HDL.A(67101)] != null)
			{
				return;
			}
			exception.Data[HDL.A(67101)] = (IDL.A(22896) != 0);
			bool flag = IDL.A(22900) != 0;
			if (!(exception is ThreadAbortException))
			{
				try
				{
					TDL tdl = new TDL();
					tdl.exception = exception;
					tdl.canContinue = canContinue;
					tdl.IsReportingEnabled = HEL.firstDialogOption;
					tdl.IsAutoSendEnabled = HEL.secondDialogOption;
					tdl.Message = exception.Message;
					if (!canContinue)
					{
						tdl.Continue = (IDL.A(22904) != 0);
					}
					else if (HEL.forceExitFlag)
					{
						tdl.Continue = (IDL.A(22908) != 0);
					}
					if (HEL.exceptionReported != null)
					{
						HEL.exceptionReported(null, tdl);
					}
					if (!tdl.ReportSent)
					{
						HEL.ProcessReport(tdl);
					}
					// The exit decision compares tdl.Continue with a constant. If anything above
					// throws, flag keeps its initial value.
					flag = ((tdl.Continue ? 1 : 0) == IDL.A(22912));
				}
				catch (ThreadAbortException)
				{
				}
				catch (Exception)
				{
				}
				if (flag)
				{
					HEL.ExitApplication();
				}
			}
		}

		/// <summary>
		/// Asks WPF and then WinForms to shut down and finally calls Environment.Exit with a
		/// constant code. Each step is guarded separately, so a failure in one does not skip the
		/// next.
		/// </summary>
		private static void ExitApplication()
		{
			try
			{
				System.Windows.Application.Current?.Shutdown();
				try
				{
					System.Windows.Forms.Application.Exit();
				}
				catch
				{
				}
				try
				{
					Environment.Exit(IDL.A(22916));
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
		/// Sent as a form field by UploadReport and written as a root attribute of the report.
		/// </summary>
		public static string ReportKey
		{
			get
			{
				return HEL.reportKey;
			}
			set
			{
				HEL.reportKey = value;
			}
		}

		public static string ProductName
		{
			get
			{
				return HEL.productName;
			}
			set
			{
				HEL.productName = value;
			}
		}

		/// <summary>
		/// Overwrites the options set by the static constructor. Install calls it before any
		/// handler is attached, so handlers never see only the constructor's values.
		/// </summary>
		internal static void Initialize()
		{
			HEL.reportKey = HDL.A(67175);
			HEL.serverUrl = HDL.A(67252);
			HEL.forceExitFlag = (IDL.A(22920) != 0);
			HEL.productName = HDL.A(67335);
			HEL.productVersion = HDL.A(67396);
			HEL.reportCaption = HDL.A(67433);
			HEL.reportTitle = HDL.A(67474);
			HEL.showReportDialog = (IDL.A(22924) != 0);
			HEL.contactInfo = HDL.A(67513);
			HEL.firstDialogOption = (IDL.A(22928) != 0);
			HEL.secondDialogOption = (IDL.A(22932) != 0);
			HEL.attributeNamespace = HDL.A(67570);
			HEL.reportingFlag = (IDL.A(22936) != 0);
		}

		internal static void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			try
			{
				Exception exception = e.Exception;
				if (exception is SecurityException)
				{
					if (HEL.IsSecurityExceptionHandled(exception as SecurityException))
					{
						return;
					}
				}
				// WinForms UI-thread exceptions use a constant canContinue, whereas
				// OnUnhandledException derives it from IsTerminating.
				HEL.HandleException(exception, (IDL.A(22940) != 0));
			}
			catch
			{
			}
		}

		internal static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				if (e.ExceptionObject is SecurityException)
				{
					if (HEL.IsSecurityExceptionHandled(e.ExceptionObject as SecurityException))
					{
						return;
					}
				}
				if (e.ExceptionObject is Exception)
				{
					// canContinue is found by comparing IsTerminating with a constant. A
					// non-Exception object thrown from other languages is not reported at all.
					HEL.HandleException((Exception)e.ExceptionObject, ((e.IsTerminating ? 1 : 0) == IDL.A(22944)));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Ignores its argument and returns a constant, so every SecurityException is treated the
		/// same way by all callers.
		/// </summary>
		internal static bool IsSecurityExceptionHandled(SecurityException exception)
		{
			return IDL.A(22948) != 0;
		}

		/// <summary>
		/// The dialog path leaves sending to the form, while the other path uploads immediately
		/// through SendReport.
		/// </summary>
		internal static void ProcessReport(TDL report)
		{
			if (HEL.showReportDialog)
			{
				HEL.ShowReportDialog(report);
				return;
			}
			HEL.SendReport(report.Exception);
		}

		/// <summary>
		/// These overloads pack up to ten values into an object array in argument order and pass it
		/// to CaptureArgumentArray. This overload passes null, so no argument values are stored.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception)
		{
			HEL.CaptureArgumentArray(exception, null);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1)
		{
			object[] array = new object[IDL.A(22952)];
			array[IDL.A(22956)] = arg1;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2)
		{
			object[] array = new object[IDL.A(22960)];
			array[IDL.A(22964)] = arg1;
			array[IDL.A(22968)] = arg2;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3)
		{
			object[] array = new object[IDL.A(22972)];
			array[IDL.A(22976)] = arg1;
			array[IDL.A(22980)] = arg2;
			array[IDL.A(22984)] = arg3;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4)
		{
			object[] array = new object[IDL.A(22988)];
			array[IDL.A(22992)] = arg1;
			array[IDL.A(22996)] = arg2;
			array[IDL.A(23000)] = arg3;
			array[IDL.A(23004)] = arg4;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4, object arg5)
		{
			object[] array = new object[IDL.A(23008)];
			array[IDL.A(23012)] = arg1;
			array[IDL.A(23016)] = arg2;
			array[IDL.A(23020)] = arg3;
			array[IDL.A(23024)] = arg4;
			array[IDL.A(23028)] = arg5;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6)
		{
			object[] array = new object[IDL.A(23032)];
			array[IDL.A(23036)] = arg1;
			array[IDL.A(23040)] = arg2;
			array[IDL.A(23044)] = arg3;
			array[IDL.A(23048)] = arg4;
			array[IDL.A(23052)] = arg5;
			array[IDL.A(23056)] = arg6;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7)
		{
			object[] array = new object[IDL.A(23060)];
			array[IDL.A(23064)] = arg1;
			array[IDL.A(23068)] = arg2;
			array[IDL.A(23072)] = arg3;
			array[IDL.A(23076)] = arg4;
			array[IDL.A(23080)] = arg5;
			array[IDL.A(23084)] = arg6;
			array[IDL.A(23088)] = arg7;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7, object arg8)
		{
			object[] array = new object[IDL.A(23092)];
			array[IDL.A(23096)] = arg1;
			array[IDL.A(23100)] = arg2;
			array[IDL.A(23104)] = arg3;
			array[IDL.A(23108)] = arg4;
			array[IDL.A(23112)] = arg5;
			array[IDL.A(23116)] = arg6;
			array[IDL.A(23120)] = arg7;
			array[IDL.A(23124)] = arg8;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7, object arg8, object arg9)
		{
			object[] array = new object[IDL.A(23128)];
			array[IDL.A(23132)] = arg1;
			array[IDL.A(23136)] = arg2;
			array[IDL.A(23140)] = arg3;
			array[IDL.A(23144)] = arg4;
			array[IDL.A(23148)] = arg5;
			array[IDL.A(23152)] = arg6;
			array[IDL.A(23156)] = arg7;
			array[IDL.A(23160)] = arg8;
			array[IDL.A(23164)] = arg9;
			HEL.CaptureArgumentArray(exception, array);
		}

		[SecuritySafeCritical]
		internal static void CaptureArguments(Exception exception, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7, object arg8, object arg9, object arg10)
		{
			object[] array = new object[IDL.A(23168)];
			array[IDL.A(23172)] = arg1;
			array[IDL.A(23176)] = arg2;
			array[IDL.A(23180)] = arg3;
			array[IDL.A(23184)] = arg4;
			array[IDL.A(23188)] = arg5;
			array[IDL.A(23192)] = arg6;
			array[IDL.A(23196)] = arg7;
			array[IDL.A(23200)] = arg8;
			array[IDL.A(23204)] = arg9;
			array[IDL.A(23208)] = arg10;
			HEL.CaptureArgumentArray(exception, array);
		}

		/// <summary>
		/// CaptureStack attaches the array to the first calling frame outside HEL.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureArgumentArray(Exception exception, object[] arguments)
		{
			HEL.CaptureStack(exception, arguments);
		}

		/// <summary>
		/// Builds the frame list once per exception. It takes the frames from the exception's own
		/// trace, then finds where that trace meets the current call stack and appends the current
		/// caller frames past that point. Frames from HEL, frames with no declaring type, and
		/// frames filtered by base type are dropped unless the method name ends with a given
		/// suffix. Arguments are recorded on every call, even when the list already exists.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureStack(Exception exception, object[] arguments)
		{
			Type typeFromHandle = typeof(HEL);
			Dictionary<StackFrame, object[]> dictionary = null;
			StackTrace stackTrace = new StackTrace((IDL.A(23212) != 0));
			List<SDL> list = null;
			list = (exception.Data[HDL.A(66926)] as List<SDL>);
			if (list == null)
			{
				list = new List<SDL>();
				exception.Data[HDL.A(66926)] = list;
				StackTrace stackTrace2 = new StackTrace(exception, (IDL.A(23216) != 0));
				for (int i = IDL.A(23220); i < stackTrace2.FrameCount; i += IDL.A(23228))
				{
					StackFrame frame = stackTrace2.GetFrame(i);
					MethodBase method = frame.GetMethod();
					if (!method.Name.EndsWith(HDL.A(67573)))
					{
						if (method.DeclaringType == null || method.DeclaringType.Equals(typeFromHandle))
						{
							continue;
						}
						Type baseType = method.DeclaringType.BaseType;
						if (baseType == null || (method.IsStatic && baseType.FullName == HDL.A(67596)))
						{
							continue;
						}
					}
					list.Add(new SDL(frame, (IDL.A(23224) != 0)));
				}
				int j;
				// Walks the current stack until a frame matches the last frame taken from the
				// exception's trace, per FramesEqual. j then marks where the two traces join.
				for (j = IDL.A(23232); j < stackTrace.FrameCount; j += IDL.A(23244))
				{
					StackFrame frame2 = stackTrace.GetFrame(j);
					MethodBase method2 = frame2.GetMethod();
					if (!method2.Name.EndsWith(HDL.A(67573)))
					{
						if (method2.DeclaringType == null || method2.DeclaringType.Equals(typeFromHandle))
						{
							continue;
						}
						Type baseType2 = method2.DeclaringType.BaseType;
						if (baseType2 == null || (method2.IsStatic && baseType2.FullName == HDL.A(67596)))
						{
							continue;
						}
					}
					if (list.Count > IDL.A(23236) && HEL.StackFrameComparer.FramesEqual(frame2, list[list.Count - IDL.A(23240)].Frame))
					{
						break;
					}
				}
				// Continues from past the joining frame and adds only the outer caller frames.
				// Those frames have no name-suffix exception to the filters.
				for (j += IDL.A(23248); j < stackTrace.FrameCount; j += IDL.A(23256))
				{
					StackFrame frame3 = stackTrace.GetFrame(j);
					MethodBase method3 = frame3.GetMethod();
					if (method3.DeclaringType != null)
					{
						if (!method3.DeclaringType.Equals(typeFromHandle))
						{
							Type baseType3 = method3.DeclaringType.BaseType;
							if (baseType3 != null && (!method3.IsStatic || baseType3.FullName != HDL.A(67596)))
							{
								list.Add(new SDL(frame3, (IDL.A(23252) != 0)));
							}
						}
					}
				}
				// Inner exceptions get their own frame lists, which lets WriteException render
				// each level of the chain with its stack.
				if (exception.InnerException != null && exception.InnerException.Data[HDL.A(66926)] == null)
				{
					HEL.CaptureStack(exception.InnerException, null);
				}
			}
			// The outer exception and every inner one get this flag, which WriteStackTrace reads
			// with an unboxing cast.
			exception.Data[HDL.A(67645)] = (IDL.A(23260) != 0);
			for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
			{
				inner.Data[HDL.A(67645)] = (IDL.A(23264) != 0);
			}
			dictionary = (exception.Data[HDL.A(67666)] as Dictionary<StackFrame, object[]>);
			if (dictionary == null)
			{
				// StackFrameComparer makes a frame from a new StackTrace match a stored one when
				// they share a method, so WriteFrameArguments can find the arguments later.
				dictionary = new Dictionary<StackFrame, object[]>(new HEL.StackFrameComparer());
				exception.Data[HDL.A(67666)] = dictionary;
			}
			for (int k = IDL.A(23268); k < stackTrace.FrameCount; k += IDL.A(23272))
			{
				StackFrame frame4 = stackTrace.GetFrame(k);
				MethodBase method4 = frame4.GetMethod();
				if (method4.DeclaringType != null && !method4.DeclaringType.Equals(typeFromHandle))
				{
					// Only the nearest frame outside HEL gets the arguments; the loop stops after
					// one assignment.
					dictionary[frame4] = arguments;
					break;
				}
			}
		}

		/// <summary>
		/// Writes one element for exception and recurses through InnerException under a different
		/// element name. The recursion ends when InnerException is null, because the null check
		/// returns before any element is opened.
		/// </summary>
		internal static void WriteException(string elementName, Exception exception, XmlWriter writer)
		{
			if (exception == null)
			{
				return;
			}
			using (HEL.ElementScope.Open(writer, elementName))
			{
				writer.WriteAttributeString(HDL.A(67707), HEL.GetTypeName(exception.GetType()));
				writer.WriteAttributeString(HDL.A(67716), exception.Message);
				writer.WriteAttributeString(HDL.A(62693), exception.Source);
				writer.WriteAttributeString(HDL.A(67731), exception.HelpLink);
				HEL.WriteProperties(writer, exception, exception.GetType(), (BindingFlags)IDL.A(23276));
				HEL.WriteExceptionData(writer, exception);
				HEL.WriteStackTrace(exception, writer);
				HEL.WriteException(HDL.A(67748), exception.InnerException, writer);
			}
		}

		/// <summary>
		/// Reports whether procedureName is exported by the module whose handle HEL.A returns for
		/// moduleName. A zero handle or any exception yields a constant.
		/// </summary>
		private static bool HasProcedure(string moduleName, string procedureName)
		{
			try
			{
				IntPtr moduleHandle = HEL.A(moduleName);
				if (moduleHandle == IntPtr.Zero)
				{
					return (IDL.A(23296) != 0);
				}
				return HEL.GetProcAddress(moduleHandle, procedureName) != IntPtr.Zero;
			}
			catch
			{
			}
			return (IDL.A(23300) != 0);
		}

		/// <summary>
		/// Collects OS, runtime and environment facts into a dictionary. Each read that can throw
		/// gets its own try, so one failure drops only that entry. Subscribers can then edit the
		/// dictionary, and it is written as attributes of one element if its count exceeds a
		/// constant.
		/// </summary>
		internal static void WriteSystemInfo(XmlWriter writer, Exception exception)
		{
			try
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				OperatingSystem oSVersion = Environment.OSVersion;
				dictionary[HDL.A(67831)] = oSVersion.Platform.ToString();
				dictionary[HDL.A(67852)] = oSVersion.Version.ToString();
				dictionary[HDL.A(67871)] = Environment.ProcessorCount.ToString();
				try
				{
					dictionary[HDL.A(67898)] = Environment.CurrentDirectory;
				}
				catch
				{
				}
				try
				{
					dictionary[HDL.A(67919)] = oSVersion.ServicePack.ToString();
				}
				catch
				{
				}
				try
				{
					dictionary[HDL.A(67942)] = Environment.SystemDirectory;
				}
				catch
				{
				}
				try
				{
					dictionary[HDL.A(67961)] = Environment.UserName;
				}
				catch
				{
				}
				try
				{
					dictionary[HDL.A(67970)] = Environment.UserDomainName;
				}
				catch
				{
				}
				try
				{
					System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
					int width = bounds.Width;
					string value = width.ToString() + HDL.A(67991) + bounds.Height.ToString();
					dictionary[HDL.A(67998)] = value;
				}
				catch
				{
				}
				dictionary[HDL.A(68031)] = Environment.Version.ToString();
				// The pointer size is compared with a constant to choose between two fixed
				// strings, which records the process bitness.
				dictionary[HDL.A(68052)] = (IntPtr.Size != IDL.A(23304)) ? HDL.A(68081) : HDL.A(68086);
				try
				{
					dictionary[HDL.A(68093)] = (HEL.aga() ? HDL.A(68086) : HDL.A(68081));
				}
				catch
				{
				}
				if (HEL.systemInfoCollected != null)
				{
					SystemInfoCollectedEventArgs args = new SystemInfoCollectedEventArgs(dictionary, exception);
					HEL.systemInfoCollected(null, args);
				}
				if (dictionary.Count > IDL.A(23308))
				{
					using (HEL.ElementScope.Open(writer, HDL.A(68124)))
					{
						foreach (KeyValuePair<string, string> keyValuePair in dictionary)
						{
							writer.WriteAttributeString(keyValuePair.Key, keyValuePair.Value);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes one element per loaded assembly with its full name and code base, sorted by full
		/// name so reports list them in a stable order.
		/// </summary>
		internal static void WriteAssemblies(XmlWriter writer)
		{
			try
			{
				Assembly[] array = HEL.GetLoadedAssemblies();
				if (array != null && array.Length > IDL.A(23312))
				{
					Array.Sort<Assembly>(array, new HEL.AssemblyComparer());
					for (int i = IDL.A(23316); i < array.Length; i += IDL.A(23320))
					{
						Assembly assembly = array[i];
						using (HEL.ElementScope.Open(writer, HDL.A(68139)))
						{
							writer.WriteAttributeString(HDL.A(67961), assembly.FullName);
							writer.WriteAttributeString(HDL.A(68156), assembly.CodeBase);
						}
					}
				}
			}
			catch
			{
			}
		}

		internal static void TryWriteProcesses(XmlWriter writer)
		{
			try
			{
				HEL.WriteProcesses(writer);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lists running processes sorted by name. Each attribute is read in its own try because
		/// properties such as MainModule can throw for processes the current one cannot open or
		/// that have exited.
		/// </summary>
		internal static void WriteProcesses(XmlWriter writer)
		{
			try
			{
				Process[] processes = Process.GetProcesses();
				if (processes != null && processes.Length > IDL.A(23324))
				{
					Array.Sort<Process>(processes, new HEL.ProcessComparer());
					using (HEL.ElementScope.Open(writer, HDL.A(68173)))
					{
						for (int i = IDL.A(23328); i < processes.Length; i += IDL.A(23332))
						{
							Process process = processes[i];
							using (HEL.ElementScope.Open(writer, HDL.A(68192)))
							{
								try
								{
									writer.WriteAttributeString(HDL.A(67961), process.ProcessName);
								}
								catch
								{
								}
								try
								{
									writer.WriteAttributeString(HDL.A(68207), process.Id.ToString());
								}
								catch
								{
								}
								try
								{
									writer.WriteAttributeString(HDL.A(5830), process.MainModule.FileName);
								}
								catch
								{
								}
								try
								{
									writer.WriteAttributeString(HDL.A(68212), process.Threads.Count.ToString());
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
		/// Falls back to an array holding only the executing assembly when the AppDomain cannot
		/// list its assemblies.
		/// </summary>
		internal static Assembly[] GetLoadedAssemblies()
		{
			try
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}
			catch
			{
			}
			Assembly[] array = new Assembly[IDL.A(23336)];
			array[IDL.A(23340)] = Assembly.GetExecutingAssembly();
			return array;
		}

		internal static void WriteCustomProperties(Exception exception, XmlWriter writer)
		{
			try
			{
				Dictionary<string, string> dictionary = exception.Data[HDL.A(66961)] as Dictionary<string, string>;
				if (dictionary != null)
				{
					foreach (KeyValuePair<string, string> keyValuePair in dictionary)
					{
						using (HEL.ElementScope.Open(writer, HDL.A(68227)))
						{
							writer.WriteAttributeString(HDL.A(67961), keyValuePair.Key);
							writer.WriteAttributeString(HDL.A(68248), keyValuePair.Value);
						}
					}
				}
			}
			catch
			{
			}
		}

		internal static bool IsDynamicMethod(MethodBase method)
		{
			return method.GetType().FullName == HDL.A(68259);
		}

		/// <summary>
		/// The unboxing cast reads the flag that CaptureStack sets, so it expects CaptureStack to
		/// have run for this exception. Frames whose method IsDynamicMethod matches are not
		/// written.
		/// </summary>
		internal static void WriteStackTrace(Exception exception, XmlWriter writer)
		{
			_ = (bool)exception.Data[HDL.A(67645)];
			try
			{
				using (HEL.ElementScope.Open(writer, HDL.A(68364)))
				{
					List<SDL> list = exception.Data[HDL.A(66926)] as List<SDL>;
					if (list != null)
					{
						foreach (SDL sdl in list)
						{
							if (!HEL.IsDynamicMethod(sdl.Frame.GetMethod()))
							{
								HEL.WriteFrame(exception, writer, sdl.Frame, sdl.Flag);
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
		/// Cuts FullName at the first occurrence of a separator character. If the character is
		/// absent, FullName is returned unchanged.
		/// </summary>
		internal static string GetAssemblyName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int num = fullName.IndexOf((char)IDL.A(23344));
			if (num >= IDL.A(23348))
			{
				fullName = fullName.Substring(IDL.A(23352), num);
			}
			return fullName;
		}

		/// <summary>
		/// Writes one element per frame with signature, assembly, type, file, line and column,
		/// followed by any recorded arguments. GetFileName returns null without symbols, and the
		/// concatenation then leaves only the two wrapping strings.
		/// </summary>
		internal static void WriteFrame(Exception exception, XmlWriter writer, StackFrame frame, bool flag)
		{
			try
			{
				using (HEL.ElementScope.Open(writer, HDL.A(68385)))
				{
					MethodBase method = frame.GetMethod();
					writer.WriteAttributeString(HDL.A(68406), HEL.GetMethodSignature(method));
					writer.WriteAttributeString(HDL.A(68139), HEL.GetAssemblyName(method.DeclaringType.Assembly));
					writer.WriteAttributeString(HDL.A(67707), HEL.GetTypeDisplayName(method.DeclaringType));
					writer.WriteAttributeString(HDL.A(5985), HDL.A(68425) + frame.GetFileName() + HDL.A(68434));
					writer.WriteAttributeString(HDL.A(3009), frame.GetFileLineNumber().ToString());
					writer.WriteAttributeString(HDL.A(68437), frame.GetFileColumnNumber().ToString());
					HEL.WriteFrameArguments(exception, writer, frame);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Looks up arguments for frame through the StackFrameComparer dictionary. It returns
		/// quietly when there is no dictionary, no entry or a null array. Each argument is named by
		/// GetParameterName with its array index.
		/// </summary>
		internal static void WriteFrameArguments(Exception exception, XmlWriter writer, StackFrame frame)
		{
			try
			{
				Dictionary<StackFrame, object[]> dictionary = exception.Data[HDL.A(67666)] as Dictionary<StackFrame, object[]>;
				if (dictionary == null)
				{
					return;
				}
				object[] array;
				if (!dictionary.TryGetValue(frame, out array))
				{
					return;
				}
				if (array == null)
				{
					return;
				}
				for (int i = IDL.A(23356); i < array.Length; i += IDL.A(23364))
				{
					HEL.WriteObject(writer, array[i], null, HEL.GetParameterName(frame.GetMethod(), i), (IDL.A(23360) != 0));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes one element for value. Null, primitives, arrays and strings get a text form
		/// directly; any other object uses ToString and may have its fields dumped. The value
		/// attribute is left out when the text equals the type's FullName, as with an object whose
		/// default ToString returns its type name.
		/// </summary>
		internal static void WriteObject(XmlWriter writer, object value, Type type, string name, bool includeMembers)
		{
			try
			{
				using (HEL.ElementScope.Open(writer, HDL.A(38850)))
				{
					if (type == null)
					{
						if (value != null)
						{
							type = value.GetType();
						}
					}
					bool flag = (IDL.A(23368) != 0);
					IList list = null;
					string text = null;
					if (value == null)
					{
						text = HDL.A(68450);
					}
					else if (type.IsPrimitive || value is IntPtr || value is UIntPtr)
					{
						text = HEL.FormatPrimitive(value);
					}
					else if (type.IsArray)
					{
						// Arrays are handled as IList. The text carries the element count and
						// WriteListItems writes the items.
						list = (value as IList);
						text = HDL.A(68459) + list.Count.ToString();
					}
					else if (value is string)
					{
						text = (value as string);
					}
					else
					{
						text = value.ToString();
						flag = (IDL.A(23372) != 0);
					}
					string typeName = null;
					if (type != null)
					{
						typeName = type.FullName;
					}
					if (typeName != text)
					{
						writer.WriteAttributeString(HDL.A(68248), text);
					}
					if (type != null)
					{
						writer.WriteAttributeString(HDL.A(67707), HEL.GetTypeDisplayName(type));
					}
					if (!string.IsNullOrEmpty(name))
					{
						writer.WriteAttributeString(HDL.A(67961), name);
					}
					if (list != null)
					{
						HEL.WriteListItems(writer, list, null);
					}
					// Field dumps need both the flag set for non-string, non-primitive objects and
					// the caller's includeMembers. The includeMembers value each caller passes
					// limits how deep the recursion goes.
					if (flag && includeMembers)
					{
						HEL.WriteFields(writer, value, type, (BindingFlags)IDL.A(23376));
						HEL.WriteFields(writer, value, type, (BindingFlags)IDL.A(23380));
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes at most a constant number of items, each named from its index between two fixed
		/// strings. When items are cut off, one extra entry records how many were left out.
		/// </summary>
		internal static void WriteListItems(XmlWriter writer, IList list, Type type)
		{
			try
			{
				int num = Math.Min(list.Count, IDL.A(23384));
				for (int i = IDL.A(23388); i < num; i += IDL.A(23396))
				{
					try
					{
						HEL.WriteObject(writer, list[i], null, HDL.A(31333) + i.ToString() + HDL.A(31336), (IDL.A(23392) != 0));
					}
					catch
					{
					}
				}
				if (num < list.Count)
				{
					string text = (list.Count - num).ToString() + HDL.A(68472);
					HEL.WriteObject(writer, text, null, text, (IDL.A(23400) != 0));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes each field found with flags. A failing GetValue skips only that field.
		/// </summary>
		internal static void WriteFields(XmlWriter writer, object value, Type type, BindingFlags flags)
		{
			try
			{
				FieldInfo[] fields = type.GetFields(flags);
				for (int i = IDL.A(23404); i < fields.Length; i += IDL.A(23412))
				{
					FieldInfo fieldInfo = fields[i];
					try
					{
						HEL.WriteObject(writer, fieldInfo.GetValue(value), fieldInfo.FieldType, HEL.GetFieldName(fieldInfo), (IDL.A(23408) != 0));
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
		/// Writes readable properties whose getter name, as returned by GetMethodName, is not in
		/// skippedPropertyNames. Exceptions thrown by a getter are caught per property.
		/// </summary>
		internal static void WriteProperties(XmlWriter writer, object value, Type type, BindingFlags flags)
		{
			try
			{
				PropertyInfo[] properties = type.GetProperties(flags);
				for (int i = IDL.A(23416); i < properties.Length; i += IDL.A(23424))
				{
					PropertyInfo propertyInfo = properties[i];
					try
					{
						MethodInfo getMethod = propertyInfo.GetGetMethod();
						if (getMethod != null)
						{
							string text = HEL.GetMethodName(getMethod);
							if (!HEL.skippedPropertyNames.ContainsKey(text))
							{
								HEL.WriteObject(writer, propertyInfo.GetValue(value, null), propertyInfo.PropertyType, text, (IDL.A(23420) != 0));
							}
						}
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
		/// Writes the user entries of exception.Data. String keys starting with a fixed prefix are
		/// skipped, and any other key is named by its ToString.
		/// </summary>
		internal static void WriteExceptionData(XmlWriter writer, Exception exception)
		{
			try
			{
				foreach (DictionaryEntry dictionaryEntry in exception.Data)
				{
					try
					{
						string text = dictionaryEntry.Key as string;
						if (text != null && text.StartsWith(HDL.A(68483)))
						{
							continue;
						}
						HEL.WriteObject(writer, dictionaryEntry.Value, null, dictionaryEntry.Key.ToString(), (IDL.A(23428) != 0));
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
		/// Booleans become lowercase text and floating-point values use plain ToString. Chars are
		/// written with their code formatted by a fixed format string, plus the char itself when
		/// its code reaches a threshold. Integer types are written as ToString, a separator and the
		/// same formatted code, then a closing char. Any failure yields an empty string.
		/// </summary>
		internal static string FormatPrimitive(object value)
		{
			try
			{
				if (value is bool)
				{
					return ((bool)value).ToString().ToLower();
				}
				if (value is float || value is double)
				{
					return value.ToString();
				}
				StringBuilder stringBuilder = new StringBuilder();
				if (value is char)
				{
					int num = (char)value;
					if (num >= IDL.A(23432))
					{
						stringBuilder.Append((char)IDL.A(23436));
						stringBuilder.Append((char)value);
						stringBuilder.Append(HDL.A(68490));
					}
					stringBuilder.Append(HDL.A(68495));
					stringBuilder.Append(num.ToString(HDL.A(68502)));
					stringBuilder.Append((char)IDL.A(23440));
					return stringBuilder.ToString();
				}
				stringBuilder.Append(value.ToString());
				stringBuilder.Append(HDL.A(68505));
				if (value is int)
				{
					int num2 = (int)value;
					stringBuilder.Append(num2.ToString(HDL.A(68502)));
				}
				if (value is long)
				{
					long num3 = (long)value;
					stringBuilder.Append(num3.ToString(HDL.A(68502)));
				}
				if (value is short)
				{
					short num4 = (short)value;
					stringBuilder.Append(num4.ToString(HDL.A(68502)));
				}
				if (value is uint)
				{
					uint num5 = (uint)value;
					stringBuilder.Append(num5.ToString(HDL.A(68502)));
				}
				if (value is ulong)
				{
					ulong num6 = (ulong)value;
					stringBuilder.Append(num6.ToString(HDL.A(68502)));
				}
				if (value is ushort)
				{
					ushort num7 = (ushort)value;
					stringBuilder.Append(num7.ToString(HDL.A(68502)));
				}
				if (value is byte)
				{
					byte b = (byte)value;
					stringBuilder.Append(b.ToString(HDL.A(68502)));
				}
				if (value is sbyte)
				{
					sbyte b2 = (sbyte)value;
					stringBuilder.Append(b2.ToString(HDL.A(68502)));
				}
				if (value is IntPtr)
				{
					IntPtr intPtr = (IntPtr)value;
					stringBuilder.Append(intPtr.ToInt64().ToString(HDL.A(68502)));
				}
				if (value is UIntPtr)
				{
					UIntPtr uintPtr = (UIntPtr)value;
					stringBuilder.Append(uintPtr.ToUInt64().ToString(HDL.A(68502)));
				}
				stringBuilder.Append((char)IDL.A(23444));
				return stringBuilder.ToString();
			}
			catch
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns a comparison of IsGenericMethodDefinition with a constant for generic methods
		/// and a constant for all other methods.
		/// </summary>
		internal static bool IsConstructedGenericMethod(MethodBase method)
		{
			if (method.IsGenericMethod)
			{
				return (method.IsGenericMethodDefinition ? 1 : 0) == IDL.A(23448);
			}
			return (IDL.A(23452) != 0);
		}

		/// <summary>
		/// Builds the return type for MethodInfo only, since constructors have none. It follows it
		/// with the method name, the generic arguments between two markers, and the parameters as
		/// type plus GetParameterName. The parameter index is shifted by an amount that depends on
		/// IsStatic.
		/// </summary>
		internal static string GetMethodSignature(MethodBase method)
		{
			StringBuilder stringBuilder = new StringBuilder();
			MethodInfo methodInfo = method as MethodInfo;
			if (methodInfo != null)
			{
				stringBuilder.Append(HEL.GetTypeDisplayName(methodInfo.ReturnType));
				stringBuilder.Append((char)IDL.A(23456));
			}
			stringBuilder.Append(HEL.GetMethodName(method));
			if (HEL.IsConstructedGenericMethod(method))
			{
				stringBuilder.Append(HDL.A(68514));
				Type[] genericArguments = method.GetGenericArguments();
				for (int i = IDL.A(23460); i < genericArguments.Length; i += IDL.A(23468))
				{
					if (i > IDL.A(23464))
					{
						stringBuilder.Append(HDL.A(11849));
					}
					stringBuilder.Append(HEL.GetTypeDisplayName(genericArguments[i]));
				}
				stringBuilder.Append(HDL.A(68517));
			}
			stringBuilder.Append(HDL.A(12008));
			ParameterInfo[] parameters = method.GetParameters();
			for (int j = IDL.A(23472); j < parameters.Length; j += IDL.A(23488))
			{
				if (j > IDL.A(23476))
				{
					stringBuilder.Append(HDL.A(11849));
				}
				stringBuilder.Append(HEL.GetTypeDisplayName(parameters[j].ParameterType));
				stringBuilder.Append(HDL.A(53451));
				stringBuilder.Append(HEL.GetParameterName(method, j + (method.IsStatic ? IDL.A(23484) : IDL.A(23480))));
			}
			stringBuilder.Append(HDL.A(68520));
			return stringBuilder.ToString();
		}

		internal static bool IsConstructedGenericType(Type type)
		{
			if (type.IsGenericType)
			{
				return (type.IsGenericTypeDefinition ? 1 : 0) == IDL.A(23492);
			}
			return (IDL.A(23496) != 0);
		}

		/// <summary>
		/// Recurses on element types for pointers, arrays and by-ref types. Arrays whose rank
		/// equals a constant get a short suffix; other ranks get a bracket with one char repeated
		/// per rank step. Constructed generics are rendered as definition plus arguments, generic
		/// parameters by Name, and everything else through GetTypeName.
		/// </summary>
		internal static string GetTypeDisplayName(Type type)
		{
			if (type.HasElementType)
			{
				if (type.IsPointer)
				{
					return HEL.GetTypeDisplayName(type.GetElementType()) + HDL.A(12111);
				}
				if (type.IsArray)
				{
					int rank = type.GetArrayRank();
					if (rank == IDL.A(23500))
					{
						return HEL.GetTypeDisplayName(type.GetElementType()) + HDL.A(68523);
					}
					StringBuilder rankBuilder = new StringBuilder();
					rankBuilder.Append((char)IDL.A(23504));
					for (int k = IDL.A(23508); k < rank; k += IDL.A(23516))
					{
						rankBuilder.Append((char)IDL.A(23512));
					}
					rankBuilder.Append((char)IDL.A(23520));
					return HEL.GetTypeDisplayName(type.GetElementType()) + rankBuilder.ToString();
				}
				if (type.IsByRef)
				{
					return HEL.GetTypeDisplayName(type.GetElementType()) + HDL.A(68528);
				}
			}
			if (HEL.IsConstructedGenericType(type))
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(HEL.GetTypeDisplayName(type.GetGenericTypeDefinition()));
				stringBuilder.Append(HDL.A(68514));
				Type[] genericArguments = type.GetGenericArguments();
				for (int i = IDL.A(23524); i < genericArguments.Length; i += IDL.A(23532))
				{
					if (i > IDL.A(23528))
					{
						stringBuilder.Append(HDL.A(11849));
					}
					stringBuilder.Append(HEL.GetTypeDisplayName(genericArguments[i]));
				}
				stringBuilder.Append(HDL.A(68517));
				return stringBuilder.ToString();
			}
			if (type.IsGenericParameter)
			{
				return type.Name;
			}
			return HEL.GetTypeName(type);
		}

		internal static string GetTypeName(Type type)
		{
			if (HEL.IsObfuscated(type))
			{
				object[] array = new object[IDL.A(23536)];
				array[IDL.A(23540)] = HDL.A(68531);
				array[IDL.A(23544)] = HEL.GetAssemblyName(type.Assembly);
				array[IDL.A(23548)] = HDL.A(68542);
				array[IDL.A(23552)] = type.MetadataToken;
				array[IDL.A(23556)] = HDL.A(68434);
				return string.Concat(array);
			}
			string text = null;
			if (type.DeclaringType != null)
			{
				text = type.DeclaringType.FullName + HDL.A(31324) + type.Name;
			}
			else if (type.Namespace == null || type.Namespace.Length == 0)
			{
				text = type.Name;
			}
			else
			{
				text = type.Namespace + HDL.A(32) + type.Name;
			}
			string result;
			if (HEL.typeAliases.TryGetValue(text, out result))
			{
				return result;
			}
			return text;
		}

		internal static string GetMethodName(MethodBase method)
		{
			if (HEL.IsObfuscated(method.DeclaringType))
			{
				object[] array = new object[IDL.A(23560)];
				array[IDL.A(23564)] = HDL.A(68545);
				array[IDL.A(23568)] = HEL.GetAssemblyName(method.DeclaringType.Assembly);
				array[IDL.A(23572)] = HDL.A(68542);
				array[IDL.A(23576)] = method.MetadataToken;
				array[IDL.A(23580)] = HDL.A(68434);
				return string.Concat(array);
			}
			return method.Name;
		}

		internal static string GetFieldName(FieldInfo field)
		{
			if (HEL.IsObfuscated(field.DeclaringType))
			{
				object[] array = new object[IDL.A(23584)];
				array[IDL.A(23588)] = HDL.A(68554);
				array[IDL.A(23592)] = HEL.GetAssemblyName(field.DeclaringType.Assembly);
				array[IDL.A(23596)] = HDL.A(68542);
				array[IDL.A(23600)] = field.MetadataToken;
				array[IDL.A(23604)] = HDL.A(68434);
				return string.Concat(array);
			}
			return field.Name;
		}

		internal static string GetParameterName(MethodBase method, int index)
		{
			object[] array = new object[IDL.A(23608)];
			array[IDL.A(23612)] = HDL.A(68563);
			array[IDL.A(23616)] = HEL.GetAssemblyName(method.DeclaringType.Assembly);
			array[IDL.A(23620)] = HDL.A(68542);
			array[IDL.A(23624)] = method.MetadataToken;
			array[IDL.A(23628)] = HDL.A(68542);
			array[IDL.A(23632)] = index.ToString();
			array[IDL.A(23636)] = HDL.A(68434);
			return string.Concat(array);
		}

		internal static bool IsObfuscated(Type type)
		{
			string fullName = type.Assembly.FullName;
			bool result;
			if (!HEL.obfuscatedAssemblies.TryGetValue(fullName, out result))
			{
				object[] attributes = type.Assembly.GetCustomAttributes((IDL.A(23640) != 0));
				for (int i = IDL.A(23644); i < attributes.Length; i += IDL.A(23656))
				{
					if (attributes[i].GetType().FullName == HEL.attributeNamespace + HDL.A(68572))
					{
						HEL.obfuscatedAssemblies[fullName] = (IDL.A(23648) != 0);
						return (IDL.A(23652) != 0);
					}
				}
				HEL.obfuscatedAssemblies[fullName] = (IDL.A(23660) != 0);
				return (IDL.A(23664) != 0);
			}
			return result;
		}

		/// <summary>
		/// Adds the separator only when baseUrl does not already end with it, so the result never
		/// doubles it.
		/// </summary>
		internal static string CombineUrl(string baseUrl, string page)
		{
			string text = baseUrl;
			if (text.EndsWith(HDL.A(31324)))
			{
				text += page;
			}
			else
			{
				text = text + HDL.A(31324) + page;
			}
			return text;
		}

		/// <summary>
		/// Joins name and encoded value pairs, placing a separator before every pair after the
		/// first. Null or empty names are skipped. A values array shorter than names throws inside
		/// the try, and the whole result is then an empty string.
		/// </summary>
		internal static string BuildFormData(string[] names, string[] values)
		{
			string text = string.Empty;
			StringBuilder stringBuilder = new StringBuilder();
			try
			{
				for (int i = IDL.A(23668); i < names.Length; i += IDL.A(23676))
				{
					if (!string.IsNullOrEmpty(names[i]))
					{
						if (stringBuilder.Length > IDL.A(23672))
						{
							stringBuilder.Append(HDL.A(68528));
						}
						stringBuilder.Append(names[i]);
						stringBuilder.Append(HDL.A(68617));
						stringBuilder.Append(HEL.UrlEncode(values[i]));
					}
				}
				text = stringBuilder.ToString();
			}
			catch
			{
				text = string.Empty;
			}
			return text;
		}

		internal static string UrlEncode(string value)
		{
			if (value == null)
			{
				return null;
			}
			return HEL.UrlEncode(value, Encoding.UTF8);
		}

		internal static string UrlEncode(string value, Encoding encoding)
		{
			if (value == null)
			{
				return null;
			}
			byte[] array = HEL.UrlEncodeToBytes(value, encoding);
			return Encoding.ASCII.GetString(array, IDL.A(23680), array.Length);
		}

		internal static byte[] UrlEncodeToBytes(string value, Encoding encoding)
		{
			if (value == null)
			{
				return null;
			}
			byte[] bytes = encoding.GetBytes(value);
			return HEL.UrlEncodeBytes(bytes, IDL.A(23684), bytes.Length, (IDL.A(23688) != 0));
		}

		/// <summary>
		/// The first pass counts bytes equal to one marker character and bytes IsSafeChar rejects.
		/// When neither occurs and no new array is required, the input is returned as is. Otherwise
		/// the output is sized as count plus the rejected count times an expansion factor. Marker
		/// bytes become a replacement byte, and rejected bytes become an escape byte followed by
		/// two ToHexChar results.
		/// </summary>
		private static byte[] UrlEncodeBytes(byte[] bytes, int offset, int count, bool alwaysCreateNewArray)
		{
			int num = IDL.A(23692);
			int num2 = IDL.A(23696);
			for (int i = IDL.A(23700); i < count; i += IDL.A(23716))
			{
				char c = (char)bytes[offset + i];
				if (c == IDL.A(23704))
				{
					num += IDL.A(23708);
				}
				else if (!HEL.IsSafeChar(c))
				{
					num2 += IDL.A(23712);
				}
			}
			if (!alwaysCreateNewArray && num == 0 && num2 == 0)
			{
				return bytes;
			}
			byte[] array = new byte[count + num2 * IDL.A(23720)];
			int num3 = IDL.A(23724);
			for (int j = IDL.A(23728); j < count; j += IDL.A(23776))
			{
				byte b = bytes[offset + j];
				char c2 = (char)b;
				if (HEL.IsSafeChar(c2))
				{
					array[num3] = b;
					num3 += IDL.A(23732);
				}
				else if (c2 == IDL.A(23736))
				{
					array[num3] = (byte)IDL.A(23744);
					num3 += IDL.A(23740);
				}
				else
				{
					array[num3] = (byte)IDL.A(23752);
					num3 += IDL.A(23748);
					array[num3] = (byte)HEL.ToHexChar((b >> IDL.A(23760)) & IDL.A(23764));
					num3 += IDL.A(23756);
					array[num3] = (byte)HEL.ToHexChar(b & IDL.A(23772));
					num3 += IDL.A(23768);
				}
			}
			return array;
		}

		/// <summary>
		/// Values up to a threshold are offset from one base character, and larger values are
		/// rebased onto another.
		/// </summary>
		internal static char ToHexChar(int value)
		{
			if (value <= IDL.A(23780))
			{
				return (char)(value + IDL.A(23784));
			}
			return (char)(value - IDL.A(23788) + IDL.A(23792));
		}

		/// <summary>
		/// Accepts three character ranges, and then decides single characters by their offset from
		/// a base character. Offsets 0–3, 6 and 7 share one result and offsets 4 and 5 another.
		/// </summary>
		internal static bool IsSafeChar(char c)
		{
			if ((c >= IDL.A(23796) && c <= IDL.A(23800)) || (c >= IDL.A(23804) && c <= IDL.A(23808)) || (c >= IDL.A(23812) && c <= IDL.A(23816)))
			{
				return (IDL.A(23820) != 0);
			}
			if (c == IDL.A(23824))
			{
				return (IDL.A(23836) != 0);
			}
			switch (c - IDL.A(23828))
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 6:
				case 7:
					return (IDL.A(23836) != 0);
				case 4:
				case 5:
					return (IDL.A(23840) != 0);
			}
			if (c == IDL.A(23832))
			{
				return (IDL.A(23836) != 0);
			}
			return (IDL.A(23840) != 0);
		}

		/// <summary>
		/// Posts the form synchronously and returns the response text. An empty baseUrl throws
		/// before any request is made. A non-empty response must parse as XML, and its root
		/// element's text is returned. A parse failure is rethrown as a new Exception, which
		/// UploadReport then records as the send error.
		/// </summary>
		internal static string PostForm(string baseUrl, string page, string[] names, string[] values, Exception exception)
		{
			if (baseUrl == null || baseUrl.Length == 0)
			{
				throw new InvalidOperationException(HDL.A(68620));
			}
			string text = HEL.CombineUrl(baseUrl, page);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(text);
			if (HEL.requestCreated != null)
			{
				RequestCreatedEventArgs args = new RequestCreatedEventArgs(httpWebRequest, exception);
				HEL.requestCreated(null, args);
			}
			httpWebRequest.Method = HDL.A(68713);
			httpWebRequest.ContentType = HDL.A(68722);
			string str = HEL.BuildFormData(names, values);
			byte[] bytes = Encoding.ASCII.GetBytes(str);
			httpWebRequest.ContentLength = (long)bytes.Length;
			// The request stream is opened only when the encoded body length exceeds a constant.
			// ContentLength is set before this in either case.
			if (bytes.Length > IDL.A(23844))
			{
				Stream requestStream = httpWebRequest.GetRequestStream();
				requestStream.Write(bytes, IDL.A(23848), bytes.Length);
				requestStream.Close();
			}
			WebResponse response = httpWebRequest.GetResponse();
			StreamReader streamReader = new StreamReader(response.GetResponseStream());
			string text2 = streamReader.ReadToEnd();
			if (text2.Length > IDL.A(23852))
			{
				try
				{
					XmlDocument xmlDocument = new XmlDocument();
					// With a null XmlResolver, LoadXml does not fetch any external resources
					// referenced by the server's reply.
					xmlDocument.XmlResolver = null;
					xmlDocument.LoadXml(text2);
					text2 = xmlDocument.DocumentElement.InnerText;
				}
				catch
				{
					throw new Exception(HDL.A(68789));
				}
			}
			return text2;
		}

		private class ReportOptions
		{
			private HEL.ReportFlags flags;
		}

		/// <summary>
		/// Compares frames by method identity instead of by StackFrame instance, so frames taken
		/// from separate StackTrace objects at the same method compare as equal. For frames that
		/// are not dynamic methods, the hash combines metadata token and declaring type, which
		/// matches what FramesEqual compares.
		/// </summary>
		internal class StackFrameComparer : IEqualityComparer<SDL>, IEqualityComparer<StackFrame>
		{
			bool IEqualityComparer<SDL>.Equals(SDL x, SDL y)
			{
				return HEL.StackFrameComparer.EntriesEqual(x, y);
			}

			int IEqualityComparer<SDL>.GetHashCode(SDL entry)
			{
				return entry.Frame.GetMethod().MetadataToken ^ entry.Frame.GetMethod().DeclaringType.GetHashCode();
			}

			bool IEqualityComparer<StackFrame>.Equals(StackFrame x, StackFrame y)
			{
				return HEL.StackFrameComparer.FramesEqual(x, y);
			}

			int IEqualityComparer<StackFrame>.GetHashCode(StackFrame frame)
			{
				return frame.GetMethod().MetadataToken ^ frame.GetMethod().DeclaringType.GetHashCode();
			}

			internal static bool EntriesEqual(SDL x, SDL y)
			{
				return HEL.StackFrameComparer.FramesEqual(x.Frame, y.Frame);
			}

			/// <summary>
			/// Two dynamic methods are equal when their names match; two ordinary methods when
			/// metadata token and declaring type both match. A mixed pair returns a constant.
			/// </summary>
			internal static bool FramesEqual(StackFrame x, StackFrame y)
			{
				MethodBase method = x.GetMethod();
				MethodBase method2 = y.GetMethod();
				bool flag = HEL.IsDynamicMethod(method);
				bool flag2 = HEL.IsDynamicMethod(method2);
				if (flag && flag2)
				{
					return method.Name == method2.Name;
				}
				if (!flag && !flag2)
				{
					if (method.MetadataToken == method2.MetadataToken)
					{
						return method.DeclaringType.Equals(method2.DeclaringType);
					}
					return (IDL.A(23876) != 0);
				}
				return (IDL.A(23880) != 0);
			}
		}

		/// <summary>
		/// Orders assemblies by full name. If reading a name throws, the comparison returns a
		/// constant.
		/// </summary>
		private class AssemblyComparer : IComparer<Assembly>
		{
			int IComparer<Assembly>.Compare(Assembly x, Assembly y)
			{
				try
				{
					return x.FullName.CompareTo(y.FullName);
				}
				catch
				{
				}
				return IDL.A(23884);
			}
		}

		/// <summary>
		/// Orders processes by ProcessName. ProcessName can throw for a process that has exited,
		/// and the comparison then returns a constant.
		/// </summary>
		private class ProcessComparer : IComparer<Process>
		{
			int IComparer<Process>.Compare(Process x, Process y)
			{
				try
				{
					return x.ProcessName.CompareTo(y.ProcessName);
				}
				catch
				{
				}
				return IDL.A(23888);
			}
		}

		/// <summary>
		/// Pairs WriteStartElement in Open with WriteEndElement in Dispose. Used with using blocks,
		/// it keeps elements balanced even when code inside the block throws.
		/// </summary>
		internal class ElementScope : IDisposable
		{
			private ElementScope()
			{
			}

			internal static IDisposable Open(XmlWriter writer, string name)
			{
				HEL.ElementScope scope = new HEL.ElementScope();
				scope.Start(writer, name);
				return scope;
			}

			private void Start(XmlWriter writer, string name)
			{
				this.writer = writer;
				writer.WriteStartElement(name);
			}

			void IDisposable.Dispose()
			{
				this.writer.WriteEndElement();
			}

			private XmlWriter writer;
		}

		/// <summary>
		/// Each named value is a distinct bit, so values combine with OR as WriteHeader does.
		/// </summary>
		private enum ReportFlags
		{
			None,
			Option1,
			Option2,
			Option3 = 4,
			Option4 = 8
		}
	}
}
