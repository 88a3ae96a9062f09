/*
 * Holds the port and host address of a StartLogging message.
 */
namespace LorneLor.CommonLib.Protocol;

using System;
using System.Text;


public class StartLoggingReader
  {
    public static readonly int ID = 0x474;
    private UInt32 m_uiPort;
    private string m_sHostIPAddress = "";

    public StartLoggingReader() { }

    /// <summary>
    /// Reads the port from bytes 4 to 7, just after the ID, then the address text from byte 8 up to
    /// but not including the last byte; a 17-byte array yields an 8-character address.
    /// </summary>
    public StartLoggingReader(byte[] pbyteData)
    {
      int iIndex = 4;
      this.Port = BitConverter.ToUInt32(pbyteData, iIndex);
      iIndex += 4;
      this.HostIPAddress = Encoding.ASCII.GetString(pbyteData, iIndex,
               pbyteData.GetLength(0) - iIndex - 1);

    }

    public UInt32 Port
    {
      get { return m_uiPort; }
      set { m_uiPort = value; }
    }

    public string HostIPAddress
    {
      get { return m_sHostIPAddress; }
      set { m_sHostIPAddress = value; }
    }

  }
