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

        /// <summary>
        /// Writes the object as XML laid out by its own type's attributes, leaving out each of its
        /// properties that the callback refuses (as a 2D project type's preferences are written
        /// per preference type).
        /// </summary>
        public static void Serialize<T>(TextWriter writer, T o, PropertySerializationCallback callback)
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            foreach (System.Reflection.PropertyInfo property in o.GetType().GetProperties())
            {
                if (callback != null && !callback(property))
                {
                    overrides.Add(property.DeclaringType, property.Name, new XmlAttributes { XmlIgnore = true });
                }
            }
            new XmlSerializer(o.GetType(), overrides).Serialize(writer, o);
        }
    }
}
