/*
 * Converts the SyncMaster DeepLevel configuration between XML text and an object tree. Deserialize
 * parses a Data document, sends each recognised section element to the matching section
 * constructor, and reports failures through a DeserializationState instead of throwing for the
 * exception types it catches. Serialize works the other way: each section's Serialize returns only
 * the inner XML of its own wrapper, and the top-level method places that text under an element
 * named after the section. The names written there must therefore match the case labels in
 * Deserialize. Several ONOFF settings are read with inverted logic, so a true text becomes the
 * member with value 0 and a false text the member with value 1.
 */
using System;
using System.IO.Compression;
using WelveVex.ScanDevice.Base;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using DevComponents.DotNetBar.Controls;
using System.Globalization;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000.DeviceConfigClasses
{
    /// <summary>
    /// SyncMaster DeepLevel configuration data structure. 
    /// </summary>
    /// <remarks>This structure is to be serialized into xml (InnerXml) before it is
    /// written to a configuration file or passed to SyncMaster DeepLevel.</remarks>
    internal class SyncMasterConfiguration
    {
        /// <summary>
        /// Written as the rev attribute of the Data root by Serialize; Deserialize does not read it
        /// back.
        /// </summary>
        private string SyncMasterVersion = @"1.0";

        /// <summary>
        /// Every section starts as a fresh instance, so a document that lacks a section still
        /// yields an object whose Serialize can call into each section.
        /// </summary>
        public SyncMasterConfiguration()
        {
            //set default values
            StageControllerConfig = new StageConfig();
            StagePara = new StageParameters();
            Encoder = new Encoder();
            Synchronization = new Synchronization();
            Logging = new SyncMasterLogging();
        }

        /// <summary>
        /// A configuration is returned even on failure. Sections parsed before the error are kept
        /// and the rest stay at their defaults, so callers must check state before using the
        /// result. Exceptions other than the four caught types, such as an OverflowException from a
        /// numeric conversion, propagate out of this method.
        /// </summary>
        internal static SyncMasterConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            state = new DeserializationState();
            SyncMasterConfiguration syncMasterConfig = new SyncMasterConfiguration();
            XmlDocument doc = new XmlDocument();
            // Tracks the node being parsed so a parsing error can name it. It ends at the
            // top-level section element, because section constructors parse their own children
            // internally.
            XmlNode currentNode = null;
            bool parsingError = false;
            try
            {
                #region parsing the xml code for SyncMaster configuration
                // Malformed text throws XmlException here, which is handled below using the
                // parser's message.
                doc.LoadXml(xmlCode);
                // The XML declaration is also a child node. Its name is not Data, so it is
                // skipped.
                foreach (XmlNode docChildNode in doc.ChildNodes)
                {
                    currentNode = docChildNode;
                    // Only a root named Data whose first attribute reads SyncMasterConfig is
                    // parsed. Serialize writes type as the first attribute, so its own output
                    // qualifies. Any other root yields the default configuration with no error
                    // recorded.
                    if (docChildNode.Name == @"Data" && docChildNode.Attributes != null && docChildNode.Attributes[0].InnerText == "SyncMasterConfig")
                    {
                        foreach (XmlNode dataNode in docChildNode.ChildNodes)
                        {
                            currentNode = dataNode;
                            // Unknown element names are ignored and section order does not matter.
                            // A repeated section replaces the earlier one, because the last
                            // constructor call wins.
                            switch (dataNode.Name)
                            {
                                // Each section receives only its element's inner XML and wraps it
                                // again itself before reading it.
                                case @"StageControllerConfig":
                                    syncMasterConfig.StageControllerConfig = new StageConfig(dataNode.InnerXml);
                                    break;

                                case @"StageParameters":
                                    syncMasterConfig.StagePara = new StageParameters(dataNode.InnerXml);
                                    break;

                                case @"Encoder":
                                    syncMasterConfig.Encoder = new Encoder(dataNode.InnerXml);
                                    break;

                                case @"Synchronization":
                                    syncMasterConfig.Synchronization = new Synchronization(dataNode.InnerXml);
                                    break;

                                case @"Logging":
                                    syncMasterConfig.Logging = new SyncMasterLogging(dataNode.InnerXml);
                                    break;
                            }
                        }
                    }
                }
                #endregion
            }
            catch (XmlException xe)
            {
                // An XmlException can also come from a section constructor that assigns a
                // malformed fragment to InnerXml. Both cases are reported here with the parser's
                // text.
                state.Success = false;
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Error reading SyncMaster Configuration. {0}", xe.Message);
            }
            catch (FormatException)
            {
                // Conversion failures inside a section constructor end up here, including its own
                // FormatException for an empty section. The failing node is then named in the
                // message built below.
                parsingError = true;
            }
            catch (InvalidCastException)
            {
                parsingError = true;
            }
            catch (ArgumentException)
            {
                parsingError = true;
            }
            //Parsing Error - let's return the node where parsing failed
            if (parsingError)
            {
                state.Success = false;
                string innerText = string.Empty;
                // Caps the snippet shown in the message. For a StageParameters section whose inner
                // XML begins with <XTravelRangeInMm>, the message reads "...staring at
                // '<StageParameters><XTra..'".
                int maxInnerTextLength = 5;
                if (currentNode.InnerXml.Length > maxInnerTextLength)
                {
                    innerText = currentNode.InnerXml.Substring(0, maxInnerTextLength);
                }
                else
                {
                    innerText = currentNode.InnerXml.Substring(0, currentNode.InnerText.Length);
                }

                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Error reading SyncMaster configuration. Parsing error occurred staring at '<{0}>{1}..'", currentNode.Name, innerText);

            }

            return syncMasterConfig;
        }


        /// <summary>
        /// Builds the whole document, declaration included, and returns it as one string. The
        /// section order written here is the order a reader will meet them.
        /// </summary>
        public string Serialize(DeviceType deviceType)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = null;
            // No document element exists yet, so InsertBefore places the declaration first, and
            // the root appended next follows it.
            xmldecl = doc.CreateXmlDeclaration(@"1.0", @"utf-8", null);
            XmlElement firmwareRoot = doc.CreateElement(@"Data");
            firmwareRoot.SetAttribute(@"type", @"SyncMasterConfig");
            firmwareRoot.SetAttribute(@"rev", SyncMasterVersion);
            doc.InsertBefore(xmldecl, doc.DocumentElement);
            doc.AppendChild(firmwareRoot);

            XmlElement deviceConfigElm = doc.CreateElement(@"StageControllerConfig");
            //append above element to the document. This is needed before retrieving inner XML since otherwise
            //the XML declaration <?xml version="1.0" encoding="utf-8"?> will be appended at the time we calling ".InnerXml"
            doc.DocumentElement.AppendChild(deviceConfigElm);
            deviceConfigElm.InnerXml = this.StageControllerConfig.Serialize();
            // deviceConfigElm is already the last child of firmwareRoot, which is the document
            // element. This append removes it and adds it again in the same place.
            firmwareRoot.AppendChild(deviceConfigElm);  //should not merge the tag since each sub node has a tag name. This is to simplify the parsing.

            // Each following section repeats the same steps: create the element, attach it, fill
            // its inner XML from the section's Serialize, then append it again.
            XmlElement stageParaElm = doc.CreateElement(@"StageParameters");
            doc.DocumentElement.AppendChild(stageParaElm);
            stageParaElm.InnerXml = this.StagePara.Serialize();
            firmwareRoot.AppendChild(stageParaElm);

            XmlElement encoderElm = doc.CreateElement(@"Encoder");
            doc.DocumentElement.AppendChild(encoderElm);
            encoderElm.InnerXml = this.Encoder.Serialize();
            firmwareRoot.AppendChild(encoderElm);

            XmlElement syncElm = doc.CreateElement(@"Synchronization");
            doc.DocumentElement.AppendChild(syncElm);
            syncElm.InnerXml = this.Synchronization.Serialize();
            firmwareRoot.AppendChild(syncElm);

            XmlElement loggingElm = doc.CreateElement(@"Logging");
            doc.DocumentElement.AppendChild(loggingElm);
            loggingElm.InnerXml = this.Logging.Serialize();
            firmwareRoot.AppendChild(loggingElm);

            // The document's InnerXml includes the declaration and the root with its type and rev
            // attributes.
            return doc.InnerXml;
        }

        private StageConfig stageConfig;
        public StageConfig StageControllerConfig
        {
            get { return stageConfig; }
            set { stageConfig = value; }
        }

        private StageParameters stageParameters;
        public StageParameters StagePara
        {
            get { return stageParameters; }
            set { stageParameters = value; }
        }

        private Encoder encoder;
        public Encoder Encoder
        {
            get { return encoder; }
            set { encoder = value; }
        }

        private Synchronization synchronization;
        public Synchronization Synchronization
        {
            get { return synchronization; }
            set { synchronization = value; }
        }

        public bool SyncMasterEnabled { get; set; }

        private SyncMasterLogging syncMasterLogging;
        public SyncMasterLogging Logging
        {
            get { return syncMasterLogging; }
            set { syncMasterLogging = value; }
        }
    }

    /// <summary>
    /// Holds stage geometry and per-axis settings. It is built from the inner XML of a
    /// StageParameters element and written back under the same element names. Values missing from
    /// the input keep their defaults: zero, an empty string or ONOFF.False.
    /// </summary>
    internal class StageParameters
    {
        /// <summary>
        /// Selects which axis's properties ReadNodeChild fills.
        /// </summary>
        private enum AXis2D
        {
            XAxis,
            YAxis
        }

        private int orientationRelativeToSystem;
        public int OrientationRelativeToSystemInDeg
        {
            get { return orientationRelativeToSystem; }
            set { orientationRelativeToSystem = value; }
        }

        private float orthogonality;
        public float Orthogonality
        {
            get { return orthogonality; }
            set { orthogonality = value; }
        }

        private float xTravelRange;
        public float XTravelRangeInMm
        {
            get { return xTravelRange; }
            set { xTravelRange = value; }
        }

        private float yTravelRange;
        public float YTravelRangeInMm
        {
            get { return yTravelRange; }
            set { yTravelRange = value; }
        }

        private float xHomeOffFromEndOfTravel;
        public float XHomeOffSetInMm
        {
            get { return xHomeOffFromEndOfTravel; }
            set { xHomeOffFromEndOfTravel = value; }
        }

        private float yHomeOffFromEndOfTravel;
        public float YHomeOffSetInMm
        {
            get { return yHomeOffFromEndOfTravel; }
            set { yHomeOffFromEndOfTravel = value; }
        }

        private int xAxisID;
        public int XAxisID
        {
            get { return xAxisID; }
            set { xAxisID = value; }
        }

        private ONOFF xAxisDirSameAsCartesian = ONOFF.False;
        public ONOFF XAxisDirSameAsCartesian
        {
            get { return xAxisDirSameAsCartesian; }
            set { xAxisDirSameAsCartesian = value; }
        }

        private string xAxisHomeCommand = string.Empty;
        public string XAxisHomeCommand
        {
            get { return xAxisHomeCommand; }
            set { xAxisHomeCommand = value; }
        }

        private string xAxisHomeStatus = string.Empty;
        public string XAxisHomeStatus
        {
            get { return xAxisHomeStatus; }
            set { xAxisHomeStatus = value; }
        }

        private int yAxisID;
        public int YAxisID
        {
            get { return yAxisID; }
            set { yAxisID = value; }
        }

        private ONOFF yAxisDirSameAsCartesian = ONOFF.False;
        public ONOFF YAxisDirSameAsCartesian
        {
           get { return yAxisDirSameAsCartesian; }
            set { yAxisDirSameAsCartesian = value; }
        }

        private string yAxisHomeCommand = string.Empty;
        public string YAxisHomeCommand
        {
            get { return yAxisHomeCommand; }
            set { yAxisHomeCommand = value; }
        }

        private string yAxisHomeStatus = string.Empty;
        public string YAxisHomeStatus
        {
            get { return yAxisHomeStatus; }
            set { yAxisHomeStatus = value; }
        }

        private float trackingDelay;
        public float TrackingDelayInMs
        {
            get { return trackingDelay; }
            set { trackingDelay = value; }
        }

        private float xGalvoOriginOffset;
        public float XGalvoOriginOffsetInMm
        {
            get { return xGalvoOriginOffset; }
            set { xGalvoOriginOffset = value; }
        }

        private float yGalvoOriginOffset;
        public float YGalvoOriginOffsetInMm
        {
            get { return yGalvoOriginOffset; }
            set { yGalvoOriginOffset = value; }
        }


        public StageParameters()
        {
        }

        /// <summary>
        /// Parses a fragment of child elements. XmlException from malformed text, and
        /// FormatException or OverflowException from number conversion, all escape to the caller.
        /// </summary>
        public StageParameters(string xmlCode)
        {
            XmlDocument doc = new XmlDocument();
            // The fragment is parsed by assigning it as the inner XML of a fresh element, so it
            // may hold several sibling elements without a single root.
            XmlElement node = doc.CreateElement(@"StageParameters");
            node.InnerXml = xmlCode;

            // Always true, since the element was just created with this name.
            if (node.Name == @"StageParameters")
            {
                // An empty fragment is rejected with FormatException, which Deserialize reports as
                // a parsing error.
                if (!node.HasChildNodes)
                {
                    throw new FormatException();
                }

                //node has child nodes
                foreach (XmlNode child in node)
                {
                    switch (child.Name)
                    {
                        case @"OrientationRelativeToSystemInDeg":
                            // Parsed as an integer, so text such as "90.0" throws FormatException.
                            this.OrientationRelativeToSystemInDeg = Convert.ToInt32(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"Orthogonality":
                            // Numbers are parsed with the invariant culture, so "12.5" always
                            // means twelve and a half whatever the UI culture is. Serialize writes
                            // them the same way.
                            this.Orthogonality = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"XTravelRangeInMm":
                            this.XTravelRangeInMm = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"YTravelRangeInMm":
                            this.YTravelRangeInMm = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"TrackingDelayInMs":
                            this.TrackingDelayInMs = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"XGalvoOriginOffsetInMm":
                            this.XGalvoOriginOffsetInMm = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"YGalvoOriginOffsetInMm":
                            this.YGalvoOriginOffsetInMm = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        // The element name spells Offset while the property spells OffSet.
                        // Serialize writes the element spelling, so a round trip matches.
                        case @"XHomeOffsetInMm":
                            this.XHomeOffSetInMm = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"YHomeOffsetInMm":
                            this.YHomeOffSetInMm = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        // Axis elements hold nested children. These are passed to ReadNodeChild
                        // together with the axis to fill.
                        case @"XAxis":
                            ReadNodeChild(child.InnerXml, AXis2D.XAxis);
                            break;

                        case @"YAxis":
                            ReadNodeChild(child.InnerXml, AXis2D.YAxis);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the children of the StageParameters element, not the element itself;
        /// SyncMasterConfiguration.Serialize supplies the wrapper. Output order: X and Y travel
        /// range, tracking delay, X and Y galvo offset, X and Y home offset, orientation,
        /// orthogonality, then XAxis and YAxis.
        /// </summary>
        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();

            //create elements
            XmlElement stageConfigElm = doc.CreateElement(@"StageParameters");
            XmlElement xTravelRangeElm = doc.CreateElement(@"XTravelRangeInMm");
            XmlElement yTravelRangeElm = doc.CreateElement(@"YTravelRangeInMm");
            XmlElement trackingDelayElm = doc.CreateElement(@"TrackingDelayInMs");
            XmlElement xOriginOffsetElm = doc.CreateElement(@"XGalvoOriginOffsetInMm");
            XmlElement yOriginOffsetElm = doc.CreateElement(@"YGalvoOriginOffsetInMm");
            XmlElement xHomeOffsetElm = doc.CreateElement(@"XHomeOffsetInMm");
            XmlElement yHomeOffsetElm = doc.CreateElement(@"YHomeOffsetInMm");
            XmlElement orientNSyncElm = doc.CreateElement(@"OrientationRelativeToSystemInDeg");
            XmlElement orthogonalityElm = doc.CreateElement(@"Orthogonality");
            XmlElement xAxisElm = doc.CreateElement(@"XAxis");
            // Both axes use the same child names, so only their parent element, XAxis or YAxis,
            // tells them apart.
            XmlElement xAxiyDirElm = doc.CreateElement(@"DirSameAsCartesian");
            XmlElement xAxisIDElm = doc.CreateElement(@"ID");
            XmlElement xAxisHomeCmdElm = doc.CreateElement(@"HomeCmd");
            XmlElement xAxisHomeStatusElm = doc.CreateElement(@"HomeStatus");
            XmlElement yAxisElm = doc.CreateElement(@"YAxis");
            XmlElement yAxiyDirElm = doc.CreateElement(@"DirSameAsCartesian");
            XmlElement yAxisIDElm = doc.CreateElement(@"ID");
            XmlElement yAxisHomeCmdElm = doc.CreateElement(@"HomeCmd");
            XmlElement yAxisHomeStatusElm = doc.CreateElement(@"HomeStatus");

            //values
            XmlText xTravelRangeText = doc.CreateTextNode(this.XTravelRangeInMm.ToString(CultureInfo.InvariantCulture));
            // These texts use the invariant culture to match the parsing in the constructor. As a
            // result, 1.5 is written as "1.5" even under a culture with a comma separator.
            XmlText yTravelRangeText = doc.CreateTextNode(this.YTravelRangeInMm.ToString(CultureInfo.InvariantCulture));
            XmlText TrackingDelayText = doc.CreateTextNode(this.TrackingDelayInMs.ToString(CultureInfo.InvariantCulture));
            XmlText xOriginOffsetText = doc.CreateTextNode(this.XGalvoOriginOffsetInMm.ToString(CultureInfo.InvariantCulture));
            XmlText yOriginOffsetText = doc.CreateTextNode(this.YGalvoOriginOffsetInMm.ToString(CultureInfo.InvariantCulture));
            XmlText xHomeOffsetText = doc.CreateTextNode(this.XHomeOffSetInMm.ToString(CultureInfo.InvariantCulture));
            XmlText yHomeOffsetText = doc.CreateTextNode(this.YHomeOffSetInMm.ToString(CultureInfo.InvariantCulture));
            XmlText orientationText = doc.CreateTextNode(this.OrientationRelativeToSystemInDeg.ToString(CultureInfo.InvariantCulture));
            XmlText orthogonalityText = doc.CreateTextNode(this.Orthogonality.ToString(CultureInfo.InvariantCulture));
            XmlText xAxisIDText = doc.CreateTextNode(this.XAxisID.ToString(CultureInfo.InvariantCulture));
            XmlText xAxisCmdText = doc.CreateTextNode(this.XAxisHomeCommand.ToString(CultureInfo.InvariantCulture));
            XmlText xAxisStatusText = doc.CreateTextNode(this.XAxisHomeStatus.ToString(CultureInfo.InvariantCulture));
            // An ONOFF value is written as its enum member name, not as a number.
            XmlText xAxisDirText = doc.CreateTextNode(this.XAxisDirSameAsCartesian.ToString());
            XmlText yAxisIDText = doc.CreateTextNode(this.YAxisID.ToString(CultureInfo.InvariantCulture));
            XmlText yAxisCmdText = doc.CreateTextNode(this.YAxisHomeCommand.ToString(CultureInfo.InvariantCulture));
            XmlText yAxisStatusText = doc.CreateTextNode(this.YAxisHomeStatus.ToString(CultureInfo.InvariantCulture));
            XmlText yAxisDirText = doc.CreateTextNode(this.YAxisDirSameAsCartesian.ToString());

            //add elements to above
            xAxisElm.AppendChild(xAxiyDirElm);
            xAxisElm.AppendChild(xAxisIDElm);
            xAxisElm.AppendChild(xAxisHomeCmdElm);
            xAxisElm.AppendChild(xAxisHomeStatusElm);
            yAxisElm.AppendChild(yAxiyDirElm);
            yAxisElm.AppendChild(yAxisIDElm);
            yAxisElm.AppendChild(yAxisHomeCmdElm);
            yAxisElm.AppendChild(yAxisHomeStatusElm);

            //put everything together
            stageConfigElm.AppendChild(xTravelRangeElm);
            stageConfigElm.AppendChild(yTravelRangeElm);
            stageConfigElm.AppendChild(trackingDelayElm);
            stageConfigElm.AppendChild(xOriginOffsetElm);
            stageConfigElm.AppendChild(yOriginOffsetElm);
            stageConfigElm.AppendChild(xHomeOffsetElm);
            stageConfigElm.AppendChild(yHomeOffsetElm);
            stageConfigElm.AppendChild(orientNSyncElm);
            stageConfigElm.AppendChild(orthogonalityElm);
            stageConfigElm.AppendChild(xAxisElm);
            stageConfigElm.AppendChild(yAxisElm);

            // Text nodes are attached after the tree is built. Attaching them earlier would give
            // the same result, because order only matters among siblings.
            xTravelRangeElm.AppendChild(xTravelRangeText);
            yTravelRangeElm.AppendChild(yTravelRangeText);
            trackingDelayElm.AppendChild(TrackingDelayText);
            xOriginOffsetElm.AppendChild(xOriginOffsetText);
            yOriginOffsetElm.AppendChild(yOriginOffsetText);
            xHomeOffsetElm.AppendChild(xHomeOffsetText);
            yHomeOffsetElm.AppendChild(yHomeOffsetText);
            orientNSyncElm.AppendChild(orientationText);
            orthogonalityElm.AppendChild(orthogonalityText);
            xAxiyDirElm.AppendChild(xAxisDirText);
            xAxisIDElm.AppendChild(xAxisIDText);
            xAxisHomeCmdElm.AppendChild(xAxisCmdText);
            xAxisHomeStatusElm.AppendChild(xAxisStatusText);
            yAxiyDirElm.AppendChild(yAxisDirText);
            yAxisIDElm.AppendChild(yAxisIDText);
            yAxisHomeCmdElm.AppendChild(yAxisCmdText);
            yAxisHomeStatusElm.AppendChild(yAxisStatusText);



            return stageConfigElm.InnerXml;
        }

        /// <summary>
        /// Fills one axis's direction, ID, home command and home status from the children of an
        /// XAxis or YAxis element. Children with other names are ignored.
        /// </summary>
        private void ReadNodeChild(string xmlCode, AXis2D axis)
        {
            string axisStr = axis == AXis2D.XAxis ? @"XAxis" : @"YAxis";
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement(axisStr);
            node.InnerXml = xmlCode;

            // Always true, because node was created as XAxis or YAxis.
            if (node.Name.Contains(@"Axis")) //root Node
            {
                foreach (XmlNode child in node)
                {
                    switch (child.Name)
                    {
                        case @"DirSameAsCartesian":
                            // Inverted: the text "true" gives the ONOFF member with value 0, and
                            // "false" gives the one with value 1. Convert.ToBoolean accepts these
                            // words in any letter case and throws FormatException for anything
                            // else, such as "1".
                            var val = !Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture)? 1: 0;  //revert as logic is different in OEM file
                            var onOff = (ONOFF)val;
                            if (axis == AXis2D.XAxis)
                            {
                                XAxisDirSameAsCartesian = onOff;
                            }
                            else
                            {
                                YAxisDirSameAsCartesian = onOff;
                            }
                            break;

                        case @"ID":
                            if (axis == AXis2D.XAxis)
                            {
                                // Parsed as a 16-bit integer although the property is an int. An
                                // ID outside -32768 to 32767 therefore throws OverflowException,
                                // which Deserialize does not catch.
                                this.XAxisID = Convert.ToInt16(child.InnerText, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.YAxisID = Convert.ToInt16(child.InnerText, CultureInfo.InvariantCulture);

                            }
                            break;

                        case @"HomeCmd":
                            if (axis == AXis2D.XAxis)
                            {
                                // Commands and statuses are taken as raw text, so an empty element
                                // gives an empty string.
                                this.XAxisHomeCommand = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.YAxisHomeCommand = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                            }
                            break;

                        case @"HomeStatus":
                            if (axis == AXis2D.XAxis)
                            {
                                this.XAxisHomeStatus = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.YAxisHomeStatus = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the synchronization settings. Parsing and writing follow the same pattern as
    /// StageParameters, and only the inner XML of a Synchronization element is returned.
    /// </summary>
    internal class Synchronization
    {

        private float stagePosUpdateIntervalInMs;
        public float StagePosUpdateIntervalInMs
        {
            get { return stagePosUpdateIntervalInMs; }
            set { stagePosUpdateIntervalInMs = value; }
        }

        private ONOFF waitForStage = ONOFF.False;
        public ONOFF WaitForStage
        {
            get { return waitForStage; }
            set { waitForStage = value; }
        }

        private float lPFCoeff;
        public float LPFCoeff
        {
            get { return lPFCoeff; }
            set { lPFCoeff = value; }
        }

        private ONOFF limitVectorSize = ONOFF.False;
        public ONOFF LimitVectorSize
        {
            get { return limitVectorSize; }
            set { limitVectorSize = value; }
        }

        private uint vectorSizeInPercentageOfFOV;
        public uint VectorSizeInPercentageOfFOV
        {
            get { return vectorSizeInPercentageOfFOV; }
            set { vectorSizeInPercentageOfFOV = value; }
        }

        public Synchronization()
        {
        }

        /// <summary>
        /// Throws FormatException for an empty fragment. Children with other names are skipped,
        /// leaving their properties at their defaults.
        /// </summary>
        public Synchronization(string xmlCode)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement(@"Synchronization");
            node.InnerXml = xmlCode;

            if (node.Name == @"Synchronization")
            {
                if (!node.HasChildNodes)
                {
                    throw new FormatException();
                }

                //node has child nodes
                foreach (XmlNode child in node)
                {
                    switch (child.Name)
                    {
                        case @"StagePosUpdateIntervalInMs":
                            this.StagePosUpdateIntervalInMs = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"WaitForStage":
                            // Inverted like the axis direction: "true" gives value 0 and "false"
                            // gives value 1.
                            var val = Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture) ? 0 : 1;  //revert OEM logic
                            this.WaitForStage = (ONOFF)val;
                            break;

                        case @"LPFCoeff":
                            this.LPFCoeff = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"LimitVectorSize":
                            // Negating the test gives the same mapping as WaitForStage: "true"
                            // maps to 0 and "false" maps to 1.
                            var val2 = !Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture) ? 1 : 0;  //revert OEM logic
                             this.LimitVectorSize = (ONOFF)val2;
                            break;

                        case @"VectorSizeInPercentageOfFOV":
                            // Unsigned, so text such as "-5" throws OverflowException, which is
                            // not among the exceptions Deserialize catches.
                            this.VectorSizeInPercentageOfFOV = Convert.ToUInt32(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Writes five children in a fixed order: update interval, wait flag, filter coefficient,
        /// limit flag and vector size.
        /// </summary>
        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();

            //create elements
            XmlElement syncConfigElm = doc.CreateElement(@"Synchronization");
            XmlElement stageUpdateElm = doc.CreateElement(@"StagePosUpdateIntervalInMs");
            XmlElement waitForStageElm = doc.CreateElement(@"WaitForStage");
            XmlElement lPFCoeffElm = doc.CreateElement(@"LPFCoeff");
            XmlElement limitVSElm = doc.CreateElement(@"LimitVectorSize");
            XmlElement vSPerFOVElm = doc.CreateElement(@"VectorSizeInPercentageOfFOV");

            //values
            XmlText stageupdateText = doc.CreateTextNode(this.StagePosUpdateIntervalInMs.ToString(CultureInfo.InvariantCulture));
            // ONOFF values are written by their enum member names.
            XmlText waitForStageText = doc.CreateTextNode(this.WaitForStage.ToString(CultureInfo.InvariantCulture));
            XmlText lPFCoeffText = doc.CreateTextNode(this.LPFCoeff.ToString(CultureInfo.InvariantCulture));
            XmlText limitVSText = doc.CreateTextNode(this.LimitVectorSize.ToString(CultureInfo.InvariantCulture));
            XmlText vSPerFOVText = doc.CreateTextNode(this.VectorSizeInPercentageOfFOV.ToString(CultureInfo.InvariantCulture));

            //put everything together
            syncConfigElm.AppendChild(stageUpdateElm);
            syncConfigElm.AppendChild(waitForStageElm);
            syncConfigElm.AppendChild(lPFCoeffElm);
            syncConfigElm.AppendChild(limitVSElm);
            syncConfigElm.AppendChild(vSPerFOVElm);

            stageUpdateElm.AppendChild(stageupdateText);
            waitForStageElm.AppendChild(waitForStageText);
            lPFCoeffElm.AppendChild(lPFCoeffText);
            limitVSElm.AppendChild(limitVSText);
            vSPerFOVElm.AppendChild(vSPerFOVText);

            return syncConfigElm.InnerXml;
        }
    }

    /// <summary>
    /// Holds the log settings: enable flag, file name and roll-over size.
    /// </summary>
    internal class SyncMasterLogging
    {
        private string logFileName = string.Empty;
        public string LogFileName
        {
            get { return logFileName; }
            set { logFileName = value; }
        }

        private ONOFF loggingEnabled = ONOFF.False;
        public ONOFF Enabled
        {
            get { return loggingEnabled; }
            set { loggingEnabled = value; }
        }

        private float rollOverSizeInMB;
        public float RollOverSizeInMB
        {
            get { return rollOverSizeInMB; }
            set { rollOverSizeInMB = value; }
        }

        public SyncMasterLogging()
        {
        }

        /// <summary>
        /// The fragment is wrapped in an element named Channel. That name only serves the check
        /// below, which always passes.
        /// </summary>
        public SyncMasterLogging(string xmlCode)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement(@"Channel");
            node.InnerXml = xmlCode;

            if (node.Name == @"Channel")
            {
                if (!node.HasChildNodes)
                {
                    throw new FormatException();
                }

                //node has child nodes
                foreach (XmlNode child in node)
                {
                    switch (child.Name)
                    {
                        case @"Enabled":
                            // Same inversion as in Synchronization: "true" gives 0 and "false"
                            // gives 1.
                            var val = Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture) ? 0 : 1;    //revert OEM logic
                           this.Enabled = (ONOFF)val;
                            break;

                        case @"LogFileName":
                            this.LogFileName = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case @"RollOverSizeInMB":
                            this.RollOverSizeInMB = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }

        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();

            //create elements
            XmlElement syncConfigElm = doc.CreateElement(@"SyncMasterLogging");
            XmlElement enabledElm = doc.CreateElement(@"Enabled");
            XmlElement logNameElm = doc.CreateElement(@"LogFileName");
            XmlElement rollOverElm = doc.CreateElement(@"RollOverSizeInMB");

            //values
            XmlText enabledText = doc.CreateTextNode(this.Enabled.ToString(CultureInfo.InvariantCulture));
            XmlText logNameText = doc.CreateTextNode(this.LogFileName.ToString(CultureInfo.InvariantCulture));
            XmlText rollOverText = doc.CreateTextNode(this.RollOverSizeInMB.ToString(CultureInfo.InvariantCulture));

            //put everything together
            syncConfigElm.AppendChild(enabledElm);
            syncConfigElm.AppendChild(logNameElm);
            syncConfigElm.AppendChild(rollOverElm);     

            enabledElm.AppendChild(enabledText);
            logNameElm.AppendChild(logNameText);
            rollOverElm.AppendChild(rollOverText);     
    
            return syncConfigElm.InnerXml;
        }
    }
}
