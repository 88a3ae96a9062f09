using System;
using System.IO;
using System.Net.Sockets;
using LorneLor.CommonLib.Protocol;
using LorneLor.CommonLib.Threading;
using LorneLor.CommonLib.General;
using System.Runtime.InteropServices;
using System.Threading;
using TMEngineManagedAPI;

namespace LorneLor.LxMessageMain
{
	/// <summary>
	/// Thread which waits for events from the TM240 connection
	/// and distributes them to any interested listeners.
	/// </summary>
	[ComVisible(false)]
	internal class RenbetixLxThread : BaseThread
	{   
		/// <summary>Event that simply notifies someone of an asynchronous event</summary>
		public delegate void EventNotify(uint puiPayloadHigh, uint puiPayloadLow);
		/// <summary>
		/// Raised from the reader thread for each event whose data id (low 16 bits of the high
		/// payload word) is 10 or more.
		/// </summary>
		public event EventNotify OnEventNotify;
		/// <summary>
		/// Raised from the reader thread for data events (id below 10) and by ErrorNotify; handlers
		/// run on the thread that raised them.
		/// </summary>
		public delegate void DataNotify(uint puiPayloadHigh, uint puiPayloadLow, string pstrData);
		public event DataNotify OnDataNotify;

        /// <summary>
        /// Plain field, not volatile: InterruptWorkThread sets it from another thread while the
        /// wait loop polls it.
        /// </summary>
        private bool m_bInterrupted;
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public bool Raw;

        public string m_strRequestedData = "";
        public string m_strErrorMsgsData = "";
        public string m_strLIIMessageData = "";

        /// <summary>
        /// Replaced by the reader thread when an id-9 reply arrives, before the waiting request is
        /// signalled.
        /// </summary>
        public L2MsgResponse2 m_lxResponse = new L2MsgResponse2();

        /// <summary>
        /// Guards the check-and-clear of m_bWaitingForData so only one reply signals
        /// m_oRequestedDataEvent per request.
        /// </summary>
        public readonly object m_waitingForDataLock = new object();
        /// <summary> 
        /// A variable which is set if we are currently waiting 
        /// for an incoming data packet, works with the Response_Function() 
        /// below, since they both have to work together. 
        /// </summary> 
        public volatile bool m_bWaitingForData = false;

        /// <summary> 
        /// The plan was to use an event to ensure atomic access to each reader 
        /// But the current user API does not use threads, it blocks for I/O, 
        /// will be altered later for multithreaded API access. 
        /// </summary> 
		public ManualResetEvent m_oRequestedDataEvent = new ManualResetEvent(false);

        /// <summary> 
        /// The socket connection that we communicate with the Ethernet server 
        /// with in our separate thread. 
        /// </summary> 
		public TcpClient tcpLxChannel;
        /// <summary>
        /// Owned by the caller; Dispose here releases neither the stream nor the client.
        /// </summary>
        public NetworkStream tcpLxStream;

        #region Standard Thread object methods

        /// <summary>Constructor</summary>
        public RenbetixLxThread(TcpClient lxChannel, NetworkStream lxStream)
        {
            tcpLxChannel = lxChannel;
            tcpLxStream = lxStream;
            // Passed to BaseThread as the wait used when stopping the worker.
            ChildTerminateWait = 1;
        }//end constructor

        /// <summary>Dispose of managed resources</summary>
        public void Dispose()
        {
        }//end Dispose

        /// <summary>Initialize work thread</summary>
        protected override bool InitializeWorkThread()
        {
            bool lbRtn = base.InitializeWorkThread();
            return lbRtn;
        }//end InitializeWorkThread

        /// <summary>Execute thread work</summary>
        protected override bool ExecuteWorkThread()
        {
            try
            {
				// This may look very, very similar to some of the code in 
				// ResponseFunction(), there's a good reason - ResponseFunction 
				// waits for a direct reply to a data packet request, 
				// this function handles asynchronous messages sent to us 
				// by the engine. If this seems familiar, then it is - it handles
				// the same data since it has to. We can do it because we ensure
				// atomic access to it by enforcing that there can only be one 
				// request sent to the controller at a time.
				Logging.Instance.Log(Logging.LOG_DEBUG, "SMCEvent.ExecuteWorkThread() - Start Executing Work.\n");

                // Big fix, was only checking if the ReadByte failed, not if the channel was dead.
                if (tcpLxStream == null) return false;
                // A closed or null stream stops the work loop with false instead of polling a dead
                // channel forever.
                if (tcpLxStream.CanRead == false) return false;


				// Create the buffer used to hold the event payload.
				byte[] bTransmitPacketData = new byte[TransmitPacket.FixedPacketSize];

                int iBytesRead;
				// Polls every millisecond so an interrupt is noticed without blocking inside Read.
				while( (tcpLxStream.DataAvailable == false) && 
					(Interrupted == false) )
				{
					// Update thread check and sleep 1 millisecond to allow other processor activity.
					Thread.Sleep(1);
				}

				// Check if we were interrupted.
				if(Interrupted == true)
				{
					// Reset interrupted event.
					Interrupted = false;

					// We were interrupted.  Return from function as if everything was ok.
					return true;
				}//end if

				// A single Read may return fewer bytes than the fixed header size, so reads repeat
				// until the whole header is in the buffer.
				int iHeaderRead = 0;
				while (iHeaderRead < bTransmitPacketData.Length)
				{
					iBytesRead = tcpLxStream.Read(bTransmitPacketData, iHeaderRead, bTransmitPacketData.Length - iHeaderRead);
					if (iBytesRead <= 0) return false;
					iHeaderRead += iBytesRead;
				}
				// Logs the buffer length, not iBytesRead.
				Logging.Instance.Log(Logging.LOG_INFO, "SMCEvent.ExecuteWorkThread() - Read {0} bytes.\n", bTransmitPacketData.Length);
				TransmitPacket lTransmitPacket = new TransmitPacket(bTransmitPacketData);

                // An opcode of zero or below, or an empty payload, ends this pass with false.
                if((long)lTransmitPacket.Opcode <= 0)return false;
                if((long)lTransmitPacket.DataSize == 0) return false;

				long lDataSize = (long)lTransmitPacket.DataSize;
				// The size is cast to int only after it is known to fit, e.g. a size of
				// 3,000,000,000 is rejected here.
				if (lDataSize < 0 || lDataSize > int.MaxValue) return false;
				int iDataSize = (int)lDataSize;

				int iNumBytesRead = 0;
				byte[] bPayloadBytes;

				// The payload buffer grows with the bytes actually received.
				using (MemoryStream lPayloadStream = new MemoryStream())
				{
					// Reads at most 4 KiB at a time, so a huge declared size does not allocate up
					// front; a 10,000-byte payload takes at least three reads (4096, 4096, 1808).
					byte[] bChunk = new byte[Math.Min(iDataSize, 4096)];
					while(iNumBytesRead != iDataSize)
					{
						iBytesRead = tcpLxStream.Read(bChunk, 0, Math.Min(bChunk.Length, iDataSize - iNumBytesRead));
						Logging.Instance.Log(Logging.LOG_INFO, "SMCEvent.ExecuteWorkThread() - Read {0} bytes.\n", iBytesRead);
						// A zero or negative read means the peer closed; the size check below then
						// fails the pass.
						if (iBytesRead <= 0) break;
						lPayloadStream.Write(bChunk, 0, iBytesRead);
						iNumBytesRead += iBytesRead;
					}//end while
					bPayloadBytes = lPayloadStream.ToArray();
				}

				// A short payload is discarded whole rather than handled in part.
				if(iNumBytesRead != iDataSize)
				{
					return false;
				}

                Logging.Instance.Log(Logging.LOG_INFO, "SMCEvent.ExecuteWorkThread() - Detected a controller event.\n");

					// Convert the payload bytes to event data.
					byte[] bEventData = new byte[EventData.ToBytesSize];
					// The payload is a run of fixed-size EventData records; an id-9 record is
					// followed by its own error bytes, which the loop skips.
					for(int i = 0; i < bPayloadBytes.Length; i += (int)EventData.ToBytesSize)
					{
						// A trailing fragment smaller than one record fails the whole pass, even
						// if earlier records were already dispatched.
						if ((long)bPayloadBytes.Length - i < (long)EventData.ToBytesSize) return false;
						Array.Copy(bPayloadBytes, i, bEventData, 0, (int)EventData.ToBytesSize);
						EventData lEventData = new EventData(bEventData);

                        // This is rather important, so will be a bit explicit.
                        if((lEventData.PayloadHigh & 0x0000FFFF) < 10)
                        {
                            // We're not going to get the data until the buffer is cleared out
                            // and the next requestable data type is ready. Not a complaint - the 
                            // way the DSP is programmed only keeps a certain amount of datatypes -
                            // dependant on the DataSize value in the EventData.

                            // The easiest is to just zero this out and read the next datatype 
                            // that shows up. .. better lose something we don't know than 
                            // something we want, there's no good way to automatically know that 
                            // this is the data we want and to continue reading until it shows up.
                            m_strRequestedData = "";

                            // Fixed - in current firmware configuration L2Error returns have the Computed Length = 9, and only
                            // send 10 bytes of data no matter which one we requested, so just check the data Id for the type - 
                            // error data., the data starts with a byte indicating number of bytes, and the data following..
                            if((lEventData.PayloadHigh & 0x0000FFFF) == 9)
                            {
                                // For id 9, PayloadLow is the byte count of error data after the
                                // record and must fit in what remains of the payload.
                                if ((long)lEventData.PayloadLow > (long)bPayloadBytes.Length - i - (long)EventData.ToBytesSize) return false;
                                byte[] bErrorData = new byte[ lEventData.PayloadLow ];
                                Array.Copy(bPayloadBytes, i + EventData.ToBytesSize, bErrorData, 0, (int)lEventData.PayloadLow);
                                // Advances past the error bytes so the next step of the loop lands
                                // on the next record.
                                i += (int)lEventData.PayloadLow;
                                // Moves the argument (top 16 bits of PayloadHigh) into PayloadLow
                                // for the listeners, e.g. PayloadHigh 0x00050009 gives PayloadLow
                                // 5.
                                lEventData.PayloadLow = lEventData.PayloadHigh >> 16;
                                m_lxResponse = LxMessage.ToL2MsgResponse(bErrorData);

                                // If a request is waiting, the reply is handed to it and listeners
                                // are not notified; otherwise it falls through to OnDataNotify.
                                lock(m_waitingForDataLock)
                                {
                                    if(m_bWaitingForData == true)
                                    {
                                        // Clear this - we are waiting for the data, so should be able to get it now.
                                        m_bWaitingForData = false;
                                        m_oRequestedDataEvent.Set();

                                        // We're done with this event, move on to the next.
                                        continue;
                                    }}
                            }//end DataId == 9

						    // Throws if no handler is attached; the catch below then ends the pass
						    // with false.
						    OnDataNotify(lEventData.PayloadHigh, lEventData.PayloadLow, m_strRequestedData);

                            Logging.Instance.Log(Logging.LOG_VERBOSE, "SMCEvent.ExecuteWorkThread() - Data Event: ID: 0x" + 
                                (lEventData.PayloadHigh & 0x0000FFFF).ToString("X") + ", Arg: " + ((int)lEventData.PayloadHigh >> 16).ToString() +
                                ", Payload Low: " + ((int)lEventData.PayloadLow).ToString() + "\n");
                        }
                        else
                        {
						    // Same as above: with no handler the pass ends in the catch.
						    OnEventNotify(lEventData.PayloadHigh, lEventData.PayloadLow);

                            Logging.Instance.Log(Logging.LOG_VERBOSE, "SMCEvent.ExecuteWorkThread() - Notification Event: ID: 0x" + 
                                (lEventData.PayloadHigh & 0x0000FFFF).ToString("X") + ", Arg: " + ((int)lEventData.PayloadHigh >> 16).ToString() +
                                ", Payload Low: " + ((int)lEventData.PayloadLow).ToString() + "\n");
                        }
					}

				Logging.Instance.Log(Logging.LOG_DEBUG, "SMCEvent.ExecuteWorkThread() - End Executing Work.\n");
                // True keeps BaseThread calling this method for the next packet; false ends the
                // loop.
                return true;
            }//end try			
            catch(Exception e)
            {
				// Any exception, including a dropped socket or missing handler, stops the worker
				// with false.
				Logging.Instance.Log("SMCEvent.ExecuteWorkThread() - Exception thrown. Abort.\n" + e.Message);
                return false;
            }//end catch
        }//end ExecuteWorkThread

        /// <summary>Terminate work thread</summary>
        protected override bool TerminateWorkThread()
        {
            // Runs before the base termination.
            Dispose();
            return base.TerminateWorkThread();
        }//end TerminateWorkThread

        /// <summary>Abort the ExecuteWorkThread loop</summary>
        protected override void InterruptWorkThread(bool pbAbort)
        {
            // Set before the base call so the wait loop sees it and returns true.
            Interrupted = true;
            base.InterruptWorkThread(pbAbort);
        }//end InterruptWorkThread

        #endregion

		protected bool Interrupted
		{
			get { return m_bInterrupted; }
			set { m_bInterrupted = value; }
		}

        /// <summary>
        /// Delivers an error as data event id 1, with the code in the low payload and the message
        /// as text.
        /// </summary>
        public void ErrorNotify(uint errCode, string errMsg)
        {
            uint uiPayloadHigh = 1;
            OnDataNotify(uiPayloadHigh, errCode, errMsg);
        }
    }
}
