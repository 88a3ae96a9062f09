using System;
using System.Globalization;
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The Settings section of the admin configuration: the controller's name, head, client and
    /// pendant, its serial ports and their speeds, its passwords and logging level (elements named
    /// as in LorneLor's AdminConfigData Settings section, enums written by name), and for an SMC
    /// its IP settings (elements named as the properties; the EC1000's admin configuration has
    /// none).
    /// </summary>
    public class AdminConfigSettings
    {
        public AdminConfigSettings()
        {
        }

        public AdminConfigSettings(String xmlCode)
        {
            XmlDocument document = new XmlDocument();
            XmlElement element = document.CreateElement("Settings");
            element.InnerXml = xmlCode;

            foreach (XmlNode childNode in element)
            {
                switch (childNode.Name)
                {
                    case "FriendlyName":
                        FriendlyName = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "HeadSerialNumber":
                        HeadSerialNumber = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "LocalMode":
                        LocalMode = System.Convert.ToBoolean(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "BreakOK":
                        BreakOk = System.Convert.ToBoolean(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "Client":
                        Client = (EC1000ClientType)Enum.Parse(typeof(EC1000ClientType), childNode.InnerText, true);
                        break;
                    case "Pendant":
                        Pendant = (EC1000PendantType)Enum.Parse(typeof(EC1000PendantType), childNode.InnerText, true);
                        break;
                    case "PendantPort":
                        PendantPort = (Comport)Enum.Parse(typeof(Comport), childNode.InnerText, true);
                        break;
                    case "APIPort":
                        ApiPort = (Comport)Enum.Parse(typeof(Comport), childNode.InnerText, true);
                        break;
                    case "MotionPort":
                        MotionPort = (Comport)Enum.Parse(typeof(Comport), childNode.InnerText, true);
                        break;
                    case "LaserPort":
                        LaserPort = (Comport)Enum.Parse(typeof(Comport), childNode.InnerText, true);
                        break;
                    case "DebugPort":
                        DebugPort = (Comport)Enum.Parse(typeof(Comport), childNode.InnerText, true);
                        break;
                    case "DFMPort":
                        DfmPort = (Comport)Enum.Parse(typeof(Comport), childNode.InnerText, true);
                        break;
                    case "PendantPortSpeed":
                        PendantPortSpeed = System.Convert.ToUInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "APIPortSpeed":
                        ApiPortSpeed = System.Convert.ToUInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "MotionPortSpeed":
                        MotionPortSpeed = System.Convert.ToUInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "LaserPortSpeed":
                        LaserPortSpeed = System.Convert.ToUInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "DebugPortSpeed":
                        DebugPortSpeed = System.Convert.ToUInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "DFMPortSpeed":
                        DfmPortSpeed = System.Convert.ToUInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "User":
                        User = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "Admin":
                        Admin = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "LoggingLevel":
                        LoggingLevel = System.Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "IPMode":
                        IPMode = (IPMode)Enum.Parse(typeof(IPMode), childNode.InnerText, true);
                        break;
                    case "IPAddress":
                        IPAddress = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "IPSubnet":
                        IPSubnet = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "IPGateway":
                        IPGateway = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "IPTimeout":
                        IPTimeout = System.Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "IPRetries":
                        IPRetries = System.Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "IPTryAgain":
                        IPTryAgain = System.Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        public string FriendlyName { get; set; }

        public string HeadSerialNumber { get; set; }

        public bool LocalMode { get; set; }

        public bool BreakOk { get; set; }

        public EC1000ClientType Client { get; set; }

        public EC1000PendantType Pendant { get; set; }

        public Comport PendantPort { get; set; }

        public Comport ApiPort { get; set; }

        public Comport MotionPort { get; set; }

        public Comport LaserPort { get; set; }

        public Comport DebugPort { get; set; }

        public Comport DfmPort { get; set; }

        public uint PendantPortSpeed { get; set; }

        public uint ApiPortSpeed { get; set; }

        public uint MotionPortSpeed { get; set; }

        public uint LaserPortSpeed { get; set; }

        public uint DebugPortSpeed { get; set; }

        public uint DfmPortSpeed { get; set; }

        public string User { get; set; }

        public string Admin { get; set; }

        public int LoggingLevel { get; set; }

        public IPMode IPMode { get; set; }

        public string IPAddress { get; set; }

        public string IPSubnet { get; set; }

        public string IPGateway { get; set; }

        public int IPTimeout { get; set; }

        public int IPRetries { get; set; }

        public int IPTryAgain { get; set; }

        /// <summary>
        /// The section's elements; the IP settings only for an SMC.
        /// </summary>
        public String Serialize(DeviceType deviceType)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("Settings");
            element.AppendChild(doc.CreateElement("FriendlyName")).AppendChild(doc.CreateTextNode(FriendlyName));
            element.AppendChild(doc.CreateElement("HeadSerialNumber")).AppendChild(doc.CreateTextNode(HeadSerialNumber));
            element.AppendChild(doc.CreateElement("LocalMode")).AppendChild(doc.CreateTextNode(LocalMode.ToString()));
            element.AppendChild(doc.CreateElement("BreakOK")).AppendChild(doc.CreateTextNode(BreakOk.ToString()));
            element.AppendChild(doc.CreateElement("Client")).AppendChild(doc.CreateTextNode(Client.ToString()));
            element.AppendChild(doc.CreateElement("Pendant")).AppendChild(doc.CreateTextNode(Pendant.ToString()));
            element.AppendChild(doc.CreateElement("PendantPort")).AppendChild(doc.CreateTextNode(PendantPort.ToString()));
            element.AppendChild(doc.CreateElement("APIPort")).AppendChild(doc.CreateTextNode(ApiPort.ToString()));
            element.AppendChild(doc.CreateElement("MotionPort")).AppendChild(doc.CreateTextNode(MotionPort.ToString()));
            element.AppendChild(doc.CreateElement("LaserPort")).AppendChild(doc.CreateTextNode(LaserPort.ToString()));
            element.AppendChild(doc.CreateElement("DebugPort")).AppendChild(doc.CreateTextNode(DebugPort.ToString()));
            element.AppendChild(doc.CreateElement("DFMPort")).AppendChild(doc.CreateTextNode(DfmPort.ToString()));
            element.AppendChild(doc.CreateElement("PendantPortSpeed")).AppendChild(doc.CreateTextNode(PendantPortSpeed.ToString(CultureInfo.InvariantCulture)));
            element.AppendChild(doc.CreateElement("APIPortSpeed")).AppendChild(doc.CreateTextNode(ApiPortSpeed.ToString(CultureInfo.InvariantCulture)));
            element.AppendChild(doc.CreateElement("MotionPortSpeed")).AppendChild(doc.CreateTextNode(MotionPortSpeed.ToString(CultureInfo.InvariantCulture)));
            element.AppendChild(doc.CreateElement("LaserPortSpeed")).AppendChild(doc.CreateTextNode(LaserPortSpeed.ToString(CultureInfo.InvariantCulture)));
            element.AppendChild(doc.CreateElement("DebugPortSpeed")).AppendChild(doc.CreateTextNode(DebugPortSpeed.ToString(CultureInfo.InvariantCulture)));
            element.AppendChild(doc.CreateElement("DFMPortSpeed")).AppendChild(doc.CreateTextNode(DfmPortSpeed.ToString(CultureInfo.InvariantCulture)));
            element.AppendChild(doc.CreateElement("User")).AppendChild(doc.CreateTextNode(User));
            element.AppendChild(doc.CreateElement("Admin")).AppendChild(doc.CreateTextNode(Admin));
            element.AppendChild(doc.CreateElement("LoggingLevel")).AppendChild(doc.CreateTextNode(LoggingLevel.ToString(CultureInfo.InvariantCulture)));
            if (deviceType == DeviceType.SMC)
            {
                element.AppendChild(doc.CreateElement("IPMode")).AppendChild(doc.CreateTextNode(IPMode.ToString()));
                element.AppendChild(doc.CreateElement("IPAddress")).AppendChild(doc.CreateTextNode(IPAddress));
                element.AppendChild(doc.CreateElement("IPSubnet")).AppendChild(doc.CreateTextNode(IPSubnet));
                element.AppendChild(doc.CreateElement("IPGateway")).AppendChild(doc.CreateTextNode(IPGateway));
                element.AppendChild(doc.CreateElement("IPTimeout")).AppendChild(doc.CreateTextNode(IPTimeout.ToString(CultureInfo.InvariantCulture)));
                element.AppendChild(doc.CreateElement("IPRetries")).AppendChild(doc.CreateTextNode(IPRetries.ToString(CultureInfo.InvariantCulture)));
                element.AppendChild(doc.CreateElement("IPTryAgain")).AppendChild(doc.CreateTextNode(IPTryAgain.ToString(CultureInfo.InvariantCulture)));
            }

            return element.InnerXml;
        }
    }
}
