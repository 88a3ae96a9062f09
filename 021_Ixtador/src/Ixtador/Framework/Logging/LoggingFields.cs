namespace Ixtador.Framework.Logging
{
    using System;

    /// <summary>
    /// The entry fields a listener has filled in before writing.
    /// </summary>
    [Flags]
    public enum LoggingFields
    {
        None = 0,
        ThreadName = 1,
        StackTrace = 2,
    }
}
