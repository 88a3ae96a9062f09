/*
 * Serves the session-wide entry points that a script calls without a handle: message boxes, ending
 * the session, and creating form, button, database and DLL-reader script objects. ExecuteMethod
 * runs "ShowMessageBox" and "CloseScriptAssistant" directly on the calling thread and sends every
 * other name to ExecuteMethodOnUIThread. There, only "NewForm" and "NewButton" are marshalled to
 * the UI thread, so their controls are created on it; the database and DLL-reader factories run on
 * the caller's thread. Each factory registers its new object with SessionService and returns the
 * object's Id in the reply.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    internal class GlobalScriptObject : ScriptObject
    {
        /// <summary>
        /// Only DllScriptObject receives this value; the parameterless constructor leaves it null.
        /// </summary>
        private ISessionService sessionService;

        public GlobalScriptObject()
        {
        }

        public GlobalScriptObject(ISessionService sessionService)
        {
            this.sessionService = sessionService;
        }

        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            switch (methodName)
            {
                case "ShowMessageBox":
                    return ShowMessageBox(invocationMessageId, args);
                case "CloseScriptAssistant":
                    return CloseScriptAssitant(invocationMessageId);
                default:
                    return ExecuteMethodOnUIThread(methodName, invocationMessageId, args);
            }
        }

        private static MethodReturnMessage ShowMessageBox(int invocationMessageId, object[] args)
        {
            // Right-to-left cultures get right-aligned, right-to-left reading text; all other
            // cultures get no option flags.
            var rightToLeft = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : (MessageBoxOptions)0;

            // text and caption are required and must be strings; an array with fewer than two
            // items throws MethodExecuteException.
            if (args.Length < 2)
            {
                throw new MethodExecuteException("Missing #1 argument");
            }

            var text = (string)args[0];
            var caption = (string)args[1];

            // Without a third argument the box shows OK and Cancel and no icon. The optional
            // args[2] and args[3] must be boxed ints and are cast straight to the enums; for
            // example, 4 gives YesNo and 64 gives Information.
            MessageBoxButtons button = MessageBoxButtons.OKCancel;
            var icon = MessageBoxIcon.None;

            if (args.Length > 2)
            {
                button = (MessageBoxButtons)(int)args[2];
            }

            if (args.Length > 3)
            {
                icon = (MessageBoxIcon)(int)args[3];
            }

            var result = MessageBox.Show(text, caption, button, icon, MessageBoxDefaultButton.Button1, rightToLeft);

            var retMsg = new MethodReturnMessage(invocationMessageId);
            // The DialogResult goes back as its integer value, for example 1 for OK and 2 for
            // Cancel.
            retMsg.AddInt32Arg((int)result);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage NewForm(int invocationMessageId, object[] args)
        {
            var form = new FormScriptObject();

            SessionService.RegisterScriptObject(form);

            var retMsg = new MethodReturnMessage(invocationMessageId);
            // The reply carries only the new object's Id, which the script then uses as the handle
            // for later calls.
            retMsg.AddInt32Arg(form.Id);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage NewButton(int invocationMessageId, object[] args)
        {
            var button = new ButtonScriptObject();

            SessionService.RegisterScriptObject(button);

            var retMsg = new MethodReturnMessage(invocationMessageId);
            retMsg.AddInt32Arg(button.Id);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        public MethodReturnMessage ExecuteMethodOnUIThread(string methodName, int invocationMessageId, object[] args)
        {
            switch (methodName)
            {
                case "NewForm":
                    return SessionService.InvokeOnUIThread(NewForm, invocationMessageId, args);
                case "NewButton":
                    return SessionService.InvokeOnUIThread(NewButton, invocationMessageId, args);
                case "NewDatabase":
                    return NewDatabase(invocationMessageId, args);
                case "NewDllReader":
                    return NewDllReader(invocationMessageId);
                // Unknown names return null, which is also what ExecuteMethod returns for them.
                default:
                    return null;
            }
        }

        private MethodReturnMessage NewDatabase(int invocationMessageId, object[] args)
        {
            // Reply format: status 1 followed by the new Id on success, or status 2 followed by
            // the exception message on failure, for example {1, 7} or {2, message}.
            var retMsg = new MethodReturnMessage(invocationMessageId);

            try
            {
                // Missing or non-string arguments throw inside the try, so they come back as a
                // status-2 reply instead of propagating.
                var connectionString = (string)args[0];
                var providerName = (string)args[1];

                var db = new DatabaseScriptObject(connectionString, providerName);
                SessionService.RegisterScriptObject(db);

                retMsg.AddInt32Arg(1);
                retMsg.AddInt32Arg(db.Id);
                
                LogManager.LogDiagnostic(retMsg.ToString());
                
                return retMsg;
            }
            catch (Exception ex)
            {
                retMsg.AddInt32Arg(2);
                retMsg.AddStringArg(ex.Message);
                
                LogManager.LogDiagnostic(retMsg.ToString());
                
                return retMsg;
            }
        }

        /// <summary>
        /// Uses the same status-1 or status-2 reply format as NewDatabase.
        /// </summary>
        private MethodReturnMessage NewDllReader(int invocationMessageId)
        {
            var retMsg = new MethodReturnMessage(invocationMessageId);

            try
            {
                var db = new DllScriptObject(sessionService);
                SessionService.RegisterScriptObject(db);

                retMsg.AddInt32Arg(1);
                retMsg.AddInt32Arg(db.Id);
                
                LogManager.LogDiagnostic(retMsg.ToString());
                
                return retMsg;
            }
            catch (Exception ex)
            {
                retMsg.AddInt32Arg(2);
                retMsg.AddStringArg(ex.Message);
                
                LogManager.LogDiagnostic(retMsg.ToString());
                
                return retMsg;
            }
        }

        private MethodReturnMessage CloseScriptAssitant(int invocationMessageId)
        {
            // The session is cleaned up before the reply is built, and the reply carries no
            // values.
            SessionService.CleanUpSession();

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }
        /// <summary>
        /// Nothing to release, because this object owns no form or other resource.
        /// </summary>
        public override void Cleanup()
        {
        }
    }
}
