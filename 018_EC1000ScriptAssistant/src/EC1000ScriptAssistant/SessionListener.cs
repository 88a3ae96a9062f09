using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    /// <summary>
    /// Waits on a TCP port for the controller's script, one connection (session) at a time. Each
    /// framed message (id, type, body) is a MethodInvocationMessage for a registered script
    /// object; its MethodReturnMessage goes back framed the same way. The global object is
    /// registered first and so has id 0. Objects run on the reading thread and pass their UI work
    /// to the logger window's thread.
    /// </summary>
    internal class SessionListener : ISessionService
    {
        private readonly Dictionary<int, ScriptObject> scriptObjects = new Dictionary<int, ScriptObject>();
        private readonly object lockObject = new object();
        private int nextScriptObjectId;
        private int sessionId;
        private BinaryWriter writer;

        public SessionListener()
        {
            RegisterScriptObject(new GlobalScriptObject(this));
        }

        public void Listen(int port)
        {
            var listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            LogManager.LogConnectDisconnect(LocalizingResources.SessionListener_start);

            LogManager.LoggerView.ConnectedIPList = Dns.GetHostAddresses(Dns.GetHostName()).Select(ip => ip.ToString()).ToList();
            LogManager.LoggerView.ConnectedPortNumber = port;
            LogManager.LoggerView.InitializeUI();

            for (int id = 1; ; id++)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    SetSessionId(id);
                    Serve(client.GetStream());
                }
            }
        }

        private void Serve(Stream stream)
        {
            var reader = new BinaryReader(stream);
            writer = new BinaryWriter(stream);
            LogManager.LoggerView.ClientConnectionChanged(true);

            try
            {
                while (true)
                {
                    // A reply of the script to an event callback is not waited for and is dropped.
                    var invocation = MessageBase.DeserializeMessage(reader) as MethodInvocationMessage;

                    if (invocation != null)
                    {
                        Send(Dispatch(invocation));
                    }
                }
            }
            catch (IOException)
            {
                // The script closed the connection.
            }
            finally
            {
                CleanUpSession();
                LogManager.LoggerView.ClientConnectionChanged(false);
                LogManager.LogConnectDisconnect(string.Format(CultureInfo.InvariantCulture, "Session {0} closed", sessionId));
            }
        }

        /// <summary>
        /// An unknown object or method, and any exception of the call, give status 2 (Failure)
        /// plus the message.
        /// </summary>
        private MethodReturnMessage Dispatch(MethodInvocationMessage invocation)
        {
            LogManager.LogDiagnostic(string.Format(CultureInfo.InvariantCulture, "MessageId = {0}, Target object Id = {1}, Method = {2}",
                                                   invocation.MessageId, invocation.TargetObjectId, invocation.MethodName));
            try
            {
                var scriptObject = GetScriptObject(invocation.TargetObjectId);
                var retMessage = scriptObject == null ? null : scriptObject.ExecuteMethod(invocation.MethodName, invocation.MessageId, invocation.Args);

                if (retMessage == null)
                {
                    throw new MethodExecuteException(string.Format(CultureInfo.InvariantCulture, "Object {0} has no method {1}",
                                                                   invocation.TargetObjectId, invocation.MethodName));
                }

                return retMessage;
            }
            catch (Exception ex)
            {
                var retMessage = new MethodReturnMessage(invocation.MessageId);
                retMessage.AddInt32Arg((int)MethodReturnState.Failure);
                retMessage.AddStringArg(ex.Message);
                LogManager.LogDiagnostic(retMessage.ToString());
                return retMessage;
            }
        }

        private void Send(MessageBase message)
        {
            lock (writer)
            {
                writer.Write(message.MessageId);
                writer.Write((int)message.MessageType);
                message.Serialize(writer);
                writer.Flush();
            }
        }

        public MethodReturnMessage InvokeOnUIThread(UIMethodInvocationHandler invokeHandler, int invocationMessageId, params object[] args)
        {
            return (MethodReturnMessage)LogManager.LoggerView.Invoke(invokeHandler, invocationMessageId, args);
        }

        public object InvokeOnUIThread(Delegate invokeHandler, params object[] args)
        {
            return LogManager.LoggerView.Invoke(invokeHandler, args);
        }

        public void RegisterScriptObject(ScriptObject scriptObject)
        {
            lock (lockObject)
            {
                scriptObject.Id = nextScriptObjectId++;
                scriptObject.SessionService = this;
                scriptObjects[scriptObject.Id] = scriptObject;
            }
        }

        public void UnregisterScriptObject(ScriptObject scriptObject)
        {
            lock (lockObject)
            {
                scriptObjects.Remove(scriptObject.Id);
            }
        }

        /// <summary>
        /// Cleans up and drops every object of the session but the global one.
        /// </summary>
        public void CleanUpSession()
        {
            List<ScriptObject> sessionObjects;

            lock (lockObject)
            {
                sessionObjects = scriptObjects.Values.Where(scriptObject => scriptObject.Id != 0).ToList();
            }

            foreach (var scriptObject in sessionObjects)
            {
                scriptObject.Cleanup();
                UnregisterScriptObject(scriptObject);
            }
        }

        /// <summary>
        /// Sends an object's event to the script; the script's reply is not waited for.
        /// </summary>
        public MethodReturnMessage InvokeEventCallback(MethodInvocationMessage methodInvocationMessage)
        {
            Send(methodInvocationMessage);
            return null;
        }

        public void SetSessionId(int sessionId)
        {
            this.sessionId = sessionId;
            LogManager.LogConnectDisconnect(string.Format(CultureInfo.InvariantCulture, "Session {0} connected", sessionId));
        }

        public ScriptObject GetScriptObject(int scriptObjectId)
        {
            lock (lockObject)
            {
                ScriptObject scriptObject;
                scriptObjects.TryGetValue(scriptObjectId, out scriptObject);
                return scriptObject;
            }
        }
    }
}
