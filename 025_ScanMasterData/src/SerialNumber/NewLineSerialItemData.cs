using Ixtador.Framework.Serialize;
using System.IO;

namespace ScanMaster.Data.SerialNumber
{
    /// <summary>
    /// This class is to create new line item.
    /// </summary>
    public class NewLineSerialItemData : SerialItemData
    {
        /// <summary>
        /// Description of the item.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets Item description.
        /// </summary>
        public override string ItemText
        {
            get
            {
                return "Start a newline";
            }
        }

        /// <summary>
        /// Gets serial item type.
        /// </summary>
        public override SerialItemDataStyle SerialItemType
        {
            get
            {
                return SerialItemDataStyle.NewLine;
            }
        }

        /// <summary>
        /// Clone the object and return it.
        /// </summary>
        /// <returns>Serial Item Data.</returns>
        public override SerialItemData Clone()
        {
            var clone = new NewLineSerialItemData()
            {
                Description = Description
            };
            return clone;
        }

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="serializeVersion">The serialize version.</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // NewLine items always store Description with the byte helper, with no version check.
            // This differs from the other item types.
            SerializeHelper.SerializeStringAsBytes(writer, Description);
        }

        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="deserializeVersion">The deserialize version.</param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Description = SerializeHelper.DeserializeStringAsBytes(reader);
        }
    }
}
