/*
 * A point-and-shoot drill pass recipe holds a laser-on time, a choice of whether to use the
 * shape's laser properties, its own laser properties and a list of pulse recipes. Setters mark the
 * recipe dirty only when a value changes, while copying and XML loading clear the flag at the end.
 * Binary serialization appends these fields after the base class data, and the pulse section is
 * read only for streams of version 38.03 or later. The XML form uses named child elements, so
 * element order does not matter when loading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Drill
{
    public class PointAndShootPassRecipe : DrillPassRecipe
    {
        private float laserOnTime;
        private bool useShapeLaserProperties;

        public override DrillPassRecipeType PassRecipeType { get { return DrillPassRecipeType.PointAndShoot; } }

        public float LaserOnTime
        {
            get { return laserOnTime; }
            set
            {
                if (laserOnTime != value)
                {
                    laserOnTime = value;
                    IsDirty = true;
                }
            }
        }

        public bool UseShapeLaserProperties
        {
            get { return useShapeLaserProperties; }
            set
            {
                if (useShapeLaserProperties != value)
                {
                    useShapeLaserProperties = value;
                    IsDirty = true;
                }
            }
        }

        public LaserProperties LaserProperties { get; set; }

        /// <summary>
        /// The setters already flag the recipe dirty wherever a default differs from the zero field
        /// value, and the final assignment makes a new recipe dirty in every case. pulseRecipeList
        /// is created here after the setters, since none of them touch it.
        /// </summary>
        public PointAndShootPassRecipe()
        {
            LaserProperties = new LaserProperties();
            LaserOnTime = 10.5f;
            UseShapeLaserProperties = true;

            pulseRecipeList = new List<DrillPulseRecipe>();
            IsDirty = true;
        }

        /// <summary>
        /// Requires a PointAndShootPassRecipe; the cast throws InvalidCastException otherwise. The
        /// laser properties and each pulse recipe are taken from their Clone results rather than as
        /// the source's references. The dirty flag set by the assignments is cleared at the end.
        /// </summary>
        protected override void CopyPassRecipe(DrillPassRecipe passRecipe)
        {
            PointAndShootPassRecipe newPassDrill = (PointAndShootPassRecipe)passRecipe;
            LaserOnTime = newPassDrill.LaserOnTime;
            UseShapeLaserProperties = newPassDrill.UseShapeLaserProperties;
            LaserProperties = newPassDrill.LaserProperties.Clone();

            pulseRecipeList.Clear();
            foreach (DrillPulseRecipe pulseRecipe in newPassDrill.PulseRecipeList)
            {
                pulseRecipeList.Add(pulseRecipe.Clone());
            }
            IsDirty = false;
        }

        #region Pulse Definition

        private List<DrillPulseRecipe> pulseRecipeList;

        /// <summary>
        /// Exposes the list read-only, so changes go through the methods below, which set the dirty
        /// flag.
        /// </summary>
        public IReadOnlyList<DrillPulseRecipe> PulseRecipeList { get { return pulseRecipeList; } }

        /// <summary>
        /// Looks for the exact instance by reference. If it is not in the list, nothing happens and
        /// the dirty flag stays unchanged.
        /// </summary>
        public void RemovePulseRecipe(DrillPulseRecipe pulseRecipe)
        {
            DrillPulseRecipe passFound = pulseRecipeList.FirstOrDefault(e => (object)e == (object)pulseRecipe);

            if (passFound != null)
            {
                pulseRecipeList.Remove(pulseRecipe);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Null is ignored rather than stored.
        /// </summary>
        public void AddPulseRecipe(DrillPulseRecipe pulseRecipe)
        {
            if (pulseRecipe == null)
                return;

            pulseRecipeList.Add(pulseRecipe);
            IsDirty = true;
        }

        public void ClearPassRecipeList()
        {
            pulseRecipeList.Clear();
            IsDirty = true;
        }

        /// <summary>
        /// Takes every element child as one pulse recipe, whatever its name, and adds it to the
        /// current list without clearing it first.
        /// </summary>
        private void DeserializePulseRecipes(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];

                if (childNode.NodeType != XmlNodeType.Element)
                    continue;

                DrillPulseRecipe pulseRecipe = new DrillPulseRecipe();

                pulseRecipe.XmlDeserialize(childNode);
                pulseRecipeList.Add(pulseRecipe);
            }
        }

        /// <summary>
        /// Writes one PulseRecipes element holding a PulseRecipe element per entry, the form
        /// DeserializePulseRecipes reads back.
        /// </summary>
        private void SerializePulseRecipes(XmlDocument xmlDoc, XmlElement parentElement)
        {
            XmlElement element = xmlDoc.CreateElement("PulseRecipes");
            parentElement.AppendChild(element);

            foreach (DrillPulseRecipe pulseRecipe in PulseRecipeList)
            {
                XmlElement childElement = xmlDoc.CreateElement("PulseRecipe");
                element.AppendChild(childElement);

                pulseRecipe.XmlSerialize(xmlDoc, childElement);
            }
        }

        #endregion Pulse Definition

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // By calling the base one first, make sure we do not overwrite/add to the new pulse recipe list from base.
            base.Deserialize(reader, deserializeVersion);

            LaserOnTime = reader.ReadSingle();
            UseShapeLaserProperties = reader.ReadBoolean();

            // A flag tells whether laser properties follow; when it is false, the property is set
            // to null.
            bool hasLaserProps = reader.ReadBoolean();

            if (hasLaserProps)
            {
                LaserProperties = new LaserProperties();
                LaserProperties.Deserialize(reader, deserializeVersion);
            }
            else
            {
                LaserProperties = null;
            }

            #region Assigning Pulse Recipe List

            // Streams older than 38.03 carry no pulse section, so the list keeps whatever it held
            // before this call.
            if (deserializeVersion >= 38.03f)
            {
                pulseRecipeList.Clear();

                bool hasPulseRecipe = reader.ReadBoolean();

                if (hasPulseRecipe == true)
                {
                    int count = reader.ReadInt32();

                    for (int i = 0; i < count; i++)
                    {
                        // Null entries were written as a single false flag and are skipped, so the
                        // list can come back shorter than the stored count.
                        bool isNotNull = reader.ReadBoolean();

                        if (isNotNull == false)
                            continue;

                        DrillPulseRecipe pulseRecipe = new DrillPulseRecipe();
                        pulseRecipe.Deserialize(reader, deserializeVersion);
                        pulseRecipeList.Add(pulseRecipe);
                    }
                }
            }

            #endregion Assigning Pulse Recipe List
        }

        /// <summary>
        /// Writes the base data, then LaserOnTime, UseShapeLaserProperties, a laser properties flag
        /// with its data, and the pulse section. The pulse section is written whatever
        /// serializeVersion is. For a list holding A, null and B, the section is true, 3, true plus
        /// A, false, true plus B, which reads back as A and B.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            writer.Write(LaserOnTime);
            writer.Write(UseShapeLaserProperties);

            if (LaserProperties != null)
            {
                writer.Write(true);
                LaserProperties.Serialize(writer, serializeVersion);
            }
            else
            {
                writer.Write(false);
            }

            if (pulseRecipeList == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            writer.Write(pulseRecipeList.Count);

            foreach (DrillPulseRecipe pulseRecipe in pulseRecipeList)
            {
                if (pulseRecipe == null)
                {
                    writer.Write(false);
                    continue;
                }

                writer.Write(true);

                pulseRecipe.Serialize(writer, serializeVersion);
            }
        }

        /// <summary>
        /// Handles known element names and ignores everything else; deserializeVersion is passed on
        /// only to the laser properties reader.
        /// </summary>
        public override void XmlDeserialize(XmlNode node, float deserializeVersion)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];

                if (childNode.NodeType != XmlNodeType.Element)
                    continue;

                switch (childNode.Name)
                {
                    case "Name":
                        PassName = childNode.InnerXml;
                        break;
                    case "LaserOnTime":
                        LaserOnTime = XmlConvert.ToSingle(childNode.InnerXml);
                        break;
                    case "UseShapeLaserProperties":
                        UseShapeLaserProperties = XmlConvert.ToBoolean(childNode.InnerXml);
                        break;
                    case "LaserProperties":
                        LaserProperties = new LaserProperties();
                        DeserializeLaserProperties(childNode, LaserProperties, deserializeVersion);
                        break;
                    case "PulseRecipes":
                        DeserializePulseRecipes(childNode);
                        break;
                }
            }

            IsDirty = false; // Since we are deserializing, no point setting ourselves as dirty.
        }

        /// <summary>
        /// Writes the elements XmlDeserialize recognizes, using XmlConvert so numbers and booleans
        /// are culture-independent.
        /// </summary>
        protected override void PassRecipeXmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            AddXmlNode(xmlDoc, parentElement, "LaserOnTime", XmlConvert.ToString(LaserOnTime));
            AddXmlNode(xmlDoc, parentElement, "UseShapeLaserProperties", XmlConvert.ToString(UseShapeLaserProperties));

            XmlElement dmNode = xmlDoc.CreateElement("LaserProperties");
            parentElement.AppendChild(dmNode);

            SerializeLaserProperties(xmlDoc, dmNode, LaserProperties);

            SerializePulseRecipes(xmlDoc, parentElement);
        }
    }
}
