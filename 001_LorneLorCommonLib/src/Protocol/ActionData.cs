using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// Initial work on the ActionData Class.
	/// </summary>
	public class ActionData : ActionReader, IBaseXmlWriter, IByteData
	{
		/// <summary>
		/// Constructor for ActionData.
		/// </summary>
		public ActionData()
		{
		}

		/// <summary>
		/// Constructor for ActionData.
		/// </summary>
		/// <param name="pbPacketStream">Packet data (not used).</param>
		public ActionData(byte[] pbPacketStream)
		{
		}

		#region IByteData Members
		/// <summary>
		/// Function To convert required serialized field to a stream of bytes.
		/// </summary>
		/// <returns>Serialized Data stream for this class...</returns>
		public byte[] ToBytes()
		{
			// Empty content gives null, not a zero-length array.
			if (ActionContent == null || ActionContent.Length == 0)
				return null;
			
			// The result is a new array of the same length, so changes to it do not reach
			// ActionContent.
			byte[] temp = new byte[ ActionContent.Length ];
			int lenOffset = 0;
			Array.Copy( ActionContent, 0, temp, lenOffset, ActionContent.Length );
			lenOffset += ActionContent.Length;
			return temp;
		}

		#endregion

		#region IBaseXmlWriter Members

		/// <summary>
		/// Create a XML string from the ActionData class.
		/// </summary>
		/// <returns>Returns a XML string.</returns>
		public string ToXML()
		{
			// Same as ToXML(0) with no indent.
			return XmlHelper.ToXML(this, 0,false);
		}

		/// <summary>
		/// Create a XML string from the ActionData class.
		/// </summary>
		/// <param name="puiTabIndent">Number of tabs to indent before string</param>
		/// <returns>Returns a XML string.</returns>
		public string ToXML(UInt32 puiTabIndent)
		{
			return XmlHelper.ToXML(this, puiTabIndent,false);
		}

		/// <summary>
		/// Create a XML Header string from the ActionData class.
		/// </summary>
		/// <returns>Returns a XML string.</returns>
		public string ToXMLHeader()
		{
			// Header and footer should be written as a pair around any element content.
			return XmlHelper.ToXMLHeader(this);
		}

		/// <summary>
		/// Create a XML Footer string from the ActionData class.
		/// </summary>
		/// <returns>Returns a XML string.</returns>
		public string ToXMLFooter()
		{
			return XmlHelper.ToXMLFooter(this);
		}
		/// <summary>
		/// Write the ActionData class elements to a XML writer.
		/// </summary>
		/// <param name="poWrite">XML writer to add elements</param>
		/// <param name="puiTabIndent">Number of tabs to indent before string</param>
		public void ToXML(XmlTextWriter poWrite, UInt32 puiTabIndent)
		{

		}

		/// <summary>
		/// Write the XML Header of the ActionData class.
		/// </summary>
		/// <param name="poWrite">XML writer to add elements</param>
		public void ToXMLHeader(XmlTextWriter poWrite)
		{
			// The header uses the fixed Type and Version from ActionReader, which are "ActionData"
			// and "1.0".
			XmlHelper.ToXMLHeader(poWrite,Type,Version);
		}

		/// <summary>
		/// Write the XML Footer of the ActionData class.
		/// </summary>
		/// <param name="poWrite">XML writer to add elements</param>
		public void ToXMLFooter(XmlTextWriter poWrite)
		{
			// Writes only the closing part and does not flush or close poWrite.
			XmlHelper.ToXMLFooter(poWrite);
		}



		#endregion
	}
}
