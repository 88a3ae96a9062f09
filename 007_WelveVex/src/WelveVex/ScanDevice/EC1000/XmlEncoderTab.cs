/*
 * Holds an encoder's settings from three property tabs and converts them to and from an XML
 * fragment. ToXml writes eight child elements with no enclosing element and returns that fragment.
 * The string constructor first sets defaults, then wraps such a fragment in a temporary root
 * element, reads each known child by name and overwrites the matching default. Enum values are
 * written by name and read back case-insensitively, and numbers use the invariant culture, so the
 * forms ToXml writes are the forms the parser accepts. The properties give plain read and write
 * access to the same fields.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;


namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Fields and properties are grouped by tab, but the XML element names differ from the property
    /// names; for example, Interface is stored under interfaceOfEncoder.
    /// </summary>
    class XmlEncoderTab
    {

        // first tab

        DevicePropertyPages.TypeOfEncoder m_iTypeOfEncoder;

        /// <summary>
        /// Neither constructor assigns this field unless the parsed fragment names a known
        /// interface, so otherwise it keeps the default value of its enum type.
        /// </summary>
        DevicePropertyPages.Interface m_iInterface;   
                
        // second tab

        float m_fEncoderResolution;

        float m_fDriveResolution;

        /// <summary>
        /// Stored as the ONOFF enum rather than bool; its name True or False is what ToXml writes
        /// and what Convert.ToBoolean accepts when parsing.
        /// </summary>
        DevicePropertyPages.ONOFF m_iUseIndex;

        DevicePropertyPages.ONOFF m_iUseLim;

        /// <summary>
        /// Free text that is never checked; ToXml calls ToString on it, so it must not be null when
        /// serializing.
        /// </summary>
        string strIndexAction;

        string strLimAction;

        // encoder tab default constructor
        public XmlEncoderTab()
        {
            // Only the type, the two switches and the two action strings get defaults; Interface
            // and both resolutions stay at their zero defaults.
            m_iTypeOfEncoder = DevicePropertyPages.TypeOfEncoder.ABSOLUTE;
            // second tab
            m_iUseIndex = DevicePropertyPages.ONOFF.False;
            m_iUseLim = DevicePropertyPages.ONOFF.False;
            strIndexAction = "";
            strLimAction = "";
        }

        // encoder tab constructor with parameter
        public XmlEncoderTab(string strSerializedFile)
        {
            // Defaults are set first so that any element missing from the fragment leaves the same
            // values the parameterless constructor gives.
            m_iTypeOfEncoder = DevicePropertyPages.TypeOfEncoder.ABSOLUTE;
            // second tab
            m_iUseIndex = DevicePropertyPages.ONOFF.False;
            m_iUseLim = DevicePropertyPages.ONOFF.False;
            strIndexAction = "";
            strLimAction = "";
            // parse and set parameter
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            // Setting InnerXml parses the string as element content, so a fragment with several
            // sibling elements is accepted; malformed XML throws XmlException here.
            root.InnerXml = strSerializedFile;
            if (root.Name != "root")
            {
                return;
            }
            // An empty string, or one with no nodes, is rejected with FormatException instead of
            // yielding default settings.
            if (!root.HasChildNodes)
            {
                throw new FormatException();
            }
            foreach (XmlNode child in root)
            {
                // Unknown element names fall through the switch and are ignored; if a name
                // repeats, the last occurrence wins.
                switch (child.Name)
                {
                    // first tab
                    case "typeOfEncoder":
                        string strTypeOfEncoder = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                        // Matching is case-insensitive, so both "INCREMENTAL" as ToXml writes it
                        // and "incremental" work; any other text leaves the current value
                        // unchanged instead of failing.
                        if (strTypeOfEncoder.ToLower() == "incremental")
                        {
                            m_iTypeOfEncoder = DevicePropertyPages.TypeOfEncoder.INCREMENTAL;
                        }
                        else if (strTypeOfEncoder.ToLower() == "absolute")
                        {
                            m_iTypeOfEncoder = DevicePropertyPages.TypeOfEncoder.ABSOLUTE;
                        }
                        break;

                    case "interfaceOfEncoder":
                        string strInterfaceOfEncoder = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                        if (strInterfaceOfEncoder.ToLower() == "quadrature")
                        {
                            m_iInterface = DevicePropertyPages.Interface.QUADRATURE;
                        }
                        else if (strInterfaceOfEncoder.ToLower() == "spi")
                        {
                            m_iInterface = DevicePropertyPages.Interface.SPI;
                        }
                        break;

                    // second tab
                    case "encoderResolution":
                        // Uses the invariant culture, so "2.5" parses as 2.5 on any locale;
                        // non-numeric text throws FormatException and aborts construction.
                        m_fEncoderResolution = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "driveResolution":
                        m_fDriveResolution = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "useIndex":
                        // Convert.ToBoolean accepts only "True" or "False" in any letter case,
                        // which matches the ONOFF names ToXml writes; text such as "1" or "yes"
                        // throws FormatException.
                        m_iUseIndex = (Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture) == true) ?
                            DevicePropertyPages.ONOFF.True : DevicePropertyPages.ONOFF.False;
                        break;

                    case "useLim":
                        m_iUseLim = (Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture) == true) ?
                            DevicePropertyPages.ONOFF.True : DevicePropertyPages.ONOFF.False;
                        break;

                    // third tab default
                    case "indexAction":
                        // Copied verbatim with no validation; an element with no text gives an
                        // empty string.
                        strIndexAction = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "limAction":
                        strLimAction = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        #region
        // first tab
        public DevicePropertyPages.TypeOfEncoder TypeOfEncoder
        {
            get { return m_iTypeOfEncoder; }
            set { m_iTypeOfEncoder = value; }
        }

        public DevicePropertyPages.Interface Interface
        {
            get { return m_iInterface; }
            set { m_iInterface = value; }
        }

        // second tab
        public float EncoderResolution
        {
            get { return m_fEncoderResolution; }
            set { m_fEncoderResolution = value; }
        }

        public float DriveResolution
        {
            get { return m_fDriveResolution; }
            set { m_fDriveResolution = value; }
        }

        public DevicePropertyPages.ONOFF UseIndex
        {
            get { return m_iUseIndex; }
            set { m_iUseIndex = value; }
        }

        public DevicePropertyPages.ONOFF UseLim
        {
            get { return m_iUseLim; }
            set { m_iUseLim = value; }
        }

        // third tab
        public string IndexAction
        {
            get { return strIndexAction; }
            set { strIndexAction = value; }
        }

        public string LimAction
        {
            get { return strLimAction; }
            set { strLimAction = value; }
        }
        #endregion

        // to xml file

        public string ToXml()
        {
            // The document serves only as a node factory and is never given a document element;
            // every node is created from it and attached under the detached root element.
            XmlDocument doc = new XmlDocument();
            
            XmlElement root = doc.CreateElement("root");

            XmlElement eTypeOfEncoder = doc.CreateElement("typeOfEncoder");

            XmlElement eInterface = doc.CreateElement("interfaceOfEncoder");

            XmlElement eEncoderResolution = doc.CreateElement("encoderResolution");

            XmlElement eDriveResolution = doc.CreateElement("driveResolution");

            XmlElement eUseIndex = doc.CreateElement("useIndex");

            XmlElement eUseLim = doc.CreateElement("useLim");

            XmlElement eIndexAction = doc.CreateElement("indexAction");

            XmlElement eLimAction = doc.CreateElement("limAction");

            // Enum names are written as they are, e.g. ABSOLUTE or QUADRATURE, which the parser
            // matches after lower-casing.
            XmlText tTypeOfEncoder = doc.CreateTextNode(this.TypeOfEncoder.ToString());

            XmlText tInterface = doc.CreateTextNode(this.Interface.ToString());

            // The invariant culture keeps the decimal point, so 2.5 is written as "2.5" even where
            // the local separator is a comma.
            XmlText tEncoderResolution = doc.CreateTextNode(this.EncoderResolution.ToString(CultureInfo.InvariantCulture));

            XmlText tDriveResolution = doc.CreateTextNode(this.DriveResolution.ToString(CultureInfo.InvariantCulture));

            XmlText tUseIndex = doc.CreateTextNode(this.UseIndex.ToString(CultureInfo.InvariantCulture));

            XmlText tUseLim = doc.CreateTextNode(this.UseLim.ToString(CultureInfo.InvariantCulture));

            // Throws NullReferenceException if IndexAction or LimAction was set to null through
            // its property.
            XmlText tIndexAction = doc.CreateTextNode(this.IndexAction.ToString(CultureInfo.InvariantCulture));

            XmlText tLimAction = doc.CreateTextNode(this.LimAction.ToString(CultureInfo.InvariantCulture));

            // The append order here fixes the element order in the output; the parser reads
            // elements by name and does not depend on it.
            XmlNode rTypeOfEncoder = root.AppendChild(eTypeOfEncoder);

            XmlNode rInterface = root.AppendChild(eInterface);

            XmlNode rEncorderResolution = root.AppendChild(eEncoderResolution);

            XmlNode rDriveResolution = root.AppendChild(eDriveResolution);

            XmlNode rUseIndex = root.AppendChild(eUseIndex);

            XmlNode rUseLim = root.AppendChild(eUseLim);

            XmlNode rIndexAction = root.AppendChild(eIndexAction);

            XmlNode rLimAction = root.AppendChild(eLimAction);

            XmlNode tTypeOfEncoderAppend = eTypeOfEncoder.AppendChild(tTypeOfEncoder);

            XmlNode tInterfaceAppend = eInterface.AppendChild(tInterface);

            XmlNode tEncoderResolutionAppend = eEncoderResolution.AppendChild(tEncoderResolution);

            XmlNode tDriveResolutionAppend = eDriveResolution.AppendChild(tDriveResolution);

            XmlNode tUseIndexAppend = eUseIndex.AppendChild(tUseIndex);

            XmlNode tUseLimAppend = eUseLim.AppendChild(tUseLim);

            XmlNode tIndexActionAppend = eIndexAction.AppendChild(tIndexAction);

            XmlNode tLimActionAppend = eLimAction.AppendChild(tLimAction);

            // Returns only the children, e.g.
            // "<typeOfEncoder>ABSOLUTE</typeOfEncoder><interfaceOfEncoder>…", without the root
            // tag, which is the form the string constructor wraps back into a root.
            return root.InnerXml;
        }


    }
}
