using Ixtador.Framework.Serialize;
using System;
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
    /// <summary>
    /// One pulse timing entry: on time, off time and iteration count. The XML "Version" attribute
    /// is fixed at 1.00.
    /// </summary>
    public class DrillPulseRecipe : IBinarySerializable
    {
        private string pulseName;
        private float pulseOnTime;
        private float pulseOffTime;
        private int pulseIterations;

        private const float VersionOnePointZero = 1.0f;

        private float version = VersionOnePointZero;

        /// <summary>
        /// Gets or sets the name of the pulse.
        /// </summary>
        /// <value>The name of the pulse.</value>
        public string PulseName
        {
            get
            {
                return pulseName;
            }
            
            set
            {
                if (pulseName != value)
                {
                    pulseName = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pulse on time.
        /// </summary>
        /// <value>The pulse on time.</value>
        public float PulseOnTime
        {
            get
            {
                return pulseOnTime;
            }
            
            set
            {
                if (pulseOnTime != value)
                {
                    pulseOnTime = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pulse off time.
        /// </summary>
        /// <value>The pulse off time.</value>
        public float PulseOffTime
        {
            get
            {
                return pulseOffTime;
            }
            
            set
            {
                if (pulseOffTime != value)
                {
                    pulseOffTime = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pulse iterations.
        /// </summary>
        /// <value>The pulse iterations.</value>
        public int PulseIterations
        {
            get
            {
                return pulseIterations;
            }
            
            set
            {
                if (pulseIterations != value)
                {
                    pulseIterations = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty { get; protected set; }

        /// <summary>
        /// Uses the setters, which raise IsDirty, and then clears the flag so the copy counts as
        /// clean.
        /// </summary>
        public void Copy(DrillPulseRecipe pulseRecipe)
        {
            PulseName = pulseRecipe.PulseName;
            PulseOnTime = pulseRecipe.PulseOnTime;
            PulseOffTime = pulseRecipe.PulseOffTime;
            PulseIterations = pulseRecipe.PulseIterations;
            IsDirty = false;
        }

        public DrillPulseRecipe Clone()
        {
            var clonedPulseRecipe = new DrillPulseRecipe();
            clonedPulseRecipe.Copy(this);
            clonedPulseRecipe.IsDirty = false;
            return clonedPulseRecipe;
        }

        /// <summary>
        /// The defaults are on 25, off 40 and one iteration. Because they go through the setters, a
        /// new instance starts with IsDirty true until it is copied, loaded or saved.
        /// </summary>
        public DrillPulseRecipe()
        {
            PulseOnTime = 25.0f;
            PulseOffTime = 40.0f;
            PulseIterations = 1;
        }

        /// <summary>
        /// Sets the dirty flag.
        /// </summary>
        /// <param name="dirty">if set to <c>true</c> [dirty].</param>
        public void SetDirtyFlag(bool dirty)
        {
            IsDirty = dirty;
        }

        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Fields are read in exactly the order Serialize writes them: name, on time, off time,
            // iterations. Changing that order breaks existing files.
            PulseName = SerializeHelper.DeserializeStringAsBytes(reader);
            PulseOnTime = reader.ReadSingle();
            PulseOffTime = reader.ReadSingle();
            PulseIterations = reader.ReadInt32();
        }

        /// <summary>
        /// Serializes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            SerializeHelper.SerializeStringAsBytes(writer, PulseName);
            writer.Write(PulseOnTime);
            writer.Write(PulseOffTime);
            writer.Write(PulseIterations);
        }

        /// <summary>
        /// Deserializes the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void XmlDeserialize(XmlNode node)
        {
            // Only element children are read, so whitespace and comment nodes are skipped. Unknown
            // names are ignored, and any field that is absent keeps its current value.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "Name":
                            // InnerXml returns escaped text, so a name that contains "&" comes
                            // back as "&amp;". Serialization writes through InnerText.
                            PulseName = childNode.InnerXml;
                            break;

                        case "PulseOnTime":
                            PulseOnTime = XmlConvert.ToSingle(childNode.InnerXml);
                            break;

                        case "PulseOffTime":
                            PulseOffTime = XmlConvert.ToSingle(childNode.InnerXml);
                            break;

                        case "PulseIterations":
                            PulseIterations = XmlConvert.ToInt32(childNode.InnerXml);
                            break;
                    }
                }
            }
            IsDirty = false;
        }

        /// <summary>
        /// Serializes the XML.
        /// </summary>
        /// <param name="xmlDoc">The XML doc.</param>
        /// <param name="parentElement">The parent element.</param>
        public void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            // Clears IsDirty first, on the assumption that this output is what gets saved.
            IsDirty = false;
            parentElement.SetAttribute("Version", version.ToString("f2", System.Globalization.CultureInfo.InvariantCulture));
            AddXmlNode(xmlDoc, parentElement, "Name", PulseName);
            AddXmlNode(xmlDoc, parentElement, "PulseOnTime", XmlConvert.ToString(PulseOnTime));
            AddXmlNode(xmlDoc, parentElement, "PulseOffTime", XmlConvert.ToString(PulseOffTime));
            AddXmlNode(xmlDoc, parentElement, "PulseIterations", XmlConvert.ToString(PulseIterations));
        }

        protected static void AddXmlNode(XmlDocument xmlDoc, XmlElement parentElement, String elementName, String innerText)
        {
            var element = xmlDoc.CreateElement(elementName);
            element.InnerText = innerText;
            parentElement.AppendChild(element);
        }
    }
}
