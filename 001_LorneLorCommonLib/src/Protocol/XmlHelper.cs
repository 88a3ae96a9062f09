/*
 * Turns objects implementing IBaseXmlWriter into XML strings by calling their header, body and
 * footer writers on an XmlTextWriter over a StringWriter. It also provides small helpers for
 * indentation and for splitting parameter lists. Objects that do not implement the interface yield
 * an empty string.
 */
using System;
using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
	public class XmlHelper
	{
		public XmlHelper()
		{}


		public static String ToXML(object poWriter, uint puiTabIndent, bool bFragment)
		{
			IBaseXmlWriter poXmlWriter = poWriter as IBaseXmlWriter;
			if(poXmlWriter == null) { return (""); }

			StringWriter poStrWriter = new StringWriter();
			XmlTextWriter poXmlTextWriter = new XmlTextWriter(poStrWriter);

			// Fragment mode leaves out the declaration and the Data wrapper, returning only the
			// body elements.
			if(!bFragment)
			{
				poXmlWriter.ToXMLHeader(poXmlTextWriter);
			}
			poXmlWriter.ToXML(poXmlTextWriter, puiTabIndent);
			if(!bFragment)
			{
				poXmlWriter.ToXMLFooter(poXmlTextWriter);
			}
			poXmlTextWriter.Close();
			poStrWriter.Close();

			// StringWriter keeps its text after Close, so reading it here returns everything
			// written.
			return (poStrWriter.ToString());
		}

		public static String ToXMLHeader(object poWriter)
		{
			IBaseXmlWriter poXmlWriter = poWriter as IBaseXmlWriter;
			if(poXmlWriter == null) { return (""); }

			StringWriter poStrWriter = new StringWriter();
			XmlTextWriter poXmlTextWriter = new XmlTextWriter(poStrWriter);

			poXmlWriter.ToXMLHeader(poXmlTextWriter);

			poXmlTextWriter.Close();
			poStrWriter.Close();

			return (poStrWriter.ToString());
		}

		public static String ToXMLFooter(object poWriter)
		{
			IBaseXmlWriter poXmlWriter = poWriter as IBaseXmlWriter;
			if(poXmlWriter == null) { return (""); }

			StringWriter poStrWriter = new StringWriter();
			XmlTextWriter poXmlTextWriter = new XmlTextWriter(poStrWriter);

			poXmlWriter.ToXMLFooter(poXmlTextWriter);

			poXmlTextWriter.Close();
			poStrWriter.Close();

			return (poStrWriter.ToString());
		}

		public static void ToXMLHeader(XmlTextWriter poWrite, String strObjectType, String strRevision)
		{
			poWrite.WriteStartDocument();
			poWrite.WriteWhitespace("\r\n");

			// The Data element opened here stays open until ToXMLFooter closes it, so the body is
			// written inside it.
			poWrite.WriteStartElement("Data");

			poWrite.WriteAttributeString("type", strObjectType);
			poWrite.WriteAttributeString("rev", strRevision);
		}

		public static void ToXMLFooter(XmlTextWriter poWrite)
		{
			poWrite.WriteEndElement();
			poWrite.WriteEndDocument();
		}

		public static String Indent(uint puiTabIndent)
		{
			String strIndent = "";

			// Example: 2 gives two tab characters; 0 gives an empty string.
			for(uint uiIndent = 0; uiIndent < puiTabIndent; uiIndent++)
			{
				strIndent += "\t";
			}

			return(strIndent);
		}

		public static bool getElementParams(ref string[] strParams, String strInput, uint uiMaxParams)
		{
			bool bRet = true;
			string[] strLineSplitter = new string[] {",", ";"};

			// A semicolon anywhere makes ';' the separator for the whole line, so "1,5;2,5" keeps
			// its commas as decimal marks.
			if(-1 != strInput.IndexOf(";"))
			{
				strParams = strInput.Split(';');
			}
			else
			{
				strParams = strInput.Split(',');
			}

			// With too many pieces, the input is split on both separators: "1;2,3" with a limit of
			// 1 becomes "1", "2", "3". The result is not cut to uiMaxParams.
			if(strParams.Length > uiMaxParams)
			{
				strParams = strInput.Split(strLineSplitter, StringSplitOptions.None);
			}

			for(int i = 0; i < strParams.Length; i++)
			{
				strParams[i] = strParams[i].Trim();
			}

			// bRet is never changed, so the method returns true for every input.
			return (bRet);
		}
	}
}
