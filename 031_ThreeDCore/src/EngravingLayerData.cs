/*
 * Stores one layer's section id, layer id and Z height, and writes or reads them as a fixed-size
 * binary record.
 */
namespace ThreeDCore
{
    using System.IO;

    /// <summary>
    /// 3D Core layer data
    /// </summary>
    public class EngravingLayerData
    {
        private int layerId;
        private double zValue;
        private int sectionId;

        public int SectionId
        {
            get { return sectionId; }
            set { sectionId = value; }
        }

        public int LayerId
        {
            get { return layerId; }
            set { layerId = value; }
        }

        public double ZValue
        {
            get { return zValue; }
            set { zValue = value; }
        }

        /// <summary>
        /// Writes the section id, then the layer id (Int32 each), then Z (double), 16 bytes in all;
        /// this order differs from the field declarations.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(sectionId);
            writer.Write(layerId);
            writer.Write(zValue);
        }

        /// <summary>
        /// Reads in exactly the order Serialize writes; if the stream ends early, the BinaryReader
        /// throws.
        /// </summary>
        public void Deserialize(BinaryReader reader)
        {
            sectionId = reader.ReadInt32();
            layerId = reader.ReadInt32();
            zValue = reader.ReadDouble();
        }
    }
}
