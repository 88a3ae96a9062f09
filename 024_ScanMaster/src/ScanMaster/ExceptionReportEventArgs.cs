using A;
using System;

namespace ScanMaster {
    /// <summary>
    /// Event data for an exception report. ShowDetails and SendReport are backed by static fields,
    /// so setting them on one instance changes them for every instance. CanContinue and Exception
    /// are read-only outside the assembly.
    /// </summary>
    internal class ExceptionReportEventArgs : System.EventArgs {
        internal System.Boolean canContinue;
        internal System.Boolean tryToContinue;
        internal System.Boolean handled;
        internal System.Exception exception;

        public System.String Caption;

        public System.String Message;
        internal static System.Boolean showDetails;
        public System.String Details;
        internal static System.Boolean sendReport;

        public ExceptionReportEventArgs() { }

        static ExceptionReportEventArgs() {
            showDetails = ConstantTable.Get(172449) != 0;
            sendReport = ConstantTable.Get(172453) != 0;
        }

        public System.Boolean CanContinue { get { return canContinue; } }

        public System.Boolean TryToContinue { get { return tryToContinue; } set { tryToContinue = value; } }

        public System.Boolean Handled { get { return handled; } set { handled = value; } }

        public System.Exception Exception { get { return exception; } }

        public System.Boolean ShowDetails { get { return showDetails; } set { showDetails = value; } }

        public System.Boolean SendReport { get { return sendReport; } set { sendReport = value; } } } }
