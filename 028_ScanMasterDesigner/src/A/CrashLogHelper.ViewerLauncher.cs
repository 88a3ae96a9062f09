/*
 * On a crash, creates a folder named from the current time under the crash report container and
 * writes an exception report into it. If an application is given, it also asks that application to
 * save its open editor files there. It then gathers the folder's files that match two chosen
 * extensions and shows them in a CrashLogViewer. The viewer runs on a separate thread with its own
 * dispatcher loop. HandleCrash joins that thread and then exits the process. ViewerLauncher
 * carries the folder and file list into the thread, and ViewerClosedHandler shuts the thread's
 * dispatcher down when the window closes.
 */
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Diagnostic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace A
{
    internal static class CrashLogHelper
    {
        /// <summary>
        /// Returns a fixed string from OJK.A on every call. HandleCrash passes it into the report,
        /// and LacksMarker searches it.
        /// </summary>
        internal static string ApplicationText
        {
            get
            {
                string str = default;
                try
                {
                    str = OJK.A(21613);
                    return str;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)str);
                    throw;
                }
            }
        }

        /// <summary>
        /// Searches ApplicationText for a second string, with the comparison mode and the threshold
        /// both read from PJK.A. It reports whether the found index lies below that threshold.
        /// </summary>
        internal static bool LacksMarker
        {
            get
            {
                bool flag = default;
                try
                {
                    flag = CrashLogHelper.ApplicationText.IndexOf(OJK.A(21674), (StringComparison)PJK.A(7868)) < PJK.A(7872);
                    return flag;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)flag);
                    throw;
                }
            }
        }

        /// <summary>
        /// Does not return after success: it blocks until the viewer thread ends, then calls
        /// Environment.Exit. A null application only skips the editor save.
        /// </summary>
        internal static void HandleCrash(YGK application, Exception exception)
        {
            ViewerLauncher launcher = default;
            DateTime now = default;
            string report = default;
            List<string> extensions = default;
            Thread thread = default;
            bool createFolder = default, hasApplication = default, folderExists = default;
            string[] files = default, fileList = default;
            int index = default;
            string path = default;
            bool isWanted = default;
            try
            {
                launcher = new ViewerLauncher();
                now = DateTime.Now;
                string containerFolder = ApplicationFolders.CrashReportContainerFolder;
                CultureInfo currentCulture = CultureInfo.CurrentCulture;
                string format = OJK.A(21693);
                object[] formatArgs = new object[PJK.A(7876)];
                formatArgs[PJK.A(7880)] = (object)now.Year;
                formatArgs[PJK.A(7884)] = (object)now.Month;
                formatArgs[PJK.A(7888)] = (object)now.Day;
                formatArgs[PJK.A(7892)] = (object)now.Hour;
                formatArgs[PJK.A(7896)] = (object)now.Minute;
                formatArgs[PJK.A(7900)] = (object)now.Second;
                // The name is formatted with the current culture from the crash time's year
                // through second, so two crashes within the same second map to the same folder.
                string folderName = string.Format((IFormatProvider)currentCulture, format, formatArgs);
                launcher.crashFolder = Path.Combine(containerFolder, folderName);
                // The path is made absolute before the existence check, the report write and the
                // viewer's SavingPath all use it.
                launcher.crashFolder = Path.GetFullPath(launcher.crashFolder);
                // The existence flag is compared with a PJK.A value, and the folder is created
                // when they match. CreateDirectory also creates any missing parent folders.
                createFolder = (Directory.Exists(launcher.crashFolder) ? 1 : 0) == PJK.A(7904);
                if (createFolder)
                {
                    Directory.CreateDirectory(launcher.crashFolder);
                }
                report = DIK.A(exception, CrashLogHelper.ApplicationText, now);
                // The report is written as UTF-16 under a file name that ShowViewer reuses for the
                // viewer's SavingPath, so the viewer points at this same file.
                File.WriteAllText(Path.Combine(launcher.crashFolder, OJK.A(21740)), report, Encoding.Unicode);
                hasApplication = application != null;
                if (hasApplication)
                {
                    // The editor save is best effort: the bare catch swallows any exception, so
                    // listing the files and showing the viewer still go ahead.
                    try
                    {
                        application.ProjectEditorManager.SaveAllOpenedFilesOnCrashing(launcher.crashFolder);
                    }
                    catch
                    {
                    }
                }
                launcher.crashFiles = new Collection<string>();
                extensions = new List<string>()
                {
                    OJK.A(21821),
                    OJK.A(21830)
                };
                // Only top-level files are listed. Path.GetExtension includes the leading dot, and
                // List.Contains compares case-sensitively, so a file is kept only if its extension
                // text matches an entry exactly.
                folderExists = Directory.Exists(launcher.crashFolder);
                if (folderExists)
                {
                    files = Directory.GetFiles(launcher.crashFolder);
                    fileList = files;
                    index = PJK.A(7908);
                    for (; index < fileList.Length; index += PJK.A(7912))
                    {
                        path = fileList[index];
                        isWanted = extensions.Contains(Path.GetExtension(path));
                        if (isWanted)
                        {
                            launcher.crashFiles.Add(path);
                        }
                    }
                }
                DispatcherActivityMonitor.Instance.Stop();
                // SetApartmentState must be called before Start, as it is here. Join blocks the
                // crashing thread until the viewer thread's dispatcher loop ends.
                thread = new Thread(new ThreadStart(launcher.ShowViewer));
                thread.Name = NonLocalizingResources.ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread;
                thread.SetApartmentState((ApartmentState)PJK.A(7916));
                thread.IsBackground = PJK.A(7920) != 0;
                thread.Start();
                thread.Join();
                // Reached only after the viewer thread has finished. The exit code also comes from
                // PJK.A.
                Environment.Exit(PJK.A(7924));
            }
            catch (Exception ex)
            {
                // Every local, including those still at their defaults, is packed into an array
                // for OKK before the rethrow, so the filled slots show how far the method got.
                object[] state = new object[PJK.A(7928)];
                state[PJK.A(7932)] = (object)application;
                state[PJK.A(7936)] = (object)exception;
                state[PJK.A(7940)] = (object)launcher;
                state[PJK.A(7944)] = (object)now;
                state[PJK.A(7948)] = (object)report;
                state[PJK.A(7952)] = (object)extensions;
                state[PJK.A(7956)] = (object)thread;
                state[PJK.A(7960)] = (object)createFolder;
                state[PJK.A(7964)] = (object)hasApplication;
                state[PJK.A(7968)] = (object)folderExists;
                state[PJK.A(7972)] = (object)files;
                state[PJK.A(7976)] = (object)fileList;
                state[PJK.A(7980)] = (object)index;
                state[PJK.A(7984)] = (object)path;
                state[PJK.A(7988)] = (object)isWanted;
                OKK.A(ex, state);
                throw;
            }
        }

        /// <summary>
        /// HandleCrash sets both fields before it starts the thread that runs ShowViewer.
        /// </summary>
        private sealed class ViewerLauncher
        {
            public Collection<string> crashFiles;
            public string crashFolder;

            public ViewerLauncher()
            {
            }

            /// <summary>
            /// Runs on the viewer thread. It creates and shows the window, then Dispatcher.Run
            /// pumps this thread's messages until OnViewerClosed shuts the dispatcher down.
            /// </summary>
            internal void ShowViewer()
            {
                CrashLogViewer crashLogViewer = default;
                try
                {
                    crashLogViewer = new CrashLogViewer(this.crashFiles);
                    crashLogViewer.SavingPath = Path.Combine(this.crashFolder, OJK.A(21740));
                    crashLogViewer.WindowStartupLocation = (WindowStartupLocation)PJK.A(14940);
                    // The Closed delegate is created once and cached in a static field, so every
                    // later call reuses the same delegate bound to the singleton Instance.
                    EventHandler handler = ViewerClosedHandler.ClosedEventHandler;
                    if ((object)handler == null)
                    {
                        handler = new EventHandler(ViewerClosedHandler.Instance.OnViewerClosed);
                        ViewerClosedHandler.ClosedEventHandler = handler;
                    }
                    crashLogViewer.Closed += handler;
                    crashLogViewer.Show();
                    Dispatcher.Run();
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)crashLogViewer);
                    throw;
                }
            }
        }

        /// <summary>
        /// Holds the singleton and the cached delegate that ShowViewer attaches to the viewer's
        /// Closed event.
        /// </summary>
        [Serializable]
        private sealed class ViewerClosedHandler
        {
            public static readonly ViewerClosedHandler Instance;
            public static EventHandler ClosedEventHandler;

            static ViewerClosedHandler()
            {
                ViewerClosedHandler.Instance = new ViewerClosedHandler();
            }

            public ViewerClosedHandler()
            {
            }

            /// <summary>
            /// Closed fires on the viewer thread, so CurrentDispatcher is that thread's dispatcher.
            /// Shutting it down ends Dispatcher.Run in ShowViewer, which lets the thread finish and
            /// the Join in HandleCrash return.
            /// </summary>
            internal void OnViewerClosed(object sender, EventArgs e)
            {
                try
                {
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown((DispatcherPriority)PJK.A(14944));
                }
                catch (Exception ex)
                {
                    OKK.B(ex, (object)this, sender, (object)e);
                    throw;
                }
            }
        }
    }
}
