using System;
using Ixtador.Framework.Logging;

namespace Ixtador.Framework.Log
{
    /// <summary>
    /// Logging in the name of the object that logs, through the framework's LogManager.
    /// </summary>
    public static class Log
    {
        public static ObjectLog For(object source)
        {
            return new ObjectLog(LogManager.GetLogger(source.GetType()));
        }

        /// <summary>
        /// The log of one object's type.
        /// </summary>
        public sealed class ObjectLog
        {
            private readonly ILogger logger;

            internal ObjectLog(ILogger logger)
            {
                this.logger = logger;
            }

            public void Error(string message, Exception exception)
            {
                this.logger.Log("Error", exception, message);
            }
        }
    }
}
