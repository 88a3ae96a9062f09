/*
 * Spotlight: a target point and a position point, written as six doubles after the LightBase
 * block, with target X, Y, Z before position X, Y, Z. Apart from the type tag at the start, the
 * bytes have the same layout as a DirectionalLight's, so only that tag tells the two apart in a
 * stream. Clone copies all shared values and both points into a new instance.
 */
using System;
using System.IO;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.Lighting
{
    public sealed class Spotlight : LightBase
    {
        public Double TargetX { get; set; }
        public Double TargetY { get; set; }
        public Double TargetZ { get; set; }

        public Double PositionX { get; set; }
        public Double PositionY { get; set; }
        public Double PositionZ { get; set; }        

        public override LightType LightType => LightType.Spot;

        #region Initialization

        /// <summary>
        /// Unlike DirectionalLight, all target and position values start at 0.
        /// </summary>
        public Spotlight()
        {
        }

        #endregion

        #region Methods  
        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize(writer);
            writer.Write(this.TargetX);writer.Write(this.TargetY);writer.Write(this.TargetZ);
            writer.Write(this.PositionX);writer.Write(this.PositionY);writer.Write(this.PositionZ);
        }

        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize(reader);
            this.TargetX = reader.ReadDouble();this.TargetY = reader.ReadDouble();this.TargetZ = reader.ReadDouble();
            this.PositionX = reader.ReadDouble(); this.PositionY = reader.ReadDouble(); this.PositionZ = reader.ReadDouble();
        }

        /// <summary>
        /// source must be a Spotlight; with another type the as cast gives null, and the first
        /// property read throws NullReferenceException.
        /// </summary>
        protected override void Copy(LightBase source)
        {
            base.Copy(source);
            var rsource = source as Spotlight;
            this.TargetX = rsource.TargetX;
            this.TargetY = rsource.TargetY;
            this.TargetZ = rsource.TargetZ;
            this.PositionX = rsource.PositionX;
            this.PositionY = rsource.PositionY;
            this.PositionZ = rsource.PositionZ;
        }

        public override LightBase Clone()
        {
            var newLight = new Spotlight();
            newLight.Copy(this);
            return newLight;
        }   
        #endregion

    }

}
