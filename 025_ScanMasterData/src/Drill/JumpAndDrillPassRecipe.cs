/*
 * Holds a jump-and-drill pass: two pulse widths plus an ordered list of DrillPulseRecipe entries.
 * The list is owned here and changes only through the add, remove and clear methods, which mark
 * the recipe dirty. Edits made to a pulse entry itself do not touch this recipe's flag. Copying
 * deep-clones each pulse. Both the binary and XML forms put the base name first, then the widths,
 * then the pulse list.
 */
using Ixtador.Framework.Serialize;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace ScanMaster.Data.Drill
{
    public class JumpAndDrillPassRecipe : DrillPassRecipe
    {
		private float pulseWidth2;		
		private float pulseWidth1;
        /// <summary>
        /// Created in the constructor and never reassigned. CopyPassRecipe and the binary reader
        /// clear it and refill it in place.
        /// </summary>
        private List<DrillPulseRecipe> pulseRecipeList;

        /// <summary>
        /// Gets the type of the pass recipe.
        /// </summary>
        /// <value>The type of the pass recipe.</value>
        public override DrillPassRecipeType PassRecipeType => DrillPassRecipeType.JumpAndDrill;

        public float PulseWidth1
        {
            get { return pulseWidth1; }
            
            set
            {
                if (pulseWidth1 != value)
                {
                    pulseWidth1 = value;
                    IsDirty = true;
                }
            }
        }

        public float PulseWidth2
        {
            get { return pulseWidth2; }
            
            set
            {
                if (pulseWidth2 != value)
                {
                    pulseWidth2 = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Exposes the list without its mutators, so callers change it through the methods below
        /// and the dirty flag stays in step.
        /// </summary>
        public IReadOnlyList<DrillPulseRecipe> PulseRecipeList
        {
            get { return pulseRecipeList; }
        }

        /// <summary>
        /// Treats every element child of PulseRecipes as a pulse recipe, whatever its name, and
        /// skips text and comment nodes. Entries are appended to the current list without clearing
        /// it.
        /// </summary>
        private void DeserializePulseRecipes(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    var pulseRecipe = new DrillPulseRecipe();
                    pulseRecipe.XmlDeserialize(childNode);
                    pulseRecipeList.Add(pulseRecipe);
                }
            }
        }

        /// <summary>
        /// Writes a PulseRecipes wrapper with one PulseRecipe element per entry. Each entry carries
        /// its own Version attribute from DrillPulseRecipe.XmlSerialize, and an empty list still
        /// produces the empty wrapper.
        /// </summary>
        private void SerializePulseRecipes(XmlDocument xmlDoc, XmlElement parentElement)
        {
            XmlElement pulseRecipesElement = xmlDoc.CreateElement("PulseRecipes");
            parentElement.AppendChild(pulseRecipesElement);

            foreach (var pulseRecipe in PulseRecipeList)
            {
                XmlElement pulseRecipeElement = xmlDoc.CreateElement("PulseRecipe");
                pulseRecipesElement.AppendChild(pulseRecipeElement);
                pulseRecipe.XmlSerialize(xmlDoc, pulseRecipeElement);
            }
        }

        /// <summary>
        /// The width setters run here, so a new recipe starts with IsDirty true, since 2.5 differs
        /// from the field default of 0. Copy, Clone and the deserializers clear it.
        /// </summary>
        public JumpAndDrillPassRecipe()
        {
            PulseWidth1 = 2.5f;
            PulseWidth2 = 2.5f;
            pulseRecipeList = new List<DrillPulseRecipe>();
        }

        /// <summary>
        /// The cast means the source must be a JumpAndDrillPassRecipe or an InvalidCastException is
        /// thrown. Each pulse is cloned rather than shared, so later edits to one recipe's pulses
        /// do not show in the other.
        /// </summary>
        protected override void CopyPassRecipe(DrillPassRecipe passRecipe)
        {
            var jumpAndDrillPassRecipe = (JumpAndDrillPassRecipe)passRecipe;
            PulseWidth1 = jumpAndDrillPassRecipe.PulseWidth1;
            PulseWidth2 = jumpAndDrillPassRecipe.PulseWidth2;
            pulseRecipeList.Clear();
            foreach (var clonedpulseRecipe in jumpAndDrillPassRecipe.PulseRecipeList)
            {
                pulseRecipeList.Add(clonedpulseRecipe.Clone());
            }
            IsDirty = false;
        }

        /// <summary>
        /// Removes the pulse recipe.
        /// Used in JumpAndDrill mode.
        /// </summary>
        /// <param name="pulseRecipe">The pulse recipe.</param>
        public void RemovePulseRecipe(DrillPulseRecipe pulseRecipe)
        {
            // Matching is by reference, because DrillPulseRecipe does not override equality. An
            // equal-valued but distinct pulse is not removed, and the flag stays as it was.
            var pulse = pulseRecipeList.FirstOrDefault(e => e == pulseRecipe);
            if (pulse != null)
            {
                pulseRecipeList.Remove(pulseRecipe);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Adds the pulse recipe.
        /// Used in JumpAndDrill mode.
        /// </summary>
        /// <param name="pulseRecipe">The pulse recipe.</param>
        public void AddPulseRecipe(DrillPulseRecipe pulseRecipe)
        {
            // A null pulse is ignored and leaves IsDirty unchanged. The same instance can be added
            // more than once.
            if (pulseRecipe != null)
            {
                pulseRecipeList.Add(pulseRecipe);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Marks the recipe dirty even when the list was already empty.
        /// </summary>
        public void ClearPassRecipeList()
        {
            pulseRecipeList.Clear();
            IsDirty = true;
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            PulseWidth1 = reader.ReadSingle();
            PulseWidth2 = reader.ReadSingle();

            // Files before 34.01 have no pulse list after the widths. The list is then left as it
            // was, which is empty for a freshly constructed recipe.
            if (deserializeVersion >= 34.01f)
            {
                pulseRecipeList.Clear();
                // The layout is a bool for list present, an Int32 count, then for each entry a
                // bool followed by the pulse's fields when true. A false entry flag adds nothing,
                // so a list written with a null at index 1 of 3 reads back as 2 pulses.
                var pulseListNotNull = reader.ReadBoolean();
                if (pulseListNotNull)
                {
                    var pulseCount = reader.ReadInt32();
                    for (int i = 0; i < pulseCount; ++i)
                    {
                        var pulseNotNull = reader.ReadBoolean();
                        if (pulseNotNull)
                        {
                            var pulseRecipe = new DrillPulseRecipe();
                            pulseRecipe.Deserialize(reader, deserializeVersion);
                            pulseRecipeList.Add(pulseRecipe);
                        }
                    }
                }
            }

            // The setters above marked the recipe dirty, so this resets it; a freshly read recipe
            // counts as clean.
            IsDirty = false;
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            writer.Write(PulseWidth1);
            writer.Write(PulseWidth2);
           
            // The list is never set to null in this class, so true is written here, followed by
            // the count.
            if (pulseRecipeList == null)
            {
                writer.Write(false);    //pulseList is null
            }
            else
            {
                writer.Write(true);     //pulseList is not null
                writer.Write(pulseRecipeList.Count);
                foreach (var pulseRecipe in pulseRecipeList)
                {
                    if (pulseRecipe == null)
                    {
                        writer.Write(false);    //pulse is null
                    }
                    else
                    {
                        writer.Write(true);    //pulse is not null
                        pulseRecipe.Serialize(writer, serializeVersion);
                    }
                }
            }
        }

        /// <summary>
        /// Reads Name, both widths and the pulse list by element name, and ignores unknown elements
        /// and the version argument. Fields missing from the XML keep their current values, and
        /// pulses are appended to whatever the list already holds.
        /// </summary>
        public override void XmlDeserialize(XmlNode node, float deserializeVersion)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "Name":
                            PassName = childNode.InnerXml;
                            break;

                            case "PulseWidth1":
                            PulseWidth1 = XmlConvert.ToSingle(childNode.InnerXml);
                            break;

						case "PulseWidth2":
                            PulseWidth2 = XmlConvert.ToSingle(childNode.InnerXml);
                            break;

                        case "PulseRecipes":
                            DeserializePulseRecipes(childNode);
                            break;
                    }
                }
            }
            IsDirty = false;
        }

        /// <summary>
        /// Adds the widths and the pulse list after the base Version attribute and Name element.
        /// XmlConvert writes the floats culture-independently, which matches XmlConvert.ToSingle on
        /// read.
        /// </summary>
        protected override void PassRecipeXmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {			
			AddXmlNode(xmlDoc, parentElement, "PulseWidth1", XmlConvert.ToString(PulseWidth1));
            AddXmlNode(xmlDoc, parentElement, "PulseWidth2", XmlConvert.ToString(PulseWidth2));
            SerializePulseRecipes(xmlDoc, parentElement);
        }
    }
}
