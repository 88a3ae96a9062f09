namespace Ixtador.Framework.Logging
{
    using System;
    using Ixtador.Framework.Util;

    /// <summary>
    /// Represents an entry in the log.
    /// </summary>
    public class LogEntry
    {
        /// <summary>
        /// The log message.
        /// </summary>
        private string logMessage;

        /// <summary>
        /// The name of the logger.
        /// </summary>
        private string loggerName;

        /// <summary>
        /// The name of the current level.
        /// </summary>
        private string level;

        /// <summary>
        /// The formatted message.
        /// </summary>
        private string message;

        /// <summary>
        /// The message arguments.
        /// </summary>
        private object[] messageArgs;

        /// <summary>
        /// The exception.
        /// </summary>
        private Exception exception;

        /// <summary>
        /// The time stamp.
        /// </summary>
        private DateTime timeStamp;

        /// <summary>
        /// The name of the thread.
        /// </summary>
        private string threadName;

        /// <summary>
        /// The stack trace.
        /// </summary>
        private string stackTrace;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class.
        /// </summary>
        /// <param name="loggerName">
        /// Name of the logger.
        /// </param>
        /// <param name="level">
        /// The level.
        /// </param>
        /// <param name="exception">
        /// The exception.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="messageArgs">
        /// The message args.
        /// </param>
        public LogEntry(string loggerName, string level, Exception exception, string message, object[] messageArgs)
        {
            // The stamp is taken in UTC when the entry is constructed, so every listener that
            // receives this entry sees the same time.
            this.timeStamp = DateTime.UtcNow;
            this.loggerName = loggerName;
            this.level = level;
            this.exception = exception;
            this.message = message;
            this.messageArgs = messageArgs;
        }

        #region Properties

        /// <summary>
        /// Gets the name of the logger.
        /// </summary>
        /// <value>The name of the logger.</value>
        public string LoggerName
        {
            get
            {
                return this.loggerName;
            }
        }

        /// <summary>
        /// Gets the name of the level.
        /// </summary>
        /// <value>The name of the level.</value>
        public string Level
        {
            get
            {
                return this.level;
            }
        }

        /// <summary>
        /// Gets the log message.
        /// </summary>
        /// <value>The log message.</value>
        public string LogMessage
        {
            get
            {
                // The message is formatted once, on first access, and then cached for all
                // listeners; a format result that is empty is not cached and gets formatted again
                // on each read.
                if (string.IsNullOrEmpty(this.logMessage))
                {
                    // Formatting uses the client culture, so numbers and dates in the arguments
                    // follow that culture rather than the culture of the thread.
                    this.logMessage = StringUtil.Format(ClientCultureInfo.Culture, this.message, this.messageArgs);
                }

                return this.logMessage;
            }
        }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>The exception.</value>
        public Exception Exception
        {
            get
            {
                return this.exception;
            }
        }

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <value>The time stamp.</value>
        public DateTime TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
        }

        /// <summary>
        /// Gets or sets the name of the thread.
        /// </summary>
        /// <value>The name of the thread.</value>
        public string ThreadName
        {
            get
            {
                return this.threadName;
            }

            // Only LogManager fills these two fields, and only when a listener's FieldsToUpdate
            // asks for them; for other listeners they stay null.
            internal set
            {
                this.threadName = value;
            }
        }

        /// <summary>
        /// Gets or sets the stack trace.
        /// </summary>
        /// <value>The stack trace.</value>
        public string StackTrace
        {
            get
            {
                return this.stackTrace;
            }

            internal set
            {
                this.stackTrace = value;
            }
        }

        public string Logger => this.LoggerName;

        public string Message => this.LogMessage;

        #endregion
    }
}
