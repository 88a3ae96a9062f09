/*
 * Encodes and decodes the SetSMCTime message. ToBytes lays out the message ID, the time text and a
 * closing zero byte, which matches what the SetSMCTimeReader byte constructor expects. FromXML
 * fills TimeToSet from an XML message.
 */
namespace LorneLor.CommonLib.Protocol;

using System.Xml;
using System;
using System.IO;

using System.Text;



public class SetSMCTime : SetSMCTimeReader
  {
    public SetSMCTime()
    {
    }

    #region IByteData Members

    /// <summary>
    /// Layout is a 4-byte ID in host byte order, then the ASCII time text, then one zero byte; a
    /// 5-character time gives 4+5+1 = 10 bytes. The length uses the character count, which matches
    /// ASCII's one byte per character.
    /// </summary>
    public byte[] ToBytes()
    {
      int iByteLength = 4 + TimeToSet.Length + 1;
      byte[] byteResult = new Byte[iByteLength];
      byteResult[iByteLength - 1] = 0;
      int iIndex = 0;
      Array.Copy(BitConverter.GetBytes(SetSMCTimeReader.ID),
                     0, byteResult, iIndex, 4);
      iIndex += 4;
      byte[] byteString = new ASCIIEncoding().GetBytes(this.TimeToSet);
      Array.Copy(byteString, 0, byteResult, iIndex, byteString.Length);
      iIndex += TimeToSet.Length + 1;

      return byteResult;
    }

    #endregion

    #region Life Point Msg Member


    public bool FromXML(string pstrData, out string strErrorMsg)
    {
      strErrorMsg = "";

      StringReader sReader = new StringReader(pstrData);

      XmlTextReader xmlRead = new XmlTextReader(sReader);
      // With no resolver set, the reader does not fetch external resources named in the document.
      xmlRead.XmlResolver = null;

      try
      {
        bool bFound = false;

        // A Data element must have type ServiceData and a Msg element must have id SetSMCTime, or
        // the method returns false. A missing type or id attribute gives null, the comparison then
        // throws, and the catch returns false with the exception message.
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


            if (xmlRead.Name.CompareTo("Msg") == 0)
            {
              string strId = xmlRead.GetAttribute("id");
              if (strId.CompareTo("SetSMCTime") == 0)
                bFound = true;
              else
              {
                xmlRead.Close();
                sReader.Close();
                return false;
              }
            }

            // The time attribute is read from the same Msg element that set the flag. If no
            // matching Msg appears, the loop ends and true is returned with TimeToSet unchanged.
            if (bFound)
            {
              string strDeltaTime = xmlRead.GetAttribute("time");
              if (strDeltaTime != null)
              {
                this.TimeToSet = strDeltaTime;
                break;
              }
              else
              {
                strErrorMsg = "Invalid Attribute, expecting 'time'";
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
        strErrorMsg = "Session.sendPriority.SetSMCTime data convert error - Exception:  "
          + exp.Message;
        xmlRead.Close();
        sReader.Close();

        return false;
      }
    }

    #endregion
  }
