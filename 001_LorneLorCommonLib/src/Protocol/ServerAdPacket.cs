/*
 * Builds and parses a fixed-layout binary advertisement packet: a four-byte ASCII marker, a
 * protocol version, two eight-byte address slots, packet count and number, an opcode, a payload
 * length and then the payload bytes. The byte-array constructor walks an index through the stream
 * in that order, and ToBytes writes the same order back, so the two must change together.
 * Multi-byte fields go through BitConverter, so they use the host machine's byte order. With IPv4
 * addresses the header is 4+4+8+8+2+2+4+4 = 36 bytes before any payload.
 */
namespace LorneLor.CommonLib.Protocol;

using System;
using LorneLor.CommonLib.Extension;
using System.Net;
using System.Text;

public class ServerAdPacket
  {
    private uint	m_uiProtocolVersion;
    private IPAddress	m_ipAddress;
    private IPAddress	m_ipRequestAddress;
    private ushort	m_usPacketCount;
    private ushort	m_usPacketNumber;
    private uint	m_uiOpcode;
    private uint	m_uiDataSize;

    /// <summary>
    /// Width of each address slot in the stream. Reading and writing both step by it, so changing
    /// it shifts every later field on both sides. An IPv4 address fills four bytes of the slot and
    /// the rest stays zero.
    /// </summary>
    public static int iIPLength = 8;
    /// <summary>
    /// Marker expected at the start of every stream, and the first thing ToBytes writes.
    /// </summary>
    public readonly byte[] Protocol = (new ASCIIEncoding()).GetBytes("LECs");
    /// <summary>
    /// Payload bytes; stays null until it is set or until a parsed stream declares a non-zero size.
    /// </summary>
    public byte[] Data;

    /// <summary>
    /// Starts as version 1, a single packet numbered zero, with no addresses and no payload;
    /// ToBytes writes the missing addresses as zero-filled slots.
    /// </summary>
    public ServerAdPacket()
    {
      m_uiProtocolVersion = 1;
      m_usPacketCount = 1;
      m_usPacketNumber = 0;
      m_uiOpcode = 0;
      m_uiDataSize = 0;
      m_ipAddress = null;
      m_ipRequestAddress = null;
    }

    /// <summary>
    /// If the stream does not begin with the marker, the constructor returns at once and leaves
    /// every field at its zero or null default.
    /// </summary>
    public ServerAdPacket(byte[] pbPacketStream)
    {
      int iIndex = 0;

      // Check for Protocol Header
      if (!ArrayEx.CompareTo(pbPacketStream, Protocol, Protocol.Length))
        return;
      iIndex += Protocol.Length;

      m_uiProtocolVersion = BitConverter.ToUInt32(pbPacketStream, iIndex);
      iIndex += sizeof(uint);

      string strIPAddress;
      // Only the first four bytes of the slot are read, as a dotted IPv4 address; the index then
      // skips the whole eight-byte slot.
      strIPAddress = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt32(pbPacketStream[iIndex]),
                    Convert.ToInt32(pbPacketStream[iIndex+1]),
                    Convert.ToInt32(pbPacketStream[iIndex+2]),
                    Convert.ToInt32(pbPacketStream[iIndex+3]));
      m_ipAddress = System.Net.IPAddress.Parse(strIPAddress);
      iIndex += iIPLength;

      strIPAddress = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt32(pbPacketStream[iIndex]),
                    Convert.ToInt32(pbPacketStream[iIndex+1]),
                    Convert.ToInt32(pbPacketStream[iIndex+2]),
                    Convert.ToInt32(pbPacketStream[iIndex+3]));
      m_ipRequestAddress = System.Net.IPAddress.Parse(strIPAddress);
      iIndex += iIPLength;

      m_usPacketCount = BitConverter.ToUInt16(pbPacketStream, iIndex);
      iIndex += sizeof(ushort);

      m_usPacketNumber = BitConverter.ToUInt16(pbPacketStream, iIndex);
      iIndex += sizeof(ushort);

      m_uiOpcode = (uint)BitConverter.ToInt32(pbPacketStream, iIndex);
      iIndex += sizeof(int);

      m_uiDataSize = (uint)BitConverter.ToInt32(pbPacketStream, iIndex);
      iIndex += sizeof(int);

      // The declared payload length is checked against the bytes left after the header. A 40-byte
      // stream allows at most 4, and a larger claim throws instead of copying past the end.
      if (m_uiDataSize > (uint)(pbPacketStream.Length - iIndex))
        throw new ArgumentException("Packet data size exceeds the length of the packet stream.", "pbPacketStream");

      if (m_uiDataSize > 0)
      {
        Data = new byte[m_uiDataSize];
        Array.Copy(pbPacketStream, iIndex, Data, 0, (int)m_uiDataSize);
        iIndex += (int)m_uiDataSize;
      }

      return;
    }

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
  
    public ushort PacketCount
    {
      get { return m_usPacketCount; }
      set { m_usPacketCount = value; }
    }
    public ushort PacketNumber
    {
      get { return m_usPacketNumber; }
      set { m_usPacketNumber = value; }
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

    /// <summary>
    /// Serialises in the same order that the parsing constructor reads, so a packet with IPv4
    /// addresses round-trips through the two.
    /// </summary>
    public byte[] ToBytes()
    {
      byte[] arBytes = null;
      byte[] arTemp = BitConverter.GetBytes(m_uiProtocolVersion);

      // A null address leaves an all-zero eight-byte slot. A set address is replaced by its own
      // address bytes, and any shortfall against the slot width is added as padding below.
      byte[] arIPAddress = new byte[iIPLength];
      if (m_ipAddress != null)
        arIPAddress = m_ipAddress.GetAddressBytes();

      byte[] arIPRequestAddress = new byte[iIPLength];
      if (m_ipRequestAddress != null)
        arIPRequestAddress = m_ipRequestAddress.GetAddressBytes();

      byte[] arPacketCount = BitConverter.GetBytes(m_usPacketCount);
      byte[] arPacketNumber = BitConverter.GetBytes(m_usPacketNumber);
      byte[] arOpcode = BitConverter.GetBytes(m_uiOpcode);
      byte[] arDataSize = BitConverter.GetBytes(m_uiDataSize);

      // Length example: two IPv4 addresses and a 10-byte payload give 4+4+(4+4)+(4+4)+2+2+4+4+10 =
      // 46 bytes.
      arBytes = new byte[Protocol.Length + arTemp.Length +
                         arIPAddress.Length +
                         (arIPAddress.Length < iIPLength ? iIPLength-arIPAddress.Length : 0) +
                         arIPRequestAddress.Length +
                         (arIPRequestAddress.Length < iIPLength ? iIPLength - arIPRequestAddress.Length : 0) +
                         arPacketCount.Length + arPacketNumber.Length +
                         arOpcode.Length + arDataSize.Length +
                         (Data != null ? Data.Length : 0)];

      int iIndex = 0;
      Array.Copy(Protocol, 0, arBytes, iIndex, Protocol.Length);
      iIndex += Protocol.Length;

      Array.Copy(arTemp, 0, arBytes, iIndex, arTemp.Length);
      iIndex += arTemp.Length;

      Array.Copy(arIPAddress, 0, arBytes, iIndex, arIPAddress.Length);
      iIndex += arIPAddress.Length;
      // Skips the unused tail of the slot, which stays zero from array creation.
      if (arIPAddress.Length < iIPLength)
        iIndex += iIPLength - arIPAddress.Length;

      Array.Copy(arIPRequestAddress, 0, arBytes, iIndex, arIPRequestAddress.Length);
      iIndex += arIPRequestAddress.Length;
      if (arIPRequestAddress.Length < iIPLength)
        iIndex += iIPLength - arIPRequestAddress.Length;

      Array.Copy(arPacketCount, 0, arBytes, iIndex, arPacketCount.Length);
      iIndex += arPacketCount.Length;

      Array.Copy(arPacketNumber, 0, arBytes, iIndex, arPacketNumber.Length);
      iIndex += arPacketNumber.Length;

      Array.Copy(arOpcode, 0, arBytes, iIndex, arOpcode.Length);
      iIndex += arOpcode.Length;

      Array.Copy(arDataSize, 0, arBytes, iIndex, arDataSize.Length);
      iIndex += arDataSize.Length;
      // The payload is copied only when DataSize is non-zero, so DataSize and Data must be set
      // together.
      if (m_uiDataSize > 0)
      {
        Array.Copy(Data, 0, arBytes, iIndex, Data.Length);
        iIndex += Data.Length;
      }

      return(arBytes);
    }
  }
