/*
 * Tool-path marking process that adds a 3D model id and laser properties to the base name. Laser
 * properties are always written but are read only from version 20.17; older data gets a default
 * LaserProperties instance.
 */
using System;
using System.IO;
using ScanMaster.Data.Laser;
using ThreeDCore;

namespace ScanMaster.Data.Image3D
{
    public class ToolPathProcess : MarkingProcess
    {        
        public Guid IdModel3D { get; set; }
        public LaserProperties LaserProperties { get; set; }

        public override void Serialize(BinaryWriter writer, float serializingVersion)
        {
            base.Serialize(writer, serializingVersion);
            writer.Write(this.IdModel3D.ToByteArray(), 0, 16);
            // The constructor does not create LaserProperties, so it must be set before Serialize
            // runs.
            this.LaserProperties.Serialize(writer, serializingVersion);
        }

        public override void Deserialize(BinaryReader reader, float serializingVersion)
        {
            base.Deserialize(reader, serializingVersion);
            this.IdModel3D = new System.Guid(reader.ReadBytes(16));
            this.LaserProperties = new LaserProperties();
            if (serializingVersion >= 20.17f)
            {
                this.LaserProperties.Deserialize(reader, serializingVersion);
            }
        }
        public override Process3DType MarkingProcessType => Process3DType.ToolPath;
    }
}
