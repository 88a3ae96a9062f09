/*
 * Keeps the name and dirty state shared by every drill pass recipe and leaves the rest of the
 * recipe data to subclasses, which supply it through CopyPassRecipe and PassRecipeXmlSerialize.
 * Copy and Clone both call the subclass hook and then clear IsDirty, so a copy starts clean. Clone
 * picks the concrete class from PassRecipeType. In binary form only the name is handled here, and
 * JumpAndDrillPassRecipe reads and writes it before its own fields. XmlSerialize writes the
 * version attribute and the name before handing off to the hook. The static laser-property helpers
 * give subclasses one shared element layout for a LaserProperties block.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Laser;
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
	public abstract class DrillPassRecipe : IBinarySerializable
	{
		private string passName;

		private const float VersionOnePointZero = 1.0f;

		/// <summary>
		/// XmlSerialize writes this as the Version attribute with two decimals, so 1.0f appears as
		/// "1.00".
		/// </summary>
		private float version = VersionOnePointZero;

		/// <summary>
		/// Gets the type of the pass recipe.
		/// </summary>
		/// <value>The type of the pass recipe.</value>
		public abstract DrillPassRecipeType PassRecipeType { get; }

        public string PassName
        {
            get
            {
                return passName;
            }
            set
            {
                // Only a real change marks the recipe dirty. Strings compare by value here, so
                // assigning the same name, or null over null, leaves IsDirty as it was.
                if (passName != value)
                {
                    passName = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Property setters set this to true. Copy, Clone, XmlSerialize and SetDirtyFlag(false)
        /// clear it.
        /// </summary>
        public bool IsDirty { get; protected set; }

        protected DrillPassRecipe()
        {
        }

        /// <summary>
        /// Copies the pass recipe.
        /// </summary>
        /// <param name="passRecipe">The pass recipe.</param>
        protected abstract void CopyPassRecipe(DrillPassRecipe passRecipe);

        /// <summary>
        /// The JumpAndDrill override of CopyPassRecipe casts its argument, so the source must be
        /// the same concrete type. IsDirty is cleared last because the setters used during the copy
        /// would otherwise leave it true.
        /// </summary>
        public void Copy(DrillPassRecipe passRecipe)
        {
            PassName = passRecipe.PassName;
            CopyPassRecipe(passRecipe);
            IsDirty = false;
        }

        /// <summary>
        /// Creates an empty instance of the same concrete type and fills it with CopyPassRecipe and
        /// then the name; the subclass data is copied before the name, the reverse of Copy. The
        /// result is clean whatever this instance's flag is.
        /// </summary>
        public DrillPassRecipe Clone()
        {
            DrillPassRecipe passRecipe = null;
            switch (PassRecipeType)
            {
                case DrillPassRecipeType.JumpAndDrill:
                    passRecipe = new JumpAndDrillPassRecipe();
                    break;
                case DrillPassRecipeType.PointAndShoot:
                    passRecipe = new PointAndShootPassRecipe();
                    break;
                case DrillPassRecipeType.Circle:
                    passRecipe = new CirclePassRecipe();
                    break;
                case DrillPassRecipeType.Spiral:
                    passRecipe = new SpiralPassRecipe();
                    break;
            }

            passRecipe.CopyPassRecipe(this);
            passRecipe.PassName = PassName;
            passRecipe.IsDirty = false;
            return passRecipe;
        }

        /// <summary>
        /// Fills an existing LaserProperties from the child elements of node, matched by element
        /// name. Unknown elements are skipped, and a property with no element keeps its current
        /// value. Numbers are parsed with the invariant culture, so "0.5" reads the same on any
        /// machine locale. Text that is not a number makes float.Parse or int.Parse throw.
        /// </summary>
        protected static void DeserializeLaserProperties(XmlNode node, LaserProperties laserProperties, float deserializeVersion)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Power":
                        laserProperties.Power = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "MarkingSpeed":
                        laserProperties.MarkingSpeed = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "JumpSpeed":
                        laserProperties.JumpSpeed = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "JumpDelay":
                        laserProperties.JumpDelay = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "LaserOnDelay":
                        laserProperties.LaserOnDelay = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "LaserOffDelay":
                        laserProperties.LaserOffDelay = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "MarkDelay":
                        laserProperties.MarkDelay = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "PolyDelay":
                        laserProperties.PolyDelay = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    // Before format 1.20 the delay is parsed as an integer, so "12" becomes 12 but
                    // "12.5" throws. From 1.20 on it is parsed as a float and "12.5" is accepted.
                    case "PipelineDelay":
                        if (deserializeVersion < 1.20f)
                        {
                            laserProperties.PipelineDelay = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            laserProperties.PipelineDelay = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        break;

                    case "WobbleOverlapPercentage":
                        laserProperties.WobbleOverlapPercentage = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "WobbleThickness":
                        laserProperties.WobbleThickness = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "ModulationFrequency":
                        laserProperties.ModulationFrequency = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "DutyCycleOne":
                        laserProperties.DutyCycleOne = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "DutyCycleTwo":
                        laserProperties.DutyCycleTwo = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "PulseWaveform":
                        laserProperties.PulseWaveform = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "RepeatCount":
                        laserProperties.RepeatCount = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    // Enum.TryParse accepts either the member name or its numeric value, and the
                    // numeric value is what SerializeLaserProperties writes. Text that fails to
                    // parse leaves the mode unchanged instead of throwing.
                    case "VelocityCompensationMode":
                        VelocityCompensationMode vcm;
                        if (Enum.TryParse(childNode.InnerText, out vcm))
                        {
                            laserProperties.VelocityCompensationMode = vcm;
                        }
                        break;

                    case "VelocityCompensationLimit":
                        laserProperties.VelocityCompensationLimit = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "VelocityCompensationAggressiveness":
                        laserProperties.VelocityCompensationAggressiveness = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "MaxRadialError":
                        laserProperties.MaxRadialError = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "BreakAngle":
                        laserProperties.BreakAngle = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }

        }

        /// <summary>
        /// Writes one child element per laser property under parentElement, using the names
        /// DeserializeLaserProperties matches. XmlConvert produces culture-independent text, so the
        /// output reads back through the invariant-culture parses above; element order does not
        /// matter on read.
        /// </summary>
        protected static void SerializeLaserProperties(XmlDocument xmlDoc, XmlElement parentElement, LaserProperties laserProperties)
        {
            AddXmlNode(xmlDoc, parentElement, "Power", XmlConvert.ToString(laserProperties.Power));
            AddXmlNode(xmlDoc, parentElement, "MarkingSpeed", XmlConvert.ToString(laserProperties.MarkingSpeed));
            AddXmlNode(xmlDoc, parentElement, "JumpSpeed", XmlConvert.ToString(laserProperties.JumpSpeed));
            AddXmlNode(xmlDoc, parentElement, "JumpDelay", XmlConvert.ToString(laserProperties.JumpDelay));
            AddXmlNode(xmlDoc, parentElement, "LaserOnDelay", XmlConvert.ToString(laserProperties.LaserOnDelay));
            AddXmlNode(xmlDoc, parentElement, "LaserOffDelay", XmlConvert.ToString(laserProperties.LaserOffDelay));
            AddXmlNode(xmlDoc, parentElement, "MarkDelay", XmlConvert.ToString(laserProperties.MarkDelay));
            AddXmlNode(xmlDoc, parentElement, "PolyDelay", XmlConvert.ToString(laserProperties.PolyDelay));
            AddXmlNode(xmlDoc, parentElement, "PipelineDelay", XmlConvert.ToString(laserProperties.PipelineDelay));
            AddXmlNode(xmlDoc, parentElement, "WobbleOverlapPercentage", XmlConvert.ToString(laserProperties.WobbleOverlapPercentage));
            AddXmlNode(xmlDoc, parentElement, "WobbleThickness", XmlConvert.ToString(laserProperties.WobbleThickness));
            AddXmlNode(xmlDoc, parentElement, "ModulationFrequency", XmlConvert.ToString(laserProperties.ModulationFrequency));
            AddXmlNode(xmlDoc, parentElement, "DutyCycleOne", XmlConvert.ToString(laserProperties.DutyCycleOne));
            AddXmlNode(xmlDoc, parentElement, "DutyCycleTwo", XmlConvert.ToString(laserProperties.DutyCycleTwo));
            AddXmlNode(xmlDoc, parentElement, "PulseWaveform", XmlConvert.ToString(laserProperties.PulseWaveform));
            AddXmlNode(xmlDoc, parentElement, "RepeatCount", XmlConvert.ToString(laserProperties.RepeatCount));
            // The mode is written as its integer value, and the reader's Enum.TryParse turns that
            // number back into the member.
            AddXmlNode(xmlDoc, parentElement, "VelocityCompensationMode", XmlConvert.ToString((int)laserProperties.VelocityCompensationMode));
            AddXmlNode(xmlDoc, parentElement, "VelocityCompensationLimit", XmlConvert.ToString(laserProperties.VelocityCompensationLimit));
            AddXmlNode(xmlDoc, parentElement, "VelocityCompensationAggressiveness", XmlConvert.ToString(laserProperties.VelocityCompensationAggressiveness));
            AddXmlNode(xmlDoc, parentElement, "MaxRadialError", XmlConvert.ToString(laserProperties.MaxRadialError));
            AddXmlNode(xmlDoc, parentElement, "BreakAngle", XmlConvert.ToString(laserProperties.BreakAngle));
        }

        /// <summary>
        /// Lets outside code set or clear the flag, whose setter is otherwise protected.
        /// </summary>
        public void SetDirtyFlag(bool dirty)
        {
            IsDirty = dirty;
        }

        /// <summary>
        /// Reads only the pass name. An override that calls this first matches the order Serialize
        /// writes, so the name leads each recipe in the stream.
        /// </summary>
        public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            PassName = SerializeHelper.DeserializeStringAsBytes(reader);
        }

        public virtual void Serialize(BinaryWriter writer, float serializeVersion)
        {
            SerializeHelper.SerializeStringAsBytes(writer, PassName);
        }

        /// <summary>
        /// Reads nothing here. Overrides parse their own elements, Name included, so the name is
        /// restored only where an override handles it.
        /// </summary>
        public virtual void XmlDeserialize(XmlNode node, float deserializeVersion)
        {
        }

        /// <summary>
        /// Clears IsDirty before writing. It then writes a Version attribute, a Name element and
        /// whatever PassRecipeXmlSerialize adds, all on the element the caller created. The method
        /// is not virtual, so subclasses extend the output only through the hook.
        /// </summary>
        public void XmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            IsDirty = false;
            parentElement.SetAttribute("Version", version.ToString("f2", CultureInfo.InvariantCulture));
            AddXmlNode(xmlDoc, parentElement, "Name", PassName);
            PassRecipeXmlSerialize(xmlDoc, parentElement);
        }

        /// <summary>
        /// Hook for subclass elements, called after Name; the base adds nothing.
        /// </summary>
        protected virtual void PassRecipeXmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
        }

        /// <summary>
        /// Setting InnerText escapes markup characters, so a name containing "&lt;" or "&amp;" is
        /// stored as text, not as child elements.
        /// </summary>
        protected static void AddXmlNode(XmlDocument xmlDoc, XmlElement parentElement, string elementName, string innerText)
        {
            var element = xmlDoc.CreateElement(elementName);
            element.InnerText = innerText;
            parentElement.AppendChild(element);
        }
    }
}
