/*
 * Builds and parses the update message, which lists file names. Add appends names to
 * m_lstFilenames. ToBytes writes the ID, a length-prefixed ASCII AdditionalInfo string, and then
 * one length-prefixed ASCII entry per name in insertion order. FromXML reads the Update envelope
 * and returns the parsed names through its fileList out parameter. It changes neither
 * AdditionalInfo nor the stored names, so a caller who wants to send them must Add each one.
 */
using System;
using System.Text;

namespace LorneLor.CommonLib.Protocol
    {
    public class AtUpdate : AtUpdateReader
        {
        /// <summary>
        /// Duplicates and order are kept as given, and each call adds one entry to the packet.
        /// </summary>
        public void Add(string pstrFilename)
            {
            m_lstFilenames.Add(pstrFilename);
            }

        public byte[] ToBytes()
            {
            // The size assumes one byte per character, which ASCIIEncoding produces, turning
            // non-ASCII characters into '?'. Example: AdditionalInfo "ab" with names "x.txt" and
            // "y" gives 8 + 2 + (4 + 5) + (4 + 1) = 24 bytes.
            int iTotalSize = 8 + AdditionalInfo.Length;
            foreach (string str in m_lstFilenames)
                {
                iTotalSize += 4 + str.Length;
                }

            byte[] sendBytes = new byte[iTotalSize];
            int offset = 0;

            Array.Copy(BitConverter.GetBytes(AtUpdateReader.ID), 0, sendBytes, offset, 4); offset += 4;
            Array.Copy(BitConverter.GetBytes(AdditionalInfo.Length), 0, sendBytes, offset, 4); offset += 4;
            // An empty AdditionalInfo writes only its zero length field.
            if (AdditionalInfo.Length > 0)
                {
                Array.Copy(new System.Text.ASCIIEncoding().GetBytes(AdditionalInfo), 0, sendBytes, offset, AdditionalInfo.Length); offset += AdditionalInfo.Length;
                }
            foreach (string str in m_lstFilenames)
                {
                // Each name is written as its 4-byte character count followed by that many ASCII
                // bytes.
                Array.Copy(BitConverter.GetBytes(str.Length), 0, sendBytes, offset, 4); offset += 4;
                Array.Copy(new System.Text.ASCIIEncoding().GetBytes(str), 0, sendBytes, offset, str.Length); offset += str.Length;
                }

            return sendBytes;
            }

        /// <summary>
        /// Returns false with a message only when an exception is caught, and an envelope mismatch
        /// returns false with an empty message. If no text follows the Update Msg before an end
        /// tag, fileList stays empty and the result is true.
        /// </summary>
        public bool FromXML(string pstrData, out string[] fileList, out string strErrorMsg)
            {

            strErrorMsg = "";
            // Starts as an empty array, so a caller gets a usable array even when no names are
            // found.
            fileList = new string[0];
            System.IO.StringReader str = new System.IO.StringReader(pstrData);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(str);
            xmlReader.XmlResolver = null;

            try
                {
                bool bFoundXmlNode = false;

                bool bInz = xmlReader.Read();
                while (bInz)
                    {
                    if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                        if (xmlReader.Name.CompareTo("Data") == 0)
                            {
                            if (xmlReader.GetAttribute("type").CompareTo("ServiceData") == 0)
                                {
                                bInz = xmlReader.Read();
                                continue;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        else if (xmlReader.Name.CompareTo("Msg") == 0)
                            {
                            if (xmlReader.GetAttribute("id").CompareTo("Update") == 0)
                                {
                                bFoundXmlNode = true;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        if (bFoundXmlNode)
                            {
                            while (xmlReader.Read())
                                {
                                if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
                                    {
                                    // fileList is replaced by what getElementParams produces from
                                    // this text, with no check on how many names it holds.
                                    XmlHelper.getElementParams(ref fileList, xmlReader.Value, 4);
                                    break;
                                    }
                                else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
                                    {
                                    break;
                                    }
                                }
                            break;
                            }
                        }
                    bInz = xmlReader.Read();
                    }

                xmlReader.Close();
                str.Close();

                // Reaching here means the envelope matched or no Msg appeared. Either way,
                // fileList holds whatever was parsed, possibly nothing.
                return true;
                }
            catch (System.Exception Ex)
                {
                strErrorMsg = string.Format("Session.sendPriority.Update Data convert error - Exception =  {0}", Ex.Message);
                xmlReader.Close();
                str.Close();
                return false;
                }
            }
        }
    }
