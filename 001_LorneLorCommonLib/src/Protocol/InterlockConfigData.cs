using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Represents the actual interlock configuration information.
    /// </summary>
	public class InterlockConfigData : InterlockConfigReader, IBaseXmlWriter, IByteData
	{
		public InterlockConfigData()
		{
		}

        /// <summary>
        /// Instantiate this object from a packet stream
        /// The expected format of the data is:
        /// Number of language definitions (4 bytes)
        /// For each language: length (4 bytes) and bytes of the language name,
        /// followed by length (4 bytes) and bytes of each of the 4 interlock descriptions.
        /// </summary>
        /// <param name="pbPacketStream">The packet stream containing the config.</param>
        public InterlockConfigData(byte[] pbPacketStream)
        {
            // Packet layout matches ToBytes: a count, then per language five length-prefixed
            // UTF-16 strings (name and four descriptions), all little-endian on x86 because
            // BitConverter uses machine byte order.
            int index = 0;
            int length = BitConverter.ToInt32(pbPacketStream, index);
            index += sizeof(int);

            // Each language carries at least five length fields.
            if (length < 0 || length > (pbPacketStream.Length - index) / (5 * sizeof(int)))
            {
                throw new ArgumentException("Invalid number of language definitions in interlock configuration packet.", nameof(pbPacketStream));
            }

            // Definitions are collected locally and swapped in at the end, so a packet that throws
            // mid-way leaves no partial list on this object.
            List<InterlockDefinition> definitions = new List<InterlockDefinition>();
            for (int i = 0; i < length; i++)
            {
                InterlockDefinition definition = new InterlockDefinition();
                // The order of these five reads is the wire order; changing it here without
                // changing ToBytes swaps fields between languages or interlocks.
                definition.LanguageName = this.GetStringAtIndex(pbPacketStream, ref index);
                definition.InterlockOneDescription = this.GetStringAtIndex(pbPacketStream, ref index);
                definition.InterlockTwoDescription = this.GetStringAtIndex(pbPacketStream, ref index);
                definition.InterlockThreeDescription = this.GetStringAtIndex(pbPacketStream, ref index);
                definition.InterlockFourDescription = this.GetStringAtIndex(pbPacketStream, ref index);

                definitions.Add(definition);
            }

            // Replaces, rather than appends to, any definitions already held.
            this.SetInterlockDefintions(definitions);
        }

        /// <summary>
        /// Provide a XML description of this configuration.
        /// </summary>
        /// <returns>XML</returns>
        public string ToXML()
        {
            return XmlHelper.ToXML(this, 0, false);
        }

        /// <summary>
        /// Provide a XML description of this configuration.
        /// </summary>
        /// <param name="puiTabIndent">Tab indent</param>
        /// <returns>XML</returns>
        public string ToXML(uint puiTabIndent)
        {
            return XmlHelper.ToXML(this, puiTabIndent, false);
        }

        /// <summary>
        /// Provide the XML header for the interlock configuration.
        /// </summary>
        /// <returns>XML Header</returns>
        public string ToXMLHeader()
        {
            return XmlHelper.ToXMLHeader(this);
        }

        /// <summary>
        /// Provide the XML footer for the interlock configuration.
        /// </summary>
        /// <returns>XML Footer</returns>
        public string ToXMLFooter()
        {
            return XmlHelper.ToXMLFooter(this);
        }

        /// <summary>
        /// Provide an XML description of this interlock configuration.
        /// </summary>
        /// <param name="poWrite">Writer object</param>
        /// <param name="puiTabIndent">Amount to tab indent.</param>
        public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
        {
            // One Language element per definition, as InterlockConfigReader.FromXML reads them.
            foreach (InterlockDefinition definition in this.InterlockDefinitions)
            {
                poWrite.WriteStartElement("Language");
                poWrite.WriteAttributeString("languageName", definition.LanguageName);
                poWrite.WriteElementString("Interlock1", definition.InterlockOneDescription);
                poWrite.WriteElementString("Interlock2", definition.InterlockTwoDescription);
                poWrite.WriteElementString("Interlock3", definition.InterlockThreeDescription);
                poWrite.WriteElementString("Interlock4", definition.InterlockFourDescription);
                poWrite.WriteEndElement();
            }
        }

        /// <summary>
        /// Provides the XML header of this interlock configuration.
        /// </summary>
        /// <param name="poWrite">Writer object.</param>
        public void ToXMLHeader(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLHeader(poWrite, this.Type, this.Version);
        }

        /// <summary>
        /// Provides the XML footer of this interlock configuration.
        /// </summary>
        /// <param name="poWrite">Writer object.</param>
        public void ToXMLFooter(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLFooter(poWrite);
        }

        /// <summary>
        /// Provide a byte representation of this config.
        /// </summary>
        /// <returns>Byte array.</returns>
        public byte[] ToBytes()
        {
            // Output layout: 4-byte language count, then for each language the name and four
            // descriptions, each as a 4-byte byte length followed by UTF-16 bytes.
            List<byte> byteList = new List<byte>();

            // First we have to write how many languages are defined.
            byte[] length = BitConverter.GetBytes(this.InterlockDefinitions.Count);
            byteList.AddRange(length);

            // Then we have to write each language.
            foreach (var language in this.InterlockDefinitions)
            {
                // Language name.
                var languageName = SerializeStringAsBytes(language.LanguageName) ?? new byte[0];
                byteList.AddRange(BitConverter.GetBytes(languageName.Length));
                byteList.AddRange(languageName);

                // Interlock 1
                this.AddInterlockDefinitionToByteArray(byteList, language.InterlockOneDescription);

                // Interlock 2
                this.AddInterlockDefinitionToByteArray(byteList, language.InterlockTwoDescription);

                // Interlock 3
                this.AddInterlockDefinitionToByteArray(byteList, language.InterlockThreeDescription);

                // Interlock 4
                this.AddInterlockDefinitionToByteArray(byteList, language.InterlockFourDescription);
            }

            return byteList.ToArray();
        }

        /// <summary>
        /// Method that will take a string value and return a byte array for the data.
        /// </summary>
        /// <param name="data">String to serialize.</param>
        /// <returns>Byte[] containing serialized string data; null if data is null or empty.</returns>
        private static byte[] SerializeStringAsBytes(string data)
        {
            // Null and empty both map to null; callers substitute an empty array, so the length
            // field is 0 either way.
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            // UTF-16 little-endian with no byte-order mark; the length written before it counts
            // bytes, which is twice the character count for text in the basic plane.
            return Encoding.Unicode.GetBytes(data);
        }

        /// <summary>
        /// Method that will take a byte array and return a generated string.
        /// </summary>
        /// <param name="decodedText">Byte array to deserialize.</param>
        /// <returns>Deserialized string; string.Empty if the text is null or length of 0.</returns>
        private static string DeserializeStringAsBytes(byte[] decodedText)
        {
            // A zero-length field decodes to string.Empty, so null descriptions do not survive a
            // round trip through bytes.
            if (decodedText == null || decodedText.Length == 0)
            {
                return string.Empty;
            }

            return System.Text.Encoding.Unicode.GetString(decodedText);
        }

        /// <summary>
        /// Shared code to add the interlock description to the byte array.
        /// </summary>
        /// <param name="byteList">The byte list to add the interlock to.</param>
        /// <param name="interlockDescription">The description of the interlock.</param>
        private void AddInterlockDefinitionToByteArray(List<byte> byteList, string interlockDescription)
        {
            // Same length-prefixed form as the language name, so the reader can parse every field
            // with one routine.
            var interlock = SerializeStringAsBytes(interlockDescription) ?? new byte[0];
            byteList.AddRange(BitConverter.GetBytes(interlock.Length));
            byteList.AddRange(interlock);
        }

        /// <summary>
        /// Get a string at the specified byte array index.
        /// </summary>
        /// <param name="pbPacketStream">The interlock configuration bytes.</param>
        /// <param name="index">Current index.</param>
        /// <returns>A string at the specified index.</returns>
        private string GetStringAtIndex(byte[] pbPacketStream, ref int index)
        {
            // Running exactly out of data yields an empty string rather than an error; a packet
            // cut at a field boundary therefore loads with blank trailing fields.
            if (pbPacketStream.Length <= index)
            {
                return string.Empty;
            }

            // Fewer than four bytes left cannot hold a length, which means the packet was cut
            // inside a field.
            if (pbPacketStream.Length - index < sizeof(int))
            {
                throw new ArgumentException("Truncated string length in interlock configuration packet.", nameof(pbPacketStream));
            }

            int valueLength = BitConverter.ToInt32(pbPacketStream, index);
            index += sizeof(int);
            // The length is checked against the bytes remaining after the prefix, so a negative or
            // oversized value cannot read past the array or allocate a huge buffer.
            if (valueLength < 0 || valueLength > pbPacketStream.Length - index)
            {
                throw new ArgumentException("Invalid string length in interlock configuration packet.", nameof(pbPacketStream));
            }

            byte[] data = new byte[valueLength];
            for (int j = 0; j < valueLength; j++)
            {
                data[j] = pbPacketStream[index + j];
            }

            // Advances past the string so the next call starts at the following length prefix.
            index += valueLength;

            string value = DeserializeStringAsBytes(data);

            return value;
        }
    }
}
