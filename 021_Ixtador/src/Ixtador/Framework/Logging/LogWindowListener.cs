using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Collections.Generic;

namespace Ixtador.Framework.Logging
{
    /// <summary>
    ///     Displays log events in a LogViewer form.
    /// </summary>
    public sealed class LogWindowListener : ILogListener, System.IDisposable
    {
        /// <summary>
        /// Starts with an AcceptAllFilter.
        /// </summary>
        private Collection<ILogFilter> filters;
        private LoggingFields fieldsToUpdate;
        private LogViewerForm viewer;
        private System.Collections.Generic.List<LogEntry> entries;
        /// <summary>
        /// Trimming happens in Log once the count passes twice this value, so up to 2000 entries
        /// can be held.
        /// </summary>
        private int maxLogEntries = 1000;

        /// <summary>
        ///     Displays log events in a LogDisplayForm.
        /// </summary>
        public LogWindowListener()
        {
            entries = new System.Collections.Generic.List<LogEntry>();
            filters = new Collection<ILogFilter>();
            filters.Add(new AcceptAllFilter());
            // The viewer runs its own message loop via ShowDialog on a separate thread, so the
            // constructor returns immediately while the window keeps running.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.CreateLogWindow));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        ///		The maximum number of log events that will be held
        ///     in memory.
        /// </summary>
        /// <remarks>
        ///		The log window will receive all logging events from
        ///     anywhere in the application. These events
        ///     will be buffered and displayed to the user in its own window,
        ///     asynchronous to the application. This property controls how many
        ///     old logging events will be kept in memory before being discarded.
        /// </remarks>
        public int MaxLogEntries
        {
            get
            {
                return maxLogEntries;
            }
        }

        /// <summary>
        /// Shared with the viewer form; callers must lock on this list while reading it, as Log
        /// does while writing.
        /// </summary>
        internal System.Collections.Generic.List<LogEntry> Entries
        {
            get
            {
                return entries;
            }
        }

        /// <summary>
        ///     Type of fields of log entries to be updated by the all filters.
        /// </summary>
        public LoggingFields FieldsToUpdate
        {
            get
            {
                return fieldsToUpdate;
            }

            set
            {
                fieldsToUpdate = value;
            }
        }

        /// <summary>
        ///     The collection of filters of this logger.
        /// </summary>
        public System.Collections.Generic.ICollection<ILogFilter> Filters
        {
            get
            {
                return filters;
            }
        }

        /// <summary>
        /// Must run this method in own thread (define a thread start), because 
        /// the viewer launch will prevent the procedural execution.
        /// </summary>
        public void CreateLogWindow()
        {
            // Blocks in ShowDialog until the window closes, so this must run on its own thread.
            viewer = new LogViewerForm();
            viewer.Listener = this;
            viewer.StartUpdating();
            System.Windows.Forms.DialogResult a = viewer.ShowDialog();
        }

        public void Log(LogEntry logEntry)
        {
            lock (entries)
            {
                entries.Add(logEntry);

                // Removes the oldest maxLogEntries at once instead of one per call, so trimming is
                // rare. The viewer detects the shrink and rebuilds its list.
                if (entries.Count > maxLogEntries * 2)
                {
                    entries.RemoveRange(0, maxLogEntries);
                }
            }
        }

        /// <summary>
        /// viewer is set on the window thread; if Shutdown runs before that thread has created it,
        /// no window is closed.
        /// </summary>
        public void Shutdown()
        {
            if (viewer != null)
            {
                viewer.CloseViewer();
                viewer = null;
            }
        }

        /// <summary>
        /// Closes the log viewer.
        /// </summary>
        public void Dispose()
        {
            Shutdown();
            GC.SuppressFinalize(this);
        }
    }
}
