using System;
using System.IO;
using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Image3D.SurfaceMarking
{
    /// <summary>
    /// 2D-designed shape information on 3D object
    /// </summary>
    public class SurfaceMarkingShapeData
    {
        /// <summary>
        /// Shape ID of 2D designed shape (Not Index) that is associated with this shape on the 3D object
        /// </summary>
        public int AssociatedShapeId { get; set; }

        /// <summary>
        /// Indicates if the properties in LaserProperties are same as the associated 2D-designed shape
        /// </summary>
        public bool UseAssociatedShapeLaserProperties { get; set; }
        
        /// <summary>
        /// Replaced by Copy's target only through LaserProperties.Copy, so the object made in the
        /// constructor persists.
        /// </summary>
        public LaserProperties LaserProperties { get; set; }
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public SurfaceMarkingShapeData()
        {
            // By default the shape uses its associated 2D shape's laser properties.
            this.UseAssociatedShapeLaserProperties = true;
            this.LaserProperties = new LaserProperties();
        }
        
        public void Serialize(BinaryWriter writer, float serializingVersion)
        {
            writer.Write(AssociatedShapeId);
            writer.Write(UseAssociatedShapeLaserProperties);
            this.LaserProperties.Serialize(writer, serializingVersion);
        }
        
        /// <summary>
        /// Unlike CommonDeserialize, this reads laser properties with no version check, because
        /// shape data exists only from 20.15.
        /// </summary>
        public void Deserialize(BinaryReader reader, float serializingVersion)
        {
            this.AssociatedShapeId = reader.ReadInt32();
            this.UseAssociatedShapeLaserProperties = reader.ReadBoolean();
            this.LaserProperties.Deserialize(reader, serializingVersion);
        }

        /// <summary>
        /// Copy all values from the source
        /// </summary>
        public void Copy(SurfaceMarkingShapeData source)
        {
            this.AssociatedShapeId = source.AssociatedShapeId;
            this.UseAssociatedShapeLaserProperties = source.UseAssociatedShapeLaserProperties;
            // Copies into the existing LaserProperties, which therefore must not be null.
            this.LaserProperties.Copy(source.LaserProperties);
        }

        /// <summary>
        /// Copy all values from this
        /// </summary>
        public SurfaceMarkingShapeData Clone()
        {
            SurfaceMarkingShapeData clone = new SurfaceMarkingShapeData();
            clone.Copy(this);
            return clone;
        }
    }
}
