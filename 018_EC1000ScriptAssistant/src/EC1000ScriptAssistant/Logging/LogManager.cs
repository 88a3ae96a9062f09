/*
 * Collects log messages from any thread into one shared store and shows them in a logger window
 * that runs on its own STA thread. The first LogDiagnostic or LogConnectDisconnect call creates
 * the instance, which sets up two filters and starts the window thread; each call then appends a
 * numbered Log under a lock. The window reads back through ILoggerManagerServices: LogList returns
 * copies, GetSelectedLogs keeps the entries that some enabled filter allows, and SaveLog writes
 * those entries to a file. Closing the window raises the static OnClosed event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace EC1000ScriptAssistant.Logging
{
    class LogManager : ILoggerManagerServices, IDisposable
    {
        /// <summary>
        /// Shared by every instance and advanced under lockObject, so IDs run 0, 1, 2 in the order
        /// messages are added.
        /// </summary>
        private static int logID = 0;   
        private static LogManager instance;
        List<Log> logList = new List<Log>();
        /// <summary>
        /// Guards logList, which the logging callers and the window thread use from different
        /// threads.
        /// </summary>
        object lockObject = new object();
        private bool isDisposed;
        private LoggerView loggerView;

        public static event EventHandler OnClosed;

        #region ILoggerManagerServices
        public List<Filter> MessageFilters { get; set; }
        public List<Log> LogList
        {
            get
            {
                lock (lockObject)
                {
                    // A copy is returned so readers can enumerate it while other threads keep
                    // adding; the Log objects themselves are shared, not copied.
                    List<Log> listShallowCopy = new List<Log>();
                    listShallowCopy.AddRange(logList);
                    return listShallowCopy;
                }
            }
        } 
        #endregion

        static LogManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogManager();
                }
                return instance;
            }
        }

        private

        LogManager()
        {
            InitializeFilters();

            // The window gets its own thread because ShowForm blocks in ShowDialog until the
            // window closes, and WinForms needs an STA thread for it.
            Thread appThread = new Thread(ShowForm);
            appThread.Name = "Show Form Thread";
            appThread.SetApartmentState(ApartmentState.STA);

            appThread.Start();
        }

        void ShowForm()
        {
            loggerView = new LoggerView(this); //Run In separate thread
            loggerView.OnLoggerClosed += loggerView_OnClosed;
            loggerView.ShowDialog();
        }

        void loggerView_OnClosed(object sender, EventArgs e)
        {
            if (OnClosed != null)
            {
                OnClosed(this, EventArgs.Empty);
            }
        }

        void LogMessage(string message, LogMessageType messageType)
        {
            // Spins until the window thread has assigned loggerView, so no message is stored
            // before the view exists.
            while (loggerView == null)
            {
                Thread.Sleep(0);
            }

            lock (lockObject)
            {
                logList.Add(new Log()
                {
                    Message = message,
                    ID = logID++,
                    MessageType = messageType
                });
            }
        }

        #region Static  members
        public static void LogDiagnostic(string message)
        {
            Instance.LogMessage(message, LogMessageType.Diagnostic);
        }

        public static void LogConnectDisconnect(string message)
        {
            Instance.LogMessage(message, LogMessageType.ConnectDisconnectLog);
        }       

        public static LoggerView LoggerView { get { return instance.loggerView; } }
        #endregion

        #region Filters
        /*
        * Filters determinates the selectable list visible in the logging view.
        */
        void InitializeFilters()
        {
            MessageFilters = new List<Filter>();
            // Diagnostic messages start hidden and connect/disconnect messages start shown; the
            // view builds its checkboxes and menu items from this list.
            MessageFilters.Add(new DiagnosticMessageFilter
            {
                FilterName = "Show Diagnostic Messages",
                FilterOn = false
            });

            MessageFilters.Add(new ConnectDisconnectMessageFilter
            {
                FilterName = "Show Connect Disconnect Messages",
                FilterOn = true
            });
            
        }
        #endregion

        #region ILoggerManagerServices
        public void SaveLog()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = ".log|*.log";
            saveDialog.FileName = "ScriptAssistantLog1";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                var StringBuilder = new StringBuilder();
                foreach (var log in GetSelectedLogs())
                {
                    StringBuilder.AppendLine(log.Message);
                }

                // Only messages that pass the current filters are saved, one per line, without
                // their IDs.
                File.WriteAllText(saveDialog.FileName, StringBuilder.ToString());
            }
        }
        public IEnumerable<Log> GetSelectedLogs()
        {
            // A log is kept when at least one enabled filter allows it, so with every filter off
            // nothing is selected. The enabled filters are looked up again for each log.
            return LogList.Where(x => {
                bool isAllowed = false;
                var filters = MessageFilters.Where(filter => filter.FilterOn);
                if (filters != null)
                {
                    isAllowed = filters.Where(filter => filter.Allowed(x)).FirstOrDefault() != null;
                }
                return isAllowed;
            });
        }
        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    if (loggerView != null)
                    {
                        loggerView.Dispose();
                    }
                }
            }
            // This is set even when disposing is false, so any later call does nothing.
            this.isDisposed = true;
        }
        #endregion
    }
}
