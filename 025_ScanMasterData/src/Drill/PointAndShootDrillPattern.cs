/*
 * Describes a point-and-shoot pattern that adds a laser-on time and a pulse-burst switch to the
 * base execution mode. The binary layout is the base part, then LaserOnTime for every version,
 * then the burst flag from 38.03 on. The XML form stores the execution mode and the burst flag.
 */
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Laser;
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
	// <summary>
	// PointAndShootDrillPattern class.
	// </ summary>
    public class PointAndShootDrillPattern : DrillPattern
    {
		private float laserOnTime;
		private bool usePulseBurstMode;

		/// <summary>
		/// Gets the drilling type.
		/// </summary>
		/// <value>The drilling type.</value>
        public override DrillPatternType DrillingType => DrillPatternType.PointAndShoot;

		public float LaserOnTime
		{
			get
			{
				return laserOnTime;
			}
			
			set
			{
				if (laserOnTime != value)
				{
					laserOnTime = value;
					IsDirty = true;
				}
			}
		}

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

		/// <summary>
		/// LaserOnTime goes through its setter, so a new pattern starts dirty. Copy, Clone and the
		/// deserializers clear it.
		/// </summary>
		public PointAndShootDrillPattern()
        {
			LaserOnTime = 100.0f;
		}

        protected override void CopyPattern(DrillPattern pattern)
        {
            // The cast means the source must be a PointAndShootDrillPattern.
            var pointAndShootPattern = (PointAndShootDrillPattern)pattern;
			LaserOnTime = pointAndShootPattern.LaserOnTime;
            UsePulseBurstMode = pointAndShootPattern.UsePulseBurstMode;
        }
			
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            // Both version branches read the same float, so LaserOnTime directly follows the base
            // fields in every layout.
            if (deserializeVersion < 34.00f)
            {
                LaserOnTime = reader.ReadSingle(); 
            }
			else if (deserializeVersion >= 34.00f)
			{
				LaserOnTime = reader.ReadSingle();
			}

            // Files before 38.03 end after LaserOnTime, and the burst flag then keeps its current
            // value.
            if (deserializeVersion >= 38.03f)
            {
                UsePulseBurstMode = reader.ReadBoolean();
            }

            // Resets the flag raised by the setters above and by the base read.
            IsDirty = false;
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
			writer.Write(LaserOnTime);
            // The burst flag is written unconditionally, so output always has the 38.03-and-later
            // layout.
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
                        // The mode is read here rather than in the base, as an integer cast back
                        // to the enum; any Int32 is accepted.
                        case "DrillPatternExecutionMode":
                            DrillPatternExecutionMode = (DrillPatternExecuteMode)XmlConvert.ToInt32(childNode.InnerXml);
                            break;

                        case "UsePulseBurstMode":
                            UsePulseBurstMode = XmlConvert.ToBoolean(childNode.InnerXml);
                            break;
                    }
                }
            }

            IsDirty = false;
        }

        public override void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            // Clears IsDirty before writing. The two elements use the names XmlDeserialize
            // switches on.
            IsDirty = false;
            AddXmlNode(xmlDoc, parentElement, "DrillPatternExecutionMode", XmlConvert.ToString((int)DrillPatternExecutionMode));
            AddXmlNode(xmlDoc, parentElement, "UsePulseBurstMode", XmlConvert.ToString(UsePulseBurstMode));
        }
    }
}
