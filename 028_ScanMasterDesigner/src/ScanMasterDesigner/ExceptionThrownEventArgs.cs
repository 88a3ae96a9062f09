/*
 * Carries one exception and the flags an exception handler reads and sets. The exception and the
 * terminating flag can only be read through properties, Cancel and Handled belong to each event,
 * and the dialog and log switches are shared. App's ExceptionThrown handler logs ExceptionThrown
 * and then sets Handled to false.
 */
using System;

namespace ScanMasterDesigner
{
    internal class ExceptionThrownEventArgs : EventArgs
    {
        internal bool isTerminating;
        internal bool cancel;
        internal bool handled;
        /// <summary>
        /// Code in the same assembly sets this field directly, because the ExceptionThrown property
        /// only reads it.
        /// </summary>
        internal Exception exceptionThrown;
        /// <summary>
        /// These two flags are static, so ShowErrorDialog and WriteErrorLog set through any
        /// instance apply to every existing instance and to every later event.
        /// </summary>
        internal static bool showErrorDialog;
        internal static bool writeErrorLog;
        public string Title;
        public string Message;
        public string Details;

        public ExceptionThrownEventArgs()
        {
        }

        public bool IsTerminating
        {
            get
            {
                return isTerminating;
            }
        }

        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public Exception ExceptionThrown
        {
            get
            {
                return exceptionThrown;
            }
        }

        public bool ShowErrorDialog
        {
            get
            {
                return showErrorDialog;
            }
            set
            {
                showErrorDialog = value;
            }
        }

        public bool WriteErrorLog
        {
            get
            {
                return writeErrorLog;
            }
            set
            {
                writeErrorLog = value;
            }
        }
    }
}
