/*
 * Decodes a status packet of positions, temperature flags, power status bytes, interlock, digital
 * I/O and job counters into the StatInfoReader properties, then turns those properties back into
 * bytes or XML. The byte constructor looks for an optional 20-byte ASCII header. The version
 * number in that header sets the width of the position fields and of CurrentDIO. ToBytes always
 * writes the widest layout behind a version 5 header. ToXML(XmlTextWriter, UInt32) writes only the
 * inner elements and their whitespace, leaving the enclosing markup to the separate header and
 * footer methods.
 */
using System;
using System.Text;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// The data and accessors live in StatInfoReader; this class adds the byte and XML conversions,
    /// and the parameterless constructor keeps the inherited defaults.
    /// </summary>
    public class StatInfoData : StatInfoReader, IBaseXmlWriter, IByteData
    {


        /// <summary>
        /// Constructor
        /// </summary>
        public StatInfoData()
        {
			
        }

		
      
		
		/// <summary>
		/// Constructs the class from a packet byte stream.
		/// </summary>
		public StatInfoData(byte[] pbPacketStream)
            {
				// Read offset into the packet; it stays 0 when no version header is found, so the
				// fields are then read from the first byte.
				int iIndex = 0;
				// Zero means no recognised header: positions are then 2 bytes each and no
				// CurrentDIO is read, so that property keeps its initial value of 0.
				int iStreamVersion = 0;

				// ValueLength is given a 20-byte window at offset 0; the length it returns decides
				// how many bytes go into m_byteStreamVersion, which the StreamVersion property
				// decodes as ASCII.
				int iLength = LorneLor.CommonLib.Extension.ArrayEx.ValueLength(pbPacketStream, iIndex, 20, System.Text.Encoding.ASCII);
				m_byteStreamVersion = new byte[iLength];

				Array.Copy(pbPacketStream, iIndex, m_byteStreamVersion, 0, iLength);
				// Trailing NUL characters from the zero-padded slot are stripped before the text
				// is searched.
				String strStreamVersion = StreamVersion.TrimEnd((char)0);
				if(strStreamVersion.IndexOf("StreamVersion=") > -1)
				{
					// Everything after the first '=' is taken as the number, e.g.
					// "StreamVersion=5" gives 5; non-numeric text makes int.Parse throw.
					iStreamVersion = int.Parse(strStreamVersion.Substring(strStreamVersion.IndexOf("=") + 1, strStreamVersion.Length - (strStreamVersion.IndexOf("=") + 1)));
					// The header takes a fixed 20-byte slot whatever its text length, matching
					// what ToBytes writes.
					iIndex += 20;
				}

				// Each flag is one byte; BitConverter treats any nonzero byte as true.
				XPositionAck = BitConverter.ToBoolean(pbPacketStream, iIndex);

				iIndex += 1;

				YPositionAck = BitConverter.ToBoolean(pbPacketStream, iIndex);

				iIndex += 1;

				// Version 5 and later widen all four position fields from 2 to 4 bytes; older
				// streams are sign-extended from Int16 into the Int32 properties.
				if(iStreamVersion >= 5)
				{
					XPosition = BitConverter.ToInt32(pbPacketStream, iIndex);

					iIndex += 4;

					YPosition = (Int32)BitConverter.ToUInt32(pbPacketStream, iIndex);
			
					iIndex += 4;

					XActualPosition = BitConverter.ToInt32(pbPacketStream, iIndex);

					iIndex += 4;

					YActualPosition = BitConverter.ToInt32(pbPacketStream, iIndex);

					iIndex += 4;
				}
				else
				{
					XPosition = BitConverter.ToInt16(pbPacketStream, iIndex);

					iIndex += 2;

					YPosition = BitConverter.ToInt16(pbPacketStream, iIndex);
			
					iIndex += 2;

					XActualPosition = BitConverter.ToInt16(pbPacketStream, iIndex);

					iIndex += 2;

					YActualPosition = BitConverter.ToInt16(pbPacketStream, iIndex);

					iIndex += 2;
				}


				// From here the layout is the same for every version, except for the CurrentDIO
				// width below.
				XTemperatureStatus = BitConverter.ToBoolean(pbPacketStream, iIndex);

				iIndex += 1;

				YTemperatureStatus = BitConverter.ToBoolean(pbPacketStream, iIndex);

				iIndex += 1;

				ControllerTemperatureStatus = BitConverter.ToInt16(pbPacketStream, iIndex);

				iIndex += 2;

				// The power status bytes are kept raw; the XML writer later reports their bit 0x80
				// as the power flag.
				XPowerStatus = pbPacketStream[iIndex];
				iIndex++;

				YPowerStatus = pbPacketStream[iIndex];
				iIndex++;

				Interlock = BitConverter.ToUInt16(pbPacketStream, iIndex);

				iIndex += 2;

				// CurrentDIO is 2 bytes for version 1, 4 bytes for version 2 and later, and absent
				// for version 0; versions 3 and 4 therefore pair 2-byte positions with a 4-byte
				// CurrentDIO.
				if (iStreamVersion == 1)
				{
					CurrentDIO = (UInt32)BitConverter.ToUInt16(pbPacketStream, iIndex);

					iIndex += 2;
				}
				else if (iStreamVersion >= 2)
				{
					CurrentDIO = BitConverter.ToUInt32(pbPacketStream, iIndex);

					iIndex += 4;
				}

				// jobmarker.
				JobMarker = BitConverter.ToUInt16(pbPacketStream, iIndex);

				iIndex += 2;

				// This is the last field, so the packet must reach this far: 24 bytes with no
				// header, 48 for version 4 and 56 for version 5. A shorter array makes
				// BitConverter throw.
				JobDataCounter = (Int32)BitConverter.ToInt32(pbPacketStream, iIndex);
				iIndex += 4;

			}

			/// <summary>
			/// Convert the class to a stream of bytes.
			/// </summary>
			/// <returns>Returns a byte array containing the contents of the class.</returns>
			public byte[] ToBytes()
			{
				// Values are encoded with BitConverter in the machine's byte order, the same order
				// the constructor reads, so a packet round-trips between machines of equal
				// endianness.
				byte[] tempXPositionAck = BitConverter.GetBytes(XPositionAck);
				byte[] tempYPositionAck = BitConverter.GetBytes(YPositionAck);
				byte[] tempXPosition = BitConverter.GetBytes(XPosition);
				byte[] tempYPosition = BitConverter.GetBytes(YPosition);
				byte[] tempXActualPosition = BitConverter.GetBytes(XActualPosition);
				byte[] tempYActualPosition = BitConverter.GetBytes(YActualPosition);
				byte[] tempXTemperatureStatus = BitConverter.GetBytes(XTemperatureStatus);
				byte[] tempYTemperatureStatus = BitConverter.GetBytes(YTemperatureStatus);
				byte[] tempControllerTemperatureStatus = BitConverter.GetBytes(ControllerTemperatureStatus);
				byte tempXPowerStatus = XPowerStatus;
				byte tempYPowerStatus = YPowerStatus;
				byte[] tempInterlock = BitConverter.GetBytes(Interlock);
				byte[] tempCurrentDIO = BitConverter.GetBytes(CurrentDIO);
				byte[] tempJobMarker =  BitConverter.GetBytes(JobMarker);
				byte[] tempJobDataCounter = BitConverter.GetBytes(JobDataCounter);

				// The size is the 20-byte header slot plus each field's encoded width plus one
				// byte per power status: 20 + 36 = 56 bytes.
				byte[] packet = new byte[20 + 
					tempXPositionAck.Length +
					tempYPositionAck.Length +
					tempXPosition.Length +
					tempYPosition.Length +
					tempXActualPosition.Length +
					tempYActualPosition.Length +
					tempXTemperatureStatus.Length +
					tempYTemperatureStatus.Length +
					tempControllerTemperatureStatus.Length +
					1 +
					1 +
					tempInterlock.Length +
					tempCurrentDIO.Length + 
					tempJobMarker.Length +
					tempJobDataCounter.Length];

				Int32 iIndex = 0;

				// The fields below are always in the version 5 layout, so the slot carries that
				// version's text, whatever StreamVersion holds, and the rest is zero padding.
				byte[] tempStreamVersion = new System.Text.ASCIIEncoding().GetBytes("StreamVersion=5");
				// Only the 15 text bytes are copied.
				Array.Copy(tempStreamVersion, 0, packet, iIndex, tempStreamVersion.Length);

				// Advance by the full slot rather than the text length, so the field offsets match
				// the constructor's fixed 20-byte skip.
				iIndex += 20;

				Array.Copy(tempXPositionAck, 0, packet, iIndex, tempXPositionAck.Length);
				iIndex += tempXPositionAck.Length;

				Array.Copy(tempYPositionAck, 0, packet, iIndex, tempYPositionAck.Length);
				iIndex += tempYPositionAck.Length;

				Array.Copy(tempXPosition, 0, packet, iIndex, tempXPosition.Length);
				iIndex += tempXPosition.Length;

				Array.Copy(tempYPosition, 0, packet, iIndex, tempYPosition.Length);
				iIndex += tempYPosition.Length;

				Array.Copy(tempXActualPosition, 0, packet, iIndex, tempXActualPosition.Length);
				iIndex += tempXActualPosition.Length;

				Array.Copy(tempYActualPosition, 0, packet, iIndex, tempYActualPosition.Length);
				iIndex += tempYActualPosition.Length;

				Array.Copy(tempXTemperatureStatus, 0, packet, iIndex, tempXTemperatureStatus.Length);
				iIndex += tempXTemperatureStatus.Length;

				Array.Copy(tempYTemperatureStatus, 0, packet, iIndex, tempYTemperatureStatus.Length);
				iIndex += tempYTemperatureStatus.Length;

				Array.Copy(tempControllerTemperatureStatus, 0, packet, iIndex, tempControllerTemperatureStatus.Length);
				iIndex += tempControllerTemperatureStatus.Length;

				packet[iIndex] = tempXPowerStatus;
				iIndex++;

				packet[iIndex] = tempYPowerStatus;
				iIndex++;

				Array.Copy(tempInterlock, 0, packet, iIndex, tempInterlock.Length);
				iIndex += tempInterlock.Length;

				// CurrentDIO is always written as 4 bytes, the width used from version 2 on.
				Array.Copy(tempCurrentDIO, 0, packet, iIndex, tempCurrentDIO.Length);
				iIndex += tempCurrentDIO.Length;

				Array.Copy(tempJobMarker, 0, packet, iIndex, tempJobMarker.Length);
				iIndex += tempJobMarker.Length;

				Array.Copy(tempJobDataCounter, 0, packet, iIndex, tempJobDataCounter.Length);
				iIndex += tempJobDataCounter.Length;

				// Every byte of the packet has been written; iIndex ends equal to its length, 56.
				return packet;
			}

			/// <summary>
			/// Write contents out in xml format.
			/// </summary>
			/// <returns>String representing Class contents</returns>
			public String ToXML()
			{
				// The string overloads hand the work to XmlHelper, with no indentation here or the
				// caller's indentation below; the third argument is passed as false.
				return XmlHelper.ToXML(this, 0, false);
			}

			/// <summary>
			/// Write contents out in xml format, with an indentation.
			/// </summary>
			/// <param name="puiTabIndent">Value of indentation</param>
			/// <returns>String representing Class contents</returns>
			public String ToXML(UInt32 puiTabIndent)
			{
				return XmlHelper.ToXML(this, puiTabIndent, false);
			}

			/// <summary>
			/// Writes out the header section of the XML.
			/// </summary>
			public String ToXMLHeader()
			{
				return XmlHelper.ToXMLHeader(this); ;
			}

			/// <summary>
			/// Writes the footer of the XML.
			/// </summary>
			public String ToXMLFooter()
			{
				return XmlHelper.ToXMLFooter(this);
			}

			/// <summary>
			/// Write contents out in xml format, with an indentation.
			/// </summary>
			/// <param name="poWrite">(in) The text writer to write to.</param>
			/// <param name="puiTabIndent">(in) Value of indentation.</param>
			public void ToXML(XmlTextWriter poWrite, UInt32 puiTabIndent)
			{
				// Each element is followed by a newline, the caller's indent and one tab, so
				// siblings sit one level in; the last whitespace drops the tab so the closing
				// markup returns to the outer level.
				String strIndent = XmlHelper.Indent(puiTabIndent);

				poWrite.WriteElementString("XPosAck", XPositionAck.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("YPosAck", YPositionAck.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("XPos", XPosition.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("YPos", YPosition.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("XActPos", XActualPosition.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("YActPos", YActualPosition.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("XTemp", XTemperatureStatus.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("YTemp", YTemperatureStatus.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("ContrlTemp", ControllerTemperatureStatus.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				// Status bytes are shown in uppercase hex without zero padding, e.g. 0x05 becomes
				// "0x5".
				poWrite.WriteElementString("XStatus", "0x" + XPowerStatus.ToString("X"));
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("YStatus", "0x" + YPowerStatus.ToString("X"));
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				// The power flags are bit 7 of the status bytes: XPowerStatus 0x85 gives XStatus
				// "0x85" and XPower "True", while 0x05 gives "False".
				poWrite.WriteElementString("XPower", ((XPowerStatus & 0x80) != 0).ToString() );
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("YPower", ((YPowerStatus & 0x80) != 0).ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("Interlock", "0x" + Interlock.ToString("X"));
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("CurrentDIO", "0x" + CurrentDIO.ToString("X"));
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				// JobMarker is written under the element name HeadInterfaceType.
				poWrite.WriteElementString("HeadInterfaceType", JobMarker.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
				poWrite.WriteElementString("JobDataCntr", JobDataCounter.ToString());
				poWrite.WriteWhitespace("\r\n" + strIndent);

			}

			public void ToXMLHeader(XmlTextWriter poWrite)
			{
				// Passes the class Type and Version from StatInfoReader, "StatInfoData" and "1.2",
				// not the stream version.
				XmlHelper.ToXMLHeader(poWrite, Type, Version);
			}

			public void ToXMLFooter(XmlTextWriter poWrite)
			{
				XmlHelper.ToXMLFooter(poWrite);
			}



        
    }
}
