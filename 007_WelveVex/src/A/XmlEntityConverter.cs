/*
 * Turns an XML string into an object of a given type with FastXmlSerializer, and is used to read
 * the device list returned by the broadcast service.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Ixtador.Framework.Serialize;

namespace A
{
    class XmlEntityConverter
    {
        /// <summary>
        /// The private constructor means the class is used only through its static method.
        /// </summary>
        private XmlEntityConverter()
        {
        }

        /// <summary>
        /// 类型转化
        /// </summary>
        /// <param name="value">XML字符串</param>
        /// <param name="type">对象类型</param>
        /// <returns>转化后的实体</returns>
        public static object ToObject(string value, Type type)
        {
            // An empty or null reply gives null, which callers treat as no data.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            try
            {
                // XML names are case-sensitive, so these two uppercase element names are rewritten
                // in lowercase before parsing; other names are left unchanged.
                value = value.Replace("<REMARKS>", "<remarks>");
                value = value.Replace("</REMARKS>", "</remarks>");

                value = value.Replace("<ARITHMETIC>", "<arithmetic>");
                value = value.Replace("</ARITHMETIC>", "</arithmetic>");

                XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(value));
                // No external resources are resolved and DTDs are ignored while parsing.
                reader.XmlResolver = null;
                reader.DtdProcessing = DtdProcessing.Ignore;
                FastXmlSerializer bufferXmlSerializer = new FastXmlSerializer(type);

                return bufferXmlSerializer.Deserialize(reader);
            }
            catch (Exception)
            {
                // The bare throw passes parse errors on to the caller with their stack trace
                // intact.
                throw;
            }
        }
    }
}
