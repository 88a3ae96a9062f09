/*
 * Directional light adds a target point and a position point, each three doubles, to the name and
 * color kept by LightBase. Serialize and Deserialize write and read the common block first and
 * then the six doubles in a fixed order: target X, Y, Z, then position X, Y, Z. The two methods
 * must keep that order in step. Clone makes a new instance and copies every value into it.
 */
using System;
using System.IO;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.Lighting
{
    public sealed class DirectionalLight : LightBase
    {
        #region Properties

        public Double TargetX { get; set; }
        public Double TargetY { get; set; }
        public Double TargetZ { get; set; }

        public Double PositionX { get; set; }
        public Double PositionY { get; set; }
        public Double PositionZ { get; set; }


        public override LightType LightType =>  LightType.Directional;

        #endregion

        #region Initialization

        /// <summary>
        /// Only TargetX is set, so a new light has target (1, 0, 0) and position (0, 0, 0).
        /// </summary>
        public DirectionalLight()
        {
            TargetX = 1;
        }

        #endregion

        #region Methods

        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize(writer);
            writer.Write(this.TargetX);
            writer.Write(this.TargetY);
            writer.Write(this.TargetZ);
            writer.Write(this.PositionX);
            writer.Write(this.PositionY);
            writer.Write(this.PositionZ);
        }

        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize(reader);
            this.TargetX = reader.ReadDouble();
            this.TargetY = reader.ReadDouble();
            this.TargetZ = reader.ReadDouble();
            this.PositionX = reader.ReadDouble();
            this.PositionY = reader.ReadDouble();
            this.PositionZ = reader.ReadDouble();
        }

        /// <summary>
        /// The as cast gives null for a source of another light type, and the first field read then
        /// throws NullReferenceException, so source must be a DirectionalLight.
        /// </summary>
        protected override void Copy(LightBase source)
        {
            base.Copy(source);
            var rsource = source as DirectionalLight;
            this.TargetX = rsource.TargetX;
            this.TargetY = rsource.TargetY;
            this.TargetZ = rsource.TargetZ;
            this.PositionX = rsource.PositionX;
            this.PositionY = rsource.PositionY;
            this.PositionZ = rsource.PositionZ;
        }

        public override LightBase Clone()
        {
            DirectionalLight newLight = new DirectionalLight();
            newLight.Copy(this);
            return newLight;
        }

        #endregion
    }
}
