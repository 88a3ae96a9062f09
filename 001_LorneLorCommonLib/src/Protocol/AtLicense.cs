using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// AtLicense supports messaging of Licenses through the AT Interface.
	/// </summary>
	public class AtLicense : AtLicenseReader
	{		
		public AtLicense()
		{
			// An empty array, not null, lets ToBytes run before any license data is set.
			LicenseData = new byte[0];
		}

		/// <summary>
		/// Converts the AtLicense object to an array of bytes.
		/// </summary>
		public byte[] ToBytes()
		{
			int index = 0;
			// 13 bytes = 4 for the ID + 4 for the key + 1 for the flag + 4 for the length. A
			// 10-byte license gives a 23-byte message.
			byte[] buffer = new byte[13 + LicenseData.Length];

			Array.Copy( BitConverter.GetBytes(AtLicenseReader.ID),index,buffer,index,4);
			index += 4;
			Array.Copy( BitConverter.GetBytes(this.Key), 0, buffer, index, 4);
			index += 4;
			// A bool converts to exactly one byte, 1 for true and 0 for false.
			Array.Copy( BitConverter.GetBytes(this.IsReadRequest), 0, buffer, index, 1);
			index += 1;
			// The length prefix is what AtLicenseReader checks against the bytes actually
			// received.
			Array.Copy( BitConverter.GetBytes(this.LicenseData.Length), 0, buffer, index, 4);
			index += 4;
			Array.Copy( this.LicenseData, 0, buffer, index, this.LicenseData.Length);
			
			return buffer;
		}


		/// <summary>
		/// This function converts an XML string of the format applicable to this
		/// data object type, and loads the data into this object.
		/// </summary>
		public bool FromXML(string pstrData)
		{
			int tempInt;
			bool tempBool;
			StringReader xmlReader = new StringReader(pstrData);
			XmlTextReader reader = new XmlTextReader(xmlReader);
			// With no resolver, the parser never fetches external DTDs or entities named in the
			// input.
			reader.XmlResolver = null;

			// There is no catch around the whole parse. False comes back only for a wrong Data
			// type or Msg id, and other exceptions reach the caller.
			bool ret = reader.Read();

			while(ret)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.CompareTo("Data") == 0)
					{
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
						if(reader.GetAttribute("id").CompareTo("Licenses")==0)
						{
							string strTemp = reader.GetAttribute("Key");
							try
							{
								// A malformed Key leaves the previous Key in place.
								tempInt = Int32.Parse( strTemp );
								this.Key = tempInt;
							}
							catch( FormatException ex ) 
							{
								//Bad XML, ignore
							}

							try
							{
								// A missing attribute counts as true. XmlConvert accepts "true",
								// "false", "1" and "0".
								tempBool = XmlConvert.ToBoolean( reader.GetAttribute("IsReadRequest") ?? "true" );
								this.IsReadRequest = tempBool;
							}
							catch( FormatException ex )
							{
								//If a bad value was specified, default to true
								this.IsReadRequest = true;
							}
							catch( ArgumentNullException ex )
							{
								this.IsReadRequest = true;
							}

							
						}
						else
						{
							reader.Close();
							xmlReader.Close();
							return false;
						}
					}
					else if(reader.Name.CompareTo("LicenseData") == 0)
					{
						try
						{
							// Moves onto the element's text. Invalid base64 leaves the previous
							// LicenseData in place.
							reader.Read();
							this.LicenseData = Convert.FromBase64String( reader.Value );
						}
						catch( FormatException ex ) {} //Bad base64String, just ignore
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
