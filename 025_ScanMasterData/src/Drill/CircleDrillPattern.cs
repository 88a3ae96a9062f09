/*
 * Holds the settings of a circular drill pattern and moves them between objects, a binary stream
 * and XML. Every property setter compares the old and new values and raises IsDirty only on a real
 * change. Each loader goes through those same setters, so it clears IsDirty at its end. Binary
 * writing always uses the newer field layout, while reading picks the layout by the version number
 * passed in, so the field order in Serialize and in the newer branch of Deserialize must stay in
 * step. XmlDeserialize looks for the same element names that XmlSerialize writes.
 */
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
    public class CircleDrillPattern : DrillPattern
    {
        private float maxRadius;
        private float minRadius;
        private float deltaRadius;
        private float revsPerCircle;
        private bool usePointRadius;
        private bool isClockwise;
        private bool isConcentricCirclesEnabled;

        public override DrillPatternType DrillingType { get { return DrillPatternType.Circle; } }
        /// <summary>
        /// Float equality is exact, so assigning the same value leaves IsDirty unchanged while any
        /// difference marks the pattern dirty; every property in this class works the same way.
        /// </summary>
        public float MaxRadius
        {
            get { return maxRadius; }
            set
            {
                if (maxRadius != value)
                {
                    maxRadius = value;
                    IsDirty = true;
                }
            }
        }

        public float MinRadius
        {
            get { return minRadius; }
            set
            {
                if (minRadius != value)
                {
                    minRadius = value;
                    IsDirty = true;
                }
            }
        }

        public float DeltaRadius
        {
            get { return deltaRadius; }
            set
            {
                if (deltaRadius != value)
                {
                    deltaRadius = value;
                    IsDirty = true;
                }
            }
        }

        public float RevsPerCircle
        {
            get { return revsPerCircle; }
            set
            {
                if (revsPerCircle != value)
                {
                    revsPerCircle = value;
                    IsDirty = true;
                }
            }
        }

        public bool UsePointRadiusAsMaxRadius
        {
            get { return usePointRadius; }
            set
            {
                if (usePointRadius != value)
                {
                    usePointRadius = value;
                    IsDirty = true;
                }
            }
        }

        public bool IsClockwise
        {
            get { return isClockwise; }
            set
            {
                if (isClockwise != value)
                {
                    isClockwise = value;
                    IsDirty = true;
                }
            }
        }

        public bool IsConcentricCirclesEnabled
        {
            get { return isConcentricCirclesEnabled; }
            set
            {
                if (isConcentricCirclesEnabled != value)
                {
                    isConcentricCirclesEnabled = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Defaults go through the setters, so a new pattern starts dirty. IsClockwise false equals
        /// the field default and so changes nothing, and UsePointRadiusAsMaxRadius stays false.
        /// </summary>
        public CircleDrillPattern()
        {
            MaxRadius = 10.0f;
            DeltaRadius = 1.0f;
            MinRadius = 0.1f;
            RevsPerCircle = 1.0f;
            IsClockwise = false;
            IsConcentricCirclesEnabled = true;
        }

        

        /// <summary>
        /// Throws InvalidCastException unless pattern is a CircleDrillPattern; because values are
        /// copied through the setters, the target becomes dirty only if some value differs.
        /// </summary>
        protected override void CopyPattern(DrillPattern pattern)
        {
            CircleDrillPattern source = (CircleDrillPattern)pattern;
            MaxRadius = source.MaxRadius;
            MinRadius = source.MinRadius;
            DeltaRadius = source.DeltaRadius;
            UsePointRadiusAsMaxRadius = source.UsePointRadiusAsMaxRadius;
            RevsPerCircle = source.RevsPerCircle;
            IsClockwise = source.IsClockwise;
            IsConcentricCirclesEnabled = source.IsConcentricCirclesEnabled;
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            // Older streams hold MaxRadius, two floats that are read and dropped, and the
            // point-radius flag. Concentric circles are switched off and MinRadius is set to
            // MaxRadius. DeltaRadius, RevsPerCircle and IsClockwise keep their current values,
            // which on a new object are the constructor defaults. Example: version 33.0 with a
            // stored 5.0 yields MaxRadius 5.0, MinRadius 5.0 and concentric off.
            if (deserializeVersion < 34.06f)
            {
                MaxRadius = reader.ReadSingle();
                reader.ReadSingle();
                reader.ReadSingle();
                UsePointRadiusAsMaxRadius = reader.ReadBoolean();
                IsConcentricCirclesEnabled = false;
                MinRadius = MaxRadius;
            }
            else if (deserializeVersion >= 34.06f)
            {
                MaxRadius = reader.ReadSingle();
                MinRadius = reader.ReadSingle();
                DeltaRadius = reader.ReadSingle();
                RevsPerCircle = reader.ReadSingle();
                UsePointRadiusAsMaxRadius = reader.ReadBoolean();
                IsClockwise = reader.ReadBoolean();
                IsConcentricCirclesEnabled = reader.ReadBoolean();
            }
            // The setters above set IsDirty, so it is cleared here and a freshly read pattern
            // counts as unchanged.
            IsDirty = false;
        }

        /// <summary>
        /// serializeVersion is passed only to the base; this class always writes the seven-field
        /// layout that Deserialize reads for version 34.06 and later, in the same order.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            writer.Write(MaxRadius);
            writer.Write(MinRadius);
            writer.Write(DeltaRadius);
            writer.Write(RevsPerCircle);
            writer.Write(UsePointRadiusAsMaxRadius);
            writer.Write(IsClockwise);
            writer.Write(IsConcentricCirclesEnabled);
        }

        public override void XmlDeserialize(XmlNode node)
        {
            // Only element children are checked. Other node kinds and unknown names are skipped, a
            // missing element leaves the current value, and XmlConvert throws FormatException on
            // text it cannot parse.
            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "DrillPatternExecutionMode":
                            // The mode is stored as the enum's integer value; the cast accepts any
                            // int, even one with no named member.
                            DrillPatternExecutionMode = (DrillPatternExecuteMode)XmlConvert.ToInt32(childNode.InnerXml);
                            break;
                        case "MaxRadius":
                            MaxRadius = XmlConvert.ToSingle(childNode.InnerXml);
                            break;
                        case "MinRadius":
                            MinRadius = XmlConvert.ToSingle(childNode.InnerXml);
                            break;
                        case "DeltaRadius":
                            DeltaRadius = XmlConvert.ToSingle(childNode.InnerXml);
                            break;
                        case "RevsPerCircle":
                            RevsPerCircle = XmlConvert.ToSingle(childNode.InnerXml);
                            break;
                        case "UsePointRadiusAsMaxRadius":
                            UsePointRadiusAsMaxRadius = XmlConvert.ToBoolean(childNode.InnerXml);
                            break;
                        case "IsClockwise":
                            IsClockwise = XmlConvert.ToBoolean(childNode.InnerXml);
                            break;
                        case "IsConcentricCirclesEnabled":
                            IsConcentricCirclesEnabled = XmlConvert.ToBoolean(childNode.InnerXml);
                            break;
                    }
                }
            }
            IsDirty = false;
        }

        public override void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            // Clears the dirty flag before writing; the binary Serialize leaves the flag as it is.
            IsDirty = false;

            // Names must match the case labels in XmlDeserialize exactly, since that switch is
            // case-sensitive; XmlConvert gives culture-independent text such as 0.1 and true.
            AddXmlNode(xmlDoc, parentElement, "DrillPatternExecutionMode", XmlConvert.ToString((int)DrillPatternExecutionMode));
            AddXmlNode(xmlDoc, parentElement, "MaxRadius", XmlConvert.ToString(MaxRadius));
            AddXmlNode(xmlDoc, parentElement, "MinRadius", XmlConvert.ToString(MinRadius));
            AddXmlNode(xmlDoc, parentElement, "DeltaRadius", XmlConvert.ToString(DeltaRadius));
            AddXmlNode(xmlDoc, parentElement, "RevsPerCircle", XmlConvert.ToString(RevsPerCircle));
            AddXmlNode(xmlDoc, parentElement, "UsePointRadiusAsMaxRadius", XmlConvert.ToString(UsePointRadiusAsMaxRadius));
            AddXmlNode(xmlDoc, parentElement, "IsClockwise", XmlConvert.ToString(IsClockwise));
            AddXmlNode(xmlDoc, parentElement, "IsConcentricCirclesEnabled", XmlConvert.ToString(IsConcentricCirclesEnabled));
        }
    }
}
