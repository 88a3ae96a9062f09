/*
 * Builds and parses the send-command message. ToBytes writes the ID, a Unicode command string and
 * a counted list of Unicode argument strings, which is the layout the AtSendCommandReader byte
 * constructor reads back. FromXML fills Command and Args from a Data/Msg XML envelope. On the wire
 * each string is a 4-byte byte count followed by its UTF-16 bytes.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
    {
    /// <summary>
    /// Class used to send command to VJM
    /// </summary>
    public class AtSendCommand : AtSendCommandReader
        {
        #region methods
        /// <summary>
        /// Serialize class data into raw bytes for xmit.
        /// </summary>
        /// <returns>Bytes ready for transmit.</returns>
        public byte[] ToBytes()
            {
            MemoryStream memStream = new MemoryStream();
            BinaryWriter ioStream = new BinaryWriter(memStream);

            // BinaryWriter writes the int ID as 4 little-endian bytes.
            ioStream.Write(AtSendCommandReader.ID);

            // The length written counts bytes, not characters: "run" encodes to 6 bytes, so the
            // field holds 6.
            byte[] cmdBytes = Encoding.Unicode.GetBytes(Command);
            ioStream.Write(cmdBytes.Length);
            ioStream.Write(cmdBytes);

            // Args must be non-null, and an empty array writes a count of 0 and no entries.
            // Example: Command "go" and Args {"a"} give 4 ID + 4 + 4 for "go" + 4 count + 4 + 2
            // for "a" = 22 bytes.
            ioStream.Write(Args.Length);
            foreach (string str in Args)
                {
                cmdBytes = Encoding.Unicode.GetBytes(str);
                ioStream.Write(cmdBytes.Length);
                ioStream.Write(cmdBytes);
                }

            // Closing the writer flushes it, and MemoryStream.ToArray still returns the contents
            // after the stream is closed.
            ioStream.Close();
            return memStream.ToArray();
            }

        /// <summary>
        /// Deserialize XML string
        /// </summary>
        public bool FromXML(string pstrData)
            {
            System.IO.StringReader str = new System.IO.StringReader(pstrData);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(str);
            xmlReader.XmlResolver = null;

            ArrayList aList = new ArrayList();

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
                        // Unlike the payload-free messages, a matching Msg does not end the walk,
                        // so the Command and Arg elements that follow it are still read.
                        if (xmlReader.GetAttribute("id").CompareTo("SendCommand") != 0)
                            {
                            xmlReader.Close();
                            str.Close();
                            return false;
                            }
                        }
                    else if (xmlReader.Name.CompareTo("Command") == 0)
                        {
                        // For a non-empty element, this steps to its child so Value is the text.
                        // An empty element keeps the element's own Value, which is an empty
                        // string.
                        if (!xmlReader.IsEmptyElement) xmlReader.Read();
                        Command = xmlReader.Value;
                        }
                    else if (xmlReader.Name.CompareTo("Arg") == 0)
                        {
                        if (!xmlReader.IsEmptyElement) xmlReader.Read();
                        // Arguments keep document order, with one entry per Arg element.
                        aList.Add(xmlReader.Value);
                        }
                    }
                // Args is rebuilt from the collected list on every node, so after the loop it
                // holds every Arg read. Input that has nodes but no Arg elements leaves it as an
                // empty array.
                Args = new string[aList.Count];
                for (int iInz = 0; iInz < aList.Count; iInz++)
                    {
                    Args[iInz] = aList[iInz] as string;
                    }
                bInz = xmlReader.Read();
                }

            xmlReader.Close();
            str.Close();

            return true;
            }
        #endregion
        }
    }
