/*
 * Holds a laser's configuration with built-in defaults and fills it from an XML document. The
 * stream and string overloads of FromXML each wrap their input in an XmlTextReader that has no
 * resolver and pass it to the reader overload. That overload clears the correction table and both
 * command-string lists, then walks every node in document order. For each element whose name it
 * recognises, it parses the text child or the attributes into the matching property. Fields the
 * input does not mention keep their earlier values, later elements overwrite earlier ones, and any
 * exception during parsing is logged and swallowed, which leaves the object partly updated. Text
 * settings are stored as byte arrays and decoded again on every read.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using LorneLor.CommonLib.Extension;
using LorneLor.CommonLib.General;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Overrides DefaultFileName, Type and Version from BaseConfig. Type also acts as the expected
    /// value of the type attribute that FromXML checks on the Data element.
    /// </summary>
    public class LaserConfigReader : BaseConfig, IBaseXmlReader
    {
        // Constants
        public const uint Opcode = 6u;
        /// <summary>
        /// Exposed only through the static DisplayName property, so it is the same for every
        /// instance.
        /// </summary>
        private static readonly string m_strDisplayName = "Laser Configuration" ;

        private string m_strDefaultFileName = "LaserConfig.xml";
        /// <summary>
        /// A Data element whose type attribute differs from this string makes FromXML throw a
        /// FormatException. That exception is caught and logged, so parsing stops at that point and
        /// every field keeps whatever it held.
        /// </summary>
        private string m_strType = "LaserConfigData";
        private string m_strVersion = "3.0";
        /// <summary>
        /// Replaced by the rev attribute of each Data element and never reset by FromXML, so a
        /// reused instance keeps the last revision it read. When it equals "1.0", enable delays and
        /// timeouts above 1000 are rescaled as they are parsed.
        /// </summary>
        private string m_strRev = "3.0";

        // Members
        private bool m_bFixedFreq = true;
        private bool m_bFixedPW = true;
        private bool m_bFixedWatts = true;
        private bool m_bWattsFlag = false;
        private bool m_bExtPwrCtrl = false;
        private bool m_bUseExtPwrCtrl = false;

        private bool   m_bVisiblePointer = false;
        private bool   m_bLaserEnableHigh = true;
        private bool   m_bLaserOnHigh = true;
        private bool   m_bLaserOn2High = true;
        private bool   m_bLaserOn1Cfg = false;
        /// <summary>
        /// Either bits 10 and 11 of LaserModeConfig set it, which gives a value from 0 to 3, or
        /// LON2Cfg sets it as a plain decimal that accepts any ushort.
        /// </summary>
        private ushort m_usLaserOn2Cfg = 2;    // Interlock On

        /// <summary>
        /// Holds 0 or 1 despite its bool-style prefix; LsrPwrMode sets it from "7bit" text and
        /// LaserModeConfig sets it from bit 9.
        /// </summary>
        private ushort m_bLaserPowerMode = 0; // 0 = 8 bit 1 = 7 bit
        /// <summary>
        /// LaserModeConfig can only set this to 0 or 1 (bit 12), while the LsrPwrPort element
        /// accepts any decimal ushort.
        /// </summary>
        private ushort m_uiLaserPowerPort = 0; // 16 bit value 0 to ffff

        private bool   m_bLaserMOD1High = true;
        private bool   m_bLaserMOD2High = true;
        /// <summary>
        /// LaserModeConfig sets this by casting: bit 15 set gives the enum value 0 and bit 15 clear
        /// gives 1. The LaserModType element instead matches the member names "Sync" and "Async".
        /// </summary>
        private LaserModulationType m_LaserModType = LaserModulationType.Async; 
        private LaserModulationSyncSrc m_LaserModSyncSrc = LaserModulationSyncSrc.Int;

        private bool   m_bLaserPowerDOut = true;
        private bool   m_bLaserActive = true;
        private bool   m_bLaserFPKHigh = true;

        private bool   m_bInitLaser = false;

        private int m_iMinPulseWidth = 2;
        private int m_iMaxPulseWidth = 65535;
        private int m_iMinBits = 1;
        private int m_iMaxBits = 100;
        private int m_iInitBits = 1;
        /// <summary>
        /// The value -1 stays until the input supplies the matching InitDigital or InitAnalog
        /// element, so readers can tell "not given" apart from a real port value of 0.
        /// </summary>
        private int m_iInit8BitPowerPort = -1;
        private int m_iInitAnalogPort1 = -1;
        private int m_iInitAnalogPort2 = -1;

        /// <summary>
        /// Written by both the attribute-style LaserFPK element and the FpsPos element, so
        /// whichever appears last in the document wins.
        /// </summary>
        private float m_iFpsPosition; // Start FPS pulse width in KHz
        private float m_iFpsWidth;

        private int m_iLaserPowerDelay = 500;
        private int m_iTickleWidth = 1;
        private float m_fTickleFrequency = 5.0f;
        private int m_iTickleWidth2 = 1;
        private float m_fTickleFrequency2 = 5.0f;
        /// <summary>
        /// Starts true and is set to false by the first LaserStandby element. No code in this class
        /// sets it back, so the flag stays false for the life of the instance, even across later
        /// loads. It covers both tickle pairs.
        /// </summary>
        private bool bTickleFreqKHz = true;
        private int m_iMinDutyCycle = 0;
        private int m_iMaxDutyCycle = 100;
        private int m_iLaserType = 1; // CO2 Laser
        private int m_iLaserPowerMap = 0;
        /// <summary>
        /// The constructor fills this as an identity table (entry i holds i for i from 0 to 255).
        /// FromXML empties it and appends one value per Entry element, so after a load its length
        /// is the number of Entry elements. That count is not checked against 256, and the values
        /// are not range-checked.
        /// </summary>
        private ArrayList m_lstCorrTable = new ArrayList();
        private int m_iInitType = 0;
        private uint m_uiBaudRate = 0;

        // Connection 
        private float m_fMinFrequency = 0.02f; // 50 KHz positioning FPKs - see CR117
        private float m_fMaxFrequency = 250.0f;
        private float m_fMinWatts = 0.0f;
        private float m_fMaxWatts = 70.0f;
        private float m_fMinVolts = 0.0f;
        private float m_fMaxVolts = 10.0f;
        private uint m_uiEnableDelay = 0;
        private uint m_uiEnableTimeout = 0;
        /// <summary>
        /// Stored as UTF-16 bytes; the LaserName getter converts them to ASCII each time it is
        /// read.
        /// </summary>
        protected byte []m_byteLaserName = new UnicodeEncoding().GetBytes("Default Laser");

        protected byte[] m_byteLineEnd = new ASCIIEncoding().GetBytes("");
        /// <summary>
        /// Defaults to a single newline byte. An InitStrREOL element replaces the whole array with
        /// the bytes it lists.
        /// </summary>
        protected byte[] m_byteReplyEnd = new ASCIIEncoding().GetBytes("\n");
        protected byte[] m_byteDelimiter = new ASCIIEncoding().GetBytes("");
        protected byte[] m_byteInterlockTxtFile = new ASCIIEncoding().GetBytes("");
        /// <summary>
        /// InitString and DeinitString elements append to these two lists in document order.
        /// FromXML clears both lists first, so a reload does not add to the previous contents.
        /// </summary>
        private ArrayList m_lstInitStrings = new ArrayList();
        private ArrayList m_lstDeinitStrings = new ArrayList();
        private uint m_uiLaserTiming = 50;
        private uint m_uiLaserModDelay = 0;        
        
        /// <summary>
        /// useUserOverride is false, so the user's regional settings cannot change how decimals
        /// parse. Together with the ',' to '.' replacement done before each float parse, both "2.5"
        /// and "2,5" read as 2.5. A value that uses both separators, such as "1,234.5", becomes
        /// "1.234.5" and fails to parse, which ends the load through the catch.
        /// </summary>
        private CultureInfo usCulture = new CultureInfo("en-US",false);


        // Default Constructor
        public LaserConfigReader()
        {
            // The field initialisers have already created an empty list, so this always builds the
            // identity correction table for a new instance.
            Initialize();
        }

        // Overrides
        public override string DefaultFileName { get { return m_strDefaultFileName; } }
        public override string Type { get { return m_strType; } }
        public override string Version { get { return m_strVersion; } }
        /// <summary>
        /// Reports the rev attribute from the most recent Data element, or "3.0" if no such element
        /// has been read.
        /// </summary>
        public string XmlRev { get { return m_strRev; } }

        // Methods 
        private void Initialize()
        {
            // The table is only seeded when empty, so a list that already has entries is left as
            // it is.
            if (CorrTable.Count == 0)
            {
                for (int i = 0; i < 256; ++i)
                    CorrTable.Add(i);
            }
        }

        // Properties
        public static string DisplayName { get { return m_strDisplayName; } }
        /// <summary>
        /// These accessors neither validate nor clamp their values. FromXML assigns through them,
        /// so a check added to a setter also runs while loading.
        /// </summary>
        public bool FixedFreq
        {
            get { return m_bFixedFreq; }
            set { m_bFixedFreq = value; }
        }
        public bool FixedPW
        {
            get { return m_bFixedPW; }
            set { m_bFixedPW = value; }
        }
        public bool FixedWatts
        {
            get { return m_bFixedWatts; }
            set { m_bFixedWatts = value; }
        }
        public bool WattsFlag
        {
            get { return m_bWattsFlag; }
            set { m_bWattsFlag = value; }
        }
        public bool ExtPwrCtrl
        {
            get { return m_bExtPwrCtrl; }
            set { m_bExtPwrCtrl = value; }
        }
        public bool UseExtPwrCtrl
        {
            get { return m_bUseExtPwrCtrl; }
            set { m_bUseExtPwrCtrl = value; }
        }
        public bool VisiblePointer
        {
            get { return m_bVisiblePointer; }
            set { m_bVisiblePointer = value; }
        }
        public bool LaserEnableHigh
        {
            get { return m_bLaserEnableHigh; }
            set { m_bLaserEnableHigh = value; }
        }
        public bool LaserOnHigh
        {
            get { return m_bLaserOnHigh; }
            set { m_bLaserOnHigh = value; }
        }
        public bool LaserOn2High
        {
            get { return m_bLaserOn2High; }
            set { m_bLaserOn2High = value; }
        }
        public bool LaserOn1Cfg
        {
            get { return m_bLaserOn1Cfg; }
            set { m_bLaserOn1Cfg = value; }
        }
        public ushort LaserOn2Cfg
        {
            get { return m_usLaserOn2Cfg; }
            set { m_usLaserOn2Cfg = value; }
        }
        public ushort LaserPowerMode
        {
            get { return m_bLaserPowerMode; }
            set { m_bLaserPowerMode = value; }
        }
        public ushort LaserPowerPort
        {
            get { return m_uiLaserPowerPort; }
            set { m_uiLaserPowerPort = value; }
        }
        public bool LaserMOD1High
        {
            get { return m_bLaserMOD1High; }
            set { m_bLaserMOD1High = value; }
        }
        public bool LaserMOD2High
        {
            get { return m_bLaserMOD2High; }
            set { m_bLaserMOD2High = value; }
        }
        public LaserModulationType LaserModType
        {
            get { return m_LaserModType; }
            set { m_LaserModType = value; }
        }
        public LaserModulationSyncSrc LaserModSyncSrc
        {
            get { return m_LaserModSyncSrc; }
            set { m_LaserModSyncSrc = value; }
        }
        public bool LaserPowerDOut
        {
            get { return m_bLaserPowerDOut; }
            set { m_bLaserPowerDOut = value; }
        }
        public bool LaserActive
        {
            get { return m_bLaserActive; }
            set { m_bLaserActive = value; }
        }
        public bool LaserFPKHigh
        {
            get { return m_bLaserFPKHigh; }
            set { m_bLaserFPKHigh = value; }
        }
        public bool InitLaser
        {
            get { return m_bInitLaser; }
            set { m_bInitLaser = value; }
        }
        public int MinPulseWidth
        {
            get { return m_iMinPulseWidth; }
            set { m_iMinPulseWidth = value; }
        }
        public int MaxPulseWidth
        {
            get { return m_iMaxPulseWidth; }
            set { m_iMaxPulseWidth = value; }
        }
        public int MinBits
        {
            get { return m_iMinBits; }
            set { m_iMinBits = value; }
        }
        public int MaxBits
        {
            get { return m_iMaxBits; }
            set { m_iMaxBits = value; }
        }
        public int InitBits
        {
            get { return m_iInitBits; }
            set { m_iInitBits = value; }
        }
        public int Init8BitPowerPort
        {
            get { return m_iInit8BitPowerPort; }
            set { m_iInit8BitPowerPort = value; }
        }
        public int InitAnalogPort1
        {
            get { return m_iInitAnalogPort1; }
            set { m_iInitAnalogPort1 = value; }
        }
        public int InitAnalogPort2
        {
            get { return m_iInitAnalogPort2; }
            set { m_iInitAnalogPort2 = value; }
        }
        public float FpsPosition
        {
            get { return m_iFpsPosition; }
            set { m_iFpsPosition = value; }
        }
        public float FpsWidth
        {
            get { return m_iFpsWidth; }
            set { m_iFpsWidth = value; }
        }
        public int LaserPowerDelay
        {
            get { return m_iLaserPowerDelay; }
            set { m_iLaserPowerDelay = value; }
        }
        public int TickleWidth
        {
            get { return m_iTickleWidth; }
            set { m_iTickleWidth = value; }
        }
        public float TickleFrequency
        {
            get { return m_fTickleFrequency; }
            set { m_fTickleFrequency = value; }
        }
        public int TickleWidth2
        {
            get { return m_iTickleWidth2; }
            set { m_iTickleWidth2 = value; }
        }
        public float TickleFrequency2
        {
            get { return m_fTickleFrequency2; }
            set { m_fTickleFrequency2 = value; }
        }
        /// <summary>
        /// Read-only; only parsing a LaserStandby element can change it.
        /// </summary>
        public bool TickleFreqKHz
        {
            get { return bTickleFreqKHz; }
        }
        public int MinDutyCycle
        {
            get { return m_iMinDutyCycle; }
            set { m_iMinDutyCycle = value; }
        }
        public int MaxDutyCycle
        {
            get { return m_iMaxDutyCycle; }
            set { m_iMaxDutyCycle = value; }
        }
        public int LaserType
        {
            get { return m_iLaserType; }
            set { m_iLaserType = value; }
        }
        public int LaserPowerMap
        {
            get { return m_iLaserPowerMap; }
            set { m_iLaserPowerMap = value; }
        }
        /// <summary>
        /// The setter swaps the list reference. A later FromXML then clears whichever list was
        /// assigned, which also empties the caller's own list object.
        /// </summary>
        public ArrayList CorrTable
        {
            get { return m_lstCorrTable; }
            set { m_lstCorrTable = value; }
        }
        public int InitType
        {
            get { return m_iInitType; }
            set { m_iInitType = value; }
        }
        public uint BaudRate
        {
            get { return m_uiBaudRate; }
            set { m_uiBaudRate = value; }
        }
        /// <summary>
        /// Nothing checks that MinFrequency stays at or below MaxFrequency, and the same holds for
        /// the watts, volts, pulse width, bits and duty pairs.
        /// </summary>
        public float MinFrequency
        {
            get { return m_fMinFrequency; }
            set { m_fMinFrequency = value; }
        }
        public float MaxFrequency
        {
            get { return m_fMaxFrequency; }
            set { m_fMaxFrequency = value; }
        }
        public float MinWatts
        {
            get { return m_fMinWatts; }
            set { m_fMinWatts = value; }
        }
        public float MaxWatts
        {
            get { return m_fMaxWatts; }
            set { m_fMaxWatts = value; }
        }
        public float MinVolts
        {
            get { return m_fMinVolts; }
            set { m_fMinVolts = value; }
        }
        public float MaxVolts
        {
            get { return m_fMaxVolts; }
            set { m_fMaxVolts = value; }
        }
        public uint EnableDelay
        {
            get { return m_uiEnableDelay; }
            set { m_uiEnableDelay = value; }
        }
        public uint EnableTimeout
        {
            get { return m_uiEnableTimeout; }
            set { m_uiEnableTimeout = value; }
        }
        public string LaserName
        {
            get
            {
                // Encoding.Convert turns the stored UTF-16 bytes into ASCII, and any character
                // outside ASCII becomes '?'. The number of bytes decoded is taken from the
                // ValueLength extension, applied over the whole array.
                Encoding encASCII = Encoding.ASCII;
                byte[] asciiBytes = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, m_byteLaserName);
                return encASCII.GetString(asciiBytes, 0, asciiBytes.ValueLength(0, asciiBytes.Length,encASCII));
            }
            // Stores UTF-16 bytes without a byte order mark, which is the form the getter expects
            // to convert.
            set { m_byteLaserName = new UnicodeEncoding().GetBytes(value); }
        }
        public string LineEnd
        {
            // Decodes as ASCII with a length from ValueLength. The same pattern is used by
            // ReplyEnd, Delimiter and InterlockTxtFile.
            get { return Encoding.ASCII.GetString(m_byteLineEnd, 0, m_byteLineEnd.ValueLength(0, m_byteLineEnd.Length, Encoding.ASCII)); }
            // Encoding to ASCII replaces any non-ASCII character with '?', so a value containing
            // one reads back changed.
            set { m_byteLineEnd = new ASCIIEncoding().GetBytes(value); }
        }
        public string ReplyEnd
        {
            get { return Encoding.ASCII.GetString(m_byteReplyEnd, 0, m_byteReplyEnd.ValueLength(0, m_byteReplyEnd.Length, Encoding.ASCII)); }
            set { m_byteReplyEnd = new ASCIIEncoding().GetBytes(value); }
        }
        public string Delimiter
        {
            get { return Encoding.ASCII.GetString(m_byteDelimiter, 0, m_byteDelimiter.ValueLength(0, m_byteDelimiter.Length, Encoding.ASCII)); }
            set { m_byteDelimiter = new ASCIIEncoding().GetBytes(value); }
        }
        public string InterlockTxtFile
        {
            get 
            { 
                return Encoding.ASCII.GetString(m_byteInterlockTxtFile, 0, m_byteInterlockTxtFile.ValueLength(0, m_byteInterlockTxtFile.Length, Encoding.ASCII)); 
            }
            set 
            { 
                m_byteInterlockTxtFile = new ASCIIEncoding().GetBytes(value); 
            }
        }
        /// <summary>
        /// As with CorrTable, FromXML clears whatever list is assigned here before it appends the
        /// InitString values.
        /// </summary>
        public ArrayList InitStrings
        {
            get { return m_lstInitStrings; }
            set { m_lstInitStrings = value; }
        }
        public ArrayList DeinitStrings
        {
            get { return m_lstDeinitStrings; }
            set { m_lstDeinitStrings = value; }
        }
        public uint LaserTiming
        {
            get { return m_uiLaserTiming; }
            set { m_uiLaserTiming = value; }
        }
        public uint LaserModDelay
        {
            get { return m_uiLaserModDelay; }
            set { m_uiLaserModDelay = value; }
        }


        // Method Definition
        public void FromXML(StreamReader poData)
        {
            // Setting XmlResolver to null stops the reader from fetching external DTDs or entities
            // that the document refers to.
            XmlTextReader xmlRead = new XmlTextReader(poData);
            xmlRead.XmlResolver = null;
            FromXML(xmlRead);
            // The reader overload catches its own parse errors, so a malformed document still
            // reaches this Close.
            xmlRead.Close();
        }
        public  void FromXML(string pstrData)
        {
            // An empty string returns at once, without clearing the lists or touching any field. A
            // null string throws NullReferenceException here, before any reader is created.
            if (pstrData.Length == 0)
                return;
            StringReader sreader = new StringReader(pstrData);
            XmlTextReader xmlRead = new XmlTextReader(sreader);
            xmlRead.XmlResolver = null;
            FromXML(xmlRead);
            xmlRead.Close();
            sreader.Close();
        }
        /// <summary>
        /// Does not close the reader it is given; closing is left to the caller, as the two other
        /// overloads do. The reader may start before its first node, and the else branch below
        /// handles that by advancing it.
        /// </summary>
        public  void FromXML(XmlTextReader pxmlRead)
        {
            Logging.Instance.Log(4, "LaserConfigReader.FromXML()");
            // Clear the stream in case of re-runs
            if (CorrTable.Count != 0)
                CorrTable.Clear();

            if (InitStrings.Count != 0)
                InitStrings.Clear();

            if (DeinitStrings.Count != 0)
                DeinitStrings.Clear();

            try
            {
                // Every switch case calls Read at least once, so each pass moves forward. The loop
                // ends only when the else branch finds that Read returned false at the end of
                // input.
                while (true)
                {
                    if (pxmlRead.NodeType == XmlNodeType.Element)
                    {
                        string strValue;
                        // Names must match exactly, including case and any prefix. Nesting is not
                        // checked, so a known name is handled wherever it appears in the tree.
                        string strName = pxmlRead.Name;

                        switch (strName)
                        {
                            case "Data":
                                m_strRev = pxmlRead.GetAttribute("rev");
                                strValue = pxmlRead.GetAttribute("type");

                                // A Data element without a type attribute leaves strValue null.
                                // The comparison then throws, and that exception ends the parse
                                // through the catch.
                                if (strValue.CompareTo(Type) != 0)
                                    throw new FormatException("Parsing " + strValue + " when expecting " + Type);

                                pxmlRead.Read();
                                break;
                            case "FixedFreq":
                                pxmlRead.Read();
                                // The Read moves onto the element's first child. Only a Text child
                                // is used, so an empty element or one holding only whitespace
                                // leaves the property unchanged. Convert.ToBoolean accepts "true"
                                // or "false" in any case but rejects "1" and "0", and a rejection
                                // ends the parse through the catch.
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    FixedFreq = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "FixedPW":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    FixedPW = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "FixedWatts":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    FixedWatts = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "WattsUnits":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    WattsFlag = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "ExtPwrCtrl":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    ExtPwrCtrl = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "UseExtPwrCtrl":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    UseExtPwrCtrl = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "VisPtr":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    VisiblePointer = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            
                            case "LaserModeConfig":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // The whole value is parsed as hexadecimal. For example,
                                    // "0A05" is 0x0A05: bits 0, 2, 9 and 11 are set. Bit 0 makes
                                    // LaserOnHigh false, bit 2 casts 1 into LaserModSyncSrc, bit 9
                                    // makes LaserPowerMode 1, and 0x0A05 & 3072 = 0x800, shifted
                                    // right by 10, gives LaserOn2Cfg 2. The other polarity flags
                                    // become true, LaserPowerPort is 0 and LaserOn1Cfg is false.
                                    // Bit 15 is clear, so LaserModType gets the cast value 1. Bit
                                    // 14 is not examined.
                                    ushort value = System.Convert.ToUInt16(pxmlRead.Value, 16);

                                    // Every flag is written here, so a separate element such as
                                    // LENAHigh overrides it only if it appears after
                                    // LaserModeConfig in the document.
                                    LaserOnHigh       = !System.Convert.ToBoolean(value & 1); // Inverted for CamCad
                                    LaserOn2High      = !System.Convert.ToBoolean(value & 2); // Inverted for CamCad
                                    LaserModSyncSrc   = (LaserModulationSyncSrc) (System.Convert.ToBoolean(value & 4) ? 1 : 0);
                                    LaserMOD1High     = !System.Convert.ToBoolean(value & 8); // Inverted for CamCad
                                    LaserMOD2High     = !System.Convert.ToBoolean(value & 16); // Inverted for CamCad
                                    LaserFPKHigh      = !System.Convert.ToBoolean(value & 32); // Inverted for CamCad
                                    LaserEnableHigh   = !System.Convert.ToBoolean(value & 64); // Inverted for CamCad
                                    LaserPowerDOut    = !System.Convert.ToBoolean(value & 128); // Inverted for CamCad
                                    LaserActive       = !System.Convert.ToBoolean(value & 256); // Inverted for CamCad
                                    LaserPowerMode    = (ushort) ((value & 512) >> 9);
                                    LaserOn2Cfg       = (ushort) ((value & 3072) >> 10);
                                    LaserPowerPort    = (ushort) ((value & 4096) >> 12);
                                    LaserOn1Cfg       = System.Convert.ToBoolean(value & 8192);
                                    LaserModType      = (LaserModulationType) (System.Convert.ToBoolean(value & 32768) ? 0 : 1);
                                }
                                break;
                            case "LENAHigh":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserEnableHigh = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LONHigh":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserOnHigh = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LON2High":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserOn2High = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LMOD1High":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserMOD1High = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LMOD2High":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserMOD2High = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LaserModType":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // The match is case-sensitive. Any text other than the two
                                    // exact names leaves the previous mode in place.
                                    if (pxmlRead.Value == "Sync")
                                        LaserModType = LaserModulationType.Sync;
                                    else if (pxmlRead.Value == "Async")
                                        LaserModType = LaserModulationType.Async;
                                }
                                break;
                            case "LaserModSyncSrc":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    if (pxmlRead.Value == "Int")
                                        LaserModSyncSrc = LaserModulationSyncSrc.Int;
                                    else if (pxmlRead.Value == "Ext")
                                        LaserModSyncSrc = LaserModulationSyncSrc.Ext;
                                }
                                break;
                            case "LPowerDOut":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserPowerDOut = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LFPKHigh":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserFPKHigh = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "LON1Cfg":      // deprecated command type - seee LON2Cfg
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserOn1Cfg = "1" == pxmlRead.Value;
                                break;
                            case "LON2Cfg":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserOn2Cfg = System.Convert.ToUInt16(pxmlRead.Value);
                                
                                break;
                            case "LsrPwrMode":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // The comparison ignores case, so "7BIT" gives 1. Any other
                                    // text, including unknown values, selects 0.
                                    if (pxmlRead.Value.ToLower().CompareTo("7bit") == 0)
                                        LaserPowerMode = 1;
                                    else
                                        LaserPowerMode = 0;
                                }
                                break;
                            case "LsrPwrPort":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserPowerPort = System.Convert.ToUInt16(pxmlRead.Value);
                                break;

                            case "InitLaser":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    InitLaser = System.Convert.ToBoolean(pxmlRead.Value);
                                break;
                            case "MinPulse":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MinPulseWidth = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "MaxPulse":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MaxPulseWidth = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "Pulse":
                                // Convert.ToInt32 returns 0 for a missing attribute, so <Pulse
                                // min="5"/> sets the maximum pulse width to 0. The same applies to
                                // the Bits and Duty elements.
                                MinPulseWidth = System.Convert.ToInt32(pxmlRead.GetAttribute("min"));
                                MaxPulseWidth = System.Convert.ToInt32(pxmlRead.GetAttribute("max"));
                                pxmlRead.Read();
                                break;
                            case "MinBits":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MinBits = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "MaxBits":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MaxBits = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "Bits":
                                MinBits = System.Convert.ToInt32(pxmlRead.GetAttribute("min"));
                                MaxBits = System.Convert.ToInt32(pxmlRead.GetAttribute("max"));
                                pxmlRead.Read();
                                break;
                            case "InitBits":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    InitBits = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "InitDigital":
                                // Only port 102 is used. Elements for other ports, or with no port
                                // attribute (which parses as 0), are skipped without changing
                                // anything.
                                if (System.Convert.ToInt32(pxmlRead.GetAttribute("port")) == 102)
                                    Init8BitPowerPort = System.Convert.ToInt32(pxmlRead.GetAttribute("value"));
                                pxmlRead.Read();
                                break;
                            case "InitAnalog":
                                // Port 0 fills InitAnalogPort1 and port 1 fills InitAnalogPort2.
                                // Any other port number is ignored.
                                int iPortNum = System.Convert.ToInt32(pxmlRead.GetAttribute("port"));
                                if (iPortNum == 0)
                                    InitAnalogPort1 = System.Convert.ToInt32(pxmlRead.GetAttribute("value"));
                                else if (iPortNum == 1)
                                    InitAnalogPort2 = System.Convert.ToInt32(pxmlRead.GetAttribute("value"));
                                pxmlRead.Read();
                                break;
                            
                            case "LaserFPK":
                                // A missing attribute gives 0 here, because Convert.ToSingle(null)
                                // returns 0. These two attributes are parsed with the fixed en-US
                                // culture, like the other decimals.
                                FpsPosition = System.Convert.ToSingle(pxmlRead.GetAttribute("position")?.Replace(',', '.'), usCulture);
                                FpsWidth = System.Convert.ToSingle(pxmlRead.GetAttribute("width")?.Replace(',', '.'), usCulture);
                                pxmlRead.Read();
                                break;
                            case "FpsPos":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    FpsPosition = System.Convert.ToSingle(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "FpsWidth":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    FpsWidth = System.Convert.ToSingle(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "LaserPowerDelay":
                            // Both spellings load the same value, so if both appear, the later one
                            // wins.
                            case "LsrPwrDly":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserPowerDelay = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "LaserStandby":
                                // A laser attribute of exactly 1 fills the first tickle pair. Any
                                // other value, a missing attribute (which parses as 0) included,
                                // fills the second pair.
                                if (1 == System.Convert.ToInt32(pxmlRead.GetAttribute("laser")))
                                {
                                    TickleWidth = System.Convert.ToInt32(pxmlRead.GetAttribute("width"));
                                    // The period attribute is required: when it is missing,
                                    // GetAttribute returns null, Replace then throws, and the
                                    // parse ends through the catch. Its value is stored unchanged
                                    // in the frequency property, and only the flag below records
                                    // that it came from a period.
                                    TickleFrequency = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("period").Replace(',', '.'), usCulture);
                                }
                                else
                                {
                                    TickleWidth2 = System.Convert.ToInt32(pxmlRead.GetAttribute("width"));
                                    TickleFrequency2 = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("period").Replace(',', '.'), usCulture);
                                }
                                pxmlRead.Read();
                                // Cleared after either branch, so one LaserStandby element marks
                                // both tickle frequencies as not being in kHz.
                                bTickleFreqKHz = false;
                                break;
                            case "TickleWidth1":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    TickleWidth = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "TickleFreq1":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    TickleFrequency = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "TickleWidth2":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    TickleWidth2 = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "TickleFreq2":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    TickleFrequency2 = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "MinDuty":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MinDutyCycle = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "MaxDuty":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MaxDutyCycle = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "Duty":
                                MinDutyCycle = System.Convert.ToInt32(pxmlRead.GetAttribute("min"));
                                MaxDutyCycle = System.Convert.ToInt32(pxmlRead.GetAttribute("max"));
                                pxmlRead.Read();
                                break;
                            case "LsrType":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserType = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "LsrPowerMap":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserPowerMap = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "InitType":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    InitType = System.Convert.ToInt32(pxmlRead.Value);
                                break;
                            case "BaudRate":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    BaudRate = System.Convert.ToUInt32(pxmlRead.Value);
                                break;
                            case "MinFreq":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MinFrequency = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "MaxFreq":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MaxFrequency = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "Freq":
                                // Both attributes are required here: a missing one gives null,
                                // Replace throws, and the load ends. Watts and Volts behave the
                                // same way.
                                MinFrequency = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("min").Replace(',', '.'), usCulture);
                                MaxFrequency = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("max").Replace(',', '.'), usCulture);
                                pxmlRead.Read();
                                break;
                            case "MinWatts":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MinWatts = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "MaxWatts":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MaxWatts = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "Watts":
                                MinWatts = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("min").Replace(',', '.'), usCulture);
                                MaxWatts = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("max").Replace(',', '.'), usCulture);
                                pxmlRead.Read();
                                break;
                            case "MinVolts":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MinVolts = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "MaxVolts":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    MaxVolts = (float)System.Convert.ToDouble(pxmlRead.Value.Replace(',', '.'), usCulture);
                                break;
                            case "Volts":
                                MinVolts = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("min").Replace(',', '.'), usCulture);
                                MaxVolts = (float)System.Convert.ToDouble(pxmlRead.GetAttribute("max").Replace(',', '.'), usCulture);
                                pxmlRead.Read();
                                break;
                            case "LaserEnableDelay":
                            case "LsrEnaDly":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    EnableDelay = System.Convert.ToUInt32(pxmlRead.Value);
                                }
                                // Runs even when the element had no text, so an existing value can
                                // be rescaled. It uses the rev from the latest Data element seen
                                // so far, which means a Data element placed after this element has
                                // no effect on it. For example, 5000 >> 10 gives 4, while values
                                // of 1000 or less are kept.
                                if (m_strRev.CompareTo("1.0") == 0)
                                {
                                    if (EnableDelay > 1000)
                                        EnableDelay >>= 10; // Convert to timeticks
                                }
                                break;
                            case "LaserEnableTimeout":
                            case "LsrEnaTmo":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    EnableTimeout = System.Convert.ToUInt32(pxmlRead.Value);
                                }
                                // Same rule as for the enable delay: with rev "1.0", a timeout of
                                // 2048 becomes 2, and 1000 stays 1000.
                                if (m_strRev.CompareTo("1.0") == 0)
                                {
                                    if (EnableTimeout > 1000)
                                        EnableTimeout >>= 10; // Convert to timeticks
                                }
                                break;
                            case "Entry":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    CorrTable.Add(System.Convert.ToInt32(pxmlRead.Value));
                                break;
                            case "LsrName":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserName = pxmlRead.Value;
                                break;
                            case "InitStrEOL":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // The text is a comma-separated list of hexadecimal bytes. For
                                    // example, "0D,0A" gives the two bytes 13 and 10. The field is
                                    // written directly, so these raw bytes skip the ASCII setter.
                                    string[] eollist = pxmlRead.Value.Split(',');
                                    m_byteLineEnd = new byte[eollist.Length];
                                    for (int xi = 0; xi < eollist.Length; xi++)
                                        m_byteLineEnd[xi] = System.Convert.ToByte(eollist[xi], 16);
                                }
                                break;
                            case "InitStrREOL":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    string[] eollist = pxmlRead.Value.Split(',');
                                    // Same format as InitStrEOL; this replaces the default single
                                    // newline with the listed bytes.
                                    m_byteReplyEnd = new byte[eollist.Length];
                                    for (int xi = 0; xi < eollist.Length; xi++)
                                        m_byteReplyEnd[xi] = System.Convert.ToByte(eollist[xi], 16);
                                }
                                break;
                            case "InitStrDelim":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    Delimiter = pxmlRead.Value;
                                break;
							case "Interlock":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    InterlockTxtFile = pxmlRead.Value;
                                break;
                            case "InitString":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    InitStrings.Add(pxmlRead.Value);
                                break;
                            case "DeinitString":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    DeinitStrings.Add(pxmlRead.Value);
                                break;
                            case "LaserTiming":
                            case "LsrTiming":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserTiming = System.Convert.ToUInt32(pxmlRead.Value);
                                break;
                            case "LaserModDelay":
                            case "LsrModDly":
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                    LaserModDelay = System.Convert.ToUInt32(pxmlRead.Value);
                                break;
                            default:
                                // Unknown elements advance by only one node, so their children are
                                // still visited and any known names inside them are handled.
                                pxmlRead.Read();
                                break;
                        }
                    }
                    else
                    {
                        // End tags, whitespace, text already used and the XML declaration are all
                        // stepped over here. A false return means the input is exhausted and ends
                        // the loop.
                        bool bValid = pxmlRead.Read();
                        if (!bValid)
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Malformed XML, failed conversions and the type check all end here. The method
                // returns normally, and the settings parsed before the failure keep their new
                // values.
                Logging.Instance.Log(0, $"LaserConfigReader.FromXML() - Exception error = ");
                Logging.Instance.Log(0, ex.ToString());
            }
        }
    }
}
