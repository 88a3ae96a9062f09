// Stands in for the LX relay, the host of the TM engine that LorneLor.LxMessageMain.LxMessage
// reaches over TCP on its port + 6. The engine and the controller behind it can't be had here, so
// the relay answers each L2 message itself, as a small memory: a write type (its read type + 1:
// 2, 4, 6, 9, 11) stores the data under the read type, GSB location, function and sub function and
// answers with no data; a read type answers with what was stored there, or with L2 error 0x29 (no
// such message) when nothing was; other types answer with no data. A payload shorter than an L2
// header (an abort) gets no answer. Answers go back as an event packet: an id-9 event record
// (PayloadHigh 9, PayloadLow = answer length) followed by the L2 response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LxRelay
{
    public sealed class Relay : IDisposable
    {
        private const int PacketHeaderSize = 32;   // "LECt", version, 2 x 8-byte address, opcode, size
        private const int L2HeaderSize = 20;       // type, gsb, function, sub function, data length
        private const uint NoSuchMessage = 0x29;

        private readonly TcpListener m_oListener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Dictionary<string, byte[]> m_oStore = new Dictionary<string, byte[]>();
        private readonly List<TcpClient> m_oClients = new List<TcpClient>();

        public Relay()
        {
            m_oListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The port the relay listens on (the session's port + 6).</summary>
        public int Port
        {
            get { return ((IPEndPoint)m_oListener.LocalEndpoint).Port; }
        }

        public void Dispose()
        {
            m_oListener.Stop();
            lock (m_oClients)
            {
                foreach (TcpClient oClient in m_oClients)
                    oClient.Close();
            }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    TcpClient oClient = m_oListener.AcceptTcpClient();
                    lock (m_oClients)
                        m_oClients.Add(oClient);
                    new Thread(() => ServeClient(oClient)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Listener stopped.
            }
        }

        private void ServeClient(TcpClient poClient)
        {
            try
            {
                NetworkStream oStream = poClient.GetStream();
                while (true)
                {
                    byte[] abHeader = ReadExactly(oStream, PacketHeaderSize);
                    if (abHeader == null)
                        return;
                    uint uiOpcode = BitConverter.ToUInt32(abHeader, 24);
                    byte[] abPayload = ReadExactly(oStream, (int)BitConverter.ToUInt32(abHeader, 28));
                    if (abPayload == null)
                        return;
                    if (abPayload.Length < L2HeaderSize)
                        continue;

                    byte[] abAnswer = Answer(abPayload);
                    var oOut = new MemoryStream();
                    oOut.Write(Encoding.ASCII.GetBytes("LECt"), 0, 4);
                    oOut.Write(BitConverter.GetBytes(1u), 0, 4);
                    oOut.Write(new byte[] { 127, 0, 0, 1, 0, 0, 0, 0, 127, 0, 0, 1, 0, 0, 0, 0 }, 0, 16);
                    oOut.Write(BitConverter.GetBytes(uiOpcode), 0, 4);
                    oOut.Write(BitConverter.GetBytes((uint)(8 + abAnswer.Length)), 0, 4);
                    oOut.Write(BitConverter.GetBytes(9u), 0, 4);
                    oOut.Write(BitConverter.GetBytes((uint)abAnswer.Length), 0, 4);
                    oOut.Write(abAnswer, 0, abAnswer.Length);
                    byte[] abPacket = oOut.ToArray();
                    oStream.Write(abPacket, 0, abPacket.Length);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private byte[] Answer(byte[] pabRequest)
        {
            uint uiType = BitConverter.ToUInt32(pabRequest, 0);
            uint uiGsb = BitConverter.ToUInt32(pabRequest, 4);
            uint uiFunction = BitConverter.ToUInt32(pabRequest, 8);
            uint uiSub = BitConverter.ToUInt32(pabRequest, 12);
            int iLength = Math.Min((int)BitConverter.ToUInt32(pabRequest, 16), pabRequest.Length - L2HeaderSize);

            bool bWrite = uiType == 2 || uiType == 4 || uiType == 6 || uiType == 9 || uiType == 11;
            bool bRead = uiType == 1 || uiType == 3 || uiType == 5 || uiType == 8 || uiType == 10;
            string strKey = (bWrite ? uiType - 1 : uiType) + "/" + uiGsb + "/" + uiFunction + "/" + uiSub;

            uint uiError = 0;
            byte[] abData = new byte[0];
            lock (m_oStore)
            {
                if (bWrite)
                {
                    abData = new byte[Math.Max(iLength, 0)];
                    Array.Copy(pabRequest, L2HeaderSize, abData, 0, abData.Length);
                    m_oStore[strKey] = abData;
                    abData = new byte[0];
                }
                else if (bRead && !m_oStore.TryGetValue(strKey, out abData))
                {
                    uiError = NoSuchMessage;
                    abData = new byte[0];
                }
            }

            var oOut = new MemoryStream();
            foreach (uint uiWord in new[] { uiError, uiType, uiGsb, uiFunction, uiSub, (uint)abData.Length })
                oOut.Write(BitConverter.GetBytes(uiWord), 0, 4);
            oOut.Write(abData, 0, abData.Length);
            return oOut.ToArray();
        }

        private static byte[] ReadExactly(Stream poStream, int piCount)
        {
            byte[] abRet = new byte[piCount];
            int iRead = 0;
            while (iRead < piCount)
            {
                int iNow = poStream.Read(abRet, iRead, piCount - iRead);
                if (iNow <= 0)
                    return null;
                iRead += iNow;
            }
            return abRet;
        }
    }
}
