/*
 * Builds a BroadcastStatusInfo from an XML status message. Deserialize loads the text, finds the
 * top-level Broadcast element and walks its child elements, copying each recognised one into the
 * matching property of a fresh instance. Booleans and decimal integers are converted with the
 * invariant culture, while the status, interlock and IO-state values are read as 0x-prefixed
 * hexadecimal. Elements with unknown names are ignored, and properties whose elements are absent
 * keep their defaults of false or zero. Callers read the parsed values back through plain get/set
 * properties.
 */
using System;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Mutable holder for one status snapshot; Deserialize creates a new instance for each message
    /// it parses.
    /// </summary>
    public class BroadcastStatusInfo
    {
        bool m_XPosAck = false;
        bool m_YPosAck = false;
        int m_XPos = 0;
        int m_YPos = 0;
        int m_XActPos = 0;
        int m_YActPos = 0;
        bool m_XTemperature = false;
        bool m_YTemperature = false;
        /// <summary>
        /// Stored as float, but Deserialize fills it from an integer parse, so parsed values are
        /// whole numbers such as 42.0.
        /// </summary>
        float m_ControlTemperature = 0;
        bool m_XPower = false;
        bool m_YPower = false;
        /// <summary>
        /// XStatus, YStatus, Interlock and CurrentDio are filled from hexadecimal text in
        /// Deserialize, not decimal.
        /// </summary>
        int m_XStatus = 0;
        int m_YStatus = 0;

        int m_JobMarker = 0;
        int m_JobDataCounter = 0;
        int m_Interlock = 0;

        int m_CurrentDio = 0;

        int m_HeadInterfaceType = 0;

        public BroadcastStatusInfo()
        {
        }

        public bool XPosAck
        {
            get { return m_XPosAck; }
            set { m_XPosAck = value; }
        }

        public bool YPosAck
        {
            get { return m_YPosAck; }
            set { m_YPosAck = value; }
        }

        public int XPos
        {
            get { return m_XPos; }
            set { m_XPos = value; }
        }

        public int YPos
        {
            get { return m_YPos; }
            set { m_YPos = value; }
        }

        public int XActPos
        {
            get { return m_XActPos; }
            set { m_XActPos = value; }
        }

        public int YActPos
        {
            get { return m_YActPos; }
            set { m_YActPos = value; }
        }

        public bool XTemperature
        {
            get { return m_XTemperature; }
            set { m_XTemperature = value; }
        }

        public bool YTemperature
        {
            get { return m_YTemperature; }
            set { m_YTemperature = value; }
        }

        public float ControlTemperature
        {
            get { return m_ControlTemperature; }
            set { m_ControlTemperature = value; }
        }

        public bool XPower
        {
            get { return m_XPower; }
            set { m_XPower = value; }
        }

        public bool YPower
        {
            get { return m_YPower; }
            set { m_YPower = value; }
        }

        public int XStatus
        {
            get { return m_XStatus; }
            set { m_XStatus = value; }
        }

        public int YStatus
        {
            get { return m_YStatus; }
            set { m_YStatus = value; }
        }

        public int Interlock
        {
            get { return m_Interlock; }
            set { m_Interlock = value; }
        }

        public int CurrentDio
        {
            get { return m_CurrentDio; }
            set { m_CurrentDio = value; }
        }

        public int JobMarker
        {
            get { return m_JobMarker; }
            set { m_JobMarker = value; }
        }

        public int JobDataCounter
        {
            get { return m_JobDataCounter; }
            set { m_JobDataCounter = value; }
        }

        public int HeadInterfaceType
        {
            get { return m_HeadInterfaceType; }
            set { m_HeadInterfaceType = value; }
        }

        /// <summary>
        /// LoadXml throws XmlException on malformed text, and an element that fails to convert
        /// throws FormatException, or OverflowException for out-of-range integers, so the exception
        /// propagates and no result is returned.
        /// </summary>
        public static BroadcastStatusInfo Deserialize(String xmlCode)
        {
            BroadcastStatusInfo returnStatus = new BroadcastStatusInfo();
            XmlDocument xmldocument = new XmlDocument();

            xmldocument.LoadXml(xmlCode);

            // The document's ChildNodes include any XML declaration or top-level comments, so the
            // name check picks out the root element; if the root is not Broadcast, the returned
            // object keeps all its defaults.
            foreach (XmlNode xmlnode in xmldocument.ChildNodes)
            {
                if (xmlnode.Name == "Broadcast")
                {
                    foreach (XmlAttribute xmlattribute in xmlnode.Attributes)
                    {
                        if (xmlattribute.Name == "Version")
                        {
                            string version = xmlattribute.Value;
                        }
                    }

                    // Each child is matched by exact, case-sensitive name; unmatched names fall
                    // through the switch untouched, and if a name repeats, the later element
                    // overwrites the earlier value.
                    foreach (XmlNode xmlnodeMd in xmlnode.ChildNodes)
                    {
                        string childNodeName = xmlnodeMd.Name;
                        switch (childNodeName)
                        {
                            case "bDataBitXPosAck":
                                {
                                    // Convert.ToBoolean accepts True or False in any letter case
                                    // and ignores surrounding whitespace; text such as 1 or yes
                                    // throws FormatException.
                                    returnStatus.XPosAck = System.Convert.ToBoolean(xmlnodeMd.InnerText,
                                      CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "bDataBitYPosAck":
                                {
                                    returnStatus.YPosAck = System.Convert.ToBoolean(xmlnodeMd.InnerText,
                                     CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iXPos":
                                {
                                    // Decimal integer text with an optional sign, so -120 gives
                                    // -120; a 0x-prefixed value here would throw FormatException.
                                    returnStatus.XPos = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iYPos":
                                {
                                    returnStatus.YPos = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iXActPos":
                                {
                                    returnStatus.XActPos = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iYActPos":
                                {
                                    returnStatus.YActPos = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "bDataBitXTemp":
                                {
                                    returnStatus.XTemperature = System.Convert.ToBoolean(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "bDataBitYTemp":
                                {
                                    returnStatus.YTemperature = System.Convert.ToBoolean(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iControlTemp":
                                {
                                    // The text is parsed as Int32 and widened to float, so 37
                                    // becomes 37.0, while a fractional value such as 37.5 throws
                                    // FormatException.
                                    returnStatus.ControlTemperature =System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iXStatus":
                                {
                                    // Finds the 0x prefix, ignoring case, and parses everything
                                    // after it as hexadecimal. For 0x1F, start_index is 0, so the
                                    // substring starts at 2 with length 4 - 0 - 2 = 2, giving 1F
                                    // and the value 31. For " 0x1F", start_index is 1 and the same
                                    // two digits are taken. HexNumber reads the bits as two's
                                    // complement, so 0xFFFFFFFF gives -1.
                                    int start_index = xmlnodeMd.InnerText.IndexOf("0x",
                                     StringComparison.OrdinalIgnoreCase);
                                    returnStatus.XStatus = int.Parse(
                                    xmlnodeMd.InnerText.Substring(start_index + 2,
                                    xmlnodeMd.InnerText.Length - start_index - 2),
                                    NumberStyles.HexNumber, CultureInfo.InvariantCulture); break;
                                }
                            case "iYStatus":
                                {
                                    // Same 0x-prefixed hexadecimal parse as XStatus, stored in
                                    // YStatus.
                                    int start_index = xmlnodeMd.InnerText.IndexOf("0x",
                                     StringComparison.OrdinalIgnoreCase);
                                    returnStatus.YStatus = int.Parse(
                                    xmlnodeMd.InnerText.Substring(start_index + 2,
                                    xmlnodeMd.InnerText.Length - start_index - 2),
                                    NumberStyles.HexNumber, CultureInfo.InvariantCulture); break;
                                }
                            case "bDataBitXPower":
                                {
                                    returnStatus.XPower = System.Convert.ToBoolean(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "bDataBitYPower":
                                {
                                    returnStatus.YPower = System.Convert.ToBoolean(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iInterlock":
                                {
                                    // Interlock uses the same 0x-prefixed hexadecimal parse; 0x0A,
                                    // for example, gives 10.
                                    int start_index = xmlnodeMd.InnerText.IndexOf("0x",
                                     StringComparison.OrdinalIgnoreCase);
                                    returnStatus.Interlock = int.Parse(
                                    xmlnodeMd.InnerText.Substring(start_index + 2,
                                    xmlnodeMd.InnerText.Length - start_index - 2),
                                    NumberStyles.HexNumber, CultureInfo.InvariantCulture); break;
                                }
                            case "iIOState":
                                {
                                    // The iIOState element fills CurrentDio with the same
                                    // hexadecimal parse, so the property name differs from the tag
                                    // it is read from.
                                    int start_index = xmlnodeMd.InnerText.IndexOf("0x",
                                    StringComparison.OrdinalIgnoreCase);
                                    returnStatus.CurrentDio = int.Parse(
                                    xmlnodeMd.InnerText.Substring(start_index + 2,
                                    xmlnodeMd.InnerText.Length - start_index - 2),
                                    NumberStyles.HexNumber, CultureInfo.InvariantCulture); break;
                                }

                            case "iJobMarker":
                                {
                                    // JobMarker and JobDataCounter below are plain decimal Int32
                                    // parses with the invariant culture.
                                    returnStatus.JobMarker = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iJobDataCounter":
                                {
                                    returnStatus.JobDataCounter = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                            case "iHeadInterfaceType":
                                {
                                    returnStatus.HeadInterfaceType = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                    CultureInfo.InvariantCulture);
                                    break;
                                }
                        }
                    }
                }
            }
            // Returned even when no Broadcast element was found, in which case every property
            // holds its default.
            return returnStatus;
        }
    }
}
