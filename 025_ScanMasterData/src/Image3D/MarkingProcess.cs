/*
 * Base for the three kinds of 3D marking process. They share a name and a virtual binary
 * Serialize/Deserialize pair that subclasses extend by calling the base first. Clone picks the
 * concrete type from MarkingProcessType and fills it through CopyFrom, which round-trips the
 * source through a memory stream at ScanProject.LatestVersion.
 */
using System.IO;

using Ixtador.Framework.Serialize;

using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Project;
using ThreeDCore;

namespace ScanMaster.Data.Image3D
{
    public abstract class MarkingProcess
    {
        public string Name { get; set; }

        public abstract Process3DType MarkingProcessType { get; }

        public virtual void Serialize(BinaryWriter writer, float serializingVersion)
        {
            SerializeHelper.SerializeStringAsBytes(writer, Name);
        }

        public virtual void Deserialize(BinaryReader reader, float serializingVersion)
        {
            Name = SerializeHelper.DeserializeStringAsBytes(reader);
        }

        /// <summary>
        /// Creates an empty instance of the same concrete type. The copy then carries every field
        /// the subclass serializes, and nothing else.
        /// </summary>
        public MarkingProcess Clone()
        {
            MarkingProcess clone = null;

            switch (MarkingProcessType)
            {
                case Process3DType.Engraving:
                    clone = new EngravingProcess();
                    break;
                case Process3DType.ToolPath:
                    clone = new ToolPathProcess();
                    break;
                case Process3DType.SurfaceMarking:
                    clone = new SurfaceMarkingProcess();
                    break;
            }

            clone.CopyFrom(this);
            return clone;
        }

        public void CopyFrom(MarkingProcess source)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                // Using the latest version on both sides means every version-gated field is
                // written and read back, so none falls back to a default.
                source.Serialize(writer, ScanProject.LatestVersion);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);

                using (BinaryReader reader = new BinaryReader(stream))
                {
                    this.Deserialize(reader, ScanProject.LatestVersion);
                }
                writer.Close();
            }
        }
    }
}
