/*
 * Holds an encoder's settings for the X and Y axes and converts them to and from an XML fragment
 * made only of child elements, without an enclosing Encoder element. The string constructor wraps
 * the fragment in a temporary Encoder element, walks its children by name and assigns each
 * recognized value through the properties. Serialize builds the same child elements from the
 * properties and returns their inner XML, so its output can be passed straight back to that
 * constructor. Enum values are written by name and read back by case-insensitive comparison, and
 * numbers use the invariant culture in both directions.
 */
namespace WelveVex.ScanDevice.EC1000.DeviceConfigClasses
{
    using System;
    using System.Globalization;
    using System.Xml;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

    /// <summary>
    /// Defines encoder configuration of the device.
    /// </summary>
    internal class Encoder
    {
        /// <summary>
        /// Stays ABSOLUTE when the Type element is missing or holds text other than incremental or
        /// absolute, because the parser assigns only on those two matches.
        /// </summary>
        private TypeOfEncoder encoderType = TypeOfEncoder.ABSOLUTE;
        /// <summary>
        /// Has no initializer, so it keeps the enum's zero value until an Interface element reading
        /// quadrature or spi is parsed.
        /// </summary>
        private Interface encoderInterface;
        /// <summary>
        /// Both resolutions start at 0 and are written by Serialize with the invariant culture,
        /// e.g. 0.005 becomes "0.005" and is read back by Convert.ToSingle with the same culture.
        /// </summary>
        private float xResolutionInMmPerCount;
        private float yResolutionInMmPerCount;
        /// <summary>
        /// Stored as ONOFF rather than bool; the parser maps a true Convert.ToBoolean result to
        /// ONOFF.True and false to ONOFF.False, and Serialize writes the member name.
        /// </summary>
        private ONOFF xCountDirectionSameAsMotion = ONOFF.False;
        private ONOFF yCountDirectionSameAsMotion = ONOFF.False;
        /// <summary>
        /// Start as empty strings so Serialize, which calls ToString on them, can run before any
        /// value is parsed; the parser stores the element text unchanged, with no numeric check.
        /// </summary>
        private string xCalibrationInMicrons = "";
        private string yCalibrationInMicrons = "";

        /// <summary>
        /// Gets or sets the Encoder type.
        /// </summary>
        /// <value>
        /// The encoder type.
        /// </value>
        public TypeOfEncoder EncoderType
        {
            get
            {
                return this.encoderType;
            }

            set
            {
                this.encoderType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Encoder Interface.
        /// </summary>
        /// <value>
        /// The encoder interface.
        /// </value>
        public Interface EncoderInterface
        {
            get
            {
                return this.encoderInterface;
            }

            set
            {
                this.encoderInterface = value;
            }
        }

        /// <summary>
        /// Gets or sets the X ResolutioinInMmPerCount.
        /// </summary>
        /// <value>
        /// The X resolutionin Mm per count.
        /// </value>
        public float XResolutionInMmPerCount
        {
            get
            {
                return this.xResolutionInMmPerCount;
            }

            set
            {
                this.xResolutionInMmPerCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y ResolutioinInMmPerCount.
        /// </summary>
        /// <value>
        /// The Y resolutionin Mm per count.
        /// </value>
        public float YResolutionInMmPerCount
        {
            get
            {
                return this.yResolutionInMmPerCount;
            }

            set
            {
                this.yResolutionInMmPerCount = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the direction same as motor for X axis.
        /// </summary>
        /// <value>
        /// The X count direction same as motion.
        /// </value>
        public ONOFF XCountDirectionSameAsMotion
        {
            get
            {
                return this.xCountDirectionSameAsMotion;
            }

            set
            {
                this.xCountDirectionSameAsMotion = value;
            }
        }

        /// <summary>
        /// Gets or sets the direction same as motor for Y axis.
        /// </summary>
        /// <value>
        /// The y count direction same as motion.
        /// </value>
        public ONOFF YCountDirectionSameAsMotion
        {
            get
            {
                return this.yCountDirectionSameAsMotion;
            }

            set
            {
                this.yCountDirectionSameAsMotion = value;
            }
        }

        /// <summary>
        /// Gets or sets the X Calibration for actual Axis position in Microns.
        /// </summary>
        /// <value>
        /// The X callibration in microns.
        /// </value>
        public string XCalibrationInMicrons
        {
            get
            {
                return this.xCalibrationInMicrons;
            }

            set
            {
                this.xCalibrationInMicrons = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y Calibration for actual Axis position in Microns.
        /// </summary>
        /// <value>
        /// The Y callibration in microns.
        /// </value>
        public string YCalibrationInMicrons
        {
            get
            {
                return this.yCalibrationInMicrons;
            }

            set
            {
                this.yCalibrationInMicrons = value;
            }
        }

        /// <summary>
        /// Leaves every field at its initializer, so a following Serialize writes ABSOLUTE, the
        /// zero interface value, 0 for both resolutions, False for both directions and empty
        /// calibrations.
        /// </summary>
        public Encoder()
        {
        }

        /// <summary>
        /// xmlCode is the content of an Encoder element, its children only; a string that carries
        /// its own outer Encoder element is read as one child named Encoder, which matches no case,
        /// so every default is kept without an error.
        /// </summary>
        public Encoder(string xmlCode)
        {
            XmlDocument document = new XmlDocument();
            XmlElement encoderNode = document.CreateElement("Encoder");

            // Setting InnerXml parses the markup into child nodes of the element; malformed markup
            // throws XmlException here, and nothing in this constructor catches it.
            encoderNode.InnerXml = xmlCode;
            if (encoderNode.Name == "Encoder")
            {
                // parse required nodes
                if (!encoderNode.HasChildNodes)
                {
                    throw new System.FormatException();
                }

                // Children are applied in document order, so a repeated element overwrites the
                // earlier value, and names with no case are skipped.
                foreach (XmlNode node in encoderNode)
                {
                    switch (node.Name)
                    {
                        case "Type":
                            string encoderType = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            // The comparison is case-insensitive through ToLower, which is why the
                            // "INCREMENTAL" or "ABSOLUTE" written by Serialize reads back; any
                            // other text leaves EncoderType as it was.
                            if(encoderType.ToLower() == "incremental")
                            {
                                EncoderType = TypeOfEncoder.INCREMENTAL;
                            }
                            else if(encoderType.ToLower() == "absolute")
                            {
                                EncoderType = TypeOfEncoder.ABSOLUTE;
                            }
                            break;

                        case "Interface":
                            string encoderInterface = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            // Same rule as Type: the "QUADRATURE" or "SPI" written by Serialize
                            // matches, and anything else keeps the current interface.
                            if(encoderInterface.ToLower() == "quadrature")
                            {
                                EncoderInterface = Interface.QUADRATURE;
                            }
                            else if(encoderInterface.ToLower() == "spi")
                            {
                                EncoderInterface = Interface.SPI;
                            }
                            break;

                        case "XResolutionInMmPerCount":
                            // Invariant culture means a dot is the decimal separator; an empty
                            // element or non-numeric text raises FormatException, which leaves the
                            // constructor.
                            XResolutionInMmPerCount = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case "YResolutionInMmPerCount":
                            YResolutionInMmPerCount = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case "XCountDirectionSameAsMotion":
                            // Convert.ToBoolean accepts only "True" or "False" in any letter case,
                            // so text such as "1" or "yes" raises FormatException out of the
                            // constructor.
                            XCountDirectionSameAsMotion = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture) ? ONOFF.True : ONOFF.False;
                            break;

                        case "YCountDirectionSameAsMotion":
                            YCountDirectionSameAsMotion = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture) ? ONOFF.True : ONOFF.False;
                            break;

                        case "XCalibrationInMicrons":
                            // Kept as raw text, so calibration values are neither validated nor
                            // converted to numbers here.
                            XCalibrationInMicrons = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case "YCalibrationInMicrons":
                            YCalibrationInMicrons = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Serializes Encoder configuration data.
        /// </summary>
        /// <returns>XML string</returns>
        public string Serialize()
        {
            // The document serves only to create nodes; it never gets a root, and only the Encoder
            // element's inner XML is returned.
            XmlDocument document = new XmlDocument();

            XmlElement encoder = document.CreateElement("Encoder");
            XmlElement xmlEncoderType = document.CreateElement("Type");
            XmlElement xmlEncoderInterface = document.CreateElement("Interface");
            XmlElement xmlXResolutionInMmPerCount = document.CreateElement("XResolutionInMmPerCount");
            XmlElement xmlYResolutionInMmPerCount = document.CreateElement("YResolutionInMmPerCount");
            XmlElement xmlXCountDirectionSameAsMotion = document.CreateElement("XCountDirectionSameAsMotion");
            XmlElement xmlYCountDirectionSameAsMotion = document.CreateElement("YCountDirectionSameAsMotion");
            XmlElement xmlXCalibrationInMicrons = document.CreateElement("XCalibrationInMicrons");
            XmlElement xmlYCalibrationInMicrons = document.CreateElement("YCalibrationInMicrons");
            

            XmlText xmlType = document.CreateTextNode(this.EncoderType.ToString());
            XmlText xmlInterface = document.CreateTextNode(this.EncoderInterface.ToString());
            XmlText xmlXResolutionInMmPerCounttext = document.CreateTextNode(this.XResolutionInMmPerCount.ToString(CultureInfo.InvariantCulture));
            XmlText xmlYResolutionInMmPerCounttext = document.CreateTextNode(this.YResolutionInMmPerCount.ToString(CultureInfo.InvariantCulture));
            // ONOFF is written by member name, "True" or "False", which is the form
            // Convert.ToBoolean reads in the constructor.
            XmlText xmlXCountDirectionSameAsMotiontext = document.CreateTextNode(this.XCountDirectionSameAsMotion.ToString(CultureInfo.InvariantCulture));
            XmlText xmlYCountDirectionSameAsMotiontext = document.CreateTextNode(this.YCountDirectionSameAsMotion.ToString(CultureInfo.InvariantCulture));
            XmlText xmlXCalibrationInMicronstext = document.CreateTextNode(this.XCalibrationInMicrons.ToString(CultureInfo.InvariantCulture));
            XmlText xmlYCalibrationInMicronstext = document.CreateTextNode(this.YCalibrationInMicrons.ToString(CultureInfo.InvariantCulture));

            // This order fixes the element order in the output; the parser does not depend on it,
            // since it matches children by name.
            encoder.AppendChild(xmlEncoderType);
            encoder.AppendChild(xmlEncoderInterface);
            encoder.AppendChild(xmlXResolutionInMmPerCount);
            encoder.AppendChild(xmlYResolutionInMmPerCount);
            encoder.AppendChild(xmlXCountDirectionSameAsMotion);
            encoder.AppendChild(xmlYCountDirectionSameAsMotion);
            encoder.AppendChild(xmlXCalibrationInMicrons);
            encoder.AppendChild(xmlYCalibrationInMicrons);

            // Text nodes are attached after the elements are placed under Encoder; either order
            // gives the same tree, because InnerXml is read only at the end.
            xmlEncoderType.AppendChild(xmlType);
            xmlEncoderInterface.AppendChild(xmlInterface);
            xmlXResolutionInMmPerCount.AppendChild(xmlXResolutionInMmPerCounttext);
            xmlYResolutionInMmPerCount.AppendChild(xmlYResolutionInMmPerCounttext);
            xmlXCountDirectionSameAsMotion.AppendChild(xmlXCountDirectionSameAsMotiontext);
            xmlYCountDirectionSameAsMotion.AppendChild(xmlYCountDirectionSameAsMotiontext);
            xmlXCalibrationInMicrons.AppendChild(xmlXCalibrationInMicronstext);
            xmlYCalibrationInMicrons.AppendChild(xmlYCalibrationInMicronstext);
            
            // Returns only the children, e.g. "<Type>ABSOLUTE</Type><Interface>SPI</Interface>..."
            // with no Encoder wrapper, which is the form the string constructor expects.
            return encoder.InnerXml;
        }
    }
}
