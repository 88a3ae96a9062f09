namespace LorneLor.CommonLib.Protocol;

using System;
using System.Xml;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads the servo parameter configuration set from XML; the reader-level parse body is empty, so
/// no field is filled from the input.
/// </summary>
public class ServoConfigReader : BaseConfig, IBaseXmlReader
  {
    /// <summary>
    /// Opcode identifying this configuration set; the scan-pack set uses 33.
    /// </summary>
    public const uint Opcode = 32;

    CultureInfo usCulture = new CultureInfo("en-US", false);
    string m_strDefaultFileName = "ServoParams.xml";
    string m_strType = "ServoConfigData";
    string m_strVersion = "2.0";
	static readonly string m_strDisplayName = "Servo Parameters";

	/// <summary>
	/// Default constructor for this class
	/// </summary>
	public ServoConfigReader()
    {
    }

    public override string DefaultFileName => m_strDefaultFileName;

    public override string Type => m_strType;

    public override string Version => m_strVersion;

    /// <summary>
    /// Display name for this config ("Servo Parameters")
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

      // The reader is closed after parsing but not on an exception.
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
