/*
 * Holds the auto-connect settings of one scanning device (unique name, friendly name,
 * notify-on-failure flag and retry timeout) and converts them to and from XML. WriteToXmlDocument
 * builds one wrapper element with four text children and appends it under a given devices node.
 * ReadFromXmlDocument reverses this, matching the same A.HDL.A keys for the wrapper and child
 * names so that what one writes the other reads. Every property accessor and both XML methods hand
 * any exception, with context, to A.HEL and rethrow it unchanged.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace ScanMasterDesigner.Framework
{
    public class ScanningDeviceAutoConnectInfo
    {
        private string friendlyName;

        private string uniqueName;

        private bool notifyOnFailure;

        /// <summary>
        /// No unit or range is enforced on the timeout; any Int32 survives the XML round trip.
        /// </summary>
        private int retryTimeout;

        /// <summary>
        /// Seeds RetryTimeout from A.IDL.A(3688) and sets NotifyOnFailure to true for any nonzero
        /// result of A.IDL.A(3692), so settings built here differ from those built by the
        /// parameterless constructor.
        /// </summary>
        public ScanningDeviceAutoConnectInfo(string uniqueName, string friendlyName)
        {
            this.uniqueName = uniqueName;
            this.friendlyName = friendlyName;
            retryTimeout = A.IDL.A(3688);
            notifyOnFailure = A.IDL.A(3692) != 0;
        }

        /// <summary>
        /// Leaves both names null, the timeout 0 and notify false. ReadFromXmlDocument starts from
        /// this state, so any child element missing from the XML keeps these defaults.
        /// </summary>
        public ScanningDeviceAutoConnectInfo()
        {
        }

        /// <summary>
        /// Each accessor only reads or writes its field. The catch passes the object, plus the new
        /// value for setters, to A.HEL and rethrows, so callers still see the original exception.
        /// </summary>
        public int RetryTimeout
        {
            get
            {
                try
                {
                    return retryTimeout;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    retryTimeout = value;
                }
                catch (Exception exception)
                {
                    A.HEL.D(exception, this, value);
                    throw;
                }
            }
        }

        public bool NotifyOnFailure
        {
            get
            {
                try
                {
                    return notifyOnFailure;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    notifyOnFailure = value;
                }
                catch (Exception exception)
                {
                    A.HEL.D(exception, this, value);
                    throw;
                }
            }
        }

        public string UniqueName
        {
            get
            {
                try
                {
                    return uniqueName;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    uniqueName = value;
                }
                catch (Exception exception)
                {
                    A.HEL.D(exception, this, value);
                    throw;
                }
            }
        }

        public string FriendlyName
        {
            get
            {
                try
                {
                    return friendlyName;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    friendlyName = value;
                }
                catch (Exception exception)
                {
                    A.HEL.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// xmlDoc must be an XmlDocument and xmlDevicesNode an XmlElement. The as casts yield null
        /// otherwise, and the next CreateElement or AppendChild throws NullReferenceException.
        /// </summary>
        public void WriteToXmlDocument(IXPathNavigable xmlDoc, IXPathNavigable xmlDevicesNode)
        {
            XmlDocument doc;
            XmlElement xmlDevNode = null;
            XmlElement root = null;
            XmlElement el = null;
            try
            {
                doc = xmlDoc as XmlDocument;
                xmlDevNode = xmlDevicesNode as XmlElement;
                root = doc.CreateElement(A.HDL.A(31167));
                el = doc.CreateElement(A.HDL.A(31180));
                el.InnerText = UniqueName;
                var node = root.AppendChild(el);
                el = doc.CreateElement(A.HDL.A(31201));
                el.InnerText = FriendlyName;
                node = root.AppendChild(el);
                el = doc.CreateElement(A.HDL.A(31226));
                // XmlConvert writes culture-independent text such as "true" or "30", which is the
                // form XmlConvert.ToBoolean and ToInt32 expect when reading back.
                el.InnerText = XmlConvert.ToString(NotifyOnFailure);
                node = root.AppendChild(el);
                el = doc.CreateElement(A.HDL.A(31257));
                el.InnerText = XmlConvert.ToString(RetryTimeout);
                node = root.AppendChild(el);
                // The wrapper is attached only after all four children are built, so a failure
                // midway leaves the devices node unchanged.
                xmlDevNode.AppendChild(root);
            }
            catch (Exception exception)
            {
                A.HEL.F(exception, this, xmlDoc, xmlDevicesNode, xmlDevNode, root, el);
                throw;
            }
        }

        /// <summary>
        /// Returns a new instance when the node matches the expected type and wrapper name, and
        /// null for any other node. A node that is not an XmlNode makes scdl null, and reading
        /// NodeType then throws.
        /// </summary>
        public static ScanningDeviceAutoConnectInfo ReadFromXmlDocument(IXPathNavigable node)
        {
            XmlNode scdl = null;
            ScanningDeviceAutoConnectInfo retVal = null;
            int i = 0;
            XmlNode childnode = null;
            string nodename = null;
            try
            {
                scdl = node as XmlNode;
                if ((int)scdl.NodeType == A.IDL.A(3672))
                {
                    if (scdl.Name == A.HDL.A(31167))
                    {
                        retVal = new ScanningDeviceAutoConnectInfo();
                        // Child nodes whose type differs from A.IDL.A(3680) are skipped, and
                        // unrecognised element names are ignored. If a name appears twice, the
                        // later child overwrites the earlier value.
                        for (i = A.IDL.A(3676); i < scdl.ChildNodes.Count; i += A.IDL.A(3684))
                        {
                            childnode = scdl.ChildNodes[i];
                            if ((int)childnode.NodeType == A.IDL.A(3680))
                            {
                                nodename = childnode.Name;
                                if (nodename == A.HDL.A(31180))
                                {
                                    retVal.UniqueName = childnode.InnerText;
                                }
                                else if (nodename == A.HDL.A(31201))
                                {
                                    retVal.FriendlyName = childnode.InnerText;
                                }
                                else if (nodename == A.HDL.A(31226))
                                {
                                    // Text that is not a valid boolean or Int32 makes XmlConvert
                                    // throw FormatException or OverflowException. The catch
                                    // rethrows it, so no partly filled instance is returned.
                                    retVal.NotifyOnFailure = XmlConvert.ToBoolean(childnode.InnerText);
                                }
                                else if (nodename == A.HDL.A(31257))
                                {
                                    retVal.RetryTimeout = XmlConvert.ToInt32(childnode.InnerText);
                                }
                            }
                        }
                        return retVal;
                    }
                }
                return null;
            }
            catch (Exception exception)
            {
                A.HEL.F(exception, node, scdl, retVal, i, childnode, nodename);
                throw;
            }
        }
    }
}
