/*
 * Three COM-visible script error kinds, with implicit values running from RuntimeErrorMessage 0 to
 * SpecialErrorMessage 2.
 */
namespace WelveVex.ScanDevice.Base.ScriptMessaging
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum ErrorMessageType
    {
        RuntimeErrorMessage,
        CompileErrorMessage,
        SpecialErrorMessage
    }
}
