/*
 * Keeps the execution mode and dirty flag shared by drill patterns, and lets subclasses add fields
 * through CopyPattern and the serialization overrides. Copy and Clone both end by clearing
 * IsDirty, and Clone chooses the concrete class from DrillingType. In binary form the base reads
 * or writes its part before the subclass does. Files older than version 34.00 carry a different
 * leading block, which is read and dropped.
 */
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Laser;
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
    /// <summary>
    /// This is the base drill pattern class.
    /// </summary>
    public abstract class DrillPattern : IBinarySerializable
    {
        private DrillPatternExecuteMode drillPatternExecutionMode;

        public abstract DrillPatternType DrillingType { get; }

        protected abstract void CopyPattern(DrillPattern pattern);

        public DrillPatternExecuteMode DrillPatternExecutionMode
        {
            get
            {
                return drillPatternExecutionMode;
            }
            set
            {
                if (drillPatternExecutionMode != value)
                {
                    drillPatternExecutionMode = value;
                    IsDirty = true;
                }
            }
        }

        public bool IsDirty { get; protected set; }

        protected DrillPattern()
        {
        }

        public void Copy(DrillPattern pattern)
        {
            DrillPatternExecutionMode = pattern.DrillPatternExecutionMode;
            CopyPattern(pattern);
            IsDirty = false;
        }

        /// <summary>
        /// Builds an empty pattern of the same concrete type, then copies the mode and the subclass
        /// fields. The flag is cleared afterwards because both steps go through setters that mark
        /// the pattern dirty.
        /// </summary>
        public DrillPattern Clone()
        {
            DrillPattern eapPattern = null;

            switch (DrillingType)
            {
                case DrillPatternType.JumpAndDrill:
                    eapPattern = new JumpAndDrillPattern();
                    break;

                case DrillPatternType.PointAndShoot:
                    eapPattern = new PointAndShootDrillPattern();
                    break;

                case DrillPatternType.Circle:
                    eapPattern = new CircleDrillPattern();
                    break;

                case DrillPatternType.Spiral:
                    eapPattern = new SpiralDrillPattern();
                    break;
            }

            eapPattern.DrillPatternExecutionMode = DrillPatternExecutionMode;

            eapPattern.CopyPattern(this);

            eapPattern.IsDirty = false;
            return eapPattern;
        }

        public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Before 34.00 this spot holds a boolean and a serialized LaserProperties block. Both
            // are read only to move past them, and the execution mode keeps its current value.
            if (deserializeVersion < 34.00f)
            {
                //Repeat was removed.
                var repeat = reader.ReadBoolean();
                var laserProperties = new LaserProperties();
                laserProperties.Deserialize(reader, deserializeVersion);
            }
            else if (deserializeVersion >= 34.00f)
            {
                // From 34.00 the mode is stored as an Int32. The cast accepts any integer, whether
                // or not it is a defined member.
                DrillPatternExecutionMode = (DrillPatternExecuteMode)reader.ReadInt32();
            }

            // Clears the flag raised by the mode setter before subclass overrides read their own
            // fields.
            IsDirty = false;
        }

        public virtual void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Writes the newer layout unconditionally: the mode as an Int32, with no legacy block.
            writer.Write((int)DrillPatternExecutionMode);
        }

        /// <summary>
        /// The base reads and writes no XML, not even the mode; subclasses handle their own
        /// elements.
        /// </summary>
        public virtual void XmlDeserialize(XmlNode node)
        {
        }

        public virtual void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
        }

        protected static void AddXmlNode(XmlDocument xmlDoc, XmlElement parentElement, string elementName, string innerText)
        {
            var element = xmlDoc.CreateElement(elementName);
            element.InnerText = innerText;
            parentElement.AppendChild(element);
        }
    }
}
