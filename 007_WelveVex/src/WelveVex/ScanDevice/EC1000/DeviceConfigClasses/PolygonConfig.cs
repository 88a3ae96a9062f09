/*
 * Turns polygon scanner settings and stage controller settings into XML text and back.
 * PolygonConfiguration starts from fixed defaults. Its static Deserialize overwrites each property
 * whose element appears under a root Data element typed PolygonConfigData, and it reports XML and
 * conversion failures through a DeserializationState instead of throwing. It also reads the rev
 * attribute to set the version and the administrative flag. Serialize writes the same element
 * names, so its output can be passed back to Deserialize. StageConfig does the same for the
 * content of a StageControllerConfig element, but its constructor lets parse errors reach the
 * caller.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using DevComponents.DotNetBar;


namespace WelveVex.ScanDevice.EC1000.DeviceConfigClasses
{
    /// <summary>
    /// Class holds Polygon Configuration
    /// </summary>
    internal class PolygonConfiguration
    {
        #region Properties

        /// <summary>
        /// Starts true in the constructor. Deserialize recomputes it only from a three-part rev
        /// attribute, so a two-part rev such as the default 1.1 leaves it true. Serialize writes no
        /// element for it; it carries over only through the rev value.
        /// </summary>
        public bool isAdministrative { get; set; }

        /// <summary>
        /// Revision of the configuration data
        /// </summary>
        public string LatestVersion { get; set; }


        /// <summary>
        /// Number of facets
        /// </summary>
        public Int32 NumFacets { get; set; }

        /// <summary>
        /// Wobble Correction
        /// </summary>
        public string WobbleCorrectionInMicrons { get; set; }

        /// <summary>
        /// SOS Correction
        /// </summary>
        public string SOSCorrectionInMicrons { get; set; }

        /// <summary>
        /// SOS Offset
        /// </summary>
        public float SOSOffSetInDegrees { get; set; }
        
        /// <summary>
        /// Scan Field 
        /// </summary>
        public float ScanFieldInDegrees { get; set; }


        /// <summary>
        /// Number of effective pole
        /// </summary>
        public Int32 NumOfEffectivePole { get; set; }

        /// <summary>
        /// Enable Port
        /// </summary>
        public Int32 EnablePort { get; set; }

        /// <summary>
        /// AtSyn Port
        /// </summary>
        public Int32 AtSyncPort { get; set; }

        /// <summary>
        /// Gets or sets the EnablePortActiveLevel
        /// </summary>
        public ActiveLevel EnablePortActiveLevel { get; set; }


        /// <summary>
        /// Gets or sets the AtSyncPortActiveLevel
        /// </summary>
        public ActiveLevel AtSyncPortActiveLevel { get; set; }


        /// <summary>
        /// Gets or sets the SpeedControlMode
        /// </summary>
        public SpeedMode SpeedControlMode { get; set; }


        /// <summary>
        /// Gets or sets the DiscreteSpeedControlPorts
        /// </summary>
        public string DiscreteSpeedControlPorts { get; set; }

        /// <summary>
        /// Gets or sets the DiscreteSpeedSelection
        /// </summary>
        public Int32 DiscreteSpeedSelection { get; set; }

        /// <summary>
        /// Gets or sets the DiscreteSpeedsInLinesPerSec
        /// </summary>
        public string DiscreteSpeedsInLinesPerSec { get; set; }


        /// <summary>
        /// Gets or sets the VariableSpeedEnablePortActiveLevel
        /// </summary>
        public ActiveLevel VariableSpeedEnablePortActiveLevel { get; set; }

        /// <summary>
        /// Gets or sets the VariableSpeedEnablePort
        /// </summary>
        public Int32 VariableSpeedEnablePort { get; set; }


        /// <summary>
        /// Gets or sets the VariableSpeedRangeInLinesPerSec
        /// </summary>
        public string VariableSpeedRangeInLinesPerSec { get; set; }

        /// <summary>
        /// Gets or sets the VariableSpeedSetPointInLinesPerSec
        /// </summary>
        public float VariableSpeedSetPointInLinesPerSec { get; set; }

        /// <summary>
        /// Read and written as Boolean text such as True or False, so any other text makes
        /// Deserialize report a parsing error.
        /// </summary>
        public bool SingleFacetMode { get; set; }
        /// <summary>
        /// Kept in XML as hexadecimal with a 0x prefix. For example, 5 is written as 0x5 and 255 as
        /// 0xFF, and both parse back to the same numbers.
        /// </summary>
        public Int32 SelectedFacets { get; set; }

        /// <summary>
        /// Gets or sets the Jump Speed
        /// </summary>
        public float JumpSpeed { get; set; }

        /// <summary>
        /// Gets or sets the LineInsetInPercentage
        /// </summary>
        public Int32 LineInsetInPercentage { get; set; }


        #endregion

        #region Methods


        /// <summary>
        /// Default Constructor
        /// </summary>
        public PolygonConfiguration()
        {
            // Every value set here is what Deserialize returns for any element the XML omits.
            // Deserialize starts from a fresh instance and overwrites only the properties whose
            // elements it finds.
            isAdministrative = true;
            // Serialize writes this as the rev attribute. With only two dot-separated parts, it
            // does not trigger the administrative check in Deserialize.
            LatestVersion = "1.1";
            NumFacets = 10;
            WobbleCorrectionInMicrons = "";
            SOSCorrectionInMicrons = "";
            SOSOffSetInDegrees = 12f;
            NumOfEffectivePole = 32;
            ScanFieldInDegrees = 12.34f;
            EnablePort = 3;
            AtSyncPort = 2;
            EnablePortActiveLevel = ActiveLevel.High;
            AtSyncPortActiveLevel = ActiveLevel.High;
            SpeedControlMode = SpeedMode.Discrete;
            // Port lists, speed lists and the speed range are kept as comma-separated text. They
            // are copied to and from XML unchanged, without being split or checked here.
            DiscreteSpeedControlPorts = "1,2";
            DiscreteSpeedSelection = 0;
            DiscreteSpeedsInLinesPerSec = "150,300,600,800";
            VariableSpeedEnablePortActiveLevel = ActiveLevel.Low;
            VariableSpeedEnablePort = 4;
            VariableSpeedRangeInLinesPerSec = "100,1000";
            VariableSpeedSetPointInLinesPerSec = 450.0f;
            SingleFacetMode = false;
            SelectedFacets = 1;
            LineInsetInPercentage = 0;
        }

        /// <summary>
        /// Deserialize from xml to scanner configuration
        /// </summary>
        /// <param name="xmlCode">XML code for Polygon Configuration</param>
        /// <param name="state">Deserialzation state</param>
        /// <returns>PolygonConfiguration</returns>
        internal static PolygonConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            // A new state object is always handed back. This method sets Success only to false, on
            // failure, so in every other case the value is whatever DeserializationState starts
            // with.
            state = new DeserializationState();
            // The result starts from constructor defaults and is returned even after an error,
            // holding whatever properties were set before the failure.
            PolygonConfiguration temp = new PolygonConfiguration();
            XmlDocument xmlDoc = new XmlDocument();
            // Tracks the most recently visited node, so a conversion error can name the element
            // being parsed when it failed.
            XmlNode lastNode = null;
            Boolean parseError = false;
            try
            {
                xmlDoc.LoadXml(xmlCode);
                // Only top-level nodes are examined, so the Data element must be the document
                // root. An XML declaration is also visited here, but its name is not Data and the
                // checks below skip it.
                foreach (XmlNode node in xmlDoc.ChildNodes)
                {
                    lastNode = node;
                    // First check to see if I have any Polygon configuration details
                    if (node.Name == "Data" &&
                        node.Attributes != null &&
                        node.Attributes[0].InnerText == "PolygonConfigData")
                    {
                        // A PolygonConfigData root with no children counts as a parse error. The
                        // FormatException is caught below, and the message names the Data element
                        // itself because lastNode still points at it.
                        if (!node.HasChildNodes)
                        {
                            throw new FormatException();
                        }
                        else
                        {
                            // Children are matched by exact, case-sensitive element name. Unknown
                            // elements are ignored, and a repeated element overwrites the earlier
                            // value, so the last occurrence wins.
                            foreach (XmlNode node1 in node.ChildNodes)
                            {
                                lastNode = node1;

                                switch (node1.Name)
                                {

                                    case "NumFacets":
                                        // The Int32 properties are read through Convert.ToInt16,
                                        // so values must fit in -32768 to 32767. Text such as
                                        // 40000 raises OverflowException, which stops the loop and
                                        // reports a parsing error naming this element.
                                        temp.NumFacets = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "WobbleCorrectionInMicrons":
                                        // String values are stored as they appear; converting a
                                        // string to a string with a culture returns the same text.
                                        temp.WobbleCorrectionInMicrons = Convert.ToString(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SOSCorrectionInMicrons":
                                        temp.SOSCorrectionInMicrons = Convert.ToString(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SOSOffSetInDegrees":
                                        // Floats use the invariant culture, so 12.34 reads as
                                        // twelve point three four on any machine, whatever its
                                        // regional settings.
                                        temp.SOSOffSetInDegrees = Convert.ToSingle(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "ScanFieldInDegrees":
                                        temp.ScanFieldInDegrees = Convert.ToSingle(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    // The element name EffectivePole differs from the property
                                    // name NumOfEffectivePole. Serialize writes the same element
                                    // name, so both sides must change together.
                                    case "EffectivePole":
                                        temp.NumOfEffectivePole = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "EnablePort":
                                        temp.EnablePort = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "AtSyncPort":
                                        temp.AtSyncPort = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "EnablePortActiveLevel":
                                        // Active levels are matched case-insensitively by
                                        // substring. Any text containing high, such as High or
                                        // HIGH, selects High; everything else, including empty
                                        // text, becomes Low rather than failing.
                                        temp.EnablePortActiveLevel = node1.InnerText.ToLower().Contains("high") ? ActiveLevel.High : ActiveLevel.Low;
                                        break;

                                    case "AtSyncPortActiveLevel":
                                        temp.AtSyncPortActiveLevel = node1.InnerText.ToLower().Contains("high") ? ActiveLevel.High : ActiveLevel.Low;
                                        break;

                                    case "SpeedControlMode":
                                        // In the same way, any text containing discrete selects
                                        // Discrete, and all other text selects Variable without
                                        // any error.
                                        temp.SpeedControlMode = node1.InnerText.ToLower().Contains("discrete") ? SpeedMode.Discrete : SpeedMode.Variable;
                                        break;

                                    case "DiscreteSpeedControlPorts":
                                        temp.DiscreteSpeedControlPorts = Convert.ToString(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DiscreteSpeedSelection":
                                        temp.DiscreteSpeedSelection = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DiscreteSpeedsInLinesPerSec":
                                        temp.DiscreteSpeedsInLinesPerSec = Convert.ToString(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "VariableSpeedEnablePortActiveLevel":
                                        temp.VariableSpeedEnablePortActiveLevel = node1.InnerText.ToLower().Contains("high") ? ActiveLevel.High : ActiveLevel.Low;
                                        break;

                                    case "VariableSpeedEnablePort":
                                        temp.VariableSpeedEnablePort = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "VariableSpeedRangeInLinesPerSec":
                                        temp.VariableSpeedRangeInLinesPerSec = Convert.ToString(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "VariableSpeedSetPointInLinesPerSec":
                                        temp.VariableSpeedSetPointInLinesPerSec = Convert.ToSingle(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SingleFacetMode":
                                        // Accepts True or False in any letter case. Other text
                                        // throws FormatException and is reported as a parsing
                                        // error.
                                        temp.SingleFacetMode = Convert.ToBoolean(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SelectedFacets":
                                        // Parsed as base 16. Convert.ToInt32 accepts the 0x prefix
                                        // that Serialize writes, so 0xFF and FF both yield 255.
                                        temp.SelectedFacets = Convert.ToInt32(node1.InnerText, 16);
                                        break;
                                    case "LineInsetInPercentage":
                                        temp.LineInsetInPercentage = Convert.ToInt16(node1.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }
                        }
                    }

                    // Runs after the children of the same node are parsed, and only when the Data
                    // element has exactly two attributes: type first and rev second, the order
                    // Serialize writes them. If a child fails to parse, this block is skipped and
                    // LatestVersion keeps its default.
                    if (node.Name == "Data" &&
                        node.Attributes != null &&
                        node.Attributes.Count == 2 &&
                        node.Attributes[0].InnerText == "PolygonConfigData" &&
                        node.Attributes[1].Name == "rev")
                    {
                        temp.LatestVersion = node.Attributes[1].InnerText;

                        // Worked example: rev 1.1.487 splits into three parts whose last parses to
                        // 487, so isAdministrative becomes true, while 1.1.12 makes it false. Both
                        // 1.1 (two parts) and 1.1.x (non-numeric third part) leave the default
                        // true.
                        string[] myParam = node.Attributes[1].InnerText.Split('.');
                        if (myParam.Length == 3)
                        {
                            int val = 0;
                            if (int.TryParse(myParam[2], out val))
                            {
                                temp.isAdministrative = val == 487;
                            }
                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                // Malformed XML is reported with the parser's own message. No element name is
                // added, since LoadXml fails before any node is visited.
                state.Success = false;
                state.ErrorMessage = String.Format(CultureInfo.CurrentCulture, "Error reading Polygon Configuration. {0}", xe.Message);
            }
            catch (FormatException)
            {
                parseError = true;
            }
            catch (InvalidCastException)
            {
                parseError = true;
            }
            catch (OverflowException)
            {
                parseError = true;
            }
            catch (ArgumentException)
            {
                parseError = true;
            }

            // The empty-root check and all the Convert failures caught above end up here, so they
            // all share one message format built from lastNode.
            if (parseError)
            {
                state.Success = false;
                string error = string.Empty;
                // The message shows at most the first five characters of the failing node's inner
                // XML. For example, for <NumFacets>abc123</NumFacets> the inner XML has six
                // characters, so the message ends with '<NumFacets>abc12..'.
                int length = 5;
                if (lastNode.InnerXml.Length > length)
                {
                    error = lastNode.InnerXml.Substring(0, length);
                }
                else
                {
                    error = lastNode.InnerXml.Substring(0, lastNode.InnerText.Length);
                }

                state.ErrorMessage = String.Format(CultureInfo.CurrentCulture, "Error reading Polygon configuration. Parsing error occurred staring at '<{0}>{1}..'", lastNode.Name, error);
            }

            // Callers must check state, because the object is returned in every outcome, partly
            // filled or not.
            return temp;
        }

        /// <summary>
        /// Serialize polygon configuration to XML string
        /// </summary>
        /// <returns>XML string for the polygon configuration</returns>
        public string Serialize(DeviceType deviceType)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement rootElement = null;
            XmlElement tmp_node = null;
            XmlText tmp_text;
            rootElement = doc.CreateElement("Data");
            // Attribute order matters: Deserialize expects type as the first attribute and rev as
            // the second.
            rootElement.SetAttribute("type", "PolygonConfigData");
            rootElement.SetAttribute("rev", LatestVersion);
            // DocumentElement is still null here, so the declaration goes into the empty document
            // and the root appended next ends up after it, which is the order XML requires.
            doc.InsertBefore(xmldecl, doc.DocumentElement);
            doc.AppendChild(rootElement);

            // Each property becomes one child element with its value as text. Deserialize matches
            // children by name, so this order is not needed for reading back.
            tmp_node = doc.CreateElement("NumFacets");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(NumFacets.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("WobbleCorrectionInMicrons");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(WobbleCorrectionInMicrons.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);


            tmp_node = doc.CreateElement("SOSCorrectionInMicrons");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(SOSCorrectionInMicrons.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            
            tmp_node = doc.CreateElement("SOSOffSetInDegrees");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(SOSOffSetInDegrees.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("ScanFieldInDegrees");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(ScanFieldInDegrees.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("EffectivePole");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(NumOfEffectivePole.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("EnablePort");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(EnablePort.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("AtSyncPort");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(AtSyncPort.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("EnablePortActiveLevel");
            doc.DocumentElement.AppendChild(tmp_node);
            // Enum values are written by name, such as High or Discrete. The substring checks in
            // Deserialize read these back to the same values.
            tmp_text = doc.CreateTextNode(EnablePortActiveLevel.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("AtSyncPortActiveLevel");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(AtSyncPortActiveLevel.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("SpeedControlMode");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(SpeedControlMode.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("DiscreteSpeedControlPorts");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(DiscreteSpeedControlPorts.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("DiscreteSpeedSelection");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(DiscreteSpeedSelection.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("DiscreteSpeedsInLinesPerSec");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(DiscreteSpeedsInLinesPerSec.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("VariableSpeedEnablePortActiveLevel");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(VariableSpeedEnablePortActiveLevel.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("VariableSpeedEnablePort");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(VariableSpeedEnablePort.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("VariableSpeedRangeInLinesPerSec");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(VariableSpeedRangeInLinesPerSec.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("VariableSpeedSetPointInLinesPerSec");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(VariableSpeedSetPointInLinesPerSec.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);
            
            tmp_node = doc.CreateElement("SingleFacetMode");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(SingleFacetMode.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("SelectedFacets");
            doc.DocumentElement.AppendChild(tmp_node);
            // Written as uppercase hexadecimal with a 0x prefix, unlike the other numbers, to
            // match the base 16 parse in Deserialize.
            tmp_text = doc.CreateTextNode("0x" + SelectedFacets.ToString("X"));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);

            tmp_node = doc.CreateElement("LineInsetInPercentage");
            doc.DocumentElement.AppendChild(tmp_node);
            tmp_text = doc.CreateTextNode(LineInsetInPercentage.ToString(CultureInfo.InvariantCulture));
            tmp_node.AppendChild(tmp_text);
            rootElement.AppendChild(tmp_node);


            // The document's InnerXml includes the declaration, so the result starts with it and
            // is followed by the Data element.
            return doc.InnerXml;
        }

        #endregion


    }

    /// <summary>
    /// Holds stage controller connection settings and converts them to and from the child elements
    /// of a StageControllerConfig element. Unlike PolygonConfiguration, it catches nothing, so bad
    /// input surfaces as an exception.
    /// </summary>
    internal class StageConfig
    {
        /// <summary>
        /// Stays at the enum's default value unless the constructor finds a recognised vendor name.
        /// </summary>
        Vendor vendorName;
        string modelName = "";
        string versionNumber = "";
        /// <summary>
        /// Public as a field and also exposed through the Protocol property; both read and write
        /// the same value. ETHERCAT remains when the XML has no Protocol element or an unrecognised
        /// one.
        /// </summary>
        public Protocol protocolName = Protocol.ETHERCAT;
        string iPAddress = "";
        /// <summary>
        /// Zero until set. The string constructor fills it from a Port element parsed as a 32-bit
        /// integer.
        /// </summary>
        int port = 0;

        public Vendor Vendor
        {
            get
            {
                return vendorName;
            }
            set
            {
                vendorName = value;
            }
        }

        public string Model
        {
            get
            {
                return modelName;
            }
            set
            {
                modelName = value;
            }
        }

        public string Version
        {
            get
            {
                return versionNumber;
            }
            set
            {
                versionNumber = value;
            }
        }

        public Protocol Protocol
        {
            get
            {
                return protocolName;
            }
            set
            {
                protocolName = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return iPAddress;
            }
            set
            {
                iPAddress = value;
            }
        }

        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }
        /// <summary>
        /// Leaves every setting at its field initializer.
        /// </summary>
        public StageConfig()
        {
        }
        /// <summary>
        /// xmlCode is the content of the element, not the element itself. It is placed inside a
        /// newly created StageControllerConfig element, which is the form Serialize returns.
        /// Invalid markup throws XmlException from the InnerXml assignment.
        /// </summary>
        public StageConfig(string xmlCode)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement rootElement = xmlDoc.CreateElement("StageControllerConfig");
            rootElement.InnerXml = xmlCode;
            if (rootElement.Name == "StageControllerConfig")
            {
                // Empty content is rejected with FormatException, which reaches the caller.
                if (!rootElement.HasChildNodes)
                    throw new FormatException();

                // Only direct children are read. Names are matched exactly, and unknown names are
                // skipped.
                foreach (XmlNode node in rootElement)
                {
                    switch (node.Name)
                    {
                        case "Vendor":
                            string vendor = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            // Matching ignores case and works by substring, tested in this order.
                            // Text containing acs anywhere selects ACS even if it also contains
                            // another vendor's name, and text matching none leaves Vendor
                            // unchanged.
                            if (vendor.ToLower().Contains("acs"))
                                Vendor = Vendor.ACS;
                            else if (vendor.ToLower().Contains("yaskawa"))
                                Vendor = Vendor.YASKAWA;
                            else if (vendor.ToLower().Contains("deltatau"))
                                Vendor = Vendor.DELTATAU;

                            break;
                        case "Model":
                            Model = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Version":
                            Version = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case "Protocol":
                            string protocol = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            // Unlike the vendor, the protocol text must equal tcp or rs232
                            // exactly, ignoring case. Anything else, including ETHERCAT, keeps the
                            // current value, which is ETHERCAT for a new object.
                            switch (protocol.ToLower())
                            {
                                case "tcp":
                                    Protocol = Protocol.TCP;
                                    break;
                                case "rs232":
                                    Protocol = Protocol.RS232;
                                    break;
                            }
                            break;

                        case "IPAddress":
                            IPAddress = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case "Port":
                            // Non-numeric or out-of-range text throws FormatException or
                            // OverflowException out of the constructor.
                            Port = Convert.ToInt32(node.InnerText, CultureInfo.InvariantCulture);
                            break;

                    }
                }
            }
        }
        /// <summary>
        /// Produces only the six child elements, without the StageControllerConfig wrapper, since
        /// rootElement.InnerXml holds only the children. That is what the string constructor
        /// expects, so the output can be passed straight back to it.
        /// </summary>
        public string Serialize()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement rootElement = xmlDoc.CreateElement("StageControllerConfig");
            XmlElement vendorNodeElement = xmlDoc.CreateElement("Vendor");
            XmlElement modelNodeElement = xmlDoc.CreateElement("Model");
            XmlElement versionNodeElement = xmlDoc.CreateElement("Version");
            XmlElement protocolNodeElement = xmlDoc.CreateElement("Protocol");
            XmlElement iPAddressNodeElement = xmlDoc.CreateElement("IPAddress");
            XmlElement portNodeElement = xmlDoc.CreateElement("Port");
            // Vendor and Protocol are written by enum name. The constructor's lower-case checks
            // read ACS, YASKAWA, DELTATAU, TCP and RS232 back to the same values.
            XmlText vendorTextElement = xmlDoc.CreateTextNode(Vendor.ToString());
            XmlText modelTextElement = xmlDoc.CreateTextNode(Model);
            XmlText versionTextElement = xmlDoc.CreateTextNode(Version.ToString(CultureInfo.InvariantCulture));
            XmlText protocolTextElement = xmlDoc.CreateTextNode(Protocol.ToString());
            XmlText iPAddressTextElement = xmlDoc.CreateTextNode(IPAddress);
            XmlText portTextElement = xmlDoc.CreateTextNode(Port.ToString(CultureInfo.InvariantCulture));

            rootElement.AppendChild(vendorNodeElement);
            rootElement.AppendChild(modelNodeElement);
            rootElement.AppendChild(versionNodeElement);
            rootElement.AppendChild(protocolNodeElement);
            rootElement.AppendChild(iPAddressNodeElement);
            rootElement.AppendChild(portNodeElement);

            vendorNodeElement.AppendChild(vendorTextElement);
            modelNodeElement.AppendChild(modelTextElement);
            versionNodeElement.AppendChild(versionTextElement);
            protocolNodeElement.AppendChild(protocolTextElement);
            iPAddressNodeElement.AppendChild(iPAddressTextElement);
            portNodeElement.AppendChild(portTextElement);

            return rootElement.InnerXml;
        }
    }
}
