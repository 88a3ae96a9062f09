using System;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The admin configuration's data channel: a channel (port, log file) with the control file
    /// it runs and the file its stream may be copied to (the elements of LorneLor's
    /// AdminConfigData DataChannel section).
    /// </summary>
    public class DataChannel : Channel
    {
        String m_ControlFile;
        String m_StreamFile;
        bool m_EnableStreamToFile;

        public DataChannel()
        {
        }

        public DataChannel(String xmlCode)
            : base(xmlCode)
        {
            XmlDocument document = new XmlDocument();
            XmlElement element = document.CreateElement("DataChannel");
            element.InnerXml = xmlCode;

            foreach (XmlNode childNode in element)
            {
                switch (childNode.Name)
                {
                    case "ControlFile":
                        ControlFile = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "StreamFile":
                        StreamFile = System.Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "EnableStreamToFile":
                        EnableStreamToFile = System.Convert.ToBoolean(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        public String ControlFile
        {
            get { return m_ControlFile; }
            set { m_ControlFile = value; }
        }

        public String StreamFile
        {
            get { return m_StreamFile; }
            set { m_StreamFile = value; }
        }

        public bool EnableStreamToFile
        {
            get { return m_EnableStreamToFile; }
            set { m_EnableStreamToFile = value; }
        }

        /// <summary>
        /// The channel's elements followed by ControlFile, EnableStreamToFile and StreamFile.
        /// </summary>
        public new String Serialize()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("DataChannel");
            element.InnerXml = base.Serialize();
            element.AppendChild(doc.CreateElement("ControlFile")).AppendChild(doc.CreateTextNode(ControlFile));
            element.AppendChild(doc.CreateElement("EnableStreamToFile")).AppendChild(doc.CreateTextNode(EnableStreamToFile.ToString()));
            element.AppendChild(doc.CreateElement("StreamFile")).AppendChild(doc.CreateTextNode(StreamFile));
            return element.InnerXml;
        }
    }
}
