/*
 * Surface-marking data for the projection method. On top of the shared fields in
 * SurfaceMarkingModelData it keeps a view direction and an x screen direction as three doubles
 * each. Serialize writes the Method tag, the common block and the six doubles. Deserialize starts
 * at the common block, because its caller has already read the tag to pick this type.
 */
using System;
using System.IO;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.SurfaceMarking
{
    [Serializable]
    public class ProjectionModelData : SurfaceMarkingModelData
    {
        public double ViewDirectionX { get; set; }
        public double ViewDirectionY { get; set; }
        public double ViewDirectionZ { get; set; }

        public double XScreenDirectionX { get; set; }
        public double XScreenDirectionY { get; set; }
        public double XScreenDirectionZ { get; set; }

        public override SurfaceMarkingMethod Method => SurfaceMarkingMethod.Projection;

        public ProjectionModelData()
        {
            // Init must run first, since it creates the transformation matrix and shape collection
            // that the common serialize and copy code use. The defaults are view direction (0, 0,
            // 1) and x screen direction (1, 0, 0).
            this.Init();
            
            this.ViewDirectionZ = 1.0;
            this.XScreenDirectionX = 1.0;
        }

        public override void Serialize(BinaryWriter writer, float serializingVersion)
        {
            writer.Write((int)this.Method);
            this.CommonSerialize(writer, serializingVersion);

            writer.Write(this.ViewDirectionX);
            writer.Write(this.ViewDirectionY);
            writer.Write(this.ViewDirectionZ);
            writer.Write(this.XScreenDirectionX);
            writer.Write(this.XScreenDirectionY);
            writer.Write(this.XScreenDirectionZ);
        }

        public override void Deserialize(BinaryReader reader, float serializingVersion)
        {
            this.CommonDeserialize(reader, serializingVersion);

            this.ViewDirectionX = reader.ReadDouble();
            this.ViewDirectionY = reader.ReadDouble();
            this.ViewDirectionZ = reader.ReadDouble();
            this.XScreenDirectionX = reader.ReadDouble();
            this.XScreenDirectionY = reader.ReadDouble();
            this.XScreenDirectionZ = reader.ReadDouble();
        }
        
        /// <summary>
        /// Copies only the six direction values. SurfaceMarkingModelData.Copy calls it after
        /// copying the common fields when both objects use projection.
        /// </summary>
        public void CopyProjection(ProjectionModelData source)
        {
            this.ViewDirectionX = source.ViewDirectionX;
            this.ViewDirectionY = source.ViewDirectionY;
            this.ViewDirectionZ = source.ViewDirectionZ;
            this.XScreenDirectionX = source.XScreenDirectionX;
            this.XScreenDirectionY = source.XScreenDirectionY;
            this.XScreenDirectionZ = source.XScreenDirectionZ;
        }
    }
}
