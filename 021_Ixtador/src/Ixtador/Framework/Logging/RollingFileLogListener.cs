using System;
using System.IO;
using System.Globalization;
using System.Collections.ObjectModel;

namespace Ixtador.Framework.Logging
{
    /// <summary>
    ///		Log to a rolling file.
    /// </summary>
    /// <remarks>
    ///		<para>FlushImmediately property is not taken into account by this listener.</para>
    /// </remarks>
    public sealed class RollingFileLogListener : ILogListener, System.IDisposable
    {
        private FileLogListener underlyingListener;
        private string fileName;
        private bool flushImmediately;
        private RollingMode rollingMode;
        private int maximumFileSize;
        private int maximumBackupCount;
        private Collection<ILogFilter> filters;
        private LoggingFields fieldsToUpdate;

        /// <summary>
        ///		Log to a rolling file.
        /// </summary>
        public RollingFileLogListener()
        {
            rollingMode = RollingMode.Size;
            // Default roll size is 10 MiB (10485760 bytes).
            maximumFileSize = 10 * 1024 * 1024;
            maximumBackupCount = 3;
            fileName = "Log.txt";
            filters = new Collection<ILogFilter>();
        }

        /// <summary>
        ///		Gets or sets the name of the log file.
        /// </summary>
        /// <returns>
        ///		The name of the log file.
        /// </returns>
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
        ///         Type of rolling.
        /// </summary>
        public RollingMode RollingMode
        {
            get
            {
                return rollingMode;
            }

            set
            {
                rollingMode = value;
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
        ///     Type of fields of log entries to be updated by this logger.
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
        ///		Maximum number of backup files kept.
        /// </summary>
        /// <remarks>
        ///		Setting value must be positive.
        /// </remarks>
        public int MaximumBackupCount
        {
            get
            {
                return maximumBackupCount;
            }

            set
            {
                // Clamped to the range 1..99, so backup indexes use at most two digits.
                maximumBackupCount = System.Math.Max(System.Math.Min(value, 99), 1);
            }
        }

        /// <summary>
        ///     Maximum size of log file at which rolling occur.
        /// </summary>
        public int MaximumFileSize
        {
            get
            {
                return maximumFileSize;
            }

            set
            {
                maximumFileSize = value;
            }
        }

        /// <summary>
        ///     Set to true to flush the log out to disk immediately.
        /// </summary>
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
        /// The file is opened lazily on the first entry. Rolling is checked before each write after
        /// that, so a size limit can be exceeded by the last entry written.
        /// </summary>
        public void Log(LogEntry logEntry)
        {
            if (underlyingListener == null)
            {
                this.OpenLogFile();
            }
            else if (this.ShouldRoll())
            {
                // The current file must be released before OpenLogFile renames it to a backup.
                underlyingListener.Shutdown();
                this.OpenLogFile();
            }

            underlyingListener.Log(logEntry);
        }

        public void Shutdown()
        {
            if (underlyingListener != null)
            {
                underlyingListener.Shutdown();
            }
        }

        /// <summary>
        /// A failed rename is ignored, so logging continues on the existing file rather than
        /// throwing.
        /// </summary>
        private static void MoveFile(string sourceFileName, string destinationFileName)
        {
            if (File.Exists(sourceFileName))
            {
                try
                {
                    File.Move(sourceFileName, destinationFileName);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Relative names are resolved against the application base directory, not the current
        /// working directory, and the directory is created if needed.
        /// </summary>
        private string GetRealFileName()
        {
            string realFileName;
            if (Path.IsPathRooted(fileName))
            {
                realFileName = fileName;
            }
            else
            {
                // Get the basedirectory for this appender
                realFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            }

            // Ensure that full path is created
            string destinationDirectory = Path.GetDirectoryName(realFileName);
            if (!Directory.Exists(destinationDirectory))
            {
                System.IO.DirectoryInfo D = Directory.CreateDirectory(destinationDirectory);
            }

            return realFileName;
        }

        private static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (IOException)
                {
                }
            }
        }

        private string GetBackupFileName(string baseFileName, int index)
        {
            string fileShort = Path.GetFileNameWithoutExtension(baseFileName);
            string fileLong = Path.GetExtension(baseFileName);
            string dirname = Path.GetDirectoryName(baseFileName);

            // Pad the version
            double digits = Math.Ceiling(Math.Log10(maximumBackupCount));
            string wantedMaxBackupIndex = string.Concat("D", digits.ToString(CultureInfo.InvariantCulture));

            string filename = string.Format(CultureInfo.InvariantCulture, "{0}.{2}{1}", fileShort, fileLong, index.ToString(wantedMaxBackupIndex, CultureInfo.InvariantCulture));
            return Path.Combine(dirname, filename);
        }

        private static string GetDatedFileName(string baseFileName, System.DateTime date, string datePattern)
        {
            string fileShort = Path.GetFileNameWithoutExtension(baseFileName);
            string fileLong = Path.GetExtension(baseFileName);
            string dirname = Path.GetDirectoryName(baseFileName);

            string filename = string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}", fileShort, date.ToString(datePattern, CultureInfo.InvariantCulture), fileLong);
            return Path.Combine(dirname, filename);
        }

        private bool ShouldRoll()
        {
            System.DateTime creationDate;
            switch (rollingMode)
            {
                // In Once mode a roll is always requested after the first write, so each entry
                // goes through OpenLogFile, which shifts backups and starts a fresh file.
                case RollingMode.Once:

                    // if the rolling mode is once we always want to generate
                    // a new file
                    return true;
                case RollingMode.Size:
                    // if the size of the file is greater than our
                    // maximum create a new file
                    if (new FileInfo(underlyingListener.FileName).Length > maximumFileSize)
                    {
                        return true;
                    }

                    break;
                case RollingMode.Daily:
                    // if the daily rolling mode we want to generate
                    // a new file if this is a new day
                    creationDate = File.GetCreationTime(underlyingListener.FileName).Date;

                    // check if the day has changed
                    if (creationDate < System.DateTime.Now.Date)
                    {
                        return true;
                    }

                    break;
                case RollingMode.Monthly:
                    // if the monthly rolling mode we want to generate
                    // a new file if this is a new month
                    creationDate = File.GetCreationTime(underlyingListener.FileName).Date;

                    // check if the month has changed
                    if (creationDate.Year != System.DateTime.Now.Year || creationDate.Month != System.DateTime.Now.Month)
                    {
                        return true;
                    }

                    break;
            }

            // any normal date will return false
            return false;
        }

        private void OpenLogFile()
        {
            string realFileName = GetRealFileName();
            RollingMode rollMode = rollingMode;

            // Roll the log files
            switch (rollMode)
            {
                // Shift backups from highest to lowest so that none is overwritten: delete N, then
                // N-1 to N and so on down to 1 to 2, and finally current to 1.
                case RollingMode.Once:

                    // Delete the last item
                    DeleteFile(GetBackupFileName(realFileName, maximumBackupCount));

                    // Now cycle through all the other entries
                    for (int rollCounter = maximumBackupCount; rollCounter >= 2; rollCounter -= 1)
                    {
                        MoveFile(GetBackupFileName(realFileName, rollCounter - 1), GetBackupFileName(realFileName, rollCounter));
                    }

                    // Now rename the current file
                    MoveFile(realFileName, GetBackupFileName(realFileName, 1));
                    break;
                case RollingMode.Size:
                    if (File.Exists(realFileName))
                    {
                        // Uses >= here while ShouldRoll uses >, so a file exactly at the limit is
                        // rolled when the listener opens it but not during writes.
                        if (new FileInfo(realFileName).Length >= maximumFileSize)
                        {
                            // Delete the last item
                            DeleteFile(GetBackupFileName(realFileName, maximumBackupCount));

                            // Now cycle through all the other entries
                            for (int rollCounter = maximumBackupCount; rollCounter >= 2; rollCounter -= 1)
                            {
                                MoveFile(GetBackupFileName(realFileName, rollCounter - 1), GetBackupFileName(realFileName, rollCounter));
                            }

                            // Now rename the current file
                            MoveFile(realFileName, GetBackupFileName(realFileName, 1));
                        }
                    }

                    break;
                case RollingMode.Daily:
                    if (File.Exists(realFileName))
                    {
                        // check if the day has changed
                        System.DateTime effectiveDateTime = File.GetCreationTime(realFileName);
                        if (effectiveDateTime.Date < System.DateTime.Now.Date)
                        {
                            // The archive is named after the old file's creation day, for example
                            // Log.20240131.txt.
                            MoveFile(realFileName, GetDatedFileName(realFileName, File.GetCreationTime(realFileName), "yyyyMMdd"));

                            // Reset the effective date
                            File.AppendAllText(realFileName, string.Empty);
                            File.SetCreationTime(realFileName, System.DateTime.Now);
                        }
                    }

                    break;
                case RollingMode.Monthly:
                    if (File.Exists(realFileName))
                    {
                        // check if the month has changed
                        System.DateTime effectiveDateTime = File.GetCreationTime(realFileName).Date;
                        if (System.DateTime.Now.Month == effectiveDateTime.Month && System.DateTime.Now.Year == effectiveDateTime.Year)
                        {
                            break;
                        }

                        MoveFile(realFileName, GetDatedFileName(realFileName, effectiveDateTime, "yyyyMM"));

                        // Reset the effective date
                        File.AppendAllText(realFileName, string.Empty);
                        File.SetCreationTime(realFileName, System.DateTime.Now);
                    }

                    break;
            }

            // Re-open the appropriate file
            underlyingListener = new FileLogListener();
            // Always flushes immediately, whatever FlushImmediately is set to on this listener.
            underlyingListener.FlushImmediately = true;
            underlyingListener.FileName = realFileName;
            underlyingListener.FieldsToUpdate = FieldsToUpdate;
        }

        /// <summary>
        ///     Close the logger and release resources.
        /// </summary>
        public void Dispose()
        {
            Shutdown();
            if (underlyingListener != null)
            {
                underlyingListener.Dispose();
            }
        }
    }
}
