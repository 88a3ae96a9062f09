/*
 * Exposes a Windows Forms button to script calls. Named methods set its position, size and text,
 * subscribe to its click and mouse-down events, or dispose it. Each call is marshalled onto the UI
 * thread through SessionService.InvokeOnUIThread and answered with a MethodReturnMessage that
 * carries the caller's invocation id. Subscribed events travel the other way, as
 * MethodInvocationMessages addressed to this object's Id and passed to
 * SessionService.InvokeEventCallback. The Control property gives the host the button to place on a
 * form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    class ButtonScriptObject : ScriptObject, IUIControlScriptObject, IDisposable
    {
        Button button;

        #region IUIControlScriptObject Members

        public Control Control
        {
            get { return button; }
        }

        #endregion

        public ButtonScriptObject()
        {
            button = new Button();
        }

        public override void Cleanup()
        {
        }

        /// <summary>
        /// Every script call goes through the UI-thread dispatcher, because a Windows Forms control
        /// may only be used on the thread that owns it.
        /// </summary>
        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            return ExecuteMethodOnUIThread(methodName, invocationMessageId, args);
        }

        public MethodReturnMessage ExecuteMethodOnUIThread(string methodName, int invocationMessageId, object[] args)
        {
            // Unknown method names return null. For the property setters, the method name is
            // packed ahead of the value so that one handler serves several properties. For
            // example, a call to "width" with args {120} reaches SetPropertyInt as {"width", 120}.
            switch(methodName)
            {
                case "x":
                case "y":
                case "width":
                case "height":
                    return (MethodReturnMessage)SessionService.InvokeOnUIThread(new UIMethodInvocationHandler(SetPropertyInt), invocationMessageId, 
                        new object[] { methodName, args[0] });
                case "text":
                    return (MethodReturnMessage)SessionService.InvokeOnUIThread(new UIMethodInvocationHandler(SetPropertyString), invocationMessageId, 
                        new object[] { methodName, args[0] });
                case "dispose":
                    // Binds the private Cleanup overload whose signature matches the handler, not
                    // the empty public Cleanup().
                    return (MethodReturnMessage)SessionService.InvokeOnUIThread(new UIMethodInvocationHandler(Cleanup), invocationMessageId, args);
                case "seteventhandler":
                    return (MethodReturnMessage)SessionService.InvokeOnUIThread(new UIMethodInvocationHandler(SetEventHandler), invocationMessageId, 
                        args);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Disposes the button if it is still alive, then removes this object from the session's
        /// registry.
        /// </summary>
        MethodReturnMessage Cleanup(int invocationMessageId, object[] args)
        {
            if (!button.IsDisposed)
                button.Dispose();

            this.SessionService.UnregisterScriptObject(this);
            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            LogManager.LogDiagnostic(retMessage.ToString());

            return retMessage;
        }

        /// <summary>
        /// Each call adds one more subscription, so registering "click" twice sends two callbacks
        /// per click. Unknown event names are ignored but still acknowledged.
        /// </summary>
        MethodReturnMessage SetEventHandler(int invocationMessageId, object[] args)
        {
            string eventName = (string)args[0];

            switch(eventName)
            {
                case "click":
                    button.Click += new EventHandler(button_Click);
                    break;
                case "mousedown":
                    button.MouseDown += new MouseEventHandler(button_MouseDown);
                    break;
                default:
                    break;
            }

            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);

            LogManager.LogDiagnostic(retMessage.ToString());

            return retMessage;
        }

        void button_Click(object sender, EventArgs e)
        {
            MethodInvocationMessage clickEvent = new MethodInvocationMessage();
            clickEvent.Args = new object[] { };
            clickEvent.TargetObjectId = this.Id;
            clickEvent.MethodName = "click";

            this.SessionService.InvokeEventCallback(clickEvent);
        }

        /// <summary>
        /// X and Y are relative to the button's top-left corner, as MouseEventArgs reports them.
        /// </summary>
        void button_MouseDown(object sender, MouseEventArgs e)
        {
            MethodInvocationMessage mouseDownEvent = new MethodInvocationMessage();
            mouseDownEvent.Args = new object[] { e.X, e.Y };
            mouseDownEvent.TargetObjectId = this.Id;
            mouseDownEvent.MethodName = "mousedown";

            this.SessionService.InvokeEventCallback(mouseDownEvent);
        }

        /// <summary>
        /// args[0] is the property name and args[1] the new text. Only "text" is applied.
        /// </summary>
        MethodReturnMessage SetPropertyString(int invocationMessageId, object[] args)
        {
            if ((string)args[0] == "text")
            {
                button.Text = (string)args[1];
            }

            MethodReturnMessage retMessage =  new MethodReturnMessage(invocationMessageId);
            LogManager.LogDiagnostic(retMessage.ToString());

            return retMessage;
        }

        /// <summary>
        /// The value must be a boxed int, or the unboxing cast throws InvalidCastException. Setting
        /// x keeps the current Y: a button at (10, 40) given x = 25 moves to (25, 40).
        /// </summary>
        MethodReturnMessage SetPropertyInt(int invocationMessageId, object[] args)
        {
            string propertyName = (string)args[0];
            switch(propertyName)
            {
                case "x":
                    button.Location = new Point((int)args[1], button.Location.Y);
                    break;
                case "y":
                    button.Location = new Point(button.Location.X, (int)args[1]);
                    break;
                case "width":
                    button.Width = (int)args[1];
                    break;
                case "height":
                    button.Height = (int)args[1];
                    break;
                default:
                    break;
            }

            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            LogManager.LogDiagnostic(retMessage.ToString());

            return retMessage;
        }

        #region IDisposable Members
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool isDisposed;

        /// <summary>
        /// The button is disposed only when the first call passes disposing true. isDisposed is set
        /// after any call, so every later call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    if (button != null)
                    {
                        button.Dispose();
                    }
                }
            }

            this.isDisposed = true;
        }

        #endregion
    }
}
