/*
 * Same scheme as the interlock enable message, applied to interlock polarity with ID 1132 and Msg
 * id SetInterlockPolarity. AtInterlocksPolarityReader stores one configuration byte and reads it
 * from offset 4 of a received buffer. AtInterlocksPolarity fills the byte from XML through
 * FromXML, or packs it with ToBytes into eight bytes: the ID, then the byte widened to an int.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// Interlock polarity configuration message.
	/// </summary>
	public class AtInterlocksPolarity:AtInterlocksPolarityReader
	{
		public AtInterlocksPolarity()
		{}

		/// <summary>
		/// Converts the AtInterlocksPolarity object to an array of bytes.
		/// </summary>
		public byte[] ToBytes()
		{
			byte[] buffer;
			byte[] dataBuffer = BitConverter.GetBytes((int)Config);

			// Four ID bytes plus four payload bytes, so the result is always eight bytes long.
			buffer = new byte[4 + dataBuffer.Length];
			int index = 0;

			Array.Copy(BitConverter.GetBytes(AtInterlocksPolarity.ID),0,buffer,index,4);
			index += 4;
			Array.Copy(dataBuffer,0,buffer,index,dataBuffer.Length);
			index += dataBuffer.Length;

			return buffer;
		}

		/// <summary>
		/// This function convers an XML string of the format applicable to this
		/// data object type, and loads the data into this object.
		/// </summary>
		public bool FromXML(string pstrData,out string strErrorMsg)
		{
			strErrorMsg="";
			StringReader xmlReader = new StringReader(pstrData);
			XmlTextReader reader = new XmlTextReader(xmlReader);
			reader.XmlResolver = null;

			try
			{
				bool bMsg = false;
				bool ret = reader.Read();
				while(ret)
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						if(reader.Name.CompareTo("Data") == 0)
						{
							// A missing type attribute makes CompareTo throw on null; the catch
							// below turns that into false with an error message.
							if(reader.GetAttribute("type").CompareTo("ServiceData")==0)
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
							if(reader.GetAttribute("id").CompareTo("SetInterlockPolarity")==0)
							{
								bMsg = true;
							}
							else
							{
								reader.Close();
								xmlReader.Close();
								return false;
							}
						}

						if(bMsg)
						{
							// if attribute config is found, use it and stop parsing
							string strConfig = reader.GetAttribute("config");
							// A config attribute on the Msg element takes priority. Only when it
							// is absent is the element's first text child used, and an end tag
							// reached before any text leaves Config unchanged while still
							// returning true.
							if(strConfig != null)
							{
								Config = Convert.ToByte(strConfig, 16);
								break;
							}
							else
							{
								// check for text node format
								string[] Data = null;

								while(reader.Read())
								{
									if(reader.NodeType == XmlNodeType.Text)
									{
										XmlHelper.getElementParams(ref Data, reader.Value,1);
										
										// The text, for example "1F", must yield exactly one
										// parameter; any other count is reported as an error.
										if(Data.Length != 1)
										{
											strErrorMsg = "Invalid number of parameters expecting 1.";
											return false;
										}

										// Parsed as hex, so "80" gives 128; values above "FF"
										// overflow and are caught as a convert error.
										Config = Convert.ToByte(Data[0], 16);
										break;
									}
									else if(reader.NodeType == XmlNodeType.EndElement)
									{
										break;
									}
								}

								break;
							}
						}
					}

					ret = reader.Read();
				}

				reader.Close();
				xmlReader.Close();

				return true;
			}
			catch(Exception e)
			{
				strErrorMsg = "Session.sendPriority.SetInterlockPolarity Data convert error - Exception:  " + e.Message;
				reader.Close();
				xmlReader.Close();
				return false;
			}
		}
	}

	public class AtInterlocksPolarityReader
	{
		public static readonly int ID = 1132;
		private byte	m_uiConfig;

		public AtInterlocksPolarityReader()
		{}

		public AtInterlocksPolarityReader(byte[] pbyteData)
		{
			int index = 4;
			// Reads only the byte at offset 4, which is the first byte of the int that ToBytes
			// writes there.
			Config = pbyteData[index];
			index += 4;
		}

		public byte Config
		{
			get {return m_uiConfig;}
			set {m_uiConfig = value;}
		}
	}
}
