/*
 * Holds the settings for a motion stage controller, its encoder, position synchronization and move
 * logging, and converts them to and from XML. Each setting lives in a private field with a default
 * and is exposed through a read/write property. Reading XML overwrites only the settings whose
 * elements appear, so absent ones keep their current values. The string and StreamReader FromXML
 * overloads wrap their input in an XmlTextReader and pass it to the third overload, which walks
 * every node and assigns properties by element name. Writing goes the other way: ToXMLHeader, the
 * ToXML body and ToXMLFooter are written in that order, and the string-returning overloads
 * delegate to XmlHelper.
 */
using System;
using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// Container for SyncMaster configuration data.
	/// </summary>
	public class SyncMasterConfigData : BaseConfig, IBaseXmlReader, IBaseXmlWriter
	{
		#region Constants
		public const uint Opcode = 11;

		/// <summary>
		/// Shared by all instances and exposed only through the static DisplayName property.
		/// </summary>
		private static readonly string m_strDisplayName = "SyncMaster Config Information";

		#endregion Constants

		#region Variables
		/// <summary>
		/// These three back the overridden DefaultFileName, Version and Type properties, which have
		/// no setters; ToXMLHeader writes the type and version into the header.
		/// </summary>
		private string m_strDefaultFileName 	    = "SyncMasterConfig.xml";
		private string m_strVersion					= "1.0";
		private string m_strType					= "SyncMasterConfig";
	
		/// <summary>
		/// Each field below holds the value a setting has before any XML is read, or after reading
		/// XML that lacks the matching element.
		/// </summary>
		private bool	m_sMEnabled					= true;
		private string 	m_vendorName 				= "ACS";
		private string 	m_ModelName					= "A-802";
		/// <summary>
		/// Empty by default; this is the device version carried in the Version element, separate
		/// from the format version in m_strVersion.
		/// </summary>
		private string 	m_Version					= "";
		private string	m_Protocol					= "TCP";
		private string	m_IPAddress					= "192.168.100.100";
		private int		m_Port						= 701;
		private float	m_XYAxis					= 180;
		private float   m_XTravel					= 400;
		private float	m_YTravel					= 500;
		private float	m_XTracking					= 160;
		private float	m_YTracking					= 160;
		private float   m_XGalvo					= 200;
		private float	m_YGalvo					= 250;

		private string	m_EncoderType				= "INCREMENTAL";
		private string	m_EncoderInterface			= "QUADRATURE";
		private float	m_XResol					= 0.0005f;
		private float   m_YResol					= 0.0005f;
		private bool	m_XCount					= true;
		private bool	m_YCount					= true;
		/// <summary>
		/// Calibration tables are kept as raw comma-separated text; this class neither splits nor
		/// checks them and writes them back as stored.
		/// </summary>
		private string	m_XCal						= "0.006,4.18,7.156,10.11,12.66,14.03,16.09,18.05,21.30,25.68,30.17";
		private string	m_YCal						= "0.018,0.868,3.21,2.72,1.97,3.60,4,45,4,21,5.51,6.13,7.31";

		private float	m_StagePos                  = 10;
		private bool	m_WaitForStage              = true;
		private float	m_LPF                       = 0.1f;
		private bool	m_Limit                     = true;
		private float	m_VectorSize				= 30;

		private bool	m_Enabled 					= true;
		private string	m_LogFileName 				= "XYStageMove.txt";
		private float	m_RollOverSizeInMB 			= 2;

		#endregion Variables

		public SyncMasterConfigData()
		{
		}

		#region Properties
		public override string DefaultFileName			{ get { return m_strDefaultFileName; } }
		/// <summary>
		/// Returns the fixed format version from m_strVersion, not the device version, which is
		/// VersionNumber.
		/// </summary>
		public override string Version					{ get { return m_strVersion; }}
		public static string DisplayName				{ get { return m_strDisplayName; } }
		public override string Type						{ get { return m_strType; } }
		public bool SyncMasterEnabled    				{ get {return m_sMEnabled;} set{m_sMEnabled = value;} }
		public string VendorName						{ get {return m_vendorName;} set{m_vendorName = value;} }
		public string ModelName    						{ get {return m_ModelName;} set{m_ModelName = value;} }
		public string VersionNumber    					{ get {return m_Version;} set{m_Version = value;} }
		public string ProtocolName						{ get {return m_Protocol;} set{m_Protocol = value;} }
		public string IPAddress							{ get {return m_IPAddress;} set{m_IPAddress = value;} }
		public int Port									{ get {return m_Port;} set{m_Port = value;} }
		public float XYAxisOrientationToGalvoAxis		{ get {return m_XYAxis;} set{m_XYAxis = value;} }
		public float XTravelRange						{ get {return m_XTravel;} set{m_XTravel = value;} }
		public float YTravelRange						{ get {return m_YTravel;} set{m_YTravel = value;} }
		public float XTrackingDelay						{ get {return m_XTracking;} set{m_XTracking = value;} }
		public float YTrackingDelay						{ get {return m_YTracking;} set{m_YTracking = value;} }
		public float XGalvoOriginOffset					{ get {return m_XGalvo;} set{m_XGalvo = value;} }
		public float YGalvoOriginOffset					{ get { return m_YGalvo; } set { m_YGalvo = value; } }

		public string EncoderType 						{ get { return m_EncoderType; } set { m_EncoderType = value; } }
		public string EncoderInterface 					{ get { return m_EncoderInterface; } set { m_EncoderInterface = value; } }
		public float XResolutionInMmPerCount			{ get {return m_XResol;} set{m_XResol = value;} }
		public float YResolutionInMmPerCount			{ get {return m_YResol;} set{m_YResol = value;} }
		public bool XCountDirectionSameAsMotion			{ get {return m_XCount;} set{m_XCount = value;} }
		public bool YCountDirectionSameAsMotion			{ get {return m_YCount;} set{m_YCount = value;} }
		public string XCalibrationInMicrons				{ get {return m_XCal;} set{m_XCal = value;} }
		public string YCalibrationInMicrons				{ get {return m_YCal;} set{m_YCal = value;} }

		public float StagePosUpdateIntervalInMs			{ get { return m_StagePos; } set { m_StagePos = value; } }
		public bool WaitForStage			        	{ get { return m_WaitForStage; } set { m_WaitForStage = value; } }
		public float LPFCoeff			        		{ get { return m_LPF; } set { m_LPF = value; } }
		public bool LimitVectorSize			        	{ get { return m_Limit; } set { m_Limit = value; } }
		public float VectorSizeLimitInMm				{ get {return m_VectorSize;} set{m_VectorSize = value;} }

		public bool LoggingEnabled 						{ get { return m_Enabled; } set { m_Enabled = value; } }
		public string LogFileName 						{ get { return m_LogFileName; } set { m_LogFileName = value; } }
		public float RollOverSizeInMB 					{ get { return m_RollOverSizeInMB; } set { m_RollOverSizeInMB = value; } }

		#endregion Properties

		#region Methods
		/// <summary>
		/// Returns without touching any setting when the text is empty; otherwise it reads the text
		/// through a StringReader and closes both readers once parsing returns.
		/// </summary>
		public void FromXML(string pstrData)
		{
			if (pstrData.Length == 0)
				return;

			StringReader oReader = new StringReader(pstrData);

			XmlTextReader xmlRead = new XmlTextReader(oReader);
			// Clearing the resolver stops the reader from fetching external DTDs or entities named
			// by the document.
			xmlRead.XmlResolver = null;

			FromXML(xmlRead);

			xmlRead.Close();
			oReader.Close();
		}

		/// <summary>
		/// Has no empty-input check of its own: with an empty stream the node type stays None, the
		/// bottom Read returns false and the loop ends with nothing changed.
		/// </summary>
		public void FromXML(StreamReader poData)
		{
			XmlTextReader xmlRead = new XmlTextReader(poData);
			xmlRead.XmlResolver = null;

			FromXML(xmlRead);

			xmlRead.Close();
		}
	
		/// <summary>
		/// Walks the reader in one loop. Before the first Read the node type is None, so the Read
		/// at the bottom of the loop moves to the first node. Elements are matched by name only,
		/// whatever group encloses them, so an element such as Type or Version sets the same
		/// property wherever it appears.
		/// </summary>
		public void FromXML(XmlTextReader pxmlRead)
		{
			while (true)
			{
				// Only element nodes are handled; text, whitespace, end tags and declarations fall
				// through to the outer default and are passed over by the bottom Read.
				switch (pxmlRead.NodeType)
				{
					// Element tags include:  <element attributename=value>data</element>
					case XmlNodeType.Element:
						switch (pxmlRead.Name)
						{
							// The names in this block assign nothing. Read steps into the
							// element's content, and continue restarts the loop on that new node
							// without the bottom Read, so no child element is skipped.
							case "SyncMasterEnabled":
								pxmlRead.Read();
								continue;
							case "StageControllerConfig":
								pxmlRead.Read();
								continue;
							case "StageParameters":
								pxmlRead.Read();
								continue;
							case "Encoder":
								pxmlRead.Read();
								continue;
							case "Synchronization":
								pxmlRead.Read();
								continue;
							case "Logging":
								pxmlRead.Read();
								continue;

							// StageControllerConfig
							case "Vendor":
								// Value elements follow one pattern. Read moves to the text node
								// inside the element, and its Value is assigned. Continue then
								// restarts the loop on that text node, the outer default passes
								// over it, and the bottom Read moves on to the end tag. For
								// <Vendor>ACS</Vendor> this sets VendorName to ACS.
								pxmlRead.Read();
								VendorName = Convert.ToString(pxmlRead.Value);
								continue;
							case "Model":
								pxmlRead.Read();
								ModelName = Convert.ToString(pxmlRead.Value);
								continue;
							case "Version":
								// IsEmptyElement must be taken before Read. For a self-closing
								// Version element, Read lands on whatever node follows, and that
								// node's Value would otherwise be taken as the version.
								bool lbEmptyVersion = pxmlRead.IsEmptyElement;
								pxmlRead.Read();
								VersionNumber = lbEmptyVersion ? "" : Convert.ToString(pxmlRead.Value);
								continue;
							case "Protocol":
								pxmlRead.Read();
								ProtocolName = Convert.ToString(pxmlRead.Value);
								continue;
							case "IPAddress":
								pxmlRead.Read();
								IPAddress = Convert.ToString(pxmlRead.Value);
								continue;
							case "Port":
								// This is parsed as a 32-bit value, matching the int Port.
								pxmlRead.Read();
								// Text that is not an integer throws FormatException and text
								// beyond the int range throws OverflowException. Either leaves
								// FromXML, and any settings assigned earlier in the document keep
								// their new values.
								Port = Convert.ToInt32(pxmlRead.Value);
								continue;
							case "XYAxisOrientationToGalvoAxis":
								pxmlRead.Read();
								// Convert.ToSingle parses with the current culture, the same
								// culture that float.ToString uses in ToXML, so the round trip
								// holds when both run under one culture.
								XYAxisOrientationToGalvoAxis = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "XTravelRangeInMm":
								pxmlRead.Read();
								XTravelRange = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "YTravelRangeInMm":
								pxmlRead.Read();
								YTravelRange = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "XTrackingDelayInMs":
								pxmlRead.Read();
								XTrackingDelay= Convert.ToSingle(pxmlRead.Value);
								continue;
							case "YTrackingDelayInMs":
								pxmlRead.Read();
								YTrackingDelay= Convert.ToSingle(pxmlRead.Value);
								continue;
							case "XGalvoOriginOffsetInMm":
								pxmlRead.Read();
								XGalvoOriginOffset = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "YGalvoOriginOffsetInMm":
								pxmlRead.Read();
								YGalvoOriginOffset = Convert.ToSingle(pxmlRead.Value);
								continue;

							//Encoder
							case "Type":
								pxmlRead.Read();
								EncoderType = Convert.ToString(pxmlRead.Value);
								continue;
							case "Interface":
								pxmlRead.Read();
								EncoderInterface = Convert.ToString(pxmlRead.Value);
								continue;
							case "XResolutionInMmPerCount":
								pxmlRead.Read();
								// Under a culture whose decimal separator is a comma, 0.0005 is
								// written as 0,0005 and read back the same way. A file written
								// under one culture may fail with FormatException, or parse
								// differently, under another.
								XResolutionInMmPerCount = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "YResolutionInMmPerCount":
								pxmlRead.Read();
								YResolutionInMmPerCount = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "XCountDirectionSameAsMotion":
								pxmlRead.Read();
								// Convert.ToBoolean accepts True or False in any letter case,
								// which covers the text bool.ToString writes; any other text
								// throws FormatException.
								XCountDirectionSameAsMotion = Convert.ToBoolean(pxmlRead.Value);
								continue;
							case "YCountDirectionSameAsMotion":
								pxmlRead.Read();
								YCountDirectionSameAsMotion = Convert.ToBoolean(pxmlRead.Value);
								continue;
							case "XCalibrationInMicrons":
								pxmlRead.Read();
								XCalibrationInMicrons = Convert.ToString(pxmlRead.Value);
								continue;
							case "YCalibrationInMicrons":
								pxmlRead.Read();
								YCalibrationInMicrons = Convert.ToString(pxmlRead.Value);
								continue;

							// Synchronization
							case "StagePosUpdateIntervalInMs":
								pxmlRead.Read();
								StagePosUpdateIntervalInMs = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "WaitForStage":
								pxmlRead.Read();
								WaitForStage = Convert.ToBoolean(pxmlRead.Value);
								continue;
							case "LPFCoeff":
								pxmlRead.Read();
								LPFCoeff = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "LimitVectorSize":
								pxmlRead.Read();
								LimitVectorSize = Convert.ToBoolean(pxmlRead.Value);
								continue;
							case "VectorSizeLimitInMm":
								pxmlRead.Read();
								VectorSizeLimitInMm = Convert.ToSingle(pxmlRead.Value);
								continue;

							//Logging
							case "Enabled":
								pxmlRead.Read();
								// This element name sets LoggingEnabled, not SyncMasterEnabled.
								LoggingEnabled = Convert.ToBoolean(pxmlRead.Value);
								continue;
							case "RollOverSizeInMB":
								pxmlRead.Read();
								RollOverSizeInMB = Convert.ToSingle(pxmlRead.Value);
								continue;
							case "LogFileName":
								pxmlRead.Read();
								LogFileName = Convert.ToString(pxmlRead.Value);
								continue;
							default:
								// Unknown elements are stepped into rather than skipped, so
								// recognized names nested inside them are still read.
								pxmlRead.Read();
								continue;
						}
					default:
						break; // Nothing
				}

				// Read returns false at the end of input, and that is the only way out of the
				// loop.
				if (!pxmlRead.Read())
					break;
			}
		}

		public string ToXML()
		{
			// Uses an indent of zero; the uint overload passes the caller's indent to the same
			// helper.
			return XmlHelper.ToXML(this, 0, false);
		}

		public string ToXML(uint puiTabIndent)
		{
			return XmlHelper.ToXML(this, puiTabIndent, false);
		}

		public string ToXMLHeader()
		{
			return XmlHelper.ToXMLHeader(this);
		}

		public string ToXMLFooter()
		{
			return XmlHelper.ToXMLFooter(this);
		}

		/// <summary>
		/// Writes only the body, with no header or footer; the caller pairs it with ToXMLHeader and
		/// ToXMLFooter. Five groups follow in order: StageControllerConfig, StageParameters,
		/// Encoder, Synchronization and Logging, each holding values that FromXML reads back by
		/// name. Each child is preceded by a line break, the indent from XmlHelper.Indent and two
		/// tabs, and each group's end tag by a line break, the indent and one tab. FromXML skips
		/// this whitespace.
		/// </summary>
		public void ToXML(XmlTextWriter poWrite,uint puiTabIndent)
		{
			string lstrIndent = XmlHelper.Indent(puiTabIndent);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteStartElement(null,"StageControllerConfig",null);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("Vendor",this.VendorName);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("Model",this.ModelName);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			// An empty VersionNumber comes out as a self-closing Version element, which is the
			// case the IsEmptyElement check in FromXML handles.
			poWrite.WriteElementString("Version",this.VersionNumber);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("Protocol",this.ProtocolName);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("IPAddress",this.IPAddress);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			// The int is written in full, and FromXML reads it back through Convert.ToInt32.
			poWrite.WriteElementString("Port",this.Port.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("XYAxisOrientationToGalvoAxis",this.XYAxisOrientationToGalvoAxis.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteEndElement();

			poWrite.WriteWhitespace("\r\n" + lstrIndent);
			poWrite.WriteStartElement(null,"StageParameters",null);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("XTravelRangeInMm",this.XTravelRange.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("YTravelRangeInMm",this.YTravelRange.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("XTrackingDelayInMs",this.XTrackingDelay.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("YTrackingDelayInMs",this.YTrackingDelay.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("XGalvoOriginOffsetInMm",this.XGalvoOriginOffset.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("YGalvoOriginOffsetInMm",this.YGalvoOriginOffset.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteEndElement();

			poWrite.WriteWhitespace("\r\n" + lstrIndent);
			poWrite.WriteStartElement(null,"Encoder",null);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("Type",this.EncoderType);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("Interface",this.EncoderInterface);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("XResolutionInMmPerCount",this.XResolutionInMmPerCount.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("YResolutionInMmPerCount",this.YResolutionInMmPerCount.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("XCountDirectionSameAsMotion",this.XCountDirectionSameAsMotion.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("YCountDirectionSameAsMotion",this.YCountDirectionSameAsMotion.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			// ToString on a string returns the same text, so the calibration list is written
			// exactly as stored.
			poWrite.WriteElementString("XCalibrationInMicrons",this.XCalibrationInMicrons.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("YCalibrationInMicrons",this.YCalibrationInMicrons.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteEndElement();

			poWrite.WriteWhitespace("\r\n" + lstrIndent);
			poWrite.WriteStartElement(null,"Synchronization",null);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("StagePosUpdateIntervalInMs",this.StagePosUpdateIntervalInMs.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("WaitForStage",this.WaitForStage.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("LPFCoeff",this.LPFCoeff.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("LimitVectorSize",this.LimitVectorSize.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("VectorSizeLimitInMm",this.VectorSizeLimitInMm.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteEndElement();

			poWrite.WriteWhitespace("\r\n" + lstrIndent);
			poWrite.WriteStartElement(null,"Logging",null);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("Enabled",this.LoggingEnabled.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("LogFileName",this.LogFileName);

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteWhitespace("\t");
			poWrite.WriteElementString("RollOverSizeInMB",this.RollOverSizeInMB.ToString());

			poWrite.WriteWhitespace("\r\n" + lstrIndent + "\t");
			poWrite.WriteEndElement();

			// Ends the body on a new line at the caller's indent, before the footer is written.
			poWrite.WriteWhitespace("\r\n" + lstrIndent);
		}

		public void ToXMLHeader(XmlTextWriter poWrite)
		{
			// Passes the fixed values of m_strType and m_strVersion, the format version and not
			// VersionNumber, so every header this class writes carries the same type and version.
			XmlHelper.ToXMLHeader(poWrite,this.Type,this.Version);
		}

		public void ToXMLFooter(XmlTextWriter poWrite)
		{
			// Closes what the header opened, once the body has been written between them.
			XmlHelper.ToXMLFooter(poWrite);
		}
		#endregion Methods
	}
}
