namespace Ixtador.Framework.Logging
{
    using System;
    using Ixtador.Framework.Util;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Represents a log manager class.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Gets the listeners.
        /// </summary>
        /// <value>The listeners.</value>
        private static List<ILogListener> listeners = new List<ILogListener>();

        /// <summary>
        /// Hashtable collection of all loggers by name.
        /// </summary>
        private static Hashtable managers = new Hashtable();

        /// <summary>
        /// Gets the listeners.
        /// </summary>
        /// <value>The listeners.</value>
        public static ICollection<ILogListener> Listeners
        {
            get
            {
                return listeners;
            }
        }

        /// <summary>
        /// Logs the specified event log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="entry">The entry.</param>
        private static void Log(ILogListener log, LogEntry entry)
        {
            if ((log.FieldsToUpdate & LoggingFields.ThreadName) > LoggingFields.None)
            {
                entry.ThreadName = System.Threading.Thread.CurrentThread.Name;
            }

            if ((log.FieldsToUpdate & LoggingFields.StackTrace) > LoggingFields.None)
            {
                // Skipping one frame drops this helper from the trace, leaving the public Log call
                // and its callers.
                var trace = new System.Diagnostics.StackTrace(1, false);
                entry.StackTrace = trace.ToString().Trim();
            }

            log.Log(entry);
        }

        /// <summary>
        /// Logs the specified logger name.
        /// </summary>
        /// <param name="loggerName">Name of the logger.</param>
        /// <param name="level">The level.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The message arguments.</param>
        internal static void Log(string loggerName, string level, Exception exception, string message, params object[] args)
        {
          // A single lock serializes every log call across all threads and listeners, and listener
          // writes are made while it is held.
          lock (((ICollection)listeners).SyncRoot)
          {
            if (listeners.Count > 0)
            {
              LogEntry entry = new LogEntry(loggerName, level, exception, message, args);
              foreach (ILogListener log in listeners)
              {
                // Filters run in order: Accept writes and stops this listener, Reject stops it
                // without writing, and any other decision defers. A listener with no filters, or
                // where no filter accepts, never writes.
                foreach (ILogFilter filter in log.Filters)
                {
                  FilterDecision decision = filter.Decide(entry);
                  if (decision == FilterDecision.Accept)
                  {
                    Log(log, entry);
                    break;
                  }
                  else if (decision == FilterDecision.Reject)
                  {
                    // skip to next event listener
                    break;
                  }
                }
              }
            }
          }
        }

        /// <summary>
        /// Loads the configuration from app.config.
        /// </summary>
        public static void LoadConfigurationFromAppConfig()
        {
            LoggingSection loggingSection = (LoggingSection)ConfigurationManager.GetSection("LoggingSection");

            // Every load appends, so loading twice registers each listener twice; the list lock is
            // not taken here.
            listeners.AddRange(loggingSection.Listeners);
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="configurationXml">The configuration XML.</param>
        public static void LoadConfiguration(string configurationXml)
        {
            using (var reader = XmlReader.Create(new StringReader(configurationXml)))
            {
                var loggingSection = new LoggingSection();
                loggingSection.DeserializeConfiguration(reader);
                listeners.AddRange(loggingSection.Listeners);
            }
        }

        /// <summary>
        /// Shutdowns this instance.
        /// </summary>
        public static void Shutdown()
        {
          lock (((ICollection)listeners).SyncRoot)
          {
            foreach (ILogListener log in listeners)
            {
              log.Shutdown();
            }

            // Clearing after shutdown means listeners must be loaded again before logging resumes.
            listeners.Clear();
          }
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="loggerType">Type of the logger.</param>
        /// <returns>The <see cref="ILogger"/>.</returns>
        public static ILogger GetLogger(Type loggerType)
        {
            return GetLogger(TypeUtil.GetTypeName(loggerType));
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="loggerName">Name of the logger.</param>
        /// <returns>The <see cref="ILogger"/>.</returns>
        public static ILogger GetLogger(string loggerName)
        {
          lock (managers.SyncRoot)
          {
            // Each name maps to one cached Logger, and requests for the same name always return
            // the same instance.
            if (managers.Contains(loggerName))
            {
              return managers[loggerName] as ILogger;
            }

            var logger = new Logger(loggerName);
            managers[loggerName] = logger;
            return logger;
          }
        }
    }
}
