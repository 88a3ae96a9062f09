// Stand-in for the controller's session server (part of the controller device stand-in): the
// data, priority, event and alive channels that LorneLor.SessionMain.Session opens on the
// controller's session port + 0, + 1, + 2 and + 3.
using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// event channel with the application event (0x5040) ProcessAbort (9001), an interlock that
    /// trips with Interlock (9021) and the tripped bits. A job (opcode 4, or
    /// 17 for a loop job, with or without the ack bit) on the data channel is queued to run, its
    /// content as the session sent it, in the controller's Jobs. The priority requests that ask
    /// for data are answered on the event channel from the controller's state (Answer).
    /// </summary>
    internal class SessionChannel
    {
        private const int HeaderSize = 32;
        private const uint AckAsked = 0x80000000u;
        private const uint JobData = 4;
        private const uint LoopJobData = 17;
        private const int AbortId = 1111;
        private const int AbortReasonJob = 0;
        internal const uint ApplicationEvent = 0x5040;
        private const uint ProcessAbort = 9001;
        internal const uint Interlock = 9021;
        private const int Registers = 1118, Interlocks = 1119, Restart = 1122, StopAllSequences = 1124, SendCommand = 1130,
            DataRequest = 1135, GetCalFactors = 1137, LIIMessage = 1142, SetSMCTime = 1146;
        private const uint ReadFunction = 8, RestartDsp = 15, VersionFunction = 23;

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
            lock (m_oController.SessionClients)
                m_oController.SessionClients.Add(m_oClient);
            try
            {
                Serve();
            }
            finally
            {
                lock (m_oController.SessionClients)
                    m_oController.SessionClients.Remove(m_oClient);
            }
        }

        private void Serve()
        {
            NetworkStream oStream = m_oClient.GetStream();
            m_oController.Log("session " + m_eKind + " channel open");
            if (m_eKind == ChannelKind.Event)
            {
                // The session only listens here: keep the stream for events until it closes.
                m_oController.EventOpened(oStream);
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
                    SendEvent(m_oController, uiOpcode, ApplicationEvent | (ProcessAbort << 16), 0);
                if (m_eKind == ChannelKind.Priority && uiOpcode == 3 && arData.Length >= 4)
                    Answer(BitConverter.ToInt32(arData, 0), new BinaryReader(new MemoryStream(arData, 4, arData.Length - 4)));
            }
        }

        /// <summary>
        /// Carries out a priority request (its ID, then its fields) on the controller's state; a
        /// request for data is answered with a data event: registers (3, the count of 32-bit
        /// registers), data request results (7, key/value texts), calibration factors (8, the count
        /// of floats) and scan head messages (9); a script's message is the data event 4 (Controller.Report).
        /// </summary>
        private void Answer(int iId, BinaryReader oFields)
        {
            Controller c = m_oController;
            MemoryStream oData = new MemoryStream();
            BinaryWriter oWriter = new BinaryWriter(oData);
            switch (iId)
            {
                case Registers:
                    uint[] arRegisters = new uint[43];
                    arRegisters[10] = c.GSBStatus;
                    arRegisters[28] = c.XY2Status;
                    arRegisters[29] = 1u << 16;     // the laser timing register: the layout of revision 2.0
                    arRegisters[32] = (uint)c.Motf0Position;
                    arRegisters[33] = (uint)((c.Inputs & 0xF) | ((c.TrippedInterlocks & 0xF) << 6) | ((c.Outputs & 0xF) << 10));
                    arRegisters[34] = (uint)c.Motf1Position;
                    for (int i = 0; i < 3; i++)
                        arRegisters[38 + i] = (uint)c.Position[i];
                    foreach (uint uiRegister in arRegisters)
                        oWriter.Write(uiRegister);
                    SendData(c, 3, (uint)arRegisters.Length, oData.ToArray());
                    break;
                case GetCalFactors:
                    foreach (float fFactor in c.CalFactors)
                        oWriter.Write(fFactor);
                    SendData(c, 8, (uint)c.CalFactors.Length, oData.ToArray());
                    break;
                case DataRequest:
                    int iCount = oFields.ReadByte();
                    oWriter.Write((byte)iCount);
                    for (int i = 0; i < iCount; i++)
                    {
                        string strKey = Encoding.UTF8.GetString(oFields.ReadBytes(oFields.ReadUInt16()));
                        string strValue = strKey == "Name" ? c.Name : strKey == "MAC" ? c.Mac : strKey == "Time" ? c.Clock.ToString("yyyy-MM-dd HH:mm:ss") : "";
                        foreach (string strText in new[] { strKey, strValue })
                        {
                            byte[] arText = Encoding.UTF8.GetBytes(strText);
                            oWriter.Write((ushort)arText.Length);
                            oWriter.Write(arText);
                        }
                    }
                    SendData(c, 7, (uint)oData.Length, oData.ToArray());
                    break;
                case LIIMessage:
                    uint uiType = oFields.ReadUInt32(), uiLocation = oFields.ReadUInt32(), uiFunction = oFields.ReadUInt32(), uiSubFunction = oFields.ReadUInt32();
                    uint[] arVersion;
                    bool bFound;
                    lock (c.Scanners)
                        bFound = c.Scanners.TryGetValue(uiLocation, out arVersion);
                    uint[] arWords = bFound && uiType == ReadFunction && uiFunction == VersionFunction ? arVersion : new uint[0];
                    if (bFound && uiType == RestartDsp)
                        c.ScannerRestarts++;
                    foreach (uint uiWord in new[] { bFound ? 0u : 11u, uiType, uiLocation, uiFunction, uiSubFunction, (uint)arWords.Length * 4 })
                        oWriter.Write(uiWord);
                    foreach (uint uiWord in arWords)
                        oWriter.Write(uiWord);
                    SendData(c, 9, (uint)oData.Length, oData.ToArray());
                    break;
                case Restart:
                    c.RestartServer();
                    break;
                case StopAllSequences:
                    byte[] arJob;
                    while (c.Jobs.TryDequeue(out arJob)) { }
                    break;
                case SetSMCTime:
                    string strTime = Encoding.ASCII.GetString(oFields.ReadBytes((int)(oFields.BaseStream.Length - oFields.BaseStream.Position))).TrimEnd('\0');
                    c.ClockOffset = DateTime.ParseExact(strTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) - DateTime.Now;
                    break;
                case Interlocks:
                    c.TrippedInterlocks &= ~oFields.ReadInt32();
                    break;
                case SendCommand:
                    List<string> lstCommand = new List<string> { Encoding.Unicode.GetString(oFields.ReadBytes(oFields.ReadInt32())) };
                    for (int i = oFields.ReadInt32(); i > 0; i--)
                        lstCommand.Add(Encoding.Unicode.GetString(oFields.ReadBytes(oFields.ReadInt32())));
                    c.Commands.Enqueue(lstCommand.ToArray());
                    break;
            }
        }

        /// <summary>Sends one data event: its ID (the argument in its high 16 bits), the count its kind gives, then the data.</summary>
        internal static void SendData(Controller oController, uint uiId, uint uiCount, byte[] arData)
        {
            NetworkStream oEvents = oController.SessionEvents();
            if (oEvents == null)
                return;
            MemoryStream oPacket = new MemoryStream();
            BinaryWriter oWriter = new BinaryWriter(oPacket);
            oWriter.Write(Encoding.ASCII.GetBytes("LECt"));
            oWriter.Write(1u);
            oWriter.Write(new byte[] { 127, 0, 0, 1, 0, 0, 0, 0, 127, 0, 0, 1, 0, 0, 0, 0 });
            oWriter.Write(3u);
            oWriter.Write((uint)(8 + arData.Length));
            oWriter.Write(uiId);
            oWriter.Write(uiCount);
            oWriter.Write(arData);
            lock (oEvents)
                oEvents.Write(oPacket.ToArray(), 0, (int)oPacket.Length);
            oController.Log("session data event " + uiId + " sent, " + arData.Length + " bytes");
        }

        /// <summary>
        /// Sends one event record (PayloadHigh: event id in the low 16 bits, its argument in the
        /// high 16 bits; PayloadLow) on the controller's event channel, if a session holds one.
        /// </summary>
        internal static void SendEvent(Controller oController, uint uiOpcode, uint uiPayloadHigh, uint uiPayloadLow)
        {
            NetworkStream oEvents = oController.SessionEvents();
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
            lock (oEvents)
                oEvents.Write(oPacket.ToArray(), 0, (int)oPacket.Length);
            oController.Log("session event 0x" + uiPayloadHigh.ToString("X") + " sent");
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
