/*
 * Keeps a TCP heartbeat link to a remote endpoint from a background worker built on BaseThread.
 * InitializeWorkThread binds to an optional local address, connects, builds the packet objects and
 * reports the link as up through OnConnectionNotify. Each ExecuteWorkThread call sends one ALIVE
 * packet wrapped in a TransmitPacket and reads up to four reply bytes if any are waiting. It
 * returns false once no reply has arrived for HeartbeatTimeout seconds, then waits HeartbeatPeriod
 * seconds unless interrupted. TerminateWorkThread reports the link as down and closes the stream
 * and client.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.Net;

using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Threading;
using LorneLor.CommonLib.Protocol;
using LorneLor.CommonLib;

namespace LorneLor.SessionMain
{

    #region Threads

    /**********************************************************
    * RenbetixAliveThread :
    * Perform background work to initiate heartbeat signal
    **********************************************************/
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    class RenbetixAliveThread : BaseThread
    {
        /// <summary>
        /// Set by InterruptWorkThread and cleared by ExecuteWorkThread when seen, so one interrupt
        /// cuts short only one call.
        /// </summary>
        protected bool Interrupted
        {
            get { return m_bInterrupted; }
            set { m_bInterrupted = value; }
        }

        public RenbetixAliveThread(string localAddress, string remoteAddress,
                               int remotePort, uint heartbeatTimeout, int heartbeatPeriod)
        {
            localIPAddress = localAddress;
            remoteIPAddress = remoteAddress;

            remoteIPPort = remotePort;
            HeartbeatTimeout = heartbeatTimeout;
            HeartbeatPeriod = heartbeatPeriod;

            ChildTerminateWait = 0;
        }

        /// <summary>
        /// Raised with the remote address and true after a successful connect, and with false on
        /// termination. It is invoked without a null check, so it needs a subscriber before the
        /// thread starts.
        /// </summary>
        public event ConnectionNotify OnConnectionNotify;

        /// <summary>
        /// Holds whole seconds (DateTime ticks divided by TicksPerSecond), not raw ticks. It starts
        /// at construction time, so the timeout runs from then until the first reply.
        /// </summary>
        public long LastTimeTick
        {
            get { return lastTimeTick; }
            set { lastTimeTick = value; }
        }

        /// <summary>
        /// Seconds without a reply before ExecuteWorkThread gives up; the same value is also sent
        /// as RetryTime in every alive packet.
        /// </summary>
        public uint HeartbeatTimeout
        {
            get { return heartbeatTimeout; }
            set { heartbeatTimeout = value; }
        }

        /// <summary>
        /// Number of one-second sleeps between sends; zero or a negative value means no wait.
        /// </summary>
        public int HeartbeatPeriod
        {
            get { return heartbeatPeriod; }
            set { heartbeatPeriod = value; }
        }

        /// <summary>
        /// Closes the stream before the client and nulls both, so repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (tcpAliveStream != null)
            {
                tcpAliveStream.Close();
                tcpAliveStream = null;
            }
            if (tcpAliveChannel != null)
            {
                tcpAliveChannel.Close();
                tcpAliveChannel = null;
            }
        }

        protected override bool InitializeWorkThread()
        {
            // Records the last step reached so the log shows where a failure happened: 0 while
            // binding, 1 while connecting, 2 while building packet objects, 3 while getting the
            // stream or notifying.
            int error = 0;
            try
            {
                IPEndPoint aliveEndPoint;
                if (localIPAddress == "0.0.0.0" || localIPAddress == "")
                {
                    aliveEndPoint = new IPEndPoint(IPAddress.Any, 0);
                }
                else
                {
                    aliveEndPoint = new IPEndPoint(IPAddress.Parse(localIPAddress), 0);
                }
                // Port 0 lets the operating system pick the local port.
                tcpAliveChannel = new TcpClient(aliveEndPoint);
                error = 1;

                tcpAliveChannel.Connect(remoteIPAddress, remoteIPPort);
                error = 2;

                // Lingering is disabled, so Close returns at once and the one-second time is not
                // used.
                LingerOption lingerOption = new LingerOption(false, 1);
                tcpAliveChannel.LingerState = lingerOption;

                aliveData = new AtAlive();
                transmitData = new TransmitPacket();
                error = 3;

                tcpAliveStream = tcpAliveChannel.GetStream();
                OnConnectionNotify(remoteIPAddress, true);
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(LogLevel.ERROR,
                    "SMCAlive.InitializeWorkThread() - Exception thrown @ " + error.ToString() + ". Abort.\n" + ex.Message + "\n");
                // Releases a partly built client or stream before reporting failure.
                Dispose();
                return false;
            }

            return base.InitializeWorkThread();
        }

        protected override bool ExecuteWorkThread()
        {
            try
            {
                Logging.Instance.Log(LogLevel.DEBUG, "\nSMCAlive.ExecuteWorkThread() - Start Executing Work.\n");

                // An interrupt that came before this call skips the send and reports success.
                if (Interrupted)
                {
                    Interrupted = false;
                    return true;
                }

                if (tcpAliveStream == null)
                {
                    return false;
                }

                aliveData.Enable = true;
                aliveData.RetryTime = HeartbeatTimeout;
                byte[] aliveBytes = aliveData.ToBytes();
                if (tcpAliveStream.CanWrite)
                {
                    // The header carries fixed loopback addresses, and DataSize matches the
                    // serialized alive payload.
                    transmitData.Address = IPAddress.Parse("127.0.0.1");
                    transmitData.RequestAddress = IPAddress.Parse("127.0.0.1");
                    transmitData.Opcode = (uint)eAtProtocolCode.ALIVE;
                    transmitData.DataSize = (uint)aliveBytes.Length;
                    transmitData.Data = aliveBytes;
                    byte[] transmitBytes = transmitData.ToBytes();
                    tcpAliveStream.Write(transmitBytes, 0, transmitBytes.Length);

                    Logging.Instance.Log(LogLevel.DEBUG, "SMCAlive.ExecuteWorkThread() - Sent KeepAlive= " +
                                                        HeartbeatTimeout.ToString() + "\n");
                }
                else
                {
                    return false;
                }

                if (!tcpAliveStream.CanRead)
                {
                    return false;
                }

                // DataAvailable does not block, so a reply that arrives after this check is only
                // counted on a later call. Any bytes that arrive refresh LastTimeTick, and their
                // content is not inspected.
                if (tcpAliveStream.DataAvailable)
                {
                    LastTimeTick = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;

                    byte[] bytes = new byte[4];
                    tcpAliveStream.Read(bytes, 0, bytes.Length);

                    Logging.Instance.Log(LogLevel.DEBUG, "SMCAlive.ExecuteWorkThread() - Read {0} bytes.\n", bytes.Length);
                }
                else
                {
                    Logging.Instance.Log(LogLevel.WARN, "SMCAlive.ExecuteWorkThread() - Read KeepAlive ACK skipped.\n");
                }

                // Did not receive any response from client within timeout period.
                // Assume client terminated, thus end server thread.
                if ( ( DateTime.Now.Ticks / TimeSpan.TicksPerSecond - LastTimeTick ) >= heartbeatTimeout )
                {
                    // For example, with a timeout of 10, a last reply at second 1000 and now at
                    // second 1010, 1010 - 1000 = 10 ≥ 10, so the call ends with false.
                    Logging.Instance.Log(LogLevel.ERROR,
                         "SMCAlive.ExecuteWorkThread() - ERROR: No packet received within timeout period: " +
                                            HeartbeatTimeout.ToString() + ". Abort.\n");
                    return false;
                }

                // Throttle our execution rate to allow other threads to execute.
                for (int i = 0; i < HeartbeatPeriod; i++)
                {
                    // Sleeping in one-second steps lets an interrupt end the wait within about a
                    // second. For example, a period of 5 gives up to five seconds between sends.
                    Thread.Sleep(1 * 1000);

                    if (Interrupted)
                    {
                        Interrupted = false;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(LogLevel.ERROR,
                     "SMCAlive.ExecuteWorkThread() - Exception thrown. Abort.\n" + ex.Message + "\n");
                return false;
            }

            return true;
        }

        protected override bool TerminateWorkThread()
        {
            // The listener hears that the link is down before the stream and client are closed.
            OnConnectionNotify(remoteIPAddress, false);
            Dispose();
            return base.TerminateWorkThread();
        }

        protected override void InterruptWorkThread(bool pbAbort)
        {
            // The flag is set before the base call, so the sleep loop sees it on its next check.
            Interrupted = true;
            base.InterruptWorkThread(pbAbort);
        }

        private string localIPAddress = "";
        private string remoteIPAddress = "";

        private int remoteIPPort;
        private TcpClient tcpAliveChannel;
        AtAlive aliveData;
        TransmitPacket transmitData;
        NetworkStream tcpAliveStream;

        /// <summary>
        /// Seeded at construction so the timeout check has a starting point before any reply.
        /// </summary>
        private long lastTimeTick = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;

        private bool m_bInterrupted;
        private uint heartbeatTimeout;
        private int heartbeatPeriod;
    }

    #endregion // Threads
}
