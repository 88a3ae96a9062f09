// Stand-in for the controller's session server (part of the controller device stand-in): the
// data, priority, event and alive channels that LorneLor.SessionMain.Session opens on the
// controller's session port + 0, + 1, + 2 and + 3.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace ControllerStandIn
{
    internal enum ChannelKind { Data, Priority, Event, Alive }

    /// <summary>
    /// One session channel. Packets both ways are "LECt", version, own and request address in
    /// 8-byte slots, opcode, data size, data (integers little-endian). An ack is 4 bytes, the
    /// acknowledged opcode most significant byte first: on the data channel for an opcode with
    /// the high bit set (ack asked), on the priority channel for a job abort, on the alive channel
    /// for every keep-alive. A job abort on the data channel (action opcode 3) is answered on the
    /// event channel with the application event (0x5040) ProcessAbort (9001). A job (opcode 4, or
    /// 17 for a loop job, with or without the ack bit) on the data channel is queued to run, its
    /// content as the session sent it, in the controller's Jobs.
    /// </summary>
    internal class SessionChannel
    {
        private const int HeaderSize = 32;
        private const uint AckAsked = 0x80000000u;
        private const uint JobData = 4;
        private const uint LoopJobData = 17;
        private const int AbortId = 1111;
        private const int AbortReasonJob = 0;
        private const uint ApplicationEvent = 0x5040;
        private const uint ProcessAbort = 9001;

        private readonly Controller m_oController;
        private readonly TcpClient m_oClient;
        private readonly ChannelKind m_eKind;

        public SessionChannel(Controller oController, TcpClient oClient, ChannelKind eKind)
        {
            m_oController = oController;
            m_oClient = oClient;
            m_eKind = eKind;
        }

        public void Run()
        {
            NetworkStream oStream = m_oClient.GetStream();
            m_oController.Log("session " + m_eKind + " channel open");
            if (m_eKind == ChannelKind.Event)
            {
                // The session only listens here: keep the stream for events until it closes.
                m_oController.EventStream = oStream;
                while (oStream.Read(new byte[1], 0, 1) > 0) { }
                if (m_oController.EventStream == oStream)
                    m_oController.EventStream = null;
                return;
            }

            byte[] arHeader;
            while ((arHeader = ReadExactly(oStream, HeaderSize)) != null)
            {
                uint uiOpcode = BitConverter.ToUInt32(arHeader, 24);
                byte[] arData = ReadExactly(oStream, (int)BitConverter.ToUInt32(arHeader, 28));
                if (arData == null)
                    return;
                bool bJobAbort = arData.Length >= 8 && BitConverter.ToInt32(arData, 0) == AbortId
                    && BitConverter.ToInt32(arData, 4) == AbortReasonJob;
                m_oController.Log("session " + m_eKind + " packet, opcode 0x" + uiOpcode.ToString("X") + ", " + arData.Length + " bytes");

                if (m_eKind == ChannelKind.Alive || (m_eKind == ChannelKind.Priority && bJobAbort)
                    || (m_eKind == ChannelKind.Data && (uiOpcode & AckAsked) != 0))
                    oStream.Write(new byte[] { (byte)(uiOpcode >> 24), (byte)(uiOpcode >> 16), (byte)(uiOpcode >> 8), (byte)uiOpcode }, 0, 4);
                if (m_eKind == ChannelKind.Data && ((uiOpcode & ~AckAsked) == JobData || (uiOpcode & ~AckAsked) == LoopJobData))
                    m_oController.Jobs.Enqueue(arData);
                if (m_eKind == ChannelKind.Data && uiOpcode == 3 && bJobAbort)
                    SendEvent(uiOpcode, ApplicationEvent | (ProcessAbort << 16), 0);
            }
        }

        /// <summary>
        /// Sends one event record (PayloadHigh: event id in the low 16 bits, its argument in the
        /// high 16 bits; PayloadLow) on the event channel, if a session holds one.
        /// </summary>
        private void SendEvent(uint uiOpcode, uint uiPayloadHigh, uint uiPayloadLow)
        {
            NetworkStream oEvents = m_oController.EventStream;
            if (oEvents == null)
                return;
            MemoryStream oPacket = new MemoryStream();
            BinaryWriter oWriter = new BinaryWriter(oPacket);
            oWriter.Write(Encoding.ASCII.GetBytes("LECt"));
            oWriter.Write(1u);
            oWriter.Write(new byte[] { 127, 0, 0, 1, 0, 0, 0, 0, 127, 0, 0, 1, 0, 0, 0, 0 });
            oWriter.Write(uiOpcode);
            oWriter.Write(8u);
            oWriter.Write(uiPayloadHigh);
            oWriter.Write(uiPayloadLow);
            oEvents.Write(oPacket.ToArray(), 0, (int)oPacket.Length);
            m_oController.Log("session event 0x" + uiPayloadHigh.ToString("X") + " sent");
        }

        private static byte[] ReadExactly(Stream oStream, int iCount)
        {
            byte[] arBuffer = new byte[iCount];
            for (int iRead = 0; iRead < iCount; )
            {
                int iNow = oStream.Read(arBuffer, iRead, iCount - iRead);
                if (iNow <= 0)
                    return null;
                iRead += iNow;
            }
            return arBuffer;
        }
    }
}
