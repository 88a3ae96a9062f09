// Stand-in for the EC1000/SMC marking controller (a device): it advertises itself on UDP, serves
// its file system over FTP and gives a telnet shell, on this machine, as far as the controller
// stack (LorneLor.BroadcastMain, LorneLor.FTP, Renbetix.FirmwareLoader) talks to it. It answers
// the channels of a session (LorneLor.SessionMain) too, in SessionChannel.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    /// <summary>
    /// One controller. Its file system is the folder Root (device path /a/b is Root/a/b). The
    /// firmware processes SMCServer.elf and LxServer.elf run until killed and start again on
    /// reboot.
    /// </summary>
    public class Controller
    {
        public string Root;
        public string Name = "SMC-StandIn";
        public string Mac = "00-1B-2C-3D-4E-5F";
        /// <summary>Its machine serial number: an SMC controller's begins with "SMC".</summary>
        public string Msn = "SMC0001";
        public int FtpPort = 2121;
        public int TelnetPort = 2323;
        /// <summary>A session's data channel; priority, event and alive are the next three ports.</summary>
        public int SessionPort = 5000;
        /// <summary>Where the adverts go (UDP), e.g. 127.0.0.1:11000.</summary>
        public IPEndPoint AdvertTarget = new IPEndPoint(IPAddress.Loopback, 11000);
        public int AdvertPeriodMs = 500;

        public readonly List<string> Processes = new List<string> { "SMCServer.elf", "LxServer.elf" };
        /// <summary>The jobs the sessions sent to run, oldest first.</summary>
        public readonly ConcurrentQueue<byte[]> Jobs = new ConcurrentQueue<byte[]>();
        /// <summary>The commands the sessions sent to its script: the name, then the arguments.</summary>
        public readonly ConcurrentQueue<string[]> Commands = new ConcurrentQueue<string[]>();
        /// <summary>Its digital inputs and outputs (bits 0 to 3).</summary>
        public volatile int Inputs, Outputs;
        private int m_iTrippedInterlocks;
        /// <summary>The status registers of its XY2-100 and GSB scan heads.</summary>
        public volatile uint XY2Status, GSBStatus;
        /// <summary>The encoder counts of its two mark-on-the-fly axes.</summary>
        public volatile int Motf0Position, Motf1Position;
        /// <summary>Where the galvos point, in bits (X, Y, Z).</summary>
        public readonly int[] Position = new int[3];
        /// <summary>The calibration factors (bits per mm) of its four heads, X, Y and Z of each.</summary>
        public readonly float[] CalFactors = { 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500 };
        /// <summary>The scan heads on its galvo serial bus, by location: their firmware version.</summary>
        public readonly Dictionary<uint, uint[]> Scanners = new Dictionary<uint, uint[]> { { 0, new uint[] { 1, 0 } } };
        /// <summary>How often its scan heads' and its own server were restarted.</summary>
        public int ScannerRestarts, Restarts;
        /// <summary>How far its clock is set from this machine's.</summary>
        public TimeSpan ClockOffset;
        private readonly List<TcpListener> m_lstListeners = new List<TcpListener>();
        private volatile bool m_bRunning;
        /// <summary>The event channel of the session last opened (null when it closed).</summary>
        internal volatile NetworkStream EventStream;
        /// <summary>The data channels accepted and the event channels opened, each in the order the sessions opened them.</summary>
        private int m_iDataChannels, m_iEventChannels;
        private readonly object m_oEventLock = new object();
        /// <summary>The session channels open now.</summary>
        internal readonly List<TcpClient> SessionClients = new List<TcpClient>();

        /// <summary>
        /// Its tripped interlocks (bits 0 to 3 for 1 to 4); an interlock that trips is reported to
        /// the session as the application event Interlock with the tripped bits.
        /// </summary>
        public int TrippedInterlocks
        {
            get { return m_iTrippedInterlocks; }
            set
            {
                int iTripped = value & ~m_iTrippedInterlocks;
                m_iTrippedInterlocks = value;
                if (iTripped != 0)
                    SessionChannel.SendEvent(this, 3, SessionChannel.ApplicationEvent | (SessionChannel.Interlock << 16), (uint)iTripped);
            }
        }

        /// <summary>
        /// Its script reports a text: the session gets the script message data event (4, its
        /// argument 0 for a report) with the message's XML.
        /// </summary>
        public void Report(string strText)
        {
            byte[] arXml = Encoding.UTF8.GetBytes(new System.Xml.Linq.XElement("ScriptError", new System.Xml.Linq.XElement("ScriptErrorMessage", strText)).ToString());
            SessionChannel.SendData(this, 4, (uint)arXml.Length, arXml);
        }

        /// <summary>Its clock.</summary>
        public DateTime Clock
        {
            get { return DateTime.Now + ClockOffset; }
        }

        /// <summary>
        /// Restarts its server: the sessions are closed and SMCServer.elf is down (the adverts say
        /// not available) for half a second.
        /// </summary>
        internal void RestartServer()
        {
            Restarts++;
            lock (Processes)
                Processes.Remove("SMCServer.elf");
            lock (SessionClients)
            {
                foreach (TcpClient oClient in SessionClients)
                    oClient.Close();
                SessionClients.Clear();
            }
            StartThread(() =>
            {
                Thread.Sleep(500);
                lock (Processes)
                    Processes.Insert(0, "SMCServer.elf");
            });
        }

        public void Start()
        {
            foreach (string strFolder in new[] { "mnt/SMC/Config", "mnt/SMC/Jobs", "mnt/SMC/Data" })
                Directory.CreateDirectory(Path.Combine(Root, strFolder));
            m_bRunning = true;
            Listen(FtpPort, oClient => new FtpSession(this, oClient).Run());
            Listen(TelnetPort, oClient => new TelnetSession(this, oClient).Run());
            foreach (ChannelKind eKind in new[] { ChannelKind.Data, ChannelKind.Priority, ChannelKind.Event, ChannelKind.Alive })
                Listen(SessionPort + (int)eKind, oClient => new SessionChannel(this, oClient, eKind).Run());
            StartThread(Advertise);
        }

        public void Stop()
        {
            m_bRunning = false;
            foreach (TcpListener oListener in m_lstListeners)
                oListener.Stop();
        }

        /// <summary>
        /// The local file of a device path, or null when the path leaves Root.
        /// </summary>
        internal string LocalPath(string strDevicePath)
        {
            string strRoot = Path.GetFullPath(Root);
            string strFull = Path.GetFullPath(Path.Combine(strRoot, strDevicePath.Replace('\\', '/').TrimStart('/')));
            return strFull == strRoot || strFull.StartsWith(strRoot.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar) ? strFull : null;
        }

        /// <summary>A session's event channel opened: the sessions' events go to it.</summary>
        internal void EventOpened(NetworkStream oStream)
        {
            lock (m_oEventLock)
            {
                EventStream = oStream;
                m_iEventChannels++;
                Monitor.PulseAll(m_oEventLock);
            }
        }

        /// <summary>
        /// The event channel of the session last opened, once each session that opened its data
        /// channel has its event channel open too (waiting 5 s at most): the thread that serves a
        /// channel may start after its session has sent on the others.
        /// </summary>
        internal NetworkStream SessionEvents()
        {
            lock (m_oEventLock)
                for (DateTime oEnd = DateTime.Now.AddSeconds(5); m_iEventChannels < m_iDataChannels && DateTime.Now < oEnd; )
                    Monitor.Wait(m_oEventLock, 100);
            return EventStream;
        }

        internal void Log(string strText)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + strText);
        }

        private void Listen(int iPort, Action<TcpClient> oServe)
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, iPort);
            oListener.Start();
            m_lstListeners.Add(oListener);
            StartThread(() =>
            {
                while (m_bRunning)
                {
                    TcpClient oClient;
                    try { oClient = oListener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    if (iPort == SessionPort)
                        Interlocked.Increment(ref m_iDataChannels);
                    StartThread(() =>
                    {
                        try { oServe(oClient); }
                        catch (Exception ex) { Log("connection ended: " + ex.Message); }
                        finally { oClient.Close(); }
                    });
                }
            });
        }

        internal static void StartThread(ThreadStart oWork)
        {
            Thread oThread = new Thread(oWork);
            oThread.IsBackground = true;
            oThread.Start();
        }

        /// <summary>
        /// Sends its SystemInfo (type 1) and StatusInfo (type 7) adverts every AdvertPeriodMs:
        /// "LECs", version, own address and request address in 8-byte slots, packet count and
        /// number, opcode = data type, data size, XML text; integers little-endian.
        /// </summary>
        private void Advertise()
        {
            using (UdpClient oUdp = new UdpClient())
            {
                while (m_bRunning)
                {
                    string strSystem = "<Broadcast><FriendlyName>" + Name + "</FriendlyName><MSN>" + Msn + "</MSN><MAC>" + Mac + "</MAC><AVer>1.0.0</AVer>"
                        + "<FPGAFirmVer>1.0</FPGAFirmVer><ObjExtVer>1.0</ObjExtVer><IP>127.0.0.1</IP><NetMask>255.0.0.0</NetMask>"
                        + "<Port>" + FtpPort + "</Port><StateCode>" + (Processes.Count == 2 ? 0 : 128) + "</StateCode>"
                        + "<FreePermStorage>" + FreeSpaceKb() + "</FreePermStorage></Broadcast>";
                    string strStatus = "<Broadcast><HeadInterfaceType>0</HeadInterfaceType></Broadcast>";
                    foreach (KeyValuePair<int, string> oAdvert in new Dictionary<int, string> { { 1, strSystem }, { 7, strStatus } })
                    {
                        byte[] arPacket = AdvertPacket(oAdvert.Key, Encoding.UTF8.GetBytes(oAdvert.Value));
                        try { oUdp.Send(arPacket, arPacket.Length, AdvertTarget); }
                        catch (SocketException) { }
                    }
                    Thread.Sleep(AdvertPeriodMs);
                }
            }
        }

        private static byte[] AdvertPacket(int iType, byte[] arData)
        {
            MemoryStream oStream = new MemoryStream();
            BinaryWriter oWriter = new BinaryWriter(oStream);
            oWriter.Write(Encoding.ASCII.GetBytes("LECs"));
            oWriter.Write((uint)1);
            oWriter.Write(new byte[] { 127, 0, 0, 1, 0, 0, 0, 0 });
            oWriter.Write(new byte[8]);
            oWriter.Write((ushort)1);
            oWriter.Write((ushort)0);
            oWriter.Write((uint)iType);
            oWriter.Write((uint)arData.Length);
            oWriter.Write(arData);
            return oStream.ToArray();
        }

        private long FreeSpaceKb()
        {
            try { return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Root))).AvailableFreeSpace / 1024; }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// ControllerStandIn [--root DIR] [--name NAME] [--ftp-port N] [--telnet-port N]
        /// [--session-port N] [--advert HOST:PORT]. Runs until Enter is pressed (without a console, until killed).
        /// </summary>
        public static void Main(string[] args)
        {
            Controller oController = new Controller();
            oController.Root = Path.Combine(Directory.GetCurrentDirectory(), "controller-root");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string strValue = args[i + 1];
                switch (args[i])
                {
                    case "--root": oController.Root = Path.GetFullPath(strValue); break;
                    case "--name": oController.Name = strValue; break;
                    case "--ftp-port": oController.FtpPort = int.Parse(strValue, CultureInfo.InvariantCulture); break;
                    case "--telnet-port": oController.TelnetPort = int.Parse(strValue, CultureInfo.InvariantCulture); break;
                    case "--session-port": oController.SessionPort = int.Parse(strValue, CultureInfo.InvariantCulture); break;
                    case "--advert":
                        string[] arParts = strValue.Split(':');
                        oController.AdvertTarget = new IPEndPoint(IPAddress.Parse(arParts[0]), int.Parse(arParts[1], CultureInfo.InvariantCulture));
                        break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            oController.Start();
            oController.Log("controller '" + oController.Name + "' root " + oController.Root + ", FTP 127.0.0.1:" + oController.FtpPort
                + ", telnet 127.0.0.1:" + oController.TelnetPort + ", sessions 127.0.0.1:" + oController.SessionPort + "-" + (oController.SessionPort + 3) + ", adverts to " + oController.AdvertTarget + ". Enter stops it.");
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);     // no console: runs until killed
            oController.Stop();
        }
    }
}
