/*
 * Holds the five settings sections (static, dynamic, security, image enhancement, output) and
 * converts them to and from one XML string. Serialize builds a DeviceProps root with Class and
 * Type attributes and nests each section's SerializeFieldValues fragment under a fixed tag.
 * Deserialize walks that tree and hands each tag's inner XML to the matching section's string
 * constructor. Parse failures are not thrown but reported through the DeserializationState out
 * parameter, and SyncMasterEnabled is not part of the XML.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.EC1000.Properties;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000
{
    internal class DeviceSettingsUI
    {
        private StaticSettingsUI staticSettingsUI;
        private DynamicSettingsUI dynamicSettingsUI;
        private SecuritySettingsUI securitySettingsUI;
        private ImageEnhancementSettingsUI enhancementSettingsUI;
        private OutputSettingsUI outputSettingsUI;
        /// <summary>
        /// Written as the DeviceProps Type attribute; Deserialize never reads it back.
        /// </summary>
        private string typeAttribute;
        /// <summary>
        /// Not written by Serialize, so a Serialize/Deserialize round trip always returns false
        /// here.
        /// </summary>
        private bool bSyncMasterEnabled;

        /// <summary>
        /// Each section starts as a default instance, so a document lacking a section tag still
        /// leaves that property non-null after Deserialize.
        /// </summary>
        public DeviceSettingsUI()
        {
            typeAttribute = "1.0";
            staticSettingsUI = new StaticSettingsUI();
            dynamicSettingsUI = new DynamicSettingsUI();
            securitySettingsUI = new SecuritySettingsUI();
            enhancementSettingsUI = new ImageEnhancementSettingsUI();
            outputSettingsUI = new OutputSettingsUI();
        }


        public StaticSettingsUI StaticSettings
        {
            get { return staticSettingsUI; }
            set { staticSettingsUI = value; }
        }

        public DynamicSettingsUI DynamicSettings
        {
            get { return dynamicSettingsUI; }
            set { dynamicSettingsUI = value; }
        }

        public SecuritySettingsUI SecuritySettings
        {
            get { return securitySettingsUI; }
            set { securitySettingsUI = value; }
        }

        public ImageEnhancementSettingsUI EnhancementSettings
        {
            get { return enhancementSettingsUI; }
            set { enhancementSettingsUI = value; }
        }

        public bool SyncMasterEnabled
        {
            get { return bSyncMasterEnabled; }
            set { bSyncMasterEnabled = value; }
        }

        public OutputSettingsUI OutputSettings
        {
            get { return outputSettingsUI; }
            set { outputSettingsUI = value; }
        }

        /// <summary>
        /// The returned object is never null. On failure it holds the sections parsed before the
        /// error and defaults for the rest, so callers must test state.Success.
        /// </summary>
        static internal DeviceSettingsUI Deserialize(string serializedString, out DeserializationState state)
        {
            state = new DeserializationState();
            DeviceSettingsUI deserializedDevice = new DeviceSettingsUI();
            XmlDocument deviceSettingsDoc = new XmlDocument();
            XmlNode serializedElement = null;
            bool formatExceptionOccurred = false;

            //
            // we keep track of each node as we process it to get the exact node
            // on which the exception occurred
            //
            try
            {
                deviceSettingsDoc.LoadXml(serializedString);

                // Top-level nodes other than a DeviceProps element, such as the XML declaration,
                // are skipped. Only a DeviceProps whose first attribute is "DeviceSettings" is
                // read.
                foreach (XmlNode tagRoot in deviceSettingsDoc.ChildNodes)
                {
                    serializedElement = tagRoot;

                    if (tagRoot.Name == "DeviceProps")
                    {
                        if (tagRoot.Attributes != null && tagRoot.Attributes[0].InnerText == "DeviceSettings")
                        {
                            foreach (XmlNode settingsChild in tagRoot.ChildNodes)
                            {
                                serializedElement = settingsChild;
                                string ndName = settingsChild.Name;

                                // Tags are matched by exact name in any order; unknown tags are
                                // ignored and a repeated tag overwrites the earlier section.
                                switch (ndName)
                                {
                                    case "IDD_STATIC_SETTINGS":
                                        // When a section constructor rejects its content and
                                        // throws, serializedElement still points at this tag, so
                                        // the message below can name it.
                                        deserializedDevice.StaticSettings = new StaticSettingsUI(settingsChild.InnerXml);
                                        break;

                                    case "IDD_DYNAMIC_SETTINGS":
                                        deserializedDevice.DynamicSettings = new DynamicSettingsUI(settingsChild.InnerXml);
                                        break;

                                    case "CSecuritySettings":
                                        deserializedDevice.SecuritySettings = new SecuritySettingsUI(settingsChild.InnerXml);
                                        break;

                                    case "COutputSettings":
                                        deserializedDevice.OutputSettings = new OutputSettingsUI(settingsChild.InnerXml);
                                        break;

                                    case "CImageEnhancementSettings":
                                        deserializedDevice.EnhancementSettings = new ImageEnhancementSettingsUI(settingsChild.InnerXml);
                                        break;

                                    default:
                                        break;
                                }

                            }
                        }
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                // Malformed markup, from LoadXml or from a section constructor assigning InnerXml
                // such as OutputSettingsUI's, is reported with the parser's message and no node
                // name.
                state.Success = false;
                state.ErrorMessage = String.Format(CultureInfo.CurrentCulture, Resources.DeviceDeserializeFromXmlFailed,
                                                   xmlEx.Message);
            }
            catch (FormatException)
            {
                // These three catches only set a flag, so one block below builds the message that
                // names the failing node.
                formatExceptionOccurred = true;
            }
            catch (InvalidCastException)
            {
                formatExceptionOccurred = true;
            }
            catch (ArgumentException)
            {
                formatExceptionOccurred = true;
            }

            //
            // this catch is due to bad format of the inner text of the node
            //
            if (formatExceptionOccurred)
            {
                state.Success = false;
                string subStr = string.Empty;
                // For a node whose InnerXml is "12x4567", the message gets "12x45"; longer content
                // is cut so the error text stays short.
                int displayLength = 5;
                //
                // display at most displayLength characters from the string, if string is shorter
                // than displayLength we display the entire string
                //
                if (serializedElement.InnerXml.Length > displayLength)
                {
                    subStr = serializedElement.InnerXml.Substring(0, displayLength);
                }
                else
                {
                    subStr = serializedElement.InnerXml.Substring(0, serializedElement.InnerText.Length);
                }
                state.ErrorMessage = String.Format(CultureInfo.CurrentCulture, Resources.DeviceInvalidFormat,
                                                   serializedElement.Name, subStr);
            }

            // Returned whether or not parsing succeeded.
            return deserializedDevice;
        }


        /// <summary>
        /// Produces a string Deserialize accepts, e.g. &lt;?xml version="1.0"
        /// encoding="UTF-8"?&gt;&lt;DeviceProps Class="DeviceSettings" Type="1.0"&gt; followed by
        /// the five section tags in static, dynamic, security, enhancement, output order;
        /// Deserialize does not depend on that order.
        /// </summary>
        public string Serialize(DevicePropertyPages.DeviceType deviceType)
        {
            XmlDocument supportDoc = new XmlDocument();
            XmlElement ndSettings, ndType;
            XmlAttribute attribute;

            //
            // create DevicePropEntry
            //
            XmlDeclaration xmldecl;
            xmldecl = supportDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            ndSettings = supportDoc.CreateElement("DeviceProps");
            attribute = supportDoc.CreateAttribute("Class");
            attribute.Value = "DeviceSettings";
            // Class is set before Type so it is Attributes[0], the attribute Deserialize checks.
            ndSettings.SetAttribute("Class", attribute.Value);
            ndSettings.SetAttribute("Type", typeAttribute);

            //
            // add elements to document, must add this one first as it will
            // be the root of our document
            //
            XmlNode root = supportDoc.InsertBefore(xmldecl, supportDoc.DocumentElement);
            // Appending DeviceProps makes it DocumentElement, so the DocumentElement appends below
            // add to this same element.
            XmlNode tagRoot = supportDoc.AppendChild(ndSettings);

            ndType = supportDoc.CreateElement("IDD_STATIC_SETTINGS");
            // DocumentElement is ndSettings, so the later ndSettings.AppendChild of the same node
            // moves it to the end of the same parent, and each tag appears once.
            supportDoc.DocumentElement.AppendChild(ndType);
            // Setting InnerXml parses the section's fragment. A fragment that is not well-formed
            // XML throws XmlException, which Serialize does not catch.
            ndType.InnerXml = StaticSettings.SerializeFieldValues();
            XmlNode child = ndSettings.AppendChild(ndType);

            ndType = supportDoc.CreateElement("IDD_DYNAMIC_SETTINGS");
            supportDoc.DocumentElement.AppendChild(ndType);
            ndType.InnerXml = DynamicSettings.SerializeFieldValues();
            ndSettings.AppendChild(ndType);
            
            ndType = supportDoc.CreateElement("CSecuritySettings");
            XmlNode child1 = supportDoc.DocumentElement.AppendChild(ndType);
            ndType.InnerXml = SecuritySettings.SerializeFieldValues();
            XmlNode child2 = ndSettings.AppendChild(ndType);
            
            ndType = supportDoc.CreateElement("CImageEnhancementSettings");
            supportDoc.DocumentElement.AppendChild(ndType);
            ndType.InnerXml = EnhancementSettings.SerializeFieldValues();
            XmlNode child3 = ndSettings.AppendChild(ndType);

            ndType = supportDoc.CreateElement("COutputSettings");
            supportDoc.DocumentElement.AppendChild(ndType);
            ndType.InnerXml = OutputSettings.SerializeFieldValues();
            XmlNode child4 = ndSettings.AppendChild(ndType);

            // The document's InnerXml includes the XML declaration, matching what LoadXml in
            // Deserialize reads.
            return supportDoc.InnerXml;
        }
    }
}
