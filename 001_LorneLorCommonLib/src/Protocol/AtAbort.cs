/*
 * Builds and parses an abort message. ToBytes packs the shared ID followed by the Reason inherited
 * from AtAbortReader, and FromXML sets Reason from an XML Msg element. AtAbortReader decodes the
 * same byte layout, so the two must change together.
 */
using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    public class AtAbort : AtAbortReader
    {
        public AtAbort() {}

        /// <summary>
        /// The layout is 8 bytes: the ID at offset 0 and the reason as a 4-byte int at offset 4,
        /// both in BitConverter's host byte order. AtAbortReader reads the reason from offset 4.
        /// </summary>
        public byte[] ToBytes() {
			byte[] a_bytedata = System.BitConverter.GetBytes((int)Reason);
		
			byte[] rtnMessage = new byte[4 + a_bytedata.Length ];
			int index = 0;
			System.Array.Copy(System.BitConverter.GetBytes(ID), 0, rtnMessage, index, 4);
			index += 4;
			System.Array.Copy(a_bytedata, 0, rtnMessage, index, a_bytedata.Length);
			index += a_bytedata.Length;

			return (byte[]) rtnMessage;

        }

		/// <summary>
		/// Returns false when a Data element's type is not ServiceData or a Msg element's id is not
		/// Abort. On the Msg element itself it reads the reason attribute: Job or Terminate sets
		/// Reason, and anything else leaves Reason unchanged but still returns true, as does a
		/// document with no Msg element at all.
		/// </summary>
		public bool FromXML(string pstrData)
		{
            StringReader strData = new StringReader(pstrData);
            XmlTextReader txtRead = new XmlTextReader(strData);
            txtRead.XmlResolver = null;
            bool bMsg = false;

            bool bSuccess = txtRead.Read();
            while (bSuccess)
            {
                if (txtRead.NodeType == XmlNodeType.Element)
                {
                    if (txtRead.Name.CompareTo("Data") == 0)
                    {
                        if (txtRead.GetAttribute("type").CompareTo("ServiceData") != 0)
                        {
                            txtRead.Close(); strData.Close();
                            return false;
                        }
                        else
                        {
                            bSuccess = txtRead.Read();
                            continue;
                        }
                    }

                    if (txtRead.Name.CompareTo("Msg") == 0)
                    {
                        if (txtRead.GetAttribute("id").CompareTo("Abort") == 0)
                        {
                            bMsg = true;
                        }
                        else
                        {
                            txtRead.Close(); strData.Close();
                            return false;
                        }
                    }

                    if (bMsg)
                    {
                        if (txtRead.GetAttribute("reason").CompareTo("Job") == 0)
                        {
                            Reason = AbortReason.Job;
                            break;
                        }
                        else if (txtRead.GetAttribute("reason").CompareTo("Terminate") == 0)
                        {
                            Reason = AbortReason.Terminate;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                bSuccess = txtRead.Read();
            }

            txtRead.Close();
            strData.Close();

			return true;
		}
			

    }
}
