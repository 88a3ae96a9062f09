/*
 * Converts channel settings, a port number and a log file name, to and from an XML fragment that
 * has no wrapping element. The string constructor reads the fragment's u16Port and LogFile
 * children and ignores any others. Serialize produces the same two children, so its output can be
 * passed back to that constructor.
 */
using System;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    public class Channel
    {
        int m_Port;
        String m_LogFile;

        public Channel()
        {
        }

        /// <summary>
        /// xmlCode is inner content only, e.g.
        /// &lt;u16Port&gt;5000&lt;/u16Port&gt;&lt;LogFile&gt;a.log&lt;/LogFile&gt;; assigning it as
        /// InnerXml of a new Channel element supplies the wrapper and throws XmlException if the
        /// fragment is malformed.
        /// </summary>
        public Channel(String xmlCode)
        {
            XmlDocument document = new XmlDocument();
            XmlElement element = document.CreateElement("Channel");
            element.InnerXml = xmlCode;

            if (element.Name == "Channel")
            {
                foreach (XmlNode childNode in element)
                {
                    switch (childNode.Name)
                    {
                        // Port
                        case "u16Port":
                            {
                                // Decimal parse into an int, so 5000 gives 5000; non-numeric text
                                // throws FormatException.
                                Port = System.Convert.ToInt32(childNode.InnerText,
                                        CultureInfo.InvariantCulture);
                                break;
                            }
                        // LogFile
                        case "LogFile":
                            {
                                LogFile = System.Convert.ToString(childNode.InnerText,
                                        CultureInfo.InvariantCulture);
                                break;
                            }
                    }
                }
            }
        }



        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }
        public String LogFile
        {
            get { return m_LogFile; }
            set { m_LogFile = value; }
        }

        /// <summary>
        /// Builds a Channel element with port then log file children and returns only its InnerXml;
        /// with Port 5000 and LogFile a.log, the result is
        /// &lt;u16Port&gt;5000&lt;/u16Port&gt;&lt;LogFile&gt;a.log&lt;/LogFile&gt;.
        /// </summary>
        public String Serialize()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("Channel");
            XmlElement portElement = doc.CreateElement("u16Port");

            XmlElement logFileElement = doc.CreateElement("LogFile");

            XmlText portTextNode = doc.CreateTextNode(Port.ToString(CultureInfo.InvariantCulture));
            XmlText logFileTextNode = doc.CreateTextNode(LogFile);

            element.AppendChild(portElement);
            element.AppendChild(logFileElement);

            XmlNode node = portElement.AppendChild(portTextNode);
            XmlNode mdNode1 = logFileElement.AppendChild(logFileTextNode);

            return element.InnerXml;
        }
    }
}
