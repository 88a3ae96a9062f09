namespace Ixtador.Framework.Logging
{
    using System;

    /// <summary>
    /// A named logger handed out by <see cref="LogManager"/>.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Gets the name of the logger.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Logs a message.
        /// </summary>
        void Log(string level, string message, params object[] args);

        /// <summary>
        /// Logs a message with an exception.
        /// </summary>
        void Log(string level, Exception exception, string message, params object[] args);
    }
}
