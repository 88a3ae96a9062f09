/*
 * Parses a system-information broadcast into a BroadcastSystemInfo and can copy one. Deserialize
 * loads the XML, looks for the top-level Broadcast element and reads its Version attribute. Only
 * when that attribute is missing or equals 000000 does it walk the child elements, copying each
 * recognised one into a fresh instance. Text fields are stored as they arrive, and codes, storage
 * figures and the port are parsed as decimal integers with the invariant culture. Clone produces a
 * separate instance holding the same values, so a caller can keep a snapshot while the original is
 * changed.
 */
using System;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Plain data holder; string properties start as null and integer ones as zero until
    /// Deserialize or a setter fills them.
    /// </summary>
    public class BroadcastSystemInfo
    {
        /// <summary>
        /// String fields have no initializer, so any element missing from the message leaves its
        /// property null rather than empty.
        /// </summary>
        string m_Msn;
        string m_Pver;
        string m_Aver;
        string m_FpgaFirmwareVersion;
        
        /// <summary>
        /// Integer fields start at zero, which cannot be told apart from a message that explicitly
        /// carried 0.
        /// </summary>
        int m_StateCode = 0;
        int m_LastError = 0;
        int m_FreeTempStorage = 0;
        string m_PermStoragePath;
        int m_FreePermStorage = 0;
        string m_MAC;
        string m_NetMask;
        int m_NetAssign = 0;
        string m_IP;
        string m_ConnectIP;
        string m_FriendlyName;
        string m_ConnectJob;
        int m_Port = 0;
        string m_HSN;
        string m_ScriptEngineVersion;

        public BroadcastSystemInfo()
        {
        }

        public string Msn
        {
            get { return m_Msn; }
            set { m_Msn = value; }
        }

        public string Pver
        {
            get { return m_Pver; }
            set { m_Pver = value; }
        }

        public string Aver
        {
            get { return m_Aver; }
            set { m_Aver = value; }
        }

        public string FpgaFirmwareVersion
        {
            get { return m_FpgaFirmwareVersion; }
            set { m_FpgaFirmwareVersion = value; }
        }

        public int StateCode
        {
            get { return m_StateCode; }
            set { m_StateCode = value; }
        }

        public int LastError
        {
            get { return m_LastError; }
            set { m_LastError = value; }
        }

        public int FreeTempStorage
        {
            get { return m_FreeTempStorage; }
            set { m_FreeTempStorage = value; }
        }

        public string PermStoragePath
        {
            get { return m_PermStoragePath; }
            set { m_PermStoragePath = value; }
        }

        public int FreePermStorage
        {
            get { return m_FreePermStorage; }
            set { m_FreePermStorage = value; }
        }

        public string MAC
        {
            get { return m_MAC; }
            set { m_MAC = value; }
        }

        public string NetMask
        {
            get { return m_NetMask; }
            set { m_NetMask = value; }
        }

        public int NetAssign
        {
            get { return m_NetAssign; }
            set { m_NetAssign = value; }
        }

        public string IP
        {
            get { return m_IP; }
            set { m_IP = value; }
        }

        public string ConnectIP
        {
            get { return m_ConnectIP; }
            set { m_ConnectIP = value; }
        }

        public string FriendlyName
        {
            get { return m_FriendlyName; }
            set { m_FriendlyName = value; }
        }

        public string ConnectJob
        {
            get { return m_ConnectJob; }
            set { m_ConnectJob = value; }
        }

        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        public string HSN
        {
            get { return m_HSN; }
            set { m_HSN = value; }
        }

        public string ScriptEngineVersion
        {
            get { return m_ScriptEngineVersion; }
            set { m_ScriptEngineVersion = value; }
        }

        /// <summary>
        /// LoadXml throws XmlException on malformed text, and a failing integer conversion throws
        /// FormatException or OverflowException; in those cases nothing is returned.
        /// </summary>
        public static BroadcastSystemInfo Deserialize(String xmlCode)
        {
            BroadcastSystemInfo returnStatus = new BroadcastSystemInfo();
            XmlDocument xmldocument = new XmlDocument();

            xmldocument.LoadXml(xmlCode);
            // Top-level ChildNodes include any declaration or comments, so only the node named
            // Broadcast is processed; without one, the result keeps every default.
            foreach (XmlNode xmlnode in xmldocument.ChildNodes)
            {
                if (xmlnode.Name == "Broadcast")
                {
                    // Defaults to 000000, so a Broadcast element without a Version attribute is
                    // still read with the child layout below.
                    string routotecode = "000000";
                    // The attribute name match is case-sensitive, so an attribute spelled version
                    // in lower case leaves the default in place.
                    foreach (XmlAttribute xmlattribute in xmlnode.Attributes)
                    {
                        if (xmlattribute.Name == "Version")
                        {
                            routotecode = xmlattribute.Value;
                        }
                    }
                    // Only the 000000 case is handled; any other Version value skips the children
                    // entirely, and the method returns an instance with null strings and zero
                    // integers.
                    switch (routotecode)
                    {
                        case "000000":
                            {
                                foreach(XmlNode xmlnodeMd in xmlnode.ChildNodes)
                                {
                                    string childNodeName = xmlnodeMd.Name;
                                    // Child names are matched exactly and case-sensitively;
                                    // unknown names are ignored, and when a name repeats, the last
                                    // element's value is kept.
                                    switch(childNodeName)
                                    {
                                        case "MSN":
                                            {
                                                // Convert.ToString with a string argument returns
                                                // that same string, so InnerText is stored as is,
                                                // including surrounding whitespace; an empty element
                                                // gives an empty string, not null.
                                                returnStatus.Msn = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "PVer":
                                            {
                                                returnStatus.Pver = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "AVer":
                                            {
                                                returnStatus.Aver = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "ScriptEngineVer":
                                            {
                                                returnStatus.ScriptEngineVersion = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        // The tag FpgaFPGAVer fills FpgaFirmwareVersion, as
                                        // ScriptEngineVer above fills ScriptEngineVersion; these
                                        // tag names must match the message exactly.
                                        case "FpgaFPGAVer":
                                            {
                                                returnStatus.FpgaFirmwareVersion = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "StateCode":
                                            {
                                                // Decimal Int32 parse: 12 gives 12, while
                                                // non-numeric text throws FormatException and a
                                                // value beyond Int32 range throws OverflowException,
                                                // ending the whole parse.
                                                returnStatus.StateCode=System.Convert.ToInt32(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "LastError":
                                            {
                                                returnStatus.LastError = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        // Stored as Int32, so a free-space figure in the message
                                        // above 2147483647 throws OverflowException, as does the
                                        // same case for FreePermStorage.
                                        case "FreeTempStorage":
                                            {
                                                returnStatus.FreeTempStorage = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "PermStoragePath":
                                            {
                                                returnStatus.PermStoragePath = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "FreePermStorage":
                                            {
                                                returnStatus.FreePermStorage = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "MAC":
                                            {
                                                returnStatus.MAC = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "NetMask":
                                            {
                                                returnStatus.NetMask = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        // NetAssign is read as a decimal integer like the other
                                        // numeric fields; hexadecimal text would throw here.
                                        case "NetAssign":
                                            {
                                                returnStatus.NetAssign = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "IP":
                                            {
                                                returnStatus.IP = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "ConnectIP":
                                            {
                                                returnStatus.ConnectIP = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "FriendlyName":
                                            {
                                                returnStatus.FriendlyName = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "ConnectJob":
                                            {
                                                returnStatus.ConnectJob = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        // Port is an ordinary Int32 parse; no range is applied
                                        // beyond Int32 itself.
                                        case "Port":
                                            {
                                                returnStatus.Port = System.Convert.ToInt32(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                        case "HSN":
                                            {
                                                returnStatus.HSN = System.Convert.ToString(xmlnodeMd.InnerText,
                                                            CultureInfo.InvariantCulture);
                                                break;
                                            }
                                    }
                                }
                                // Leaves the Version switch once the children are read; the outer
                                // loop then goes on through any remaining top-level nodes.
                                break;
                            }
                    }
                }
            }
            return returnStatus;
        }
        /// <summary>
        /// Copies each of the 19 properties into a new instance. Every field is an int or a string,
        /// and strings are immutable, so sharing their references acts like a copy; later setter
        /// calls on either object do not affect the other.
        /// </summary>
        public BroadcastSystemInfo Clone()
        {
            BroadcastSystemInfo temp = new BroadcastSystemInfo();
            temp.Msn = this.Msn;
            temp.Pver = this.Pver;
            temp.Aver = this.Aver;
            temp.FpgaFirmwareVersion = this.FpgaFirmwareVersion;
            temp.StateCode = this.StateCode;
            temp.LastError = this.LastError;
            temp.FreeTempStorage = this.FreeTempStorage;
            temp.FreePermStorage = this.FreePermStorage;
            temp.PermStoragePath = this.PermStoragePath;
            temp.MAC = this.MAC;
            temp.NetMask = this.NetMask;
            temp.NetAssign = this.NetAssign;
            temp.IP = this.IP;
            temp.ConnectIP = this.ConnectIP;
            temp.FriendlyName = this.FriendlyName;
            temp.ConnectJob = this.ConnectJob;
            temp.Port = this.Port;
            temp.HSN = this.HSN;
            temp.ScriptEngineVersion = this.ScriptEngineVersion;

            return temp;
        }
    }
}
