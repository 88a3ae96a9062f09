using System.IO;

namespace ScanMaster.Data.SerialNumber
{
    /// <summary>
    /// Serial Item Data.
    /// </summary>
    public abstract class SerialItemData
    {
        /// <summary>
        /// Gets Item Description.
        /// </summary>
        public virtual string ItemText { get; }

        /// <summary>
        /// Gets type of serial data.
        /// </summary>
        public virtual SerialItemDataStyle SerialItemType { get; }

        /// <summary>
        /// Clone the object and return it.
        /// </summary>
        /// <returns>Serial Item Data.</returns>
        public abstract SerialItemData Clone();

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="serializeVersion">The serialize version.</param>
        public abstract void Serialize(BinaryWriter writer, float serializeVersion);

        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="deserializeVersion">The deserialize version.</param>
        public abstract void Deserialize(BinaryReader reader, float deserializeVersion);
    }
}
