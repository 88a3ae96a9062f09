namespace Ixtador.Framework.Logging
{
    /// <summary>
    /// Decides whether a listener writes a log entry.
    /// </summary>
    public interface ILogFilter
    {
        /// <summary>
        /// Decides about the entry.
        /// </summary>
        FilterDecision Decide(LogEntry logEntry);
    }
}
