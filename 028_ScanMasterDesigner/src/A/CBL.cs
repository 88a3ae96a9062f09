/*
 * Collects an exception into a compressed XML report, then either shows it in a dialog or posts it
 * over HTTP. AttachExceptionHandler loads settings into the static fields and hooks the AppDomain,
 * Windows Forms and WPF dispatcher handlers, which all lead to ReportException. That method raises
 * UnhandledExceptionOccurred and, unless a subscriber takes the report, passes it to HandleReport.
 * BuildXmlData needs CaptureCallStack to have stored the frame list and flag in ex.Data first, so
 * each entry point captures them when absent. Most report sections are wrapped so a failure drops
 * only that section.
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
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace A
{
	#region Exception Logging

	internal partial class CBL
	{
		#region Public Properties

		/// <summary>
		/// Backing fields for the public properties. InitializeStaticProperties overwrites
		/// application and version, and owner is written into the report's root element.
		/// </summary>
		internal static string application;

		internal static string version;

		internal static string owner;

		public static string Application
		{
			get
			{
				return application;
			}
			set
			{
				application = value;
			}
		}

		public static string Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		public static string Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		#endregion

		#region Dynamic Properties with Backing Fields

		/// <summary>
		/// Maps a composed type name to a replacement name. It is filled once in the static
		/// constructor and read by CreateSymbolicName2 after that method builds the full name.
		/// </summary>
		static Dictionary<string, string> ShortTypenameReferences;

		/// <summary>
		/// Backing delegates for the four events. The raising code reads these fields directly and
		/// checks for null first, so an event with no subscribers is skipped.
		/// </summary>
		private static AKKEventHandler unhandledExceptionOccurred;
		private static CKKEventHandler uploadRequestCreated;
		private static EKKEventHandler uploadCompleted;
		private static GKKEventHandler environmentInfoGenerated;

		/// <summary>
		/// Report header values. They stay empty until InitializeStaticProperties or the AppName
		/// and ProductName setters assign them.
		/// </summary>
		internal static string appName = String.Empty;
		internal static string productName = String.Empty;
		internal static string edition = String.Empty;
		internal static string category = String.Empty;

		/// <summary>
		/// The field initializers supply the values used before AttachExceptionHandler runs.
		/// InitializeStaticProperties later replaces these flags from different DAL.A entries.
		/// </summary>
		internal static bool FilteredExceptionUnhandled = DAL.A(12320) != 0;
		internal static bool FilteredExceptionHandled = DAL.A(12324) != 0;

		/// <summary>
		/// Prefix of the full type name that ShouldUseClear looks for among assembly attributes. It
		/// is set only in InitializeStaticProperties, so before that call the comparison uses only
		/// the suffix, because string.Concat treats null as empty.
		/// </summary>
		internal static string SignatureAttributeClassName;

		public static bool ReportingEnabled = DAL.A(12328) != 0;

		internal static bool EnableProcessCrashMail = DAL.A(12332) != 0;
		internal static bool ShowExceptionDialog = DAL.A(12336) != 0;
		static string CaughtFacadeDLL = CAL.A(33769);

		/// <summary>
		/// Keys are matched against the getter names that CreateClearName produces in
		/// WriteMemberInfo, and a match skips that property. Only the keys matter; every value is
		/// null.
		/// </summary>
		internal static Dictionary<string, object> CallStackDataIgnoredTypes = new Dictionary<string, object>
		{
			{ CAL.A(34207), null },
			{ CAL.A(34230), null },
			{ CAL.A(34247), null },
			{ CAL.A(34284), null },
			{ CAL.A(34313), null },
			{ CAL.A(34342), null },
			{ CAL.A(34363), null }
		};

		/// <summary>
		/// Cache from assembly full name to the ShouldUseClear result, so each assembly's custom
		/// attributes are scanned once.
		/// </summary>
		internal static Dictionary<string, bool> SignedAssemblies = new Dictionary<string, bool>();

		/// <summary>
		/// Base address for uploads; PostFormData joins it with the form name.
		/// InitializeStaticProperties replaces this initial value.
		/// </summary>
		internal static string NotificationHttpPostURL = CAL.A(34388);

		#endregion

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
		private static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern IntPtr GetProcAddress(IntPtr module, [MarshalAs(UnmanagedType.LPStr)] string procedureName);

		/// <summary>
		/// The static constructor runs before any CBL member is used, so the name map is already
		/// filled whenever CreateSymbolicName2 reads it.
		/// </summary>
		static CBL()
		{
			ShortTypenameReferences = new Dictionary<string, string>();
			ShortTypenameReferences[CAL.A(34457)] = CAL.A(34480);
			ShortTypenameReferences[CAL.A(34489)] = CAL.A(34516);
			ShortTypenameReferences[CAL.A(34529)] = CAL.A(34556);
			ShortTypenameReferences[CAL.A(34569)] = CAL.A(34598);
			ShortTypenameReferences[CAL.A(34607)] = CAL.A(34630);
			ShortTypenameReferences[CAL.A(34639)] = CAL.A(34666);
			ShortTypenameReferences[CAL.A(34677)] = CAL.A(34704);
			ShortTypenameReferences[CAL.A(34717)] = CAL.A(34740);
			ShortTypenameReferences[CAL.A(34749)] = CAL.A(34774);
			ShortTypenameReferences[CAL.A(34785)] = CAL.A(34812);
			ShortTypenameReferences[CAL.A(34825)] = CAL.A(34850);
			ShortTypenameReferences[CAL.A(34857)] = CAL.A(34884);
			ShortTypenameReferences[CAL.A(34893)] = CAL.A(34918);
			ShortTypenameReferences[CAL.A(34927)] = CAL.A(34954);
		}

		#region Events

		/// <summary>
		/// Synchronized accessors on a static event lock on the CBL type object, so adds and
		/// removes from several threads are serialized.
		/// </summary>
		public static event AKKEventHandler UnhandledExceptionOccurred
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { unhandledExceptionOccurred += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { unhandledExceptionOccurred -= value; }
		}

		public static event CKKEventHandler UploadRequestCreated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { uploadRequestCreated += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { uploadRequestCreated -= value; }
		}

		public static event EKKEventHandler UploadCompleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { uploadCompleted += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { uploadCompleted -= value; }
		}

		public static event GKKEventHandler EnvironmentInfoGenerated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { environmentInfoGenerated += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { environmentInfoGenerated -= value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Writes the same bytes BuildXmlData produces to fileName. Any failure to open, build or
		/// write is swallowed, and the method then returns the second DAL.A result instead of the
		/// first.
		/// </summary>
		public static bool WriteExceptionToFile(Exception ex, string fileName)
		{
			if (ex.Data[CAL.A(23388)] == null)
			{
				CaptureCallStack(ex, null);
			}

			try
			{
				using (FileStream fs = new FileStream(fileName, (FileMode)DAL.A(11268), (FileAccess)DAL.A(11272)))
				{
					byte[] exceptionBytes = BuildXmlData(ex);
					fs.Write(exceptionBytes, DAL.A(11276), exceptionBytes.Length);
					return DAL.A(11280) != 0;
				}
			}
			catch
			{
			}

			return DAL.A(11284) != 0;
		}

		/// <summary>
		/// Captures frames if they are missing, then returns UploadException's handled flag.
		/// </summary>
		public static bool UploadExceptionAndDisplay(Exception ex)
		{
			if (ex.Data[CAL.A(23388)] == null)
			{
				CaptureCallStack(ex, null);
			}

			return UploadException(ex);
		}

		/// <summary>
		/// Stores a name/value pair in a dictionary kept under a fixed key in ex.Data, creating the
		/// dictionary on first use. A repeated name overwrites the earlier value, WriteAppInfo
		/// emits the pairs later, and any failure is ignored.
		/// </summary>
		public static void AddAppInfo(Exception ex, string name, string value)
		{
			try
			{
				Dictionary<string, string> appInfo = ex.Data[CAL.A(32268)] as Dictionary<string, string>;

				if (appInfo == null)
				{
					appInfo = new Dictionary<string, string>();
					ex.Data[CAL.A(32268)] = appInfo;
				}

				appInfo[name] = value;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Opens the LAL dialog modally with the report assigned to its s field, after capturing
		/// frames for report.aw. The dialog result is not used and any error is swallowed.
		/// </summary>
		public static void ShowException(AKK report)
		{
			try
			{
				if (report.aw.Data[CAL.A(23388)] == null)
				{
					CaptureCallStack(report.aw, null);
				}

				using (LAL dlg = new LAL())
				{
					dlg.s = report;
					DialogResult dr = dlg.ShowDialog();
				}

			}
			catch
			{
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// The output is a four-byte header from WriteCompressionIdentifier followed by the
		/// deflate-compressed UTF-8 XML. The header goes into the memory stream before the
		/// DeflateStream wraps it, so the header stays uncompressed.
		/// </summary>
		public static byte[] BuildXmlData(Exception ex)
		{

			if (ex.Data[CAL.A(23388)] == null)
			{
				CaptureCallStack(ex, null);
			}

			MemoryStream xml = new MemoryStream();
			Stream workingStream = xml;

			WriteCompressionIdentifier(xml);

			DeflateStream compressedXml = new DeflateStream(xml, CompressionMode.Compress, DAL.A(11292) != 0);
			workingStream = compressedXml;

			XmlWriter xtw = new XmlTextWriter(workingStream, new UTF8Encoding(DAL.A(11296) != 0));
			xtw.WriteStartDocument();

			// Root element. The using block closes it even if a section throws, although most
			// sections catch their own errors.
			using (XmlElementWrapper.Wrapper(xtw, CAL.A(22224)))
			{
				xtw.WriteAttributeString(CAL.A(32295), DateTime.UtcNow.Ticks.ToString());
				xtw.WriteAttributeString(CAL.A(32304), productName);
				xtw.WriteAttributeString(CAL.A(32319), edition);
				xtw.WriteAttributeString(CAL.A(32338), appName);
				xtw.WriteAttributeString(CAL.A(32357), owner);

				WriteExceptionDetails(CAL.A(22275), ex, xtw);

				WriteAppInfo(ex, xtw);

				WriteAssemblyInfo(xtw);

				// Process listing is guarded both here and inside WriteProcessInfoSafely, so it
				// cannot stop the environment section from being written.
				try
				{
					WriteProcessInfoSafely(xtw);
				}
				catch
				{
				}

				WriteEnvironmentInformation(xtw, ex);
			}

			// Closing the writer pushes the last deflate block into the memory stream.
			// MemoryStream.ToArray still returns the contents after its stream has been closed, so
			// reading it after Close works.
			xtw.Flush();
			xtw.Close();
			return xml.ToArray();
		}

		/// <summary>
		/// Loads settings first so the handlers see them, then subscribes three sources.
		/// Dispatcher.CurrentDispatcher belongs to the calling thread, so only that thread's WPF
		/// dispatcher is hooked. A second call subscribes everything again; the reported marker in
		/// ReportException still stops a given exception object from being handled twice.
		/// </summary>
		[SecuritySafeCritical]
		public static void AttachExceptionHandler()
		{
			try
			{
				InitializeStaticProperties();

				AppDomain.CurrentDomain.UnhandledException += OnAppDomainException;
				System.Windows.Forms.Application.ThreadException += OnApplicationException;
				System.Windows.Threading.Dispatcher.CurrentDispatcher.UnhandledException += OnUnhandQuick;

			}
			catch
			{
			}
		}

		/// <summary>
		/// WPF dispatcher handler. Security exceptions that IgnoreSecurityException selects are
		/// dropped. For the rest it tries EnableVisualStyles, ignoring failure, sets Handled from a
		/// DAL.A value before reporting, and passes another DAL.A value as the unhandled flag.
		/// </summary>
		private static void OnUnhandQuick(Object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs ea)
		{
			try
			{
				Exception ex = ea.Exception;

				if (!(ex is SecurityException) || !IgnoreSecurityException(ex as SecurityException))
				{
					try
					{
						System.Windows.Forms.Application.EnableVisualStyles();
					}
					catch
					{

					}

					ea.Handled = DAL.A(11300) != 0;
					ReportException(ex, DAL.A(11304) != 0);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// One-argument overload. It marks the exception under the key both overloads share,
		/// captures frames, drops selected security exceptions and every ThreadAbortException, then
		/// fills an AKK and runs the event or HandleReport. Unlike the two-argument overload, it
		/// never reaches AppdminAndShutdown.
		/// </summary>
		public static void ReportException(Exception ex)
		{
			if (ex == null)
			{
				return;
			}

			if (ex.Data[CAL.A(32376)] != null)
			{
				return;
			}

			// The marker is set before any other work, so a second handler that receives the same
			// exception object, such as the AppDomain handler after the Forms handler, returns at
			// the check above.
			ex.Data[CAL.A(32376)] = DAL.A(11308) != 0;
			if (ex.Data[CAL.A(23388)] == null)
			{
				CaptureCallStack(ex, null);
			}

			if (ex is SecurityException)
			{
				if (IgnoreSecurityException(ex as SecurityException))
				{
					return;
				}
			}

			if (!(ex is ThreadAbortException))
			{
				try
				{
					AKK args = new AKK();
					args.aw = ex;
					args.at = DAL.A(11312) != 0;
					args.D = FilteredExceptionUnhandled;
					args.E = FilteredExceptionHandled;
					args.az = ex.Message;

					if (unhandledExceptionOccurred != null)
						unhandledExceptionOccurred(null, args);

					// if our caller hasn't marked this event as their responsiblity
					// then we take care of it ourselves.
					if (!args.C)
					{
						HandleReport(args);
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
		/// Builds the report, Base64-encodes it into the first form field with appName in the
		/// second, and posts it. Any exception from building or posting is kept and passed to
		/// UploadCompleted along with handled. handled only takes its second DAL.A value after
		/// PostFormData returns without throwing.
		/// </summary>
		static bool UploadException(Exception ex)
		{
			Exception returnValue = null;

			bool handled = DAL.A(11316) != 0;

			try
			{
				Byte[] exceptionBytes = BuildXmlData(ex);
				String destination = NotificationHttpPostURL;
				String formName = CAL.A(32397);
				String[] urlParameterNames = { CAL.A(32422), CAL.A(32431) };
				String[] urlParameterValues = { Convert.ToBase64String(exceptionBytes), appName };


				String returnMessage = PostFormData(destination, formName, urlParameterNames, urlParameterValues, ex);

				handled = DAL.A(11344) != 0;
			}
			catch (Exception ex2)
			{
				returnValue = ex2;
			}

			if (uploadCompleted != null)
			{
				EKK args = new EKK(handled, returnValue);
				uploadCompleted(null, args);
			}

			return handled;
		}

		/// <summary>
		/// ORs two CompressionFlags members and writes the result as a four-byte UInt32 in the
		/// machine's byte order, which is how BitConverter.GetBytes lays it out. A reader must
		/// consume these four bytes before inflating the rest.
		/// </summary>
		static void WriteCompressionIdentifier(MemoryStream ms)
		{
			CompressionFlags algorithmCode = (CompressionFlags)DAL.A(11348);
			algorithmCode |= (CompressionFlags)DAL.A(11352);

			Byte[] algorithmCodeBytes = BitConverter.GetBytes((UInt32)algorithmCode);
			ms.Write(algorithmCodeBytes, DAL.A(11356), algorithmCodeBytes.Length);
		}

		/// <summary>
		/// Two-argument overload used by the installed handlers; UnhandledException goes into
		/// AKK.at. For handled exceptions B is set from one DAL.A value, and for unhandled ones
		/// only when EnableProcessCrashMail is on. If anything in the try throws, showAppAdmin
		/// keeps its initial value.
		/// </summary>
		internal static void ReportException(Exception ex, bool UnhandledException)
		{
			if (ex == null)
			{
				return;
			}

			if (ex.Data[CAL.A(32376)] != null)
			{
				return;
			}

			ex.Data[CAL.A(32376)] = DAL.A(11360) != 0;

			bool showAppAdmin = DAL.A(11364) != 0;

			if (!(ex is ThreadAbortException))
			{
				try
				{
					AKK args = new AKK();
					args.aw = ex;
					args.at = UnhandledException;
					args.D = FilteredExceptionUnhandled;
					args.E = FilteredExceptionHandled;
					args.az = ex.Message;

					if (!UnhandledException)
					{
						args.B = DAL.A(11368) != 0;
					}
					else if (EnableProcessCrashMail)
					{
						args.B = DAL.A(11372) != 0;
					}

					if (unhandledExceptionOccurred != null)
						unhandledExceptionOccurred(null, args);

					// if our caller hasn't marked this event as their responsiblity
					// then we take care of it ourselves.
					if (!args.C)
					{
						HandleReport(args);
					}

					// B is read only after the event and HandleReport have run, so a change a
					// subscriber or the dialog makes to B decides whether the process is shut
					// down.
					showAppAdmin = (args.B ? 1 : 0) == DAL.A(11376);
				}
				catch (ThreadAbortException)
				{
				}
				catch (Exception)
				{
				}

				if (showAppAdmin)
				{
					AppdminAndShutdown();
				}
			}
		}

		private static void AppdminAndShutdown()
		{
			// Steps run in order: WPF shutdown, then Windows Forms exit, then process exit. Each
			// step has its own guard, so one failing (no WPF application object, or a call from a
			// thread other than the WPF one) does not skip the next.
			try
			{
				try
				{
					if (System.Windows.Application.Current != null)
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
					// Environment.Exit ends the process with this exit code even while message
					// loops are still running.
					Environment.Exit(DAL.A(11380));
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
		/// Setter for the report's application name. InitializeStaticProperties overwrites appName,
		/// so a value set before AttachExceptionHandler is lost, while one set after it stays.
		/// </summary>
		public static string AppName
		{
			get
			{
				return appName;
			}
			set
			{
				appName = value;
			}
		}

		/// <summary>
		/// Same rule as AppName: InitializeStaticProperties replaces productName, so set it only
		/// after AttachExceptionHandler.
		/// </summary>
		public static string ProductName
		{
			get
			{
				return productName;
			}
			set
			{
				productName = value;
			}
		}

		/// <summary>
		/// Replaces the configuration fields with fixed values and leaves owner alone. Because
		/// AttachExceptionHandler calls it, settings changed before that call are overwritten and
		/// settings changed after it stay.
		/// </summary>
		internal static void InitializeStaticProperties()
		{

			#region Exception catching and logging internal property initialization

			appName = CAL.A(32450);

			NotificationHttpPostURL = CAL.A(32527);

			EnableProcessCrashMail = DAL.A(11384) != 0;

			productName = CAL.A(21998);

			edition = CAL.A(32610);

			version = CAL.A(32647);

			application = CAL.A(4390);

			ShowExceptionDialog = DAL.A(11388) != 0;

			category = CAL.A(32688);

			FilteredExceptionUnhandled = DAL.A(11392) != 0;

			FilteredExceptionHandled = DAL.A(11396) != 0;

			SignatureAttributeClassName = CAL.A(32725);

			ReportingEnabled = DAL.A(11400) != 0;

			#endregion
		}

		/// <summary>
		/// Windows Forms thread-exception handler. It filters out ignored security exceptions and
		/// reports the rest with a DAL.A value as the unhandled flag.
		/// </summary>
		internal static void OnApplicationException(object sender, ThreadExceptionEventArgs ea)
		{
			try
			{
				Exception ex = ea.Exception;

				if (!(ex is SecurityException) || !IgnoreSecurityException(ex as SecurityException))
				{
					ReportException(ex, DAL.A(11404) != 0);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// AppDomain handler. ExceptionObject need not be an Exception, because other languages can
		/// throw any object, and such objects are ignored. The unhandled flag comes from comparing
		/// IsTerminating, as 0 or 1, with a DAL.A value.
		/// </summary>
		internal static void OnAppDomainException(object sender, UnhandledExceptionEventArgs ea)
		{
			try
			{
				if (ea.ExceptionObject is SecurityException && IgnoreSecurityException(ea.ExceptionObject as SecurityException))
				{
					return;
				}

				if (ea.ExceptionObject is Exception)
				{
					ReportException((Exception)ea.ExceptionObject, (ea.IsTerminating ? 1 : 0) == DAL.A(11408));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the same value for every argument; the exception itself is never inspected.
		/// </summary>
		internal static bool IgnoreSecurityException(SecurityException ex)
		{
			return DAL.A(11412) != 0;
		}

		/// <summary>
		/// ShowExceptionDialog chooses between the modal dialog and a direct upload. The upload
		/// path reads the exception from report.A.
		/// </summary>
		internal static void HandleReport(AKK report)
		{
			if (ShowExceptionDialog)
			{
				ShowException(report);
				return;
			}

			UploadExceptionAndDisplay(report.A);
		}

		/// <summary>
		/// The overloads for none to ten values wrap their arguments in an array and forward it.
		/// The no-value form passes a null array, which WriteFrameParameters treats as having no
		/// parameters.
		/// </summary>
		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex)
		{
			AddCallStackData(ex, (object[])null);
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1)
		{
			AddCallStackData(ex, new object[] { value1 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2)
		{
			AddCallStackData(ex, new object[] { value1, value2 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4, object value5)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4, value5 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4, object value5, object value6)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4, value5, value6 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4, object value5, object value6, object value7)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4, value5, value6, value7 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4, object value5, object value6, object value7, object value8)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4, value5, value6, value7, value8 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4, object value5, object value6, object value7, object value8, object value9)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4, value5, value6, value7, value8, value9 });
		}

		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object value1, object value2, object value3, object value4, object value5, object value6, object value7, object value8, object value9, object value10)
		{
			AddCallStackData(ex, new object[] { value1, value2, value3, value4, value5, value6, value7, value8, value9, value10 });
		}

		/// <summary>
		/// Example: method M calls AddCallStackData(ex, a, b). The two-value overload builds {a,
		/// b}, CaptureCallStack skips CBL's own frames in the current stack and stores {a, b} under
		/// M's frame, and the report later writes a and b inside M's frame element.
		/// </summary>
		[SecuritySafeCritical]
		internal static void AddCallStackData(Exception ex, object[] parameters)
		{
			CaptureCallStack(ex, parameters);
		}

		/// <summary>
		/// Builds one ZJK list per exception in ex.Data: the frames from the exception's trace
		/// first, then current-stack frames found after the frame that joins the two traces, and it
		/// recurses into inner exceptions. On every call it then sets a flag on the exception and
		/// each inner exception and records parameters for the calling frame. Later calls on the
		/// same exception keep the existing list.
		/// </summary>
		[SecuritySafeCritical]
		internal static void CaptureCallStack(Exception ex, object[] parameters)
		{
			Type thisType = typeof(CBL);
			Dictionary<StackFrame, object[]> frameParameters = null;
			StackTrace currentTrace = new StackTrace(DAL.A(11676) != 0);
			List<ZJK> frames = ex.Data[CAL.A(23388)] as List<ZJK>;

			if (frames == null)
			{
				frames = new List<ZJK>();
				// The list is stored before it is filled, so the recursive call below and any
				// later call find it and do not rebuild it.
				ex.Data[CAL.A(23388)] = frames;

				StackTrace exceptionTrace = new StackTrace(ex, DAL.A(11680) != 0);
				int index;

				for (index = DAL.A(11684); index < exceptionTrace.FrameCount; index += DAL.A(11692))
				{
					StackFrame frame = exceptionTrace.GetFrame(index);
					MethodBase method = frame.GetMethod();

					// Methods whose names end with a fixed suffix are kept without further checks.
					// Others are dropped when they have no declaring type, belong to CBL, sit on a
					// type with no base type, or are static on a type whose base type has a given
					// full name.
					if (!method.Name.EndsWith(CAL.A(32728)))
					{
						if (method.DeclaringType == null || method.DeclaringType.Equals(thisType))
						{
							continue;
						}

						Type baseType = method.DeclaringType.BaseType;
						if (baseType == null || (method.IsStatic && baseType.FullName == CAL.A(32751)))
						{
							continue;
						}
					}

					// The second ZJK argument differs between frames from the exception trace and
					// frames appended from the current stack; WriteCallStackItems passes it on as
					// isOuterFrame.
					frames.Add(new ZJK(frame, DAL.A(11688) != 0));
				}

				// Walks the current stack with the same filter, searching for the frame equal to
				// the last one already collected. StackFrameComparer matches frames by method, not
				// by position. If no frame matches, the loop ends with index not below FrameCount.
				for (index = DAL.A(11696); index < currentTrace.FrameCount; index += DAL.A(11708))
				{
					StackFrame frame = currentTrace.GetFrame(index);
					MethodBase method = frame.GetMethod();

					if (!method.Name.EndsWith(CAL.A(32728)))
					{
						if (method.DeclaringType == null || method.DeclaringType.Equals(thisType))
						{
							continue;
						}

						Type baseType = method.DeclaringType.BaseType;
						if (baseType == null || (method.IsStatic && baseType.FullName == CAL.A(32751)))
						{
							continue;
						}
					}

					if (frames.Count > DAL.A(11700) && StackFrameComparer.AreEqual(frame, frames[frames.Count - DAL.A(11704)].A))
					{
						break;
					}
				}

				// Resumes from where the search stopped, shifted by a DAL.A step. This pass
				// applies only the type filters and ignores the name-suffix exception.
				index += DAL.A(11712);
				for (; index < currentTrace.FrameCount; index += DAL.A(11720))
				{
					StackFrame frame = currentTrace.GetFrame(index);
					MethodBase method = frame.GetMethod();

					if (method.DeclaringType == null || method.DeclaringType.Equals(thisType))
					{
						continue;
					}

					Type baseType = method.DeclaringType.BaseType;
					if (baseType == null || (method.IsStatic && baseType.FullName == CAL.A(32751)))
					{
						continue;
					}

					frames.Add(new ZJK(frame, DAL.A(11716) != 0));
				}

				// An inner exception gets its own list the same way, unless it already has one.
				if (ex.InnerException != null && ex.InnerException.Data[CAL.A(23388)] == null)
				{
					CaptureCallStack(ex.InnerException, null);
				}
			}

			// Set on every call and on every inner exception, because WriteCallStackItems unboxes
			// this flag outside its try for each exception level. Without the flag that cast
			// throws out of BuildXmlData.
			ex.Data[CAL.A(32800)] = DAL.A(11724) != 0;
			for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
			{
				inner.Data[CAL.A(32800)] = DAL.A(11728) != 0;
			}

			// The parameter map is built with StackFrameComparer, so a lookup matches any frame of
			// the same method, not only the same StackFrame object.
			frameParameters = ex.Data[CAL.A(23423)] as Dictionary<StackFrame, object[]>;
			if (frameParameters == null)
			{
				frameParameters = new Dictionary<StackFrame, object[]>(new StackFrameComparer());
				ex.Data[CAL.A(23423)] = frameParameters;
			}

			int position = DAL.A(11732);
			// Stores the parameters, even a null array, under the first frame from a DAL.A start
			// position whose declaring type is known and is not CBL, then stops. An earlier entry
			// for the same method is replaced.
			while (position < currentTrace.FrameCount)
			{
				StackFrame frame = currentTrace.GetFrame(position);
				MethodBase method = frame.GetMethod();

				if (method.DeclaringType != null && !method.DeclaringType.Equals(thisType))
				{
					frameParameters[frame] = parameters;
					return;
				}

				position += DAL.A(11736);
			}
		}

		#endregion

		#region XML Data Generation Methods

		/// <summary>
		/// Writes one element per exception level: type name, message, source, help link,
		/// properties picked by the binding flags, Data entries and frames. It then recurses under
		/// a different element name for the inner exception and stops at null.
		/// </summary>
		internal static void WriteExceptionDetails(string nestedName, Exception ex, XmlWriter xtw)
		{

			if (ex == null)
			{
				return;
			}

			using (XmlElementWrapper.Wrapper(xtw, nestedName))
			{
				xtw.WriteAttributeString(CAL.A(23464), CreateSymbolicName2(ex.GetType()));
				xtw.WriteAttributeString(CAL.A(23473), ex.Message);
				xtw.WriteAttributeString(CAL.A(32821), ex.Source);
				xtw.WriteAttributeString(CAL.A(32834), ex.HelpLink);

				WriteMemberInfo(xtw, ex, ex.GetType(), (BindingFlags)DAL.A(11740));

				WriteExceptionData(xtw, ex);

				WriteCallStackItems(ex, xtw);

				WriteExceptionDetails(CAL.A(23525), ex.InnerException, xtw);
			}
		}

		/// <summary>
		/// When the first call yields a zero handle, GetProcAddress is skipped and a DAL.A result
		/// is returned. Otherwise the result says whether the export was found, and any error gives
		/// another DAL.A result.
		/// </summary>
		private static bool IsProcedureAvailable(string moduleName, string procedureName)
		{
			try
			{
				IntPtr module = A(moduleName);
				if (module == IntPtr.Zero)
				{
					return DAL.A(11760) != 0;
				}

				return GetProcAddress(module, procedureName) != IntPtr.Zero;
			}
			catch
			{
			}

			return DAL.A(11764) != 0;
		}

		/// <summary>
		/// Gathers values into a dictionary, reading each risky one in its own try so a failure
		/// leaves out only that key. EnvironmentInfoGenerated subscribers then get the dictionary
		/// and the exception and may add or change entries. Keys become attribute names, so any
		/// added key must be a valid XML name; a failed write ends the section through the outer
		/// catch.
		/// </summary>
		internal static void WriteEnvironmentInformation(XmlWriter xtw, Exception ex)
		{
			try
			{
				Dictionary<string, string> info = new Dictionary<string, string>();
				OperatingSystem os = Environment.OSVersion;
				info[CAL.A(32905)] = os.Platform.ToString();
				info[CAL.A(32926)] = os.Version.ToString();
				info[CAL.A(32945)] = Environment.ProcessorCount.ToString();

				try
				{
					info[CAL.A(32972)] = Environment.CurrentDirectory;
				}
				catch
				{
				}

				try
				{
					info[CAL.A(23298)] = os.ServicePack.ToString();
				}
				catch
				{
				}

				try
				{
					info[CAL.A(32993)] = Environment.SystemDirectory;
				}
				catch
				{
				}

				try
				{
					info[CAL.A(23505)] = Environment.UserName;
				}
				catch
				{
				}

				try
				{
					info[CAL.A(33012)] = Environment.UserDomainName;
				}
				catch
				{
				}

				try
				{
					Rectangle bounds = Screen.PrimaryScreen.Bounds;
					info[CAL.A(23133)] = string.Concat(bounds.Width.ToString(), CAL.A(33033), bounds.Height.ToString());
				}
				catch
				{
				}

				info[CAL.A(33040)] = Environment.Version.ToString();
				// IntPtr.Size is four bytes in a 32-bit process and eight in a 64-bit one;
				// comparing it with a DAL.A value picks one of two strings.
				info[CAL.A(33061)] = IntPtr.Size != DAL.A(11768) ? CAL.A(33090) : CAL.A(33095);

				try
				{
					info[CAL.A(33102)] = sm() ? CAL.A(33095) : CAL.A(33090);
				}
				catch
				{
				}

				if (environmentInfoGenerated != null)
				{
					GKK args = new GKK(info, ex);
					environmentInfoGenerated(null, args);
				}

				// The section is written only when the entry count is above a DAL.A threshold.
				if (info.Count > DAL.A(11772))
				{
					using (XmlElementWrapper.Wrapper(xtw, CAL.A(33133)))
					{
						foreach (KeyValuePair<string, string> pair in info)
						{
							xtw.WriteAttributeString(pair.Key, pair.Value);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes one element per loaded assembly, sorted by full name, with its full name and code
		/// base. A failure ends the list without output.
		/// </summary>
		internal static void WriteAssemblyInfo(XmlWriter xtw)
		{
			try
			{
				Assembly[] assemblies = GetLoadedAssemblies();
				if (assemblies != null && assemblies.Length > DAL.A(11776))
				{
					Array.Sort<Assembly>(assemblies, new AssemblyComparer());

					for (int i = DAL.A(11780); i < assemblies.Length; i += DAL.A(11784))
					{
						Assembly assembly = assemblies[i];
						using (XmlElementWrapper.Wrapper(xtw, CAL.A(22991)))
						{
							xtw.WriteAttributeString(CAL.A(23505), assembly.FullName);
							xtw.WriteAttributeString(CAL.A(33148), assembly.CodeBase);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// An extra guard, so a failure while listing processes cannot leave this method.
		/// </summary>
		internal static void WriteProcessInfoSafely(XmlWriter xtw)
		{
			try
			{
				WriteProcessInfo(xtw);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lists running processes sorted by name. Each attribute is read in its own try, because
		/// properties such as MainModule throw for processes the current user cannot open or that
		/// differ in bitness, and one such process must not hide the rest.
		/// </summary>
		internal static void WriteProcessInfo(XmlWriter xtw)
		{
			try
			{
				Process[] processes = Process.GetProcesses();
				if (processes != null && processes.Length > DAL.A(11788))
				{
					Array.Sort<Process>(processes, new ProcessComparer());

					using (XmlElementWrapper.Wrapper(xtw, CAL.A(33165)))
					{
						for (int i = DAL.A(11792); i < processes.Length; i += DAL.A(11796))
						{
							Process process = processes[i];
							using (XmlElementWrapper.Wrapper(xtw, CAL.A(33184)))
							{
								try
								{
									xtw.WriteAttributeString(CAL.A(23505), process.ProcessName);
								}
								catch
								{
								}

								try
								{
									xtw.WriteAttributeString(CAL.A(33199), process.Id.ToString());
								}
								catch
								{
								}

								try
								{
									xtw.WriteAttributeString(CAL.A(33204), process.MainModule.FileName);
								}
								catch
								{
								}

								try
								{
									xtw.WriteAttributeString(CAL.A(33221), process.Threads.Count.ToString());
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
		/// If the domain listing throws, falls back to a one-element array holding the executing
		/// assembly.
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

			return new Assembly[] { Assembly.GetExecutingAssembly() };
		}

		/// <summary>
		/// Writes the pairs AddAppInfo stored, one element each with name and value attributes.
		/// Nothing is written when no pairs were added.
		/// </summary>
		internal static void WriteAppInfo(Exception ex, XmlWriter xtw)
		{
			try
			{
				Dictionary<string, string> appInfo = ex.Data[CAL.A(32268)] as Dictionary<string, string>;
				if (appInfo != null)
				{
					foreach (KeyValuePair<string, string> pair in appInfo)
					{
						using (XmlElementWrapper.Wrapper(xtw, CAL.A(33236)))
						{
							xtw.WriteAttributeString(CAL.A(23505), pair.Key);
							xtw.WriteAttributeString(CAL.A(23514), pair.Value);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Compares the full name of the MethodBase object's own runtime class, not the method's
		/// declaring type, with a fixed name. StackFrameComparer and WriteCallStackItems both use
		/// this test.
		/// </summary>
		internal static bool HasSpecialMethodType(MethodBase method)
		{
			return method.GetType().FullName == CAL.A(33257);
		}

		/// <summary>
		/// Precondition: CaptureCallStack must already have set the flag on this exception, since
		/// the unboxing cast sits outside the try. Frames whose method passes HasSpecialMethodType
		/// are left out, and the rest are written in list order with their stored bool.
		/// </summary>
		internal static void WriteCallStackItems(Exception ex, XmlWriter xtw)
		{
			bool captured = (bool)ex.Data[CAL.A(32800)];

			try
			{
				using (XmlElementWrapper.Wrapper(xtw, CAL.A(33362)))
				{
					List<ZJK> frames = ex.Data[CAL.A(23388)] as List<ZJK>;
					if (frames != null)
					{
						foreach (ZJK item in frames)
						{
							if (!HasSpecialMethodType(item.A.GetMethod()))
							{
								WriteStackFrame(ex, xtw, item.A, item.ao);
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
		/// Cuts the full name at the first occurrence of a DAL.A character, passing that index as
		/// the substring length. If the character is absent, the full name is returned unchanged.
		/// </summary>
		internal static string GetAssemblyName(Assembly assembly)
		{
			string name = assembly.FullName;
			int separator = name.IndexOf((char)DAL.A(11808));
			if (separator >= DAL.A(11812))
			{
				name = name.Substring(DAL.A(11816), separator);
			}

			return name;
		}

		/// <summary>
		/// Writes one element per frame: signature, assembly, declaring type, file name between two
		/// fixed strings, line, column, then any recorded parameters. Without debug symbols
		/// GetFileName returns null, which string.Concat treats as empty, and line and column come
		/// back as 0.
		/// </summary>
		internal static void WriteStackFrame(Exception ex, XmlWriter xtw, StackFrame frame, bool isOuterFrame)
		{
			try
			{
				using (XmlElementWrapper.Wrapper(xtw, CAL.A(23588)))
				{
					MethodBase method = frame.GetMethod();
					xtw.WriteAttributeString(CAL.A(23609), CreateMethodSignature(method));
					xtw.WriteAttributeString(CAL.A(22991), GetAssemblyName(method.DeclaringType.Assembly));
					xtw.WriteAttributeString(CAL.A(23464), CreateSymbolicName(method.DeclaringType));
					xtw.WriteAttributeString(CAL.A(22929), string.Concat(CAL.A(33383), frame.GetFileName(), CAL.A(33392)));
					xtw.WriteAttributeString(CAL.A(23628), frame.GetFileLineNumber().ToString());
					xtw.WriteAttributeString(CAL.A(23637), frame.GetFileColumnNumber().ToString());
					WriteFrameParameters(ex, xtw, frame);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Looks up the values recorded for this frame's method through the comparer-backed map and
		/// writes each one under a name built from its index. Nothing is written when there is no
		/// map, no entry, or a null array.
		/// </summary>
		internal static void WriteFrameParameters(Exception ex, XmlWriter xtw, StackFrame frame)
		{
			try
			{
				Dictionary<StackFrame, object[]> frameParameters = ex.Data[CAL.A(23423)] as Dictionary<StackFrame, object[]>;
				if (frameParameters == null)
				{
					return;
				}

				object[] values;
				if (!frameParameters.TryGetValue(frame, out values) || values == null)
				{
					return;
				}

				for (int i = DAL.A(11820); i < values.Length; i += DAL.A(11828))
				{
					WriteNodeData(xtw, values[i], null, CreateShadowedParameterName(frame.GetMethod(), i), DAL.A(11824) != 0);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes one value node whose text depends on the value's kind. Null gets a fixed marker,
		/// primitives and pointers go through CreatePrimitiveTypeString, arrays get a prefix plus
		/// Count, and strings are written as is. Anything else uses ToString and counts as complex.
		/// Complex values with writeMembers set also get fields for two binding-flag sets, written
		/// through WriteFields.
		/// </summary>
		internal static void WriteNodeData(XmlWriter xtw, object value, Type type, string name, bool writeMembers)
		{
			try
			{
				using (XmlElementWrapper.Wrapper(xtw, CAL.A(33395)))
				{
					// A declared type takes precedence; otherwise the runtime type is used. A null
					// value with no declared type writes no type attribute.
					if (type == null && value != null)
					{
						type = value.GetType();
					}

					bool isComplex = DAL.A(11832) != 0;
					IList items = null;
					string text = null;

					if (value == null)
					{
						text = CAL.A(23713);
					}
					else if (type.IsPrimitive || value is IntPtr || value is UIntPtr)
					{
						text = CreatePrimitiveTypeString(value);
					}
					else if (type.IsArray)
					{
						items = value as IList;
						text = string.Concat(CAL.A(33412), items.Count.ToString());
					}
					else if (value is string)
					{
						text = value as string;
					}
					else
					{
						text = value.ToString();
						isComplex = DAL.A(11836) != 0;
					}

					string typeName = null;
					if (type != null)
					{
						typeName = type.FullName;
					}

					// When the text equals the type's full name, as with the default
					// Object.ToString, the value attribute is left out rather than repeating the
					// type.
					if (typeName != text)
					{
						xtw.WriteAttributeString(CAL.A(23514), text);
					}

					if (type != null)
					{
						xtw.WriteAttributeString(CAL.A(23464), CreateSymbolicName(type));
					}

					if (!string.IsNullOrEmpty(name))
					{
						xtw.WriteAttributeString(CAL.A(23505), name);
					}

					if (items != null)
					{
						WriteListItems(xtw, items, null);
					}

					if (isComplex && writeMembers)
					{
						WriteFields(xtw, value, type, (BindingFlags)DAL.A(11840));
						WriteFields(xtw, value, type, (BindingFlags)DAL.A(11844));
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes items up to a DAL.A cap, each named from its index between two fixed strings,
		/// then one summary node for the rest. Example: with a cap of C and Count of C+5, the
		/// summary text is 5 followed by a fixed suffix, used as both value and name.
		/// </summary>
		internal static void WriteListItems(XmlWriter xtw, IList items, Type itemType)
		{
			try
			{
				int written = Math.Min(items.Count, DAL.A(11848));
				for (int i = DAL.A(11852); i < written; i += DAL.A(11860))
				{
					try
					{
						WriteNodeData(xtw, items[i], null, string.Concat(CAL.A(23763), i.ToString(), CAL.A(23769)), DAL.A(11856) != 0);
					}
					catch
					{
					}
				}

				if (written < items.Count)
				{
					string remaining = string.Concat((items.Count - written).ToString(), CAL.A(33425));
					WriteNodeData(xtw, remaining, null, remaining, DAL.A(11864) != 0);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes each field matched by flags with its declared type and clear name. A failing
		/// GetValue skips only that field.
		/// </summary>
		internal static void WriteFields(XmlWriter xtw, object target, Type type, BindingFlags flags)
		{
			try
			{
				FieldInfo[] fields = type.GetFields(flags);
				for (int i = DAL.A(11868); i < fields.Length; i += DAL.A(11876))
				{
					FieldInfo field = fields[i];
					try
					{
						WriteNodeData(xtw, field.GetValue(target), field.FieldType, CreateClearName(field), DAL.A(11872) != 0);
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
		/// GetGetMethod returns only a public getter, so properties without one are skipped, as are
		/// those whose getter name is a key of CallStackDataIgnoredTypes. Indexed properties throw
		/// in GetValue with null arguments and are skipped by the inner catch.
		/// </summary>
		internal static void WriteMemberInfo(XmlWriter xtw, object target, Type type, BindingFlags flags)
		{
			try
			{
				PropertyInfo[] properties = type.GetProperties(flags);
				for (int i = DAL.A(11880); i < properties.Length; i += DAL.A(11888))
				{
					PropertyInfo property = properties[i];
					try
					{
						MethodInfo getter = property.GetGetMethod();
						if (getter == null)
						{
							continue;
						}

						string name = CreateClearName(getter);
						if (CallStackDataIgnoredTypes.ContainsKey(name))
						{
							continue;
						}

						WriteNodeData(xtw, property.GetValue(target, null), property.PropertyType, name, DAL.A(11884) != 0);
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
		/// Writes every ex.Data entry except string keys that start with a fixed prefix. Non-string
		/// keys are named by their ToString.
		/// </summary>
		internal static void WriteExceptionData(XmlWriter xtw, Exception ex)
		{
			try
			{
				foreach (DictionaryEntry entry in ex.Data)
				{
					try
					{
						string dataToIgnore = entry.Key as string;

						if (dataToIgnore != null && dataToIgnore.StartsWith(CAL.A(33436)))
						{
							continue;
						}

						WriteNodeData(xtw, entry.Value, null, entry.Key.ToString(), DAL.A(11892) != 0);
					}
					catch { }
				}
			}
			catch { }
		}

		/// <summary>
		/// bool gives lower-case text, and float or double their plain ToString. A char gets its
		/// code in a fixed format, with the character itself in front from a DAL.A code upward.
		/// Other integer kinds, IntPtr and UIntPtr get ToString, a separator, the same format and a
		/// closing character. Each primitive type reaches one branch; an error gives an empty
		/// string.
		/// </summary>
		internal static string CreatePrimitiveTypeString(object o)
		{
			try
			{
				if (o is bool)
				{
					bool b = (bool)o;
					return b.ToString().ToLower();
				}

				if (o is float || o is Double)
				{
					return o.ToString();
				}

				StringBuilder returnValue = new StringBuilder();

				if (o is char)
				{
					int c = (char)o;

					if (c >= DAL.A(11896))
					{
						returnValue
							.Append((char)DAL.A(11900))
							.Append((char)o)
							.Append(CAL.A(33443));
					}

					returnValue.Append(CAL.A(33448)).Append(c.ToString(CAL.A(23166))).Append((char)DAL.A(11904));

					return returnValue.ToString();
				}

				returnValue.Append(o.ToString())
					.Append(CAL.A(33455));

				if (o is int)
				{
					int i = (int)o;
					returnValue.Append(i.ToString(CAL.A(23166)));
				}

				if (o is long)
				{
					long i = (long)o;
					returnValue.Append(i.ToString(CAL.A(23166)));
				}

				if (o is Int16)
				{
					Int16 i = (Int16)o;
					returnValue.Append(i.ToString(CAL.A(23166)));
				}

				if (o is UInt32)
				{
					UInt32 i = (UInt32)o;
					returnValue.Append(i.ToString(CAL.A(23166)));
				}

				if (o is UInt64)
				{
					UInt64 i = (UInt64)o;
					returnValue.Append(i.ToString(CAL.A(23166)));
				}

				if (o is UInt16)
				{
					UInt16 i = (UInt16)o;
					returnValue.Append(i.ToString(CAL.A(23166)));
				}

				if (o is byte)
				{
					byte b = (byte)o;
					returnValue.Append(b.ToString(CAL.A(23166)));
				}

				if (o is sbyte)
				{
					sbyte b = (sbyte)o;
					returnValue.Append(b.ToString(CAL.A(23166)));
				}

				if (o is IntPtr)
				{
					IntPtr p = (IntPtr)o;
					returnValue.Append(p.ToInt64().ToString(CAL.A(23166)));
				}

				if (o is UIntPtr)
				{
					UIntPtr p = (UIntPtr)o;
					returnValue.Append(p.ToUInt64().ToString(CAL.A(23166)));
				}

				returnValue.Append((char)DAL.A(11908));

				return returnValue.ToString();
			}
			catch
			{
			}
			return String.Empty;
		}

		/// <summary>
		/// For a generic method the result compares IsGenericMethodDefinition, as 0 or 1, with a
		/// DAL.A value. A non-generic method gives another DAL.A result.
		/// </summary>
		internal static bool IsGenericMethod(MethodBase method)
		{
			if (method.IsGenericMethod)
			{
				return (method.IsGenericMethodDefinition ? 1 : 0) == DAL.A(11912);
			}
			return DAL.A(11916) != 0;
		}

		/// <summary>
		/// Builds the return type (MethodInfo only, so constructors have none), the clear name,
		/// optional generic arguments between two markers, then type and shadowed-name pairs
		/// between fixed strings. Parameter positions are shifted by one of two DAL.A offsets
		/// depending on IsStatic, while WriteFrameParameters numbers values by plain index.
		/// </summary>
		internal static string CreateMethodSignature(MethodBase m)
		{
			int i;
			StringBuilder returnValue = new StringBuilder();
			MethodInfo mi = m as MethodInfo;
			if (mi != null)
			{
				returnValue.Append(CreateSymbolicName(mi.ReturnType))
					.Append((char)DAL.A(11920));
			}

			returnValue.Append(CreateClearName(m));

			if (IsGenericMethod(m))
			{
				returnValue.Append(CAL.A(33464));

				Type[] gparms = m.GetGenericArguments();
				for (i = DAL.A(11924); i < gparms.Length; i += DAL.A(11932))
				{
					if (i > DAL.A(11928))
					{
						returnValue.Append(CAL.A(23766));
					}

					returnValue.Append(CreateSymbolicName(gparms[i]));
				}

				returnValue.Append(CAL.A(33467));
			}

			returnValue.Append(CAL.A(6077));

			ParameterInfo[] parms = m.GetParameters();

			for (i = DAL.A(11936); i < parms.Length; i += DAL.A(11952))
			{
				if (i > DAL.A(11940))
				{
					returnValue.Append(CAL.A(23766));
				}

				returnValue.Append(CreateSymbolicName(parms[i].ParameterType))
					.Append(CAL.A(19036))
					.Append(CreateShadowedParameterName(m, i + (m.IsStatic ? DAL.A(11948) : DAL.A(11944))));
			}

			returnValue.Append(CAL.A(22502));

			return returnValue.ToString();
		}

		/// <summary>
		/// For a generic type the result compares IsGenericTypeDefinition with a DAL.A value.
		/// CreateSymbolicName needs this to be false for definitions: GetGenericTypeDefinition on a
		/// definition returns that same type, so its recursion would otherwise never end.
		/// </summary>
		internal static bool IsGenericType(Type type)
		{
			if (type.IsGenericType)
			{
				return (type.IsGenericTypeDefinition ? 1 : 0) == DAL.A(11956);
			}
			return DAL.A(11960) != 0;
		}

		/// <summary>
		/// Pointer, array and by-ref types name their element type recursively and add a suffix.
		/// Arrays of one DAL.A rank get a fixed suffix; other ranks get a bracket built with one
		/// character per loop step. Constructed generics name their definition and list their
		/// argument names. Generic parameters give their bare name, and everything else goes to
		/// CreateSymbolicName2.
		/// </summary>
		internal static string CreateSymbolicName(Type type)
		{
			StringBuilder sb;
			int i;
			if (type.HasElementType)
			{
				if (type.IsPointer)
				{
					return CreateSymbolicName(type.GetElementType()) + CAL.A(2585);
				}

				if (type.IsArray)
				{
					int rank = type.GetArrayRank();
					if (rank == DAL.A(11964))
					{
						return CreateSymbolicName(type.GetElementType()) + CAL.A(33470);
					}

					sb = new StringBuilder();
					sb.Append((char)DAL.A(11968));

					for (i = DAL.A(11972); i < rank; i += DAL.A(11980))
					{
						sb.Append((char)DAL.A(11976));
					}
					sb.Append((char)DAL.A(11984));

					return CreateSymbolicName(type.GetElementType()) + sb.ToString();
				}

				if (type.IsByRef)
				{
					return CreateSymbolicName(type.GetElementType()) + CAL.A(33475);
				}
			}

			if (IsGenericType(type))
			{
				sb = new StringBuilder();

				sb.Append(CreateSymbolicName(type.GetGenericTypeDefinition()));

				sb.Append(CAL.A(33464));

				Type[] gparms = type.GetGenericArguments();
				for (i = DAL.A(11988); i < gparms.Length; i += DAL.A(11996))
				{
					if (i > DAL.A(11992))
					{
						sb.Append(CAL.A(23766));
					}

					sb.Append(CreateSymbolicName(gparms[i]));
				}

				sb.Append(CAL.A(33467));
				return sb.ToString();
			}

			if (type.IsGenericParameter)
			{
				return type.Name;
			}

			return CreateSymbolicName2(type);
		}

		/// <summary>
		/// Types in assemblies chosen by ShouldUseClear are named from a fixed prefix, the short
		/// assembly name and the metadata token. Others get DeclaringType.FullName, a separator and
		/// Name when nested, or namespace, separator and name, or the bare name with no namespace.
		/// That composed name is then swapped for its ShortTypenameReferences entry if one exists.
		/// </summary>
		internal static string CreateSymbolicName2(Type type)
		{
			string compose, useShort;

			if (ShouldUseClear(type))
			{
				object[] parts = { CAL.A(33478), GetAssemblyName(type.Assembly), CAL.A(19039), type.MetadataToken, CAL.A(33392) };

				return string.Concat(parts);
			}

			compose = null;
			if (type.DeclaringType != null)
			{
				compose = type.DeclaringType.FullName + CAL.A(33489) + type.Name;
			}
			else
			{
				if (type.Namespace == null || type.Namespace.Length == 0)
				{
					compose = type.Name;
				}
				else
				{
					compose = type.Namespace + CAL.A(23757) + type.Name;
				}
			}

			if (ShortTypenameReferences.TryGetValue(compose, out useShort))
			{
				return useShort;
			}

			return compose;
		}

		/// <summary>
		/// Methods in assemblies chosen by ShouldUseClear get the token-based form, others their
		/// plain name. The field overload below follows the same rule with its own prefix.
		/// </summary>
		internal static string CreateClearName(MethodBase m)
		{
			if (ShouldUseClear(m.DeclaringType))
			{
				object[] parts = { CAL.A(33492), GetAssemblyName(m.DeclaringType.Assembly), CAL.A(19039), m.MetadataToken, CAL.A(33392) };

				return string.Concat(parts);
			}

			return m.Name;
		}

		internal static string CreateClearName(FieldInfo fld)
		{
			if (ShouldUseClear(fld.DeclaringType))
			{
				object[] parts = { CAL.A(33501), GetAssemblyName(fld.DeclaringType.Assembly), CAL.A(19039), fld.MetadataToken, CAL.A(33392) };

				return string.Concat(parts);
			}

			return fld.Name;
		}

		/// <summary>
		/// Always token-based, whatever ShouldUseClear returns, with the position appended after
		/// the method token.
		/// </summary>
		internal static string CreateShadowedParameterName(MethodBase m, int posn)
		{
			object[] parts = { CAL.A(33510), GetAssemblyName(m.DeclaringType.Assembly), CAL.A(19039), m.MetadataToken, CAL.A(19039), posn.ToString(), CAL.A(33392) };

			return string.Concat(parts);
		}

		/// <summary>
		/// The result is cached per assembly full name. On a miss, the assembly's attributes are
		/// scanned for one whose full type name is SignatureAttributeClassName plus a fixed suffix.
		/// The first match decides the result; with no match, the no-match value is cached.
		/// </summary>
		internal static bool ShouldUseClear(Type type)
		{
			string assemblyName = type.Assembly.FullName;
			bool useClear;
			if (!SignedAssemblies.TryGetValue(assemblyName, out useClear))
			{
				object[] attributes = type.Assembly.GetCustomAttributes(DAL.A(12104) != 0);
				for (int i = DAL.A(12108); i < attributes.Length; i += DAL.A(12120))
				{
					object attribute = attributes[i];
					if (attribute.GetType().FullName == string.Concat(SignatureAttributeClassName, CAL.A(33519)))
					{
						SignedAssemblies[assemblyName] = DAL.A(12112) != 0;
						return DAL.A(12116) != 0;
					}
				}
				SignedAssemblies[assemblyName] = DAL.A(12124) != 0;
				return DAL.A(12128) != 0;
			}

			return useClear;
		}

		/// <summary>
		/// Example: a base that already ends in the separator gets name appended directly, and one
		/// without gets separator plus name, so both give the same joined string. parentName must
		/// not be null.
		/// </summary>
		internal static string ComposeCallerFullname(string parentName, String name)
		{
			string returnValue = parentName;

			if (returnValue.EndsWith(CAL.A(33489)))
			{
				returnValue = returnValue + name;
			}
			else
			{
				returnValue = returnValue + CAL.A(33489) + name;
			}

			return returnValue;
		}

		/// <summary>
		/// Each non-empty name is written with a fixed joiner and its escaped value, and pairs are
		/// separated by a fixed string. An empty name skips its value, and a null value adds
		/// nothing after the joiner. If values is shorter than names, the index error is caught and
		/// an empty body is returned.
		/// </summary>
		internal static string BuildNameValues(string[] names, string[] values)
		{
			string result = string.Empty;
			StringBuilder sb = new StringBuilder();
			try
			{
				for (int i = DAL.A(12132); i < names.Length; i += DAL.A(12140))
				{
					if (!string.IsNullOrEmpty(names[i]))
					{
						if (sb.Length > DAL.A(12136))
						{
							sb.Append(CAL.A(33475));
						}
						sb.Append(names[i]);
						sb.Append(CAL.A(33564));
						sb.Append(EscapePostData(values[i]));
					}
				}

				result = sb.ToString();
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Null in gives null out; otherwise the text is always encoded as UTF-8 before escaping.
		/// </summary>
		internal static string EscapePostData(string stringToEscape)
		{
			if (stringToEscape == null)
			{
				return null;
			}

			return PercentEncode(stringToEscape, Encoding.UTF8);
		}

		internal static string PercentEncode(string stringToEscape, Encoding encoding)
		{
			if (stringToEscape == null)
			{
				return null;
			}

			byte[] percentByte = PercentEncodeToBytes(stringToEscape, encoding);
			return Encoding.ASCII.GetString(percentByte, DAL.A(12144), percentByte.Length);
		}

		internal static byte[] PercentEncodeToBytes(string stringToEscape, Encoding encoding)
		{
			if (stringToEscape == null)
			{
				return null;
			}

			byte[] buffer = encoding.GetBytes(stringToEscape);
			return PercentEncode(buffer, DAL.A(12148), buffer.Length, DAL.A(12152) != 0);
		}

		/// <summary>
		/// The first pass counts bytes equal to one DAL.A value and bytes that fail UnsafeBitCheck;
		/// with nothing counted and alwaysCreateNewReturnValue off, the input array itself is
		/// returned. The second pass copies bytes that pass UnsafeBitCheck, writes one replacement
		/// byte for the counted value, and writes every other byte as three bytes: a marker and two
		/// characters from its shifted and masked halves. The buffer size must cover those two
		/// extra bytes per escaped byte.
		/// </summary>
		private static byte[] PercentEncode(byte[] buffer, int offset, int count, bool alwaysCreateNewReturnValue)
		{
			int cUnsafe = DAL.A(12156);
			int cNonAscii = DAL.A(12160);
			for (int i = DAL.A(12164); i < count; i += DAL.A(12180))
			{
				char ch = (char)buffer[offset + i];
				if (ch == DAL.A(12168))
				{
					cUnsafe += DAL.A(12172);
				}
				else if (!UnsafeBitCheck(ch))
				{
					cNonAscii += DAL.A(12176);
				}
			}
			if (!alwaysCreateNewReturnValue && cUnsafe == 0 && cNonAscii == 0)
			{
				return buffer;
			}

			byte[] expandedBuffer = new byte[count + cNonAscii * DAL.A(12184)];
			int pos = DAL.A(12188);
			for (int i = DAL.A(12192); i < count; i += DAL.A(12240))
			{
				byte b = buffer[offset + i];
				char ch = (char)b;
				if (UnsafeBitCheck(ch))
				{
					expandedBuffer[pos] = b;
					pos += DAL.A(12196);
				}
				else if (ch == DAL.A(12200))
				{
					expandedBuffer[pos] = (byte)DAL.A(12208);
					pos += DAL.A(12204);
				}
				else
				{
					expandedBuffer[pos] = (byte)DAL.A(12216);
					pos += DAL.A(12212);

					expandedBuffer[pos] = (byte)UnsafeCharToHex(b >> DAL.A(12224) & DAL.A(12228));
					pos += DAL.A(12220);

					expandedBuffer[pos] = (byte)UnsafeCharToHex(b & DAL.A(12236));
					pos += DAL.A(12232);
				}
			}

			return expandedBuffer;
		}

		/// <summary>
		/// Maps a small number to a character, adding one DAL.A offset up to a DAL.A limit and a
		/// different offset above it.
		/// </summary>
		internal static char UnsafeCharToHex(int b)
		{
			if (b <= DAL.A(12244))
			{
				return (char)(b + DAL.A(12248));
			}
			return (char)(b - DAL.A(12252) + DAL.A(12256));
		}

		/// <summary>
		/// Returns one DAL.A result for three character ranges and for four of eight consecutive
		/// codes starting at a base, and the other result for the rest.
		/// </summary>
		internal static bool UnsafeBitCheck(char ch)
		{
			if ((ch >= DAL.A(12260) && ch <= DAL.A(12264)) || (ch >= DAL.A(12268) && ch <= DAL.A(12272)) || (ch >= DAL.A(12276) && ch <= DAL.A(12280)))
			{
				return DAL.A(12284) != 0;
			}

			if (ch == DAL.A(12288))
			{
				return DAL.A(12300) != 0;
			}

			switch (ch - DAL.A(12292))
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 6:
				case 7:
					{
						return DAL.A(12300) != 0;
					}
				case 4:
				case 5:
					{
						return DAL.A(12304) != 0;
					}
			}

			if (ch == DAL.A(12296))
			{
				return DAL.A(12300) != 0;
			}

			return DAL.A(12304) != 0;
		}

		/// <summary>
		/// Throws InvalidOperationException for a null or empty destination. UploadRequestCreated
		/// subscribers get the request before Method and ContentType are set, so those two are
		/// overwritten afterwards. A body is written only when longer than a DAL.A length. A
		/// non-empty reply is parsed with XmlResolver null, so no external resources are fetched,
		/// and the root's text is returned; a parse failure throws a new exception that
		/// UploadException records.
		/// </summary>
		internal static string PostFormData(string destination, string encodedUrlName, string[] urlParameterNames, string[] urlParameterValues, Exception sourceEx)
		{
			if (destination == null || destination.Length == 0)
			{
				throw new InvalidOperationException(CAL.A(33567));
			}

			string newUrl = ComposeCallerFullname(destination, encodedUrlName);

			HttpWebRequest responseData = (HttpWebRequest)WebRequest.Create(newUrl);

			if (uploadRequestCreated != null)
			{
				CKK args = new CKK(responseData, sourceEx);

				uploadRequestCreated(null, args);
			}

			responseData.Method = CAL.A(33660);
			responseData.ContentType = CAL.A(33669);

			string postData = BuildNameValues(urlParameterNames, urlParameterValues);
			byte[] byteArray = Encoding.ASCII.GetBytes(postData);
			responseData.ContentLength = byteArray.Length;

			if (byteArray.Length > DAL.A(12308))
			{
				Stream dataStream = responseData.GetRequestStream();
				dataStream.Write(byteArray, DAL.A(12312), byteArray.Length);
				dataStream.Close();
			}

			WebResponse response = responseData.GetResponse();

			StreamReader reader = new StreamReader(response.GetResponseStream());
			string returnMessage = reader.ReadToEnd();

			if (returnMessage.Length > DAL.A(12316))
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(returnMessage);
					returnMessage = doc.DocumentElement.InnerText;
				}
				catch
				{
					Exception newEx =
						new Exception(CAL.A(33736));

					throw newEx;
				}
			}

			return returnMessage;
		}

		#endregion

		private class CompressionHeader
		{
			private CompressionFlags flags;
		}

		/// <summary>
		/// Ignores position and IL offset. Two ordinary methods are equal when metadata token and
		/// declaring type match, two special ones when their names match, and a mixed pair gets a
		/// DAL.A result. The hash XORs the token with the declaring type's hash, which agrees with
		/// the ordinary case.
		/// </summary>
		internal class StackFrameComparer : IEqualityComparer<ZJK>, IEqualityComparer<StackFrame>
		{
			bool IEqualityComparer<ZJK>.Equals(ZJK x, ZJK y)
			{
				return AreEqual(x, y);
			}

			int IEqualityComparer<ZJK>.GetHashCode(ZJK item)
			{
				return item.A.GetMethod().MetadataToken ^ item.A.GetMethod().DeclaringType.GetHashCode();
			}

			bool IEqualityComparer<StackFrame>.Equals(StackFrame x, StackFrame y)
			{
				return AreEqual(x, y);
			}

			int IEqualityComparer<StackFrame>.GetHashCode(StackFrame frame)
			{
				return frame.GetMethod().MetadataToken ^ frame.GetMethod().DeclaringType.GetHashCode();
			}

			internal static bool AreEqual(ZJK x, ZJK y)
			{
				return AreEqual(x.A, y.A);
			}

			internal static bool AreEqual(StackFrame x, StackFrame y)
			{
				MethodBase first = x.GetMethod();
				MethodBase second = y.GetMethod();
				bool firstSpecial = CBL.HasSpecialMethodType(first);
				bool secondSpecial = CBL.HasSpecialMethodType(second);

				if (firstSpecial && secondSpecial)
				{
					return first.Name == second.Name;
				}

				if (!firstSpecial && !secondSpecial)
				{
					if (first.MetadataToken == second.MetadataToken)
					{
						return first.DeclaringType.Equals(second.DeclaringType);
					}
					return DAL.A(12340) != 0;
				}

				return DAL.A(12344) != 0;
			}
		}

		/// <summary>
		/// Orders assemblies by full name for WriteAssemblyInfo. If the comparison throws, a DAL.A
		/// constant is returned instead.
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
				return DAL.A(12348);
			}
		}

		/// <summary>
		/// Orders processes by name for WriteProcessInfo. ProcessName throws once a process has
		/// exited, and the comparer then returns a DAL.A constant.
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
				return DAL.A(12352);
			}
		}

		/// <summary>
		/// Starts an element when created and ends it on Dispose, so a using block keeps start and
		/// end tags paired even when its body throws. The private constructor forces creation
		/// through Wrapper.
		/// </summary>
		internal class XmlElementWrapper : IDisposable
		{
			private XmlWriter writer;

			private XmlElementWrapper()
			{
			}

			internal static IDisposable Wrapper(XmlWriter xtw, string elementName)
			{
				XmlElementWrapper wrapper = new XmlElementWrapper();
				wrapper.Start(xtw, elementName);
				return wrapper;
			}

			private void Start(XmlWriter xtw, string elementName)
			{
				writer = xtw;
				xtw.WriteStartElement(elementName);
			}

			void IDisposable.Dispose()
			{
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Bit flags whose values are distinct powers of two, so WriteCompressionIdentifier can OR
		/// them into one header value.
		/// </summary>
		private enum CompressionFlags : int
		{
			None = 0,
			FlatFormat = 1,
			Compressed = 2,
			Encrypted = 4,
			Signed = 8,
		}
	}
	#endregion
}
