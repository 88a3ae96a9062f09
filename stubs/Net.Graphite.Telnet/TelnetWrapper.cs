// Stand-in for the outside library Net.Graphite.Telnet: a telnet client over a TCP socket with
// only the members Renbetix.FirmwareLoader calls.
using System;
using System.Net.Sockets;
using System.Text;
using De.Mud.Telnet;

namespace Net.Graphite.Telnet
{
    public delegate void DataAvailableEventHandler(object sender, DataAvailableEventArgs e);

    public delegate void DisconnectedEventHandler(object sender, EventArgs e);

    public class DataAvailableEventArgs : EventArgs
    {
        public DataAvailableEventArgs(string strData)
        {
            Data = strData;
        }

        /// <summary>Text received, telnet commands removed.</summary>
        public string Data { get; private set; }
    }

    /// <summary>
    /// Connects to Hostname:Port; after Receive every block of text the host sends is raised as
    /// DataAvailable on the socket's receive thread. Disconnected is raised once when the host
    /// closes the connection or Disconnect is called.
    /// </summary>
    public class TelnetWrapper : TelnetProtocolHandler
    {
        private Socket m_oSocket;
        private bool m_bReceiving;
        private byte[] m_arBuffer = new byte[4096];
        private Decoder m_oDecoder = Encoding.UTF8.GetDecoder();
        private readonly object m_oLock = new object();

        public string Hostname { get; set; }

        public int Port { get; set; } = 23;

        public bool Connected { get; private set; }

        public event DataAvailableEventHandler DataAvailable;

        public event DisconnectedEventHandler Disconnected;

        public void Connect()
        {
            Socket oSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            oSocket.Connect(Hostname, Port);
            lock (m_oLock)
            {
                m_oSocket = oSocket;
                m_bReceiving = false;
                Connected = true;
            }
        }

        /// <summary>Starts delivering received text, unless that is already running.</summary>
        public void Receive()
        {
            lock (m_oLock)
            {
                if (!Connected || m_bReceiving)
                    return;
                m_bReceiving = true;
                m_oSocket.BeginReceive(m_arBuffer, 0, m_arBuffer.Length, SocketFlags.None, OnReceived, m_oSocket);
            }
        }

        public void Send(string strText)
        {
            if (!Connected)
                throw new InvalidOperationException("Telnet: not connected.");
            Write(Escape(strText));
        }

        public void Disconnect()
        {
            Socket oSocket;
            lock (m_oLock)
            {
                if (!Connected)
                    return;
                Connected = false;
                oSocket = m_oSocket;
            }
            oSocket.Close();
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        protected override void Write(byte[] arBytes)
        {
            m_oSocket.Send(arBytes);
        }

        private void OnReceived(IAsyncResult oResult)
        {
            Socket oSocket = (Socket)oResult.AsyncState;
            int iCount;
            try
            {
                iCount = oSocket.EndReceive(oResult);
            }
            catch (Exception)
            {
                iCount = 0;     // closed here or by the host
            }

            if (iCount == 0)
            {
                if (oSocket == m_oSocket)
                    Disconnect();
                return;
            }

            byte[] arData = Negotiate(m_arBuffer, iCount);
            char[] arChars = new char[m_oDecoder.GetCharCount(arData, 0, arData.Length)];
            m_oDecoder.GetChars(arData, 0, arData.Length, arChars, 0);
            if (arChars.Length > 0)
                DataAvailable?.Invoke(this, new DataAvailableEventArgs(new string(arChars)));

            try
            {
                oSocket.BeginReceive(m_arBuffer, 0, m_arBuffer.Length, SocketFlags.None, OnReceived, oSocket);
            }
            catch (Exception)
            {
                if (oSocket == m_oSocket)
                    Disconnect();
            }
        }
    }
}
