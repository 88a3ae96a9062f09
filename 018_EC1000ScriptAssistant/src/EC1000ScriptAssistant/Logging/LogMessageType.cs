/*
 * Categories LogManager gives entries: diagnostic and connect/disconnect messages.
 */
namespace EC1000ScriptAssistant.Logging
{
    enum LogMessageType
    {
        Diagnostic,
        ConnectDisconnectLog
    }
}
