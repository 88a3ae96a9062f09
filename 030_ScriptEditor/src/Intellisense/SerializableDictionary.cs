namespace ScriptEditor.Intellisense
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Class SerializableDictionary.
    /// </summary>
    /// <typeparam name="TKey">The type of the t key.</typeparam>
    /// <typeparam name="TValue">The type of the t value.</typeparam>
    [Serializable]
    [XmlRoot("Dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute" /> to the class.
        /// </summary>
        /// <returns>An <see cref="T:System.Xml.Schema.XmlSchema" /> that
        /// describes the XML representation of the object that is produced by the
        /// <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)" />
        /// method and consumed by the
        /// <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)" />
        /// method.</returns>
        public XmlSchema GetSchema()
        {
            // No schema is given; the XML form is defined by ReadXml and WriteXml alone.
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader" /> stream from which the
        /// object is deserialized.</param>
        public void ReadXml(XmlReader reader)
        {
            var doc = new XmlDocument();
            var xn = doc.CreateElement("Description");
            // The whole inner XML of the current element is read, which moves the reader past the
            // end of that element.
            xn.InnerXml = reader.ReadInnerXml();
            // The wrapper element is created with the name "Description", so this test always
            // passes.
            if (xn.Name == "Description")
            {
                // Each child element is one entry, whatever its element name.
                foreach (XmlNode nod in xn)
                {
                    object key = null;
                    object value = null;
                    // The "language" attribute gives the key and the "text" attribute gives the
                    // value; all other attributes are skipped.
                    foreach (XmlAttribute attr in nod.Attributes)
                    {
                        if (attr.Name == "language")
                        {
                            key = attr.Value;
                        }
                        else if (attr.Name == "text")
                        {
                            value = attr.Value;
                        }
                    }

                    // An element that lacks either attribute is dropped without an error.
                    if (key != null && value != null)
                    {
                        // The attribute values are strings, so this cast throws unless TKey and
                        // TValue accept a string; Add also throws on a repeated language.
                        this.Add((TKey)key, (TValue)value);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter" /> stream to which the object
        /// is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Each entry becomes one element, for example language "en" with text "Scan" gives
            // Description language="en" text="Scan".
            foreach (var key in this.Keys)
            {
                writer.WriteStartElement("Description");
                writer.WriteAttributeString("language", key.ToString());
                // A null value would throw at ToString, so values must not be null.
                writer.WriteAttributeString("text", this[key].ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializableDictionary{TKey,TValue}"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with the data needed to serialize the dictionary.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> parameter is a null reference (Nothing in Visual Basic).</exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Binary serialization keeps the Dictionary behavior unchanged.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializableDictionary{TKey,TValue}"/> class.
        /// </summary>
        public SerializableDictionary()
        {
        }
    }
}
