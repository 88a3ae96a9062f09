using DatabaseManager;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    /// <summary>
    /// The rows of one query, which the script reads one record at a time.
    /// </summary>
    class RecordSetScriptObject : ScriptObject
    {
        public RecordSetObjectBase RecordSetObject { get; private set; }

        public RecordSetScriptObject(RecordSetObjectBase recordSetObject)
        {
            this.RecordSetObject = recordSetObject;
        }

        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            switch (methodName)
            {
                case "GetRecord":
                    return GetRecord(invocationMessageId, args);
                case "Dispose":
                    return Dispose(invocationMessageId);
                default:
                    return null;
            }
        }

        public override void Cleanup()
        {
        }

        /// <summary>
        /// The reply is status 1 plus the record's values, DBNull as its bare tag.
        /// </summary>
        private MethodReturnMessage GetRecord(int invocationMessageId, object[] args)
        {
            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            retMessage.AddInt32Arg(1);

            foreach (object value in RecordSetObject.GetRecord((int)args[0]).ReadAll())
            {
                retMessage.AddArg(value.GetType(), value);
            }

            LogManager.LogDiagnostic(retMessage.ToString());
            return retMessage;
        }

        private MethodReturnMessage Dispose(int invocationMessageId)
        {
            this.SessionService.UnregisterScriptObject(this);
            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            LogManager.LogDiagnostic(retMessage.ToString());
            return retMessage;
        }
    }
}
