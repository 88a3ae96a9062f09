/*
 * Pairs a ThreeDCore engraving section with the laser settings used for it, and copies, clones and
 * streams the two together. The binary layout is the section data first, then the laser settings;
 * the laser settings are present only in streams of version 20.01 or later.
 */
using ScanMaster.Data.Laser;
using System.IO;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.Engraving
{
    /// <summary>
    /// a wrapper class of "ThreeDCore.EngravingSectionData"
    /// </summary>
    public class EngravingSection
    {
        private ThreeDCore.EngravingSectionData engravingSectionData;

        public LaserProperties LaserProperties { get; set; }

        public EngravingSectionData EngravingSectionData 
        {
            get { return engravingSectionData; }
        }

        public EngravingSection(LaserProperties laserProperties)
        {
            LaserProperties = laserProperties;
            engravingSectionData = new ThreeDCore.EngravingSectionData();
        }

        /// <summary>
        /// The new instance gets a cloned LaserProperties so that the two sections never share one
        /// object; CopyFrom then copies the section data and the laser values into it.
        /// </summary>
        public EngravingSection Clone()
        {
            var ret = new EngravingSection(LaserProperties.Clone());
            ret.CopyFrom(this);
            return ret;
        }

        /// <summary>
        /// Copies into the objects this section already holds rather than replacing them, so both
        /// this and source need a non-null LaserProperties.
        /// </summary>
        public void CopyFrom(EngravingSection source)
        {
            this.engravingSectionData.CopyFrom(source.engravingSectionData);
            this.LaserProperties.Copy(source.LaserProperties);
        }

        public void Serialize(BinaryWriter writer, float serializingVersion)
        {
            engravingSectionData.Serialize(writer);
            LaserProperties.Serialize(writer, serializingVersion);
        }

        public void Deserialize(BinaryReader reader, float serializingVersion)
        {
            engravingSectionData.Deserialize(reader);
            this.LaserProperties = new LaserProperties();
            // Older streams carry no laser settings, so the section keeps a default
            // LaserProperties and nothing more is read.
            if (serializingVersion >= 20.01f)
            {
                this.LaserProperties.Deserialize(reader, serializingVersion);
            }
        }
    }

}
