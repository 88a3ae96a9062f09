/*
 * Handles a fatal exception by writing a crash report and then ending the process. HandleCrash
 * creates a folder named from the current date and time and writes the report there. It asks the
 * editor manager to save open files into that folder and collects files with two given extensions.
 * It then shows a CrashLogViewer on a separate thread with its own dispatcher, waits for that
 * window to close and calls Environment.Exit, so it never returns normally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Diagnostic;
using ScanMasterDesigner.Framework;

namespace A
{
	internal static class CrashLogHelper
	{
		internal static string ApplicationDescription
		{
			get
			{
				try
				{
					return HXK.A(21826);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static bool IsMarkerAbsent
		{
			get
			{
				try
				{
					return ApplicationDescription.IndexOf(HXK.A(21887), (StringComparison)IXK.A(5540)) < IXK.A(5544);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static void HandleCrash(RUK application, Exception exception)
		{
			DateTime now = default(DateTime);
			string report = null;
			List<string> extensions = null;
			string[] files = null;
			int index = 0;
			string file = null;
			try
			{
				now = DateTime.Now;
				// Year through second are passed as format arguments for the folder name; the
				// format string itself comes from HXK.A.
				object[] folderNameParts = new object[IXK.A(5548)];
				folderNameParts[IXK.A(5552)] = now.Year;
				folderNameParts[IXK.A(5556)] = now.Month;
				folderNameParts[IXK.A(5560)] = now.Day;
				folderNameParts[IXK.A(5564)] = now.Hour;
				folderNameParts[IXK.A(5568)] = now.Minute;
				folderNameParts[IXK.A(5572)] = now.Second;
				string crashFolder = Path.Combine(ApplicationFolders.CrashReportContainerFolder, string.Format(CultureInfo.CurrentCulture, HXK.A(21906), folderNameParts));
				crashFolder = Path.GetFullPath(crashFolder);
				if (!Directory.Exists(crashFolder))
				{
					Directory.CreateDirectory(crashFolder);
				}
				report = WVK.A(exception, ApplicationDescription, now);
				// Encoding.Unicode writes UTF-16 with a byte order mark; the same file name is
				// later given to the viewer as SavingPath.
				File.WriteAllText(Path.Combine(crashFolder, HXK.A(21953)), report, Encoding.Unicode);
				if (application != null)
				{
					// Errors while saving open files are swallowed so the viewer still appears and
					// the process still exits; when application is null nothing is saved.
					try
					{
						application.ProjectEditorManager.SaveAllOpenedFilesOnCrashing(crashFolder);
					}
					catch
					{
					}
				}
				Collection<string> crashFiles = new Collection<string>();
				extensions = new List<string>
				{
					HXK.A(22034),
					HXK.A(22043)
				};
				if (Directory.Exists(crashFolder))
				{
					files = Directory.GetFiles(crashFolder);
					for (index = IXK.A(5576); index < files.Length; index += IXK.A(5580))
					{
						file = files[index];
						// Path.GetExtension includes the leading dot and List.Contains compares
						// case-sensitively, so a file whose extension differs only in case is not
						// collected.
						if (extensions.Contains(Path.GetExtension(file)))
						{
							crashFiles.Add(file);
						}
					}
				}
				YVK.Instance.CF();
				// Closing the viewer calls BeginInvokeShutdown on this thread's own dispatcher,
				// which ends Dispatcher.Run and lets the thread finish.
				Thread thread = new Thread(() =>
				{
					try
					{
						CrashLogViewer viewer = new CrashLogViewer(crashFiles)
						{
							SavingPath = Path.Combine(crashFolder, HXK.A(21953)),
							WindowStartupLocation = (WindowStartupLocation)IXK.A(10044)
						};
						viewer.Closed += (sender, args) =>
						{
							try
							{
								Dispatcher.CurrentDispatcher.BeginInvokeShutdown((DispatcherPriority)IXK.A(10040));
							}
							catch (Exception shutdownException)
							{
								HYK.C(shutdownException);
								throw;
							}
						};
						viewer.Show();
						Dispatcher.Run();
					}
					catch (Exception viewerException)
					{
						HYK.C(viewerException);
						throw;
					}
				})
				{
					Name = FVK.ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread
				};
				// SetApartmentState must be called before Start, otherwise it throws.
				thread.SetApartmentState((ApartmentState)IXK.A(5584));
				thread.IsBackground = IXK.A(5588) != 0;
				thread.Start();
				// Join blocks the crashing thread until the viewer closes, so Exit runs only after
				// the user dismisses it.
				thread.Join();
				Environment.Exit(IXK.A(5592));
			}
			catch (Exception ex)
			{
				HYK.G(ex, application, exception, now, report, extensions, files, index, file);
				throw;
			}
		}
	}
}
