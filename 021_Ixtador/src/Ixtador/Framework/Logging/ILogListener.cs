namespace Ixtador.Framework.Logging
{
    using System.Collections.Generic;

    /// <summary>
    /// Writes the log entries that its filters accept.
    /// </summary>
    public interface ILogListener
    {
        /// <summary>
        /// Gets the filters.
        /// </summary>
        ICollection<ILogFilter> Filters { get; }

        /// <summary>
        /// Gets or sets the fields filled in before an entry is written.
        /// </summary>
        LoggingFields FieldsToUpdate { get; set; }

        /// <summary>
        /// Writes the entry.
        /// </summary>
        void Log(LogEntry logEntry);

        /// <summary>
        /// Closes the listener.
        /// </summary>
        void Shutdown();
    }
}
