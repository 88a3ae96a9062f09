/*
 * Gives an object created by DllScriptObject.CreateInstance a script-object identity. Later
 * CallMethod, GetProperty and SetProperty calls find it by id through the session and reach the
 * object through Instance. Its only script method is Dispose.
 */
using System;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    class ClassInstanceScriptObject : ScriptObject
    {
        private ISessionService sessionService;

        public Object Instance{get; set;}

        public ClassInstanceScriptObject(Object obj, ISessionService sessionService)
        {
            this.Instance = obj;
            this.sessionService = sessionService;
        }

        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            switch (methodName)
            {
                case "Dispose":
                    return Dispose(invocationMessageId);
                default:
                    return null;
            }
        }

        public override void Cleanup()
        {
            return;
        }

        /// <summary>
        /// Removes the wrapper from the session and acknowledges the call. The wrapped Instance
        /// itself is not disposed.
        /// </summary>
        private MethodReturnMessage Dispose(int invocationMessageId)
        {
            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            this.sessionService.UnregisterScriptObject(this);
            LogManager.LogDiagnostic(retMessage.ToString());
            return retMessage;
        }
    }
}
