/*
 * A fixed-text serial item that stores a Text and a Description. It reports FixedText, so the
 * owning variable writes and reads the right type tag for it.
 */
namespace ScanMaster.Data.SerialNumber
{
    using System;
    using System.IO;
    using Ixtador.Framework.Serialize;

    /// <summary>
    /// Representation of fixed text, this abstraction is used by Serialization.
    /// </summary>
    public class TextSerialItemData : SerialItemData
    {
        public string Text {get;set;}
        public string Description {get;set;}

        /// <summary>
        /// Gets Item Text
        /// </summary>
        public override string ItemText
        {
            get
            {
                // For example, a Text of "LOT" gives "Fixed Text : LOT".
                return "Fixed Text : " + Text;
            }
        }

        /// <summary>
        /// Gets Serial Item Type
        /// </summary>
        public override SerialItemDataStyle SerialItemType
        {
            get { return SerialItemDataStyle.FixedText; }
        }

        /// <summary>
        /// Clone Serialization Item
        /// </summary>
        /// <returns>SerializationItem</returns>
        public override SerialItemData Clone()
        {
            TextSerialItemData serializationItemData = new TextSerialItemData();
            serializationItemData.Text = this.Text;
            serializationItemData.Description = this.Description;
            return serializationItemData;
        }

        #region ISerializebale Implementation
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Text and then Description are always written, and Deserialize reads them in that
            // order.
            SerializeHelper.SerializeStringAsBytes(writer, this.Text);
            SerializeHelper.SerializeStringAsBytes(writer, this.Description);
        }
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.Text = SerializeHelper.DeserializeStringAsBytes(reader);
            // Description is only present in data from version 41.00 onward. Older data leaves it
            // at its default, null.
            if (deserializeVersion >= 41.00f)
            {
                this.Description = SerializeHelper.DeserializeStringAsBytes(reader);
            }
        }
        #endregion

    }
}
