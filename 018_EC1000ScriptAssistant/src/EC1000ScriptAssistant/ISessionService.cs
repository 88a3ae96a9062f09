using System;
using System.Windows.Forms;

namespace EC1000ScriptAssistant
{
    // delegate for UI invocations
    internal delegate MethodReturnMessage UIMethodInvocationHandler(int invocationMessageId, params object[] args);
    internal delegate TResult ActionWithResult<TResult, T>(T arg);

    interface ISessionService
    {
        /// <summary>
        /// One overload passes a message id and arguments to a typed handler and returns its
        /// MethodReturnMessage; the other runs any delegate and returns its result as an object.
        /// </summary>
        MethodReturnMessage InvokeOnUIThread(UIMethodInvocationHandler invokeHandler, int invocationMessageId, params object[] args);
        object InvokeOnUIThread(Delegate invokeHandler, params object[] args);

        void RegisterScriptObject(ScriptObject scriptObject);
        void UnregisterScriptObject(ScriptObject scriptObject);
        void CleanUpSession();

        MethodReturnMessage InvokeEventCallback(MethodInvocationMessage methodInvocationMessage);

        void SetSessionId(int sessionId);

        ScriptObject GetScriptObject(int scriptObjectId);
    }

    /**
     * An interface that allows a ScriptObject to indicate it has a UI control that can be invoked on a UI thread.
     */
    interface IUIControlScriptObject
    {
        Control Control
        { get; }
    }
}
