namespace EC1000ScriptAssistant.Logging
{
    /// <summary>
    /// One choice of the logger view: while FilterOn, the logs it allows are shown.
    /// </summary>
    abstract class Filter
    {
        public string FilterName { get; set; }

        public bool FilterOn { get; set; }

        public abstract bool Allowed(Log log);
    }

    class DiagnosticMessageFilter : Filter
    {
        public override bool Allowed(Log log)
        {
            return log.MessageType == LogMessageType.Diagnostic;
        }
    }

    class ConnectDisconnectMessageFilter : Filter
    {
        public override bool Allowed(Log log)
        {
            return log.MessageType == LogMessageType.ConnectDisconnectLog;
        }
    }
}
