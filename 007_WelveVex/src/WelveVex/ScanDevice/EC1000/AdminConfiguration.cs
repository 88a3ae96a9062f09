using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// This file contains the LEC admin configuration, which is used to declare 
    /// the controller's network and communication parameters.
    /// The communication channels, and the broadcast flag are all declared here.
    /// This administrative file is indended to be modified only in exceptional conditions, so it 
    /// should not be editable from the user interface.
    /// Changes in this file require the controller to restart.
    /// </summary>
    public class AdminConfiguration
    {
        /// <summary>
        /// Admin configuration class constructor
        /// </summary>
        public AdminConfiguration()
        {
            DataChannel = new DataChannel();
            EventChannel = new Channel();
            PriorityChannel = new Channel();
            AliveChannel = new Channel();
            BCChannel = new BroadcastChannel();
            ControllerSettings = new AdminConfigSettings();
        }

        /// <summary>
        /// Serialized instance of BroadcastChannel containing BroadcastChannel configuration.
        /// </summary>
        public BroadcastChannel BCChannel
        {
            get { return _BCChannel; }
            set { _BCChannel = value; }
        }

        /// <summary>
        /// Serialized instance of Channel containing EventChannel configuration.
        /// </summary>
        public Channel EventChannel
        {
            get { return _EventChannel; }
            set { _EventChannel = value; }
        }

        /// <summary>
        /// Serialized instance of Channel containing PriorityChannel configuration.
        /// </summary>
        public Channel PriorityChannel
        {
            get { return _PriorityChannel; }
            set { _PriorityChannel = value; }
        }

        /// <summary>
        /// Serialized instance of Channel containing AliveChannel configuration.
        /// </summary>
        public Channel AliveChannel
        {
            get { return _AliveChannel; }
            set { _AliveChannel = value; }
        }

        /// <summary>
        /// Optional TCP channel port used 
        /// </summary>
        public int OptionalChannelPort
        {
            get { return _OptionalChannelPort; }
            set { _OptionalChannelPort = value; }
        }

        /// <summary>
        /// Flag that drives the SMC device to use the optional TCP/IP channel port.
        /// </summary>
        public bool OptionalChannelInUse
        {
            get { return _OptionalChannelInUse; }
            set { _OptionalChannelInUse = value; }
        }
        /// <summary>
        /// Data channel containing the file transfer communication parameters.
        /// </summary>
        public DataChannel DataChannel
        {
            get { return _dataChannel; }
            set { _dataChannel = value; }
        }
        /// <summary>
        /// Administrative settings.
        /// </summary>
        [XmlElement("Settings")]
        public AdminConfigSettings ControllerSettings
        {
            get { return _Settings;}
            set { _Settings = value; }
        }

        /// <summary>
        /// IP settings for the controller.
        /// </summary>
        public EthernetSettings IPSettings
        {
            get { return _IpSettings; }
            set { _IpSettings = value; }
        }

        /// <summary>
        /// Instantiates the AdminConfiguration class using an XML description of an existing LEC administrative structure.
        /// </summary>
        /// <param name="xmlCode">XML code defining the structure that will configure the administrative class.</param>
        /// <param name="state">State of deserialization after from the LEC class instantiator.</param>
        /// <returns>LEC administrative configuration based on the xmlCode.</returns>
        internal static AdminConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            // Deserialization never throws for bad content: failures are reported through state
            // and the partly filled configuration is still returned. Members missing from the XML
            // keep the defaults set by the constructor.
            state = new DeserializationState();

            AdminConfiguration controllerConfig = new AdminConfiguration();
            XmlDocument document = new XmlDocument();
            XmlNode controllerXMLNode = null;
            bool xmlDataFormatErrorOccurred = false;
            try
            {

                document.LoadXml(xmlCode);

                // Only top-level nodes named "Device" are examined, so a document whose root has
                // another name yields a default configuration with no error reported.
                foreach (XmlNode node in document.ChildNodes)
                {
                    controllerXMLNode = node;
                    if (node.Name == "Device")
                    {
                        if (node.Attributes != null)
                        {
                            // Only the first attribute is checked, whatever its name, so the type
                            // attribute must come first. An element with no attributes at all
                            // throws IndexOutOfRangeException, which is caught below as a data
                            // format error.
                            if (node.Attributes[0].InnerText == "AdminConfiguration")
                            {
                                foreach (XmlNode xmlNode in node.ChildNodes)
                                {
                                    // The current node is tracked so that a format error can name
                                    // the element that failed to parse.
                                    controllerXMLNode = xmlNode;
                                    // Unknown element names are ignored, and a repeated element
                                    // overwrites the value read earlier.
                                    switch (xmlNode.Name)
                                    {
                                        case "DataChannel":
                                            controllerConfig.DataChannel = new DataChannel(xmlNode.InnerXml);
                                            break;
                                        case "Priority":
                                            controllerConfig.PriorityChannel = new Channel(xmlNode.InnerXml);
                                            break;
                                        case "EventChannel":
                                            controllerConfig.EventChannel = new Channel(xmlNode.InnerXml);
                                            break;
                                        case "AliveChannel":
                                            controllerConfig.AliveChannel = new Channel(xmlNode.InnerXml);
                                            break;
                                        case "OptionalChannel":
                                            // The current node is passed by ref so that a failed
                                            // Port or InUse value is reported with its own child
                                            // element rather than OptionalChannel.
                                            ParseNumericProperties(controllerConfig, xmlNode, ref controllerXMLNode);
                                            break;
                                        case "BroadcastChannel":
                                            controllerConfig.BCChannel = new BroadcastChannel(xmlNode.InnerXml);
                                            break;
                                        case "Settings":
                                            // Assigns the backing field directly; the effect is
                                            // the same as using the ControllerSettings setter.
                                            controllerConfig._Settings = new AdminConfigSettings(xmlNode.InnerXml);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException xmlExc)
            {
                // Malformed XML leaves the returned configuration with whatever was parsed before
                // the exception, which is usually just the defaults.
                state.Success = false;
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Format error ({0})", xmlExc.Message);
            }
            catch (FormatException)
            {
                xmlDataFormatErrorOccurred = true;
            }
            catch (InvalidCastException)
            {
                xmlDataFormatErrorOccurred = true;
            }
            catch (ArgumentException)
            {
                xmlDataFormatErrorOccurred = true;
            }
            catch (IndexOutOfRangeException)
            {
                xmlDataFormatErrorOccurred = true;
            }
            // FormatException, InvalidCastException and ArgumentException all come from values
            // inside an element and share this single message.
            if (xmlDataFormatErrorOccurred)
            {
                state.Success = false;
                string invalidVal = string.Empty;
                // At most five characters of the failing element's XML are quoted. For example,
                // "12a45678" is shown as "12a45...".
                int invalidValueMaximalSize = 5;
                if (controllerXMLNode.InnerXml.Length > invalidValueMaximalSize)
                    invalidVal = controllerXMLNode.InnerXml.Substring(0, invalidValueMaximalSize);
                else
                    invalidVal = controllerXMLNode.InnerXml.Substring(0, controllerXMLNode.InnerText.Length);
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Invalid XML data format! (node:{0}, data:{1}...)",
                    controllerXMLNode.Name, invalidVal);
            }
            return controllerConfig;
        }

        /// <summary>
        /// Parses the XmlNode that contains numeric configuration for LEC device.
        /// </summary>
        /// <param name="c">Configuration that receives the parsed values.</param>
        /// <param name="node">Node holding the optional channel values.</param>
        /// <param name="currentNode">Last node being parsed.</param>
        private static void ParseNumericProperties(AdminConfiguration c, XmlNode node, ref XmlNode currentNode)
        {
            // Children other than Port and InUse are skipped, and a missing child leaves its
            // property at the default of 0 or false.
            foreach (XmlNode currNode in node.ChildNodes)
                {
                    currentNode = currNode;
                    switch (currNode.Name)
                    {
                        case "Port":
                            // XmlConvert requires an XML Schema integer with no culture
                            // formatting, so a value such as "1,000" throws FormatException.
                            c.OptionalChannelPort = XmlConvert.ToInt32(currNode.InnerText);
                            break;
                        case "InUse":
                            // Accepts "True" or "False" in any letter case, matching the
                            // bool.ToString output written by Serialize.
                            c.OptionalChannelInUse = Convert.ToBoolean(currNode.InnerText,
                                CultureInfo.InvariantCulture);
                            break;
                    }
                }
        }

        /// <summary>
        /// Creates an XML structure that corresponds to the defined LEC administrative configuration
        /// </summary>
        /// <returns>Xml string.</returns>
        public string Serialize(DeviceType deviceType)
        {
            // Child elements are written in a fixed order: DataChannel, Priority, EventChannel,
            // AliveChannel, OptionalChannel when present, BroadcastChannel, Settings. Deserialize
            // does not depend on this order.
            XmlDocument xmlDoc = new XmlDocument();

            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement root = xmlDoc.CreateElement("Device");
            root.SetAttribute("type", "AdminConfiguration");

            XmlNode declarationNode = xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            XmlNode deviceNode = xmlDoc.AppendChild(root);

            //.............................datachannel................................
            XmlElement dataChannelNode = xmlDoc.CreateElement("DataChannel");
            // The element is appended here and then appended again below. Appending a node that is
            // already a child of root moves it to the end, so it appears only once.
            xmlDoc.DocumentElement.AppendChild(dataChannelNode);

            // InnerXml is parsed as an XML fragment, so a channel whose Serialize output is
            // malformed throws XmlException here.
            dataChannelNode.InnerXml = _dataChannel.Serialize();

            XmlNode deviceNode1 = root.AppendChild(dataChannelNode);

            //.............................priority channel................................
            XmlElement priorityNode = xmlDoc.CreateElement("Priority");
            xmlDoc.DocumentElement.AppendChild(priorityNode);

            priorityNode.InnerXml = _PriorityChannel.Serialize();

            XmlNode deviceNode2 = root.AppendChild(priorityNode);

            //.............................event channel................................
            XmlElement eventChannelNode = xmlDoc.CreateElement("EventChannel");
            xmlDoc.DocumentElement.AppendChild(eventChannelNode);

            eventChannelNode.InnerXml = _EventChannel.Serialize();

            XmlNode deviceNode3 = root.AppendChild(eventChannelNode);

            //.............................alive channel................................
            XmlElement aliveChannelNode = xmlDoc.CreateElement("AliveChannel");
            xmlDoc.DocumentElement.AppendChild(aliveChannelNode);

            aliveChannelNode.InnerXml = _AliveChannel.Serialize();

            XmlNode deviceNode4 = root.AppendChild(aliveChannelNode);

            //.............................optional channel port................................
            if (deviceType == DeviceType.SMC)
            {
                XmlElement optionalChannelNode = xmlDoc.CreateElement("OptionalChannel");
                xmlDoc.DocumentElement.AppendChild(optionalChannelNode);

                XmlElement portNode = xmlDoc.CreateElement("Port");
                portNode.InnerText = OptionalChannelPort.ToString(CultureInfo.InvariantCulture);
                XmlNode deviceNode5 = optionalChannelNode.AppendChild(portNode);

                XmlElement inUseNode = xmlDoc.CreateElement("InUse");
                // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back.
                inUseNode.InnerText = OptionalChannelInUse.ToString();
                XmlNode deviceNode6 = optionalChannelNode.AppendChild(inUseNode);

                XmlNode deviceNode7 = root.AppendChild(optionalChannelNode);
            }

            //...............................broadcast channels..............................
            XmlElement BCChannelNode = xmlDoc.CreateElement("BroadcastChannel");
            xmlDoc.DocumentElement.AppendChild(BCChannelNode);

            BCChannelNode.InnerXml = _BCChannel.Serialize();

            XmlNode deviceNode8 = root.AppendChild(BCChannelNode);


            //...............................settings..............................
            XmlElement settingsNode = xmlDoc.CreateElement("Settings");
            xmlDoc.DocumentElement.AppendChild(settingsNode);

            settingsNode.InnerXml = _Settings.Serialize(deviceType);

            XmlNode deviceNode9 = root.AppendChild(settingsNode);


            // The result includes the utf-8 XML declaration, even though the returned value is a
            // .NET string.
            return xmlDoc.InnerXml;
        }


        private DataChannel _dataChannel;
        private Channel _PriorityChannel;
        private Channel _EventChannel;
        private BroadcastChannel _BCChannel;
        private AdminConfigSettings _Settings;
        private EthernetSettings _IpSettings;
        private int _OptionalChannelPort;
        private bool _OptionalChannelInUse;

        private Channel _AliveChannel;
    }
}
