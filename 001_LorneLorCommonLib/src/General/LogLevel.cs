namespace LorneLor.CommonLib.General
{
    /// <summary>
    /// Levels passed to Logging.Log. A message is written when its level is at or below
    /// Logging.LoggingLevel; negative levels are errors (shown in red on a console).
    /// </summary>
    public static class LogLevel
    {
        public const int Error = -1;
        public const int ERROR = Error;
        public const int WARN = 0;
        public const int INFO_LOG = 1;
        public const int Configure = 1;
        public const int Detail = 2;
        public const int DEBUG = 3;
        public const int Verbose = 3;
        public const int Trace = 4;
    }
}
