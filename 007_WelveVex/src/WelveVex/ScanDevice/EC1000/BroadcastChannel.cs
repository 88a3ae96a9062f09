/*
 * Holds the address, port and two broadcast periods of a broadcast channel and converts them to
 * and from an XML fragment. Serialize writes the child elements without a wrapping element, and
 * the string constructor wraps such a fragment in a BroadcastChannel element before reading it, so
 * the output of one is the input of the other.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Broadcast channel class.
    /// <remarks>This type supports the Renbetix.Base infrastructure and is not intended to be used directly from your code.</remarks>
    /// </summary>
    public class BroadcastChannel
    {
        /// <summary>
        /// Default constructor for BroadcastChannel.
        /// </summary>
        public BroadcastChannel()
        {

        }

        /// <summary>
        /// Constructs BroadcastChannel from xml string.
        /// </summary>
        public BroadcastChannel(string xmlCode)
        {
            // The fragment is parsed inside a detached element so that it may hold several sibling
            // elements, which XmlDocument.InnerXml would reject because a document allows only one
            // root.
            XmlDocument document = new XmlDocument();
            XmlElement bcChannelConfig = document.CreateElement("BroadcastChannel");
            bcChannelConfig.InnerXml = xmlCode;

            if (bcChannelConfig.Name == "BroadcastChannel")
            {
                // Children with other names are skipped, a repeated element overwrites the value
                // read before it, and absent elements leave their properties at null or 0.
                foreach (XmlNode xmlNode in bcChannelConfig)
                {
                    switch (xmlNode.Name)
                    {
                        case "IP":
							IP = Convert.ToString(xmlNode.InnerText, CultureInfo.InvariantCulture);
							break;
                        case "Port":
                            // Text that is not an integer raises FormatException, which leaves the
                            // constructor; AdminConfiguration.Deserialize catches that type and
                            // reports it as a data format error.
                            Port = Convert.ToInt32(xmlNode.InnerText,
                                CultureInfo.InvariantCulture);
                            break;
                        case "BroadcastPeriod":
                            // Attributes are read by position, not by name: the first must be the
                            // type and the second the value, the order Serialize writes them in. A
                            // period with any other type is ignored.
                            switch (Convert.ToString(xmlNode.Attributes[0].Value, CultureInfo.InvariantCulture))
                            {
                                case "SystemInfo":
                                    SystemInfoBroadcastPeriod =
										Convert.ToUInt32(xmlNode.Attributes[1].Value, CultureInfo.InvariantCulture);
                                    break;
                                case "StatusInfo":
                                    StatusInfoBroadcastPeriod =
										Convert.ToUInt32(xmlNode.Attributes[1].Value, CultureInfo.InvariantCulture);
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// TCP/IP Destination address.
        /// </summary>
        public string IP
        {
            get { return _IP; }
            set { _IP = value; }
        }
        /// <summary>
        /// TCP/IP Port number.
        /// </summary>
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }
        /// <summary>
        /// System info broadcast period time (mS).
        /// </summary>
        public uint SystemInfoBroadcastPeriod
        {
            get { return _SystemInfoBroadcastPeriod; }
            set { _SystemInfoBroadcastPeriod = value; }
        }
        /// <summary>
        /// Status info broadcast period time (mS).
        /// </summary>
        public uint StatusInfoBroadcastPeriod
        {
            get { return _StatusInfoBroadcastPeriod; }
            set { _StatusInfoBroadcastPeriod = value; }
        }

        /// <summary>
        /// Creates an XML structure that corresponds to the defined broadcast channel
        /// </summary>
        /// <returns>Xml string.</returns>
        public string Serialize()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement bcRootElement = xmlDoc.CreateElement("BroadcastChannel");
            XmlElement ipNode  = xmlDoc.CreateElement("IP");
            XmlElement portNode = xmlDoc.CreateElement("Port");
            bcRootElement.AppendChild(ipNode);
            // Elements are written as IP, Port, then the SystemInfo and StatusInfo periods; the
            // constructor matches by name, so it accepts them in any order.
            XmlNode  ni1 = bcRootElement.AppendChild(portNode);

            XmlElement sysInfoPeriodNode = xmlDoc.CreateElement("BroadcastPeriod");
            sysInfoPeriodNode.SetAttribute("type", "SystemInfo");
            // Written with the invariant culture, so a period of 1000 gives value="1000", which
            // the constructor reads back with the same culture.
            sysInfoPeriodNode.SetAttribute("value", _SystemInfoBroadcastPeriod.ToString(CultureInfo.InvariantCulture));
            
            XmlNode ni2 = bcRootElement.AppendChild(sysInfoPeriodNode);


            XmlElement statusInfoPeriodNode = xmlDoc.CreateElement("BroadcastPeriod");
            statusInfoPeriodNode.SetAttribute("type", "StatusInfo");
            statusInfoPeriodNode.SetAttribute("value", _StatusInfoBroadcastPeriod.ToString(CultureInfo.InvariantCulture));
            
            XmlNode ni3 = bcRootElement.AppendChild(statusInfoPeriodNode);

            // Text is attached after the elements are placed, which does not change the order
            // because each text node goes into its own element.
            XmlText ipCode = xmlDoc.CreateTextNode(IP);
            XmlText portCode = xmlDoc.CreateTextNode(Port.ToString(CultureInfo.InvariantCulture));
            XmlNode ni4 = ipNode.AppendChild(ipCode);
            XmlNode ni5 = portNode.AppendChild(portCode);            

            // Only the children are returned, e.g. a Port of 5000 appears as <Port>5000</Port>
            // beside the IP and period elements; the caller supplies the enclosing element.
            return bcRootElement.InnerXml;
        }

        private string _IP;
        private int _Port;
        private uint _SystemInfoBroadcastPeriod;
        private uint _StatusInfoBroadcastPeriod;
    }
}
