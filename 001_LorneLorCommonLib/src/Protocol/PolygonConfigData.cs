using System.IO;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// The polygon scanner configuration, fixed data type 12, as the session requests it from the
    /// controller. Like the scan-pack reader, the parse reads the XML through and keeps no field.
    /// </summary>
    public class PolygonConfigData : BaseConfig, IBaseXmlReader
    {
        public override string DefaultFileName => "PolygonConfigGeneric.xml";

        public override string Type => "PolygonConfigData";

        public override string Version => "1.0";

        public void FromXML(string pstrData)
        {
            if (pstrData.Length == 0)
                return;
            FromXML(new XmlTextReader(new StringReader(pstrData)));
        }

        public void FromXML(StreamReader poData)
        {
            FromXML(new XmlTextReader(poData));
        }

        private void FromXML(XmlTextReader pxmlRead)
        {
            pxmlRead.XmlResolver = null;
            while (pxmlRead.Read())
            {
            }
            pxmlRead.Close();
        }
    }
}
