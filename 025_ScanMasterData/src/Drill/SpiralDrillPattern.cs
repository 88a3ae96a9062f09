/*
 * Describes a spiral drilling path by pitch, inner and outer radius, rotation counts at each end,
 * a start angle, turning direction, whether it runs outward and whether it returns to its start.
 * Each setter marks the pattern dirty only when the value changes, and XML loading and saving
 * clear the flag. Binary serialization appends the spiral fields after the base data in one fixed
 * order, with a version branch for how the rotation counts are stored. The XML form stores each
 * field as a named element.
 */
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
    public class SpiralDrillPattern : DrillPattern
    {
        private float pitch;
        private float innerRadius;
        private float outerRadius;
        private float angle;

        private float innerRotations;
        private float outerRotations;

        private bool clockwise;
        private bool outwards;
        private bool returnToStart;

        public override DrillPatternType DrillingType { get { return DrillPatternType.Spiral; } }

        /// <summary>
        /// Like every setter in this class, compares with the stored value and sets IsDirty only on
        /// a real change, so assigning the same value leaves the flag alone.
        /// </summary>
        public float Pitch
        {
            get { return pitch; }
            set
            {
                if (pitch != value)
                {
                    pitch = value;
                    IsDirty = true;
                }
            }
        }

        public float InnerRadius
        {
            get { return innerRadius; }
            set
            {
                if (innerRadius != value)
                {
                    innerRadius = value;
                    IsDirty = true;
                }
            }
        }

        public float OuterRadius
        {
            get { return outerRadius; }
            set
            {
                if (outerRadius != value)
                {
                    outerRadius = value;
                    IsDirty = true;
                }
            }
        }

        public float Angle
        {
            get { return angle; }
            set
            {
                if (angle != value)
                {
                    angle = value;
                    IsDirty = true;
                }
            }
        }

        public float InnerRotations
        {
            get { return innerRotations; }
            set
            {
                if (innerRotations != value)
                {
                    innerRotations = value;
                    IsDirty = true;
                }
            }
        }

        public float OuterRotations
        {
            get { return outerRotations; }
            set
            {
                if (outerRotations != value)
                {
                    outerRotations = value;
                    IsDirty = true;
                }
            }
        }

        public bool Clockwise
        {
            get { return clockwise; }
            set
            {
                if (clockwise != value)
                {
                    clockwise = value;
                    IsDirty = true;
                }
            }
        }

        public bool Outwards
        {
            get { return outwards; }
            set
            {
                if (outwards != value)
                {
                    outwards = value;
                    IsDirty = true;
                }
            }
        }

        public bool ReturnToStart
        {
            get { return returnToStart; }
            set
            {
                if (returnToStart != value)
                {
                    returnToStart = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Only pitch and the two radii get non-zero defaults (1, 0.1 and 10); rotations and angle
        /// start at 0 and all three flags at false. Because these defaults differ from the zero
        /// field values, a new pattern ends up marked dirty.
        /// </summary>
        public SpiralDrillPattern()
        {
            Pitch = 1f;
            OuterRadius = 10f;
            InnerRadius = 0.1f;
        }

        /// <summary>
        /// Requires a SpiralDrillPattern, since the cast throws InvalidCastException for any other
        /// DrillPattern. Copies each spiral field through its setter, so the target is marked dirty
        /// wherever a value differs.
        /// </summary>
        protected override void CopyPattern(DrillPattern pattern)
        {
            SpiralDrillPattern spiralDrillPattern = (SpiralDrillPattern)pattern;

            Pitch = spiralDrillPattern.Pitch;
            InnerRadius = spiralDrillPattern.InnerRadius;
            OuterRadius = spiralDrillPattern.OuterRadius;
            InnerRotations = spiralDrillPattern.InnerRotations;
            OuterRotations = spiralDrillPattern.OuterRotations;
            Clockwise = spiralDrillPattern.Clockwise;
            Outwards = spiralDrillPattern.Outwards;
            ReturnToStart = spiralDrillPattern.ReturnToStart;
            Angle = spiralDrillPattern.Angle;
        }

        /// <summary>
        /// Reads in the same order Serialize writes: pitch, inner radius, outer radius, the two
        /// rotation counts, the three flags and the angle.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            Pitch = reader.ReadSingle();
            InnerRadius = reader.ReadSingle();
            OuterRadius = reader.ReadSingle();

            // From version 34.08 the rotation counts are stored as floats. Older streams hold
            // 32-bit integers, which widen to float, so a stored 3 becomes 3.0.
            if (deserializeVersion >= 34.08f)
            {
                InnerRotations = reader.ReadSingle();
                OuterRotations = reader.ReadSingle();
            }
            else
            {
                InnerRotations = reader.ReadInt32();
                OuterRotations = reader.ReadInt32();
            }

            Clockwise = reader.ReadBoolean();
            Outwards = reader.ReadBoolean();
            ReturnToStart = reader.ReadBoolean();
            Angle = reader.ReadSingle();
        }

        /// <summary>
        /// Rotation counts are always written as floats, whatever serializeVersion is, so the
        /// output follows the layout read for version 34.08 and later.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            writer.Write(Pitch);
            writer.Write(InnerRadius);
            writer.Write(OuterRadius);
            writer.Write(InnerRotations);
            writer.Write(OuterRotations);
            writer.Write(Clockwise);
            writer.Write(Outwards);
            writer.Write(ReturnToStart);
            writer.Write(Angle);
        }

        /// <summary>
        /// Matches child elements by name, so their order does not matter and unknown elements are
        /// ignored; a missing element leaves its field unchanged. The execution mode is stored as
        /// the integer value of the enumeration.
        /// </summary>
        public override void XmlDeserialize(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];

                if (childNode.NodeType != XmlNodeType.Element)
                    continue;

                switch (childNode.Name)
                {
                    case "Pitch":
                        Pitch = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "InnerRadius":
                        InnerRadius = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "OuterRadius":
                        OuterRadius = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "Angle":
                        Angle = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "Clockwise":
                        Clockwise = XmlConvert.ToBoolean(childNode.InnerXml);
                        break;
                    case "Outwards":
                        Outwards = XmlConvert.ToBoolean(childNode.InnerXml);
                        break;
                    case "ReturnToStart":
                        ReturnToStart = XmlConvert.ToBoolean(childNode.InnerXml);
                        break;
                    case "InnerRotations":
                        // Rotation counts are read as floats here too, so fractional turns such as
                        // 2.5 survive the XML form.
                        InnerRotations = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "OuterRotations":
                        OuterRotations = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "DrillPatternExecutionMode":
                        DrillPatternExecutionMode = (DrillPatternExecuteMode)XmlConvert.ToInt32(childNode.InnerXml);
                        break;
                }
            }

            IsDirty = false; // Since we are deserializing, no point setting ourselves as dirty.
        }

        /// <summary>
        /// Clears the dirty flag before writing. XmlConvert writes numbers and booleans in a
        /// culture-independent form that XmlDeserialize reads back.
        /// </summary>
        public override void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            IsDirty = false;

            AddXmlNode(xmlDoc, parentElement, "DrillPatternExecutionMode", XmlConvert.ToString((int)DrillPatternExecutionMode));
            AddXmlNode(xmlDoc, parentElement, "Pitch", XmlConvert.ToString(Pitch));
            AddXmlNode(xmlDoc, parentElement, "InnerRadius", XmlConvert.ToString(InnerRadius));
            AddXmlNode(xmlDoc, parentElement, "OuterRadius", XmlConvert.ToString(OuterRadius));
            AddXmlNode(xmlDoc, parentElement, "Angle", XmlConvert.ToString(Angle));
            AddXmlNode(xmlDoc, parentElement, "Clockwise", XmlConvert.ToString(Clockwise));
            AddXmlNode(xmlDoc, parentElement, "Outwards", XmlConvert.ToString(Outwards));
            AddXmlNode(xmlDoc, parentElement, "ReturnToStart", XmlConvert.ToString(ReturnToStart));
            AddXmlNode(xmlDoc, parentElement, "InnerRotations", XmlConvert.ToString(InnerRotations));
            AddXmlNode(xmlDoc, parentElement, "OuterRotations", XmlConvert.ToString(OuterRotations));
        }
    }
}
