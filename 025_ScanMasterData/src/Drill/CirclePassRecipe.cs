/*
 * Holds a circular drill pass: a flag that chooses whether the shape's laser settings apply, plus
 * the pass's own LaserProperties, which may be null. Binary and XML loading and saving extend the
 * base recipe's handling. Copying gives each recipe its own LaserProperties clone.
 */
using ScanMaster.Data.Laser;
using System.IO;
using System.Xml;

namespace ScanMaster.Data.Drill
{
    public class CirclePassRecipe : DrillPassRecipe
    {
        private bool useShapeLaserProperties;

        public override DrillPassRecipeType PassRecipeType { get { return DrillPassRecipeType.Circle; } }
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

        /// <summary>
        /// Plain auto-property: unlike UseShapeLaserProperties, replacing it does not set IsDirty.
        /// </summary>
        public LaserProperties LaserProperties { get; set; }

        public CirclePassRecipe()
        {
            LaserProperties = new LaserProperties();
            UseShapeLaserProperties = true;
            IsDirty = true;
        }

        /// <summary>
        /// Needs a CirclePassRecipe source whose LaserProperties is not null, since Clone is called
        /// on it; cloning means the two recipes never share one LaserProperties object.
        /// </summary>
        protected override void CopyPassRecipe(DrillPassRecipe passRecipe)
        {
            CirclePassRecipe source = (CirclePassRecipe)passRecipe;
            UseShapeLaserProperties = source.UseShapeLaserProperties;
            LaserProperties = source.LaserProperties.Clone();
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader,deserializeVersion);
            UseShapeLaserProperties = reader.ReadBoolean();
            // A boolean presence flag comes before the laser settings. True means a
            // LaserProperties block follows; false means none was stored, and the property becomes
            // null. Serialize writes the same flag.
            if (reader.ReadBoolean())
            {
                LaserProperties = new LaserProperties();
                LaserProperties.Deserialize(reader, deserializeVersion);
            }
            else
            {
                LaserProperties = null;
            }
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer,serializeVersion);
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
        }

        /// <summary>
        /// Elements are matched by name. A missing LaserProperties element leaves the current
        /// object in place, which on a new recipe is the constructor's default. A present one
        /// always replaces it with a new object filled by DeserializeLaserProperties.
        /// </summary>
        public override void XmlDeserialize(XmlNode node, float deserializeVersion)
        {
            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "Name":
                            PassName = childNode.InnerXml;
                            break;
                        case "UseShapeLaserProperties":
                            UseShapeLaserProperties = XmlConvert.ToBoolean(childNode.InnerXml);
                            break;
                        case "LaserProperties":
                            LaserProperties = new LaserProperties();
                            DeserializeLaserProperties(childNode, LaserProperties, deserializeVersion);
                            break;
                    }
                }
            }
            IsDirty = false;
        }

        /// <summary>
        /// The element names match the case labels in XmlDeserialize, and SerializeLaserProperties
        /// fills the LaserProperties element's content.
        /// </summary>
        protected override void PassRecipeXmlSerialize(XmlDocument xmlDoc, XmlElement parentElement)
        {
            AddXmlNode(xmlDoc, parentElement, "UseShapeLaserProperties", XmlConvert.ToString(UseShapeLaserProperties));
            var lpElem = xmlDoc.CreateElement("LaserProperties");
            parentElement.AppendChild(lpElem);
            SerializeLaserProperties(xmlDoc, lpElem, LaserProperties);
        }
    }
}
