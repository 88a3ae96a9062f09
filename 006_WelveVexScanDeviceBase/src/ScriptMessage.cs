/*
 * Abstract COM-visible base for script messages, where each subclass reports its own
 * ScriptMessageType.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class ScriptMessage
    {
        public abstract ScriptMessageType ScriptMessageType
        {
            get;
        }
    }
}
