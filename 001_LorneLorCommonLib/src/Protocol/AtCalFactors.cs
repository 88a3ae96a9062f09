using System;
using System.Text;
using System.Globalization;
using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// AdvancedTimer Calibration Factor Storage Class
	/// </summary>
	public class AtCalFactors
	{
		/// <summary>Message ID for Get/Set calibration factors are 1137 and 1138 respectively</summary>
		public uint ID;
		/// <summary>
		/// Parsing uses a fixed en-US culture so the decimal point is read the same whatever the
		/// thread culture is.
		/// </summary>
		private CultureInfo usCulture = new System.Globalization.CultureInfo("en-US", false);

		/// <summary>X Kist factor between ball 1 and 2.</summary>
		public float XKFactor1 = 500;
		/// <summary>Y Kist factor between ball 1 and 2.</summary>
		public float YKFactor1 = 500;
		/// <summary>Z Kist factor between ball 1 and 2.</summary>
		public float ZKFactor1 = 500;

		/// <summary>X Kist factor between ball 2 and 3.</summary>
		public float XKFactor2 = 500;
		/// <summary>Y Kist factor between ball 2 and 3.</summary>
		public float YKFactor2 = 500;
		/// <summary>Z Kist factor between ball 2 and 3.</summary>
		public float ZKFactor2 = 500;

		/// <summary>X Kist factor between ball 3 and 4.</summary>
		public float XKFactor3 = 500;
		/// <summary>Y Kist factor between ball 3 and 4.</summary>
		public float YKFactor3 = 500;
		/// <summary>Z Kist factor between ball 3 and 4.</summary>
		public float ZKFactor3 = 500;

		/// <summary>X Kist factor between ball 4 and 1.</summary>
		public float XKFactor4 = 500;
		/// <summary>Y Kist factor between ball 4 and 1.</summary>
		public float YKFactor4 = 500;
		/// <summary>Z Kist factor between ball 4 and 1.</summary>
		public float ZKFactor4 = 500;

		/// <summary>
		/// default constructor
		/// </summary>
		public AtCalFactors()
		{
		}

		/// <summary>
		/// Convert the Message ID to a byte array for use when building packets to send.
		/// </summary>
		/// <returns></returns>
		public byte[] MessageIDToBytes()
		{
			byte[] byteArray = new byte[4];
			int offset = 0;
			// BitConverter writes the ID in the host's byte order, so the packet layout follows
			// the machine's endianness.
			Array.Copy(BitConverter.GetBytes(this.ID), 0, byteArray, offset, 4);
			offset += 4;
			return (byteArray);
		}

		/// <summary>
		/// Convert this objects data into a contiguous byte array for use when building packets to send.
		/// </summary>
		/// <param name="isSMC">If the device is a System Measurement Computer</param>
		/// <returns>It returns the contents of the <see cref="AtCalFactors"/> in byte format.</returns>
		public byte[] ToBytes(bool isSMC = false)
		{
			isSMC = false;
			int Size = 0;
			if(isSMC)
			{
				// 28 bytes is the 4-byte ID plus six floats of 4 bytes, covering ball pairs 1 and
				// 2 only.
				Size = 28;
			}
			else
			{
				// 52 bytes is the 4-byte ID plus twelve floats of 4 bytes, covering all four ball
				// pairs.
				Size = 52;
			}
			
			byte[] byteArray = new byte[Size];
			int offset = 0;
			// The message ID always occupies bytes 0 to 3, and each factor follows in X, Y, Z
			// order per pair.
			Array.Copy(this.MessageIDToBytes(), 0, byteArray, offset, 4);
			offset += 4;

			Array.Copy(BitConverter.GetBytes(this.XKFactor1), 0, byteArray, offset, 4);
			offset += 4;
			Array.Copy(BitConverter.GetBytes(this.YKFactor1), 0, byteArray, offset, 4);
			offset += 4;
			Array.Copy(BitConverter.GetBytes(this.ZKFactor1), 0, byteArray, offset, 4);
			offset += 4;

			Array.Copy(BitConverter.GetBytes(this.XKFactor2), 0, byteArray, offset, 4);
			offset += 4;
			Array.Copy(BitConverter.GetBytes(this.YKFactor2), 0, byteArray, offset, 4);
			offset += 4;
			Array.Copy(BitConverter.GetBytes(this.ZKFactor2), 0, byteArray, offset, 4);
			offset += 4;

			// Pairs 3 and 4 are written only in the 52-byte layout, and the last copy needs no
			// offset step because nothing follows it.
			if (isSMC == false) {
				Array.Copy(BitConverter.GetBytes(this.XKFactor3), 0, byteArray, offset, 4);
				offset += 4;
				Array.Copy(BitConverter.GetBytes(this.YKFactor3), 0, byteArray, offset, 4);
				offset += 4;
				Array.Copy(BitConverter.GetBytes(this.ZKFactor3), 0, byteArray, offset, 4);
				offset += 4;

				Array.Copy(BitConverter.GetBytes(this.XKFactor4), 0, byteArray, offset, 4);
				offset += 4;
				Array.Copy(BitConverter.GetBytes(this.YKFactor4), 0, byteArray, offset, 4);
				offset += 4;
				Array.Copy(BitConverter.GetBytes(this.ZKFactor4), 0, byteArray, offset, 4);
			}
			return (byteArray);
		}

		/// <summary>
		/// Calibration factors from xml
		/// </summary>
		/// <param name="pstrData">string</param>
		/// <returns></returns>
		[CLSCompliant(false)]
		public bool FromXML(string pstrData)
		{
			XmlTextReader xmlReader;
			StringReader stringReader;
			bool goahead;
			stringReader = new StringReader(pstrData);
			xmlReader = new XmlTextReader(stringReader);
			// A null resolver stops the reader from fetching external DTDs or entities named in
			// the request.
			xmlReader.XmlResolver = null;
			goahead = xmlReader.Read();
			while (goahead == true)
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name.CompareTo("Data") == 0)
					{
						// A Data or Msg element without the expected attribute throws instead of
						// returning false.
						if (xmlReader.GetAttribute("type").CompareTo("ServiceData") == 0)
						{
							goahead = xmlReader.Read();
							continue;
						}
						else if (xmlReader.GetAttribute("type").CompareTo("CalFactors") == 0)
						{
							goahead = xmlReader.Read();
							continue;
						}
						else
						{
							// An unknown Data type returns false, but any factors already parsed
							// keep their new values.
							xmlReader.Close();
							stringReader.Close();
							return false;
						}
					}
					else if (xmlReader.Name.CompareTo("Msg") == 0)
					{
						if (xmlReader.GetAttribute("id").CompareTo("GetCalFactors") == 0)
						{
							// A Get request stops parsing at once, so factor elements after it are
							// not read.
							this.ID = 1137;
							break;
						}
						else if (xmlReader.GetAttribute("id").CompareTo("SetCalFactors") == 0)
						{
							// A Set request keeps reading so the factor elements that follow can
							// fill the fields.
							this.ID = 1138;
							goahead = xmlReader.Read();
							continue;
						}
						else
						{
							xmlReader.Close();
							stringReader.Close();
							return false;
						}
					}
					else if (xmlReader.Name.CompareTo("XKFactor1") == 0)
					{
						// This Read moves onto the element's text node, and an empty element makes
						// the conversion throw a FormatException.
						goahead = xmlReader.Read();
						// Commas become dots so both "1,5" and "1.5" parse as 1.5, while a value
						// with thousand separators fails to parse.
						XKFactor1 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("YKFactor1") == 0)
					{
						goahead = xmlReader.Read();
						YKFactor1 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("ZKFactor1") == 0)
					{
						goahead = xmlReader.Read();
						ZKFactor1 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("XKFactor2") == 0)
					{
						goahead = xmlReader.Read();
						XKFactor2 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("YKFactor2") == 0)
					{
						goahead = xmlReader.Read();
						YKFactor2 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("ZKFactor2") == 0)
					{
						goahead = xmlReader.Read();
						ZKFactor2 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("XKFactor3") == 0)
					{
						goahead = xmlReader.Read();
						XKFactor3 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("YKFactor3") == 0)
					{
						goahead = xmlReader.Read();
						YKFactor3 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("ZKFactor3") == 0)
					{
						goahead = xmlReader.Read();
						ZKFactor3 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("XKFactor4") == 0)
					{
						goahead = xmlReader.Read();
						XKFactor4 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("YKFactor4") == 0)
					{
						goahead = xmlReader.Read();
						YKFactor4 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
					else if (xmlReader.Name.CompareTo("ZKFactor4") == 0)
					{
						goahead = xmlReader.Read();
						ZKFactor4 = System.Convert.ToSingle(xmlReader.Value.Replace(',', '.'), usCulture);
					}
				}
				// This Read advances past the node just handled, including the text node consumed
				// by a factor branch.
				goahead = xmlReader.Read();
			}
			xmlReader.Close();
			stringReader.Close();
			return true;
		}

		[CLSCompliant(false)]
		public string ToXml(byte[] regData)
		{
			StringWriter stringWriter = new StringWriter();
			XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteWhitespace("\r\n");
			xmlWriter.WriteStartElement("Data");
			xmlWriter.WriteAttributeString("type", "CalFactors");
			xmlWriter.WriteAttributeString("rev", "1.0");
			float ftemp = 0;
			for (int i = 0; i <= 3; i++)
			{
				// regData holds 12-byte groups of three floats per pair with no ID prefix, and an
				// incomplete group is dropped. For example, 30 bytes gives pairs 1 and 2, and the
				// last 6 bytes are ignored.
				if (regData.Length >= (i + 1) * (3 * 4))
				{
					xmlWriter.WriteWhitespace("\r\n\t");
					// The float offset is i * 12 + axis * 4, so the Y factor of pair 3 starts at
					// byte 2 * 12 + 4 = 28.
					ftemp = BitConverter.ToSingle(regData, (i * (3 * 4) + (0 * 4)));
					// The number is formatted with the current culture, so the decimal separator
					// follows the thread culture. FromXML accepts either a comma or a dot.
					xmlWriter.WriteElementString("XKFactor" + (i + 1).ToString(), ftemp.ToString());
					xmlWriter.WriteWhitespace("\r\n\t");
					ftemp = BitConverter.ToSingle(regData, (i * (3 * 4) + (1 * 4)));
					xmlWriter.WriteElementString("YKFactor" + (i + 1).ToString(), ftemp.ToString());
					xmlWriter.WriteWhitespace("\r\n\t");
					ftemp = BitConverter.ToSingle(regData, (i * (3 * 4) + (2 * 4)));
					xmlWriter.WriteElementString("ZKFactor" + (i + 1).ToString(), ftemp.ToString());
				}
			}
			xmlWriter.WriteWhitespace("\r\n");
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
			return stringWriter.ToString();
		}
	}
}
