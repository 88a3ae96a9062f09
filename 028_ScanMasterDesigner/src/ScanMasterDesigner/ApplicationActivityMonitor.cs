/*
 * Detects when the thread that starts monitoring stops processing its dispatcher queue, and offers
 * the user a way to save open work and end the process. A DispatcherTimer on that thread stamps
 * lastAccessTime every second. A background watchdog thread compares that stamp with the clock
 * every second, and once it is more than 25 seconds old it shows a tray icon and a notifier
 * window. The icon and window live on a separate STA thread with its own dispatcher, so they stay
 * usable while the monitored thread is stuck, and the watchdog hides them again when the stamp
 * becomes fresh. The notifier has this object as its data context, and the save-and-exit command
 * writes all open files to a timestamped crash folder, reports the result and kills the process.
 */
namespace ScanMasterDesigner
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Threading;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// One shared instance is reached through Instance, and its fields are touched from three
    /// threads: the monitored thread (timer ticks), the watchdog thread and the notifier thread.
    /// </summary>
    internal class ApplicationActivityMonitor: PropertyStoreViewModelBase, IDisposable
    {
        /// <summary>
        /// Milliseconds without a heartbeat before the notifier is shown; with a one-second poll, a
        /// stall shows up between about 25 and 26 seconds after the last tick that ran.
        /// </summary>
        private const int WATCHDOG_TIMEOUT = 25000;

        private static ApplicationActivityMonitor g_ApplicationActivityMonitor;

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private TaskbarNotifier taskbarNotifier;
        /// <summary>
        /// Dispatcher of the notifier thread; it stays null until that thread has built the icon
        /// and window, and the watchdog skips its checks while it is null.
        /// </summary>
        private Dispatcher taskbarNotifierDispatcher;

        private bool isWatchdogEnabled;
        /// <summary>
        /// Lets the watchdog thread decide without touching UI objects; it is written only inside
        /// SetTaskbarNotifierVisible, which runs on the notifier thread.
        /// </summary>
        private bool isTaskbarNotifierShown;

        private DispatcherTimer accessActivityCheckTimer;
        private Thread watchdogThread;
        /// <summary>
        /// Heartbeat stamp written by the timer tick on the monitored thread and read by the
        /// watchdog thread.
        /// </summary>
        private DateTime lastAccessTime;

        private IApplicationService applicationService;

        private bool disposed;

        public ApplicationActivityMonitor()
        {
        }

        public static ApplicationActivityMonitor Instance
        {
            get
            {
                try
                {
                    if (g_ApplicationActivityMonitor is null)
                    {
                        // CompareExchange stores the new instance only if the field is still null,
                        // so when two threads race, both return the instance that won and the
                        // other one is dropped.
                        Interlocked.CompareExchange(ref g_ApplicationActivityMonitor, new ApplicationActivityMonitor(), null);
                    }

                    return g_ApplicationActivityMonitor;
                }
                catch(Exception exception)
                {
                    // Members here follow the same pattern: pass the exception and the relevant
                    // context values to WriteCrash, then rethrow so the caller still sees the
                    // failure.
                    WriteCrash(exception);
                    throw;
                }

            }
        }

        public IApplicationService ApplicationService
        {
            get
            {
                try
                {
                    return this.applicationService;
                }
                catch(Exception exception)
                {
                    WriteCrash(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.applicationService = value;
                }
                catch(Exception exception)
                {
                    WriteCrash(exception, this, value);
                    throw;
                }
            }
        }

        public DelegateCommand SaveAllAndExitCommand
        {
            get
            {
                try
                {
                    // A new command object is built on each read of the property.
                    return new DelegateCommand(this.HandleSaveAllAndExitCommandExecuted);
                }
                catch(Exception exception)
                {
                    WriteCrash(exception, this);
                    throw;
                }
            }
        }

        private void SetTaskbarNotifierVisible(bool enabled)
        {
            try
            {
                if (enabled)
                {
                    // The tray icon's Visible state is the guard, so a repeated show or hide
                    // request does nothing while the notifier is already in that state.
                    if (!this.notifyIcon.Visible)
                    {
                        this.isTaskbarNotifierShown = true;

                        this.notifyIcon.Visible = true;

                        this.taskbarNotifier.Show();

                        this.taskbarNotifier.Notify();
                    }
                }
                else
                {
                    if (this.notifyIcon.Visible)
                    {
                            this.isTaskbarNotifierShown = false;

                            this.notifyIcon.Visible = false;

                            this.taskbarNotifier.ForceHidden();
                    }
                }
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this, enabled);
                throw;
            }
        }

        private void Monitoring()
        {
            var sleepTime = default(int);
            var diff_t = default(TimeSpan);

            try
            {
                // The watchdog polls once per second.
                sleepTime = 1000;


                // Stop clears this flag, but the loop only notices after the current sleep, so the
                // thread can run up to about a second longer.
                while (this.isWatchdogEnabled)
                {
                    if (this.taskbarNotifierDispatcher != null)
                    {

                        // Example: if the last tick ran 26000 ms ago, the difference exceeds 25000
                        // and the notifier is shown; once the monitored thread resumes, its next
                        // tick makes the difference well under 25000 and the next pass hides it.
                        diff_t = DateTime.Now - this.lastAccessTime;

                        if ((!(this.isTaskbarNotifierShown)) && (diff_t.TotalMilliseconds > WATCHDOG_TIMEOUT))
                        {
                            // Invoke is synchronous, so the watchdog waits until the notifier
                            // thread has run the call, and isTaskbarNotifierShown is already
                            // updated on the next pass.
                            this.taskbarNotifierDispatcher.Invoke(new System.Action(this.ShowTaskbarNotifier));
                        }

                        if (this.isTaskbarNotifierShown)
                        {
                            // At exactly 25000 ms neither branch runs, so the current state is
                            // kept.
                            if (diff_t.TotalMilliseconds < WATCHDOG_TIMEOUT)
                            {
                                this.taskbarNotifierDispatcher.Invoke(new System.Action(this.HideTaskbarNotifier));
                            }
                        }
                    }

                    Thread.Sleep(sleepTime);
                }
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this, sleepTime, diff_t);
                throw;
            }
        }

        private void StartActivityCheck()
        {
            try
            {
                // The notifier gets its own STA thread because WPF windows and WinForms tray icons
                // need a single-threaded apartment, and a separate message loop keeps them working
                // while the monitored thread is stalled.
                var updateUINotificationThread = new Thread(new ThreadStart(UpdateUINotificationThread));
                updateUINotificationThread.Name = ThreadNames.ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread;
                updateUINotificationThread.SetApartmentState(ApartmentState.STA);
                updateUINotificationThread.Start();
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }

        private void UpdateUINotificationThread()
        {
            try
            {
                this.UpdateUINotification();
                this.taskbarNotifier = new TaskbarNotifier();
                this.taskbarNotifier.DataContext = this;
                // The dispatcher is published only after the icon and window exist, so the
                // watchdog cannot invoke them before they are created.
                this.taskbarNotifierDispatcher = Dispatcher.CurrentDispatcher;
                        
                // Pumps this thread's queue, where the watchdog's Invoke calls run, and blocks
                // until Stop requests shutdown.
                Dispatcher.Run();
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }

        private void UpdateUINotification()
        {
            Icon notifyIconForAssociatedIconUsingExtraction = null;

            try
            {
                this.notifyIcon = new System.Windows.Forms.NotifyIcon();

                // The tray icon reuses the icon associated with the running executable.
                notifyIconForAssociatedIconUsingExtraction = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

                this.notifyIcon.Icon = notifyIconForAssociatedIconUsingExtraction;
                this.notifyIcon.Text = LocalizingResources.Application_ScanMasterDesigner;
                // Clicking the tray icon calls Notify on the notifier window again.
                this.notifyIcon.Click += new System.EventHandler(this.NotifyIcon_Click);
            }
            catch (Exception exception)
            {
                WriteCrash(exception, this, notifyIconForAssociatedIconUsingExtraction);
                throw;
            }
        }

        private void NotifyIcon_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.taskbarNotifier.Notify();
            }
            catch (Exception exception)
            {
                WriteCrash(exception, this, sender, e);
                throw;
            }
        }

        private void OnAccessActivityCheckTimeTick(object sender, System.EventArgs e)
        {
            try
            {
                // This only runs while the monitored thread's dispatcher is processing its queue,
                // so a blocked thread leaves the stamp unchanged until it ages past the watchdog
                // timeout.
                this.lastAccessTime = DateTime.Now;
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this, sender, e);
                throw;
            }

        }

        private void SaveOpenProjectDocuments()
        {
            var now = default(DateTime);
            var folder = default(string);
            var exception = default(Exception);

            try
            {
                this.taskbarNotifier.ForceHidden();

                now = DateTime.Now;

                var sampleFolderByDateAndTime = WelveVex.ScanDevice.Base.ApplicationFolders.CrashReportContainerFolder;
        
                 
                var systemCurrentCultureInfo = System.Globalization.CultureInfo.CurrentCulture;

                // Four-digit year, two-digit month and day, an underscore, then two-digit hour,
                // minute and second, which gives folder names of 15 characters.
                var formatSamparatorForSampleTree = "{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}";
      
                var arrayOfDataTimeObjects = new object[]
                {
                    now.Year,
                    now.Month,
                    now.Day,
                    now.Hour,
                    now.Minute,
                    now.Second
                };

                var temp_UsingCombineMethod = Path.Combine(sampleFolderByDateAndTime, string.Format(systemCurrentCultureInfo, formatSamparatorForSampleTree, arrayOfDataTimeObjects));

                folder = Path.GetFullPath(temp_UsingCombineMethod);

                // If a folder with this second's name already exists, saving and the confirmation
                // are skipped, and the process is still killed below.
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);     
     
                        this.ApplicationService
                            .ProjectEditorManager
                            .SaveAllOpenedFilesOnCrashing(folder);

                        var confirmTitleFormat = LocalizingResources.ApplicationActivitityMonitor_AppTerminated;
                   
                        var result = Framework.Extensions.MessageBoxUtil.ShowError(confirmTitleFormat, new object[] { folder });
                    }
                    catch (Exception temp_Exception)
                    {
                        // A failure while creating the folder or saving is shown to the user
                        // instead of propagating, and it is kept for the outer crash report, so
                        // the kill below still happens.
                        exception            = temp_Exception;   

                        var errorTitle       = LocalizingResources.ApplicationActivitityMonitor_FileSavingFailed;  

                        var result           = Framework.Extensions.MessageBoxUtil.ShowError(errorTitle, new object[] { exception.Message });
                    } 
                }

                // Every path that reaches here kills the process, whether saving succeeded or not.
                var currentProcess = Process.GetCurrentProcess();
                currentProcess.Kill();
            }
            catch(Exception exception2)
            {
                WriteCrash(exception2, this, now, folder, exception);
                throw;
            }
        }

        public void BeginMonitoring()
        {
            var monitoringInterval = default(TimeSpan);

            try
            {
                // The flag is set before the watchdog starts so its loop does not exit on the
                // first check.
                this.isWatchdogEnabled = true;

                // Seeding the stamp keeps the first checks from comparing against DateTime's
                // default value, which would look like a very long stall and show the notifier at
                // once.
                this.lastAccessTime = DateTime.Now;

                this.StartActivityCheck();

                this.watchdogThread = new Thread(new ThreadStart(this.Monitoring));
                this.watchdogThread.Name = ThreadNames.ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread;
                this.watchdogThread.Start();


                // A DispatcherTimer ticks on the dispatcher of the thread that created it, so the
                // caller of BeginMonitoring is the thread being monitored, and it must run a
                // dispatcher loop.
                this.accessActivityCheckTimer = new DispatcherTimer();
                monitoringInterval = new TimeSpan(0, 0, 1);

                this.accessActivityCheckTimer.Interval = monitoringInterval;
                this.accessActivityCheckTimer.Tick += new System.EventHandler(this.OnAccessActivityCheckTimeTick);
                this.accessActivityCheckTimer.Start();

            }
            catch(Exception exception)
            {
                WriteCrash(exception, this, monitoringInterval);
                throw;
            }
        }

        internal void Stop()
        {
            try
            {
                this.isWatchdogEnabled = false;

                // The dispatcher is still null if the notifier thread has not finished setting up
                // or monitoring never began.
                if (!(taskbarNotifierDispatcher is null))
                {

                    // Queues a shutdown that ends Dispatcher.Run on the notifier thread; this call
                    // returns without waiting for it.
                    taskbarNotifierDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                }
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }

        public void Dispose()
        {
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Only the NotifyIcon is released, and only on the Dispose() path; later calls
                // find the disposed flag set and do nothing.
                if (!(this.disposed))
                {
                    if (disposing && !(notifyIcon is null))
                    {
                        this.notifyIcon.Dispose();
                    }
                }

                this.disposed = true;
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this, disposing);
                throw;
            }
        }

        private void HandleSaveAllAndExitCommandExecuted()
        {
            try
            {
                this.SaveOpenProjectDocuments();
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Passed as an Action to the notifier dispatcher by the watchdog, so the visibility change
        /// runs on the notifier thread.
        /// </summary>
        private void ShowTaskbarNotifier()
        {
            try
            {
                this.SetTaskbarNotifierVisible(true);
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }

        private void HideTaskbarNotifier()
        {
            try
            {
                this.SetTaskbarNotifierVisible(false);
            }
            catch(Exception exception)
            {
                WriteCrash(exception, this);
                throw;
            }
        }
    }
}
