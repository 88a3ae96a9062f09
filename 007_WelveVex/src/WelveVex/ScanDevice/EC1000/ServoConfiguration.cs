/*
 * Holds servo settings for the X, Y and optional Z axes and converts them to and from XML. The
 * per-axis content is read and written by ServoParameters itself. Serialize wraps each axis's
 * serialized text in a nested ServoParameters element, inside one outer ServoParameters element
 * under the XmlData root. Deserialize walks that nesting, parses each inner element, and files the
 * result by its axis id. As in the other EC1000 settings classes, failures are reported through a
 * DeserializationState rather than thrown, and the partly filled object is still returned.
 */
namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Globalization;
    using System.Xml;

    public class ServoConfiguration
    {
        #region Fields

        private ServoParameters mServoParametersX;
        private ServoParameters mServoParametersY;
        /// <summary>
        /// Z stays null unless Deserialize finds a Z axis or a caller assigns it.
        /// </summary>
        private ServoParameters mServoParametersZ;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only X and Y are created here, with their axis ids already set. Serialize calls into X
        /// and Y without a null check, so both must stay assigned, while Z is written only when it
        /// is present.
        /// </summary>
        public ServoConfiguration()
        {
            // Initialize members that cannot be a null value
            ServoParametersX = new ServoParameters
            {
                AxisId = "X"
            };

            ServoParametersY = new ServoParameters
            {
                AxisId = "Y"
            };
        }

        #endregion Constructors

        #region Properties

        public ServoParameters ServoParametersX
        {
            get => mServoParametersX;
            set => mServoParametersX = value;
        }

        public ServoParameters ServoParametersY
        {
            get => mServoParametersY;
            set => mServoParametersY = value;
        }

        public ServoParameters ServoParametersZ
        {
            get => mServoParametersZ;
            set => mServoParametersZ = value;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The out state is discarded, so callers of this overload cannot tell whether parsing
        /// failed. They just receive the returned object, with defaults for anything that was not
        /// read.
        /// </summary>
        public static ServoConfiguration Deserialize(string xmlCode)
        {
            DeserializationState state = new DeserializationState();
            return Deserialize(xmlCode, out state);
        }

        internal static ServoConfiguration Deserialize(string xmlCode, out DeserializationState deserializationState)
        {
            deserializationState = new DeserializationState();
            var temp = new ServoConfiguration();

            var doc = new XmlDocument();
            XmlNode lNode = null;
            bool badDataFound = false;

            try
            {
                // Malformed XML is turned into an error state by the XmlException catch below.
                doc.LoadXml(xmlCode);
                foreach (XmlNode node in doc.ChildNodes)
                {
                    lNode = node;
                    if (node.Name == "XmlData")
                    {
                        foreach (XmlNode xmlNode in node.ChildNodes)
                        {
                            lNode = xmlNode;
                            // Only the outer ServoParameters wrapper under XmlData is processed;
                            // other elements are ignored.
                            switch (xmlNode.Name)
                            {
                                case "ServoParameters":
                                    // An empty wrapper counts as bad data. The thrown
                                    // FormatException routes to the message that quotes the
                                    // wrapper's name.
                                    if (!xmlNode.HasChildNodes)
                                    {
                                        throw new FormatException();
                                    }

                                    foreach (XmlNode childNode in xmlNode.ChildNodes)
                                    {
                                        if (childNode.Name == "ServoParameters")
                                        {
                                            ServoParameters servoParameters = new ServoParameters();
                                            // This passes the nested element's content rather than
                                            // the element itself, which mirrors Serialize
                                            // assigning InnerXml.
                                            servoParameters.Deserialize(childNode.InnerXml);

                                            // Axis ids are matched ignoring case, so "x" and "X"
                                            // both fill X. Ids other than X, Y or Z are dropped,
                                            // and a repeated id replaces the earlier entry. Axes
                                            // that are absent keep the constructor defaults, or
                                            // null for Z.
                                            if (string.Compare(servoParameters.AxisId, "X", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                temp.ServoParametersX = servoParameters;
                                            }
                                            else if (string.Compare(servoParameters.AxisId, "Y", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                temp.ServoParametersY = servoParameters;
                                            }
                                            else if (string.Compare(servoParameters.AxisId, "Z", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                temp.ServoParametersZ = servoParameters;
                                            }
                                        }
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                deserializationState.Success = false;
                // When the document cannot be parsed, Success is false and the parser's message is
                // included in the error text.
                deserializationState.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorXmlMalformedT362, e.Message);
            }
            catch (FormatException)
            {
                badDataFound = true;
            }
            catch (InvalidCastException)
            {
                badDataFound = true;
            }
            catch (ArgumentException)
            {
                badDataFound = true;
            }

            if (badDataFound)
            {
                deserializationState.Success = false;
                String stringPart = String.Empty;
                int lengthCount = 5;
                // As with the other settings readers, at most the first five characters of the
                // failing node's InnerXml are quoted. For example, "abcdefg" becomes "abcde".
                if (lNode.InnerXml.Length > lengthCount)
                {
                    stringPart = lNode.InnerXml.Substring(0, lengthCount);
                }
                else
                {
                    stringPart = lNode.InnerXml.Substring(0, lNode.InnerText.Length);
                }

                deserializationState.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorXmlContainsBadDataT362, lNode.Name, stringPart);
            }

            return temp;
        }

        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.CreateElement("XmlData");
            root.SetAttribute("name", "ServoConfiguration");
            // Deserialize does not check this version attribute.
            root.SetAttribute("version", "1.0.1");
            doc.InsertBefore(xmldecl, doc.DocumentElement);
            XmlNode documentElement = doc.AppendChild(root);

            XmlElement childServoParameters = doc.CreateElement("ServoParameters");
            XmlNode documentElementServoParameters = doc.DocumentElement.AppendChild(childServoParameters);
            // Appending again moves the wrapper to the end of root's children, where it already
            // is, so it remains root's single child.
            XmlNode childServoParametersNode = root.AppendChild(childServoParameters);

            //ServoParametersX
            XmlElement childServoParametersX = doc.CreateElement("ServoParameters");
            XmlNode documentElementServoParametersX = doc.DocumentElement.AppendChild(childServoParametersX);
            childServoParametersX.InnerXml = ServoParametersX.Serialize();
            // The axis element is first added under root and then moved into the wrapper, because
            // AppendChild takes a node from its previous parent. The result is XmlData >
            // ServoParameters > nested ServoParameters elements.
            XmlNode childServoParametersNodeX = childServoParameters.AppendChild(childServoParametersX);

            //ServoParametersY
            XmlElement childServoParametersY = doc.CreateElement("ServoParameters");
            doc.DocumentElement.AppendChild(childServoParametersY);
            // Each axis element's content is replaced by that axis's own serialized text, which is
            // exactly what Deserialize later hands back to ServoParameters.Deserialize.
            childServoParametersY.InnerXml = ServoParametersY.Serialize();
            XmlNode childServoParametersNodeY = childServoParameters.AppendChild(childServoParametersY);

            //ServoParametersZ
            if (ServoParametersZ != null)
            {
                XmlElement childServoParametersZ = doc.CreateElement("ServoParameters");
                XmlNode documentElementServoParametersZ = doc.DocumentElement.AppendChild(childServoParametersZ);
                childServoParametersZ.InnerXml = ServoParametersZ.Serialize();
                XmlNode childServoParametersNodeZ = childServoParameters.AppendChild(childServoParametersZ);
            }

            // The result contains the declaration, the root, and the nested axis elements.
            return doc.InnerXml;
        }
        #endregion Methods
    }
}
