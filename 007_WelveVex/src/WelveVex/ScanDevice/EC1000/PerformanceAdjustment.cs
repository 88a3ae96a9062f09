/*
 * Reads and writes one set of laser, marking-speed and X/Y/Z offset tuning values as XML under an
 * XmlData root element. Serialize builds the document from the current property values, and
 * Deserialize parses such text into a new instance. Numbers are written and parsed with the
 * invariant culture, so the same text reads back the same on any machine. The three offsets share
 * a single unit setting: Serialize writes every offset with it, and Deserialize switches it when
 * any offset text is marked as millimeters. Deserialize reports problems through a
 * DeserializationState instead of throwing, and still returns the values it managed to read.
 */
namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Globalization;
    using System.Xml;

    public class PerformanceAdjustment
    {
        #region Fields

        private float mLaserPower;
        private float mLaserPowerComp;
        private float mPulseWidth;
        private float mPeriod;
        private float mMarkSpeed;
        private float mXOffset;
        private float mYOffset;
        private float mZOffset;
        /// <summary>
        /// One unit applies to all three offsets; there is no separate unit per axis.
        /// </summary>
        private OffsetUnitType mOffsetUnitType;

        #endregion Fields

        #region Constructors

        public PerformanceAdjustment()
        {
            // Bits remains the unit after deserializing unless some offset text is marked as
            // millimeters.
            OffsetUnitType = OffsetUnitType.Bits;
        }

        #endregion Constructors

        #region Properties

        public float LaserPower
        {
            get => mLaserPower;
            set => mLaserPower = value;
        }

        public float LaserPowerComp
        {
            get => mLaserPowerComp;
            set => mLaserPowerComp = value;
        }

        public float PulseWidth
        {
            get => mPulseWidth;
            set => mPulseWidth = value;
        }

        public float Period
        {
            get => mPeriod;
            set => mPeriod = value;
        }

        public float MarkSpeed
        {
            get => mMarkSpeed;
            set => mMarkSpeed = value;
        }

        public float XOffset
        {
            get => mXOffset;
            set => mXOffset = value;
        }

        public float YOffset
        {
            get => mYOffset;
            set => mYOffset = value;
        }

        public float ZOffset
        {
            get => mZOffset;
            set => mZOffset = value;
        }

        public OffsetUnitType OffsetUnitType
        {
            get => mOffsetUnitType;
            set => mOffsetUnitType = value;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Always returns a new instance, even on failure, so the caller must check
        /// deserializationState. Values assigned before an error stay set, and anything not read
        /// keeps its default of 0.
        /// </summary>
        internal static PerformanceAdjustment Deserialize(string xmlCode, out DeserializationState deserializationState)
        {
            deserializationState = new DeserializationState();
            var temp = new PerformanceAdjustment();

            var doc = new XmlDocument();
            XmlNode lNode = null;
            // Conversion errors are only flagged inside the try, so that the message built after
            // it can quote the element that failed.
            bool badDataFound = false;

            try
            {
                // Malformed text makes LoadXml throw XmlException, which the first catch below
                // handles.
                doc.LoadXml(xmlCode);
                // Only a top-level element named XmlData is read; the declaration and any other
                // top-level nodes are skipped.
                foreach (XmlNode node in doc.ChildNodes)
                {
                    lNode = node;
                    if (node.Name == "XmlData")
                    {
                        foreach (XmlNode xmlNode in node.ChildNodes)
                        {
                            // lNode always holds the last node visited, so after a conversion
                            // exception it is the element whose text could not be parsed.
                            lNode = xmlNode;
                            // Unknown element names are ignored, and a missing element leaves its
                            // value at 0. If an element appears twice, the later value overwrites
                            // the earlier one.
                            switch (xmlNode.Name)
                            {
                                case "LaserPower":
                                    // Parsing with the invariant culture means "1.5" reads as 1.5
                                    // even where the local decimal separator is a comma, which
                                    // matches how Serialize writes values.
                                    temp.LaserPower = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "LaserPowerComp":
                                    temp.LaserPowerComp = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "PulseWidth":
                                    temp.PulseWidth = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "Period":
                                    temp.Period = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "MarkSpeed":
                                    temp.MarkSpeed = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "XOffset": //For backward compatiblity
                                    temp.XOffset = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    // This unit check runs only after the numeric conversion has
                                    // succeeded. Once any of the three offsets marks millimeters,
                                    // the unit stays Millimeters for the whole object, because
                                    // nothing here sets it back to Bits.
                                    if (OffsetUnitTypeParser.IsMillimeters(xmlNode.InnerText))
                                    {
                                        temp.OffsetUnitType = OffsetUnitType.Millimeters;
                                    }

                                    break;
                                case "YOffset": //For backward compatiblity
                                    temp.YOffset = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    if (OffsetUnitTypeParser.IsMillimeters(xmlNode.InnerText))
                                    {
                                        temp.OffsetUnitType = OffsetUnitType.Millimeters;
                                    }

                                    break;
                                case "ZOffset": //For backward compatiblity
                                    temp.ZOffset = Convert.ToSingle(xmlNode.InnerText, CultureInfo.InvariantCulture);
                                    if (OffsetUnitTypeParser.IsMillimeters(xmlNode.InnerText))
                                    {
                                        temp.OffsetUnitType = OffsetUnitType.Millimeters;
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // A malformed document produces a message built from the parser's own error text.
                // badDataFound stays false on this path, so the bad-data message below does not
                // overwrite it.
                deserializationState.Success = false;
                deserializationState.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorXmlMalformedT360, e.Message);
            }
            catch (FormatException)
            {
                // Convert.ToSingle throws this for non-numeric text such as "abc". The error is
                // reported after the try, using lNode for context.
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
                // The message quotes at most five characters of the failing element's InnerXml.
                // For example, LaserPower holding "12.3x4" has length 6, which is greater than 5,
                // so the snippet is "12.3x".
                if (lNode.InnerXml.Length > lengthCount)
                {
                    stringPart = lNode.InnerXml.Substring(0, lengthCount);
                }
                else
                {
                    stringPart = lNode.InnerXml.Substring(0, lNode.InnerText.Length);
                }

                // The message names the failing element and shows its text snippet.
                deserializationState.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorXmlContainsBadDataT360, lNode.Name, stringPart);
            }

            return temp;
        }

        /// <summary>
        /// Produces an XML declaration followed by an XmlData element with one child element per
        /// property. This is the layout Deserialize reads.
        /// </summary>
        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.CreateElement("XmlData");
            // Deserialize never reads the name and version attributes written here.
            root.SetAttribute("name", "DeviceCommInfo");
            root.SetAttribute("version", "1.0.0");
            // DocumentElement is still null at this point, so InsertBefore with a null reference
            // node places the declaration as the document's first child. The root is then appended
            // after it.
            doc.InsertBefore(xmldecl, doc.DocumentElement);
            XmlNode documentElement = doc.AppendChild(root);

            XmlElement childLaserPower = doc.CreateElement("LaserPower");
            XmlNode documentElementLaserPower = doc.DocumentElement.AppendChild(childLaserPower);
            // The invariant culture writes 0.5f as "0.5", which Deserialize parses back to the
            // same value.
            XmlText childLaserPowerValue = doc.CreateTextNode(LaserPower.ToString(CultureInfo.InvariantCulture));
            childLaserPower.AppendChild(childLaserPowerValue);
            // AppendChild on a node that already has a parent first removes it from that parent.
            // Since the element was just added as root's last child, its position does not change.
            XmlNode childLaserPowerNode = root.AppendChild(childLaserPower);

            XmlElement childLaserPowerComp = doc.CreateElement("LaserPowerComp");
            doc.DocumentElement.AppendChild(childLaserPowerComp);
            XmlText childLaserPowerCompValue = doc.CreateTextNode(LaserPowerComp.ToString(CultureInfo.InvariantCulture));
            childLaserPowerComp.AppendChild(childLaserPowerCompValue);
            XmlNode childLaserPowerCompValueNode = root.AppendChild(childLaserPowerComp);

            XmlElement childPulserWidth = doc.CreateElement("PulseWidth");
            XmlNode documentElementPulserWidth = doc.DocumentElement.AppendChild(childPulserWidth);
            XmlText childPulserWidthValue = doc.CreateTextNode(PulseWidth.ToString(CultureInfo.InvariantCulture));
            XmlNode childPulserWidthValueNode = childPulserWidth.AppendChild(childPulserWidthValue);
            XmlNode childPulserWidthNode = root.AppendChild(childPulserWidth);

            XmlElement childPeriod = doc.CreateElement("Period");
            XmlNode documentElementPeriod = doc.DocumentElement.AppendChild(childPeriod);
            XmlText childPeriodValue = doc.CreateTextNode(Period.ToString(CultureInfo.InvariantCulture));
            childPeriod.AppendChild(childPeriodValue);
            XmlNode childPeriodNode = root.AppendChild(childPeriod);

            XmlElement childMarkSpeed = doc.CreateElement("MarkSpeed");
            XmlNode documentElementMarkSpeed = doc.DocumentElement.AppendChild(childMarkSpeed);
            XmlText childMarkSpeedValue = doc.CreateTextNode(MarkSpeed.ToString(CultureInfo.InvariantCulture));
            childMarkSpeed.AppendChild(childMarkSpeedValue);
            XmlNode childMarkSpeedNode = root.AppendChild(childMarkSpeed);

            XmlElement childXOffset = doc.CreateElement("XOffset");
            XmlNode documentElementXOffset = doc.DocumentElement.AppendChild(childXOffset);
            // The offset text goes through AppendUnit together with the shared OffsetUnitType, so
            // all three offsets are written with the same unit.
            XmlText childXOffsetValue = doc.CreateTextNode(OffsetUnitTypeParser.AppendUnit(XOffset.ToString(CultureInfo.InvariantCulture), OffsetUnitType));
            XmlNode childXOffsetValueNode = childXOffset.AppendChild(childXOffsetValue);
            root.AppendChild(childXOffset);

            XmlElement childYOffset = doc.CreateElement("YOffset");
            doc.DocumentElement.AppendChild(childXOffset);
            XmlText childYOffsetValue = doc.CreateTextNode(OffsetUnitTypeParser.AppendUnit(YOffset.ToString(CultureInfo.InvariantCulture), OffsetUnitType));
            XmlNode childYOffsetValueNode = childYOffset.AppendChild(childYOffsetValue);
            XmlNode childYOffsetNode = root.AppendChild(childYOffset);

            XmlElement childZOffset = doc.CreateElement("ZOffset");
            doc.DocumentElement.AppendChild(childZOffset);
            XmlText childZOffsetValue = doc.CreateTextNode(OffsetUnitTypeParser.AppendUnit(ZOffset.ToString(CultureInfo.InvariantCulture), OffsetUnitType));
            XmlNode childZOffsetValueNode = childZOffset.AppendChild(childZOffsetValue);
            XmlNode childZOffsetNode = root.AppendChild(childZOffset);

            // Returns the declaration and the XmlData element as a single string, with no
            // indentation added.
            return doc.InnerXml;
        }
        #endregion Methods
    }
}
