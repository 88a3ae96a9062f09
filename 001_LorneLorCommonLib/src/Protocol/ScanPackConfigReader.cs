namespace LorneLor.CommonLib.Protocol;

using System;
using System.Xml;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads the scan-pack hardware configuration set from XML; the reader-level parse body is empty,
/// so no field is filled from the input.
/// </summary>
public class ScanPackConfigReader : BaseConfig, IBaseXmlReader
  {
    /// <summary>
    /// Opcode identifying this configuration set; the servo set uses 32, so the two must stay
    /// distinct.
    /// </summary>
    public const uint Opcode = 33;

    CultureInfo usCulture = new CultureInfo("en-US", false);
    string m_strDefaultFileName = "ScanPackConfigGeneric.xml";
    string m_strType = "L2HardwareConfig";
    string m_strVersion = "3.0";
	static readonly string m_strDisplayName = "ScanPack Configuration Parameters";

	/// <summary>
	/// Default constructor for this class
	/// </summary>
	public ScanPackConfigReader()
    {
    }

    public override string DefaultFileName => m_strDefaultFileName;

    public override string Type => m_strType;

    public override string Version => m_strVersion;

    /// <summary>
    /// Display name for this config ("ScanPack Configuration Parameters")
    /// </summary>
    public static string DisplayName
    {
      get
      {
        return m_strDisplayName;
      }
    }

    /// <summary>
    /// This is the method that converts the StreamReader source into this configuration object.
    /// </summary>
    /// <param name="poData">StreamReader source object.</param>
    public void FromXML(StreamReader poData)
    {
      XmlTextReader xmlRead;						// XML Reader object

      // The reader is closed after parsing but not on an exception, so a throwing parse leaves the
      // stream open.
      xmlRead = new XmlTextReader(poData);
      FromXML(xmlRead);
      xmlRead.Close();
    }

    /// <summary>
    /// This is the method that converts the String source into this configuration object.
    /// </summary>
    /// <param name="pstrData">String source object.</param>
    public void FromXML(string pstrData)
    {
      StringReader xmlString;						// XML String Reader object
      XmlTextReader xmlRead;						// XML Reader object

      // An empty string returns before any reader is built, leaving the object unchanged; a null
      // string throws here instead.
      if (pstrData.Length == 0)					// String to convert has no content
        return;

      xmlString = new StringReader(pstrData);
      xmlRead = new XmlTextReader(xmlString);
      FromXML(xmlRead);
      xmlRead.Close();
      xmlString.Close();
    }

    internal void FromXML(XmlTextReader pxmlRead)
    {
    }
  }
