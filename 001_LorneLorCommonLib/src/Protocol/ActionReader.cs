using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// Initial work on the ActionReader Class.
	/// </summary>
	public class ActionReader : BaseConfig, IBaseXmlReader
	{
		#region Constants
		/// <summary>
		/// Operation code.
		/// </summary>
		public const UInt32 Opcode = 0x0003;
		#endregion

		/// <summary>
		/// Action content.
		/// </summary>
		public byte[] ActionContent;

		private string	m_strDefaultFileName = "";
		/// <summary>
		/// Read-only through the Type and Version overrides. ActionData writes both into its XML
		/// header, so changing them changes every header it emits.
		/// </summary>
		private string	m_strType = "ActionData";
		private string	m_strVersion = "1.0";

		/// <summary>
		/// Constructor for ActionReader.
		/// </summary>
		public ActionReader()
		{
		}

		/// <summary>
		/// Constructor for ActionReader.
		/// </summary>
		/// <param name="pbPacketStream">Packet data (not used).</param>
		public ActionReader(byte[] pbPacketStream)
		{
		}

		#region IBaseXmlReader Members

		/// <summary>
		/// Create object from properly formated input stream.
		/// </summary>
		/// <param name="poData">Open streamreader that contains xml data.</param>
		public void FromXML(StreamReader poData)
		{
		}

		/// <summary>
		/// Create object from properly formated input string.
		/// </summary>
		/// <param name="pstrData">Contains xml data.</param>
		public void FromXML(string pstrData)
		{
		}


		/// <summary>
		/// Default filename to be used for saving class.
		/// </summary>
		public override string DefaultFileName
		{
			// There is no setter, so the name is fixed for every instance.
			get{return m_strDefaultFileName;}
		}

		#endregion

		#region Schema
		/// <summary>
		/// Type associated with structure ( xml:schema use only ).
		/// </summary>
		public override string Type
		{
			get{return m_strType;}
		}

		/// <summary>
		/// Version of this structure ( xml:schema use only).
		/// </summary>
		public override string Version
		{
			get{return m_strVersion;}
		}
		#endregion
	}
}
