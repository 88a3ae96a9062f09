/*
 * Reads and writes per-axis motion settings. Each MotionAxis element becomes a child
 * MotionConfigData in a private list, at the index given by its channel number, and the elements
 * that follow fill that entry's properties. The object that parses acts as a container: its own
 * axis properties stay at their defaults, and only the list entries get values. Writing loops over
 * the list and emits one MotionAxis element with eight settings per entry. The writer overload of
 * ToXML needs FromXML to have run first, since the list is created only there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    public class MotionConfigData : BaseConfig, IBaseXmlReader, IBaseXmlWriter
    {
        public const uint Opcode = 0x22;
        private string m_strDefaultFileName = "MotionConfigGeneric.xml";
        private string m_strVersion = "1.0";
        private string m_strType = "MotionConfigData";
        static readonly string m_strDisplayName = @"Motion Config Information";
        /// <summary>
        /// The list is null until the first FromXML call, and later calls reuse it. A second parse
        /// of the same XML finds the entries already present and overwrites their values instead of
        /// adding new ones.
        /// </summary>
        private List<MotionConfigData> lstMotionConfig = null;
        public MotionConfigData()
        {
        }
        public override string DefaultFileName
        {
            get { return m_strDefaultFileName; }
        }
        public override string Version
        {
            get { return m_strVersion; }
        }
        public static string DisplayName
        {
            get { return m_strDisplayName; }
        }
        public override string Type
        {
            get { return m_strType; }
        }
        public int Channel { get; set; }
        public string FriendlyName { get; set; }
        public string MotionType { get; set; }
        public float StepResolution { get; set; }
        public float MaxMotionRange { get; set; } 
        public int AccelIntervals { get; set; } 
        public float DefaultVelInMmPerSec { get; set; } 
        public float DefaultAccelDistInPctOfMove { get; set; } 
        public float DefaultDecelDistInPctOfMove { get; set; } 

        #region IBaseXmlReader Members

        public void FromXML(string pstrData)
        {
            // An empty string leaves the list untouched; a null string throws
            // NullReferenceException.
            if (pstrData.Length == 0) return;

            StringReader strRead = new StringReader(pstrData);
            XmlTextReader xmlRead = new XmlTextReader((TextReader)strRead);

            FromXML(xmlRead);
            xmlRead.Close();
            strRead.Close();

        }
        public void FromXML(StreamReader poData)
        {
            XmlTextReader xmlRead = new XmlTextReader((TextReader)poData);

            FromXML(xmlRead);
            xmlRead.Close();
        }
        /// <summary>
        /// Uses the same loop as the lens reader: a known element gets one Read into its content,
        /// and non-element nodes are skipped by the else branch until Read returns false. Unlike
        /// the lens reader, the cases take the Value of whatever node follows the start tag, with
        /// no Text check.
        /// </summary>
        public void FromXML(XmlTextReader pxmlRead)
        {
            // Starts at channel 0, so settings that appear before any MotionAxis go to index 0.
            // While the list is still empty, this throws ArgumentOutOfRangeException.
            int channelNumber = Convert.ToInt32(0);

            if (lstMotionConfig == null)
            {
                lstMotionConfig = new List<MotionConfigData>();
            }
            
            while (true)
            {
                if (pxmlRead.NodeType == XmlNodeType.Element)
                {
                    if (pxmlRead.Name == "MotionAxis")
                    {
                        // Takes the element's first attribute by position, whatever its name. The
                        // writer puts Channel first, so its own output reads back correctly.
                        channelNumber = Convert.ToInt32(pxmlRead.GetAttribute((int)0));
                        // An entry is added only when the channel equals the current count, so
                        // channels must appear in order 0, 1, 2, and so on. With entries 0 and 1
                        // present, channel 2 appends and channel 1 reuses its entry. Channel 5
                        // adds nothing, and the next setting throws ArgumentOutOfRangeException.
                        if (lstMotionConfig.Count == channelNumber)
                        {
                            lstMotionConfig.Add(new MotionConfigData());
                            lstMotionConfig[channelNumber].Channel = channelNumber;
                        }
                        pxmlRead.Read();
                    }
                    else
                    {
                        switch (pxmlRead.Name)
                        {
                            case "FriendlyName":
                                {
                                    pxmlRead.Read();
                                    // For an empty element such as <FriendlyName/>, the following
                                    // whitespace or empty Value is stored. The numeric cases below
                                    // throw FormatException on such text.
                                    lstMotionConfig[channelNumber].FriendlyName = Convert.ToString(pxmlRead.Value);
                                }
                                break;
                            case "MotionType":
                                {
                                    pxmlRead.Read();
                                    lstMotionConfig[channelNumber].MotionType = Convert.ToString(pxmlRead.Value);
                                }
                                break;
                            case "StepResolution":
                                {
                                    pxmlRead.Read();
                                    // Floats here use the current culture with no comma
                                    // replacement, so "0.5" parses as 0.5 only where '.' is the
                                    // decimal separator.
                                    lstMotionConfig[channelNumber].StepResolution = Convert.ToSingle(pxmlRead.Value);
                                }
                                break;
                            case "MaxMotionRange":
                                {
                                    pxmlRead.Read();
                                    lstMotionConfig[channelNumber].MaxMotionRange = Convert.ToSingle(pxmlRead.Value);
                                }
                                break;
                            case "AccelIntervals":
                                {
                                    pxmlRead.Read();
                                    lstMotionConfig[channelNumber].AccelIntervals = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            case "DefaultVelInMmPerSec":
                                {
                                    pxmlRead.Read();
                                    lstMotionConfig[channelNumber].DefaultVelInMmPerSec = Convert.ToSingle(pxmlRead.Value);
                                }
                                break;
                            case "DefaultAccelDistInPctOfMove":
                                {
                                    pxmlRead.Read();
                                    lstMotionConfig[channelNumber].DefaultAccelDistInPctOfMove = Convert.ToSingle(pxmlRead.Value);
                                }
                                break;
                            case "DefaultDecelDistInPctOfMove":
                                {
                                    pxmlRead.Read();
                                    lstMotionConfig[channelNumber].DefaultDecelDistInPctOfMove = Convert.ToSingle(pxmlRead.Value);
                                }
                                break;
                            default:
                                {
                                    // Unknown elements and the root get one Read, stepping into
                                    // their content.
                                    pxmlRead.Read();
                                }
                                break;
                        }
                    }
                }
                else if (pxmlRead.Read() == false)
                {
                    // Read returning false means the input is exhausted; this is the loop's only
                    // exit other than an exception.
                    break; //out of while(true) loop
                }
            }
        }

        #endregion
        #region IBaseXmlWriter Members

        public string ToXML()
        {
            return XmlHelper.ToXML(this, 0, false);
        }

        public string ToXML(uint puiTabIndent)
        {
            return XmlHelper.ToXML(this, puiTabIndent, false);
        }

        public string ToXMLHeader()
        {
            return XmlHelper.ToXMLHeader(this);
        }

        public string ToXMLFooter()
        {
            return XmlHelper.ToXMLFooter(this);
        }

        /// <summary>
        /// Writes one MotionAxis element per list entry, with each child on its own indented line.
        /// Floats are written with ToString under the current culture, which matches the
        /// current-culture parse on the same machine. A null list or a null FriendlyName or
        /// MotionType throws NullReferenceException.
        /// </summary>
        public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
        {
            string strTabIndent = XmlHelper.Indent(puiTabIndent);
            poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");

            foreach (MotionConfigData item in lstMotionConfig)
            {
                poWrite.WriteStartElement("MotionAxis");
                // Channel is the only attribute, and it is written first, where FromXML looks for
                // it by position.
                poWrite.WriteAttributeString("Channel", item.Channel.ToString());


                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("FriendlyName",item.FriendlyName.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("MotionType",item.MotionType.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("StepResolution",item.StepResolution.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("MaxMotionRange", item.MaxMotionRange.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("AccelIntervals", item.AccelIntervals.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("DefaultVelInMmPerSec", item.DefaultVelInMmPerSec.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("DefaultAccelDistInPctOfMove", item.DefaultAccelDistInPctOfMove.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteWhitespace("\t");
                poWrite.WriteElementString("DefaultDecelDistInPctOfMove", item.DefaultDecelDistInPctOfMove.ToString());

                poWrite.WriteWhitespace("\r\n" + strTabIndent + "\t");
                poWrite.WriteEndElement();
                // Each axis ends with a bare "\n", so the next MotionAxis start tag begins without
                // the indent used inside the element.
                poWrite.WriteWhitespace("\n");
            
            }
        }
        /// <summary>
        /// The header carries this type's Type and Version strings, "MotionConfigData" and "1.0".
        /// </summary>
        public void ToXMLHeader(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLHeader(poWrite, this.Type, this.Version);
        }
        public void ToXMLFooter(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLFooter(poWrite);
        }

        #endregion
    }
}
