/*
 * Adds output to the user settings read by UserConfigReader. It provides a constructor that fills
 * the fields from a flat byte layout, ToBytes that packs them into a byte layout, and XML output
 * of the same values. The string-returning XML methods go through XmlHelper, which calls back into
 * ToXMLHeader, ToXML(writer, indent) and ToXMLFooter in that order. The three writer overloads
 * here must therefore produce an opening tag, body and closing tag that nest.
 */
using System;
using System.Xml;
using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{
	public class UserConfigData:UserConfigReader, IBaseXmlWriter, IByteData
	{
		public UserConfigData()		: base()
		{
			;
		}

		public UserConfigData(byte[] pbPacketStream)
			: base()
		{
			// Fields are read in a fixed order at fixed offsets: two Int16 offsets at 0 and 2,
			// three singles at 4, 8 and 12, then six 256-byte string slots starting at 16, ending
			// at byte 1552.
			int byteIndex = 0;

			XOffset = BitConverter.ToInt16(pbPacketStream, byteIndex); byteIndex+=2;
			YOffset = BitConverter.ToInt16(pbPacketStream, byteIndex); byteIndex+=2;
			XGain = BitConverter.ToSingle (pbPacketStream, byteIndex); byteIndex+=4;
			YGain = BitConverter.ToSingle (pbPacketStream, byteIndex); byteIndex+=4;
			Rotation = BitConverter.ToSingle (pbPacketStream, byteIndex); byteIndex+=4;

			// Only the length ValueLength reports within the 256-byte slot is kept. The index
			// still advances a whole slot, so the next string starts at the next slot boundary.
			int userStrLength = pbPacketStream.ValueLength(byteIndex ,256);
			m_byteUserVar1 = new byte[userStrLength];
			Array.Copy (pbPacketStream, byteIndex, m_byteUserVar1, 0, userStrLength);
			byteIndex += 256;

			userStrLength = pbPacketStream.ValueLength(byteIndex ,256);
			m_byteUserVar2 = new byte[userStrLength];
			Array.Copy (pbPacketStream, byteIndex, m_byteUserVar2, 0, userStrLength);
			byteIndex += 256;

			userStrLength = pbPacketStream.ValueLength(byteIndex ,256);
			m_byteUserVar3 = new byte[userStrLength];
			Array.Copy (pbPacketStream, byteIndex, m_byteUserVar3, 0, userStrLength);
			byteIndex += 256;

			userStrLength = pbPacketStream.ValueLength(byteIndex ,256);
			m_byteUserVar4 = new byte[userStrLength];
			Array.Copy (pbPacketStream, byteIndex, m_byteUserVar4, 0, userStrLength);
			byteIndex += 256;

			userStrLength = pbPacketStream.ValueLength(byteIndex ,256);
			m_byteUserVar5 = new byte[userStrLength];
			Array.Copy (pbPacketStream, byteIndex, m_byteUserVar5, 0, userStrLength);
			byteIndex += 256;

			userStrLength = pbPacketStream.ValueLength(byteIndex ,256);
			m_byteUserVar6 = new byte[userStrLength];
			Array.Copy (pbPacketStream, byteIndex, m_byteUserVar6, 0, userStrLength);
			byteIndex += 256;
		}

		#region Data Conversion
		public byte[] ToBytes()
		{
			//	Convert axes deltas to byte arrays...
			byte[] byteXOffset = BitConverter.GetBytes(XOffset);
			byte[] byteYOffset = BitConverter.GetBytes(YOffset);
			byte[] byteXGain = BitConverter.GetBytes(XGain);
			byte[] byteYGain = BitConverter.GetBytes(YGain);
			byte[] byteRotation = BitConverter.GetBytes(Rotation);

			byte[] bytes = new byte[byteXOffset.Length + byteYOffset.Length + 
				byteXGain.Length + byteYGain.Length + byteRotation.Length + 256 + 
				256 + 256 + 256 + 256 + 256];
			int byteIndex = 0;

			Array.Copy(byteXOffset, 0, bytes, byteIndex, byteXOffset.Length); 
			byteIndex+=byteXOffset.Length;
			Array.Copy(byteYOffset, 0, bytes, byteIndex, byteYOffset.Length); 
			byteIndex+=byteYOffset.Length;
			Array.Copy(byteXGain, 0, bytes, byteIndex, byteXGain.Length); 
			byteIndex+=byteXGain.Length;
			Array.Copy(byteYGain, 0, bytes, byteIndex, byteYGain.Length);
			byteIndex+=byteYGain.Length;
			Array.Copy(byteRotation, 0, bytes, byteIndex, byteRotation.Length); 
			byteIndex+=byteRotation.Length;
			// Each user string occupies a full 256-byte slot; bytes after a shorter string stay
			// zero from the array allocation.
			Array.Copy(m_byteUserVar1, 0, bytes, byteIndex, m_byteUserVar1.Length); 
			byteIndex+=256;
			Array.Copy(m_byteUserVar2, 0, bytes, byteIndex, m_byteUserVar2.Length); 
			byteIndex+=256;
			Array.Copy(m_byteUserVar3, 0, bytes, byteIndex, m_byteUserVar3.Length); 
			byteIndex+=256;
			Array.Copy(m_byteUserVar4, 0, bytes, byteIndex, m_byteUserVar4.Length); 
			byteIndex+=256;
			Array.Copy(m_byteUserVar5, 0, bytes, byteIndex, m_byteUserVar5.Length); 
			byteIndex+=256;
			Array.Copy(m_byteUserVar6, 0, bytes, byteIndex, m_byteUserVar6.Length); 
			byteIndex+=256;
			return bytes;
		}

		#endregion

		#region Xml
		public String ToXML()
		{
			// Non-fragment output, so XmlHelper wraps the body in the XML declaration and a Data
			// element carrying Type and Version.
			return XmlHelper.ToXML(this, 0, false);
		}

		public String ToXML(uint puiTabIndent)
		{
			return XmlHelper.ToXML(this, puiTabIndent, false);
		}

		public String ToXMLHeader()
		{
			return XmlHelper.ToXMLHeader(this);
		}

		public String ToXMLFooter()
		{
			return XmlHelper.ToXMLFooter(this);
		}

		public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
		{
			String strIndent = XmlHelper.Indent(puiTabIndent);
			// Each value goes on its own line one tab deeper than the given indent. Values use the
			// current culture's ToString, and FromXML turns a comma decimal separator back into a
			// period.
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("XOff", XOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("YOff", YOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("ZOff", ZOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("XGain", XGain.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("YGain", YGain.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("Rotation", Rotation.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("UserVar1", UserVar1.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("UserVar2", UserVar2.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("UserVar3", UserVar3.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("UserVar4", UserVar4.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("UserVar5", UserVar5.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
			poWrite.WriteElementString("UserVar6", UserVar6.ToString());
			// don't leave out this final whitespace/indent change
			poWrite.WriteWhitespace("\r\n" + strIndent);
		}

		public void ToXMLHeader(XmlTextWriter poWrite)
		{
			// Opens the Data element whose type attribute FromXML checks against Type when reading
			// back.
			XmlHelper.ToXMLHeader(poWrite, Type, Version);
		}

		public void ToXMLFooter(XmlTextWriter poWrite)
		{
			XmlHelper.ToXMLFooter(poWrite);
		}
		#endregion

	}
}
