namespace Ixtador.Framework.Logging
{
    using System;

    /// <summary>
    /// Represents a logger class.
    /// </summary>
    internal class Logger : ILogger
    {
        /// <summary>
        /// The name.
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        internal Logger(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets the name of the logger.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // The name is fixed at construction and is used as the key under which LogManager
            // caches this instance.
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Logs message.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="message">The log message.</param>
        /// <param name="args">The message arguments.</param>
        public void Log(string level, string message, params object[] args)
        {
            // Without an exception argument, the entry's Exception is null; every call goes
            // through the shared listener list in LogManager.
            LogManager.Log(this.name, level, null, message, args);
        }

        /// <summary>
        /// Logs message.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The log message.</param>
        /// <param name="args">The message arguments.</param>
        public void Log(string level, Exception exception, string message, params object[] args)
        {
            LogManager.Log(this.name, level, exception, message, args);
        }
    }
}
