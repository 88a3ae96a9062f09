namespace LorneLor.CommonLib.Protocol
{
    using System;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Represents an interlock definition read from the configuration file.
    /// </summary>
    public class InterlockDefinition
    {
        /// <summary>
        /// Backing store for the language name.
        /// </summary>
        private string languageName;

        /// <summary>
        /// Backing store for Interlock 1 description.
        /// </summary>
        private string interlockOneDescription;

        /// <summary>
        /// Backing store for Interlock 2 description.
        /// </summary>
        private string interlockTwoDescription;

        /// <summary>
        /// Backing store for Interlock 3 description.
        /// </summary>
        private string interlockThreeDescription;

        /// <summary>
        /// Backing store for Interlock 4 description.
        /// </summary>
        private string interlockFourDescription;

        /// <summary>
        /// Gets or sets the name of the language.
        /// </summary>
        public string LanguageName
        {
            get
            {
                return this.languageName;
            }

            set
            {
                this.languageName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Interlock 1 description.
        /// </summary>
        public string InterlockOneDescription
        {
            get
            {
                return this.interlockOneDescription;
            }

            set
            {
                this.interlockOneDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the Interlock 2 description.
        /// </summary>
        public string InterlockTwoDescription
        {
            get
            {
                return this.interlockTwoDescription;
            }

            set
            {
                this.interlockTwoDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the Interlock 3 description.
        /// </summary>
        public string InterlockThreeDescription
        {
            get
            {
                return this.interlockThreeDescription;
            }

            set
            {
                this.interlockThreeDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the Interlock 4 description.
        /// </summary>
        public string InterlockFourDescription
        {
            get
            {
                return this.interlockFourDescription;
            }

            set
            {
                this.interlockFourDescription = value;
            }
        }

        /// <summary>
        /// Method that will take the serialized definition of the interlock and build
        /// an interlock definition instance.
        /// </summary>
        /// <param name="innerXml">Serialized interlock data from XML resource file.</param>
        /// <param name="language">Language associated with the interlock</param>
        /// <returns>Instance of an interlock definition.</returns>
        public static InterlockDefinition Deserialize(string innerXml, string language)
        {
            // The fragment is wrapped in a throwaway Language element so InnerXml can parse
            // several sibling elements at once.
            XmlDocument document = new XmlDocument();
            XmlElement node = document.CreateElement("Language");
            // Malformed XML throws here; from FromXML that exception is caught and logged, ending
            // the load.
            node.InnerXml = innerXml;

            InterlockDefinition definition = new InterlockDefinition();
            definition.languageName = language;
            // Unknown child names are ignored, and a missing Interlock element leaves its
            // description null.
            foreach (XmlNode subnode in node)
            {
                switch (subnode.Name)
                {
                    case "Interlock1":
                        // A repeated Interlock element overwrites the earlier one, so the last
                        // occurrence wins.
                        definition.interlockOneDescription = Convert.ToString(subnode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "Interlock2":
                        definition.interlockTwoDescription = Convert.ToString(subnode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "Interlock3":
                        definition.interlockThreeDescription = Convert.ToString(subnode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "Interlock4":
                        definition.interlockFourDescription = Convert.ToString(subnode.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }

            return definition;
        }
    }
}
