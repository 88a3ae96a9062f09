using System;
using System.Xml;
using System.Linq;
using System.Globalization;

namespace WelveVex.ScanDevice.EC1000.DeviceConfigClasses
{
    /// <summary>
    /// Holds a command filter's type, frequency and decay and converts them to and from a fragment
    /// of child elements.
    /// </summary>
    public class CommandFilter
    {       
        private int type;
        private float frequency;
        private double decay;

        /// <summary>
        /// Creates a new instance of a command filter
        /// </summary>
        public CommandFilter() { }

        /// <summary>
        /// Creates a new instance of command filter command base class
        /// </summary>
        /// <param name="xmlCode">xmlString to construct this class</param>
        public CommandFilter(string xmlCode)
        {
            // Load the given xml code into an isolated document
            XmlDocument commandDOM = new XmlDocument();
            // The given markup becomes the children of a freshly made element, so the input must
            // be the inner content, as Serialize produces, not a wrapped filter element.
            XmlElement workingElement = commandDOM.CreateElement(global::A.BJJ.A(7659)); //CommandFilter
            // Assigning InnerXml parses the fragment; malformed markup throws XmlException from
            // the constructor.
            workingElement.InnerXml = xmlCode;

            // This always holds, since the element was just created with the same name.
            if (workingElement.Name == global::A.BJJ.A(7659)) //CommandFilter Element
            {
                // Extract information from each element contained within the given
                // element
                foreach (XmlNode childNode in workingElement)
                {
                    //Extract xml data from each child node
                    string childName = childNode.Name;
                    // Unrecognised child names are ignored, and absent ones leave the field at
                    // zero.
                    if (childName == global::A.BJJ.A(32509)) //Type
                    {
                        Type = Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (childName == global::A.BJJ.A(42100)) //Frequency
                    {
                        Frequency = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (childName == global::A.BJJ.A(173166)) //Decay
                    {
                        // Non-numeric text throws FormatException out of the constructor, leaving
                        // the object unbuilt.
                        Decay = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Command filter type
        /// </summary>
        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Filter frequency in hz
        /// </summary>
        public float Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Decay of the filter
        /// </summary>
        public double Decay
        {
            get { return decay; }
            set { decay = value; }
        }

        /// <summary>
        /// Serializes the command_Filter into Xml code
        /// </summary>
        /// <returns>The xml code to serialize this object</returns>
        public String Serialize()
        {
            // Create and initialize the DOM document to write into
            XmlDocument filterCommandXml = new XmlDocument();

            // Create the document elements
            XmlElement optionsElement = filterCommandXml.CreateElement(global::A.BJJ.A(7659));     //CommandFilter Element
            XmlElement typeElement = filterCommandXml.CreateElement(global::A.BJJ.A(32509));     //Type Element
            XmlElement freqElement = filterCommandXml.CreateElement(global::A.BJJ.A(42100));     //Frequency Element
            XmlElement decayElement = filterCommandXml.CreateElement(global::A.BJJ.A(173166));     //Decay Element

            XmlText typeText;
            XmlText freqText;
            XmlText decayText;

            typeText = filterCommandXml.CreateTextNode(Type.ToString(CultureInfo.InvariantCulture));
            freqText = filterCommandXml.CreateTextNode(Frequency.ToString(CultureInfo.InvariantCulture));
            // Invariant culture keeps the decimal point stable so the constructor's invariant
            // parse reads the values back.
            decayText = filterCommandXml.CreateTextNode(Decay.ToString(CultureInfo.InvariantCulture));

            XmlNode checkChild = optionsElement.AppendChild(typeElement);
            checkChild = optionsElement.AppendChild(freqElement);
            checkChild = optionsElement.AppendChild(decayElement);

            checkChild = typeElement.AppendChild(typeText);
            checkChild = freqElement.AppendChild(freqText);
            checkChild = decayElement.AppendChild(decayText);

            // Only the inner markup is returned, the three child elements without the wrapper,
            // matching what the string constructor expects.
            return optionsElement.InnerXml;

        }

    }
}
