using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace LorneLor.SessionMain
{
    /// <summary>
    /// invoke state enumerator
    /// </summary>
    [ComVisible(false)]
    public enum InvokeState
    {
        Completed = 0,
        Timeout = 1,
        InvokeFailed = 2
    }

    /// <summary>
    /// This interface abstracts public interface of RenbetixEvents class
    /// </summary>
    [Guid("C946DED9-B162-45c5-BE66-3367612D3E97")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRenbetixEvents
    {
        /// <summary>Delegate method: called when a message received from the device</summary>
        [DispId(20)]
        void OnMessageEvent(uint uiPayloadHigh, uint uiPayloadLow);

        /// <summary>Delegate method: called when connection state changes</summary>
        [DispId(21)]
        void OnConnectionEvent(string strName, bool bConnected);

        /// <summary>Delegate method: called when fixed data transaction is complete</summary>
        [DispId(22)]
        void OnDataEvent(uint uiDataID, uint uiErrorCode, string strData);
    }

    /// <summary>
    /// Message event handler.
    /// </summary>
    [ComVisible(false)]
    public delegate void MessageEventHandler(uint uiPayloadHigh, uint uiPayloadLow);

    /// <summary>
    /// Connection state notify event handler.
    /// </summary>
    /// <param name="pstrName">target name</param>
    /// <param name="pbConnected">true if new connection is established. false in otherwise</param>
    [ComVisible(false)]
    public delegate void ConnectionNotify(string pstrName, bool pbConnected);

    /// <summary>
    /// Backward compatibility for ConnectionNotify.
    /// </summary>
    [ComVisible(false)]
    public delegate void ConnectionEventHandler(string strName, bool bConnected);

    /// <summary>
    /// Fixed data transaction complete event handler.
    /// </summary>
    /// <param name="uiPayloadHigh">high payload word</param>
    /// <param name="uiPayloadLow">low payload word</param>
    /// <param name="strData">received data</param>
    [ComVisible(false)]
    public delegate void DataEventHandler(uint uiPayloadHigh, uint uiPayloadLow, string strData);
}
