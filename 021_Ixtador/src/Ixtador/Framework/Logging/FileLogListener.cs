namespace Ixtador.Framework.Logging
{
    using System;
    using Ixtador.Framework.Util;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;

    /// <summary>
    /// Represents a log file.
    /// </summary>
    public sealed class FileLogListener : ILogListener, IDisposable
    {
        /// <summary>
        /// The file name.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Indicates whether to flush immediately.
        /// </summary>
        private bool flushImmediately;

        /// <summary>
        /// Indicates whether append is set.
        /// </summary>
        private bool append;

        /// <summary>
        /// The collection of filters.
        /// </summary>
        private Collection<ILogFilter> filters;

        /// <summary>
        /// The fields that will be updated.
        /// </summary>
        private LoggingFields fieldsToUpdate;

        /// <summary>
        /// Stream writer
        /// </summary>
        private StreamWriter writer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLogListener"/> class.
        /// </summary>
        public FileLogListener()
        {
            filters = new Collection<ILogFilter>();
        }

        /// <summary>
        /// Gets the writer property.
        /// </summary>
        internal StreamWriter Writer
        {
            get { return writer; }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [append].
        /// </summary>
        /// <value><c>true</c> if [append]; otherwise, <c>false</c>.</value>
        public bool Append
        {
            get
            {
                return append;
            }

            set
            {
                append = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [flush immediately].
        /// </summary>
        /// <value><c>true</c> if [flush immediately]; otherwise, <c>false</c>.</value>
        public bool FlushImmediately
        {
            get
            {
                return flushImmediately;
            }

            set
            {
                flushImmediately = value;
            }
        }

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <value>The filters.</value>
        public ICollection<ILogFilter> Filters
        {
            get
            {
                return filters;
            }
        }

        /// <summary>
        /// Gets or sets the fields to update.
        /// </summary>
        /// <value>The fields to update.</value>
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
        /// Opens the file.
        /// </summary>
        private void Open()
        {
            string str;

            // Rooted paths are used as given; relative ones are resolved against the current
            // directory at the moment of the first write, not at configuration time, so a later
            // change of working directory moves where the file lands.
            if (Path.IsPathRooted(fileName))
            {
                str = fileName;
            }
            else
            {
                str = FileUtil.MakePath(Directory.GetCurrentDirectory(), fileName);
            }

            string folder = FileUtil.GetParent(str);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // With Append false the file is truncated on every open, and since Shutdown clears the
            // writer, logging again after a shutdown reopens and truncates the file a second time.
            FileMode mode = append ? FileMode.Append : FileMode.Create;
            // FileShare.ReadWrite lets other processes read the log and write to it while this
            // listener holds it open.
            writer = new StreamWriter(new FileStream(str, mode, FileAccess.Write, FileShare.ReadWrite));
        }

        /// <summary>
        /// Writes the log entry.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        public void Log(LogEntry logEntry)
        {
            // The file is opened lazily on the first entry, so a bad path or missing permission
            // surfaces from Log rather than from configuration.
            if (writer == null)
            {
                Open();
            }

            // The header line holds the time of day with milliseconds, for example "---
            // 14:05:09.123 MyApp.Orders", with no date part; the time stamp is UTC.
            writer.WriteLine("--- {0} {1}", logEntry.TimeStamp.ToString("HH':'mm':'ss'.'fff", ClientCultureInfo.Culture), logEntry.LoggerName);
            writer.WriteLine(logEntry.LogMessage);
            if (logEntry.Exception != null)
            {
                writer.WriteLine(logEntry.Exception);
            }

            // These flags must match the ones LogManager checks when it fills ThreadName and
            // StackTrace, otherwise the written values are null.
            if ((FieldsToUpdate & LoggingFields.ThreadName) > LoggingFields.None)
            {
                writer.WriteLine("Thread: {0}", logEntry.ThreadName);
            }

            if ((FieldsToUpdate & LoggingFields.StackTrace) > LoggingFields.None)
            {
                writer.WriteLine(logEntry.StackTrace);
            }

            // The blank line separates entries in the file.
            writer.WriteLine();

            // Without an immediate flush, entries remain buffered in the writer until it is
            // flushed or disposed, and they can be lost if the process ends first.
            if (flushImmediately)
            {
                writer.Flush();
            }
        }

        /// <summary>
        /// Shuts down this instance.
        /// </summary>
        public void Shutdown()
        {
            // Shutdown and Dispose both release the writer and null it, so calling either one
            // after the other does nothing further.
            MainUtil.ReleaseStreamObject(writer);
            writer = null;
        }

        /// <summary>
        /// Disposes the log listener.
        /// </summary>
        public void Dispose()
        {
            if (writer != null)
            {
                writer.Dispose();
                writer = null;
            }

            GC.SuppressFinalize(this);
        }
    }
}
