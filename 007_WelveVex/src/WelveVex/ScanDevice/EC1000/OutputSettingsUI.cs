/*
 * Holds a tone on/off flag, a histogram option string and a float display default, and converts
 * them to and from an XML fragment. SerializeFieldValues emits ToneStatus, HistogramOption and
 * DefalutDisplayvalue elements with invariant-culture text and returns only the wrapper's inner
 * XML. DeviceSettingsUI places that fragment under COutputSettings and later passes the same inner
 * XML back to the string constructor.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using DevComponents.DotNetBar;
 
using WelveVex.ScanDevice.EC1000;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
           
using WelveVex.ScanDevice.EC1000.Properties;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// UI class for Output settings
    /// </summary>
    internal class OutputSettingsUI
    {
        float establishDefaultsDisplayvalue;
        /// <summary>
        /// Defaults ("", ONOFF.False, 0) remain for any element the parsed fragment lacks.
        /// </summary>
        string exprativeAdhesive = "";
        ONOFF exprativeAdhesiveOnOff = ONOFF.False;
        public OutputSettingsUI() {}

        /// <summary>
        /// The fragment is wrapped in a temporary element so it can hold several sibling elements.
        /// Markup that is not well-formed throws XmlException from the InnerXml assignment.
        /// </summary>
        public OutputSettingsUI(string serXml)
        {
            exprativeAdhesive = "";
            exprativeAdhesiveOnOff = ONOFF.False;
            XmlDocument ser = new XmlDocument();
            XmlElement root = ser.CreateElement("CImageEnhancementSettings");
            root.InnerXml = serXml;
            if (root.Name == "CImageEnhancementSettings")
            {
                // An empty fragment is rejected with FormatException, which Deserialize turns into
                // its invalid-format message.
                if (!(root.HasChildNodes))
                    throw new FormatException();
                foreach (XmlNode child in root)
                {
                    // Unknown element names are skipped, and a repeated element overwrites the
                    // earlier value.
                    switch (child.Name)
                    {
                        case "ToneStatus":                         
                            // The parsed boolean maps directly: "true" gives
                            // ONOFF.True. Convert.ToBoolean throws FormatException on any text
                            // other than true or false.
                            exprativeAdhesiveOnOff = Convert.ToBoolean(child.InnerText, CultureInfo.InvariantCulture) ?
                                     ONOFF.True : ONOFF.False;
                            break;
                        
                        case "HistogramOption":                      
                            exprativeAdhesive = Convert.ToString(child.InnerText, CultureInfo.InvariantCulture);
                            break;

                        // This element name must match the one in SerializeFieldValues exactly, or
                        // saved values stop loading.
                        case "DefalutDisplayvalue":
                            // Parsed with the invariant culture, so "0.5" reads as one half on any
                            // locale, matching the serializer.
                            establishDefaultsDisplayvalue = Convert.ToSingle(child.InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Contrast, FaceDetectonValue and Defaultdisplayvalue expose the ToneStatus,
        /// HistogramOption and DefalutDisplayvalue values respectively.
        /// </summary>
        public ONOFF Contrast 
        {
            get {return exprativeAdhesiveOnOff;}
            set {exprativeAdhesiveOnOff = value;}
        }
        public string FaceDetectonValue
        {
            get { return exprativeAdhesive; }
            set { exprativeAdhesive = value; }
        }
        public float Defaultdisplayvalue
        {
            get { return establishDefaultsDisplayvalue; }
            set { establishDefaultsDisplayvalue = value; }
        }
        public string SerializeFieldValues()
        {
            XmlDocument ser = new XmlDocument();
            XmlElement ndSettings = ser.CreateElement(Resources.TagImageEnhancementSettings);
            XmlElement ndType = ser.CreateElement("ToneStatus");
            XmlElement ndHvalue = ser.CreateElement("HistogramOption");
            XmlElement ndDefault = ser.CreateElement("DefalutDisplayvalue");
            XmlText h = ser.CreateTextNode(exprativeAdhesiveOnOff.ToString(CultureInfo.InvariantCulture));
            // FaceDetectonValue must be non-null here, since ToString is called on it.
            XmlText wH = ser.CreateTextNode(exprativeAdhesive.ToString(CultureInfo.InvariantCulture));
            XmlText defaults = ser.CreateTextNode(establishDefaultsDisplayvalue.ToString(CultureInfo.InvariantCulture));
            XmlNode child1 = ndSettings.AppendChild(ndType);
            XmlNode child2 = ndSettings.AppendChild(ndHvalue);
            XmlNode child3 = ndSettings.AppendChild(ndDefault);
            XmlNode text1 = ndType.AppendChild(h);
            XmlNode text2 = ndHvalue.AppendChild(wH);
            XmlNode text3 = ndDefault.AppendChild(defaults);
            // Only the three child elements are returned; the wrapper tag named by the resource is
            // dropped.
            return ndSettings.InnerXml;

        }
    }

}
