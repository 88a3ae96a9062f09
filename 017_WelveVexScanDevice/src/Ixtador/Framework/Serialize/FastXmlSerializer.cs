using System;
using System.Xml;
using System.Xml.Serialization;

namespace Ixtador.Framework.Serialize
{
    /// <summary>
    /// Reads an object of the given type from XML laid out by its XmlRoot and XmlElement
    /// attributes. A document that does not fit the type throws InvalidOperationException.
    /// </summary>
    public class FastXmlSerializer
    {
        private readonly XmlSerializer serializer;

        public FastXmlSerializer(Type type)
        {
            serializer = new XmlSerializer(type);
        }

        public object Deserialize(XmlReader reader)
        {
            return serializer.Deserialize(reader);
        }
    }
}
