/*
 * Describes a jump-and-drill pattern that adds one pulse-burst switch to the base execution mode.
 * Binary reads run the base part first and then the burst flag. A legacy branch skips pulse-width
 * fields from files older than 34.00. The XML form reads and writes only the burst flag.
 */
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Laser;
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
	// <summary>
	// JumpAndDrillPattern class.
	// </ summary>
    public class JumpAndDrillPattern : DrillPattern
    {
        private bool usePulseBurstMode;

        /// <summary>
        /// Gets the drilling type.
        /// </summary>
        /// <value>The drilling type.</value>
        public override DrillPatternType DrillingType => DrillPatternType.JumpAndDrill;

        public bool UsePulseBurstMode
        {
            get { return usePulseBurstMode; }
            
            set
            {
                if (usePulseBurstMode != value)
                {
                    usePulseBurstMode = value;
                    IsDirty = true;
                }
            }
        }

        public JumpAndDrillPattern()
        {
        }

        /// <summary>
        /// The cast means the source must be a JumpAndDrillPattern. The base Copy or Clone clears
        /// IsDirty afterwards.
        /// </summary>
        protected override void CopyPattern(DrillPattern pattern)
        {
            var jumpAndDrillPattern = (JumpAndDrillPattern)pattern;
            UsePulseBurstMode = jumpAndDrillPattern.UsePulseBurstMode;
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            // Pre-34.00 files store an Int32 and three floats here. They are read only to advance
            // the stream, and their values are dropped.
            if (deserializeVersion < 34.00f)
            {
                var pulseWidthOne = reader.ReadInt32();
                var pulseWidthOneLaserOnTime = reader.ReadSingle();
                var pulseWidthTwo = reader.ReadSingle();
                var pulseWidthTwoLaserOffTime = reader.ReadSingle();
			}
            else if (deserializeVersion >= 34.01f)
            {
                // The burst flag exists from 34.01. A file at exactly 34.00 matches neither
                // branch, so nothing is read and the flag keeps its current value.
                UsePulseBurstMode = reader.ReadBoolean();
            }
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            // The flag is written unconditionally after the base mode, which matches the
            // 34.01-and-later reader.
            writer.Write(UsePulseBurstMode);
        }

        public override void XmlDeserialize(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "UsePulseBurstMode":
                            UsePulseBurstMode = XmlConvert.ToBoolean(childNode.InnerXml);
                            break;
                    }
                }
            }

            IsDirty = false;
        }

        /// <summary>
        /// Writes only the burst flag under the caller's element. The execution mode and the dirty
        /// flag are left untouched here.
        /// </summary>
        public override void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            AddXmlNode(xmlDoc, parentElement, "UsePulseBurstMode", XmlConvert.ToString(UsePulseBurstMode));
        }    
    }
}
