/*
 * Converts a scanner hardware configuration to and from an XML string rooted at a Data element: a
 * license flag, an I/O configuration file, lens transformation values and five parameter sets.
 * Deserialize walks the Data element's children by name and fills a new instance. It hands each
 * parameter section to that type's own Deserialize and folds the returned states through
 * MergeState, so the caller sees the first failure. Serialize writes the same element names and
 * delegates the parameter sets to their Serialize methods, so its output can be read back by
 * Deserialize. Numbers use the invariant culture on both sides.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.Models;
using WelveVex.ScanDevice.LightningII.HardwareConfiguration;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Holder whose properties are plain field wrappers; no setter validates its value, and the
    /// default constructor leaves every field at its default.
    /// </summary>
    internal class LightningIIHardwareConfiguration
    {
        /////////////////////////////////////////////////////////////////////////////////////
        //                        Fields
        /////////////////////////////////////////////////////////////////////////////////////
        #region Private Fields

        private double focalLength;
        private double fullFieldAngle;
        private int readLicenseFromCard;
        private string ioconfigurationFile;


        private PointParameters pointParams;
        private VectorParameters vectorParams;
        private CircleParameters circleParams;
        private SpiralParameters  spiralParams;
        private LightningIILaserParameters laserParameters;
        private string correctionFilePath;

        /// <summary>
        /// Serialize writes Version21 into the root's rev attribute through LatestVersion;
        /// Deserialize does not read rev, so it parses input of either revision the same way.
        /// </summary>
        private const float Version20 = 2.0f;
        private const float Version21 = 2.1f;

        #endregion Private fields
        
        /////////////////////////////////////////////////////////////////////////////////////
        //                        Properties
        /////////////////////////////////////////////////////////////////////////////////////
        #region Public Properties

        public double FocalLength
        {
            get { return focalLength; }
            set { focalLength = value; }
        }

        public double FullFieldAngle
        {
            get { return fullFieldAngle; }
            set { fullFieldAngle = value; }
        }

        public int ReadLicenseFromCard
        {
            get { return readLicenseFromCard; }
            set { readLicenseFromCard = value; }
        }

        public PointParameters PointParams
        {
            get { return pointParams; }
            set { pointParams = value; }
        }

        public VectorParameters VectorParams
        {
            get { return vectorParams; }
            set { vectorParams = value; }
        }

        public CircleParameters CircleParams
        {
            get { return circleParams; }
            set { circleParams = value; }
        }

        public SpiralParameters SpiralParams
        {
            get { return spiralParams; }
            set { spiralParams = value; }
        }

        public LightningIILaserParameters LaserParameters
        {
            get { return laserParameters; }
            set { laserParameters = value; }
        }

        public string CorrectionFilePath
        {
            get { return correctionFilePath; }
            set { correctionFilePath = value; }
        }

        public string IoConfigurationFile
        {
            get {return ioconfigurationFile; }
            set { ioconfigurationFile = value; }
        }


        /// <summary>
        /// Serialize formats this with "0.0#", so 2.1f is written as rev="2.1".
        /// </summary>
        static public float LatestVersion
        {
            get { return Version21; }
        }
        #endregion Public Properties

        public LightningIIHardwareConfiguration()
        {
        }

        #region Operations

        /// <summary>
        /// Exceptions of the caught types do not escape: state gets Success false and a message,
        /// and the partly filled config is still returned. Only top-level nodes named Data are
        /// read, so the XML declaration is skipped. Elements with unrecognised names are ignored at
        /// every level.
        /// </summary>
        internal static LightningIIHardwareConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            // Starts as a fresh state; if the input has no parameter sections and nothing fails,
            // this default object is what the caller receives.
            state = new DeserializationState();
            LightningIIHardwareConfiguration config = new LightningIIHardwareConfiguration();
            XmlDocument doc = new XmlDocument();
            XmlNode failedNode = null;
            bool badFormatException = false;
            DeserializationState sectionState;
            bool sectionFailed = false;

            try
            {
                doc.LoadXml(xmlCode);

                foreach (XmlNode dataNode in doc.ChildNodes)
                {
                    // failedNode tracks the innermost node being read, so the format-error message
                    // can name the element where parsing stopped.
                    failedNode = dataNode;
                    if (dataNode.Name == "Data")
                    {
                        foreach (XmlNode node in dataNode.ChildNodes)
                        {
                            failedNode = node;
                            switch (node.Name)
                            {
                                case "ReadLicenseFromCard":
                                    {
                                        // Convert.ToInt32 throws FormatException or
                                        // OverflowException on bad text; the catch blocks below
                                        // handle it while failedNode still points at this element.
                                        config.ReadLicenseFromCard = Convert.ToInt32(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    }
                                case "IoConfigurationFile":
                                    {
                                        config.IoConfigurationFile = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    }
                                case "Transformation":
                                    {
                                        // failedNode equals node here, so this iterates the
                                        // Transformation element's children. Afterwards failedNode
                                        // stays on the last child until the next sibling of
                                        // Transformation is visited.
                                        foreach (XmlNode childNode in failedNode.ChildNodes)
                                        {
                                            failedNode = childNode;
                                            switch (childNode.Name)
                                            {
                                                case "FocalLength":
                                                    {
                                                        config.FocalLength = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                                                        break;
                                                    }
                                                case "FullFieldAngle":
                                                    {
                                                        config.FullFieldAngle = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                                                        break;
                                                    }
                                                case "CorrectionTableFile":
                                                    {
                                                        config.CorrectionFilePath = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                                        break;
                                                    }
                                            }
                                        }
                                        break;
                                    }
                                case "PointParameters":
                                    {
                                        // Each parameter set's Deserialize reports its own state;
                                        // the first failing section's state is kept.
                                        config.PointParams = PointParameters.Deserialize(node, out sectionState);
                                        MergeState(ref state, sectionState, ref sectionFailed);
                                        break;
                                    }
                                case "VectorParameters":
                                    {
                                        config.VectorParams = VectorParameters.Deserialize(node, out sectionState);
                                        MergeState(ref state, sectionState, ref sectionFailed);
                                        break;
                                    }
                                case "CircleParameters":
                                    {
                                        config.CircleParams = CircleParameters.Deserialize(node, out sectionState);
                                        MergeState(ref state, sectionState, ref sectionFailed);
                                        break;
                                    }
                                case "SpiralParameters":
                                    {
                                        config.SpiralParams = SpiralParameters.Deserialize(node, out sectionState);
                                        MergeState(ref state, sectionState, ref sectionFailed);
                                        break;
                                    }
                                case "LaserParameters":
                                    {
                                        config.LaserParameters = LightningIILaserParameters.Deserialize(node, out sectionState);
                                        MergeState(ref state, sectionState, ref sectionFailed);
                                        break;
                                    }

                            }
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                // XML syntax errors from LoadXml keep the parser's own message, with no node
                // excerpt added.
                state.Success = false;
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Error reading Lens Configuration. {0}", ex.Message);
            }
            catch (FormatException)
            {
                // Conversion failures are only flagged here; the message is built after the try
                // block, so all four exception types share one format.
                badFormatException = true;
            }
            catch (InvalidCastException)
            {
                badFormatException = true;
            }
            catch (OverflowException)
            {
                badFormatException = true;
            }
            catch (ArgumentException)
            {
                badFormatException = true;
            }

            if (badFormatException)
            {
                state.Success = false;
                string subText = string.Empty;
                int MAX_LENGTH = 5;
                // Keeps at most five characters of the failing node's raw inner XML. Example:
                // <FocalLength>12a.5x</FocalLength> has InnerXml "12a.5x" (6 characters), so the
                // excerpt is "12a.5" and the message ends with '<FocalLength>12a.5..'.
                if (failedNode.InnerXml.Length > MAX_LENGTH)
                {
                    subText = failedNode.InnerXml.Substring(0, MAX_LENGTH);
                }
                else
                {
                    subText = failedNode.InnerXml.Substring(0, failedNode.InnerText.Length);
                }
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Error reading Lens configuration. Parsing error occured staring at '<{0}>{1}..'", failedNode.Name, subText);
            }

            // Returned even when state reports failure, holding every value assigned before the
            // error occurred.
            return config;
        }

        /// <summary>
        /// Keeps the first failing section's state, and otherwise the most recent one. Example:
        /// Point succeeds, so state becomes Point's state. Vector fails, so state becomes Vector's
        /// and sectionFailed turns true. Circle then succeeds, but state stays Vector's. If every
        /// section succeeds, state ends as the last section's state.
        /// </summary>
        private static void MergeState(ref DeserializationState state, DeserializationState sectionState, ref bool sectionFailed)
        {
            if (!sectionFailed)
            {
                state = sectionState;
            }
            if (!sectionState.Success)
            {
                sectionFailed = true;
            }
        }

        /// <summary>
        /// Serializes the hardware configuration and returns the
        ///     serialized string
        /// </summary>
        /// <returns>Xml code containing the serialized configuration</returns>
        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmlDeclaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement root = doc.CreateElement("Data");
            root.SetAttribute("type", "L2HardwareConfig");
            // The type and rev attributes label the payload; rev always carries LatestVersion, not
            // the revision that was read.
            root.SetAttribute("rev", LatestVersion.ToString("0.0#", CultureInfo.InvariantCulture));
            // DocumentElement is still null here, so the declaration becomes the document's only
            // child and the root is appended after it.
            doc.InsertBefore(xmlDeclaration, doc.DocumentElement);
            doc.AppendChild(root);

            XmlElement element = null;
            XmlElement childElement = null;

            element = (XmlElement)doc.CreateElement("ReadLicenseFromCard");
            // DocumentElement is root, so the element is appended to root twice. AppendChild moves
            // a node that is already a child, so it ends up once, as root's last child.
            doc.DocumentElement.AppendChild(element);
            XmlNode text = doc.CreateTextNode(ReadLicenseFromCard.ToString(CultureInfo.InvariantCulture));
            element.AppendChild(text);
            root.AppendChild(element);

            element = doc.CreateElement("IoConfigurationFile");
            doc.DocumentElement.AppendChild(element);
            // IoConfigurationFile must be non-null because ToString is called on it. The same
            // holds for CorrectionFilePath below.
            text = doc.CreateTextNode(IoConfigurationFile.ToString(CultureInfo.InvariantCulture));
            element.AppendChild(text);
            root.AppendChild(element);


            element = doc.CreateElement("Transformation");

            childElement = doc.CreateElement("FocalLength");
            text = doc.CreateTextNode(FocalLength.ToString(CultureInfo.InvariantCulture));
            childElement.AppendChild(text);
            element.AppendChild(childElement);

            childElement = doc.CreateElement("FullFieldAngle");
            text = doc.CreateTextNode(FullFieldAngle.ToString(CultureInfo.InvariantCulture));
            childElement.AppendChild(text);
            element.AppendChild(childElement);

            childElement = doc.CreateElement("CorrectionTableFile");
            text = doc.CreateTextNode(CorrectionFilePath.ToString(CultureInfo.InvariantCulture));
            childElement.AppendChild(text);
            element.AppendChild(childElement);

            // Transformation is added to root only after its three children are built, so it
            // follows IoConfigurationFile in the output.
            root.AppendChild(element);

            // Each parameter set appends its own section under root in this order. Each one is
            // called directly, so all five must be set, for example by Deserialize, before
            // Serialize runs.
            pointParams.Serialize(doc, root);
            vectorParams.Serialize(doc, root);
            circleParams.Serialize(doc, root);
            spiralParams.Serialize(doc, root);
            laserParameters.Serialize(doc, root);

            // InnerXml includes the declaration, so the returned string is a complete document in
            // the shape Deserialize reads.
            return doc.InnerXml;
        }
        #endregion Operations

    }
}
