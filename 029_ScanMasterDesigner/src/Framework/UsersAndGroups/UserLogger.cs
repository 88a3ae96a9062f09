namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    using System;
    using System.Globalization;
    using System.IO;
    using WelveVex.ScanDevice.Base;

    /// <summary>
    /// Creates a logging file, listing all users that have accessed the
    /// application, along with what actions they have performed
    /// (i.e. LogOn, LogOff, Terminate, Open/Creation/Closure of any file)
    /// </summary>
    public static class UserLogger
    {
        /// <summary>
        /// The name of the user logging file
        /// </summary>
        private const string LoggingFileName = "UserLogger.txt";

        /// <summary>
        /// Line written above and below the header of a new log file
        /// </summary>
        private const string HeaderSeparator = "========================================";

        /// <summary>
        /// Format of the time stamp written with each entry
        /// </summary>
        private const string TimeStampFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Write to log file
        /// </summary>
        /// <param name="user">
        /// The user.</param>
        /// <param name="action">
        /// The action.</param>
        public static void WriteLogOnStatistics(
            User user, LogOnActionType action)
        {
            // A null user writes nothing and raises no error.
            if (user != null)
            {
                // 
                // path to log file
                // 
                string logFile
                    = Path.Combine(
                    ApplicationFolders.UserLoggingInformationFolder,
                    LoggingFileName);

                // File errors are swallowed so that logging can never stop log-on, log-off or file
                // actions.
                try
                {
                    bool appendToFile = true;

                    // 
                    // if file does not exist - dont append - just
                    // write to a new file
                    // 
                    if (!File.Exists(logFile))
                    {
                        // A missing file gets the header block before the first entry; Append mode
                        // creates it when absent.
                        appendToFile = false;
                    }

                    // 
                    // create text writer to the file
                    // 
                    TextWriter writer
                        = new StreamWriter(new FileStream(logFile, FileMode.Append));

                    // 
                    // a new file starts with a header
                    // 
                    if (!appendToFile)
                    {
                        writer.WriteLine(HeaderSeparator);
                        writer.WriteLine(Properties.ResourceMessages.LogMessage_UserLogger_ScanMasterUserLoggingData);
                        writer.WriteLine(HeaderSeparator);
                        writer.WriteLine(string.Empty);
                    }

                    // Entry fields in resource format order: user name, action name, and local
                    // time such as 2024-03-05 14:07:09.
                    writer.WriteLine(
                        string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.ResourceMessages.LogMessage_UserLogger_LoggerMessage,
                        user.UserName,
                        action.ToString(),
                        DateTime.Now.ToString(TimeStampFormat, CultureInfo.CurrentCulture)));

                    // Close flushes the entry; an exception before it leaves the stream open until
                    // it is finalized.
                    writer.Close();
                }
                catch (UnauthorizedAccessException)
                {
                    // Insufficient permissions. Logging is not performed.
                }
                catch (ArgumentException)
                {
                    // Possibly because the root directory is not accessible. Logging is not performed.
                }
                catch (IOException)
                {
                    // Access to root directory is not available. Logging is not performed.
                }
                catch (NotSupportedException)
                {
                    // Lofgging operation is not supported in this platform.
                }
            }
        }
    }
}
