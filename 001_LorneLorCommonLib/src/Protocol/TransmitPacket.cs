/*
 * Encodes and decodes a packet with a fixed header: a four-character ASCII identifier, a protocol
 * version, two eight-byte address slots, an opcode, a payload length, and then the payload. The
 * byte-array constructor walks the header field by field and stops at the first field that is too
 * short, leaving the defaults from Initialize in place. ToBytes writes the same layout back.
 * Numbers go through BitConverter, so they are in host byte order.
 */
using System;
using System.Net;
using System.Text;
using LorneLor.CommonLib.Extension;
using LorneLor.CommonLib.General;

namespace LorneLor.CommonLib.Protocol
{
	public class TransmitPacket
	{
		public const int IPLength = 8;
		public const string TransmitIdentify = "LECt";
        /// <summary>
        /// 4 identifier + 4 version + 8 + 8 address slots + 4 opcode + 4 length = 32 bytes, so the
        /// payload starts at offset 32.
        /// </summary>
        public static int FixedPacketSize = TransmitIdentify.Length + 4 + IPLength + IPLength + 4 + 4;

		public readonly byte[]		Protocol = (new ASCIIEncoding()).GetBytes(TransmitIdentify);
		private uint				m_uiProtocolVersion;
		private IPAddress			m_ipAddress;
		private IPAddress			m_ipRequestAddress;
		private uint				m_uiOpcode;
		private uint				m_uiDataSize;
		
        // Raw Message data
        public byte[] Data;

        // Constructors
        public TransmitPacket()
        {
            this.Initialize();
        }

        public TransmitPacket(byte[] pbPacketStream)
        {
            // Defaults are set first so that any early return below leaves version 1, opcode 0,
            // size 0 and null addresses in every field not yet parsed.
            this.Initialize();

            int iIndex = 0;
            if (iIndex >= pbPacketStream.Length)
            {
                Logging.Instance.Log(LogLevel.Error, ((this.ToString() + ".Transmitpacket() - Transmit packet has zero length!")));
                return;
            }

            if (!pbPacketStream.CompareTo(Protocol, Protocol.Length))
            {
                Logging.Instance.Log(LogLevel.Error, ((this.ToString() + ".Transmitpacket() - Transmit packet has improper header identity!")));
                return;
            }
            iIndex += Protocol.Length;
            // Each field is parsed only if at least four bytes remain; otherwise the constructor
            // stops without logging.
            if (pbPacketStream.Length - iIndex < 4)
            {
                return;
            }

            this.ProtocolVersion = BitConverter.ToUInt32(pbPacketStream, iIndex);
            iIndex += 4;
            if (pbPacketStream.Length - iIndex < 4)
            {
                return;
            }

            // Only the first four bytes of the eight-byte slot are read, as a dotted IPv4 address;
            // the index still advances by IPLength to pass the whole slot.
            String strIp = String.Format("{0}.{1}.{2}.{3}", Convert.ToInt32(pbPacketStream[iIndex]), Convert.ToInt32(pbPacketStream[iIndex + 1]), Convert.ToInt32(pbPacketStream[iIndex + 2]), Convert.ToInt32(pbPacketStream[iIndex + 3]));
            this.Address = IPAddress.Parse(strIp);
            iIndex += IPLength;
            if (pbPacketStream.Length - iIndex < 4)
            {
                return;
            }

            strIp = String.Format("{0}.{1}.{2}.{3}", Convert.ToInt32(pbPacketStream[iIndex]), Convert.ToInt32(pbPacketStream[iIndex + 1]), Convert.ToInt32(pbPacketStream[iIndex + 2]), Convert.ToInt32(pbPacketStream[iIndex + 3]));
            this.RequestAddress = IPAddress.Parse(strIp);
            iIndex += IPLength;
            if (pbPacketStream.Length - iIndex < 4)
            {
                return;
            }

            this.Opcode = (uint)BitConverter.ToInt32(pbPacketStream, iIndex); iIndex += 4;
            if (pbPacketStream.Length - iIndex < 4)
            {
                return;
            }

            this.DataSize = (uint)BitConverter.ToInt32(pbPacketStream, iIndex); iIndex += 4;
            // A stream of exactly 32 bytes ends here, leaving Data null even when DataSize is
            // non-zero.
            if (iIndex >= pbPacketStream.Length)
            {
                return;
            }

            // Example: a 40-byte stream leaves 8 bytes after the header. DataSize 8 copies offsets
            // 32 to 39, while DataSize 10 logs an error and returns with 10 recorded and Data
            // null.
            if (this.DataSize > (uint)(pbPacketStream.Length - iIndex))
            {
                Logging.Instance.Log(LogLevel.Error, ((this.ToString() + ".Transmitpacket() - Transmit packet data size exceeds packet length!")));
                return;
            }

            if (this.DataSize > 0)
            {
                this.Data = new byte[(int)this.DataSize];
                Array.Copy(pbPacketStream, iIndex, this.Data, 0, (int)this.DataSize);
                iIndex += (int)this.DataSize;
            }
        }

        // Properties
        public uint ProtocolVersion
        {
            get { return m_uiProtocolVersion; }
            set { m_uiProtocolVersion = value; }
        }

        public IPAddress Address
        {
            get { return m_ipAddress; }
            set { m_ipAddress = value; }
        }

        public IPAddress RequestAddress
        {
            get { return m_ipRequestAddress; }
            set { m_ipRequestAddress = value; }
        }

        public uint Opcode
        {
            get { return m_uiOpcode; }
            set { m_uiOpcode = value; }
        }

        public uint DataSize
        {
            get { return m_uiDataSize; }
            set { m_uiDataSize = value; }
        }

        // Methods
        private void Initialize()
        {
            this.m_uiProtocolVersion = 1;
            this.m_uiOpcode = 0;
            this.m_uiDataSize = 0;

            this.m_ipAddress = null;
            this.m_ipRequestAddress = null;
        }

        public byte[] ToBytes()
        {
            byte[] bProtoVersion = BitConverter.GetBytes(this.m_uiProtocolVersion);
            byte[] bIP = new byte[IPLength];
            if (this.m_ipAddress != null)
            {
                bIP = this.m_ipAddress.GetAddressBytes();
            }
            // A null address contributes eight zero bytes. An IPv4 address gives four bytes, and
            // the padding terms below skip four more so the slot still spans eight.
            byte[] bRequestIP = new byte[8];
            if (this.m_ipRequestAddress != null)
            {
                bRequestIP = this.m_ipRequestAddress.GetAddressBytes();
            }
            byte[] bOpcode = BitConverter.GetBytes(this.m_uiOpcode);
            byte[] bDataSize = BitConverter.GetBytes(this.m_uiDataSize);

            // For IPv4 or null addresses and no payload this comes to 32 bytes, matching
            // FixedPacketSize; skipped padding bytes stay zero from the allocation.
            byte[] bRet = new byte[this.Protocol.Length + bProtoVersion.Length + 
                bIP.Length + ((bIP.Length < 8) ? (8 - bIP.Length) : 0) + bRequestIP.Length + ((bRequestIP.Length < 8) ? (8 - bRequestIP.Length) : 0) + bOpcode.Length + bDataSize.Length + ((this.Data != null) ? this.Data.Length:0)];
            int iIndex = 0;
            Array.Copy(this.Protocol, 0, bRet, iIndex, this.Protocol.Length); iIndex += this.Protocol.Length;

            Array.Copy(bProtoVersion, 0, bRet, iIndex, bProtoVersion.Length); iIndex += bProtoVersion.Length;

            Array.Copy(bIP, 0, bRet, iIndex, bIP.Length); iIndex += bIP.Length;
            if (bIP.Length < 8) { iIndex += (8 - bIP.Length); }

            Array.Copy(bRequestIP, 0, bRet, iIndex, bRequestIP.Length); iIndex += bRequestIP.Length;
            if (bRequestIP.Length < 8) { iIndex += (8 - bRequestIP.Length); }

            Array.Copy(bOpcode, 0, bRet, iIndex, bOpcode.Length); iIndex += bOpcode.Length;
            Array.Copy(bDataSize, 0, bRet, iIndex, bDataSize.Length); iIndex += bDataSize.Length;

            // The length field written above is DataSize, while the bytes copied are all of Data;
            // the parsing constructor reads back exactly DataSize bytes.
            if (this.m_uiDataSize > 0)
            {
                Array.Copy(this.Data, 0, bRet, iIndex, this.Data.Length); iIndex += this.Data.Length;
            }

            return (bRet);
        }

    }
}
