/*
 * Holds a controller configuration and fills it from XML whose root Data element must carry a type
 * attribute equal to Type. The string and stream FromXML overloads wrap their input in an
 * XmlTextReader and pass it to the reader overload. That overload walks the nodes forward. For
 * each recognised element name, it reads the following text node and converts it through the
 * matching property setter. Settings whose element is absent keep their field initializer values,
 * so a partial document overrides only what it lists.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using LorneLor.CommonLib.Extension;


namespace LorneLor.CommonLib.Protocol
{
  /// <summary>
  /// Summary description for ControlConfigReader.
  /// </summary>
  public class ControlConfigReader : BaseConfig, IBaseXmlReader
  {

    // Attributes
    private string                  m_strDefaultFileName = "ControlConfig.xml";
    /// <summary>
    /// Value that the type attribute of the Data element must equal; FromXML throws a
    /// FormatException on any other value.
    /// </summary>
    private string                  m_strType = "ControlConfigData";
    private string                  m_strVersion = "3.0";
    private int                     m_iCardType = 8;
    /// <summary>
    /// File-name settings are stored as ASCII bytes, not strings; the initializers are the names
    /// kept when the XML has no element for that file, and the string properties below convert to
    /// and from these arrays.
    /// </summary>
    protected byte[]                m_byteCorrFile1 = (new ASCIIEncoding()).GetBytes("SMCCorr1");
    protected byte[]                m_byteCorrFile2 = (new ASCIIEncoding()).GetBytes("SMCCorr2");
    protected byte[]                m_byteCorrFile3 = (new ASCIIEncoding()).GetBytes("SMCCorr3");
    protected byte[]                m_byteCorrFile4 = (new ASCIIEncoding()).GetBytes("SMCCorr4");
    protected byte[]                m_byteLaserFile = (new ASCIIEncoding()).GetBytes("SMCLaser");
    protected byte[]                m_byteLensFile = (new ASCIIEncoding()).GetBytes("SMCLens");
    protected byte[]                m_byteUserFile = (new ASCIIEncoding()).GetBytes("SMCUser");
    protected byte[]                m_bytePerformanceFile = (new ASCIIEncoding()).GetBytes("SMCGLobalConfig");
    protected byte[]                m_byteStartupJob = (new ASCIIEncoding()).GetBytes("");
    protected byte[]                m_byteMotionFile = (new ASCIIEncoding()).GetBytes("motion001");
    /// <summary>
    /// These defaults stay in force until FromXML meets the matching element, so a fresh instance
    /// holds a usable configuration even before parsing.
    /// </summary>
    private bool                    m_bMotfCapable = true;
    private float                   m_fMotfEncoderCal = 1.0f;
    private float                   m_fMotfCalGain = 1.0f;
    private ushort                  m_usMotfMode = 0;
    private short                   m_sMotfDirection = 0;
    private uint                    m_uiAxisDACRange = 1;
    private int                     m_iJumpPeriodOffset = 0;
    private int                     m_iMarkPeriodOffset = 0;
    private uint                    m_iServoConfig = 0;
    private ushort                  m_iInterlockConfig = 0;
    private XY2StatusTimingType     m_XY2StatusTiming = XY2StatusTimingType.Early;        //!< XY2-100 status timing. 
    private XY2AddressingMode       m_XY2AddressingMode = XY2AddressingMode.Normal;       //!< XY2-100 addressing mode.
    private bool                    m_RTCCompatibility = false;                           //!< Old RTC setting.
    /// <summary>
    /// FromXML reads this value as hexadecimal text, so this default matches the text "11" in a
    /// GalvoAxisConfig element.
    /// </summary>
    private int                     m_GalvoAxisConfig = 0x11;                             //!< Galvo axis config.
    private uint                    m_uiPipelineDelay = 0;
    /// <summary>
    /// Both ports start at -1 and change only through an InitDigital element whose port attribute
    /// is 100 (8-bit status) or 101 (16-bit); any other port number leaves them untouched.
    /// </summary>
    private int                     m_iInit8BitStatusPort = -1;
    private int                     m_iInit16BitPort = -1;
    /// <summary>
    /// Set together from the three values of a single InitPosition element, never one at a time.
    /// </summary>
    private short                   m_iInitPositionX = 0;
    private short                   m_iInitPositionY = 0;
    private short                   m_iInitPositionZ = 0;
    /// <summary>
    /// Mode, port and state are filled together from the three values of the single
    /// CmdRangeCheckMode element.
    /// </summary>
    private ushort                  m_usCmdRangeCheckMode = 0;
    private ushort                  m_usCmdRangeCheckPort = 0;
    private ushort                  m_usCmdRangeCheckState = 0;

    public const uint               Opcode = 0x05;
    private static readonly string  m_strDisplayName = "Controller Configuration";
    /// <summary>
    /// Decimal parsing uses this fixed en-US culture, and user overrides are disabled, so '.' is
    /// always the decimal separator whatever the machine's regional settings are.
    /// </summary>
    private System.Globalization.CultureInfo usCulture = new CultureInfo("en-US", false);

    // Construction/Destruction
    public ControlConfigReader()
    { }
    #region Properties
    public override string          DefaultFileName
    {
      get  { return m_strDefaultFileName; }
    }
    public override string          Type
    {
      get  { return m_strType; }
    }
    public override string          Version
    {
      get  { return m_strVersion; }
    }
    public static string            DisplayName
    {
      get  { return m_strDisplayName; }
    }
    public int                      CardType
    {
      get  { return m_iCardType; }
    }
    public string                   CorrFile1
    {
      // Decodes only the first ValueLength bytes of the array rather than the whole buffer; every
      // other file-name getter below follows the same pattern on its own array.
      get  { return Encoding.ASCII.GetString(m_byteCorrFile1, 0, m_byteCorrFile1.ValueLength(0, m_byteCorrFile1.Length, System.Text.Encoding.ASCII)); }
      // Replaces the whole array with the ASCII bytes of the new name; ASCIIEncoding turns
      // characters outside ASCII into '?'.
      set  { m_byteCorrFile1 = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   CorrFile2
    {
      get  { return Encoding.ASCII.GetString(m_byteCorrFile2, 0, m_byteCorrFile2.ValueLength(0, m_byteCorrFile2.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteCorrFile2 = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   CorrFile3
    {
      get  { return Encoding.ASCII.GetString(m_byteCorrFile3, 0, m_byteCorrFile3.ValueLength(0, m_byteCorrFile3.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteCorrFile3 = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   CorrFile4
    {
      get  { return Encoding.ASCII.GetString(m_byteCorrFile4, 0, m_byteCorrFile4.ValueLength(0, m_byteCorrFile4.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteCorrFile4 = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   LaserFile
    {
      get  { return Encoding.ASCII.GetString(m_byteLaserFile, 0, m_byteLaserFile.ValueLength(0, m_byteLaserFile.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteLaserFile = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   LensFile
    {
      get  { return Encoding.ASCII.GetString(m_byteLensFile, 0, m_byteLensFile.ValueLength(0, m_byteLensFile.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteLensFile = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   UserFile
    {
      get  { return Encoding.ASCII.GetString(m_byteUserFile, 0, m_byteUserFile.ValueLength(0, m_byteUserFile.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteUserFile = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   PerformanceFile
    {
      get  { return Encoding.ASCII.GetString(m_bytePerformanceFile, 0, m_bytePerformanceFile.ValueLength(0, m_bytePerformanceFile.Length, System.Text.Encoding.ASCII)); }
      set  { m_bytePerformanceFile = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                   StartupJob
    {
      get  { return Encoding.ASCII.GetString(m_byteStartupJob, 0, m_byteStartupJob.ValueLength(0, m_byteStartupJob.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteStartupJob = (new ASCIIEncoding()).GetBytes(value); }
    }
    public string                    MotionFile
    {
      get  { return Encoding.ASCII.GetString(m_byteMotionFile, 0, m_byteMotionFile.ValueLength(0, m_byteMotionFile.Length, System.Text.Encoding.ASCII)); }
      set  { m_byteMotionFile = (new ASCIIEncoding()).GetBytes(value); }
    }
    public bool                     MotfCapable
    {
      get  { return m_bMotfCapable; }
      set  { m_bMotfCapable = value; }
    }
    public float                    MotfEncoderCal
    {
      get  { return m_fMotfEncoderCal; }
      set  { m_fMotfEncoderCal = value; }
    }
    public float                    MotfCalGain
    {
      get  { return m_fMotfCalGain; }
      set  { m_fMotfCalGain = value; }
    }
    public ushort                   MotfMode
    {
      get  { return m_usMotfMode; }
      set  { m_usMotfMode = value; }
    }
    public short                    MotfDirection
    {
      get  { return m_sMotfDirection; }
      set  { m_sMotfDirection = value; }
    }
    public uint                     AxisDACRange
    {
      get  { return m_uiAxisDACRange; }
      set  { m_uiAxisDACRange = value; }
    }
    public int                      JumpPeriodOffset
    {
      get  { return m_iJumpPeriodOffset; }
      set  { m_iJumpPeriodOffset = value; }
    }
    public int                      MarkPeriodOffset
    {
      get  { return m_iMarkPeriodOffset; }
      set  { m_iMarkPeriodOffset = value; }
    }
    public uint                     ServoConfig
    {
      get  { return m_iServoConfig; }
      set  { m_iServoConfig = value; }
    }
    public ushort                   InterlockConfig
    {
      get  { return m_iInterlockConfig; }
      set  { m_iInterlockConfig = value; }
    }
    public XY2StatusTimingType      XY2StatusTiming      
    {
      get  { return m_XY2StatusTiming; }
      set  { m_XY2StatusTiming = value; }
    }
    public XY2AddressingMode        XY2Addressing     
    {
      get  { return m_XY2AddressingMode; }
      set  { m_XY2AddressingMode = value; }
    }        
    public bool                     RTCCompatibility
    {
      get  { return m_RTCCompatibility; }
      set  { m_RTCCompatibility = value; }
    }    
    public int                      GalvoAxisConfig
    {
      get  { return m_GalvoAxisConfig; }
      set  { m_GalvoAxisConfig = value; }
    }
    public uint                     PipelineDelay
    {
      get  { return m_uiPipelineDelay; }
      set  { m_uiPipelineDelay = value; }
    }

    public int                      Init8BitStatusPort
    {
      get  { return m_iInit8BitStatusPort; }
      set  { m_iInit8BitStatusPort = value; }
    }
    public int                      Init16BitPort
    {
      get  { return m_iInit16BitPort; }
      set  { m_iInit16BitPort = value; }
    }
    public short                      InitPositionX
    {
      get  { return m_iInitPositionX; }
      set  { m_iInitPositionX = value; }
    }
    public short                      InitPositionY
    {
      get  { return m_iInitPositionY; }
      set  { m_iInitPositionY = value; }
    }
    public short                      InitPositionZ
    {
      get  { return m_iInitPositionZ; }
      set  { m_iInitPositionZ = value; }
    }

    public ushort                   CmdRangeCheckMode
    {
      get  { return m_usCmdRangeCheckMode; }
      set  { m_usCmdRangeCheckMode = value; }
    }
    public ushort                   CmdRangeCheckPort
    {
      get  { return m_usCmdRangeCheckPort; }
      set  { m_usCmdRangeCheckPort = value; }
    }
    public ushort                   CmdRangeCheckState
    {
      get  { return m_usCmdRangeCheckState; }
      set  { m_usCmdRangeCheckState = value; }
    }

    #endregion  Properties
    #region IBaseXmlReader methods
    /// <summary>
    /// Parses directly from an already open stream; the XmlTextReader built here is closed once
    /// parsing returns.
    /// </summary>
    public void         FromXML(System.IO.StreamReader poData)
    {
      XmlTextReader xmlRead = new XmlTextReader(poData);
      // With no resolver, DTDs and external entities referenced by the document are not fetched
      // while reading.
      xmlRead.XmlResolver = null;
      FromXML(xmlRead);
      xmlRead.Close();
    }
    /// <summary>
    /// Parses XML held in memory as a string; it follows the same path as the stream overload and
    /// then closes both readers.
    /// </summary>
    public void         FromXML(string pstrData)
    {
      System.IO.StringReader oData = new System.IO.StringReader(pstrData);
      XmlTextReader xmlRead = new XmlTextReader(oData);
      xmlRead.XmlResolver = null;
      FromXML(xmlRead);
      xmlRead.Close();
      oData.Close();
    }
    /// <summary>
    /// Single forward pass over the reader; each element handled below consumes its own start tag
    /// with one Read, so the loop's else branch only advances over text, whitespace and end tags.
    /// </summary>
    public void         FromXML(XmlTextReader pxmlRead)
    {
      bool          bRead = true;
      string        strVersion;
      string[]      strParams;
      int port;
      // A new reader starts on a None node, so the first pass goes to the else branch and reads
      // the first node; the loop ends when Read returns false at end of input.
      while(bRead)
      {
        if (pxmlRead.NodeType == XmlNodeType.Element)
        {
          switch(pxmlRead.Name)
          {
            case "Data":
              // The type attribute is checked before any child is parsed, so reading a different
              // data type fails before any setting changes.
              strVersion = pxmlRead.GetAttribute("type");
              if(strVersion.CompareTo(Type) != 0)
                throw new System.FormatException("Parsing " + strVersion + " when expecting " + Type);
              // Steps past the Data start tag so the next pass sees its first child.
              pxmlRead.Read();
              break;
            case "CorrFile1":
              pxmlRead.Read();
              // With an empty element the Read lands on an end tag or the next element, and the
              // setting is left unchanged; because no further Read happens here, a following
              // element is still handled on the next pass.
              if(pxmlRead.NodeType == XmlNodeType.Text)
                CorrFile1 = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "CorrFile2":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                CorrFile2 = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "CorrFile3":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                CorrFile3 = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "CorrFile4":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                CorrFile4 = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "LaserFile":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                LaserFile = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "LensFile":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                LensFile = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "UserFile":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                UserFile = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "PerformanceFile":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                PerformanceFile = System.IO.Path.GetFileNameWithoutExtension(pxmlRead.Value);
              break;
            case "StartupJob":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                StartupJob = pxmlRead.Value;
              break;
            case "InitPosition":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
              {
                strParams = null;
                // Asks for three values from the element text; they are then read in order as X, Y
                // and Z.
                XmlHelper.getElementParams(ref strParams, pxmlRead.Value, 3);
                InitPositionX = System.Convert.ToInt16(strParams[0]);
                InitPositionY = System.Convert.ToInt16(strParams[1]);
                InitPositionZ = System.Convert.ToInt16(strParams[2]);
              }
              break;
            case "MotionFile":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MotionFile = pxmlRead.Value;
              break;
            case "MotfCapable":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MotfCapable = System.Convert.ToBoolean(pxmlRead.Value);
              break;
            case "MotfEncoderCal":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MotfEncoderCal = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
              break;
            case "MotfCalGain":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MotfCalGain = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
              break;
            case "MotfMode":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MotfMode = System.Convert.ToUInt16(pxmlRead.Value);
              break;
            case "MotfDirection":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MotfDirection = System.Convert.ToInt16(pxmlRead.Value);
              break;
            case "AxisDACRange":
              pxmlRead.Read();
              if (pxmlRead.NodeType == XmlNodeType.Text)
                AxisDACRange = System.Convert.ToUInt32(pxmlRead.Value.ToString(), 16);
              break;
            case "JumpPeriodOffset":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                JumpPeriodOffset = System.Convert.ToInt32(pxmlRead.Value);
              break;
            case "MarkPeriodOffset":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                MarkPeriodOffset = System.Convert.ToInt32(pxmlRead.Value);
              break;
            case "ServoConfig":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                ServoConfig = System.Convert.ToUInt32(pxmlRead.Value, 16);
              break;
            // The element is named IntlockConfig although the property is InterlockConfig; both
            // names must stay as they are for existing files to parse.
            case "IntlockConfig":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                InterlockConfig = System.Convert.ToUInt16(pxmlRead.Value, 16);
              break;
            case "LaserPipelineDelay":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                PipelineDelay = System.Convert.ToUInt32(pxmlRead.Value);
              break;
            case "XY2StatusTiming":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
              {
                // Only the exact, case-sensitive text "Early" or "Late" is accepted; any other
                // text leaves the current timing unchanged, and the inner break simply leaves the
                // switch.
                if (pxmlRead.Value == "Early")
                {
                  XY2StatusTiming = XY2StatusTimingType.Early;
                  break;    
                }
                if (pxmlRead.Value == "Late")
                {
                  XY2StatusTiming = XY2StatusTimingType.Late;
                  break;    
                }
              }
              break;

            case "XY2AddressingMode": 
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
              {
                // Same rule as the status timing: only "Normal" or "Enhanced" change the mode.
                if(pxmlRead.Value == "Normal")
                {
                  XY2Addressing = XY2AddressingMode.Normal;
                  break;
                }
                if(pxmlRead.Value == "Enhanced")
                {
                  XY2Addressing = XY2AddressingMode.Enhanced;
                  break;    
                }
              }
              break; 
            case "CmdRangeCheckMode":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
              {
                strParams = null;
                XmlHelper.getElementParams(ref strParams, pxmlRead.Value, 3);
                CmdRangeCheckMode = System.Convert.ToUInt16(strParams[0]);
                CmdRangeCheckPort = System.Convert.ToUInt16(strParams[1]);
                CmdRangeCheckState = System.Convert.ToUInt16(strParams[2]);
              }
              break;
            case "InitDigital":
              // This element carries its data in port and value attributes instead of text;
              // Convert.ToInt32 turns a missing attribute into 0, so an element without a port
              // attribute matches neither port and is ignored.
              port = System.Convert.ToInt32(pxmlRead.GetAttribute("port"));
              if (port == 100)
                Init8BitStatusPort = System.Convert.ToInt32(pxmlRead.GetAttribute("value"));
              else if (port == 101)
                Init16BitPort = System.Convert.ToInt32(pxmlRead.GetAttribute("value"));
              // Moves past the attribute-only element; no text node is expected here.
              pxmlRead.Read();
              break;
            case "RTCCompatibility":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                RTCCompatibility = System.Convert.ToBoolean(pxmlRead.Value);
              break;
            case "GalvoAxisConfig":
              pxmlRead.Read();
              if(pxmlRead.NodeType == XmlNodeType.Text)
                GalvoAxisConfig = System.Convert.ToInt32(pxmlRead.Value, 16);
              break;
              default:
              // Unknown elements are skipped only by their start tag, so their children are still
              // visited; a known element name nested inside an unknown one is therefore still
              // parsed.
              pxmlRead.Read();
              break;
          }
        }
        else
          bRead = pxmlRead.Read();        
      }
    }
    #endregion  IBaseXmlReader methods
    #region UnitTest
    #endregion UnitTest
  }
}
