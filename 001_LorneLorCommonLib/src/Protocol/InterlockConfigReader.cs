namespace LorneLor.CommonLib.Protocol
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using LorneLor.CommonLib.General;

    /// <summary>
    /// Provides an opcode to reader for an interlock configuration.
    /// </summary>
    public class InterlockConfigReader : BaseConfig, IBaseXmlReader
    {
        /// <summary>
        /// The opcode representing the interlock configuration.
        /// </summary>
        public const uint Opcode = 0x12;
        /// <summary>
        /// Invariant culture-specific info fixed to en-US, with user overrides disabled, so
        /// formatting does not follow the machine settings.
        /// </summary>
        private CultureInfo usCulture = new CultureInfo("en-US", false);
        private string defaultFileName = "InterlockConfig.xml";
        /// <summary>
        /// Must equal the "type" attribute of the Data element or FromXML stops loading.
        /// </summary>
        private string dataType = "Interlocks";          // "Type" attribute.
        private string version = "1.0";
        private string revision = "1.0";

        /// <summary>
        /// Container for the interlock definitions per language.
        /// </summary>
        private List<InterlockDefinition> interlockDefinitions = new List<InterlockDefinition>();

        /// <summary>
        /// Gets the default file name.
        /// </summary>
        public override string DefaultFileName
        {
            get { return this.defaultFileName; }
        }

        /// <summary>
        /// Gets the type for this config.
        /// </summary>
        public override string Type
        {
            get { return this.dataType; }
        }

        /// <summary>
        /// Gets the version for this config object.
        /// </summary>
        public override string Version   
        {
            get { return this.version; }
        }

        /// <summary>
        /// Gets a list of interlock definitions.
        /// </summary>
        public IList<InterlockDefinition> InterlockDefinitions
        {
            get { return this.interlockDefinitions; }
        }

        /// <summary>
        /// Instantiate this object from an XML string.
        /// </summary>
        /// <param name="pstrData">XML string of this object.</param>
        public void FromXML(string pstrData)
        {
            // An empty string leaves existing definitions untouched, unlike the reader overload,
            // which clears them first.
            if (pstrData.Length == 0)
            {
                return;
            }

            // Both readers are closed only if FromXML(XmlTextReader) returns; that method catches
            // its own exceptions, so it normally does.
            StringReader srData = new StringReader(pstrData);
            XmlTextReader xmlRead = new XmlTextReader(srData);
            this.FromXML(xmlRead);
            xmlRead.Close();
            srData.Close();
        }

        /// <summary>
        /// Instantiate this object from a stream reader.
        /// </summary>
        /// <param name="poData">Stream reader containing the class data.</param>
        public void FromXML(StreamReader poData)
        {
            XmlTextReader xmlRead = new XmlTextReader(poData);
            this.FromXML(xmlRead);
            xmlRead.Close();
        }

        /// <summary>
        /// Instantiate this object from an XML reader.
        /// </summary>
        /// <param name="pxmlRead">XML text reader object.</param>
        public void FromXML(XmlTextReader pxmlRead)
        {
            Logging.Instance.Log(4, "InterlockConfigReader.FromXML()");

            // Clearing first means a load that fails part way keeps only the languages read before
            // the failure.
            this.interlockDefinitions.Clear();

            // Any parse error, including a type mismatch, is logged and swallowed; callers get no
            // exception and must inspect the resulting list.
            try
            {
                while (true)
                {
                    if (pxmlRead.NodeType == XmlNodeType.Element)
                    {
                        switch (pxmlRead.Name)
                        {
                            case "Data":
                                // rev is read but does not affect parsing.
                                this.revision = pxmlRead.GetAttribute("rev");
                                string type = pxmlRead.GetAttribute("type");
                                // A Data element without a type attribute makes type null and
                                // throws here, which is then caught and logged below.
                                if (type.CompareTo(this.Type) != 0)
                                {
                                    throw new FormatException($"Parsing {type} when expecting {this.Type}");
                                }

                                break;

                            case "Language":
                                string language = pxmlRead.GetAttribute("languageName");
                                // ReadInnerXml consumes the whole Language element and moves the
                                // reader past it, so it is already on the next node.
                                this.interlockDefinitions.Add(InterlockDefinition.Deserialize(pxmlRead.ReadInnerXml(), language));
                                // Skipping the Read below avoids stepping over the node that
                                // ReadInnerXml left current, which may be the next Language
                                // element.
                                continue; // This is so the toggling to the next element doesn't occur.

                            default:
                                break;
                        }

                        // Read after handling an element; its false return is not checked here,
                        // but the next loop pass with a non-element node calls Read again and
                        // exits at the end.
                        pxmlRead.Read();
                    }
                    else if (!pxmlRead.Read())
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Instance.Log(0, string.Format("InterlockConfigReader.FromXML() - Exception error = " + e.Message));
                Logging.Instance.Log(0, e.ToString());
            }
        }

        /// <summary>
        /// Sets the interlock definitions.
        /// </summary>
        /// <param name="definitions">Definitions to set.</param>
        internal void SetInterlockDefintions(IList<InterlockDefinition> definitions)
        {
            // Copies entries instead of keeping the caller's list, so later changes to that list
            // do not affect this object.
            this.interlockDefinitions.Clear();
            foreach (InterlockDefinition definition in definitions)
            {
                this.interlockDefinitions.Add(definition);
            }
        }
    }
}
