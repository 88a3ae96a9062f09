/*
 * Keeps one TCP session to a remote relay and turns its traffic into events for the application.
 * connect opens a TcpClient to the remote port plus 6 and starts a RenbetixLxThread reader, which
 * reports incoming messages and data back through the two EventHandler_ methods. disconnect sends
 * an abort message and closes the sockets. Most public calls hand their work to a short-lived
 * background thread through Invoke: the arguments go into m_lstParameters under that thread's ID,
 * the worker writes its result to m_uiInvokeStatus, and then it sets a ManualResetEvent.
 * sendAndGetLxData locks on members of m_oLxThread, so it needs a login that has created the
 * reader thread.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using LorneLor.LxMessageMain;

using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using LorneLor.CommonInteropLib.PInvoke;
using System.Linq;

namespace LorneLor.LxMessageMain
{

    /// <summary>
    /// One instance owns at most one TcpClient and NetworkStream pair at a time. Dispose closes
    /// them; the reader thread object is kept and restarted on later logins.
    /// </summary>
    public sealed class LxMessage
       
    {
        /// <summary>
        /// Raised from EventHandler_OnEventNotify on the reader thread, and only while WaitForAbort
        /// is false.
        /// </summary>
        public event MessageEventHandler OnMessageEvent;
        public event ConnectionEventHandler OnConnectionEvent;
        /// <summary>
        /// Raised from EventHandler_OnDataNotify on the reader thread; any exception a subscriber
        /// throws is swallowed there.
        /// </summary>
        public event DataEventHandler OnDataEvent;

        

        /// <summary>
        /// Created by the first successful login and kept afterwards; it is only set back to null
        /// when StartThread fails. sendAndGetLxData uses its lock, flag, event and m_lxResponse to
        /// pair one request with one response.
        /// </summary>
        private RenbetixLxThread m_oLxThread;

        public LorneLor.CommonLib.General.ErrorCodes ErrorCode = new LorneLor.CommonLib.General.ErrorCodes();

        /// <summary>
        /// When false, a failed TCP connect in internalLoginSession disposes the session and
        /// returns 2 at once. When true the failure is only logged and the stream step then fails
        /// instead.
        /// </summary>
        private bool m_bInteractive;
		//return value for functions executed on separate thread
		private uint m_uiInvokeStatus;

        //lxSession private members

        //object for receiving tcp events
        private TcpClient tcpLxChannel;
        //network stream object for reading data
        private NetworkStream tcpLxStream;
        //remote ip address
        private int remoteIPPort;

        //flag describing when calling functions should abort waiting for acknowledgement (Message.internal.logout.abort)
        private bool m_bSessionActive = false;
        /// <summary>
        /// Set when an AtAbort with Reason Normal is sent. While it is true, sends skip Invoke and
        /// run on the caller's thread. Message events are also dropped until event 9001 arrives.
        /// </summary>
        private bool m_bWaitForAbort = false;


        /// <summary>
        /// Maps an Invoke worker's ManagedThreadId to its argument ArrayList. Invoke adds and
        /// removes entries under SyncRoot, and each worker only reads its own entry.
        /// </summary>
        private Hashtable m_lstParameters = new Hashtable();

        //time spent waiting for an ACK response from SMD Relay
        private uint transmitTimeout = 90;

        //local ip address
        private string localIPAddress = "";
        //remote ip address
        private string remoteIPAddress = "";


        

        /// <summary>
        /// Reads TransmitTimeout (seconds) from the registry. If the key is missing, the default of
        /// 90 stays and no range check runs. If it exists, a value outside 5..65535 is replaced, so
        /// a stored 3 becomes 200.
        /// </summary>
        public LxMessage()
        {
            LorneLor.CommonInteropLib.PInvoke.pinvRegistryKey oKey = LorneLor.CommonInteropLib.PInvoke.pinvRegistry.LocalMachine.OpenSubKey("SOFTWARE\\RENBETIX\\SMC");
            if (oKey != null)
            {
                object oVal = null;
                oVal = oKey.GetValue("TransmitTimeout");
                if (oVal != null)
                {
                    // Convert.ToUInt32 throws on a non-numeric or negative value, and that
                    // exception leaves the constructor.
                    this.TransmitTimeout = Convert.ToUInt32(oVal);
                }

                // Also runs when the key exists but the value does not; the default 90 passes the
                // check.
                if (this.TransmitTimeout < 5 || this.TransmitTimeout > 65535)
                {
                    this.TransmitTimeout = 200;
                }
                Logging.Instance.Log(Logging.INFORM, "How long to wait for an SMC Ack before sending next Stream Data.\n TransmitTimeout (in seconds)= " + this.TransmitTimeout.ToString() + "\n");
                Logging.Instance.Log(Logging.INFORM, "\n");


            }
        }
        
        //Need to release resources at the end of a program.
        public void Dispose()
        {
            // The stream is closed before its client, and both fields are nulled so the next login
            // builds new ones. The reader thread, m_bSessionActive and the stored remote address
            // are left as they are.
            if (this.tcpLxStream != null)
            {
                this.tcpLxStream.Close();
                this.tcpLxStream = null;
            }
            if (this.tcpLxChannel != null)
            {
                this.tcpLxChannel.Close();
                this.tcpLxChannel = null;
            }
        } //Dispose

        public TcpClient TcpLxChannel
        {
            get { return this.tcpLxChannel; }
        }

        public NetworkStream TpLxStream
        {
            get { return this.tcpLxStream; }
        }


        /// <summary>
        /// In seconds; the short sendAndGetLxData overload passes it as the whole
        /// request-and-response timeout.
        /// </summary>
        public uint TransmitTimeout
        {
            get { return this.transmitTimeout; }
            set { this.transmitTimeout = value; }
        }
        public string LocalIPAddress
        {
            get {   return this.localIPAddress;  }
            set { this.localIPAddress = value; }
        }
        public string RemoteIPAddress
        {
            get { return this.remoteIPAddress; }
            set { this.remoteIPAddress = value; }
        }
        public int RemoteIPPort
        {
            get { return this.remoteIPPort; }
            set { this.remoteIPPort = value; }
        }
        /// <summary>
        /// Set true once a login has obtained a stream, and false by a logout.
        /// </summary>
        public bool SessionActive
        {
            get { return m_bSessionActive; }
        }

        private bool WaitForAbort
        {
            get { return m_bWaitForAbort; }
            set { m_bWaitForAbort = value; }
        }

        /// <summary>
        /// Runs internalLoginSession on an Invoke worker. It returns the worker's status when
        /// Invoke completes, runs the login on the calling thread when the worker could not start,
        /// returns 24 on timeout and 23 on an exception. uiTimeout is in seconds.
        /// </summary>
        public uint connect(string strLocalAddress, string strRemoteAddress, int iRemotePortNumber, uint uiTimeout  )
        {
            try
            {               
                    // The same event is passed as the first argument and as the completion signal;
                    // the worker sets it after storing its status.
                    ManualResetEvent oTimeout = new ManualResetEvent(false);
                    // The order of the arguments must match the indices InvokeLoginSession reads.
                    ArrayList lstArguments = new ArrayList();

                    lstArguments.Add(oTimeout);
                    lstArguments.Add(strLocalAddress);
                    lstArguments.Add(strRemoteAddress);
                    lstArguments.Add(iRemotePortNumber);
                    lstArguments.Add(uiTimeout);
                    
                    InvokeState eInvokeState = Invoke(new ThreadStart(InvokeLoginSession), lstArguments, oTimeout, uiTimeout);

                    if (eInvokeState != InvokeState.Timeout)
                    {
                        if (eInvokeState != InvokeState.InvokeFailed)
                        {
                            return this.m_uiInvokeStatus;
                        }
                        else //InvokeFailed
                        {
                            return internalLoginSession(strLocalAddress, strRemoteAddress, iRemotePortNumber, uiTimeout);
                        }
                    }
                    else //InvokeState == Timeout
                    {
                        // 24 is also the status waitForAbortEvent returns when its wait runs out.
                        return 24;
                    }

            }
            catch (System.Exception e)
            {
                Logging.Instance.Log(Logging.INFORM, "LxSession.LoginSession() - Error_Exception= \n" + e.Message + "\n");
                return 23;
            }

        } //LoginSession


        /// <summary>
        /// Same pattern as connect, but it runs internalLogoutSession with the timeout as the only
        /// argument after the event.
        /// </summary>
        public uint disconnect(uint uiTimeout)
        {
            try
            {
                    ManualResetEvent oTimeout = new ManualResetEvent(false);
                    ArrayList lstArguments = new ArrayList();

                    

                    lstArguments.Add(oTimeout);
                    lstArguments.Add(uiTimeout);


                    InvokeState eInvokeState = Invoke(new ThreadStart(InvokeLogoutSession), lstArguments, oTimeout, uiTimeout);

                    if (eInvokeState != InvokeState.Timeout)
                    {
                        if (eInvokeState != InvokeState.InvokeFailed)
                        {
                            return this.m_uiInvokeStatus;
                        }
                        else //InvokeFailed
                        {
                            return internalLogoutSession(uiTimeout);
                        }
                    }
                    else //InvokeState == Timeout
                    {
                        return 24;
                    }

            }
            catch (System.Exception e)
            {
                Logging.Instance.Log(Logging.INFORM, "LxSession.LogoutSession() - Error_Exception= \n" + e.Message + "\n");
                return 23;
            }
        } //LogoutSession
        
        //sendLxData overloads
        public uint sendAndGetLxData
        (
            ref TMEngineManagedAPI.L2Msg2 pMsg,
            out TMEngineManagedAPI.L2MsgResponse2 pReponse,
            uint uiTimeout
        )
        {
            // The response starts with L2Error 9 and the status starts at 39. If the loop never
            // gets to send, the caller receives exactly these values.
            pReponse = new TMEngineManagedAPI.L2MsgResponse2();
            pReponse.L2Error = 9;
            uint iStatus = 39;
            DateTime dtmInitialTime = DateTime.Now;

            int internalTimeout  = 0;
            internalTimeout = (int)uiTimeout;

            // A zero timeout becomes 1, so the loop still tries to claim the flag for up to 1000
            // ms and the reply wait gets about one second.
            if (uiTimeout == 0)
                uiTimeout = 1;

            bool firstTimeout = true;
            // Only one request may be in flight. The loop claims m_bWaitingForData under the
            // reader's lock; if another caller holds it, it sleeps 1 ms and retries until
            // uiTimeout seconds have passed, then falls through with status 39.
            while (firstTimeout)
            {
                lock (m_oLxThread.m_waitingForDataLock)
                {
                    if (!m_oLxThread.m_bWaitingForData)
                    {
                        m_oLxThread.m_bWaitingForData = true;
                        // Reset before sending, so a signal left over from an earlier request
                        // cannot satisfy this wait.
                        m_oLxThread.m_oRequestedDataEvent.Reset();

                        // Seconds left after waiting for the flag. For example, uiTimeout 90 with
                        // 2.4 s already spent gives round(87.6) = 88, and a negative result is
                        // clamped to 0.
                        internalTimeout = (int)Math.Round(uiTimeout - DateTime.Now.Subtract(dtmInitialTime).TotalSeconds);
                        if (internalTimeout < 0)
                            internalTimeout = 0;

                        iStatus = sendLxData(ref pMsg, (uint)internalTimeout);
                        break;
                    }
                }

                if (firstTimeout)
                {
                    // With uiTimeout 5, retries continue while less than 5000 ms have passed since
                    // the start.
                    firstTimeout = (DateTime.Now.Subtract(dtmInitialTime).TotalMilliseconds < uiTimeout*1000);
                    Thread.Sleep(1);
                }
             
            }


            // The reply is only awaited after a successful send. The WaitOne result is not
            // checked, so pReponse receives whatever m_lxResponse holds when the wait ends.
            if (iStatus == (uint)SessionErrorCodes.SessionError.Success)
            {
                if (uiTimeout > 0)
                {
                    // The remaining whole seconds become milliseconds; 0 makes WaitOne check once
                    // without blocking.
                    m_oLxThread.m_oRequestedDataEvent.WaitOne((int)(internalTimeout*1000), false);
                }
                pReponse = m_oLxThread.m_lxResponse;
            }

            return iStatus;
        } //sendAndGetLxData

        /// <summary>
        /// Builds an L2Msg2 from separate fields and sends it with TransmitTimeout. dataLength is
        /// capped at 131072. CopyTo copies the whole array, so pMsg.data must be non-null and at
        /// least data.Length long or it throws.
        /// </summary>
        public uint sendAndGetLxData(out TMEngineManagedAPI.L2MsgResponse2 response, int gsbLoc, LIIMessageType type, int function,
            int subFunc = 0, byte[] data = null)
        {
            TMEngineManagedAPI.L2Msg2 pMsg = new TMEngineManagedAPI.L2Msg2();
            pMsg.messageType = (uint)type;
            pMsg.gsb_loc = (uint)gsbLoc;
            pMsg.functionID = (uint)function;
            pMsg.subFunctionID = (uint)subFunc;
            if (data != null && data.Length > 0)
            {
                pMsg.dataLength = (uint)Math.Min(data.Length, 131072);
                data.CopyTo(pMsg.data, 0);
            }
            return sendAndGetLxData(ref pMsg, out response, this.TransmitTimeout);
        }
        /// <summary>
        /// Packs the message with ToBytes and sends it with the current WaitForAbort value. When
        /// that flag is set, the send runs on the calling thread and may read an ack.
        /// </summary>
        public uint sendLxData
        (
            ref TMEngineManagedAPI.L2Msg2 pMsg,
            uint uiTimeout
        )
        {
            Logging.Instance.Log(1, "\nLxSession.sendLxData() called.\n");
            
            return this.sendLxData(ToBytes(ref pMsg), this.WaitForAbort, uiTimeout);

        } //sendLxData

        /// <summary>
        /// Writes five uint fields in BitConverter's host byte order as a 20-byte header, then up
        /// to dataLength bytes of data; dataLength 3 gives 23 bytes. If data is null only the
        /// header is written. If data is shorter than dataLength, fewer bytes follow the header
        /// than it declares.
        /// </summary>
        public static byte[] ToBytes(ref TMEngineManagedAPI.L2Msg2 pMsg)
        {
            int size = 20 + (int)pMsg.dataLength;

            List<byte> bytes = new List<byte>(size);

            bytes.AddRange(BitConverter.GetBytes(pMsg.messageType));
            bytes.AddRange(BitConverter.GetBytes(pMsg.gsb_loc));
            bytes.AddRange(BitConverter.GetBytes(pMsg.functionID));
            bytes.AddRange(BitConverter.GetBytes(pMsg.subFunctionID));
            bytes.AddRange(BitConverter.GetBytes(pMsg.dataLength));
            if ((pMsg.dataLength > 0) && pMsg.data != null && pMsg.data.Length > 0)
            {
                bytes.AddRange(pMsg.data.Take((int)pMsg.dataLength));
            }

            return bytes.ToArray();
        }
        /// <summary>
        /// Reads six uint fields (24 bytes) in host order. Each index i is cast to LIIFields and
        /// the switch routes it to a response field, so the enum's values 0..5 fix the layout.
        /// Input shorter than 24 bytes gives L2Error 43 with the other fields left at their
        /// defaults.
        /// </summary>
        public static TMEngineManagedAPI.L2MsgResponse2 ToL2MsgResponse(byte[] LIIData)
        {
            TMEngineManagedAPI.L2MsgResponse2 response = new TMEngineManagedAPI.L2MsgResponse2();

            //don't trust input from LXP connection!
            int headerSize = 6 * sizeof(uint);
            if (LIIData.Length >= headerSize)
            {
                for (int i = 0; i < 6; i++)
                {
                    uint value = BitConverter.ToUInt32(LIIData, i * 4);
                    switch ((TMEngineManagedAPI.LIIFields)(i))
                    {
                        case TMEngineManagedAPI.LIIFields.ltype: 
                            response.L2Error = value;
                            break;
                        case TMEngineManagedAPI.LIIFields.reserved1: 
                            response.messageType = value;
                            break;
                        case TMEngineManagedAPI.LIIFields.reserved2: 
                            response.reserved = value;
                            break;
                        case TMEngineManagedAPI.LIIFields.gsbLocation:
                            response.functionID = value;
                            break;
                        case TMEngineManagedAPI.LIIFields.func: 
                            response.subFunctionID = value;
                            break;
                        case TMEngineManagedAPI.LIIFields.dataSz: 
                            response.dataLength = value;
                            break;
                    }
                }
                if (response.dataLength > 0)
                {
                    // The copy is the smallest of 4096, the declared length and the bytes actually
                    // present. For example, 124 bytes declaring 200 copies 100. 5024 bytes
                    // declaring 5000 copies 4096 and passes the length check below.
                    List<int> dataLengths = new List<int>() { 4096, (int)response.dataLength, LIIData.Length - headerSize };
                    response.data = new byte[dataLengths.Min()];
                    Buffer.BlockCopy(LIIData, headerSize, response.data, 0, dataLengths.Min());

                    // The check compares against the declared length, so 124 bytes declaring 200
                    // get L2Error 43, even though 100 bytes were copied.
                    if (LIIData.Length != headerSize + response.dataLength)
                    {
                        response.L2Error = 43;
                    }
                }
            }
            else
            {
                response.L2Error = 43;
            }

            return response;
        }

        /// <summary>
        /// Forwards to the shared Logging instance with the given level.
        /// </summary>
        public void DbgWrite(int iLevel, string strMsg)
        {
            Logging.Instance.Log(iLevel, strMsg );
        } //DbgWrite

        /// <summary>
        /// Runs on the Invoke worker and finds its arguments by its own thread ID. The status is
        /// stored before the event is set, so the waiting caller reads it only after it has been
        /// written.
        /// </summary>
        private void InvokeLoginSession()
        {
            int iParameters = 0;
            ArrayList lstParams = m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;
            ManualResetEvent oSignal = (ManualResetEvent)lstParams[iParameters++];
            string strArgument1 = (string)lstParams[iParameters++];
            string strArgument2 = (string)lstParams[iParameters++];
            int iArgument3 = (int)lstParams[iParameters++];
            uint uiArgument4 = (uint)lstParams[iParameters++];


            uint uiStatus = internalLoginSession(strArgument1, strArgument2, iArgument3, uiArgument4);
            m_uiInvokeStatus = uiStatus;

            oSignal.Set();
        }
        /// <summary>
        /// An empty remote address or a port of 0 or less falls back to the stored values. The
        /// connection goes to port plus 6, so 5000 connects to 5006. Existing channel and stream
        /// objects are reused. Returns 0 on success, 2 on socket failure, 16 if the reader will not
        /// start and 23 on an exception.
        /// </summary>
        private uint internalLoginSession(string localAddress, string remoteAddress, int remotePortNumber, uint uiTimeout)
        {
            Logging.Instance.Log(Logging.FINE, "LxSession.internalLoginSession() called.\n");
            try
            {
                this.LocalIPAddress = localAddress;
                this.WaitForAbort = false;
                
                string remoteIP = remoteAddress.Length > 0 ? remoteAddress : this.RemoteIPAddress;
                int portnum = remotePortNumber > 0 ? remotePortNumber : this.RemoteIPPort;

                if (this.tcpLxChannel == null)
                {
                    try
                    {
                        IPEndPoint localEndPoint;
                        if ((this.localIPAddress == "0.0.0.0") || (this.localIPAddress == ""))
                        {
                            localEndPoint = new IPEndPoint(IPAddress.Any, 0);
                        }
                        else
                        {
                            localEndPoint = new IPEndPoint(IPAddress.Parse(this.localIPAddress), 0);
                        }
                        this.tcpLxChannel = new TcpClient(localEndPoint);
                        this.tcpLxChannel.Connect(remoteIP, portnum + 6);

                        // Same linger setting as TryConnect; NoDelay is not set on this path.
                        LingerOption tcpLinger = new System.Net.Sockets.LingerOption(false, 1);
                        this.tcpLxChannel.LingerState = tcpLinger;
                    }
                    catch (Exception x)
                    {
                        Logging.Instance.Log(Logging.INFORM, "\nLxSession.internalLoginSession() - TCP connection FAILED.\n" + x.Message + "\n\n");
                        // In interactive mode execution continues. GetStream below then throws on
                        // the null or unconnected client, so the result is still Dispose and 2.
                        if (!this.m_bInteractive)
                        {
                            Dispose();
                            return 2;
                        }
                    }
                }
                if (this.tcpLxStream == null)
                {
                    try
                    {
                        this.tcpLxStream = this.tcpLxChannel.GetStream();
                    }
                    catch
                    {
                        Dispose();
                        return 2;
                    }
                }
                // The session is marked active once a stream exists.
                this.m_bSessionActive = true;

                // Handlers are subscribed only when the reader is created, so repeated logins do
                // not subscribe them twice.
                if (this.m_oLxThread == null)
                {
                    this.m_oLxThread = new RenbetixLxThread(this.tcpLxChannel, this.tcpLxStream);
                    this.m_oLxThread.OnEventNotify += new RenbetixLxThread.EventNotify(this.EventHandler_OnEventNotify);
                    this.m_oLxThread.OnDataNotify += new RenbetixLxThread.DataNotify(this.EventHandler_OnDataNotify);
                    this.m_oLxThread.tcpLxChannel = this.tcpLxChannel;
                    this.m_oLxThread.tcpLxStream = this.tcpLxStream;
                    if (!this.m_oLxThread.StartThread())
                    {
                        this.m_oLxThread = null;
                        Dispose();
                        return 16;
                    }
                }
                else
                {
                    // The thread left its loop when the old stream closed, so it is started again
                    // on the new one.
                    this.m_oLxThread.tcpLxChannel = this.tcpLxChannel;
                    this.m_oLxThread.tcpLxStream = this.tcpLxStream;
                    this.m_oLxThread.StartThread();
                }

                // Stored only on success, so later calls with an empty address or port 0 reuse
                // them, and so does the reconnect in internalSendLxData.
                this.RemoteIPAddress = remoteIP;
                this.RemoteIPPort = portnum;

                return 0; //SessionErrorCodes.SessionError.Success;

            }
            catch (Exception e)
            {
                Logging.Instance.Log("LxSession.internalLoginSession() - Exception thrown = " + e.ToString() + "\n");
                return 23;
            }

        }
        
        /// <summary>
        /// Index 0 holds the completion event and index 1 the timeout, matching the order used in
        /// disconnect.
        /// </summary>
        private void InvokeLogoutSession()
        {


            ArrayList lstParams = m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;

            ManualResetEvent oSignal = (ManualResetEvent)lstParams[0];

            uint uiArgument0 = (uint)lstParams[1];


            uint uiStatus = internalLogoutSession(uiArgument0);
            m_uiInvokeStatus = uiStatus;

            oSignal.Set();
        }
        /// <summary>
        /// Returns success without sending anything when no session is active. Otherwise it sends a
        /// Logout abort and then closes the sockets whatever that send returned. The stored remote
        /// address and port are cleared, so the next connect needs them passed explicitly.
        /// </summary>
        private uint internalLogoutSession(uint uiTimeout)
        {
            Logging.Instance.Log(Logging.FINE, "LxSession.internalLogoutSession() called.\n");
            try
            {               
                if (!this.m_bSessionActive)
                    return (uint)SessionErrorCodes.SessionError.Success;

                // With the flag cleared and Reason Logout, the abort goes through Invoke and no
                // ack is read.
                this.WaitForAbort = false;

                //send "Abort" message
                if ((this.tcpLxChannel != null) && (this.tcpLxStream != null))
                {
                    AtAbort oAbort = new AtAbort();
                    oAbort.Reason = AbortReason.Logout;
                    sendLxData(oAbort, uiTimeout);
                }

                //shut down
                this.m_bSessionActive = false;

                // m_oLxThread is kept for the next login.
                Dispose();

                this.RemoteIPAddress = "";
                this.RemoteIPPort = 0;

                return (uint)SessionErrorCodes.SessionError.Success;

            }
            catch (Exception e)
            {
                Logging.Instance.Log("LxSession.internalLogoutSession() - Exception thrown = " + e.ToString() + "\n");
            }

            return 23;
        }

        //sendLxData
        private uint sendLxData(LorneLor.CommonLib.Protocol.AtAbort poData, uint uiTimeout)
        {
            //pack objects into a byte stream
            byte[] pbyteData = poData.ToBytes();

            // Only Reason Normal sets the flag, so this send and every later send until event 9001
            // run without Invoke.
            if (poData.Reason == AbortReason.Normal)
            {
                this.WaitForAbort = true;
            }

            return this.sendLxData(pbyteData, this.WaitForAbort, uiTimeout);

        } //sendLxData

        /// <summary>
        /// When not waiting for an abort, the data is sent on an Invoke worker with the same status
        /// mapping as connect. When waiting, it is sent directly on the caller's thread with no
        /// Invoke timeout around it.
        /// </summary>
        private uint sendLxData(byte[] pbyteData, bool pbWaitForAbort, uint uiTimeout)
        {
            ManualResetEvent oSignal = new ManualResetEvent(false);
            ArrayList lstArguments = new ArrayList();


            lstArguments.Add(oSignal);
            lstArguments.Add(pbyteData);
            lstArguments.Add(pbWaitForAbort);
            lstArguments.Add(uiTimeout);

            if (!pbWaitForAbort)
            {
                InvokeState eInvokeState = Invoke(new ThreadStart(InvokeSendLxData), lstArguments, oSignal, uiTimeout);

                if (eInvokeState != InvokeState.Timeout)
                {
                    if (eInvokeState != InvokeState.InvokeFailed)
                    {
                        return this.m_uiInvokeStatus;
                    }
                    else //InvokeFailed
                    {
                        return internalSendLxData(pbyteData, pbWaitForAbort, uiTimeout);
                    }
                }
                else //InvokeState == Timeout
                {
                    return 24;
                }
            }
            else
            {
                return internalSendLxData(pbyteData, pbWaitForAbort, uiTimeout);
            }
        } //sendLxData
       
        /// <summary>
        /// Wraps the payload in a TransmitPacket and writes it in one Write call. It returns
        /// success without writing for an empty payload, 1 if the stream cannot write, 2 on an
        /// exception and 3 when the client or stream is null. Callers treat 3 as a disconnected
        /// relay.
        /// </summary>
        private uint sendData(TcpClient poTcp, NetworkStream poNet, uint puiOpcode, byte[] pbytePacketData, uint uiTimeout)
        {
            int stepNum = 1;

            if (pbytePacketData == null || pbytePacketData.Length == 0)
            {
                return (uint)SessionErrorCodes.SessionError.Success;
            }
            if (poTcp != null && poNet != null)
            {
                try
                {
                    if (poNet.CanWrite)
                    {
                        TransmitPacket oPkt = new TransmitPacket();
                        // These are fields inside the packet; the packet still goes to whatever
                        // peer the stream is connected to.
                        oPkt.Address = IPAddress.Parse("127.0.0.1");
                        oPkt.RequestAddress = IPAddress.Parse("127.0.0.1");
                        oPkt.Opcode = puiOpcode;
                        oPkt.DataSize = (uint)pbytePacketData.Length;
                        oPkt.Data = pbytePacketData;
                        byte[] byteData = oPkt.ToBytes();

                        Logging.Instance.Log(3, "LxSession.sendData().poNet.Write called." + stepNum.ToString() + "\n");
                        // -1 means no write timeout. A stalled peer blocks here, and on the Invoke
                        // path only Invoke's own timeout ends the worker.
                        poNet.WriteTimeout = -1;
                        
                        poNet.Write(byteData, 0, byteData.Length);


                        Logging.Instance.Log(3, "LxSession.sendData().poNet.Write done." + stepNum.ToString() + "\n");
                    }
                    else
                    {
                        return 1;
                    }

                }
                catch (Exception e)
                {
                    Logging.Instance.Log(Logging.INFORM, "LxSession.SendData() - Exception thrown, Aborting.\n  " + e.Message + "\n");
                    return 2;

                }

            }
            else
            {
                return 3;
            }

            return (uint) SessionErrorCodes.SessionError.Success;



        } //sendData


        /// <summary>
        /// Indices must match the order sendLxData builds: event, bytes, wait flag, timeout.
        /// </summary>
        private void InvokeSendLxData()
        {
            ArrayList lstParams = m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;
            ManualResetEvent oSignal = (ManualResetEvent)lstParams[0];
            byte[] pbyteData = (byte[])lstParams[1];
            bool pbWaitForAbort = (bool)lstParams[2];
            uint uiTimeout =(uint)lstParams[3];


            uint uiStatus = internalSendLxData(pbyteData, pbWaitForAbort, uiTimeout);
            m_uiInvokeStatus = uiStatus;

            oSignal.Set();
        }
        /// <summary>
        /// An empty payload returns success without sending anything. Otherwise the bytes are
        /// wrapped in ActionData and sent with opcode 3. On status 3, for example after Dispose, it
        /// reconnects once to RemoteIPPort plus 6, restarts the reader on the new socket and
        /// retries the send once.
        /// </summary>
        private uint internalSendLxData(byte[] pbyteData, bool pbWaitForAbort, uint uiTimeout)
        {
            try
            {
                if ((pbyteData == null) || (pbyteData.Length == 0))
                {
                    Logging.Instance.Log(Logging.FINE, "LxSession.sendLxData() - No data to send. Return success.\n");
                    return (uint)SessionErrorCodes.SessionError.Success;
                }


                //pack data
                ActionData oData = new ActionData();
                oData.ActionContent = pbyteData;

                Logging.Instance.Log(Logging.FINE, "LxSession.sendLxData() - Attempt send (priority channel).\n");

                //try sending
                uint uiStatus = sendData(this.tcpLxChannel, this.tcpLxStream, 3, oData.ToBytes(), uiTimeout);

                //relay disconnected. Try to reconnect.
                if (uiStatus == 3)
                {
                    Logging.Instance.Log("LxSession.sendLxData() - error = {0}.  Retry connection.\n", (int)uiStatus);
                    // The fields are passed by ref, so TryConnect replaces tcpLxChannel and
                    // tcpLxStream directly, including nulling them when it closes them.
                    bool bStatus = this.TryConnect(ref this.tcpLxChannel, ref this.tcpLxStream, this.LocalIPAddress, this.RemoteIPAddress, this.RemoteIPPort + 6);
                    if (bStatus)
                    {
                        Logging.Instance.Log("LxSession.sendLxData() - Connected.  Re-attempt send.\n");
                        if (this.m_oLxThread != null)
                        {
                            this.m_oLxThread.tcpLxChannel = this.tcpLxChannel;
                            this.m_oLxThread.tcpLxStream = this.tcpLxStream;
                            this.m_oLxThread.StartThread();
                        }
                        uiStatus = sendData(this.tcpLxChannel, this.tcpLxStream, 3, oData.ToBytes(), uiTimeout);
                    }
                    else
                    {
                        Logging.Instance.Log("LxSession.sendLxData() - connection failed.\n");
                    }
                }

                // An ack is read only when the send succeeded, the wait flag is set and the first
                // 32-bit value of the packed ActionData is 1111.
                int i = BitConverter.ToInt32(oData.ToBytes(), 0);
                if ((int)uiStatus == (int)SessionErrorCodes.SessionError.Success && pbWaitForAbort && i == 1111)
                {
                    Logging.Instance.Log(Logging.FINE, "LxSession.sendLxData() - Attempt ACK.\n");
                    uiStatus = this.receiveAck(this.tcpLxChannel, this.tcpLxStream, uiTimeout);
                    Logging.Instance.Log(Logging.FINE, "LxSession.sendLxData() - Return from ACK = " + ((uint)uiStatus).ToString() + "\n");
                }
                return uiStatus;

            }
            catch (Exception e)
            {
                Logging.Instance.Log(Logging.INFORM, "LxSession.internalSendPriorityData() - Error_Exception= \n" + e.Message + "\n");
                return 23;
            }
        }

        /// <summary>
        /// Starts a background worker and first waits 1 s. If the worker is still unstarted it
        /// returns InvokeFailed. Otherwise it waits uiTimeout-1 more seconds, or without limit when
        /// uiTimeout is 0, and allows 1 s of grace before aborting the worker and returning
        /// Timeout. So 10 gives 1 + 9 s, and 1 gives 1 + 0 s.
        /// </summary>
        private InvokeState Invoke(ThreadStart poStartObject, ArrayList poArguments, ManualResetEvent poSignal, uint uiTimeout)
        {
            InvokeState eState = InvokeState.Completed;
            // Every worker writes its result to this one field; callers read it only when the
            // state is Completed.
            this.m_uiInvokeStatus = 0;

            Thread oThread = new Thread(poStartObject);

            if (oThread != null)
            {
                // A background thread does not keep the process alive if a worker hangs.
                oThread.IsBackground = true;

                //Make thread have ID so that we can find it later.
                int iThreadID = oThread.ManagedThreadId;

                // The arguments are registered before Start, so the worker always finds its entry.
                lock (m_lstParameters.SyncRoot)
                {
                    m_lstParameters.Add(iThreadID, poArguments);
                }

                try
                {
                    //start thread
                    oThread.Start();

                    bool bStatus = poSignal.WaitOne(1000, false);
                    if (!bStatus)
                    {
                        if ((oThread.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
                        {
                            return InvokeState.InvokeFailed;
                        }

                        //catch when thread died before event was set
                        if (uiTimeout == 0)
                            bStatus = poSignal.WaitOne();
                        else
                            bStatus = poSignal.WaitOne(((int)uiTimeout - 1) * 1000, false);

                        if (!bStatus)
                        {
                            Logging.Instance.Log("Invoke(LxSession.sendStreamData()) force SendData() to end.\n");
                            if (!poSignal.WaitOne(1000, false))
                            {
                                oThread.Abort();
                            }
                            eState = InvokeState.Timeout;
                        }
                    }


                    lock (m_lstParameters.SyncRoot)
                    {
                        // The entry is removed on both the completed and the timed-out path.
                        m_lstParameters.Remove(iThreadID);
                    }
                }
                catch (Exception)
                {
                    // Exceptions from Start or from the waits become InvokeFailed, and callers
                    // then run the work on their own thread.
                    eState = InvokeState.InvokeFailed;
                }
            }
            else
            {
                eState = InvokeState.InvokeFailed;
            }

            return eState;
        } //Invoke

        /// <summary>
        /// Makes a single Read call. Any bytes that arrive give success, whatever their value.
        /// uiTimeout is not applied here, so the wait depends on the stream's ReadTimeout. A null
        /// client or stream returns 3 and an exception returns 2.
        /// </summary>
        private uint receiveAck(TcpClient poTcp, NetworkStream poNet, uint uiTimeout)
        {
            byte[] byteResult = new byte[4];
            

            if (poTcp != null && poNet != null)
            {
                try
                {
                    if (poNet.CanRead)
                    {
                        // Reads up to 4 bytes. The value is used only for logging; a remote end
                        // that closed before replying returns 1.
                        if (poNet.Read(byteResult, 0, byteResult.Length) == 0)
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                catch (Exception)
                {
                    return 2;
                }


            }
            else
            {
                return 3;
            }


            // Big-endian value for the log only; bytes 00 00 01 02 log 0x102, and a short read
            // leaves the missing bytes at zero.
            uint value = (((uint)byteResult[0]) << 24) + (((uint)byteResult[1]) << 16) + (((uint)byteResult[2]) << 8) + ((uint)byteResult[3]);
            Logging.Instance.Log(3, "PriorityChannel.receiveAck got value: 0x" + value.ToString("X") + "\n");

            return (uint)SessionErrorCodes.SessionError.Success;
        }

        //local net helper function
        private bool TryConnect(ref TcpClient poTcp, ref NetworkStream poNet, string localAddress, string remoteAddress, int remotePort)
        { 
            //close out any active connections
            if (poNet != null)
            {
                // Because the parameters are ref, closing here nulls the caller's fields as well.
                poNet.Close();
                poNet = null;
            }
            if (poTcp != null)
            {
                poTcp.Close();
                poTcp = null;
            }

            //attempt to connect poTcp channel
            try
            {
                IPEndPoint localEndPoint;
                if ((this.localIPAddress == "0.0.0.0") || (this.localIPAddress == ""))
                {
                    localEndPoint = new IPEndPoint(IPAddress.Any, 0);
                }
                else
                {
                    localEndPoint = new IPEndPoint(IPAddress.Parse(this.localIPAddress), 0);
                }

                poTcp = new TcpClient(localEndPoint);
                poTcp.Connect(remoteAddress, remotePort);
                //fast close is used below to prevent TIME_WAIT state.
                System.Net.Sockets.LingerOption tcpLinger = new System.Net.Sockets.LingerOption(false, 1);
                poTcp.LingerState = tcpLinger;

                //disable Nagles algorithm so we don't buffer small messages
                poTcp.NoDelay = true;
            }
            catch (Exception)
            {
                // If Connect throws, poTcp keeps the unconnected client and poNet stays null. The
                // next send then gets status 3 again and retries through this method.
                return false;
            }


            //attempt to create the poNet network
            try
            {
                poNet = poTcp.GetStream();
            }
            catch (Exception)
            {
                // If no stream can be obtained, the client is closed and cleared, so the caller
                // sees both as null.
                poTcp.Close();
                poTcp = null;
                return false;
            }


            return true;
        }
        /// <summary>
        /// Polls WaitForAbort every 10 ms. With 2 s and the flag never cleared, it stops at 2010 ms
        /// and returns 24. If the flag clears at 350 ms, it logs 350 and returns success. A flag
        /// that is already false returns success at once.
        /// </summary>
        private uint waitForAbortEvent(int timeoutInSec)
        {
            uint status = (uint)SessionErrorCodes.SessionError.Success;
            int totalTimePassed = 0;
            const int msWaitTime = 10;

            while ((totalTimePassed <= (timeoutInSec * 1000)) && this.WaitForAbort)
            {
                Thread.Sleep(msWaitTime);
                totalTimePassed += msWaitTime;
            }
            if (totalTimePassed > (timeoutInSec * 1000))
            {
                status = 24;
            }
            else
            {
                Logging.Instance.Log(Logging.FINE, "\nLxSession.waitForAbortEvent() - got Abort event after " + totalTimePassed.ToString() + "msec.\n");
            }
            return status;
        }

        /// <summary>
        /// Called on the reader thread. Nothing is done when OnMessageEvent has no subscriber, and
        /// that includes clearing WaitForAbort on event 9001. Exceptions from the decoding or from
        /// subscribers are swallowed.
        /// </summary>
        private void EventHandler_OnEventNotify(uint puiPayloadHigh, uint puiPayloadLow)
        {
            try
            {
                //Many reasons exist why we might need to stop forwarding received events to the application:
                // 1) On the client side, when we send an abort message, we need to flush the queue and discard everything received until the abort response.
                //    Subsequently, when the abort response is received, we can again start processing events received from the server and forward them to the application.
                //    This should be done at the L2 level, since the abort response could just be treated as an ordinary transaction response.
                if (OnMessageEvent != null)
                {
                    // The low 16 bits of the high payload carry the opcode, which is converted by
                    // ToServerOpcode before the comparison.
                    int opcode = (int)LorneLor.CommonLib.Protocol.AtCommand.ToServerOpcode((int)(puiPayloadHigh & 0xFFFF));
                    if (opcode == 0x5040)
                    {
                        // The event ID is bits 16–31, so a high payload of 0x2329xxxx gives 9001.
                        int eventID = (int)(puiPayloadHigh >> 16) & 0xFFFF;
                        // IDs from 9000 to 10999 pass this range check, but only 9001 changes any
                        // state.
                        if (eventID >= 9000 && eventID <= 10999)
                        {
                            if (eventID == 9001)
                            {
                                //if we receive an abort response from Script Manager, rest the flags and continue as expected.
                                this.WaitForAbort = false;
                            }
                        }
                    }
                    // Because the flag is cleared first, the 9001 event itself is forwarded.
                    // Everything received while the flag was set is dropped.
                    if (this.WaitForAbort == false)
                    {
                        this.OnMessageEvent(puiPayloadHigh, puiPayloadLow);
                        Logging.Instance.Log(4, "EventHandler_OnEventNotify() - Message Event: ID: 0x" + (puiPayloadHigh & 0xFFFF).ToString("X") + ", Arg: " + ((int)puiPayloadHigh >> 16).ToString() + ", Payload Low: " + ((int)puiPayloadLow).ToString() + "\n");
                    }
                }

            }
            catch (System.Exception)
            {
            }


        }
        /// <summary>
        /// Forwards data notifications from the reader thread unchanged when OnDataEvent has
        /// subscribers.
        /// </summary>
        private void EventHandler_OnDataNotify(uint puiPayloadHigh, uint puiPayloadLow, string strData)
        {
            try
            {
                if (OnDataEvent != null)
                {
                    this.OnDataEvent(puiPayloadHigh, puiPayloadLow, strData);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
