/*
 * Builds the StopLogging message. ToBytes emits only its 4-byte ID, and FromXML checks that an XML
 * string is a ServiceData message whose Msg id is StopLogging, reporting any exception through
 * strErrorMsg.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
namespace LorneLor.CommonLib.Protocol
{
	public class StopLogging : StopLoggingReader
	{
		public StopLogging() :base()
		{
			
		}
        public byte[] ToBytes()
        {
            // The packet is just the ID 1141 as a 4-byte integer in machine byte order.
            byte[] packet = new byte[(4)];
            int index_0 = 0;

            Array.Copy(System.BitConverter.GetBytes(StopLoggingReader.ID), 0, packet, index_0, 4);
            index_0 += 4;

            return packet;
        }

		// NOTE :: Should only be called on the ACTUAL class, not an inherited class.
		public bool FromXML(string pstrData, out string strErrorMsg)
		{

		   strErrorMsg = ""; 

			StringReader poStringReader = new StringReader(pstrData);
			XmlTextReader poReader = new XmlTextReader(poStringReader);
			// With a null resolver, the reader does not fetch external resources that the document
			// refers to.
			poReader.XmlResolver = null;


			try
			{

				bool isValidId = false;
				bool retVal = poReader.Read();
				while(retVal) 
				{

					if( poReader.NodeType == XmlNodeType.Element )
					{
						if (poReader.Name.CompareTo("Data") == 0)	// Outter Xml layer
						{
							if (poReader.GetAttribute("type").CompareTo("ServiceData") != 0) // Verify type is correct. 
							{
								poReader.Close();
								poStringReader.Close();
								return false;
							}

							// Reading and continuing here skips the read at the loop's end, so the
							// node after Data is not passed over.
							retVal = poReader.Read();
							continue;
						}

						if (poReader.Name.CompareTo("Msg") == 0)	// Inner message ID.
						{
							if (poReader.GetAttribute("id").CompareTo("StopLogging") == 0) // Verify correct class
								isValidId = true;
							else
							{
								poReader.Close();
								poStringReader.Close();
								return false;
							}
						}

						// Scanning stops right after a matching Msg; a document with neither
						// element reaches its end and still returns true.
						if (isValidId == true)	// Proper data should follow.
							break;
					}

					retVal = poReader.Read();
				}

				poReader.Close();
				poStringReader.Close();

				
			}
			catch(Exception e)
			{
                // A missing type or id attribute gives null, whose CompareTo throws and lands
                // here, as does malformed XML.
                strErrorMsg = "Session.sendPriority.StopLogging Data convert error - Exception:  " + e.Message;
				poReader.Close();
				poStringReader.Close();
				return false;
			}
		

			return true;
		}
	}
}
