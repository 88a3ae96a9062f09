/*
 * One stored log entry: its sequence number, text and category.
 */
namespace EC1000ScriptAssistant.Logging
{
    class Log
    {
        public int ID { get; set; }

        public string Message { get; set; }

        public LogMessageType MessageType { get; set; }
    }
}
