/*
 * Moves an LII message between XML and a packed array of unsigned 32-bit words. FromXML fills the
 * public fields from a ServiceData or LIIData document, and ToBytes then packs them behind the
 * message ID. ToXml goes the other way: it decodes a received buffer that starts with an error
 * code and renders it as an LIIData document, which XMLToLIIData can load back into the fields.
 * Every one of these methods writes into the same public fields, so an instance holds whatever was
 * last parsed or decoded.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

namespace LorneLor.CommonLib.Protocol
{
	public class LIIMessageReader
	{
		/// <summary>
		/// Set only by ToXml and XMLToLIIData; ToBytes does not write it.
		/// </summary>
		public uint ErrorCode;
		public uint MessageType;
		public uint GsbLocation;
		public uint Function;
		public uint SubFunction;
		/// <summary>
		/// Counts 32-bit words, not bytes: ToBytes writes DataLength * 4 as the length field, and
		/// ToXml divides that field back by four.
		/// </summary>
		public uint DataLength;
		public uint[] Data;
		/// <summary>
		/// Written first by ToBytes; FromXML sets it to 1142 when it finds an LIIMessage Msg
		/// element.
		/// </summary>
		public int ID;
        /// <summary>
        /// Uses a fixed en-US culture with user overrides off, so parsing the header fields does
        /// not depend on machine settings.
        /// </summary>
        private CultureInfo usCulture = new CultureInfo("en-US", false);

		public LIIMessageReader()
		{}

		public byte[] MessageIDToBytes()
		{
			byte[] buffer = new byte[4];
			int index = 0;
			Array.Copy(BitConverter.GetBytes(ID),0,buffer,index,4);
			index += 4;
			return buffer;
		}

		/// <summary>
		/// Converts the LIIMessageReader object to an array of bytes.
		/// </summary>
		public byte[] ToBytes()
		{
			// Six four-byte header words come first, then the data, so a DataLength of 3 gives 24
			// + 12 = 36 bytes.
			byte[] buffer = new byte[24 + (4 * DataLength)];
			int index = 0;

			Array.Copy(MessageIDToBytes(),0,buffer,index,4);
			index+=4;
			Array.Copy(BitConverter.GetBytes(MessageType),0,buffer,index,4);
			index+=4;
			Array.Copy(BitConverter.GetBytes(GsbLocation),0,buffer,index,4);
			index+=4;
			Array.Copy(BitConverter.GetBytes(Function),0,buffer,index,4);
			index+=4;
			Array.Copy(BitConverter.GetBytes(SubFunction),0,buffer,index,4);
			index+=4;
			// Holds the payload size in bytes; for a DataLength of 3 this field is 12.
			Array.Copy(BitConverter.GetBytes(DataLength * 4),0,buffer,index,4);
			index+=4;

			// With no Data array, or a DataLength of zero, only the header is filled in and any
			// remaining bytes stay zero.
			if(Data!=null && DataLength>0)
			{
				for(int i=0; i<Data.Length;i++)
				{
					Array.Copy(BitConverter.GetBytes(Data[i]),0,buffer,index,4);
					index += 4;
				}
			}
			return buffer;
		}

		/// <summary>
		/// This function converts an XML string of the format applicable to this
		/// data object type, and loads the data into this object.
		/// </summary>
		public bool FromXML(string pstrData,out string strErrorMsg)
		{
			strErrorMsg="";
			StringReader xmlReader = new StringReader(pstrData);
			XmlTextReader reader = new XmlTextReader(xmlReader);
			reader.XmlResolver = null;

			bool ret = reader.Read();

			while(ret)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.CompareTo("Data") == 0)
					{
						// Both ServiceData and LIIData wrappers are accepted; any other type
						// returns false. Because there is no try here, a missing type attribute
						// throws out of the method.
						if(reader.GetAttribute("type").CompareTo("ServiceData")==0 || reader.GetAttribute("type").CompareTo("LIIData") == 0)
						{
							ret = reader.Read();
							continue;
						}
						else
						{
							reader.Close();
							xmlReader.Close();
							return false;
						}
					}
					else if(reader.Name.CompareTo("Msg")==0)
					{
						if(reader.GetAttribute("id").CompareTo("LIIMessage")==0)
						{
							ID = 1142;

							String strAtt;

							// Header values may come as attributes on the Msg element. A blank or
							// missing attribute leaves its field as it was, and child elements
							// read later override these values.
							if(!String.IsNullOrWhiteSpace(strAtt=reader.GetAttribute("MessageType")))
								MessageType = Convert.ToUInt32(strAtt,usCulture);

							if(!String.IsNullOrWhiteSpace(strAtt=reader.GetAttribute("GsbLocation")))
								GsbLocation = Convert.ToUInt32(strAtt,usCulture);

							if(!String.IsNullOrWhiteSpace(strAtt=reader.GetAttribute("Function")))
								Function = Convert.ToUInt32(strAtt,usCulture);

							if(!String.IsNullOrWhiteSpace(strAtt=reader.GetAttribute("SubFunction")))
								SubFunction = Convert.ToUInt32(strAtt,usCulture);

							if(!String.IsNullOrWhiteSpace(strAtt=reader.GetAttribute("DataLength")))
								DataLength = Convert.ToUInt32(strAtt,usCulture);

							ret = reader.Read();
							continue;
						}
						else
						{
							reader.Close();
							xmlReader.Close();
							return false;
						}
					}
					else if(reader.Name.CompareTo("MessageType") == 0)
					{
						// Moves to the element's text node. A non-numeric value throws out of the
						// method rather than returning false.
						reader.Read();
						MessageType = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("GsbLocation") == 0)
					{
						reader.Read();
						GsbLocation = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("Function") == 0)
					{
						reader.Read();
						Function = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("SubFunction") == 0)
					{
						reader.Read();
						SubFunction = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("DataLength") == 0)
					{
						reader.Read();
						DataLength = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("MessageData") == 0)
					{
						reader.Read();
						string strTemp = reader.Value.Trim();
						// An empty or whitespace-only MessageData leaves Data and DataLength
						// untouched.
						if(strTemp!="")
						{
							string[] strTmpDataArr = strTemp.Split(new Char[]{','});
							Data = new uint[strTmpDataArr.Length];
							try
							{
								for(int i=0; i < strTmpDataArr.Length;i++)
								{
									// Each comma-separated value is parsed with the current
									// culture, and surrounding spaces are allowed, so "1, 2" gives
									// 1 and 2.
									Data[i] = Convert.ToUInt32(strTmpDataArr[i]);
								}
	
							}
							catch(Exception e)
							{
								strErrorMsg = "Data conversion exception:  " + e.Message;
								return false;
							}
							// DataLength must already match the value count, so its attribute or
							// element has to come before MessageData. On a mismatch DataLength is
							// set to the real count and false is returned; for example, a
							// DataLength of 2 with "5,6,7" becomes 3.
							if(DataLength != Data.Length)
							{
								DataLength = (uint)Data.Length;
								strErrorMsg = "Data value count mismatch";
								return false;
							}
						}
					}
				}
				ret = reader.Read();
			}
			
			reader.Close();
			xmlReader.Close();

			return true;
		}

		/// <summary>
		/// This function converts byte array to xml string of the format applicable to this
		/// data object type, and loads the data into this object.
		/// </summary>
		public string ToXml(byte[] LIIData)
		{
			StringWriter xmlOut = new StringWriter();
			XmlTextWriter w = new XmlTextWriter(xmlOut);
			// A buffer shorter than the 24-byte header produces an empty string, since nothing is
			// written to the StringWriter.
			if(LIIData.Length >= 24)
			{
				uint DATA = 0;
				int index = 0;

				w.WriteStartDocument();

				//Start the Data Section of the message
				w.WriteWhitespace("\r\n");
				w.WriteStartElement("Data");
				w.WriteAttributeString("type","LIIData");
				w.WriteAttributeString("rev","1.0");

				w.WriteWhitespace("\r\n\t");
				// Offset 0 is read as an error code, whereas ToBytes puts the message ID there, so
				// this layout differs from ToBytes output in its first word.
				ErrorCode = BitConverter.ToUInt32(LIIData, index);
				w.WriteElementString("ErrorCode", ErrorCode.ToString());
				index += 4;

				w.WriteWhitespace("\r\n\t");
				MessageType = BitConverter.ToUInt32(LIIData, index);
				w.WriteElementString("MessageType", MessageType.ToString());
				index += 4;
				w.WriteWhitespace("\r\n\t");
				GsbLocation = BitConverter.ToUInt32(LIIData, index);
				w.WriteElementString("GsbLocation", GsbLocation.ToString());
				index += 4;
				w.WriteWhitespace("\r\n\t");
				Function = BitConverter.ToUInt32(LIIData, index);
				w.WriteElementString("Function", Function.ToString());
				index += 4;

				w.WriteWhitespace("\r\n\t");
				SubFunction = BitConverter.ToUInt32(LIIData, index);
				w.WriteElementString("SubFunction", SubFunction.ToString());
				index += 4;
				w.WriteWhitespace("\r\n\t");
				// The length field is in bytes; it is rounded up to whole words and capped by the
				// words actually present. With a 36-byte buffer and a field of 10, ceil(2.5) = 3
				// and (36 - 24) / 4 = 3, giving 3; a field of 40 gives 10 but is capped at 3.
				DataLength = (uint)Math.Min(Math.Ceiling((BitConverter.ToUInt32(LIIData, index) / 4.0)), (LIIData.Length - 24) / 4);
				w.WriteElementString("DataLength", DataLength.ToString());
				index += 4;
				w.WriteWhitespace("\r\n\t");

				string strTemp = "";
				if(DataLength > 0)
				{
					for(int i=0; i < DataLength; i++)
					{
						DATA = BitConverter.ToUInt32(LIIData, index);
						index += 4;
						strTemp += DATA.ToString() + ",";
					}
					// Drops the trailing comma, so the words 5, 6 and 7 appear as "5,6,7".
					strTemp = strTemp.Substring(0, strTemp.Length - 1);
				}

				w.WriteElementString("MessageData", strTemp);

				//Close the Data Section of the message
				w.WriteWhitespace("\r\n");
				w.WriteEndElement();
				w.WriteEndDocument();
			}
			return xmlOut.ToString();
		}

		/// <summary>
		/// This function for parsing out LIIMsg xml from lip xml
		/// </summary>
		public bool XMLToLIIData(string pstrData,out string strErrorMsg)
		{
			strErrorMsg="";
			StringReader xmlReader = new StringReader(pstrData);
			XmlTextReader reader = new XmlTextReader(xmlReader);
			reader.XmlResolver = null;

			bool ret = reader.Read();

			while(ret)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.CompareTo("Data") == 0)
					{
						// Only an LIIData wrapper is accepted, matching what ToXml writes. Msg
						// elements are not handled here, so header attributes are ignored.
						if(reader.GetAttribute("type").CompareTo("LIIData") == 0)
						{
							ret = reader.Read();
							continue;
						}
						else
						{
							reader.Close();
							xmlReader.Close();
							return false;
						}
					}
					else if(reader.Name.CompareTo("ErrorCode") == 0)
					{
						reader.Read();
						// ErrorCode is read only by this method, not by FromXML.
						ErrorCode = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("MessageType") == 0)
					{
						reader.Read();
						MessageType = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("GsbLocation") == 0)
					{
						reader.Read();
						GsbLocation = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("Function") == 0)
					{
						reader.Read();
						Function = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("SubFunction") == 0)
					{
						reader.Read();
						SubFunction = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("DataLength") == 0)
					{
						reader.Read();
						DataLength = Convert.ToUInt32(reader.Value,usCulture);
					}
					else if(reader.Name.CompareTo("MessageData") == 0)
					{
						reader.Read();
						string strTemp = reader.Value.Trim();
						if(strTemp!="")
						{
							string[] strTmpDataArr = strTemp.Split(new Char[]{','});
							Data = new uint[strTmpDataArr.Length];
							try
							{
								for(int i=0; i < strTmpDataArr.Length;i++)
								{
									Data[i] = Convert.ToUInt32(strTmpDataArr[i]);
								}
	
							}
							catch(Exception e)
							{
								strErrorMsg = "Data conversion exception:  " + e.Message;
								return false;
							}
							// As in FromXML, DataLength has to be read before MessageData. A count
							// mismatch stores the real count in DataLength and returns false.
							if(DataLength != Data.Length)
							{
								DataLength = (uint)Data.Length;
								strErrorMsg = "Data value count mismatch";
								return false;
							}
						}
					}
				}
				ret = reader.Read();
			}
			
			reader.Close();
			xmlReader.Close();

			return true;
		}
	}
}
