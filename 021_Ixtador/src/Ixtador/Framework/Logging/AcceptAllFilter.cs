namespace Ixtador.Framework.Logging
{
    /// <summary>
    /// A log filter that accepts all entries
    /// </summary>
    public class AcceptAllFilter : ILogFilter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AcceptAllFilter()
        {
        }

        #region ILogFilter Members
        /// <summary>
        /// Accepts all log entries
        /// </summary>
        /// <param name="logEntry"></param>
        /// <returns></returns>
        public FilterDecision Decide(LogEntry logEntry)
        {
            // Always accepts, whatever the entry holds, including null.
            return FilterDecision.Accept;
        }
        #endregion
    }
}
