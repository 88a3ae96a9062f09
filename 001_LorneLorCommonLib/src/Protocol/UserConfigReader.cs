/*
 * Holds user settings and fills them from XML. The settings are X, Y and Z offsets, X and Y gains,
 * a rotation and six free-text variables. FromXML walks every node of the reader, assigns values
 * from known element names, and records whether any offset was written with a decimal part.
 * Numbers are parsed with en-US rules after commas become periods, so "1.5" and "1,5" both read as
 * 1.5. Equality and hashing compare the gains, X and Y offsets and rotation, and the + operator
 * combines them.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Globalization;
using LorneLor.CommonLib.Extension;
using LorneLor.CommonLib.General;

namespace LorneLor.CommonLib.Protocol
{
	public class UserConfigReader:BaseConfig, IBaseXmlReader
	{
		public const uint	Opcode = 15;
		
		private static readonly string m_strDisplayName	= "User Configuration";
		private bool		m_bOffsetsAreFloats				= false;	// True when an offset was read with a decimal point
		private double		m_dXOffset						= 0;
		private double		m_dYOffset						= 0;
		private double		m_dZOffset						= 0;
		private float		m_fRotation = 0;
		/// <summary>
		/// A fixed en-US culture, so parsing does not depend on the machine's regional settings.
		/// </summary>
		CultureInfo usCulture = new CultureInfo("en-US", false);
		private string m_strDefaultFileName = "UserConfig.xml";
		
		private string		m_strType						= "UserConfigData";
		private string		m_strVersion					= "3.0";
		
		private float		m_fXGain = 1;
		private float		m_fYGain = 1;
		/// <summary>
		/// The user strings are held as ASCII bytes so UserConfigData can copy them into fixed
		/// 256-byte slots; each starts empty.
		/// </summary>
		protected byte[] m_byteUserVar1 = new ASCIIEncoding().GetBytes("");
		protected byte[] m_byteUserVar2 = new ASCIIEncoding().GetBytes("");
		protected byte[] m_byteUserVar3 = new ASCIIEncoding().GetBytes("");
		protected byte[] m_byteUserVar4 = new ASCIIEncoding().GetBytes("");
		protected byte[] m_byteUserVar5 = new ASCIIEncoding().GetBytes("");
		protected byte[] m_byteUserVar6 = new ASCIIEncoding().GetBytes("");
		
		
		public UserConfigReader()
			: base()
		{
		}
		
		public override string DefaultFileName
		{
			get { return (m_strDefaultFileName); }
		}
		
		public override string Type
		{
			get { return (m_strType); }
		}

		public override string Version
		{
			get { return (m_strVersion); }
		}

		public static string DisplayName
		{
			get { return (m_strDisplayName); }
		}
		
		#region Attribute Properties

		public bool OffsetsAreFloats
		{
			get { return (m_bOffsetsAreFloats); }
			set {
				m_bOffsetsAreFloats = value;
			}
		}

		public double XOffset
		{
			get { return (m_dXOffset); }
			set { 
				m_dXOffset = value; 
			}
		}

		public double YOffset
		{
			get { return (m_dYOffset); }
			set { 
				m_dYOffset = value; 
			}
		}

		public double ZOffset
		{
			get { return (m_dZOffset); }
			set { m_dZOffset = value; }
		}
		
		public float	XGain
		{
			get {return(m_fXGain);}
			set {m_fXGain = value;}
		}
		
		public float	YGain
		{
			get {return(m_fYGain);}
			set {m_fYGain = value;}
		}
		
		public float	Rotation
		{
			get {return(m_fRotation);}
			set {m_fRotation = value;}
		}

		public string UserVar1
		{
			get { return Encoding.ASCII.GetString(m_byteUserVar1, 0, m_byteUserVar1.ValueLength(0, m_byteUserVar1.Length, Encoding.ASCII)); }
			// Setting replaces the array; ASCIIEncoding turns any non-ASCII character into '?'.
			set { m_byteUserVar1 = new ASCIIEncoding().GetBytes(value); }
		}

		public string UserVar2
		{
			get { return Encoding.ASCII.GetString(m_byteUserVar2, 0, m_byteUserVar2.ValueLength(0, m_byteUserVar2.Length, Encoding.ASCII)); }
			set { m_byteUserVar2 = new ASCIIEncoding().GetBytes(value); }
		}

		public string UserVar3
		{
			get { return Encoding.ASCII.GetString(m_byteUserVar3, 0, m_byteUserVar3.ValueLength(0, m_byteUserVar3.Length, Encoding.ASCII)); }
			set { m_byteUserVar3 = new ASCIIEncoding().GetBytes(value); }
		}

		public string UserVar4
		{
			get { return Encoding.ASCII.GetString(m_byteUserVar4, 0, m_byteUserVar4.ValueLength(0, m_byteUserVar4.Length, Encoding.ASCII)); }
			set { m_byteUserVar4 = new ASCIIEncoding().GetBytes(value); }
		}

		public string UserVar5
		{
			get { return Encoding.ASCII.GetString(m_byteUserVar5, 0, m_byteUserVar5.ValueLength(0, m_byteUserVar5.Length, Encoding.ASCII)); }
			set { m_byteUserVar5 = new ASCIIEncoding().GetBytes(value); }
		}

		public string UserVar6
		{
			get { return Encoding.ASCII.GetString(m_byteUserVar6, 0, m_byteUserVar6.ValueLength(0, m_byteUserVar6.Length, Encoding.ASCII)); }
			set { m_byteUserVar6 = new ASCIIEncoding().GetBytes(value); }
		}
		#endregion
		#region Xml (Reader Specific)

		public void FromXML(StreamReader poData)
		{
			XmlTextReader poDOM = new XmlTextReader(poData);
			this.FromXML(poDOM);
			poDOM.Close();
		}

		public void FromXML(String pstrData)
		{
			// An empty string returns at once, leaving every field, including OffsetsAreFloats, as
			// it was.
			if(pstrData.Length == 0) { return; }
			StringReader poStringReader = new StringReader(pstrData);
			XmlTextReader poDOM = new XmlTextReader(poStringReader);
			this.FromXML(poDOM);
			poDOM.Close();
			poStringReader.Close();
		}

		public void FromXML(XmlTextReader pxmlRead)
		{
			// Reset for each parse so the flag reflects only offsets in this document, since the
			// cases below only ever OR it to true.
			OffsetsAreFloats = false;

			// Each pass either handles the current element or advances one node. Value cases leave
			// the reader on their text node, which the else branch then steps past.
			while(true)
			{
				// if current node is an element...
				if (pxmlRead.NodeType == XmlNodeType.Element)
				{
					// while we still have elements. . .
					switch (pxmlRead.Name)
					{
						case "Data":
							string strType = pxmlRead.GetAttribute("type");
							// The type attribute must equal Type, "UserConfigData"; XML written
							// for another object stops the parse with a FormatException.
							if(strType.CompareTo(Type) != 0) { throw (new System.FormatException("Parsing " + strType + " when expecting " + Type)); } 

							pxmlRead.Read();
							break;

						case "XOff":
							// Read moves to the element's content; an empty element yields no Text
							// node, so the field keeps its previous value.
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								// Example: "2,5" becomes "2.5", parses as 2.5 and sets
								// OffsetsAreFloats; "2" parses as 2 and leaves the flag unchanged.
								XOffset = Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
								// if the read integer portion contains a decimal part
								OffsetsAreFloats |= (pxmlRead.Value.Replace(',', '.').IndexOf('.') >= 0);
							}
							break;

						case "YOff":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								YOffset = Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
								OffsetsAreFloats |= (pxmlRead.Value.Replace(',', '.').IndexOf('.') >= 0);
							}
							break;
						case "ZOff":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								ZOffset = Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
								OffsetsAreFloats |= (pxmlRead.Value.Replace(',', '.').IndexOf('.') >= 0);
							}
							break;
						case "XGain":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								// Gains and rotation are parsed the same way but do not affect
								// OffsetsAreFloats.
								XGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'), usCulture);
							}
							break;
						case "YGain":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								YGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'), usCulture);
							}
							break;
						case "Rotation":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								Rotation = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'), usCulture);
							}
							break;
						case "UserVar1":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								UserVar1 = pxmlRead.Value;
							}
							break;
						
						case "UserVar2":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								UserVar2 = pxmlRead.Value;
							}
							break;
						
						case "UserVar3":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								UserVar3 = pxmlRead.Value;
							}
							break;
						
						case "UserVar4":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								UserVar4 = pxmlRead.Value;
							}
							break;
						
						case "UserVar5":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								UserVar5 = pxmlRead.Value;
							}
							break;
						
						case "UserVar6":
							pxmlRead.Read();
							if (pxmlRead.NodeType == XmlNodeType.Text)
							{
								UserVar6 = pxmlRead.Value;
							}
							break;

						default:
							// An unknown element is stepped over; reaching the end of input here
							// returns without writing the log line below.
							if (!pxmlRead.Read()) { return; }
							break;
					}
				}
				else
				{
					if (!pxmlRead.Read()){ break; }			// If we didn't find an element node, read next node 
				}
			}
			Logging.Instance.Log(LogLevel.Configure, "UserConfigReader() - Offsets are floats: " + Convert.ToString(OffsetsAreFloats ? 1 : 0));
		}

		/// <summary>
		/// Only Rotation, XGain, XOffset, YGain and YOffset are compared; ZOffset and the user
		/// strings take no part.
		/// </summary>
		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			UserConfigReader p = (UserConfigReader)obj;
			// Return true if the fields match:
			if (this.Rotation != p.Rotation)
			{
				return false;
			}
			if (this.XGain != p.XGain)
			{
				return false;
			}
			if (this.XOffset != p.XOffset)
			{
				return false;
			}
			if (this.YGain != p.YGain)
			{
				return false;
			}
			if (this.YOffset != p.YOffset)
			{
				return false;
			}
			return true;
		}
		public override int GetHashCode()
		{

			// Mixes the same five fields as Equals with multiplier 37, so objects that Equals
			// treats as equal get the same hash.
			int hashCode = 17;

			hashCode = hashCode * 37 + this.Rotation.GetHashCode();

			hashCode = hashCode * 37 + this.XGain.GetHashCode();

			hashCode = hashCode * 37 + this.XOffset.GetHashCode();

			hashCode = hashCode * 37 + this.YGain.GetHashCode();

			hashCode = hashCode * 37 + this.YOffset.GetHashCode();
			return hashCode;
		}

		/// <summary>
		/// Changes and returns the left operand instead of building a new object.
		/// </summary>
		public static UserConfigReader operator +(UserConfigReader poRet, UserConfigReader poSrc)
		{
			// Since all ofSrc is default, we will mod to no change instead of add
			poRet.XGain += poSrc.XGain - 1;
			// Gains combine as differences from 1: 1.2 and 1.1 give 1.2 + 0.1 = 1.3, and a source
			// gain of 1 leaves the target unchanged.
			poRet.YGain += poSrc.YGain - 1;

			// Offsets and rotation add directly; ZOffset and the user strings are left as they
			// were.
			poRet.XOffset += poSrc.XOffset;
			poRet.YOffset += poSrc.YOffset;

			poRet.Rotation += poSrc.Rotation;

			return(poRet);
		}
		#endregion
	}
}
