/*
 * Reads and writes per-channel motion axis settings as an XML document whose Data root carries
 * type MotionConfigData and holds one MotionAxis element per channel. Deserialize parses the
 * document into a static array indexed by channel number and reports most input errors through a
 * DeserializationState instead of throwing. The object Deserialize returns carries no parsed
 * values itself. The array is shared by every instance: MotionConfigs exposes it and Serialize
 * writes all of it whichever instance is used, so Deserialize must have filled it before Serialize
 * runs.
 */
namespace WelveVex.ScanDevice.EC1000.DeviceConfigClasses
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Defines motion axis configuration of the device.
    /// </summary>
    internal class MotionConfiguration
    {
        /// <summary>
        /// configuration section of axis
        /// </summary>
        private static MotionConfiguration[] motionConfigurations;

        /// <summary>
        /// configuration section of axis
        /// </summary>
        public MotionConfiguration[] MotionConfigs
        {
            // Returns the shared static array, not data of this instance; every instance returns
            // the same array, and it is null before the first Deserialize that reaches a Data
            // element.
            get
            {
                return MotionConfiguration.motionConfigurations;
            }
        }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        /// <value>
        /// The channel.
        /// </value>
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>
        /// The friendly name.
        /// </value>
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the type of the motion.
        /// </summary>
        /// <value>
        /// The type of the motion.
        /// </value>
        public string MotionType { get; set; }

        /// <summary>
        /// Gets or sets the Home off set position.
        /// </summary>
        /// <value>
        /// The Home off set position
        /// </value>
        public float HomeOffSetPos { get; set; }

        /// <summary>
        /// Gets or sets the step resolution.
        /// </summary>
        /// <value>
        /// The step resolution.
        /// </value>
        public float StepResolution { get; set; }

        /// <summary>
        /// Gets or sets the maximum motion limit.
        /// </summary>
        /// <value>
        /// The maximum motion limit.
        /// </value>
        public float MaxMotionLimit { get; set; }

        /// <summary>
        /// Gets or sets the minimum motion limit.
        /// </summary>
        /// <value>
        /// The minimum motion limit.
        /// </value>
        public float MinMotionLimit { get; set; }

        /// <summary>
        /// Gets or sets the accel intervals.
        /// </summary>
        /// <value>
        /// The accel intervals.
        /// </value>
        public int AccelIntervals { get; set; }

        /// <summary>
        /// Gets or sets the default speed.
        /// </summary>
        /// <value>
        /// The default speed in millimeters per second.
        /// </value>
        public float DefaultVelInMmPerSec { get; set; }

        /// <summary>
        /// Gets or sets the distance used for acclaration in linear ramp.
        /// </summary>
        /// <value>
        /// The acceleration in distance mm per sec per sec.
        /// </value>
        public float DefaultAccelDistInMmPerSecPerSec { get; set; }

        /// <summary>
        /// Gets or sets the distance used for decelaration in linear ramp.
        /// </summary>
        /// <value>
        /// The deceleration distance in mm per sec per sec.
        /// </value>
        public float DefaultDecelDistInMmPerSecPerSec { get; set; }

        /// <summary>
        /// Leaves every property at its default; Deserialize uses it both for the object it returns
        /// and for each array slot before filling that slot.
        /// </summary>
        public MotionConfiguration()
        {
        }

        /// <summary>
        /// Deserializes motion configuration data.
        /// </summary>
        /// <param name="xmlCode">The XML code.</param>
        /// <returns>MotionConfiguration object</returns>
        internal static MotionConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            // This returned object is never filled; parsed values are read through MotionConfigs.
            // The state receives Success and ErrorMessage only on the error paths below.
            MotionConfiguration motion = new MotionConfiguration();

            state = new DeserializationState();
            XmlDocument document = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities that the input
            // refers to.
            document.XmlResolver = null;
            // errorNode records the last node visited so the parse error message can name it;
            // bException marks the non-XML exceptions handled after the try block.
            XmlNode errorNode = null;
            bool bException = false;

            try
            {
                document.LoadXml(xmlCode);

                // Top-level children include the XML declaration, which fails the name test and is
                // skipped; only a Data element is parsed.
                foreach (XmlNode node in document.ChildNodes)
                {
                    // save a reference to the node so that we can use it for error reporting
                    errorNode = node;

                    // Only the first attribute is compared, so type must come before any other
                    // attribute on Data, as Serialize writes it.
                    if (node.Name == "Data" && node.Attributes != null && node.Attributes[0].InnerText == "MotionConfigData")
                    {
                        // parse required nodes
                        if (!node.HasChildNodes)
                        {
                            throw new FormatException();
                        }

                        // The array length is the number of child nodes of Data, and each channel
                        // number is used as an index, so channels must run from 0 to count-1; with
                        // three MotionAxis children, Channel="3" raises IndexOutOfRangeException,
                        // which is reported as a parse error. The array is replaced before
                        // channels are read, so a later error leaves it partly filled, with null
                        // slots.
                        motionConfigurations = new MotionConfiguration[node.ChildNodes.Count];
                        foreach (XmlNode motionChannel in node.ChildNodes)
                        {
                            // Every child node of Data counts toward the length and must have
                            // children of its own, so an empty MotionAxis or a comment under Data
                            // raises FormatException.
                            if (!motionChannel.HasChildNodes)
                            {
                                throw new FormatException();
                            }

                            // The first attribute of each MotionAxis is the channel, and
                            // non-numeric text raises FormatException; errorNode still points at
                            // Data or at the last inner node of the previous channel, so the
                            // message names that node.
                            int channlNumber = Convert.ToInt32(motionChannel.Attributes[0].InnerText);
                            // A repeated channel number replaces the earlier entry, which leaves
                            // some other slot null.
                            motionConfigurations[channlNumber] = new MotionConfiguration();
                            motionConfigurations[channlNumber].Channel = channlNumber;
                            foreach (XmlNode innerNode in motionChannel.ChildNodes)
                            {
                                errorNode = innerNode;

                                switch (innerNode.Name)
                                {
                                    case "FriendlyName":
                                        motionConfigurations[channlNumber].FriendlyName = Convert.ToString(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "MotionType":
                                        string motion1 = Convert.ToString(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        // An empty MotionType skips to the next inner node via
                                        // continue, leaving MotionType null.
                                        if (string.IsNullOrEmpty(motion1))
                                        {
                                            continue;
                                        }

                                        // Upper-cases the first character with the current culture
                                        // and keeps the rest, e.g. "linear" becomes "Linear" and
                                        // "LINEAR" is unchanged.
                                        motionConfigurations[channlNumber].MotionType = motion1.First().ToString().ToUpper() + motion1.Substring(1);
                                        break;

                                    case "HomeOffSetPos":
                                        // Float fields use the invariant culture, so "1.5" reads
                                        // as 1.5 whatever the machine locale; empty or non-numeric
                                        // text raises FormatException, which is caught below.
                                        motionConfigurations[channlNumber].HomeOffSetPos = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "StepResolution":
                                        motionConfigurations[channlNumber].StepResolution = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "MaxMotionLimit":
                                        motionConfigurations[channlNumber].MaxMotionLimit = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "MinMotionLimit":
                                        motionConfigurations[channlNumber].MinMotionLimit = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "AccelIntervals":
                                        // Convert.ToInt16 limits the text to -32768..32767; a
                                        // value outside that range raises OverflowException, which
                                        // is not among the exception types caught here, so it
                                        // leaves Deserialize.
                                        motionConfigurations[channlNumber].AccelIntervals = Convert.ToInt16(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DefaultVelInMmPerSec":
                                        motionConfigurations[channlNumber].DefaultVelInMmPerSec = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DefaultAccelDistInMmPerSecPerSec":
                                        motionConfigurations[channlNumber].DefaultAccelDistInMmPerSecPerSec = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DefaultDecelDistInMmPerSecPerSec":
                                        motionConfigurations[channlNumber].DefaultDecelDistInMmPerSecPerSec = Convert.ToSingle(innerNode.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    default:
                                        // Unrecognized node, ignore
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                // Malformed XML is reported with the parser's own message and no node text;
                // errorNode is not used on this path.
                state.Success = false;
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Error reading Polygon Configuration. {0}", ex.Message);
            }
            catch (FormatException)
            {
                // This handler and the three below only set the flag, so that one message is built
                // after the try block.
                bException = true;
            }
            catch (InvalidCastException)
            {
                bException = true;
            }
            catch (ArgumentException)
            {
                bException = true;
            }
            catch (IndexOutOfRangeException)
            {
                bException = true;
            }

            // Format, cast, argument and index failures all end here and share one message built
            // from the last node visited.
            if (bException == true)
            {
                // Parsing error
                state.Success = false;

                // Keeps at most five characters of the failing node's inner XML for the message.
                string strNodeData = string.Empty;
                int charLength = 5;
                // Example: a failing <StepResolution>0.0x25</StepResolution> has inner XML
                // "0.0x25", longer than 5, so "0.0x2" is kept and the message reads staring at
                // '<StepResolution>0.0x2..'.
                if (errorNode.InnerXml.Length > charLength)
                {
                    strNodeData = errorNode.InnerXml.Substring(0, charLength);
                }
                else
                {
                    // Shorter content is cut at the length of InnerText, which equals InnerXml for
                    // plain text, so "abc" gives '<StepResolution>abc..'.
                    strNodeData = errorNode.InnerXml.Substring(0, errorNode.InnerText.Length);
                }

                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Error reading Motion configuration. Parsing error occurred staring at '<{0}>{1}..'", errorNode.Name, strNodeData);
            }

            // Returned whether or not parsing succeeded; a failure shows only in state.
            return motion;
        }

        /// <summary>
        /// Serializes motion configuration data.
        /// </summary>
        /// <returns>XML string</returns>
        public string Serialize()
        {
            // Builds a declaration, a Data root and one MotionAxis per array entry, in array
            // order.
            XmlDocument document = new XmlDocument();

            XmlDeclaration xmlDec = document.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement data = document.CreateElement("Data");
            // type is set before rev because Deserialize compares only the first attribute of
            // Data.
            data.SetAttribute("type", "MotionConfigData");
            data.SetAttribute("rev", "1.0");

            // DocumentElement is still null here, so the declaration becomes the first node, ahead
            // of the Data root appended next.
            document.InsertBefore(xmlDec, document.DocumentElement);
            document.AppendChild(data);

            // Walks the shared static array, so Deserialize must have filled it and every slot
            // must be non-null, or reading motion.Channel throws.
            foreach (MotionConfiguration motion in MotionConfiguration.motionConfigurations)
            {
                XmlElement motionElement = document.CreateElement("MotionAxis");
                // Channel is the only attribute, which matches the Attributes[0] read in
                // Deserialize.
                motionElement.SetAttribute("Channel", motion.Channel.ToString(CultureInfo.InvariantCulture));
                // Appending here and again at the end of the loop is harmless: AppendChild moves a
                // node already in the tree, so each MotionAxis appears once, at the end of Data.
                document.DocumentElement.AppendChild(motionElement);

                // Each child element below follows the same steps: it is appended under Data,
                // given its text, then moved into MotionAxis, so Data ends up holding only
                // MotionAxis elements.
                XmlElement frlendlyName = document.CreateElement("FriendlyName");
                document.DocumentElement.AppendChild(frlendlyName);
                // A null FriendlyName or MotionType, which Deserialize leaves for a missing element
                // or an empty MotionType, is written as an empty element.
                XmlText frlendName = document.CreateTextNode((motion.FriendlyName ?? string.Empty).ToString(CultureInfo.InvariantCulture));
                frlendlyName.AppendChild(frlendName);
                motionElement.AppendChild(frlendlyName);

                XmlElement motionType = document.CreateElement("MotionType");
                document.DocumentElement.AppendChild(motionType);
                XmlText motionTyp = document.CreateTextNode((motion.MotionType ?? string.Empty).ToString(CultureInfo.InvariantCulture));
                motionType.AppendChild(motionTyp);
                motionElement.AppendChild(motionType);

                XmlElement homeOffSetPos = document.CreateElement("HomeOffSetPos");
                document.DocumentElement.AppendChild(homeOffSetPos);
                // Floats are written with the invariant culture so the invariant Convert.ToSingle
                // in Deserialize reads them back, e.g. 1.5 as "1.5".
                XmlText homeOffSetPo = document.CreateTextNode(motion.HomeOffSetPos.ToString(CultureInfo.InvariantCulture));
                homeOffSetPos.AppendChild(homeOffSetPo);
                motionElement.AppendChild(homeOffSetPos);

                XmlElement stepResolution = document.CreateElement("StepResolution");
                document.DocumentElement.AppendChild(stepResolution);
                XmlText stepResolutio = document.CreateTextNode(motion.StepResolution.ToString(CultureInfo.InvariantCulture));
                stepResolution.AppendChild(stepResolutio);
                motionElement.AppendChild(stepResolution);

                XmlElement maxMotionLimit = document.CreateElement("MaxMotionLimit");
                document.DocumentElement.AppendChild(maxMotionLimit);
                XmlText maxMotionLimi = document.CreateTextNode(motion.MaxMotionLimit.ToString(CultureInfo.InvariantCulture));
                maxMotionLimit.AppendChild(maxMotionLimi);
                motionElement.AppendChild(maxMotionLimit);

                XmlElement minMotionLimit = document.CreateElement("MinMotionLimit");
                document.DocumentElement.AppendChild(minMotionLimit);
                XmlText minMotionLimi = document.CreateTextNode(motion.MinMotionLimit.ToString(CultureInfo.InvariantCulture));
                minMotionLimit.AppendChild(minMotionLimi);
                motionElement.AppendChild(minMotionLimit);

                XmlElement accelIntervals = document.CreateElement("AccelIntervals");
                document.DocumentElement.AppendChild(accelIntervals);
                // Written as an int, but Deserialize reads this element with Convert.ToInt16, so
                // only values in -32768..32767 read back.
                XmlText accelInterval = document.CreateTextNode(motion.AccelIntervals.ToString(CultureInfo.InvariantCulture));
                accelIntervals.AppendChild(accelInterval);
                motionElement.AppendChild(accelIntervals);

                XmlElement velInMmPerSec = document.CreateElement("DefaultVelInMmPerSec");
                document.DocumentElement.AppendChild(velInMmPerSec);
                XmlText velInMmPerSe = document.CreateTextNode(motion.DefaultVelInMmPerSec.ToString(CultureInfo.InvariantCulture));
                velInMmPerSec.AppendChild(velInMmPerSe);
                motionElement.AppendChild(velInMmPerSec);

                XmlElement accelDistInMmPerSecPerSec = document.CreateElement("DefaultAccelDistInMmPerSecPerSec");
                document.DocumentElement.AppendChild(accelDistInMmPerSecPerSec);
                XmlText accelDistInMmPerSecPerSe = document.CreateTextNode(motion.DefaultAccelDistInMmPerSecPerSec.ToString(CultureInfo.InvariantCulture));
                accelDistInMmPerSecPerSec.AppendChild(accelDistInMmPerSecPerSe);
                motionElement.AppendChild(accelDistInMmPerSecPerSec);

                XmlElement decelDistInMmPerSecPerSec = document.CreateElement("DefaultDecelDistInMmPerSecPerSec");
                document.DocumentElement.AppendChild(decelDistInMmPerSecPerSec);
                XmlText decelDistInMmPerSecPerSe = document.CreateTextNode(motion.DefaultDecelDistInMmPerSecPerSec.ToString(CultureInfo.InvariantCulture));
                decelDistInMmPerSecPerSec.AppendChild(decelDistInMmPerSecPerSe);
                motionElement.AppendChild(decelDistInMmPerSecPerSec);

                // motionElement is already under Data from the earlier append, so this moves it to
                // the end, where it already is.
                data.AppendChild(motionElement);
            }

            // InnerXml includes the declaration, e.g. <?xml version="1.0" encoding="utf-8"?><Data
            // type="MotionConfigData" rev="1.0"><MotionAxis Channel="0">...</MotionAxis></Data>,
            // which Deserialize accepts.
            return document.InnerXml;
        }
    }
}
