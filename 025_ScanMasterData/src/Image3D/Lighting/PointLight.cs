/*
 * Point light: a single 3D point stored as three doubles after the LightBase name and color block,
 * in X, Y, Z order for both writing and reading. Clone creates a new PointLight and copies the
 * shared values and the point into it.
 */
using System.IO;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.Lighting
{
    public sealed class PointLight : LightBase
    {
        public double PointX { get; set; }
        public double PointY { get; set; }
        public double PointZ { get; set; }
        
        public override LightType LightType => LightType.Point;

        #region Initialization

        public PointLight()
        {
        }

        #endregion

        #region Methods

        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize(writer);
            writer.Write(PointX);
            writer.Write(PointY);
            writer.Write(PointZ);
        }

        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize(reader);
            this.PointX = reader.ReadDouble();
            this.PointY = reader.ReadDouble();
            this.PointZ = reader.ReadDouble();
        }
        /// <summary>
        /// source must be a PointLight; for any other type the as cast gives null, and reading
        /// PointX throws NullReferenceException.
        /// </summary>
        protected override void Copy(LightBase source)
        {
            base.Copy(source);
            var rsource = source as PointLight;
            this.PointX = rsource.PointX;
            this.PointY = rsource.PointY;
            this.PointZ = rsource.PointZ;
        }
        public override LightBase Clone()
        {
            PointLight newLight = new PointLight();
            newLight.Copy(this);
            return newLight;
        }
        #endregion
    }

}
