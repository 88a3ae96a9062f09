/*
 * Holds the administrator configuration for a head: the network channel ports and multicast group,
 * retransmit intervals, identity and access strings, serial port names and speeds, and logging
 * settings. Every value starts from its field default. FromXML walks an XML document element by
 * element and overwrites only the properties whose elements it finds, so anything missing keeps
 * its current value. ToXML writes the values back as DataChannel, PriorityChannel, EventChannel,
 * AliveChannel, BroadcastChannel and Settings groups, with the header and footer produced through
 * XmlHelper. Every channel stores its port in an element named Port, so the reader remembers which
 * channel element it entered last to decide which property a Port sets.
 */
using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Supplies the minimum information of head's Administrator data
    /// </summary>
    public class AdminConfigData : BaseConfig, IBaseXmlReader, IBaseXmlWriter
    {
        /// <summary>
        /// Static and readonly, so DisplayName returns the same text for every instance without
        /// needing one.
        /// </summary>
        private static readonly string m_strDisplayName = "Admin Config Information";

        public AdminConfigData() { }

        #region IBaseXml Members

        /// <summary>
        /// Readonly per instance and returned unchanged by DefaultFileName; nothing in this class
        /// opens or writes the file itself.
        /// </summary>
        private readonly string m_strDefaultFileName = "AdminConfig.xml";

        public override string DefaultFileName
        {
            get { return m_strDefaultFileName; }
        }

        /// <summary>
        /// Version and Type are the two values passed to XmlHelper.ToXMLHeader when the header is
        /// written, so changing either changes what the header carries.
        /// </summary>
        private readonly string m_strVersion = "3.0";

        public override string Version
        {
            get { return m_strVersion; }
        }

        public static string DisplayName
        {
            get
            {
                return m_strDisplayName;
            }
        }
        
		private readonly string m_strType = "AdminData";

        public override string Type
        {
            get { return m_strType; }
        }
        #endregion

        /// <summary>
        /// Public constant for callers; nothing in this class reads it, and it is not written into
        /// the XML.
        /// </summary>
        public const uint Opcode = 10;

        #region Channels Data
        /// <summary>
        /// Holds its default until FromXML meets a Port element while the DataChannel flag is set;
        /// ToXML writes it as the Port inside DataChannel.
        /// </summary>
        private ushort m_usDPort = 12200;
		/// <summary>
		/// Port that this system send and receive Data ToSMC via LAN (datagram)
		/// </summary>
        public ushort DPort
        {
            get { return m_usDPort; }
            set { m_usDPort = value; }
        }

        /// <summary>
        /// Read back by the element name ControlFile wherever that element appears, not only inside
        /// DataChannel, because the reader's switch ignores nesting for every element except Port.
        /// </summary>
        private string m_strControlFile = "SMCControlConfig.xml";

        public string ControlFile
        {
            get { return m_strControlFile; }
            set { m_strControlFile = value; }
        }
        private string m_strStreamFile = "StreamData.txt";

        public string StreamFile
        {
            get { return m_strStreamFile; }
            set { m_strStreamFile = value; }
        }
        
        /// <summary>
        /// Defaults to false. FromXML parses it with Convert.ToBoolean, which accepts True or False
        /// in any letter case, and bool.ToString in ToXML writes exactly that form, so the value
        /// survives a round trip.
        /// </summary>
        private bool m_bEnableStreamToFile;

        public bool EnableStreamToFile
        {
            get { return m_bEnableStreamToFile; }
            set { m_bEnableStreamToFile = value; }
        }


        /// <summary>
        /// Set from a Port element that follows a PriorityChannel start tag, because only then is
        /// bPriority the one flag that is true.
        /// </summary>
        private ushort m_usPPort = 12201;
		/// <summary>
		/// Port that this system receive PriorityData via LAN (stream)
		/// </summary>
        public ushort PPort
        {
            get { return m_usPPort; }
            set { m_usPPort = value; }
        }

        /// <summary>
        /// Set from a Port element that follows an EventChannel start tag.
        /// </summary>
        private ushort m_usEPort = 12202;
        /// <summary>
        /// Port that this system send/receive Event Data via LAN(stream)
        /// </summary>
        public ushort EPort
        {
            get { return m_usEPort; }
            set { m_usEPort = value; }
        }

        /// <summary>
        /// Set from a Port element that follows an AliveChannel start tag.
        /// </summary>
        private ushort m_usAPort = 12203;
        /// <summary>
        /// Port that this system send/receive alive test via LAN (datagram)
        /// </summary>
        public ushort APort
        {
            get { return m_usAPort; }
            set { m_usAPort = value; }
        }

        /// <summary>
        /// Also the fallback target of the reader: a Port read while none of the four channel flags
        /// is set, such as inside BroadcastChannel, inside Settings or before any channel element,
        /// lands here.
        /// </summary>
        private ushort m_usBPort = 11000;
        /// <summary>
        /// Port that this system broadcast via multicast UDP
        /// </summary>
        public ushort BPort
        {
            get { return m_usBPort; }
            set { m_usBPort = value; }
        }

        /// <summary>
        /// Stored as the raw text of the Address element; this class does not parse it into an
        /// address.
        /// </summary>
        private string m_strAddress = "224.168.100.2";
        /// <summary>
        /// Address of the group to receive datagram
        /// </summary>
        public string Address
        {
            get { return m_strAddress; }
            set { m_strAddress = value; }
        }

        /// <summary>
        /// Paired with SysType in the first Retransmit element written. FromXML fills this pair
        /// only when a Retransmit element's type attribute is exactly SysInfoData.
        /// </summary>
        private ushort m_usSysTime = 5;

        public ushort SysTime
        {
            get { return m_usSysTime; }
            set { m_usSysTime = value; }
        }

        /// <summary>
        /// Written as the type attribute of the first Retransmit element. If it is set to anything
        /// other than SysInfoData, a reread sends both Retransmit elements to the Stat pair, and
        /// the second one, which holds StatType and StatTime, overwrites the first, so SysTime and
        /// SysType keep their earlier values.
        /// </summary>
        private string m_usSysType = "SysInfoData";

        public string SysType
        {
            get { return m_usSysType; }
            set { m_usSysType = value; }
        }

        /// <summary>
        /// Filled from any Retransmit element whose type is not SysInfoData, including one with no
        /// type attribute. In that case StatType becomes null, and a missing time attribute gives
        /// 0, because Convert.ToUInt16 returns 0 for a null string.
        /// </summary>
        private ushort m_usStatTime = 5;

        public ushort StatTime
        {
            get { return m_usStatTime; }
            set { m_usStatTime = value; }
        }

        private string m_strStatType = "StatInfoData";

        public string StatType
        {
            get { return m_strStatType; }
            set { m_strStatType = value; }
        }
        #endregion // Channels Data

        #region Settings Data
        private string m_strFriendlyName = "SMC-1";
		/// <summary>
		/// Represent the subsystem friendly name
		/// </summary>
        public string FriendlyName
        {
            get { return m_strFriendlyName; }
            set { m_strFriendlyName = value; }
        }
		
        private string m_strHeadSerialNumber = "TBD";
        /// <summary>
        /// Represent the subsystem serial number
        /// </summary>
        public string HeadSerialNumber
        {
            get { return m_strHeadSerialNumber; }
            set { m_strHeadSerialNumber = value; }
        }

        private bool m_bLocalMode;

        public bool LocalMode
        {
            get { return m_bLocalMode; }
            set { m_bLocalMode = value; }
        }

        private bool m_bBreakOK;

        public bool BreakOK
        {
            get { return m_bBreakOK; }
            set { m_bBreakOK = value; }
        }

		private string m_strClient = "LANStream";
		/// <summary>
		/// Granted client to login to this Head 
		/// </summary>
        public string Client
        {
            get { return m_strClient; }
            set { m_strClient = value; }
        }
		
		private string m_strPendant = "QTERMJ10";
		/// <summary>
		/// Pendant that able to command this Head
		/// </summary>
        public string Pendant
        {
            get { return m_strPendant; }
            set { m_strPendant = value; }
        }
		/// <summary>
		/// Kept as a string rather than a number, so leading zeros in a value like the default
		/// survive a round trip through ToXML and FromXML unchanged.
		/// </summary>
		private string m_strUser = "000000";
        /// <summary>
        /// Granted User to access user level command
        /// </summary>
        public string User
        {
            get { return m_strUser; }
            set { m_strUser = value; }
        }
		private string m_strAdmin = "000000";
        /// <summary>
        /// Granted User to access Admin level command. like mapping modification.
        /// </summary>
        public string Admin
        {
            get { return m_strAdmin; }
            set { m_strAdmin = value; }
        }

        /// <summary>
        /// Defaults to 0. It is read with Convert.ToUInt16, so non-numeric text or a value above
        /// 65535 throws during FromXML, and the elements after it in the document are then not
        /// applied.
        /// </summary>
        private ushort m_usLoggingLevel;

        /// <summary>
        /// Logging level
        /// </summary>
        public ushort LoggingLevel
        {
            get { return m_usLoggingLevel; }
            set { m_usLoggingLevel = value; }
        }

        /// <summary>
        /// Defaults to empty. An empty value is written as an element with no text, so on reread no
        /// Text node follows it and FromXML leaves LogFile at whatever value it already held
        /// instead of setting it to empty.
        /// </summary>
        private string m_strLogFile = "";

        public string LogFile
        {
            get { return m_strLogFile; }
            set { m_strLogFile = value; }
        }

        /// <summary>
        /// The serial port names default to empty and are copied verbatim from their elements. Like
        /// LogFile, an empty name written out leaves the property untouched when the document is
        /// read back.
        /// </summary>
        private string pendantPort = "";
        public string PendantPort 
        { 
            get { return pendantPort; }
            set { pendantPort = value; }
        }

        private string apiPort = "";
        public string APIPort
        {
            get { return apiPort; }
            set { apiPort = value; }
        }
        private string motionPort = "";
        public string MotionPort
        {
            get { return motionPort; }
            set { motionPort = value; }
        }
        private string laserPort = "";
        public string LaserPort
        {
            get { return laserPort; }
            set { laserPort = value; }
        }
        private string dfmPort = "";
        public string DFMPort
        {
            get { return dfmPort; }
            set { dfmPort = value; }
        }
        private string debugPort = "";
        public string DebugPort
        {
            get { return debugPort; }
            set { debugPort = value; }
        }

        /// <summary>
        /// The port speeds are ints parsed with Convert.ToInt32. A speed element that is absent
        /// from the document leaves its default in place, and non-numeric text throws
        /// FormatException.
        /// </summary>
        private int m_PendantPortSpeed = 19200;
        public int PendantPortSpeed
        {
            get { return m_PendantPortSpeed; }
            set { m_PendantPortSpeed = value; }
        }

        private int m_APIPortSpeed = 38400;
        public int APIPortSpeed
        {
            get { return m_APIPortSpeed; }
            set { m_APIPortSpeed = value; }
        }

        private int m_MotionPortSpeed = 38400;
        public int MotionPortSpeed
        {
            get { return m_MotionPortSpeed; }
            set { m_MotionPortSpeed = value; }
        }
        private int m_LaserPortSpeed = 38400;
        public int LaserPortSpeed
        {
            get { return m_LaserPortSpeed; }
            set { m_LaserPortSpeed = value; }
        }
        private int m_DFMPortSpeed = 38400;
        public int DFMPortSpeed
        {
            get { return m_DFMPortSpeed; }
            set { m_DFMPortSpeed = value; }
        }
        private int m_DebugPortSpeed = 38400;
        public int DebugPortSpeed
        {
            get { return m_DebugPortSpeed; }
            set { m_DebugPortSpeed = value; }
        }
		#endregion // Settings Data

        #region IBaseXml Members
        /// <summary>
        /// An empty string returns at once and leaves every property as it is. Otherwise the text
        /// is wrapped in a string reader and XML reader, parsed by the XmlTextReader overload, and
        /// both readers are closed afterwards.
        /// </summary>
        public void FromXML(string pstrData)
        {
            if (pstrData.Length == 0) return;
            
            StringReader strData = new StringReader(pstrData);
            XmlTextReader txtRead = new XmlTextReader(strData);
            // With no resolver set, references to external DTDs or entities in the input are not
            // fetched while the document is parsed.
            txtRead.XmlResolver = null;
            FromXML(txtRead);
            txtRead.Close();
            strData.Close();
        }

        /// <summary>
        /// Same parse as the string overload, on a StreamReader supplied by the caller, but without
        /// the check for empty input.
        /// </summary>
        public void FromXML(StreamReader poData)
        {
            XmlTextReader txtRead = new XmlTextReader(poData);
            txtRead.XmlResolver = null;
            FromXML(txtRead);
            txtRead.Close();
        }

        /// <summary>
        /// Uses a manual loop over the reader. On an element it dispatches by name, and each case
        /// advances the reader at least once so the same element is never handled twice. Any other
        /// node is skipped by a Read that also ends the loop at end of input. Element order matters
        /// only for Port, whose target depends on the last channel element seen.
        /// </summary>
        public void FromXML(XmlTextReader pxmlRead)
        {
            // The four flags act as a single state naming the channel whose Port comes next, and
            // at most one of them is true. They are not cleared at end tags, so a Port placed
            // after the DataChannel end tag but before the next channel element still sets DPort.
            bool bData = false;	//bData shared for all data channel
            bool bPriority = false;
            bool bEvent = false;
            bool bAlive = false;
            // A newly created reader sits on a node of type None, so the first pass takes the else
            // branch and reads forward into the document.
            while (true)
            {
                if (pxmlRead.NodeType == XmlNodeType.Element)
                {

                    // Names are compared as exact, case-sensitive strings that include any
                    // namespace prefix, so a prefixed or differently cased element matches no case
                    // and falls through to default.
                    switch (pxmlRead.Name)
                    {
                        case "DataChannel":
                            bData = true;
                            bPriority = false;
                            bEvent = false;
                            bAlive = false;
                            // Moves past the start tag so the loop does not see the same element
                            // again; the children of the channel, including its Port, are handled
                            // on later passes.
                            pxmlRead.Read();
                            break;
                        case "PriorityChannel":
                            bData = false;
                            bPriority = true;
                            bEvent = false;
                            bAlive = false;
                            pxmlRead.Read();
                            break;
                        case "EventChannel":
                            bData = false;
                            bPriority = false;
                            bEvent = true;
                            bAlive = false;
                            pxmlRead.Read();
                            break;
                        case "AliveChannel":
                            bData = false;
                            bPriority = false;
                            bEvent = false;
                            bAlive = true;
                            pxmlRead.Read();
                            break;
                        // Both clear all four flags, which routes a following Port to BPort.
                        // Settings does this as well, so a Port inside Settings also sets BPort.
                        case "BroadcastChannel":
                        case "Settings":
                            bData = false;
                            bPriority = false;
                            bEvent = false;
                            bAlive = false;
                            pxmlRead.Read();
                            break;
                        // Retransmit carries its data in attributes rather than text, so no Text
                        // node is checked, and the single Read moves past the element.
                        case "Retransmit":
                            // Example: a Retransmit element with type SysInfoData and time 7 sets
                            // SysTime to 7 and SysType to SysInfoData; with type StatInfoData the
                            // same element sets StatTime and StatType instead.
                            if (pxmlRead.GetAttribute("type") == "SysInfoData")
                            {
                                SysTime = System.Convert.ToUInt16(
                                    pxmlRead.GetAttribute("time"));
                                SysType = pxmlRead.GetAttribute("type");
                            }
                            else
                            {
                                StatTime = System.Convert.ToUInt16(
                                    pxmlRead.GetAttribute("time"));
                                StatType = pxmlRead.GetAttribute("type");
                            }
                            pxmlRead.Read();
                            break;
                        // Reads into the element's content and takes it only if it is a Text node,
                        // so an empty Port leaves the port unchanged. The Text node stays current
                        // and is stepped over by the else branch on the next pass.
                        case "Port":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                // Example: after a PriorityChannel start tag only bPriority is
                                // true, so a Port with text 12301 sets PPort to 12301. A value
                                // above 65535 makes Convert.ToUInt16 throw OverflowException.
                                if (bData)
                                    DPort = System.Convert.ToUInt16(pxmlRead.Value);
                                else if (bPriority)
                                    PPort = System.Convert.ToUInt16(pxmlRead.Value);
                                else if (bEvent)
                                    EPort = System.Convert.ToUInt16(pxmlRead.Value);
                                else if (bAlive)
                                    APort = System.Convert.ToUInt16(pxmlRead.Value);
                                else
                                    BPort = System.Convert.ToUInt16(pxmlRead.Value);
                            }
                            break;
						case "LogFileName":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                // The prefix is added on every read. ToXML writes the element
                                // "LogFile", which the next case reads back without a prefix.
                                LogFile = "/Disk/SMC/" + pxmlRead.Value;
                            }
                            break;
                        case "LogFile":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                LogFile = pxmlRead.Value;
                            }
                            break;
                        case "ControlFile":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                ControlFile = pxmlRead.Value;
                            }
                            break;
                        case "StreamFile":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                StreamFile = pxmlRead.Value;
                            }
                            break;
                        case "Address":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                Address = pxmlRead.Value;
                            }
                            break;
                        case "FriendlyName":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                FriendlyName = pxmlRead.Value;
                            }
                            break;
                        case "HeadSerialNumber":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                HeadSerialNumber = pxmlRead.Value;
                            }
                            break;
                        case "Client":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                Client = pxmlRead.Value;
                            }
                            break;

                        case "Pendant":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                Pendant = pxmlRead.Value;
                            }
                            break;

                        case "User":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                User = pxmlRead.Value;
                            }
                            break;

                        case "Admin":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                Admin = pxmlRead.Value;
                            }
                            break;

                        // Convert.ToBoolean accepts True or False in any letter case and throws
                        // FormatException for other text such as 1, which would stop the parse at
                        // this element.
                        case "EnableStreamToFile":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                EnableStreamToFile = System.Convert.ToBoolean(pxmlRead.Value);
                            }
                            break;
                        case "LocalMode":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                LocalMode = System.Convert.ToBoolean(pxmlRead.Value);
                            }
                            break;


                        case "BreakOK":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                BreakOK = System.Convert.ToBoolean(pxmlRead.Value);
                            }
                            break;

                        case "LoggingLevel":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                LoggingLevel = System.Convert.ToUInt16(pxmlRead.Value);
                            }

                            break;
                        case "PendantPort":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                PendantPort = pxmlRead.Value;
                            }
                            break;
                        case "APIPort":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                APIPort = pxmlRead.Value;
                            }
                            break;
                        case "MotionPort":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                MotionPort = pxmlRead.Value;
                            }
                            break;
                        case "LaserPort":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                LaserPort = pxmlRead.Value;
                            }
                            break;
                        case "DebugPort":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                DebugPort = pxmlRead.Value;
                            }
                            break;
                        case "DFMPort":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                DFMPort = pxmlRead.Value;
                            }
                            break;
                        // An exception from Convert.ToInt32 here leaves every assignment made
                        // earlier in the document in place and skips the rest of it.
                        case "PendantPortSpeed":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                PendantPortSpeed = System.Convert.ToInt32(pxmlRead.Value);
                            }
                            break;
                        case "APIPortSpeed":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                APIPortSpeed = System.Convert.ToInt32(pxmlRead.Value);
                            }
                            break;

                        case "MotionPortSpeed":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                MotionPortSpeed = System.Convert.ToInt32(pxmlRead.Value);
                            }
                            break;
                        case "LaserPortSpeed":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                LaserPortSpeed = System.Convert.ToInt32(pxmlRead.Value);
                            }
                            break;
                        case "DebugPortSpeed":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                DebugPortSpeed = System.Convert.ToInt32(pxmlRead.Value);
                            }
                            break;
                        case "DFMPortSpeed":
                            pxmlRead.Read();
                            if (pxmlRead.NodeType == XmlNodeType.Text)
                            {
                                DFMPortSpeed = System.Convert.ToInt32(pxmlRead.Value);
                            }
                            break;


                        // Unknown elements are stepped over by one Read, so their children are
                        // still visited in turn, and any known names nested inside them still
                        // apply.
                        default:
                            pxmlRead.Read();
                            break;
                    }

                }
                else
                {
                    // Read returns false at end of input, and this is the only way the loop ends
                    // normally.
                    if (!pxmlRead.Read()) break;
                }
            }
        }
        /// <summary>
        /// Builds the whole document, header and footer included, through XmlHelper, starting at
        /// indent level 0.
        /// </summary>
        public string ToXML()
        {
            return XmlHelper.ToXML(this, 0, false);
        }
        /// <summary>
        /// Same as the parameterless ToXML, but starts at the caller's indent level.
        /// </summary>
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
        /// Writes only the body elements; the header and footer are written separately by
        /// ToXMLHeader and ToXMLFooter on the same writer.
        /// </summary>
        public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
        {
            // The indent string for the level comes from XmlHelper. The explicit whitespace writes
            // below only shape the layout, and FromXML skips such nodes, so changing them does not
            // affect reading.
            string a_strIndent = XmlHelper.Indent(puiTabIndent);

            //***** DataChannel start
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteStartElement(null, "DataChannel", null);
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");

            //DPortStart
            poWrite.WriteWhitespace("\t");
            // All five channels write their port under the same name Port, so only the enclosing
            // element tells FromXML which property the value belongs to. Moving a Port out of its
            // channel element changes which property it is read back into.
            poWrite.WriteElementString("Port", DPort.ToString());

            //ControlFile element
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("ControlFile", ControlFile);

            //EnableStreamToFile element
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            // bool.ToString writes True or False, which Convert.ToBoolean reads back in FromXML.
            poWrite.WriteElementString("EnableStreamToFile", EnableStreamToFile.ToString());

			//StreamFile element
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("StreamFile", StreamFile);

            //***** DataChannel End
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteEndElement();


            //***** PriorityChannel start
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "");
            poWrite.WriteStartElement(null, "PriorityChannel", null);
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");

            //PPort
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Port", PPort.ToString());

            //***** PriorityChannel End
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteEndElement();


            //***** EventChannel start
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "");
            poWrite.WriteStartElement(null, "EventChannel", null);
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");

            //EPort
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Port", EPort.ToString());

            //***** EventChannel End
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteEndElement();


            //***** AliveChannel start
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "");
            poWrite.WriteStartElement(null, "AliveChannel", null);
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");

            //APort
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Port", APort.ToString());

            //***** AliveChannel End
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteEndElement();


            //***** BroadcastChannel start
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "");
            poWrite.WriteStartElement(null, "BroadcastChannel", null);
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");

            //port element
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Port", BPort.ToString());

            //Address element
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Address", Address);

            //Retransmit
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");

            // The SysInfo pair is written first, then the Stat pair, each as the attributes of an
            // empty Retransmit element. FromXML routes them by the type attribute, not by their
            // position.
            poWrite.WriteStartElement("Retransmit");
            poWrite.WriteAttributeString("type", SysType);
            poWrite.WriteAttributeString("time", SysTime.ToString());
            poWrite.WriteEndElement();

            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteStartElement("Retransmit");
            poWrite.WriteAttributeString("type", StatType);
            poWrite.WriteAttributeString("time", StatTime.ToString());
            poWrite.WriteEndElement();

            //***** BroadcastChannel End
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteEndElement();


            //***** Settings start
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "");
            // Settings elements are read back by name, so their order here need not match the
            // order of the cases in the reader's switch.
            poWrite.WriteStartElement(null, "Settings", null);
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");

            //FriendlyName
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("FriendlyName", FriendlyName);

            //HeadserialNumber
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("HeadSerialNumber", HeadSerialNumber);

            //LocalMode
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("LocalMode", LocalMode.ToString());
        
            //BreakOK
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("BreakOK", BreakOK.ToString());

            //Client
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Client", Client);

            //Pendant
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Pendant", Pendant);

            // PendantPort
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("PendantPort", PendantPort);

            // APIPort
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("APIPort", APIPort);

            // MotionPort
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("MotionPort", MotionPort);

            // LaserPort
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("LaserPort", LaserPort);

            // DebugPort
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("DebugPort", DebugPort);

            // DFMPort
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("DFMPort", DFMPort);

            // PendantPortSpeed
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("PendantPortSpeed", PendantPortSpeed.ToString());

            // APIPortSpeed
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("APIPortSpeed", APIPortSpeed.ToString());

            // MotionPortSpeed
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("MotionPortSpeed", MotionPortSpeed.ToString());

            // LaserPortSpeed
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("LaserPortSpeed", LaserPortSpeed.ToString());

            // DebugPortSpeed
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("DebugPortSpeed", DebugPortSpeed.ToString());

            // DFMPortSpeed
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("DFMPortSpeed", DFMPortSpeed.ToString());

            //User
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("User", User);

            //Admin
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("Admin", Admin);

            //"LogFile"
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("LogFile", LogFile);

            //LoggingLevel
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteWhitespace("\t");
            poWrite.WriteElementString("LoggingLevel", LoggingLevel.ToString());

            //***** Settings End
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "\t");
            poWrite.WriteEndElement();
            poWrite.WriteWhitespace("\r\n" + a_strIndent + "");

        }
        /// <summary>
        /// The header comes from XmlHelper, given this instance's Type and Version; the footer
        /// overload passes only the writer.
        /// </summary>
        public void ToXMLHeader(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLHeader(poWrite, Type, Version);
        }

        public void ToXMLFooter(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLFooter(poWrite);
        }

        #endregion
    }
}
