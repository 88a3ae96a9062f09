/*
 * Wraps one WinForms Form so a remote script can drive it by method name. ExecuteMethod passes
 * every call to ExecuteMethodOnUIThread, which marshals the matching private handler onto the UI
 * thread through SessionService and returns that handler's MethodReturnMessage. Each handler
 * changes the form, logs the reply and returns it with no payload values. Form events that the
 * script subscribes to with "seteventhandler" travel the other way, as MethodInvocationMessage
 * callbacks that carry this object's Id. The "dispose" call closes the form and unregisters the
 * object, while IDisposable disposes the Form itself.
 */
using System;
using System.Windows.Forms;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    internal class FormScriptObject : ScriptObject, IDisposable
    {
        /// <summary>
        /// Only the constructor assigns it, so every handler and event works on the same Form for
        /// the object's whole life.
        /// </summary>
        private Form form;
        /// <summary>
        /// Set once a "closed" handler is attached, so the dispose handler knows it must detach
        /// that handler before closing.
        /// </summary>
        private bool closedEventRegistered;
        private bool isDisposed;

        public FormScriptObject()
        {
            form = new Form();
        }

        /// <summary>
        /// Unlike the "dispose" handler, this only posts form.Close to the UI thread. It neither
        /// detaches the closed handler nor unregisters the object, so a subscribed script still
        /// receives its "closed" callback.
        /// </summary>
        public override void Cleanup()
        {
            if (!form.IsDisposed)
            {
                SessionService.InvokeOnUIThread(new MethodInvoker(form.Close));
            }
        }
        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            return ExecuteMethodOnUIThread(methodName, invocationMessageId, args);
        }

        public MethodReturnMessage ExecuteMethodOnUIThread(string methodName, int invocationMessageId, object[] args)
        {
            // Unknown names return null rather than a reply. "width", "height" and "title" read
            // args[0] without a length check and repack it as {name, value} so the setters can
            // switch on the name; for example, "width" with args {640} becomes {"width", 640}.
            switch (methodName)
            {
                case "show":
                    return SessionService.InvokeOnUIThread(Show, invocationMessageId, args);
                case "addcontrol":
                    return SessionService.InvokeOnUIThread(AddControl, invocationMessageId, args);
                case "width":
                case "height":
                    return SessionService.InvokeOnUIThread(SetPropertyInt, invocationMessageId, new object[] { methodName, args[0] });
                case "title":
                    return SessionService.InvokeOnUIThread(SetPropertyString, invocationMessageId, new object[] { methodName, args[0] });
                case "close":
                    return SessionService.InvokeOnUIThread(Close, invocationMessageId, args);
                case "dispose":
                    // "dispose" maps to the private two-argument Cleanup, not to the parameterless
                    // override.
                    return SessionService.InvokeOnUIThread(Cleanup, invocationMessageId, args);
                case "seteventhandler":
                    return SessionService.InvokeOnUIThread(SetEventHandler, invocationMessageId, args);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Closing an already disposed form is skipped, so repeated "close" calls still get a
        /// normal reply.
        /// </summary>
        private MethodReturnMessage Close(int invocationMessageId, object[] args)
        {
            if (!form.IsDisposed)
            {
                form.Close();
            }

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage Cleanup(int invocationMessageId, object[] args)
        {
            if (!form.IsDisposed)
            {
                // Detaching the handler before Close means a scripted dispose sends no "closed"
                // callback back to the script.
                if (closedEventRegistered)
                {
                    form.Closed -= form_Closed;
                    closedEventRegistered = false;
                }
                form.Close();
            }

            // This runs even when the form was already disposed, so the object is always
            // unregistered.
            SessionService.UnregisterScriptObject(this);
            
            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage SetEventHandler(int invocationMessageId, object[] args)
        {
            var eventName = (string)args[0];
            // Unknown event names are ignored and still get a normal reply. Each call adds another
            // subscription, so naming the same event twice sends two callbacks for each
            // occurrence.
            switch(eventName)
            {
                case "resize":
                    form.Resize += form_Resize;
                    break;
                case "mousedown":
                    form.MouseDown += form_MouseDown;
                    break;
                case "closed":
                    form.Closed += form_Closed;
                    closedEventRegistered = true;
                    break;
            }

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private void form_MouseDown(object sender, MouseEventArgs e)
        {
            var eventMessage = new MethodInvocationMessage();

            // The coordinates come from MouseEventArgs, so they are relative to the form's client
            // area.
            eventMessage.Args = new object[] { e.X, e.Y };
            // Id tells the receiving side which script object raised the event.
            eventMessage.TargetObjectId = Id;
            eventMessage.MethodName = "mousedown";

            SessionService.InvokeEventCallback(eventMessage);
        }

        private void form_Closed(object sender, EventArgs e)
        {
            var eventMessage = new MethodInvocationMessage();

            eventMessage.Args = new object[]{};
            eventMessage.TargetObjectId = Id;
            eventMessage.MethodName = "closed";

            SessionService.InvokeEventCallback(eventMessage);
        }
        private void form_Resize(object sender, EventArgs e)
        {
            var eventMessage = new MethodInvocationMessage();

            eventMessage.Args = new object[] {};
            eventMessage.TargetObjectId = Id;
            eventMessage.MethodName = "resize";

            SessionService.InvokeEventCallback(eventMessage);
        }

        private MethodReturnMessage Show(int invocationMessageId, object[] args)
        {
            form.Show();

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage AddControl(int invocationMessageId, object[] args)
        {
            // args[0] must be a boxed int or the cast throws. A handle that does not resolve to an
            // IUIControlScriptObject is ignored without error.
            int handle = (int)args[0];
            var control = SessionService.GetScriptObject(handle) as IUIControlScriptObject;

            if (control != null)
            {
                form.Controls.Add(control.Control);
            }

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage SetPropertyString(int invocationMessageId, object[] args)
        {
            // Only "title" is handled, and the value must be a string or the cast throws.
            if ((string)args[0] == "title")
            {
                form.Text = (string)args[1];
            }

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        private MethodReturnMessage SetPropertyInt(int invocationMessageId, object[] args)
        {
            // The value must be a boxed int or the cast throws; any other property name changes
            // nothing but still gets a reply.
            switch ((string)args[0])
            {
                case "width":
                    form.Width = (int)args[1];
                    break;
                case "height":
                    form.Height = (int)args[1];
                    break;
            }

            var retMsg = new MethodReturnMessage(invocationMessageId);
            
            LogManager.LogDiagnostic(retMsg.ToString());
            
            return retMsg;
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// isDisposed is set even when disposing is false, so any later call does nothing, and
        /// form.Dispose only runs on the explicit disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing && form != null)
                {
                    form.Dispose();
                }
            }

            isDisposed = true;
        }
    }
}
