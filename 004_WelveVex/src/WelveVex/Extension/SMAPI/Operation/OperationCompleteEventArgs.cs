using System;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// OperationCompleteEventArgs
    /// </summary>
    [SmapiCppIgnored]
    public class OperationCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// OperationCompleteEventArgs constructor
        /// </summary>
        /// <param name="opeartionType"></param>
        public OperationCompleteEventArgs(OperationType opeartionType)
        {
            // Records which kind of operation has finished, so a handler shared by several
            // operations can tell them apart.
            CompletedOpeartionType = opeartionType;
        }

        /// <summary>
        /// Get opeartion type
        /// </summary>
        public OperationType CompletedOpeartionType
        {
            get;
            private set;
        }
    }
}
