using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;



namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Exports class for Script Intellisense components.
    /// </summary>
    public static class ScriptIntellisenseExports
    {
        #region Methods

        /// <summary>
        /// Deserializes the static data block from the given XML file.
        /// </summary>
        /// <param name="currentXmlPath">The current XML path.</param>
        /// <returns>The deserialized data block, or an empty one if the file could not be read.</returns>
        public static IntellisenseDataBlock DeserializeStaticDataBock(string currentXmlPath)
        {
            // Only IOException is caught. Malformed XML makes Deserialize throw
            // InvalidOperationException, which reaches the caller.
            IntellisenseDataBlock dataBlock = null;
            StreamReader streamWriter = null;

            try
            {
                streamWriter = new StreamReader(currentXmlPath);
                var serializer = new XmlSerializer(typeof(IntellisenseDataBlock));
                // DTD processing is prohibited and there is no resolver, so the file cannot pull
                // in external entities.
                var xmlReader = XmlReader.Create(streamWriter, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                // Returns null if the root element does not deserialize to an
                // IntellisenseDataBlock.
                dataBlock = serializer.Deserialize(xmlReader) as IntellisenseDataBlock;
            }
            catch (IOException)
            {
                // A file that is missing or cannot be read gives an empty block rather than an
                // error.
                dataBlock = new IntellisenseDataBlock();
            }
            finally
            {
                if (streamWriter != null)
                {
                    //This will also dispose the object, while closing.
                    streamWriter.Close();
                }
            }
            return dataBlock;
        }


        /// <summary>
        /// Serializes the static data block.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="xmlPath">The XML path.</param>
        public static void SerializeStaticDataBlock(IntellisenseDataBlock obj, string xmlPath)
        {
            XmlTextWriter writer = null;

            try
            {
                // An IOException reaches the caller. A failure partway through can leave a truncated
                // file behind, because the target is overwritten before serializing.
                writer = new XmlTextWriter(xmlPath, Encoding.UTF8);
                // Output is indented one tab per nesting level.
                writer.Indentation = 1;
                writer.IndentChar = '\t';
                writer.Formatting = Formatting.Indented;
                var serializer = new XmlSerializer(typeof(IntellisenseDataBlock));
                serializer.Serialize(writer, obj);
            }
            catch (IOException)
            {
                throw;
            }
            finally
            {
                if (writer != null)
                {
                    //This will also dispose the object while closing.
                    writer.Close();
                }
            }
        }
        #endregion Methods
    }
}
