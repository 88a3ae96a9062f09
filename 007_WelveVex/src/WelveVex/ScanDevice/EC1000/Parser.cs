/*
 * Turns an XML string into an object of the given type through FastXmlSerializer, returning null
 * for a null or empty string so callers can treat it as no data.
 */
using System;
using System.Xml;
using System.IO;
using Ixtador.Framework.Serialize;
using System.Diagnostics;

namespace WelveVex.ScanDevice.EC1000
{
    internal class Parser
    {
        private Parser()
        {
        }

        public static object GetObject(string xmlString, Type type)
        {
            if (string.IsNullOrEmpty(xmlString))
                return null;
            try
            {
                // trim upper case TRUE/false to lower case. SES output adds upper case 
                 xmlString = xmlString.Replace("True", "true");
                 xmlString = xmlString.Replace("TRUE", "true");
                 xmlString = xmlString.Replace("False", "false");
                 xmlString = xmlString.Replace("FALSE", "false");

                // The reader refuses DTDs and has no resolver, so no external entity or document
                // is loaded while parsing.
                XmlTextReader xr = new XmlTextReader(new StringReader(xmlString));
                xr.DtdProcessing = DtdProcessing.Prohibit;
                xr.XmlResolver = null;
                XmlReader rdr = xr;
                return new FastXmlSerializer(type).Deserialize(rdr);
            }
            catch (System.Exception err)
            {
                Debug.WriteLine(err.Message);
                // The error is only written to debug output, then rethrown unchanged to the
                // caller.
                throw;
            }         
        }
    }
}
