using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// Contains the Update Correction Information, which specifies
	/// which transformation types and tables to apply the Y-Axis
	/// correction factor to.
	/// </summary>
	[XmlRoot("UpdateCorrInfo")]
	public class AtUpdateCorrInfo : IBaseXmlReader
	{
		/// <summary>
		/// Defines the valid transform types a Y-Axis correction factor
		/// can be applied to.
		/// </summary>
		public enum TransformType
		{
			/// <summary>Rotation     = 0x01 - Rotation correction		  </summary>
			Rotation	   = 0x1,

			/// <summary>Offset       = 0x02 - Offset correction		  </summary>
			Offset		   = 0x2,

			/// <summary>Gain         = 0x04 - Gain correction	 	  </summary>
			Gain		   = 0x4,
		};

		/// <summary>
		/// Transform types the Y-Axis correction factor is applied to.
		/// </summary>
		private TransformType m_eApplyTransforms	= TransformType.Rotation | TransformType.Offset | TransformType.Gain;

		/// <summary>
		/// Defines the valid tables a Y-Axis correction factor
		/// can be applied to.
		/// </summary>
		public enum TableType
		{
			/// <summary>Correction1	= 0x01 - Correction table 1	   </summary>
			Correction1	  = 0x01,

			/// <summary>Correction2	= 0x02 - Correction table 2	   </summary>
			Correction2	  = 0x02,

			/// <summary>Correction3	= 0x04 - Correction table 3	   </summary>
			Correction3	  = 0x04,

			/// <summary>Correction4	= 0x08 - Correction table 4	   </summary>
			Correction4	  = 0x08,
		};

		/// <summary>
		/// Tables the Y-Axis correction factor is applied to.
		/// </summary>
		private TableType m_eApplyTable		= TableType.Correction1 | TableType.Correction2 | TableType.Correction3 | TableType.Correction4;

		/// <summary>
		/// Converts a table name to its enumerated table type.
		/// </summary>
		/// <param name="pstrValue">Name of table.</param>
		/// <returns>Enumerated type matching table name.</returns>
		protected TableType ConvertTableType(string pstrValue)
		{
			// Matching is exact and case-sensitive, and each name maps to a single table flag, so
			// XML can never select more than one table.
			switch (pstrValue) {
				case "Correction1":
					return TableType.Correction1;
				case "Correction2":
					return TableType.Correction2;
				case "Correction3":
					return TableType.Correction3;
				case "Correction4":
					return TableType.Correction4;
			}
			// An unrecognised name falls back to Correction1 rather than failing.
			return TableType.Correction1;
		}

		/// <summary>
		/// Defines the valid transform types a Y-Axis correction factor
		/// can be applied to.
		/// </summary>
		public TransformType ApplyTransforms
		{
			get
			{
				return m_eApplyTransforms;
			} /* get */
			set
			{
				m_eApplyTransforms = value;
			} /* set */
		}

		/// <summary>
		/// Defines the valid tables a Y-Axis correction factor
		/// can be applied to.
		/// </summary>
		public TableType ApplyTable
		{
			get
			{
				return m_eApplyTable;
			} /* get */
			set
			{
				m_eApplyTable = value;
			} /* set */
		}

		/// <summary>
		/// IBaseXmlReader interface property to obtain data type name.
		/// </summary>
		public String Type
		{
			get
			{
				// Returns null, unlike the BaseConfig types, which supply a type name.
				return null;
			} /* get */
		}

		/// <summary>
		/// Reads the object's data from a XML string.
		/// </summary>
		/// <param name="pstrData">A XML string containing valid AtUpdateCorrInfo XML text.</param>
		public void FromXML(string pstrData)
		{
			// An empty string leaves the defaults, all transforms and all tables, unchanged.
			if (pstrData.Length == 0)
				return;

			StringReader oStrRead = new StringReader(pstrData);
			XmlTextReader oRead   = new XmlTextReader(oStrRead);
			// DTDs are refused and no resolver is set, so XML input cannot pull in external
			// entities.
			oRead.DtdProcessing   = DtdProcessing.Prohibit;
			oRead.XmlResolver     = null;
			FromXML(oRead);
			oRead.Close();
			oStrRead.Close();
		}

		/// <summary>
		/// IBaseXmlReader interface method to read the object's data from a stream.
		/// </summary>
		/// <param name="poData">StreamReader holding AtUpdateCorrInfo XML text.</param>
		void IBaseXmlReader.FromXML(StreamReader poData)
		{
			XmlTextReader oRead = new XmlTextReader(poData);
			oRead.DtdProcessing = DtdProcessing.Prohibit;
			oRead.XmlResolver   = null;
			FromXML(oRead);
			oRead.Close();
		}

		/// <summary>
		/// Reads the object's data from a XML reader.
		/// </summary>
		/// <param name="pxmlRead">A XML Textual reader holding AtUpdateCorrInfo XML text.</param>
		public void FromXML(XmlTextReader pxmlRead)
		{
			// Scans the whole document, not just the root element; a matching element name at any
			// depth overwrites the value.
			while(true) {
				if (pxmlRead.NodeType == XmlNodeType.Element) {
					switch (pxmlRead.Name) {
						case "ApplyTransforms":
							// Moves onto the element's content; if that content is not a text
							// node, the earlier value is kept.
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
								ApplyTransforms  = (TransformType)Convert.ToInt32(pxmlRead.Value);
							break;
						case "ApplyTable":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
								ApplyTable = ConvertTableType( pxmlRead.Value );
							break;
						default:
							// Each branch advances the reader at least once, so the loop always
							// progresses and ends when Read returns false.
							pxmlRead.Read();
							break;
					} /* switch */
				} else {
					if (pxmlRead.Read() == false)
						break;
				}
			}
		}
	}
}
