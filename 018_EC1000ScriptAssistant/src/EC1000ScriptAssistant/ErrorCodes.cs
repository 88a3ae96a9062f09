namespace EC1000ScriptAssistant
{
    /// <summary>
    /// The status a DLL call's reply starts with, the same 1 and 2 as the other replies.
    /// </summary>
    internal enum ErrorCodes
    {
        SUCCESS = 1,
        SYSTEM_ERROR = 2
    }
}
