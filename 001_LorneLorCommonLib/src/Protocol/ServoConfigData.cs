/*
 * Adds XML output to the servo configuration, passing itself to XmlHelper for the string forms and
 * writing headers with the Type and Version taken from ServoConfigReader. Its ToBytes returns
 * null, and the byte-array constructor does not read its argument.
 */
namespace LorneLor.CommonLib.Protocol;

using System.Xml;
using System;


public class ServoConfigData : ServoConfigReader, IBaseXmlWriter,IByteData
  {
    public ServoConfigData()
    {
    }

    public ServoConfigData(byte[] pbPacketStream)
    {

    }

    #region IByteData Members

    public byte[] ToBytes()
    {
      return null;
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

    public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
    {
    }

    /// <summary>
    /// The header carries type "ServoConfigData" and version "2.0", as set in the base class.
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
