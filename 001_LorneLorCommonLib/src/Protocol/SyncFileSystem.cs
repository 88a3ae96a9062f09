/*
 * Builds the SyncFileSystem message. ToBytes emits only the 4-byte ID 1139, and FromXML returns
 * true when the XML is a ServiceData message whose Msg id is SyncFileSystem, or false on a
 * different type or id.
 */
using System;
namespace LorneLor.CommonLib.Protocol
{
	public class SyncFileSystem : SyncFileSystemReader
	{
		public SyncFileSystem() 
			: base()
		{
			
		}

		// Takes Class and creates bytes array from contents of packet.
		public byte[]	ToBytes()
		{
			byte[]	packet = new byte[(4)];
			int	index_0 = 0;

			Array.Copy(System.BitConverter.GetBytes(SyncFileSystemReader.ID), 0, packet, index_0, 4);
			index_0 += 4;

			return packet;
		}

		public bool FromXML(string pstrData)
		{

			System.IO.StringReader poStringReader = new System.IO.StringReader(pstrData);
			System.Xml.XmlTextReader poReader = new System.Xml.XmlTextReader(poStringReader);
			poReader.XmlResolver = null;

			bool isValidId = false;
			// There is no try block here, so malformed XML or a missing type or id attribute
			// throws to the caller and leaves both readers open.
			bool retVal = poReader.Read();
			while(retVal) 
			{

				if( poReader.NodeType == System.Xml.XmlNodeType.Element )
				{
					if (poReader.Name.CompareTo("Data") == 0)	// Outter Xml layer
					{
						if (poReader.GetAttribute("type").CompareTo("ServiceData") != 0) // Verify type is correct. 
						{
							poReader.Close();
							poStringReader.Close();
							return false;
						}

						// Continuing after this read avoids the second read at the loop's end,
						// which would skip the next node.
						retVal = poReader.Read();
						continue;
					}

					if (poReader.Name.CompareTo("Msg") == 0)	// Inner message ID.
					{
						if (poReader.GetAttribute("id").CompareTo("SyncFileSystem") == 0) // Verify correct class
							isValidId = true;
						else
						{
							poReader.Close();
							poStringReader.Close();
							return false;
						}
					}

					if (isValidId == true)	// Proper data should follow.
						break;
				}

				retVal = poReader.Read();
			}

			poReader.Close();
			poStringReader.Close();

			// This is also reached when the document has no Data or Msg element at all.
			return true;
		}
	}
}
