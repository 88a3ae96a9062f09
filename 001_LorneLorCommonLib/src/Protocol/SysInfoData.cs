/*
 * Decodes a fixed-layout device status packet into the properties held by SysInfoReader, and
 * encodes those properties back into a packet or into XML. The byte constructor walks the packet
 * with a running offset. It reads a stream-version prefix first, because that number decides
 * whether the extension version, the USB storage counter and the 64-bit firmware number are
 * present. Most text fields keep their raw bytes in the inherited protected arrays, and the
 * reader's properties decode them when read. ToBytes writes the same field order back, always in
 * the newest layout. After decoding, the constructor derives a server name and a controller type
 * from the fields just read.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Net;
using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// SysInfoData banfile management object.
	/// </summary>
	public class SysInfoData : SysInfoReader, IBaseXmlWriter, IByteData
	{
		#region Public Methods

		/// <summary>
		/// Clones a SysInfoData Object from a byte array created by ByteStreamEncoder
		/// Usually from receiving a packet.
		/// </summary>
		/// <param name="pbPacketStream"></param>
		public SysInfoData(byte[] pbPacketStream)
		{
			int liLength;
			int liIndex=0;
			int liVersion=0;

			// The version prefix sits in a 20-byte slot; ArrayEx.ValueLength decides how many of
			// those bytes are copied, so the stored array may be shorter than the slot.
			liLength=ArrayEx.ValueLength(pbPacketStream, liIndex, 20, System.Text.Encoding.ASCII);
			m_byteStreamVersion=new byte[liLength];
			Array.Copy(pbPacketStream, liIndex, m_byteStreamVersion, 0, liLength);

			// Trailing NUL characters are stripped first, so a prefix padded with zero bytes still
			// matches the marker text.
			string lstrTest=StreamVersion.TrimEnd("\x00".ToCharArray());
			if (lstrTest.IndexOf("StreamVersion=")>-1)
			{					
				// Everything after the first '=' is parsed as the version, e.g. "StreamVersion=3"
				// gives 3; a non-numeric tail makes int.Parse throw. Without the marker the
				// version stays 0, the offset is not advanced, and the serial number is read from
				// offset 0.
				liVersion=int.Parse(lstrTest.Substring(lstrTest.IndexOf('=') + 1, lstrTest.Length - (lstrTest.IndexOf('=') + 1)) );
				liIndex+=20;
			}

			// Fixed-slot fields copy only the significant bytes but advance by the whole slot
			// width, so the next field starts at its fixed offset.
			liLength=ArrayEx.ValueLength(pbPacketStream, liIndex, 16, System.Text.Encoding.ASCII);
			m_byteManufactureSerialNumber=new byte[liLength];
			Array.Copy(pbPacketStream, liIndex, m_byteManufactureSerialNumber, 0, liLength);
			liIndex+=16;

			// Both version fields are copied as full 12-byte slots including any padding; the
			// reader's getters decode only the length ValueLength reports.
			m_bytePlatformVersion=new byte[12];
			Array.Copy(pbPacketStream, liIndex, m_bytePlatformVersion, 0, 12);
			liIndex+=12;

			m_byteApplicationVersion=new byte[12];
			Array.Copy(pbPacketStream, liIndex, m_byteApplicationVersion, 0, 12);
			liIndex+=12;

			// Streams below version 2 carry no extension version, so the field keeps its default
			// bytes and the offset does not move.
			if (liVersion>1)
			{
				// Version 2 added Extension Versioning
				m_byteObjectExtensionVersion=new byte[12];
				Array.Copy(pbPacketStream, liIndex, m_byteObjectExtensionVersion, 0, 12);
				liIndex+=12;
			}

			// Both branches consume 8 bytes, which is why the offset is advanced once after them.
			// From version 3 the slot is a 64-bit integer stored as decimal text, e.g. 29512345
			// becomes "29512345".
			if (liVersion>2)
			{
				// Version 3 converted FPGA Firmware from 8 byte array to an UInt64 value
				FPGAFirmwareVersion=BitConverter.ToInt64(pbPacketStream, liIndex).ToString();					
			}
			else
			{
				m_byteFPGAFirmwareVersion=new byte[8];
				Array.Copy(pbPacketStream, liIndex, m_byteFPGAFirmwareVersion, 0, 8);				
			}
			liIndex+=8;

			// The 32-bit counters are read as signed integers and cast to UInt32.
			StateCode=(UInt32)BitConverter.ToInt32(pbPacketStream, liIndex);
			liIndex+=4;

			LastError=(UInt32)BitConverter.ToInt32(pbPacketStream, liIndex);
			liIndex+=4;

			FreeTempStorage=(UInt32)BitConverter.ToInt32(pbPacketStream, liIndex);
			liIndex+=4;

			liLength=ArrayEx.ValueLength(pbPacketStream, liIndex, 64);
			m_bytePermStoragePath=new byte[liLength];
			Array.Copy(pbPacketStream, liIndex, m_bytePermStoragePath, 0, liLength);
			liIndex+=64;

			FreePermStorage=(UInt32)BitConverter.ToInt32(pbPacketStream, liIndex);
			liIndex+=4;

			// Version 0 streams omit the USB storage counter, leaving FreeUSBStorage at its
			// default of 0 and the offset unchanged.
			if (liVersion>0)
			{
				// First release version did not send USB Storage
				FreeUSBStorage=(UInt32)BitConverter.ToInt32(pbPacketStream, liIndex);
				liIndex+=4;
			}

			// The 17-byte MAC slot fits six hex pairs and five separators, as in the default
			// "00:00:00:00:00:00".
			liLength=ArrayEx.ValueLength(pbPacketStream, liIndex, 17, System.Text.Encoding.ASCII);
			m_byteMACAddress=new byte[liLength];
			Array.Copy(pbPacketStream, liIndex, m_byteMACAddress, 0, liLength);
			liIndex+=17;

			string lstrSettings;

			lstrSettings = string.Format("{0}.{1}.{2}.{3}",
				Convert.ToInt32(pbPacketStream[liIndex]),
				Convert.ToInt32(pbPacketStream[liIndex+1]),
				Convert.ToInt32(pbPacketStream[liIndex+2]),
				Convert.ToInt32(pbPacketStream[liIndex+3]));
			NetMask=IPAddress.Parse(lstrSettings);
			liIndex+=iIPLength;

			NetAssignType=(UInt32)BitConverter.ToInt32(pbPacketStream, liIndex);
			liIndex+=4;

			lstrSettings = string.Format("{0}.{1}.{2}.{3}",
				Convert.ToInt32(pbPacketStream[liIndex]),
				Convert.ToInt32(pbPacketStream[liIndex+1]),
				Convert.ToInt32(pbPacketStream[liIndex+2]),
				Convert.ToInt32(pbPacketStream[liIndex+3]));
			Address=IPAddress.Parse(lstrSettings);
			liIndex+=iIPLength;

			lstrSettings = string.Format("{0}.{1}.{2}.{3}",
				Convert.ToInt32(pbPacketStream[liIndex]),
				Convert.ToInt32(pbPacketStream[liIndex+1]),
				Convert.ToInt32(pbPacketStream[liIndex+2]),
				Convert.ToInt32(pbPacketStream[liIndex+3]));
			ConnectedAddress=IPAddress.Parse(lstrSettings);
			liIndex+=iIPLength;

			// The friendly name and job name slots are 80 bytes of UTF-16 text; the reader's
			// getters convert them to ASCII when read.
			liLength=ArrayEx.ValueLength(pbPacketStream, liIndex, 80);
			m_byteFriendlyName=new byte[liLength];
			Array.Copy(pbPacketStream, liIndex, m_byteFriendlyName, 0, liLength);
			liIndex+=80;

			liLength=ArrayEx.ValueLength(pbPacketStream, liIndex, 80);
			m_byteConnectedJobName=new byte[liLength];
			Array.Copy(pbPacketStream, liIndex, m_byteConnectedJobName, 0, liLength);
			liIndex+=80;

			// The port's 8 bytes are read as UInt64 and narrowed to UInt32 before being stored, so
			// only the low 32 bits are kept.
			TCPPortNumber=(UInt32)BitConverter.ToUInt64(pbPacketStream, liIndex);
			liIndex+=8;

			m_byteMarkHeadSerialNumber=new byte[16];
			Array.Copy(pbPacketStream, liIndex, m_byteMarkHeadSerialNumber, 0, 16);
			liIndex+=16;

			// Create the Server name for the objects that create the class to reference directly
			if (NodeMACAddress.Length > 0)
			{
				// Combines name and MAC, e.g. "SMCDevice (00:00:00:00:00:00)"; with an empty MAC
				// only the friendly name is used and macAddress is cleared.
				m_strServerName = FriendlyName + " (" + NodeMACAddress + ")";
				this.macAddress = NodeMACAddress;
			}
			else
			{
				m_strServerName=FriendlyName;
				this.macAddress = "";
			}

			// Indicate which type of scan controller found
			if (ManufactureSerialNumber.Contains("SMC"))
				ScanControllerType = ControllerType.SMC;
			else
			{
				// Check Firmware version to see if 20 bit controller
				uint uiVersion = Convert.ToUInt32(FPGAFirmwareVersion.Substring(0, 3));
				// Non-SMC serials are classified from the first three firmware characters:
				// "29512345" gives 295 and the 20-bit type, while the default "20060101" gives 200
				// and EC1000. Fewer than three characters makes Substring throw.
				if (uiVersion >= 290 && uiVersion < 300)
					ScanControllerType = ControllerType.EC1000_20Bit;
				else
					ScanControllerType = ControllerType.EC1000;
			}

		}

		/// <summary>
		/// ToBytes converts the class into a byte array
		/// </summary>
		/// <returns></returns>
		public byte[] ToBytes()
		{
			// Numbers are converted up front so their lengths can be summed before allocation;
			// BitConverter uses host byte order, as the constructor does when reading.
			byte[] lbyteStateCode=BitConverter.GetBytes(StateCode);
			byte[] lbyteLastError=BitConverter.GetBytes(LastError);
			byte[] lbyteFreeTempStorage=BitConverter.GetBytes(FreeTempStorage);
			byte[] lbyteFreePermStorage=BitConverter.GetBytes(FreePermStorage);
			byte[] lbyteFreeUSBStorage=BitConverter.GetBytes(FreeUSBStorage);

			// A null address is written as iIPLength zero bytes.
			byte[] lbyteNetMask=new byte[iIPLength];
			if (NetMask!=null) lbyteNetMask=NetMask.GetAddressBytes();
			byte[] lbyteNetAssignType=BitConverter.GetBytes(NetAssignType);
			byte[] lbyteAddress=new byte[iIPLength];
			if (Address!=null) lbyteAddress=Address.GetAddressBytes();
			byte[] lbyteConnectedAddress=new byte[iIPLength];
			if (ConnectedAddress!=null) lbyteConnectedAddress=ConnectedAddress.GetAddressBytes();

			byte[] lbyteTCPPortNumber=BitConverter.GetBytes(TCPPortNumber);

			// The leading 80 covers the first six slots, 20+16+12+12+12+8. With 4-byte counters
			// and an 8-byte port, the total is 369 bytes plus the three address widths. Each
			// address width is padded up to iIPLength when shorter.
			int liLength;

			// Calculate size with variable length elements
			liLength=80+lbyteStateCode.Length+lbyteLastError.Length+lbyteFreeTempStorage.Length+
				64+lbyteFreePermStorage.Length+lbyteFreeUSBStorage.Length+
				17+lbyteNetMask.Length+(lbyteNetMask.Length<iIPLength?iIPLength-lbyteNetMask.Length:0)+lbyteNetAssignType.Length+
				lbyteAddress.Length+(lbyteAddress.Length<iIPLength?iIPLength-lbyteAddress.Length:0)+
				lbyteConnectedAddress.Length+(lbyteConnectedAddress.Length<iIPLength?iIPLength-lbyteConnectedAddress.Length:0)+
				80+80+lbyteTCPPortNumber.Length + 16;

			// The new array is zero-filled, so any slot whose stored bytes are shorter than its
			// width ends in zero padding.
			byte[] lbyteStream = new byte[liLength];

			int liIdx=0;
			// Offsets advance by slot width, not copied length, mirroring the constructor so the
			// output decodes with the same layout.
			Array.Copy(m_byteStreamVersion, 0, lbyteStream, liIdx, m_byteStreamVersion.Length);
			liIdx+=20;

			Array.Copy(m_byteManufactureSerialNumber, 0, lbyteStream, liIdx, m_byteManufactureSerialNumber.Length);
			liIdx+=16;

			Array.Copy(m_bytePlatformVersion, 0, lbyteStream, liIdx, m_bytePlatformVersion.Length);
			liIdx+=12;

			Array.Copy(m_byteApplicationVersion, 0, lbyteStream, liIdx, m_byteApplicationVersion.Length);
			liIdx+=12;

			// The extension version, USB counter and 64-bit firmware value are always written,
			// matching the version 3 layout, while the stream version text is copied as stored.
			Array.Copy(m_byteObjectExtensionVersion, 0, lbyteStream, liIdx, m_byteObjectExtensionVersion.Length);
			liIdx+=12;

			// The firmware text must be a decimal number that fits in UInt64, or Convert.ToUInt64
			// throws.
			Array.Copy(BitConverter.GetBytes(Convert.ToUInt64(FPGAFirmwareVersion)), 0, lbyteStream, liIdx, 8);
			liIdx+=8;

			Array.Copy(lbyteStateCode, 0, lbyteStream, liIdx, lbyteStateCode.Length);
			liIdx+=lbyteStateCode.Length;

			Array.Copy(lbyteLastError, 0, lbyteStream, liIdx, lbyteLastError.Length);
			liIdx+=lbyteLastError.Length;

			Array.Copy(lbyteFreeTempStorage, 0, lbyteStream, liIdx, lbyteFreeTempStorage.Length);
			liIdx+=lbyteFreeTempStorage.Length;

			Array.Copy(m_bytePermStoragePath, 0, lbyteStream, liIdx, m_bytePermStoragePath.Length);
			liIdx+=64;

			Array.Copy(lbyteFreePermStorage, 0, lbyteStream, liIdx, lbyteFreePermStorage.Length);
			liIdx+=lbyteFreePermStorage.Length;

			Array.Copy(lbyteFreeUSBStorage, 0, lbyteStream, liIdx, lbyteFreeUSBStorage.Length);
			liIdx+=lbyteFreeUSBStorage.Length;

			Array.Copy(m_byteMACAddress, 0, lbyteStream, liIdx, m_byteMACAddress.Length);
			liIdx+=17;

			Array.Copy(lbyteNetMask, 0, lbyteStream, liIdx, lbyteNetMask.Length);
			liIdx+=lbyteNetMask.Length;
			// Skipping past a short address keeps the later fields at the offsets the length
			// calculation assumed.
			if (lbyteNetMask.Length<iIPLength) liIdx+=iIPLength-lbyteNetMask.Length;

			Array.Copy(lbyteNetAssignType, 0, lbyteStream, liIdx, lbyteNetAssignType.Length);
			liIdx+=lbyteNetAssignType.Length;

			Array.Copy(lbyteAddress, 0, lbyteStream, liIdx, lbyteAddress.Length);
			liIdx+=lbyteAddress.Length;
			if (lbyteAddress.Length<iIPLength) liIdx+=iIPLength-lbyteAddress.Length;

			Array.Copy(lbyteConnectedAddress, 0, lbyteStream, liIdx, lbyteConnectedAddress.Length);
			liIdx+=lbyteConnectedAddress.Length;
			if (lbyteConnectedAddress.Length<iIPLength) liIdx+=iIPLength-lbyteConnectedAddress.Length;

			Array.Copy(m_byteFriendlyName, 0, lbyteStream, liIdx, m_byteFriendlyName.Length);
			liIdx+=80;

			Array.Copy(m_byteConnectedJobName, 0, lbyteStream, liIdx, m_byteConnectedJobName.Length);
			liIdx+=80;

			Array.Copy(lbyteTCPPortNumber, 0, lbyteStream, liIdx, lbyteTCPPortNumber.Length);
			liIdx+=lbyteTCPPortNumber.Length;

			Array.Copy(m_byteMarkHeadSerialNumber, 0, lbyteStream, liIdx, m_byteMarkHeadSerialNumber.Length);
			liIdx+=16;

			return lbyteStream;
		}

		/// <summary>
		/// Returns the banfile in an XML format.
		/// </summary>
		/// <returns>XML file.</returns>
		public string ToXML()
		{
			return XmlHelper.ToXML(this, 0, false);
		}

		/// <summary>
		/// Returns a XML file entry with puiTabIndent 
		/// number of tabs in front for better formatting 
		/// when used with other nested objects.
		/// </summary>
		/// <param name="puiTabIndent">Number of tabs in front.</param>
		/// <returns>XML file with indents.</returns>
		public string ToXML(uint puiTabIndent)
		{
			return XmlHelper.ToXML(this, puiTabIndent, false);
		}

		/// <summary>
		/// Returns the banfile header in an XML format.
		/// </summary>
		/// <returns>XML header.</returns>
		public string ToXMLHeader()
		{
			return XmlHelper.ToXMLHeader(this);
		}

		/// <summary>
		/// Returns the banfile footer in an XML format.
		/// </summary>
		/// <returns>XML footer.</returns>
		public string ToXMLFooter()
		{
			return XmlHelper.ToXMLFooter(this);
		}

		/// <summary>
		/// Writes out the object in a human readable
		/// XML format.
		/// </summary>	
		public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
		{
			// Setup indents
			string sIndent;
			sIndent = XmlHelper.Indent(puiTabIndent);

			// Elements follow packet field order, each followed by a newline and the parent indent
			// plus one tab so siblings line up.
			poWrite.WriteElementString("MSN", this.ManufactureSerialNumber);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");
			poWrite.WriteElementString("PVer", this.PlatformVersion);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");
			poWrite.WriteElementString("AVer", this.ApplicationVersion);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");
			poWrite.WriteElementString("ObjExtVer", this.ObjectExtensionVersion);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");
			poWrite.WriteElementString("FPGAFirmVer", this.FPGAFirmwareVersion);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("StateCode", StateCode.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("LastError", LastError.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("FreeTempStorage", FreeTempStorage.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("PermStoragePath", this.PermStoragePath);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("FreePermStorage", FreePermStorage.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("FreeUSBStorage", FreeUSBStorage.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("MAC", this.NodeMACAddress);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			// NetMask, Address and ConnectedAddress are formatted with ToString, so they must be
			// set before writing.
			poWrite.WriteElementString("NetMask", NetMask.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("NetAssign", NetAssignType.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("IP", Address.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("ConnectIP", ConnectedAddress.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("FriendlyName", FriendlyName);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("ConnectJob", ConnectedJobName);
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			poWrite.WriteElementString("Port", TCPPortNumber.ToString());
			poWrite.WriteWhitespace("\r\n" + sIndent + "\t");

			// Add Mark Head SN
			poWrite.WriteElementString("HSN", MarkHeadSerialNumber);
			// The last element is followed by only the parent indent, so whatever is written next
			// starts at the parent's level.
			poWrite.WriteWhitespace("\r\n" + sIndent);

		}

		/// <summary>
		/// Writes out the XML Header to the file.
		/// </summary>
		/// <param name="poWrite">File handler.</param>
		public void ToXMLHeader(XmlTextWriter poWrite)
		{
			// The header carries the reader's Type and Version, "SysInfoData" and "1.0"; FromXML
			// compares the type attribute against Type.
			XmlHelper.ToXMLHeader(poWrite, Type, Version);
		}

		/// <summary>
		/// Writes out XML Footer to the file.
		/// </summary>
		/// <param name="poWrite">File handler.</param>
		public void ToXMLFooter(XmlTextWriter poWrite)
		{
			XmlHelper.ToXMLFooter(poWrite);
		}

		#endregion		

		#region Public Properties

		/// <summary>
		/// Scanner model.
		/// </summary>
		public ControllerType ScanControllerType
		{
			get { return m_scanControllerType; }
			set { m_scanControllerType = value; }
		}

		#endregion	

		#region Private Methods

		/// <summary>
		/// Creates the banfile object.
		/// </summary>
		public SysInfoData() : base() {}
		/// <summary>
		/// Sets only the server name; every packet field keeps the reader's defaults.
		/// </summary>
		public SysInfoData(string pstrServerName) : base() 
		{
			m_strServerName = pstrServerName;
		}
						
        #endregion

        #region Private Members
        /// <summary>
        /// Starting value; the packet constructor always replaces it, while the other constructors
        /// leave it as SMC.
        /// </summary>
        ControllerType m_scanControllerType = ControllerType.SMC;
        #endregion
    }
}
