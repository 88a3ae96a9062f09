/*
 * Encodes and decodes the StartLogging message, which carries a port and a host address. ToBytes
 * produces the layout that the StartLoggingReader byte constructor reads back. FromXML fills both
 * values from an XML message and reports failures through its out parameter.
 */
namespace LorneLor.CommonLib.Protocol;

using System.Xml;
using System;
using System.IO;

using System.Text;



public class StartLogging : StartLoggingReader
  {

    public StartLogging()
    {
    }

    #region IByteData Members

    public byte[] ToBytes()
    {
      byte[] byteTemp = BitConverter.GetBytes((UInt32)(Port));
      int iByteLength = 4 + byteTemp.Length + HostIPAddress.Length + 1;
      byte[] byteResult = new Byte[iByteLength];
      byteResult[iByteLength - 1] = 0;
      int iIndex = 0;
      Array.Copy(BitConverter.GetBytes(StartLoggingReader.ID),
                     0, byteResult, iIndex, 4);
      iIndex += 4;
      Array.Copy(byteTemp, 0, byteResult, iIndex, byteTemp.Length);
      iIndex += byteTemp.Length;
      byte[] byteString = new ASCIIEncoding().GetBytes(this.HostIPAddress);
      Array.Copy(byteString, 0, byteResult, iIndex, byteString.Length);
      iIndex += HostIPAddress.Length + 1;      

      return byteResult;
    }

    #endregion

    #region Life Point Msg Member


    public bool FromXML(string pstrData, out string strErrorMsg)
    {
      strErrorMsg = "";

      StringReader sReader = new StringReader(pstrData);

      XmlTextReader xmlRead = new XmlTextReader(sReader);
      // Leaving the resolver null keeps the reader from fetching external resources named in the
      // document.
      xmlRead.XmlResolver = null;

      try
      {
        bool bFound = false;

        while (xmlRead.Read())
        {

          if (xmlRead.NodeType == XmlNodeType.Element)
          {
            if (xmlRead.Name.CompareTo("Data") == 0)
            {
              string strType = xmlRead.GetAttribute("type");
              if (strType.CompareTo("ServiceData") == 0)
                continue;
              else
              {
                xmlRead.Close();
                sReader.Close();
                return false;
              }
            }


            // Any Msg element whose id is not StartLogging ends parsing with false and an empty
            // error message.
            if (xmlRead.Name.CompareTo("Msg") == 0)
            {
              string strId = xmlRead.GetAttribute("id");
              if (strId.CompareTo("StartLogging") == 0)
                bFound = true;
              else
              {
                xmlRead.Close();
                sReader.Close();
                return false;
              }
            }

            // Both Port and HostIPAddress must sit on the matching Msg element. Convert.ToUInt32
            // with base 10 throws on non-digits or on values above UInt32.MaxValue, and the catch
            // reports that as false. If no matching Msg appears, true is returned with both values
            // unchanged.
            if (bFound)
            {
              string strPort = xmlRead.GetAttribute("Port");
              string strIPAddress = xmlRead.GetAttribute("HostIPAddress");

              if ( strPort != null && strIPAddress != null)
              {
                this.Port = Convert.ToUInt32(strPort, 10);
                this.HostIPAddress = strIPAddress;                
                break;
              }
              else
              {
                strErrorMsg = "Invalid number of Attributes, expecting 2.";
                return false;
              }
            }

          }
        }


        xmlRead.Close();
        sReader.Close();

        return true;

      }
      catch (Exception exp)
      {
        strErrorMsg = "Session.sendPriority.StartLogging Data convert error - Exception:  "
          + exp.Message;
        xmlRead.Close();
        sReader.Close();

        return false;
      }
    }

    #endregion
  }
