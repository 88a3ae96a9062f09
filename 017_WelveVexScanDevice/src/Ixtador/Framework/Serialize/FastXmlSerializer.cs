using System;
using System.IO;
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

        public object Deserialize(TextReader reader)
        {
            return serializer.Deserialize(reader);
        }

        public static T Deserialize<T>(XmlReader reader)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>
        /// Writes the object as XML laid out by its own type's attributes.
        /// </summary>
        public static void Serialize<T>(XmlWriter writer, T o)
        {
            new XmlSerializer(o.GetType()).Serialize(writer, o);
        }

        public static void Serialize<T>(TextWriter writer, T o)
        {
            new XmlSerializer(o.GetType()).Serialize(writer, o);
        }
    }
}
