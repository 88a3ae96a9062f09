/*
 * Stop-all-sequences command, which has no payload. ToBytes produces the 4-byte ID 1124,
 * AtStopAllSeqReader's byte constructor only skips that ID, and FromXML checks that an XML
 * envelope names this command. Data elements typed ServiceData are passed over. Any other Data
 * type, or a Msg whose id is not StopAllSequences, ends the walk with false, and the first
 * StopAllSequences Msg ends it with true.
 */
using System;
using System.Text;

namespace LorneLor.CommonLib.Protocol
    {
    public class AtStopAllSeq : AtStopAllSeqReader
        {
        public byte[] ToBytes()
            {
            byte[] newBytes = new byte[4];
            int offset = 0;

            // The whole packet is the ID: 4 bytes in the machine's byte order.
            Array.Copy(BitConverter.GetBytes(AtStopAllSeqReader.ID), 0, newBytes, offset, 4); offset += 4;

            return newBytes;
            }

        /// <summary>
        /// Input with no Msg element is read to the end and also returns true, because only a
        /// mismatch returns false.
        /// </summary>
        public bool FromXML(string pstrData)
            {
            System.IO.StringReader str = new System.IO.StringReader(pstrData);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(str);
            xmlReader.XmlResolver = null;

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
                        if (xmlReader.GetAttribute("id").CompareTo("StopAllSequences") == 0)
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
                    // Stopping here means no element after the matching Msg is examined.
                    if (bFoundXmlNode) break;

                    }
                bInz = xmlReader.Read();
                }

            xmlReader.Close();
            str.Close();

            return true;
            }
        }

    public class AtStopAllSeqReader
        {
        public static readonly int ID = 1124;

        public AtStopAllSeqReader() { }

        /// <summary>
        /// The constructor never looks at bytes after the 4-byte ID.
        /// </summary>
        public AtStopAllSeqReader(byte[] pbyteData)
            {
            int iIndex = 0;
            // skip ID, we already know that's what this is
            iIndex += 4;
            }
        }
    }
