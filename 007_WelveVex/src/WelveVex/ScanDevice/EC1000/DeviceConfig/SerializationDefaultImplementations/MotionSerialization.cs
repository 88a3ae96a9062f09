using System;
using System.Globalization;
using System.Xml;
using System.Linq;

namespace WelveVex.ScanDevice.EC1000.DeviceConfig.SerializationDefaultImplementations
{
    /// <summary>
    /// Implements the methods of serialization and deserialization for the Motion Tag Class
    /// </summary>
    internal class MotionSerialization
    {
        /// <summary>
        /// The axis's settings sit in this object
        /// </summary>
        private static MotionSerialization[] motionArray;
        /// <summary>
        /// The associated channel
        /// </summary>
        private int channel;
        /// <summary>
        /// A user readable name for this axis
        /// </summary>
        private string friendlyName;
        /// <summary>
        /// The motion type
        /// </summary>
        private string motionType;
        /// <summary>
        /// The value from the encoder that indicates that this tag is in the home position
        /// </summary>
        private float homeOffSetPos;
        /// <summary>
        /// The value in microns that tag moves per count on the encoder: also called the resolution of the robot
        /// </summary>
        private float stepResolution;
        /// <summary>
        /// The maximum value for the motions limits this number is inclusive
        /// </summary>
        private float maxMotionLimit;
        /// <summary>
        /// The minimum value that can be reached by the robot inclusive
        /// </summary>
        private float minMotionLimit;
        /// <summary>
        /// This is the number of segments that the ProVel follows to generate the motion path for the vehicle.
        /// </summary>
        private int accelIntervals;
        /// <summary>
        /// The default velocity in mm/s
        /// </summary>
        private float defaultVelInMmPerSec;
        /// <summary>
        /// The default acceleration distance in mm^2/s
        /// </summary>
        private float defaultAccelDistInMmPerSecPerSec;
        /// <summary>
        /// The default deceleration distance in mm^2/s
        /// </summary>
        private float defaultDecelDistInMmPerSecPerSec;
        /// <summary>
        /// Creates a new instance of Motion Tag Holder
        /// </summary>
        public MotionSerialization() { }
        /// <summary>
        /// The accessor for getting the array of motion classes
        /// </summary>
        public MotionSerialization[] MotionArray
        {
            // The array is static, so every instance returns the same array, and each Deserialize
            // call replaces it for all of them.
            get { return motionArray; }
        }
        /// <summary>
        /// Accessor for the channel
        /// </summary>
        public int Channel
        {
            get { return channel; }
            set           { channel = value;           }
        }
        /// <summary>
        /// Accessor for the friendly name of this axis
        /// </summary>
        public string FriendlyName
        {
            get { return friendlyName;  }
            set { friendlyName = value; }
        }
        /// <summary>
        /// Accessor for the motion type of this motor.
        /// </summary>
        public string MotionType
        {
            get      { return motionType; }
            set { motionType = value; }
        }
        /// <summary>
        /// Accessor for the motion home off set position
        /// </summary>
        public float HomeOffSetPos
        {
            get            { return homeOffSetPos; }
            set      { homeOffSetPos = value;  }
        }
        /// <summary>
        /// Accesor for the resolution of the encoder, i.e. how many microns per step
        /// </summary>
        public float StepResolution
        {
            get            { return stepResolution; }
            set      { stepResolution = value;  }
        }
        /// <summary>
        /// maximum value (in the same unit of measure as step resolution) that the robot can reach
        /// </summary>
        public float MaxMotionLimit
        {
            get        { return maxMotionLimit; }
            set  { maxMotionLimit = value;    }
        }
        /// <summary>
        /// minimum value (in the same unit of measure as step resolution) that the can be sent to the robot
        /// </summary>
        public float MinMotionLimit
        {
            get        { return minMotionLimit; }
            set  { minMotionLimit = value;    }
        }
        /// <summary>
        /// Accesor  for the number of intervals that the Pro-Vel distributes it's trapezoidal motion over
        /// </summary>
        public int AccelIntervals
        {
            get           { return accelIntervals; }
            set      { accelIntervals = value;  }
        }
        /// <summary>
        /// Default velocity in mm/s that the robot should accelerate to
        /// </summary>
        public float DefaultVelInMmPerSec
        {
            get            { return defaultVelInMmPerSec; }
            set      { defaultVelInMmPerSec = value;  }
        }
        /// <summary>
        /// The distance that the motor accelerates over, in mm^2/s
        /// </summary>
        public float DefaultAccelDistInMmPerSecPerSec
        {
            get        { return defaultAccelDistInMmPerSecPerSec; }
            set  { defaultAccelDistInMmPerSecPerSec = value;    }
        }
        /// <summary>
        /// The default deceleration distance in mm^2/s
        /// </summary>
        public float DefaultDecelDistInMmPerSecPerSec
        {
            get        { return defaultDecelDistInMmPerSecPerSec; }
            set  { defaultDecelDistInMmPerSecPerSec = value;    }
        }
        /// <summary>
        /// Deserializes the content Read from a workspace file (Which is ASCII text encoded XML) into the proper object variables.
        /// </summary>
        /// <param name="xmlCode">The string from the xml file that we are parsing</param>
        /// <param name="status">To indicate that the process was successful or not</param>
        /// <remarks>If the deserialization fails in the middle of the process, the remaining objects are left alone, and only the ones that
        /// successfully deserialized will have a value.
        /// </remarks>
        internal static MotionSerialization Deserialize(string xmlCode, out WelveVex.ScanDevice.EC1000.DeserializationState status)
        {
            status = new WelveVex.ScanDevice.EC1000.DeserializationState();

            MotionSerialization result = new MotionSerialization();

            XmlDocument document = new XmlDocument();
            XmlNode currentNode = null;
            bool formatError = false;
            try
            {
                document.LoadXml(xmlCode);

                foreach (XmlNode tagNode in document.ChildNodes)
                {
                    // The node is recorded before parsing so a format failure can report which
                    // element caused it.
                    currentNode = tagNode;

                    if (tagNode.Name == global::A.BJJ.A(3999)) //"tag"
                    {
                        if (tagNode.Attributes != null)
                        {
                            // Only the first attribute is checked; a tag element whose first
                            // attribute holds another value is skipped without error and the
                            // status is left unchanged.
                            if (tagNode.Attributes[0].InnerText == global::A.BJJ.A(32725))
                            {
                                if (!tagNode.HasChildNodes)
                                {
                                    throw new FormatException();
                                }
                                // The array is sized by the child count of the tag element, so
                                // channel attributes must run from zero to count minus one; a
                                // larger or negative channel throws IndexOutOfRangeException,
                                // which is reported as a format error. A repeated channel
                                // overwrites the earlier entry and leaves another slot null.
                                motionArray = new MotionSerialization[tagNode.ChildNodes.Count];
                                foreach (XmlNode axisNode in tagNode.ChildNodes)
                                {
                                    if (!axisNode.HasChildNodes)
                                    {
                                        throw new FormatException();
                                    }
                                    // The channel is read from the first attribute by position,
                                    // not by name, so attribute order in the file matters. A
                                    // missing attribute or non-numeric text throws before any
                                    // value of that axis is stored.
                                    int channelIndex = Convert.ToInt32(axisNode.Attributes[0].InnerText);
                                    // Writing through the instance accessor reaches the static
                                    // array created just above.
                                    result.MotionArray[channelIndex] = new MotionSerialization();
                                    result.MotionArray[channelIndex].Channel = channelIndex;

                                    foreach (XmlNode valueNode in axisNode.ChildNodes)
                                    {
                                        // Updated for each value element so the error text names
                                        // the element whose text failed to convert.
                                        currentNode = valueNode;
                                        string elementName = valueNode.Name;
                                        if (elementName == global::A.BJJ.A(62730))   //"FriendlyName"
                                        {
                                            result.MotionArray[channelIndex].FriendlyName = Convert.ToString(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164565))
                                        {
                                            string typeText = Convert.ToString(valueNode.InnerText, CultureInfo.InvariantCulture);
                                            if (!String.IsNullOrEmpty(typeText))
                                            {
                                                // Only the first character is upper-cased, with the
                                                // current culture; for example "linear" is stored as
                                                // "Linear". Empty text leaves MotionType unset.
                                                result.MotionArray[channelIndex].MotionType = typeText[0].ToString().ToUpper() + typeText.Substring(1);
                                            }
                                        }
                                        else if (elementName == global::A.BJJ.A(164280))
                                        {
                                            result.MotionArray[channelIndex].HomeOffSetPos = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164251))
                                        {
                                            result.MotionArray[channelIndex].StepResolution = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164307))
                                        {
                                            result.MotionArray[channelIndex].MaxMotionLimit = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164336))
                                        {
                                            result.MotionArray[channelIndex].MinMotionLimit = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164365))
                                        {
                                            // Converted as Int16, so a value outside -32768..32767
                                            // throws OverflowException, which is not among the
                                            // caught exceptions, even though the property is an
                                            // int.
                                            result.MotionArray[channelIndex].AccelIntervals = Convert.ToInt16(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164394))
                                        {
                                            result.MotionArray[channelIndex].DefaultVelInMmPerSec = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164435))
                                        {
                                            result.MotionArray[channelIndex].DefaultAccelDistInMmPerSecPerSec = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (elementName == global::A.BJJ.A(164500))
                                        {
                                            result.MotionArray[channelIndex].DefaultDecelDistInMmPerSecPerSec = Convert.ToSingle(valueNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        //its okay if we get a tag that we don't recognize. This is for backwards compat.
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // An XML error stores a message but does not set formatError, so no excerpt is
                // added.
                status.Success = false;
                status.ErrorMessage = String.Format(CultureInfo.CurrentCulture, global::A.BJJ.A(172898), e.Message);
            }
            catch (FormatException)
            {
                // FormatException covers both text that will not convert and the explicit throws
                // for empty tag and axis elements.
                formatError = true;
            }
            catch (InvalidCastException)
            {
                formatError = true;
            }
            catch (ArgumentException)
            {
                formatError = true;
            }
            catch (IndexOutOfRangeException)
            {
                formatError = true;
            }

            // Elements converted before the failure keep their values; the partial result is still
            // returned.
            if (formatError)
            {
                status.Success = false;
                string excerpt = string.Empty;
                // The excerpt holds at most five characters of the failing element's markup, so
                // long content does not flood the message.
                int maxLength = 5;
                if (currentNode.InnerXml.Length > maxLength)
                {
                    excerpt = currentNode.InnerXml.Substring(0, maxLength);
                }
                else
                {
                    // This branch takes the length of InnerText but slices InnerXml; with escaped
                    // characters the two lengths differ.
                    excerpt = currentNode.InnerXml.Substring(0, currentNode.InnerText.Length);
                }

                status.ErrorMessage = String.Format(CultureInfo.CurrentCulture, global::A.BJJ.A(172979), currentNode.Name, excerpt);
            }

            // The result itself holds only default field values; the parsed axes are reached
            // through MotionArray.
            return result;
        }

        /// <summary>
        /// Serializes this class
        /// </summary>
        /// <returns>The XML String</returns>
        public string Serialize()
        {
            XmlDocument document = new XmlDocument();

            // Declaration and root share one constant, so the root's second attribute carries the
            // same text as the declaration version.
            XmlDeclaration declaration = document.CreateXmlDeclaration(global::A.BJJ.A(4937), global::A.BJJ.A(4944), null);
            XmlElement rootElement = document.CreateElement(global::A.BJJ.A(3999));

            rootElement.SetAttribute(global::A.BJJ.A(4955), global::A.BJJ.A(32725));
            rootElement.SetAttribute(global::A.BJJ.A(4008), global::A.BJJ.A(4937));

            XmlNode declarationNode = document.InsertBefore(declaration, document.DocumentElement);
            XmlNode rootNode = document.AppendChild(rootElement);
                                   
            // Requires motionArray to be filled, by Deserialize or otherwise, and each entry to be
            // non-null; a null slot left by a gap in channel numbers is skipped.
            foreach (MotionSerialization axis in motionArray)
            {
                if (axis == null)
                {
                    continue;
                }
                XmlElement axisElement;
                axisElement = document.CreateElement(global::A.BJJ.A(173145));
                axisElement.SetAttribute(global::A.BJJ.A(99216), axis.Channel.ToString(CultureInfo.InvariantCulture));
                document.DocumentElement.AppendChild(axisElement);

                XmlElement nameElement = document.CreateElement(global::A.BJJ.A(62730));    //"FriendlyName"
                // Each value element is first appended to the root and then appended to the axis
                // element; appending an existing node moves it, so it ends up only under the axis.
                XmlNode nameNode = document.DocumentElement.AppendChild(nameElement);
                XmlText nameText;
                // A null FriendlyName or MotionType is written as an empty element.
                nameText = document.CreateTextNode((axis.FriendlyName ?? string.Empty).ToString(CultureInfo.InvariantCulture));
                XmlNode nameTextNode = nameElement.AppendChild(nameText);
                axisElement.AppendChild(nameElement);

                XmlElement typeElement;
                typeElement = document.CreateElement(global::A.BJJ.A(164565));
                XmlNode typeNode = document.DocumentElement.AppendChild(typeElement);
                XmlText typeText;
                typeText = document.CreateTextNode((axis.MotionType ?? string.Empty).ToString(CultureInfo.InvariantCulture));
                typeElement.AppendChild(typeText);
                XmlNode typeAxisNode = axisElement.AppendChild(typeElement);

                XmlElement homeElement;
                homeElement = document.CreateElement(global::A.BJJ.A(164280));
                XmlNode homeNode = document.DocumentElement.AppendChild(homeElement);
                XmlText homeText;
                // Floats use the invariant culture so a decimal point is written in every locale
                // and reads back with the invariant parse in Deserialize.
                homeText = document.CreateTextNode(axis.HomeOffSetPos.ToString(CultureInfo.InvariantCulture));
                homeElement.AppendChild(homeText);
                XmlNode homeAxisNode = axisElement.AppendChild(homeElement);

                XmlElement stepElement;
                stepElement = document.CreateElement(global::A.BJJ.A(164251));
                XmlNode stepNode = document.DocumentElement.AppendChild(stepElement);
                XmlText stepText;
                stepText = document.CreateTextNode(axis.StepResolution.ToString(CultureInfo.InvariantCulture));
                XmlNode stepTextNode = stepElement.AppendChild(stepText);
                axisElement.AppendChild(stepElement);

                XmlElement limitElement;
                limitElement = document.CreateElement(global::A.BJJ.A(164307));
                XmlNode limitNode = document.DocumentElement.AppendChild(limitElement);
                XmlText limitText;
                limitText = document.CreateTextNode(axis.MaxMotionLimit.ToString(CultureInfo.InvariantCulture));
                XmlNode limitTextNode = limitElement.AppendChild(limitText);
                XmlNode limitAxisNode = axisElement.AppendChild(limitElement);

                limitElement = document.CreateElement(global::A.BJJ.A(164336));
                limitNode = document.DocumentElement.AppendChild(limitElement);
                limitText = document.CreateTextNode(axis.MinMotionLimit.ToString(CultureInfo.InvariantCulture));
                limitTextNode = limitElement.AppendChild(limitText);
                limitAxisNode = axisElement.AppendChild(limitElement);

                XmlElement motionElement;
                motionElement = document.CreateElement(global::A.BJJ.A(164365));
                XmlNode motionNode = document.DocumentElement.AppendChild(motionElement);
                XmlText motionText;
                motionText = document.CreateTextNode(axis.AccelIntervals.ToString(CultureInfo.InvariantCulture));
                XmlNode motionTextNode = motionElement.AppendChild(motionText);
                XmlNode motionAxisNode = axisElement.AppendChild(motionElement);

                motionElement = document.CreateElement(global::A.BJJ.A(164394));
                motionNode = document.DocumentElement.AppendChild(motionElement);
                motionText = document.CreateTextNode(axis.DefaultVelInMmPerSec.ToString(CultureInfo.InvariantCulture));
                motionTextNode = motionElement.AppendChild(motionText);
                motionAxisNode = axisElement.AppendChild(motionElement);

                motionElement = document.CreateElement(global::A.BJJ.A(164435));
                motionNode = document.DocumentElement.AppendChild(motionElement);
                motionText = document.CreateTextNode(axis.DefaultAccelDistInMmPerSecPerSec.ToString(CultureInfo.InvariantCulture));
                motionTextNode = motionElement.AppendChild(motionText);
                motionAxisNode = axisElement.AppendChild(motionElement);

                motionElement = document.CreateElement(global::A.BJJ.A(164500));
                motionNode = document.DocumentElement.AppendChild(motionElement);
                motionText = document.CreateTextNode(axis.DefaultDecelDistInMmPerSecPerSec.ToString(CultureInfo.InvariantCulture));
                XmlNode decelTextNode = motionElement.AppendChild(motionText);
                motionAxisNode = axisElement.AppendChild(motionElement);

                // The axis element is already a child of the root from the earlier append;
                // appending again moves it to the end, which it already is.
                XmlNode axisNode = rootElement.AppendChild(axisElement);
            }

            // The returned text includes the XML declaration ahead of the root element.
            return document.InnerXml;
        }
    }
}
