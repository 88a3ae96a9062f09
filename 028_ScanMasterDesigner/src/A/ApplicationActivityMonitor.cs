/*
 * Watches whether the UI thread that calls Start keeps processing messages, and when it stalls,
 * shows a notifier offering to save all open files and kill the process. Start launches two
 * threads. One is an STA notifier thread that owns the tray icon and the TaskbarNotifier window
 * and runs its own dispatcher. The other is a monitor thread that polls the time since
 * lastActivityTime. A DispatcherTimer on the calling thread refreshes lastActivityTime on each
 * tick, so ticks stop when that thread hangs and the elapsed time grows. The monitor thread
 * marshals show and hide requests onto the notifier dispatcher, and Stop shuts that dispatcher
 * down and reassigns the flag the monitor loop runs on.
 */
using ScanMasterDesigner;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WelveVex.ScanDevice.Base;
using A;
using System.Globalization;

namespace A
{
    internal class ApplicationActivityMonitor : PropertyStoreViewModelBase, IDisposable
    {
        #region Fields

        private const int TimeoutMilliseconds = 25000;
        /// <summary>
        /// Shared instance created lazily by Instance; the public constructor still allows separate
        /// instances.
        /// </summary>
        private static ApplicationActivityMonitor instance;

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private TaskbarNotifier taskbarNotifier;
        /// <summary>
        /// Null until the notifier thread has built the icon and window; the monitor loop skips its
        /// checks while it is null.
        /// </summary>
        private Dispatcher notifierDispatcher;
        private bool isMonitoring;
        /// <summary>
        /// Written on the notifier thread by UpdateNotifierState and read by the monitor thread to
        /// choose between the show and hide branches.
        /// </summary>
        private bool isNotifierShown;
        private DispatcherTimer activityTimer;
        private Thread monitorThread;
        /// <summary>
        /// Written by the timer tick on the thread that called Start and read by the monitor
        /// thread; the gap between now and this value is the measured stall.
        /// </summary>
        private DateTime lastActivityTime;
        private ScanMasterDesigner.Framework.IApplicationService applicationService;
        private bool disposed;
        #endregion Fields

        #region Constructors

        public ApplicationActivityMonitor() { }

        #endregion Constructors

        #region Properties

        public static ApplicationActivityMonitor Instance
        {
            get
            {
                try
                {
                  // CompareExchange stores the new monitor only if the field is still null, so
                  // when two threads race both may construct one, but only the first is kept and
                  // both return that stored instance.
                  if (null == instance)Interlocked.CompareExchange(ref instance, new ApplicationActivityMonitor(), null);
                  return instance;
                }
                catch (Exception ae)
                {
  // The exception is handed to HYK.C together with context, then rethrown with its original stack
  // trace.
  HYK.C(ae);throw;
                }
                
            }
        }

        public ScanMasterDesigner.Framework.IApplicationService ApplicationService
        {
            get
            {
                try
                {
                    return applicationService;
                }
                catch (System.Exception ae)
                {
  HYK.A(ae,(object)this);throw;
                }
                
            }
            set
            {
                try
                {
                    applicationService = value;
                }
                catch (System.Exception ae)
                {
  HYK.D(ae,(object)this,(object)value);throw;
                }
                
            }
        }

        public ScanMasterDesigner.Framework.Wpf.DelegateCommand SaveAllAndExitCommand
        {
            get
            {
                try
                {
                    // A new command object is built on every read, each wrapping
                    // ExecuteSaveAllAndExit.
                    return new DelegateCommand(ExecuteSaveAllAndExit);
                }
                catch (System.Exception ae)
                {
  HYK.A(ae,(object)this);throw;
                }
                
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs on the notifier thread, reached through the dispatcher. The icon's visibility
        /// serves as the current state: the show path acts only while the icon is hidden and the
        /// hide path only while it is visible, so repeated calls from the polling loop do nothing
        /// until the state actually flips.
        /// </summary>
        private void UpdateNotifierState(bool isDangerous)
        {
          try
          { 
          //If danger time comes
          if (isDangerous)
          {
            //Restore notifier visibility
            if (!notifyIcon.Visible)
            {
              // isNotifierShown is updated together with the icon so the monitor thread sees the
              // new state on its next pass.
              isNotifierShown = IXK.A(5924) != 0;
              notifyIcon.Visible = IXK.A(5928) != 0;

              taskbarNotifier.Show();
              taskbarNotifier.Notify();
            }              
          }
          else//If danger time slips away, restore notifier hidden state
          {
            if (notifyIcon.Visible)
            {
              isNotifierShown = IXK.A(5932) != 0;
              notifyIcon.Visible = IXK.A(5936) != 0;
              taskbarNotifier.ForceHidden();
            }
          }
          }
          catch (System.Exception ae)
          {
  HYK.D(ae,(object)this,(object)isDangerous);throw;
          }
          
        }

        private void MonitorApplication()
        {
          #region var
          var sleepInterval=default(int);var elapsed=default(TimeSpan);
          #endregion
          try
          {
            // Poll period for the loop in milliseconds, as Thread.Sleep(int) takes milliseconds.
            sleepInterval = IXK.A(5940);

            //Keeps the thread alive while this flag is true
            while (isMonitoring)
            {
              //If dispatcher is set, always check if it is too late past from last application action, and send back the ui operator's feedback
              if (notifierDispatcher != null)
              {
                // lastActivityTime is refreshed only while the watched thread's dispatcher runs
                // timer ticks, so a hung UI thread makes this value keep rising. Invoke is
                // synchronous, so this thread waits until the notifier thread has applied the
                // change, and the isNotifierShown tests stop it from invoking the same change
                // again on every pass.
                elapsed = DateTime.Now - lastActivityTime;
                //Only when the notifier is restored as hidden state, check if it exceeds danger time
                if (elapsed.TotalMilliseconds > IXK.sk(5944)&&!isNotifierShown)
                {
                  //Signal back from window's dispatcher
                  notifierDispatcher.Invoke(ShowNotifier);
                }
                //Only when notifier is visible, check if the message is acknowledged by ui operator
                else if (isNotifierShown && elapsed.TotalMilliseconds < IXK.sk(5952))
                {
                  //Signal back from window's dispatcher
                  notifierDispatcher.Invoke(HideNotifier);
                }
              }

              // The loop notices a change to isMonitoring only after waking, so it can lag up to
              // one interval behind Stop.
              Thread.Sleep(sleepInterval);
            }
          }
          catch (System.Exception ae)
          {
  HYK.B(ae,(object)this,(object)sleepInterval,(object)elapsed);throw;
          }
          
        }

        private void StartNotificationThread()
        {
          try
          {
            // Kept only in a local; the thread keeps running until Stop shuts its dispatcher down.
            Thread notificationThread = new Thread(RunNotificationThread);
            notificationThread.Name = FVK.ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread;

            // The WPF window and the WinForms NotifyIcon created on this thread need an STA
            // apartment, and it must be set before Start.
            notificationThread.SetApartmentState(ApartmentState.STA);
            notificationThread.Start();

          }
          catch (System.Exception ae)
          {
  HYK.A(ae,(object)this);throw;
          }
          
        }

        private void RunNotificationThread()
        {
          try
          {   
            //Create our NotifyIcon object.
            CreateNotifyIcon();
            // The icon and window are created here so that they belong to this thread's
            // dispatcher. notifierDispatcher is assigned only after both exist, because a non-null
            // dispatcher is what lets the monitor loop reach UpdateNotifierState.
            taskbarNotifier = new TaskbarNotifier();

            // Binding source for the window, which exposes SaveAllAndExitCommand to it.
            taskbarNotifier.DataContext = this;

            //Assign dispatcher
            notifierDispatcher = Dispatcher.CurrentDispatcher;

            // Blocks while processing messages for the icon and window, until the shutdown queued
            // by Stop is processed.
            Dispatcher.Run();
          }
          catch (System.Exception ae)
          {
  HYK.A(ae,(object)this);throw;
          }
          
        }


        private void CreateNotifyIcon()
        {
          System.Drawing.Icon icon=default(System.Drawing.Icon);
          try
          {
            notifyIcon = new System.Windows.Forms.NotifyIcon();                      

            // Uses the running executable's own associated icon for the tray entry.
            icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            notifyIcon.Icon = icon;
            
            notifyIcon.Text = ScanMasterDesigner.LocalizingResources.Application_ScanMasterDesigner;

            // Clicking the tray icon calls Notify on the notifier window again.
            notifyIcon.Click += OnNotifyIconClick;

          
          }
          catch (System.Exception ae)
          {
  HYK.D(ae,(object)this,(object)icon);throw;
          }
          
        }

        private void OnNotifyIconClick(object sender, System.EventArgs e)
        {
          try
          {
            taskbarNotifier.Notify();
          }
          catch (System.Exception ae)
          {
  HYK.B(ae,(object)this,sender,(object)e);throw;
          }
          
        }

        private void OnActivityTimerTick(object sender, EventArgs e)
        {
          try
          {
            // Each tick proves that the dispatcher of the thread that created the timer is still
            // processing messages.
            lastActivityTime = DateTime.Now;

          }
          catch (System.Exception ae)
          {
  HYK.B(ae,(object)this,sender,(object)e);throw;
          }
          
        }

        /// <summary>
        /// Saves all opened files into a new crash report folder and terminates the process.
        /// </summary>
        private void SaveAllAndTerminate(){
        var now = default(DateTime);
        var crashFolder = default(string);
        var savingError = default(Exception);
          try 
          {
            taskbarNotifier.ForceHidden();

            now = DateTime.Now;
            var containerFolder = ApplicationFolders.CrashReportContainerFolder;

            // The folder name is formatted from the current year, month, day, hour, minute and
            // second under the crash report container folder.
            crashFolder = Path.Combine(containerFolder,string.Format(
              CultureInfo.CurrentCulture, 
              HXK.A(21906), now.Year, now.Month, now.Day, 
              now.Hour, now.Minute, now.Second));

            crashFolder = Path.GetFullPath(crashFolder);
            

            // If the folder already exists, for example after a second call with the same
            // timestamp, nothing is saved and no message appears, but the process is still killed
            // below.
            if (!Directory.Exists(crashFolder))
            {
              try
              {
                var dirInfo = Directory.CreateDirectory(crashFolder);

                // If ApplicationService was never assigned, the resulting NullReferenceException
                // lands in the catch below and is reported as a saving failure.
                ApplicationService.ProjectEditorManager.SaveAllOpenedFilesOnCrashing(crashFolder);

                // The message box blocks until it is dismissed, so the process is killed only
                // after the user has seen the folder path.
                var result = MessageBoxUtil.ShowError(
                  ScanMasterDesigner.LocalizingResources.ApplicationActivitityMonitor_AppTerminated, crashFolder);
              }
              catch (Exception e) 
              {
                savingError = e;
                var result = MessageBoxUtil.ShowError(
                  ScanMasterDesigner.LocalizingResources.ApplicationActivitityMonitor_FileSavingFailed, savingError.Message);
              }
              
              
              }
            // Kill ends the process at once, skipping Dispose and any other shutdown code; it runs
            // whether saving succeeded or failed.
            Process.GetCurrentProcess().Kill();
  }
  catch (System.Exception ae)
  {
  HYK.E(ae,(object)this,(object)now,(object)crashFolder,(object)savingError);throw;
  }
          
        }

        /// <summary>
        /// Start monitor notifier
        /// </summary>
        public void Start()
        {
          var timerInterval = default(TimeSpan);
          try
          {
            // Assigned before either thread starts, because the monitor loop tests this flag on
            // entry.
            isMonitoring = IXK.A(6008) != 0;

            // Without this reset the field keeps its default DateTime.MinValue, which would make
            // the first elapsed value huge and show the notifier at once.
            lastActivityTime = DateTime.Now;

            StartNotificationThread();

            //Thread:lockup monitor thread
            monitorThread = new Thread(MonitorApplication);
            monitorThread.Name = FVK.ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread;
            monitorThread.Start();

            //Timer:To check if the application operator is online, this a worker thread thus using timer/dispatcher
            activityTimer = new DispatcherTimer();
            // TimeSpan(int,int,int) reads as hours, minutes and seconds. Even without a stall,
            // elapsed can reach one tick interval, so this interval must stay below the monitor's
            // show threshold.
            timerInterval = new TimeSpan(IXK.A(6012),IXK.A(6016),IXK.A(6020));
            activityTimer.Interval = timerInterval;
            // The timer belongs to the calling thread's dispatcher, so Start must run on the UI
            // thread whose responsiveness is being watched.
            activityTimer.Tick += OnActivityTimerTick;
            activityTimer.Start();

          }
          catch (System.Exception ae)
          {
  HYK.D(ae,(object)this,(object)timerInterval);throw;
          }
          
        }


        /// <summary>
        /// Request back thread termination gracefully
        /// </summary>
        internal void Stop()
        {
          try
          {
            // The monitor loop reads this flag only between sleeps, and Stop does not wait for
            // either thread to end.
            isMonitoring = IXK.A(6024) != 0;

            if (notifierDispatcher != null)
            {
              // Queues a shutdown on the notifier thread, which makes its Dispatcher.Run return
              // and ends that thread.
              notifierDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            }
          }
          catch (System.Exception ae)
          {
  HYK.A(ae,(object)this);throw;
          }
          
        }



        public void Dispose()
        {
          try
          {
            Dispose(IXK.A(6032) != 0);
            GC.SuppressFinalize(this);
          }
          catch (System.Exception ae)
          {
  HYK.A(ae,(object)this);throw;
          }
          
        }

        /// <summary>
        /// The tray icon is disposed only on an explicit Dispose call that comes before the
        /// disposed flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
          try
          {
            if (!disposed)
            {
              if (disposing)
              {
                if (notifyIcon != null)
                {
                  notifyIcon.Dispose();
                }
              }
            }

            disposed = IXK.A(6036) != 0;
          }
          catch (System.Exception ae)
          {
  HYK.D(ae,(object)this,(object)disposing);throw;
          }
          
        }


    private void ExecuteSaveAllAndExit()
    {
      try
      {
        SaveAllAndTerminate();
      }
      catch (System.Exception ae)
      {
  HYK.A(ae,(object)this);throw;
      }
          
    }
    
    private void ShowNotifier()
    {
      try
      {
        // Reached through notifierDispatcher.Invoke from the monitor loop, so it runs on the
        // notifier thread.
        UpdateNotifierState(IXK.A(6044) != 0);
      }
      catch (System.Exception ae)
      {
  HYK.A(ae,(object)this);throw;
      }
          
    }
    
    private void HideNotifier()
    {
      try
      {
        UpdateNotifierState(IXK.A(6048) != 0);
      }
      catch (System.Exception ae)
      {
  HYK.A(ae,(object)this);throw;
      }
          
    }
    

        #endregion Methods
    }
}
