/*
 * Handles an unrecoverable exception by creating a timestamped crash folder, writing the exception
 * text into it, asking the main window's project manager to save open files there, and showing the
 * saved .smd and .v files in a crash log viewer before the process ends. ReportCrash runs these
 * steps in order on the calling thread. It then hands a CrashViewerState holding the folder path
 * and file list to a new STA thread that runs the viewer with its own dispatcher loop. The calling
 * thread waits for that thread, so the process exits only after the viewer window closes.
 */
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner;
using ScanMasterDesigner.Diagnostic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace A
{
    internal static class CrashReporter
    {
        internal static string FrameworkDescription => ".NET Core 3.1.2";

        internal static bool IsNetFramework
        {
            get
            {
                string description = FrameworkDescription;
                string value = ".NET Core";
                StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
                // FrameworkDescription contains ".NET Core", so IndexOf returns 0 and this
                // property yields false.
                return description.IndexOf(value, comparisonType) < 0;
            }
        }

        internal static void ReportCrash(MXK mainWindow, Exception exception)
        {
            CrashViewerState state = new CrashViewerState();
            DateTime now = DateTime.Now;
            // The year is padded to four digits and the other fields to two, and the time parts
            // are joined with underscores because colons are not allowed in Windows folder names.
            state.reportFolder = Path.Combine(ApplicationFolders.CrashReportContainerFolder, string.Format(CultureInfo.CurrentCulture, "CrashReport_{0:D4}-{1:D2}-{2:D2} {3:D2}_{4:D2}_{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second));
            state.reportFolder = Path.GetFullPath(state.reportFolder);
            if (!Directory.Exists(state.reportFolder))
            {
                DirectoryInfo directoryInfo = Directory.CreateDirectory(state.reportFolder);
            }
            string value = RYK.A(exception, FrameworkDescription, now);
            // Encoding.Unicode writes the report as UTF-16 little-endian with a byte order mark.
            File.WriteAllText(Path.Combine(state.reportFolder, "CrashInformation.txt"), value, Encoding.Unicode);
            if (mainWindow != null)
            {
                try
                {
                    mainWindow.ProjectEditorManager.SaveAllOpenedFilesOnCrashing(state.reportFolder);
                }
                catch
                {
                }
            }
            state.crashFiles = new Collection<string>();
            List<string> list = new List<string>
            {
                ".smd",
                ".v"
            };
            if (Directory.Exists(state.reportFolder))
            {
                string[] allFiles = Directory.GetFiles(state.reportFolder);
                for (int i = 0; i < allFiles.Length; i++)
                {
                    string text = allFiles[i];
                    // GetExtension includes the leading dot and the list comparison is
                    // case-sensitive, so "A.SMD" is not picked up.
                    if (list.Contains(Path.GetExtension(text)))
                    {
                        state.crashFiles.Add(text);
                    }
                }
            }
            TYK.Instance.CF();
            Thread thread = new Thread(state.ShowViewer)
            {
                Name = AYK.ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread
            };
            // WPF windows need a single-threaded apartment thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Join blocks until ShowViewer's dispatcher loop ends, which happens only after the
            // viewer window closes; then Exit(0) ends the process.
            thread.Join();
            Environment.Exit(0);
        }

        private sealed class CrashViewerState
        {
            public Collection<string> crashFiles;
            public string reportFolder;

            public CrashViewerState()
            {
            }

            internal void ShowViewer()
            {
                CrashLogViewer crashLogViewer = new CrashLogViewer(crashFiles);
                crashLogViewer.SavingPath = Path.Combine(reportFolder, "CrashInformation.txt");
                crashLogViewer.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // Closed fires on the viewer thread, so CurrentDispatcher here is that thread's
                // dispatcher, and shutting it down makes Dispatcher.Run return.
                crashLogViewer.Closed += (sender, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                crashLogViewer.Show();
                Dispatcher.Run();
            }
        }
    }
}
