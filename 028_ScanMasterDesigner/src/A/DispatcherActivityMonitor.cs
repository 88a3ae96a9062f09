/*
 * Detects when the UI thread stops responding and offers a way out. A DispatcherTimer created by
 * Start on the watched UI thread stamps lastTimerTick on each tick. A separate monitoring thread
 * wakes periodically and measures how long ago that stamp was written. Through the dispatcher of a
 * third, STA notification thread, it then shows or hides a tray icon and a TaskbarNotifier window;
 * because the notifier lives on its own thread, it can still be drawn and clicked while the
 * watched thread is blocked. SaveAllAndExitCommand saves open files into a time-stamped crash
 * folder and kills the process, and Stop ends the loop and shuts the notification dispatcher down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Drawing;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Resources;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Forms;
using System.Globalization;

namespace A
{
    /// <summary>
    /// One shared object reached through Instance, whose fields are used from three threads: the UI
    /// thread writes lastTimerTick, the monitoring thread reads it together with iconChecked, and
    /// the notification thread creates the tray icon and notifier window and updates iconChecked.
    /// </summary>
    internal class DispatcherActivityMonitor : PropertyStoreViewModelBase, IDisposable
    {
        /// <summary>
        /// const for milliseconds
        /// </summary>
        private const int MILLISECONDS = 25000;

        /// <summary>
        /// Singleton instance object.
        /// </summary>
        private static DispatcherActivityMonitor instance;

        /// <summary>
        /// For system tray.
        /// </summary>
        private NotifyIcon applicationTrayIcon;

        /// <summary>
        /// NotifierForm instance
        /// </summary>
        TaskbarNotifier taskbarNotifier;

        /// <summary>
        /// Dispatcher of the notification thread.
        /// </summary>
        private Dispatcher syncContextDispatcher;

        /// <summary>
        /// Whether the monitoring loop is running.
        /// </summary>
        private bool isRunning;

        /// <summary>
        /// Notifier shown
        /// </summary>
        bool iconChecked;

        /// <summary>
        /// Timer to check application responding
        /// </summary>
        private DispatcherTimer monitoringTimer;

        /// <summary>
        /// Monitoring thread.
        /// </summary>
        private Thread threadMonitoring;

        /// <summary>
        /// Store the time when the monitor timer last ticked.
        /// </summary>
        private DateTime lastTimerTick;

        /// <summary>
        /// Reference for application service
        /// </summary>
        private IApplicationService applicationService;

        /// <summary>
        /// Whether the resources have been disposed.
        /// </summary>
        private bool disposedValue = PJK.A(8872) != 0;

        /// <summary>
        /// Get the singleton instance object.
        /// </summary>
        public static DispatcherActivityMonitor Instance
        {
            get
            {
                bool isMissing = default;

                try
                {
                    isMissing = instance == null;

                    if (isMissing)
                    {
                        // CompareExchange stores the new object only if instance is still null, so
                        // threads racing on first access all return the same stored object; an
                        // object built by a thread that lost the race is simply dropped.
                        Interlocked.CompareExchange<DispatcherActivityMonitor>(ref instance, new DispatcherActivityMonitor(), null);
                    }

                    return instance;
                }
                catch (Exception exc)
                {
                    // Like the other outer catch blocks in this class, it hands the exception and
                    // the relevant locals to OKK and rethrows with throw;, which keeps the
                    // original stack trace for the caller.
                    OKK.D(exc, isMissing, instance);

                    throw;
                }
            }
        }

        /// <summary>
        /// Reference for application service
        /// </summary>
        public IApplicationService ApplicationService
        {
            get
            {
                try
                {
                    return applicationService;
                }
                catch (Exception exc)
                {
                    OKK.A(exc, this);

                    throw;
                }
            }

            set
            {
                try
                {
                    applicationService = value;
                }
                catch (Exception exc)
                {
                    OKK.D(exc, this, value);

                    throw;
                }
            }
        }

        /// <summary>
        /// saveALLAndExit
        /// </summary>
        public DelegateCommand SaveAllAndExitCommand
        {
            get
            {
                DelegateCommand command = default;

                try
                {
                    // A new DelegateCommand is built on every read of this property; the notifier
                    // window, whose DataContext is this object, can reach it through binding.
                    command = new DelegateCommand(this.SaveAllAndExit);

                    return command;
                }
                catch (Exception exc)
                {
                    OKK.D(exc, this, command);

                    throw;
                }
            }
        }

        /// <summary>
        /// Switch notifier
        /// </summary>
        private void SwitchNotifier(bool show)
        {
            bool isShow = default;
            bool isHidden = default;
            bool isVisible = default;

            try
            {
                isShow = show;

                // Runs on the notification thread, through ShowNotifier or HideNotifier invoked by
                // the monitoring loop, so the NotifyIcon and window are changed on the thread that
                // created them. The hide branch acts only while the icon is visible, and the show
                // branch acts only when Visible matches the PJK value it is compared with.
                if (isShow)
                {
                    isHidden = (this.applicationTrayIcon.Visible ? 1 : 0) == PJK.A(8724);

                    if (isHidden)
                    {
                        // iconChecked is written here and read by the monitoring loop, which uses
                        // it on its next pass to choose between the show test and the hide test.
                        iconChecked = PJK.A(8728) != 0;
                        this.applicationTrayIcon.Visible = PJK.A(8732) != 0;
                        this.taskbarNotifier.Show();
                        this.taskbarNotifier.Notify();
                    }
                }
                else
                {
                    isVisible = this.applicationTrayIcon.Visible;

                    if (isVisible)
                    {
                        iconChecked = PJK.A(8736) != 0;
                        this.applicationTrayIcon.Visible = PJK.A(8740) != 0;
                        this.taskbarNotifier.ForceHidden();
                    }
                }
            }
            catch (Exception exc)
            {
                OKK.C(exc, this, show, isShow, isHidden, isVisible);

                throw;
            }
        }

        /// <summary>
        /// Monitoring loop that shows the notifier while the UI thread does not respond and hides it again afterwards.
        /// </summary>
        private void MonitorApplication()
        {
            int sleepInterval = default;
            bool hasDispatcher = default;
            TimeSpan elapsed = default;
            bool showNotifier = default;
            bool hideNotifier = default;
            bool running = default;

            try
            {
                // The loop sleeps this long between checks. isRunning is only re-read after a
                // sleep, so Stop takes effect after at most one interval.
                sleepInterval = PJK.A(8744);

                // The assignment inside the condition keeps the last value read from isRunning in
                // running, so the catch can report it.
                while (running = isRunning)
                {
                    // The notification thread assigns syncContextDispatcher only after it has
                    // created the tray icon and notifier. Start launches both threads back to
                    // back, so early passes may find it null and go straight to the sleep.
                    hasDispatcher = this.syncContextDispatcher != null;

                    if (hasDispatcher)
                    {
                        // If the timer last ticked 3.5 s ago, TotalMilliseconds is 3500. This
                        // figure keeps growing while the UI thread is blocked, because only a free
                        // UI dispatcher can process ticks and refresh lastTimerTick.
                        elapsed = DateTime.Now - this.lastTimerTick;

                        // With iconChecked false, the decision is whether elapsed exceeds the
                        // PJK.sl(8748) threshold; with iconChecked true, a fixed PJK value decides
                        // and the elapsed time is not consulted.
                        showNotifier = (iconChecked ? PJK.A(8756) : elapsed.TotalMilliseconds > PJK.sl(8748) ? 1 : 0) != 0;

                        if (showNotifier)
                        {
                            // Invoke is synchronous: the monitoring thread waits until
                            // ShowNotifier has run on the notification thread before it sleeps
                            // again.
                            this.syncContextDispatcher.Invoke(new Action(this.ShowNotifier));
                        }
                        else
                        {
                            // This mirrors the show test. With iconChecked true, the notifier is
                            // hidden once elapsed has dropped below the PJK.sl(8760) threshold,
                            // meaning the UI thread has ticked again recently; with iconChecked
                            // false, a fixed PJK value decides.
                            hideNotifier = (!iconChecked ? PJK.A(8768) : elapsed.TotalMilliseconds < PJK.sl(8760) ? 1 : 0) != 0;

                            if (hideNotifier)
                            {
                                this.syncContextDispatcher.Invoke(new Action(this.HideNotifier));
                            }
                        }
                    }

                    Thread.Sleep(sleepInterval);
                }
            }
            catch (Exception exc)
            {
                OKK.D(exc, this, sleepInterval, hasDispatcher, elapsed, showNotifier, hideNotifier, running);

                throw;
            }
        }

        /// <summary>
        /// Start a thread to show taskbar notifier
        /// </summary>
        private void StartNotificationThread()
        {
            Thread bthread = default;

            try
            {
                bthread = new Thread(this.RunNotificationThread);
                bthread.Name = NonLocalizingResources.ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread;
                // WPF windows require a single-threaded apartment. The apartment state must be set
                // before Start, because SetApartmentState throws once the thread is running.
                bthread.SetApartmentState(ApartmentState.STA);
                bthread.Start();
            }
            catch (Exception exc)
            {
                OKK.D(exc, this, bthread);

                throw;
            }
        }

        /// <summary>
        /// Method ran by thread that will update UI that requires an STA environment.
        /// </summary>
        private void RunNotificationThread()
        {
            try
            {
                // The icon and notifier are created here so they belong to this thread's
                // dispatcher. They are created before syncContextDispatcher is published, because
                // the monitoring loop treats a non-null dispatcher as proof that both exist.
                CreateTrayIcon();

                this.taskbarNotifier = new TaskbarNotifier();
                // Binding the window to this object gives it access to SaveAllAndExitCommand.
                this.taskbarNotifier.DataContext = this;

                // Dispatcher.CurrentDispatcher creates this thread's dispatcher on first access;
                // storing it lets the monitoring thread and Stop queue work onto this thread.
                this.syncContextDispatcher = Dispatcher.CurrentDispatcher;
                // Pumps messages for the icon and window, including tray clicks, until Stop queues
                // BeginInvokeShutdown.
                Dispatcher.Run();
            }
            catch (Exception exc)
            {
                OKK.A(exc, this);

                throw;
            }
        }

        /// <summary>
        /// Create the notify icon and add its components.
        /// </summary>
        private void CreateTrayIcon()
        {
            Icon icon = default;

            try
            {
                this.applicationTrayIcon = new NotifyIcon();

                // The icon shown is the one associated with the running executable's file.
                icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                this.applicationTrayIcon.Icon = icon;
                this.applicationTrayIcon.Text = LocalizingResources.Application_ScanMasterDesigner;
                // Because the icon was created on the notification thread, this handler runs there
                // as well, while that thread's dispatcher is running.
                this.applicationTrayIcon.Click += this.ApplicationTrayIcon_Click;
            }
            catch (Exception exc)
            {
                OKK.D(exc, this, icon);

                throw;
            }
        }

        /// <summary>
        /// Show the notifier.
        /// </summary>
        private void ApplicationTrayIcon_Click(object sender, EventArgs e)
        {
            try
            {
                this.taskbarNotifier.Notify();
            }
            catch (Exception exc)
            {
                OKK.B(exc, this, sender, e);

                throw;
            }
        }

        /// <summary>
        /// Add a method to the ticking event of the monitor timer to store when the timer is ticking.
        /// </summary>
        private void MonitoringTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // This is the heartbeat: it can only run when the UI dispatcher is free, so a
                // stale value means the UI thread is busy or blocked.
                lastTimerTick = DateTime.Now;
            }
            catch (Exception exc)
            {
                OKK.B(exc, this, sender, e);

                throw;
            }
        }

        /// <summary>
        /// Exit application
        /// </summary>
        private void ExitApplication()
        {
            DateTime time = default;
            string fileName = default;
            Process current = default;
            bool bl = default;
            Exception crashException = default;

            try
            {
                // The notifier is hidden before the save and before the message boxes that follow.
                this.taskbarNotifier.ForceHidden();

                time = DateTime.Now;

                // The folder name comes from a format string filled with the year, month, day,
                // hour, minute and second of the current time, so exits in different seconds get
                // different folders. GetFullPath then makes the path absolute.
                fileName = Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.CrashReportContainerFolder, string.Format(CultureInfo.CurrentCulture, OJK.A(21693), time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second));
                fileName = Path.GetFullPath(fileName);

                // The folder is created and files are saved only when the existence check matches
                // the PJK value; either way, the process is killed afterwards.
                bl = (Directory.Exists(fileName) ? 1 : 0) == PJK.A(8804);

                if (bl)
                {
                    // Failures while creating the folder, saving or showing the first message are
                    // caught here and reported in a second message box, so they do not stop the
                    // process from being killed.
                    try
                    {
                        Directory.CreateDirectory(fileName);

                        this.ApplicationService.ProjectEditorManager.SaveAllOpenedFilesOnCrashing(fileName);

                        var boxResult = MessageBoxUtil.ShowError(LocalizingResources.ApplicationActivitityMonitor_AppTerminated, new object[] { fileName });
                    }
                    catch (Exception exc)
                    {
                        crashException = exc;

                        var boxResult = MessageBoxUtil.ShowError(LocalizingResources.ApplicationActivitityMonitor_FileSavingFailed, new object[] { crashException.Message });
                    }
                }

                current = Process.GetCurrentProcess();
                // Kill ends the process at once, so the application's normal shutdown path does
                // not run.
                current.Kill();
            }
            catch (Exception exc)
            {
                OKK.F(exc, this, time, fileName, current, bl, crashException);

                throw;
            }
        }

        /// <summary>
        /// Initializes the monitoring threads.
        /// </summary>
        public void Start()
        {
            TimeSpan interval = default;

            try
            {
                this.isRunning = PJK.A(8824) != 0;
                // The stamp is set before the monitoring thread starts. Left at its default of
                // DateTime.MinValue, the first elapsed value would be measured from that date
                // rather than from startup.
                this.lastTimerTick = DateTime.Now;

                // Nothing waits for the notification thread to get going, which is why the loop
                // checks syncContextDispatcher for null.
                this.StartNotificationThread();

                this.threadMonitoring = new Thread(this.MonitorApplication);
                this.threadMonitoring.Name = NonLocalizingResources.ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread;
                this.threadMonitoring.Start();

                // A DispatcherTimer ticks on the dispatcher of the thread that creates it. Start must
                // therefore run on the UI thread that is to be watched.
                this.monitoringTimer = new DispatcherTimer();
                // TimeSpan(int, int, int) takes hours, minutes and seconds. The loop compares time
                // since the last tick against its show threshold, so ticks must come more often
                // than that threshold for a responsive UI to stay below it.
                interval = new TimeSpan(PJK.A(8828), PJK.A(8832), PJK.A(8836));
                this.monitoringTimer.Interval = interval;
                this.monitoringTimer.Tick += this.MonitoringTimer_Tick;
                this.monitoringTimer.Start();
            }
            catch (Exception exc)
            {
                OKK.D(exc, this, interval);

                throw;
            }
        }

        /// <summary>
        /// Mark the loop as not running.
        /// </summary>
        internal void Stop()
        {
            bool hasDispatcher = default;

            try
            {
                this.isRunning = PJK.A(8840) != 0;

                hasDispatcher = this.syncContextDispatcher != null;

                if (hasDispatcher)
                {
                    // BeginInvokeShutdown queues the shutdown and returns without waiting;
                    // Dispatcher.Run on the notification thread then returns, and that thread
                    // ends. The null check covers a Stop that arrives before the notification
                    // thread has published its dispatcher.
                    this.syncContextDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                }
            }
            catch (Exception exc)
            {
                OKK.D(exc, this, hasDispatcher);

                throw;
            }
        }

        /// <summary>
        /// Dispose connect resource.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.Dispose(PJK.A(8848) != 0);

                // Tells the runtime not to finalize this object, since its resources have been
                // released by the call above.
                System.GC.SuppressFinalize(this);
            }
            catch (Exception exc)
            {
                OKK.A(exc, this);

                throw;
            }
        }

        /// <summary>
        /// Dispose connect resource.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            bool notDisposed = default;
            bool isDisposing = default;
            bool hasTrayIcon = default;

            try
            {
                // The tray icon is released only when disposedValue matches the PJK value and
                // disposing is true; disposedValue is rewritten at the end of every call,
                // whichever branch ran.
                notDisposed = (disposedValue ? 1 : 0) == PJK.A(8852);

                if (notDisposed)
                {
                    isDisposing = disposing;

                    if (isDisposing)
                    {
                        hasTrayIcon = this.applicationTrayIcon != null;

                        if (hasTrayIcon)
                        {
                            // Disposing the NotifyIcon removes it from the notification area.
                            this.applicationTrayIcon.Dispose();
                        }
                    }
                }

                disposedValue = PJK.A(8856) != 0;
            }
            catch (Exception exc)
            {
                OKK.C(exc, this, disposing, notDisposed, isDisposing, hasTrayIcon);

                throw;
            }
        }

        /// <summary>
        /// Save all opened files and exit the application.
        /// </summary>
        private void SaveAllAndExit()
        {
            try
            {
                // Runs when SaveAllAndExitCommand executes; all of the work happens in
                // ExitApplication.
                this.ExitApplication();
            }
            catch (Exception exc)
            {
                OKK.A(exc, this);

                throw;
            }
        }

        /// <summary>
        /// Show the notifier.
        /// </summary>
        private void ShowNotifier()
        {
            try
            {
                // The monitoring loop passes this method as an Action to Dispatcher.Invoke, so it
                // runs on the notification thread.
                this.SwitchNotifier(PJK.A(8864) != 0);
            }
            catch (Exception exc)
            {
                OKK.A(exc, this);

                throw;
            }
        }

        /// <summary>
        /// Hide the notifier.
        /// </summary>
        private void HideNotifier()
        {
            try
            {
                this.SwitchNotifier(PJK.A(8868) != 0);
            }
            catch (Exception exc)
            {
                OKK.A(exc, this);

                throw;
            }
        }
    }
}
